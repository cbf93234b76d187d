// Stand-in for the OpenStreetMap reverse-geocoding provider, an outside assembly that cannot be had
// here. It only lets Jalterex.Gps.PlaceFinderFactory.CreateOsmPlaceFinder find, build and return a
// provider; it looks nothing up.
using Jalterex.Gps;

namespace Jalterex.OsmReverseGeocoding
{
    public class OsmPlaceFinder : IPlaceFinder
    {
    }
}
