// Stand-in for GemBox.Spreadsheet. Written from the program's calls (ImportEmployeeForm's
// SaveRow(DataRow, int, ExcelRow) overload, which nothing calls), not from the vendor's code; it
// holds only the row type that the program names. Nothing builds a row, so every cell is empty.
namespace GemBox.Spreadsheet
{
    /// <summary>One row of cell values.</summary>
    public class ExcelRow
    {
        public ExcelCellCollection Cells { get; } = new ExcelCellCollection();
    }

    /// <summary>The cells of a row; any index from 0 up gives a cell.</summary>
    public class ExcelCellCollection
    {
        public ExcelCell this[int pIndex]
        {
            get { return new ExcelCell(); }
        }
    }

    public class ExcelCell
    {
        public object Value { get; private set; }
    }
}
