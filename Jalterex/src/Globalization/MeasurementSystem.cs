namespace Jalterex.Globalization
{
    /// <summary>
    /// Represents a measurement system
    /// </summary>
    public enum MeasurementSystem
    {
        /// <summary>
        /// Values start at 1, so the default value 0 matches no member.
        /// </summary>
        Metric = 0x0001,
        Imperial = 0x0002,
        ImperialUS = 0x0003
    };
}
