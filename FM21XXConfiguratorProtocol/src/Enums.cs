namespace FM21XXConfigurator.Protocol
{
    /// <summary>What <see cref="GpsSerialPort.GetPeriodicInfo"/> reports from the device's ".info" reply.</summary>
    public enum PeriodicInfoData
    {
        ActualProfile,
        CodeVersion
    }

    public enum ProfileReceivedResult
    {
        Success,
        Failed,
        InvalidProfile
    }

    /// <summary>State of a firmware file transfer.</summary>
    public enum TransmissionState
    {
        Started,
        Sending,
        Finished,
        Failed
    }
}
