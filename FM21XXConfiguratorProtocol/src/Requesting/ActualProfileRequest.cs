/*
 * Supplies a request packet whose text is always ".info" followed by the request end token,
 * formatted with the shared provider.
 */
namespace FM21XXConfigurator.Protocol.Requesting
{
    using System;
    internal class ActualProfileRequest : IRequestPacket
    {
        #region IRequestPacket Members

        public string Request
        {
            get
            {
                return String.Format(Globalization.FormatProvider, ".info{0}", Constants.RequestPacketEndToken);
            }
        }
        #endregion
    }
}
