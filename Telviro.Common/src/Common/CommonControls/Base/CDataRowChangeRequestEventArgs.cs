namespace Telviro.Common.CommonControls.Base
{
    using System;
    using System.Data;

    /// <summary>
    /// A requested change of a data row: the row, the kind of change and the column.
    /// </summary>
    public class CDataRowChangeRequestEventArgs : EventArgs
    {
        public CDataRowChangeRequestEventArgs(DataRow i_drRow, DataRowAction i_eAction, string i_sColumn)
        {
            p_drRow = i_drRow;
            p_eAction = i_eAction;
            p_sColumn = i_sColumn;
        }

        public DataRow p_drRow { get; private set; }

        public DataRowAction p_eAction { get; private set; }

        public string p_sColumn { get; private set; }
    }
}
