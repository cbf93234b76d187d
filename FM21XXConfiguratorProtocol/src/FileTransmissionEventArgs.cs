/*
 * Progress event arguments that carry a TransmissionState as user state; UserState hides the base
 * property and casts the stored object back.
 */
namespace FM21XXConfigurator.Protocol
{
    using System.ComponentModel;
    public class FileTransmissionEventArgs : ProgressChangedEventArgs
    {
        public FileTransmissionEventArgs(int progressPercentage, TransmissionState state)
            : base(progressPercentage, state)
        {
        }

        public new TransmissionState UserState
        {
            get { return (TransmissionState)base.UserState; }
        }
    }
}
