/*
 * Adds a sort expression and a list of column configurations to the positioned-control values.
 * Labels are not used here: the reading constructor goes through the label-less base form, and the
 * writing one passes null. Column configurations are not read from the node here; they come only
 * through AddColumn. DumpConfig then writes each column as a child element after the grid's own
 * attributes.
 */
namespace Telviro.Common.CommonControls.Config
{
    using System.Collections.Generic;

    using Telviro.Common.Base.Utils;

    /// <summary>
    /// Configuration of a data grid: position, size, state and sort expression; the columns
    /// added with AddColumn are written as its "column" child elements.
    /// </summary>
    public class CControlCfg_DataGrid : CControlCfg_Control
    {
        #region Pola

        private readonly string m_sSortExpression;

        private readonly List<CControlCfg_DataGridColumn> m_lstColumns = new List<CControlCfg_DataGridColumn>();

        #endregion Pola

        #region Konstruktor

        public CControlCfg_DataGrid(CXMLConfigEx i_oConfig, bool i_bEnabled, bool i_bVisible, int i_nLocationX, int i_nLocationY,
                                    int i_nSizeW, int i_nSizeH, string i_sDescription, string i_sSortExpression)
            : base(i_oConfig, i_bEnabled, i_bVisible, i_nLocationX, i_nLocationY, i_nSizeW, i_nSizeH, i_sDescription)
        {
            m_sSortExpression = i_oConfig.GetString_Optional("@sortExpression", i_sSortExpression);
        }

        public CControlCfg_DataGrid(string i_sName, bool i_bEnabled, bool i_bVisible, int i_nLocationX, int i_nLocationY,
                                    int i_nSizeW, int i_nSizeH, string i_sDescription, string i_sSortExpression)
            : base(i_sName, i_bEnabled, i_bVisible, i_nLocationX, i_nLocationY, i_nSizeW, i_nSizeH, i_sDescription, null)
        {
            m_sSortExpression = i_sSortExpression;
        }

        #endregion Konstruktor

        #region Właściwości

        public string p_sSortExpression
        {
            get { return m_sSortExpression; }
        }

        #endregion Właściwości

        #region Metody

        public void AddColumn(CControlCfg_DataGridColumn i_oColumnConfig)
        {
            // Columns are kept in call order, which is the order their elements are written; a
            // column added twice is written twice.
            m_lstColumns.Add(i_oColumnConfig);
        }

        protected internal override void DumpConfig(CXMLConfigEx io_oConfig)
        {
            base.DumpConfig(io_oConfig);
            io_oConfig.SetAttribute("sortExpression", m_sSortExpression);
            foreach (CControlCfg_DataGridColumn oColumnConfig in m_lstColumns)
            {
                // Each column gets a new "column" child of the grid's element and writes its own
                // attributes onto it.
                oColumnConfig.DumpConfig(io_oConfig.AddNode(CControlCfg_DataGridColumn.def_sNodeName));
            }
        }

        #endregion Metody
    }
}
