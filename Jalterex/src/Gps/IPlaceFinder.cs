namespace Jalterex.Gps
{
    /// <summary>
    /// A reverse-geocoding provider, loaded by <see cref="PlaceFinderFactory"/> from its own assembly.
    /// </summary>
    public interface IPlaceFinder
    {
    }

    /// <summary>
    /// A provider of railroad places, loaded by <see cref="PlaceFinderFactory"/>.
    /// </summary>
    public interface IRailRoads
    {
    }
}
