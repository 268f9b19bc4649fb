using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using EvlaViaCore.Database;

namespace taxi.General
{
    /// <summary>
    /// The calendar's search strip: month or date range, flat code, owner, area, gap, void and
    /// leave choices and a driver whose flats (EmployeeFlat) limit the rows.
    /// </summary>
    public class CalendarSearchPanel : UserControl
    {
        public enum FullScheduleType { All, NoScheduleOnly, FullScheduleOnly }
        public enum VoidType { All, NoVoid, VoidOnly }
        public enum StatusSearchType { All, LeaveAll, LeaveHasAlt, LeaveNoAlt }

        /// <summary>
        /// Raised synchronously by PerformSearch; an empty delegate, so no null check is needed.
        /// </summary>
        public event EventHandler OnSearch = delegate { };

        private FlowLayoutPanel aFlow;
        private NumericUpDown aYear;
        private NumericUpDown aMonth;
        private CheckBox aDateOption;
        private DateTimePicker aStartDate;
        private DateTimePicker aEndDate;
        private TextBox aFlatCode;
        private ComboBox aOwner;
        private ComboBox aArea;
        private ComboBox aScheduleType;
        private ComboBox aVoid;
        private ComboBox aStatus;
        private ComboBox aEmployee;
        private memdb.controls.button aSearch;

        public CalendarSearchPanel()
        {
            InitializeComponent();
            DateTime _Today = Common.DBController.GetSystemDateTime().Date;
            aYear.Value = _Today.Year;
            aMonth.Value = _Today.Month;
            aStartDate.Value = _Today;
            aEndDate.Value = _Today;
            SetList(aOwner, "select _auto_id, own_name from [Owner] order by own_name", "own_name", "[所有車主]", null);
            SetList(aArea, "select _auto_id, lst_name from [Listings] where lst_type = @1 order by lst_index, lst_name", "lst_name", "[所有地區]", (int)ListingType.AreaType);
            SetList(aEmployee, "select _auto_id, emp_name from [Employee] order by emp_name", "emp_name", "[所有司機]", null);
        }

        private void InitializeComponent()
        {
            aFlow = new FlowLayoutPanel();
            aYear = new NumericUpDown();
            aMonth = new NumericUpDown();
            aDateOption = new CheckBox();
            aStartDate = new DateTimePicker();
            aEndDate = new DateTimePicker();
            aFlatCode = new TextBox();
            aOwner = new ComboBox();
            aArea = new ComboBox();
            aScheduleType = new ComboBox();
            aVoid = new ComboBox();
            aStatus = new ComboBox();
            aEmployee = new ComboBox();
            aSearch = new memdb.controls.button();
            SuspendLayout();

            Font = new Font("Microsoft JhengHei UI", 11.25F);
            aFlow.Dock = DockStyle.Fill;
            aFlow.Padding = new Padding(2);
            aYear.Name = "aYear";
            aYear.Minimum = 2000;
            aYear.Maximum = 2100;
            aYear.Width = 70;
            aMonth.Name = "aMonth";
            aMonth.Minimum = 1;
            aMonth.Maximum = 12;
            aMonth.Width = 50;
            aDateOption.Name = "aDateOption";
            aDateOption.Text = "日期範圍";
            aDateOption.AutoSize = true;
            aDateOption.CheckedChanged += (sender, e) =>
            {
                aStartDate.Enabled = aEndDate.Enabled = aDateOption.Checked;
                aYear.Enabled = aMonth.Enabled = !aDateOption.Checked;
            };
            foreach (DateTimePicker _Picker in new DateTimePicker[] { aStartDate, aEndDate })
            {
                _Picker.Format = DateTimePickerFormat.Custom;
                _Picker.CustomFormat = Common.DateFormat;
                _Picker.Width = 120;
                _Picker.Enabled = false;
            }
            aStartDate.Name = "aStartDate";
            aEndDate.Name = "aEndDate";
            aFlatCode.Name = "aFlatCode";
            aFlatCode.CharacterCasing = CharacterCasing.Upper;
            aFlatCode.Width = 90;
            aFlatCode.KeyDown += (sender, e) =>
            {
                if (e.KeyCode == Keys.Return)
                {
                    e.SuppressKeyPress = true;
                    PerformSearch();
                }
            };
            aOwner.Name = "aOwner";
            aArea.Name = "aArea";
            aEmployee.Name = "aEmployee";
            aScheduleType.Name = "aScheduleType";
            aScheduleType.Items.AddRange(new object[] { "全部", "缺更期", "滿更期" });
            aVoid.Name = "aVoid";
            aVoid.Items.AddRange(new object[] { "全部", "非VOID", "VOID" });
            aStatus.Name = "aStatus";
            aStatus.Items.AddRange(new object[] { "全部", "請假", "請假有補更", "請假沒有補更" });
            foreach (ComboBox _Combo in new ComboBox[] { aOwner, aArea, aScheduleType, aVoid, aStatus, aEmployee })
            {
                _Combo.DropDownStyle = ComboBoxStyle.DropDownList;
                _Combo.Width = 110;
                if (_Combo.Items.Count > 0)
                    _Combo.SelectedIndex = 0;
            }
            aSearch.Name = "aSearch";
            aSearch.Caption = "搜尋";
            aSearch.Image = taxi.Properties.Resources.query;
            aSearch.TextImageRelation = TextImageRelation.ImageBeforeText;
            aSearch.Size = new Size(90, 28);
            aSearch.Click += (sender, e) => PerformSearch();

            AddItem("年", aYear);
            AddItem("月", aMonth);
            AddItem(null, aDateOption, aStartDate, new Label { Text = "-", AutoSize = true, Anchor = AnchorStyles.Left }, aEndDate);
            AddItem("車牌", aFlatCode);
            AddItem("車主", aOwner);
            AddItem("地區", aArea);
            AddItem("更期", aScheduleType);
            AddItem("VOID", aVoid);
            AddItem("請假", aStatus);
            AddItem("司機", aEmployee);
            aFlow.Controls.Add(aSearch);
            Controls.Add(aFlow);
            Name = "CalendarSearchPanel";
            Size = new Size(900, 38);
            ResumeLayout(false);
        }

        /// <summary>
        /// One caption and its inputs, kept together when the strip wraps.
        /// </summary>
        private void AddItem(string pCaption, params Control[] pControls)
        {
            FlowLayoutPanel _Item = new FlowLayoutPanel { AutoSize = true, WrapContents = false, Margin = new Padding(0, 0, 6, 0) };
            if (pCaption != null)
                _Item.Controls.Add(new Label { Text = pCaption, AutoSize = true, Anchor = AnchorStyles.Left });
            _Item.Controls.AddRange(pControls);
            aFlow.Controls.Add(_Item);
        }

        /// <summary>
        /// The strip grows to the rows its items need at the current width.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            int _Height = aFlow.GetPreferredSize(new Size(Width, 0)).Height;
            if (Width > 0 && _Height > 0 && _Height != Height)
                Height = _Height;
        }

        /// <summary>
        /// Binds pCombo to the rows of pSql with a first entry of id -1 meaning "all".
        /// </summary>
        private void SetList(ComboBox pCombo, string pSql, string pField, string pAll, object pParameter)
        {
            CommandInfo _Info = new CommandInfo(pSql, EvlaViaCore.Database.CommandType.Text, false);
            if (pParameter != null)
                _Info.AddParameter("@1", DbType.Int32, pParameter);
            DataTable _Table = Common.DBController.Fill(_Info);
            DataRow _All = _Table.NewRow();
            _All["_auto_id"] = -1;
            _All[pField] = pAll;
            _Table.Rows.InsertAt(_All, 0);
            pCombo.DisplayMember = pField;
            pCombo.ValueMember = "_auto_id";
            pCombo.DataSource = new DataView(_Table);
        }

        private long GetID(ComboBox pCombo)
        {
            DataRowView _Row = pCombo.SelectedItem as DataRowView;
            return _Row == null ? -1 : Convert.ToInt64(_Row["_auto_id"]);
        }

        public void PerformSearch()
        {
            OnSearch(this, EventArgs.Empty);
        }

        public string FlatCode
        {
            get { return aFlatCode.Text.Trim(); }
            set { aFlatCode.Text = value; }
        }
        public int Year { get { return Convert.ToInt32(aYear.Value); } }
        public int Month { get { return Convert.ToInt32(aMonth.Value); } }
        public bool IsDateOption { get { return aDateOption.Checked; } }
        public DateTime StartDate { get { return aStartDate.Value.Date; } }
        public DateTime EndDate { get { return aEndDate.Value.Date; } }
        public long OwnerAutoID { get { return GetID(aOwner); } }
        public long AreaAutoID { get { return GetID(aArea); } }
        public FullScheduleType ScheduleType { get { return (FullScheduleType)Math.Max(0, aScheduleType.SelectedIndex); } }
        public VoidType Void { get { return (VoidType)Math.Max(0, aVoid.SelectedIndex); } }
        public StatusSearchType StatusType { get { return (StatusSearchType)Math.Max(0, aStatus.SelectedIndex); } }

        public bool IsNoEmployeeFilter()
        {
            return GetID(aEmployee) <= 0;
        }

        /// <summary>
        /// The flats linked to the chosen driver through EmployeeFlat, id to flat code.
        /// </summary>
        public Dictionary<long, string> GetEmployeeFlatList()
        {
            CommandInfo _Info = new CommandInfo(@"select Flat._auto_id, Flat.flat_code from EmployeeFlat
                inner join [Flat] on Flat._auto_id = EmployeeFlat.emf_flat_auto_id where emf_emp_auto_id = @1",
                EvlaViaCore.Database.CommandType.Text, false);
            _Info.AddParameter("@1", DbType.Int64, GetID(aEmployee));
            Dictionary<long, string> _Result = new Dictionary<long, string>();
            foreach (DataRow _Row in Common.DBController.Fill(_Info).Rows)
                _Result[Convert.ToInt64(_Row["_auto_id"])] = _Row["flat_code"].ToString();
            return _Result;
        }
    }
}
