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
                // The ".info" command asks the device for its actual profile.
                var request = String.Format(Globalization.FormatProvider, ".info{0}", Constants.RequestPacketEndToken);
                return request;
            }
        }
        #endregion
    }
}
