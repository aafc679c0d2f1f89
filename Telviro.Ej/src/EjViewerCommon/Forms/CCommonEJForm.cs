/*
 * Base form for the EJ viewer windows. One process-wide timer, started by the static constructor,
 * forces a garbage collection every 60000 ms on a thread-pool thread; the constructor taking an
 * exception filter and message channel sets the shared icon and makes Escape close the form with a
 * Cancel result.
 */
using System;
using System.Windows.Forms;
using System.Timers;

using Telviro.Common.Components.WinFormsCore;
using Telviro.Interfaces.Common.Components.Messages;
using Telviro.Common.Base.Utils;
using Telviro.Ej.EjViewerCommon.Defs_EjCommon;

namespace Telviro.Ej.EjViewerCommon.Forms
{
    public class CCommonEJForm : CFormCore
    {
        protected CCommonEJForm()
        {

        }

        static CCommonEJForm()
        {
            if(sm_oTimer == null)
            {
                sm_oTimer = new System.Timers.Timer();
                sm_oTimer.Elapsed += new ElapsedEventHandler(sm_oTimer_Elapsed);
                sm_oTimer.Interval = 60000;
                sm_oTimer.Start();
            }
        }
        protected CCommonEJForm(IExceptionFilter i_oExceptionFilter, IMessageChannel i_oMessageChannel)
            : base(i_oExceptionFilter, i_oMessageChannel)
        {
            // Key preview lets the form see Escape even while a child control has focus.
            this.KeyPreview = true;
            this.Icon = EJCommon.App;
            this.KeyDown += CCommonEJForm_KeyDown;
        }

        private void CCommonEJForm_KeyDown(object i_oSender, KeyEventArgs i_oArgs)
        {
            if (i_oArgs.KeyCode == Keys.Escape)
            {
                this.Close();
                this.DialogResult = DialogResult.Cancel;
            }
        }

        private static void sm_oTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            GC.Collect();
        }

        private static System.Timers.Timer sm_oTimer;
    }
}
