/*
 * Defines the six steps by which a drop-down selection can move and applies them to a date.
 * Previous and next move by a day and the page moves by a month, kept within the date control's
 * minimum and maximum. The caller passes the date by reference and the helper changes it in place;
 * first and last leave it untouched.
 */
using System;
using System.Windows.Forms;

using Telviro.Common.Base.BasicTypes;              // CUfxInt, CUfxLong, ...
using Telviro.Common.Base.CoreUtils;               // CUfxAssert

namespace Telviro.Common.CommonControls.Controls
{
    #region CSelectionChangeHelper_Base
    //=========================================================================================================
    public class CComboBoxEx_SelectionChangeHelper_Base
    {
        /// <summary>
        /// Values run 0 to 5, in order from first to last.
        /// </summary>
        public enum ESelectedItemChangeStep
        {
            eFirst   = 0,
            ePrevPage = 1,
            ePrev    = 2,
            eNext    = 3,
            eNextPage = 4,
            eLast    = 5
        };
    };
    #endregion CSelectionChangeHelper_Base


    #region CSelectionChangeHelper_DateTime
    //=========================================================================================================
    internal class CComboBoxEx_SelectionChangeHelper_DateTime : CComboBoxEx_SelectionChangeHelper_Base
    {
        //-----------------------------------------------------------------------------------------------------
        public static void EvaluateNewSelectionValue(CComboBoxEx_SelectionChangeHelper_Base.ESelectedItemChangeStep i_eStep, ref DateTime io_tmSelectedDate)
        {
            switch (i_eStep)
            {
                // Home leaves the date unchanged, as End does below.
                case CComboBoxEx_SelectionChangeHelper_Base.ESelectedItemChangeStep.eFirst:
                    break;

                case CComboBoxEx_SelectionChangeHelper_Base.ESelectedItemChangeStep.ePrevPage:

                    // Steps back a month only if that stays above the minimum, otherwise snaps to
                    // it; AddMonths clips the day, so the 31st stepping into a 30-day month lands
                    // on the 30th.
                    if (io_tmSelectedDate > CComboBoxEx_DateTime.def_tmDateTimePicker_MinValue.AddMonths(1))
                        io_tmSelectedDate = io_tmSelectedDate.AddMonths(-1);
                    else
                        io_tmSelectedDate = CComboBoxEx_DateTime.def_tmDateTimePicker_MinValue;
                    break;
                
                case CComboBoxEx_SelectionChangeHelper_Base.ESelectedItemChangeStep.ePrev:
                    // At or below the minimum the date stays where it is; day steps do not snap.
                    if (io_tmSelectedDate > CComboBoxEx_DateTime.def_tmDateTimePicker_MinValue)
                        io_tmSelectedDate = io_tmSelectedDate.AddDays(-1);                
                    break;
                
                case CComboBoxEx_SelectionChangeHelper_Base.ESelectedItemChangeStep.eNext:
                    if (io_tmSelectedDate < CComboBoxEx_DateTime.def_tmDateTimePicker_MaxValue)
                        io_tmSelectedDate = io_tmSelectedDate.AddDays(1);                
                    break;
                
                case CComboBoxEx_SelectionChangeHelper_Base.ESelectedItemChangeStep.eNextPage:
                    // Mirror of the page-up case: within a month of the maximum, the date snaps to
                    // the maximum.
                    if (io_tmSelectedDate > CComboBoxEx_DateTime.def_tmDateTimePicker_MaxValue.AddMonths(-1))
                        io_tmSelectedDate = CComboBoxEx_DateTime.def_tmDateTimePicker_MaxValue;
                    else
                        io_tmSelectedDate = io_tmSelectedDate.AddMonths(1);
                    break;
                
                case CComboBoxEx_SelectionChangeHelper_Base.ESelectedItemChangeStep.eLast:
                    break;

                default:
                    // Reached only for a value outside 0 to 5, such as one cast from an int.
                    CUfxAssert.Impossible("Niemożliwy warunek switch(i_eStep) z wartością({0})", i_eStep.ToString());
                    break;
            }
        }
        #endregion CSelectionChangeHelper_DateTime
    };
}
