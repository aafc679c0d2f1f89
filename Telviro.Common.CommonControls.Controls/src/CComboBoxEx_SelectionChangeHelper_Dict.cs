/*
 * Works out the new selected index of a combo box list for one navigation step: first, previous
 * page, previous, next, next page or last. The one static method changes the caller's index in
 * place through the ref parameter and uses no fields. The code treats i_nMaxIndex as the item
 * count, so the last valid index is i_nMaxIndex - 1. A negative index is left as it is by the
 * first and previous steps, but the next and page steps move it into the list.
 */
using Telviro.Common.Base.CoreUtils;

namespace Telviro.Common.CommonControls.Controls
{
	#region Class CComboBoxEx_SelectionChangeHelper_Dict
    /// <summary>
    /// Klasa zarządzająca logiką wyboru indexu zaznaczonego elementu w kontrolce 
    /// podczas zamuwania do aktualnego zaznaczonego elementu.
    /// </summary>
    internal class CComboBoxEx_SelectionChangeHelper_Dict : CComboBoxEx_SelectionChangeHelper_Base
	{
        /// <summary>
        /// Wyliczenie nowej wartości indexu zaznaczonego elementu na bazie
        /// poprzedniej wartości indexu oraz stanu akcji użytkownika.
        /// </summary>
        /// <param name="i_eStep">Stan aktualnej akcji użytkownika.</param>
        /// <param name="io_nSelectedIndex">Poprzednia wartość indexu zaznaczonego atrybutu.</param>
        /// <param name="i_nMaxIndex">Maksymalny index elementu w liście.</param>
        public static void EvaluateNewSelectionValue(ESelectedItemChangeStep i_eStep, ref int io_nSelectedIndex, int i_nMaxIndex)
        {
            // An unknown step reaches the default branch and leaves the index unchanged.
            switch(i_eStep)
            {
                case ESelectedItemChangeStep.eFirst:
                    // A negative index stays negative here, because only positive values are reset
                    // to 0.
                    if(io_nSelectedIndex > 0)
                    {
                        io_nSelectedIndex = 0;
                    }
                    break;

                case ESelectedItemChangeStep.ePrevPage:
                    // This moves back by 8 but never goes below 0. For example, 10 becomes 2,
                    // while 5 and -1 both become 0.
                    if(io_nSelectedIndex > 8)
                    {
                        io_nSelectedIndex -= 8;
                    }
                    else
                    {
                        io_nSelectedIndex = 0;
                    }
                    break;

                case ESelectedItemChangeStep.ePrev:
                    // Index 0 and any negative index are left unchanged.
                    if(io_nSelectedIndex > 0)
                    {
                        io_nSelectedIndex -= 1;
                    }
                    break;

                case ESelectedItemChangeStep.eNext:
                    // With 5 items, index 3 becomes 4 and index 4 stays where it is. With 0 items
                    // the condition is -1 < -1, which is false, so nothing moves.
                    if(io_nSelectedIndex < i_nMaxIndex - 1)
                    {
                        // With no selection, the next step selects the first item instead of
                        // adding 1.
                        if(io_nSelectedIndex < 0)
                        {
                            io_nSelectedIndex = 0;
                        }
                        else
                        {
                            io_nSelectedIndex += 1;
                        }
                    }
                    break;

                case ESelectedItemChangeStep.eNextPage:
                    // With 20 items, index 5 becomes 13 and index 15 is clamped to 19. With 0
                    // items the result is -1.
                    if(io_nSelectedIndex + 8 < i_nMaxIndex)
                    {
                        io_nSelectedIndex += 8;
                    }
                    else
                    {
                        io_nSelectedIndex = i_nMaxIndex - 1;
                    }
                    break;

                case ESelectedItemChangeStep.eLast:
                    // The count check keeps an empty list from getting index -1. An index already
                    // at or past the count is not changed.
                    if(i_nMaxIndex > 0 && io_nSelectedIndex < i_nMaxIndex)
                    {
                        io_nSelectedIndex = i_nMaxIndex - 1;
                    }
                    break;

                default:
                    CUfxAssert.Impossible("Niemożliwy warunek switch(i_eStep) z wartością({0})",i_eStep.ToString());
                    break;
            }
        }
	}
	#endregion
}
