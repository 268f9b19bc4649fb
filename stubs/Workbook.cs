// Stand-in for DevExpress's spreadsheet workbook (DevExpress.Spreadsheet.Workbook), written from the
// calls the program makes, not from the vendor's code. It holds the styles and the worksheets, and
// LoadDocument reads .xlsx/.xls files through ExcelDataReader into the same Worksheet/Cell model.
using System;
using System.Collections.Generic;
using System.IO;
using ExcelDataReader;

namespace DevExpress.Spreadsheet
{
    public class Workbook : IDisposable
    {
        private readonly List<Worksheet> _Sheets = new List<Worksheet>();

        public Workbook()
        {
            Styles = new StyleCollection(this);
            Worksheets = new WorksheetCollection(_Sheets);
            _Sheets.Add(new Worksheet(this, 0));
        }
        public StyleCollection Styles { get; private set; }
        public WorksheetCollection Worksheets { get; private set; }

        /// Replaces the worksheets with those of an .xlsx or .xls file: one Worksheet per sheet,
        /// cell values as text, number, date or boolean.
        public void LoadDocument(string pFileName)
        {
            List<Worksheet> _Loaded = new List<Worksheet>();
            using (FileStream _Stream = File.Open(pFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (IExcelDataReader _Reader = ExcelReaderFactory.CreateReader(_Stream))
            {
                do
                {
                    Worksheet _Sheet = new Worksheet(this, _Loaded.Count);
                    int _Row = 0;
                    while (_Reader.Read())
                    {
                        for (int c = 0; c < _Reader.FieldCount; c++)
                        {
                            CellValue _Value = ToCellValue(_Reader.GetValue(c));
                            if (!_Value.IsEmpty)
                                _Sheet[_Row, c].Value = _Value;
                        }
                        _Row++;
                    }
                    _Loaded.Add(_Sheet);
                } while (_Reader.NextResult());
            }
            _Sheets.Clear();
            _Sheets.AddRange(_Loaded);
            if (_Sheets.Count == 0)
                _Sheets.Add(new Worksheet(this, 0));
            OnChanged();
        }
        public void Dispose()
        {
        }

        /// Raised on any change of the model (values, formats, rows, columns, merges, scrolling).
        internal event Action Changed;
        /// Raised when a worksheet's active cell changes.
        internal event Action<Worksheet> SelectionChanged;

        internal void OnChanged()
        {
            Changed?.Invoke();
        }
        internal void OnSelectionChanged(Worksheet pSheet)
        {
            SelectionChanged?.Invoke(pSheet);
        }

        private static CellValue ToCellValue(object pValue)
        {
            if (pValue == null || pValue is DBNull)
                return CellValue.Empty;
            if (pValue is string)
                return (string)pValue;
            if (pValue is DateTime)
                return (DateTime)pValue;
            if (pValue is bool)
                return (bool)pValue;
            if (pValue is double || pValue is float || pValue is int || pValue is long || pValue is decimal || pValue is short)
                return Convert.ToDouble(pValue);
            return pValue.ToString();
        }
    }

    public class WorksheetCollection
    {
        private readonly List<Worksheet> _Sheets;

        internal WorksheetCollection(List<Worksheet> pSheets)
        {
            _Sheets = pSheets;
        }
        public Worksheet this[int pIndex]
        {
            get { return _Sheets[pIndex]; }
        }
    }
}
