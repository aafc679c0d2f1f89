/*
 * When the configured flag is true, requires that a DataTable column holds no repeated values,
 * comparing their text case-insensitively. ValidateValue ignores the single value it receives and
 * rescans every live row of the column named by the element. It clears old row errors, then marks
 * each later duplicate with the error message.
 */
using System;
using System.Linq;
using Telviro.Common.Base.CoreUtils;
using System.Data;
using System.Collections;

namespace Telviro.Common.CommonControls.Controls
{
    /// <summary>
    /// ValidatorCommon.
    /// </summary>
    internal class CValidator_UniqueValue : CElementValidatorBase
    {
        #region Constants

        private const bool def_bCaseSensitive = true;

        #endregion

        #region Fields

        private readonly bool m_bUniqueValue = false;

        private static readonly string def_sDefaultErrorMessage = "";

        #endregion

        #region Constructors

        static CValidator_UniqueValue()
        {
            CControlsResourceManager oResMgr = new CControlsResourceManager();
            def_sDefaultErrorMessage = oResMgr.GetResourceString ("IDS_Validator_Msg_UniqueValue_DefaultMessage");
        }

        public CValidator_UniqueValue(object i_oValue, string i_sErrorMessage)
            : base(i_sErrorMessage, def_sDefaultErrorMessage)
        {
            // Unboxing throws if the configuration value is not a boolean, including when it is
            // null.
            m_bUniqueValue = (bool) i_oValue;
        }

        #endregion Constructors

        #region Properties
        #endregion Properties

        #region Methods

        // Overload for Set values
        protected override bool ValidateValue(object i_oValue, object i_oDataSource, string i_sDataMember, string i_sElement)
        {
            if (!m_bUniqueValue)
            {
                // No need to check if uniqueness is not required
                return true;
            }

            // The data source must be a DataTable that has the element's column; any other type
            // fails the check instead of throwing.
            CUfxAssert.IsNotNull(i_oDataSource);

            DataTable dtDataSource = i_oDataSource as DataTable;
            
            if (dtDataSource == null)
            {
                CUfxAssert.Impossible("ValidateValue(): i_oDataSource as DataTable == null"); // This shouldn't happen but just to be safe!
                return false;
            }

            CUfxAssert.Assert(dtDataSource.Columns.Contains(i_sElement), "ValidateValue(): dtDataSource.Columns.Contains(i_sElement)");

            Hashtable htValues = new Hashtable (dtDataSource.Rows.Count);
            bool bResult = true;

            foreach (DataRow oDataRow in dtDataSource.Rows)
            {
                // Deleted and detached rows are skipped before their fields are read, since
                // reading a field of a deleted row throws.
                if (oDataRow.RowState == System.Data.DataRowState.Deleted)
                {
                    continue; // deleted rows => return immediatly to start ====================>
                }
                else if (oDataRow.RowState == System.Data.DataRowState.Detached)
                {
                    continue; // detached rows => return immediatly to start ====================>
                }

                // Clears errors from an earlier run on every live row first, so a row whose
                // duplicate has since changed loses its mark.
                oDataRow.SetColumnError (i_sElement, null);

                object oValue = oDataRow[i_sElement];

                // Null and DBNull cells are never counted, so many empty cells are allowed.
                if (oValue == DBNull.Value)
                {
                    continue;
                }
                if (oValue == null)
                {
                    continue;
                }
                // Get it as string and case insensitive: so far all known are strings
                string sValue = oValue.ToString();
                // This flag is fixed to false, so comparison is always case-insensitive: "abc" and
                // "ABC" both become "ABC", and the second is flagged.
                bool bCaseSensitive = false;
                
                if (bCaseSensitive == false)
                {
                    // Do it case insensitive
                    sValue = sValue.ToUpper();
                }

                if (htValues.ContainsKey(sValue) == false)
                {
                    htValues.Add(sValue, null);
                }
                else
                {
                    // Only the second and later occurrences get a row error, and the first row
                    // holding a value stays clean.
                    m_bIsValid = false;
                    oDataRow.SetColumnError (i_sElement, p_sErrorMessage);
                    bResult = false;
                }
            }
            
            // False if any duplicate exists anywhere in the column, whichever row is being edited.
            return bResult;
        }

        protected override object GetValue_Prv ()
        {
            return m_bUniqueValue;
        }
        #endregion Methods
    }
}
