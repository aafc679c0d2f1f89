/*
 * Checks the text of one CTextField against every validator collection stored in the base class
 * table. It shows the combined messages on the WinForms ErrorProvider beside the field and returns
 * a message for the caller. The public Validate(DataTable) of the base class leads here, but the
 * table argument is never read. p_oErrorProvider must be set after construction and before any
 * validation, because ValidateControl asserts that it is not null and then uses it.
 */
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.Text;
using Telviro.Common.Base.BasicTypes;
using Telviro.Common.Base.CoreUtils;
using Telviro.Common.CommonControls.Base;

namespace Telviro.Common.CommonControls.Controls
{
    /// <summary>
    /// Implementacja walidatora zawartości pola tykstowego edycyjnego.
    /// </summary>
    internal class CTextFieldValueValidator : CControlValueValidatorBase
	{
        /// <summary>
        /// The field is set once in the constructor, must not be null, and is the only control this
        /// validator reads and marks.
        /// </summary>
        private readonly CTextField m_txtField;
        private CErrorProvider m_oErrorProvider;

        #region := Ctor
        /// <summary>
        /// Konstruktor kontrolera walidatora.
        /// </summary>
        /// <param name="i_txtField">Wskazanie na kontrolkę.</param>
        public CTextFieldValueValidator(CTextField i_txtField)
		{
            CUfxAssert.IsNotNull(i_txtField);
            m_txtField = i_txtField;
        }
        #endregion
    
		//									10)	WŁAŚCIWOŚCI

		#region [P] =========================	WŁAŚCIWOŚCI
        /// <summary>
        /// Ustawienie instancji error providera.
        /// </summary>
        public CErrorProvider p_oErrorProvider
        {
            get
            {
                return m_oErrorProvider;
            }
            // The setter does no check. A null value only fails at the assertion when
            // ValidateControl runs.
            set
            {
                m_oErrorProvider = value;
            }
        }
        #endregion [P] =========================	WŁAŚCIWOŚCI

        #region [PRT] ========================	PROTECTED
        /// <summary>
        /// Dokonaj walidacji względem przekazanego źródła danych.
        /// </summary>
        /// <param name="i_dtDataSource">Źródło danych.</param>
        /// <returns>Komunikat stanu walidacji.</returns>
        protected override string ValidateControl(DataTable i_dtDataSource)
        {
            CUfxAssert.IsNotNull(m_oErrorProvider);

            // The builder stays null until the first error. A null builder after the loop
            // therefore means every collection passed.
            StringBuilder oErrorMessage = null;
            CValueValidatorCollection oValidators;
            string sErrorMessage;

            // The key of each entry is ignored here, so every collection is run against the same
            // text.
            foreach(DictionaryEntry oEntry in m_htElementValidatorCollection)
            {
                oValidators = (CValueValidatorCollection)oEntry.Value;
                CUfxAssert.IsNotNull(oValidators);

                // The data source, member and element are passed as null. Validate(object, ...) on
                // the collection skips unique-value validators, so only per-value rules apply.
                oValidators.Validate(m_txtField.Text,
                    null, null, null);
                
                // The collection puts "\n" before each failing message and leaves an empty string
                // when nothing failed. That empty string is filtered out on the next line.
                sErrorMessage = oValidators.p_sErrorMessage;

                if(!CStringExt.IsNullOrEmpty(sErrorMessage))
                {
                    if(oErrorMessage == null)
                    {
                        oErrorMessage = new StringBuilder(512);
                    }
                    else
                    {
                        // A newline goes between the messages of separate collections, never
                        // before the first one.
                        oErrorMessage.Append("\n");
                    }
                    oErrorMessage.Append(sErrorMessage);
                }
            }

            if(oErrorMessage == null)
            {
                // An empty string clears the ErrorProvider icon for the field. Returning null
                // tells the caller the field is valid.
                m_oErrorProvider.p_oErrorProvider.SetError(m_txtField, "");
                return null;
            }

            string sErrorMessages = oErrorMessage.ToString();
            m_oErrorProvider.p_oErrorProvider.SetError(m_txtField, sErrorMessages);
            CControlsResourceManager	oResourceManager = new CControlsResourceManager();
            string						sFieldName       = oResourceManager.GetResourceString(
                                                                    "IDS_ErrorMessage_Field");
            // If the resource text is F, the label is Name and the combined messages are "\nmsg",
            // the result is F 'Name': followed by "\nmsg". The leading newline from the collection
            // is kept.
            return string.Format("{0} '{1}': {2}", sFieldName, m_txtField.p_sLabel, sErrorMessages);
        }
        #endregion [PRT] ========================	PROTECTED
    }
}
