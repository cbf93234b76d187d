namespace FM21XXConfigurator.Protocol
{
    using System;
    using System.Globalization;

    /// <summary>
    /// Numbers on the wire are written and read in the invariant culture.
    /// </summary>
    internal static class Globalization
    {
        public static readonly IFormatProvider FormatProvider = CultureInfo.InvariantCulture;
    }
}
