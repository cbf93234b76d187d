// Stand-in for the FM21XX GPS tracker, a device that cannot be had here. It answers the
// configurator's serial protocol (FM21XXConfigurator.Protocol.Constants) on a pseudo-terminal from
// the state it keeps: two flashes of profile sections, the IMEI, the actual profile, the code and
// firmware versions, the global parameters and a received firmware file. Switches make it reject
// written values, store something other than what was sent, keep silent after the ping, or answer
// section reads with text that does not parse.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using FM21XXConfigurator.Protocol;

namespace FM21XXConfigurator.DeviceStandIn
{
    public class Device
    {
        private readonly Dictionary<string, string>[] _flashes = new Dictionary<string, string>[2];
        private int _flash;

        public Device()
        {
            for (int n = 0; n < _flashes.Length; n++)
            {
                _flashes[n] = new Dictionary<string, string>
                {
                    { "IO", string.Join(",", Enumerable.Repeat("0,0,0,0,0,10", 15)) },
                    { "Gsm", "apn" + n },
                    { "Operator", (60 * (n + 1)).ToString(CultureInfo.InvariantCulture) + ",24602,0,0,0,0,0,0,10" },
                    { "Securnum", "+37060000000," + n },
                };
            }
            Imei = "356307042441013";
            ActualProfile = 1;
            CodeVersion = "2.1.3.0";
            FirmwareVersion = "FM2100 01.02.03";
            Parameters = "0,1234,6000,600,1";
        }

        public string Imei { get; set; }
        public int ActualProfile { get; set; }
        public string CodeVersion { get; set; }
        public string FirmwareVersion { get; set; }
        /// <summary>The global parameters as the wire carries them.</summary>
        public string Parameters { get; set; }
        /// <summary>When set, writes of this section ("Parameters" for the global parameters) are
        /// answered as rejected and not stored.</summary>
        public string RejectWrites { get; set; }
        /// <summary>When set, a written section is stored with "1" added to its last value.</summary>
        public bool StoreAltered { get; set; }
        /// <summary>When set, only the ping is answered.</summary>
        public bool Mute { get; set; }
        /// <summary>When set, section reads are answered with text that does not parse.</summary>
        public bool Garbled { get; set; }
        public bool Resets { get; private set; }
        public byte[] ReceivedFile { get; private set; }
        private bool _bootMode;

        /// <summary>The values a flash holds for a section, as the wire carries them.</summary>
        public string Section(int flash, string name)
        {
            return _flashes[flash][name];
        }

        /// <summary>The reply to one request line (without its end token), or null for none.</summary>
        public string Handle(string request)
        {
            if (request == ".id")
                return Constants.PingReply + "FM2100";
            if (Mute)
                return null;
            if (request == ".info")
                return Constants.InfoReply + ActualProfile.ToString(CultureInfo.InvariantCulture) + "," + CodeVersion;
            if (request == ".imei")
                return Constants.ImeiReply + Imei;
            if (request == ".reset")
            {
                Resets = true;
                return Constants.ResetReply;
            }
            if (request == Constants.FirmwareRequest)
                return Constants.FirmwareReply + FirmwareVersion;
            if (request == ".run_uart_boot_mode")
            {
                _bootMode = true;
                return Constants.BootModeReply;
            }
            if (request == "S:get_param")
                return Constants.ParametersReply + Parameters;
            if (request.StartsWith(Constants.ParametersSet, StringComparison.Ordinal))
                return "S:" + Store("Parameters", request.Substring(Constants.ParametersSet.Length), value => Parameters = value);
            if (request.StartsWith(Constants.FlashSelect, StringComparison.Ordinal))
            {
                int flash;
                if (!int.TryParse(request.Substring(Constants.FlashSelect.Length), NumberStyles.Integer, CultureInfo.InvariantCulture, out flash) || flash < 0 || flash >= _flashes.Length)
                    return Constants.SectionReply + Constants.Rejected + "no flash " + request.Substring(Constants.FlashSelect.Length);
                _flash = flash;
                return Constants.SectionReply + Constants.Accepted;
            }
            if (request.StartsWith(Constants.SectionRead, StringComparison.Ordinal))
            {
                string name = request.Substring(Constants.SectionRead.Length);
                if (!_flashes[_flash].ContainsKey(name))
                    return null;
                return Constants.SectionReply + name + ":" + (Garbled ? "?" : _flashes[_flash][name]);
            }
            if (request.StartsWith(Constants.SectionWrite, StringComparison.Ordinal))
            {
                string[] parts = request.Substring(Constants.SectionWrite.Length).Split(new[] { ':' }, 2);
                if (parts.Length != 2 || !_flashes[_flash].ContainsKey(parts[0]))
                    return null;
                Dictionary<string, string> flash = _flashes[_flash];
                return Constants.SectionReply + Store(parts[0], parts[1], value => flash[parts[0]] = value);
            }
            return null;
        }

        private string Store(string section, string values, Action<string> store)
        {
            if (RejectWrites == section)
                return Constants.Rejected + section + ": value out of range";
            store(StoreAltered ? values + "1" : values);
            return Constants.Accepted;
        }

        /// <summary>Answers requests from the input until it ends. (Input and output are separate
        /// streams: Mono's FileStream writes back what it had read ahead when one stream does both.)</summary>
        public void Serve(Stream input, Stream output)
        {
            StringBuilder line = new StringBuilder();
            int b;
            while ((b = input.ReadByte()) >= 0)
            {
                if (b != Constants.RequestPacketEndToken[0])
                {
                    line.Append((char)b);
                    continue;
                }
                string request = Encoding.UTF8.GetString(Encoding.GetEncoding("ISO-8859-1").GetBytes(line.ToString()));
                line.Length = 0;
                string reply;
                if (_bootMode && request.StartsWith(Constants.FileStart, StringComparison.Ordinal))
                    reply = ReceiveFile(input, int.Parse(request.Substring(Constants.FileStart.Length), CultureInfo.InvariantCulture));
                else
                    reply = Handle(request);
                if (reply != null)
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(reply + Constants.ResponsePacketEndToken);
                    output.Write(bytes, 0, bytes.Length);
                    output.Flush();
                }
            }
        }

        private string ReceiveFile(Stream stream, int length)
        {
            byte[] file = new byte[length];
            int read = 0;
            while (read < length)
            {
                int count = stream.Read(file, read, length - read);
                if (count <= 0)
                    return null;
                read += count;
            }
            _bootMode = false;
            ReceivedFile = file;
            Console.WriteLine("Received a file of {0} bytes.", length);
            return Constants.FileReceived;
        }

        /// <summary>Serves the device on the given pseudo-terminal (the far end of a socat pair).</summary>
        public static void Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: DeviceStandIn.exe PTY [--code-version X.Y.Z.W]");
                Environment.Exit(2);
            }
            Device device = new Device();
            if (args.Length >= 3 && args[1] == "--code-version")
                device.CodeVersion = args[2];
            try
            {
                using (FileStream input = new FileStream(args[0], FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1))
                using (FileStream output = new FileStream(args[0], FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1))
                    device.Serve(input, output);
            }
            catch (IOException)
            {
                // The pseudo-terminal has closed: the device is gone.
            }
        }
    }
}
