namespace FM21XXConfigurator.Protocol.Requesting
{
    using System;
    using System.Collections.Generic;
    using FM21XXConfigurator.Common;

    /// <summary>
    /// Writes the IO section: "P:SIO:" and the current profile's IO rows in IOId order, each as
    /// Enable,Priority,HighLevel,LowLevel,Operand,AvgCounter, the layout <see cref="Parsing.ProfileParserIO"/> reads.
    /// </summary>
    internal class ProfileSetIO : IRequestPacket
    {
        private readonly string _request;

        public ProfileSetIO(Profile profile)
        {
            List<string> values = new List<string>();
            foreach (Profile.IORow row in profile.IO.Select("ProfileId=" + profile.CurrentProfileId, "IOId"))
            {
                values.Add(string.Format(Globalization.FormatProvider, "{0},{1},{2},{3},{4},{5}",
                    row.Enable, row.Priority, row.HighLevel, row.LowLevel, row.Operand, row.AvgCounter));
            }
            _request = Constants.SectionWrite + "IO:" + string.Join(",", values.ToArray()) + Constants.RequestPacketEndToken;
        }

        public string Request
        {
            get { return _request; }
        }
    }
}
