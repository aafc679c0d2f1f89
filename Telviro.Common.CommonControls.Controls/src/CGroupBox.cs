/*
 * Group box that can be configured from XML and, in form-configuration mode, shows a small button
 * that opens a configuration dialog. Visible and Enabled are shadowed: they always store the
 * requested value, but while CControlCfg_Common.sp_bFormConfigActive is set they leave the real
 * control untouched and only recolour the config button. Configure reads label, state, location
 * and size through CControlCfg_GroupBox, and GetConfiguartion writes the current values back as
 * XML.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Telviro.Common.Base.Utils;
using Telviro.Common.Base.CoreUtils;
using Telviro.Common.CommonControls.Base;
using Telviro.Common.CommonControls.Config;

namespace Telviro.Common.CommonControls.Controls
{
	public class CGroupBox : GroupBox, IConfigurableControl, IConfigurableControlContainer
	{
		private Button m_btnControlConfig=null;

		private const bool def_bVisible=true;
		/// <summary>
		/// Requested visibility, kept apart from base.Visible so the value is known even while
		/// configuration mode keeps the box shown.
		/// </summary>
		private bool m_bVisible=def_bVisible;
		private const bool def_bEnabled=true;
		private bool m_bEnabled=def_bEnabled;

		public CGroupBox() : base()
		{
			AddConfigControlButton();
		}

		/// <summary>
		/// Because this hides rather than overrides, code that holds the box as a plain Control
		/// reaches base.Visible directly and bypasses this logic.
		/// </summary>
		public new bool Visible
		{
			get
			{
				return m_bVisible;
			}
			set
			{
				m_bVisible=value;
				// The static flag is read on every set, so the same assignment either changes the
				// real control or only the config button colour.
				if (!CControlCfg_Common.sp_bFormConfigActive)
					base.Visible=value;
				else// Form configuration active
				{
					if (m_btnControlConfig!=null)
					{
                        if (value)
                            m_btnControlConfig.BackColor=CControlCfg_Common.sm_colControlVisible;
                        else
                            m_btnControlConfig.BackColor=CControlCfg_Common.sm_colControlHidden;
					}
				}
			}
		}

		/// <summary>
		/// Same scheme as Visible, but the state is shown through the config button's text colour
		/// instead of its back colour.
		/// </summary>
		public new bool Enabled
		{
			get
			{
				return m_bEnabled;
			}
			set
			{
				m_bEnabled=value;
				if (!CControlCfg_Common.sp_bFormConfigActive)
					base.Enabled=value;
				else// Form configuration active
				{
					if (m_btnControlConfig!=null)
					{
                        if (value)
                            m_btnControlConfig.ForeColor=CControlCfg_Common.sm_colControlEnabled;
                        else
                            m_btnControlConfig.ForeColor=CControlCfg_Common.sm_colControlDisabled;
					}
				}
			}
		}


		#region Implementation of IConfigurableControl
		void IConfigurableControl.PreConfiguration(object i_oParams)
		{
		}

		bool IConfigurableControl.IsPreConfigurationNeeded()
		{
			return(false);
		}

		void IConfigurableControl.Configure(CXMLConfigEx i_oConfig)
		{
			CUfxAssert.IsNotNull(i_oConfig);

			// The current label, state, location and size are passed in together with the config;
			// the values read back from the config object are applied below.
			CControlCfg_GroupBox oGroupBoxCfg=new CControlCfg_GroupBox(i_oConfig,
				Enabled,
				Visible,
				Location.X,
				Location.Y,
				Size.Width,
				Size.Height,
				"",
				Text);

			Text=oGroupBoxCfg.p_sLabel;
			// These assignments go through the shadowed setters, so in configuration mode they
			// only recolour the button.
			Enabled=oGroupBoxCfg.p_bEnabled;
			Visible=oGroupBoxCfg.p_bVisible;
			Location=new Point(oGroupBoxCfg.p_nLocationX,
				oGroupBoxCfg.p_nLocationY);
			Size=new Size(oGroupBoxCfg.p_nSizeW,
				oGroupBoxCfg.p_nSizeH);
		}

		void IConfigurableControl.ResourceConfiguration(CResourceManagerEx i_oResourceManager)
		{
		}
		
		bool IConfigurableControl.IsResourceConfigurationNeeded()
		{
			return(false);
		}

		System.Xml.XmlDocument IConfigurableControl.GetConfiguartion()
		{
			// The control Name is passed here instead of an XML config, and the current state is
			// serialized.
			CControlCfg_GroupBox oGroupBoxCfg=new CControlCfg_GroupBox(Name,
				Enabled,
				Visible,
				Location.X,
				Location.Y,
				Size.Width,
				Size.Height,
				"",
				Text);

			return(oGroupBoxCfg.DumpConfigToXml());
		}
		#endregion


		#region Implementation

		private void AddConfigControlButton()
		{
			// The button and its resize handler exist only if configuration mode is already on
			// when the box is constructed; turning the flag on later does not add them.
			if (CControlCfg_Common.sp_bFormConfigActive)
			{
				SizeChanged += new EventHandler(CGroupBox_SizeChanged);

				m_btnControlConfig=new Button();
				m_btnControlConfig.Location=new Point(0,0);
				m_btnControlConfig.Size=new Size(CControlCfg_Common.sp_nButtonConfigWidth,
					CControlCfg_Common.sp_nButtonConfigHeight);
                m_btnControlConfig.FlatStyle=FlatStyle.Flat;


                m_btnControlConfig.Name="m_btnControlConfig";
                m_btnControlConfig.TabIndex=1;
				m_btnControlConfig.Click+=new EventHandler(OnButtonControlConfig_Click);
				Controls.Add(m_btnControlConfig);

				m_btnControlConfig.BringToFront();

				// Re-running the setters with the stored values sets the new button's initial
				// colours.
				Visible=m_bVisible;
				Enabled=m_bEnabled;
			}
		}

		/// <summary>
		/// Opens the configuration dialog modally for this box and disposes it once the dialog
		/// closes.
		/// </summary>
		private void OnButtonControlConfig_Click(object i_oSender, EventArgs i_oArgs)
		{
			CSimpleControlConfigForm oForm=new CSimpleControlConfigForm();
			oForm.p_oControl=this;
			oForm.p_eControlType=CSimpleControlConfigForm.EControlType.eGroupBox;
			oForm.ShowDialog();
			oForm.Dispose();
		}

		private void CGroupBox_SizeChanged(object i_oSender, EventArgs i_oArgs)
		{
			CUfxAssert.IsNotNull(m_btnControlConfig);
			// Keeps the button near the top-right corner. Example: width 300 and a 20-pixel button
			// place it at x = 300-20-3 = 277, y = 7.
			m_btnControlConfig.Location=new Point(Size.Width-CControlCfg_Common.sp_nButtonConfigWidth-3,
				7);
		}
		#endregion
	}
}
