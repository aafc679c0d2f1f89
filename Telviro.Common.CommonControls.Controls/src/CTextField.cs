/*
 * A composite WinForms input field that places a label panel beside, above or below an inner
 * CTextFieldCore editor, and hands text, binding, dictionary, format and notification calls to
 * that editor. Visible and Enabled are kept in its own fields. While form configuration mode is
 * active, they only recolour a configuration button, and the control itself is not hidden or
 * disabled. Validation runs through a CTextFieldValueValidator, whose required-value rule follows
 * both the required flag and visibility, and it reports to the error provider given to
 * SetErrorProvider. ChangeMode applies per-mode attributes from a CTextFieldAttribContainer, and
 * Tab and Shift+Tab are intercepted so that leaving the field first asks the editor's CanLeave.
 */
using System;
using System.Data;
using System.Text;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using Telviro.Common.Base.Utils;
using Telviro.Common.Base.BasicTypes;
using Telviro.Common.Base.CoreUtils;
using Telviro.Common.CommonControls.Base;
using Telviro.Common.CommonControls.Config;
using Telviro.Common.CommonControls.Controls.AtrribConfigurableControl;

using Telviro.Interfaces.Common.Components.Messages;
using Telviro.Interfaces.Common.CommonControls.Base;

namespace Telviro.Common.CommonControls.Controls {
	public class CTextField : CUserControlBase, ITextField {

#region public events
		/// <summary>
		/// Raised from OnTextChanged after any text change in the inner editor, with this control
		/// as sender. The field attribute keeps subscribers out of serialization.
		/// </summary>
		[field:NonSerialized]
		public event EventHandler TextChanged = null;

		/// <summary>
		/// Re-raised from the inner editor's SelectedItemChanged, with this control as sender
		/// instead of the editor.
		/// </summary>
		[field:NonSerialized]
		public event EventHandler SelectedItemChanged = null;
#endregion public events

		private Panel		m_pnlLabel = null;
		private Panel		m_pnlData = null;
		private CTextFieldCore		m_txtField = null;
		private Label		m_lblFieldLabel = null;
		/// <summary>
		/// Read by OnLabelAlignChanged to dock the label panel, and by OnSizeChanged to pick a
		/// single or double default height.
		/// </summary>
		private ELabelAlignment		m_eLabelAlign = ELabelAlignment.eLeft;
		/// <summary>
		/// Holds attribute values per mode. Index 0 is the mode used by the parameterless
		/// SetAttribs and the single-key indexer.
		/// </summary>
		private readonly CTextFieldAttribContainer		m_oAttribs = null;
		private readonly CTextFieldValueValidator		m_oValidator = null;
		/// <summary>
		/// Assigned only by SetErrorProvider. While it is null, p_bHasError is false and OnLeave
		/// never revalidates.
		/// </summary>
		private CErrorProvider		m_oErrorProviderEx = null;
		/// <summary>
		/// Created only when form configuration mode is active at construction. Otherwise it stays
		/// null, which is why Visible and Enabled test it.
		/// </summary>
		private Button		m_btnControlConfig = null;
		/// <summary>
		/// The last mode passed to ChangeMode, starting at 0. Mode 1 makes OnTextChanged clear text
		/// that is not found in the dictionary.
		/// </summary>
		private int		m_nFormMode;
		/// <summary>
		/// The logical visibility and enabled state. In configuration mode they can differ from
		/// base.Visible and base.Enabled, which are then left untouched.
		/// </summary>
		private bool		m_bVisible = true;
		private bool		m_bEnabled = true;


		public CTextField() {
			// Must run first, because AddConfigControlButton and the handler wiring below use the
			// panels and the inner editor it creates.
			InitializeComponent();
			AddConfigControlButton();

			m_txtField.TextChanged += OnTxtField_TextChanged;
			m_txtField.SelectedItemChanged += OnTxtField_SelectedItemChanged;
			m_txtField.GotFocus += OnTxtField_GotFocus;
			m_txtField.LostFocus += OnTxtField_LostFocus;
			m_txtField.Leave += OnTxtField_Leave;

			m_oAttribs = new CTextFieldAttribContainer(this);
			// Captures the default attribute values after the inner controls exist, so SetAttribs
			// can later apply or restore them per mode.
			m_oAttribs.RetrieveDefaultAttribs();
			m_oValidator = new CTextFieldValueValidator(this);
			// Lets the inner editor move focus back to this whole control through FocusRecovery.
			m_txtField.m_delFocusRecovery = new CTextFieldCore.DFocusRecovery(FocusRecovery);
		}

#region Properties
		public string Name {
			get { return(base.Name); }

			set {
				// Keeps the inner editor's Name equal to this control's Name.
				base.Name = value;
				m_txtField.Name = value;
			}
		} // Name

		public new bool Visible {
			get { return(m_bVisible); }

			set {
				m_bVisible = value;
				// Hiding also resets the required flag through p_bRequiredValue, which disables
				// the required check. Only a flag set while the field was already hidden survives
				// to be restored below.
				if(value == false) {
					p_bRequiredValue = false;
				} else if(p_bRequiredValue == true) {
					// A required flag set while hidden gets its check back once the field shows.
					m_oValidator.AddValidator("Text", CControlValueValidatorBase.EValidationType.eRequiredValueValidation, true, null);
				}

				// Outside configuration mode the state goes to the real control. Inside it, the
				// control stays shown and only the button's back colour marks it as hidden.
				if(CControlCfg_Common.sp_bFormConfigActive == false) {
					base.Visible = value;
				} else {
					if(m_btnControlConfig != null) {
						if(value == true) {
							m_btnControlConfig.BackColor = CControlCfg_Common.sm_colControlVisible;
						} else {
							m_btnControlConfig.BackColor = CControlCfg_Common.sm_colControlHidden;
						}
					}
				}
			}
		} // Visible

		public new bool Enabled {
			get { return(m_bEnabled);}

			set {
				m_bEnabled = value;

				// Same scheme as Visible, but the configuration button's fore colour shows the
				// enabled state instead.
				if(CControlCfg_Common.sp_bFormConfigActive == false) {
					base.Enabled = value;
				} else {
					if(m_btnControlConfig != null) {
						if(value == true) {
							m_btnControlConfig.ForeColor = CControlCfg_Common.sm_colControlEnabled;
						} else {
							m_btnControlConfig.ForeColor = CControlCfg_Common.sm_colControlDisabled;
						}
					}
				}
			}
		} // Enabled

		[Category("Label"), Browsable(true), RefreshProperties(RefreshProperties.Repaint)]
		public int p_nLabelWidth {
			get { return(m_pnlLabel.Width); }

			set {
				if(m_pnlLabel.Width != value) {
					// Keeps the data part's width fixed. With Width 250 and label 100, nDiff is
					// 150, so setting the label to 120 makes Width 270.
					int nDiff = (this.Width - m_pnlLabel.Width);

					m_pnlLabel.Width = value;

					this.Width = m_pnlLabel.Width + nDiff;

					// Runs the size logic, which re-imposes the height tied to the current label
					// alignment.
					OnSizeChanged(EventArgs.Empty);
				}
			}
		} // LabelWidth

		[Browsable(true), Category("Label")]
		public string p_sLabel {
			get { return(m_lblFieldLabel.Text); }

			set {
				if(m_lblFieldLabel.Text != value) {
					m_lblFieldLabel.Text = value;
				}
			}
		} // Label

		[Browsable(true), Category("Label")]
		public ELabelAlignment p_eLabelAlign {
			get { return(m_eLabelAlign); }
			set {
				if(m_eLabelAlign != value) {
					m_eLabelAlign = value;

					// Re-docks the label and resets the sizes for the new alignment.
					OnLabelAlignChanged(EventArgs.Empty);
				}
			}
		} // LabelAlign

		[Browsable(true), Category("Label")]
		public ContentAlignment p_eLabelTextAlign {
			get { return(m_lblFieldLabel.TextAlign); }
			set {
				if(m_lblFieldLabel.TextAlign != value) {
					m_lblFieldLabel.TextAlign = value;
				}
			}
		} // LabelTextAlign

		[Category("Text"), Browsable(true)]
		public int p_nTextFieldWidth {
			// Derived rather than stored. Width 250 with label 100 gives 150, and setting 200
			// makes Width 300 while the label keeps 100.
			get { return(this.Width - m_pnlLabel.Width); }
			set {
				if((this.Width - m_pnlLabel.Width) != value) {
					this.Width = value + m_pnlLabel.Width;

					OnSizeChanged(EventArgs.Empty);
				}
			}
		} // TextFieldWidth

		[DefaultValue(0), Category("Text"), Browsable(true)]
		public int p_nMaxLength {
			get { return(m_txtField.p_nMaxLength); }
			set {
				if(m_txtField.p_nMaxLength != value) {
					m_txtField.p_nMaxLength = value;
				}
			}
		} // MaxLength

		[Bindable(true), Category("Text"), Browsable(true), DefaultValue("")]
		public new string Text {
	    	// Hides Control.Text. Reads and writes go to the inner editor, and a write comes back
	    	// through its TextChanged to OnTextChanged.
	    	get { return(m_txtField.Text); }

    	    set {
					m_txtField.Text = value;
    	    }
    	} // Text 

		[Category("FieldType"), Browsable(true)]
		public ETextFieldType p_eTextFieldType {
			get { return(m_txtField.p_eTextFieldType); }
			set { m_txtField.p_eTextFieldType = value; }
		}

		[Category("Text"), Browsable(true), DefaultValue(true)]
		public bool p_bTrimWhiteSpaces {
			get { return(m_txtField.p_bTrimWhiteSpaces); }
			set { m_txtField.p_bTrimWhiteSpaces = value; }
		} // p_bTrimWhiteSpaces

		[Category("Dictionary"), Browsable(true), DefaultValue(null)]
		public string p_sDictionaryId {
			get { return(m_txtField.p_sDictionaryId); }
			set { m_txtField.p_sDictionaryId = value; }
		} // DictionaryId

		[Category("Dictionary"), Browsable(true), DefaultValue(false)]
		public bool p_bDictionaryObligatory {
			get { return(m_txtField.p_bDictionaryObligatory); }
			set { m_txtField.p_bDictionaryObligatory = value; }
		}

		[DefaultValue(null)]
		public IDictionaryData p_oDictionaryData {
			get { return(m_txtField.p_oDictionaryData); }
			set { m_txtField.p_oDictionaryData = value; }
		} // DictionaryData

		/// <summary>
		/// Write-only. The value is passed straight to the inner editor.
		/// </summary>
		[DefaultValue(null)]
		public string p_sEmptyRow_Text {
			set { m_txtField.p_sEmptyRow_Text = value; }
		} // EmptyRow_Text

		public void RefreshDictionaryDescription() {
			m_txtField.RefreshDictionaryDescription();
		}

		[Category("Behavior"), Browsable(true), DefaultValue(false)]
		public bool p_bReadOnly {
			get { return(m_txtField.p_bReadOnly); }
			set {
				if(m_txtField.p_bReadOnly != value) {
					m_txtField.p_bReadOnly = value;
				}
			}
		} // ReadOnly

		[Browsable(true), Category("Behavior"), DefaultValue(false)]
		public bool p_bRequiredValue {
			get { return(m_txtField.p_bRequiredValue); }
			set {
				// Acts only when the value differs from the inner editor's flag. The validator is
				// enabled only while the field is visible, but the inner flag always stores the
				// requested value.
				if(m_txtField.p_bRequiredValue != value) {
					Boolean bRequired = value;
					if(this.Visible == false) {
						bRequired = false;
					}

					m_oValidator.AddValidator("Text", CControlValueValidatorBase.EValidationType.eRequiredValueValidation, bRequired, null);
					m_txtField.p_bRequiredValue = value;
				}
			}
		} // Required

		/// <summary>
		/// When false, FieldsConfiguration leaves the required flag as it is.
		/// </summary>
		[Browsable(true), DefaultValue(true), Category("Behavior")]
		public bool p_bOverrideFromCfg_RequiredValue {
			get { return(m_txtField.p_bOverrideFromCfg_RequiredValue); }
			set { m_txtField.p_bOverrideFromCfg_RequiredValue = value; }
		} // p_bOverrideFromCfg_Required
#endregion Properties

#region Configuration
		public void PreConfiguration(object i_oParams) {
			// Always asserts, since IsPreConfigurationNeeded reports false.
			CUfxAssert.Impossible("Ta kontrolka nie potrzebuje preconfiguracji");
		} // PreConfiguration

		public bool IsPreConfigurationNeeded() {
			return(false);
		} // IsPreConfigurationNeeded


		// IConfigurableControl
		public void Configure(CXMLConfigEx i_oConfig) {
			CUfxAssert.IsNotNull(i_oConfig);

			// Passes the current state along with the XML, then applies the values the config
			// object reports. Visible and Enabled go through the properties, so the required and
			// configuration-button logic runs.
			CControlCfg_Edit oConfig = new CControlCfg_Edit(i_oConfig, this.Enabled, this.Visible, 
				this.Location.X, this.Location.Y, this.Size.Width, this.Size.Height, "CTextField control",
				this.p_sLabel, this.p_nLabelWidth, false);
			Enabled					= oConfig.p_bEnabled;
			Visible					= oConfig.p_bVisible;
			this.Location			= new Point(oConfig.p_nLocationX, oConfig.p_nLocationY);
			this.Size				= new Size(oConfig.p_nSizeW, oConfig.p_nSizeH);

			p_sLabel				= oConfig.p_sLabel;
			// Applied after Size, so a label width different from the current one changes the
			// configured Width by that difference, as in p_nLabelWidth.
			p_nLabelWidth			= oConfig.p_nLabelWidth;
		} // Configure()


		// IConfigurableControl
		public void ResourceConfiguration(CResourceManagerEx i_oResourceManager) {
			// ResourceManager jest opcjonalny.
		} // ResourceConfiguration

		public bool IsResourceConfigurationNeeded() {
			return(true);
		} // IsResourceConfigurationNeeded

		public XmlDocument GetConfiguartion() {
			// Writes out the same set of values that Configure reads, identified by the control's
			// Name.
			CControlCfg_Edit oCfg = new CControlCfg_Edit(this.Name,this.Enabled,this.Visible, this.Location.X, 
				this.Location.Y, this.Size.Width, this.Size.Height, "CTextField control", this.p_sLabel, 
				this.p_nLabelWidth, false);

			return(oCfg.DumpConfigToXml() );
		} // GetConfiguartion()

		public string p_sControlName { get { return(Name); } }
#endregion Configuration


#region IDependencyCleanableControl interface impl.
		public void DependencyCleanup(string i_sElementId) {
			// Expects a null element id, since this control holds one value. Clearing Text raises
			// TextChanged.
			CUfxAssert.IsNull(i_sElementId);
			Text = "";
		} // DependencyCleanup
#endregion IDependencyCleanableControl interface impl


#region ICommonFeatures interface impl.
		public void AddChangeNotification(DEventNotification i_delEventNotification) {
			CUfxAssert.IsNotNull(i_delEventNotification);
			m_txtField.AddChangeNotification(i_delEventNotification);
		} // AddChangeNotification

		public object GetValue(string i_sElementId) {
			// The element id is ignored; the whole text is the value.
			return(Text);
		} // GetValue

		public string p_sName { get { return(this.Name); } }

		public void RegisterMessgageChannel(IMessageChannel i_oMessageChannel) {
			m_txtField.RegisterMessgageChannel(i_oMessageChannel);
		} // RegisterMessgageChannel
#endregion ICommonFeatures interface impl.


#region IFieldsConfigurableControl impl.
		public void ChangeMode(int i_nModeId) {
			// Attributes for the new mode are applied before the mode is recorded, so
			// OnTextChanged events raised while they are applied still see the previous mode.
			SetAttribs(i_nModeId);
			m_nFormMode = i_nModeId;
		}

		public void FieldsConfiguration(IFieldConfigurationContainer i_oConfig, string i_sConfigGroupId) {
			CUfxAssert.IsNotNull(i_oConfig);

			// The configuration key is "table.field", built from p_sTableCode and p_sFieldCode.
			string sElementId = GetElementId();
			IFieldConfiguration oFieldConfiguration = i_oConfig.GetConfig(sElementId, i_sConfigGroupId);
			if(oFieldConfiguration != null) {
				string sFieldLabel		;		oFieldConfiguration.GetString("FieldLabel", out sFieldLabel);
				short nDictObligatory	;		oFieldConfiguration.GetShort("DictObligatory", out nDictObligatory);
				short nRequired			;		oFieldConfiguration.GetShort("Required", out nRequired);
				string sDictId			;		oFieldConfiguration.GetString("DictId", out sDictId);

				// A null label from the configuration keeps the current label.
				if(sFieldLabel != null) {
					this.p_sLabel				= sFieldLabel;
				}

				// The configuration can only raise this flag. A field already marked
				// dictionary-obligatory stays so whatever the configuration says.
				if(p_bDictionaryObligatory == false) {
					if(nDictObligatory == 1) {
						p_bDictionaryObligatory = true;
					} else {
						p_bDictionaryObligatory = false;
					}
				}

				// Likewise, the required flag is taken from the configuration only when overriding
				// is allowed and the field is not already required, so the configuration never
				// clears it.
				if(p_bOverrideFromCfg_RequiredValue == true) {
					if(p_bRequiredValue == false) {
						if(nRequired == 1) {
							p_bRequiredValue = true;
						} else {
							p_bRequiredValue = false;
						}
					}
				}
				
				// Unlike the label, the dictionary id is always overwritten with what the
				// configuration returned.
				p_sDictionaryId				= sDictId;
			}
		} // FieldsConfiguration
#endregion IFieldsConfigurableControl impl.


#region IDictionaryControl impl.
		// If you want to force a control to load its default dictionary value
		// even if it already has one assigned.
		public void LoadDefaultDictionaryValue() {
			m_txtField.LoadDefaultDictionaryValue();
		}

		[DefaultValue(false)]
		public bool p_bLoadDefaultDictionaryValue { 
			get { return(m_txtField.p_bLoadDefaultDictionaryValue); }
			set { m_txtField.p_bLoadDefaultDictionaryValue = value; }
		}

		public void SetDictionaryData(string i_sElementId, IDictionaryData i_oDictionary) {
			// This control has one element, so it requires a null element id and a dictionary.
			CUfxAssert.IsNull(i_sElementId);
			CUfxAssert.IsNotNull(i_oDictionary);

			m_txtField.SetDictionaryData(i_sElementId, i_oDictionary);
		} // SetDictionaryData

		public void RegisterDictionaryParamsMapping(IDictionaryParamsMappingRegistrator io_oDictionaryParamsMapping) {
			CUfxAssert.IsNotNull(io_oDictionaryParamsMapping);

			m_txtField.RegisterDictionaryParamsMapping(io_oDictionaryParamsMapping);
		} // RegisterDictionaryParamsMapping

		public void RegisterDictionaryMapping(IDictionaryMappingRegistrator io_oDictionaryMapping) {
			CUfxAssert.IsNotNull(io_oDictionaryMapping);

			m_txtField.RegisterDictionaryMapping(io_oDictionaryMapping);
		} // RegisterDictionaryMapping

		public void AddDictionaryReloadNotification(DEventNotification i_delEventNotification) {
			CUfxAssert.IsNotNull(i_delEventNotification);

			m_txtField.AddDictionaryReloadNotification(i_delEventNotification);
		} // AddDictionaryReloadNotification

		public void AddDictionaryLoadDefaultNotification(DEventNotification i_delEventNotification) {
			CUfxAssert.IsNotNull(i_delEventNotification);

			m_txtField.AddDictionaryLoadDefaultNotification(i_delEventNotification);
		} // AddDictionaryLoadDefaultNotification

		public void AddDictionaryDescriptionLoader(DEventNotification i_oDictionaryDescriptionLoader) {
			CUfxAssert.IsNotNull(i_oDictionaryDescriptionLoader);

			m_txtField.AddDictionaryDescriptionLoader(i_oDictionaryDescriptionLoader);
		} // AddDictionaryDescriptionLoader
#endregion IDictionaryControl impl.


#region IValidableControl impl.
		public string Validation() {
			// Runs every rule registered with the validator, covering required and
			// regular-expression checks, and returns its result string.
			return(m_oValidator.Validate(null));
		} // Validation

		public void SetErrorProvider(CErrorProviderBase i_oErrorProvider) {
			CUfxAssert.IsNotNull(i_oErrorProvider);
			// Only CErrorProvider is accepted. The second assertion catches other
			// CErrorProviderBase types, for which the cast yields null.
			m_oErrorProviderEx = i_oErrorProvider as CErrorProvider;
			CUfxAssert.IsNotNull(m_oErrorProviderEx);

			m_oValidator.p_oErrorProvider = m_oErrorProviderEx;
		} // SetErrorProvider
#endregion IValidableControl impl.


#region IBindableControl impl.
		[DefaultValue(null)]
		public string p_sTableCode {
		    get { return(m_txtField.p_sTableCode); }
			set { m_txtField.p_sTableCode = value; }
		} // TableCode

		[DefaultValue(null)]
		public string p_sFieldCode {
			get { return(m_txtField.p_sFieldCode); }
			set { m_txtField.p_sFieldCode = value; }
		} // FieldCode

		public void Bind(IControlDataSource i_oDataSource){
			m_txtField.Bind(i_oDataSource);
		} // Bind

		public void Unbind() {
			m_txtField.Unbind();
		} // Unbind

		[DefaultValue(false)]
		public bool p_bThreeStateCheckBox {
			get { return(m_txtField.p_bThreeStateCheckBox); }
			set { m_txtField.p_bThreeStateCheckBox = value; }
		} // p_bThreeStateCheckBox ()

		[DefaultValue('\0')]
		public char p_cPasswordChar { 
			get { return(m_txtField.p_cPasswordChar); }
			set { m_txtField.p_cPasswordChar = value; }
		} // p_cPasswordChar

		[Browsable(false)]
		public CControlsExEnum.EBindingDataSourceType p_eBindingDataSourceType { 
			get { return(m_txtField.p_eBindingDataSourceType); }
			set { m_txtField.p_eBindingDataSourceType = value; }
		} // p_eBindingDataSourceType
#endregion IBindableControl impl.


#region IVSFieldControl impl.
		public void SetRegExValidation(string i_sRegExValue, string i_sErrorMsg) {
			CUfxAssert.StringNotEmpty(i_sRegExValue);
			// Adds a regular-expression rule on Text next to any required rule. The pattern must
			// not be empty.
			m_oValidator.AddValidator("Text", CControlValueValidatorBase.EValidationType.eRegularExpressionValidation, i_sRegExValue, i_sErrorMsg);
		} // SetRegExValidation
#endregion IVSFieldControl impl.


#region IAtrribConfigurableControl impl.
		[DefaultValue(null)]
		[Browsable(false)]
		public string p_sFormat { 
			get { return(m_txtField.p_sFormat); }
			set { m_txtField.p_sFormat = value; }
		} // p_sFormat

		[DefaultValue(HorizontalAlignment.Left)]
		[Browsable(true)]
		public HorizontalAlignment p_eTextAlign { 
			get { return(m_txtField.p_eTextAlign); }
			set { m_txtField.p_eTextAlign = value; }
		} // p_eTextAlign

		public object p_oDisplayValue { get { return(m_txtField.p_oDisplayValue); } }
		public object p_oSelectedValue { get { return(m_txtField.p_oSelectedValue); } }

		public new bool Focused {
			get { 
				// True when either this user control or the inner editor has focus.
				if(base.Focused == true) {
					return(true);
				}
				return(m_txtField.Focused);
			}
		}

		public void OverrideDefaultDateTimeFormat(string i_sFormat, string i_sMask) {
			m_txtField.OverrideDefaultDateTimeFormat(i_sFormat, i_sMask);
		}
#endregion IAtrribConfigurableControl impl.


		// Set it to true if you want to disable form popup on this control
		public bool p_bDisablePopUpForm {
			get { return(m_txtField.p_bDisablePopUpForm); }
			set { m_txtField.p_bDisablePopUpForm = value; }
		} // p_bDisablePopUpForm

		public bool CheckIfInDictionary(string i_sItems) {
			// With no inner editor, every value counts as present in the dictionary.
			if(m_txtField != null) {
				return(m_txtField.CheckIfInDictionary(i_sItems));
			}

			return(true);
		} // CheckIfInDictionary



		protected override bool ProcessCmdKey(ref Message io_oMessage, Keys i_eKeyData) {
			switch(i_eKeyData) {
			// Tab and Shift+Tab are always consumed, even when the editor refuses to be left, so
			// focus then stays in this field.
			case Keys.Tab:
				SelectNextControl();
				return(true);
			case Keys.Shift | Keys.Tab:
				SelectPrevControl();
				return(true);
			}

			return(base.ProcessCmdKey(ref io_oMessage, i_eKeyData));
		} // ProcessCmdKey

		// This function is used to arrange the internal components of the text field:
		// - move the label panel at the left, the right, the top or the bottom
		// - align the text of the label to the left or the center
		protected void OnLabelAlignChanged(EventArgs i_oArgs) {
			// Left and right docking reset the label width to the editor default and use one
			// default height. Top and bottom keep the label width and double the height, so a
			// default height of 19 gives 38.
			switch(m_eLabelAlign) {
			case ELabelAlignment.eLeft:
				m_pnlLabel.Dock = DockStyle.Left;
				m_lblFieldLabel.TextAlign = ContentAlignment.MiddleLeft;
				m_pnlLabel.Width = m_txtField.def_nDefaultWidth_Label;
				this.Height = m_txtField.def_nDefaultHeight;
				OnSizeChanged(EventArgs.Empty);
				break;

			case ELabelAlignment.eRight:
				m_pnlLabel.Dock = DockStyle.Right;
				m_lblFieldLabel.TextAlign = ContentAlignment.MiddleLeft;
				m_pnlLabel.Width = m_txtField.def_nDefaultWidth_Label;
				this.Height = m_txtField.def_nDefaultHeight;
				OnSizeChanged(EventArgs.Empty);
				break;

			case ELabelAlignment.eTop:
				m_pnlLabel.Dock = DockStyle.Top;
				m_lblFieldLabel.TextAlign = ContentAlignment.MiddleCenter;
				this.Height = m_txtField.def_nDefaultHeight * 2;
				OnSizeChanged(EventArgs.Empty);
				break;

			case ELabelAlignment.eBottom:
				m_pnlLabel.Dock = DockStyle.Bottom;
				m_lblFieldLabel.TextAlign = ContentAlignment.MiddleCenter;
				this.Height = m_txtField.def_nDefaultHeight * 2;
				OnSizeChanged(EventArgs.Empty);
				break;
			}
		} // OnLabelAlignChanged


		protected override void OnSizeChanged(EventArgs i_oArgs) {
			// Runs on every size change, so the height always snaps back to the value for the
			// alignment and only the width can be set freely.
			switch (m_eLabelAlign) {
			case ELabelAlignment.eLeft:
			case ELabelAlignment.eRight:
				this.Height = m_txtField.def_nDefaultHeight;
				break;
			case ELabelAlignment.eTop:
			case ELabelAlignment.eBottom:
				this.Height = m_txtField.def_nDefaultHeight * 2;
				break;
			}

			// Runs after the height is forced, so SizeChanged handlers, including the one that
			// centres the configuration button, see the final height.
			base.OnSizeChanged(i_oArgs);
		} // OnSizeChanged


		protected override void OnTextChanged(EventArgs i_oArgs) {
			// In mode 1, a value not found in the dictionary is cleared. The empty string is
			// written through the inner editor again.
			if(m_nFormMode == 1) {
				bool bValueInDictionary = m_txtField.IsValueInDictionary(this.Text);
				if(bValueInDictionary == false) {
					this.Text = "";
				}
			}

			// The base OnTextChanged is not called, so only this class's TextChanged event is
			// raised here.
			if(TextChanged != null) {
				TextChanged(this, i_oArgs);
			}
		} // OnTextChanged


		protected override void OnLeave(EventArgs i_oArgs) {
			base.OnLeave(i_oArgs);
			// Revalidates on leave only while an error is shown. A corrected value then loses its
			// mark, and untouched fields are not flagged early.
			if(this.p_bHasError == true) {
				this.Validation();
			}
		} // OnLeave


		private void AddConfigControlButton() {
			// The button exists only in configuration mode. Setting Visible and Enabled again once
			// it exists gives it its initial colours.
			if(CControlCfg_Common.sp_bFormConfigActive == true) {
				this.SizeChanged += new EventHandler(CTextField_SizeChanged);

				m_btnControlConfig				= new Button();
				m_btnControlConfig.Location		= new Point(0, 0);
				m_btnControlConfig.Size			= new System.Drawing.Size(CControlCfg_Common.sp_nButtonConfigWidth, CControlCfg_Common.sp_nButtonConfigHeight);
				m_btnControlConfig.FlatStyle	= FlatStyle.Flat;
				m_btnControlConfig.Name			= "m_btnControlConfig";
				m_btnControlConfig.TabIndex		= 1;
				m_btnControlConfig.Click		+= new EventHandler(OnButtonControlConfig_Click);

				this.Controls.Add(m_btnControlConfig);
				m_btnControlConfig.BringToFront();

				this.Visible	= m_bVisible;
				this.Enabled	= m_bEnabled;
			}
		} // AddConfigControlButton()


		private void OnButtonControlConfig_Click(object i_oSender, EventArgs i_oArgs) {
			// Opens the configuration dialog modally for this field and disposes it after it
			// closes.
			CTextFieldConfigForm oFieldConfigurator = new CTextFieldConfigForm();
			oFieldConfigurator.SetTextField(this);
			oFieldConfigurator.ShowDialog();
			oFieldConfigurator.Dispose();
		} // OnButtonControlConfig_Click ()

		
		private void CTextField_SizeChanged(object i_oSender, EventArgs i_oArgs) {
			CUfxAssert.IsNotNull(m_btnControlConfig);
			// Centres the button over the data panel. A panel at X 100 and 150 wide, with a button
			// 20 wide, puts it at X 165.
			m_btnControlConfig.Location = new Point(m_pnlData.Location.X + (m_pnlData.Width - CControlCfg_Common.sp_nButtonConfigWidth) / 2, 
													 m_pnlData.Location.Y + (m_pnlData.Height - CControlCfg_Common.sp_nButtonConfigHeight) / 2);
		} // CTextField_SizeChanged


		// Required by the Designer
		private void InitializeComponent(){
			m_pnlLabel			= new Panel();
			m_lblFieldLabel		= new Label();
			m_pnlData			= new Panel();
			m_txtField			= new CTextFieldCore();

			m_pnlLabel.SuspendLayout();
			m_pnlData.SuspendLayout();
			this.SuspendLayout();

			// m_pnlLabel
			m_pnlLabel.Controls.Add(m_lblFieldLabel);
			m_pnlLabel.Dock = DockStyle.Left;
			m_pnlLabel.Location = new Point(0, 0);
			m_pnlLabel.Name = "m_pnlLabel";
			m_pnlLabel.Size = new Size(100, 19);
			m_pnlLabel.TabIndex = 0;

			// m_lblFieldLabel
			m_lblFieldLabel.BackColor = SystemColors.Control;
			m_lblFieldLabel.Dock = DockStyle.Fill;
			m_lblFieldLabel.Location = new Point(0, 0);
			m_lblFieldLabel.Name = "m_lblFieldLabel";
			m_lblFieldLabel.Size = new Size(100, 19);
			m_lblFieldLabel.TabIndex = 0;
			m_lblFieldLabel.Text = "CTextField";
			m_lblFieldLabel.TextAlign = ContentAlignment.MiddleLeft;

			// m_pnlData
			m_pnlData.Controls.Add(m_txtField);
			m_pnlData.Dock = DockStyle.Fill;
			m_pnlData.Location = new Point(100, 0);
			m_pnlData.Name = "m_pnlData";
			m_pnlData.Size = new Size(150, 19);
			m_pnlData.TabIndex = 1;

			// m_txtField
			m_txtField.Dock	= DockStyle.Fill;
			m_txtField.Location = new Point(0, 0);
			m_txtField.Name = "m_txtField";
			m_txtField.p_bDisablePopUpForm = false;
			m_txtField.p_eBorderStyle = BorderStyle.Fixed3D;
			m_txtField.p_nMaxLength = 32767;
			m_txtField.Size = new Size(150, 19);
			m_txtField.TabIndex = 0;

			// CTextField
			this.Controls.Add(m_pnlData);
			this.Controls.Add(m_pnlLabel);
			this.Name = "CTextField";
			this.Size = new Size(250, 19);

			m_pnlLabel.ResumeLayout(false);
			m_pnlData.ResumeLayout(false);
			this.ResumeLayout(false);
		} // InitializeComponent
 

#region Event handlers
		private void OnTxtField_TextChanged(object i_oSender, EventArgs i_oArgs) {
			// Routes the inner editor's text change through this class's OnTextChanged, where the
			// dictionary check and event raising happen.
			OnTextChanged(EventArgs.Empty);
		} // OnTxtField_TextChanged
#endregion Event handlers



		public object this[CControlAttribContainer.EControlAttribType i_eAttribType] {
			get {
				// The single-key indexer always uses mode 0.
				return(m_oAttribs[0, i_eAttribType]);
			}
			set {
				m_oAttribs[0, i_eAttribType] = value;
			}
		} // this[EControlAttribType i_eAttribType]


		public object this[int i_nMode, CControlAttribContainer.EControlAttribType i_eAttribType] {
			get {
				return(m_oAttribs[i_nMode, i_eAttribType]);
			}
			set {
				m_oAttribs[i_nMode, i_eAttribType] = value;
			}
		} // this[int i_nMode, EControlAttribType i_eAttribType]


		public object this[string i_sInnerControl, int i_nMode, CControlAttribContainer.EControlAttribType i_eAttribType] {
			get {
				// Inner-control addressing is not supported; both accessors assert.
				CUfxAssert.Impossible("object this[string i_sInnerControl, EControlAttribMode i_eMode, EControlAttribType i_eAttribType]");
				return(null);
			}
			set {
				CUfxAssert.Impossible("object this[string i_sInnerControl, EControlAttribMode i_eMode, EControlAttribType i_eAttribType]");
			}
		} // this[string i_sInnerControl, int i_nMode, EControlAttribType i_eAttribType]


		public void SetAttribs() {
			m_oAttribs.SetAttribs(0);
		} // SetAttribs()


		public void SetAttribs(int i_nMode) {
			m_oAttribs.SetAttribs(i_nMode);
		} // SetAttribs(int i_nMode)


		public void RetrieveDefaultAttribs() {
			m_oAttribs.RetrieveDefaultAttribs();
		} // RetrieveDefaultAttribs()


		private string GetElementId() {
			// Joins table and field codes with a dot: "T" and "F" give "T.F", and two null codes
			// give just ".".
			StringBuilder oBuilder = new StringBuilder(50);
			oBuilder.Append(p_sTableCode);
			oBuilder.Append(".");
			oBuilder.Append(p_sFieldCode);
			
			return(oBuilder.ToString());
		} // GetElementId


		private void OnTxtField_SelectedItemChanged(object i_oSender, EventArgs i_oArgs) {
			if(SelectedItemChanged != null) {
				SelectedItemChanged(this, EventArgs.Empty);
			}
		} // OnTxtField_SelectedItemChanged


		private bool p_bHasError {
			get {
				// True only when an error provider is set and shows a non-empty error on this
				// control.
				if(m_oErrorProviderEx != null) {
					string sError = m_oErrorProviderEx.p_oErrorProvider.GetError(this);
					if(CStringExt.IsNullOrEmpty(sError) == false) {
						return(true);
					}
				}

				return(false);
			}
		} // p_bHasError


		private static void OnTxtField_GotFocus(object i_oSender, EventArgs i_oArgs) {
		} // OnTxtField_GotFocus


		private static void OnTxtField_LostFocus(object i_oSender, EventArgs i_oArgs) {
		} // OnTxtField_LostFocus


		private void FocusRecovery(object i_oSender, EventArgs i_oArgs) {
			// Called by the inner editor through m_delFocusRecovery to focus the whole control.
			this.Focus();
		} // FocusRecovery


		private static void OnTxtField_Leave(object i_oSender, EventArgs i_oArgs) {
		} // OnTxtField_Leave


		private void SelectNextControl() {
			// If the editor refuses to be left, nothing happens, and because ProcessCmdKey already
			// consumed Tab, focus stays.
			if(m_txtField.CanLeave() == false) {
				return;
			}
			
			CTabIndexManager.SelectNextControl(this, true);
		} // SelectNextControl

		
		private void SelectPrevControl() {
			if(m_txtField.CanLeave() == false) {
				return;
			}

			// Moves backward through the tab order managed by CTabIndexManager instead of the
			// default WinForms order.
			CTabIndexManager.SelectPrevControl(this, true);
		} // SelectPrevControl
	} // CTextField
}
