/*
 * Holds the required-value rule. The constructor takes the required flag as a boxed bool, and the
 * static constructor loads a resource message once for the type. That message is passed to the
 * base class as the fallback when the caller gives no message of its own. ValidateValue rejects
 * null, DBNull and any value whose text is empty, but only when the flag is true. GetValue_Prv
 * hands the flag back through the base p_oValue.
 */
using System;
using Telviro.Common.Base.BasicTypes;

namespace Telviro.Common.CommonControls.Controls
{
    /// <summary>
    /// Implementacja walidacji wartości wymagane.
    /// </summary>
    internal class CValidator_RequiredValue : CElementValidatorBase
    {
        #region _ = Atributes

        /// <summary> <para>Flag = [true] - wartosc wymagana,</para> 
        /// <para>Flag = [false] - wartość opcjonalna.</para></summary>
        private readonly bool m_bRequiredValue;

        /// <summary>Wskazanie domyślnego komunikatu walidatora (per klasa Validatora).</summary>
        private static readonly string def_sDefaultErrorMessage;
        #endregion

        #region := Ctor
        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="i_oValue">Wymaganość wartości.</param>
        /// <param name="i_sErrorMessage">
        /// Sformatowany komunikat błędu.
        /// </param>
        public CValidator_RequiredValue(object i_oValue, string i_sErrorMessage)
            : base(i_sErrorMessage, def_sDefaultErrorMessage)
        {
            // This is an unboxing cast, so anything other than a boxed bool throws here.
            m_bRequiredValue = (bool)i_oValue;
        }
        #endregion

        #region / static
        /// <summary>
        /// Konstruktor statyczny.
        /// </summary>
        static CValidator_RequiredValue()
        {
            def_sDefaultErrorMessage = "";
            CControlsResourceManager	oResourceManager = new CControlsResourceManager();
            // The static constructor finishes before the first instance constructor passes this
            // field to the base call, so the loaded message is already in place.
            def_sDefaultErrorMessage = 
                                    oResourceManager.GetResourceString("IDS_Validator_Msg_RequiredValue_DefaultMessage");
        }
        #endregion

        #region --- Implementation
        protected override bool ValidateValue(object i_oValue, object i_oDataSource, string i_sDataMember, string i_sElement)
        {
            // When the value is not required, every value passes, including null.
            if(!m_bRequiredValue)
            {
                return true;
            }
            if(i_oValue == null)
            {
                return false;
            }
            // Empty DataRow cells, which CDataGridValueValidator passes straight in, arrive as
            // DBNull.Value.
            if(i_oValue == DBNull.Value)
            {
                return false;
            }
            // There is no trimming, so "" fails but a single space passes.
            if(i_oValue.ToString().Length == 0)
            {
                return false;
            }
            return true;
        }

        protected override object GetValue_Prv()
        {
            // The flag is returned boxed. It reaches callers through GetValue and
            // GetValidatorValue.
            return m_bRequiredValue;
        }
        #endregion
    }
}
