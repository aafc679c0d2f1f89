using System;
using System.Collections.Specialized;
using System.Data;
using System.Globalization;
using System.IO.Ports;
using Telviro.Ej.EjViewerCommon.Defs_EjCommon;

namespace Telviro.Ej.EjViewer
{
    /// <summary>
    /// The connection settings as a one-row table; its column names are the keys of the program's
    /// appSettings. Parity, stop bits and handshake hold enum value names.
    /// </summary>
    public abstract class CEjViewerSettings
    {
        public const string def_sTable = "Settings";

        public const string def_sPortName = "PortName";
        public const string def_sBaudRate = "BaudRate";
        public const string def_sParity = "Parity";
        public const string def_sDataBits = "DataBits";
        public const string def_sStopBits = "StopBits";
        public const string def_sHandshake = "Handshake";
        public const string def_sWriteTimeout = "WriteTimeout";
        public const string def_sReadTimeout = "ReadTimeout";
        public const string def_sExecutionTimeout = "ExecutionTimeout";
        public const string def_sLogLevel = "LogLevel";

        protected CEjViewerSettings()
        {
        }

        /// <summary>
        /// A missing key leaves its value empty; a value that does not fit its column's type
        /// throws.
        /// </summary>
        public static DataTable Load(NameValueCollection i_oAppSettings)
        {
            DataTable dtSettings = new DataTable(def_sTable);
            dtSettings.Columns.Add(def_sPortName, typeof(string));
            dtSettings.Columns.Add(def_sBaudRate, typeof(int));
            // Parity and stop bits carry their own dictionaries. Handshake is given none, only its
            // enum type.
            CEjFields.AddDictionaryColumn(dtSettings, def_sParity, new CEjDictionaryData(typeof(Parity), CDefs_EjCommon.def_dictParity));
            dtSettings.Columns.Add(def_sDataBits, typeof(int));
            CEjFields.AddDictionaryColumn(dtSettings, def_sStopBits, new CEjDictionaryData(typeof(StopBits), CDefs_EjCommon.def_dictStopBits));
            CEjFields.AddDictionaryColumn(dtSettings, def_sHandshake, new CEjDictionaryData(typeof(Handshake), null));
            dtSettings.Columns.Add(def_sWriteTimeout, typeof(int));
            dtSettings.Columns.Add(def_sReadTimeout, typeof(int));
            dtSettings.Columns.Add(def_sExecutionTimeout, typeof(int));
            dtSettings.Columns.Add(def_sLogLevel, typeof(int));

            DataRow drSettings = dtSettings.NewRow();
            // Each column name doubles as its appSettings key, so renaming a constant changes the
            // key that is read.
            foreach (DataColumn oColumn in dtSettings.Columns)
            {
                string sValue = i_oAppSettings[oColumn.ColumnName];
                // A missing or empty value leaves the cell DBNull, and the row is still added.
                if (!string.IsNullOrEmpty(sValue))
                {
                    // Text is converted with the invariant culture, so "115200" becomes the int
                    // 115200 whatever the machine's culture. Text that does not convert throws out
                    // of Load.
                    drSettings[oColumn] = Convert.ChangeType(sValue, oColumn.DataType, CultureInfo.InvariantCulture);
                }
            }
            // Exactly one row is added, which Connect later reads as Rows[0].
            dtSettings.Rows.Add(drSettings);
            return dtSettings;
        }
    }
}
