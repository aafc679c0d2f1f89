using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Telviro.Common.CommonControls.Controls;
using Telviro.Ej.EjViewerCommon.Forms;
using Telviro.Interfaces.Common.Components.Messages;

namespace Telviro.Ej.EjViewer
{
    /// <summary>
    /// Dialog that asks for a command's input: one field per column of a one-row table, whose row
    /// holds the values after OK. Escape cancels it.
    /// </summary>
    public class CEjCommandInputForm : CCommonEJForm
    {
        private readonly ErrorProvider m_oErrorProvider;
        private readonly DataTable m_dtInput;
        private readonly List<CTextField> m_lstFields;

        public CEjCommandInputForm(string i_sCaption, DataTable i_dtInput, IMessageChannel i_oMessageChannel)
            : base(null, i_oMessageChannel)
        {
            Name = "CEjCommandInputForm";
            Text = i_sCaption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            m_oErrorProvider = new ErrorProvider();
            m_oErrorProvider.ContainerControl = this;
            m_dtInput = i_dtInput;
            CButton btnCancel;
            m_lstFields = CEjFields.Create(this, m_dtInput, i_oMessageChannel, m_oErrorProvider, OnOK_Click, out btnCancel);
        }

        /// <summary>
        /// The fields of the input table's columns, in column order.
        /// </summary>
        public List<CTextField> p_lstFields
        {
            get { return m_lstFields; }
        }

        /// <summary>
        /// The fields swallow Escape in their dialog-key handling, before the form's key preview
        /// would see it; so Escape is handed to the form's own key handling here first.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message io_oMessage, Keys i_eKeyData)
        {
            if (i_eKeyData == Keys.Escape)
            {
                OnKeyDown(new KeyEventArgs(i_eKeyData));
                return true;
            }
            return base.ProcessCmdKey(ref io_oMessage, i_eKeyData);
        }

        private void OnOK_Click(object i_oSender, EventArgs i_oArgs)
        {
            if (CEjFields.Accept(this, m_lstFields, m_dtInput, p_oMessageChannel))
            {
                DialogResult = DialogResult.OK;
            }
        }
    }
}
