namespace Telviro.Common.CommonControls.Base
{
    /// <summary>
    /// Registry of the controls that show a dictionary, by dictionary id.
    /// </summary>
    public interface IDictionaryMappingRegistrator
    {
        void RegisterDictionaryMapping(string i_sDictionaryId, object i_oControl, string i_sElementId);
    }
}
