namespace Jalterex.GeoJSON
{
    /// <summary>
    /// Marks the GeoJSON objects that can stand as a feature's geometry.
    /// </summary>
    public interface IGeometryObj
    {
    }
}
