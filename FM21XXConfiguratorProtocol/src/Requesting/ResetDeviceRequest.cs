/*
 * Supplies a request packet whose text is always ".reset" followed by the request end token,
 * formatted with the shared provider.
 */
namespace FM21XXConfigurator.Protocol.Requesting
{
    using System;

    internal class ResetDeviceRequest : IRequestPacket
    {
        #region IRequestPacket Members

        public string Request
        {
            get
            {
                return String.Format(Globalization.FormatProvider, ".reset{0}", Constants.RequestPacketEndToken);
            }
        }
        #endregion
    }
}
