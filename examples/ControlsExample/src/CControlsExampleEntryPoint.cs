namespace Telviro.Common.CommonControls.Example
{
    using System;
    using System.IO;
    using System.Windows.Forms;

    using Telviro.Common.CommonControls.Config;
    using Telviro.Common.Components.WinFormsCore;

    /// <summary>
    /// Starts the example form. The switch "/config" turns on the layout configuration mode
    /// before the form is built, so every control gets its configuration button.
    /// </summary>
    public static class CControlsExampleEntryPoint
    {
        public const string def_sConfigSwitch = "/config";
        public const string def_sLayoutFile = "ControlsExample.layout.xml";

        [STAThread]
        public static int Main(string[] i_sarrArgs)
        {
            CControlCfg_Common.sp_bFormConfigActive = Array.IndexOf(i_sarrArgs, def_sConfigSwitch) >= 0;
            string sLayoutFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, def_sLayoutFile);
            Application.Run(new CControlsExampleForm(new CMessageChannel_Win(), sLayoutFile));
            return 0;
        }
    }
}
