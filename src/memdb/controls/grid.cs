// Part of the program's own control library (memdb.controls).
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace memdb.controls
{
    public class grid : DataGridView
    {
        bool _ShowGroupingColor = false;

        public grid()
        {
            // Mono's DataGridView needs this before DataSource is set.
            AutoGenerateColumns = false;
            ReadOnly = true;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            RowHeadersVisible = false;
        }

        /// <summary>
        /// Alternate rows get a light background when true.
        /// </summary>
        public bool ShowGroupingColor
        {
            get { return _ShowGroupingColor; }
            set
            {
                _ShowGroupingColor = value;
                AlternatingRowsDefaultCellStyle.BackColor = value ? Color.FromArgb(235, 242, 250) : Color.Empty;
            }
        }

        public void StartAddColumn()
        {
            SuspendLayout();
            // Unbound first: Mono rebinds the old rows as each new column is added.
            DataSource = null;
            Columns.Clear();
        }

        public void AddColumn(string pCaption, string pField, int pWidth, Type pType, DataGridViewContentAlignment pAlign, string pFormat = "")
        {
            DataGridViewTextBoxColumn _Column = new DataGridViewTextBoxColumn();
            _Column.Name = pField;
            _Column.HeaderText = pCaption;
            _Column.DataPropertyName = pField;
            _Column.Width = pWidth;
            if (pType != null)
            {
                _Column.ValueType = pType;
            }
            _Column.DefaultCellStyle.Alignment = pAlign;
            _Column.DefaultCellStyle.Format = pFormat ?? "";
            Columns.Add(_Column);
        }

        public void EndAddColumn()
        {
            ResumeLayout();
        }

        /// <summary>
        /// Shows the rows of pView in the columns added; null clears the list.
        /// </summary>
        public void SetDataTable(DataView pView)
        {
            AutoGenerateColumns = false;
            DataSource = pView;
        }
    }
}
