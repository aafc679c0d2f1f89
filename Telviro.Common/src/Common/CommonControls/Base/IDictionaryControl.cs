namespace Telviro.Common.CommonControls.Base
{
    using Telviro.Interfaces.Common.CommonControls.Base;

    /// <summary>
    /// Control that shows dictionaries: it takes their data, registers its dictionary mappings and
    /// accepts the reload, load-default and description-loader callbacks.
    /// </summary>
    public interface IDictionaryControl
    {
        void SetDictionaryData(string i_sElementId, IDictionaryData i_oDictionary);

        void RegisterDictionaryParamsMapping(IDictionaryParamsMappingRegistrator io_oDictionaryParamsMapping);

        void RegisterDictionaryMapping(IDictionaryMappingRegistrator io_oDictionaryMapping);

        void AddDictionaryReloadNotification(DEventNotification i_delEventNotification);

        void AddDictionaryLoadDefaultNotification(DEventNotification i_delEventNotification);

        void AddDictionaryDescriptionLoader(DEventNotification i_delDictionaryDescriptionLoader);
    }
}
