using System;
using System.Collections.Generic;

using Jalterex.Gps;

namespace Jalterex.GeoJSON
{
    /// <summary>
    /// Ordered point list. The coordinates property outputs the points in insertion order, each as
    /// a [longitude, latitude] pair.
    /// </summary>
    public abstract class MultiPointObj : GeoJsonObj, IMultiPointObj
    {
        private List<IPoint> _pointList;

        protected MultiPointObj(ICollection<IPoint> points)
        {
            if (points == null)
                throw new ArgumentNullException("points");

            // Copies the caller's collection, so later changes to that collection do not affect
            // this object. The points themselves are shared.
            _pointList = new List<IPoint>(points);
        }

        protected MultiPointObj(ICollection<IGpsLocation> locations)
        {
            if (locations == null)
                throw new ArgumentNullException("locations");

            _pointList = new List<IPoint>();

            foreach (IGpsLocation location in locations)
            {
                // Each location is wrapped in a new Point that holds it by reference. A null entry
                // throws from the Point constructor.
                _pointList.Add(new Point(location));
            }
        }

        /// <summary>
        /// Add an existing point in this geometry collection.
        /// </summary>
        /// <param name="p">Point</param>
        public void AddPoint(IPoint p)
        {
            if (p == null)
                throw new ArgumentNullException("p");

            // Duplicates are allowed. Adding the same point twice outputs it twice.
            _pointList.Add(p);
        }

        /// <summary>
        /// Remove a point from this geometry collection
        /// </summary>
        /// <param name="p">Point</param>
        /// <returns>True if the point is removed; false otherwise</returns>
        public bool RemovePoint(IPoint p)
        {
            if (p == null)
                throw new ArgumentNullException("p");

            // List.Remove takes out only the first matching entry.
            return _pointList.Remove(p);
        }

        /// <summary>
        /// Check if a point is contained in the collection of points
        /// </summary>
        /// <param name="p">Point</param>
        /// <returns>True if contained in the collection; false otherwise</returns>
        public bool ContainsPoint(IPoint p)
        {
            if (p == null)
                throw new ArgumentNullException("p");

            return _pointList.Contains(p);
        }

        /// <summary>
        /// Coordinates reps are a 2 dimensional array containing the longitude
        /// (east-west position) and latitude (north-south position).
        /// </summary>
        public double[][] coordinates
        {
            get
            {
                // Built fresh on every read. With no points, the outer array is empty.
                double[][] coordinates = new double[_pointList.Count][];

                for (int i = 0; i < _pointList.Count; ++i)
                {
                    coordinates[i] = _pointList[i].coordinates;
                }

                return coordinates;
            }
        }
    }
}
