using System.Collections.Generic;

namespace Jalterex.GeoJSON
{
    /// <summary>
    /// Interface for GeoJson feature object
    /// </summary>
    public interface IFeature : IGeoJsonObj
    {
        /// <summary>
        /// Read-only here; SetGeometry replaces the geometry.
        /// </summary>
        IGeometryObj geometry
        {
            get;
        }

        /// <summary>
        /// Property values are held only as strings.
        /// </summary>
        IDictionary<string, string> properties
        {
            get;
        }

        /// <summary>
        /// set a geometry referance for this feature
        /// </summary>
        void SetGeometry(IGeometryObj geometry);

    }
}
