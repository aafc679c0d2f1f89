using System;
using System.Collections;
using System.Text;
using Telviro.Common.Base.BasicTypes;
using Telviro.Common.Base.CoreUtils;

namespace Telviro.Common.CommonControls.Controls
{
    /// <summary>
    /// Specjalizacja kolekcji walidatorów umożliwiająca zwalidowanie
    /// wszystkich składników walidacji wartości i zwrócenie komunikatu 
    /// stanu operacji walidacji pojedynczego składnika.
    /// </summary>
    internal class CValueValidatorCollection
	{
		#region == Ctor
        /// <summary>
        /// Kolekcja przechowująca obiekty wykonujące walidację wartości.
        /// </summary>
        private Hashtable m_htValidators;
        /// <summary>
        /// Holds the combined text of the last Validate call. Each failure adds a "\n" before its
        /// message, so non-empty text starts with a newline.
        /// </summary>
        private string m_sErrorMessage;
        /// <summary>
        /// Validate never sets this back to true; callers must reset p_bIsValid before each run.
        /// </summary>
        private bool m_bIsValid;
        
        /// <summary>
        /// Konstruktor.
        /// </summary>
        public CValueValidatorCollection()
		{
            Ctor_InitCollection();
        }
        #endregion

        #region [P] =========================	WŁAŚCIWOŚCI
        /// <summary>
        /// Stan walidacji dla składników kolekcji.
        /// </summary>
        public bool p_bIsValid
        {
            get
            {
                return m_bIsValid;
            }
            set
            {
                m_bIsValid = value;
            }
        }

        /// <summary>
        /// Komunikat stanu ostatniej czynności walidacji.
        /// </summary>
        public string p_sErrorMessage
        {
            get
            {
                return m_sErrorMessage;
            }
        }
        #endregion [P] =========================	WŁAŚCIWOŚCI

        #region [PBL] ========================	PUBLIC
        /// <summary>
        /// Dokonaj walidacji przekazanej wartości względem wszystkich
        /// walidatorów składnika.
        /// </summary>
		/// <param name="i_oValue">Wartość do zwalidowania.</param>
        /// <param name="i_oDataSource">Źródło danych dla walidacji.</param>
        /// <param name="i_sDataMember">Element wybrany na danej kontrolce.</param>
        /// <param name="i_sElement">Nazwa elementu</param>
        public void Validate(object i_oValue, object i_oDataSource, string i_sDataMember, string i_sElement)
        {
            // Runs every validator except uniqueness, which needs the whole data source and is run
            // by the typed overload.
            CUfxAssert.IsNotNull(m_htValidators);
            StringBuilder oStringBuilder = new StringBuilder(256);

                CElementValidatorBase oValidator;
            // The order follows the Hashtable, so when several validators fail the order of their
            // messages is not defined.
            foreach(DictionaryEntry oEntry in m_htValidators)
            {
                //                  WYJĄTEK CValidator_UniqueValue                    

                if(oEntry.Value is CValidator_UniqueValue)
                {
                    /* nie sprawdzam z głównej pętli */
                }
                else
                {
                    oValidator = (CElementValidatorBase)oEntry.Value;
                    oValidator.Validate(i_oValue, i_oDataSource, i_sDataMember, i_sElement);

                    if(oValidator.p_bIsValid)
                    {
                        continue;
                    }

                    m_bIsValid = false;

                    // Example: two failures give "\nA\nB"; when none fail the message is empty.
                    oStringBuilder.Append("\n");
                    oStringBuilder.Append(oValidator.p_sErrorMessage);
                }
            }

            // The message is overwritten even when all validators pass, so an old error never
            // remains.
            m_sErrorMessage = oStringBuilder.ToString();
        }

        /// <summary>
        /// Dokonaj walidacji danego typu z przekazanego źródła danych.
        /// </summary>
        /// <param name="i_eType">Typ walidacji dla wartości.</param>
        /// <param name="i_oDataSource">Źródło danych dla walidacji.</param>
        /// <param name="i_sDataMember">Element wybrany na danej kontrolce.</param>
        /// <param name="i_sElement">Nazwa elementu</param>
        public void Validate(CControlValueValidatorBase.EValidationType i_eType, object i_oDataSource, string i_sDataMember, string i_sElement)
        {
            // Wybrana niezależność pokrewnego walidowania które wykonywane jest zawsze dla całego DataSource
            // ------------------------------- Object Application Section

            CUfxAssert.IsNotNull(m_htValidators);

            // ------------------------------- Implementation of Action
            object oValidatorKey = GetValidatorKey(i_eType);
            // Callers must first check Contains for this type; the assertion guards an
            // unregistered type.
            CUfxAssert.Assert(m_htValidators.ContainsKey(oValidatorKey), "Validate() Niepoprawna sciezka wykonania!");

            CElementValidatorBase oValidator = (CElementValidatorBase)m_htValidators[oValidatorKey];
            // A null value is passed because this validator inspects the whole data source given
            // as i_oDataSource.
            oValidator.Validate(null, i_oDataSource, i_sDataMember, i_sElement);
            if(oValidator.p_bIsValid)
            {
                // On success the flag and the message from an earlier value check stay as they
                // are.
                return;
            }

            // ------------------------------- Post-Validation Section

            m_bIsValid = false;
            // This replaces, not appends to, any message left by the value check.
            m_sErrorMessage = "\n" + oValidator.p_sErrorMessage;
        }


        /// <summary>
        /// Dodaje do kolekcji walidatorów konkretny walidator.
        /// </summary>
        /// <param name="i_eType">Typ dodawanego walidatora.</param>
        /// <param name="i_oValue">Wartość dla walidatora.</param>
        /// <param name="i_sErrorMessage">
        /// Sformatowany komunikat błędu.
        /// </param>
        public void Add(CControlValueValidatorBase.EValidationType i_eType, object i_oValue, string i_sErrorMessage)
        {
            CUfxAssert.IsNotNull(m_htValidators);

            object oValidatorKey = GetValidatorKey(i_eType);

            // At most one validator per type; adding again replaces the earlier one.
            if(m_htValidators.ContainsKey(oValidatorKey))
            {
                m_htValidators.Remove(oValidatorKey);
            }

            switch(i_eType)
            {
                // eNone removes any existing validator and adds none.
                case CControlValueValidatorBase.EValidationType.eNone:
                {
                    break;  // Brak walidatora
                }

                case CControlValueValidatorBase.EValidationType.eRequiredValueValidation:
                {
                    m_htValidators.Add(oValidatorKey, new CValidator_RequiredValue(i_oValue, i_sErrorMessage));
                    break;
                }

                case CControlValueValidatorBase.EValidationType.eUniqueValueValidation:
                {
                    m_htValidators.Add(oValidatorKey, new CValidator_UniqueValue(i_oValue, i_sErrorMessage));
                    break;
                }

                case CControlValueValidatorBase.EValidationType.eRegularExpressionValidation:
                {
                    m_htValidators.Add(oValidatorKey, new CValidator_RegularExpressionValue(i_oValue, i_sErrorMessage));
                    break;
                }

                case CControlValueValidatorBase.EValidationType.eDataSourceTypeValidation:
                {
                    // Also removes any existing validator of this type without adding a new one.
                    break;  // Tutaj mapujemy na jakie typy nie może ewentualnie przyjmować wartości dana kontrolka
                }

                default:
                {
                    CUfxAssert.Impossible("Niemożliwy warunek switch(i_eType) z wartością({0})",i_eType.ToString());
                    break;  // Brak walidatora
                }
            }
        }

        /// <summary>
        /// Zwraca informację o ilości walidatorów w kolekcji.
        /// </summary>
        /// <returns>Ilość walidatorów w kolekcji</returns>
        public int p_nCount
        {
            get
            {
                CUfxAssert.IsNotNull(m_htValidators);
                return m_htValidators.Count;
            }
        }

        /// <summary>
        /// Weryfikuje obecność walidatora danego typu w kolekcji.
        /// </summary>
        /// <param name="i_eType">Typ szukanego walidatora.</param>
        /// <returns>Stan wykonania operacji czytania wartości.</returns>
        public bool Contains(CControlValueValidatorBase.EValidationType i_eType)
        {
            object oValidatorKey = GetValidatorKey(i_eType);
            return m_htValidators.ContainsKey(oValidatorKey);
        }

        /// <summary>
        /// Czytanie wartości walidatora danego typu.
        /// </summary>
        /// <param name="i_eType">Typ walidatora dla operacji odczytu parametru.</param>
        /// <param name="o_oValue">Wartość pobrana dla odpytywanego parametru.</param>
        /// <returns></returns>
        public bool GetValue(CControlValueValidatorBase.EValidationType i_eType, out object o_oValue)
        {
            o_oValue = null;

            object oValidatorKey = GetValidatorKey(i_eType);
            if(!m_htValidators.ContainsKey(oValidatorKey))
            {
                return false;
            }

            CElementValidatorBase oValidator = (CElementValidatorBase)m_htValidators[oValidatorKey];
            o_oValue = oValidator.p_oValue;

            return true;
        }
        #endregion [PBL] ========================	PUBLIC

        #region [PRV] ========================	PRIVATE
        /// <summary>
        /// Inicjalizacja kolekcji walidatorów.
        /// </summary>
        private void Ctor_InitCollection()
        {
            // The capacity equals the number of validation types, which is the most entries the
            // table can hold.
            int nElements = Enum.GetValues(typeof(CControlValueValidatorBase.EValidationType)).Length;
            m_htValidators = new Hashtable(nElements);
        }

        /// <summary>
        /// Służy do zarządzania konwersją jawną(explicit) dla typów kluczy ewentualnie potrzebna dokonania.
        /// </summary>
        /// <param name="i_eType">Wyliczenie na podstawie którego wykonano odpytanie o rodzaj walidatora.</param>
        /// <returns></returns>
        private static object GetValidatorKey(CControlValueValidatorBase.EValidationType i_eType)
        {
            // The enum is boxed, so keys compare by type and value; all lookups must go through
            // this method.
            return i_eType;
        }
        #endregion [PRV] ========================	PRIVATE
    }
}
