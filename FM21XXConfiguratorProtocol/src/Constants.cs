namespace FM21XXConfigurator.Protocol
{
    using System;
    using System.IO;

    /// <summary>
    /// The wire format shared by the program and the device stand-in: every request is one line
    /// ending with <see cref="RequestPacketEndToken"/>, every reply one line ending with
    /// <see cref="ResponsePacketEndToken"/>.
    /// </summary>
    public static class Constants
    {
        public const string RequestPacketEndToken = "\r";
        public const string ResponsePacketEndToken = "\n";

        /// <summary>Default profile file, beside the program.</summary>
        public static readonly string DefaultProfilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "default.xml");

        /// <summary>Reply to the ".id" ping: this prefix and the device name.</summary>
        public const string PingReply = "ID:";
        /// <summary>Reply to ".info": this prefix, the actual profile number, a comma and the code version.</summary>
        public const string InfoReply = "INFO:";
        /// <summary>Reply to ".imei": this prefix and the IMEI.</summary>
        public const string ImeiReply = "IMEI:";
        /// <summary>Reply to ".reset".</summary>
        public const string ResetReply = "RESET:OK";
        /// <summary>Firmware version request; the reply is <see cref="FirmwareReply"/> and the version text.</summary>
        public const string FirmwareRequest = ".ver";
        public const string FirmwareReply = "VER:";
        /// <summary>Reply to "S:get_param": this prefix and the global parameters, comma-separated.</summary>
        public const string ParametersReply = "S:param:";
        /// <summary>Request that writes the global parameters, comma-separated after it.</summary>
        public const string ParametersSet = "S:set_param:";
        /// <summary>Selects the flash (profile number) that the profile requests after it read or write.</summary>
        public const string FlashSelect = "P:Flash:";
        /// <summary>A profile section is written with "P:S" + section + ":" + values and read with "P:G" + section;
        /// the device answers a read with "P:" + section + ":" + values.</summary>
        public const string SectionWrite = "P:S";
        public const string SectionRead = "P:G";
        public const string SectionReply = "P:";
        /// <summary>What the device answers to an accepted write ("S:" or "P:" before it).</summary>
        public const string Accepted = "OK";
        /// <summary>What the device answers to a write with a rejected value ("S:" or "P:" before it),
        /// followed by its description.</summary>
        public const string Rejected = "VAL:";
        /// <summary>Reply to ".run_uart_boot_mode"; then "F:" + the file length, the file's bytes,
        /// and the device's <see cref="FileReceived"/> line.</summary>
        public const string BootModeReply = "BOOT:OK";
        public const string FileStart = "F:";
        public const string FileReceived = "F:OK";
    }
}
