using System;
using System.Collections;
using Telviro.Common.Base.CoreUtils;
using Telviro.Common.Base.Utils;
using System.Windows.Forms;
using System.Xml;
using Telviro.Common.CommonControls.Base;
using Telviro.Common.CommonControls.Config;
namespace Telviro.Common.CommonControls.Controls
{
    public class CMainMenuEx : MainMenu, IConfigurableControl
    {

        public class CMenuItemInfo
        {
            private readonly MenuItem m_mueMenuItem;
            private readonly string m_sMenuItemIdResx;
            /// <summary>
            /// -1 is the default id, but the constructor always overwrites it with the id passed
            /// in.
            /// </summary>
            private readonly int m_nMenuItemId = -1;

            /// <summary>
            /// Pairs a static menu item with a numeric id, used for lookups by id, and with a
            /// resource key, used for its caption.
            /// </summary>
            public CMenuItemInfo(MenuItem i_mueMenuItem, int i_nMenuItemId, string i_sMenuItemResxId)
            {
                CUfxAssert.IsNotNull(i_mueMenuItem);
                CUfxAssert.StringNotEmpty(i_sMenuItemResxId);

                m_mueMenuItem = i_mueMenuItem;
                m_nMenuItemId = i_nMenuItemId;
                m_sMenuItemIdResx = i_sMenuItemResxId;
            }

            public void ConfigureMenuItem(CResourceManagerEx i_oResourceManager)
            {
                CUfxAssert.IsNotNull(i_oResourceManager, " Brak ResourceManagera");

                // Overwrites the caption with the localized text. Visibility keys built afterwards
                // use this text.
                string sText = i_oResourceManager.GetResourceString(m_sMenuItemIdResx);
                m_mueMenuItem.Text = sText;

            }

            public int p_nMenuItemId { get { return m_nMenuItemId; } }
            public MenuItem p_mueMenuItem { get { return m_mueMenuItem; } }


        }

        #region Constants

        private const string def_sMenuItemsSeparator = "::";
        private const string def_sSeparator = "-";

        #endregion Constants

        #region Fields
        
        /// <summary>
        /// Jeżeli TRUE to przy konfiguracji zostaną dodane dynamiczne menuItem'y z konfiguracji (bazy danych).
        /// </summary>
        private bool m_bIsDynamicMenu = true;
        /// <summary>
        /// Eventhandler obsługujący kliknięcie w dynamiczne menu utworzone na podstawie bazy danych.
        /// </summary>
        private EventHandler m_delOnClick;
        /// <summary>
        /// Listę dynamicznych opcji menu.
        /// </summary>
        private readonly ArrayList m_alDynamicMenuItems = new ArrayList(10);
        /// <summary>
        /// Zmienna do przechowania wszystkich fizycznych opcji menu
        /// </summary>
        private CMenuItemInfo[] m_oarrMenuItemInfo;
       

        #endregion Fields

        /// <summary>
        /// Flaga określająca czy menu jest poprawne;
        /// </summary>
        private bool m_bIsMenuValid = true;



        /// <summary>
        /// Sprawdzanie czy wszystkie MenuItemy w konfiguracji mają prawidłową konfigurację.
        /// </summary>
        public bool p_bIsMenuValid
        {
            get
            {
                return m_bIsMenuValid;
            }
        }

    
        public void SetConfigurationResx(CMenuItemInfo[] i_oarrMenuConfigResx)
        {
            // The array may be assigned only once. It is the only source for GetMenuItem and for
            // localizing captions in ResourceConfiguration.
            CUfxAssert.IsFirstAssignment_NotNull(m_oarrMenuItemInfo, i_oarrMenuConfigResx);
            m_oarrMenuItemInfo = i_oarrMenuConfigResx;
        }

        /// <summary>
        /// Zmiana stanu Enabled dla opcji menu
        /// </summary>
        /// <param name="i_nMenuItemId"></param>
        /// <param name="i_bEnabled"></param>
        public void ChangeMenuItemEnbledState(int i_nMenuItemId, bool i_bEnabled)
        {

            // An unknown id, or ids not configured yet, leaves the menu unchanged instead of
            // throwing.
            MenuItem oMenuItem = GetMenuItem(i_nMenuItemId);
            if (null == oMenuItem)
            {
                return;
            }

            oMenuItem.Enabled = i_bEnabled;

        }

        /// <summary>
        /// Zmiana Enabled dla dynamicznych opcji menu biorąc po uwagę ich grupę <see cref="CConfigMenuItem"/>,
        /// korzysta z metody <see cref="GetDynamicMenuItems"/>
        /// </summary>
        /// <param name="i_nMenuItemId">Id opcji menu</param>
        /// <param name="i_oMenuItemSubId">Podid dla opcji menu</param>
        /// <param name="i_bEnabled">Flaga mówiąca czy opcja musi być enabled</param>
        public void ChangeDynamicMenuItemEnbledState(int i_nMenuItemId, object i_oMenuItemSubId, bool i_bEnabled)
        {
            CUfxAssert.IsNotNull(i_oMenuItemSubId);

            // If nothing matches, the list is empty and the call does nothing.
            ArrayList alMenuItems = GetDynamicMenuItems(i_nMenuItemId, i_oMenuItemSubId);

            foreach (MenuItem oMenuItem in alMenuItems)
            {  
                oMenuItem.Enabled = i_bEnabled;               
            }

        }

        /// <summary>
        /// Zmiana Checked dla dynamicznych opcji menu biorąc po uwagę ich grupę <see cref="CConfigMenuItem"/>,
        /// korzysta z metody <see cref="GetDynamicMenuItems"/>
        /// </summary>
        /// <param name="i_nMenuItemId">Id opcji menu</param>
        /// <param name="i_oMenuItemSubId">Podid dla opcji menu</param>
        /// <param name="i_bChecked">Flaga mówiąca czy opcja musi być zaznaczona</param>
        public void ChangeDynamicMenuItemCheckedState(int i_nMenuItemId, object i_oMenuItemSubId, bool i_bChecked)
        {
            CUfxAssert.IsNotNull(i_oMenuItemSubId);

            ArrayList alMenuItems = GetDynamicMenuItems(i_nMenuItemId, i_oMenuItemSubId);

            foreach (MenuItem oMenuItem in alMenuItems)
            {
                // Same rule as in CreateMenuItemEx: only top-level items or items with children
                // get RadioCheck and Checked, because a plain leaf set this way could not be
                // unchecked.
                bool bIsMainMenu = null != oMenuItem.Parent as MainMenu;
                bool bIsSubMenu = oMenuItem.IsParent;

                // dodajemy blok ifa, bo jeżeli ustawimy RadioCheck i Checked dla MenuItemów, które nie są
                // MainMenu lub SubMenu to nie możemy odkliknąć 
                if (bIsMainMenu || bIsSubMenu)
                {
                    oMenuItem.RadioCheck = true;
                    oMenuItem.Checked = i_bChecked;
                }

            }

        }

        // Uwaga: nie oznaczenie IConfigurableControl_ResourceConfiguration() jako IConfigurableControl.więdzi problemy.
        void IConfigurableControl.PreConfiguration(object i_oParams)
        {
            // With dynamic menus switched off, no configuration is read and no handler is needed.
            if (!m_bIsDynamicMenu)
            {
                return;
            }

            CUfxAssert.IsNotNull(i_oParams);

            CMenuDynamicConfig oConfig = i_oParams as CMenuDynamicConfig;
            CUfxAssert.IsNotNull(oConfig, "Nie ma konfiguracji menu");

            // The assertion may not stop execution, so a config of the wrong type is skipped
            // silently instead of being dereferenced.
            if (null != oConfig)
            {
                CUfxAssert.IsNotNull(m_delOnClick, "Nie wywołano metody SetDynamicMenuClickedEvent");

                CreateDynamicMenu(oConfig);
            }
        }

        bool IConfigurableControl.IsPreConfigurationNeeded()
        {
            return m_bIsDynamicMenu;
        }

        /// <summary>
        /// Metoda służąca konfiguracji Widzilotności opcji menu.
        /// </summary>
        /// <param name="i_oConfig">Konfiguracja CXML</param>
        void IConfigurableControl.Configure(CXMLConfigEx i_oConfig)
        {
            CUfxAssert.IsNotNull(i_oConfig);

            // The table built from the current menu serves as the defaults. CMenuCfg receives it
            // together with the stored XML, and its result replaces the table before it is
            // applied.
            Hashtable htCfg = CreateMenuItemsVisibility();

            CMenuCfg oMenuCfg = new CMenuCfg(i_oConfig, htCfg);

            htCfg = (Hashtable)oMenuCfg.GetVisibility();

            SetVisibilityToMenuItemsFromConfig(htCfg);
        }

        /// <summary>
        /// Metoda służąca pobrania konfiguracji Widzilotności opcji menu do pliku xml.
        /// </summary>
        /// <returns></returns>
        XmlDocument IConfigurableControl.GetConfiguartion()
        {
            Hashtable htCfg = CreateMenuItemsVisibility();

            CMenuCfg oMenuCfg = new CMenuCfg(htCfg);
            return oMenuCfg.DumpConfigToXml();

        }

        void IConfigurableControl.ResourceConfiguration(CResourceManagerEx i_oResourceManager)
        {
            CUfxAssert.IsNotNull(m_oarrMenuItemInfo, "Brak konfiguracji z resxow");
            CUfxAssert.IsNotNull(i_oResourceManager, "Brak resource managera");

            // The asserts above may not stop execution, so this guard keeps a missing item array
            // from throwing.
            if (null == m_oarrMenuItemInfo) return;

            for (int i = 0; i < m_oarrMenuItemInfo.Length; i++)
            {
                CMenuItemInfo oItemInfo = m_oarrMenuItemInfo[i];
                oItemInfo.ConfigureMenuItem(i_oResourceManager);
            }

        }

        bool IConfigurableControl.IsResourceConfigurationNeeded()
        {
            return true;
        }


        public bool p_bIsDynamicMenu
        {
            get { return m_bIsDynamicMenu; }
            set { m_bIsDynamicMenu = value; }
        }

        /// <summary>
        /// Upawnienie eventhandlera w przypadku menu dynamicznego o icie upawnieniu <see cref="MenuItem.Click"/>
        /// </summary>
        /// <param name="i_delOnClick"></param>
        public void SetDynamicMenuClickedEvent(EventHandler i_delOnClick)
        {
            // The handler may be set only once. It must be set before PreConfiguration, which
            // attaches it while creating dynamic items.
            CUfxAssert.IsFirstAssignment_NotNull(m_delOnClick, i_delOnClick);
            m_delOnClick = i_delOnClick;
        }

        #region Visibility

        /// <summary>
        /// Tworzy Hashtable zawierającą nazwy MenuItem'ów i ich widoczności.
        /// </summary>
        /// <returns>Hashtable</returns>
        private Hashtable CreateMenuItemsVisibility()
        {
            // Keys are captions joined with "::". For example, the top-level "File" with its child
            // "Copy" gives the keys "File" and "File::Copy".
            Hashtable htMenuItems = new Hashtable(MenuItems.Count * 2);

            foreach (MenuItem oMenuItem in MenuItems)
            {
                // Hashtable.Add throws on a duplicate key, so two top-level items with the same
                // caption fail here. Deeper levels skip duplicates instead, and the first one
                // found keeps its value.
                htMenuItems.Add(oMenuItem.Text, oMenuItem.Visible);

                // Captions are read when this method is called, so the keys depend on the texts
                // already set. If ResourceConfiguration has run, the keys are localized texts, and
                // a different language yields different keys.
                AddMenuItem(oMenuItem, htMenuItems, oMenuItem.Text);
            }

            return htMenuItems;

        }

        /// <summary>
        /// Dodaje nazwy MenuItem'ów i ich widoczności do Hashtable.
        /// </summary>
        /// <param name="i_mueItem">MenuItem</param>
        /// <param name="i_htCfg">Hashtable wpisy menu</param>
        /// <param name="i_sMenuParentText">nazwa elementu menu, który zawiera itemy, przekazywane do metody.</param>
        private static void AddMenuItem(MenuItem i_mueItem, Hashtable i_htCfg, String i_sMenuParentText)
        {
            CUfxAssert.IsNotNull(i_mueItem, "Nie ma elementu menu do ktorego mam wstawic kolejne");
            CUfxAssert.IsNotNull(i_htCfg, "Brak konfiguracji");
            CUfxAssert.StringNotEmpty(i_sMenuParentText, "Pusty opis");


            foreach (MenuItem oMenuItem in i_mueItem.MenuItems)
            {

                // nazwa elementu menu ma następujący wzor:
                // np.
                // MenuMain::File::Copy
                // MenuMain:File
                // MenuMain
                String sMenuName = i_sMenuParentText + def_sMenuItemsSeparator + oMenuItem.Text;

                // Sibling captions that repeat under one parent collapse into one key. When
                // visibility is applied, all of them receive that single value.
                if (!i_htCfg.ContainsKey(sMenuName))
                {
                    i_htCfg.Add(sMenuName, oMenuItem.Visible);
                }

                if (oMenuItem.MenuItems.Count > 0)
                {
                    AddMenuItem(oMenuItem, i_htCfg, sMenuName);
                }
            }

        }

        /// <summary>
        /// Ustawia widoczności dla MenuItem'ów na podstawie konfiguracji.
        /// </summary>
        /// <param name="i_htConfig">Hashtable wpisy menu</param>
        private void SetVisibilityToMenuItemsFromConfig(IDictionary i_htConfig)
        {
            foreach (MenuItem oMenuItem in MenuItems)
            {
                SetVisibilityForItem(oMenuItem, i_htConfig, oMenuItem.Text);
                // The item's own visibility is set first and then its whole subtree, using the
                // same path keys that CreateMenuItemsVisibility produces.
                SetVisibilityForItemsRecursive(oMenuItem, i_htConfig, oMenuItem.Text);
            }
        }

        /// <summary>
        /// Ustawia widoczność dla MenuItem'a na podstawie konfiguracji.
        /// </summary>
        /// <param name="i_mueItem">MenuItem.</param>
        /// <param name="i_htCfg">Hashtable wpisy menu.</param>
        /// <param name="i_sMenuItemText">Nazwa elementu menu, który zawiera itemy.</param>
        private static void SetVisibilityForItem(MenuItem i_mueItem, IDictionary i_htCfg, String i_sMenuItemText)
        {
            // Every item reached must have a boolean entry under its path key. A missing key gives
            // null and the unboxing cast throws, for example after a caption changed since the
            // configuration was saved.
            bool bIsVisible = (bool)i_htCfg[i_sMenuItemText];

            i_mueItem.Visible = bIsVisible;
        }

        /// <summary>
        /// Rekurencyjna metoda. Przechodzi wszystkie MenuItem'y i ustawia ich widoczności
        /// na podstawie konfiguracji.
        /// </summary>
        /// <param name="i_mueItem">MenuItem.</param>
        /// <param name="i_htCfg">Hashtable wpisy menu.</param>
        /// <param name="i_sMenuParentText">nazwa elementu menu, który zawiera itemy, przekazywane do metody.</param>
        private static void SetVisibilityForItemsRecursive(MenuItem i_mueItem, IDictionary i_htCfg, String i_sMenuParentText)
        {
            CUfxAssert.IsNotNull(i_mueItem, "Nie ma elementu menu do ktorego mam wstawic kolejne");
            CUfxAssert.IsNotNull(i_htCfg, "Brak konfiguracji");
            CUfxAssert.StringNotEmpty(i_sMenuParentText, "Pusty opis");


            foreach (MenuItem oMenuItem in i_mueItem.MenuItems)
            {

                // nazwa elementu menu ma następujący wzor:
                // np.
                // MenuMain::File::Copy
                // MenuMain:File
                // MenuMain
                String sMenuName = i_sMenuParentText + def_sMenuItemsSeparator + oMenuItem.Text;

                SetVisibilityForItem(oMenuItem, i_htCfg, sMenuName);

                if (oMenuItem.MenuItems.Count > 0)
                {
                    SetVisibilityForItemsRecursive(oMenuItem, i_htCfg, sMenuName);
                }
            }

        }


        #endregion Visibility

        #region private

        /// <summary>
        /// Metoda dodaje opcję do menu na podstawie jej trasy.
        /// Trasa jest listą Text synów, przy czym musi się zgadzać.
        /// Menu::Plik::Nowy
        /// [0] - Plik
        /// [1] - Nowy i to Menu[0], [1] first [2] ...
        /// Przykładowo:
        /// &lt;i_oItemRout&gt;
        /// &lt;string&gt;Plik&lt;string&gt;
        /// &lt;string&gt;Nowy&lt;/string&gt;
        /// &lt;/i_oItemRout&gt;
        /// Menu nie musi zawierać wszystkich opcji, odpowoednia metoda zajmie się dobudowaniem
        /// tego dynamicznie.
        /// </summary>
        /// <param name="i_oItemRout">Trasa do indeksu. Plik::Kopiuj::Wklej</param>
        /// <param name="i_oParams">Parametry opcji menu, muszą one dziediczyć po <see cref="CDynamicMenuItemParamBase"/></param>
        private void AddItemToMenu(string[] i_oItemRout, CDynamicMenuItemParamBase i_oParams)
        {

            // Only the first route element is looked up among the top-level items; every later
            // element is looked up under the item found or created one step earlier. An empty
            // route throws on this index.
            string sMiText = i_oItemRout[0];

            // sprawdzanie czy główne menu istnieje
            MenuItem mueMenuItem = GetFirstMenuItem(sMiText, i_oParams);

            // dla wszystkich opcji menu wyznaczonych przez route (od 1 bo 0 już sprawdziliśmy)
            for (int i = 1; i < i_oItemRout.Length; i++)
            {
                sMiText = i_oItemRout[i];

                int nIndex = -1;

                // A "-" element is never matched against existing items, so each route that passes
                // through it adds a new child. Repeating the same route therefore adds a new
                // separator each time, while named elements are reused.
                if (sMiText != def_sSeparator)
                {
                    nIndex = GetIndexOfMenuItem(mueMenuItem, sMiText);
                }

                // jeżeli nie istnieje to tworzymy nowy MenuItem
                if (nIndex == -1)
                {
                    // Only the item created for the last route element is registered in the
                    // dynamic list and gets the click handler. Intermediate items created on the
                    // way stay unregistered, so GetDynamicMenuItems never returns them.
                    bool bIsRegisterMenuItemClicked = (i == (i_oItemRout.Length - 1));
                    CMenuItemEx oMenuItemEx = CreateMenuItemEx(sMiText, i_oParams, bIsRegisterMenuItemClicked);

                    if (bIsRegisterMenuItemClicked)
                    {
                        m_alDynamicMenuItems.Add(oMenuItemEx);
                    }

                    mueMenuItem.MenuItems.Add(oMenuItemEx);
                    mueMenuItem = oMenuItemEx;
                }
                else
                {
                    mueMenuItem = mueMenuItem.MenuItems[nIndex];
                }
            }
        }

        /// <summary>
        /// Sprawdza czy main menu już istnieje, jeżeli nie to wstawia wzór na oznaczenie ostatniego menuItem'a -
        /// przechowywany w liście <see cref="m_alDynamicMenuItems"/>
        /// </summary>
        /// <param name="i_sMenuItemName"></param>
        /// <param name="i_oParams">Parametry opcji menu, muszą one dziediczyć po <see cref="CDynamicMenuItemParamBase"/></param>
        /// <returns></returns>
        private MenuItem GetFirstMenuItem(string i_sMenuItemName, CDynamicMenuItemParamBase i_oParams)
        {
            int nIndex = GetIndexOfMenuItem(this, i_sMenuItemName);
            MenuItem oMenuItem;
            
            if (-1 == nIndex)
            {
                // A newly created top-level item is always registered for clicks and added to the
                // dynamic list, even when the route has more elements below it.
                oMenuItem = CreateMenuItemEx(i_sMenuItemName, i_oParams, true);
                m_alDynamicMenuItems.Add(oMenuItem);                
                MenuItems.Add(oMenuItem);
            }
            else
            {
                // An existing top-level item found by its text is used as it is, whether it is a
                // dynamic CMenuItemEx or a plain MenuItem made in the designer.
                oMenuItem = MenuItems[nIndex];
            }

            return oMenuItem;
        }

        /// <summary>
        /// Zwraca index MenuItem'a o odpowiednim text z MenuItem'a do przeszukania
        /// </summary>
        /// <param name="i_mueToSearch">Menu przeszukiwane</param>
        /// <param name="i_sMenuText">Menu szukane</param>
        /// <returns>Zwraca -1 jak nie znajdzie lub index</returns>
        private static int GetIndexOfMenuItem(MenuItem i_mueToSearch, string i_sMenuText)
        {

            for (int i = 0; i < i_mueToSearch.MenuItems.Count; i++)
            {
                if (i_mueToSearch.MenuItems[i].Text == i_sMenuText)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Zwraca index MenuItem'a w main menu o odpowiednim text
        /// </summary>
        /// <param name="i_mnuToSearch">Menu przeszukiwane</param>
        /// <param name="i_sMenuText">Menu szukane</param>
        /// <returns>Zwraca index lub -1 jak nie znajdzie</returns>
        private static int GetIndexOfMenuItem(CMainMenuEx i_mnuToSearch, string i_sMenuText)
        {
            CUfxAssert.StringNotEmpty(i_sMenuText);


            for (int i = 0; i < i_mnuToSearch.MenuItems.Count; i++)
            {
                if (i_mnuToSearch.MenuItems[i].Text == i_sMenuText)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Metoda dodaje dynamicznie nowy elementy menu na podstawie parametrów
        /// menu podyktowanych przez maszynę.
        /// </summary>
        /// <param name="i_oDynamicMenu">Konfiguracja persystentna menu, łącznie z opisem menu.</param>
        private void CreateDynamicMenu(CMenuDynamicConfig i_oDynamicMenu)
        {

            foreach (CMenuDynamicConfig.CNode oNode in i_oDynamicMenu)
            {

                AddItemToMenu(oNode.p_sarrMenuItemRout, oNode.p_oParams);

            }
        }


        /// <summary>
        /// Zwraca instancję <see cref="MenuItem"/> o podanym identyfikatorze,
        /// szukając w opcjach przekazanych przez <see cref="SetConfigurationResx"/>.
        /// </summary>
        /// <returns>Instancja MenuItem lub null jak nie znajdzie.</returns>
        private MenuItem GetMenuItem(int i_nMenuItemId)
        {
            CUfxAssert.IsNotNull(m_oarrMenuItemInfo, "Brak Informacji o menuItems");

            if (null == m_oarrMenuItemInfo)
            {
                return null;
            }

            for (int i = 0; i < m_oarrMenuItemInfo.Length; i++)
            {
                // The first item with a matching id wins, so duplicate ids make the later entries
                // unreachable.
                bool bIsTheSame = m_oarrMenuItemInfo[i].p_nMenuItemId == i_nMenuItemId;


                if (bIsTheSame)
                {
                    return m_oarrMenuItemInfo[i].p_mueMenuItem;
                }
            }

            return null;

        }



        /// <summary>
        /// Pobiera wszystkie instancje MenuItem'a z listy <see cref="m_alDynamicMenuItems"/>
        /// bazując na ich <see cref="CDynamicMenuItemParamBase"/> jak i wyspecyfikowane Id i SubId
        /// </summary>
        /// <param name="i_nMenuItemId">Id menu.</param>
        /// <param name="i_oMenuItemSubId">Id podmenu.</param>
        /// <returns>Instancje MenuItem.</returns>
        private ArrayList GetDynamicMenuItems(int i_nMenuItemId, object i_oMenuItemSubId)
        {
            CUfxAssert.IsNotNull(i_oMenuItemSubId);

            ArrayList alMenuItems = new ArrayList();

            // Every entry in this list is a CMenuItemEx. A null p_oParams on any entry throws at
            // the next line even when its id would not match.
            foreach (CMenuItemEx oMenuItemEx in m_alDynamicMenuItems)
            {
                CDynamicMenuItemParamBase oParams = oMenuItemEx.p_oParams;

                bool bIsTheSame = oParams.p_nMenuItemId == i_nMenuItemId;

                if (bIsTheSame)
                {
                    // The sub-id is compared with Equals on the value returned by the params, so
                    // that value decides equality. Boxed value types compare by value here.
                    bIsTheSame = oParams.GetMenuItemSubId().Equals(i_oMenuItemSubId);

                    if (bIsTheSame)
                    {
                        alMenuItems.Add(oMenuItemEx);
                    }
                }
            }

            return alMenuItems;
        }

        /// <summary>
        /// Tworzy instancje MenuItem (ukryte na <see cref="CMainMenuEx"/>).
        /// Uwaga: uwzględnia <see cref="CDynamicMenuItemParamBase.IsMenuItemValid"/>
        /// oraz <see cref="CDynamicMenuItemParamBase.IsMenuItemMdiList"/>
        /// </summary>
        /// <param name="i_sText">Tekst opcji do wyświetlenia.</param>
        /// <param name="i_oParams">Ewentualne parametry opcji menu, nie jest to wymagane.</param>
        /// <param name="i_bRegisterClickEvent">Flaga oznaczająca, czy należy zarejestrować <see cref="m_delOnClick"/>,
        /// czyli zdarzenie. W elementach w tylu zdarzenie nie powinno być rejestrowane.</param>
        /// <returns>Instancja <see cref="CMenuItemEx"/></returns>
        private CMenuItemEx CreateMenuItemEx(string i_sText, CDynamicMenuItemParamBase i_oParams, bool i_bRegisterClickEvent)
        {
            CUfxAssert.IsNotNull(i_sText);


            CMenuItemEx oMenuItem = new CMenuItemEx();
            oMenuItem.Text = i_sText;
            oMenuItem.p_oParams = i_oParams;


            if (null != i_oParams)
            {
                // sprawdzamy czy typ dostępu do danego menu nie jest sprzeczny
                // tworzenie nowych menuItemów musi się odbywać na tylu
                if (!i_oParams.IsMenuItemValid())
                {

                    // The item has not been added to any menu yet at this point, so Parent is
                    // still null and IsParent is still false. The RadioCheck and Checked block
                    // below cannot run here; only the invalid-menu flag takes effect.
                    bool bIsMainMenuItem = null != oMenuItem.Parent as MainMenu;
                    bool bIsSubMenuItem = oMenuItem.IsParent;

                    // ustawienie obu parametrów powoduje zablokowanie menu i wyświetlenie czerwonych kropek,
                    // odpowiednich dla opcji menu --> menu jest prezentowane
                    if (bIsMainMenuItem || bIsSubMenuItem)
                    {
                        oMenuItem.RadioCheck = true;
                        oMenuItem.Checked = true;
                    }

                    // ustawiamy flagę, że jednak jest jakiś problem z menu
                    m_bIsMenuValid = false;
                }


                // ustawianie dla MDI listy
                oMenuItem.MdiList = i_oParams.IsMenuItemMdiList();
            }

            // register event
            if (i_bRegisterClickEvent)
            {
                // A null handler fails at this line, which is why PreConfiguration asserts that
                // SetDynamicMenuClickedEvent was called first.
                oMenuItem.Click += new EventHandler(m_delOnClick);
            }


            return oMenuItem;
        }

        #endregion private
    }

}
