/*
 * A GeoJSON Feature made of one geometry and a dictionary of string properties. The parameterless
 * constructor leaves the geometry null until SetGeometry is called, while the other constructor
 * requires both values.
 */
using System;
using System.Collections.Generic;

namespace Jalterex.GeoJSON
{
	public class Feature : GeoJsonObj, IFeature
	{
		#region Fields (2) 

		private IGeometryObj _geometry;
		private Dictionary<string, string> _properties;

		#endregion Fields 

		#region Constructors (2) 

		public Feature()
		{
			_properties = new Dictionary<string, string>();
		}

		public Feature(IGeometryObj geometry, IDictionary<string, string> properties)
		{
			if (geometry == null)
				throw new ArgumentNullException("geometry");

			if (properties == null)
				throw new ArgumentNullException("properties");

			_geometry = geometry;
			// The copy keeps later changes to the caller's dictionary out of this feature.
			_properties = new Dictionary<string, string>(properties);
		}

		#endregion Constructors 

		#region Properties (3) 
		/// <summary>
		/// Implementation of IGeoJsonObj.type
		/// </summary>
		public override string type
		{
			get { return "Feature"; }
		}

		/// <summary>
		/// Geometry of the feature
		/// </summary>
		public virtual IGeometryObj geometry
		{
			get { return _geometry; }
		}

		public virtual IDictionary<string, string> properties
		{
			// Hands out the internal dictionary, so callers can add or change properties in place.
			get { return _properties; }
		}

		#endregion Properties 

		#region Methods (1) 

		public void SetGeometry(IGeometryObj geometry)
		{
			if (geometry == null)
				throw new ArgumentNullException("geometry");

			_geometry = geometry;
		}

		#endregion Methods 
	}
}
