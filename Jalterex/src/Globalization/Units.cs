namespace Jalterex.Globalization
{
    /// <summary>
    /// Measurement units; the names are also the text that <see cref="UnitsConverter.TryParseUnits"/> reads.
    /// The US members stand for US gallons and what is derived from them.
    /// </summary>
    public enum Units
    {
        None,
        Km,
        Mi,
        Kmph,
        Mph,
        L,
        Gal,
        Lp100km,
        Mpg,
        LUS,
        GalUS,
        Lp100kmUS,
        MpgUS
    }
}
