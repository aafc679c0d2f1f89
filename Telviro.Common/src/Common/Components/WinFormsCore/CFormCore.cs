/*
 * Base form that carries an exception filter and a message channel set once at construction, so
 * derived forms can read them through read-only properties.
 */
namespace Telviro.Common.Components.WinFormsCore
{
    using System.Windows.Forms;

    using Telviro.Common.Base.Utils;
    using Telviro.Interfaces.Common.Components.Messages;

    /// <summary>
    /// Framework base form: it holds its exception filter and its message channel.
    /// </summary>
    public class CFormCore : Form
    {
        #region Konstruktor

        /// <summary>
        /// Leaves both the exception filter and the message channel null.
        /// </summary>
        public CFormCore()
        {
        }

        public CFormCore(IExceptionFilter i_oExceptionFilter, IMessageChannel i_oMessageChannel)
        {
            p_oExceptionFilter = i_oExceptionFilter;
            p_oMessageChannel = i_oMessageChannel;
        }

        #endregion Konstruktor

        #region Właściwości

        public IExceptionFilter p_oExceptionFilter { get; private set; }

        public IMessageChannel p_oMessageChannel { get; private set; }

        #endregion Właściwości
    }
}
