/*
 * Base user control that passes each window message to the standard handler, logging any exception
 * raised there instead of rethrowing it.
 */
using System;
using System.Windows.Forms;

using Telviro.Common.Base.CoreUtils;


namespace Telviro.Common.CommonControls.Controls
{
    public class CUserControlBase : UserControl
    {
        protected override void WndProc(ref Message io_oMessage)
        {
            try
            {
                base.WndProc(ref io_oMessage);
            }
            catch (Exception e)
            {
                // Nothing is rethrown, so later messages are still processed.
                CExceptionSink.LogException(e);
            }
        }
    }
}
