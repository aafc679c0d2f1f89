/*
 * Builds an in-memory DataSet named EXAMPLE with three tables of fixed rows and serves them to
 * controls through IControlDataSource by table name. The constructor is the only place the data is
 * filled, so every lookup sees the same three tables: HEADER with one row, ITEMS with three rows,
 * and COUNTRIES with three rows. Callers should pass the def_s constants as table names. The
 * HEADER row's COUNTRY value "PL" is one of the COUNTRIES codes, and CExampleFieldConfiguration
 * uses def_sCountries as the dictionary id for HEADER.COUNTRY.
 */
namespace Telviro.Common.CommonControls.Example
{
    using System;
    using System.Data;

    using Telviro.Common.CommonControls.Base;

    /// <summary>
    /// The example's data: the HEADER table (one row) for the text fields and the rich text
    /// box, the ITEMS table for the grid, and the COUNTRIES dictionary table.
    /// </summary>
    public class CExampleDataSource : IControlDataSource
    {
        #region Stałe

        public const string def_sHeader = "HEADER";
        public const string def_sItems = "ITEMS";
        public const string def_sCountries = "COUNTRIES";

        #endregion Stałe

        #region Pola

        /// <summary>
        /// Owns every table; the two interface methods only look tables up in it and never create
        /// them.
        /// </summary>
        private readonly DataSet m_dsData = new DataSet("EXAMPLE");

        #endregion Pola

        #region Konstruktor

        public CExampleDataSource()
        {
            DataTable dtHeader = m_dsData.Tables.Add(def_sHeader);
            dtHeader.Columns.Add("NAME", typeof(string));
            dtHeader.Columns.Add("COUNTRY", typeof(string));
            dtHeader.Columns.Add("CITY", typeof(string));
            dtHeader.Columns.Add("REMARKS", typeof(string));
            dtHeader.Columns.Add("VALID_FROM", typeof(DateTime));
            dtHeader.Columns.Add("DELIVERY", typeof(DateTime));
            dtHeader.Columns.Add("CREATED", typeof(DateTime));
            // Values go in column order. REMARKS holds RTF text, and CREATED is the only value
            // with a time of day.
            dtHeader.Rows.Add("Main store", "PL", "Warsaw", @"{\rtf1\ansi Open on \b Sundays\b0\par}",
                new DateTime(2024, 1, 1), new DateTime(2024, 1, 31), new DateTime(2023, 12, 1, 9, 30, 0));

            DataTable dtItems = m_dsData.Tables.Add(def_sItems);
            dtItems.Columns.Add("CODE", typeof(string));
            dtItems.Columns.Add("NAME", typeof(string));
            dtItems.Columns.Add("DATE", typeof(DateTime));
            dtItems.Columns.Add("ACTIVE", typeof(short));
            dtItems.Columns.Add("DETAILS", typeof(string));
            dtItems.Columns.Add("STATE", typeof(int));
            // ACTIVE must be boxed as short to match its column type. STATE takes 0, 1 and 2, one
            // row each.
            dtItems.Rows.Add("AB01", "Paper roll", new DateTime(2024, 1, 15), (short)1, "Box of 10", 0);
            dtItems.Rows.Add("CD02", "Ink ribbon", new DateTime(2024, 2, 20), (short)0, "Black", 1);
            dtItems.Rows.Add("EF03", "Printer head", new DateTime(2024, 3, 25), (short)0, "Spare part", 2);
            // Only ITEMS is accepted, so its rows start Unchanged and later edits show as
            // Modified. The HEADER and COUNTRIES rows stay in the Added state.
            dtItems.AcceptChanges();

            DataTable dtCountries = m_dsData.Tables.Add(def_sCountries);
            dtCountries.Columns.Add("CODE", typeof(string));
            dtCountries.Columns.Add("DESCRIPTION", typeof(string));
            dtCountries.Rows.Add("DE", "Germany");
            dtCountries.Rows.Add("FR", "France");
            dtCountries.Rows.Add("PL", "Poland");
        }

        #endregion Konstruktor

        #region IControlDataSource

        public DataTable GetDataTable(string i_sTable)
        {
            // DataTableCollection's name indexer returns null for a name that is not one of the
            // three tables.
            return m_dsData.Tables[i_sTable];
        }

        public DataView GetDataView(string i_sTable)
        {
            // This returns the table's shared DefaultView, so a sort or filter set on it is seen
            // by every other user of that view.
            return m_dsData.Tables[i_sTable].DefaultView;
        }

        #endregion IControlDataSource
    }
}
