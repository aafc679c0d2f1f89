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
        eText = (byte)0,

        /// <summary>
        /// Datumsfeld
        /// </summary>
        eDate = (byte)100,

        /// <summary>
        /// Datumsfeld
        /// </summary>
        eDateEx = (byte)150,

        /// <summary>
        /// Checkfeld
        /// </summary>
        eCheck = (byte)200,

        /// <summary>
        /// Bildfeld
        /// </summary>
        eImage = (byte)250, //nur dyn.ControlBinding

        eMulti = (byte)50,

        /// <summary>
        /// Datumsfeld
        /// </summary>
        eDateTime = (byte)120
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
