/*
 * Defines the event data GpsSerialPort hands to its subscribers, one immutable class per event,
 * each carrying only the values set in its constructor.
 */
namespace FM21XXConfigurator.Protocol
{
    using System;
    using FM21XXConfigurator.Common;

    public class DeviceFoundEventArgs : EventArgs
    {
        /// <summary>
        /// Found is false when the port would not open or the device did not answer the ping;
        /// PortName is the name that was tried.
        /// </summary>
        public DeviceFoundEventArgs(bool found, string portName) { Found = found; PortName = portName; }
        public bool Found { get; private set; }
        public string PortName { get; private set; }
    }

    public class ProfileReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// Failed when the port or device could not be reached, InvalidProfile when some section
        /// did not parse.
        /// </summary>
        public ProfileReceivedEventArgs(ProfileReceivedResult result) { Result = result; }
        public ProfileReceivedResult Result { get; private set; }
    }

    public class ProfileSentEventArgs : EventArgs
    {
        public ProfileSentEventArgs(bool sent) { Sent = sent; }
        public bool Sent { get; private set; }
    }

    public class ImeiReceivedEventArgs : EventArgs
    {
        public ImeiReceivedEventArgs(string imei) { Imei = imei; }
        public string Imei { get; private set; }
    }

    public class DeviceResetEventArgs : EventArgs
    {
    }

    public class ActualProfileReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// The first field of the device's info reply, parsed as an integer.
        /// </summary>
        public ActualProfileReceivedEventArgs(int profileNr) { ProfileNr = profileNr; }
        public int ProfileNr { get; private set; }
    }

    public class FirmwareVersionReceivedEventArgs : EventArgs
    {
        public FirmwareVersionReceivedEventArgs(string firmwareVersion) { FirmwareVersion = firmwareVersion; }
        public string FirmwareVersion { get; private set; }
    }

    public class CodeVersionReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// Built from the second field of that reply.
        /// </summary>
        public CodeVersionReceivedEventArgs(Version codeVersion) { CodeVersion = codeVersion; }
        public Version CodeVersion { get; private set; }
    }

    public class ParametersReceivedEventArgs : EventArgs
    {
        public ParametersReceivedEventArgs(GlobalParameters parameters) { Parameters = parameters; }
        /// <summary>
        /// Received parameters, with their changes already accepted.
        /// </summary>
        public GlobalParameters Parameters { get; private set; }
    }

    /// <summary>The device rejected a written value; the text is what it said about it.</summary>
    public class DataValidatedEventArgs : EventArgs
    {
        private readonly string _details;
        /// <summary>
        /// The text has no property of its own; read it through ToString.
        /// </summary>
        public DataValidatedEventArgs(string details) { _details = details; }
        public override string ToString() { return _details; }
    }

    public class GpsSerialPortErrorEventArgs : EventArgs
    {
        /// <summary>
        /// The exception that ended the request; a missing reply comes as the Timeout event
        /// instead.
        /// </summary>
        public GpsSerialPortErrorEventArgs(Exception error) { Error = error; }
        public Exception Error { get; private set; }
    }
}
