/*
 * Checks an element's value against a regular expression built once in the constructor. A missing
 * pattern, null, DBNull or empty text all count as valid, and GetValue_Prv returns the raw pattern
 * string.
 */
using System;
using System.Text.RegularExpressions;
using Telviro.Common.Base.CoreUtils;

namespace Telviro.Common.CommonControls.Controls
{
    /// <summary>
    /// ValidatorCommon.
    /// </summary>
    internal class CValidator_RegularExpressionValue : CElementValidatorBase
    {
        #region Fields

        private readonly string m_sRegEx = null;
        private static readonly string def_sDefaultErrorMessage = "";
        private readonly Regex m_oRegExValidator = null;
        
        #endregion

        #region Constructors

        /// <summary>
        /// Loads the localized default message once for the type, before any instance passes it to
        /// the base constructor as fallback text.
        /// </summary>
        static CValidator_RegularExpressionValue()
        {
            CControlsResourceManager oResMgr = new CControlsResourceManager(); 
            def_sDefaultErrorMessage = oResMgr.GetResourceString ("IDS_Validator_Msg_RegularExpressionValue_DefaultMessage");
        }

        public CValidator_RegularExpressionValue (object i_oValue, string i_sErrorMessage)
            : base(i_sErrorMessage, def_sDefaultErrorMessage)
        {
            if (i_oValue != null)
            {
                // A non-string value makes this cast throw InvalidCastException, and an invalid
                // pattern makes the Regex constructor throw ArgumentException, so bad
                // configuration fails at construction.
                m_sRegEx = (string) i_oValue;
                m_oRegExValidator = new Regex(m_sRegEx);
            }
        }

        // Overload for Set values
        protected override bool ValidateValue(object i_oValue, object i_oDataSource, string i_sDataMember, string i_sElement)
        {
            if (m_oRegExValidator == null)
            {
                // No reg ex defined (empty)
                return true;
            }
            if (i_oValue == null)
            {
                return true; // Allow null values
            }

            if (i_oValue == DBNull.Value)
            {
                return true; // Allow null values
            }

            // Non-string values are matched through their ToString text, so an integer 42 is
            // tested as "42".
            string sValue = i_oValue.ToString();
            
            if (sValue.Length == 0)
            {
                return true; // Allow empty values
            }

            // IsMatch succeeds if the pattern matches anywhere in the text, so pattern \d+ accepts
            // "ab1" unless it is anchored with ^ and $.
            return m_oRegExValidator.IsMatch(sValue);
        }

        protected override object GetValue_Prv()
        {
            return m_sRegEx;
        }

        #endregion Constructors
    }
}
