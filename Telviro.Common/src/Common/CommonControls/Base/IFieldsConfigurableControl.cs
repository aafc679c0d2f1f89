namespace Telviro.Common.CommonControls.Base
{
    using Telviro.Interfaces.Common.CommonControls.Base;

    /// <summary>
    /// Control whose fields take label, dictionary and required flags from a field
    /// configuration.
    /// </summary>
    public interface IFieldsConfigurableControl
    {
        void FieldsConfiguration(IFieldConfigurationContainer i_oConfig, string i_sConfigGroupId);
    }
}
