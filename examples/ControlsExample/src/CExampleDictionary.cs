namespace Telviro.Common.CommonControls.Example
{
    using System.Data;

    using Telviro.Common.Dict;
    using Telviro.Interfaces.Common.CommonControls.Base;

    /// <summary>
    /// A dictionary handed to a dictionary field: its table (code, description), shown with the
    /// descriptions.
    /// </summary>
    public class CExampleDictionary : IDictionaryData, IDictionaryDataCore
    {
        private readonly DataTable m_dtDictionary;

        public CExampleDictionary(DataTable i_dtDictionary)
        {
            m_dtDictionary = i_dtDictionary;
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
    }
}
