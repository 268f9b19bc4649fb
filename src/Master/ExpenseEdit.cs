/*
 * Inserts one FlatExpense row through a modal dialog. Callers go through ShowAddNewRecord, which
 * stores the flat and driver ids in fields, fills the two labels and the date, then shows the
 * form. The 儲存 button runs Save, which parses the amount, inserts the row with those stored ids,
 * and closes the dialog with OK only when the insert succeeds.
 */
using System;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using EvlaViaCore.Database;
using EvlaViaCore.General.Message;

namespace taxi.Master
{
    /// <summary>
    /// Adds one FlatExpense for a flat (and the driver on the shift) on a date.
    /// </summary>
    public class ExpenseEdit : memdb.controls.editform
    {
        private Label aFlat;
        private Label aEmployee;
        private DateTimePicker aDate;
        private memdb.controls.numberinput aAmount;
        private TextBox aRemark;
        /// <summary>
        /// Both ids are set only by ShowAddNewRecord before the dialog shows, and Save writes them
        /// unchecked.
        /// </summary>
        private long _EmployeeAutoID = -1;
        private long _FlatAutoID = -1;

        public ExpenseEdit()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The expense is written with no driver (-1).
        /// </summary>
        public static bool ShowAddNewRecord(long pFlatAutoID, string pFlatCode, DateTime? pDate)
        {
            return ShowAddNewRecord(-1, "", pFlatAutoID, pFlatCode, pDate);
        }

        /// <summary>
        /// True when the expense was saved. The calendar passes flat -1 with code "" when the active
        /// cell lies outside the flats; the row is then written with exp_flat_auto_id -1 as given
        /// (the column's default, and the receipt left-joins Flat), with no check of its own. A date
        /// that is null or MinValue (a column outside the dates) starts at the database's today.
        /// </summary>
        public static bool ShowAddNewRecord(long pEmployeeAutoID, string pEmployeeName, long pFlatAutoID, string pFlatCode, DateTime? pDate)
        {
            using (ExpenseEdit _Form = new ExpenseEdit())
            {
                _Form._EmployeeAutoID = pEmployeeAutoID;
                _Form._FlatAutoID = pFlatAutoID;
                _Form.aEmployee.Text = pEmployeeName;
                _Form.aFlat.Text = pFlatCode;
                // Only the date part is kept, and Save strips the time again.
                _Form.aDate.Value = pDate == null || pDate.Value == DateTime.MinValue ? Common.DBController.GetSystemDateTime().Date : pDate.Value.Date;
                return _Form.ShowDialog() == DialogResult.OK;
            }
        }

        private void Save()
        {
            decimal _Amount;
            // NumberStyles.Number allows a sign and group separators, so "1,234.50" parses as
            // 1234.50 under a culture using those separators. Empty or non-numeric text fails,
            // shows the alert and leaves the dialog open.
            if (!decimal.TryParse(aAmount.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out _Amount))
            {
                Common.ShowMessage("請輸入金額！", MessageType.Alert);
                aAmount.Focus();
                return;
            }
            CommandInfo _Info = new CommandInfo(@"insert into FlatExpense (exp_flat_auto_id, exp_emp_auto_id, exp_inv_auto_id, exp_date, exp_amount, exp_remark)
                                                  values (@1, @2, @3, @4, @5, @6)", EvlaViaCore.Database.CommandType.Text, true);
            _Info.AddParameter("@1", DbType.Int64, _FlatAutoID);
            _Info.AddParameter("@2", DbType.Int64, _EmployeeAutoID);
            _Info.AddParameter("@3", DbType.Int64, -1);
            _Info.AddParameter("@4", DbType.DateTime, aDate.Value.Date);
            _Info.AddParameter("@5", DbType.Decimal, _Amount);
            _Info.AddParameter("@6", DbType.String, aRemark.Text);
            // Setting DialogResult to OK closes the modal form, so ShowAddNewRecord returns true.
            // On failure the form stays open with the database error.
            if (Common.DBController.Execute(_Info))
            {
                DialogResult = DialogResult.OK;
            }
            else
            {
                Common.ShowMessage(_Info.ErrorMessage, MessageType.Error);
            }
        }

        /// <summary>
        /// Row i pairs _Captions[i] with _Controls[i], so both arrays must keep the same length and
        /// order.
        /// </summary>
        private void InitializeComponent()
        {
            TableLayoutPanel _Panel = new TableLayoutPanel();
            _Panel.ColumnCount = 2;
            _Panel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 70F));
            _Panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _Panel.Size = new Size(360, 144);
            aFlat = new Label { AutoSize = true, Anchor = AnchorStyles.Left };
            aEmployee = new Label { AutoSize = true, Anchor = AnchorStyles.Left };
            aDate = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = Common.DateFormat, Width = 130 };
            aAmount = new memdb.controls.numberinput { Width = 130, TextAlign = HorizontalAlignment.Right };
            aRemark = new TextBox { Anchor = AnchorStyles.Left | AnchorStyles.Right };
            string[] _Captions = { "車牌︰", "司機︰", "日期︰", "金額︰", "備註︰" };
            Control[] _Controls = { aFlat, aEmployee, aDate, aAmount, aRemark };
            for (int i = 0; i < _Controls.Length; i++)
            {
                _Panel.RowStyles.Add(new RowStyle(SizeType.Absolute, 28F));
                _Panel.Controls.Add(new Label { Text = _Captions[i], AutoSize = true, Anchor = AnchorStyles.Left }, 0, i);
                _Panel.Controls.Add(_Controls[i], 1, i);
            }
            Text = "加費用";
            MaximizeBox = false;
            MinimizeBox = false;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Padding = new Padding(8);
            AddButton("儲存", "save", Keys.F2, true, (sender, e) => Save());
            AddButton("關閉", "cancel", Keys.F12, true, (sender, e) => DialogResult = DialogResult.Cancel);
            RefreshButton();
            AddContent(_Panel, true);
            ActiveControl = aAmount;
        }
    }
}
