/*
 * Declares delegates for button-text-field clicks and for external read-only checks in two
 * signatures, plus a byte-backed label alignment enum with four fixed values.
 */
using System;
using System.Data;

namespace Telviro.Common.CommonControls.Controls
{
    public delegate void DDataGridButtonTextFieldClicked(object i_oSender, CDataGridButtonTextFieldClickEventArgs i_oArgs);

    public delegate bool DExternalReadOnlyCondition(object i_oSender, string i_sColumn, DataRow i_drRow, EventArgs i_oArgs);

    public delegate bool DExternalReadOnlyCondition_New(object i_oSender, Telviro.Common.CommonControls.Base.CDataRowChangeRequestEventArgs i_oArgs);

    public enum ELabelAlignment : byte
    {
        eLeft = 0,
        eRight = 1,
        eTop = 2,
        eBottom = 3
    }
}
