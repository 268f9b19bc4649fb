namespace taxi.General
{
    partial class CalendarControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.aMainSpreadsheet = new DevExpress.XtraSpreadsheet.SpreadsheetControl();
            this.aToolTipController = new DevExpress.Utils.ToolTipController(this.components);
            this.aCaption = new System.Windows.Forms.Label();
            this.aMainSplit = new DevExpress.XtraEditors.SplitContainerControl();
            this.aSearchEmployeeCaption = new System.Windows.Forms.Label();
            this.aEmployeeSearch = new System.Windows.Forms.TextBox();
            this.aEmployeeList = new System.Windows.Forms.ComboBox();
            this.aMainTab = new System.Windows.Forms.TabControl();
            this.aShiftTabPage = new System.Windows.Forms.TabPage();
            this.aShiftDetail = new ShiftInfoDetailControl();
            this.aCalendarTabPage = new System.Windows.Forms.TabPage();
            this.aCalendar = new DevExpress.XtraScheduler.DateNavigator();
            this.aEventTabPage = new System.Windows.Forms.TabPage();
            this.aEventGrid = new memdb.controls.grid();
            this.aEventCaption = new System.Windows.Forms.Label();
            this.aHeaderLine = new memdb.controls.drawline();
            this.aFilterTab = new System.Windows.Forms.TabControl();
            this.aFilterShiftTabPage = new System.Windows.Forms.TabPage();
            this.aFilterPaidTabPage = new System.Windows.Forms.TabPage();
            ((System.ComponentModel.ISupportInitialize)(this.aMainSplit)).BeginInit();
            this.aMainSplit.SuspendLayout();
            this.aMainTab.SuspendLayout();
            this.aShiftTabPage.SuspendLayout();
            this.aCalendarTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.aCalendar)).BeginInit();
            this.aEventTabPage.SuspendLayout();
            this.aFilterTab.SuspendLayout();
            this.SuspendLayout();
            // 
            // aMainSpreadsheet
            // 
            this.aMainSpreadsheet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.aMainSpreadsheet.Location = new System.Drawing.Point(0, 29);
            this.aMainSpreadsheet.Margin = new System.Windows.Forms.Padding(2);
            this.aMainSpreadsheet.Name = "aMainSpreadsheet";
            this.aMainSpreadsheet.Options.Behavior.Column.AutoFit = DevExpress.XtraSpreadsheet.DocumentCapability.Disabled;
            this.aMainSpreadsheet.Options.Behavior.Column.Delete = DevExpress.XtraSpreadsheet.DocumentCapability.Disabled;
            this.aMainSpreadsheet.Options.Behavior.Column.Hide = DevExpress.XtraSpreadsheet.DocumentCapability.Disabled;
            this.aMainSpreadsheet.Options.Behavior.Column.Insert = DevExpress.XtraSpreadsheet.DocumentCapability.Disabled;
            this.aMainSpreadsheet.Options.Behavior.Column.Resize = DevExpress.XtraSpreadsheet.DocumentCapability.Disabled;
            this.aMainSpreadsheet.Options.Behavior.Column.Unhide = DevExpress.XtraSpreadsheet.DocumentCapability.Disabled;
            this.aMainSpreadsheet.Options.Behavior.Copy = DevExpress.XtraSpreadsheet.DocumentCapability.Disabled;
            this.aMainSpreadsheet.Options.Behavior.CreateNew = DevExpress.XtraSpreadsheet.DocumentCapability.Disabled;
            this.aMainSpreadsheet.Options.Behavior.Cut = DevExpress.XtraSpreadsheet.DocumentCapability.Disabled;
            this.aMainSpreadsheet.Options.Behavior.Drag = DevExpress.XtraSpreadsheet.DocumentCapability.Disabled;
            this.aMainSpreadsheet.Options.Behavior.Drop = DevExpress.XtraSpreadsheet.DocumentCapability.Disabled;
            this.aMainSpreadsheet.Options.Behavior.FreezePanes = DevExpress.XtraSpreadsheet.DocumentCapability.Disabled;
            this.aMainSpreadsheet.Options.Behavior.Group.ChangeSettings = DevExpress.XtraSpreadsheet.DocumentCapability.Disabled;
            this.aMainSpreadsheet.Options.Behavior.Group.Collapse = DevExpress.XtraSpreadsheet.DocumentCapability.Disabled;
            this.aMainSpreadsheet.Options.Behavior.Group.CollapseExpandOnProtectedSheet = DevExpress.XtraSpreadsheet.DocumentCapability.Disabled;
            this.aMainSpreadsheet.Options.Behavior.Group.Expand = DevExpress.XtraSpreadsheet.DocumentCapability.Disabled;
            this.aMainSpreadsheet.Options.Behavior.Group.Group = DevExpress.XtraSpreadsheet.DocumentCapability.Disabled;
            this.aMainSpreadsheet.Options.Behavior.Group.Ungroup = DevExpress.XtraSpreadsheet.DocumentCapability.Disabled;
            this.aMainSpreadsheet.Options.Behavior.OfficeScrolling = DevExpress.XtraSpreadsheet.DocumentCapability.Disabled;
            this.aMainSpreadsheet.Options.Behavior.Open = DevExpress.XtraSpreadsheet.DocumentCapability.Disabled;
            this.aMainSpreadsheet.Options.Behavior.Paste = DevExpress.XtraSpreadsheet.DocumentCapability.Disabled;
            this.aMainSpreadsheet.Options.Behavior.Print = DevExpress.XtraSpreadsheet.DocumentCapability.Disabled;
            this.aMainSpreadsheet.Options.Behavior.Protection.AllowUsersToEditRange = DevExpress.XtraSpreadsheet.DocumentCapability.Disabled;
            this.aMainSpreadsheet.Options.Behavior.Protection.ProtectSheet = DevExpress.XtraSpreadsheet.DocumentCapability.Disabled;
            this.aMainSpreadsheet.Options.Behavior.Protection.ProtectWorkbook = DevExpress.XtraSpreadsheet.DocumentCapability.Disabled;
            this.aMainSpreadsheet.Options.Behavior.Protection.UnprotectSheet = DevExpress.XtraSpreadsheet.DocumentCapability.Disabled;
            this.aMainSpreadsheet.Options.Behavior.Protection.UnprotectWorkbook = DevExpress.XtraSpreadsheet.DocumentCapability.Disabled;
            this.aMainSpreadsheet.Options.Behavior.Row.AutoFit = DevExpress.XtraSpreadsheet.DocumentCapability.Disabled;
            this.aMainSpreadsheet.Options.Behavior.Row.Delete = DevExpress.XtraSpreadsheet.DocumentCapability.Disabled;
            this.aMainSpreadsheet.Options.Behavior.Row.Hide = DevExpress.XtraSpreadsheet.DocumentCapability.Disabled;
            this.aMainSpreadsheet.Options.Behavior.Row.Insert = DevExpress.XtraSpreadsheet.DocumentCapability.Disabled;
            this.aMainSpreadsheet.Options.Behavior.Row.Resize = DevExpress.XtraSpreadsheet.DocumentCapability.Disabled;
            this.aMainSpreadsheet.Options.Behavior.Row.Unhide = DevExpress.XtraSpreadsheet.DocumentCapability.Disabled;
            this.aMainSpreadsheet.Options.Behavior.Save = DevExpress.XtraSpreadsheet.DocumentCapability.Disabled;
            this.aMainSpreadsheet.Options.Behavior.SaveAs = DevExpress.XtraSpreadsheet.DocumentCapability.Disabled;
            this.aMainSpreadsheet.Options.Behavior.Selection.AllowExtendSelection = false;
            this.aMainSpreadsheet.Options.Behavior.Selection.AllowMultiSelection = false;
            this.aMainSpreadsheet.Options.Behavior.Selection.MoveActiveCellMode = DevExpress.XtraSpreadsheet.MoveActiveCellModeOnEnterPress.Right;
            this.aMainSpreadsheet.Options.Behavior.ShowPopupMenu = DevExpress.XtraSpreadsheet.DocumentCapability.Disabled;
            this.aMainSpreadsheet.Options.Behavior.Worksheet.Delete = DevExpress.XtraSpreadsheet.DocumentCapability.Disabled;
            this.aMainSpreadsheet.Options.Behavior.Worksheet.Hide = DevExpress.XtraSpreadsheet.DocumentCapability.Disabled;
            this.aMainSpreadsheet.Options.Behavior.Worksheet.Insert = DevExpress.XtraSpreadsheet.DocumentCapability.Disabled;
            this.aMainSpreadsheet.Options.Behavior.Worksheet.Rename = DevExpress.XtraSpreadsheet.DocumentCapability.Disabled;
            this.aMainSpreadsheet.Options.Behavior.Worksheet.TabColor = DevExpress.XtraSpreadsheet.DocumentCapability.Disabled;
            this.aMainSpreadsheet.Options.Behavior.Worksheet.Unhide = DevExpress.XtraSpreadsheet.DocumentCapability.Disabled;
            this.aMainSpreadsheet.Options.Behavior.Zooming = DevExpress.XtraSpreadsheet.DocumentCapability.Disabled;
            this.aMainSpreadsheet.Options.DocumentCapabilities.Charts = DevExpress.XtraSpreadsheet.DocumentCapability.Disabled;
            this.aMainSpreadsheet.Options.DocumentCapabilities.Pictures = DevExpress.XtraSpreadsheet.DocumentCapability.Disabled;
            this.aMainSpreadsheet.Options.DocumentCapabilities.Undo = DevExpress.XtraSpreadsheet.DocumentCapability.Disabled;
            this.aMainSpreadsheet.Options.TabSelector.Visibility = DevExpress.XtraSpreadsheet.SpreadsheetElementVisibility.Hidden;
            this.aMainSpreadsheet.Options.View.ShowColumnHeaders = false;
            this.aMainSpreadsheet.Options.View.ShowPrintArea = false;
            this.aMainSpreadsheet.Options.View.ShowRowHeaders = false;
            this.aMainSpreadsheet.ReadOnly = true;
            this.aMainSpreadsheet.Size = new System.Drawing.Size(400, 415);
            this.aMainSpreadsheet.TabIndex = 0;
            this.aMainSpreadsheet.ToolTipController = this.aToolTipController;
            this.aMainSpreadsheet.CustomDrawCell += new DevExpress.XtraSpreadsheet.CustomDrawCellEventHandler(this.aMainSpreadsheet_CustomDrawCell);
            this.aMainSpreadsheet.SelectionChanged += new System.EventHandler(this.aMainSpreadsheet_SelectionChanged);
            this.aMainSpreadsheet.CellBeginEdit += new DevExpress.XtraSpreadsheet.CellBeginEditEventHandler(this.aMainSpreadsheet_CellBeginEdit);
            this.aMainSpreadsheet.Click += new System.EventHandler(this.aMainSpreadsheet_Click);
            this.aMainSpreadsheet.KeyDown += new System.Windows.Forms.KeyEventHandler(this.aMainSpreadsheet_KeyDown);
            this.aMainSpreadsheet.MouseLeave += new System.EventHandler(this.aMainSpreadsheet_MouseLeave);
            this.aMainSpreadsheet.MouseMove += new System.Windows.Forms.MouseEventHandler(this.aMainSpreadsheet_MouseMove);
            this.aMainSpreadsheet.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.aMainSpreadsheet_PreviewKeyDown);
            // 
            // aToolTipController
            // 
            this.aToolTipController.ToolTipType = DevExpress.Utils.ToolTipType.Standard;
            this.aToolTipController.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.aToolTipController_GetActiveObjectInfo);
            // 
            // aCaption
            // 
            this.aCaption.Dock = System.Windows.Forms.DockStyle.Top;
            this.aCaption.Font = new System.Drawing.Font("Microsoft JhengHei UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.aCaption.Location = new System.Drawing.Point(0, 0);
            this.aCaption.Name = "aCaption";
            this.aCaption.Size = new System.Drawing.Size(400, 29);
            this.aCaption.TabIndex = 1;
            this.aCaption.Text = "Caption";
            this.aCaption.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // aMainSplit
            // 
            this.aMainSplit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.aMainSplit.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel2;
            this.aMainSplit.IsSplitterFixed = true;
            this.aMainSplit.Location = new System.Drawing.Point(0, 42);
            this.aMainSplit.Name = "aMainSplit";
            this.aMainSplit.Panel1.Controls.Add(this.aSearchEmployeeCaption);
            this.aMainSplit.Panel1.Controls.Add(this.aEmployeeSearch);
            this.aMainSplit.Panel1.Controls.Add(this.aEmployeeList);
            this.aMainSplit.Panel1.Controls.Add(this.aMainSpreadsheet);
            this.aMainSplit.Panel1.Controls.Add(this.aCaption);
            this.aMainSplit.Panel1.MinSize = 400;
            this.aMainSplit.Panel1.Text = "Panel1";
            this.aMainSplit.Panel2.Controls.Add(this.aMainTab);
            this.aMainSplit.Panel2.Padding = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.aMainSplit.Panel2.Text = "Panel2";
            this.aMainSplit.Size = new System.Drawing.Size(797, 444);
            this.aMainSplit.SplitterPosition = 392;
            this.aMainSplit.TabIndex = 3;
            this.aMainSplit.Text = "splitContainerControl1";
            // 
            // aSearchEmployeeCaption
            // 
            this.aSearchEmployeeCaption.AutoSize = true;
            this.aSearchEmployeeCaption.BackColor = System.Drawing.Color.White;
            this.aSearchEmployeeCaption.Font = new System.Drawing.Font("Microsoft JhengHei UI", 11.25F);
            this.aSearchEmployeeCaption.Location = new System.Drawing.Point(3, 98);
            this.aSearchEmployeeCaption.Name = "aSearchEmployeeCaption";
            this.aSearchEmployeeCaption.Size = new System.Drawing.Size(69, 19);
            this.aSearchEmployeeCaption.TabIndex = 4;
            this.aSearchEmployeeCaption.Text = "尋找司機";
            // 
            // aEmployeeSearch
            // 
            this.aEmployeeSearch.Font = new System.Drawing.Font("Microsoft JhengHei UI", 11.25F);
            this.aEmployeeSearch.Location = new System.Drawing.Point(5, 68);
            this.aEmployeeSearch.Name = "aEmployeeSearch";
            this.aEmployeeSearch.Size = new System.Drawing.Size(115, 27);
            this.aEmployeeSearch.TabIndex = 3;
            this.aEmployeeSearch.TextChanged += new System.EventHandler(this.aEmployeeSearch_TextChanged);
            this.aEmployeeSearch.KeyDown += new System.Windows.Forms.KeyEventHandler(this.aEmployeeSearch_KeyDown);
            // 
            // aEmployeeList
            // 
            this.aEmployeeList.DisplayMember = "emp_name";
            this.aEmployeeList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.aEmployeeList.Font = new System.Drawing.Font("Microsoft JhengHei UI", 11.25F);
            this.aEmployeeList.FormattingEnabled = true;
            this.aEmployeeList.Location = new System.Drawing.Point(5, 31);
            this.aEmployeeList.MaxDropDownItems = 10;
            this.aEmployeeList.Name = "aEmployeeList";
            this.aEmployeeList.Size = new System.Drawing.Size(115, 27);
            this.aEmployeeList.TabIndex = 2;
            this.aEmployeeList.ValueMember = "_auto_id";
            this.aEmployeeList.SelectedIndexChanged += new System.EventHandler(this.aEmployeeList_SelectedIndexChanged);
            this.aEmployeeList.MouseMove += new System.Windows.Forms.MouseEventHandler(this.aEmployeeList_MouseMove);
            // 
            // aMainTab
            // 
            this.aMainTab.Controls.Add(this.aShiftTabPage);
            this.aMainTab.Controls.Add(this.aEventTabPage);
            this.aMainTab.Controls.Add(this.aCalendarTabPage);
            this.aMainTab.Dock = System.Windows.Forms.DockStyle.Fill;
            this.aMainTab.Font = new System.Drawing.Font("Microsoft JhengHei UI", 11.25F);
            this.aMainTab.Location = new System.Drawing.Point(0, 0);
            this.aMainTab.Name = "aMainTab";
            this.aMainTab.SelectedIndex = 0;
            this.aMainTab.Size = new System.Drawing.Size(389, 444);
            this.aMainTab.TabIndex = 1;
            // 
            // aShiftTabPage
            // 
            this.aShiftTabPage.Controls.Add(this.aShiftDetail);
            this.aShiftTabPage.Location = new System.Drawing.Point(4, 28);
            this.aShiftTabPage.Name = "aShiftTabPage";
            this.aShiftTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.aShiftTabPage.Size = new System.Drawing.Size(381, 412);
            this.aShiftTabPage.TabIndex = 0;
            this.aShiftTabPage.Text = "更期詳細資料";
            this.aShiftTabPage.UseVisualStyleBackColor = true;
            // 
            // aShiftDetail
            // 
            this.aShiftDetail.CancelShortcut = System.Windows.Forms.Keys.None;
            this.aShiftDetail.CurrentDate = new System.DateTime(((long)(0)));
            this.aShiftDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.aShiftDetail.EditShortcut = System.Windows.Forms.Keys.F3;
            this.aShiftDetail.FlatCode = null;
            this.aShiftDetail.Font = new System.Drawing.Font("Microsoft JhengHei UI", 12F);
            this.aShiftDetail.HolidayView = null;
            this.aShiftDetail.Location = new System.Drawing.Point(3, 3);
            this.aShiftDetail.Margin = new System.Windows.Forms.Padding(5);
            this.aShiftDetail.Name = "aShiftDetail";
            this.aShiftDetail.SearchShortcut = System.Windows.Forms.Keys.F4;
            this.aShiftDetail.Size = new System.Drawing.Size(375, 406);
            this.aShiftDetail.TabIndex = 0;
            this.aShiftDetail.OnRefreshRequest += new System.EventHandler(this.aShiftDetail_OnRefreshRequest);
            // 
            // aCalendarTabPage
            // 
            this.aCalendarTabPage.Controls.Add(this.aCalendar);
            this.aCalendarTabPage.Location = new System.Drawing.Point(4, 28);
            this.aCalendarTabPage.Name = "aCalendarTabPage";
            this.aCalendarTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.aCalendarTabPage.Size = new System.Drawing.Size(381, 412);
            this.aCalendarTabPage.TabIndex = 1;
            this.aCalendarTabPage.Text = "假期日曆";
            this.aCalendarTabPage.UseVisualStyleBackColor = true;
            // 
            // aCalendar
            // 
            this.aCalendar.DateTime = new System.DateTime(2015, 12, 1, 0, 0, 0, 0);
            this.aCalendar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.aCalendar.HighlightTodayCell = DevExpress.Utils.DefaultBoolean.Default;
            this.aCalendar.HotDate = null;
            this.aCalendar.Location = new System.Drawing.Point(3, 3);
            this.aCalendar.Multiselect = false;
            this.aCalendar.Name = "aCalendar";
            this.aCalendar.ShowWeekNumbers = false;
            this.aCalendar.Size = new System.Drawing.Size(375, 406);
            this.aCalendar.TabIndex = 4;
            this.aCalendar.CustomDrawDayNumberCell += new DevExpress.XtraEditors.Calendar.CustomDrawDayNumberCellEventHandler(this.aCalendar_CustomDrawDayNumberCell);
            // 
            // aEventTabPage
            // 
            this.aEventTabPage.Controls.Add(this.aEventGrid);
            this.aEventTabPage.Controls.Add(this.aEventCaption);
            this.aEventTabPage.Location = new System.Drawing.Point(4, 28);
            this.aEventTabPage.Name = "aEventTabPage";
            this.aEventTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.aEventTabPage.Size = new System.Drawing.Size(381, 412);
            this.aEventTabPage.TabIndex = 2;
            this.aEventTabPage.Text = "車牌事件";
            this.aEventTabPage.UseVisualStyleBackColor = true;
            // 
            // aEventGrid
            // 
            this.aEventGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.aEventGrid.Font = new System.Drawing.Font("Microsoft JhengHei UI", 11.25F);
            this.aEventGrid.Location = new System.Drawing.Point(3, 30);
            this.aEventGrid.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.aEventGrid.Name = "aEventGrid";
            this.aEventGrid.ShowGroupingColor = false;
            this.aEventGrid.Size = new System.Drawing.Size(375, 379);
            this.aEventGrid.TabIndex = 0;
            // 
            // aEventCaption
            // 
            this.aEventCaption.Dock = System.Windows.Forms.DockStyle.Top;
            this.aEventCaption.Location = new System.Drawing.Point(3, 3);
            this.aEventCaption.Name = "aEventCaption";
            this.aEventCaption.Size = new System.Drawing.Size(375, 27);
            this.aEventCaption.TabIndex = 1;
            this.aEventCaption.Text = "-";
            this.aEventCaption.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // aHeaderLine
            // 
            this.aHeaderLine.Dock = System.Windows.Forms.DockStyle.Top;
            this.aHeaderLine.Location = new System.Drawing.Point(0, 32);
            this.aHeaderLine.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.aHeaderLine.Name = "aHeaderLine";
            this.aHeaderLine.Size = new System.Drawing.Size(797, 10);
            this.aHeaderLine.TabIndex = 4;
            this.aHeaderLine.Visible = false;
            // 
            // aFilterTab
            // 
            this.aFilterTab.Controls.Add(this.aFilterShiftTabPage);
            this.aFilterTab.Controls.Add(this.aFilterPaidTabPage);
            this.aFilterTab.Dock = System.Windows.Forms.DockStyle.Top;
            this.aFilterTab.Location = new System.Drawing.Point(0, 0);
            this.aFilterTab.Name = "aFilterTab";
            this.aFilterTab.SelectedIndex = 0;
            this.aFilterTab.Size = new System.Drawing.Size(797, 32);
            this.aFilterTab.TabIndex = 5;
            this.aFilterTab.SelectedIndexChanged += new System.EventHandler(this.aFilterTab_SelectedIndexChanged);
            // 
            // aFilterShiftTabPage
            // 
            this.aFilterShiftTabPage.Location = new System.Drawing.Point(4, 28);
            this.aFilterShiftTabPage.Name = "aFilterShiftTabPage";
            this.aFilterShiftTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.aFilterShiftTabPage.Size = new System.Drawing.Size(789, 0);
            this.aFilterShiftTabPage.TabIndex = 0;
            this.aFilterShiftTabPage.Text = "更期資料";
            this.aFilterShiftTabPage.UseVisualStyleBackColor = true;
            // 
            // aFilterPaidTabPage
            // 
            this.aFilterPaidTabPage.Location = new System.Drawing.Point(4, 28);
            this.aFilterPaidTabPage.Name = "aFilterPaidTabPage";
            this.aFilterPaidTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.aFilterPaidTabPage.Size = new System.Drawing.Size(789, 0);
            this.aFilterPaidTabPage.TabIndex = 1;
            this.aFilterPaidTabPage.Text = "應付資料";
            this.aFilterPaidTabPage.UseVisualStyleBackColor = true;
            // 
            // CalendarControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 19F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.aMainSplit);
            this.Controls.Add(this.aHeaderLine);
            this.Controls.Add(this.aFilterTab);
            this.Font = new System.Drawing.Font("Microsoft JhengHei UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.Margin = new System.Windows.Forms.Padding(3, 6, 3, 6);
            this.Name = "CalendarControl";
            this.Size = new System.Drawing.Size(797, 486);
            ((System.ComponentModel.ISupportInitialize)(this.aMainSplit)).EndInit();
            this.aMainSplit.ResumeLayout(false);
            this.aMainTab.ResumeLayout(false);
            this.aShiftTabPage.ResumeLayout(false);
            this.aCalendarTabPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.aCalendar)).EndInit();
            this.aEventTabPage.ResumeLayout(false);
            this.aFilterTab.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private DevExpress.XtraSpreadsheet.SpreadsheetControl aMainSpreadsheet;
        private DevExpress.Utils.ToolTipController aToolTipController;
        private System.Windows.Forms.Label aCaption;
        private DevExpress.XtraEditors.SplitContainerControl aMainSplit;
        private ShiftInfoDetailControl aShiftDetail;
        private memdb.controls.drawline aHeaderLine;
        private System.Windows.Forms.TabControl aMainTab;
        private System.Windows.Forms.TabPage aShiftTabPage;
        private System.Windows.Forms.TabPage aCalendarTabPage;
        private System.Windows.Forms.ComboBox aEmployeeList;
        private System.Windows.Forms.TabControl aFilterTab;
        private System.Windows.Forms.TabPage aFilterShiftTabPage;
        private System.Windows.Forms.TabPage aFilterPaidTabPage;
        private System.Windows.Forms.TextBox aEmployeeSearch;
        private System.Windows.Forms.Label aSearchEmployeeCaption;
        private DevExpress.XtraScheduler.DateNavigator aCalendar;
        private System.Windows.Forms.TabPage aEventTabPage;
        private memdb.controls.grid aEventGrid;
        private System.Windows.Forms.Label aEventCaption;
    }
}
