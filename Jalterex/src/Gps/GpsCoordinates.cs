/*
 * Supplies the names of three coordinate systems. The list is built once, under a lock, on the
 * first call, and every call returns that same List instance, so an edit by one caller is seen by
 * all.
 */
using System;
using System.Collections.Generic;

namespace Jalterex.Gps
{
    public static class GpsCoordinates
    {
        private static List<String> coordSystemNames = null;
        private static readonly object locker = new object();

        public static List<String> GetList()
        {
            lock (locker)
            {
                if (coordSystemNames == null)
                {
                    coordSystemNames = new List<String>();
                    coordSystemNames.Add("LKS-94");
                    coordSystemNames.Add("WGS-1984");
                    coordSystemNames.Add("WGS-1984(°,\",')");
                }

                return coordSystemNames;
            }
        }
    }
}
