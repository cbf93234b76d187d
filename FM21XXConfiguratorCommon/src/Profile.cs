/*
 * Holds one device profile as a DataSet whose tables are the profile's sections, each starting
 * with a ProfileId column that defaults to 1. The constructor builds the fixed set of tables,
 * typed where rows are read through properties (IO, Gps) and plain elsewhere. The table order
 * decides which section CurrentRow finds first and the order in which Equals_ShowsError reports
 * differences. CurrentProfileId comes from the Operator row, and CurrentRow, NewIOId and every row
 * filter use it.
 */
namespace FM21XXConfigurator.Common
{
    using System;
    using System.Data;
    using System.Text;

    /// <summary>
    /// A device profile: one table per section, each row keyed by ProfileId. IO holds 15 rows (one
    /// per input event), GeofenceFrame_Hlp the frames 1-5, the other sections one row.
    /// </summary>
    public class Profile : DataSet
    {
        public Profile()
            : base("Profile")
        {
            // The order matters: CurrentRow returns from the first table holding a column, so
            // CurrentRow("Enable") gives the IO row even though Gps has an Enable column too.
            Tables.Add(new IODataTable());
            Tables.Add(new OperatorDataTable());
            Tables.Add(NewTable("Gsm", "Gsm", typeof(string)));
            Tables.Add(NewTable("Securenum", "ServerNum", typeof(string), "Securenum", typeof(string)));
            Tables.Add(new GpsDataTable());
            Tables.Add(NewTable("GeofenceFrame_Hlp", "FrameId", typeof(int), "EnterEvent", typeof(byte), "ExitEvent", typeof(byte)));
        }

        public IODataTable IO
        {
            get { return (IODataTable)Tables["IO"]; }
        }

        public OperatorDataTable Operator
        {
            get { return (OperatorDataTable)Tables["Operator"]; }
        }

        public DataTable Gsm
        {
            get { return Tables["Gsm"]; }
        }

        public DataTable Securenum
        {
            get { return Tables["Securenum"]; }
        }

        public GpsDataTable Gps
        {
            get { return (GpsDataTable)Tables["Gps"]; }
        }

        public DataTable GeofenceFrame_Hlp
        {
            get { return Tables["GeofenceFrame_Hlp"]; }
        }

        /// <summary>True when the profile holds its Operator row, which every profile has.</summary>
        public bool HasData
        {
            get { return Operator.Rows.Count > 0; }
        }

        /// <summary>The ProfileId of the profile's rows.</summary>
        public int CurrentProfileId
        {
            // With no Operator row the answer is 1, the same value every ProfileId column takes by
            // default.
            get { return HasData ? (int)Operator.Rows[0]["ProfileId"] : 1; }
        }

        /// <summary>The IOId for the next IO row of the current profile.</summary>
        public int NewIOId
        {
            // Counts the current profile's IO rows, so it relies on IOIds running from 1 to n with
            // no gap: 15 rows give 16.
            get { return IO.Select("ProfileId=" + CurrentProfileId).Length + 1; }
        }

        /// <summary>The current profile's row of the section that holds the column.</summary>
        public DataRow CurrentRow(string column)
        {
            foreach (DataTable table in Tables)
            {
                if (table.Columns.Contains(column))
                    return table.Select("ProfileId=" + CurrentProfileId)[0];
            }
            // Reached only when no table has the column; ProfileId never gets here, since every
            // table has it.
            throw new ArgumentException("No profile section has the column " + column, "column");
        }

        /// <summary>
        /// Compares every value of every section with the other profile's; false when any differs,
        /// with each difference on a line of its own ("Section.Column[row]: this / other").
        /// </summary>
        public bool Equals_ShowsError(Profile other, out string differences)
        {
            StringBuilder text = new StringBuilder();
            foreach (DataTable table in Tables)
            {
                // Looked up by name; a Profile built by the constructor always has each of these
                // tables.
                DataTable otherTable = other.Tables[table.TableName];
                // Sections of different length are reported once and their values skipped, since
                // rows are compared by position.
                if (otherTable.Rows.Count != table.Rows.Count)
                {
                    text.AppendFormat("{0}: {1} rows / {2} rows", table.TableName, table.Rows.Count, otherTable.Rows.Count).AppendLine();
                    continue;
                }
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    foreach (DataColumn column in table.Columns)
                    {
                        object value = table.Rows[i][column.ColumnName];
                        object otherValue = otherTable.Rows[i][column.ColumnName];
                        // Rows are compared by position and with boxed Equals, so the same rows in
                        // another order count as different, and two DBNull values count as equal.
                        if (!value.Equals(otherValue))
                            text.AppendFormat("{0}.{1}[{2}]: {3} / {4}", table.TableName, column.ColumnName, i, value, otherValue).AppendLine();
                    }
                }
            }
            differences = text.ToString();
            // An empty text means no difference was found.
            return differences.Length == 0;
        }

        /// <summary>A section table: ProfileId, then the given column names and types, all with defaults.</summary>
        private static DataTable NewTable(string name, params object[] columns)
        {
            DataTable table = new DataTable(name);
            AddColumns(table, columns);
            return table;
        }

        private static void AddColumns(DataTable table, params object[] columns)
        {
            // ProfileId always comes first and defaults to 1, which matches CurrentProfileId when
            // no Operator row exists.
            table.Columns.Add("ProfileId", typeof(int)).DefaultValue = 1;
            // The array holds name/type pairs: ("Gsm", typeof(string)) adds a string column Gsm
            // that defaults to the empty string; an odd count fails at columns[i + 1].
            for (int i = 0; i < columns.Length; i += 2)
            {
                Type type = (Type)columns[i + 1];
                // ChangeType boxes 0 as the column's own type, e.g. byte 0 for a byte column, so
                // the default matches the column and a new row needs no values filled in.
                table.Columns.Add((string)columns[i], type).DefaultValue =
                    type == typeof(string) ? (object)string.Empty : type == typeof(bool) ? (object)false : Convert.ChangeType(0, type);
            }
        }

        public class IODataTable : DataTable
        {
            public IODataTable()
                : base("IO")
            {
                AddColumns(this, "IOId", typeof(int), "Enable", typeof(byte), "Priority", typeof(byte), "HighLevel", typeof(int),
                    "LowLevel", typeof(int), "Operand", typeof(byte), "AvgCounter", typeof(int));
            }

            public IORow NewIORow()
            {
                return (IORow)NewRow();
            }

            public void AddIORow(IORow row)
            {
                Rows.Add(row);
            }

            /// <summary>
            /// GetRowType and NewRowFromBuilder make this table create IORow objects for every row,
            /// including those ReadXml adds, so the casts in NewIORow and in IOConfigControl hold.
            /// </summary>
            protected override Type GetRowType()
            {
                return typeof(IORow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new IORow(builder);
            }
        }

        public class IORow : DataRow
        {
            protected internal IORow(DataRowBuilder builder)
                : base(builder)
            {
            }

            /// <summary>
            /// Each property casts the stored value; a row holding DBNull in that column throws
            /// InvalidCastException.
            /// </summary>
            public int ProfileId { get { return (int)this["ProfileId"]; } set { this["ProfileId"] = value; } }
            public int IOId { get { return (int)this["IOId"]; } set { this["IOId"] = value; } }
            public byte Enable { get { return (byte)this["Enable"]; } set { this["Enable"] = value; } }
            public byte Priority { get { return (byte)this["Priority"]; } set { this["Priority"] = value; } }
            public int HighLevel { get { return (int)this["HighLevel"]; } set { this["HighLevel"] = value; } }
            public int LowLevel { get { return (int)this["LowLevel"]; } set { this["LowLevel"] = value; } }
            public byte Operand { get { return (byte)this["Operand"]; } set { this["Operand"] = value; } }
            public int AvgCounter { get { return (int)this["AvgCounter"]; } set { this["AvgCounter"] = value; } }
        }

        public class OperatorDataTable : DataTable
        {
            public OperatorDataTable()
                : base("Operator")
            {
                // Column names must match the profile file's element names for ReadXml to fill
                // them.
                AddColumns(this, "SendPeriod", typeof(int), "TimeStep", typeof(int), "OperatorCode", typeof(string),
                    "SendWeekDay", typeof(byte), "SendDayTime", typeof(int), "SendDayTimeUnused", typeof(int),
                    "SmsWeekDay", typeof(byte), "SmsDayTime", typeof(int), "SmsDayTimeUnused", typeof(int));
            }
        }

        public class GpsDataTable : DataTable
        {
            public GpsDataTable()
                : base("Gps")
            {
                AddColumns(this, "Enable", typeof(bool));
            }

            /// <summary>
            /// Casts the row at that position; the index runs over all rows, not only those of the
            /// current profile.
            /// </summary>
            public GpsRow this[int index]
            {
                get { return (GpsRow)Rows[index]; }
            }

            protected override Type GetRowType()
            {
                return typeof(GpsRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new GpsRow(builder);
            }
        }

        public class GpsRow : DataRow
        {
            protected internal GpsRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public bool Enable { get { return (bool)this["Enable"]; } set { this["Enable"] = value; } }
        }
    }
}
