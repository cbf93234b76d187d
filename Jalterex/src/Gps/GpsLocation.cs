/*
 * Holds one position as a mutable value type: doubles for latitude and longitude, a whole-number
 * altitude and an arbitrary tag. The constructors chain, each setting one more field, and Equals
 * compares all four fields.
 */
using System;

namespace Jalterex.Gps
{
    /// <summary>
    /// Representation of GPS location.
    /// </summary>
    public struct GpsLocation : IGpsLocation, IEquatable<GpsLocation>
    {
        private double _lat;
        private double _long;
        private int _alt;
        private object _tag;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="lat">Latitude.</param>
        /// <param name="lon">Longitude.</param>
        public GpsLocation( double lat, double lon )
        {
            _lat = lat;
            _long = lon;
            // A struct constructor must assign every field, so altitude and tag get defaults here;
            // the longer constructors overwrite them afterwards.
            _alt = 0;
            _tag = null;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="lat">Latitude.</param>
        /// <param name="lon">Longitude.</param>
        /// <param name="alt">Altitude.</param>
        public GpsLocation( double lat, double lon, int alt )
            : this( lat, lon )
        {
            _alt = alt;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="lat">Latitude.</param>
        /// <param name="lon">Longitude.</param>
        /// <param name="alt">Altitude.</param>
        /// <param name="tag">Tag.</param>
        public GpsLocation( double lat, double lon, int alt, object tag )
            : this( lat, lon, alt )
        {
            _tag = tag;
        }

        /// <inheritdoc />
        public double Lat
        {
            get { return _lat; }
            // Being a struct, a setter changes only the copy it is called on, such as a value read
            // out of a list.
            set { _lat = value; }
        }

        /// <inheritdoc />
        public double Long
        {
            get { return _long; }
            set { _long = value; }
        }

        /// <inheritdoc />
        public int Alt
        {
            get { return _alt; }
            set { _alt = value; }
        }

        /// <inheritdoc />
        public object Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        /// <inheritdoc />
        public override string ToString()
        {
            // Tag is not printed, so locations that differ only by tag give the same text.
            return string.Format( "lat: {0}, long: {1}, alt: {2}", Lat, Long, Alt );
        }

        public bool Equals( GpsLocation other )
        {

            // double.Equals treats NaN as equal to NaN, unlike ==. object.Equals accepts two null
            // tags.
            return this.Lat.Equals( other.Lat ) && this.Long.Equals( other.Long ) && this.Alt.Equals( other.Alt ) && object.Equals( this.Tag, other.Tag );
        }
    }
}
