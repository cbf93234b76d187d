/*
 * A GeoJSON LineString whose point list and coordinates come from MultiPointObj; this class adds
 * only its type name and constructors, and the parameterless one starts with no points.
 */
using System.Collections.Generic;

using Jalterex.Gps;

namespace Jalterex.GeoJSON
{
    public class LineString : MultiPointObj, ILineString
    {
        public LineString()
            : base(new List<IGpsLocation>())
        {
        }

        public LineString(ICollection<IGpsLocation> locations)
            : base(locations)
        {
        }

        public LineString(ICollection<IPoint> points)
            : base(points)
        {
        }

        public override string type
        {
            get { return "LineString"; }
        }
    }
}
