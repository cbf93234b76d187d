namespace FM21XXConfigurator.Common
{
    using System;
    using System.Data;

    /// <summary>
    /// The device's global parameters: one row in the table "Parameters".
    /// </summary>
    public class GlobalParameters : DataSet
    {
        public GlobalParameters()
            : base("GlobalParameters")
        {
            DataTable table = Tables.Add("Parameters");
            table.Columns.Add("RecordSearch", typeof(byte)).DefaultValue = (byte)0;
            table.Columns.Add("SIM_PIN", typeof(string)).DefaultValue = string.Empty;
            table.Columns.Add("REC_REFR_TMO", typeof(int)).DefaultValue = 6000;
            table.Columns.Add("SLEEP_TMO", typeof(int)).DefaultValue = 600;
            table.Columns.Add("MOVE_DETECT", typeof(byte)).DefaultValue = (byte)MoveDetect.DIN1;
            table.Rows.Add(table.NewRow());
            AcceptChanges();
        }

        /// <summary>A new set with the default values.</summary>
        public static GlobalParameters Default
        {
            get { return new GlobalParameters(); }
        }
    }

    /// <summary>Reads and writes global parameters files.</summary>
    public class GlobalParametersManipulator
    {
        /// <summary>The parameters in the file, or null when it holds no valid set.</summary>
        public GlobalParameters ReadFile(string fileName)
        {
            GlobalParameters parameters = new GlobalParameters();
            try
            {
                parameters.Tables["Parameters"].Rows.Clear();
                parameters.ReadXml(fileName, XmlReadMode.IgnoreSchema);
            }
            catch (Exception)
            {
                return null;
            }
            if (parameters.Tables["Parameters"].Rows.Count != 1)
                return null;
            parameters.AcceptChanges();
            return parameters;
        }

        public void WriteFile(GlobalParameters parameters, string fileName)
        {
            parameters.WriteXml(fileName, XmlWriteMode.IgnoreSchema);
        }
    }
}
