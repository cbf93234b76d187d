/*
 * A LineString that reports the type name LinearRing; its constructors hand the points or
 * locations to the LineString constructors unchanged, and the parameterless one starts empty.
 */
using System.Collections.Generic;

using Jalterex.Gps;

namespace Jalterex.GeoJSON
{
    public class LinearRing : LineString, ILinearRing
    {
        public LinearRing()
            : base(new List<IGpsLocation>())
        {
        }

        public LinearRing(ICollection<IGpsLocation> locations)
            : base(locations)
        {
        }

        public LinearRing(ICollection<IPoint> points)
            : base(points)
        {
        }

        public override string type
        {
            get { return "LinearRing"; }
        }
    }
}
