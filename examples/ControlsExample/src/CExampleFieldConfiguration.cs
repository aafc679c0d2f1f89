/*
 * Serves field metadata to controls by "TABLE.FIELD" id, but only when the config group is
 * EXAMPLE. Each CField keeps its label, dictionary id and required flag in a key-value Hashtable,
 * and its GetShort and GetString methods read them back with a type check. Only HEADER.COUNTRY and
 * HEADER.CITY are configured. Any other id, or any other group, gives null.
 */
namespace Telviro.Common.CommonControls.Example
{
    using System.Collections;

    using Telviro.Interfaces.Common.CommonControls.Base;

    /// <summary>
    /// The field metadata of the example: per "Table.Field" id the label, dictionary id and
    /// required flag the fields take in FieldsConfiguration.
    /// </summary>
    public class CExampleFieldConfiguration : IFieldConfigurationContainer
    {
        #region Klasa wewnętrzna

        /// <summary>
        /// The settings of one field by key.
        /// </summary>
        private class CField : IFieldConfiguration
        {
            /// <summary>
            /// This holds the keys FieldLabel, DictId and Required; any other key reads as missing.
            /// </summary>
            private readonly Hashtable m_htValues = new Hashtable();

            public CField(string i_sLabel, string i_sDictId, short i_nRequired)
            {
                m_htValues["FieldLabel"] = i_sLabel;
                m_htValues["DictId"] = i_sDictId;
                // Required is boxed as a short, so GetShort matches it. The same value could not
                // be read by GetString.
                m_htValues["Required"] = i_nRequired;
            }

            public bool GetShort(string i_sKey, out short o_nValue)
            {
                object oValue = m_htValues[i_sKey];
                // A missing key or a value of another type gives 0 and false. For example,
                // GetShort("FieldLabel") returns false because the label is a string.
                o_nValue = oValue is short ? (short)oValue : (short)0;
                return oValue is short;
            }

            public bool GetString(string i_sKey, out string o_sValue)
            {
                // For HEADER.CITY the DictId is null, so GetString("DictId") returns false with
                // null.
                o_sValue = m_htValues[i_sKey] as string;
                return o_sValue != null;
            }
        }

        #endregion Klasa wewnętrzna

        public const string def_sConfigGroup = "EXAMPLE";

        private readonly Hashtable m_htFields = new Hashtable();

        public CExampleFieldConfiguration()
        {
            // The dictionary id is the COUNTRIES table name, so the field's dictionary is that
            // table.
            m_htFields["HEADER.COUNTRY"] = new CField("Country", CExampleDataSource.def_sCountries, 1);
            m_htFields["HEADER.CITY"] = new CField("City", null, 0);
        }

        public IFieldConfiguration GetConfig(string i_sControlId, string i_sConfigGroupId)
        {
            // The group is checked first, so even a known id such as HEADER.CITY gives null
            // outside the EXAMPLE group.
            if (i_sConfigGroupId != def_sConfigGroup)
            {
                return null;
            }
            // A missing key gives null from the Hashtable, and the cast passes that null through.
            return (IFieldConfiguration)m_htFields[i_sControlId];
        }
    }
}
