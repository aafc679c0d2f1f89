using System;
using Telviro.Common.AppFramework.Applications;
using Telviro.Common.AppFramework.WinFormApplications;
using Telviro.Common.Components.Messages;

namespace Telviro.Ej.EjViewer
{
    /// <summary>
    /// Entry point of the electronic-journal viewer.
    /// </summary>
    public class CEjViewerEntryPoint : CWinFormEntryPoint
    {
        /// <summary>
        /// Windows Forms requires a single-threaded apartment on the UI thread.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            // The result of Run becomes the process exit code.
            return new CEjViewerEntryPoint().Run(args);
        }

        protected override CApplicationCore CreateApplication(CMessageChannel i_oMessageChannel, string[] i_sarrArgs)
        {
            return new CEjViewerApplication(i_oMessageChannel);
        }
    }
}
