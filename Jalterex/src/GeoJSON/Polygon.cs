/*
 * Holds an ordered list of linear rings for the GeoJSON "Polygon" type. The coordinates property
 * converts the rings to and from a three-level jagged array of numbers, one entry per ring.
 * Adding, removing and testing for rings reject null.
 */
using Jalterex.Gps;
using System;
using System.Collections.Generic;

namespace Jalterex.GeoJSON
{
    public class Polygon : GeoJsonObj, IPolygon
    {
        private List<ILinearRing> _linearRingList;

        public Polygon()
        {
            _linearRingList = new List<ILinearRing>();
        }

        public Polygon(ILinearRing ring)
        {
            if (ring == null) throw new ArgumentNullException("ring");
            _linearRingList = new List<ILinearRing>(new ILinearRing[] { ring });
        }

        public Polygon(ICollection<ILinearRing> rings)
        {
            if (rings == null) throw new ArgumentNullException("rings");
            _linearRingList = new List<ILinearRing>(rings);
        }

        public void AddLinearRing(ILinearRing ring)
        {
            if (ring == null) throw new ArgumentNullException("ring");
            _linearRingList.Add(ring);
        }

        public bool RemoveLinearRing(ILinearRing ring)
        {
            if (ring == null) throw new ArgumentNullException("ring");
            return _linearRingList.Remove(ring);
        }

        public bool ContainsLinearRing(ILinearRing ring)
        {
            if (ring == null) throw new ArgumentNullException("ring");
            return _linearRingList.Contains(ring);
        }

        #region IPolygon Members

        public double[][][] coordinates
        {
            get
            {
                // One outer entry per ring, in list order, each taken from that ring's own
                // coordinates.
                double[][][] c = new double[_linearRingList.Count][][];
                for (int i = 0; i < _linearRingList.Count; i++)
                {
                    c[i] = (_linearRingList[i]).coordinates;
                }
                return c;
            }
            set
            {
                // Assigning appends new rings after any existing ones; it does not clear the list
                // first.
                LinearRing ring;
                foreach (double[][] points in value)
                {
                    ring = new LinearRing();
                    foreach (double[] point in points)
                    {
                        // The second number of each pair is passed to the Point constructor first
                        // and the first number second. A point array with fewer than two elements
                        // throws IndexOutOfRangeException.
                        ring.AddPoint(new Point(point[1], point[0]));
                    }

                    _linearRingList.Add(ring);
                }
            }
        }

        public override string type
        {
            get
            {
                return "Polygon";
            }
        }

        #endregion IPolygon Members
    }
}
