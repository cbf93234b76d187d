namespace FM21XXConfigurator.Protocol
{
    using FM21XXConfigurator.Common;

    /// <summary>A request line sent to the device, end token included.</summary>
    public interface IRequestPacket
    {
        string Request { get; }
    }

    /// <summary>Reads one profile section from the device's reply into the profile.</summary>
    internal interface IProfileParser
    {
        /// <summary>Fills the section from input, or from <see cref="DefaultValue"/> when input does not
        /// parse; false when neither does.</summary>
        bool Fill(string input, Profile profile, out bool suppliedInputParsed);

        string DefaultValue { get; }

        short ID { get; }
    }
}
