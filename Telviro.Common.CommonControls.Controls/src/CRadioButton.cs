/*
 * A radio button whose label, enabled and visible state, position and size can be loaded from an
 * XML configuration and exported back as XML. If the global form-configuration flag is set at
 * construction, a small flat button is added inside the control. That button opens a configuration
 * dialog and is kept at the right edge, vertically centred, on every resize. In that mode the
 * Visible and Enabled setters only record the requested state and recolour the button, leaving the
 * real control untouched.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Drawing;
using Telviro.Common.Base.CoreUtils;
using Telviro.Common.Base.Utils;
using Telviro.Common.CommonControls.Base;
using Telviro.Common.CommonControls.Config;


namespace Telviro.Common.CommonControls.Controls
{
  public class CRadioButton : RadioButton, IConfigurableControl
  {
    //------------------------------------------------------------------------
    // control config components

    private Button m_btnControlConfig = null;
    /// <summary>
    /// Requested state, which the getters return; in configuration mode it can differ from the base
    /// control's actual state.
    /// </summary>
    private bool m_bVisible = true;
    private bool m_bEnabled = true;

    //------------------------------------------------------------------------
    // construction

    public CRadioButton()
    {
      AddConfigControlButton();
    }

    //------------------------------------------------------------------------
    // usefull properties

    public new bool Visible
    {
      get { return m_bVisible; }
      set
      {
        m_bVisible = value;

        // In configuration mode the base control is never hidden, so a control configured as
        // hidden still shows its button, with the back colour marking it.
        if(!CControlCfg_Common.sp_bFormConfigActive)
        {
          base.Visible = value;
        }
        else
        {
          if(m_btnControlConfig != null)
          {
            if(value) m_btnControlConfig.BackColor = CControlCfg_Common.sm_colControlVisible;
            else m_btnControlConfig.BackColor = CControlCfg_Common.sm_colControlHidden;
          }
        }
      }
    }

    public new bool Enabled
    {
      get { return m_bEnabled; }
      set
      {
        m_bEnabled = value;

        // The same scheme as Visible, but the fore colour marks the requested state, so both
        // states show on one button.
        if(!CControlCfg_Common.sp_bFormConfigActive)
        {
          base.Enabled = value;
        }
        else
        {
          if(m_btnControlConfig != null)
          {
            if(value) m_btnControlConfig.ForeColor = CControlCfg_Common.sm_colControlEnabled;
            else m_btnControlConfig.ForeColor = CControlCfg_Common.sm_colControlDisabled;
          }
        }
      }
    }

    //------------------------------------------------------------------------
    // configuration implementation

    void IConfigurableControl.PreConfiguration(object i_oParams)
    {}

    bool IConfigurableControl.IsPreConfigurationNeeded()
    {
      return false;
    }

    void IConfigurableControl.Configure(CXMLConfigEx i_oConfig)
    {
      CUfxAssert.IsNotNull(i_oConfig);

      // The control's current values are passed with the XML, and whatever the resulting object
      // holds is applied back.
      CControlCfg_RadioButton oConfig =
        new CControlCfg_RadioButton(i_oConfig, this.Enabled, this.Visible,
        this.Location.X, this.Location.Y, this.Size.Width, this.Size.Height,
        "", this.Text, this.CheckAlign);

      Text = oConfig.p_sLabel;
      // These go through the new properties, so configuration mode is respected here too.
      Enabled = oConfig.p_bEnabled;
      Visible = oConfig.p_bVisible;
      Location = new Point(oConfig.p_nLocationX, oConfig.p_nLocationY);
      Size = new Size(oConfig.p_nSizeW, oConfig.p_nSizeH);
    }

    void IConfigurableControl.ResourceConfiguration(CResourceManagerEx i_oResourceManager)
    {}

    bool IConfigurableControl.IsResourceConfigurationNeeded()
    {
      return false;
    }

    XmlDocument IConfigurableControl.GetConfiguartion()
    {
      // Export identifies the control by its Name, where Configure passes the XML object in that
      // position.
      CControlCfg_RadioButton oConfig =
        new CControlCfg_RadioButton(Name, this.Enabled, this.Visible,
        this.Location.X, this.Location.Y, this.Size.Width, this.Size.Height,
        "", this.Text, this.CheckAlign);

      return oConfig.DumpConfigToXml();
    }

    //------------------------------------------------------------------------
    // control config components

    private void AddConfigControlButton()
    {
      // The flag is read only here; setting it after construction adds no button and hooks no
      // resize handler.
      if(CControlCfg_Common.sp_bFormConfigActive)
      {
        this.SizeChanged += new EventHandler(CRadioButton_SizeChanged);

        m_btnControlConfig = new Button();
        m_btnControlConfig.Location = new Point(0, 0);
        m_btnControlConfig.Size = new Size(CControlCfg_Common.sp_nButtonConfigWidth,
          CControlCfg_Common.sp_nButtonConfigHeight);
        m_btnControlConfig.FlatStyle = FlatStyle.Flat;
        m_btnControlConfig.Name = "m_btnControlConfig";
        m_btnControlConfig.TabIndex = 1;
        m_btnControlConfig.Click += new System.EventHandler(this.OnButtonControlConfig_Click);
        this.Controls.Add(this.m_btnControlConfig);
        m_btnControlConfig.BringToFront();

        // Reapplies the stored state so the new button's colours match it; both fields start as
        // true.
        Visible = m_bVisible;
        Enabled = m_bEnabled;
      }
    }

    private void OnButtonControlConfig_Click(object i_oSender, EventArgs i_oArgs)
    {
      CSimpleControlConfigForm oForm = new CSimpleControlConfigForm();
      oForm.p_oControl = this;
      oForm.p_eControlType = CSimpleControlConfigForm.EControlType.eRadioButton;
      oForm.ShowDialog();
      // ShowDialog does not dispose the form when it closes, so it is released here.
      oForm.Dispose();
    }

    private void CRadioButton_SizeChanged(object i_oSender, EventArgs i_oArgs)
    {
      // NOTE: moving the m_btnControlConfig protects it from beeing
      // completly covered by control icons!

      CUfxAssert.IsNotNull(m_btnControlConfig);

      // Example: a 100x20 control with a 16x16 button places it at (83, 2). Integer division gives
      // 0 for a height of 17, and a control smaller than the button gives negative coordinates.
      m_btnControlConfig.Location = new Point(
        this.Size.Width - CControlCfg_Common.sp_nButtonConfigWidth - 1,
        (this.Size.Height - CControlCfg_Common.sp_nButtonConfigHeight)/2);
    }
  }
}
