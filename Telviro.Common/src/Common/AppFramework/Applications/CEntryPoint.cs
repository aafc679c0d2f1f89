namespace Telviro.Common.AppFramework.Applications
{
    using System;

    using Telviro.Common.Base.CoreUtils;
    using Telviro.Common.Components.Messages;

    /// <summary>
    /// Base of a program's entry point: makes the message channel, creates the application, runs
    /// it and returns its result code.
    /// </summary>
    public abstract class CEntryPoint
    {
        /// <summary>
        /// Result code when there is no message channel or the application cannot be created.
        /// </summary>
        public const int def_nStartFailure = -1;

        #region Metody

        protected virtual int Run(string[] i_sarrArgs)
        {
            CMessageChannel oMessageChannel;
            try
            {
                oMessageChannel = CreateMessageChannel();
            }
            catch (Exception ex)
            {
                CExceptionSink.LogException(ex);
                oMessageChannel = null;
            }
            if (oMessageChannel == null)
            {
                ShowMessageIfNoMsgChannel("The message channel cannot be created.");
                return def_nStartFailure;
            }

            CApplicationCore oApplication = CreateApplication(oMessageChannel, i_sarrArgs);
            if (oApplication == null)
            {
                return def_nStartFailure;
            }
            return oApplication.Run();
        }

        #endregion Metody

        #region Metody wirtualne

        protected abstract CMessageChannel CreateMessageChannel();

        protected abstract void ShowMessageIfNoMsgChannel(string i_sMessage);

        /// <summary>
        /// Creates the application that Run runs.
        /// </summary>
        protected abstract CApplicationCore CreateApplication(CMessageChannel i_oMessageChannel, string[] i_sarrArgs);

        #endregion Metody wirtualne
    }
}
