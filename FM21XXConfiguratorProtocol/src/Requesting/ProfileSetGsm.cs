/*
 * Profile-setting request with prefix "P:SGsm:" and the single column "Gsm"; the base class
 * assembles all the text.
 */
namespace FM21XXConfigurator.Protocol.Requesting
{
    using FM21XXConfigurator.Common;
    using FM21XXConfigurator.Protocol;

    internal class ProfileSetGsm : SetProfileRequestBase, IRequestPacket
    {
        public ProfileSetGsm(Profile profile)
            : base(profile, "P:SGsm:", new[] { "Gsm" })
        {
        }
    }
}
