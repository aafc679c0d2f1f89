namespace Telviro.Common.CommonControls.Base
{
    using System.Data;

    /// <summary>
    /// Data source of a form: the table or view of a given table code.
    /// </summary>
    public interface IControlDataSource
    {
        DataTable GetDataTable(string i_sTable);

        DataView GetDataView(string i_sTable);
    }
}
