/*
 * Fills a profile's IO table from a "P:IO:" response that holds 15 records of six comma-separated
 * numbers each. Fill matches the whole packet with one regex. If the packet doesn't match, Fill
 * parses DefaultValue in its place, and the out flag reports which text was used. On a match,
 * every existing IO row is replaced by 15 new rows tagged with the current profile id.
 */
namespace FM21XXConfigurator.Protocol.Parsing
{
    using System.Text.RegularExpressions;

    using FM21XXConfigurator.Common;

    internal class ProfileParserIO : IProfileParser
    {
        /// <summary>
        /// Each record is digits, one digit, optionally negative digits twice, one digit, then
        /// digits. Most fields use \d*, so a field may be empty and still match. The end token must
        /// follow, after optional whitespace.
        /// </summary>
        private static readonly Regex IORegex = new Regex("P:IO:(?<data>(\\d*,\\d,[-]?\\d*,[-]?\\d*,\\d,\\d*[,]?){15})\\s*" + Constants.ResponsePacketEndToken, RegexOptions.Compiled | RegexOptions.CultureInvariant);

        #region IProfileParser Members

        public bool Fill(string input, Profile profile, out bool suppliedInputParsed)
        {
            var match = IORegex.Match(input);

            suppliedInputParsed = match.Success;
            // Falling back to DefaultValue means a malformed reply still leaves the profile with a
            // complete default IO table, and Fill returns true.
            if (!suppliedInputParsed)
            {
                input = DefaultValue;
                match = IORegex.Match(input);
            }

            if (match.Success)
            {
                // Clearing first keeps rows from an earlier fill from mixing with the new 15.
                profile.IO.Clear();
                // A match yields 90 fields, so index steps by 6 over 15 records. The comma the
                // pattern allows after the last record adds an empty 91st field, which is not read.
                var ioArray = match.Groups["data"].Value.Split(new[] {','});
                for (var index = 0; index + 5 < ioArray.Length; index += 6)
                {
                    var ioRow = profile.IO.NewIORow();
                    ioRow.ProfileId = profile.CurrentProfileId;
                    ioRow.IOId = profile.NewIOId;
                    // A field that fails to parse, such as an empty one or a number over 255 for
                    // the byte fields, is skipped and keeps the row's default value.
                    byte tempByte;
                    if (byte.TryParse(ioArray[index], System.Globalization.NumberStyles.Integer, Globalization.FormatProvider, out tempByte))
                    {
                        ioRow.Enable = tempByte;
                    }
                    if (byte.TryParse(ioArray[index + 1], System.Globalization.NumberStyles.Integer, Globalization.FormatProvider, out tempByte))
                    {
                        ioRow.Priority = tempByte;
                    }
                    int tempInt;
                    if (int.TryParse(ioArray[index + 2], System.Globalization.NumberStyles.Integer, Globalization.FormatProvider, out tempInt))
                    {
                        ioRow.HighLevel = tempInt;
                    }
                    if (int.TryParse(ioArray[index + 3], System.Globalization.NumberStyles.Integer, Globalization.FormatProvider, out tempInt))
                    {
                        ioRow.LowLevel = tempInt;
                    }
                    if (byte.TryParse(ioArray[index + 4], System.Globalization.NumberStyles.Integer, Globalization.FormatProvider, out tempByte))
                    {
                        ioRow.Operand = tempByte;
                    }
                    if (int.TryParse(ioArray[index + 5], System.Globalization.NumberStyles.Integer, Globalization.FormatProvider, out tempInt))
                    {
                        ioRow.AvgCounter = tempInt;
                    }
                    profile.IO.AddIORow(ioRow);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Yields 15 records of Enable 0, Priority 0, HighLevel 0, LowLevel 0, Operand 0 and
        /// AvgCounter 10, so the string always satisfies IORegex.
        /// </summary>
        public string DefaultValue
        {
            get
            {
                var ioDefault = string.Empty;
                for (var index = 0; index < 15; index++)
                {
                    ioDefault += "0,0,0,0,0,10,";
                }
                // Removing the final character drops the trailing comma left by the last loop
                // pass.
                return string.Format("P:IO:{0}{1}", ioDefault.Remove(ioDefault.Length - 1, 1), Constants.ResponsePacketEndToken);
            }
        }

        public short ID
        {
            get { return 10; }
        }

        #endregion
    }
}
