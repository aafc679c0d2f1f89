namespace Telviro.Interfaces.Common.CommonControls.Base
{
    using System.Data;

    /// <summary>
    /// Dictionary (code list) data: the table of its entries.
    /// </summary>
    public interface IDictionaryData
    {
        DataTable p_dtDictionary { get; }
    }
}
