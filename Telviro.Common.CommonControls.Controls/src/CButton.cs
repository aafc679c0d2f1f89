using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Telviro.Common.Base.CoreUtils;
using Telviro.Common.Base.Utils;
using Telviro.Common.CommonControls.Base;
using Telviro.Common.CommonControls.Config;

namespace Telviro.Common.CommonControls.Controls
{
	#region Class CButton
	/// <summary>
	/// Klasa opakowująca standardową kontrolkę systemową.
    /// Rozszerza funkcjonalność kontrolki o obsługę konfiguracji.
	/// </summary>
	/// <remarks>
	/// </remarks>
	public class CButton : Button, IConfigurableControl
	{
        /// <summary>
        /// Kontrolka dodatkowego przycisku pozwalającego na otwarcie
        /// formy konfiguracyjnej.
        /// </summary>
        private Button m_btnControlConfig;

        #region := Ctor
		/// <summary>
		/// Konstruktor.
		/// </summary>
		/// <remarks>
		/// </remarks>
		public CButton()
		{
            // The config overlay is created only if configuration mode is active when the button
            // is constructed; switching mode later adds no overlay.
            AddConfigControlButton();
		}
        #endregion

        #region - Visible
        /// <summary>
        /// Holds the logical visibility. In configuration mode the real control stays visible, so
        /// this value is the one reported and saved.
        /// </summary>
        private bool m_bVisible = true;

        new public bool Visible
        {
            get
            {
                return m_bVisible;
            }
            set
            {
                m_bVisible = value;
                // Outside configuration mode the value is applied to the control. Inside it, the
                // control stays shown and the state is only signalled by the overlay button's back
                // colour.
                if(!CControlCfg_Common.sp_bFormConfigActive)
                {
                    base.Visible = value;
                }
                else
                {
                    // The overlay can be null if configuration mode was switched on after
                    // construction.
                    if(m_btnControlConfig != null)
                    {
                        if(value)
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
        }
        #endregion

        #region - Enabled
        /// <summary>
        /// Holds the logical enabled state. In configuration mode the control stays enabled so the
        /// overlay can still be clicked.
        /// </summary>
        private bool m_bEnabled = true;

        new public bool Enabled
        {
            get
            {
                return m_bEnabled;
            }
            set
            {
                m_bEnabled = value;
                // In configuration mode the enabled state is shown through the overlay's fore
                // colour instead of being applied.
                if(!CControlCfg_Common.sp_bFormConfigActive)
                {
                    base.Enabled = value;
                }
                else
                {
                    if(m_btnControlConfig != null)
                    {
                        if(value)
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
        }
        #endregion

        #region - IConfigurableControl implementation
        #region = PreConfiguration()
        /// <summary>
        /// Serwis [IConfigurableControl] - Przekazanie do kontrolki parametrów wymaganych 
        /// do przeprowadzenia dalszej konfiguracji.
        /// </summary>
        /// <param name="i_oParams">
        /// Obiekt przekazujący parametry dodatkowej konfiguracji.
        /// </param>
        void IConfigurableControl.PreConfiguration(object i_oParams)
        {
            // Nie ma potrzeby wykonania PreConfiguration dla CButton
        }
        #endregion

        #region = IsPreConfigurationNeeded()
        /// <summary>
        /// Serwis [IConfigurableControl] - Odpytanie kontrolki, czy potrzebne jest 
        /// przekazanie parametrów zewnętrznych do procesu konfiguracji.
        /// </summary>
        bool IConfigurableControl.IsPreConfigurationNeeded()
        {
            return false;	// Nie ma zapotrzebowania w PreConfiguration dla CButton
        }
        #endregion

        #region = Configure()
        /// <summary>
        /// Serwis [IConfigurableControl] - Parametryzacja kontrolki na podstawie
        /// informacji z obiektu konfiguratora dostarczone przez klase deriwatną.
        /// </summary>
        /// <param name="i_oConfig">Obiekt konfiguratora.</param>
        void IConfigurableControl.Configure(CXMLConfigEx i_oConfig)
        {
            CUfxAssert.IsNotNull(i_oConfig);
            // The current properties are passed as defaults, so anything missing from the
            // configuration keeps its current value. The label default is an empty string, and
            // base.Text is also passed.
            CControlCfg_Button oButtonCfg = new CControlCfg_Button(i_oConfig,
                this.Enabled,
                this.Visible,
                this.Location.X,
                this.Location.Y,
                this.Size.Width,
                this.Size.Height,
                // Defaults:
                "",// Label
                base.Text
            );
            // The values go through the new Visible and Enabled properties, so configuration mode
            // is respected while they are applied.
            this.Text       = oButtonCfg.p_sLabel;
            this.Enabled    = oButtonCfg.p_bEnabled;
            this.Visible    = oButtonCfg.p_bVisible;
            this.Location   = new Point(oButtonCfg.p_nLocationX, oButtonCfg.p_nLocationY);
            this.Size       = new Size(oButtonCfg.p_nSizeW, oButtonCfg.p_nSizeH);
        }
        #endregion

        #region = ResourceConfiguration()
        /// <summary>
        /// Serwis [IConfigurableControl] - Konfiguracja ewentualnych zasobów 
        /// przydzielonych dynamicznie na podstawie procesu konfiguracji samej 
        /// kontrolki, czyli konfiguracji rozmiaru aktualnego zasobu.
        /// </summary>
        /// <param name="i_oResourceManager">
        /// Centralny menadżer zasobów aplikacji.
        /// </param>
        void IConfigurableControl.ResourceConfiguration(CResourceManagerEx i_oResourceManager)
        {
            // Brak zasobów do konfiguracji
        }
        #endregion
		
        #region = IsResourceConfigurationNeeded()
        /// <summary>
        /// Serwis [IConfigurableControl] - Odpytanie kontrolki czy potrzebna jest 
        /// konfiguracja ewentualnych zasobów przydzielonych dynamicznie na podstawie 
        /// procesu konfiguracji samej kontrolki, czyli rozmiaru aktualnego zasobu.
        /// </summary>
        bool IConfigurableControl.IsResourceConfigurationNeeded()
        {
            return false;	// Nie ma zasobów do konfiguracji
        }
        #endregion
		
        #region = GetConfiguartion()
        /// <summary>
        /// Serwis [IConfigurableControl] - Odpytanie kontrolki o aktualną konfiguracje
        /// przekazywaną jako dokument XML.
        /// </summary>
        XmlDocument IConfigurableControl.GetConfiguartion()
        {
            // Here Name is passed in place of the configurator object, and the logical m_bVisible
            // and m_bEnabled are read back through the properties.
            CControlCfg_Button oButtonCfg = new CControlCfg_Button(
                    Name,
                    this.Enabled,
                    this.Visible,
                    this.Location.X,
                    this.Location.Y,
                    this.Size.Width,
                    this.Size.Height,
                    // Defaults:
                    "",// Label
                    base.Text
                );
            return oButtonCfg.DumpConfigToXml();
        }
        #endregion
        #endregion // - IConfigurableControl implementation

        #region # AddConfigControlButton()
        /// <summary>
        /// Wprowadza do kontrolki dodatkową kontrolkę pozwalającą
        /// na przejście do formy konfiguracyjnej kontrolki.
        /// </summary>
        private void AddConfigControlButton()
        {
            // The handler is attached before the overlay is created. Size changes made during
            // construction can then reach CButton_SizeChanged, which asserts the overlay exists.
            if(CControlCfg_Common.sp_bFormConfigActive)
            {
                // Wyznaczanie pozycji przycisku konfiguracji kontrolki odbywa się
                // na podstawie rozmiaru kontrolki.
                SizeChanged += new EventHandler(CButton_SizeChanged);

                // Tworzenie kontrolki typu button pozwalającej na otwarcie 
                // formy konfiguracyjnej z poziomu wybranego przycisku.
                m_btnControlConfig                  = new Button();
                // The final position is set in CButton_SizeChanged whenever the button is resized.
                m_btnControlConfig.Location         = new Point(0, 0);
                m_btnControlConfig.Size             = new Size(CControlCfg_Common.sp_nButtonConfigWidth,
                                                            CControlCfg_Common.sp_nButtonConfigHeight);
                m_btnControlConfig.FlatStyle        = FlatStyle.Flat;
                m_btnControlConfig.Name             = "m_btnControlConfig";
                m_btnControlConfig.TabIndex         = 1;
                m_btnControlConfig.Click            += this.OnButtonControlConfig_Click;

                // Dodawanie kontrolki do kontrolki-rodzica.
                this.Controls.Add(m_btnControlConfig);
                // BringToFront keeps the overlay above any other child controls, so it stays
                // clickable.
                m_btnControlConfig.BringToFront();

                // Ustalanie stylu dla przycisku na podstawie wartości m_bVisible oraz m_bEnabled.
                Visible = m_bVisible;
                // These assignments rerun the setters and colour the overlay from the initial true
                // values.
                Enabled = m_bEnabled;
            }
        }
        #endregion

        #region ! Events
        /// <summary>
        /// Obsługa zdarzenia <b>Click</b> na przycisku konfiguracji kontrolki.
        /// </summary>
        /// <param name="i_oSender">Nadawca zdarzenia.</param>
        /// <param name="i_oArgs">Argumenty zdarzenia.</param>
        private void OnButtonControlConfig_Click(object i_oSender, EventArgs i_oArgs)
        {
            // A modal dialog edits this button. Settings are applied when the dialog calls back
            // into the button, not here.
            CSimpleControlConfigForm oControlConfigForm = new CSimpleControlConfigForm();
            oControlConfigForm.p_oControl = this;
            oControlConfigForm.p_eControlType = CSimpleControlConfigForm.EControlType.eButton;
            oControlConfigForm.ShowDialog();
            oControlConfigForm.Dispose();
        }

        /// <summary>
        /// Obsługa zdarzenia <b>SizeChanged</b> na kontrolce przycisku,
        /// pozwala na przemieszczenie pozycji aktualnego przycisku w prawy róg jej obszaru aktywnego.
        /// </summary>
        /// <param name="i_oSender">Nadawca zdarzenia.</param>
        /// <param name="i_oArgs">Argumenty zdarzenia.</param>
        private void CButton_SizeChanged(object i_oSender, EventArgs i_oArgs)
        {
            CUfxAssert.IsNotNull(m_btnControlConfig);
            // Keeps the overlay 4 pixels from the right edge and centred vertically. Example: a
            // 100x30 button and a 20x16 overlay give position (76, 7).
            m_btnControlConfig.Location     = new Point(Size.Width - CControlCfg_Common.sp_nButtonConfigWidth - 4, 
                                                        (Size.Height - CControlCfg_Common.sp_nButtonConfigHeight) / 2);
        }
        #endregion !
	}
	#endregion
}
