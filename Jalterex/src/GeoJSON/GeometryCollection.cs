/*
 * Keeps an ordered, growable list of geometry objects as a GeoJSON collection whose type is always
 * the text "GeometryCollection". Add, remove and contains reject a null argument and act on the
 * private list. members hands out an array snapshot of that list.
 */
using System;
using System.Collections.Generic;

namespace Jalterex.GeoJSON
{
	public class GeometryCollection : GeoJsonObj
	{
		private List<IGeometryObj> _geoList;

		public GeometryCollection()
		{
			_geoList = new List<IGeometryObj>();
		}

		public GeometryCollection(ICollection<IGeometryObj> geometryColl)
		{
			if (geometryColl == null)
				throw new ArgumentNullException("geometryColl");

			_geoList = new List<IGeometryObj>();
			_geoList.AddRange(geometryColl);
		}

		public override string type
		{
			get
			{
				return "GeometryCollection";
			}
		}

		public void AddGeometryObj(IGeometryObj geometryObj)
		{
			if (geometryObj == null)
				throw new ArgumentNullException("geometryObj");

			_geoList.Add(geometryObj);
		}

		public bool RemoveGeometryObj(IGeometryObj geometryObj)
		{
			if (geometryObj == null)
				throw new ArgumentNullException("geometryObj");

			return _geoList.Remove(geometryObj);
		}

		public bool ContainsGeometryObj(IGeometryObj geometryObj)
		{
			if (geometryObj == null)
				throw new ArgumentNullException("geometryObj");

			return _geoList.Contains(geometryObj);
		}

		/// <summary>
		/// ToArray builds a new array on every read, so changing the returned array leaves the
		/// collection unchanged.
		/// </summary>
		public IGeometryObj[] members
		{
			get
			{
				return _geoList.ToArray();
			}
		}
	}
}
