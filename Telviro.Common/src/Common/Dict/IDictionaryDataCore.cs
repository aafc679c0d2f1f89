namespace Telviro.Common.Dict
{
    /// <summary>
    /// How a dictionary is shown: with or without its descriptions, and which of its columns the
    /// drop-down list displays.
    /// </summary>
    public interface IDictionaryDataCore
    {
        bool p_bShowDescription { get; }

        int p_nDisplayColumn { get; }
    }
}
