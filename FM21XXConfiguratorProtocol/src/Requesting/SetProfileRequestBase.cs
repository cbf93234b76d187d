namespace FM21XXConfigurator.Protocol.Requesting
{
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
            _request = prefix + Globalization.ToWire(profile.CurrentRow(columns[0]), columns) + Constants.RequestPacketEndToken;
        }

        public string Request
        {
            get { return _request; }
        }
    }
}
