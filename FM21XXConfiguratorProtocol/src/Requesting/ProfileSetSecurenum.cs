/*
 * Profile-setting request with prefix "P:SSecurnum:" and the columns "ServerNum" and "Securenum",
 * all assembled by the base class.
 */
namespace FM21XXConfigurator.Protocol.Requesting
{
    using FM21XXConfigurator.Common;
    using FM21XXConfigurator.Protocol;

    internal class ProfileSetSecurenum : SetProfileRequestBase, IRequestPacket
    {
        public ProfileSetSecurenum(Profile profile)
            : base(profile, "P:SSecurnum:", new[] { "ServerNum", "Securenum" })
        {
        }
    }
}
