/*
 * Lets a tab page take its visibility, enabled state, caption, position, size and order index from
 * XML configuration, and write them back out. When the static form-configuration mode is on at
 * construction, a small button is placed at the page's top left. In that mode Visible and Enabled
 * only record the value and recolor the button, and a click on the button opens a dialog for this
 * page. Configure applies stored values, and when the configured page is the last one in its
 * parent TabControl, it reorders all pages by index.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Xml;

using Telviro.Common.Base.CoreUtils;
using Telviro.Common.CommonControls.Base;
using Telviro.Common.CommonControls.Config;
using Telviro.Common.Base.Utils;

namespace Telviro.Common.CommonControls.Controls
{
  public class CTabPage : TabPage, IConfigurableControl, IConfigurableControlContainer, IComparable
  {
    #region Fields

    /// <summary>
    /// Sort key used by CompareTo; GetConfiguartion treats 0 as unset and fills in the page's
    /// position.
    /// </summary>
    private int m_nIndex;
    private Button m_btnControlConfig;

    /// <summary>
    /// Requested states, which the getters return even while configuration mode keeps them off the
    /// base control.
    /// </summary>
    private bool m_bVisible = true;
    private bool m_bEnabled = true;

    #endregion

    #region Constructors
    public CTabPage()
    {
      AddConfigControlButton();
    }
    #endregion

    #region Properties

    /// <summary>
    /// Hides the inherited Visible; calls made through a Control or TabPage reference still reach
    /// the base member. In configuration mode a hidden page stays on screen, and only the button's
    /// back color marks it hidden.
    /// </summary>
    public bool Visible
    {
      set
      {
        m_bVisible = value;

        if (CControlCfg_Common.sp_bFormConfigActive == false)
        {
          base.Visible = value;
        }
        else
        {
          if (m_btnControlConfig != null)
          {
            if (value)
            {
              m_btnControlConfig.BackColor = CControlCfg_Common.sm_colControlVisible;
            }
            else
            {
              m_btnControlConfig.BackColor = CControlCfg_Common.sm_colControlHidden;
            }
          }
        }
      }

      get
      {
        return m_bVisible;
      }
    }

    /// <summary>
    /// Same pattern as Visible, but the button's fore color shows the state.
    /// </summary>
    public bool Enabled
    {
      set
      {
        m_bEnabled = value;

        if (CControlCfg_Common.sp_bFormConfigActive == false)
        {
          base.Enabled = value;
        }
        else
        {
          if (m_btnControlConfig != null)
          {
            if (value)
            {
              m_btnControlConfig.ForeColor = CControlCfg_Common.sm_colControlEnabled;
            }
            else
            {
              m_btnControlConfig.ForeColor = CControlCfg_Common.sm_colControlDisabled;
            }
          }
        }
      }

      get
      {
        return m_bEnabled;
      }
    }

    public int p_nIndex
    {
      set
      {
        m_nIndex = value;
      }

      get
      {
        return m_nIndex;
      }
    }
    #endregion

    #region IConfigurableControl Members

    void IConfigurableControl.PreConfiguration(object i_oParams)
    {
    }

    bool IConfigurableControl.IsPreConfigurationNeeded()
    {
      return false;
    }

    /// <summary>
    /// The config object is built from the XML together with the page's current values.
    /// </summary>
    void IConfigurableControl.Configure(CXMLConfigEx i_oConfig)
    {
      CUfxAssert.IsNotNull(i_oConfig);

      CControlCfg_TabPage oControlConfig = new CControlCfg_TabPage(i_oConfig, Enabled, Visible,
        Location.X, Location.Y, Size.Width, Size.Height, "", Text, p_nIndex);

      Visible = oControlConfig.p_bVisible;
      p_nIndex = oControlConfig.p_nIndex;

      TabControl oTabControl = Parent as TabControl;

      if (oTabControl != null)
      {
        // Only configuring the last page in the collection triggers the reorder, so when pages are
        // configured front to back it runs once, after every index is loaded.
        int iTabPage = oTabControl.TabPages.Count - 1;
        TabPage oTabPage= oTabControl.TabPages[iTabPage];

        if (this.Name == oTabPage.Name)
        {
          SetTabPageOrder(oTabControl);
        }
      }

      // Outside configuration mode a hidden page is taken out of its TabControl, and the first tab
      // is selected. The later caption, enabled, location and size settings are not applied to it.
      if (CControlCfg_Common.sp_bFormConfigActive == false)
      {
        if (oControlConfig.p_bVisible == false)
        {
          TabControl oParent = (TabControl)this.Parent;
          oParent.TabPages.Remove(this);
          oParent.SelectedIndex = 0;
          return;
        }
      }

      Text = oControlConfig.p_sLabel;
      Enabled = oControlConfig.p_bEnabled;
      Location = new System.Drawing.Point(oControlConfig.p_nLocationX, oControlConfig.p_nLocationY);
      Size = new System.Drawing.Size(oControlConfig.p_nSizeW, oControlConfig.p_nSizeH);
    }

    void IConfigurableControl.ResourceConfiguration(CResourceManagerEx i_oResourceManager)
    {
    }

    bool IConfigurableControl.IsResourceConfigurationNeeded()
    {
      return false;
    }

    XmlDocument IConfigurableControl.GetConfiguartion()
    {
      TabControl oTabControl = Parent as TabControl;

      if (oTabControl != null)
      {
        if (p_nIndex == 0)
        {
          // For example, the third page gets index 3; the value stays on the page, so later calls
          // keep it.
          p_nIndex = oTabControl.TabPages.IndexOf(this) + 1;
        }
      }

      CControlCfg_TabPage oControlConfig = new CControlCfg_TabPage(Name, Enabled, Visible,
        Location.X,
        Location.Y, Size.Width, Size.Height, "", Text, p_nIndex);

      return oControlConfig.DumpConfigToXml();
    }
    #endregion

    /// <summary>
    /// metoda IComparable.CompareTo służy do porównywania obecnych i wczytanych wartosci
    /// atrybutu m_nIndex. Na jej podstawie w metodzie Configure odbywa się sortowanie zakladek.
    /// </summary>
    int IComparable.CompareTo(object i_oObj)
    {
      CTabPage other = i_oObj as CTabPage;

      if (other == null)
      {
        CUfxAssert.Impossible("i_oObj as CTabPage == null");
        return -1;
      }
      else
      {
        // For example, 2 - 5 = -3 puts this page before the other.
        return this.p_nIndex - other.p_nIndex;
      }
    }

    #region Methods

    private void AddConfigControlButton()
    {
      // The button exists only if configuration mode is on when the page is constructed; otherwise
      // the field stays null, which the setters check.
      if (CControlCfg_Common.sp_bFormConfigActive)
      {
        m_btnControlConfig = new Button();
        m_btnControlConfig.Location = new System.Drawing.Point(0, 0);
        m_btnControlConfig.Size = new System.Drawing.Size(CControlCfg_Common.sp_nButtonConfigWidth,
          CControlCfg_Common.sp_nButtonConfigHeight);
        m_btnControlConfig.FlatStyle = FlatStyle.Flat;
        m_btnControlConfig.Name = "m_btnControlConfig";
        m_btnControlConfig.TabIndex = 1;
        m_btnControlConfig.Click += new System.EventHandler(OnButtonControlConfig_Click);
        Controls.Add(m_btnControlConfig);
        m_btnControlConfig.BringToFront();

        // Runs the setters again so the new button gets its initial colors.
        Visible = m_bVisible;
        Enabled = m_bEnabled;
      }
    }

    private void OnButtonControlConfig_Click(object i_oSender, EventArgs i_oArgs)
    {
      CTabControlConfigForm oTabControlForm = new CTabControlConfigForm();

      oTabControlForm.SetTabPage(this);
      oTabControlForm.ShowDialog();
      // A form shown with ShowDialog is not disposed when it closes, so it is disposed here.
      oTabControlForm.Dispose();
    }

    private static void SetTabPageOrder(TabControl i_oTabControl)
    {
      CUfxAssert.IsNotNull(i_oTabControl);

      ArrayList aCTabPages = new ArrayList();

      foreach (TabPage oPage in i_oTabControl.TabPages)
      {
        CTabPage oTabPage = oPage as CTabPage;

        if (oTabPage != null)
        {
          aCTabPages.Add(oTabPage);
        }
      }

      // If any page is not a CTabPage, the order is left as it is.
      if (aCTabPages.Count != i_oTabControl.TabPages.Count)
      {
        return;
      }

      // The sort compares pages through IComparable.CompareTo, that is by p_nIndex. Pages with
      // equal indexes may end up in either order.
      aCTabPages.Sort();

      for (int i = 0; i < aCTabPages.Count; i++)
      {
        // Moves the sorted pages to their positions, which gives the control the stored order
        // (under Mono the TabPages[i] setter removes a page that is already at that position).
        i_oTabControl.TabPages.Remove((TabPage)aCTabPages[i]);
        i_oTabControl.TabPages.Insert(i, (TabPage)aCTabPages[i]);
      }

      // After the reorder, the first page is selected.
      i_oTabControl.SelectedIndex = 0;
    }
    #endregion
  }
}
