using System;
using System.Collections;
using System.Data;
using System.Text;
using Telviro.Common.Base.BasicTypes;
using Telviro.Common.Base.CoreUtils;
using Telviro.Common.CommonControls.Base;

namespace Telviro.Common.CommonControls.Controls
{
    /// <summary>
    /// Klasa prezentuje walidację zawartości kolumny tabeli danych.
    /// </summary>
    internal class CDataGridValueValidator : CControlValueValidatorBase
    {
        /// <summary>
        /// Dokonaj walidacji względem przekazanego źródła danych.
        /// </summary>
        /// <param name="i_dtDataSource">Źródło danych.</param>
        /// <returns>Komunikat stanu walidacji.</returns>
        protected override string ValidateControl(DataTable i_dtDataSource)
        {
            // With no table there is nothing to validate, and null is reported as success.
            if(i_dtDataSource == null)
            {
                return null;
            }

            StringBuilder oErrorMessageBuilder = new StringBuilder(1024);
            string sColumn;
            bool bColumnContains;
            CValueValidatorCollection oElementValidators;

            foreach(DictionaryEntry oE in m_htElementValidatorCollection)
            {
                //                  1a      JEŚLI(kolumna zwalidowana należy do tabeli danych) TO
                sColumn = GetElementFromKey(oE.Key);        // Poprzez HT.Key rozwiązywanie nazwy kolumny
                // Validators registered for columns that are not in this table are skipped without
                // an error.
                bColumnContains = i_dtDataSource.Columns.Contains(sColumn);
                {
                    if(!bColumnContains)  continue;    //1b      KONIEC JEŚLI
                }

                // The returned text has at most one line for each column's value errors, plus one
                // line for its uniqueness error.
                oElementValidators = (CValueValidatorCollection)oE.Value;
                //					2a          		Walidacja kolumny pojedynczej
                ValidateControl_Single(i_dtDataSource, sColumn, 
                                       oElementValidators, oErrorMessageBuilder);
            }

            //				3		Zwrócenie rezultatu walidacji
            if(oErrorMessageBuilder.Length > 0) return oErrorMessageBuilder.ToString();

            return null;
        }

        protected override string ValidateControl(DataTable i_dtDataSource, DataRow i_drRowToValidate, string i_sColumn)
        {
            // Validates a single cell, for example after an edit, instead of the whole table.
            if(i_dtDataSource == null)
            {
                return null;
            }
            CUfxAssert.IsNotNull(i_drRowToValidate);
            CUfxAssert.StringNotEmpty(i_sColumn);

            // The row is checked for the column, but no check confirms that the row belongs to
            // this table.
            CUfxAssert.Assert(i_dtDataSource.Columns.Contains(i_sColumn),"Walidacja dla nieistniejacej kolumny!");

            // Jeżeli brak definicji validatorów to pas
            if(!m_htElementValidatorCollection.ContainsKey(i_sColumn))
            {
                // This looks up the raw column name, which works only because GetElementKey is the
                // identity.
                return null;
            }

            StringBuilder oErrorMessageBuilder = new StringBuilder(1024);

            CValueValidatorCollection oElementValidators = (CValueValidatorCollection)m_htElementValidatorCollection[i_sColumn];
            
            //					2a          		Walidacja kolumny pojedynczej
            ValidateControl_Single(i_dtDataSource, i_drRowToValidate, i_sColumn, 
                oElementValidators, oErrorMessageBuilder);

            //				3		Zwrócenie rezultatu walidacji
            if(oErrorMessageBuilder.Length > 0) return oErrorMessageBuilder.ToString();

            return null;
        }

        /// <summary>
        /// Dokonaj walidacji zawartości pojedynczej kolumny.
        /// </summary>
        /// <param name="i_dtDataSource">Źródło danych do walidacji.</param>
        /// <param name="i_sColumn">Nazwa wskazanej kolumny.</param>
        /// <param name="i_oElementValidators">Kolekcja walidatorów dla kolumny.</param>
        /// <param name="io_sbErrorMessage">
        /// Buffor przechowujący informacje o stanie walidacji.
        /// </param>
        private static void ValidateControl_Single(DataTable i_dtDataSource, string i_sColumn, 
            CValueValidatorCollection i_oElementValidators, StringBuilder io_sbErrorMessage)
        {
            // Sets the column error on every live row, including clearing it with null or an empty
            // message. The summary gets only the first failing row's message.
            CUfxAssert.IsNotNull(i_dtDataSource);
            CUfxAssert.IsNotNull(io_sbErrorMessage);
            CUfxAssert.StringNotEmpty(i_sColumn);
            CUfxAssert.IsNotNull(i_oElementValidators);

            bool bErrorMessageEmitted = false;
            // This is reset once before the row loop. Any single failing row leaves it false,
            // which then skips the uniqueness check.
            i_oElementValidators.p_bIsValid = true;

            foreach(DataRow drRow in i_dtDataSource.Rows)
            {
                //                       1a      JEŚLI(Jeżeli wiersz został usunięty) TO
                if(drRow.RowState == DataRowState.Deleted)
                {
                }
                else
                {
                    //                   1b      JEŚLI(Jeżeli wiersz odrzucony) TO
                    if(drRow.RowState == DataRowState.Detached)
                    {
                        // Detached rows are not in Rows, so this guard only matters for unusual
                        // row states.
                        continue;
                    }
                    //                   2		Sprawdzenie poprawności dla pojedynczego wiersza; ustawia komunikat błędu
                    i_oElementValidators.Validate(drRow[i_sColumn], 
                                            i_dtDataSource, null, i_sColumn);
                    //                   3		Wskazanie komunikatu błędu w wierszu danych
                    drRow.SetColumnError(i_sColumn, i_oElementValidators.p_sErrorMessage);

                    // Rows after the first error still get their own column error set above.
                    if(CStringExt.IsNullOrEmpty(i_oElementValidators.p_sErrorMessage))
                    {
                        continue;
                    }

                    if(bErrorMessageEmitted) continue;

                    //                   4      JEŚLI(Jeżeli kolumna nie jest w zestawie wymaganym) TO
                    AppendErrorMessage(io_sbErrorMessage, 
                            i_dtDataSource.TableName, i_sColumn, i_oElementValidators.p_sErrorMessage);
                    bErrorMessageEmitted = true;
                }
            }
            // Uniqueness is checked only when every row passed the other validators, so one
            // message per column is reported.
            if(!i_oElementValidators.p_bIsValid) return;
            
            //                          5      Walidacja kolumny z typu: unique
            if(!i_oElementValidators.Contains(EValidationType.eUniqueValueValidation)) return;
            // The uniqueness check runs once over the whole table, not per row, and its value
            // argument is null.
            i_oElementValidators.Validate(EValidationType.eUniqueValueValidation, 
                                            i_dtDataSource, null, i_sColumn);

            //                   4      JEŚLI(Jeżeli kolumna nie jest w zestawie wymaganym) TO
            if(i_oElementValidators.p_bIsValid) return;

            // The table-wide uniqueness error is not written to any row's column error.
            AppendErrorMessage(io_sbErrorMessage, i_dtDataSource.TableName, i_sColumn, 
                        i_oElementValidators.p_sErrorMessage);
            
        }

        /// <summary>
        /// Single-row version: the row is checked, then uniqueness is checked across the whole
        /// table when the row passed.
        /// </summary>
        private static void ValidateControl_Single(DataTable i_dtDataSource, DataRow i_drRowToValidate, string i_sColumn,
            CValueValidatorCollection i_oElementValidators, StringBuilder io_sbErrorMessage)
        {
            CUfxAssert.IsNotNull(i_dtDataSource);
            CUfxAssert.IsNotNull(io_sbErrorMessage);
            CUfxAssert.StringNotEmpty(i_sColumn);
            CUfxAssert.IsNotNull(i_oElementValidators);

            // Only this row affects the flag, so other invalid rows in the table do not block the
            // uniqueness check.
            i_oElementValidators.p_bIsValid = true;

            CUfxAssert.Assert(!(i_drRowToValidate.RowState == DataRowState.Deleted), 
                "Nieprawidlowy stan wiersza przekazanego do walidacji !");

            //                   2		Sprawdzenie poprawności dla pojedynczego wiersza; ustawia komunikat błędu
            i_oElementValidators.Validate(i_drRowToValidate[i_sColumn], 
                                    i_dtDataSource, null, i_sColumn);
            //                   3		Wskazanie komunikatu błędu w wierszu danych
            i_drRowToValidate.SetColumnError(i_sColumn, i_oElementValidators.p_sErrorMessage);

            // Every value error for this row is reported; there is no first-only limit here.
            if(!CStringExt.IsNullOrEmpty(i_oElementValidators.p_sErrorMessage))
            {
                AppendErrorMessage(io_sbErrorMessage, 
                        i_dtDataSource.TableName, i_sColumn, i_oElementValidators.p_sErrorMessage);
            }

            if(!i_oElementValidators.p_bIsValid) return;
            
            //                          5      Walidacja kolumny z typu: unique
            if(!i_oElementValidators.Contains(EValidationType.eUniqueValueValidation)) return;
            i_oElementValidators.Validate(EValidationType.eUniqueValueValidation, 
                                            i_dtDataSource, null, i_sColumn);

            //                   4      JEŚLI(Jeżeli kolumna nie jest w zestawie wymaganym) TO
            if(i_oElementValidators.p_bIsValid) return;

            AppendErrorMessage(io_sbErrorMessage, i_dtDataSource.TableName, i_sColumn, 
                        i_oElementValidators.p_sErrorMessage);
        }

        /// <summary>
        /// Dodaj komunikat błędu do wewnętrznego bufora komunikatów.
        /// </summary>
        /// <param name="io_sbErrorMessageContainer">Wewnętrzny bufor komunikatów.</param>
        /// <param name="i_sErrorSource">Źródło komunikatu błędu.</param>
        /// <param name="i_sErrorSourceElement">Konkretny element źródła.</param>
        /// <param name="i_sErrorMessage">Komunikat błędu.</param>
        private static void AppendErrorMessage(StringBuilder io_sbErrorMessageContainer,
                        string i_sErrorSource, string i_sErrorSourceElement, string i_sErrorMessage)
        {
            // The table name must be non-empty, so tables validated here need a TableName.
            CUfxAssert.IsNotNull(io_sbErrorMessageContainer);
            CUfxAssert.StringNotEmpty(i_sErrorSource);

            // The resource manager is created on every call; the label is looked up each time an
            // error is appended.
            CControlsResourceManager	oResourceManager = new CControlsResourceManager();
            string						sFieldName		= oResourceManager.GetResourceString(
                                                            "IDS_ErrorMessage_Field");

            // A newline goes only between entries, so the text has no leading or trailing
            // separator.
            if(io_sbErrorMessageContainer.Length > 0)
            {
                io_sbErrorMessageContainer.Append("\n");
            }

            // Example result: "<Field> 'Orders.Code': <message>". The message text itself starts
            // with "\n", set by CValueValidatorCollection.
            io_sbErrorMessageContainer.Append(sFieldName);
            io_sbErrorMessageContainer.Append(" '");

            io_sbErrorMessageContainer.Append(i_sErrorSource);
            io_sbErrorMessageContainer.Append(".");
            io_sbErrorMessageContainer.Append(i_sErrorSourceElement);

            io_sbErrorMessageContainer.Append("': ");

            io_sbErrorMessageContainer.Append(i_sErrorMessage);
        }
    }
}
