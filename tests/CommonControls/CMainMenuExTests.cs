/*
 * Tests of the extended main menu's two configuration paths. Configure applies an XML layout that
 * names items by a path of texts joined with "::"; GetConfiguartion writes that layout back out.
 * PreConfiguration takes a dynamic config of routes, each ending in a parameter object. Its id and
 * sub-id let later calls enable or disable the item, and its validity feeds p_bIsMenuValid. Each
 * test starts from the menu File > Open built by NewMenu.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using Telviro.Common.Base.Utils;
using Telviro.Common.CommonControls.Base;
using Telviro.Common.CommonControls.Config;
using Telviro.Common.CommonControls.Controls;
using Xunit;

namespace Telviro.Tests.CommonControls
{
    /// <summary>
    /// The extended main menu: visibility from the layout and the dynamic items.
    /// </summary>
    public class CMainMenuExTests
    {
        /// <summary>
        /// Parameter object with a fixed sub-id and validity, so each test chooses which dynamic
        /// items count as valid.
        /// </summary>
        private class CItemParams : CDynamicMenuItemParamBase
        {
            private readonly object m_oSubId;
            private readonly bool m_bValid;

            public CItemParams(int i_nId, object i_oSubId, bool i_bValid)
                : base(i_nId)
            {
                m_oSubId = i_oSubId;
                m_bValid = i_bValid;
            }

            /// <summary>
            /// The sub-id tells apart items that share one id, as a.txt and b.txt do below.
            /// </summary>
            public override object GetMenuItemSubId()
            {
                return m_oSubId;
            }

            public override bool IsMenuItemValid()
            {
                return m_bValid;
            }
        }

        /// <summary>
        /// Returns the menu and, through the out parameter, its only leaf, so tests can check that
        /// item directly.
        /// </summary>
        private static CMainMenuEx NewMenu(out MenuItem o_mnuOpen)
        {
            CMainMenuEx mnuMain = new CMainMenuEx();
            MenuItem mnuFile = new MenuItem("File");
            o_mnuOpen = new MenuItem("Open");
            mnuFile.MenuItems.Add(o_mnuOpen);
            mnuMain.MenuItems.Add(mnuFile);
            return mnuMain;
        }

        [Fact]
        public void Configure_HidesTheItemsTheLayoutHides_AndDumpKeepsTheirPaths()
        {
            MenuItem mnuOpen;
            IConfigurableControl oMenu = NewMenu(out mnuOpen);
            XmlDocument xmlLayout = new XmlDocument();
            // The item "Gone" matches no menu item and Configure is expected to pass over it. File
            // stays visible because only the path File::Open is hidden.
            xmlLayout.LoadXml("<menu><item name='File::Open' visible='false' /><item name='Gone' visible='false' /></menu>");

            oMenu.Configure(new CXMLConfigEx(xmlLayout.DocumentElement));

            Assert.False(mnuOpen.Visible);
            Assert.True(((Menu)oMenu).MenuItems[0].Visible);
            // The written layout is expected to keep the hidden item's path, with the visibility
            // written as bool's ToString, "False".
            XmlNode xmlOpen = oMenu.GetConfiguartion().SelectSingleNode("menu/item[@name='File::Open']");
            Assert.Equal("False", xmlOpen.Attributes["visible"].Value);
        }

        /// <summary>
        /// A route starts at a new or a dynamic top-level item; its last item gets the click
        /// handler.
        /// </summary>
        [Fact]
        public void PreConfiguration_AddsDynamicItemsUnderTheirRoute_AndTheirStateFollowsIdAndSubId()
        {
            MenuItem mnuOpen;
            CMainMenuEx mnuMain = NewMenu(out mnuOpen);
            int nClicks = 0;
            // Counts clicks on dynamic items; the handler is set before PreConfiguration so the
            // created leaves can raise it.
            mnuMain.SetDynamicMenuClickedEvent((s, e) => nClicks++);
            CMenuDynamicConfig oDynamic = new CMenuDynamicConfig();
            // Both routes share Tools and Recent, so both leaves end up under one Recent item.
            // They share id 7 and differ only by sub-id.
            oDynamic.AddNode(new[] { "Tools", "Recent", "a.txt" }, new CItemParams(7, 1, true));
            oDynamic.AddNode(new[] { "Tools", "Recent", "b.txt" }, new CItemParams(7, 2, true));

            ((IConfigurableControl)mnuMain).PreConfiguration(oDynamic);
            // Disables only the item with id 7 and sub-id 2, which is b.txt; a.txt stays enabled.
            mnuMain.ChangeDynamicMenuItemEnbledState(7, 2, false);

            // Tools is a new top-level item added after File, hence index 1.
            MenuItem mnuRecent = mnuMain.MenuItems[1].MenuItems[0];
            Assert.Equal("Recent", mnuRecent.Text);
            Assert.Equal(new[] { true, false }, new[] { mnuRecent.MenuItems[0].Enabled, mnuRecent.MenuItems[1].Enabled });
            mnuRecent.MenuItems[1].PerformClick();
            Assert.Equal(1, nClicks);
            Assert.True(mnuMain.p_bIsMenuValid);

            oDynamic = new CMenuDynamicConfig();
            // A second PreConfiguration adds an item whose parameters are not valid, and the menu
            // is then expected to report itself invalid.
            oDynamic.AddNode(new[] { "Admin" }, new CItemParams(8, 1, false));
            ((IConfigurableControl)mnuMain).PreConfiguration(oDynamic);
            Assert.False(mnuMain.p_bIsMenuValid);
        }

        /// <summary>
        /// A route may start at a top-level item made in the designer, a plain MenuItem.
        /// </summary>
        [Fact]
        public void PreConfiguration_AddsARouteUnderAStaticTopLevelItem()
        {
            MenuItem mnuOpen;
            CMainMenuEx mnuMain = NewMenu(out mnuOpen);
            mnuMain.SetDynamicMenuClickedEvent((s, e) => { });
            CMenuDynamicConfig oDynamic = new CMenuDynamicConfig();
            oDynamic.AddNode(new[] { "File", "Recent" }, new CItemParams(9, 1, true));

            ((IConfigurableControl)mnuMain).PreConfiguration(oDynamic);

            // The route joins the existing File item instead of adding a second File, so Recent
            // follows Open as its second child.
            Assert.Equal(1, mnuMain.MenuItems.Count);
            Assert.Equal("Recent", mnuMain.MenuItems[0].MenuItems[1].Text);
        }
    }
}
