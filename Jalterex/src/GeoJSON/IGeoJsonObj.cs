namespace Jalterex.GeoJSON
{
    /// <summary>
    /// Basic interface definition for all GeoJson objects
    /// </summary>
    public interface IGeoJsonObj
    {
        /// <summary>
        /// Each implementation returns a fixed type name, such as "GeometryCollection".
        /// </summary>
        string type
        {
            get;
        }
    }
}
