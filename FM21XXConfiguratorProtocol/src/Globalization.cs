namespace FM21XXConfigurator.Protocol
{
    using System;
    using System.Data;
    using System.Globalization;

    /// <summary>
    /// Numbers on the wire are written and read in the invariant culture.
    /// </summary>
    internal static class Globalization
    {
        public static readonly IFormatProvider FormatProvider = CultureInfo.InvariantCulture;

        /// <summary>The columns' values of the row as the wire carries them, comma-separated.</summary>
        public static string ToWire(DataRow row, string[] columns)
        {
            string[] values = new string[columns.Length];
            for (int i = 0; i < columns.Length; i++)
                values[i] = Convert.ToString(row[columns[i]], FormatProvider);
            return string.Join(",", values);
        }

        /// <summary>
        /// Stores comma-separated wire values in the row's columns, in order; false, with the row
        /// untouched, when their count or any value does not fit.
        /// </summary>
        public static bool TryFromWire(string wire, DataRow row, string[] columns)
        {
            string[] values = wire.Split(',');
            if (values.Length != columns.Length)
                return false;
            object[] parsed = new object[values.Length];
            try
            {
                for (int i = 0; i < values.Length; i++)
                    parsed[i] = Convert.ChangeType(values[i], row.Table.Columns[columns[i]].DataType, FormatProvider);
            }
            catch (FormatException)
            {
                return false;
            }
            catch (OverflowException)
            {
                return false;
            }
            for (int i = 0; i < values.Length; i++)
                row[columns[i]] = parsed[i];
            return true;
        }
    }
}
