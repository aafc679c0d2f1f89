namespace Telviro.Interfaces.Common.CommonControls.Base
{
    /// <summary>
    /// Field configurations by "Table.Field" id and configuration group; null when none.
    /// </summary>
    public interface IFieldConfigurationContainer
    {
        IFieldConfiguration GetConfig(string i_sControlId, string i_sConfigGroupId);
    }
}
