/*
 * GeoJSON MultiLineString geometry that keeps an ordered list of line strings and exposes their
 * coordinates as one nested array, with one entry per line string in insertion order.
 */
using System;
using System.Collections.Generic;

namespace Jalterex.GeoJSON
{
    public class MultiLineString : GeoJsonObj, IGeometryObj
    {
        private List<ILineString> _lineStringList;

        public MultiLineString()
        {
            _lineStringList = new List<ILineString>();
        }

        public MultiLineString(ICollection<ILineString> lineStrings)
        {
            if (lineStrings == null)
                throw new ArgumentNullException("lineStrings");

            // The given collection's items are copied into a new list, so later changes to that
            // collection do not affect this object.
            _lineStringList = new List<ILineString>(lineStrings);
        }

        /// <summary>
        /// Gets this object's type name.
        /// </summary>
        public override string type
        {
            get { return "MultiLineString"; }
        }

        /// <summary>
        /// Adds a new line string.
        /// </summary>
        /// <param name="lineString">The line string to be added.</param>
        public void AddLineString(ILineString lineString)
        {
            if (lineString == null)
                throw new ArgumentNullException("lineString");
            // Duplicates are allowed, so the same line string can be added more than once.
            _lineStringList.Add(lineString);
        }

        /// <summary>
        /// Removes a line string.
        /// </summary>
        /// <param name="lineString">The line string to be removed.</param>
        public bool RemoveLineString(ILineString lineString)
        {
            if (lineString == null)
                throw new ArgumentNullException("lineString");

            // Removes only the first equal entry and returns false when there is none.
            return _lineStringList.Remove(lineString);
        }

        public bool ContainsLineString(ILineString lineString)
        {
            if (lineString == null)
                throw new ArgumentNullException("lineString");

            return _lineStringList.Contains(lineString);
        }

        public double[][][] coordinates
        {
             get 
             {
                 // A new outer array is built on each read. With two line strings it has length 2,
                 // and element i holds the coordinates of the i-th line string.
                 double[][][] coordinatesArray = new double[_lineStringList.Count][][];
                 for (int i = 0; i < _lineStringList.Count; i++)
                 {
                     coordinatesArray[i] = _lineStringList[i].coordinates;
                }

                return coordinatesArray;
             }
        }
    }
}
