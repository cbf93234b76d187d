/*
 * Declares a point geometry that gets and sets a GPS location and exposes one coordinate array.
 */
using System;

using Jalterex.Gps;

namespace Jalterex.GeoJSON
{
    /// <summary>
    /// Point Geometry Object
    /// </summary>
    public interface IPoint : IGeometryObj, IGeoJsonObj
    {

        IGpsLocation GetLocation();

        void SetLocation(IGpsLocation location);

        double[] coordinates { get; }
    }
}
