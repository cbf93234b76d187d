/*
 * Declares a circle geometry with a settable center point and radius, alongside the geometry and
 * GeoJSON contracts.
 */
using System;

namespace Jalterex.GeoJSON
{
    /// <summary>
    /// Circle Geometry Object interface
    /// </summary>
    public interface ICircle : IGeometryObj, IGeoJsonObj
    {
        Point Center
        {
            get;
            set;
        }

        double Radius
        {
            get;
            set;
        }
    }
}
