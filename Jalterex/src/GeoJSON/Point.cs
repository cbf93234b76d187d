/*
 * Wraps one GPS location as a GeoJSON Point and exposes it as a coordinate pair. The location is
 * held by reference and can be swapped through SetLocation, which like the location constructor
 * refuses null, and coordinates builds a fresh [longitude, latitude] array on every read.
 */
using System;

using Jalterex.Gps;

namespace Jalterex.GeoJSON
{
    public class Point : GeoJsonObj, IPoint
    {
        private IGpsLocation _location;

        public Point()
        {
            _location = new GpsLocation();
        }

        public Point(IGpsLocation location)
        {
            if (location == null)
                throw new ArgumentNullException("location");

            _location = location;
        }

        /// <summary>
        /// Arguments are latitude first, the reverse of the order coordinates returns.
        /// </summary>
        public Point(double latitude, double longitude)
        {
            _location = new GpsLocation(latitude, longitude);
        }

        public override string type
        {
            get { return "Point"; }
        }

        public IGpsLocation GetLocation()
        {
            return _location;
        }

        public void SetLocation(IGpsLocation location)
        {
            if (location == null)
                throw new ArgumentNullException("location");

            _location = location;
        }

        public double[] coordinates
        {
            get
            {
                double[] coordinates = { _location.Long, _location.Lat };

                return coordinates;
            }
        }
    }
}
