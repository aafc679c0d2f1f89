using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Telviro.Common.CommonControls;
using Telviro.Common.CommonControls.Base;
using Telviro.Common.CommonControls.Controls;
using Telviro.Common.Components.Messages;
using Telviro.Interfaces.Common.Components.Messages;

namespace Telviro.Ej.EjViewer
{
    /// <summary>
    /// Builds a window's fields from a one-row table: one labelled CTextField per column, bound to
    /// it, followed by OK and Cancel buttons. Every field but a check box is required; an int
    /// column takes only numbers; a column with a dictionary (def_sDictionaryProperty) is a
    /// dictionary field.
    /// </summary>
    public abstract class CEjFields
    {
        public const string def_sDictionaryProperty = "Dictionary";
        public const string def_sFieldTypeProperty = "FieldType";

        private const int def_nMargin = 12;
        private const int def_nRowHeight = 26;
        private const int def_nLabelWidth = 150;
        private const int def_nFieldWidth = 260;
        private const int def_nButtonWidth = 80;

        private static readonly CResourceManager_EjViewer sm_oResourceManager = new CResourceManager_EjViewer();

        protected CEjFields()
        {
        }

        /// <summary>
        /// A string column whose field is a dictionary field over i_oDictionary.
        /// </summary>
        public static void AddDictionaryColumn(DataTable io_dtTable, string i_sColumn, CEjDictionaryData i_oDictionary)
        {
            DataColumn oColumn = io_dtTable.Columns.Add(i_sColumn, typeof(string));
            oColumn.ExtendedProperties[def_sDictionaryProperty] = i_oDictionary;
        }

        /// <summary>
        /// An int column shown as a check box: 1 checked, 0 not.
        /// </summary>
        public static void AddCheckColumn(DataTable io_dtTable, string i_sColumn)
        {
            DataColumn oColumn = io_dtTable.Columns.Add(i_sColumn, typeof(int));
            oColumn.DefaultValue = 0;
            oColumn.ExtendedProperties[def_sFieldTypeProperty] = ETextFieldType.eCheck;
        }

        /// <summary>
        /// The enum value whose name a dictionary column holds.
        /// </summary>
        public static TEnum GetEnum<TEnum>(DataRow i_drRow, string i_sColumn)
        {
            return (TEnum)Enum.Parse(typeof(TEnum), (string)i_drRow[i_sColumn]);
        }

        /// <summary>
        /// Adds the fields of i_dtData (label "IDS_Field_" + column name) and the two buttons to
        /// i_oForm and sizes it. OK calls i_delOK; Cancel closes the dialog with Cancel.
        /// </summary>
        public static List<CTextField> Create(Form i_oForm, DataTable i_dtData, IMessageChannel i_oMessageChannel,
            ErrorProvider i_oErrorProvider, EventHandler i_delOK, out CButton o_btnCancel)
        {
            List<CTextField> lstFields = new List<CTextField>();
            CEjDataSource oDataSource = new CEjDataSource(i_dtData);
            CErrorProvider oErrorProvider = new CErrorProvider(i_oErrorProvider);
            int nTop = def_nMargin;
            foreach (DataColumn oColumn in i_dtData.Columns)
            {
                CTextField txtField = new CTextField();
                txtField.Name = "m_txt" + oColumn.ColumnName;
                txtField.Location = new Point(def_nMargin, nTop);
                txtField.p_nLabelWidth = def_nLabelWidth;
                txtField.p_nTextFieldWidth = def_nFieldWidth;
                txtField.p_sLabel = sm_oResourceManager.GetResourceString("IDS_Field_" + oColumn.ColumnName);
                txtField.TabIndex = lstFields.Count;
                i_oForm.Controls.Add(txtField);

                object oFieldType = oColumn.ExtendedProperties[def_sFieldTypeProperty];
                if (oFieldType != null)
                {
                    txtField.p_eTextFieldType = (ETextFieldType)oFieldType;
                }
                else
                {
                    txtField.p_bRequiredValue = true;
                }
                CEjDictionaryData oDictionary = oColumn.ExtendedProperties[def_sDictionaryProperty] as CEjDictionaryData;
                if (oDictionary != null)
                {
                    SetDictionary(txtField, oColumn.ColumnName, oDictionary);
                }
                txtField.RegisterMessgageChannel(i_oMessageChannel);
                txtField.SetErrorProvider(oErrorProvider);
                txtField.p_eBindingDataSourceType = CControlsExEnum.EBindingDataSourceType.eTable;
                txtField.p_sTableCode = i_dtData.TableName;
                txtField.p_sFieldCode = oColumn.ColumnName;
                txtField.Bind(oDataSource);
                lstFields.Add(txtField);
                nTop += def_nRowHeight;
            }

            int nWidth = def_nMargin * 2 + def_nLabelWidth + def_nFieldWidth;
            CButton btnOK = CreateButton(i_oForm, "m_btnOK", "IDS_Button_OK", nWidth - 2 * (def_nButtonWidth + def_nMargin), nTop + def_nMargin);
            btnOK.Click += i_delOK;
            o_btnCancel = CreateButton(i_oForm, "m_btnCancel", "IDS_Button_Cancel", nWidth - def_nButtonWidth - def_nMargin, nTop + def_nMargin);
            o_btnCancel.DialogResult = DialogResult.Cancel;
            o_btnCancel.CausesValidation = false;
            i_oForm.ClientSize = new Size(nWidth, btnOK.Bottom + def_nMargin);
            return lstFields;
        }

        /// <summary>
        /// Takes the entry: the fields are validated (a number field refuses text with its own
        /// question) and their values end up in i_dtData. A required field left empty is refused
        /// with the fields' messages; answering No to "correct it?" cancels the dialog.
        /// </summary>
        public static bool Accept(Form i_oForm, List<CTextField> i_lstFields, DataTable i_dtData, IMessageChannel i_oMessageChannel)
        {
            if (!i_oForm.ValidateChildren())
            {
                return false;
            }
            i_oForm.BindingContext[i_dtData].EndCurrentEdit();

            StringBuilder oMessages = new StringBuilder();
            foreach (CTextField txtField in i_lstFields)
            {
                string sMessage = txtField.Validation();
                if (!string.IsNullOrEmpty(sMessage))
                {
                    oMessages.AppendLine(sMessage);
                }
            }
            if (oMessages.Length == 0)
            {
                return true;
            }

            CMessage_Question oQuestion = new CMessage_Question(i_oForm.Text,
                string.Format(sm_oResourceManager.GetResourceString("IDS_Msg_CorrectEntry"), oMessages.ToString().TrimEnd()));
            if (i_oMessageChannel.ShowMessage(oQuestion) == EMessageResponse.No)
            {
                i_oForm.DialogResult = DialogResult.Cancel;
            }
            return false;
        }

        /// <summary>
        /// Makes the field an obligatory dictionary field: the field asks for its dictionary when it
        /// loads it, and for the description of a code to show.
        /// </summary>
        private static void SetDictionary(CTextField io_txtField, string i_sDictionaryId, CEjDictionaryData i_oDictionary)
        {
            io_txtField.p_sDictionaryId = i_sDictionaryId;
            io_txtField.p_bDictionaryObligatory = true;
            io_txtField.SetDictionaryData(null, i_oDictionary);
            DEventNotification delLoadDictionary = delegate { io_txtField.SetDictionaryData(null, i_oDictionary); };
            io_txtField.AddDictionaryReloadNotification(delLoadDictionary);
            io_txtField.AddDictionaryLoadDefaultNotification(delLoadDictionary);
            io_txtField.AddDictionaryDescriptionLoader(i_oDictionary.LoadDescription);
        }

        private static CButton CreateButton(Form i_oForm, string i_sName, string i_sTextId, int i_nLeft, int i_nTop)
        {
            CButton btnButton = new CButton();
            btnButton.Name = i_sName;
            btnButton.Text = sm_oResourceManager.GetResourceString(i_sTextId);
            btnButton.Bounds = new Rectangle(i_nLeft, i_nTop, def_nButtonWidth, 24);
            btnButton.TabIndex = i_oForm.Controls.Count;
            i_oForm.Controls.Add(btnButton);
            return btnButton;
        }
    }
}
