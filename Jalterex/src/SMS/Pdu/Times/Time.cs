/*
 * Abstract base for SMS PDU time values: a type code plus the raw octets that hold the time. The
 * constructor, setData and getData each copy the array, so no caller holds a reference to the
 * stored octets, and copy lets each subclass make an independent duplicate.
 */
using System;

namespace Jalterex.SMS.Pdu.Times
{
    public abstract class Time
    {
        /// <summary>
        /// Subclasses pass one of these as their type code; the values differ only in the 0x10 and
        /// 0x08 bits.
        /// </summary>
        protected const byte VP_field_not_present = 0x00;
        protected const byte VP_field_present_relative_format = 0x10;
        protected const byte VP_field_present_enhanced_format = 0x08;
        protected const byte VP_field_present_absolute_format = 0x18;

        /**
		 * 
		 * octetes, containing time value
		 * 
		 */
        protected Byte[] data;
        /**
		 * type of time:<br>
		 * 0,0,0 - no time period,
		 * 0,0,1 - relative time,
		 * 0,1,0 - enhanced time,
		 * 0,1,1 - absolute time.
		 * 
		 */
        private Byte type;

        public abstract Time copy();

        protected Time(Byte[] data, Byte type)
        {
            this.type = type;
            this.data = null;
            if (data != null)
            {
                this.data = new Byte[data.Length];
                Array.Copy(data, 0, this.data, 0, data.Length);
            }
        }

        /// <summary>
        /// Requires a non-null array, unlike the constructor, which leaves data null when given
        /// null.
        /// </summary>
        protected void setData(Byte[] data)
        {
            this.data = new Byte[data.Length];
            Array.Copy(data, 0, this.data, 0, data.Length);
        }

        /**
		 * @return the type
		 */
        public Byte getType()
        {
            return type;
        }

        /**
		 * @return the data
		 */
        public Byte[] getData()
        {
            if (data != null)
            {
                Byte[] res = new Byte[data.Length];
                Array.Copy(data, 0, res, 0, data.Length);
                return res;
            }
            return null;
        }
    }
}
