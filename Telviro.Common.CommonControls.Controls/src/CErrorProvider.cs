using System.Windows.Forms;
using Telviro.Common.Base.CoreUtils;
using Telviro.Common.CommonControls.Base;

namespace Telviro.Common.CommonControls.Controls
{ 
    /// <summary>
    /// Klasa opakowująca standardową kontrolkę systemową.
    /// Pozwala na sygnalizowanie użytkownikowi informacji o nieprawidłowo 
    /// wprowadzonych danych.
    /// </summary>
    public class CErrorProvider : CErrorProviderBase
    {
        /// <summary>
        /// The wrapped system ErrorProvider; validators call SetError on it through
        /// p_oErrorProvider.
        /// </summary>
        private readonly ErrorProvider m_oErrorProvider;

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="i_oErrorProvider">
        /// Standardowa kontrolka systemowa typu ErrorProvider
        /// </param>
        public CErrorProvider(ErrorProvider i_oErrorProvider)
        {
            // The wrapped provider is required; the field is readonly, so it cannot be supplied
            // later.
            CUfxAssert.IsNotNull(i_oErrorProvider);
            m_oErrorProvider = i_oErrorProvider;
        }

        #region P[RO] p_oErrorProvider
        public ErrorProvider p_oErrorProvider
        { 
            get 
            {
                return m_oErrorProvider;
            }
        }
        #endregion
    }
}
