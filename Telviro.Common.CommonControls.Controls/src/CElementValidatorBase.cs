using Telviro.Common.Base.BasicTypes;
using Telviro.Common.Base.CoreUtils;

namespace Telviro.Common.CommonControls.Controls
{
    /// <summary>
    /// Klasa bazowa dla walidatorów.
    /// </summary>
    internal abstract class CElementValidatorBase
	{
        /// <summary>
        /// Domyślna wartość komunikatu walidacji danego typu.
        /// </summary>
        private const string def_sDefaultErrorMessage = "";

        #region _ = Attributes
        /// <summary>
        /// Defaults to false, so p_sErrorMessage returns the message until Validate first succeeds.
        /// </summary>
        protected bool m_bIsValid;
        private string m_sErrorMessage = "";
        #endregion

        #region := Ctor
        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="i_sErrorMessage">
        /// Sformatowany komunikat błędu.
        /// </param>
        /// <param name="i_sDefaultSpecializedErrorMessage">Zdefiniowany w specjalizacji inny komunikat walidacji niż ogólny.</param>
        protected CElementValidatorBase(string i_sErrorMessage, string i_sDefaultSpecializedErrorMessage)
		{
            Ctor_InitErrorMessage(i_sErrorMessage, i_sDefaultSpecializedErrorMessage);
        }
        #endregion

        #region - PublicAPI
        /// <summary>
        /// Dokonaj walidacji przekazanej wartości.
        /// </summary>
        /// <param name="i_oValue">Wartość do zwalidowania.</param>
        /// <param name="i_oDataSource">Źródło danych dla walidacji.</param>
        /// <param name="i_sDataMember">Element wybrany na danej kontrolce.</param>
        /// <param name="i_sElement">Nazwa elementu</param>
        public void Validate(object i_oValue, object i_oDataSource, string i_sDataMember, string i_sElement)
        {
            // Each call overwrites the result; only the last validation is kept.
            m_bIsValid = ValidateValue(i_oValue, i_oDataSource, i_sDataMember, i_sElement);
        }

        /// <summary>
        /// Czytanie stanu ostatniej operacji walidacji.
        /// </summary>
        public bool p_bIsValid
        {
            get
            {
                return m_bIsValid;
            }
        }

        /// <summary>
        /// Czytanie komunikatu błędu ostatniej czynności walidacji.
        /// </summary>
        public string p_sErrorMessage
        {
            get
            {
                // A validator that passed has no message; a failed one returns its configured
                // text.
                if(m_bIsValid) return null;
                return m_sErrorMessage;
            }
        }

        /// <summary>
        /// Czytanie wartości parametru walidatora.
        /// </summary>
        public object p_oValue
        {
            get
            {
                return GetValue_Prv();
            }
        }
        #endregion

        #region - PolymorphicAPI

        /// <summary>
        /// Metoda dokonuje walidacji według zasad zdefiniowanych w klasie deriwatnej.
        /// </summary>
        /// <param name="i_oValue">Wartość do przetestowania.</param>
        /// <param name="i_oDataSource">Źródło danych dla walidacji.</param>
        /// <param name="i_sDataMember">Element wybrany na danej kontrolce.</param>
        /// <param name="i_sElement">Nazwa elementu</param>
        /// <returns>
        /// <b>true</b> - jeżeli wartość została pozytywnie zwalidowana,
        /// <b>false</b> - jeżeli wartość nie zdała testów. 
        /// </returns>
        protected virtual bool ValidateValue(object i_oValue, object i_oDataSource, string i_sDataMember, string i_sElement)
        {
            // The default accepts any value.
            return true;
        }

        /// <summary>
        /// Metoda pobiera wartość wewnętrzną walidatora.
        /// </summary>
        /// <returns>Aktualna wartość walidatora.</returns>
        protected abstract object GetValue_Prv();
        #endregion

        #region - PrivatedAPI
        /// <summary>
        /// Inicjalizacja parametrów obiektu.
        /// </summary>
        /// <param name="i_sErrorMessage">Inicjalizowany komunikat błędu.</param>
        /// <param name="i_sDefaultSpecializedErrorMessage">
        /// Domyślny komunikat błędu zdefiniowany w specjalizacji.
        /// </param>
        private void Ctor_InitErrorMessage(string i_sErrorMessage, string i_sDefaultSpecializedErrorMessage)
        {
            // Priority: the caller's message, then the derived class's default, then the shared
            // constant. The constant is empty, so when both arguments are empty the assertion is
            // hit.
            if(!CStringExt.IsNullOrEmpty(i_sErrorMessage))
            {
                m_sErrorMessage = i_sErrorMessage;
            }
            else if(!CStringExt.IsNullOrEmpty(i_sDefaultSpecializedErrorMessage))
            {
                m_sErrorMessage = i_sDefaultSpecializedErrorMessage;
            }
            else if(!CStringExt.IsNullOrEmpty(def_sDefaultErrorMessage))
            {
                m_sErrorMessage = def_sDefaultErrorMessage;
            }
            else CUfxAssert.Impossible("CElementValidatorBase() Empty error message!!");
        }
        #endregion
    }
}
