namespace Jalterex.Gps
{
    /// <summary>
    /// A position: latitude and longitude in degrees, altitude in metres, and a caller's tag.
    /// </summary>
    public interface IGpsLocation
    {
        double Lat { get; set; }
        double Long { get; set; }
        int Alt { get; set; }
        object Tag { get; set; }
    }
}
