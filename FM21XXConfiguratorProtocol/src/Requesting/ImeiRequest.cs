/*
 * Supplies a request packet whose text is always ".imei" followed by the request end token,
 * formatted with the shared provider.
 */
namespace FM21XXConfigurator.Protocol.Requesting
{
    using System;

    internal class ImeiRequest : IRequestPacket
    {
        #region IRequestPacket Members

        public string Request
        {
            get
            {
                return String.Format(Globalization.FormatProvider, ".imei{0}", Constants.RequestPacketEndToken);
            }
        }
        #endregion
    }
}
