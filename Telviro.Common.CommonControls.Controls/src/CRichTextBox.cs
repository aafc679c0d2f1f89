/*
 * Rich text control that binds its Rtf property to a field of a versioned table and switches
 * property sets by mode. The constructor snapshots the current Enabled, ReadOnly, table and field
 * codes as the mode 0 defaults in a CRichTextBoxAttribContainer; ChangeMode or SetAttribs then
 * apply the set stored for a mode. Bind needs both codes and a table from the data source, and
 * Unbind removes the binding and empties the text. Clicked links are opened only when they resolve
 * to an http or https address.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Telviro.Common.Base.BasicTypes;
using Telviro.Common.Base.CoreUtils;
using Telviro.Common.Base.Utils;
using Telviro.Common.CommonControls.Base;
using Telviro.Common.CommonControls.Controls.AtrribConfigurableControl;
using Telviro.Interfaces.Common.Components.Messages;

namespace Telviro.Common.CommonControls.Controls
{
	/// <summary>
	/// Kontrolka tekstu formatowanego.
	/// </summary>
	public class CRichTextBox : RichTextBox, ICommonControl, IValidableControl, IBindableControl, IVSFieldControl, IAtrribConfigurableControl
	{
		/// <summary>
		/// Kontener wlasciwosci kontrolki.
		/// </summary>
		private readonly CRichTextBoxAttribContainer m_oAttribs;

		/// <summary>
		/// Tablica wersjonowana.
		/// </summary>
		private string m_sTableCode;

		/// <summary>
		/// Pole danych.
		/// </summary>
		private string m_sFieldCode;

		public CRichTextBox() : base()
		{
			m_oAttribs=new CRichTextBoxAttribContainer(this);
			// Taken during construction, when the table and field codes are still null;
			// RetrieveDefaultAttribs can be called again after they are set.
			m_oAttribs.RetrieveDefaultAttribs();

			LinkClicked+=new LinkClickedEventHandler(OnRichTextBox_LinkClicked);
		}

		#region Implementation of IVSFieldControl

		public string p_sTableCode
		{
			get
			{
				return(m_sTableCode);
			}
			set
			{
				m_sTableCode=value;
			}
		}

		public string p_sFieldCode
		{
			get
			{
				return(m_sFieldCode);
			}
			set
			{
				m_sFieldCode=value;
			}
		}
		#endregion


		#region Implementation of ICommonControl

		/// <summary>
		/// The element id is ignored; the plain Text, not the Rtf markup, is returned.
		/// </summary>
		public object GetValue(string i_sElementId)
		{
			return (Text);
		}

		public void ChangeMode(int i_nModeId)
		{
			// Set attribs
			SetAttribs(i_nModeId);
		}

		public void RegisterMessgageChannel(IMessageChannel i_oMessageChannel)
		{
			// Nothing to do
		}

		public string p_sName
		{
			get
			{
				return (Name);
			}
		}
		#endregion


		#region Implementation of IValidableControl

		public string Validation()
		{
			// Nothing to do
			return (null);
		}

		public void SetErrorProvider(CErrorProviderBase i_oErrorProvider)
		{
			//Nothing to do
		}
		#endregion


		#region Implementation of IBindableControl
		public void Bind(IControlDataSource i_oDataSource)
		{
			// Binding is skipped when either code is missing or any binding already exists, so
			// repeated Bind calls do not add a second binding.
			if (CStringExt.IsNullOrEmpty(m_sTableCode))
				return;
			if (CStringExt.IsNullOrEmpty(m_sFieldCode))
				return;
			if (DataBindings.Count!=0)
				return;

			string sTableCode=m_sTableCode;
			string sFieldCode=m_sFieldCode;
			object oDataTable=i_oDataSource.GetDataTable(sTableCode);
			if (oDataTable==null)
				return;

			// Binds the Rtf property, so the field is expected to hold RTF markup rather than
			// plain text.
			DataBindings.Add("Rtf", oDataTable, sFieldCode);
		}

		public void Unbind()
		{
			if (DataBindings.Count==0)
				return;

			DataBindings.Clear();

			// Clears the shown content, which otherwise would stay on screen after the binding is
			// removed.
			Rtf="";
		}

		#endregion

		private static void OnRichTextBox_LinkClicked(object i_oSender, LinkClickedEventArgs i_oArgs)
		{
			string sLinkText=i_oArgs.LinkText;
			if (CStringExt.IsNullOrEmpty(sLinkText))
				return;

			Uri oUri;
			if (!Uri.TryCreate(sLinkText, UriKind.Absolute, out oUri)
				&& !Uri.TryCreate(Uri.UriSchemeHttp+Uri.SchemeDelimiter+sLinkText, UriKind.Absolute, out oUri))
				return;

			// Any scheme other than http or https, such as file or mailto, is rejected before the
			// link is handed to Process.Start.
			if (oUri.Scheme!=Uri.UriSchemeHttp && oUri.Scheme!=Uri.UriSchemeHttps)
				return;

			Process.Start(oUri.AbsoluteUri);
		}

		#region Implementation of IAtrribConfigurableControl

		/// <summary>
		/// The control has no inner controls, so this indexer only asserts and returns null.
		/// </summary>
		public object this[string i_sInnerControl, int i_nMode, CControlAttribContainer.EControlAttribType i_eAttribType]
		{
			get
			{
				CUfxAssert.Impossible("object this[string i_sInnerControl, EControlAttribMode i_eMode, EControlAttribType i_eAttribType]");
				return (null);
			}
			set
			{
				CUfxAssert.Impossible("object this[string i_sInnerControl, EControlAttribMode i_eMode, EControlAttribType i_eAttribType]");
			}
		}

		public object this[int i_nMode, CControlAttribContainer.EControlAttribType i_eAttribType]
		{
			get
			{
				return (m_oAttribs[i_nMode, i_eAttribType]);
			}
			set
			{
				m_oAttribs[i_nMode, i_eAttribType]=value;
			}
		}


		/// <summary>
		/// Shortcut for mode 0, the default attribute set.
		/// </summary>
		public object this[CControlAttribContainer.EControlAttribType i_eAttribType]
		{
			get
			{
				return (m_oAttribs[0, i_eAttribType]);
			}
			set
			{
				m_oAttribs[0, i_eAttribType]=value;
			}
		}


		public void SetAttribs(int i_nMode)
		{
			m_oAttribs.SetAttribs(i_nMode);
		}

		public void SetAttribs()
		{
			m_oAttribs.SetAttribs(0);
		}

		public void RetrieveDefaultAttribs()
		{
			m_oAttribs.RetrieveDefaultAttribs();
		}
		#endregion
	}
}
