namespace taxi.Master
{
    using DevExpress.Spreadsheet;
    using GemBox.Spreadsheet;
    using System;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    /// <summary>
    /// Base screen of an import: 開啟檔案 reads a spreadsheet or a tab-delimited text file into a
    /// preview table (one SaveRow per data row; the first row holds the column titles), 匯入 runs
    /// ImportRow for every preview row and writes its message into the row's status.
    /// </summary>
    public class ImportForm : memdb.controls.editform
    {
        protected memdb.controls.grid aMainGrid;
        private DataTable _DataTable = null;

        public ImportForm()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// With true, .xlsx and .xls files are read through the spreadsheet workbook. Text files
        /// are read either way.
        /// </summary>
        public bool UseSpreadsheet { get; set; }

        /// <summary>
        /// The preview table. It must hold the columns status (string), error (bool) and row,
        /// which the import fills and passes on.
        /// </summary>
        public virtual DataTable CreateDataTable()
        {
            return new DataTable();
        }

        /// <summary>
        /// Imports one preview row; pRow is the row's "row" value. Returns true when imported,
        /// with pMessage as the row's status either way.
        /// </summary>
        protected virtual bool ImportRow(object pRow, DataRow pDataRow, ref string pMessage)
        {
            return false;
        }

        /// <summary>
        /// Adds the preview grid's columns; runs after each file is read.
        /// </summary>
        public virtual void InitGrid()
        {
        }

        public virtual void SaveRow(DataRow pNewRow, int pIndex, ExcelRow pRow)
        {
        }

        /// <summary>
        /// One line of a tab-delimited text file; pIndex is the line's index in the file.
        /// </summary>
        public virtual void SaveRow(DataRow pNewRow, int pIndex, string pRow)
        {
        }

        /// <summary>
        /// One row of the first worksheet; pIndex is the row's index in the sheet.
        /// </summary>
        public virtual void SaveRow(DataRow pNewRow, int pIndex, Worksheet pWorksheet, DevExpress.Spreadsheet.Row pRow)
        {
        }

        /// <summary>
        /// The value's text, trimmed, or pDefault when it is empty.
        /// </summary>
        protected string GetValue(object pValue, string pDefault)
        {
            string _Text = (pValue == null) ? "" : pValue.ToString().Trim();
            return (_Text == "") ? pDefault : _Text;
        }

        /// <summary>
        /// Field pField (from 0) of a tab-delimited line, trimmed, or pDefault when it is empty or
        /// missing.
        /// </summary>
        protected string GetValue(string pLine, int pField, string pDefault)
        {
            string[] _Fields = pLine.Split('\t');
            return (pField < _Fields.Length) ? this.GetValue(_Fields[pField], pDefault) : pDefault;
        }

        protected string GetSpreadsheetValue(Worksheet pWorksheet, int pColumn, int pRow, string pDefault)
        {
            return this.GetValue(pWorksheet.Cells[pRow, pColumn].Value, pDefault);
        }

        /// <summary>
        /// Reads the file into a new preview table and shows it. With UseSpreadsheet every file but
        /// a .txt is read as a spreadsheet (its first worksheet).
        /// </summary>
        public void LoadFile(string pFileName)
        {
            DataTable _Table = this.CreateDataTable();
            if (this.UseSpreadsheet && !Path.GetExtension(pFileName).Equals(".txt", StringComparison.OrdinalIgnoreCase))
            {
                using (Workbook _Book = new Workbook())
                {
                    _Book.LoadDocument(pFileName);
                    Worksheet _Sheet = _Book.Worksheets[0];
                    int _Bottom = _Sheet.GetUsedRange().BottomRowIndex;
                    for (int i = 1; i <= _Bottom; i++)
                    {
                        DataRow _Row = _Table.NewRow();
                        this.SaveRow(_Row, i, _Sheet, _Sheet.Rows[i]);
                        _Table.Rows.Add(_Row);
                    }
                }
            }
            else
            {
                string[] _Lines = File.ReadAllLines(pFileName);
                for (int i = 1; i < _Lines.Length; i++)
                {
                    DataRow _Row = _Table.NewRow();
                    this.SaveRow(_Row, i, _Lines[i]);
                    _Table.Rows.Add(_Row);
                }
            }
            this._DataTable = _Table;
            this.InitGrid();
            this.aMainGrid.SetDataTable(_Table.DefaultView);
        }

        private void OpenFile()
        {
            using (OpenFileDialog _Dialog = new OpenFileDialog())
            {
                _Dialog.Filter = this.UseSpreadsheet ? "試算表或文字檔 (*.xlsx;*.xls;*.txt)|*.xlsx;*.xls;*.txt" : "文字檔 (*.txt)|*.txt";
                if (_Dialog.ShowDialog(this) == DialogResult.OK)
                {
                    this.LoadFile(_Dialog.FileName);
                }
            }
        }

        private void ImportAll()
        {
            if (this._DataTable == null)
            {
                return;
            }
            int _Count = 0;
            foreach (DataRow _Row in this._DataTable.Rows)
            {
                string _Message = "";
                bool _Result = this.ImportRow(_Row["row"], _Row, ref _Message);
                _Row["status"] = _Message;
                _Row["error"] = !_Result;
                if (_Result)
                {
                    _Count++;
                }
            }
            Common.ShowMessage(string.Format("已匯入 {0} 筆，共 {1} 筆。", _Count, this._DataTable.Rows.Count), EvlaViaCore.General.Message.MessageType.Alert);
        }

        private void InitializeComponent()
        {
            this.aMainGrid = new memdb.controls.grid();
            this.Text = "匯入";
            this.ClientSize = new Size(1000, 600);
            this.AddButton("開啟檔案", "add", Keys.F2, true, (sender, e) => this.OpenFile());
            this.AddButton("匯入", "save", Keys.F5, true, (sender, e) => this.ImportAll());
            this.AddButton("關閉", "cancel", Keys.F12, true, (sender, e) => this.Close());
            this.RefreshButton();
            this.AddContent(this.aMainGrid, false);
        }
    }
}
