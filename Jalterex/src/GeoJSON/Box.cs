/*
 * Holds two GeoJSON points, a minimum and a maximum corner, and reports them as a Box whose
 * coordinates are the two [longitude, latitude] pairs in min, max order. The constructors and the
 * Add methods refuse null points, and the Get methods hand back the stored Point objects
 * themselves, so changing a returned point changes this box.
 */
using System;

using Jalterex.Gps;

namespace Jalterex.GeoJSON
{
    public class Box : GeoJsonObj
    {
        private Point _minPoint = null;
        private Point _maxPoint = null;

        public Box()
        {
            // Both corners start at latitude 0, longitude 0.
            _minPoint = new Point(0d, 0d);
            _maxPoint = new Point(0d, 0d);
        }

        public Box(Point minPoint, Point maxPoint)
        {
            if (minPoint == null)
                throw new ArgumentNullException("minPoint");

            if (maxPoint == null)
                throw new ArgumentNullException("maxPoint");

            _minPoint = minPoint;
            _maxPoint = maxPoint;
        }

        /// <summary>
        /// Each location is wrapped in a new Point, whose constructor throws ArgumentNullException
        /// for a null location.
        /// </summary>
        public Box(IGpsLocation minPointLocation, IGpsLocation maxPointLocation)
            : this(new Point(minPointLocation), new Point(maxPointLocation))
        {
        }

        public override string type
        {
            get { return "Box"; }
        }

        public double[][] coordinates
        {
            get
            {
                if (_minPoint == null)
                    _minPoint = new Point();

                if (_maxPoint == null)
                    _maxPoint = new Point();

                return new double[][] { _minPoint.coordinates, _maxPoint.coordinates };
            }
        }

        public void AddMinPoint(Point p)
        {
            if (p == null)
                throw new ArgumentNullException("p");

            _minPoint = p;
        }

        public Point GetMinPoint()
        {
            return _minPoint;
        }

        public void AddMaxPoint(Point p)
        {
            if (p == null)
                throw new ArgumentNullException("p");

            _maxPoint = p;
        }

        public Point GetMaxPoint()
        {
            return _maxPoint;
        }
    }
}
