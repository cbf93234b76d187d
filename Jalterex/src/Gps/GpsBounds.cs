using System;
using System.Collections.Generic;
using System.Globalization;

namespace Jalterex.Gps
{
    /// <summary>
    /// Implementation of <see cref="IGpsBounds"/>.
    /// </summary>
    public struct GpsBounds : IGpsBounds, IEquatable<GpsBounds>
    {
        /// <summary>
        /// References to locations; copying this struct shares them, so changing a coordinate
        /// through one copy changes the other.
        /// </summary>
        private IGpsLocation _northWest;
        private IGpsLocation _southEast;

        /// <summary>
        /// Initializes a new instance of the <see cref="GpsBounds"/> struct.
        /// </summary>
        /// <param name="nwLat">The NW lat.</param>
        /// <param name="nwLon">The NW lon.</param>
        /// <param name="seLat">The SE lat.</param>
        /// <param name="seLon">The SE lon.</param>
        public GpsBounds(double nwLat, double nwLon, double seLat, double seLon)
            : this(new GpsLocation(nwLat, nwLon), new GpsLocation(seLat, seLon))
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="GpsBounds"/> struct.
        /// </summary>
        /// <param name="northWest">The north west.</param>
        /// <param name="southEast">The south east.</param>
        public GpsBounds(IGpsLocation northWest, IGpsLocation southEast)
        {
            _northWest = northWest;
            _southEast = southEast;
        }

        #region IGpsBounds Members

        /// <summary>
        /// Gets or sets the north west coordinate.
        /// </summary>
        /// <value>The north west coordinate.</value>
        public IGpsLocation NorthWest
        {
            get { return _northWest; }
            set { _northWest = value; }
        }

        /// <summary>
        /// Gets or sets the south east coordinate.
        /// </summary>
        /// <value>The south east coordinate.</value>
        public IGpsLocation SouthEast
        {
            get { return _southEast; }
            set { _southEast = value; }
        }

        #endregion

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "NW: {0}; SE:{1}", NorthWest, SouthEast);
        }

        /// <summary>
        /// Creates bounds that fit all the locations inside it.
        /// </summary>
        /// <param name="locationList"></param>
        /// <returns></returns>
        public static IGpsBounds GetBounds(IEnumerable<IGpsLocation> locationList)
        {
            if (locationList == null)
                throw new ArgumentNullException("locationList");
            IEnumerator<IGpsLocation> enumerator = locationList.GetEnumerator();
            // Returns null for an empty sequence. Each enumerator is disposed when done with.
            bool empty = !enumerator.MoveNext();
            enumerator.Dispose();
            if (empty)
                return null; //list is empty. Cannot compute bounds
            // Start values: north at the lowest latitude, west at the highest longitude, so the
            // first point overwrites all four. Example: points (10,5) and (20,-3) give NW (20,-3)
            // and SE (10,5).
            IGpsBounds bounds = new GpsBounds(double.MinValue, double.MaxValue, double.MaxValue, double.MinValue);
            // A fresh enumerator restarts the sequence, so the first location is included; the
            // sequence is read twice.
            enumerator = locationList.GetEnumerator();
            while (enumerator.MoveNext())
            {
                IGpsLocation location = enumerator.Current;
                // Writes go through the interface into the shared location objects, so the result
                // holds the extremes.
                bounds.NorthWest.Lat = Math.Max(bounds.NorthWest.Lat, location.Lat);
                bounds.NorthWest.Long = Math.Min(bounds.NorthWest.Long, location.Long);
                bounds.SouthEast.Lat = Math.Min(bounds.SouthEast.Lat, location.Lat);
                bounds.SouthEast.Long = Math.Max(bounds.SouthEast.Long, location.Long);
            }
            enumerator.Dispose();

            return bounds;
        }

        #region IEquatable<GpsBounds> Members
        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        public bool Equals(GpsBounds other)
        {
            // Compares the two corner locations with their own Equals; a null corner throws.
            return NorthWest.Equals(other.NorthWest) && SouthEast.Equals(other.SouthEast);
        }

        #endregion
    }
}
