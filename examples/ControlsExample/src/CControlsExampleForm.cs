/*
 * Builds the example window in code, configures each common control in a fixed order, and writes
 * what those controls report to a status label. The constructor creates the controls and wires the
 * header fields and the items grid to one shared data source. It then sets up the static and
 * dynamic menu, applies a saved layout file if one exists, records the per-mode attributes and
 * finally enters view mode. The mode radio buttons call SetFormMode, which applies the stored
 * attributes to the name field, grid, notes and menu. On close the form returns to view mode and
 * writes each listed control's layout back to the same file.
 */
namespace Telviro.Common.CommonControls.Example
{
    using System;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using System.Xml;

    using Telviro.Common.Base.Utils;
    using Telviro.Common.CommonControls.Base;
    using Telviro.Common.CommonControls.Config;
    using Telviro.Common.CommonControls.Controls;
    using Telviro.Interfaces.Common.Base.Utils;
    using Telviro.Interfaces.Common.Components.Messages;

    using EAttrib = Telviro.Common.CommonControls.Controls.AtrribConfigurableControl.CControlAttribContainer.EControlAttribType;

    /// <summary>
    /// The one form of the example: places the common controls and hands them what a caller
    /// must (data source, dictionary, field metadata, message channel, resource manager,
    /// delegates). The status line at the bottom shows what the controls report back.
    /// </summary>
    public class CControlsExampleForm : Form
    {
        #region Stałe

        /// <summary>
        /// Mode indexes passed to ChangeMode and used as keys of the per-mode attribute indexers in
        /// SetUpModes; both selection radio buttons share def_nModeSelect.
        /// </summary>
        private const int def_nModeView = 0;
        private const int def_nModeEdit = 1;
        private const int def_nModeSelect = 3;

        /// <summary>
        /// Menu ids: the static items take 1 to 3, the two report items share def_nMenuReport and
        /// differ by sub-ids "D" and "M", and the archive item uses def_nMenuArchive with sub-id
        /// "A".
        /// </summary>
        private const int def_nMenuFile = 1;
        private const int def_nMenuValidate = 2;
        private const int def_nMenuExit = 3;
        private const int def_nMenuReport = 100;
        private const int def_nMenuArchive = 200;

        #endregion Stałe

        #region Pola

        /// <summary>
        /// One data source serves the header fields, the rich text box and the grid, so all of them
        /// work on the same tables.
        /// </summary>
        private readonly CExampleDataSource m_oDataSource = new CExampleDataSource();
        private readonly IMessageChannel m_oMessageChannel;
        private readonly CResourceManagerEx m_oResourceManager;
        private readonly string m_sLayoutFile;
        /// <summary>
        /// One ErrorProvider for the whole form; each header field gets its own CErrorProvider
        /// wrapped around it.
        /// </summary>
        private readonly ErrorProvider m_oErrorProvider = new ErrorProvider();
        /// <summary>
        /// Holds the three state bitmaps built in SetUpGrid.
        /// </summary>
        private readonly ImageList m_oStateImages = new ImageList();
        /// <summary>
        /// Archive toggle, flipped on each click of the dynamic archive item and mirrored in its
        /// check mark.
        /// </summary>
        private bool m_bArchive;

        private CMainMenuEx m_mnuMain;
        private MenuItem m_mnuFile;
        private MenuItem m_mnuValidate;
        private MenuItem m_mnuExit;
        private CGroupBox m_grpMode;
        private CRadioButton m_rbnView;
        private CRadioButton m_rbnEdit;
        private CRadioButton m_rbnSelectOne;
        private CRadioButton m_rbnSelectMany;
        private CButton m_btnValidate;
        private TabControl m_tbcPages;
        private CTabPage m_tabFields;
        private CTabPage m_tabItems;
        private CTextField m_txtDate;
        private CTextField m_txtDateEx;
        private CTextField m_txtDateTime;
        private CTextField m_txtCountry;
        private CTextField m_txtCity;
        private CTextField m_txtName;
        private CDataGrid m_dgrItems;
        private CRichTextBox m_rtbNotes;
        private Label m_lblStatus;

        #endregion Pola

        #region Konstruktor

        public CControlsExampleForm(IMessageChannel i_oMessageChannel, string i_sLayoutFile)
        {
            m_oMessageChannel = i_oMessageChannel;
            m_sLayoutFile = i_sLayoutFile;
            m_oResourceManager = new CResourceManagerEx("Telviro.Common.CommonControls.Example.ControlsExample",
                typeof(CControlsExampleForm).Assembly, ENoMessageAction.eUseDefault);

            // The order matters because each step uses what earlier ones prepared: controls exist
            // only after InitializeComponent, the layout file is applied after the menu has its
            // captions, and SetUpModes reads m_txtName.p_sLabel after LoadLayout, so the edit-mode
            // label is built from the label the file gave.
            InitializeComponent();
            SetUpHeaderFields();
            SetUpGrid();
            SetUpMenu();
            LoadLayout();
            SetUpModes();
            // View mode is applied here explicitly: the view button is checked in
            // InitializeComponent before its CheckedChanged handler is attached, so no handler
            // call has set it.
            SetFormMode(def_nModeView);
        }

        #endregion Konstruktor

        #region Właściwości

        /// <summary>
        /// What the controls reported last.
        /// </summary>
        public string p_sStatus
        {
            get { return m_lblStatus.Text; }
        }

        #endregion Właściwości

        #region Ustawienia kontrolek

        /// <summary>
        /// The header fields, bound to the HEADER table: three date fields (calendar pop-up,
        /// masked entry in its own format, picker); country and city, which take label,
        /// dictionary and required flag from the field metadata, a new country clearing the
        /// city; the name; and the rich text box on the RTF remarks.
        /// </summary>
        private void SetUpHeaderFields()
        {
            m_txtDate.p_eTextFieldType = ETextFieldType.eDate;
            m_txtDateEx.p_eTextFieldType = ETextFieldType.eDateEx;
            // Only the masked date field gets its own format; the other two date fields keep their
            // default.
            m_txtDateEx.OverrideDefaultDateTimeFormat("yyyy-MM-dd", "0000-00-00");
            m_txtDateTime.p_eTextFieldType = ETextFieldType.eDateTime;

            CTextField[] arrFields = new CTextField[] { m_txtDate, m_txtDateEx, m_txtDateTime, m_txtCountry, m_txtCity, m_txtName };
            // First pass gives all six fields their table, message channel and error provider;
            // binding waits for the second pass, after country and city also have their metadata
            // and the country its dictionary.
            foreach (CTextField txtField in arrFields)
            {
                txtField.p_sTableCode = CExampleDataSource.def_sHeader;
                txtField.RegisterMessgageChannel(m_oMessageChannel);
                txtField.SetErrorProvider(new CErrorProvider(m_oErrorProvider));
            }
            CExampleFieldConfiguration oFieldConfiguration = new CExampleFieldConfiguration();
            // Both fields read the same configuration group; the city gets no dictionary here.
            m_txtCountry.FieldsConfiguration(oFieldConfiguration, CExampleFieldConfiguration.def_sConfigGroup);
            m_txtCity.FieldsConfiguration(oFieldConfiguration, CExampleFieldConfiguration.def_sConfigGroup);
            // The dictionary is built over the countries table of the shared data source.
            m_txtCountry.SetDictionaryData(null, new CExampleDictionary(m_oDataSource.GetDataTable(CExampleDataSource.def_sCountries)));
            // Every country change runs OnCountry_Changed, which empties the city.
            m_txtCountry.AddChangeNotification(OnCountry_Changed);
            foreach (CTextField txtField in arrFields)
            {
                txtField.Bind(m_oDataSource);
            }

            m_rtbNotes.p_sTableCode = CExampleDataSource.def_sHeader;
            // The field code is set here because the notes box does not go through InitTextField.
            m_rtbNotes.p_sFieldCode = "REMARKS";
            m_rtbNotes.Bind(m_oDataSource);
        }

        /// <summary>
        /// The grid's typed columns over the ITEMS table, its validation, delete condition,
        /// button click and selection mode.
        /// </summary>
        private void SetUpGrid()
        {
            m_oStateImages.ImageSize = new Size(12, 12);
            // One solid 12x12 bitmap per state, matching the list's image size; added green,
            // orange, red, they take list positions 0, 1 and 2.
            foreach (Color colState in new Color[] { Color.Green, Color.Orange, Color.Red })
            {
                Bitmap bmpState = new Bitmap(12, 12);
                // The Graphics is disposed after painting; the bitmap itself stays with the image
                // list.
                using (Graphics oGraphics = Graphics.FromImage(bmpState))
                {
                    oGraphics.Clear(colState);
                }
                m_oStateImages.Images.Add(bmpState);
            }
            // Registered under the key "STATE", the same name as the image column added below.
            m_dgrItems.RegisterImageList("STATE", m_oStateImages, CControlsExEnum.EDataGridImageColumnDrawOption.eNoResize);

            // Only CODE gets a pattern: "A12" passes it, "A-12" fails on the hyphen.
            AddColumn("CODE", 70, CDataGridTableStyleEx.EDataGridColumnType.eText, true, "^[A-Za-z0-9]+$");
            AddColumn("NAME", 140, CDataGridTableStyleEx.EDataGridColumnType.eText, true, null);
            AddColumn("DATE", 110, CDataGridTableStyleEx.EDataGridColumnType.eDateTime, false, null);
            AddColumn("ACTIVE", 50, CDataGridTableStyleEx.EDataGridColumnType.eBool, false, null);
            AddColumn("DETAILS", 120, CDataGridTableStyleEx.EDataGridColumnType.eButtonText, false, null);
            AddColumn("STATE", 50, CDataGridTableStyleEx.EDataGridColumnType.eImage, false, null);

            m_dgrItems.p_delDataGridButtonTextFieldClickHandler += OnItems_ButtonClicked;
            // The delete condition is assigned, not added, so it replaces any earlier one.
            m_dgrItems.p_delExternalDeleteConditionFulfilled = OnItems_DeleteCondition;
            m_dgrItems.p_delDataColumnChanged_AfterValidation += OnItems_ColumnChanged;
            m_dgrItems.p_bAllowInsertMode = true;
            // Read-only to start with; SetUpModes opens it for edit and selection modes.
            m_dgrItems.p_bReadOnly = true;
            // Applied after all six SetColumnStyle calls and before Bind.
            m_dgrItems.ApplyColumnStyles();
            m_dgrItems.ResourceConfiguration(m_oResourceManager);
            m_dgrItems.RegisterMessgageChannel(m_oMessageChannel);
            m_dgrItems.p_eBindingDataSourceType = CControlsExEnum.EBindingDataSourceType.eTable;
            m_dgrItems.p_sDataMember = CExampleDataSource.def_sItems;
            m_dgrItems.Bind(m_oDataSource);
        }

        private void AddColumn(string i_sColumn, int i_nWidth, CDataGridTableStyleEx.EDataGridColumnType i_eType,
                               bool i_bRequired, string i_sRegEx)
        {
            // Only CODE is flagged for unique values, which goes with the "already used" message.
            bool bCode = i_sColumn == "CODE";
            // The header resource id is the common prefix plus the column name, e.g.
            // def_sDefaultColumnHeaderResourceId followed by "DATE" for the date column.
            m_dgrItems.SetColumnStyle(i_sColumn, CDataGrid.def_sDefaultColumnHeaderResourceId + i_sColumn, "", i_nWidth,
                false, false, true, HorizontalAlignment.Left, i_eType, CExampleDataSource.def_sItems, i_sColumn,
                i_bRequired, null, false, null, null,
                "A value is required", bCode, "The code is already used", i_sRegEx, "Letters and digits only", 0);
        }

        /// <summary>
        /// Per mode: view is read-only, edit makes name and grid editable and the name required
        /// (with its label saying so), selection locks the data columns and the name.
        /// </summary>
        private void SetUpModes()
        {
            // Read-only is set before RetrieveDefaultAttribs, and the per-mode values below are
            // set after it.
            m_txtName.p_bReadOnly = true;
            m_txtName.RetrieveDefaultAttribs();
            m_txtName[def_nModeEdit, EAttrib.eReadOnly] = false;
            m_txtName[def_nModeEdit, EAttrib.eRequiredValue] = true;
            m_txtName[def_nModeEdit, EAttrib.eLabel] = m_txtName.p_sLabel + " *";
            // In selection mode the name is disabled rather than made read-only.
            m_txtName[def_nModeSelect, EAttrib.eEnabled] = false;

            m_dgrItems.RetrieveDefaultAttribs();
            m_dgrItems[def_nModeEdit, EAttrib.eReadOnly] = false;
            // Selection mode unlocks the grid as a whole, but the loop relocks every data column,
            // leaving STATE as the only column not locked.
            m_dgrItems[def_nModeSelect, EAttrib.eReadOnly] = false;
            foreach (string sColumn in new string[] { "CODE", "NAME", "DATE", "ACTIVE", "DETAILS" })
            {
                m_dgrItems[sColumn, def_nModeSelect, EAttrib.eReadOnly] = true;
            }
            // Example: a CODE header of "Code" in view mode reads "Code *" in edit mode.
            m_dgrItems["CODE", def_nModeEdit, EAttrib.eLabel] = m_dgrItems["CODE", def_nModeView, EAttrib.eLabel] + " *";
            m_dgrItems["NAME", def_nModeEdit, EAttrib.eLabel] = m_dgrItems["NAME", def_nModeView, EAttrib.eLabel] + " *";

            m_rtbNotes.ReadOnly = true;
            m_rtbNotes.RetrieveDefaultAttribs();
            m_rtbNotes[def_nModeEdit, EAttrib.eReadOnly] = false;
        }

        /// <summary>
        /// Static items with ids and resource captions, and the dynamic items of the caller.
        /// </summary>
        private void SetUpMenu()
        {
            m_mnuMain.SetConfigurationResx(new CMainMenuEx.CMenuItemInfo[] {
                new CMainMenuEx.CMenuItemInfo(m_mnuFile, def_nMenuFile, "IDS_MENU_FILE"),
                new CMainMenuEx.CMenuItemInfo(m_mnuValidate, def_nMenuValidate, "IDS_MENU_VALIDATE"),
                new CMainMenuEx.CMenuItemInfo(m_mnuExit, def_nMenuExit, "IDS_MENU_EXIT") });
            // Every dynamic item's click goes to OnDynamicMenu_Click, which tells the items apart
            // by their parameters.
            m_mnuMain.SetDynamicMenuClickedEvent(OnDynamicMenu_Click);

            CMenuDynamicConfig oDynamicMenu = new CMenuDynamicConfig();
            // The two report items share one id and differ only in sub-id, so calls that change
            // one of them must give both.
            oDynamicMenu.AddNode(new string[] { "&Reports", "&Daily" }, new CExampleMenuItemParams(def_nMenuReport, "D"));
            oDynamicMenu.AddNode(new string[] { "&Reports", "&Monthly" }, new CExampleMenuItemParams(def_nMenuReport, "M"));
            oDynamicMenu.AddNode(new string[] { "&Archive" }, new CExampleMenuItemParams(def_nMenuArchive, "A"));

            // The captions come from the resources before the layout file is read: the file keys
            // the items' visibility by the captions GetConfiguartion wrote.
            IConfigurableControl oMenu = m_mnuMain;
            oMenu.PreConfiguration(oDynamicMenu);
            oMenu.ResourceConfiguration(m_oResourceManager);
        }

        #endregion Ustawienia kontrolek

        #region Tryb formatki

        /// <summary>
        /// Switches every mode-dependent control; the selection mode adds the grid's check-box
        /// column, single or multiple as the radio button says.
        /// </summary>
        private void SetFormMode(int i_nMode)
        {
            // Depends only on the Select many button: checked gives eUnspecified, otherwise
            // eSingle, whatever the mode.
            m_dgrItems.p_eInsertMode = m_rbnSelectMany.Checked ? CDataGrid.EInsertMode.eUnspecified : CDataGrid.EInsertMode.eSingle;
            // Rows can be deleted only in edit mode.
            m_dgrItems.p_bAllowDelete = i_nMode == def_nModeEdit;
            m_txtName.ChangeMode(i_nMode);
            m_dgrItems.ChangeMode(i_nMode);
            m_rtbNotes.ChangeMode(i_nMode);
            // Only the menu item is switched here; the Validate button is left usable in every
            // mode.
            m_mnuMain.ChangeMenuItemEnbledState(def_nMenuValidate, i_nMode == def_nModeEdit);
            // Only the monthly report item is disabled in selection mode; the daily one is not
            // touched.
            m_mnuMain.ChangeDynamicMenuItemEnbledState(def_nMenuReport, "M", i_nMode != def_nModeSelect);
        }

        private void OnMode_CheckedChanged(object i_oSender, EventArgs i_oArgs)
        {
            CRadioButton rbnMode = (CRadioButton)i_oSender;
            // A switch between radio buttons also raises CheckedChanged on the button being
            // cleared; returning early keeps SetFormMode to one call per switch.
            if (!rbnMode.Checked)
            {
                return;
            }
            if (rbnMode == m_rbnView)
            {
                SetFormMode(def_nModeView);
            }
            else if (rbnMode == m_rbnEdit)
            {
                SetFormMode(def_nModeEdit);
            }
            else
            {
                // Both selection buttons land here; SetFormMode tells single from multiple by
                // m_rbnSelectMany.
                SetFormMode(def_nModeSelect);
            }
        }

        #endregion Tryb formatki

        #region Układ z pliku XML

        /// <summary>
        /// Each configurable control reads its element (by name) of the layout file.
        /// </summary>
        private void LoadLayout()
        {
            // Without a file the layout stays as InitializeComponent built it.
            if (!File.Exists(m_sLayoutFile))
            {
                return;
            }
            XmlDocument xmlLayout = new XmlDocument();
            xmlLayout.Load(m_sLayoutFile);
            foreach (Control ctrControl in GetLayoutControls())
            {
                // The XPath matches a control element whose name attribute equals the Name given
                // in InitializeComponent.
                XmlNode xmlNode = xmlLayout.DocumentElement.SelectSingleNode("control[@name='" + ctrControl.Name + "']");
                if (xmlNode == null)
                {
                    continue;
                }
                CXMLConfigEx oConfig = new CXMLConfigEx(xmlNode);
                // A CTextField is configured through its own Configure, every other control
                // through the interface.
                CTextField txtField = ctrControl as CTextField;
                if (txtField != null)
                {
                    txtField.Configure(oConfig);
                }
                else
                {
                    ((IConfigurableControl)ctrControl).Configure(oConfig);
                }
            }
            // The menu is configured last, after SetUpMenu has loaded its captions.
            XmlNode xmlMenu = xmlLayout.DocumentElement.SelectSingleNode("menu");
            if (xmlMenu != null)
            {
                ((IConfigurableControl)m_mnuMain).Configure(new CXMLConfigEx(xmlMenu));
            }
        }

        /// <summary>
        /// Writes the current layout of every configurable control back to the layout file.
        /// </summary>
        private void SaveLayout()
        {
            // The file is rebuilt from scratch and overwritten, so entries for controls not in
            // GetLayoutControls are not kept.
            XmlDocument xmlLayout = new XmlDocument();
            xmlLayout.AppendChild(xmlLayout.CreateElement("layout"));
            foreach (Control ctrControl in GetLayoutControls())
            {
                CTextField txtField = ctrControl as CTextField;
                XmlDocument xmlControl = txtField != null ? txtField.GetConfiguartion() : ((IConfigurableControl)ctrControl).GetConfiguartion();
                // LoadLayout looks for control elements by their name attribute and for a menu
                // element, so the roots returned here must have those forms for the next start to
                // read them.
                xmlLayout.DocumentElement.AppendChild(xmlLayout.ImportNode(xmlControl.DocumentElement, true));
            }
            XmlDocument xmlMenu = ((IConfigurableControl)m_mnuMain).GetConfiguartion();
            xmlLayout.DocumentElement.AppendChild(xmlLayout.ImportNode(xmlMenu.DocumentElement, true));
            xmlLayout.Save(m_sLayoutFile);
        }

        /// <summary>
        /// The controls the layout file describes; tab pages in their tab control's order.
        /// </summary>
        private Control[] GetLayoutControls()
        {
            // m_rtbNotes, m_tbcPages and the status label are not listed, so their layout is
            // neither read nor saved.
            return new Control[] { m_grpMode, m_rbnView, m_rbnEdit, m_rbnSelectOne, m_rbnSelectMany, m_btnValidate,
                m_txtDate, m_txtDateEx, m_txtDateTime, m_txtCountry, m_txtCity, m_txtName, m_dgrItems,
                m_tabFields, m_tabItems };
        }

        protected override void OnClosed(EventArgs i_oArgs)
        {
            // The layout is written as the view mode shows it, without the labels of other modes.
            m_rbnView.Checked = true;
            // Saved before the base OnClosed runs.
            SaveLayout();
            base.OnClosed(i_oArgs);
        }

        #endregion Układ z pliku XML

        #region Zdarzenia kontrolek

        private void OnCountry_Changed(object i_oSender, string i_sElementId, EventArgs i_oArgs)
        {
            // Clears the city so it cannot stay with a different country.
            m_txtCity.DependencyCleanup(null);
            SetStatus("Country changed to '" + m_txtCountry.Text + "': city cleared");
        }

        private void OnItems_ButtonClicked(object i_oSender, CDataGridButtonTextFieldClickEventArgs i_oArgs)
        {
            // p_nRow is a position in the currency manager's list, i.e. the grid's current view,
            // so the DataRow is taken from the DataRowView at that position rather than from the
            // table by index.
            DataRow drRow = ((DataRowView)((CurrencyManager)BindingContext[m_dgrItems.p_oDataSource]).List[i_oArgs.p_nRow]).Row;
            SetStatus("Button of row " + i_oArgs.p_nRow + ", column " + i_oArgs.p_nColumn + " (" + i_oArgs.p_sMappingName + "): "
                + drRow["CODE"] + " " + drRow[i_oArgs.p_sMappingName]);
        }

        private bool OnItems_DeleteCondition(object i_oSender, DataRow i_drRow, EventArgs i_oArgs)
        {
            // ACTIVE is unboxed as a short: 1 refuses the delete and reports why, any other value
            // allows it.
            if ((short)i_drRow["ACTIVE"] == 1)
            {
                SetStatus("Row " + i_drRow["CODE"] + " is active and cannot be deleted");
                return false;
            }
            SetStatus("Row " + i_drRow["CODE"] + " deleted");
            return true;
        }

        private void OnItems_ColumnChanged(object i_oSender, DataColumnChangeEventArgs i_oArgs)
        {
            // The column error is read after the grid's validation; trimmed, an empty text means
            // the value passed.
            string sError = i_oArgs.Row.GetColumnError(i_oArgs.Column).Trim();
            SetStatus(i_oArgs.Column.ColumnName + ": " + (sError.Length > 0 ? sError : "ok"));
        }

        private void OnValidate_Click(object i_oSender, EventArgs i_oArgs)
        {
            // Ends a pending cell edit first, so the value being typed reaches the row before the
            // grid validates.
            m_dgrItems.AssureEndCurrentEdit();
            // Only name, country and grid are checked; when all return empty strings the sum is
            // empty and the success text is shown.
            string sMessage = m_txtName.Validation() + m_txtCountry.Validation() + m_dgrItems.Validation();
            SetStatus(sMessage.Length > 0 ? sMessage.Trim() : "All values are valid");
        }

        private void OnExit_Click(object i_oSender, EventArgs i_oArgs)
        {
            Close();
        }

        private void OnDynamicMenu_Click(object i_oSender, EventArgs i_oArgs)
        {
            CMenuItemEx mnuItem = (CMenuItemEx)i_oSender;
            // The cast holds because every dynamic item was created with a CExampleMenuItemParams
            // in SetUpMenu.
            CExampleMenuItemParams oParams = (CExampleMenuItemParams)mnuItem.p_oParams;
            if (oParams.p_nMenuItemId == def_nMenuArchive)
            {
                m_bArchive = !m_bArchive;
                m_mnuMain.ChangeDynamicMenuItemCheckedState(def_nMenuArchive, "A", m_bArchive);
            }
            // Ampersands marking access keys are removed, e.g. "&Monthly" shows as "Monthly".
            SetStatus("Menu item '" + mnuItem.Text.Replace("&", "") + "' (id " + oParams.p_nMenuItemId + ", sub-id "
                + oParams.GetMenuItemSubId() + ")");
        }

        private void SetStatus(string i_sText)
        {
            m_lblStatus.Text = i_sText;
        }

        #endregion Zdarzenia kontrolek

        #region Układ formatki

        /// <summary>
        /// Creates the controls and their fixed positions and attaches the menu, button and
        /// radio-button handlers; the data-related setup is done afterwards by the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            m_mnuMain = new CMainMenuEx();
            m_mnuFile = new MenuItem("File");
            m_mnuValidate = new MenuItem("Validate", OnValidate_Click);
            m_mnuExit = new MenuItem("Exit", OnExit_Click);
            m_grpMode = new CGroupBox();
            m_rbnView = new CRadioButton();
            m_rbnEdit = new CRadioButton();
            m_rbnSelectOne = new CRadioButton();
            m_rbnSelectMany = new CRadioButton();
            m_btnValidate = new CButton();
            m_tbcPages = new TabControl();
            m_tabFields = new CTabPage();
            m_tabItems = new CTabPage();
            m_txtDate = new CTextField();
            m_txtDateEx = new CTextField();
            m_txtDateTime = new CTextField();
            m_txtCountry = new CTextField();
            m_txtCity = new CTextField();
            m_txtName = new CTextField();
            m_dgrItems = new CDataGrid();
            m_rtbNotes = new CRichTextBox();
            m_lblStatus = new Label();

            SuspendLayout();

            m_mnuFile.MenuItems.AddRange(new MenuItem[] { m_mnuValidate, m_mnuExit });
            m_mnuMain.MenuItems.Add(m_mnuFile);

            m_rbnView.Checked = true;
            InitRadioButton(m_rbnView, "m_rbnView", "View", 10);
            InitRadioButton(m_rbnEdit, "m_rbnEdit", "Edit", 120);
            InitRadioButton(m_rbnSelectOne, "m_rbnSelectOne", "Select one", 230);
            InitRadioButton(m_rbnSelectMany, "m_rbnSelectMany", "Select many", 340);
            m_grpMode.Name = "m_grpMode";
            m_grpMode.Text = "Form mode";
            m_grpMode.Location = new Point(8, 4);
            m_grpMode.Size = new Size(460, 46);
            m_grpMode.Controls.AddRange(new Control[] { m_rbnView, m_rbnEdit, m_rbnSelectOne, m_rbnSelectMany });

            m_btnValidate.Name = "m_btnValidate";
            m_btnValidate.Text = "Validate";
            m_btnValidate.Location = new Point(480, 18);
            m_btnValidate.Size = new Size(100, 26);
            m_btnValidate.Click += OnValidate_Click;

            InitTextField(m_txtDate, "m_txtDate", "Valid from", "VALID_FROM", 12);
            InitTextField(m_txtDateEx, "m_txtDateEx", "Delivery", "DELIVERY", 40);
            InitTextField(m_txtDateTime, "m_txtDateTime", "Created", "CREATED", 68);
            InitTextField(m_txtCountry, "m_txtCountry", "COUNTRY", "COUNTRY", 108);
            InitTextField(m_txtCity, "m_txtCity", "CITY", "CITY", 136);
            InitTextField(m_txtName, "m_txtName", "Name", "NAME", 176);

            m_tabFields.Name = "m_tabFields";
            m_tabFields.Text = "Fields";
            m_rtbNotes.Name = "m_rtbNotes";
            m_rtbNotes.Location = new Point(12, 210);
            m_rtbNotes.Size = new Size(500, 100);
            m_tabFields.Controls.AddRange(new Control[] { m_txtDate, m_txtDateEx, m_txtDateTime, m_txtCountry, m_txtCity, m_txtName, m_rtbNotes });

            m_dgrItems.Name = "m_dgrItems";
            m_dgrItems.Location = new Point(8, 8);
            m_dgrItems.Size = new Size(760, 370);
            m_tabItems.Name = "m_tabItems";
            m_tabItems.Text = "Items";
            m_tabItems.Controls.Add(m_dgrItems);

            m_tbcPages.Name = "m_tbcPages";
            m_tbcPages.Location = new Point(8, 56);
            m_tbcPages.Size = new Size(784, 420);
            m_tbcPages.Controls.Add(m_tabFields);
            m_tbcPages.Controls.Add(m_tabItems);

            m_lblStatus.Name = "m_lblStatus";
            m_lblStatus.Location = new Point(8, 482);
            m_lblStatus.Size = new Size(784, 60);

            ClientSize = new Size(800, 548);
            Controls.AddRange(new Control[] { m_grpMode, m_btnValidate, m_tbcPages, m_lblStatus });
            Menu = m_mnuMain;
            Name = "CControlsExampleForm";
            Text = "Common controls example";

            ResumeLayout(false);
        }

        private void InitRadioButton(CRadioButton i_rbnButton, string i_sName, string i_sText, int i_nX)
        {
            i_rbnButton.Name = i_sName;
            i_rbnButton.Text = i_sText;
            i_rbnButton.Location = new Point(i_nX, 18);
            i_rbnButton.Size = new Size(105, 22);
            // All four mode buttons share one handler.
            i_rbnButton.CheckedChanged += OnMode_CheckedChanged;
        }

        /// <summary>
        /// Fields sit in one column at x 12, 360 wide with 130 of that for the label; only the Y
        /// position differs.
        /// </summary>
        private static void InitTextField(CTextField i_txtField, string i_sName, string i_sLabel, string i_sFieldCode, int i_nY)
        {
            i_txtField.Name = i_sName;
            i_txtField.p_sLabel = i_sLabel;
            i_txtField.p_sFieldCode = i_sFieldCode;
            i_txtField.Location = new Point(12, i_nY);
            i_txtField.Size = new Size(360, 19);
            i_txtField.p_nLabelWidth = 130;
        }

        #endregion Układ formatki
    }
}
