/*
 * Declares a report contract: a settable title, data as a DataSet or DataTable, a filter message,
 * and footer layout that takes a grid footer control and memory stream.
 */
using System.Data;
using taxi.General;
using System.IO;

namespace taxi.Report
{
    public interface IReport
    {
        string Title { set; get; }

        DataSet GetDataSet();

        DataTable GetDataTable();

        void SetFilter(string pMessage);

        void SetFooterGridLayout(GridFooterControl pGridFooter, MemoryStream pStream);
    }

    public enum ReportType
    {
        InvoiceGL = 1,
        InvoiceTotalGrouping = 2,
        InvoiceBalanceDetails = 3
    }
}
