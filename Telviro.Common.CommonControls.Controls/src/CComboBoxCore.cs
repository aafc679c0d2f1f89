/*
 * Combines a borderless text field and an optional drop-down button inside panels, forming an edit
 * box whose height is held at 19 pixels. All text lives in the inner CTextBoxCore. The Text
 * setter, format changes, leaving the control and trimming on lost focus all rewrite that field,
 * and each change reaches OnTextChanged, which raises TextChanged and SelectedItemChanged unless
 * the control is dropped down. Read-only and enabled states are mirrored onto the field and the
 * button. Clicking the button sets the dropped-down flag and calls the OnDropDown hook, which is
 * empty here and left for derived classes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

using Telviro.Common.Base.BasicTypes;
using Telviro.Common.Base.CoreUtils;


namespace Telviro.Common.CommonControls.Controls
{
		internal class CComboBoxCore : CUserControlBase
		{
				#region Fields
				private const int def_nDefaultWidth = 150;
				private const int def_nDefaultHeight = 19;
				//DESIGNER
				private System.ComponentModel.IContainer components;
				private System.Windows.Forms.Panel m_pnlCore;
				private System.Windows.Forms.Panel m_pnlDropDownButton;
				private System.Windows.Forms.Panel m_pnlDataField;
				private System.Windows.Forms.Button m_btnDropDown;
				private CTextBoxCore m_txtDataField;
				/// <summary>
				/// Holds the field's read-only state while the control is disabled, because
				/// disabling forces the field to read-only.
				/// </summary>
				private bool m_bDataFieldReadOnly;
				//DESIGNER
				private System.Windows.Forms.ComboBoxStyle m_eComboBoxStyle;
				private bool m_bDroppedDown = false;
				private bool m_bReadOnly = false;
				private string m_sFormat;
				//INTERNAL ONLY
				private bool m_bInitializeComponentModified;
				/// <summary>
				/// Set to false while the Text setter writes the field, so that the field's own
				/// TextChanged does not raise the notifications a second time.
				/// </summary>
				private bool m_bEnableTextChangedEvent = true;
				/// <summary>
				/// When true, surrounding spaces are removed from the field each time it loses
				/// focus.
				/// </summary>
				private bool m_bTrimWhiteSpaces = true;
				private static readonly ResourceManager sm_oResourcesManager = new ResourceManager(typeof(CComboBoxCore));
				#endregion

				public event System.EventHandler TextChanged;
				public event EventHandler SelectedItemChanged;

				#region Constructors
				public CComboBoxCore()
				{
						InitializeComponent();
						// InitializeComponent sets this flag as its last step, so the assertion
						// checks that the method ran to the end.
						CUfxAssert.Assert(m_bInitializeComponentModified, @"InitializeComponent zostało przegenerowane - konieczna ręczna optymalizacja odczytu zasobów");

						this.Width = def_nDefaultWidth;
						this.Height = def_nDefaultHeight;

						m_btnDropDown.GotFocus += new EventHandler(this.OnDropDownButton_GotFocus);
						m_txtDataField.ReadOnlyChanged += new EventHandler(this.OnDataField_ReadOnlyChanged);
						// Field changes reach OnTextChanged through this handler, unless
						// m_bEnableTextChangedEvent is false.
						m_txtDataField.TextChanged += new EventHandler(this.OnDataField_TextChanged);
						m_txtDataField.LostFocus += new EventHandler(this.OnDataField_LostFocus);

						// The field's default value, 0, is already ComboBoxStyle.Simple, so this
						// setter sees no change and does nothing; the explicit call below is what
						// hides the button and sets the height.
						p_eDropDownStyle = ComboBoxStyle.Simple;
						this.OnDropDownStyleChanged(EventArgs.Empty);

						m_bDataFieldReadOnly = m_txtDataField.ReadOnly;
				}
				#endregion

				#region Properties
				public string p_sFormat
				{
						get
						{
								return (m_sFormat);
						}
						set
						{
								m_sFormat = value;
								this.OnFormatChanged(EventArgs.Empty);
						}
				}

				/// <summary>
				/// Reads and writes the same field as p_eDropDownStyle.
				/// </summary>
				public ComboBoxStyle p_eComboBoxStyle
				{
						get
						{
								return (m_eComboBoxStyle);
						}
						set
						{
								if (m_eComboBoxStyle != value)
								{
										m_eComboBoxStyle = value;
										this.OnDropDownStyleChanged(EventArgs.Empty);
								}
						}
				}

				public string Text
				{
						get
						{
								return (m_txtDataField.Text);
						}
						set
						{
								CDebugInfo.WriteLineEx("CComboBoxCore", "Text");
								// While the control is disabled, assignments are ignored and the
								// text stays as it is.
								if (!this.Enabled)
								{
										return;
								}

								string sDisplayValue = value;
								// Uses the Focused property below, which also counts the inner
								// field and button. Text is formatted only when the control is not
								// being edited, so a value the user is typing is not reformatted.
								if (!Focused)
								{
										sDisplayValue = this.FormatDisplayValue(value);
								}

								// An unchanged value returns early and raises no notification. The field's
								// own change is held back, so the notifications are raised once, below.
								if (m_txtDataField.Text == sDisplayValue)
								{
										return;
								}
								m_bEnableTextChangedEvent = false;
								m_txtDataField.Text = sDisplayValue;
								m_bEnableTextChangedEvent = true;
								this.OnTextChanged(EventArgs.Empty);
						}
				}

				#region Important even if Obsolete
				public HorizontalAlignment p_eTextAlign
				{
						get
						{
								return (m_txtDataField.TextAlign);
						}
						set
						{
								if (m_txtDataField.TextAlign != value)
								{
										m_txtDataField.TextAlign = value;
								}
						}
				}

				public bool p_bDroppedDown
				{
						get
						{
								return (m_bDroppedDown);
						}
						set
						{
								// Only a change from false to true calls OnDropDown. While the
								// flag is true, both notifications are held back by the
								// ShouldEvent_ methods.
								if (m_bDroppedDown != value)
								{
										m_bDroppedDown = value;
										if (m_bDroppedDown)
										{
												this.OnDropDown(EventArgs.Empty);
										}
								}
						}
				}

				public ComboBoxStyle p_eDropDownStyle
				{
						get
						{
								return (m_eComboBoxStyle);
						}
						set
						{
								if (m_eComboBoxStyle != value)
								{
										m_eComboBoxStyle = value;
										this.OnDropDownStyleChanged(EventArgs.Empty);
								}
						}
				}

				public bool p_bReadOnly
				{
						get
						{
								return (m_bReadOnly);
						}
						set
						{
								if (m_bReadOnly != value)
								{
										m_bReadOnly = value;
										this.OnReadOnlyChanged(EventArgs.Empty);
								}
						}
				}

				public int p_nSelectionStart
				{
						get
						{
								return (m_txtDataField.SelectionStart);
						}
						set
						{
								CDebugInfo.WriteLineEx("CComboBoxCore", "p_nSelectionStart");
								m_txtDataField.SelectionStart = value;
						}
				}

				public int p_nSelectionLength
				{
						get
						{
								return (m_txtDataField.SelectionLength);
						}
						set
						{
								CDebugInfo.WriteLineEx("CComboBoxCore", "p_nSelectionLength");
								m_txtDataField.SelectionLength = value;
						}
				}

				public string p_sSelectedText
				{
						get
						{
								return (m_txtDataField.SelectedText);
						}
				}

				public int p_nMaxLength
				{
						get
						{
								return (m_txtDataField.MaxLength);
						}
						set
						{
								if (m_txtDataField.MaxLength != value)
								{
										m_txtDataField.MaxLength = value;
								}
						}
				}

				public void SelectAll()
				{
						CDebugInfo.WriteLineEx("CComboBoxCore", "SelectAll()");
						m_txtDataField.SelectAll();
				}

				public BorderStyle p_eBorderStyle
				{
						get
						{
								return (m_pnlCore.BorderStyle);
						}
						set
						{
								m_pnlCore.BorderStyle = value;
						}
				}

				public new Color BackColor
				{
						get
						{
								return (base.BackColor);
						}
						set
						{
								base.BackColor = value;
								m_pnlCore.BackColor = value;
								m_txtDataField.BackColor = value;
								m_pnlDropDownButton.BackColor = value;
						}
				}

				public new Color ForeColor
				{
						get
						{
								return (m_txtDataField.ForeColor);
						}
						set
						{
								m_txtDataField.ForeColor = value;
						}
				}

				public char p_cPasswordChar
				{
						get
						{
								return (m_txtDataField.PasswordChar);
						}
						set
						{
								m_txtDataField.PasswordChar = value;
						}
				}

				/// <summary>
				/// True if the control itself, its text field or its drop-down button has focus.
				/// </summary>
				public new bool Focused
				{
						get
						{
								if (base.Focused)
								{
										return (true);
								}
								if (m_txtDataField.Focused)
								{
										return (true);
								}
								if (m_btnDropDown.Focused)
								{
										return (true);
								}

								return (false);
						}
				}

				public bool p_bTrimWhiteSpaces
				{
						get
						{
								return (m_bTrimWhiteSpaces);
						}
						set
						{
								m_bTrimWhiteSpaces = value;
						}
				}
				#endregion
				#endregion

				#region Methods
				protected string GetDisplayText()
				{
						return (m_txtDataField.Text);
				}

				#region Event invocations
				protected override void OnTextChanged(EventArgs i_oArgs)
				{
						CDebugInfo.WriteLineEx("CComboBoxCore", "OnTextChanged()");
						// Each event is raised only if it has subscribers and its ShouldEvent_
						// method allows it, so a derived class can block either one separately.
						if (TextChanged != null)
						{
								if (this.ShouldEvent_TextChanged_BeRaised())
								{
										TextChanged(this, EventArgs.Empty);
								}
						}
						if (SelectedItemChanged != null)
						{
								if (this.ShouldEvent_SelectedItemChange_BeRaised())
								{
										SelectedItemChanged(this, EventArgs.Empty);
								}
						}
						base.OnTextChanged(i_oArgs);
				}

				protected virtual void OnReadOnlyChanged(EventArgs i_oArgs)
				{
						// The saved state is copied back from the field after the write, so
						// m_bDataFieldReadOnly matches what the field really holds.
						m_txtDataField.ReadOnly = m_bReadOnly;
						m_bDataFieldReadOnly = m_txtDataField.ReadOnly;
						m_btnDropDown.Enabled = !m_bReadOnly;
				}

				protected virtual void OnDropDownStyleChanged(System.EventArgs i_oArgs)
				{
						bool bIsDropDownButtonVisible;

						switch (m_eComboBoxStyle)
						{
								case ComboBoxStyle.Simple:
										{
												bIsDropDownButtonVisible = false;
										}
										break;
								case ComboBoxStyle.DropDown:
										{
												bIsDropDownButtonVisible = true;
										}
										break;
								// Any other style, such as DropDownList, returns here before the
								// button or size is changed.
								default:
										{
												CUfxAssert.Impossible(@"Niemożliwy warunek switch(ComboBoxStyle m_eComboBoxStyle) z wartością({0})", m_eComboBoxStyle.ToString());
												return;
										}
						}

						m_pnlDropDownButton.Visible = bIsDropDownButtonVisible;
						// Resetting the size keeps the width and puts the height back to the fixed
						// value.
						this.Size = new Size(this.Width, def_nDefaultHeight);
				}

				protected virtual void OnDropDown(EventArgs i_oArgs)
				{
				}

				/// <summary>
				/// The field's read-only state is saved before it is forced to true, so re-enabling
				/// restores the saved value instead of the forced one. The read-only state is applied
				/// again only on re-enabling, so it does not undo the lock.
				/// </summary>
				protected override void OnEnabledChanged(EventArgs i_oArgs)
				{
						if (this.Enabled)
						{
								m_btnDropDown.Enabled = true;
								m_txtDataField.ReadOnly = m_bDataFieldReadOnly;
								this.OnReadOnlyChanged(EventArgs.Empty);
						}
						else
						{
								m_btnDropDown.Enabled = false;
								m_bDataFieldReadOnly = m_txtDataField.ReadOnly;
								m_txtDataField.ReadOnly = true;
						}

						base.OnEnabledChanged(i_oArgs);
				}

				protected override void OnSizeChanged(EventArgs i_oArgs)
				{
						// Any resize keeps only the width. For example, a resize to 150x40 sets
						// Height to 19; that raises SizeChanged again, and the second pass finds
						// 19 already set, so it stops.
						Height = def_nDefaultHeight;
						base.OnSizeChanged(i_oArgs);
				}

				protected virtual void OnFormatChanged(EventArgs i_oArgs)
				{
						// This writes the field directly, so the change is reported through the
						// field's TextChanged handler rather than through the Text setter.
						m_txtDataField.Text = this.FormatDisplayValue(m_txtDataField.Text);
				}

				protected override void Dispose(bool i_bDisposing)
				{
						if (i_bDisposing)
						{
								if (components != null)
								{
										components.Dispose();
								}
						}
						base.Dispose(i_bDisposing);
				}

				protected virtual bool ShouldEvent_TextChanged_BeRaised()
				{
						return (!m_bDroppedDown);
				}

				protected virtual bool ShouldEvent_SelectedItemChange_BeRaised()
				{
						return (!m_bDroppedDown);
				}

				protected override void OnLeave(EventArgs i_oArgs)
				{
						CDebugInfo.WriteLineEx("CComboBoxCore", "OnLeave()");

						base.OnLeave(i_oArgs);
						// Runs after the base handler, so the stored text is reformatted once
						// focus has moved away.
						this.FormatValueOnLeave();
				}
				#endregion

				protected virtual void FormatValueOnLeave()
				{
						this.Text = this.FormatDisplayValue(this.Text);
				}

				/// <summary>
				/// Without a format string the value's ToString() is returned unchanged. Otherwise
				/// it is read as a decimal and printed with m_sFormat. For example, "1234.5" with
				/// "0.00" gives "1234.50". Empty text, and text that cannot be parsed or is too
				/// large for a decimal, is returned as it is. The value must not be null.
				/// </summary>
				protected virtual string FormatDisplayValue(object i_oValue)
				{
						CDebugInfo.WriteLineEx("CComboBoxCore", "FormatDisplayValue()");
						CUfxAssert.IsNotNull(i_oValue);
						string sDisplayValue = i_oValue.ToString();
						if (CStringExt.IsNullOrEmpty(m_sFormat))
						{
								return (sDisplayValue);
						}

						try
						{
								if (!CStringExt.IsNullOrEmpty(sDisplayValue))
								{
										sDisplayValue = decimal.Parse(sDisplayValue).ToString(m_sFormat);
								}
						}
						catch (FormatException)
						{
						}
						catch (OverflowException)
						{
						}

						return (sDisplayValue);
				}

				/// <summary>
				/// Called from InitializeComponent during construction, so an override runs before
				/// the derived class's constructor body and must not depend on that class's fields.
				/// </summary>
				protected virtual CTextBoxCore CreateDataField()
				{
						return (new CTextBoxCore());
				}

				private void InitializeComponent()
				{
						System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CComboBoxCore));
						m_pnlCore = new System.Windows.Forms.Panel();
						m_pnlDataField = new System.Windows.Forms.Panel();
						m_txtDataField = this.CreateDataField();
						m_pnlDropDownButton = new System.Windows.Forms.Panel();
						m_btnDropDown = new System.Windows.Forms.Button();
						m_pnlCore.SuspendLayout();
						m_pnlDataField.SuspendLayout();
						m_pnlDropDownButton.SuspendLayout();
						this.SuspendLayout();

						m_pnlCore.BackColor = System.Drawing.SystemColors.Window;
						m_pnlCore.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
						m_pnlCore.Controls.Add(this.m_pnlDataField);
						m_pnlCore.Controls.Add(this.m_pnlDropDownButton);
						m_pnlCore.Dock = System.Windows.Forms.DockStyle.Fill;
						m_pnlCore.ForeColor = System.Drawing.SystemColors.Window;
						m_pnlCore.Location = new System.Drawing.Point(0, 0);
						m_pnlCore.Name = "m_pnlCore";
						m_pnlCore.Size = new System.Drawing.Size(def_nDefaultWidth, def_nDefaultHeight);
						m_pnlCore.TabIndex = 0;

						m_pnlDataField.Controls.Add(this.m_txtDataField);
						m_pnlDataField.Dock = System.Windows.Forms.DockStyle.Fill;
						m_pnlDataField.ForeColor = System.Drawing.SystemColors.Window;
						m_pnlDataField.Location = new System.Drawing.Point(0, 0);
						m_pnlDataField.Name = "m_pnlDataField";
						m_pnlDataField.Size = new System.Drawing.Size(133, 15);
						m_pnlDataField.TabIndex = 1;

						m_txtDataField.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
								| System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
						m_txtDataField.BackColor = System.Drawing.SystemColors.Window;
						m_txtDataField.BorderStyle = System.Windows.Forms.BorderStyle.None;
						m_txtDataField.ForeColor = System.Drawing.SystemColors.ControlText;
						m_txtDataField.Location = new System.Drawing.Point(0, 1);
						m_txtDataField.Name = "m_txtDataField";
						m_txtDataField.Size = new System.Drawing.Size(133, 13);
						m_txtDataField.TabIndex = 0;
						m_txtDataField.Text = "";

						m_pnlDropDownButton.BackColor = System.Drawing.SystemColors.Window;
						m_pnlDropDownButton.Controls.Add(this.m_btnDropDown);
						m_pnlDropDownButton.Dock = System.Windows.Forms.DockStyle.Right;
						m_pnlDropDownButton.ForeColor = System.Drawing.SystemColors.Window;
						m_pnlDropDownButton.Location = new System.Drawing.Point(133, 0);
						m_pnlDropDownButton.Name = "m_pnlDropDownButton";
						m_pnlDropDownButton.Size = new System.Drawing.Size(13, 15);
						m_pnlDropDownButton.TabIndex = 0;

						m_btnDropDown.BackColor = System.Drawing.SystemColors.Control;
						m_btnDropDown.Dock = System.Windows.Forms.DockStyle.Fill;
						m_btnDropDown.ForeColor = System.Drawing.SystemColors.Control;
						m_btnDropDown.Image = ((System.Drawing.Image)(resources.GetObject("m_btnDropDown.Image")));
						m_btnDropDown.Location = new System.Drawing.Point(0, 0);
						m_btnDropDown.Name = "m_btnDropDown";
						m_btnDropDown.Size = new System.Drawing.Size(13, 15);
						m_btnDropDown.TabIndex = 0;
						m_btnDropDown.TabStop = false;
						m_btnDropDown.Click += new System.EventHandler(this.OnDropDownButton_Click);

						this.BackColor = System.Drawing.SystemColors.Window;
						this.Controls.Add(this.m_pnlCore);
						this.Name = @"CComboBoxCore";
						this.Size = new System.Drawing.Size(def_nDefaultWidth, def_nDefaultHeight);
						m_pnlCore.ResumeLayout(false);
						m_pnlDataField.ResumeLayout(false);
						m_pnlDropDownButton.ResumeLayout(false);
						this.ResumeLayout(false);

						m_bInitializeComponentModified = true;
				}

				#region Internal events
				private void OnDropDownButton_GotFocus(object i_oSender, EventArgs i_oArgs)
				{
						// The button has TabStop set to false, and any focus it receives is passed
						// on to the text field, so typing always goes to the field.
						this.ActiveControl = m_txtDataField;
				}

				private void OnDataField_ReadOnlyChanged(object i_oSender, EventArgs i_oArgs)
				{
						TextBox txtSender = (i_oSender as TextBox);
						if (txtSender != null)
						{
								// This assigns the control's own BackColor property, which also
								// colours the core panel, the field and the button panel the same
								// as the field.
								BackColor = txtSender.BackColor;
								m_pnlCore.BackColor = txtSender.BackColor;
								if (!txtSender.ReadOnly)
								{
										// Once the field becomes editable, its text is set back to
										// black.
										m_txtDataField.ForeColor = Color.Black;
								}
						}
				}

				private void OnDropDownButton_Click(object i_oSender, EventArgs i_oArgs)
				{
						// Goes through the property, so OnDropDown is called only on the first
						// click, while the flag is still false.
						p_bDroppedDown = true;
				}

				private void OnDataField_TextChanged(object i_oSender, EventArgs i_oArgs)
				{
						if (!m_bEnableTextChangedEvent)
						{
								return;
						}
						CDebugInfo.WriteLineEx("CComboBoxCore", "OnDataField_TextChanged()");
						this.OnTextChanged(EventArgs.Empty);
				}

				private void OnDataField_LostFocus(object i_oSender, EventArgs i_oArgs)
				{
						CDebugInfo.WriteLineEx("CComboBoxCore", "OnDataField_LostFocus()");

						if (m_bTrimWhiteSpaces)
						{
								// Assigning the trimmed text raises the field's TextChanged when
								// spaces were removed, so the notifications fire for the trim.
								m_txtDataField.Text = m_txtDataField.Text.Trim();
						}
				}
				#endregion
				#endregion

				#region Types
				#endregion
		}
}
