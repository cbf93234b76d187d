namespace FM21XXConfigurator.Protocol.Requesting
{
    using System;
    using System.Data;
    using FM21XXConfigurator.Common;

    /// <summary>
    /// A request that writes one profile section: the prefix, then the values of the given columns in
    /// the current profile's row of the table that holds them, comma-separated, then the end token.
    /// </summary>
    internal abstract class SetProfileRequestBase : IRequestPacket
    {
        protected string _request;

        protected SetProfileRequestBase(Profile profile, string prefix, string[] columns)
        {
            DataRow row = profile.CurrentRow(columns[0]);
            string[] values = new string[columns.Length];
            for (int i = 0; i < columns.Length; i++)
                values[i] = Convert.ToString(row[columns[i]], Globalization.FormatProvider);
            _request = prefix + string.Join(",", values) + Constants.RequestPacketEndToken;
        }

        public string Request
        {
            get { return _request; }
        }
    }
}
