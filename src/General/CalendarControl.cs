/*
 * Shows FlatSchedule rows as a read-only spreadsheet grid: row 0 holds day numbers, row 1 weekday
 * names, row 2 holiday names, and from row 3 each flat gets one row per ShiftType, with the flat
 * code in column 0, the shift name in column 1 and dates from column 2. Two maps tie the grid to
 * the data: _ColumnDateRef from date to column and _RowDataRef from flat and shift id to row.
 * OnShowCalendar builds the dialog, and on each search it runs ClearAll, LoadDateRange,
 * LoadFlatList and LoadHoliday, then places schedule cells through SetCellInfo and
 * RefreshCellStyle. RowScan hides rows by filter and keeps that filter so the employee pickers can
 * rerun it. Edits made from clicks, buttons or the detail panel end in RefreshDataRequest, which
 * reruns the search and keeps the scroll position and selection.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.Linq;
using DevExpress.XtraSpreadsheet;
using DevExpress.Spreadsheet;
using EvlaViaCore.General.Message;
using DevExpress.XtraEditors;
using taxi.Master;

namespace taxi.General
{
    public partial class CalendarControl : UserControl
    {
        /// <summary>
        /// Raised by RefreshActiveCellDetailInfo with the active cell each time the detail panel is
        /// reloaded; the empty delegate lets it be raised with no subscriber.
        /// </summary>
        public event EventHandler<ClickArgs> OnCellClicked = delegate { };
        /// <summary>
        /// Also starts with an empty delegate, so raising it needs no null check.
        /// </summary>
        public event EventHandler OnRefreshRequest = delegate { };
        /// <summary>
        /// Raised by RefreshDataRequest inside a spreadsheet lock and a Reposition scope. The
        /// subscriber added in OnShowCalendar reruns the last search, so this event is how edits
        /// reload the whole grid.
        /// </summary>
        public event EventHandler OnRefreshDataRequest = delegate { };

        /// <summary>
        /// Chooses what a schedule cell shows and what a click does. In Normal the cell shows the
        /// driver name. In ShowPrice RefreshCellStyle replaces the name with fls_price, or with
        /// fls_alt_price when there is an alternate driver. The mode also sets the caption colour
        /// in RefreshAvailableCell.
        /// </summary>
        public enum CalendarDisplayMode
        {
            Normal = 1,
            ShowPrice = 2
        }




        /// <summary>
        /// Constructs a SpreadsheetControl and drops it at once; nothing is kept or returned.
        /// </summary>
        public static void Prepare()
        {
            SpreadsheetControl _temp = new SpreadsheetControl();
        }
        /* ======== PROPERTY =============== */
        private Dictionary<string, DevExpress.Spreadsheet.Style> _StyleList = new Dictionary<string, DevExpress.Spreadsheet.Style>();
        /// <summary>
        /// Maps each date, with the time part dropped, to its worksheet column. LoadDateRange fills
        /// it from _ColumnStartIndex upward. GetDate and GetCellRelatedInfo go the other way by
        /// scanning the values, so each column must map to only one date.
        /// </summary>
        private Dictionary<DateTime, int> _ColumnDateRef = new Dictionary<DateTime, int>();
        /// <summary>
        /// Maps the key "flat.shift" to a row index, e.g. flat 12 with shift type 3 gives "12.3".
        /// LoadFlatList fills it through SetRowIndex, and the date-based SetCellInfo overload reads
        /// it through GetRowIndex.
        /// </summary>
        private Dictionary<string, int> _RowDataRef = new Dictionary<string, int>();
        /// <summary>
        /// Schedule cells whose record has an alternate driver (fls_alt_auto_id &gt; 0).
        /// RefreshCellStyle adds and removes cells, and aMainSpreadsheet_CustomDrawCell draws an
        /// icon on each listed cell.
        /// </summary>
        private List<Cell> _AltList = new List<Cell>();
        /// <summary>
        /// Schedule cells whose record has fls_inv_auto_id &gt; 0. RefreshCellStyle keeps the list
        /// in step, and CustomDrawCell paints a narrow bar in _PaidBackColor on each of them.
        /// </summary>
        private List<Cell> _PaidList = new List<Cell>();
        /// <summary>
        /// Flat id to that flat's code cell, for flats whose flat_void is above 0. LoadFlatList
        /// clears and rebuilds it. IsVoidFlat only tests for the key, and the void search filter
        /// depends on that test.
        /// </summary>
        private Dictionary<long, Cell> _VoidList = new Dictionary<long, Cell>();

        /// <summary>
        /// Holiday table sorted on hol_date, built by LoadHoliday. While it is null, IsHoliday
        /// recognises only Sundays and the date navigator marks no holidays.
        /// </summary>
        private DataView _HolidayDataView = null;
        /// <summary>
        /// Fixed layout: row 2 carries holiday names, column 0 the flat code, column 1 the shift
        /// name, and schedule data begins at row 3 and column 2. RefreshRowColumnHighlight, the
        /// click handler and GetCellRelatedInfo all depend on these positions.
        /// </summary>
        private int _RowRemarkIndex = 2;
        private int _ColumnFlatIndex = 0;
        private int _ColumnShiftTypeIndex = 1;
        private int _RowStartIndex = 3;
        private int _ColumnStartIndex = 2;
        /// <summary>
        /// Each is one past the last used column or row and is set by LoadDateRange and
        /// LoadFlatList. A value of -1 means no grid has been built, and ClearAll and SetMaxArea
        /// check for it. For a 31-day range, dates fill columns 2 to 32 and _MaxColumnIndex becomes
        /// 33.
        /// </summary>
        private int _MaxColumnIndex = -1;
        private int _MaxRowIndex = -1;
        /// <summary>
        /// The range last passed to LoadDateRange. LoadFlatEvent, ShowShiftGenerateForm,
        /// ShowInvoiceForm and the generate button in OnShowCalendar read it through the getters.
        /// </summary>
        private DateTime _StartDate = DateTime.MinValue;
        private DateTime _EndDate = DateTime.MinValue;
        /// <summary>
        /// Defaults only; the constructor replaces all four with colours read from settings.
        /// </summary>
        private Color _PaidBackColor = Color.Yellow;
        private Color _NoKeyBackColor = Color.Red;
        private Color _ShiftInfoBackColor = Color.LightGreen;
        private Color _ShiftPaidBackColor = Color.LightYellow;
        /// <summary>
        /// The last filter passed to RowScan. RowRescan runs it again after the employee pickers
        /// change FlatShowOnlyList.
        /// </summary>
        private Action<long, Cell> _RowScanAction = null;
        /// <summary>
        /// Stored in the Tag of each schedule cell. A test for Tag being CellInfo is how the click,
        /// delete, expense and drawing code tell a booked cell from an empty one. Data is the
        /// FlatSchedule row joined with employee and leave columns.
        /// </summary>
        public class CellInfo
        {
            public DateTime Date;
            public long FlatAutoID = -1;
            public long ShiftTypeAutoID = -1;
            public DataRow Data = null;
            /// <summary>
            /// True when the driver shown in the cell (the alternate if one is set) has an
            /// EmployeeFlat row for this flat. RefreshCellStyle recomputes it on every restyle.
            /// </summary>
            public bool HasKey = false;

            public CellInfo(DateTime pDate, long pFlatAutoID, long pShiftTypeAutoID, DataRow pData, bool pHasKey)
            {
                Date = pDate;
                FlatAutoID = pFlatAutoID;
                ShiftTypeAutoID = pShiftTypeAutoID;
                Data = pData;
                HasKey = pHasKey;
            }
        }
        /// <summary>
        /// The conditions of the last search, without the leading "where", joined with " and ".
        /// They cover flat code, owner, area and the date range. The employee pickers append it so
        /// that their flat lists stay inside the searched range.
        /// </summary>
        private string FilterSql = "";
        /// <summary>
        /// The raw flat search text last passed to LoadFlatList; a local variable with the same
        /// name in that method hides this field.
        /// </summary>
        private string _SearchKey = "";
        /// <summary>
        /// Built by GetCellRelatedInfo from a cell's position alone. When the cell's column is not
        /// a date column or its row has no flat, the defaults stay: DateTime.MinValue, -1 and empty
        /// text.
        /// </summary>
        public class CellRelatedInfo
        {
            public DateTime Date;
            public Int64 FlatAutoID = -1;
            public string FlatCode = "";
            public string Holiday = "";
            public ShiftType Type = ShiftType.Morning;
            public CellRelatedInfo(DateTime pDate, long pFlatAutoID, string pFlatCode, string pHoliday, ShiftType pType)
            {
                Date = pDate;
                FlatAutoID = pFlatAutoID;
                FlatCode = pFlatCode;
                this.Holiday = pHoliday;
                Type = pType;
            }
        }
        /// <summary>
        /// A using-scope wrapper around BeginUpdate and EndUpdate. It ends the update only if it
        /// began one. Nested calls to Lock, such as RefreshRowColumnHighlight inside
        /// RefreshDataRequest, therefore do nothing, and only the outermost scope ends the batch.
        /// </summary>
        public class UpdateLock : IDisposable
        {
            public bool Locked = false;
            public SpreadsheetControl Spreadsheet = null;

            public UpdateLock(SpreadsheetControl pSpreadsheet)
            {
                Spreadsheet = pSpreadsheet;
                if (!Spreadsheet.IsUpdateLocked)
                {
                    Spreadsheet.BeginUpdate();
                    Locked = true;
                }
            }
            public void Dispose()
            {
                if (Locked)
                {
                    Spreadsheet.EndUpdate();
                }
            }
        }
        /// <summary>
        /// Records the top row, left column and active cell when created, and scrolls back and
        /// reselects that cell on Dispose. It restores indices, not records, so after a reload a
        /// different flat may sit at the restored row.
        /// </summary>
        public class Reposition : IDisposable
        {
            private int _TopIndex = 0;
            private int _LeftIndex = 0;
            private int _CurRowIndex = 0;
            private int _CurColumnIndex = 0;
            private SpreadsheetControl _Spreadsheet = null;
            public Reposition(CalendarControl pCalendarControl, SpreadsheetControl pSpreadsheet)
            {
                _TopIndex = pCalendarControl.GetTopRowIndex();
                _LeftIndex = pCalendarControl.GetLeftColumnIndex();
                _CurRowIndex = pSpreadsheet.ActiveCell.RowIndex;
                _CurColumnIndex = pSpreadsheet.ActiveCell.ColumnIndex;
                _Spreadsheet = pSpreadsheet;
            }
            public void Dispose()
            {
                _Spreadsheet.ActiveWorksheet.ScrollTo(_TopIndex, _LeftIndex);
                _Spreadsheet.ActiveWorksheet.Cells[_CurRowIndex, _CurColumnIndex].Select();
            }
        }
        /* ======== PROPERTY =============== */
        public Dictionary<long, int> FlatTotalList = new Dictionary<long, int>();
        /// <summary>
        /// Per-flat flags filled while the search loads schedule rows: FlatHasStatus for any row
        /// with a leave, then FlatHasAlt or FlatHasNoAlt depending on whether that leave row has an
        /// alternate. Only true is stored, so the filters test with ContainsKey, and one flat can
        /// appear in both alternate maps.
        /// </summary>
        public Dictionary<long, bool> FlatHasStatus = new Dictionary<long, bool>();
        public Dictionary<long, bool> FlatHasAlt = new Dictionary<long, bool>();
        public Dictionary<long, bool> FlatHasNoAlt = new Dictionary<long, bool>();
        /// <summary>
        /// When not empty, RowScan hides every flat not listed here; when empty, it places no
        /// restriction. It is filled by the name search in OnShowCalendar, by
        /// aEmployeeList_SelectedIndexChanged and by aEmployeeSearch_KeyDown.
        /// </summary>
        public Dictionary<long, string> FlatShowOnlyList = new Dictionary<long, string>();
        /// <summary>
        /// One FlatEvent per listed flat. LoadFlatList recreates it, LoadFlatEvent loads each entry
        /// for the current range, and RefreshActiveCellDetailInfo binds the active flat's events to
        /// the event grid.
        /// </summary>
        public Dictionary<long, FlatEvent> FlatEventList = new Dictionary<long, FlatEvent>();
        
        /// <summary>
        /// EmployeeFlat rows sorted by employee and flat, loaded once by the constructor. While it
        /// is null, CustomDrawCell skips the key bar.
        /// </summary>
        private DataView _EmployeeFlatDataView = null;
        /// <summary>
        /// Every tagged cell that RefreshCellStyle has seen. RefreshAvailableCell restyles the
        /// whole list when the mode changes, and ClearAll replaces it with an empty list.
        /// </summary>
        private List<Cell> ShiftCellList = new List<Cell>();
        /// <summary>
        /// Starts as ShowPrice; the search handler resets it from the selected filter tab before
        /// any cells are filled.
        /// </summary>
        private CalendarDisplayMode _Mode = CalendarDisplayMode.ShowPrice;

        /// <summary>
        /// Runs the designer setup, turns colour settings into fields, sets the default cell font
        /// and alignment, registers the base styles and loads EmployeeFlat. It does not load leave
        /// styles: LoadLeaveStyle must run before RefreshCellStyle, which looks up styles named
        /// "leave-...".
        /// </summary>
        public CalendarControl()
        {
            InitializeComponent();
            // Autoscaled to a lower font than designed, the 32-px strip shrinks until its pages are
            // 0 px high, and Mono then shows a reselected page at the size it was created with,
            // over the tab headers.
            aFilterTab.MinimumSize = new Size(0, 32);
            this.Loading = false;

            /* ******************************* */
            string _ShiftForeColor = Common.GetSetting("shiftforecolor", "0");
            string _ShiftBackColor = Common.GetSetting("shiftbackcolor", "0");
            Color _Color1 = Color.FromArgb(Convert.ToInt32(_ShiftForeColor));
            Color _Color2 = Color.FromArgb(Convert.ToInt32(_ShiftBackColor));
            string _ShiftPaidBackColor = Common.GetSetting("shiftpaidbackcolor", Color.Yellow.ToArgb().ToString());
            string _ShiftNoKeyBackColor = Common.GetSetting("shiftnokeybackcolor", Color.Red.ToArgb().ToString());
            _PaidBackColor = Color.FromArgb(Convert.ToInt32(_ShiftPaidBackColor));
            _NoKeyBackColor = Color.FromArgb(Convert.ToInt32(_ShiftNoKeyBackColor));
            string _ShiftInfoBackColor = Common.GetSetting("shiftinfobackcolor", Color.LightGreen.ToArgb().ToString());
            string _ShiftAmountBackColor = Common.GetSetting("shiftamountbackcolor", Color.LightYellow.ToArgb().ToString());
            this._ShiftInfoBackColor = Color.FromArgb(Convert.ToInt32(_ShiftInfoBackColor));
            this._ShiftPaidBackColor = Color.FromArgb(Convert.ToInt32(_ShiftAmountBackColor));
            /* ******************************* */
            aToolTipController.Appearance.Font = this.Font;
            // Changing the built-in Normal style gives every cell without its own style the
            // control's font and centred text.
            aMainSpreadsheet.Document.Styles[BuiltInStyleId.Normal].Font.Name = this.Font.Name;
            aMainSpreadsheet.Document.Styles[BuiltInStyleId.Normal].Font.Size = this.Font.Size;
            aMainSpreadsheet.Document.Styles[BuiltInStyleId.Normal].Alignment.Horizontal = SpreadsheetHorizontalAlignment.Center;
            aMainSpreadsheet.Document.Styles[BuiltInStyleId.Normal].Alignment.Vertical = SpreadsheetVerticalAlignment.Center;

            // Freezes panes at row offset 2 and column offset 1, which matches the three header
            // rows and the two label columns.
            aMainSpreadsheet.ActiveWorksheet.FreezePanes(2, 1);
            // Removes the Ctrl+F shortcut from the spreadsheet control.
            aMainSpreadsheet.RemoveShortcutKey(Keys.F, Keys.Control);



            // AddStyle records each style by name in _StyleList, and only named styles there are
            // applied by SetCellInfo. The "Cell" style then has its borders reset to thin black,
            // replacing the grey borders set by AddStyle.
            Style _CellStyle = AddStyle("Cell", _Color1, _Color2,
                        DevExpress.Spreadsheet.SpreadsheetHorizontalAlignment.Center, SpreadsheetFontStyle.Regular);
            _CellStyle.Borders.SetAllBorders(Color.Black, DevExpress.Spreadsheet.BorderLineStyle.Thin);
            AddStyle("ColumnHeader", Color.Black, Color.FromArgb(243, 244, 245), DevExpress.Spreadsheet.SpreadsheetHorizontalAlignment.Center, SpreadsheetFontStyle.Italic);
            AddStyle("RowHeader", Color.Black, Color.FromArgb(243, 244, 245), DevExpress.Spreadsheet.SpreadsheetHorizontalAlignment.Center, SpreadsheetFontStyle.Italic);
            AddStyle("Blank", Color.Black, Color.White, DevExpress.Spreadsheet.SpreadsheetHorizontalAlignment.Center, SpreadsheetFontStyle.Regular, false);
            AddStyle("Disable", Color.White, Color.Black, DevExpress.Spreadsheet.SpreadsheetHorizontalAlignment.Center, SpreadsheetFontStyle.Regular, false);
            AddStyle("Holiday", Color.Red, Color.White, DevExpress.Spreadsheet.SpreadsheetHorizontalAlignment.Center, SpreadsheetFontStyle.Italic, false);

            // Selects the first data cell, column 2 and row 3. FromLTRB takes left, top, right and
            // bottom, so the column comes first.
            aMainSpreadsheet.ActiveWorksheet.SelectedCell = aMainSpreadsheet.ActiveWorksheet.Range.FromLTRB(_ColumnStartIndex, _RowStartIndex, _ColumnStartIndex, _RowStartIndex);

            // Applies the red selection border before the first paint.
            UpdateSkin();
            // Loads EmployeeFlat once here, so later FindEmployeeFlat calls do not see pairs added
            // after the control was built.
            LoadEmployeeFlat();
            /* ========================================================================= */
            aEventGrid.AddColumn("日期", "eve_startdate", 100, typeof(DateTime), DataGridViewContentAlignment.MiddleLeft, Common.DateFormat);
            aEventGrid.AddColumn("事件", "eve_remark", 160, null, DataGridViewContentAlignment.MiddleLeft);
            aEventGrid.AddColumn("司機", "emp_name", 80, null, DataGridViewContentAlignment.MiddleLeft);
        }

        /// <summary>
        /// Sets the spreadsheet skin's ColorSelectionBorder to red and calls UpdateStyleSettings so
        /// the control repaints with it.
        /// </summary>
        private void UpdateSkin()
        {
            DevExpress.Skins.Skin _Skin = DevExpress.Skins.SpreadsheetSkins.GetSkin(aMainSpreadsheet.LookAndFeel);
            _Skin.Colors["ColorSelectionBorder"] = Color.Red;
            aMainSpreadsheet.LookAndFeel.UpdateStyleSettings();
        }

        /// <summary>
        /// Colours the caption by mode, then restyles every cell in ShiftCellList inside a lock and
        /// a Reposition. This runs through the Mode setter, so a mode change takes effect without a
        /// reload.
        /// </summary>
        public void RefreshAvailableCell()
        {
            if (Mode == CalendarDisplayMode.Normal)
                aCaption.BackColor = _ShiftInfoBackColor;
            else if (Mode == CalendarDisplayMode.ShowPrice)
                aCaption.BackColor = _ShiftPaidBackColor;
            using (Lock())
            {
                using (Reposit())
                {
                    ShiftCellList.ForEach(_Cell => { RefreshCellStyle(_Cell); });
                }
            }
        }

        /// <summary>
        /// Registers "leave-normal" and one "leave-&lt;_auto_id&gt;" style per Leave row, e.g.
        /// "leave-5". RefreshCellStyle looks these up by exact name, so this must run before any
        /// schedule cell is styled.
        /// </summary>
        public void LoadLeaveStyle()
        {
            string _ShiftForeColor = Common.GetSetting("shiftforecolor", "0");
            string _ShiftBackColor = Common.GetSetting("shiftbackcolor", "0");
            Color _Color1 = Color.FromArgb(Convert.ToInt32(_ShiftForeColor));
            Color _Color2 = Color.FromArgb(Convert.ToInt32(_ShiftBackColor));
            AddStyle("leave-normal", _Color1, _Color2, DevExpress.Spreadsheet.SpreadsheetHorizontalAlignment.Center, SpreadsheetFontStyle.Regular, true, Color.Black);
            DataTable _Table = Common.DBController.Fill("select * from Leave order by lea_index, lea_name");
            foreach (DataRow _Row in _Table.Rows)
            {
                _Color1 = Color.Black;
                _Color2 = Color.White;
                // A stored colour of 0 means unset, so a leave without colours falls back to black
                // text on white. Any other value is taken as ARGB.
                if (Convert.ToInt32(_Row["lea_backcolor"]) != 0) 
                {
                    _Color2 = Color.FromArgb(Convert.ToInt32(_Row["lea_backcolor"]));
                }
                if (Convert.ToInt32(_Row["lea_forecolor"]) != 0)
                {
                    _Color1 = Color.FromArgb(Convert.ToInt32(_Row["lea_forecolor"]));
                }
                AddStyle("leave-" + Convert.ToInt64(_Row["_auto_id"]), _Color1, _Color2, DevExpress.Spreadsheet.SpreadsheetHorizontalAlignment.Center, SpreadsheetFontStyle.Regular, true, Color.Black);

            }
        }


        /// <summary>
        /// Returns the row index in _EmployeeFlatDataView, or -1 when the employee has no
        /// EmployeeFlat row for the flat. The key order must match the sort, employee id then flat
        /// id.
        /// </summary>
        public int FindEmployeeFlat(long pEmployeeAutoID, long pFlatAutoID)
        {
            return _EmployeeFlatDataView.Find(new object[] { pEmployeeAutoID, pFlatAutoID });
        }
        /// <summary>
        /// Binds the rebuilt employee view and reselects pValue. If that id is no longer in the
        /// list, the combo's Text is empty and the first row of the view is chosen. It then places
        /// the search caption and box where the combo is and hides all three controls.
        /// </summary>
        public void SetEmployeeList(DataView pDataView, long pValue, string pText)
        {
            aEmployeeList.DataSource = pDataView;
            aEmployeeList.SelectedValue = pValue;
            if (string.IsNullOrEmpty(aEmployeeList.Text))
                aEmployeeList.SelectedIndex = 0;

            aEmployeeList.Visible = false;
            aSearchEmployeeCaption.Left = aEmployeeList.Left;
            aSearchEmployeeCaption.Top = aEmployeeList.Top + 2;

            aEmployeeSearch.Left = aSearchEmployeeCaption.Left;
            aEmployeeSearch.Top = aSearchEmployeeCaption.Bottom + 2;

            aSearchEmployeeCaption.Visible = false;
            aEmployeeSearch.Visible = false;
        }

        public DateTime GetStartDate()
        {
            return _StartDate;
        }
        public DateTime GetEndDate()
        {
            return _EndDate;
        }
        public long GetEmployeeAutoID(long pDefault = -1)
        {
            return Common.GetComboID(aEmployeeList, pDefault);
        }
        public string GetEmployeeName()
        {
            return aEmployeeList.Text;
        }
        public string GetEmployeeNameSearch()
        {
            return aEmployeeSearch.Text;
        }
        /// <summary>
        /// Top row of the scrollable part, or 0 when the control has no visible unfrozen range yet.
        /// Reposition relies on it.
        /// </summary>
        public int GetTopRowIndex()
        {
            if (aMainSpreadsheet.VisibleUnfrozenRange != null)
                return aMainSpreadsheet.VisibleUnfrozenRange.TopRowIndex;
            else
                return 0;
        }
        public int GetLeftColumnIndex()
        {
            if (aMainSpreadsheet.VisibleUnfrozenRange != null)
                return aMainSpreadsheet.VisibleUnfrozenRange.LeftColumnIndex;
            else
                return 0;
        }
        /// <summary>
        /// False means only the grid panel is shown. When the panel is hidden, a click on a booked
        /// cell in Normal mode opens ShowShiftDetailForm instead.
        /// </summary>
        public bool ShowDetailPanel
        {
            get
            {
                return aMainSplit.PanelVisibility != SplitPanelVisibility.Panel1;
            }
            set
            {
                aMainSplit.PanelVisibility = value ? SplitPanelVisibility.Both: SplitPanelVisibility.Panel1;
            }
        }
        /* ******************************************************* */
        public static void OnShowCalendar(object sender, memdb.controls.ButtonClickArgs e)
        {
            // Builds the calendar dialog: the calendar, a search panel whose OnSearch reloads
            // everything, and the function buttons. _LastFlatCode carries the flat code of the
            // last search, so that a data refresh repeats the same search.
            CalendarControl _Calendar;
            string _LastFlatCode = "";
            EventHandler<memdb.controls.ButtonClickArgs> _OnButtonClick = null;
            CalendarSearchPanel _SearchPanel = new CalendarSearchPanel();
            using(memdb.controls.editform _ListForm = new memdb.controls.editform())
            {
                _ListForm.Width = 980;
                _ListForm.Height = 680;
                _ListForm.ButtonPanelDockStyle = DockStyle.Top;
                _ListForm.Text = ((memdb.controls.button)sender).Caption;
                
                // The order matters: leave styles and statuses are loaded, and the detail panel is
                // set read-only, before the first search fills any cells.
                _Calendar = new CalendarControl();
                _Calendar.LoadLeaveStyle();
                _Calendar.SetDetailReadonly(true);
                _Calendar.LoadLeaveStatus();
                // RefreshDataRequest arrives here. Restoring the last flat code before
                // PerformSearch makes the reload repeat the previous search, not whatever is now
                // typed in the panel.
                _Calendar.OnRefreshDataRequest += (sender2, e2) =>
                {
                    _SearchPanel.FlatCode = _LastFlatCode;
                    _SearchPanel.PerformSearch();
                };
                _SearchPanel.OnSearch += (sender2, e2) =>
                {
                    DateTime _StartDate, _EndDate;
                    List<string> _WhereList;
                    long _EmpAutoID;
                    string _EmpName;
                    string _FlatSql;
                    DataTable _FlatTable;
                    string _SearchKey;
                    DataTable _Table;
                    string _Sql;
                    Dictionary<long, string> _EmployeeFlatFilterList;
                    bool _IsNoEmployeeFilter;

                    /* ****************** 建立表格 */
                    DataTable _EmployeeTable;
                    DataView _EmployeeDataView;

                    // Loading makes the filter-tab and employee handlers return at once while the
                    // controls are refilled; it is cleared at the end of the handler.
                    _Calendar.Loading = true;
                    _LastFlatCode = _SearchPanel.FlatCode;
                    _ListForm.Cursor = Cursors.WaitCursor;

                    /* **************************** */
                    _StartDate = new DateTime(_SearchPanel.Year, _SearchPanel.Month, 1);
                    _EndDate = _StartDate.AddMonths(1).AddDays(-1);

                    // A reversed range collapses to the start date alone. A span over 30 days is
                    // cut to start plus 30 days, so the grid never has more than 31 date columns.
                    if (_SearchPanel.IsDateOption)
                    {
                        _StartDate = _SearchPanel.StartDate.Date;
                        _EndDate = _SearchPanel.EndDate.Date;
                        if (_StartDate > _EndDate)
                        {
                            _EndDate = _StartDate;
                        }
                        if (_EndDate.Subtract(_StartDate).TotalDays > 30)
                        {
                            Common.ShowMessage("日期範圍過大！", MessageType.Alert);
                            _EndDate = _StartDate.AddDays(30);
                        }
                    }

                    // An empty map means no employee filter. When the panel reports one, only
                    // flats listed in GetEmployeeFlatList survive the last step of the RowScan
                    // filter.
                    _EmployeeFlatFilterList = new Dictionary<long,string>();
                    _IsNoEmployeeFilter = _SearchPanel.IsNoEmployeeFilter();
                    if (!_IsNoEmployeeFilter)
                        _EmployeeFlatFilterList = _SearchPanel.GetEmployeeFlatList();
                    using (_Calendar.Lock())
                    {
                        // The order is required: ClearAll resets maps and cells, Mode must be set
                        // before cells are styled, and LoadDateRange fills _ColumnDateRef and
                        // _MaxColumnIndex, which LoadFlatList needs for its bottom borders.
                        _Calendar.ClearAll();
                        _Calendar.Mode = _Calendar.GetDisplayMode();
                        _Calendar.LoadDateRange(_StartDate, _EndDate);
                        // LoadFlatList returns, for each listed flat, the number of enabled shift
                        // types. Quotes are removed from the flat code before it is passed.
                        if (string.IsNullOrEmpty(_SearchPanel.FlatCode))
                            _Calendar.FlatTotalList = _Calendar.LoadFlatList("", _SearchPanel.OwnerAutoID, _SearchPanel.AreaAutoID);
                        else
                            _Calendar.FlatTotalList = _Calendar.LoadFlatList(_SearchPanel.FlatCode.Replace("'", ""),
                                _SearchPanel.OwnerAutoID, _SearchPanel.AreaAutoID);
                        // TotalDays for a 31-day range is 30, so _DaysCount is 31. A flat with 2
                        // enabled shifts then needs 62 filled slots. The list is copied with
                        // ToList so that values can be changed while iterating.
                        int _DaysCount = Convert.ToInt32(_EndDate.Subtract(_StartDate).TotalDays) + 1;
                        if (_DaysCount >= 1)
                        {
                            _Calendar.FlatTotalList.ToList().ForEach(_Flat =>
                            {
                                _Calendar.FlatTotalList[_Flat.Key] = _Calendar.FlatTotalList[_Flat.Key] * _DaysCount;
                            });
                        }
                        // LoadHoliday needs _ColumnDateRef to place holiday names. SetMaxArea
                        // limits the display area to the built grid before it is scrolled to
                        // today's date from the database clock.
                        _Calendar.LoadHoliday();
                        _Calendar.SetMaxArea();
                        _Calendar.ScrollToDate(Common.DBController.GetSystemDateTime().Date);

                        // These conditions form both the schedule query below and FilterSql. The
                        // end bound is exclusive and set to the day after the end date, so records
                        // on the last day are included whatever their time.
                        _WhereList = new List<string>();
                        if (!string.IsNullOrEmpty(_SearchPanel.FlatCode))
                        {
                            _WhereList.Add(string.Format(" flat_code like '%{0}%'", 
                                Common.ReplaceSqlQuote(_SearchPanel.FlatCode)));
                        }
                        if (_SearchPanel.OwnerAutoID > 0)
                            _WhereList.Add(string.Format(" Flat.flat_own_auto_id = {0}", _SearchPanel.OwnerAutoID));
                        if (_SearchPanel.AreaAutoID > 0)
                            _WhereList.Add(string.Format(" Flat.flat_lst_auto_id = {0}", _SearchPanel.AreaAutoID));
                        _WhereList.Add(string.Format(" fls_datetime >= '{0}' and fls_datetime < '{1}'",
                            _StartDate.ToString("yyyy/MM/dd"),
                            _EndDate.AddDays(1).ToString("yyyy/MM/dd")));
                        // The current selection is read before the employee list is rebuilt, so
                        // SetEmployeeList can reselect the same driver.
                        _EmpAutoID = _Calendar.GetEmployeeAutoID();
                        _EmpName = _Calendar.GetEmployeeName();
                        _Calendar.FilterSql = string.Join(" and ", _WhereList.ToArray());
                        _Calendar.FlatShowOnlyList.Clear();

                        // A non-empty search name lists every flat in the range with a record
                        // whose main or alternate driver's emp_name or emp_othername contains the
                        // text. That list fills FlatShowOnlyList, which the RowScan filter
                        // applies.
                        _EmpName = _Calendar.GetEmployeeNameSearch();
                        if (!string.IsNullOrEmpty(_EmpName))
                        {
                            _FlatSql = 
                                @"select distinct Flat._auto_id, Flat.flat_code from FlatSchedule
                                                                                inner join Flat on Flat._auto_id = FlatSchedule.fls_flat_auto_id
                                                                                left join Employee on Employee._auto_id = FlatSchedule.fls_emp_auto_id
                                                                                left join Employee EmployeeAlt on EmployeeAlt._auto_id = FlatSchedule.fls_alt_auto_id
                                                                                where (Employee.emp_name like '%{0}%' or EmployeeAlt.emp_name like '%{0}%' or Employee.emp_othername like '%{0}%' or EmployeeAlt.emp_othername like '%{0}%')"
                                .FormatThis(Common.ReplaceSqlQuote(_EmpName));
                            _FlatSql = _FlatSql + " and " + _Calendar.FilterSql;
                            _FlatTable = Common.DBController.Fill(_FlatSql);
                            if (_FlatTable.Rows.Count > 0)
                            {
                                foreach (DataRow _Row in _FlatTable.Rows)
                                {
                                    _Calendar.FlatShowOnlyList[Convert.ToInt64(_Row["_auto_id"])] = _Row["flat_code"].ToString();
                                }
                            }
                        }

                        /* *** 編更日期 */
                        _SearchKey = " where " + string.Join(" and ", _WhereList.ToArray());

                        // One row per schedule record, joined with the main driver, the alternate
                        // (AltEmployee, columns prefixed alt_), the flat code and the leave's
                        // name, colours and lea_needalt. RefreshCellStyle and GetCellEmployee read
                        // these column names.
                        _Sql = @"select FlatSchedule.*
                                                                    , [Flat].flat_code
                                                                    , Employee.emp_name, Employee.emp_tel1, Employee.emp_tel2, Employee.emp_tel3, Employee.emp_remark
                                                                    , AltEmployee.emp_name as alt_emp_name
                                                                    , AltEmployee.emp_tel1 as alt_emp_tel1
                                                                    , AltEmployee.emp_tel2 as alt_emp_tel2
                                                                    , AltEmployee.emp_tel3 as alt_emp_tel3
                                                                    , AltEmployee.emp_remark as alt_emp_remark
                                                                    , Employee.emp_othername, Employee.emp_othername2
                                                                    , AltEmployee.emp_othername as alt_emp_othername
                                                                    , AltEmployee.emp_othername2 as alt_emp_othername2
                                                                    , Leave.lea_name, lea_forecolor, lea_backcolor, lea_letter
                                                                    , Leave.lea_needalt
                                                                    from FlatSchedule
                                                                    left join Employee on FlatSchedule.fls_emp_auto_id = Employee._auto_id
                                                                    left join [Flat] on FlatSchedule.fls_flat_auto_id = Flat._auto_id
                                                                    left join [Leave] on FlatSchedule.fls_lea_auto_id = Leave._auto_id
                                                                    left join [Employee] AltEmployee on FlatSchedule.fls_alt_auto_id = AltEmployee._auto_id
                                                                    {0}
                                                                    ".FormatThis(_SearchKey);

                        /* ****************** 建立表格 */
                        _EmployeeTable = new DataTable();
                        // The employee view is sorted on _auto_id while rows are added, so Find
                        // can skip duplicates. Row -1 is added first as the entry for all drivers.
                        _EmployeeTable.Columns.Add("_auto_id", typeof(long));
                        _EmployeeTable.Columns.Add("emp_name", typeof(string));
                        _EmployeeDataView = new DataView(_EmployeeTable);
                        _EmployeeDataView.Sort = "_auto_id";
                        /* *** 加入所有傭員 */
                        _EmployeeTable.Rows.Add(new object[] { -1, "[所有司機]" });
                        /* ************************ */
                        _Table = Common.DBController.Fill(_Sql);
                        // Each record is placed on its flat and shift row at its date column,
                        // updates the flat's counters and flags, and adds its drivers to the
                        // employee list.
                        foreach (DataRow _Row in _Table.Rows)
                        {
                            long _FlatAutoID = Convert.ToInt64(_Row["fls_flat_auto_id"]);
                            long _ShiftAutoID = Convert.ToInt64(_Row["fls_sht_auto_id"]);
                            long _EmployeeAutoID = Convert.ToInt64(_Row["fls_emp_auto_id"]);
                            long _AltEmployeeAutoID = Convert.ToInt64(_Row["fls_alt_auto_id"]);
                            DateTime _Date = Convert.ToDateTime(_Row["fls_datetime"]);
                            
                            // A leave needs an alternate when lea_needalt is 1 or more; a null
                            // counts as not needed.
                            bool _NeedAlt = false;
                            if (!_Row.IsNull("lea_needalt"))
                            {
                                if (!(Convert.ToInt32(_Row["lea_needalt"]) < 1))
                                {
                                    _NeedAlt = true;
                                }
                            }
                            // Returns null when the flat is not in the grid or the date is outside
                            // the columns. Such records skip the counting below but still add
                            // their drivers to the employee list.
                            Cell _Cell = _Calendar.SetCellInfo(_FlatAutoID, _ShiftAutoID, _Date, _Row["emp_name"].ToString(), "Cell");
                            if (_Cell != null)
                            {
                                // Only records with a leave (fls_lea_auto_id > 0) set the status
                                // flags used by the leave filters.
                                if (Convert.ToInt64(_Row["fls_lea_auto_id"]) > 0)
                                {
                                    _Calendar.FlatHasStatus[_FlatAutoID] = true;
                                    if (Convert.ToInt64(_Row["fls_alt_auto_id"]) > 0)
                                    {
                                        _Calendar.FlatHasAlt[_FlatAutoID] = true;
                                    }
                                    else
                                    {
                                        _Calendar.FlatHasNoAlt[_FlatAutoID] = true;
                                    }
                                }
                                /* *** 統計缺期 */
                                if (_Calendar.FlatTotalList.ContainsKey(_FlatAutoID))
                                {
                                    /* **有請假，但有補更期，就當成沒有缺更期 */
                                    if (_NeedAlt && _AltEmployeeAutoID <= -1) 
                                    {
                                        
                                    }
                                    else
                                    {
                                        // Each record fills one slot unless its leave needs an
                                        // alternate and none is set. With 62 slots and 61 filled
                                        // records, 1 remains and the flat counts as not fully
                                        // scheduled.
                                        _Calendar.FlatTotalList[_FlatAutoID] = _Calendar.FlatTotalList[_FlatAutoID] - 1;
                                    }
                                }
                                
                                // The key check uses the alternate driver when there is one, as
                                // RefreshCellStyle does.
                                bool _HasEmployeeKey = false;
                                if (_AltEmployeeAutoID > 0)
                                    _HasEmployeeKey = _Calendar.FindEmployeeFlat(_AltEmployeeAutoID, _FlatAutoID) >= 0;
                                else
                                    _HasEmployeeKey = _Calendar.FindEmployeeFlat(_EmployeeAutoID, _FlatAutoID) >= 0;
                                /* ******* */
                                _Cell.Tag = new CellInfo(_Date, _FlatAutoID, _ShiftAutoID, _Row, _HasEmployeeKey);
                                _Calendar.RefreshCellStyle(_Cell);
                            }
                            /* **************** */
                            if(_EmployeeDataView.Find(_EmployeeAutoID) < 0) 
                            {
                                // The main driver is added even when the id is -1 or the name is
                                // empty, as long as that id is not in the list yet.
                                _EmployeeTable.Rows.Add(new object[] { _EmployeeAutoID, _Row["emp_name"].ToString() });
                            }
                            if (_AltEmployeeAutoID > 0 && _EmployeeDataView.Find(_AltEmployeeAutoID) < 0) 
                            {
                                _EmployeeTable.Rows.Add(new object[] { _AltEmployeeAutoID, _Row["alt_emp_name"].ToString() });
                            }
                        }
                        // Sorting by name is done only after all Find calls, because DataView.Find
                        // searches on the current sort key.
                        _EmployeeDataView.Sort = "emp_name";
                        _Calendar.SetEmployeeList(_EmployeeDataView, _EmpAutoID, _EmpName);
                        // Runs once per flat row. Each row is first shown, then the filters run in
                        // order, and each later filter looks only at rows still visible. The same
                        // lambda is kept for RowRescan, so it reads the maps at the time it runs,
                        // and the employee pickers' changes to FlatShowOnlyList take effect.
                        _Calendar.RowScan((_FlatAutoID, _Cell) =>
                        {
                            _Cell.Worksheet.Rows[_Cell.RowIndex].Visible = true;
                            /* *** 缺更期 */
                            if (_SearchPanel.ScheduleType != CalendarSearchPanel.FullScheduleType.All)
                            {
                                // A remaining slot count of 0 or less means fully scheduled.
                                // NoScheduleOnly hides those rows, and FullScheduleOnly hides
                                // flats that still have slots open. Flats missing from
                                // FlatTotalList are not filtered here.
                                if (_Calendar.FlatTotalList.ContainsKey(_FlatAutoID))
                                {
                                    if (_Calendar.FlatTotalList[_FlatAutoID] <= 0)
                                    {
                                        if (_SearchPanel.ScheduleType == CalendarSearchPanel.FullScheduleType.NoScheduleOnly)
                                        {
                                            _Cell.Worksheet.Rows[_Cell.RowIndex].Visible = false;
                                        }
                                    }
                                    else
                                    {
                                        if (_SearchPanel.ScheduleType == CalendarSearchPanel.FullScheduleType.FullScheduleOnly)
                                        {
                                            _Cell.Worksheet.Rows[_Cell.RowIndex].Visible = false;
                                        }
                                    }
                                }
                            }
                            /* *** VOID */
                            if (_Cell.Worksheet.Rows[_Cell.RowIndex].Visible)
                            {
                                // Void state comes from _VoidList, built by LoadFlatList from
                                // flat_void.
                                switch (_SearchPanel.Void)
                                {
                                    case CalendarSearchPanel.VoidType.All:
                                        break;
                                    case CalendarSearchPanel.VoidType.NoVoid:
                                        if (_Calendar.IsVoidFlat(_FlatAutoID))
                                        {
                                            _Cell.Worksheet.Rows[_Cell.RowIndex].Visible = false;
                                        }
                                        break;
                                    case CalendarSearchPanel.VoidType.VoidOnly:
                                        if (!_Calendar.IsVoidFlat(_FlatAutoID))
                                        {
                                            _Cell.Worksheet.Rows[_Cell.RowIndex].Visible = false;
                                        }
                                        break;
                                }
                            }
                            /* *** 請假狀況 */
                            if (_Cell.Worksheet.Rows[_Cell.RowIndex].Visible)
                            {
                                // LeaveAll keeps flats with any leave. LeaveHasAlt keeps flats
                                // with a leave that has an alternate, and LeaveNoAlt keeps flats
                                // with a leave that has none. Because both flags can be set, one
                                // flat can pass both of the last two.
                                bool _Filter = false;
                                switch (_SearchPanel.StatusType)
                                {
                                    case CalendarSearchPanel.StatusSearchType.All:
                                        break;
                                    case CalendarSearchPanel.StatusSearchType.LeaveAll:
                                        if (!_Calendar.FlatHasStatus.ContainsKey(_FlatAutoID))
                                        {
                                            _Filter = true;
                                        }
                                        break;
                                    case CalendarSearchPanel.StatusSearchType.LeaveHasAlt:
                                        if (_Calendar.FlatHasStatus.ContainsKey(_FlatAutoID) && _Calendar.FlatHasAlt.ContainsKey(_FlatAutoID))
                                        {

                                        }
                                        else
                                        {
                                            _Filter = true;
                                        }
                                        break;
                                    case CalendarSearchPanel.StatusSearchType.LeaveNoAlt:
                                        if (_Calendar.FlatHasStatus.ContainsKey(_FlatAutoID) && _Calendar.FlatHasNoAlt.ContainsKey(_FlatAutoID))
                                        {

                                        }
                                        else
                                        {
                                            _Filter = true;
                                        }
                                        break;
                                }
                                if (_Filter)
                                {
                                    _Cell.Worksheet.Rows[_Cell.RowIndex].Visible = false;
                                }
                                // The name or employee restriction is applied only when
                                // FlatShowOnlyList has entries.
                                if (_Cell.Worksheet.Rows[_Cell.RowIndex].Visible && _Calendar.FlatShowOnlyList.Count > 0)
                                {
                                    if (!_Calendar.FlatShowOnlyList.ContainsKey(_FlatAutoID))
                                    {
                                        _Cell.Worksheet.Rows[_Cell.RowIndex].Visible = false;
                                    }
                                }
                            }
                            /* *** 傭員條件過濾 */
                            if (!_IsNoEmployeeFilter)
                            {
                                // This filter runs only when the panel has an employee filter, and
                                // hides flats missing from its flat list.
                                if (_Cell.Worksheet.Rows[_Cell.RowIndex].Visible)
                                {
                                    if (!_EmployeeFlatFilterList.ContainsKey(_FlatAutoID))
                                    {
                                        _Cell.Worksheet.Rows[_Cell.RowIndex].Visible = false;
                                    }
                                }
                            }
                        });
                        // Column 1 is fitted to the shift names, and column 0 is set to a fixed
                        // width.
                        _Calendar.AutoFitColumn();
                        // Events are written after the schedule pass, so event text replaces any
                        // value already in that date's Special row. LoadFlatList recreated
                        // FlatEventList, so this call must follow it.
                        _Calendar.LoadFlatEvent();
                    }
                    // These steps run after the lock is released, so the highlight borders and the
                    // navigator date are drawn on the rebuilt grid.
                    _ListForm.Cursor = Cursors.Default;
                    _Calendar.Focus();
                    _Calendar.RefreshRowColumnHighlight();
                    _Calendar.SetCalendarDate(_StartDate.Date);
                    _Calendar.Loading = false;
                };
                // Runs the first search before the dialog opens, so the grid already holds data
                // when shown.
                _SearchPanel.PerformSearch();
                /* ************************************** */
                _ListForm.AddButton("編更", "add", Keys.F2, true, (sender2, e2) =>
                {
                    // After generating shifts for the current range, the grid reloads through
                    // RefreshDataRequest. The last argument of each AddButton call is the result
                    // of Common.CheckUserKey for the matching key.
                    bool _Refreshed = ShiftGenerateControl.OnShowGenerateForm("更期產生", -1, "", _Calendar.GetStartDate(), _Calendar.GetEndDate(), false, false, false);
                    if (_Refreshed)
                    {
                        _Calendar.RefreshDataRequest();
                    }
                }, null, Common.CheckUserKey("shift-add"));
                _ListForm.AddButton("應收", "money", Keys.F5, true, (sender2, e2) =>
                {
                    _Calendar.ShowInvoiceForm();
                }, null, Common.CheckUserKey("shift-invoice"));
                _ListForm.AddButton("加費用", "money", Keys.F6, true, (sender2, e2) =>
                {
                    _Calendar.ShowExpenseForm();
                }, null, Common.CheckUserKey("shift-expense"));
                _ListForm.AddButton("刪除", "delete", Keys.F7, true, (sender2, e2) =>
                {
                    _Calendar.ShowDeleteShift();
                }, null, Common.CheckUserKey("shift-delete"));
                _ListForm.AddButton("縮放搜尋", "light", Keys.F10, true, (sender2, e2) =>
                {
                    // Toggles the search panel and gives focus back to the calendar.
                    _ListForm.SearchPanelVisible = !_ListForm.SearchPanelVisible;
                    _Calendar.Focus();
                }, null, true);
                _ListForm.AddButton("縮放詳細", "light", Keys.F11, true, (sender2, e2) =>
                {
                    _Calendar.ShowDetailPanel = !_Calendar.ShowDetailPanel;
                }, null, true);
                _ListForm.AddButton("說明", "help", Keys.F1);
                // The close handler is also stored in _OnButtonClick as part of the assignment.
                _ListForm.AddButton("關閉", "cancel", Keys.F12, true, _OnButtonClick = (sender2, e2) =>
                {
                    _ListForm.Close();
                });
                _ListForm.RefreshButton();
                /* ************************** */
                _ListForm.AddContent(_Calendar, false);
                _ListForm.AddSearch(_SearchPanel);
                _ListForm.WindowState = FormWindowState.Maximized;
                _ListForm.ShowDialog();
            }
        }

        /// <summary>
        /// Use in a using block. Nested calls are harmless because UpdateLock ends the update only
        /// if it began it.
        /// </summary>
        public UpdateLock Lock()
        {
            return new UpdateLock(aMainSpreadsheet);
        }
        /// <summary>
        /// Use in a using block around work that reloads or restyles cells, so the view returns to
        /// the same scroll position and active cell.
        /// </summary>
        public Reposition Reposit()
        {
            return new Reposition(this, aMainSpreadsheet);
        }
        public void LoadLeaveStatus()
        {
            aShiftDetail.LoadStatus();
        }
        public void SetDetailReadonly(bool pReadonly)
        {
            aShiftDetail.SetReadonly(pReadonly);
        }
        /// <summary>
        /// The public maps are replaced, not cleared, so a caller holding the old dictionaries
        /// keeps the old data. The sheet is cleared only when a grid exists. The top-left corner,
        /// columns 0 to 1 and rows 0 to 2, is merged again. _VoidList and FlatEventList are reset
        /// later by LoadFlatList.
        /// </summary>
        public void ClearAll()
        {
            FlatTotalList = new Dictionary<long, int>();
            FlatHasStatus = new Dictionary<long, bool>();
            FlatHasAlt = new Dictionary<long, bool>();
            FlatHasNoAlt = new Dictionary<long, bool>();
            FlatShowOnlyList = new Dictionary<long, string>();
            ShiftCellList = new List<Cell>();

            _ColumnDateRef.Clear();
            _RowDataRef.Clear();
            _AltList.Clear();
            _PaidList.Clear();
            if (_MaxColumnIndex >= 0 && _MaxRowIndex >= 0)
            {
                using (new UpdateLock(aMainSpreadsheet))
                {
                    aMainSpreadsheet.ActiveWorksheet.ScrollToColumn(0);
                    aMainSpreadsheet.ActiveWorksheet.ScrollToRow(0);
                    aMainSpreadsheet.ActiveWorksheet.SelectedCell = aMainSpreadsheet.ActiveWorksheet.Range.FromLTRB(0, 0, 
                        0, 
                        0);
                    // Clears values and formatting from cell (0,0) to the stored maxima, which
                    // covers the header rows, label columns and every date column used before.
                    Range _Range = aMainSpreadsheet.ActiveWorksheet.Range.FromLTRB(0, 0, _MaxColumnIndex, _MaxRowIndex);
                    _Range.Clear();
                }
            }
            _MaxColumnIndex = -1;
            _MaxRowIndex = -1;
            aMainSpreadsheet.ActiveWorksheet.MergeCells(aMainSpreadsheet.ActiveWorksheet.Range.FromLTRB(0, 0, 1, 2));
        }
        /// <summary>
        /// Works from position only: the date comes from the column through _ColumnDateRef, the
        /// holiday text from row 2, the flat from the top cell of the merged flat range in column
        /// 0, and the type from the Tag of column 1.
        /// </summary>
        public CellRelatedInfo GetCellRelatedInfo(DevExpress.Spreadsheet.Cell pCell)
        {
            CellRelatedInfo _Related = new CellRelatedInfo(DateTime.MinValue, -1, "", "", ShiftType.Morning);
            var _DataItem = _ColumnDateRef.Where(_Item => _Item.Value == pCell.ColumnIndex);
            if (_DataItem.Count() > 0)
            {
                _Related.Date = _DataItem.First().Key;
                _Related.Holiday = aMainSpreadsheet.ActiveWorksheet.GetCellValue(pCell.ColumnIndex, _RowRemarkIndex).ToString();
            }

            Cell _FlatCell = aMainSpreadsheet.ActiveWorksheet.Cells[pCell.RowIndex, _ColumnFlatIndex];
            Cell _ShiftTypeCell = aMainSpreadsheet.ActiveWorksheet.Cells[pCell.RowIndex, _ColumnShiftTypeIndex];
            _FlatCell = GetMergedCell(_FlatCell);
            if (_FlatCell.Tag is Int64)
            {
                _Related.FlatAutoID = Convert.ToInt64(_FlatCell.Tag);
                _Related.FlatCode = _FlatCell.Value.ToString();
            }
            // A row without a shift-type tag converts to 0 and is cast to ShiftType unchanged.
            int _ShiftType = Convert.ToInt32(_ShiftTypeCell.Tag);
            _Related.Type = (ShiftType)_ShiftType;
            return _Related;
        }
        /// <summary>
        /// Reverse lookup in _ColumnDateRef; returns DateTime.MinValue for a column that holds no
        /// date, which ShowShiftGenerateForm checks.
        /// </summary>
        public DateTime GetDate(int pColumnIndex)
        {
            var _DataItems = _ColumnDateRef.Where(_Item => _Item.Value == pColumnIndex);
            if (_DataItems.Count() > 0)
                return _DataItems.First().Key;
            else
                return DateTime.MinValue;
        }
        /// <summary>
        /// Returns -1 when the pair has no row, e.g. a shift type that did not exist when
        /// LoadFlatList ran.
        /// </summary>
        public int GetRowIndex(long pFlatAutoID, long pShiftAutoID)
        {
            int _RowIndex = -1;
            string _Key = string.Format("{0}.{1}", pFlatAutoID, pShiftAutoID);
            if (_RowDataRef.ContainsKey(_Key))
            {
                _RowIndex = _RowDataRef[_Key];
            }
            return _RowIndex;
        }
        /// <summary>
        /// A repeated pair overwrites the earlier row.
        /// </summary>
        public void SetRowIndex(long pFlatAutoID, long pShiftAutoID, int pRowIndex)
        {
            string _Key = string.Format("{0}.{1}", pFlatAutoID, pShiftAutoID);
            _RowDataRef[_Key] = pRowIndex;
        }
        /// <summary>
        /// When the date is in the grid, scrolls to its column and selects the cell on pRowIndex,
        /// or on row 3 when none is given. Otherwise it goes to the first data cell. Either way the
        /// detail panel is reloaded for the new selection.
        /// </summary>
        public void ScrollToDate(DateTime pDate, int pRowIndex = -1)
        {
            if (_ColumnDateRef.ContainsKey(pDate.Date))
            {
                int _ColumnIndex = _ColumnDateRef[pDate.Date];
                int _RowIndex = _RowStartIndex;
                aMainSpreadsheet.ActiveWorksheet.ScrollToColumn(_ColumnIndex);
                if (pRowIndex >= 0)
                {
                    _RowIndex = pRowIndex;
                }
                aMainSpreadsheet.ActiveWorksheet.SelectedCell = aMainSpreadsheet.ActiveWorksheet.Range.FromLTRB(
                    _ColumnIndex,
                    _RowIndex,
                    _ColumnIndex,
                    _RowIndex);
            }
            else
            {
                aMainSpreadsheet.ActiveWorksheet.ScrollToColumn(_ColumnStartIndex);
                aMainSpreadsheet.ActiveWorksheet.ScrollToRow(_RowStartIndex);
                aMainSpreadsheet.ActiveWorksheet.SelectedCell = aMainSpreadsheet.ActiveWorksheet.Range.FromLTRB(
                    _ColumnStartIndex,
                    _RowStartIndex,
                    _ColumnStartIndex,
                    _RowStartIndex);
            }
            RefreshActiveCellDetailInfo();
        }
        /// <summary>
        /// Recolours the whole date column; does nothing when the date is not in the grid.
        /// </summary>
        public void SetColumnStyle(DateTime pDate, Color pForeColor, Color pBackColor, Color pBorderColor)
        {
            if (_ColumnDateRef.ContainsKey(pDate.Date))
            {
                int _ColumnIndex = _ColumnDateRef[pDate.Date];
                int _RowIndex = aMainSpreadsheet.ActiveCell.RowIndex;
                aMainSpreadsheet.ActiveWorksheet.Columns[_ColumnIndex].Font.Color = pForeColor;
                aMainSpreadsheet.ActiveWorksheet.Columns[_ColumnIndex].FillColor = pBackColor;
                aMainSpreadsheet.ActiveWorksheet.Columns[_ColumnIndex].Borders.SetAllBorders(pBorderColor, BorderLineStyle.Thin);
            }
        }
        /// <summary>
        /// Sunday is always a holiday. Other days count only if a Holiday row has that exact date,
        /// found through the hol_date sort.
        /// </summary>
        public bool IsHoliday(DateTime pDate)
        {
            bool _Result = false;
            if (pDate.DayOfWeek == DayOfWeek.Sunday)
            {
                _Result = true;
            }
            else if (_HolidayDataView != null)
            {
                _Result = _HolidayDataView.Find(pDate.Date) >= 0;
            }
            return _Result;
        }
        /// <summary>
        /// Reads every Holiday row. Only dates in the current grid get their name in row 2 and a
        /// red font on the whole column, so this must follow LoadDateRange.
        /// </summary>
        public void LoadHoliday()
        {

            using (new UpdateLock(aMainSpreadsheet))
            {
                DataTable _Holiday = Common.DBController.Fill("select * from Holiday");
                _HolidayDataView = new DataView(_Holiday);
                _HolidayDataView.Sort = "hol_date";
                foreach (DataRow _Row in _Holiday.Rows)
                {
                    DateTime _Date = Convert.ToDateTime(_Row["hol_date"]);
                    if (_ColumnDateRef.ContainsKey(_Date.Date))
                    {
                        Cell _CellRemark = aMainSpreadsheet.ActiveWorksheet[_RowRemarkIndex, _ColumnDateRef[_Date.Date]];
                        _CellRemark.Value = _Row["hol_name"].ToString();
                        _CellRemark.Alignment.Horizontal = DevExpress.Spreadsheet.SpreadsheetHorizontalAlignment.Center;
                        aMainSpreadsheet.ActiveWorksheet.Columns[_CellRemark.ColumnIndex].Font.Color = Color.Red;
                        aMainSpreadsheet.ActiveWorksheet.Columns[_CellRemark.ColumnIndex].Alignment.Horizontal = DevExpress.Spreadsheet.SpreadsheetHorizontalAlignment.Center;
                        aMainSpreadsheet.ActiveWorksheet.Columns[_CellRemark.ColumnIndex].Alignment.Vertical = DevExpress.Spreadsheet.SpreadsheetVerticalAlignment.Center;
                        aMainSpreadsheet.ActiveWorksheet.Columns[_CellRemark.ColumnIndex].Font.Name = this.Font.Name;
                        aMainSpreadsheet.ActiveWorksheet.Columns[_CellRemark.ColumnIndex].Font.Size = this.Font.Size;
                    }
                }
            }
        }

        /// <summary>
        /// The sort order sets the key order for FindEmployeeFlat: employee id, then flat id.
        /// </summary>
        private void LoadEmployeeFlat()
        {
            string _Sql = "select EmployeeFlat.* from EmployeeFlat";
            DataTable _Table = Common.DBController.Fill(_Sql);
            _EmployeeFlatDataView = new DataView(_Table);
            _EmployeeFlatDataView.Sort = "emf_emp_auto_id, emf_flat_auto_id";
        }
        /// <summary>
        /// For each listed flat, loads its events for the current range and writes each event's
        /// remark into the flat's Special row at the event date, with the event's own colours. It
        /// needs _StartDate, the row map and a fresh FlatEventList, so it follows LoadDateRange and
        /// LoadFlatList.
        /// </summary>
        public void LoadFlatEvent()
        {
            using (Lock())
            {
                foreach (long _FlatAutoID in FlatEventList.Keys)
                {
                    FlatEventList[_FlatAutoID].StartDate = _StartDate;
                    FlatEventList[_FlatAutoID].EndDate = _EndDate;
                    FlatEventList[_FlatAutoID].LoadFlat();
                    foreach (DataRowView _Row in FlatEventList[_FlatAutoID].EventDataView)
                    {
                        DateTime _EventDate = Convert.ToDateTime(_Row["eve_startdate"]);
                        Color _ForeColor = Color.FromArgb(Convert.ToInt32(_Row["eve_forecolor"]));
                        Color _BackColor = Color.FromArgb(Convert.ToInt32(_Row["eve_backcolor"]));
                        string _Remark = _Row["eve_remark"].ToString();
                        // Remarks over 8 characters are cut to 8 and marked with "...", so a
                        // 10-character remark keeps its first 8 characters.
                        if (_Remark.Length > 8)
                            _Remark = _Remark.Substring(0, 8) + "...";
                        // ShiftType.Special's numeric value is used as the ShiftType row id for
                        // this lookup.
                        Cell _Cell = SetCellInfo(_FlatAutoID, Convert.ToInt64(ShiftType.Special), _EventDate, _Remark);
                        _Cell.FillColor = _BackColor;
                        _Cell.Font.Color = _ForeColor;
                        _Cell.Font.Name = this.Font.Name;
                        _Cell.Font.Size = this.Font.Size;
                        _Cell.Alignment.Horizontal = DevExpress.Spreadsheet.SpreadsheetHorizontalAlignment.Left;
                        _Cell.Alignment.WrapText = false;
                    }
                }
            }
        }
        /// <summary>
        /// Writes three header cells per date: day number, short weekday in Common.Culture and an
        /// empty holiday cell. It records each date's column and leaves _MaxColumnIndex one past
        /// the last date column. Sunday headers are drawn in red.
        /// </summary>
        public void LoadDateRange(DateTime pStartDate, DateTime pEndDate)
        {
            _StartDate = pStartDate;
            _EndDate = pEndDate;
            aCaption.Text = string.Format("{0} - {1}", _StartDate.ToString("yyyy/MM/dd"), _EndDate.ToString("yyyy/MM/dd"));
            DateTime _CurDate = pStartDate;
            // _ColumnDateRef must be filled before anything places a cell by date.
            int _ColumnIndex = _ColumnStartIndex;
            using (new UpdateLock(aMainSpreadsheet))
            {
                
                while (_CurDate <= pEndDate)
                {
                    SetCellInfo(0, _ColumnIndex, _CurDate.Day.ToString(), "ColumnHeader");
                    SetCellInfo(1, _ColumnIndex, _CurDate.ToString("ddd", Common.Culture), "ColumnHeader");
                    SetCellInfo(_RowRemarkIndex, _ColumnIndex, "", "ColumnHeader");
                    if (_CurDate.DayOfWeek == DayOfWeek.Sunday)
                    {
                        aMainSpreadsheet.ActiveWorksheet.Cells[0, _ColumnIndex].Font.Color = Color.Red;
                        aMainSpreadsheet.ActiveWorksheet.Cells[1, _ColumnIndex].Font.Color = Color.Red;
                    }
                    _ColumnDateRef[_CurDate.Date] = _ColumnIndex;
                    _CurDate = _CurDate.AddDays(1);
                    _ColumnIndex++;
                }
            }
            _MaxColumnIndex = _ColumnIndex;
        }
        /// <summary>
        /// Lists the flats matching the code, owner and area, ordered by flat_code. For each flat
        /// it writes one row per ShiftType and merges the flat code cells. It returns, per flat,
        /// the number of enabled shift types. It also rebuilds _VoidList and FlatEventList and sets
        /// _MaxRowIndex.
        /// </summary>
        public Dictionary<long, int> LoadFlatList(string pSearchKey = "", long pOwnerAutoID = -1, long pAreaAutoID = -1)
        {
            Dictionary<long, int> _Result = new Dictionary<long, int>();
            _VoidList.Clear();
            this._SearchKey = pSearchKey;
            string _Sql = "select * from [Flat] {0} order by flat_code";
            string _SearchKey = "";
            // The WHERE clause is built step by step: the first condition present starts with
            // "where" and later ones start with "and". The flat code is upper-cased and passed
            // through ReplaceSqlQuote first.
            if (!string.IsNullOrEmpty(pSearchKey.ToUpper()))
            {
                _SearchKey = string.Format(" where flat_code like '%{0}%'", Common.ReplaceSqlQuote(pSearchKey.ToUpper()));
            }
            if (pOwnerAutoID > 0)
            {
                if (string.IsNullOrEmpty(_SearchKey))
                    _SearchKey = string.Format(" where flat_own_auto_id = {0}", pOwnerAutoID);
                else
                    _SearchKey += string.Format(" and flat_own_auto_id = {0}", pOwnerAutoID);

            }
            if (pAreaAutoID > 0)
            {
                if (string.IsNullOrEmpty(_SearchKey))
                    _SearchKey = string.Format(" where flat_lst_auto_id = {0}", pAreaAutoID);
                else
                    _SearchKey += string.Format(" and flat_lst_auto_id = {0}", pAreaAutoID);
            }
            _Sql = _Sql.FormatThis(_SearchKey);
            DataTable _Table = Common.DBController.Fill(_Sql);
            DataTable _ShiftTable = Common.DBController.Fill("select * from ShiftType order by sht_index");
            // Rows are given out in order from row 3. Three flats with three shift types each take
            // rows 3 to 11, and _MaxRowIndex becomes 12.
            int _RowIndex = _RowStartIndex;
            using (new UpdateLock(aMainSpreadsheet))
            {
                FlatEventList = new Dictionary<long, FlatEvent>();
                foreach (DataRow _FlatRow in _Table.Rows)
                {
                    long _FlatAutoID = Convert.ToInt64(_FlatRow["_auto_id"]);
                    string _FlatCode = _FlatRow["flat_code"].ToString();
                    FlatEventList[_FlatAutoID] = new FlatEvent(_FlatAutoID);
                    _Result[_FlatAutoID] = 0;
                    Cell _FlatCell = SetCellInfo(_RowIndex, _ColumnFlatIndex, _FlatCode, "RowHeader");
                    _FlatCell.Alignment.Horizontal = SpreadsheetHorizontalAlignment.Left;
                    _FlatCell.Alignment.Vertical = SpreadsheetVerticalAlignment.Center;
                    _FlatCell.Borders.BottomBorder.Color = Color.Black;
                    _FlatCell.Flags.Borders = true;
                    _FlatCell.Font.Name = this.Font.Name;
                    _FlatCell.Font.Size = this.Font.Size;
                    // A null flat_void counts as not void.
                    if (!_FlatRow.IsNull("flat_void"))
                    {
                        if (Convert.ToInt32(_FlatRow["flat_void"]) > 0)
                        {
                            _VoidList[_FlatAutoID] = _FlatCell;
                        }
                    }
                    foreach (DataRow _ShiftRow in _ShiftTable.Rows)
                    {
                        long _ShiftTypeAutoID = Convert.ToInt64(_ShiftRow["_auto_id"]);
                        // A shift type listed in Common.DisabledShift still gets a row, but is
                        // labelled "-" and not counted as a slot, so it never keeps a flat from
                        // counting as fully scheduled.
                        if (Common.DisabledShift.Contains(_ShiftTypeAutoID))
                        {
                            SetCellInfo(_RowIndex, _ColumnShiftTypeIndex, "-", "RowHeader");
                        }
                        else
                        {
                            SetCellInfo(_RowIndex, _ColumnShiftTypeIndex, _ShiftRow["sht_name"].ToString(), "RowHeader");
                            _Result[_FlatAutoID]++;
                        }
                        aMainSpreadsheet.ActiveWorksheet[_RowIndex, _ColumnShiftTypeIndex].Borders.SetAllBorders(
                            Color.Black, DevExpress.Spreadsheet.BorderLineStyle.Thin);
                        aMainSpreadsheet.ActiveWorksheet[_RowIndex, _ColumnShiftTypeIndex].Tag = _ShiftTypeAutoID;
                        // Every row in column 0 gets the flat code and its id in Tag, not only the
                        // first. RowScan and GetCellRelatedInfo read these tags row by row.
                        SetCellInfo(_RowIndex, _ColumnFlatIndex, _FlatCode, "RowHeader");
                        aMainSpreadsheet.ActiveWorksheet[_RowIndex, _ColumnFlatIndex].Tag = _FlatAutoID;
                        SetRowIndex(_FlatAutoID, _ShiftTypeAutoID, _RowIndex);
                        _RowIndex++;
                    }
                    
                    // Merges column 0 across the flat's rows, from its first row through one row
                    // per ShiftType row. Void flats get an italic code.
                    Range _MergeRange = aMainSpreadsheet.ActiveWorksheet.Range.FromLTRB(_ColumnFlatIndex, _FlatCell.RowIndex,
                        _ColumnFlatIndex,
                        _FlatCell.RowIndex + _ShiftTable.Rows.Count - 1);
                    aMainSpreadsheet.ActiveWorksheet.MergeCells(_MergeRange, MergeCellsMode.IgnoreIntersections);
                    
                    Formatting _RangeFormat = _MergeRange.BeginUpdateFormatting();
                    _RangeFormat.Alignment.Horizontal = SpreadsheetHorizontalAlignment.Left;
                    _RangeFormat.Borders.SetAllBorders(Color.Black, DevExpress.Spreadsheet.BorderLineStyle.Thin);
                    _RangeFormat.Font.Name = this.Font.Name;
                    _RangeFormat.Font.Size = this.Font.Size;
                    if (_VoidList.ContainsKey(_FlatAutoID))
                    {
                        _RangeFormat.Font.Italic = true;
                    }
                    _MergeRange.EndUpdateFormatting(_RangeFormat);

                    // Draws the bottom border of the flat's last row out to the last date column,
                    // using _MaxColumnIndex, so LoadDateRange must already have run.
                    Range _BottomRange = aMainSpreadsheet.ActiveWorksheet.Range.FromLTRB(0, _RowIndex - 1,
                        _MaxColumnIndex - 1,
                        _RowIndex - 1);
                    _RangeFormat = _BottomRange.BeginUpdateFormatting();
                    _RangeFormat.Borders.BottomBorder.Color = Color.Black;
                    _RangeFormat.Borders.BottomBorder.LineStyle = BorderLineStyle.Thin;
                    _RangeFormat.Font.Name = this.Font.Name;
                    _RangeFormat.Font.Size = this.Font.Size;
                    _BottomRange.EndUpdateFormatting(_RangeFormat);
                }
            }
            _MaxRowIndex = _RowIndex;
            return _Result;
        }
        /// <summary>
        /// Does nothing until RowScan has been called once.
        /// </summary>
        public void RowRescan()
        {
            if (_RowScanAction != null)
                RowScan(_RowScanAction);
        }
        /// <summary>
        /// Calls pAction for every row in the display area whose column 0 Tag is a flat id. Header
        /// rows have no such tag and are skipped. The action is kept for RowRescan.
        /// </summary>
        public void RowScan(Action<long, Cell> pAction)
        {
            _RowScanAction = pAction;
            // The row count comes from the display area that SetMaxArea sized to the grid.
            int _RowCount = aMainSpreadsheet.WorksheetDisplayArea.GetRowCount(aMainSpreadsheet.ActiveWorksheet.Index);
            for (int i = 0; i < _RowCount; i++)
            {
                if (aMainSpreadsheet.ActiveWorksheet[i, _ColumnFlatIndex].Tag is Int64)
                {
                    long _FlatAutoID = Convert.ToInt64(aMainSpreadsheet.ActiveWorksheet[i, _ColumnFlatIndex].Tag);
                    pAction(_FlatAutoID, aMainSpreadsheet.ActiveWorksheet[i, _ColumnFlatIndex]);
                }
            }
        }
        /// <summary>
        /// Only sets the bottom border colour to black; pForeColor is not applied.
        /// </summary>
        public void SetRangeStyle(Range pRange, Color pForeColor)
        {
            Formatting _RangeFormatting = pRange.BeginUpdateFormatting();
            _RangeFormatting.Borders.BottomBorder.Color = Color.Black;
            pRange.EndUpdateFormatting(_RangeFormatting);
        }
        /// <summary>
        /// Limits the display area to the built grid, so RowScan's row count and scrolling match
        /// the data. Does nothing before both maxima are set.
        /// </summary>
        public void SetMaxArea()
        {
            if (_MaxColumnIndex > -1 && _MaxRowIndex > -1)
            {
                aMainSpreadsheet.WorksheetDisplayArea.SetSize(aMainSpreadsheet.ActiveWorksheet.Index, _MaxColumnIndex, _MaxRowIndex);
            }
        }
        /* ======== GROUP METHOD ==================== */
        private Cell SetCellInfo(long pFlatAutoID, long pShiftTypeAutoID, DateTime pDate, string pText, string pStyleName = "")
        {
            // Places a value by flat, shift type and date. Returns null when either lookup fails,
            // and callers check for that.
            Cell _Cell = null;
            int _RowIndex = GetRowIndex(pFlatAutoID, pShiftTypeAutoID);
            if (!(_RowIndex < 0))
            {
                if (_ColumnDateRef.ContainsKey(pDate.Date))
                {
                    _Cell = SetCellInfo(_RowIndex, _ColumnDateRef[pDate.Date], pText, pStyleName);
                }
            }
            return _Cell;
        }
        /// <summary>
        /// Applies the named style only when it was registered through AddStyle; an empty or
        /// unknown name keeps the cell's style. The value is always written.
        /// </summary>
        private Cell SetCellInfo(int pRowIndex, int pColumnIndex, string pText, string pStyleName = "")
        {
            Cell _Cell = aMainSpreadsheet.ActiveWorksheet.Cells[pRowIndex, pColumnIndex];
            if (_StyleList.ContainsKey(pStyleName))
                _Cell.Style = _StyleList[pStyleName];
            _Cell.Value = pText;
            return _Cell;
        }
        /// <summary>
        /// For a merged cell, returns the first existing cell of its merged range, which holds the
        /// value and Tag.
        /// </summary>
        private Cell GetMergedCell(Cell pCell)
        {
            if (pCell.IsMerged) 
                return pCell.GetMergedRanges().First().ExistingCells.First();
            else
                return pCell;
        }
        /// <summary>
        /// Adds a document style and records it in _StyleList. When no border colour is given,
        /// borders are thin light grey (215, 215, 215). A name already in the document's styles is
        /// not checked before Add.
        /// </summary>
        private DevExpress.Spreadsheet.Style AddStyle(string pName, Color pForeColor, Color pBackgroundColor,
            DevExpress.Spreadsheet.SpreadsheetHorizontalAlignment pAlignment,
            SpreadsheetFontStyle pStyle = SpreadsheetFontStyle.Regular,
            bool pBorder = true,
            Color? pBorderColor = null)
        {
            DevExpress.Spreadsheet.Style _Style = aMainSpreadsheet.Document.Styles.Add(pName);
            _Style.Font.Name = this.Font.Name;
            _Style.Font.Size = this.Font.Size;
            _Style.Font.FontStyle = pStyle;
            _Style.Font.Color = pForeColor;
            _Style.Alignment.Horizontal = pAlignment;
            _Style.Alignment.Vertical = DevExpress.Spreadsheet.SpreadsheetVerticalAlignment.Center;
            _Style.Fill.BackgroundColor = pBackgroundColor;
            if (!pBorderColor.HasValue)
                _Style.Borders.SetAllBorders(Color.FromArgb(215, 215, 215), DevExpress.Spreadsheet.BorderLineStyle.Thin);
            else
                _Style.Borders.SetAllBorders(pBorderColor.Value, DevExpress.Spreadsheet.BorderLineStyle.Thin);
            _StyleList[pName] = _Style;
            return _Style;
        }
        /// <summary>
        /// Hit-tests the current mouse position in the spreadsheet's client coordinates; returns
        /// null when it is over no cell.
        /// </summary>
        public Cell GetMouseCell()
        {
            Cell _Cell = aMainSpreadsheet.GetCellFromPoint(aMainSpreadsheet.PointToClient(Cursor.Position));
            return _Cell;
        }
        /// <summary>
        /// True when the mouse is over column 0 or 1; the MouseMove handler shows a hand cursor
        /// there.
        /// </summary>
        public bool IsSpecialCell()
        {
            bool _Result = false;
            Cell _Cell = GetMouseCell();
            if (_Cell != null)
            {
                if (_Cell.ColumnIndex == _ColumnFlatIndex)
                {
                    _Result = true;
                }
                else if (_Cell.ColumnIndex == _ColumnShiftTypeIndex)
                {
                    _Result = true;
                }
            }
            return _Result;
        }



        private void aMainSpreadsheet_CellBeginEdit(object sender, SpreadsheetCellCancelEventArgs e)
        {
            
        }

        private void aMainSpreadsheet_MouseMove(object sender, MouseEventArgs e)
        {
            if (IsSpecialCell())
                this.Cursor = Cursors.Hand;
            else
                this.Cursor = Cursors.Default;
        }

        private void aMainSpreadsheet_MouseLeave(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// A change of selection reloads the detail panel, moves the highlight borders and repaints
        /// the navigator, which marks the selected date.
        /// </summary>
        private void aMainSpreadsheet_SelectionChanged(object sender, EventArgs e)
        {
            RefreshActiveCellDetailInfo();
            RefreshRowColumnHighlight();
            aCalendar.Refresh();
        }
        public Cell GetActiveCell()
        {
            return aMainSpreadsheet.ActiveCell;
        }

        /// <summary>
        /// The flat column is set to a fixed width of 250 rather than fitted.
        /// </summary>
        public void AutoFitColumn()
        {
            aMainSpreadsheet.ActiveWorksheet.Columns[_ColumnShiftTypeIndex].AutoFit();
            aMainSpreadsheet.ActiveWorksheet.Columns[_ColumnFlatIndex].ColumnWidth = 250;
        }
        /// <summary>
        /// Removes the highlight from the previous position by restoring thin borders: grey around
        /// its header cells and black around its label cells and merged flat cell. It then draws
        /// thick red borders around rows 0 to 2 of the active column and columns 0 to 1 of the
        /// active row, plus its merged flat cell. The active position is stored for the next call.
        /// </summary>
        public void RefreshRowColumnHighlight()
        {
            using (Lock())
            {
                /* ***********************  Clear */
                if (_PreviousRowIndex >= 0 && _PreviousColumnIndex >= 0)
                {
                    Color _Color1 = Color.FromArgb(215, 215, 215);
                    Color _Color2 = Color.Black;
                    /* *** Clear Date Selection */
                    aMainSpreadsheet.ActiveWorksheet.Range.FromLTRB(_PreviousColumnIndex, 0, _PreviousColumnIndex, _RowStartIndex - 1).Borders.SetOutsideBorders(_Color1, BorderLineStyle.Thin);
                    /* *** Clear Row Selection */
                    aMainSpreadsheet.ActiveWorksheet.Range.FromLTRB(0, _PreviousRowIndex, _ColumnStartIndex - 1, _PreviousRowIndex).Borders.SetOutsideBorders(_Color2, BorderLineStyle.Thin);
                    IList<Range> _MergeCell = aMainSpreadsheet.ActiveWorksheet.Cells[_PreviousRowIndex, _ColumnFlatIndex].GetMergedRanges();
                    if (_MergeCell.Count > 0)
                    {
                        _MergeCell[0].Borders.SetOutsideBorders(_Color2, BorderLineStyle.Thin);
                    }
                }
                // Columns before 2 or rows before 3 are label or header cells, so only the other
                // axis is highlighted.
                if (!(aMainSpreadsheet.ActiveCell.ColumnIndex < _ColumnStartIndex))
                {
                    /* *** Add Date Selection */
                    aMainSpreadsheet.ActiveWorksheet.Range.FromLTRB(aMainSpreadsheet.ActiveCell.ColumnIndex, 0, aMainSpreadsheet.ActiveCell.ColumnIndex, _RowStartIndex - 1).Borders.SetOutsideBorders(Color.Red, BorderLineStyle.Thick);
                   
                }
                if(!(aMainSpreadsheet.ActiveCell.RowIndex < _RowStartIndex))
                {
                    /* *** Add Row Selection */
                    aMainSpreadsheet.ActiveWorksheet.Range.FromLTRB(0, aMainSpreadsheet.ActiveCell.RowIndex, _ColumnStartIndex - 1, aMainSpreadsheet.ActiveCell.RowIndex).Borders.SetOutsideBorders(Color.Red, BorderLineStyle.Thick);
                    IList<Range> _MergeCell = aMainSpreadsheet.ActiveWorksheet.Cells[aMainSpreadsheet.ActiveCell.RowIndex, _ColumnFlatIndex].GetMergedRanges();
                    if (_MergeCell.Count > 0)
                    {
                        _MergeCell[0].Borders.SetOutsideBorders(Color.Red, BorderLineStyle.Thick);
                    }
                }
                _PreviousColumnIndex = aMainSpreadsheet.ActiveCell.ColumnIndex;
                _PreviousRowIndex = aMainSpreadsheet.ActiveCell.RowIndex;
            }
        }
        /// <summary>
        /// Both are -1 until the first highlight, so the first call has nothing to clear.
        /// </summary>
        private int _PreviousRowIndex = -1;
        private int _PreviousColumnIndex = -1;
        /// <summary>
        /// The reload runs under the lock and the Reposition, so the user keeps their view. The
        /// highlight is redrawn before the lock ends, and the detail panel is refreshed after it.
        /// </summary>
        public void RefreshDataRequest()
        {
            using (Lock())
            {
                using (Reposit())
                {
                    OnRefreshDataRequest(this, new EventArgs());
                }
                RefreshRowColumnHighlight();
            }
            RefreshActiveCellDetailInfo();
        }
        /// <summary>
        /// Raises OnCellClicked, then loads the shift detail, the event caption and the event grid
        /// for the active cell's flat. A position with no flat shows "-" and an empty grid.
        /// </summary>
        public void RefreshActiveCellDetailInfo()
        {
            OnCellClicked(this, new ClickArgs(aMainSpreadsheet.ActiveCell));
            CellRelatedInfo _Related;
            if (aMainSpreadsheet.ActiveCell == null)
            {
                _Related = GetCellRelatedInfo(aMainSpreadsheet.ActiveCell);
                aShiftDetail.LoadCell(aMainSpreadsheet.ActiveCell, null);
                if (string.IsNullOrEmpty(_Related.FlatCode))
                    aEventCaption.Text = "-";
                else
                    aEventCaption.Text = _Related.FlatCode;

                aEventGrid.SetDataTable(null);
            }
            else
            {
                _Related = GetCellRelatedInfo(aMainSpreadsheet.ActiveCell);
                aShiftDetail.LoadCell(aMainSpreadsheet.ActiveCell, _Related);
                if (string.IsNullOrEmpty(_Related.FlatCode))
                    aEventCaption.Text = "-";
                else
                    aEventCaption.Text = _Related.FlatCode;

                if (FlatEventList.ContainsKey(_Related.FlatAutoID))
                {
                    aEventGrid.SetDataTable(FlatEventList[_Related.FlatAutoID].EventDataView);
                }
                else
                {
                    aEventGrid.SetDataTable(null);
                }
            }
        }

        /// <summary>
        /// Only cells tagged with CellInfo are handled, and each is added once to ShiftCellList.
        /// The cell shows the alternate's name when fls_alt_auto_id is above 0 and its name is not
        /// empty, otherwise the main driver's name. The cell joins or leaves _AltList and
        /// _PaidList, HasKey is recomputed, and the leave style is applied.
        /// </summary>
        public void RefreshCellStyle(Cell pCell)
        {
            if (pCell != null && pCell.Tag is CellInfo)
            {
                CellInfo _Info = (pCell.Tag as CellInfo);
                DataRow _Row = _Info.Data;
                if(!ShiftCellList.Contains(pCell))
                    ShiftCellList.Add(pCell);
                pCell.BeginUpdate();
                if (_Row != null)
                {
                    pCell.Value = _Row["emp_name"].ToString();
                    if (Convert.ToInt64(_Row["fls_alt_auto_id"]) > 0)
                    {
                        if (!_AltList.Contains(pCell))
                            _AltList.Add(pCell);
                        if (!string.IsNullOrEmpty(_Row["alt_emp_name"].ToString()))
                        {
                            pCell.Value = _Row["alt_emp_name"].ToString();
                        }
                        _Info.HasKey = FindEmployeeFlat(Convert.ToInt64(_Row["fls_alt_auto_id"]), _Info.FlatAutoID) >= 0;
                        
                    }
                    else
                    {
                        if (_AltList.Contains(pCell))
                            _AltList.Remove(pCell);
                        _Info.HasKey = FindEmployeeFlat(Convert.ToInt64(_Row["fls_emp_auto_id"]), _Info.FlatAutoID) >= 0;
                    }
                    if (Convert.ToInt64(_Row["fls_inv_auto_id"]) > 0)
                    {
                        if (!_PaidList.Contains(pCell))
                            _PaidList.Add(pCell);
                    }
                    else
                    {
                        if (_PaidList.Contains(pCell))
                            _PaidList.Remove(pCell);
                    }
                    if (IsHoliday(_Info.Date))
                        pCell.Font.Color = Color.Red;

                    if (Convert.ToInt64(_Row["fls_lea_auto_id"]) > 0)
                    {
                        // Needs the style "leave-<id>" from LoadLeaveStyle; a leave with no
                        // registered style cannot be found by this lookup.
                        pCell.Style = aMainSpreadsheet.Document.Styles["leave-" + Convert.ToInt64(_Row["fls_lea_auto_id"]).ToString()];
                    }
                    else
                    {
                        pCell.Style = aMainSpreadsheet.Document.Styles["leave-normal"];
                    }
                    // In price mode the name is replaced with the price that goes with the shown
                    // driver, formatted by Common.PriceFormat.
                    if (Mode == CalendarDisplayMode.ShowPrice)
                    {
                        if (Convert.ToInt64(_Row["fls_alt_auto_id"]) > 0)
                        {
                            pCell.Value = Convert.ToDecimal(_Row["fls_alt_price"]).ToString(Common.PriceFormat);
                        }
                        else
                        {
                            pCell.Value = Convert.ToDecimal(_Row["fls_price"]).ToString(Common.PriceFormat);
                        }
                    }
                }
                pCell.EndUpdate();
            }
        }

        private void aMainSpreadsheet_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            
        }

        private void aToolTipController_GetActiveObjectInfo(object sender, DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
        }

        /// <summary>
        /// Rows above 3 are ignored, and so are rows whose shift type is in Common.DisabledShift.
        /// On a booked cell, Normal mode opens the detail form when the detail panel is hidden, and
        /// ShowPrice always opens the expense form. On an empty cell, Normal opens shift generation
        /// and ShowPrice opens the invoice form.
        /// </summary>
        private void aMainSpreadsheet_Click(object sender, EventArgs e)
        {
            Cell _Cell = aMainSpreadsheet.GetCellFromPoint(aMainSpreadsheet.PointToClient(Cursor.Position));
            if (_Cell != null)
            {
                ClickArgs _Args = new ClickArgs(_Cell);
                if (!_Args.CancelAction)
                {
                    if (Common.DisabledShift.Contains(Convert.ToInt64(GetCellRelatedInfo(_Cell).Type)))
                    {
                        return;
                    }
                    if (!(_Cell.RowIndex < _RowStartIndex))
                    {
                        if (_Cell.Tag is CellInfo)
                        {
                            if (!ShowDetailPanel)
                            {
                                if (Mode == CalendarDisplayMode.Normal)
                                    ShowShiftDetailForm(_Cell);
                                else if (Mode == CalendarDisplayMode.ShowPrice)
                                    ShowExpenseForm();
                            }
                            else
                            {
                                if (Mode == CalendarDisplayMode.ShowPrice)
                                    ShowExpenseForm();
                            }
                        }
                        else
                        {
                            if (Mode == CalendarDisplayMode.Normal)
                                ShowShiftGenerateForm(_Cell);
                            else if (Mode == CalendarDisplayMode.ShowPrice)
                                ShowInvoiceForm();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Opens a read-only ShiftInfoDetailControl in its own dialog. The detail's refresh request
        /// closes the dialog with OK, and only then are the panel and the cell restyled.
        /// </summary>
        private void ShowShiftDetailForm(Cell pCell)
        {
            ShiftInfoDetailControl _Detail = new ShiftInfoDetailControl();
            _Detail.LoadStatus();
            _Detail.SetReadonly(true);
            if (pCell == null)
            {
                _Detail.LoadCell(pCell, null);
            }
            else
            {
                _Detail.LoadCell(pCell, GetCellRelatedInfo(pCell));
            }

            _Detail.RefreshSize();

            using (memdb.controls.editform _Form = new memdb.controls.editform())
            {
                _Form.Text = "更期資料";
                _Form.MaximizeBox = false;
                _Form.MinimizeBox = false;
                _Detail.OnRefreshRequest += (sender2, e2) =>
                {
                    _Form.DialogResult = DialogResult.OK;
                };
                _Form.HideButtonPanel();
                _Form.Padding = new System.Windows.Forms.Padding(5);
                _Form.AddContent(_Detail, true);
                _Form.Width += 10;
                if (_Form.ShowDialog() == DialogResult.OK)
                {
                    RefreshActiveCellDetailInfo();
                    RefreshCellStyle(pCell);
                }
            }
        }
        /// <summary>
        /// Requires the "shift-add" key and a flat on the clicked row. The start date is today when
        /// today falls in the range, otherwise the range start. A click on a date column moves the
        /// start to that date. After a successful generation the grid reloads.
        /// </summary>
        private void ShowShiftGenerateForm(Cell pCell)
        {
            if (!Common.CheckUserKey("shift-add")) return;
            DevExpress.Spreadsheet.Cell _FlatCell = aMainSpreadsheet.ActiveWorksheet.Cells[pCell.RowIndex, _ColumnFlatIndex];
            DevExpress.Spreadsheet.Cell _ShiftTypeCell = aMainSpreadsheet.ActiveWorksheet.Cells[pCell.RowIndex, _ColumnShiftTypeIndex];
            _FlatCell = GetMergedCell(_FlatCell);
            long _FlatAutoID = -1;
            string _FlatCode = "";
            if (_FlatCell.Tag is Int64)
            {
                _FlatAutoID = Convert.ToInt64(_FlatCell.Tag);
                _FlatCode = _FlatCell.Value.ToString();
            }
            if (_FlatAutoID > -1)
            {
                DateTime _Date = Common.DBController.GetSystemDateTime().Date;
                DateTime _StartDate = this._StartDate, _EndDate = this._EndDate;
                bool _Morning = false;
                bool _Night = false;
                bool _Special = false;
                if (_Date >= _StartDate && _Date <= _EndDate)
                {
                    _StartDate = _Date;
                }
                if (pCell.ColumnIndex == _ColumnFlatIndex)
                {

                }
                else if (pCell.ColumnIndex == _ColumnShiftTypeIndex)
                {
                    // A click on the shift-type column preselects that shift.
                    ShiftType _Type = (ShiftType)Convert.ToInt32(_ShiftTypeCell.Tag);
                    _Morning = _Type == ShiftType.Morning;
                    _Night = _Type == ShiftType.Night;
                    _Special = _Type == ShiftType.Special;
                }
                else
                {
                    DateTime _PickedDate = GetDate(pCell.ColumnIndex);
                    if (_PickedDate != DateTime.MinValue)
                    {
                        _StartDate = _PickedDate;
                    }
                }
                bool _Refreshed = ShiftGenerateControl.OnShowGenerateForm("更期產生", _FlatAutoID, _FlatCode, _StartDate, _EndDate,
                    _Morning, _Night, _Special);

                if (_Refreshed)
                {
                    RefreshDataRequest();
                }
            }
        }

        /// <summary>
        /// Draws up to three marks over the default painting: a 16-pixel icon at the right edge for
        /// alternate cells, a 5-pixel bar at the left plus 3 for paid cells, and a bar at the left
        /// plus 8 in _NoKeyBackColor when HasKey is set. DrawDefault runs only once, guarded by
        /// e.Handled. For a cell 30 pixels high, the icon starts 7 pixels down and the bars are 20
        /// pixels tall.
        /// </summary>
        private void aMainSpreadsheet_CustomDrawCell(object sender, CustomDrawCellEventArgs e)
        {
            System.Drawing.Rectangle _PaintRect;
            if (_AltList.Contains(e.Cell))
            {
                e.DrawDefault();
                _PaintRect = new Rectangle(e.FillBounds.Right - 16, e.FillBounds.Top + (e.FillBounds.Height - 16) / 2, 16, 16);
                e.Graphics.DrawImage(taxi.Properties.Resources.refresh_black, _PaintRect,
                    new Rectangle(0, 0, 16, 16), GraphicsUnit.Pixel);
                e.Handled = true;
            }
            if (_PaidList.Contains(e.Cell))
            {
                if (!e.Handled)
                {
                    e.DrawDefault();
                }
                _PaintRect = new Rectangle(e.FillBounds.Left + 3, e.FillBounds.Top + 5, 5, e.FillBounds.Height - 10);
                using (SolidBrush _Brush = new SolidBrush(_PaidBackColor))
                    e.Graphics.FillRectangle(_Brush, _PaintRect);
                e.Graphics.DrawRectangle(Pens.Black, _PaintRect);
                e.Handled = true;
            }
            if (e.Cell.Tag is CellInfo && _EmployeeFlatDataView != null)
            {
                CellInfo _Info = e.Cell.Tag as CellInfo;
                if (_Info.HasKey)
                {
                    if (!e.Handled)
                    {
                        e.DrawDefault();
                    }
                    _PaintRect = new Rectangle(e.FillBounds.Left + 8, e.FillBounds.Top + 5, 5, e.FillBounds.Height - 10);
                    using (SolidBrush _Brush = new SolidBrush(_NoKeyBackColor))
                        e.Graphics.FillRectangle(_Brush, _PaintRect);
                    e.Graphics.DrawRectangle(Pens.Black, _PaintRect);
                    e.Handled = true;
                }
            }
        }

        private void aMainSpreadsheet_KeyDown(object sender, KeyEventArgs e)
        {

        }

        /// <summary>
        /// A change made in the docked detail panel restyles the active cell from its updated row,
        /// then reloads the panel.
        /// </summary>
        private void aShiftDetail_OnRefreshRequest(object sender, EventArgs e)
        {
            RefreshCellStyle(aMainSpreadsheet.ActiveCell);
            RefreshActiveCellDetailInfo();
        }

        /// <summary>
        /// Lists flats in the searched range where the chosen employee drives without an alternate,
        /// or covers as the alternate. It then reruns the last RowScan filter, which reads
        /// FlatShowOnlyList. Choosing id -1 or below clears the restriction.
        /// </summary>
        private void aEmployeeList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Loading) return;
            using (Lock())
            {
                long _EmployeeAutoID = Common.GetComboID(aEmployeeList, -1);
                FlatShowOnlyList.Clear();
                if (_EmployeeAutoID > 0)
                {
                    string _Sql = 
                            @"select distinct Flat._auto_id, Flat.flat_code from FlatSchedule
                                                                                inner join Flat on Flat._auto_id = FlatSchedule.fls_flat_auto_id
                                                                                where ((fls_emp_auto_id = {0} and fls_alt_auto_id <= -1) or fls_alt_auto_id = {0})"
                        .FormatThis(_EmployeeAutoID);
                    if(!string.IsNullOrEmpty(FilterSql))
                        _Sql = _Sql + " and " + FilterSql;
                    DataTable _Table = Common.DBController.Fill(_Sql);
                    if (_Table.Rows.Count > 0)
                    {
                        foreach (DataRow _Row in _Table.Rows)
                        {
                            FlatShowOnlyList[Convert.ToInt64(_Row["_auto_id"])] = _Row["flat_code"].ToString();
                        }
                    }
                }
                RowRescan();
            }
            aMainSpreadsheet.ActiveWorksheet.ScrollToRow(_RowStartIndex);
            aMainSpreadsheet.Focus();
        }

        /// <summary>
        /// The selected filter tab decides the mode; any other tab falls back to Normal.
        /// </summary>
        public CalendarDisplayMode GetDisplayMode()
        {
            if (aFilterTab.SelectedTab == aFilterShiftTabPage)
            {
                return CalendarDisplayMode.Normal;
            }
            else if (aFilterTab.SelectedTab == aFilterPaidTabPage)
            {
                return CalendarDisplayMode.ShowPrice;
            }
            else
            {
                return CalendarDisplayMode.Normal;
            }
        }
        /// <summary>
        /// Setting the mode restyles every known schedule cell at once through
        /// RefreshAvailableCell.
        /// </summary>
        public CalendarDisplayMode Mode
        {
            get { return _Mode; }
            set 
            {
                _Mode = value;
                RefreshAvailableCell();
            }
        }
        /// <summary>
        /// Set by the search handler while it rebuilds the grid; the handlers that check it return
        /// at once while it is true.
        /// </summary>
        public bool Loading { get; set; }
        /// <summary>
        /// A change of tab switches the mode without reloading data.
        /// </summary>
        private void aFilterTab_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Loading) return;
            Mode = GetDisplayMode();
            aMainSpreadsheet.Focus();
        }

        private void aEmployeeList_MouseMove(object sender, MouseEventArgs e)
        {
            this.Cursor = Cursors.Default;
        }

        private void aEmployeeSearch_TextChanged(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Runs only on Return. The search text is matched against emp_name of the main and
        /// alternate drivers within FilterSql, and the last filter is rerun. An empty box clears
        /// the restriction.
        /// </summary>
        private void aEmployeeSearch_KeyDown(object sender, KeyEventArgs e)
        {
            if (Loading) return;
            if (e.KeyCode == Keys.Return)
            {
                string _EmployeeName = aEmployeeSearch.Text;
                using (Lock())
                {
                    FlatShowOnlyList.Clear();

                    if (!string.IsNullOrEmpty(_EmployeeName))
                    {
                        string _Sql =
                            @"select distinct Flat._auto_id, Flat.flat_code from FlatSchedule
                                                                                inner join Flat on Flat._auto_id = FlatSchedule.fls_flat_auto_id
                                                                                left join Employee on Employee._auto_id = FlatSchedule.fls_emp_auto_id
                                                                                left join Employee EmployeeAlt on EmployeeAlt._auto_id = FlatSchedule.fls_alt_auto_id
                                                                                where (Employee.emp_name like '%{0}%' or EmployeeAlt.emp_name like '%{0}%')"
                            .FormatThis(Common.ReplaceSqlQuote(_EmployeeName));
                        if (!string.IsNullOrEmpty(FilterSql))
                            _Sql = _Sql + " and " + FilterSql;
                        DataTable _Table = Common.DBController.Fill(_Sql);
                        if (_Table.Rows.Count > 0)
                        {
                            foreach (DataRow _Row in _Table.Rows)
                            {
                                FlatShowOnlyList[Convert.ToInt64(_Row["_auto_id"])] = _Row["flat_code"].ToString();
                            }
                        }
                    }
                    RowRescan();
                }
                aMainSpreadsheet.ActiveWorksheet.ScrollToRow(_RowStartIndex);
                aMainSpreadsheet.Focus();
            }
        }

        /// <summary>
        /// Assigns a far date first, so the second assignment is always a change of value; the
        /// whole change sits inside BeginUpdate and EndUpdate.
        /// </summary>
        public void SetCalendarDate(DateTime pDate)
        {
            aCalendar.BeginUpdate();
            aCalendar.DateTime = new DateTime(2199, 1, 1);
            aCalendar.DateTime = pDate;
            aCalendar.EndUpdate();
        }

        /// <summary>
        /// Holiday days are filled red with white numbers. The date of the active spreadsheet
        /// column is then drawn with the skin background, its own fore colour and a blue frame.
        /// When both apply, the active-date drawing comes last.
        /// </summary>
        private void aCalendar_CustomDrawDayNumberCell(object sender, DevExpress.XtraEditors.Calendar.CustomDrawDayNumberCellEventArgs e)
        {
            System.Drawing.StringFormat _Format = new System.Drawing.StringFormat();
            _Format.Alignment = System.Drawing.StringAlignment.Far;
            _Format.LineAlignment = System.Drawing.StringAlignment.Far;
            if (_HolidayDataView != null)
            {
                int _Find = _HolidayDataView.Find(e.Date);
                if (_Find >= 0)
                {
                    e.Cache.FillRectangle(Brushes.Red, e.Bounds);
                    e.Graphics.DrawString(e.Date.Day.ToString(), e.Style.Font, Brushes.White, e.Bounds, _Format);
                    e.Handled = true;
                }
            }
            if (aMainSpreadsheet.ActiveCell != null)
            {
                DateTime _Date = GetDate(aMainSpreadsheet.ActiveCell.ColumnIndex);
                if (_Date == e.Date.Date)
                {
                    DevExpress.Utils.Drawing.ObjectPainter.DrawObject(e.Cache, DevExpress.Skins.SkinElementPainter.Default, e.BackgroundElementInfo);
                    using (SolidBrush _Brush = new SolidBrush(e.Style.ForeColor))
                        e.Graphics.DrawString(e.Date.Day.ToString(), e.Style.Font, _Brush, e.Bounds, _Format);
                    e.Cache.DrawRectangle(Pens.Blue, e.Bounds);
                    e.Handled = true;
                }
            }
            _Format.Dispose();
        }
        /// <summary>
        /// Gives the alternate driver when fls_alt_auto_id is above 0, otherwise the main driver.
        /// The ref values are left unchanged for an untagged cell.
        /// </summary>
        public void GetCellEmployee(Cell pCell, ref long pEmployeeAutoID, ref string pEmployeeName)
        {
            if (pCell.Tag is CellInfo)
            {
                DataRow _Row = (pCell.Tag as CellInfo).Data;
                pEmployeeAutoID = Convert.ToInt64(_Row["fls_emp_auto_id"]);
                pEmployeeName = _Row["emp_name"].ToString();
                long _EmployeeAutoID = Convert.ToInt64(_Row["fls_alt_auto_id"]);
                if (_EmployeeAutoID > 0)
                {
                    pEmployeeAutoID = _EmployeeAutoID;
                    pEmployeeName = _Row["alt_emp_name"].ToString();
                }
            }
        }
        /// <summary>
        /// Requires a booked active cell. The dialog starts on that cell's flat, date and shift
        /// type. After confirmation it deletes the matching records, then reloads the grid only
        /// when the count query found any.
        /// </summary>
        public void ShowDeleteShift()
        {
            Cell _ACell = GetActiveCell();
            if (_ACell != null)
            {
                CellInfo _CellInfo = _ACell.Tag as CellInfo;
                if (_CellInfo != null)
                {
                    CellRelatedInfo _Info = GetCellRelatedInfo(_ACell);
                    if (_Info != null)
                    {
                        using (ShiftDateRangeSelectionForm _Selection = new ShiftDateRangeSelectionForm())
                        {
                            _Selection.FlatAutoID = _Info.FlatAutoID;
                            _Selection.FlatCode = _Info.FlatCode;
                            _Selection.StartDate = _Info.Date.Date;
                            _Selection.EndDate = _Info.Date.Date;
                            _Selection.SetShift(_Info.Type, true);
                            if (_Selection.ShowDialog() == DialogResult.OK)
                            {
                                string _ShiftText = "";
                                List<int> _ShiftList = new List<int>();

                                // Only Morning and Night are read from the dialog; their ids form
                                // the IN list.
                                if (_Selection.GetShift(ShiftType.Morning))
                                {
                                    _ShiftText += Common.GetShiftCaption(ShiftType.Morning) + " ";
                                    _ShiftList.Add((int)ShiftType.Morning);
                                }
                                if (_Selection.GetShift(ShiftType.Night))
                                {
                                    _ShiftText += Common.GetShiftCaption(ShiftType.Night) + " ";
                                    _ShiftList.Add((int)ShiftType.Night);
                                }
                                if (!string.IsNullOrEmpty(_ShiftText))
                                {
                                    string _Message = "是否確定刪除編更？\r\n\r\n車牌︰{2}\r\n日期︰{0} - {1}\r\n更期︰{3}".FormatThis(
                                    _Selection.StartDate.ToString("yyyy/MM/dd"),
                                    _Selection.EndDate.ToString("yyyy/MM/dd"),
                                    _Selection.FlatCode,
                                    _ShiftText);
                                    if (Common.ShowMessage(_Message, MessageType.YesNo) == DialogResult.OK)
                                    {
                                        // Only records with fls_inv_auto_id of 0 or less are
                                        // matched, so invoiced records are never deleted. The end
                                        // bound is the day after EndDate and exclusive, and the
                                        // shift ids go into the IN list.
                                        string _ConditionSql = " fls_inv_auto_id <= 0\r\n                                                                        and fls_flat_auto_id = {0}\r\n                                                                        and fls_datetime >= '{1}' and fls_datetime < '{2}'\r\n                                                                        and fls_sht_auto_id in ({3})"
                                        .FormatThis(_Selection.FlatAutoID,
                                            _Selection.StartDate.ToString("yyyy/MM/dd"),
                                            _Selection.EndDate.AddDays(1).ToString("yyyy/MM/dd"),
                                            string.Join(",", _ShiftList.ToArray()));


                                        string _CountSql = "select FlatSchedule.*\r\n                                                                    from FlatSchedule\r\n                                                                    where {0}\r\n                                                                    "
                                        .FormatThis(_ConditionSql);
                                        DataTable _CountTable = Common.DBController.Fill(_CountSql);
                                        if (_CountTable.Rows.Count > 0)
                                        {
                                            string _Sql = @"delete
                                                                                from FlatSchedule
                                                                                where {0}
                                                                                "
                                            .FormatThis(_ConditionSql);
                                            Common.DBController.ExecuteQuery(_Sql);
                                            RefreshDataRequest();
                                        }
                                    }
                                }
                                else
                                {
                                    Common.ShowMessage("請最少選擇一個更期！", MessageType.Alert);
                                }
                            }
                        }
                    }
                }
                else
                {
                    Common.ShowMessage("請選擇已編更期！", MessageType.Alert);
                }
            }
            else
            {
                Common.ShowMessage("請選擇已編更期！", MessageType.Alert);
            }
        }
        /// <summary>
        /// Requires the "shift-expense" key. When the active cell has no driver (employee id -1 or
        /// below), the flat-only form is opened; otherwise the form is opened with that driver.
        /// Either way, a saved record reloads the grid.
        /// </summary>
        public void ShowExpenseForm()
        {
            if (!Common.CheckUserKey("shift-expense")) return;
            
            Cell _ACell = GetActiveCell();
            if (_ACell != null)
            {
                CellRelatedInfo _Related = GetCellRelatedInfo(_ACell);
                long _FlatAutoID = -1;
                string _FlatCode = "";
                DateTime? _Date = null;
                string _EmployeeName = "";
                long _EmployeeAutoID = -1;
                if (_Related != null)
                {
                    _FlatAutoID = _Related.FlatAutoID;
                    _FlatCode = _Related.FlatCode;
                    _Date = _Related.Date;
                }
                GetCellEmployee(_ACell, ref _EmployeeAutoID, ref _EmployeeName);
                if (_EmployeeAutoID <= -1)
                {
                    if (ExpenseEdit.ShowAddNewRecord(_FlatAutoID, _FlatCode, _Date))
                    {
                        RefreshDataRequest();
                    }
                }
                else
                {
                    if (ExpenseEdit.ShowAddNewRecord(_EmployeeAutoID, _EmployeeName, _FlatAutoID, _FlatCode, _Date))
                    {
                        RefreshDataRequest();
                    }
                }
            }
            else
            {
                Common.ShowMessage("請選擇已編更期！", MessageType.Alert);
            }
        }
        /// <summary>
        /// Returns the flat's code cell from _VoidList, or null when the flat is not void or not
        /// listed.
        /// </summary>
        public Cell GetVoidFlat(long pFlatAutoID)
        {
            if (_VoidList.ContainsKey(pFlatAutoID))
                return _VoidList[pFlatAutoID];
            else
                return null;
        }
        public bool IsVoidFlat(long pFlatAutoID)
        {
            return GetVoidFlat(pFlatAutoID) != null;
        }
        /// <summary>
        /// Opens the invoice editor from Common.MinDate to the grid's end date plus invoice_days
        /// days; a setting that cannot be parsed adds 0. The grid reloads when the editor reports a
        /// change.
        /// </summary>
        public void ShowInvoiceForm()
        {
            if (!Common.CheckUserKey("shift-invoice")) return;
            Cell _ACell = GetActiveCell();
            if(_ACell != null)
            {
                CellRelatedInfo _Related = GetCellRelatedInfo(_ACell);
                if (_Related != null)
                {
                    DateTime _StartDate = Common.MinDate.Date;
                    DateTime _EndDate = GetEndDate();
                    string _InvoiceDays = Common.GetSetting("invoice_days", "0");
                    int _Days = 0;
                    int.TryParse(_InvoiceDays, out _Days);
                    _EndDate = _EndDate.AddDays(_Days);
                    bool _Refreshed = InvoiceEdit.ShowEditForm(null, -1, -1, -99, _StartDate, _EndDate);
                    if (_Refreshed)
                    {
                        RefreshDataRequest();
                    }
                }
                else
                {
                    Common.ShowMessage("請選擇已編更期！", MessageType.Alert);
                }
            }
        }
        /// <summary>
        /// Carries the clicked or active cell. The click handler checks CancelAction before acting
        /// on the cell.
        /// </summary>
        public class ClickArgs : EventArgs
        {
            public Cell Cell = null;
            public bool CancelAction = false;
            public ClickArgs(Cell pCell)
            {
                Cell = pCell;
            }
        }
    }
}
