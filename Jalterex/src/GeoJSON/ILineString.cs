/*
 * Describes a GeoJSON line string as an array of double-array positions.
 */
namespace Jalterex.GeoJSON
{
    public interface ILineString : IGeometryObj, IGeoJsonObj
    {
        double[][] coordinates { get; }
    }
}
