// Stand-in for GemBox.Spreadsheet. Written from the program's calls (ImportEmployeeForm's
// SaveRow(DataRow, int, ExcelRow) overload), not from the vendor's code; it holds only the row type
// that the program names.
using System.Collections.Generic;
using System.Linq;

namespace GemBox.Spreadsheet
{
    /// <summary>One row of cell values.</summary>
    public class ExcelRow
    {
        public ExcelRow(params object[] values)
        {
            Cells = new ExcelCellCollection(values ?? new object[0]);
        }

        public ExcelCellCollection Cells { get; private set; }

        /// <summary>The values, tab separated.</summary>
        public override string ToString()
        {
            return string.Join("\t", Cells.Values.Select(v => v == null ? "" : v.ToString()));
        }
    }

    /// <summary>The cells of a row; any index from 0 up gives a cell, empty beyond the values.</summary>
    public class ExcelCellCollection
    {
        private readonly List<ExcelCell> _Cells;

        internal ExcelCellCollection(object[] values)
        {
            _Cells = values.Select(v => new ExcelCell(v)).ToList();
        }

        internal IEnumerable<object> Values { get { return _Cells.Select(c => c.Value); } }

        public ExcelCell this[int index]
        {
            get { return index < _Cells.Count ? _Cells[index] : new ExcelCell(null); }
        }
    }

    public class ExcelCell
    {
        internal ExcelCell(object value)
        {
            Value = value;
        }

        public object Value { get; private set; }
    }
}
