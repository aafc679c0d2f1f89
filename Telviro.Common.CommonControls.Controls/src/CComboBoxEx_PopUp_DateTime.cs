/*
 * Calendar pop-up for a date combo box. The constructor turns the owner's text into a starting
 * date. Choosing a day commits it and closes the pop-up. The base class's commit and cancel hooks
 * set p_oCurrentValue either from the calendar or from that starting date.
 */
namespace Telviro.Common.CommonControls.Controls {
  using System;
  using System.Windows.Forms;

  using Telviro.Interfaces.Common.Components.Messages;

  // internal
  /// <summary>
  /// Calendar pop-up of the date combo boxes. Clicking a date or Return/Tab chooses the date
  /// shown; Escape and Alt+Up/Down give back the date the pop-up opened with (null when the text
  /// was empty or no date).
  /// </summary>
  class CComboBoxEx_PopUp_DateTime : CComboBoxEx_PopUp_Base {
    private MonthCalendar m_calCalendar;

    private readonly object m_oOriginalValue;

    // ctor
    public CComboBoxEx_PopUp_DateTime(Control i_ctrOwner, IMessageChannel i_oMessageChannel, string i_sText)
      : base(i_ctrOwner, i_oMessageChannel) {

      DateTime tmDate;
      // Text that does not parse, such as "", or a date outside the calendar's range, leaves
      // m_oOriginalValue null and the calendar on its default day. The calendar must already exist
      // here, so Ctor_Init must have run inside the base constructor.
      if (DateTime.TryParse(i_sText, out tmDate)
          && tmDate >= m_calCalendar.MinDate && tmDate <= m_calCalendar.MaxDate) {
        // Only the day is kept, so "2020-03-05 14:30" is stored as 2020-03-05 00:00.
        m_oOriginalValue = tmDate.Date;
        m_calCalendar.SetDate(tmDate.Date);
      }
    }

    #region Overrided methods - metody klasy bazowej

    protected override void Ctor_Init() {
      base.Ctor_Init();

      // windows stuff
      InitializeComponent();
    }

    protected override void SetSize() {
      ClientSize = m_calCalendar.Size;
    }

    protected override void CommitChanges() {
      // MaxSelectionCount is 1, so SelectionStart is the single chosen day.
      p_oCurrentValue = m_calCalendar.SelectionStart.Date;
    }

    protected override void CancelChanges() {
      p_oCurrentValue = m_oOriginalValue;
    }

    #endregion

    #region auxilliary methods - metody pomocnicze

    private void InitializeComponent() {
      m_calCalendar = new MonthCalendar();

      SuspendLayout();

      ControlBox = false;
      FormBorderStyle = FormBorderStyle.None;
      KeyPreview = true;
      Name = "CComboBoxExPopUp_DateTime";
      ShowInTaskbar = false;
      StartPosition = FormStartPosition.Manual;

      m_calCalendar.Location = new System.Drawing.Point(0, 0);
      m_calCalendar.MaxSelectionCount = 1;
      m_calCalendar.MinDate = CComboBoxEx_DateTime.def_tmDateTimePicker_MinValue;
      m_calCalendar.MaxDate = CComboBoxEx_DateTime.def_tmDateTimePicker_MaxValue;
      m_calCalendar.Name = "m_calCalendar";
      m_calCalendar.TabIndex = 0;
      m_calCalendar.DateSelected += new DateRangeEventHandler(OnCalendar_DateSelected);

      Controls.Add(m_calCalendar);
      ClientSize = m_calCalendar.Size;

      ResumeLayout(false);
    }

    private void OnCalendar_DateSelected(object i_oSender, DateRangeEventArgs i_oArgs) {
      // The value is committed before Close, so it is already set when the pop-up closes.
      CommitChanges();
      Close();
    }

    #endregion
  }
}
