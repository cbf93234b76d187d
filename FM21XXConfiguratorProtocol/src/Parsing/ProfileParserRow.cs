/*
 * Parses one row's section reply into the current profile row, and falls back to the section's
 * built-in default reply when the supplied input has no matching or convertible section. The regex
 * is built once from the section name and is used for both texts, so the default text must have
 * the same reply shape.
 */
namespace FM21XXConfigurator.Protocol.Parsing
{
    using System.Text.RegularExpressions;
    using FM21XXConfigurator.Common;

    /// <summary>
    /// Reads a one-row profile section, "P:" + section + ":" and its comma-separated values, into the
    /// given columns of the current profile's row, in the order its write request sends them.
    /// </summary>
    internal class ProfileParserRow : IProfileParser
    {
        private readonly Regex _regex;
        private readonly string _section;
        private readonly string[] _columns;
        private readonly string _defaultValues;
        private readonly short _id;

        public ProfileParserRow(string section, short id, string[] columns, string defaultValues)
        {
            _section = section;
            _id = id;
            _columns = columns;
            _defaultValues = defaultValues;
            // The prefix and the end token match literally, and the data group stops at a line
            // break, so a reply split across lines never matches.
            _regex = new Regex(Regex.Escape(Constants.SectionReply + section + ":") + "(?<data>[^\r\n]*)" + Regex.Escape(Constants.ResponsePacketEndToken), RegexOptions.CultureInvariant);
        }

        public bool Fill(string input, Profile profile, out bool suppliedInputParsed)
        {
            suppliedInputParsed = TryFill(input, profile);
            // The return value is false only when even the default fails to convert.
            return suppliedInputParsed || TryFill(DefaultValue, profile);
        }

        private bool TryFill(string input, Profile profile)
        {
            Match match = _regex.Match(input);
            // The first column name picks the row, and the whole column list goes to the
            // conversion.
            return match.Success && Globalization.TryFromWire(match.Groups["data"].Value, profile.CurrentRow(_columns[0]), _columns);
        }

        public string DefaultValue
        {
            get { return Constants.SectionReply + _section + ":" + _defaultValues + Constants.ResponsePacketEndToken; }
        }

        public short ID
        {
            get { return _id; }
        }
    }
}
