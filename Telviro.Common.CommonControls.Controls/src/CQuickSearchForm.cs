/*
 * A small tool window where the user types a search string for one grid column, and each search is
 * reported through a delegate. Each edit of the text raises the delegate with i_bSearchNext false,
 * but only while the search-on-keypress box is checked. The search button, which is also the
 * accept button, raises it with true. The owner supplies the handler through p_delQuickSearch and
 * reads the text, direction and column back through the properties. The form closes itself when it
 * loses activation, and its captions come from resource lookups in the static constructor.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;

using System.Windows.Forms;
using System.Text;

using Telviro.Common.Base.CoreUtils;

namespace Telviro.Common.CommonControls.Controls
{
	internal class CQuickSearchFrom : Form
	{
    // ____________________________________________________________________________________________

    public const int def_nDefaultFormHeight     = 88;  

    /// <summary>
    /// These are initialized to the resource keys and then replaced with the looked-up text by the
    /// static constructor. That constructor runs after the field initializers and may still assign
    /// readonly statics.
    /// </summary>
    private static readonly string def_sButtonOk_Text = "IDS_CQuickSearchFrom_Button_Ok";
    private static readonly string def_sButtonCancel_Text = "IDS_CQuickSearchFrom_Button_Cancel";
    private static readonly string def_sCheckBoxOnKeyPress_Text = "IDS_CQuickSearchFrom_SearchOnKeyPress_CheckBox";
    private static readonly string def_sCheckBoxSearchUp_Text       = "IDS_CQuickSearchFrom_SearchUp_CheckBox";
    private static readonly string def_sCQuickSearchForm_Text       = "IDS_CQuickSearchFrom_Form_Text";

    /// <summary>
    /// Seeds the keypress checkbox of each new form in Ctor_Init.
    /// </summary>
    public static bool sm_bQuickSearchOnKey = false;
    // ____________________________________________________________________________________________

    static CQuickSearchFrom()
    {
      CControlsResourceManager oRes = new CControlsResourceManager();

      def_sButtonOk_Text = oRes.GetResourceString( "IDS_CQuickSearchFrom_Button_Ok" );
      def_sButtonCancel_Text = oRes.GetResourceString( "IDS_CQuickSearchFrom_Button_Cancel" );
      def_sCheckBoxOnKeyPress_Text = oRes.GetResourceString( "IDS_CQuickSearchFrom_SearchOnKeyPress_CheckBox" );
      def_sCheckBoxSearchUp_Text = oRes.GetResourceString( "IDS_CQuickSearchFrom_SearchUp_CheckBox" );
      def_sCQuickSearchForm_Text = oRes.GetResourceString( "IDS_CQuickSearchFrom_Form_Text" );
    }
    private System.ComponentModel.Container components;
    private System.Windows.Forms.Panel m_pnlSearch;
    private System.Windows.Forms.Button m_btnCancel;
    private System.Windows.Forms.TextBox m_txtSearchText;
    private System.Windows.Forms.CheckBox m_chkSearchOnKeyPress;
    private System.Windows.Forms.CheckBox m_chkSearchUp;
    private System.Windows.Forms.Button m_btnSearch;
    
    /// <summary>
    /// Backing delegate for both the private event and p_delQuickSearch. The property setter
    /// replaces the whole invocation list and does not go through the synchronized add and remove.
    /// </summary>
    private DQuickSearchTextChangedHandler m_delQuickSearchHandler = null;

    private event DQuickSearchTextChangedHandler m_delQuickSearch
    {
      // Synchronized accessors lock on the form instance, so concurrent += and -= calls cannot
      // lose each other's changes.
      [MethodImpl( MethodImplOptions.Synchronized )]
      add
      {
        m_delQuickSearchHandler += value;
      }
      [MethodImpl( MethodImplOptions.Synchronized )]
      remove
      {
        m_delQuickSearchHandler -= value;
      }
    }

    // ____________________________________________________________________________________________

    private string m_sColumn = "";
    private string m_sColumnHeaderText = "";

    /// <summary>
    /// InitializeComponent must run before Ctor_Init, which sets texts on the controls it creates.
    /// The column fields must also be set before Ctor_Init, because GetFormName reads the header
    /// text when it builds the caption.
    /// </summary>
    public CQuickSearchFrom( string i_sColumn, string i_sColumnHeaderText ) : base()
    {
      InitializeComponent();
      CUfxAssert.StringNotEmpty( i_sColumn );
      CUfxAssert.StringNotEmpty( i_sColumnHeaderText );
      m_sColumn = i_sColumn;
      m_sColumnHeaderText = i_sColumnHeaderText;
      Ctor_Init();

      // Closes the form as soon as another window is activated, so it behaves like a popup.
      this.Deactivate += new EventHandler( CQuickSearchFrom_Deactivate );
    }

    /// <summary>
    /// Retargets an open form to another column. The caption is rebuilt, but the search text and
    /// the checkboxes keep their state.
    /// </summary>
    public void UpdateSearchColumnParams( string i_sColumn, string i_sColumnHeaderText )
    {
      CUfxAssert.StringNotEmpty( i_sColumn );
      CUfxAssert.StringNotEmpty( i_sColumnHeaderText );
      m_sColumn = i_sColumn;
      m_sColumnHeaderText = i_sColumnHeaderText;

      this.Text = GetFormName( def_sCQuickSearchForm_Text );
    }

    public string p_sSearchText
    {
      get{ return m_txtSearchText.Text; }
    }

    public bool p_bSearchUp
    {
      get{ return m_chkSearchUp.Checked; }
    }

    public string p_sColumn
    {
      get{ return m_sColumn; }
    }
    
    public DQuickSearchTextChangedHandler p_delQuickSearch
    {
      get
      {
        return m_delQuickSearchHandler;
      }
      set
      {
        m_delQuickSearchHandler = value;
      }
    }

    // ____________________________________________________________________________________________

    protected override void Dispose( bool i_bDisposing )
    {
      if ( i_bDisposing )
      {
        if ( components != null )
        {
          components.Dispose();
        }
      }

      base.Dispose( i_bDisposing );
    }

    /// <summary>
    /// i_oArgs is not forwarded: the handler gets EventArgs.Empty together with the current column
    /// and text.
    /// </summary>
    protected void OnQuickSearch( EventArgs i_oArgs, bool i_bSearchNext )
    {
      if ( m_delQuickSearchHandler != null )
      {
        m_delQuickSearchHandler( this, m_sColumn, m_txtSearchText.Text, i_bSearchNext, EventArgs.Empty );
      }
    }

    // ____________________________________________________________________________________________

    protected override bool ProcessCmdKey( ref Message io_oMessage, Keys i_eKeyData )
    {
      switch( i_eKeyData )
      {
        // Alt+K toggles the keypress checkbox, and returning true keeps the key from reaching the
        // focused control.
        case (Keys.K | Keys.Alt) :
          m_chkSearchOnKeyPress.Checked = !m_chkSearchOnKeyPress.Checked;
          return true;

        // Alt+Z sets DialogResult to Cancel, while the cancel button uses Abort, so callers see
        // different results for the two ways of leaving.
        case (Keys.Z | Keys.Alt) :
          DialogResult = DialogResult.Cancel;
          return true;
        default:
          return base.ProcessCmdKey( ref io_oMessage, i_eKeyData );
      }
    }

    // ____________________________________________________________________________________________

    private void InitializeComponent()
    {
      this.m_pnlSearch = new System.Windows.Forms.Panel();
      this.m_chkSearchUp = new System.Windows.Forms.CheckBox();
      this.m_chkSearchOnKeyPress = new System.Windows.Forms.CheckBox();
      this.m_txtSearchText = new System.Windows.Forms.TextBox();
      this.m_btnCancel = new System.Windows.Forms.Button();
      this.m_btnSearch = new System.Windows.Forms.Button();
      this.m_pnlSearch.SuspendLayout();
      this.SuspendLayout();
      // 
      // m_pnlSearch
      // 
      this.m_pnlSearch.Controls.Add(this.m_chkSearchUp);
      this.m_pnlSearch.Controls.Add(this.m_chkSearchOnKeyPress);
      this.m_pnlSearch.Controls.Add(this.m_txtSearchText);
      this.m_pnlSearch.Controls.Add(this.m_btnCancel);
      this.m_pnlSearch.Controls.Add(this.m_btnSearch);
      this.m_pnlSearch.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_pnlSearch.Location = new System.Drawing.Point(0, 0);
      this.m_pnlSearch.Name = "m_pnlSearch";
      this.m_pnlSearch.Size = new System.Drawing.Size(304, 64);
      this.m_pnlSearch.TabIndex = 0;
      // 
      // m_chkSearchUp
      // 
      this.m_chkSearchUp.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.m_chkSearchUp.Location = new System.Drawing.Point(0, 48);
      this.m_chkSearchUp.Name = "m_chkSearchUp";
      this.m_chkSearchUp.Size = new System.Drawing.Size(304, 16);
      this.m_chkSearchUp.TabIndex = 3;
      this.m_chkSearchUp.Text = "m_chkSearchUp";
      // 
      // m_chkSearchOnKeyPress
      // 
      this.m_chkSearchOnKeyPress.Location = new System.Drawing.Point(0, 28);
      this.m_chkSearchOnKeyPress.Name = "m_chkSearchOnKeyPress";
      this.m_chkSearchOnKeyPress.Size = new System.Drawing.Size(304, 16);
      this.m_chkSearchOnKeyPress.TabIndex = 2;
      this.m_chkSearchOnKeyPress.Text = "m_chkSearchOnKeyPress";
      this.m_chkSearchOnKeyPress.CheckedChanged += new System.EventHandler(this.OnChkSearchOnKeyPress_CheckedChanged);
      // 
      // m_txtSearchText
      // 
      this.m_txtSearchText.Location = new System.Drawing.Point(4, 4);
      this.m_txtSearchText.Name = "m_txtSearchText";
      this.m_txtSearchText.Size = new System.Drawing.Size(160, 20);
      this.m_txtSearchText.TabIndex = 0;
      this.m_txtSearchText.Text = "";
      this.m_txtSearchText.TextChanged += new System.EventHandler(this.OnTxtSearchText_TextChanged);
      // 
      // m_btnCancel
      // 
      this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Abort;
      this.m_btnCancel.Location = new System.Drawing.Point(236, 4);
      this.m_btnCancel.Name = "m_btnCancel";
      this.m_btnCancel.Size = new System.Drawing.Size(64, 21);
      this.m_btnCancel.TabIndex = 1;
      this.m_btnCancel.Text = "m_btnCancel";
      // 
      // m_btnSearch
      // 
      this.m_btnSearch.Location = new System.Drawing.Point(168, 4);
      this.m_btnSearch.Name = "m_btnSearch";
      this.m_btnSearch.Size = new System.Drawing.Size(64, 21);
      this.m_btnSearch.TabIndex = 0;
      this.m_btnSearch.Text = "m_btnSearch";
      this.m_btnSearch.Click += new System.EventHandler(this.OnButtonSearch_Click);
      // 
      // CQuickSearchFrom
      // 
      this.AcceptButton = this.m_btnSearch;
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.CancelButton = this.m_btnCancel;
      this.ClientSize = new System.Drawing.Size(304, 64);
      this.Controls.Add(this.m_pnlSearch);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "CQuickSearchFrom";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
      this.Text = "CQuickSearchFrom";
      this.m_pnlSearch.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    /// <summary>
    /// Replaces the placeholder texts set by InitializeComponent with the localized strings.
    /// </summary>
    private void Ctor_Init()
    {
      this.m_btnSearch.Text = def_sButtonOk_Text;
      this.m_btnCancel.Text = def_sButtonCancel_Text;
      this.m_chkSearchOnKeyPress.Text = def_sCheckBoxOnKeyPress_Text;
      this.m_chkSearchUp.Text = def_sCheckBoxSearchUp_Text;
      this.Text = GetFormName( def_sCQuickSearchForm_Text );

      // Setting Checked fires OnChkSearchOnKeyPress_CheckedChanged, but the box has no focus
      // during construction, so focus is not moved.
      this.m_chkSearchOnKeyPress.Checked = CQuickSearchFrom.sm_bQuickSearchOnKey;
    }

    private void OnButtonSearch_Click( object i_oSender, EventArgs i_oArgs )
    {
      OnQuickSearch( EventArgs.Empty, true );
    }

    /// <summary>
    /// Live search runs with i_bSearchNext false on each edit. For example, typing "ab" raises the
    /// handler for "a" and then for "ab".
    /// </summary>
    private void OnTxtSearchText_TextChanged( object i_oSender, EventArgs i_oArgs )
    {
      if ( m_chkSearchOnKeyPress.Checked )
      {
        OnQuickSearch( EventArgs.Empty, false );
      }
    }

    /// <summary>
    /// When the box is toggled while it has focus, focus returns to the text box so typing can
    /// continue. Alt+K usually fires this while the text box has focus, so nothing moves.
    /// </summary>
    private void OnChkSearchOnKeyPress_CheckedChanged( object i_oSender, EventArgs i_oArgs )
    {
      if ( this.m_chkSearchOnKeyPress.Focused )
      {
        this.m_txtSearchText.Focus();
      }
    }

    /// <summary>
    /// For a header of Search and a column text of Name, the result is Search 'Name'.
    /// </summary>
    private string GetFormName( string i_sHeader )
    {
      StringBuilder oSb = new StringBuilder( 100 );

      oSb.Append( i_sHeader );
      oSb.Append( " '" );
      oSb.Append( m_sColumnHeaderText );
      oSb.Append( "'" );

      return oSb.ToString();
    }

    private void CQuickSearchFrom_Deactivate( object i_oSender, EventArgs i_oArgs )
    {
      Close();
    }
  
    // ____________________________________________________________________________________________
    internal delegate void DQuickSearchTextChangedHandler( object i_oSender, string i_sColumn, string i_sSearchText, bool i_bSearchNext, EventArgs i_oArgs );
	}
}
