/*
 * A GeoJSON object reporting type "MultiPoint"; all point storage comes from MultiPointObj, and
 * the default constructor passes an empty location list.
 */
using Jalterex.Gps;
using System.Collections.Generic;

namespace Jalterex.GeoJSON
{
    public class MultiPoint : MultiPointObj
    {
        public MultiPoint()
            : base(new List<IGpsLocation>())
        { }

        public MultiPoint(ICollection<IGpsLocation> locations)
            : base(locations)
        { }

        public MultiPoint(ICollection<IPoint> points)
            : base(points)
        { }

        public override string type
        {
            get
            {
                return "MultiPoint";
            }
        }
    }
}
