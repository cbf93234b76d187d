/*
 * A GeoJSON MultiPolygon that keeps an ordered list of Polygon objects. Add, Remove and Contains
 * reject a null argument. The coordinates property puts the coordinates of each polygon into one
 * four-level array.
 */
using System;
using System.Collections.Generic;

namespace Jalterex.GeoJSON
{
	/// <summary>
	/// MultiPolygon geometry object implementation
	/// </summary>
	public class MultiPolygon : GeoJsonObj, IGeometryObj
	{
		#region Fields (1) 

		private List<Polygon> _polygonList;

		#endregion Fields 

		#region Constructors (2) 

		public MultiPolygon()
		{
			_polygonList = new List<Polygon>();
		}

		/// <summary>
		/// Constructor for most cases
		/// </summary>
		/// <param name="polygons"></param>
		public MultiPolygon(ICollection<Polygon> polygons)
		{
			if (polygons == null)
				throw new ArgumentNullException("polygons");

			// Copies the collection without checking its items, so null entries supplied here are
			// kept.
			_polygonList = new List<Polygon>(polygons);
		}

		#endregion Constructors 

		#region Properties (2) 

		/// <summary>
		/// Implementation of IGeoJsonObj.type
		/// </summary>
		public override string type
		{
			get { return "MultiPolygon"; }
		}
		#endregion Properties 

		#region Methods (4) 

		public void AddPolygon(Polygon p)
		{
			if (p == null)
				throw new ArgumentNullException("p");

			_polygonList.Add(p);
		}

		public bool RemovePolygon(Polygon p)
		{
			if (p == null)
				throw new ArgumentNullException("p");

			// Remove and Contains use the Polygon's equality. Remove drops only the first match
			// and returns false if none is found.
			return _polygonList.Remove(p);
		}

		public bool ContainsPolygon(Polygon p)
		{
			if (p == null)
				throw new ArgumentNullException("p");

			return _polygonList.Contains(p);
		}
		#endregion Methods

        #region Coords

        public double[][][][] coordinates
        {
            get
            {
                // A new outer array is built on each read. With two polygons it has length 2, and
                // element i holds polygon i's own coordinates array. With no polygons it is empty.
                double[][][][] coordinates = new double[_polygonList.Count][][][];

                for (int i = 0; i < _polygonList.Count; i++)
                {
                    coordinates[i] = _polygonList[i].coordinates;
                }

                return coordinates;
            }
        }

        #endregion
    }
}
