/*
 * Marks a linear ring as a line string with no members of its own.
 */
namespace Jalterex.GeoJSON
{
    public interface ILinearRing : ILineString
    {
    }
}
