/*
 * Checks whether the enabled IO events and geofence events of a profile fit in the device's
 * 64-byte internal memory. The constructor runs the check at once, so creating an instance is the
 * whole use. The check adds a fixed reserve, the size of each enabled IO row and two bytes per
 * geofence frame that has any event. If the total goes over 64, it warns the user and resets the
 * given combo box to its first item.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using FM21XXConfigurator.Common;

namespace FM21XXConfigurator.Configuration
{
    internal class BytesAvailable
    {
        private Profile _profile;
        private int _curProfileNumber;

        public BytesAvailable(Profile profile, int curProfileNum, ComboBox cb)
        {
            _profile = profile;
            _curProfileNumber = curProfileNum;
            // Runs at construction, so the combo box must already hold the new selection.
            CalcBytesAvailable(cb);
        }

        private void CalcBytesAvailable(ComboBox cb)
        {
            const int max = 64; //total bytes available in internal memory
            const int reserved = 33; //status(1)+which status in time(1)+location(31)
            int byteUsed = reserved;

            //Determine necessary memory for event data
            for (int i = 0; i < _profile.IO.Rows.Count; i++)
            {
                if (Convert.ToInt16(_profile.IO.Rows[i]["Enable"]) == 1) //If inputs is enabled for eval report
                {
                    // Row position i picks the size, so IO row order must match the ioSize table
                    // order.
                    byteUsed = byteUsed + ioSize[i].Value;
                }
            }
            int eventRecordsSize = CountEventualRecords();
            int bytesAvailable = max - byteUsed - eventRecordsSize;

            // For example, 33 reserved plus all five frames (10) plus every IO size (39) gives 82,
            // which is over 64 and triggers the reset.
            if (bytesAvailable < 0)
            {
                MessageBox.Show(Properties.Resources.NotEnoughSpace);
                cb.SelectedIndex = 0;
            }

        }

        private int CountEventualRecords()
        {
            int counter = 0;

            for (int i = 1; i <= 5; i++)
            {
                // Relies on exactly one helper row for each FrameId from 1 to 5.
                DataRow dr = _profile.GeofenceFrame_Hlp.Select("FrameId=" + i)[0];
                int curFrameEvents = Convert.ToInt16(dr["EnterEvent"].ToString()) +
                                    Convert.ToInt16(dr["ExitEvent"].ToString());
                // A frame costs 2 bytes whether it has an enter event, an exit event or both.
                if (curFrameEvents > 0)
                    curFrameEvents = 2;
                counter += curFrameEvents;
            }

            return counter;
        }

        /// <summary>
        /// The Value is the byte cost of each IO row; the Key matches the row position.
        /// </summary>
        private static readonly KeyValuePair<int, int>[] ioSize = new KeyValuePair<int, int>[]
        {
            new KeyValuePair<int, int>(0, 2), // digital in 
            new KeyValuePair<int, int>(1, 2), // digital out
            new KeyValuePair<int, int>(2, 2), // crash
            new KeyValuePair<int, int>(3, 2), // excessive  idling duration
            new KeyValuePair<int, int>(4, 3), // harsh acceleration
            new KeyValuePair<int, int>(5, 3), // harsh declaration
            new KeyValuePair<int, int>(6, 3), // harsh cornering
            new KeyValuePair<int, int>(7, 2), // maximum speed
            new KeyValuePair<int, int>(8, 3), // overpass speed
            new KeyValuePair<int, int>(9, 2), // acceleration
            new KeyValuePair<int, int>(10, 5), // material lock backward 
            new KeyValuePair<int, int>(11, 5), // material lock forward
            new KeyValuePair<int, int>(12, 3), // rot pump active
            new KeyValuePair<int, int>(13, 2), // pto active
            new KeyValuePair<int, int>(14, 0), // reserved
        };
    }
}
