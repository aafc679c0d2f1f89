using System.Data;
using Telviro.Common.CommonControls.Base;

namespace Telviro.Ej.EjViewer
{
    /// <summary>
    /// Data source of one window's controls: the one table they are bound to, found by its name.
    /// </summary>
    public class CEjDataSource : IControlDataSource
    {
        private readonly DataTable m_dtTable;

        public CEjDataSource(DataTable i_dtTable)
        {
            m_dtTable = i_dtTable;
        }

        /// <summary>
        /// Null for any other table code than the table's name.
        /// </summary>
        public DataTable GetDataTable(string i_sTable)
        {
            return i_sTable == m_dtTable.TableName ? m_dtTable : null;
        }

        public DataView GetDataView(string i_sTable)
        {
            DataTable dtTable = GetDataTable(i_sTable);
            return dtTable == null ? null : dtTable.DefaultView;
        }
    }
}
