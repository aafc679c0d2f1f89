namespace Telviro.Common.CommonControls.Base
{
    using System;

    /// <summary>
    /// Data of the grid's context-menu popup: the column the menu was opened on.
    /// </summary>
    public class CDataGridContextMenuPopupEventArgs : EventArgs
    {
        public CDataGridContextMenuPopupEventArgs(string i_sColumnName)
        {
            p_sColumnName = i_sColumnName;
        }

        public string p_sColumnName { get; private set; }
    }
}
