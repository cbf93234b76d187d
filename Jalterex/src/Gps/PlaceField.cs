/*
 * Describes a named place of a given PlaceFieldType at a given distance, optionally linked to a
 * parent place. Name, type and distance are fixed by the constructor; only Parent can change, and
 * ToString prints the parent's type and name, or NULL when there is none.
 */
using System;

namespace Jalterex.Gps
{
    public class PlaceField
    {
        private double distance;
        private PlaceField parent;
        private PlaceFieldType type = PlaceFieldType.None;
        private string name = string.Empty;

        public PlaceField(string name, PlaceFieldType type, double distance)
        {
            this.name = name;
            this.type = type;
            this.distance = distance;
        }

        public double Distance
        {
            get { return distance; }
        }

        public string Name
        {
            get { return name; }
        }

        public PlaceFieldType Type
        {
            get { return type; }
        }

        public PlaceField Parent
        {
            get { return parent; }
            set { parent = value; }
        }

        public override string ToString()
        {
            return string.Format("{0} {1}, distance {2}, parent {3}", Type, Name, Distance, Parent != null ? string.Format("{0} {1}", Parent.Type, Parent.Name) : "NULL");
        }
    }
}
