namespace Telviro.Common.CommonControls.Controls
{
    /// <summary>
    /// The numeric values are not in declaration order: eMulti is 50 and eDateTime is 120. Each
    /// value must stay as it is, since types may be compared or stored by number.
    /// </summary>
    public enum ETextFieldType : byte
    {
        /// <summary>
        /// Textfeld
        /// </summary>
        eText = 0,

        /// <summary>
        /// Datumsfeld
        /// </summary>
        eDate = 100,

        /// <summary>
        /// Datumsfeld
        /// </summary>
        eDateEx = 150,

        /// <summary>
        /// Checkfeld
        /// </summary>
        eCheck = 200,

        /// <summary>
        /// Bildfeld
        /// </summary>
        eImage = 250, //nur dyn.ControlBinding

        eMulti = 50,

        /// <summary>
        /// Datumsfeld
        /// </summary>
        eDateTime = 120
    }

    /// <summary>
    /// Kind of field and whether surrounding white space is trimmed.
    /// </summary>
    public interface ITextField
    {
        /// <summary>
        /// The type of the text field.
        /// </summary>
        ETextFieldType p_eTextFieldType { get; set; }

        bool p_bTrimWhiteSpaces { get; set; }
    }
}
