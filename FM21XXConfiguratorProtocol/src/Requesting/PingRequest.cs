/*
 * Supplies a request packet whose text is always ".id" followed by the request end token,
 * formatted with the shared provider.
 */
namespace FM21XXConfigurator.Protocol.Requesting
{
    using System;
    internal class PingRequest : IRequestPacket
    {
        #region IRequestPacket Members

        public string Request
        {
            get
            {
                return String.Format(Globalization.FormatProvider, ".id{0}", Constants.RequestPacketEndToken);
            }
        }
        #endregion
    }
}
