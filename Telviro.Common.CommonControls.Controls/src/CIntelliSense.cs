using System.Text;
using System.Windows.Forms;

namespace Telviro.Common.CommonControls.Controls
{
	#region Class CIntelliSense
	/// <summary>
	/// Symulator 'mądrego' pola tekstowego.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Klasa odtwarza logikę działania tzw. 'mądrego pola tekstowego', 
	/// takiego jak np. używane w telefonach komórkowych - zachowuje 
	/// się ono podobnie jak pole tekstowe, ale pod danym znakiem 
	/// przechowuje listę możliwych do wprowadzenia znaków.
	/// </para>
	/// </remarks>
    internal class CIntelliSense
	{
        /// <summary>
        /// Builds up the whole entered value; ProcessKey appends to it and RollbackLastKey trims
        /// one character from its end.
        /// </summary>
        private readonly StringBuilder m_sbValue = new StringBuilder();
        private char m_cLastKey = '\0';
		/// <summary>
		/// Counts key presses reported through Inc since the last accepted or rolled-back
		/// character.
		/// </summary>
		private int m_nCounter;

		/// <summary>
		/// Resetuje stan wartości i liczników pola 'mądrego tekstu'.
		/// </summary>
		public void Reset()
		{
			// Setting Length to zero empties the builder in place, so the readonly instance can be
			// reused.
			m_sbValue.Length 	= 0;
			m_cLastKey			= '\0';
			m_nCounter			= 0;
		}
		/// <summary>
		/// Przetwarza znak wprowadzony przez użytkownika.
		/// </summary>
		/// <param name="i_cCharCode">Znak wprowadzony przez użytkownika.</param>
		/// <returns>
		/// <b>true</b> - aktualny znak został zaakceptowany,
		/// <b>false</b> w przeciwnym razie. 
		/// </returns>
		/// <remarks>
		/// Po 'zaakceptowaniu' znaku można odpytać pole p_sValue o 
		/// aktualną prezentacje całej wartości wewnętrznej pola tekstowego. 
		/// </remarks>
		public bool ProcessKey(char i_cCharCode)
		{
			// A zero character is never accepted and leaves the value and counters untouched.
			if(i_cCharCode==0)
			{
				return false;
			}
			else if(i_cCharCode==8)
			{
				RollbackLastKey();
				return true;
			}
			else
			{
				return AppendKey(i_cCharCode);
			}
		}

		/// <summary>
		/// Zwraca wewnętrzną prezentację wartości pola tekstowego.
		/// </summary>
		public string p_sValue
		{
			get
			{
				return m_sbValue.ToString();
			}
		}

		/// <summary>
		/// Wycofuje operacje operacje wprowadzania znaku 
		/// z pola 'mądrego' tekstu.
		/// </summary>
		public void RollbackLastKey()
		{
			// More than one key press since the last character discards the whole value, not just
			// its last character; otherwise only the counter is cleared.
			if(m_nCounter>1)
			{
				Reset();
			}
			else
			{
				m_nCounter = 0;
			}

			// m_cLastKey stays zero until the first AppendKey, so a rollback before any character
			// only clears the counter. After Reset it is zero again, so nothing more is removed.
			if(m_cLastKey!=0)
			{
				// Guards against a negative Length, which StringBuilder would reject with an
				// exception.
				if(m_sbValue.Length==0)
				{
					return;
				}
				m_sbValue.Length = m_sbValue.Length - 1;
			}
		}

		/// <summary>
		/// Inkrementuje operacje wprowadzania znaku
		/// z pola 'mądrego' tekstu.
		/// </summary>
		public void Inc(Keys i_eKeyData)
		{
			// Presses of Shift or Control on their own are not counted, so a modifier held before
			// a character does not make the next character clear the value.
			if(i_eKeyData==(Keys.ShiftKey|Keys.Shift))
			{
				return;
			}
			else if(i_eKeyData==(Keys.ControlKey|Keys.Control))
			{
				return;
			}
			m_nCounter++;
		}

		/// <summary>
		/// Dodaje kolejny znak do wartości 'mądrego' pola tekstowego.
		/// </summary>
		/// <param name="i_cCharCode">Znak do dodania.</param>
		/// <returns>
		/// <b>true</b> - aktualny znak został zaakceptowany,
		/// <b>false</b> w przeciwnym razie. 
		/// </returns>
		private bool AppendKey(char i_cCharCode)
		{
			switch(i_cCharCode)
			{
				// Unreachable from ProcessKey, which already rejects zero; kept for direct callers
				// of this private method.
				case (char)0:
				{
					return false;
				}

				default:
				{
					// Same rule as in RollbackLastKey: two or more counted presses since the last
					// character restart the value from this character.
					if(m_nCounter>1)
					{
						Reset();
					}
					else
					{
						m_nCounter = 0;
					}

					m_cLastKey = i_cCharCode;
					m_sbValue.Append(m_cLastKey);
					return true;
				}
			}
		}
	}
	#endregion
}
