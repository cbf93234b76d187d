/*
 * Operator-settings request built in two stages. The base class first assembles the listed columns
 * with an empty prefix. The constructor then rewraps that text between the profile's send period
 * and time step.
 */
namespace FM21XXConfigurator.Protocol.Requesting
{
    using System;
    using System.Data;
    using FM21XXConfigurator.Common;
    using FM21XXConfigurator.Protocol;
    using Jalterex.Logging;

    internal class ProfileSetOperator : SetProfileRequestBase, IRequestPacket
    {
        public ProfileSetOperator(Profile profile)
            : base(profile, string.Empty, new [] { "OperatorCode", "SendWeekDay", "SendDayTime", "SendDayTimeUnused", "SmsWeekDay", "SmsDayTime", "SmsDayTimeUnused" })
        {
            // Drops the last character of the base text. Both values come from the current
            // profile's first Operator row, so indexing [0] throws when no row matches.
            _request = String.Format("P:SOperator:{0},{1},{2}{3}",
                profile.Operator.Select("ProfileId=" + profile.CurrentProfileId)[0]["SendPeriod"], //send_period
                _request.Remove(_request.Length - 1, 1),
                profile.Operator.Select("ProfileId=" + profile.CurrentProfileId)[0]["TimeStep"], //timestep
                Constants.RequestPacketEndToken);
            LogManager.GetLogger().Debug(String.Format("ProfileSetOperator.Request={0}, Request.Length={1}", _request, _request.Length));
        }
    }
}
