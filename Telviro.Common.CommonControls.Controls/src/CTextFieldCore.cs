/*
 * A composite field control that shows one of five cached editors and chooses it by
 * p_eTextFieldType: a dictionary combo (single or multi choice), a date combo, an extended date
 * combo, a check box or a date-time picker. Almost every property setter stores its value in a
 * wrapper field and forwards it to the active editor when that editor supports the matching
 * interface. InitInnerTextBoxCore reapplies the stored values whenever a text-box editor becomes
 * active. Bind attaches the wrapper's Text to a column of a DataTable or DataView. On validation,
 * EndEdit converts the text to the column's type; on failure it asks the user whether to keep
 * editing, and otherwise reverts to the last valid text before committing the row. Dictionary,
 * dependency-cleanup and reload callbacks are kept as single delegates and fired with this control
 * as the sender.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using Telviro.Common.Base.BasicTypes;
using Telviro.Common.Base.CoreUtils;
using Telviro.Common.Base.Utils;
using Telviro.Common.CommonControls.Base;
using Telviro.Common.CommonControls.Config;
using Telviro.Interfaces.Common.CommonControls.Base;
using Telviro.Interfaces.Common.Components.Messages;

namespace Telviro.Common.CommonControls.Controls
{
	/// <summary>
	/// The wrapper has no text of its own: Text, selection and the display and selected values are
	/// all read from or written to m_ctrInnerControl. The fields below are the configuration that
	/// survives when the field type changes and a different editor is activated.
	/// </summary>
	public class CTextFieldCore : CUserControlBase, ITextField, IDictionaryCoreControl, IConfigurableControl,
		IFieldsConfigurableControl, IDictionaryControl,
		IDependencyCleanableControl, ICommonControl, IValidableControl, IVSFieldControl, IBindableControl
	{
		internal const string def_sDictionaryParamHeader = "@";
		internal const string def_sDictionaryParamSeparator = ".";

		/// <summary>
		/// Name of the wrapper property that Bind attaches to the data source. The Parse hookup,
		/// type validation and EndCurrentEdit all look the binding up by this key, so they must
		/// keep using the same name.
		/// </summary>
		protected const string def_sBoundProperty = "Text";
		/// <summary>
		/// Filled once by the static constructor from the resource manager. It is the question text
		/// sent through the message channel when a typed value can't be converted to the bound
		/// column's type.
		/// </summary>
		private static readonly string def_sMsg_DataSourceTypeValidation_InvalidDataType;

		#region public

		public delegate void DFocusRecovery( object i_oSender, EventArgs i_oArgs );

		/// <summary>
		/// OnSizeChanged pins Height to this value whenever the size changes. Any height that is
		/// set, such as the 21 in InitializeComponent, becomes 19.
		/// </summary>
		public readonly int def_nDefaultHeight = 19;
		public readonly int def_nDefaultWidth_Label = 150;
		public readonly int def_nDefaultWidth_DataField = 150;

		public event EventHandler SelectedItemChanged;

		#endregion public

		#region private

		/// <summary>
		/// Decides whether Bind asks the data source for a DataTable or a DataView of p_sTableCode.
		/// Any other value reaches the assert in Bind's switch, and nothing is bound.
		/// </summary>
		private CControlsExEnum.EBindingDataSourceType m_eBindingDataSourceType = CControlsExEnum.EBindingDataSourceType.eView;

		#endregion private

		#region protected

		private Container components;

		protected bool m_bRequiredValue;
		protected bool m_bOverrideFromCfg_RequiredValue = true;
		protected string m_sDictionaryId;
		protected IDictionaryData m_oDictionaryData;
		protected bool m_bDictionaryObligatory;
		protected string m_sEmptyRow_Text;
		private bool m_bLoadDefaultDictionaryValue;
		/// <summary>
		/// The editor that is currently shown and that receives every forwarded property. Once
		/// InitInnerControl has run from the constructor, it points to one of the five cached
		/// editor fields below.
		/// </summary>
		protected Control m_ctrInnerControl;
		/// <summary>
		/// Each cached editor is created the first time its field type is selected and is kept for
		/// later switches. Only the active one is a child in Controls, and Dispose releases the
		/// others.
		/// </summary>
		private CComboBoxEx_Dict m_ctrDict;
		private CComboBoxEx_DateTime m_ctrDateTime;
		private CComboBoxEx_DateTimeEx m_ctrDateTimeEx;
		private CCheckBoxCore m_chkCheckBox;
		private CDateTimePickerCore m_ctrDateTimePicker;
		protected int m_nShow;
		private bool m_bReadOnly;

		/// <summary>
		/// Each of these three delegates holds only one listener. The matching Add call replaces
		/// the earlier one rather than combining with it.
		/// </summary>
		protected DEventNotification m_delDepCleanChangeNotification;
		protected DEventNotification m_delDictionaryReloadNotification;
		protected DEventNotification m_delDictionaryLoadDefaultNotification;
		/// <summary>
		/// Only Validation touches this provider, and it only clears the error on this control.
		/// </summary>
		private readonly ErrorProvider m_oErrorProvider = new ErrorProvider();

		/// <summary>
		/// When true, EndEdit skips its own type conversion check and keeps the current
		/// m_bTypeValidationSucceeded. Within this class the field is only read.
		/// </summary>
		protected bool m_bParentControlEditTypeValidation;
		protected ETextFieldType m_eTextFieldType = ETextFieldType.eText;
		private HorizontalAlignment m_eTextAlign = HorizontalAlignment.Left;
		protected bool m_bDataSourceTypeValidation = true;
		protected Type m_oDataSourceDataType = typeof( object );
		/// <summary>
		/// Holds the outcome of the last invalid-type handling. It is Yes when the user chose to
		/// keep the invalid value and No when the text was reverted.
		/// </summary>
		protected DialogResult m_eDataTypeValidationResult;

		private string m_sTableCode;
		private string m_sFieldCode;
		/// <summary>
		/// The text at focus entry, refreshed by every OnTextChanged. EndEdit raises OnTextChanged
		/// only when Text differs from it.
		/// </summary>
		private string m_sOriginalText;

		/// <summary>
		/// A public delegate field that hides the inherited TextChanged event. OnTextChanged
		/// invokes it after the base notification, so handlers added through this class's type are
		/// attached here.
		/// </summary>
		public EventHandler TextChanged;

		#endregion protected

		#region private

		/// <summary>
		/// Gates writes. While it is false, SetText ignores assignments and the binding's Parse
		/// handler substitutes m_sLastValidText. A failed conversion in EndEdit sets it to false.
		/// OnTextChanged or a No answer in HandleInvalidDataSourceTypeValue resets it.
		/// </summary>
		private bool m_bTypeValidationSucceeded = true;

		private BorderStyle m_eBorderStyle = BorderStyle.Fixed3D;
		private ContentAlignment m_eCheckBoxAlign = ContentAlignment.MiddleLeft;

		/// <summary>
		/// The last text accepted by EndEdit. A No answer reverts to it, and Parse writes it while
		/// validation has failed.
		/// </summary>
		private string m_sLastValidText;
		/// <summary>
		/// Remembers the text whose conversion last failed, so IsTextFieldType can reject the same
		/// text again without converting. It is cleared after any successful check.
		/// </summary>
		private string m_sInvalidText;

		private char m_cPasswordChar = '\0';
		private bool m_bTrimWhiteSpaces = true;

		public DFocusRecovery m_delFocusRecovery;

		#endregion private

		#region protected

		/// <summary>
		/// Used to ask about invalid values and passed on to the combo editors. When it is null,
		/// HandleInvalidDataSourceTypeValue_GetUserChoice falls back to a plain MessageBox.
		/// </summary>
		protected IMessageChannel m_oMessageChannel;

		/// <summary>
		/// Wrapper-side copies of appearance and input limits. InitInnerTextBoxCore copies them
		/// into each text-box editor when it becomes active, so they persist across field type
		/// switches.
		/// </summary>
		private Color m_oBackColor;
		private Color m_oForeColor;
		private string m_sFormat;
		private int m_nMaxLength;

		private bool m_bThreeStateCheckBox;

		private string m_sElementId;

		#endregion protected

		#region public

		/// <summary>
		/// Static settings shared by every instance. When sm_bChangeColorOnFocus is true, OnEnter
		/// paints the active text-box editor with the focused back and fore colours below, and
		/// OnLeave restores the saved ones.
		/// </summary>
		public static bool sm_bChangeColorOnFocus;
		public static Color sm_oSelectionColor_Focused = Color.Yellow;
		public static Color sm_oBackColor_Focused = Color.Black;
		public static Color sm_oForeColor_Focused = Color.White;

		#endregion public

		#region protected

		/// <summary>
		/// Colours that ChangeInnerControlColors saved from the editor on focus. They are written
		/// back on leave.
		/// </summary>
		protected Color m_oSelectionColor_Default;
		protected Color m_oBackColor_Default;
		protected Color m_oForeColor_Default;
		protected bool m_bColorsChangedOnFocus;

		/// <summary>
		/// Conditions for setting the invalid value flag to true:
		/// - the user entered the invalid value,
		/// - we asked the user about the invalid value and we still have the invalid value.
		/// Conditions for setting the invalid value flag to false:
		/// - the entered value is valid
		/// - the control is validated (when the user leaves the control)
		/// </summary>
		private bool m_bInvalidValueFlag;

		#endregion protected

		#region public

		#region CTextFieldCore

		/// <summary>
		/// Runs once per type, before the first instance, so the invalid-type message text is ready
		/// before any validation can run.
		/// </summary>
		static CTextFieldCore()
		{
			var oResManager = new CControlsResourceManager();
			def_sMsg_DataSourceTypeValidation_InvalidDataType =
				oResManager.GetResourceString( "IDS_CTextFieldCore_Msg_DataSourceTypeValidation_InvalidDataType" );
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public CTextFieldCore()
		{
			// InitializeComponent builds the default eText editor. From then on m_ctrInnerControl
			// is non-null, which the IsNotNull asserts in the forwarding handlers rely on.
			InitializeComponent();
		}

		/// <summary>
		/// DictionaryId
		/// </summary>
		[ DefaultValue(null)]
		public string p_sDictionaryId
		{
			get
			{
				return m_sDictionaryId;
			}
			set
			{
				// Only a real change is forwarded to the editor. The id also drives
				// p_bIsDictionary, which gates the load-default flag and the dictionary
				// registrations and callbacks, so set it before those.
				if( m_sDictionaryId != value )
				{
					m_sDictionaryId = value;
					OnDictionaryIdChanged( EventArgs.Empty );
				}
			}
		}

		/// <summary>
		/// Obficjalne przeznaczenie
		/// nie używane w bieżącej implementacji:
		/// true -> widok np. listy miast nie zwiera pustego wiersza
		/// false -> widok np. listy miast zawiera pusty wiersz
		/// obecna implementacja:
		/// false -> nie moge pisac recznie lub zaladowac z dictionary content provider
		/// true  -> moge pisac recznie lub zaladowac z dictionary content provider, nie probuje sie do niego odwolac i nie dostaje fake all contentu
		/// Jednakże pusty wiersz dopisywany jest w klasie QueryProvider !!!
		/// </summary>
		[ DefaultValue( false )]
		public bool p_bDictionaryObligatory
		{
			get
			{
				return m_bDictionaryObligatory;
			}
			set
			{
				if( m_bDictionaryObligatory != value )
				{
					m_bDictionaryObligatory = value;
					OnDictionaryObligatoryChanged( EventArgs.Empty );
				}
			}
		}

		/// <summary>
		/// DictionaryData
		/// </summary>
		[ DefaultValue(null)]
		public IDictionaryData p_oDictionaryData
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		/// <summary>
		/// EmptyRow_Text
		/// </summary>
		[ DefaultValue( null )]
		public string p_sEmptyRow_Text
		{
			set
			{
				// A write-only property. The value is kept here and pushed to the active editor
				// only when that editor is dictionary-capable.
				if( m_sEmptyRow_Text != value )
				{
					m_sEmptyRow_Text = value;
					OnEmptyRow_Text_Changed( EventArgs.Empty );
				}
			}
		}

		/// <summary>
		/// PreConfiguration
		/// </summary>
		public void PreConfiguration( object i_oParams )
		{
			// This always asserts. IsPreConfigurationNeeded returns false, so a caller that checks
			// it first never reaches this method.
			CUfxAssert.Impossible( "Ta kontrolka nie potrzebuje preconfiguracji" );
		}

		/// <summary>
		/// IsPreConfigurationNeeded
		/// </summary>
		public bool IsPreConfigurationNeeded()
		{
			return false;
		}

		/// <summary>
		/// Configuration
		/// </summary>
		public void Configure( CXMLConfigEx i_oConfig )
		{
			CUfxAssert.IsNotNull( i_oConfig );
			// The control's current enabled, visible, location and size values are passed along
			// with the config. Only the resulting enabled and visible flags are applied back;
			// location and size are left as they are.
			var oConfiguration = new CControlCfg_Control( i_oConfig,
				Enabled, Visible, Location.X, Location.Y, Size.Width, Size.Height, "CTextFieldCore control" );
			Enabled = oConfiguration.p_bEnabled;
			Visible = oConfiguration.p_bVisible;
		}

		/// <summary>
		/// ResourceConfiguration
		/// </summary>
		public void ResourceConfiguration( CResourceManagerEx i_oResourceManager )
		{
		}

		/// <summary>
		/// IsResourceConfigurationNeeded
		/// </summary>
		public bool IsResourceConfigurationNeeded()
		{
			return true;
		}

		/// <summary>
		/// GetConfiguartion
		/// </summary>
		public XmlDocument GetConfiguartion()
		{
			return null;
		}

		public string p_sControlName
		{
			get
			{
				return Name;
			}
		}

		public string p_sName
		{
			get
			{
				return Name;
			}
		}

		/// <summary>
		/// DependencyCleanup
		/// </summary>
		public virtual void DependencyCleanup( string i_sElementId )
		{
			// Clearing goes through SetText, so it is skipped while type validation has failed.
			// The cleanup callback must already be registered through AddChangeNotification, which
			// the assert below enforces.
			Text = "";

			CUfxAssert.IsNotNull( m_delDepCleanChangeNotification );

			m_delDepCleanChangeNotification.Invoke( this, null, EventArgs.Empty );
		}

		/// <summary>
		/// AddChangeNotification
		/// </summary>
		public void AddChangeNotification( DEventNotification i_delEventNotification )
		{
			CUfxAssert.IsNotNull( i_delEventNotification );
			// This single callback is also fired by OnValidating when the editor's text changed,
			// and by the dictionary editor's cleanup notification.
			m_delDepCleanChangeNotification = i_delEventNotification;
		}

		/// <summary>
		/// GetValue
		/// </summary>
		public virtual object GetValue( string i_sElementId )
		{
			// The element id is ignored. Every id yields the current Text of the active editor.
			return Text;
		}

		/// <summary>
		/// RegisterMessgageChannel
		/// </summary>
		public void RegisterMessgageChannel( IMessageChannel i_oMessageChannel )
		{
			// The channel is stored before forwarding, so an extended date editor created later
			// gets it in InitInnerControl_DateTimeExControl. Editors that already exist receive it
			// here.
			m_oMessageChannel = i_oMessageChannel;
			if( m_ctrDateTimeEx != null )
			{
				m_ctrDateTimeEx.RegisterMessgageChannel( m_oMessageChannel );
			}
			if( m_ctrDict != null )
			{
				m_ctrDict.RegisterMessgageChannel( m_oMessageChannel );
			}
			if( m_ctrDateTime != null )
			{
				m_ctrDateTime.RegisterMessgageChannel( m_oMessageChannel );
			}
		}

		/// <summary>
		/// ChangeMode
		/// </summary>
		public void ChangeMode( int i_nModeId )
		{
		}

		/// <summary>
		/// FieldsConfiguration
		/// </summary>
		public void FieldsConfiguration( IFieldConfigurationContainer i_oConfig, string i_sConfigGroupId )
		{
			CUfxAssert.IsNotNull( i_oConfig );
		}

		/// <summary>
		/// LoadDefaultDictionaryValue
		/// </summary>
		public void LoadDefaultDictionaryValue()
		{
			// All three conditions must hold: a dictionary id, the load-default flag and
			// obligatory. Otherwise nothing is loaded.
			if( p_bIsDictionary && p_bLoadDefaultDictionaryValue && p_bDictionaryObligatory )
			{
				m_ctrDict.LoadDefaultDictionaryValue();
			}
		}

		/// <summary>
		/// LoadDefaultDictionaryValue
		/// </summary>
		[ DefaultValue( false )]
		public bool p_bLoadDefaultDictionaryValue
		{
			get
			{
				// Without a dictionary id this reads false, whatever was stored.
				if( !p_bIsDictionary )
				{
					return false;
				}
				return m_bLoadDefaultDictionaryValue;
			}
			set
			{
				// The assignment is dropped while p_sDictionaryId is empty, so the id must come
				// first. If the dictionary editor already exists, the value is forwarded to it
				// too.
				if( p_bIsDictionary )
				{
					m_bLoadDefaultDictionaryValue = value;

					if( m_ctrDict != null )
					{
						m_ctrDict.p_bLoadDefaultDictionaryValue = m_bLoadDefaultDictionaryValue;
					}
				}
			}
		}

		/// <summary>
		/// SetDictionaryData
		/// </summary>
		public void SetDictionaryData( string i_sElementId, IDictionaryData i_oDictionaryData )
		{
			CUfxAssert.IsNotNull( i_oDictionaryData );
			CUfxAssert.IsNotNull( m_ctrInnerControl );

			// The data is stored and pushed only to the current editor, and only if that editor is
			// dictionary-capable. A date or check box editor receives nothing.
			m_oDictionaryData = i_oDictionaryData;

			var oDictControl = m_ctrInnerControl as IDictionaryCoreControl;
			if( oDictControl != null )
			{
				oDictControl.p_oDictionaryData = m_oDictionaryData;
			}
		}

		/// <summary>
		/// Rejestracja dictionary param mappingu
		/// </summary>
		public virtual void RegisterDictionaryParamsMapping( IDictionaryParamsMappingRegistrator io_oDictionaryParamsMapping )
		{
			CUfxAssert.IsNotNull( io_oDictionaryParamsMapping );

			// The key has the form "@Table.Field", as built by GetDictionaryParam. When either
			// code is null the key is empty and nothing is registered.
			string sDictParam = GetDictionaryParam();
			if( CStringExt.IsNullOrEmpty( sDictParam ) ) return; // Fail silent!

			io_oDictionaryParamsMapping.RegisterDictionaryParamMapping( sDictParam, this, null );
		}

		/// <summary>
		/// Rejestracja dictionary mappingu
		/// </summary>
		public virtual void RegisterDictionaryMapping( IDictionaryMappingRegistrator io_oDictionaryMapping )
		{
			CUfxAssert.IsNotNull( io_oDictionaryMapping );
			// Only a field with a non-empty p_sDictionaryId registers, under that id.
			if( !p_bIsDictionary ) return;
			io_oDictionaryMapping.RegisterDictionaryMapping( p_sDictionaryId, this, null );
		}

		/// <summary>
		/// AddDictionaryReloadNotification
		/// </summary>
		public void AddDictionaryReloadNotification( DEventNotification i_delEventNotification )
		{
			CUfxAssert.IsNotNull( i_delEventNotification );
			// On a non-dictionary field the callback is dropped without notice, so
			// OnDictionaryReloadNotification will never reach a listener. The same holds for the
			// load-default callback below.
			if( !p_bIsDictionary ) return;
			m_delDictionaryReloadNotification = i_delEventNotification;
		}

		/// <summary>
		/// AddDictionaryLoadDefaultNotification
		/// </summary>
		public void AddDictionaryLoadDefaultNotification( DEventNotification i_delEventNotification )
		{
			CUfxAssert.IsNotNull( i_delEventNotification );
			if( !p_bIsDictionary ) return;
			m_delDictionaryLoadDefaultNotification = i_delEventNotification;
		}

		/// <summary>
		/// AddDictionaryDescriptionLoader
		/// </summary>
		public void AddDictionaryDescriptionLoader( DEventNotification i_delDictionaryDescriptionLoader )
		{
			CUfxAssert.IsNotNull( i_delDictionaryDescriptionLoader );

			// Only editors derived from CComboBoxEx_Base accept a description loader. For the
			// check box or picker editors the loader is ignored.
			var oInnerControl = m_ctrInnerControl as CComboBoxEx_Base;
			if( oInnerControl != null )
			{
				oInnerControl.AddDictionaryDescriptionLoader( i_delDictionaryDescriptionLoader );
			}
		}

		/// <summary>
		/// RefreshDictionaryDescription
		/// </summary>
		public void RefreshDictionaryDescription()
		{
			CUfxAssert.IsNotNull( m_ctrInnerControl );
			var oDictControl = m_ctrInnerControl as IDictionaryCoreControl;
			if( oDictControl == null ) return;
			oDictControl.RefreshDictionaryDescription();
		}

		/// <summary>
		/// Validation
		/// </summary>
		public string Validation()
		{
			// Removes any error icon shown for this control and reports no error as null.
			m_oErrorProvider.SetError( this, "" );

			return null;
		}

		/// <summary>
		/// SetErrorProvider
		/// </summary>
		public void SetErrorProvider( CErrorProviderBase i_oErrorProvider )
		{
		}

		#endregion CTextFieldCore

		#region IVSFieldControl

		/// <summary>
		/// TableCode
		/// </summary>
		[ DefaultValue( null )]
		public string p_sTableCode
		{
			get
			{
				return m_sTableCode;
			}
			set
			{
				m_sTableCode = value;
			}
		}

		/// <summary>
		/// FieldCode
		/// </summary>
		[ DefaultValue( null )]
		public string p_sFieldCode
		{
			get
			{
				return m_sFieldCode;
			}
			set
			{
				m_sFieldCode = value;
			}
		}

		#endregion IVSFieldControl

		#region IBindableControl

		/// <summary>
		/// Bind
		/// </summary>
		public void Bind( IControlDataSource i_oDataSource )
		{
			// Fail silent!
			if( CStringExt.IsNullOrEmpty( m_sTableCode ) ) return;
			// Binding is skipped silently when the table or field code is empty or a binding
			// already exists. Repeated Bind calls therefore never stack bindings, and Unbind must
			// run before rebinding.
			if( CStringExt.IsNullOrEmpty( m_sFieldCode ) ) return;
			if( DataBindings.Count != 0 ) return;

			string sTable = m_sTableCode;
			string sColumn = m_sFieldCode;

			object oDataSource = null;

			// The table code selects the table or view, and the field code names the column within
			// it.
			switch( m_eBindingDataSourceType )
			{
				case CControlsExEnum.EBindingDataSourceType.eTable:
					oDataSource = i_oDataSource.GetDataTable( sTable );
					break;
				case CControlsExEnum.EBindingDataSourceType.eView:
					oDataSource = i_oDataSource.GetDataView( sTable );
					break;
				default:
					CUfxAssert.Impossible( "Niemożliwy warunek switch(m_eBindingDataSourceType) z wartością({0})", m_eBindingDataSourceType.ToString() );
					break;
			}

			if( oDataSource != null )
			{
				// The column value reaches the active editor through the Text override, which
				// calls SetText. The Parse handler added next runs whenever the binding writes
				// back.
				DataBindings.Add( def_sBoundProperty, oDataSource, sColumn );

				var oBinding = DataBindings[def_sBoundProperty];
				if( oBinding != null )
				{
					oBinding.Parse += CTextFieldCore_Parse;
				}
				else
				{
					CUfxAssert.Impossible( "DataBindings[def_sBoundProperty] == null" );
				}
			}
		}

		/// <summary>
		/// Unbind
		/// </summary>
		public void Unbind()
		{
			// Text is cleared only when a binding was actually removed. An unbound field keeps
			// what the user typed.
			if( DataBindings.Count != 0 )
			{
				DataBindings.Clear();
				Text = "";
			}
		}

		#endregion IBindableControl

		#region Public properties

		/// <summary>
		/// Align
		/// </summary>
		[ DefaultValue( HorizontalAlignment.Left )]
		public HorizontalAlignment p_eTextAlign
		{
			get
			{
				return m_eTextAlign;
			}
			set
			{
				if( m_eTextAlign != value )
				{
					m_eTextAlign = value;
					OnTextAlignChanged( EventArgs.Empty );
				}
			}
		}

		/// <summary>
		/// Format
		/// </summary>
		[ DefaultValue( null )]
		public string p_sFormat
		{
			get
			{
				return m_sFormat;
			}
			set
			{
				if( m_sFormat != value )
				{
					m_sFormat = value;
					OnFormatChanged( EventArgs.Empty );
				}
			}
		}

		/// <summary>
		/// Field type
		/// </summary>
		[ Browsable( true ), Category( "FieldType" ), DefaultValue( ETextFieldType.eText )]
		public ETextFieldType p_eTextFieldType
		{
			get
			{
				return m_eTextFieldType;
			}
			set
			{
				if( m_eTextFieldType != value )
				{
					// Changing the type rebuilds the visible editor through InitInnerControl. The
					// new editor gets the stored settings, and the previous one is unwired and
					// stays cached.
					m_eTextFieldType = value;
					OnTextFieldTypeChanged( EventArgs.Empty );
				}
			}
		}

		/// <summary>
		/// ReadOnly
		/// </summary>
		[ DefaultValue( false )]
		public bool p_bReadOnly
		{
			get
			{
				return m_bReadOnly;
			}
			set
			{
				if( m_bReadOnly != value )
				{
					m_bReadOnly = value;
					OnReadOnlyChanged( EventArgs.Empty );
				}
			}
		}

		/// <summary>
		/// MaxLength
		/// </summary>
		[ DefaultValue( 0 )]
		public int p_nMaxLength
		{
			get
			{
				return m_nMaxLength;
			}
			set
			{
				if( m_nMaxLength != value )
				{
					m_nMaxLength = value;
					OnMaxLengthChanged( EventArgs.Empty );
				}
			}
		}

		/// <summary>
		/// Text
		/// </summary>
		[ DefaultValue( "" ), Bindable( true )]
		public override string Text
		{
			get
			{
				// The getter returns GetText, which reads the active editor. The setter calls
				// SetText, which ignores the value while type validation has failed.
				return GetText();
			}
			set
			{
				SetText( value );
			}
		}

		/// <summary>
		/// DictionaryRequired
		/// </summary>
		[ DefaultValue( false )]
		public bool p_bRequiredValue
		{
			get
			{
				return m_bRequiredValue;
			}
			set
			{
				if( m_bRequiredValue != value )
				{
					// This reaches only dictionary-capable editors, through
					// OnRequiredValueChanged.
					m_bRequiredValue = value;
					OnRequiredValueChanged( EventArgs.Empty );
				}
			}
		}

		/// <summary>
		/// OverrideFromCfg_RequiredValue
		/// </summary>
		[ DefaultValue( true )]
		public bool p_bOverrideFromCfg_RequiredValue
		{
			get
			{
				return m_bOverrideFromCfg_RequiredValue;
			}
			set
			{
				m_bOverrideFromCfg_RequiredValue = value;
			}
		}

		/// <summary>
		/// TrimWhiteSpaces
		/// </summary>
		[ DefaultValue( true )]
		public bool p_bTrimWhiteSpaces
		{
			get
			{
				return m_bTrimWhiteSpaces;
			}
			set
			{
				// Unlike most setters here, this raises its change handler even when the value is
				// the same. Only CComboBoxCore editors receive it.
				m_bTrimWhiteSpaces = value;
				OnTrimWhiteSpacesChanged( EventArgs.Empty );
			}
		}

		/// <summary>
		/// BorderStyle
		/// </summary>
		[ DefaultValue( BorderStyle.Fixed3D )]
		public BorderStyle p_eBorderStyle
		{
			get
			{
				return m_eBorderStyle;
			}
			set
			{
				if( m_eBorderStyle != value )
				{
					m_eBorderStyle = value;
					OnBorderStyleChanged( EventArgs.Empty );
				}
			}
		}

		/// <summary>
		/// BackColor
		/// </summary>
		public new Color BackColor
		{
			get
			{
				return m_oBackColor;
			}
			set
			{
				// These hide Control.BackColor and ForeColor. The value is stored here and
				// forwarded to a text-box editor, and the base change handler is still raised.
				if( m_oBackColor != value )
				{
					m_oBackColor = value;
					OnBackColorChanged( EventArgs.Empty );
				}
			}
		}

		/// <summary>
		/// ForeColor
		/// </summary>
		public new Color ForeColor
		{
			get
			{
				return m_oForeColor;
			}
			set
			{
				// As with TrimWhiteSpaces, the change handler runs on every assignment, even when
				// the colour is the same.
				m_oForeColor = value;
				OnForeColorChanged( EventArgs.Empty );
			}
		}

		/// <summary>
		/// Select
		/// </summary>
		public void Select( int i_nSelectionStart, int i_nSelectionLength )
		{
			CUfxAssert.IsNotNull( m_ctrInnerControl );

			// Selection applies only to text-box editors. On a check box or picker the call does
			// nothing.
			var oInnerControl = m_ctrInnerControl as IInnerTextBoxCore;
			if( oInnerControl != null )
			{
				oInnerControl.p_nSelectionStart = i_nSelectionStart;
				oInnerControl.p_nSelectionLength = i_nSelectionLength;
			}
		}

		/// <summary>
		/// IncompatibleTypeValidation
		/// </summary>
		[ DefaultValue( true )]
		public bool p_bDataSourceTypeValidation
		{
			get
			{
				return m_bDataSourceTypeValidation;
			}
			set
			{
				// When false, EndEdit never runs the conversion check, so any text is committed.
				m_bDataSourceTypeValidation = value;
			}
		}

		/// <summary>
		/// DataSourceDataType - typ danych z zrodla z ktorym sa zbindowane dane - jak byly podawane recznie
		/// </summary>
		[ DefaultValue( typeof( object ))]
		internal Type p_oDataSourceDataType
		{
			get
			{

				return m_oDataSourceDataType;
			}
			set
			{

				m_oDataSourceDataType = value;
			}
		}

		/// <summary>
		/// ThreeStateCheckBox
		/// </summary>
		[ DefaultValue( false )]
		public bool p_bThreeStateCheckBox
		{
			get
			{
				return m_bThreeStateCheckBox;
			}
			set
			{
				if( m_bThreeStateCheckBox != value )
				{
					m_bThreeStateCheckBox = value;
					OnThreeStateCheckBoxChanged( EventArgs.Empty );
				}
			}
		}

		/// <summary>
		/// CheckBoxAlign
		/// </summary>
		[ DefaultValue( ContentAlignment.MiddleRight )]
		internal ContentAlignment p_eCheckBoxAlign
		{
			get
			{
				return m_eCheckBoxAlign;
			}
			set
			{
				if( m_eCheckBoxAlign != value )
				{
					m_eCheckBoxAlign = value;
					OnCheckBoxAlignChanged( EventArgs.Empty );
				}
			}
		}

		/// <summary>
		/// PasswordChar
		/// </summary>
		[ DefaultValue( '\0' )]
		public char p_cPasswordChar
		{
			get
			{
				return m_cPasswordChar;
			}
			set
			{
				if( m_cPasswordChar != value )
				{
					m_cPasswordChar = value;
					OnPasswordCharChanged( EventArgs.Empty );
				}
			}
		}

		/// <summary>
		/// BindingDataSourceType - typ oczekiwany przez kontrolke zdarzenia Bind i mozliwe do zbindowania typy w zdarzeniu Build
		/// </summary>
		[ Browsable( false ), DefaultValue( CControlsExEnum.EBindingDataSourceType.eView )]
		public CControlsExEnum.EBindingDataSourceType p_eBindingDataSourceType
		{
			get
			{
				return m_eBindingDataSourceType;
			}
			set
			{
				m_eBindingDataSourceType = value;
			}
		}

		#endregion Public properties

		#region Internal properties

		/// <summary>
		/// EndEdit
		/// </summary>
		internal virtual void EndEdit()
		{
			// If the parent does not handle type validation, the text is checked against the bound
			// column's type. A failed check runs the user prompt, which may revert the text and
			// mark it valid again.
			if( !m_bParentControlEditTypeValidation )
			{
				m_bTypeValidationSucceeded = DataSourceTypeValidation();

				if( !m_bTypeValidationSucceeded )
				{
					HandleInvalidDataSourceTypeValue();
				}
			}

			// Only a valid or reverted value is recorded as the last valid text, raises a change
			// notification when it differs from the text at entry, and is committed to the bound
			// row.
			if( m_bTypeValidationSucceeded )
			{
				m_sLastValidText = Text;
				if( Text != m_sOriginalText )
				{
					OnTextChanged( EventArgs.Empty );
				}
				EndCurrentEdit();
			}
		}

		/// <summary>
		/// GetDisplayValue
		/// - m_ctrInnerControl, CComboBoxEx_Base
		/// samo wywoluje GetDisplayValue z interfejsu IInnerControlCore
		/// majac element w ktorym jest zapisana nazwa kolumny z tabeli slownika
		/// </summary>
		internal string GetDisplayValue( string i_sElementId, string i_sValue )
		{
			CUfxAssert.IsNotNull( m_ctrInnerControl );

			// Text-box editors translate the raw value through their dictionary column. Any other
			// editor returns i_sValue unchanged; for example, a check box gives back the string
			// passed in.
			var oInnerControl = m_ctrInnerControl as IInnerTextBoxCore;
			if( oInnerControl != null )
			{
				return oInnerControl.GetDisplayValue( i_sElementId, i_sValue );
			}
			return i_sValue;
		}

		/// <summary>
		/// ElementId
		/// </summary>
		[ DefaultValue( null )]
		internal string p_sElementId
		{
			get
			{
				return m_sElementId;
			}
			set
			{
				if( m_sElementId != value )
				{
					m_sElementId = value;
					OnElementIdChanged( EventArgs.Empty );
				}
			}
		}

		/// <summary>
		/// GetDisplayValue
		/// - m_ctrInnerControl, CComboBoxEx_Base
		/// - m_ctrInnerControl, CCheckBoxCore
		/// </summary>
		public object p_oDisplayValue
		{
			get
			{
				CUfxAssert.IsNotNull( m_ctrInnerControl );
				// Both the display and selected values come from the active editor through
				// IInnerControlCore. They are null only if the editor doesn't implement it.
				var oInnerControl = m_ctrInnerControl as IInnerControlCore;
				CUfxAssert.IsNotNull( oInnerControl );

				if( oInnerControl != null )
				{
					return oInnerControl.p_oDisplayValue;
				}
				return null;
			}
		}


		/// <summary>
		/// GetSelectedValue
		/// - m_ctrInnerControl, CComboBoxEx_Base
		/// - m_ctrInnerControl, CCheckBoxCore
		/// </summary>
		public object p_oSelectedValue
		{
			get
			{
				CUfxAssert.IsNotNull( m_ctrInnerControl );
				var oInnerControl = m_ctrInnerControl as IInnerControlCore;
				CUfxAssert.IsNotNull( oInnerControl );

				if( oInnerControl != null )
				{
					return oInnerControl.p_oSelectedValue;
				}
				return null;
			}
		}

		#endregion Internal properties

		/// <summary>
		/// Focused
		/// </summary>
		public new bool Focused
		{
			get
			{
				// This hides Control.Focused. The field counts as focused when either the wrapper
				// itself or its active editor has focus.
				if( base.Focused )
				{
					return true;
				}
				CUfxAssert.IsNotNull( m_ctrInnerControl );
				var oInnerControl = m_ctrInnerControl as IInnerControlCore;
				CUfxAssert.IsNotNull( oInnerControl );

				if( oInnerControl != null )
				{
					return oInnerControl.Focused;
				}
				return false;
			}
		}

		#region Internal properties 2

		/// <summary>
		/// SelectionStart
		/// </summary>
		internal int p_nSelectionStart
		{
			set
			{
				// These setter-only properties affect only text-box editors. Other editors ignore
				// them.
				var oTxtBox = m_ctrInnerControl as IInnerTextBoxCore;
				if( oTxtBox != null )
				{
					oTxtBox.p_nSelectionStart = value;
				}
			}
		}

		/// <summary>
		/// SelectionLength
		/// </summary>
		internal int p_nSelectionLength
		{
			set
			{
				var oTxtBox = m_ctrInnerControl as IInnerTextBoxCore;
				if( oTxtBox != null )
				{
					oTxtBox.p_nSelectionLength = value;
				}
			}
		}

		#endregion Internal properties

		#region CComboBoxEx_DateTimeEx methodss' wrappers

		/// <summary>
		/// OverrideDefaultDateTimeFormat
		/// </summary>
		public void OverrideDefaultDateTimeFormat( string i_sFormat, string i_sMask )
		{
			// This does nothing until the field has once been switched to eDateEx. After that the
			// cached editor keeps receiving calls even when another type is active.
			if( m_ctrDateTimeEx == null ) return;
			m_ctrDateTimeEx.OverrideDefaultDateTimeFormat( i_sFormat, i_sMask );
		}

		/// <summary>
		/// Pelny okres
		/// </summary>
		public bool p_bDisablePopUpForm
		{
			get
			{
				// The getter reads false and the setter is dropped while no extended date editor
				// exists.
				if( m_ctrDateTimeEx == null ) return false;
				return m_ctrDateTimeEx.p_bDisablePopUpForm;
			}
			set
			{
				if( m_ctrDateTimeEx == null ) return;
				m_ctrDateTimeEx.p_bDisablePopUpForm = value;
			}
		}

		#endregion CComboBoxEx_DateTimeEx methodss' wrappers

		#region CComboBoxEx_Dict methodss' wrappers

		/// <summary>
		/// CheckIfInDictionary
		/// </summary>
		public bool CheckIfInDictionary( string i_sItems )
		{
			// Without a dictionary editor, every value counts as found.
			if( m_ctrDict == null ) return true;
			return m_ctrDict.CheckIfInDictionary( i_sItems );
		}

		/// <summary>
		/// IsValueInDictionary
		/// </summary>
		public bool IsValueInDictionary( string i_sValue )
		{
			if( m_ctrDict == null ) return true;
			return m_ctrDict.IsValueInDictionary( i_sValue );
		}

		#endregion CComboBoxEx_Dict methodss' wrappers
		#endregion public

		#region protected

		#region Properties

		/// <summary>
		/// OnTextAlignChanged
		/// </summary>
		protected virtual void OnTextAlignChanged( EventArgs i_eArgs )
		{
			// Each change handler in this region forwards the stored field to the active editor
			// only when the editor implements the needed interface. Text-box settings are copied
			// again by InitInnerTextBoxCore after a type switch.
			CUfxAssert.IsNotNull( m_ctrInnerControl );

			var oInnerControl = m_ctrInnerControl as IInnerTextBoxCore;
			if( oInnerControl != null )
			{
				oInnerControl.p_eTextAlign = m_eTextAlign;
			}
		}

		/// <summary>
		/// OnTextFieldTypeChanged
		/// </summary>
		protected virtual void OnTextFieldTypeChanged( EventArgs i_eArgs )
		{
			// A type change swaps the editor and carries the stored settings over to it.
			InitInnerControl();
		}

		#region DictionaryEvents

		/// <summary>
		/// OnDictionaryIdChanged
		/// </summary>
		protected virtual void OnDictionaryIdChanged( EventArgs i_eArgs )
		{
			CUfxAssert.IsNotNull( m_ctrInnerControl );

			// Dictionary settings reach the editor only when it is an IDictionaryCoreControl.
			// After a switch, a dictionary editor keeps the values it last received.
			var oDictControl = m_ctrInnerControl as IDictionaryCoreControl;
			if( oDictControl != null )
			{
				oDictControl.p_sDictionaryId = m_sDictionaryId;
			}
		}


		/// <summary>
		/// OnDictionaryObligatoryChanged
		/// </summary>
		protected virtual void OnDictionaryObligatoryChanged( EventArgs i_eArgs )
		{
			CUfxAssert.IsNotNull( m_ctrInnerControl );

			var oDictControl = m_ctrInnerControl as IDictionaryCoreControl;
			if( oDictControl != null )
			{
				oDictControl.p_bDictionaryObligatory = m_bDictionaryObligatory;
			}
		}

		/// <summary>
		/// OnEmptyRow_Text_Changed
		/// </summary>
		protected virtual void OnEmptyRow_Text_Changed( EventArgs i_eArgs )
		{
			CUfxAssert.IsNotNull( m_ctrInnerControl );

			var oDictControl = m_ctrInnerControl as IDictionaryCoreControl;
			if( oDictControl != null )
			{
				oDictControl.p_sEmptyRow_Text = m_sEmptyRow_Text;
			}
		}

		#endregion DictionaryEvents

		/// <summary>
		/// OnFormatChanged
		/// </summary>
		protected virtual void OnFormatChanged( EventArgs i_eArgs )
		{
			CUfxAssert.IsNotNull( m_ctrInnerControl );

			var oInnerControl = m_ctrInnerControl as IInnerTextBoxCore;
			if( oInnerControl != null )
			{
				oInnerControl.p_sFormat = m_sFormat;
			}
		}

		/// <summary>
		/// OnReadOnlyChanged
		/// </summary>
		protected virtual void OnReadOnlyChanged( EventArgs i_eArgs )
		{
			CUfxAssert.IsNotNull( m_ctrInnerControl );

			// Read-only goes through IInnerControlCore, so check box editors receive it as well as
			// text-box editors.
			var oInnerControl = m_ctrInnerControl as IInnerControlCore;
			if( oInnerControl != null )
			{
				oInnerControl.p_bReadOnly = m_bReadOnly;
			}
		}

		/// <summary>
		/// OnMaxLengthChanged
		/// </summary>
		protected virtual void OnMaxLengthChanged( EventArgs i_eArgs )
		{
			CUfxAssert.IsNotNull( m_ctrInnerControl );

			var oInnerControl = m_ctrInnerControl as IInnerTextBoxCore;
			if( oInnerControl != null )
			{
				oInnerControl.p_nMaxLength = m_nMaxLength;
			}
		}

		/// <summary>
		/// GetText
		/// </summary>
		protected string GetText()
		{
			// Mono's Control constructor reads Text before the inner editor exists.
			if( m_ctrInnerControl == null ) return null;
			// Any editor implementing IInnerControlCore supplies the text. Other controls reach
			// the assert and yield null.
			var oInnerControl = m_ctrInnerControl as IInnerControlCore;
			if( oInnerControl != null )
			{
				return oInnerControl.Text;
			}
			CUfxAssert.Impossible( "CTextFieldCore.GetText() Nieznany typ kontrolki!" );
			return null;
		}

		/// <summary>
		/// SetText
		/// </summary>
		protected void SetText( string i_sValue )
		{
			CUfxAssert.IsNotNull( m_ctrInnerControl );

			// While the last type check has failed, assignments are ignored, so the invalid text
			// stays for the user to correct. This is why HandleInvalidDataSourceTypeValue sets the
			// flag to true before reverting.
			if( m_bTypeValidationSucceeded )
			{
				var oInnerControl = m_ctrInnerControl as IInnerControlCore;
				if( oInnerControl != null )
				{
					// The change notification runs only when the editor's text actually differs,
					// so assigning the same text raises nothing.
					if( oInnerControl.Text != i_sValue )
					{
						oInnerControl.Text = i_sValue;
						OnTextChanged( EventArgs.Empty );
					}
				}
				else
				{
					CUfxAssert.Impossible( "CTextFieldCore.SetText() Nieznany typ kontrolki!" );
				}
			}
		}

		/// <summary>
		/// OnBorderStyleChanged
		/// </summary>
		protected virtual void OnBorderStyleChanged( EventArgs i_eArgs )
		{
			CUfxAssert.IsNotNull( m_ctrInnerControl );

			var oInnerControl = m_ctrInnerControl as IInnerTextBoxCore;
			if( oInnerControl != null )
			{
				oInnerControl.p_eBorderStyle = m_eBorderStyle;
			}
		}

		/// <summary>
		/// OnRequiredValueChanged
		/// </summary>
		protected virtual void OnRequiredValueChanged( EventArgs i_eArgs )
		{
			CUfxAssert.IsNotNull( m_ctrInnerControl );

			var oDictControl = m_ctrInnerControl as IDictionaryCoreControl;
			if( oDictControl != null )
			{
				oDictControl.p_bRequiredValue = m_bRequiredValue;
			}
		}

		/// <summary>
		/// OnTrimWhiteSpacesChanged
		/// </summary>
		protected virtual void OnTrimWhiteSpacesChanged( EventArgs i_eArgs )
		{
			CUfxAssert.IsNotNull( m_ctrInnerControl );

			// Only CComboBoxCore-based editors trim white space.
			var oCCombo = m_ctrInnerControl as CComboBoxCore;
			if( oCCombo != null )
			{
				oCCombo.p_bTrimWhiteSpaces = m_bTrimWhiteSpaces;
			}
		}

		/// <summary>
		/// OnBackColorChanged
		/// </summary>
		protected override void OnBackColorChanged( EventArgs i_eArgs )
		{
			CUfxAssert.IsNotNull( m_ctrInnerControl );

			var oInnerControl = m_ctrInnerControl as IInnerTextBoxCore;
			if( oInnerControl != null )
			{
				oInnerControl.BackColor = m_oBackColor;
			}
			// The base handler is raised after the editor is updated, so listeners see the
			// editor's new colour.
			base.OnBackColorChanged( EventArgs.Empty );
		}

		/// <summary>
		/// OnForeColorChanged
		/// </summary>
		protected override void OnForeColorChanged( EventArgs i_eArgs )
		{
			CUfxAssert.IsNotNull( m_ctrInnerControl );

			var oInnerControl = m_ctrInnerControl as IInnerTextBoxCore;
			if( oInnerControl != null )
			{
				oInnerControl.ForeColor = m_oForeColor;
			}
			base.OnForeColorChanged( EventArgs.Empty );
		}

		/// <summary>
		/// OnThreeStateCheckBoxChanged
		/// </summary>
		protected virtual void OnThreeStateCheckBoxChanged( EventArgs i_eArgs )
		{
			CUfxAssert.IsNotNull( m_ctrInnerControl );

			// The check box settings reach only IInnerCheckBoxCore editors.
			// InitInnerControl_CheckBoxControl also reapplies them on each activation.
			var oChkBox = m_ctrInnerControl as IInnerCheckBoxCore;
			if( oChkBox != null )
			{
				oChkBox.p_bThreeStateCheckBox = m_bThreeStateCheckBox;
			}
		}

		/// <summary>
		/// OnCheckBoxAlignChanged
		/// </summary>
		protected virtual void OnCheckBoxAlignChanged( EventArgs i_eArgs )
		{
			CUfxAssert.IsNotNull( m_ctrInnerControl );

			var oChkBox = m_ctrInnerControl as IInnerCheckBoxCore;
			if( oChkBox != null )
			{
				oChkBox.p_eCheckBoxAlign = m_eCheckBoxAlign;
			}
		}

		/// <summary>
		/// OnPasswordCharChanged
		/// </summary>
		protected virtual void OnPasswordCharChanged( EventArgs i_eArgs )
		{
			CUfxAssert.IsNotNull( m_ctrInnerControl );

			var oTxtBox = m_ctrInnerControl as IInnerTextBoxCore;
			if( oTxtBox != null )
			{
				oTxtBox.p_cPasswordChar = m_cPasswordChar;
			}
		}

		/// <summary>
		/// OnElementIdChanged
		/// </summary>
		protected virtual void OnElementIdChanged( EventArgs i_eArgs )
		{
			CUfxAssert.IsNotNull( m_ctrInnerControl );

			// The element id is meant only for dictionary editors, and any other editor reaches
			// the assert. InitInnerControl_DictControl also copies m_sElementId on every
			// activation.
			var oDictControl = m_ctrInnerControl as IInnerDictControlCore;
			if( oDictControl != null )
			{
				oDictControl.p_sElementId = m_sElementId;
			}
			else
			{
				CUfxAssert.Impossible( "CTextFieldCore.OnElementIdChanged() Niewlasciwe uzycie wlasciwosci!" );
			}
		}

		#endregion Properties

		#region Inner Control

		/// <summary>
		/// InitInnerControl
		/// </summary>
		protected virtual void InitInnerControl()
		{
			// Layout is suspended so that removing, adding, placing and sizing the editor is laid
			// out once.
			SuspendLayout();

			if( ( m_ctrInnerControl != null ) && Controls.Contains( m_ctrInnerControl ) )
			{
				// The outgoing editor leaves Controls but stays cached in its field. Dispose
				// releases it later because it is no longer a child.
				Controls.Remove( m_ctrInnerControl );
			}

			// Events are unwired before the switch, so a cached editor that becomes hidden no
			// longer drives this control's text-changed or leave handlers.
			UnregisterCurrentInnerControl();

			// The values map to editors as follows: eText and eMulti use the shared dictionary
			// combo with multi choice off or on; eDate the date combo; eDateEx the extended date
			// combo; eCheck the check box; and eDateTime the picker.
			switch( m_eTextFieldType )
			{
				case ETextFieldType.eText:
					InitInnerControl_DictControl( false );
					break;

				case ETextFieldType.eDate:
					InitInnerControl_DateTimeControl();
					break;

				case ETextFieldType.eDateEx:
					InitInnerControl_DateTimeExControl();
					break;

				case ETextFieldType.eCheck:
					InitInnerControl_CheckBoxControl();
					break;

				case ETextFieldType.eMulti:
					InitInnerControl_DictControl( true );
					break;

				case ETextFieldType.eDateTime:
					InitInnerControl_DateTimePickerControl();
					break;

				default:
					CUfxAssert.Impossible( "Niemożliwy warunek switch(ETextFieldType m_eTextFieldType) z wartością({0})", m_eTextFieldType.ToString() );
					return;
			}

			// The Contains check keeps the editor from being added twice, for example when the
			// same editor stays active.
			if( !Controls.Contains( m_ctrInnerControl ) )
			{
				Controls.Add( m_ctrInnerControl );
			}

			// The editor fills the wrapper from its top-left corner and is brought above other
			// children.
			SetInnerControlLocation( m_ctrInnerControl );
			SetInnerControlSize( m_ctrInnerControl );
			if( m_ctrInnerControl != null )
			{
				m_ctrInnerControl.BringToFront();
			}
			else
			{
				CUfxAssert.Impossible( "m_ctrInnerControl == null" );
			}

			ResumeLayout();
		}

		/// <summary>
		/// SetInnerControlLocation
		/// </summary>
		protected virtual void SetInnerControlLocation( Control i_ctrControl )
		{
			if( i_ctrControl != null )
			{
				// Derived classes can override the placement. The default puts the editor at the
				// wrapper's origin.
				i_ctrControl.Location = new Point( 0, 0 );
			}
		}

		/// <summary>
		/// SetInnerControlSize
		/// </summary>
		protected virtual void SetInnerControlSize( Control i_ctrControl )
		{
			if( i_ctrControl != null )
			{
				// The editor takes the wrapper's full size. OnSizeChanged calls this for every
				// cached editor, hidden ones included.
				i_ctrControl.Size = Size;
			}
		}

		#endregion Inner Control

		#region Events

		/// <summary>
		/// OnSizeChanged
		/// </summary>
		protected override void OnSizeChanged( EventArgs i_oArgs )
		{
			// The height is pinned to def_nDefaultHeight on each size change, so only the width
			// can be adjusted freely.
			Height = def_nDefaultHeight;

			// Cached editors that are not shown are resized too, so they already fit when a later
			// type switch activates one. Null fields are skipped inside SetInnerControlSize.
			SetInnerControlSize( m_ctrDict );
			SetInnerControlSize( m_ctrDateTime );
			SetInnerControlSize( m_ctrDateTimeEx );
			SetInnerControlSize( m_chkCheckBox );
			SetInnerControlSize( m_ctrDateTimePicker );

			base.OnSizeChanged( i_oArgs );
		}

		/// <summary>
		/// Dispose
		/// </summary>
		protected override void Dispose( bool i_bDisposing )
		{
			if( i_bDisposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
				// Cached editors of other field types are not children, so they are disposed here.
				foreach( Control ctrInner in new Control[] { m_ctrDict, m_ctrDateTime, m_ctrDateTimeEx, m_chkCheckBox, m_ctrDateTimePicker } )
				{
					if( ( ctrInner != null ) && !Controls.Contains( ctrInner ) ) ctrInner.Dispose();
				}
			}
			base.Dispose( i_bDisposing );
		}

		/// <summary>
		/// OnEnter
		/// </summary>
		protected override void OnEnter( EventArgs i_oArgs )
		{
			// The text at entry is recorded for the change comparison in EndEdit, and the focus
			// colours are applied.
			m_sOriginalText = Text;
			ChangeInnerControlColors( true );
			base.OnEnter( i_oArgs );
		}

		/// <summary>
		/// OnLeave
		/// </summary>
		protected override void OnLeave( EventArgs i_oArgs )
		{
			// The saved colours are restored first. After the base leave handling, the selection
			// collapses to the start and the control repaints.
			ChangeInnerControlColors( false );
			base.OnLeave( i_oArgs );
			ResetSelection();
			Invalidate();
		}

		/// <summary>
		/// OnValidating
		/// </summary>
		protected override void OnValidating( CancelEventArgs i_oArgs )
		{
			CDebugInfo.WriteLineEx( "CTextFieldCore", "OnValidating()" );

			// EndEdit runs before the base handler, so Validating subscribers see the value after
			// any revert and commit.
			EndEdit();

			base.OnValidating( i_oArgs );

			// A value the user chose to keep despite failing the type check blocks focus from
			// leaving.
			if( !m_bTypeValidationSucceeded )
			{
				i_oArgs.Cancel = true;
			}

			var oInnerControl = m_ctrInnerControl as IInnerTextBoxCore;
			if( oInnerControl != null )
			{
				// When a text-box editor reports changed text, the dependency cleanup listener is
				// told. This lets dependent fields react even though the validation itself
				// succeeded.
				if( oInnerControl.HasTextChanged() )
				{
					if( m_delDepCleanChangeNotification != null )
					{
						m_delDepCleanChangeNotification.Invoke( this, null, EventArgs.Empty );
					}
				}
			}
		}

		/// <summary>
		/// CanLeave
		/// </summary>
		public bool CanLeave()
		{
			// Runs the same path as a real focus change, including a possible prompt, revert and
			// row commit, without moving focus. It returns false only when the invalid value was
			// kept.
			var oArgs = new CancelEventArgs( false );

			OnValidating( oArgs );

			return !oArgs.Cancel;
		}

		/// <summary>
		/// OnValidated
		/// </summary>
		protected override void OnValidated( EventArgs i_oArgs )
		{
			base.OnValidated( i_oArgs );

			// After a successful validation, the next invalid value will prompt the user again
			// instead of being reverted at once.
			m_bInvalidValueFlag = false;
		}

		#endregion Events

		#region Data source type validation

		/// <summary>
		/// GetDataSourceDataType
		/// </summary>
		protected Type GetDataSourceDataType( string i_sBoundProperty )
		{
			// The column type is found through the binding: a DataView gives its Table, a
			// DataTable is used as is, and any other source asserts and falls back to object. The
			// column name comes from the binding's BindingField.
			Binding oBinding = DataBindings[i_sBoundProperty];
			if( oBinding == null )
			{
				CUfxAssert.Impossible( "DataBindings[i_sBoundProperty] == null" );
				return typeof( object );
			}

			object oDataSource = oBinding.DataSource;
			CUfxAssert.IsNotNull( oDataSource );

			DataTable dtDataSource = null;
			if( oDataSource is DataView )
			{
				dtDataSource = ( ( DataView )oDataSource ).Table;
			}
			else if( oDataSource is DataTable )
			{
				dtDataSource = ( DataTable )oDataSource;
			}
			else
			{
				CUfxAssert.Impossible( "Unsupported datasource type!" );
			}

			if( dtDataSource != null )
			{
				string sColumn = oBinding.BindingMemberInfo.BindingField;
				CUfxAssert.Assert( dtDataSource.Columns.Contains( sColumn ),
					"DataSourceTypeValidation() dtDataSource.Columns.Contains(sColumn)" );

				return dtDataSource.Columns[sColumn].DataType;
			}
			else
			{
				return typeof( object );
			}
		}

		/// <summary>
		/// DataSourceTypeValidation
		/// </summary>
		protected virtual bool DataSourceTypeValidation()
		{
			// The check passes by default. It is tested only when enabled, when the text is
			// non-empty and when a Text binding exists.
			bool bResult = true;
			if( IsDataSourceTypeValidationNeeded() )
			{
				if( DataBindings[def_sBoundProperty] != null )
				{
					bResult = IsTextFieldType( GetDataSourceDataType( def_sBoundProperty ) );
				}
			}
			return bResult;
		}


		/// <summary>
		/// IsDataSourceTypeValidationNeeded
		/// </summary>
		protected bool IsDataSourceTypeValidationNeeded()
		{
			// Empty or null text never needs checking, so clearing a bound field always passes.
			return p_bDataSourceTypeValidation && !CStringExt.IsNullOrEmpty( Text );
		}

		/// <summary>
		/// IsTextFieldType
		/// </summary>
		internal bool IsTextFieldType( Type i_oType )
		{
			CUfxAssert.IsNotNull( i_oType );

			string sText = Text;
			// The text that failed last time is rejected without trying the conversion again.
			if( ( m_sInvalidText != null ) && ( sText == m_sInvalidText ) ) return false;

			bool bResult = false;

			try
			{
				// Convert.ChangeType is used only as a test and its result is discarded. For
				// example, "12a" against an Int32 column throws FormatException, and "99999999999"
				// throws OverflowException.
				if( !CStringExt.IsNullOrEmpty( sText ) )
				{
					// http://msdn.microsoft.com/en-us/library/system.convert.changetype.aspx

					Convert.ChangeType( sText, i_oType );
				}
				bResult = true;
				m_sInvalidText = null;
			}
			catch( OverflowException )
			{
				// Only overflow and format errors become false. The failing text is remembered for
				// the quick rejection above.
				m_sInvalidText = Text;
			}
			catch( FormatException )
			{
				m_sInvalidText = Text;
			}
			return bResult;
		}

		/// <summary>
		/// HandleInvalidDataSourceTypeValue
		/// </summary>
		protected void HandleInvalidDataSourceTypeValue()
		{
			EMessageResponse eResult;

			// The user is asked only the first time a value is invalid. If the flag is already
			// set, the answer is taken as No and the text reverts without a prompt. OnTextChanged
			// and OnValidated clear the flag.
			if( !m_bInvalidValueFlag )
			{
				eResult = HandleInvalidDataSourceTypeValue_GetUserChoice();
				m_bInvalidValueFlag = true;
			}
			else
			{
				eResult = EMessageResponse.No;
			}

			// Yes keeps m_bTypeValidationSucceeded false, so OnValidating cancels and the user
			// stays in the field. Any other answer ends with a DialogResult of No.
			switch( eResult )
			{
				case EMessageResponse.Yes:
					m_eDataTypeValidationResult = DialogResult.Yes;
					break;

				case EMessageResponse.No:
					m_eDataTypeValidationResult = DialogResult.No;
					// The flag must be true before assigning Text, because SetText ignores writes
					// while validation has failed. For example, invalid "12a" with last valid "15"
					// shows "15" again.
					m_bTypeValidationSucceeded = true;
					Text = m_sLastValidText;
					break;

				default:
					m_eDataTypeValidationResult = DialogResult.No;
					CUfxAssert.Impossible( "Nieznany typ odpowiedzi z MessageChannel! {0}", eResult.ToString() );
					break;
			}
		}

		/// <summary>
		/// HandleInvalidDataSourceTypeValue_GetUserChoice
		/// </summary>
		private EMessageResponse HandleInvalidDataSourceTypeValue_GetUserChoice()
		{
			if( m_oMessageChannel == null )
			{
				// Without a message channel, a Yes/No box is shown with fixed text. Any result
				// other than Yes counts as No.
				if( MessageBox.Show( "Invalid value!",
								"Invalid value!",
								MessageBoxButtons.YesNo,
								MessageBoxIcon.Question ) ==
						DialogResult.Yes )
				{
					return EMessageResponse.Yes;
				}
				else
				{
					return EMessageResponse.No;
				}
			}
			else
			{
				// With a channel, the resource-loaded question is sent, and the channel's answer
				// is used as returned.
				var oMessage = new Components.CommonMessages.CMessage_Question_InvalidData
					( def_sMsg_DataSourceTypeValidation_InvalidDataType, true );

				return m_oMessageChannel.ShowMessage( oMessage );
			}
		}

		#endregion Data source type validation

		#region protected

		/// <summary>
		/// p_bIsDictionary
		/// </summary>
		protected bool p_bIsDictionary
		{
			get
			{
				// A field is a dictionary field exactly when its dictionary id is non-empty.
				// Several registrations and the load-default flag depend on this.
				return !CStringExt.IsNullOrEmpty( p_sDictionaryId );
			}
		}

		/// <summary>
		/// OnDepCleanChangeNotification
		/// </summary>
		protected virtual void OnDepCleanChangeNotification(
			object i_oSender, string i_sElementId, EventArgs i_oEventArgs )
		{
			// Fail silent!
			if( m_delDepCleanChangeNotification != null )
			{
				// These handlers re-raise editor notifications to the single registered listener.
				// The sender is replaced with this wrapper and the element id with null.
				m_delDepCleanChangeNotification.Invoke( this, null, EventArgs.Empty );
			}
		}

		/// <summary>
		/// OnDictionaryReloadNotification
		/// </summary>
		protected virtual void OnDictionaryReloadNotification(
			object i_oSender, string i_sElementId, EventArgs i_oEventArgs )
		{
			// Fail silent!
			if( m_delDictionaryReloadNotification != null )
			{
				m_delDictionaryReloadNotification.Invoke( this, null, EventArgs.Empty );
			}
		}

		/// <summary>
		/// OnDictionaryLoadDefaultNotification
		/// </summary>
		protected virtual void OnDictionaryLoadDefaultNotification(
			object i_oSender, string i_sElementId, EventArgs i_oEventArgs )
		{
			// Fail silent!
			if( m_delDictionaryLoadDefaultNotification != null )
			{
				m_delDictionaryLoadDefaultNotification.Invoke( this, null, EventArgs.Empty );
			}
		}

		/// <summary>
		/// OnTextChanged
		/// </summary>
		protected override void OnTextChanged( EventArgs i_oArgs )
		{
			// Any text change, whether typed into the editor or set in code, clears a previous
			// type failure, refreshes the text used for the change comparison and re-arms the
			// invalid-value prompt.
			m_bTypeValidationSucceeded = true;
			m_sOriginalText = Text;
			base.OnTextChanged( i_oArgs );

			// The public TextChanged field is invoked after the base notification.
			if( TextChanged != null )
			{
				TextChanged( this, EventArgs.Empty );
			}

			m_bInvalidValueFlag = false;
		}
		#endregion protected

		#region private

		#region IDE

		/// <summary>
		/// InitializeComponent
		/// </summary>
		private void InitializeComponent()
		{
			Name = "TextField";
			Size = new Size( 100, 21 );

			SuspendLayout();
			InitInnerControl();
			ResumeLayout( false );
		}

		#endregion IDE

		#region Events - inner control

		/// <summary>
		/// InnerControl_TextChanged
		/// </summary>
		private void InnerControl_TextChanged( object i_oSender, EventArgs i_oArgs )
		{
			// Text edits in the combo and picker editors and check state changes in the check box
			// all arrive here.
			OnTextChanged( i_oArgs );
		}

		/// <summary>
		/// InnerControl_SelectedItemChanged
		/// </summary>
		private void InnerControl_SelectedItemChanged( object i_oSender, EventArgs i_oArgs )
		{
			// The selection change is re-raised with this wrapper as the sender.
			if( SelectedItemChanged != null )
			{
				SelectedItemChanged( this, EventArgs.Empty );
			}
		}

		/// <summary>
		/// InnerControl_GotFocus
		/// </summary>
		private static void InnerControl_GotFocus( object i_oSender, EventArgs i_oArgs )
		{
		}

		/// <summary>
		/// InnerControl_LostFocus
		/// </summary>
		private static void InnerControl_LostFocus( object i_oSender, EventArgs i_oArgs )
		{
		}

		/// <summary>
		/// GetDictionaryParam
		/// </summary>
		protected string GetDictionaryParam()
		{
			// Fail silent!
			// Wiadomo z komentarza:
			// Moze byc punktem zaczepienia innej funkcji
			if( m_sFieldCode == null ||
				m_sTableCode == null )
			{
				// An empty result makes RegisterDictionaryParamsMapping register nothing. A
				// non-null but empty code still builds a key, for example "@.CITY".
				return "";
			}
			var oSB = new StringBuilder();
			oSB.Append( def_sDictionaryParamHeader );
			oSB.Append( m_sTableCode );
			oSB.Append( def_sDictionaryParamSeparator );
			oSB.Append( m_sFieldCode );
			return oSB.ToString();
		}

		/// <summary>
		/// DepCleanChangeNotification
		/// </summary>
		private void DepCleanChangeNotification(
			object i_oSender, string i_sElementId, EventArgs i_oEventArgs )
		{
			OnDepCleanChangeNotification( i_oSender, i_sElementId, i_oEventArgs );
		}

		/// <summary>
		/// DictionaryReloadNotification
		/// </summary>
		private void DictionaryReloadNotification(
			object i_oSender, string i_sElementId, EventArgs i_oEventArgs )
		{
			OnDictionaryReloadNotification( i_oSender, i_sElementId, i_oEventArgs );
		}

		/// <summary>
		/// DictionaryLoadDefaultNotification
		/// </summary>
		private void DictionaryLoadDefaultNotification(
			object i_oSender, string i_sElementId, EventArgs i_oEventArgs )
		{
			OnDictionaryLoadDefaultNotification( i_oSender, i_sElementId, i_oEventArgs );
		}

		/// <summary>
		/// Mechanizm naprawczy dla DateTimePicker-a (odbuddowanie entity framework'a)
		/// </summary>
		private void CTextFieldCore_Parse( object i_oSender, ConvertEventArgs i_oArgs )
		{
			// While the last type check has failed, the value written to the data source is
			// replaced with the last valid text, so the invalid text never reaches the row.
			if( !m_bTypeValidationSucceeded )
			{
				if( ( i_oArgs.Value == null ) ||
					( i_oArgs.Value.ToString() != m_sLastValidText ) )
				{
					i_oArgs.Value = m_sLastValidText;
				}
			}

			// Empty or null values are written as DBNull, so clearing the field stores a database
			// null rather than an empty string.
			if( ( i_oArgs.Value == null ) ||
				( i_oArgs.Value.ToString().Length == 0 ) )
			{
				i_oArgs.Value = DBNull.Value;
			}
		}

		/// <summary>
		/// EndCurrentEdit
		/// </summary>
		private void EndCurrentEdit()
		{
			// With a binding, the BindingContext's manager for the bound source ends the current
			// edit, which commits the value to the row. An unbound field has nothing to commit.
			if( DataBindings.Count > 0 )
			{

				var oDataTextBinding = DataBindings[def_sBoundProperty];
				if( oDataTextBinding == null )
				{
					CUfxAssert.Impossible( "DataBindings[def_sBoundProperty] == null" );
					return;
				}

				object oDataSource = oDataTextBinding.DataSource;
				CUfxAssert.IsNotNull( oDataSource );

				BindingContext[oDataSource].EndCurrentEdit();
			}
		}

		#endregion Events - inner control

		#endregion private

		#region protected

		/// <summary>
		/// InnerControl_MouseDown
		/// </summary>
		private static void InnerControl_MouseDown( object i_oSender, MouseEventArgs i_oArgs )
		{
		}

		/// <summary>
		/// OnCtrDict_Leave
		/// </summary>
		private void OnCtrDict_Leave( object i_oSender, EventArgs i_oArgs )
		{
			// A Leave from the active editor runs this control's OnLeave, which restores colours
			// and resets the selection. The check box and picker editors don't forward Leave.
			OnLeave( i_oArgs );
		}

		#region Inner Control - Dict

		/// <summary>
		/// InitInnerControl_DictControl
		/// </summary>
		private void InitInnerControl_DictControl( bool i_bMultiChoice )
		{
			// The dictionary editor is created once and wired on every activation, because
			// switching type unwires it; eText and eMulti share it and differ only in
			// p_bMultiChoice.
			if( m_ctrDict == null )
			{
				m_ctrDict = new CComboBoxEx_Dict();

				// The name is copied from the wrapper only when the editor is created, so renaming
				// the wrapper later doesn't rename it.
				m_ctrDict.Name = Name;

				m_ctrDict.p_delDepCleanChangeNotification =
					DepCleanChangeNotification;

				m_ctrDict.p_delDictionaryReloadNotification =
					DictionaryReloadNotification;

				m_ctrDict.p_delDictionaryLoadDefaultNotification =
					DictionaryLoadDefaultNotification;

				// The flag is read when the editor is created. Later changes reach the editor
				// through the p_bLoadDefaultDictionaryValue setter.
				m_ctrDict.p_bLoadDefaultDictionaryValue =
					p_bLoadDefaultDictionaryValue;
			}
			RegisterInnerControlEvents_DictControl( m_ctrDict );

			m_ctrInnerControl = m_ctrDict;

			// Multi choice is set on every activation, because eText and eMulti reuse the same
			// editor.
			m_ctrDict.p_bMultiChoice = i_bMultiChoice;

			InitInnerTextBoxCore( m_ctrDict );

			CUfxAssert.IsNotNull( m_ctrDict );
			m_ctrDict.p_sElementId = m_sElementId;
		}

		/// <summary>
		/// InitInnerTextCore
		/// </summary>
		private void InitInnerTextBoxCore( IInnerTextBoxCore i_oInnerTextBoxCore )
		{
			CUfxAssert.IsNotNull( i_oInnerTextBoxCore );

			// These are the stored values, so settings made while another editor was active also
			// reach this one. The format is copied only when one was set, so an editor's own
			// format isn't overwritten with null.
			i_oInnerTextBoxCore.BackColor = m_oBackColor;
			i_oInnerTextBoxCore.ForeColor = m_oForeColor;
			i_oInnerTextBoxCore.p_bReadOnly = m_bReadOnly;
			i_oInnerTextBoxCore.p_cPasswordChar = m_cPasswordChar;
			i_oInnerTextBoxCore.p_eBorderStyle = m_eBorderStyle;
			i_oInnerTextBoxCore.p_eTextAlign = m_eTextAlign;
			i_oInnerTextBoxCore.p_nMaxLength = m_nMaxLength;
			if( m_sFormat != null )
			{
				i_oInnerTextBoxCore.p_sFormat = m_sFormat;
			}
		}

		/// <summary>
		/// RegisterInnerControlEvents_DictControl
		/// </summary>
		private void RegisterInnerControlEvents_DictControl( CComboBoxEx_Dict i_ctrDict )
		{
			CUfxAssert.IsNotNull( i_ctrDict );
			i_ctrDict.TextChanged += InnerControl_TextChanged;
			i_ctrDict.SelectedItemChanged += InnerControl_SelectedItemChanged;
			i_ctrDict.GotFocus += InnerControl_GotFocus;
			i_ctrDict.LostFocus += InnerControl_LostFocus;
			i_ctrDict.MouseDown += InnerControl_MouseDown;
			i_ctrDict.Leave += OnCtrDict_Leave;
		}

		/// <summary>
		/// UnregisterInnerControlEvents_DictControl
		/// </summary>
		private void UnregisterInnerControlEvents_DictControl( CComboBoxEx_Dict i_ctrDict )
		{
			CUfxAssert.IsNotNull( i_ctrDict );
			i_ctrDict.TextChanged -= InnerControl_TextChanged;
			i_ctrDict.SelectedItemChanged -= InnerControl_SelectedItemChanged;
			i_ctrDict.GotFocus -= InnerControl_GotFocus;
			i_ctrDict.LostFocus -= InnerControl_LostFocus;
			i_ctrDict.MouseDown -= InnerControl_MouseDown;
			i_ctrDict.Leave -= OnCtrDict_Leave;
		}

		#endregion Inner Control - Dict

		#region Inner Control - DateTime

		/// <summary>
		/// InitInnerControl_DateTimeControl
		/// </summary>
		private void InitInnerControl_DateTimeControl()
		{
			if( m_ctrDateTime == null )
			{
				m_ctrDateTime = new CComboBoxEx_DateTime();

				m_ctrDateTime.Name = Name;
			}
			// The date combo is wired on every activation, matching UnregisterCurrentInnerControl,
			// which unwires it whenever the type changes.
			RegisterInnerControlEvents_DateTimeControl( m_ctrDateTime );
			m_ctrInnerControl = m_ctrDateTime;

			InitInnerTextBoxCore( m_ctrDateTime );
		}

		/// <summary>
		/// InitInnerControl_DateTimeExControl
		/// </summary>
		private void InitInnerControl_DateTimeExControl()
		{
			if( m_ctrDateTimeEx == null )
			{
				m_ctrDateTimeEx = new CComboBoxEx_DateTimeEx();

				m_ctrDateTimeEx.Name = Name;

				// The channel is passed at creation, so an extended date editor created after
				// RegisterMessgageChannel still gets it.
				m_ctrDateTimeEx.RegisterMessgageChannel( m_oMessageChannel );

				// Unlike the dictionary and date combos, this editor is wired only once, when it
				// is created.
				RegisterInnerControlEvents_DateTimeExControl( m_ctrDateTimeEx );
			}
			m_ctrInnerControl = m_ctrDateTimeEx;

			InitInnerTextBoxCore( m_ctrDateTimeEx );
		}

		/// <summary>
		/// RegisterInnerControlEvents_DateTimeControl
		/// </summary>
		private void RegisterInnerControlEvents_DateTimeControl( CComboBoxEx_DateTime i_ctrDateTime )
		{
			CUfxAssert.IsNotNull( i_ctrDateTime );
			i_ctrDateTime.TextChanged += InnerControl_TextChanged;
			i_ctrDateTime.SelectedItemChanged += InnerControl_SelectedItemChanged;
			i_ctrDateTime.GotFocus += InnerControl_GotFocus;
			i_ctrDateTime.LostFocus += InnerControl_LostFocus;
			i_ctrDateTime.MouseDown += InnerControl_MouseDown;
			i_ctrDateTime.Leave += OnCtrDict_Leave;
		}

		/// <summary>
		/// RegisterInnerControlEvents_DateTimeExControl
		/// </summary>
		private void RegisterInnerControlEvents_DateTimeExControl( CComboBoxEx_DateTimeEx i_ctrDateTimeEx )
		{
			CUfxAssert.IsNotNull( i_ctrDateTimeEx );
			i_ctrDateTimeEx.TextChanged += InnerControl_TextChanged;
			i_ctrDateTimeEx.SelectedItemChanged += InnerControl_SelectedItemChanged;
			i_ctrDateTimeEx.GotFocus += InnerControl_GotFocus;
			i_ctrDateTimeEx.LostFocus += InnerControl_LostFocus;
			i_ctrDateTimeEx.MouseDown += InnerControl_MouseDown;
			i_ctrDateTimeEx.Leave += OnCtrDict_Leave;
		}

		/// <summary>
		/// UnregisterInnerControlEvents_DateTimeControl
		/// </summary>
		private void UnregisterInnerControlEvents_DateTimeControl( CComboBoxEx_DateTime i_ctrDateTime )
		{
			CUfxAssert.IsNotNull( i_ctrDateTime );
			i_ctrDateTime.TextChanged -= InnerControl_TextChanged;
			i_ctrDateTime.SelectedItemChanged -= InnerControl_SelectedItemChanged;
			i_ctrDateTime.GotFocus -= InnerControl_GotFocus;
			i_ctrDateTime.LostFocus -= InnerControl_LostFocus;
			i_ctrDateTime.MouseDown -= InnerControl_MouseDown;
			i_ctrDateTime.Leave -= OnCtrDict_Leave;
		}

		#endregion Inner Control - DateTime

		#region Inner Control - CheckBox

		/// <summary>
		/// InitInnerControl_CheckBoxControl
		/// </summary>
		private void InitInnerControl_CheckBoxControl()
		{
			if( m_chkCheckBox == null )
			{
				m_chkCheckBox = new CCheckBoxCore();

				m_chkCheckBox.Name = Name;
			}
			RegisterInnerControlEvents_CheckBoxControl( m_chkCheckBox );
			m_ctrInnerControl = m_chkCheckBox;

			// The check box takes read-only, three-state and alignment from the wrapper on each
			// activation. The text-box settings in InitInnerTextBoxCore don't apply to it.
			m_chkCheckBox.p_bReadOnly = m_bReadOnly;
			m_chkCheckBox.p_bThreeStateCheckBox = m_bThreeStateCheckBox;
			m_chkCheckBox.p_eCheckBoxAlign = m_eCheckBoxAlign;
		}

		/// <summary>
		/// RegisterInnerControlEvents_CheckBoxControl
		/// </summary>
		private void RegisterInnerControlEvents_CheckBoxControl( CCheckBoxCore i_chkCheckBox )
		{
			CUfxAssert.IsNotNull( i_chkCheckBox );
			// CheckedChanged goes to the text-changed handler, so toggling the box runs
			// OnTextChanged like a text edit does.
			i_chkCheckBox.CheckedChanged += InnerControl_TextChanged;
			i_chkCheckBox.GotFocus += InnerControl_GotFocus;
			i_chkCheckBox.LostFocus += InnerControl_LostFocus;
			i_chkCheckBox.MouseDown += InnerControl_MouseDown;
		}

		/// <summary>
		/// UnregisterInnerControlEvents_CheckBoxControl
		/// </summary>
		private void UnregisterInnerControlEvents_CheckBoxControl( CCheckBoxCore i_chkCheckBox )
		{
			CUfxAssert.IsNotNull( i_chkCheckBox );
			i_chkCheckBox.CheckedChanged -= InnerControl_TextChanged;
			i_chkCheckBox.GotFocus -= InnerControl_GotFocus;
			i_chkCheckBox.LostFocus -= InnerControl_LostFocus;
			i_chkCheckBox.MouseDown -= InnerControl_MouseDown;
		}

		#endregion Inner Control - CheckBox

		#region Inner Control - DateTimePicker

		/// <summary>
		/// InitInnerControl_DateTimePickerControl
		/// </summary>
		private void InitInnerControl_DateTimePickerControl()
		{
			if( m_ctrDateTimePicker == null )
			{
				m_ctrDateTimePicker = new CDateTimePickerCore();

				m_ctrDateTimePicker.Name = Name;

				// The picker is wired once, when created, and takes only the read-only setting on
				// activation.
				RegisterInnerControlEvents_DateTimePickerControl( m_ctrDateTimePicker );
			}
			m_ctrInnerControl = m_ctrDateTimePicker;

			m_ctrDateTimePicker.p_bReadOnly = m_bReadOnly;
		}

		/// <summary>
		/// RegisterInnerControlEvents_DateTimeControl
		/// </summary>
		private void RegisterInnerControlEvents_DateTimePickerControl( CDateTimePickerCore i_ctrDateTimePicker )
		{
			CUfxAssert.IsNotNull( i_ctrDateTimePicker );
			i_ctrDateTimePicker.TextChanged += InnerControl_TextChanged;
			i_ctrDateTimePicker.GotFocus += InnerControl_GotFocus;
			i_ctrDateTimePicker.LostFocus += InnerControl_LostFocus;
			i_ctrDateTimePicker.MouseDown += InnerControl_MouseDown;
		}

		#endregion Inner Control - DateTimePicker

		/// <summary>
		/// UnregisterCurrentInnerControl
		/// </summary>
		private void UnregisterCurrentInnerControl()
		{
			// The editor types are tested in order: dictionary combo, date combo, then check box,
			// and the first match is unwired. The extended date and picker editors are wired once
			// at creation.
			if( m_ctrInnerControl != null )
			{
				var oDict = m_ctrInnerControl as CComboBoxEx_Dict;
				if( oDict != null )
				{
					UnregisterInnerControlEvents_DictControl( oDict );
				}
				else
				{
					var oDateTime = m_ctrInnerControl as CComboBoxEx_DateTime;
					if( oDateTime != null )
					{
						UnregisterInnerControlEvents_DateTimeControl( oDateTime );
					}
					else
					{
						var oChkBox = m_ctrInnerControl as CCheckBoxCore;
						if( oChkBox != null )
						{
							UnregisterInnerControlEvents_CheckBoxControl( oChkBox );
						}
					}
				}
			}
		}

		#endregion protected

		#region Private functions

		/// <summary>
		/// ChangeInnerControlColors
		/// </summary>
		protected void ChangeInnerControlColors( bool i_bFocused )
		{
			// The static switch applies to all instances. Editors that aren't text boxes are never
			// recoloured.
			if( !sm_bChangeColorOnFocus ) return;

			if( m_ctrInnerControl == null ) return;

			var oTxtBox = m_ctrInnerControl as IInnerTextBoxCore;
			if( oTxtBox == null ) return;

			// On focus, the editor's current colours are saved before the static focused colours
			// are applied, so leaving can restore them.
			if( i_bFocused )
			{
				// zapamietaj kolory
				m_oBackColor_Default = oTxtBox.BackColor;
				m_oForeColor_Default = oTxtBox.ForeColor;
				m_bColorsChangedOnFocus = true;

				// nowe kolory
				oTxtBox.BackColor = sm_oBackColor_Focused;
				oTxtBox.ForeColor = sm_oForeColor_Focused;
			}
			else
			{
				// przywroc default
				oTxtBox.BackColor = m_oBackColor_Default;
				// On leave, the colours saved at the last focus are written back and the flag
				// records that no focus colours are active.
				oTxtBox.ForeColor = m_oForeColor_Default;
				m_bColorsChangedOnFocus = false;
			}
		}

		/// <summary>
		/// ResetSelection
		/// </summary>
		private void ResetSelection()
		{
			if( m_ctrInnerControl == null ) return;

			var oTxtBox = m_ctrInnerControl as IInnerTextBoxCore;
			if( oTxtBox == null ) return;
			// The caret goes back to the start with nothing selected, so the next entry doesn't
			// show a stale selection.
			oTxtBox.p_nSelectionStart = 0;
			oTxtBox.p_nSelectionLength = 0;
		}

		#endregion Private functions

		#endregion protected
	}
}
