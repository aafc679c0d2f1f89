namespace Telviro.Interfaces.Common.CommonControls.Base
{
    /// <summary>
    /// Configuration of one field by key ("FieldLabel", "DictId", "DictObligatory", "Required");
    /// a getter returns false and the type's default when the key is missing.
    /// </summary>
    public interface IFieldConfiguration
    {
        bool GetShort(string i_sKey, out short o_nValue);

        bool GetString(string i_sKey, out string o_sValue);
    }
}
