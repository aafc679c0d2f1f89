namespace Telviro.Common.CommonControls.Base
{
    /// <summary>
    /// Registry of the controls whose dictionary depends on a parameter ("@Table.Field").
    /// </summary>
    public interface IDictionaryParamsMappingRegistrator
    {
        void RegisterDictionaryParamMapping(string i_sDictionaryParamId, object i_oControl, string i_sElementId);
    }
}
