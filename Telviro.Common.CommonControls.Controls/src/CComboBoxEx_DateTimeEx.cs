using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Forms;
using Telviro.Common.Base.BasicTypes;
using Telviro.Common.Base.CoreUtils;

namespace Telviro.Common.CommonControls.Controls
{
    internal class CComboBoxEx_DateTimeEx : CComboBoxEx_Base, IInnerTextBoxCore, IInnerControlCore
    {
        public const string def_sDateTimePicker_DictionaryId = "MonthCalendar";
        public static readonly DateTime def_tmDateTimePicker_MaxValue = new DateTime(9998, 12, 31);
        public static readonly DateTime def_tmDateTimePicker_MinValue = new DateTime(1753, 1, 1);

        public static String sm_sDefaultFormat = "d";
        private const String def_sEmptyDate_DisplayValue = "";

        private CMaskedTextBox m_txtMaskedTextBox = null;

        private String m_sDateTimeMask = null;
        private char m_cDefaultDateTimeDigitMaskChar = '0';
        private readonly char m_cDefaultDateTimeMaskEmptyChar = '_';

        private String m_sLastInvalidDateTimeValue = null;
        private TimeSpan m_tsActiveHour = new TimeSpan(0, 0, 0);

        public bool m_bDisablePopUpForm;

        public CComboBoxEx_DateTimeEx()
        {
            // inicjalizacja
            m_eFieldType = CControlsExEnum.EFieldType.eDate;
            // A dictionary id is required for ChangeControlMode to show the calendar drop-down.
            base.p_sDictionaryId = def_sDateTimePicker_DictionaryId;
            m_bDictionaryObligatory = true;

            p_sFormat = sm_sDefaultFormat;
        }

        // IInnerRealControl ...................................................

        [Bindable(false)]
        public new String Text
        {
            get
            {
                return this.GetText();
            }
            set
            {
                this.ChangeText(value);
            }
        }

        public new bool p_bDictionaryObligatory
        {
            get
            {
                return m_bDictionaryObligatory;
            }
        }

        public new String p_sDictionaryId
        {
            get
            {
                return base.p_sDictionaryId;
            }
        }

        public String GetDisplayValue(String i_sElementId, String i_sValue)
        {
            CDebugInfo.WriteLineEx("CComboBoxEx_DateTime", "GetDisplayValue()");
            return i_sValue;
        }
        // .....................................................................


        // override do obsługi szybkiej za specjalne klawisze (tzn. mające wpływ na stan kontrolki)
        public override bool BeginEdit_DialogKey(Keys i_eKey)
        {
            {
                // Gdy kasa jest zalogowana to skok do okna edycji oraz wpisanie 
                // pierwszego znaku sprawia, że kursor znajduje się na początku
                // okna edycji, a to sprawia, że znaki wpisane są w odwrotnej
                // kolejności, co oczywiście jest błędem. Aby zapobiec temu, należy
                // w momencie wciśnięcia szybkiego klawisza ustawić focus w tym oknie
                // edycji i dopiero wtedy wysyłać szybki klawisz, oraz znaki.
                this.Focus();
            }

            switch (i_eKey)
            {
                // Back and Delete clear the whole date rather than single characters.
                case Keys.Back:
                case Keys.Delete:
                    this.ChangeText("");
                    return true;

                case Keys.Alt | Keys.Down:
                    this.RaiseShowPopUp();
                    return true;
            }

            // All other keys are passed on to the inner masked box.
            return m_txtMaskedTextBox.BeginEdit_DialogKey(i_eKey);
        }

        public override bool BeginEdit_DialogChar(System.Char i_cKey)
        {
            // Every character is reported as handled here, so the inner box handles typed
            // characters.
            return true;
        }

        public object p_oDisplayValue
        {
            [DebuggerStepThrough]
            get
            {
                CDebugInfo.WriteLineEx("CComboBoxEx_DateTime", "p_oDisplayValue");
                return Text;
            }
        }

        void IInnerTextBoxCore.SetText(String i_sValue)
        {
            this.ChangeText(i_sValue);
        }

        public void OverrideDefaultDateTimeFormat(String i_sFormat, String i_sMask)
        {
            p_sFormat = i_sFormat;
        }

        public bool p_bDisablePopUpForm
        {
            get
            {
                return m_bDisablePopUpForm;
            }
            set
            {
                m_bDisablePopUpForm = value;
                ChangeControlMode();
            }
        }

        // implementacja metod wewnętrznej klasy obsługującej pole tekstowe ....

        protected override void OnGotFocus(EventArgs i_oArgs)
        {
            CDebugInfo.WriteLineEx("CComboBoxEx_DateTime", "OnGotFocus()");

            base.OnGotFocus(i_oArgs);

            // ustaw tło aby zaznaczenie było widoczne

            p_nSelectionStart = 0;
            // The selection covers only the entered characters and not the empty mask positions.
            p_nSelectionLength = m_txtMaskedTextBox.p_sDisplayValueWithoutBlanks.Length;

            m_txtMaskedTextBox.SelectAll();
        }

        // implementacja metod okna wewnętrznej klasy ........................

        // obsługa zdarzenia zmiany wybranej wartości w okna 
        // ze zdefiniowanymi wartościami w słowniku
        protected override void frmPopUp_SelectedValueChanged(object i_oSender, EventArgs i_oArgs)
        {
            CDebugInfo.WriteLineEx("CComboBoxEx_DateTime", "frmPopUp_SelectedValueChanged");

            CComboBoxEx_PopUp_DateTime frmPopUpDateTime = i_oSender as CComboBoxEx_PopUp_DateTime;
            CUfxAssert.IsNotNull(frmPopUpDateTime);
            if (frmPopUpDateTime == null)
            {
                // i co teraz? spadaj
            }
            else
            {
                // W przypadku trybu "zwykłego" mamy niezły problem.
                // Po pierwsze, jeśli nie wybierzemy żadnej wartości (czyli klikniemy na przycisk
                // cancel albo klawisz Esc to okno z kalendarzem będzie się zamykało. Do tego akcja
                // cancel jest wykonywana w celu ustawienia stanu kontrolki na wybranej wartości.
                // To samo dzieje się, gdy klikniemy w przycisk today, żeby ustawić wartość na
                // dzisiejszą datę.
                // Jednak zdarzenie SelectedDateChanged okna z kalendarzem dzieje się gdy klikniemy
                // na którąś z dat w kalendarzu, zamykające okno.

                Object oNewValue = frmPopUpDateTime.p_oSelectedValue;

                // sprawdŸ czy ustawienie okna (po pewne) krzywdy nie zrobi ...
                try
                {
                    // An empty selection such as Cancel or Esc leaves the field unchanged. The
                    // cast throws if the value is not a DateTime, and the empty catch then
                    // swallows it.
                    if (oNewValue != null && oNewValue.ToString().Length > 0)
                    {
                        DateTime tmNewDateValue = (DateTime)oNewValue;
                        // The pop-up yields only a date. The time of day saved by RememberHour
                        // when the pop-up was created is added back so that choosing a date keeps
                        // the hour.
                        tmNewDateValue = tmNewDateValue.Add(m_tsActiveHour);
                        m_txtMaskedTextBox.Text = GetTransformedDateForMaskedTextBox(tmNewDateValue);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        // Własna implementacja metod okna wewnętrznej klasy .................

        protected override void ChangeText(String i_sValue)
        {
            CDebugInfo.WriteLineEx("CComboBoxEx_DateTime", "ChangeText");

            this.SetInnerValue(i_sValue);
        }

        protected override CComboBoxEx_PopUp_Base CreatePopUpForm()
        {
            CDebugInfo.WriteLineEx("CComboBoxEx_DateTime", "CreatePopUpForm");

            bool bDateFieldType = (m_eFieldType == CControlsExEnum.EFieldType.eDate);
            if (!bDateFieldType)
            {
                CUfxAssert.Impossible("ShowPopUp(): Invalid field type: {0}", m_eFieldType.ToString());
                return null;
            }

            // This must run before the pop-up is built, while Text still holds the current value.
            // Text that cannot be parsed resets the remembered time to midnight.
            RememberHour(this.Text);
            return new CComboBoxEx_PopUp_DateTime(this, m_oMessageChannel, this.Text);
        }

        protected override bool ProcessDialogKey(Keys i_eKeyData)
        {
            CDebugInfo.WriteLineEx("CComboBoxEx_DateTimeEx", "ProcessDialogKey()", i_eKeyData.ToString());

            switch (i_eKeyData)
            {
                case Keys.Control | Keys.C:
                    // With a password character set, the clipboard is filled with an empty string
                    // so the value is never copied out.
                    if (this.p_cPasswordChar == '\0')
                    {
                        System.Windows.Forms.Clipboard.SetDataObject(this.Text);
                    }
                    else
                    {
                        System.Windows.Forms.Clipboard.SetDataObject("");
                    }
                    return true;
            }

            // Read-only fields still allow copying, checked above, but swallow every other dialog
            // key.
            if (this.p_bReadOnly == true)
                return true;

            switch (i_eKeyData)
            {
                // Tab and Shift+Tab return false so that normal focus navigation still happens.
                case Keys.Tab:
                    return false;

                case Keys.Shift | Keys.Tab:
                    return false;

                case Keys.Escape:
                    // Esc restores the text from before the edit. If nothing changed, the key
                    // falls through and is consumed.
                    if (this.Text != m_sOldText)
                    {
                        this.ChangeText(m_sOldText);
                        return true;
                    }
                    break;

                case Keys.Alt | Keys.Down:
                    RaiseShowPopUp();
                    break;
            }

            // Every other dialog key is consumed here, so none reach the base handling.
            return true;
        }

        protected override String FormatDisplayValue(Object i_oValue)
        {
            if (i_oValue == null)
            {
                CUfxAssert.Impossible("i_oValue == null");
                return "";
            }

            CDebugInfo.WriteLineEx("CComboBoxEx_DateTime", "FormatDisplayValue", i_oValue.ToString());
            var sValue = i_oValue.ToString();

            // An empty format means the value is passed through unformatted.
            if (CStringExt.IsNullOrEmpty(p_sFormat))
            {
                // Braku "formatInfo" oznacza nie przeprowadzanie formatowania. VB6 miewa takie sytuacje.
                return sValue;
            }

            try
            {
                if (CStringExt.IsNotNullOrEmpty(sValue))
                {
                    var tmDate = DateTime.Parse(sValue);
                    sValue = tmDate.ToString(p_sFormat);
                    // A value one character shorter than the mask means a single-digit field was
                    // written without its leading zero. The zero is inserted right after the first
                    // space, and the result is parsed again so that a bad insertion throws before
                    // sValue is overwritten. If there is no space, nPosition is -1 and the zero
                    // lands at the front.
                    if ((sValue.Length + 1) == m_sDateTimeMask.Length)
                    {
                        // tzn. że brakuje jeszcze "zera wiodącego" dla dni jednocyfrowych
                        var nPosition = sValue.IndexOf(" ");
                        var sPaddedDate = sValue.Substring(0, nPosition + 1) + "0" + sValue.Substring(nPosition + 1);
                        tmDate = DateTime.Parse(sPaddedDate);
                        sValue = sPaddedDate;
                    }
                }
                else
                {
                    // An empty value formats to "", which SetInnerValue treats as a cleared field.
                    sValue = "";
                }
            }
            catch (FormatException)
            {

            }
            catch (OverflowException)
            {

            }
            catch (ArgumentNullException)
            {
            }

            return sValue;
        }

        protected override CTextBoxCore CreateDataField()
        {
            m_txtMaskedTextBox = new CMaskedTextBox();

            return m_txtMaskedTextBox;
        }

        protected override void FormatValueOnLeave()
        {
            // Odbieranie focusa nie powinno zmieniać wartości pola, zatem nie ma potrzeby, aby cokolwiek robić.
        }

        protected override String GetText()
        {
            var sDisplayValue = m_txtMaskedTextBox.p_sDisplayValue;
            var sInputValue = m_txtMaskedTextBox.p_sInputValue;
            if (CStringExt.IsNullOrEmpty(sInputValue))
            {
                // nic nie wybrano
                return "";
            }

            // DateTime.Now is only a seed for the ref argument. On success it is overwritten, and
            // on failure the raw display text is returned instead.
            var tmValue = DateTime.Now;
            if (!IsDateTimeValid(sDisplayValue, sInputValue, ref tmValue))
            {
                // Invalid text is returned as typed rather than blanked, so callers can see what
                // the user entered.
                return sDisplayValue;           // zwracam wartość pomimo błędu
            }

            // ToString() without a format gives the full current-culture date and time.
            // RememberHour and SetInnerValue can read this back with DateTime.Parse.
            return tmValue.ToString();
        }

        protected override void OnReadOnlyChanged(EventArgs i_oArgs)
        {
            base.OnReadOnlyChanged(i_oArgs);

            m_txtMaskedTextBox.ReadOnly = this.p_bReadOnly;
        }

        protected override void OnFormatChanged(EventArgs i_oArgs)
        {
            base.OnFormatChanged(i_oArgs);

            String sFormatInfo = this.p_sFormat;
            switch (sFormatInfo)
            {
                // Wykluczam formaty (D) oraz (m), gdyż w tych formatach maska może być inna rozmiarowo od sformatowanej treści.
                case "D":
                case "m":
                    CUfxAssert.Impossible("Brak wsparcia dla formatu 'D'!");
                    sFormatInfo = sm_sDefaultFormat;
                    break;
            }

            if (CStringExt.IsNullOrEmpty(sFormatInfo))
            {
                sFormatInfo = sm_sDefaultFormat;
            }
            // The mask follows p_sFormat. FormatDisplayValue and IsDateTimeValid compare lengths
            // against it, so it must be rebuilt whenever the format changes.
            m_sDateTimeMask = GetDateTimeMaskBasedOnCurrentCulture(sFormatInfo);
            m_txtMaskedTextBox.p_sMask = m_sDateTimeMask;
        }

        protected override void ChangeControlMode()
        {
            // Without a dictionary id, or with the pop-up disabled, the control becomes a plain
            // entry field with no drop-down.
            if (this.m_bDisablePopUpForm || CStringExt.IsNullOrEmpty(this.m_sDictionaryId))
            {
                this.p_eDropDownStyle = ComboBoxStyle.Simple;
            }
            else
                this.p_eDropDownStyle = ComboBoxStyle.DropDown;
        }

        // Implementacja metod prywatnych ....................................

        private String GetDateTimeMaskBasedOnCurrentCulture(String i_sFormat)
        {
            // The sample date is chosen so every component has two digits and distinct values
            // (month 11, day 12, hour 13, minute 14, second 15), so the formatted text has the
            // full width of each field. For example, "d" under a culture writing MM/dd/yyyy gives
            // "11/12/1999", which becomes the mask "00/00/0000".
            DateTime tmDateTime = CultureInfo.CurrentCulture.Calendar.ToDateTime(1999, 11, 12, 13, 14, 15, 16);
            String sMask = tmDateTime.ToString(i_sFormat);
            String sDateTimeMask = sMask;
            for (int nChar = 0; nChar < sMask.Length; nChar++)
            {
                if (Char.IsDigit(sDateTimeMask[nChar]))
                {
                    // Replace swaps every occurrence of that digit at once, so later digits may
                    // already be '0'. This still works because '0' is itself a digit and replacing
                    // it with '0' changes nothing. The loop bound uses sMask.Length, which equals
                    // the working string's length because the swaps are one-for-one.
                    sDateTimeMask = sDateTimeMask.Replace(sDateTimeMask[nChar], m_cDefaultDateTimeDigitMaskChar);
                }
            }
            return sDateTimeMask;
        }

        private void SetInnerValue(String i_sValue)
        {
            if (CStringExt.IsNullOrEmpty(i_sValue))
            {
                // Null or empty input clears the box, and GetText then reports "".
                m_txtMaskedTextBox.Text = null;
            }
            else
            {
                try
                {
                    // Text that does not parse is ignored and the box keeps its previous contents.
                    DateTime dtValue = DateTime.Parse(i_sValue);
                    m_txtMaskedTextBox.Text = GetTransformedDateForMaskedTextBox(dtValue);
                }
                catch (FormatException)
                {
                    // nieudana konwersja sprawia, że wartość wyżej zostanie zignorowana !!! tymczasowo !!!
                }
                catch (OverflowException)
                {
                    // nieudana konwersja sprawia, że wartość wyżej zostanie zignorowana !!! tymczasowo !!!
                }
                catch (ArgumentNullException)
                {
                    // nieudana konwersja sprawia, że wartość wyżej zostanie zignorowana !!! tymczasowo !!!
                }
            }
        }

        private String GetTransformedDateForMaskedTextBox(DateTime i_dtValue)
        {
            String sValue = FormatDisplayValue(i_dtValue);
            // The masked box expects only the digits. Its mask supplies the separators, so passing
            // them as well would shift the characters into the wrong positions.
            sValue = RemoveAllDateTimeSpacers(sValue);

            return sValue;
        }

        private static String RemoveAllDateTimeSpacers(String i_sValue)
        {
            if (CStringExt.IsNullOrEmpty(i_sValue))
            {
                return i_sValue;
            }

            String sValue = "";
            // Dodanie tylko początkowej kontroli czy znak i_sValue[nChar] jest char.IsDigit
            // spowodowało, że p_sDisplayValue ma obcinaną treść przy wartości dnia mniejszej niż 10
            // (wpisanie do pola edycyjnego daty: 2007-05-09 nad en-US spowoduje wpisanie daty: 2007-05-__ !!!)
            for (int nChar = 0; nChar < i_sValue.Length; nChar++)
            {
                // Non-digits are skipped instead of ending the loop. Stopping at the first
                // non-digit would cut off the trailing fields.
                if (Char.IsDigit(i_sValue[nChar]))
                {
                    sValue += i_sValue[nChar];
                }
            }
            return sValue;
        }

        private bool IsDateTimeValid(String i_sDisplayValue, string i_sInputValue, ref DateTime io_tmValue)
        {
            // Jeżli focus jest ułożony na polu, i dane nie są 
            // wprowadzane, to np. puste miejsca powodują formatowanie pola.
            //
            if (CStringExt.IsNullOrEmpty(i_sInputValue))
            {
                return true;
            }
            if (CStringExt.IsNullOrEmpty(i_sDisplayValue))
            {
                return false;
            }
            if (CStringExt.IsNotNullOrEmpty(m_sDateTimeMask))
            {
                // Empty mask positions are stripped before the length check, so a partly typed
                // date is shorter than the mask and is rejected before the costlier ParseExact
                // runs.
                String sDisplayValue = i_sDisplayValue.Replace(m_cDefaultDateTimeMaskEmptyChar.ToString(), "");
                if (sDisplayValue.Length != m_sDateTimeMask.Length)
                {
                    return false;
                }
            }

            try
            {
                if (CStringExt.IsNotNullOrEmpty(i_sDisplayValue))
                {
                    // The last text that failed to parse is cached. The same text is rejected
                    // again without parsing, because GetText calls this on every Text read. A
                    // successful parse clears the cache.
                    if (i_sDisplayValue == m_sLastInvalidDateTimeValue)
                    {
                        // Wykonywanie "Parse" dla błędnych danych jest bardzo kosztowne (włączenie służy do optymalizacji).
                        return false;
                    }
                }

                // The parse uses the exact p_sFormat under the current culture, which is the same
                // pair OnFormatChanged used to build the mask. The text must therefore match the
                // mask's layout.
                io_tmValue = DateTime.ParseExact(i_sDisplayValue, p_sFormat, CultureInfo.CurrentCulture);
                m_sLastInvalidDateTimeValue = null;
                // This keeps the value within the calendar pop-up's range of 1753-01-01 to
                // 9998-12-31. An out-of-range date still counts as invalid even though it parsed.
                if ((io_tmValue < def_tmDateTimePicker_MinValue) || (io_tmValue > def_tmDateTimePicker_MaxValue))
                {
                    // Data spoza zakresu.
                    return false;
                }

            }
            catch (FormatException)
            {
                m_sLastInvalidDateTimeValue = i_sDisplayValue;
                return false;
            }
            catch (OverflowException)
            {
                m_sLastInvalidDateTimeValue = i_sDisplayValue;
                return false;
            }
            catch (ArgumentNullException)
            {
                m_sLastInvalidDateTimeValue = i_sDisplayValue;
                return false;
            }
            return true;
        }

        private void RememberHour(String i_sTime)
        {
            try
            {
                DateTime dt = DateTime.Parse(i_sTime);
                m_tsActiveHour = new TimeSpan(dt.Hour, dt.Minute, dt.Second);
            }
            catch
            {
                m_tsActiveHour = new TimeSpan(0, 0, 0);
            }
        }
    }
}
