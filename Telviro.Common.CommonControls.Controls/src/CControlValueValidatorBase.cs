using System;
using System.Collections;
using System.Data;
using Telviro.Common.Base.CoreUtils;
using Telviro.Common.CommonControls.Base;

namespace Telviro.Common.CommonControls.Controls
{
    /// <summary>
    /// Klasa określająca contract dla wszystkich walidatorów źródeł danych.
    /// </summary>
    internal class CControlValueValidatorBase
	{
        /// <summary>
        /// Wewnętrzne wyliczenie specjalizujące dostępne typy walidacji.
        /// </summary>
        public enum EValidationType
		{
            /// <summary>
            /// Wartość niezdefiniowana, wymagane jeszcze przypisanie na podstawie informacji o typie kontrolki.
            /// </summary>
			eNone,

            /// <summary>
            /// Wartość wymagana.
            /// </summary>
			eRequiredValueValidation,

            /// <summary>
            /// Walidacja na podstawie reguły wyrażenia regularnego.
            /// </summary>
			eRegularExpressionValidation,

            /// <summary>
            /// Walidacja na podstawie typu kontrolki i źródła danych.
            /// </summary>
			eDataSourceTypeValidation,

            /// <summary>
            /// Walidacja unikalności wartości w zbiorze źródła danych.
            /// </summary>
			eUniqueValueValidation,
		}

        /// <summary>
        /// Prywatna tablica asocjacyjna pozwalająca na dostęp
        /// do kolekcji walidatorów dla danego elementu ((np. dla kontrolki lub kolumny w DataSet)).
        /// </summary>
        /// <remarks>
        /// Kluczem jest identyfikator elementu implementowany przez względne przemapowanie 
        /// polimorficzne metody «GetElementKey()».
        /// </remarks>
		protected Hashtable m_htElementValidatorCollection = new Hashtable();

        /// <summary>
        /// Wewnętrzna kontrolka prezentująca informację o stanie walidacji
        /// pojedynczego elementu.
        /// </summary>
        /// <remarks>
        /// Kontrolka prezentuje informację o walidowanym elemencie,
        /// jeżeli taki został określony podczas budowy kolekcji walidatorów.
        /// </remarks>
        protected CErrorProviderBase m_oErrorProviderBase;		// NOTE:  Nieużyteczne!

		//									10)	WŁAŚCIWOŚCI

		#region [P] =========================	WŁAŚCIWOŚCI
        /// <summary>
        /// Czytanie aktualnego stanu walidacji.
        /// </summary>
        /// <remarks>
        /// @ATTENTION: Deaktywacja ze względu na niezbędność p_bIsValid na wszystkich elementach;
        /// </remarks>
        [Obsolete("!", true)]
		public bool p_bIsValid
		{
			// Marked obsolete as an error, so any use fails to compile; the getter always returns
			// true.
			get
			{
				return true;
			}
		}
		#endregion [P] =========================	WŁAŚCIWOŚCI

		//									20)	PUBLIC

		#region [PBL] ========================	PUBLIC
		/// <summary>
        /// Dodanie validatora danego typu dla elementu.
		/// </summary>
		/// <param name="i_sElement">
        /// Identyfikator elementu (np. nazwa kontrolki lub kolumny).
		/// </param>
		/// <param name="i_eType">
        /// Typ walidatora.
		/// </param>
		/// <param name="i_oValue">
        /// Parametr walidatora.
		/// </param>
		/// <param name="i_sErrorMessage">
        /// Sformatowany komunikat błędu.
		/// </param>
		public void AddValidator(
			string							i_sElement,
			EValidationType					i_eType,
			object							i_oValue,
			string							i_sErrorMessage
		)
		{
			// Creates the collection for this element on first use, so validators can be added for
			// any name without registering it first.
			CValueValidatorCollection oElementValidators = GetElementValidatorCollection(i_sElement);
			CUfxAssert.IsNotNull(oElementValidators);
			// Adding the same type again replaces the earlier validator of that type.
			oElementValidators.Add(i_eType, i_oValue, i_sErrorMessage);
		}

		/// <summary>
        /// Odpytuje elementy kolekcji validatorów o wartość parametru walidatora
        /// wskazanego typu.
		/// </summary>
        /// <param name="i_sElement">
        /// Identyfikator elementu (np. nazwa kontrolki lub kolumny).
        /// </param>
		/// <param name="i_eType">
        /// Typ walidatora.
		/// </param>
		/// <param name="o_oValue">
        /// Wskazany składnik walidatora.
		/// </param>
        /// <returns>
        /// Informację, czy odnaleziono wskazany składnik walidatora.
        /// </returns>
		public bool GetValidatorValue(
            string                          i_sElement,
			EValidationType					i_eType,
			out object						o_oValue
		)
		{
			// Asking about an unknown element also registers an empty collection for it, as a side
			// effect.
			CValueValidatorCollection oElementValidators = GetElementValidatorCollection(i_sElement);
			CUfxAssert.IsNotNull(oElementValidators);
			return oElementValidators.GetValue(i_eType, out o_oValue);
		}

        /// <summary>
        /// Dokonaj walidacji względem przekazanego źródła danych.
        /// </summary>
        /// <param name="i_dtDataSource">Źródło danych.</param>
        /// <returns>Komunikat stanu walidacji.</returns>
        public string Validate(DataTable i_dtDataSource)
        {
            return ValidateControl(i_dtDataSource);
        }

        /// <summary>
        /// Dokonaj walidacji względem przekazanego źródła danych
        /// tylko w ramach modyfikowanego wiersza i kolumny tabeli.
        /// </summary>
        /// <param name="i_dtDataSource">Źródło danych.</param>
        /// <param name="i_drRowToValidate">Wskazanie wiersza do zwalidowania.</param>
        /// <param name="i_sColumn">Wskazanie kolumny w tabeli danych.</param>
        /// <returns>Komunikat stanu walidacji.</returns>
        public string Validate(DataTable i_dtDataSource, DataRow i_drRowToValidate, string i_sColumn)
        {
            return ValidateControl(i_dtDataSource, i_drRowToValidate, i_sColumn);
        }
        #endregion [PBL] ========================	PUBLIC

        //									30)	PROTECTED
        #region [PRT] =====================	PROTECTED
        /// <summary>
        /// Dokonaj walidacji względem przekazanego źródła danych.
        /// </summary>
        /// <param name="i_dtDataSource">Źródło danych dla walidacji.</param>
        /// <returns>Komunikat stanu walidacji.</returns>
        /// <remarks>
        /// Metoda analizuje wszystkie kolumny tabeli «i_dtDataSource» dla których
        /// w kolekcji walidatorów istnieją wpisy opisujące reguły walidacji.
        /// Metoda domyślna nie implementuje żadnych reguł walidacji.
        /// </remarks>
        protected virtual string ValidateControl(DataTable i_dtDataSource)
        {
            // Returning null means no error; derived validators override this.
            return null;
        }

        /// <summary>
        /// Dokonaj walidacji względem przekazanego źródła danych
        /// tylko w ramach modyfikowanego wiersza i kolumny tabeli.
        /// </summary>
        /// <param name="i_dtDataSource">Źródło danych dla walidacji.</param>
        /// <param name="i_drRowToValidate">Wskazanie wiersza do zwalidowania.</param>
        /// <param name="i_sColumn">Wskazanie kolumny w tabeli danych.</param>
        /// <returns>Komunikat stanu walidacji.</returns>
        /// <remarks>
        /// Metoda analizuje wszystkie kolumny tabeli «i_dtDataSource» dla których
        /// w kolekcji walidatorów istnieją wpisy opisujące reguły walidacji.
        /// Metoda domyślna nie implementuje żadnych reguł walidacji.
        /// </remarks>
        protected virtual string ValidateControl(DataTable i_dtDataSource, DataRow i_drRowToValidate, string i_sColumn)
        {
            return null;
        }
        /// <summary>
        /// Odpytuje pojedynczy element o jego kolekcję walidatorów.
        /// </summary>
        /// <param name="i_sElement">
        /// Identyfikator elementu (np. nazwa kontrolki lub kolumny).
        /// </param>
        /// <returns>
        /// Wskazanie na kolekcję walidatorów odnalezioną lub utworzoną 
        /// na podstawie żądania identyfikatora elementu.
        /// </returns>
        /// <remarks>
        /// Metoda tworzy nową kolekcję walidatorów i rejestruje ją
        /// w «m_htElementValidatorCollection», jeżeli nie odnajdzie wskazanej kolekcji.
        /// </remarks>
        private CValueValidatorCollection GetElementValidatorCollection(string i_sElement)
		{
            // The identity mapping means element names are used directly as hashtable keys and are
            // case sensitive. Other code relies on this by indexing the table with the column
            // name.
            string           sElementKey = GetElementKey(i_sElement);
            CValueValidatorCollection	oElementValidatorCollection;

            // Hashtable returns null for a missing key, so Contains is checked before the cast.
            if(m_htElementValidatorCollection.Contains(sElementKey))
			{
                oElementValidatorCollection = (CValueValidatorCollection)m_htElementValidatorCollection[sElementKey];
			}
			else
			{
                oElementValidatorCollection = new CValueValidatorCollection();
                m_htElementValidatorCollection.Add(sElementKey, oElementValidatorCollection);
			}

            return oElementValidatorCollection;
		}

        /// <summary>
        /// Metoda mapująca przekazany identyfikator na klucz 
        /// używany w tablicy «m_htElementValidatorCollection».
        /// </summary>
        /// <param name="i_sElement">Identyfikator elementu.</param>
        /// <returns>Wartość klucza dla elementu «i_sElement».</returns>
        protected string GetElementKey(string i_sElement)
        {
            // Must stay the inverse of GetElementFromKey; CDataGridValueValidator looks up keys
            // with the raw column name.
            return i_sElement;
        }

        /// <summary>
        /// Metoda mapująca przekazany klucz elementu 
        /// na jego identyfikator.
        /// </summary>
        /// <param name="i_oElementKey">Klucz elementu.</param>
        /// <returns>Identyfikator elementu.</returns>
        protected string GetElementFromKey(object i_oElementKey)
        {
            CUfxAssert.IsNotNull(i_oElementKey);
            return i_oElementKey.ToString();
        }
        #endregion [PRT] =====================	PROTECTED
    }
}
