/*
 * Marks the validity period as absent: it passes null data with VP_field_not_present, and copy
 * returns a new instance.
 */
namespace Jalterex.SMS.Pdu.Times
{
    public class TimeNotPresent : Time
    {
        public TimeNotPresent()
            : base(null, VP_field_not_present)
        {
        }

        public override string ToString()
        {
            return "validity period not present";
        }

        public override Time copy()
        {
            return new TimeNotPresent();
        }
    }
}
