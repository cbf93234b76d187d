namespace FM21XXConfigurator.Protocol.Parsing
{
    using System;
    using System.Data;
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
            _regex = new Regex(Regex.Escape(Constants.SectionReply + section + ":") + "(?<data>[^\r\n]*)" + Regex.Escape(Constants.ResponsePacketEndToken), RegexOptions.CultureInvariant);
        }

        public bool Fill(string input, Profile profile, out bool suppliedInputParsed)
        {
            suppliedInputParsed = TryFill(input, profile);
            return suppliedInputParsed || TryFill(DefaultValue, profile);
        }

        private bool TryFill(string input, Profile profile)
        {
            Match match = _regex.Match(input);
            if (!match.Success)
                return false;
            string[] values = match.Groups["data"].Value.Split(',');
            if (values.Length != _columns.Length)
                return false;
            DataRow row = profile.CurrentRow(_columns[0]);
            object[] parsed = new object[values.Length];
            try
            {
                for (int i = 0; i < values.Length; i++)
                    parsed[i] = Convert.ChangeType(values[i], row.Table.Columns[_columns[i]].DataType, Globalization.FormatProvider);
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
                row[_columns[i]] = parsed[i];
            return true;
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
