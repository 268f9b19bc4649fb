using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Spreadsheet;
using EvlaViaCore.Database;
using EvlaViaCore.General.Message;

namespace taxi.General
{
    /// <summary>
    /// The active cell's booking (or the empty cell's flat, date and shift). Its edit mode records
    /// a leave type, a substitute driver with price and a remark; saving updates the FlatSchedule
    /// row and the cell's CellInfo.Data, then raises OnRefreshRequest so the caller restyles the
    /// cell from that row.
    /// </summary>
    public class ShiftInfoDetailControl : UserControl
    {
        public event EventHandler OnRefreshRequest = delegate { };

        private Cell _Cell = null;
        private CalendarControl.CellRelatedInfo _Related = null;
        private CalendarControl.CellInfo _Info = null;
        /// <summary>
        /// The substitute on screen (-1 none) and, once one is picked by the search, its Employee
        /// row.
        /// </summary>
        private long _AltAutoID = -1;
        private DataRow _AltRow = null;

        private Label aFlatCode;
        private Label aDate;
        private Label aShiftType;
        private Label aEmployee;
        private Label aTel;
        private Label aPrice;
        private ComboBox aLeave;
        private TextBox aAltName;
        private memdb.controls.button aSearch;
        private Label aAltTel;
        private memdb.controls.numberinput aAltPrice;
        private TextBox aRemark;
        private memdb.controls.button aEdit;
        private memdb.controls.button aSave;
        private memdb.controls.button aCancel;

        public ShiftInfoDetailControl()
        {
            InitializeComponent();
            SetReadonly(true);
        }

        private void InitializeComponent()
        {
            aFlatCode = new Label();
            aDate = new Label();
            aShiftType = new Label();
            aEmployee = new Label();
            aTel = new Label();
            aPrice = new Label();
            aLeave = new ComboBox();
            aAltName = new TextBox();
            aSearch = new memdb.controls.button();
            aAltTel = new Label();
            aAltPrice = new memdb.controls.numberinput();
            aRemark = new TextBox();
            aEdit = new memdb.controls.button();
            aSave = new memdb.controls.button();
            aCancel = new memdb.controls.button();
            SuspendLayout();

            Font = new Font("Microsoft JhengHei UI", 12F);
            AddRow(0, "車牌:", aFlatCode, 250);
            AddRow(1, "日期:", aDate, 250);
            AddRow(2, "更期:", aShiftType, 250);
            AddRow(3, "司機:", aEmployee, 250);
            AddRow(4, "電話:", aTel, 250);
            AddRow(5, "價錢:", aPrice, 250);
            AddRow(6, "請假:", aLeave, 170);
            AddRow(7, "補更司機:", aAltName, 140);
            AddRow(8, "補更電話:", aAltTel, 250);
            AddRow(9, "補更價錢:", aAltPrice, 110);
            AddRow(10, "備註:", aRemark, 250);
            aLeave.Name = "aLeave";
            aLeave.DropDownStyle = ComboBoxStyle.DropDownList;
            aAltName.Name = "aAltName";
            aAltPrice.Name = "aAltPrice";
            aAltPrice.TextAlign = HorizontalAlignment.Right;
            aRemark.Name = "aRemark";
            aRemark.Multiline = true;
            aRemark.Height = 48;
            aSearch.Name = "aSearch";
            aSearch.Caption = "尋找";
            aSearch.Image = taxi.Properties.Resources.query;
            aSearch.TextImageRelation = TextImageRelation.ImageBeforeText;
            aSearch.Location = new Point(240, aAltName.Top - 2);
            aSearch.Size = new Size(100, 30);
            aSearch.Click += (sender, e) => SearchAlt();
            Controls.Add(aSearch);
            aEdit.Name = "aEdit";
            aEdit.Caption = "編輯";
            aEdit.Click += (sender, e) =>
            {
                SetReadonly(false);
                aLeave.Focus();
            };
            aSave.Name = "aSave";
            aSave.Caption = "儲存";
            aSave.ShortcutKey = Keys.F2;
            aSave.Click += (sender, e) => Save();
            aCancel.Name = "aCancel";
            aCancel.Caption = "取消";
            aCancel.Click += (sender, e) => LoadCell(_Cell, _Related);
            int _Left = 8;
            foreach (memdb.controls.button _Button in new memdb.controls.button[] { aEdit, aSave, aCancel })
            {
                _Button.Location = new Point(_Left, aRemark.Bottom + 6);
                _Button.Size = new Size(105, 32);
                Controls.Add(_Button);
                _Left += 111;
            }
            EditShortcut = Keys.F3;
            SearchShortcut = Keys.F4;
            Name = "ShiftInfoDetailControl";
            Size = new Size(375, 406);
            ResumeLayout(false);
        }

        private void AddRow(int pRow, string pCaption, Control pControl, int pWidth)
        {
            int _Top = 8 + pRow * 30;
            Controls.Add(new Label { Text = pCaption, Location = new Point(8, _Top + 3), Size = new Size(85, 22) });
            pControl.Location = new Point(95, _Top);
            pControl.Width = pWidth;
            if (pControl is Label)
            {
                pControl.Height = 26;
                ((Label)pControl).TextAlign = ContentAlignment.MiddleLeft;
            }
            Controls.Add(pControl);
        }

        /* ======== PROPERTY =============== */
        [DefaultValue(Keys.None)]
        public Keys CancelShortcut
        {
            get { return aCancel.ShortcutKey; }
            set { aCancel.ShortcutKey = value; }
        }
        public Keys EditShortcut
        {
            get { return aEdit.ShortcutKey; }
            set { aEdit.ShortcutKey = value; }
        }
        public Keys SearchShortcut
        {
            get { return aSearch.ShortcutKey; }
            set { aSearch.ShortcutKey = value; }
        }
        /// <summary>
        /// The date and flat of the cell shown; LoadCell sets them.
        /// </summary>
        public DateTime CurrentDate { get; set; }
        public string FlatCode { get; set; }
        public DataView HolidayView { get; set; }

        /// <summary>
        /// Fills the leave types, with a first entry of id -1 for no leave.
        /// </summary>
        public void LoadStatus()
        {
            DataTable _Table = Common.DBController.Fill("select _auto_id, lea_name, lea_forecolor, lea_backcolor, lea_letter, lea_needalt from Leave order by lea_index, lea_name");
            DataRow _None = _Table.NewRow();
            _None["_auto_id"] = -1;
            _None["lea_name"] = "[沒有]";
            _Table.Rows.InsertAt(_None, 0);
            aLeave.DisplayMember = "lea_name";
            aLeave.ValueMember = "_auto_id";
            aLeave.DataSource = new DataView(_Table);
        }

        /// <summary>
        /// Read-only shows the booking; otherwise the leave, substitute, price and remark can be
        /// edited, which needs a booked cell.
        /// </summary>
        public void SetReadonly(bool pReadonly)
        {
            bool _Booked = _Info != null && _Info.Data != null;
            bool _Edit = !pReadonly && _Booked;
            aLeave.Enabled = aAltName.Enabled = aAltPrice.Enabled = aRemark.Enabled = _Edit;
            aSearch.Enabled = aSave.Enabled = aCancel.Enabled = _Edit;
            aEdit.Enabled = !_Edit && _Booked;
        }

        public void LoadCell(Cell pCell, CalendarControl.CellRelatedInfo pRelated)
        {
            _Cell = pCell;
            _Related = pRelated;
            _Info = pCell == null ? null : pCell.Tag as CalendarControl.CellInfo;
            _AltRow = null;
            _AltAutoID = -1;
            if (_Info != null && _Info.Data != null)
            {
                DataRow _Row = _Info.Data;
                FlatCode = _Row["flat_code"].ToString();
                CurrentDate = _Info.Date;
                aShiftType.Text = Common.GetShiftCaption((ShiftType)_Info.ShiftTypeAutoID);
                aEmployee.Text = _Row["emp_name"].ToString();
                aTel.Text = GetTel(_Row, "emp_tel");
                aPrice.Text = Convert.ToDecimal(_Row["fls_price"]).ToString(Common.PriceFormat);
                SelectLeave(Convert.ToInt64(_Row["fls_lea_auto_id"]));
                _AltAutoID = Convert.ToInt64(_Row["fls_alt_auto_id"]);
                aAltName.Text = _AltAutoID > 0 ? _Row["alt_emp_name"].ToString() : "";
                aAltTel.Text = _AltAutoID > 0 ? GetTel(_Row, "alt_emp_tel") : "";
                aAltPrice.SetValue(_Row["fls_alt_price"].ToString(), Common.PriceFormat);
                aRemark.Text = _Row["fls_remark"].ToString();
            }
            else
            {
                bool _InArea = pRelated != null && pRelated.FlatAutoID > -1;
                FlatCode = pRelated == null ? "" : pRelated.FlatCode;
                CurrentDate = pRelated == null ? DateTime.MinValue : pRelated.Date;
                aShiftType.Text = _InArea ? Common.GetShiftCaption(pRelated.Type) : "";
                aEmployee.Text = aTel.Text = aPrice.Text = aAltName.Text = aAltTel.Text = aRemark.Text = "";
                aAltPrice.SetValue("0", Common.PriceFormat);
                SelectLeave(-1);
            }
            aFlatCode.Text = FlatCode;
            aDate.Text = CurrentDate == DateTime.MinValue ? "" : CurrentDate.ToString("yyyy/MM/dd (ddd)", Common.Culture);
            // The holiday name comes from the calendar's remark row.
            if (pRelated != null && !string.IsNullOrEmpty(pRelated.Holiday))
                aDate.Text += "  " + pRelated.Holiday;
            SetReadonly(true);
        }

        /// <summary>
        /// Sizes the control to its contents, for the pop-up form.
        /// </summary>
        public void RefreshSize()
        {
            int _Right = 0, _Bottom = 0;
            foreach (Control _Control in Controls)
            {
                _Right = Math.Max(_Right, _Control.Right);
                _Bottom = Math.Max(_Bottom, _Control.Bottom);
            }
            Size = new Size(_Right + 10, _Bottom + 8);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            foreach (memdb.controls.button _Button in new memdb.controls.button[] { aEdit, aSearch, aSave, aCancel })
            {
                if (_Button.ShortcutKey != Keys.None && _Button.ShortcutKey == keyData && _Button.Enabled)
                {
                    _Button.PerformClick();
                    return true;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private static string GetTel(DataRow pRow, string pPrefix)
        {
            return string.Join(" / ", new string[] { "1", "2", "3" }.Select(_No => pRow[pPrefix + _No].ToString()).Where(_Tel => _Tel != "").ToArray());
        }

        private void SelectLeave(long pLeaveAutoID)
        {
            aLeave.SelectedIndex = -1;
            for (int i = 0; i < aLeave.Items.Count; i++)
            {
                if (Convert.ToInt64(((DataRowView)aLeave.Items[i])["_auto_id"]) == pLeaveAutoID)
                    aLeave.SelectedIndex = i;
            }
            if (aLeave.SelectedIndex < 0 && aLeave.Items.Count > 0)
                aLeave.SelectedIndex = 0;
        }

        /// <summary>
        /// Finds the substitute by the name typed; a driver picked there replaces the one shown.
        /// When none is picked, the box shows the current substitute again.
        /// </summary>
        private void SearchAlt()
        {
            DataRow _Selected = null;
            if (taxi.Master.EmployeeEdit.OnShowSearchResult("選擇司機", "", "", "", aAltName.Text.Trim(), ref _Selected, false) && _Selected != null)
            {
                _AltRow = _Selected;
                _AltAutoID = Convert.ToInt64(_Selected["_auto_id"]);
                aAltName.Text = _Selected["emp_name"].ToString();
                aAltTel.Text = GetTel(_Selected, "emp_tel");
            }
            else
            {
                aAltName.Text = _AltRow != null ? _AltRow["emp_name"].ToString() : _AltAutoID > 0 ? _Info.Data["alt_emp_name"].ToString() : "";
            }
        }

        /// <summary>
        /// An empty substitute name removes the substitute.
        /// </summary>
        private void Save()
        {
            DataRow _Row = _Info.Data;
            if (aAltName.Text.Trim() == "")
            {
                _AltAutoID = -1;
                _AltRow = null;
            }
            DataRowView _Leave = aLeave.SelectedItem as DataRowView;
            long _LeaveAutoID = _Leave == null ? -1 : Convert.ToInt64(_Leave["_auto_id"]);
            CommandInfo _Command = new CommandInfo(@"update [FlatSchedule] set fls_lea_auto_id = @1, fls_alt_auto_id = @2,
                fls_alt_price = @3, fls_remark = @4 where _auto_id = @5", EvlaViaCore.Database.CommandType.Text, false);
            _Command.AddParameter("@1", DbType.Int64, _LeaveAutoID);
            _Command.AddParameter("@2", DbType.Int64, _AltAutoID);
            _Command.AddParameter("@3", DbType.Decimal, aAltPrice.GetValue());
            _Command.AddParameter("@4", DbType.String, aRemark.Text);
            _Command.AddParameter("@5", DbType.Int64, Convert.ToInt64(_Row["_auto_id"]));
            if (!Common.DBController.Execute(_Command))
            {
                Common.ShowMessage("發生錯誤︰" + _Command.ErrorMessage, MessageType.Error);
                return;
            }
            // The booking's row takes the saved values and the joined leave and substitute
            // columns, as the calendar's select would give them.
            _Row["fls_lea_auto_id"] = _LeaveAutoID;
            _Row["fls_alt_auto_id"] = _AltAutoID;
            _Row["fls_alt_price"] = aAltPrice.GetValue();
            _Row["fls_remark"] = aRemark.Text;
            foreach (string _Name in new string[] { "lea_name", "lea_forecolor", "lea_backcolor", "lea_letter", "lea_needalt" })
                _Row[_Name] = _LeaveAutoID > 0 ? _Leave[_Name] : DBNull.Value;
            foreach (string _Name in new string[] { "emp_name", "emp_tel1", "emp_tel2", "emp_tel3", "emp_remark", "emp_othername", "emp_othername2" })
            {
                if (_AltAutoID <= 0)
                    _Row["alt_" + _Name] = DBNull.Value;
                else if (_AltRow != null)
                    _Row["alt_" + _Name] = _AltRow[_Name];
            }
            LoadCell(_Cell, _Related);
            OnRefreshRequest(this, EventArgs.Empty);
        }
    }
}
