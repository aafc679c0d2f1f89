using System;
using System.Collections;
using System.Data;
using Telviro.Common.Dict;
using Telviro.Interfaces.Common.CommonControls.Base;

namespace Telviro.Ej.EjViewer
{
    /// <summary>
    /// Dictionary of a field: codes (enum value names) with their descriptions; the field stores
    /// the code and shows the description.
    /// </summary>
    public class CEjDictionaryData : IDictionaryData, IDictionaryDataCore
    {
        private const string def_sCodeColumn = "Code";
        private const string def_sDescriptionColumn = "Description";

        private readonly DataTable m_dtDictionary;

        /// <summary>
        /// With i_dictDescriptions (enum value -> text, e.g. CDefs_EjCommon.def_dictParity) its
        /// entries are the dictionary; without it every value of i_oEnumType is, described by its
        /// name.
        /// </summary>
        public CEjDictionaryData(Type i_oEnumType, IDictionary i_dictDescriptions)
        {
            m_dtDictionary = new DataTable(i_oEnumType.Name);
            m_dtDictionary.Columns.Add(def_sCodeColumn, typeof(string));
            m_dtDictionary.Columns.Add(def_sDescriptionColumn, typeof(string));
            if (i_dictDescriptions == null)
            {
                foreach (string sName in Enum.GetNames(i_oEnumType))
                {
                    m_dtDictionary.Rows.Add(sName, sName);
                }
                return;
            }
            foreach (DictionaryEntry oEntry in i_dictDescriptions)
            {
                m_dtDictionary.Rows.Add(oEntry.Key.ToString(), oEntry.Value);
            }
        }

        public DataTable p_dtDictionary
        {
            get { return m_dtDictionary; }
        }

        public bool p_bShowDescription
        {
            get { return true; }
        }

        public int p_nDisplayColumn
        {
            get { return 1; }
        }

        /// <summary>
        /// Description loader of the field: answers the description of the asked code.
        /// </summary>
        public void LoadDescription(object i_oSender, string i_sElementId, EventArgs i_oArgs)
        {
            CDictionaryDescriptionLoaderEventArgs oArgs = i_oArgs as CDictionaryDescriptionLoaderEventArgs;
            if (oArgs == null)
            {
                return;
            }
            foreach (DataRow drEntry in m_dtDictionary.Rows)
            {
                if (drEntry[def_sCodeColumn].ToString() == oArgs.p_sSelectedValue)
                {
                    oArgs.p_sDescription = drEntry[def_sDescriptionColumn].ToString();
                    return;
                }
            }
        }
    }
}
