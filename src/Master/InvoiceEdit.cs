using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using EvlaViaCore.Database;
using EvlaViaCore.General.Message;

namespace taxi.Master
{
    /// <summary>
    /// Invoices one driver: lists the driver's uninvoiced bookings and expenses in the date range,
    /// saves an Invoice over them and prints its receipt.
    /// </summary>
    public class InvoiceEdit : memdb.controls.editform
    {
        private TextBox aEmployeeName;
        private memdb.controls.button aSearch;
        private Label aRange;
        private memdb.controls.grid aItemGrid;
        private Label aTotal;
        private long _EmployeeAutoID = -1;
        private DateTime _StartDate;
        private DateTime _EndDate;
        private DataTable _Items = null;

        public InvoiceEdit()
        {
            InitializeComponent();
        }

        /// <summary>
        /// True when an invoice was saved (and printed). The one call passes (null, -1, -1, -99):
        /// pInvoiceRow/pInvoiceAutoID would name an existing invoice, null/-1 meaning a new one;
        /// pEmployeeAutoID a driver to start with, -1 meaning none (the driver is picked with 尋找);
        /// pType -99 selects no particular kind. Only that case is written: a new invoice.
        /// </summary>
        public static bool ShowEditForm(DataRow pInvoiceRow, long pInvoiceAutoID, long pEmployeeAutoID, int pType, DateTime pStartDate, DateTime pEndDate)
        {
            using (InvoiceEdit _Form = new InvoiceEdit())
            {
                _Form._StartDate = pStartDate.Date;
                _Form._EndDate = pEndDate.Date;
                _Form.aRange.Text = string.Format("日期︰ 至 {0}", pEndDate.ToString(Common.DateFormat));
                return _Form.ShowDialog() == DialogResult.OK;
            }
        }

        /// <summary>
        /// The driver's uninvoiced expenses, then bookings, from pStartDate to the whole of
        /// pEndDate, in the receipt's order: the bookings the driver drives without a substitute
        /// or as the substitute, charged as the receipt charges them (fls_alt_price when a
        /// substitute is set). Columns: type (費用/更期), _auto_id, flat_code, name (remark or
        /// shift), date, amount.
        /// </summary>
        private static DataTable GetItems(long pEmployeeAutoID, DateTime pStartDate, DateTime pEndDate)
        {
            DataTable _Items = new DataTable();
            _Items.Columns.Add("type", typeof(string));
            _Items.Columns.Add("_auto_id", typeof(long));
            _Items.Columns.Add("flat_code", typeof(string));
            _Items.Columns.Add("name", typeof(string));
            _Items.Columns.Add("date", typeof(DateTime));
            _Items.Columns.Add("amount", typeof(decimal));
            CommandInfo _Info = new CommandInfo(@"select FlatExpense.*, Flat.flat_code
                                                  from FlatExpense
                                                  left join Flat on Flat._auto_id = FlatExpense.exp_flat_auto_id
                                                  where exp_inv_auto_id <= 0 and exp_emp_auto_id = @1
                                                  and exp_date >= @2 and exp_date < @3
                                                  order by exp_date", EvlaViaCore.Database.CommandType.Text, false);
            AddRangeParameters(_Info, pEmployeeAutoID, pStartDate, pEndDate);
            foreach (DataRow _Row in Common.DBController.Fill(_Info).Rows)
            {
                _Items.Rows.Add("費用", _Row["_auto_id"], _Row["flat_code"], _Row["exp_remark"], _Row["exp_date"], Convert.ToDecimal(_Row["exp_amount"]));
            }
            _Info = new CommandInfo(@"select FlatSchedule.*, Flat.flat_code, ShiftType.sht_name
                                      from FlatSchedule
                                      left join Flat on Flat._auto_id = FlatSchedule.fls_flat_auto_id
                                      left join ShiftType on ShiftType._auto_id = FlatSchedule.fls_sht_auto_id
                                      where fls_inv_auto_id <= 0
                                      and ((fls_emp_auto_id = @1 and fls_alt_auto_id <= -1) or fls_alt_auto_id = @1)
                                      and fls_datetime >= @2 and fls_datetime < @3
                                      order by fls_datetime, fls_sht_auto_id", EvlaViaCore.Database.CommandType.Text, false);
            AddRangeParameters(_Info, pEmployeeAutoID, pStartDate, pEndDate);
            foreach (DataRow _Row in Common.DBController.Fill(_Info).Rows)
            {
                decimal _Price = Convert.ToDecimal(Convert.ToInt64(_Row["fls_alt_auto_id"]) > -1 ? _Row["fls_alt_price"] : _Row["fls_price"]);
                _Items.Rows.Add("更期", _Row["_auto_id"], _Row["flat_code"], _Row["sht_name"], _Row["fls_datetime"], _Price);
            }
            return _Items;
        }

        private static void AddRangeParameters(CommandInfo pInfo, long pEmployeeAutoID, DateTime pStartDate, DateTime pEndDate)
        {
            pInfo.AddParameter("@1", DbType.Int64, pEmployeeAutoID);
            pInfo.AddParameter("@2", DbType.DateTime, pStartDate.Date);
            pInfo.AddParameter("@3", DbType.DateTime, pEndDate.Date.AddDays(1));
        }

        /// <summary>
        /// Writes an Invoice for the driver over pItems (rows of GetItems), marks exactly those
        /// bookings and expenses with its id and prints the receipt. Returns the new invoice id,
        /// or -1 (after a message) when there is nothing to invoice or the invoice is not written.
        /// The code is "INV" and the id in six digits.
        /// </summary>
        private static long SaveInvoice(long pEmployeeAutoID, DataTable pItems)
        {
            if (pItems.Rows.Count == 0)
            {
                Common.ShowMessage("此司機沒有未收費的記錄！", MessageType.Alert);
                return -1;
            }
            CommandInfo _Info = new CommandInfo("insert into Invoice (inv_code, inv_date, inv_emp_auto_id) values (@1, @2, @3)", EvlaViaCore.Database.CommandType.Text, true);
            _Info.AddParameter("@1", DbType.String, "");
            _Info.AddParameter("@2", DbType.DateTime, Common.DBController.GetSystemDateTime());
            _Info.AddParameter("@3", DbType.Int64, pEmployeeAutoID);
            if (!Common.DBController.Execute(_Info))
            {
                Common.ShowMessage(_Info.ErrorMessage, MessageType.Error);
                return -1;
            }
            long _InvoiceAutoID = _Info.ResultAutoID;
            Update("update Invoice set inv_code = @1 where _auto_id = @2", DbType.String, "INV" + _InvoiceAutoID.ToString("D6"), _InvoiceAutoID);
            foreach (DataRow _Row in pItems.Rows)
            {
                string _Sql = _Row["type"].ToString() == "費用" ? "update FlatExpense set exp_inv_auto_id = @1 where _auto_id = @2" : "update FlatSchedule set fls_inv_auto_id = @1 where _auto_id = @2";
                Update(_Sql, DbType.Int64, _InvoiceAutoID, Convert.ToInt64(_Row["_auto_id"]));
            }
            taxi.Report.Receipt.ShowReceipt(_InvoiceAutoID);
            return _InvoiceAutoID;
        }

        private static void Update(string pSql, DbType pType, object pValue, long pAutoID)
        {
            CommandInfo _Info = new CommandInfo(pSql, EvlaViaCore.Database.CommandType.Text, false);
            _Info.AddParameter("@1", pType, pValue);
            _Info.AddParameter("@2", DbType.Int64, pAutoID);
            Common.DBController.Execute(_Info);
        }

        private void SearchEmployee()
        {
            DataRow _Selected = null;
            if (EmployeeEdit.OnShowSearchResult("選擇司機", "", "", "", aEmployeeName.Text, ref _Selected, false) && _Selected != null)
            {
                _EmployeeAutoID = Convert.ToInt64(_Selected["_auto_id"]);
                aEmployeeName.Text = _Selected["emp_name"].ToString();
                _Items = GetItems(_EmployeeAutoID, _StartDate, _EndDate);
                aItemGrid.SetDataTable(new DataView(_Items));
                aTotal.Text = string.Format("總數︰ {0}", _Items.Rows.Cast<DataRow>().Sum(_Row => (decimal)_Row["amount"]).ToString(Common.PriceFormat));
            }
        }

        private void Save()
        {
            if (_EmployeeAutoID <= -1)
            {
                Common.ShowMessage("請選擇司機！", MessageType.Alert);
                return;
            }
            if (SaveInvoice(_EmployeeAutoID, _Items) > 0)
            {
                DialogResult = DialogResult.OK;
            }
        }

        private void InitializeComponent()
        {
            Panel _Content = new Panel { Size = new Size(560, 400) };
            Panel _Top = new Panel { Dock = DockStyle.Top, Height = 36 };
            _Top.Controls.Add(new Label { Text = "司機︰", AutoSize = true, Location = new Point(4, 10) });
            aEmployeeName = new TextBox { Location = new Point(50, 6), Width = 150 };
            aSearch = new memdb.controls.button { Caption = "尋找", Location = new Point(206, 4), Size = new Size(70, 26) };
            aSearch.Click += (sender, e) => SearchEmployee();
            aRange = new Label { AutoSize = true, Location = new Point(300, 10) };
            _Top.Controls.AddRange(new Control[] { aEmployeeName, aSearch, aRange });
            aItemGrid = new memdb.controls.grid { Dock = DockStyle.Fill, ShowGroupingColor = true };
            aItemGrid.StartAddColumn();
            aItemGrid.AddColumn("類別", "type", 50, null, DataGridViewContentAlignment.MiddleCenter);
            aItemGrid.AddColumn("車牌", "flat_code", 90, null, DataGridViewContentAlignment.MiddleLeft);
            aItemGrid.AddColumn("日期", "date", 90, typeof(DateTime), DataGridViewContentAlignment.MiddleLeft, Common.DateFormat);
            aItemGrid.AddColumn("更期 / 備註", "name", 200, null, DataGridViewContentAlignment.MiddleLeft);
            aItemGrid.AddColumn("金額", "amount", 100, typeof(decimal), DataGridViewContentAlignment.MiddleRight, Common.PriceFormat);
            aItemGrid.EndAddColumn();
            aTotal = new Label { Dock = DockStyle.Bottom, Height = 26, TextAlign = ContentAlignment.MiddleRight, Text = "總數︰ " + 0m.ToString(Common.PriceFormat) };
            _Content.Controls.AddRange(new Control[] { aItemGrid, aTotal, _Top });
            Text = "應收";
            MaximizeBox = false;
            MinimizeBox = false;
            Padding = new Padding(5);
            AddButton("儲存", "save", Keys.F2, true, (sender, e) => Save());
            AddButton("關閉", "cancel", Keys.F12, true, (sender, e) => DialogResult = DialogResult.Cancel);
            RefreshButton();
            AddContent(_Content, true);
        }
    }
}
