namespace FM21XXConfigurator.Protocol.Requesting
{
    /// <summary>
    /// A request whose text is fixed when it is made: the firmware version, flash selection, section
    /// reads and the global parameters write.
    /// </summary>
    internal class PlainRequest : IRequestPacket
    {
        private readonly string _request;

        public PlainRequest(string text)
        {
            _request = text + Constants.RequestPacketEndToken;
        }

        public string Request
        {
            get { return _request; }
        }
    }
}
