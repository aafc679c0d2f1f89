using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Telviro.Common.CommonControls;
using Telviro.Common.CommonControls.Base;
using Telviro.Common.CommonControls.Controls;
using Telviro.Common.Layers.UserInterface.BaseForm;
using Telviro.Interfaces.Common.Components.Messages;

namespace Telviro.Ej.EjViewer
{
    /// <summary>
    /// Form of the viewer's main window: a menu with every printer command and a grid that lists
    /// each command's result.
    /// </summary>
    public class CUIG_EjViewerMain : CUIG_BaseForm
    {
        #region Typy
        /// <summary>
        /// The menu's commands; each value is its menu item id, its name gives the resource id
        /// "IDS_Menu_" + name without the leading 'e'.
        /// </summary>
        public enum ECommand
        {
            eConnect = 1,
            eCloseConnection,
            ePrinterDetection,
            eReadSerial,
            eReadModel,
            eVerifyChecksum,
            eVerifyDayChecksum,
            eVerifyPrintoutStart,
            eExit
        }

        public delegate void DCommandSelected(ECommand i_eCommand);
        #endregion Typy

        #region Pola
        public const string def_sResultsTable = "Results";
        public const string def_sColumnNo = "No";
        public const string def_sColumnCommand = "Command";
        public const string def_sColumnResult = "Result";
        public const string def_sColumnResponse = "Response";
        public const string def_sColumnDescription = "Description";
        public const string def_sColumnValues = "Values";

        /// <summary>
        /// Commands after which the menu has a separator.
        /// </summary>
        private static readonly ECommand[] def_arrSeparatorAfter = { ECommand.eCloseConnection, ECommand.eReadModel, ECommand.eVerifyPrintoutStart };

        private readonly CMainMenuEx m_mnuMain;
        private readonly CDataGrid m_dgrResults;
        private readonly DataTable m_dtResults;
        #endregion Pola

        #region Konstruktor
        public CUIG_EjViewerMain(IMessageChannel i_oMessageChannel)
            : base(null, i_oMessageChannel)
        {
            Name = "CUIG_EjViewerMain";
            Text = "EjViewer - electronic journal viewer";
            Icon = new Icon(typeof(CUIG_EjViewerMain).Assembly.GetManifestResourceStream("App.ico"));
            ClientSize = new Size(1000, 500);
            StartPosition = FormStartPosition.CenterScreen;

            CResourceManager_EjViewer oResourceManager = new CResourceManager_EjViewer();
            m_mnuMain = CreateMenu(oResourceManager);
            Menu = m_mnuMain;

            m_dtResults = new DataTable(def_sResultsTable);
            m_dtResults.Columns.Add(def_sColumnNo, typeof(int));
            // The results are only listed: the grid offers no new row (and edits none while empty).
            m_dtResults.DefaultView.AllowNew = false;
            m_dgrResults = new CDataGrid();
            m_dgrResults.Name = "m_dgrResults";
            m_dgrResults.Dock = DockStyle.Fill;
            m_dgrResults.p_sDataMember = def_sResultsTable;
            m_dgrResults.p_eBindingDataSourceType = CControlsExEnum.EBindingDataSourceType.eTable;
            SetColumn(oResourceManager, def_sColumnNo, 35);
            SetColumn(oResourceManager, def_sColumnCommand, 130);
            SetColumn(oResourceManager, def_sColumnResult, 100);
            SetColumn(oResourceManager, def_sColumnResponse, 125);
            SetColumn(oResourceManager, def_sColumnDescription, 250);
            SetColumn(oResourceManager, def_sColumnValues, 360);
            m_dgrResults.ApplyColumnStyles();
            m_dgrResults.p_bCaptionVisible = false;
            m_dgrResults.p_bReadOnly = true;
            m_dgrResults.p_bEnableSorting = true;
            m_dgrResults.RegisterMessgageChannel(i_oMessageChannel);
            Controls.Add(m_dgrResults);
            m_dgrResults.Bind(new CEjDataSource(m_dtResults));
        }
        #endregion Konstruktor

        #region Właściwości
        /// <summary>
        /// Raised when a command is chosen from the menu.
        /// </summary>
        public event DCommandSelected p_delCommandSelected;

        /// <summary>
        /// The grid's table: one row per command run.
        /// </summary>
        public DataTable p_dtResults
        {
            get { return m_dtResults; }
        }

        public CDataGrid p_dgrResults
        {
            get { return m_dgrResults; }
        }
        #endregion Właściwości

        #region Metody
        /// <summary>
        /// Lists a command's outcome as the grid's next row.
        /// </summary>
        public void AddResult(string i_sCommand, object i_oResultCode, object i_oResponseCode, string i_sDescription, string i_sValues)
        {
            // Mono's grid fails on the first row added to its empty list, so the grid takes it
            // through a new binding.
            bool bFirstRow = m_dtResults.Rows.Count == 0;
            if (bFirstRow)
            {
                m_dgrResults.Unbind();
            }
            m_dtResults.Rows.Add(m_dtResults.Rows.Count + 1, i_sCommand, i_oResultCode.ToString(), i_oResponseCode.ToString(),
                i_sDescription, i_sValues);
            if (bFirstRow)
            {
                m_dgrResults.Bind(new CEjDataSource(m_dtResults));
            }
        }

        /// <summary>
        /// The menu item of a command.
        /// </summary>
        public MenuItem GetMenuItem(ECommand i_eCommand)
        {
            foreach (MenuItem oItem in m_mnuMain.MenuItems[0].MenuItems)
            {
                if (i_eCommand.Equals(oItem.Tag))
                {
                    return oItem;
                }
            }
            return null;
        }
        #endregion Metody

        #region Metody pomocnicze
        /// <summary>
        /// One top menu "Printer" with every command; the captions come from the resources.
        /// </summary>
        private CMainMenuEx CreateMenu(CResourceManager_EjViewer i_oResourceManager)
        {
            CMainMenuEx mnuMain = new CMainMenuEx();
            mnuMain.p_bIsDynamicMenu = false;
            MenuItem mnuPrinter = new MenuItem();
            mnuMain.MenuItems.Add(mnuPrinter);

            List<CMainMenuEx.CMenuItemInfo> lstItemInfo = new List<CMainMenuEx.CMenuItemInfo>();
            lstItemInfo.Add(new CMainMenuEx.CMenuItemInfo(mnuPrinter, 0, "IDS_Menu_Printer"));
            foreach (ECommand eCommand in Enum.GetValues(typeof(ECommand)))
            {
                MenuItem mnuCommand = new MenuItem();
                mnuCommand.Tag = eCommand;
                mnuCommand.Click += OnMenuCommand_Click;
                mnuPrinter.MenuItems.Add(mnuCommand);
                lstItemInfo.Add(new CMainMenuEx.CMenuItemInfo(mnuCommand, (int)eCommand, GetMenuResourceId(eCommand)));
                if (Array.IndexOf(def_arrSeparatorAfter, eCommand) >= 0)
                {
                    mnuPrinter.MenuItems.Add("-");
                }
            }
            mnuMain.SetConfigurationResx(lstItemInfo.ToArray());
            ((IConfigurableControl)mnuMain).ResourceConfiguration(i_oResourceManager);
            return mnuMain;
        }

        public static string GetMenuResourceId(ECommand i_eCommand)
        {
            return "IDS_Menu_" + i_eCommand.ToString().Substring(1);
        }

        private void SetColumn(CResourceManager_EjViewer i_oResourceManager, string i_sColumn, int i_nWidth)
        {
            if (!m_dtResults.Columns.Contains(i_sColumn))
            {
                m_dtResults.Columns.Add(i_sColumn, typeof(string));
            }
            m_dgrResults.SetColumnStyle(i_sColumn, i_oResourceManager.GetResourceString("IDS_Column_" + i_sColumn), "", i_nWidth,
                true, false, true, HorizontalAlignment.Left, CDataGridTableStyleEx.EDataGridColumnType.eText,
                def_sResultsTable, i_sColumn, false, null, false, null, null);
        }

        private void OnMenuCommand_Click(object i_oSender, EventArgs i_oArgs)
        {
            if (p_delCommandSelected != null)
            {
                p_delCommandSelected((ECommand)((MenuItem)i_oSender).Tag);
            }
        }
        #endregion Metody pomocnicze
    }
}
