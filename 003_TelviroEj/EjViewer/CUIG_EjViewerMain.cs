using System.Drawing;
using System.Windows.Forms;
using Telviro.Common.Layers.UserInterface.BaseForm;
using Telviro.Interfaces.Common.Components.Messages;

namespace Telviro.Ej.EjViewer
{
    /// <summary>
    /// Form of the viewer's main window.
    /// </summary>
    public class CUIG_EjViewerMain : CUIG_BaseForm
    {
        public CUIG_EjViewerMain(IMessageChannel i_oMessageChannel)
            : base(null, i_oMessageChannel)
        {
            Name = "CUIG_EjViewerMain";
            Text = "EjViewer - electronic journal viewer";
            Icon = new Icon(typeof(CUIG_EjViewerMain).Assembly.GetManifestResourceStream("App.ico"));
            ClientSize = new Size(800, 500);
            StartPosition = FormStartPosition.CenterScreen;
        }
    }
}
