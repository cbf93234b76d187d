/*
 * Declares a polygon geometry made of linear rings that can be added, removed or tested, with
 * three-level coordinate arrays.
 */
using System;

namespace Jalterex.GeoJSON
{
    /// <summary>
    /// Polygon Geometry Object IF
    /// </summary>
    public interface IPolygon : IGeometryObj, IGeoJsonObj
    {
        void AddLinearRing(ILinearRing ring);

        bool RemoveLinearRing(ILinearRing ring);

        bool ContainsLinearRing(ILinearRing ring);

        double[][][] coordinates { get; }
    }
}
