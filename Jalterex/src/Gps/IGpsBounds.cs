namespace Jalterex.Gps
{
    /// <summary>
    /// A rectangle given by its north-west and south-east corners.
    /// </summary>
    public interface IGpsBounds
    {
        IGpsLocation NorthWest { get; set; }
        IGpsLocation SouthEast { get; set; }
    }
}
