/*
 * A GeoJSON object reporting type "Circle" that holds a center Point and a radius.
 */
using Jalterex.Gps;

namespace Jalterex.GeoJSON
{
    public class Circle : GeoJsonObj, ICircle
    {
        private Point center;
        private double radius;

        /// <summary>
        /// Creates a Point so Center is never null for a default instance; the radius stays 0.
        /// </summary>
        public Circle()
        {
            center = new Point();
        }

        /// <summary>
        /// Stores the given center reference as passed, without a null check.
        /// </summary>
        public Circle(Point center, double radius)
        {
            this.center = center;
            this.radius = radius;
        }

        #region ICircle Members

        public override string type
        {
            get
            {
                return "Circle";
            }
        }

        public Point Center
        {
            get
            {
                return center;
            }
            set
            {
                center = value;
            }
        }

        public double Radius
        {
            get
            {
                return radius;
            }
            set
            {
                radius = value;
            }
        }

        #endregion ICircle Members
    }
}
