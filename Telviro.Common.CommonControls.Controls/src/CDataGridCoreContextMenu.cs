/*
 * Builds a WinForms context menu with five fixed items: sort ascending, sort descending, quick
 * search, and select all and unselect all for the insert column. Their captions are loaded from
 * resources once per type. Clicks are not handled here; they are forwarded to delegates and events
 * set by the owner, with this menu passed as sender. Two flags show or hide the sort pair and the
 * insert-column pair. A caller-supplied list of extra items is appended after the fixed ones,
 * replacing any extras added earlier.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace Telviro.Common.CommonControls.Controls
{
    internal class CDataGridCoreContextMenu : System.Windows.Forms.ContextMenu
    {
        #region private member variables
        /// <summary> 
        /// sets private member m_bEnableSorting to set the value to make menu visible or invisible
        /// set by CDataGridCore
        /// </summary>
        private bool m_bEnableSorting = true;

        private MenuItem m_mueSortAscending;
        private MenuItem m_mueSortDescending;
        private MenuItem m_mueQuickSearch;
        private MenuItem m_mueSelectAll_InsertColumn;
        private MenuItem m_mueUnSelectAll_InsertColumn;
        /// <summary>
        /// Starts false, and Ctor_Init applies it, so both insert-column items begin hidden.
        /// </summary>
        private bool m_bEnableSelects_InsertColumn = false;


        /// <summary>
        /// Holds the five fixed items so that BuildContextMenu can tell them apart from the extras
        /// it has to remove.
        /// </summary>
        private ArrayList m_alDefaultContextMenuItems;
        /// <summary>
        /// Extra items appended after the fixed ones; null means there are none.
        /// </summary>
        private ArrayList m_alAdditionalContextMenuItems = null;


        /// <summary>
        /// These initializers only hold resource key names. The static constructor below replaces
        /// each one with its localized caption before any instance is built, so Ctor_Init always
        /// sees the captions.
        /// </summary>
        private static readonly string def_sContextMenuItem_SortAscending = "IDS_CDataGridCore_ContextMenuItem_SortAscending";
        private static readonly string def_sContextMenuItem_SortDescending = "IDS_CDataGridCore_ContextMenuItem_SortDescending";
        private static readonly string def_sContextMenuItem_QuickSearch = "IDS_CDataGridCore_ContextMenuItem_QuickSearch";
        private static readonly string def_sContextMenuItem_SelectAll_InsertColumn = "IDS_CDataGridCore_ContextMenuItem_SelectAll_InsertColumn";
        private static readonly string def_sContextMenuItem_UnSelectAll_InsertColumn = "IDS_CDataGridCore_ContextMenuItem_UnSelectAll_InsertColumn";


        #endregion private member variables

        /// <summary>
        /// Readonly static fields may be assigned here. If GetResourceString throws, the failure
        /// surfaces as a TypeInitializationException the first time the class is used.
        /// </summary>
        static CDataGridCoreContextMenu()
        {
            CControlsResourceManager lResourceMgr = new CControlsResourceManager();

            def_sContextMenuItem_SortAscending = lResourceMgr.GetResourceString("IDS_CDataGridCore_ContextMenuItem_SortAscending");
            def_sContextMenuItem_SortDescending = lResourceMgr.GetResourceString("IDS_CDataGridCore_ContextMenuItem_SortDescending");
            def_sContextMenuItem_QuickSearch = lResourceMgr.GetResourceString("IDS_CDataGridCore_ContextMenuItem_QuickSearch");
            def_sContextMenuItem_SelectAll_InsertColumn = lResourceMgr.GetResourceString("IDS_CDataGridCore_ContextMenuItem_SelectAll_InsertColumn");
            def_sContextMenuItem_UnSelectAll_InsertColumn = lResourceMgr.GetResourceString("IDS_CDataGridCore_ContextMenuItem_UnSelectAll_InsertColumn");
        }

        #region public vars
        #endregion public vars

        #region constructor, destructor
        internal CDataGridCoreContextMenu()
        {
            Ctor_Init();
        }
        #endregion constructor, destructor

        #region interface
        /// <summary>
        /// Backing store for the quick-search callback. The property below assigns it, so a new
        /// value replaces the previous one rather than being added to it.
        /// </summary>
        private event DQuickSearchFormPopUpActivatedHandler m_delQuickSearch = null;
        internal DQuickSearchFormPopUpActivatedHandler p_delQuickSearch
        {
            get
            {
                return m_delQuickSearch;
            }
            set
            {
                m_delQuickSearch = value;
            }
        }

        /// <summary>
        /// Backing store for the sort callback, set the same way. The bool passed on each call is
        /// true for ascending and false for descending.
        /// </summary>
        private event DSortOrderChangeActivatedHandler m_delSortOrderChanged = null;
        internal DSortOrderChangeActivatedHandler p_delSortOrderChanged
        {
            get
            {
                return m_delSortOrderChanged;
            }
            set
            {
                m_delSortOrderChanged = value;
            }
        }

        #region events

        /// <summary>
        /// Raised by the insert-column select all and unselect all items; each holds the handler
        /// last supplied through the matching event below.
        /// </summary>
        private event EventHandler m_delSelectAll_InsertColumn = null;
        private event EventHandler m_delUnSelectAll_InsertColumn = null;

        internal event EventHandler p_delSelectAll_InsertColumn
        {
            add
            {
                m_delSelectAll_InsertColumn = value;
            }
            remove
            {
                m_delSelectAll_InsertColumn = null;
            }
        }

        internal event EventHandler p_delUnSelectAll_InsertColumn
        {
            add
            {
                m_delUnSelectAll_InsertColumn = value;
            }
            remove
            {
                m_delUnSelectAll_InsertColumn = null;
            }
        }

        /// <summary>
        /// The setter acts only on a real change, and then shows or hides both sort items together.
        /// </summary>
        public bool p_bEnableSorting
        {
            get
            {
                return m_bEnableSorting;
            }

            set
            {
                if (m_bEnableSorting != value)
                {
                    m_bEnableSorting = value;
                    OnEnableSortingChanged();
                }
            }
        }
        /// <summary>
        /// Same pattern as sorting, applied to the two insert-column items.
        /// </summary>
        public bool p_bEnableSelects_InsertColumn
        {
            get
            {
                return m_bEnableSelects_InsertColumn;
            }

            set
            {
                if (m_bEnableSelects_InsertColumn != value)
                {
                    m_bEnableSelects_InsertColumn = value;
                    OnEnableSelects_InsertColumnChanged();
                }
            }
        }

        internal delegate void DQuickSearchFormPopUpActivatedHandler(object i_oSender, EventArgs i_oArgs);
        internal delegate void DSortOrderChangeActivatedHandler(object i_oSender, bool i_bAscending, EventArgs i_oArgs);

        /// <summary>
        /// Setting this rebuilds the menu at once: earlier extras are removed and the new list's
        /// items are appended in order. Every element must be a MenuItem, or the cast in
        /// BuildContextMenu's loop throws InvalidCastException. Changing the list afterwards does
        /// not touch the menu until the property is set again.
        /// </summary>
        public ArrayList p_oAdditionalContextMenuItems
        {
            get
            {
                return m_alAdditionalContextMenuItems;
            }
            set
            {
                m_alAdditionalContextMenuItems = value;
                BuildContextMenu();
            }
        }
        #endregion

        #endregion interface

        #region private/protected methods
        /// <summary>
        /// The order here sets the on-screen order of the fixed items. Every fixed item must also
        /// go into m_alDefaultContextMenuItems, or BuildContextMenu will treat it as an extra and
        /// remove it.
        /// </summary>
        private void Ctor_Init()
        {
            m_mueSortAscending = new MenuItem(def_sContextMenuItem_SortAscending);
            m_mueSortAscending.Click += new System.EventHandler(OnMueSortAscending_Click);
            this.MenuItems.Add(m_mueSortAscending);

            m_mueSortDescending = new MenuItem(def_sContextMenuItem_SortDescending);
            m_mueSortDescending.Click += new System.EventHandler(OnMueSortDescending_Click);
            this.MenuItems.Add(m_mueSortDescending);

            m_mueQuickSearch = new MenuItem(def_sContextMenuItem_QuickSearch);
            m_mueQuickSearch.Click += new System.EventHandler(OnMueQuickSearch_Click);
            this.MenuItems.Add(m_mueQuickSearch);

            m_mueSelectAll_InsertColumn = new MenuItem(def_sContextMenuItem_SelectAll_InsertColumn);
            m_mueSelectAll_InsertColumn.Click += new System.EventHandler(OnMueSelectAll_InsertColumn_Click);
            this.MenuItems.Add(m_mueSelectAll_InsertColumn);

            m_mueUnSelectAll_InsertColumn = new MenuItem(def_sContextMenuItem_UnSelectAll_InsertColumn);
            m_mueUnSelectAll_InsertColumn.Click += new System.EventHandler(OnMueUnSelectAll_InsertColumn_Click);
            this.MenuItems.Add(m_mueUnSelectAll_InsertColumn);

            m_alDefaultContextMenuItems = new ArrayList(5);
            m_alDefaultContextMenuItems.Add(m_mueSortAscending);
            m_alDefaultContextMenuItems.Add(m_mueSortDescending);
            m_alDefaultContextMenuItems.Add(m_mueQuickSearch);
            m_alDefaultContextMenuItems.Add(m_mueSelectAll_InsertColumn);
            m_alDefaultContextMenuItems.Add(m_mueUnSelectAll_InsertColumn);

            // Only the insert-column pair needs applying now. The sort pair is already visible,
            // which matches m_bEnableSorting starting as true.
            OnEnableSelects_InsertColumnChanged();
        }

        private void BuildContextMenu()
        {
            // Removal happens in a second pass because removing from MenuItems while enumerating
            // it would invalidate the enumerator.
            ArrayList alDeleteContextMenuItems = new ArrayList();
            foreach (MenuItem oItem in this.MenuItems)
            {
                if (m_alDefaultContextMenuItems.Contains(oItem) == false)
                {
                    alDeleteContextMenuItems.Add(oItem);
                }
            }
            foreach (MenuItem oItem in alDeleteContextMenuItems)
            {
                this.MenuItems.Remove(oItem);
            }

            // With null the menu keeps just the five fixed items. For example, extras A and B
            // followed by a new list holding only C leaves the fixed five, then C.
            if (m_alAdditionalContextMenuItems == null) return;
            foreach (MenuItem oItem in m_alAdditionalContextMenuItems)
            {
                this.MenuItems.Add(oItem);
            }
        }
        #endregion private/protected methods

        #region event handlings

        #region context menu
        private void OnMueSortAscending_Click(object i_oSender, System.EventArgs i_oArgs)
        {
            // The check reads the backing field, but the call goes through the property, which
            // returns that same delegate.
            if (m_delSortOrderChanged != null)
            {
                p_delSortOrderChanged(this, true, System.EventArgs.Empty);
            }
        }

        private void OnMueSortDescending_Click(object i_oSender, System.EventArgs i_oArgs)
        {
            if (m_delSortOrderChanged != null)
            {
                p_delSortOrderChanged(this, false, System.EventArgs.Empty);
            }
        }

        private void OnMueQuickSearch_Click(object i_oSender, System.EventArgs i_oArgs)
        {
            if (m_delQuickSearch != null)
            {
                p_delQuickSearch(this, System.EventArgs.Empty);
            }
        }
        #endregion

        #region select all - unselect all (number rows)
        private void OnMueSelectAll_InsertColumn_Click(object i_oSender, System.EventArgs i_oArgs)
        {
            if (m_delSelectAll_InsertColumn != null)
            {
                m_delSelectAll_InsertColumn(this, System.EventArgs.Empty);
            }
        }

        private void OnMueUnSelectAll_InsertColumn_Click(object i_oSender, System.EventArgs i_oArgs)
        {
            if (m_delUnSelectAll_InsertColumn != null)
            {
                m_delUnSelectAll_InsertColumn(this, System.EventArgs.Empty);
            }
        }
        #endregion

        /// <summary>
        /// Both sort items are set from one flag, so they are always shown or hidden as a pair.
        /// </summary>
        private void OnEnableSortingChanged()
        {
            m_mueSortAscending.Visible = m_bEnableSorting;
            m_mueSortDescending.Visible = m_bEnableSorting;
        }
        private void OnEnableSelects_InsertColumnChanged()
        {
            m_mueSelectAll_InsertColumn.Visible = m_bEnableSelects_InsertColumn;
            m_mueUnSelectAll_InsertColumn.Visible = m_bEnableSelects_InsertColumn;
        }
        #endregion event handlings
    }
}
