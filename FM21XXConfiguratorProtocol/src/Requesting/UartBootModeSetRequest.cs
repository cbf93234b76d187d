/*
 * Supplies a request packet whose text is always ".run_uart_boot_mode" followed by the request end
 * token, formatted with the shared format provider.
 */
namespace FM21XXConfigurator.Protocol.Requesting
{
    using System;

    internal class UartBootModeSetRequest : IRequestPacket
    {
        #region IRequestPacket Members

        public string Request
        {
            get
            {
                return String.Format(Globalization.FormatProvider, ".run_uart_boot_mode{0}", Constants.RequestPacketEndToken);
            }
        }
        #endregion
    }
}
