/*
 * Public request packet whose text is always "S:get_param" plus the request end token, formatted
 * with the shared provider.
 */
namespace FM21XXConfigurator.Protocol.Requesting
{
    using System;

    public class ParametersRequest : IRequestPacket
    {
        public string Request
        {
            get
            {
                return String.Format(Globalization.FormatProvider, "S:get_param{0}", Constants.RequestPacketEndToken);
            }
        }
    }
}
