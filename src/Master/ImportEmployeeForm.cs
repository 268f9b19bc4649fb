/*
 * Imports driver records into the Employee table, reading each one from a GemBox ExcelRow, a text
 * line or a DevExpress worksheet row. Each SaveRow overload copies 38 source cells, in a fixed
 * column order, into a DataTable row shaped by CreateDataTable, and InitGrid shows a subset of
 * those columns. ImportRow then handles one staged row at a time: it rejects a name already in
 * use, finds or creates the named shift and area listing, and inserts the employee. Last, it runs
 * the morning and night EmployeeShift inserts, which need the new employee's auto id. A newly
 * created shift also gets two ShiftPrice rows from the same row's prices and day flags, written
 * before the employee insert.
 */
namespace taxi.Master
{
    using DevExpress.Spreadsheet;
    using GemBox.Spreadsheet;
    using EvlaViaCore.Database;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Windows.Forms;
    using taxi.Master.DB;

    /// <summary>
    /// Import form for drivers, built on ImportForm. The DataTable columns, the three SaveRow
    /// overloads and the insert builders all share the same column names, so renaming a column
    /// means changing it in each of them.
    /// </summary>
    public class ImportEmployeeForm : ImportForm
    {
        private IContainer components = null;
        /// <summary>
        /// Today's date from the database's system time, with the time of day dropped, read once in
        /// the constructor. The date parses in SaveRow and ImportRow use it as their starting
        /// value.
        /// </summary>
        private DateTime _Today;

        /// <summary>
        /// The title is set after InitializeComponent, which would otherwise leave its own
        /// placeholder text on the form.
        /// </summary>
        public ImportEmployeeForm()
        {
            this.InitializeComponent();
            this.Text = "匯入司機";
            base.UseSpreadsheet = true;
            this._Today = Common.DBController.GetSystemDateTime().Date;
        }

        private List<CommandInfo> AddShift(DataRow pDataRow, ref long pShiftAutoID)
        {
            List<CommandInfo> _CommandList = new List<CommandInfo>();
            // Exact match on shi_name, with quotes in the cell escaped by ReplaceSqlQuote. If
            // several rows share the name, the first one returned is used.
            DataTable _Table = Common.DBController.Fill(string.Format("select * from [Shift] where shi_name = '{0}'", Common.ReplaceSqlQuote(pDataRow["shift"].ToString())));
            if (_Table.Rows.Count > 0)
            {
                // An existing shift is reused as it is, so no ShiftPrice rows are added for it and
                // the row's prices only reach EmployeeShift.
                pShiftAutoID = Convert.ToInt64(_Table.Rows[0]["_auto_id"]);
            }
            else
            {
                // SaveShift returns -1 when the insert fails. The commands below are still built,
                // and ImportRow checks the id before it uses them.
                pShiftAutoID = this.SaveShift(pDataRow);
            }
            // Morning is always first in the list, so ImportRow executes the morning row before
            // the night row.
            _CommandList.Add(this.InsertEmployeeShiftItem(pDataRow, pShiftAutoID, ShiftType.Morning));
            _CommandList.Add(this.InsertEmployeeShiftItem(pDataRow, pShiftAutoID, ShiftType.Night));
            return _CommandList;
        }

        /// <summary>
        /// Inserts a new Shift named after the row's shift cell and returns its auto id, or -1 if
        /// the insert fails or gives no id. On success it also writes the morning and night
        /// ShiftPrice rows straight away.
        /// </summary>
        private long SaveShift(DataRow pDataRow)
        {
            // -1 is the "no shift" sentinel that AddShift hands back and ImportRow tests with <=
            // -1.
            long shiftAutoID = -1L;
            string _Sql = "INSERT INTO [Shift]\r\n                                ([shi_index]\r\n                               ,[shi_code]\r\n                               ,[shi_name]\r\n                               ,[shi_remark])\r\n                             VALUES\r\n                                   (@1\r\n                                   ,@2\r\n                                   ,@3\r\n                                   ,@4\r\n                                   )";
            CommandInfo _Info = new CommandInfo(_Sql, EvlaViaCore.Database.CommandType.Text, true);
            _Info.AddParameter("@1", DbType.Int32, 0);
            // Code and name both take the cell text. For example, a shift cell of "A" gives
            // shi_code "A" and shi_name "A", which is the name the lookup in AddShift matches on
            // later imports.
            _Info.AddParameter("@2", DbType.String, pDataRow["shift"].ToString());
            _Info.AddParameter("@3", DbType.String, pDataRow["shift"].ToString());
            _Info.AddParameter("@4", DbType.String, "");
            if (Common.DBController.Execute(_Info))
            {
                // ResultAutoID is read only after a successful Execute. Until then shiftAutoID
                // stays -1.
                shiftAutoID = _Info.ResultAutoID;
                if (shiftAutoID > -1L)
                {
                    // The ShiftPrice inserts do not report success, so the shift id is returned
                    // even if one of them fails.
                    this.InsertShiftMasterItem(pDataRow, shiftAutoID, ShiftType.Morning);
                    this.InsertShiftMasterItem(pDataRow, shiftAutoID, ShiftType.Night);
                }
            }
            return shiftAutoID;
        }

        /// <summary>
        /// Staging table for one imported row per source line. Every column except fld_index and
        /// error holds text, so prices and Y flags are parsed only when the inserts are built. The
        /// row and status columns are filled by SaveRow, and status is shown in the grid.
        /// </summary>
        public override DataTable CreateDataTable()
        {
            return new DataTable { Columns = { 
		{ "fld_index", typeof(int) },
     	{ "name", typeof(string) },
     	{ "tel1", typeof(string) },
     	{ "tel2", typeof(string) },
     	{ "tel3", typeof(string) },
     	{ "address", typeof(string) },
     	{ "dob", typeof(string) },
     	{ "sex", typeof(string) },
     	{ "area", typeof(string) },
     	{ "id", typeof(string) },
     	{ "ref", typeof(string) },
     	{ "lic1", typeof(string) },
     	{ "lic2", typeof(string) },
     	{ "shift", typeof(string) },
     	{ "remark", typeof(string) },
     	{ "s1_price1", typeof(string) },
     	{ "s1_price2", typeof(string) },
     	{ "s1_long", typeof(string) },
     	{ "s1_full", typeof(string) },
     	{ "s1_1", typeof(string) },
     	{ "s1_2", typeof(string) },
     	{ "s1_3", typeof(string) },
     	{ "s1_4", typeof(string) },
     	{ "s1_5", typeof(string) },
     	{ "s1_6", typeof(string) },
     	{ "s1_7", typeof(string) },
     	{ "s2_price1", typeof(string) },
     	{ "s2_price2", typeof(string) },
     	{ "s2_long", typeof(string) },
     	{ "s2_full", typeof(string) },
     	{ "s2_1", typeof(string) },
     	{ "s2_2", typeof(string) },
     	{ "s2_3", typeof(string) },
     	{ "s2_4", typeof(string) },
     	{ "s2_5", typeof(string) },
     	{ "s2_6", typeof(string) },
     	{ "s2_7", typeof(string) },
     	{ "status", typeof(string) },
     	{ "error", typeof(bool) },
     	{ "row", typeof(string) },
    	}
    }
;
        }

        /// <summary>
        /// Imports one staged row and reports the outcome in pMessage, which ends up in the row's
        /// status text. The steps run in a fixed order: duplicate check, shift, area listing,
        /// employee insert, then the EmployeeShift rows. An early return leaves nothing written
        /// except for a shift that AddShift may already have created.
        /// </summary>
        protected override bool ImportRow(object pRow, DataRow pDataRow, ref string pMessage)
        {
            bool _Result = false;
            long _AutoID = -1L;
            long _ShiftAutoID = -1L;
            // Drivers are matched by exact name, so a row whose name already exists is skipped,
            // not updated.
            DataTable _Table = Common.DBController.Fill(string.Format("select * from [Employee] where emp_name = '{0}'", Common.ReplaceSqlQuote(pDataRow["name"].ToString())));
            CommandInfo _Info = null;
            if (_Table.Rows.Count > 0)
            {
                pMessage = "未能匯入，司機名稱已存在。";
                return false;
            }
            // Must come before the Employee insert, because emp_shi_auto_id (@19) needs the shift
            // id.
            List<CommandInfo> _CommandList = this.AddShift(pDataRow, ref _ShiftAutoID);
            // Only the -1 from a failed SaveShift can land here, since an existing shift's stored
            // auto id is used as it is.
            if (_ShiftAutoID <= -1L)
            {
                pMessage = "未能匯入，未能新增更期類別。";
                return false;
            }
            // The area cell is looked up as an AreaType listing. A value <= -1 means it was not
            // found, and a listing is then added with the cell text as both its code and its name.
            long listingsAutoID = Helper.GetListingsAutoID(pDataRow["area"].ToString(), ListingType.AreaType);
            if (listingsAutoID <= -1L)
            {
                listingsAutoID = Helper.AddListing(pDataRow["area"].ToString(), pDataRow["area"].ToString(), 0, (int)ListingType.AreaType);
            }
            try
            {
                string _Sql = "INSERT INTO [Employee]\r\n                                           ([emp_code]\r\n                                           ,[emp_name]\r\n                                           ,[emp_othername]\r\n                                           ,[emp_othername2]\r\n                                           ,[emp_tel1]\r\n                                           ,[emp_tel2]\r\n                                           ,[emp_tel3]\r\n                                           ,[emp_email1]\r\n                                           ,[emp_email2]\r\n                                           ,[emp_email3]\r\n                                           ,[emp_address]\r\n                                           ,[emp_remark]\r\n                                           ,[emp_sex]\r\n                                           ,[emp_dob]\r\n                                           ,[emp_id]\r\n                                           ,[emp_license1]\r\n                                           ,[emp_license2]\r\n                                           ,[emp_ref]\r\n                                           ,[emp_shi_auto_id]\r\n                                           ,[emp_enabled]\r\n                                            ,[emp_haskey]\r\n                                            ,[emp_area_auto_id])\r\n                                     VALUES\r\n                                           (@1\r\n                                           ,@2\r\n                                           ,@3\r\n                                           ,@4\r\n                                           ,@5\r\n                                           ,@6\r\n                                           ,@7\r\n                                           ,@8\r\n                                           ,@9\r\n                                           ,@10\r\n                                           ,@11\r\n                                           ,@12\r\n                                           ,@13\r\n                                           ,@14\r\n                                           ,@15\r\n                                           ,@16\r\n                                           ,@17\r\n                                           ,@18\r\n                                           ,@19\r\n                                           ,@20\r\n                                            ,@21\r\n                                            ,@22)";
                _Info = new CommandInfo(_Sql, EvlaViaCore.Database.CommandType.Text, true);
                // A new employee code is generated for every imported row. No code is read from
                // the source.
                string employeeCode = Common.GetEmployeeCode(false, false);
                _Info.AddParameter("@1", DbType.String, employeeCode);
                _Info.AddParameter("@2", DbType.String, pDataRow["name"].ToString());
                // Other names and all three e-mail fields have no source columns and are stored
                // empty.
                _Info.AddParameter("@3", DbType.String, "");
                _Info.AddParameter("@4", DbType.String, "");
                _Info.AddParameter("@5", DbType.String, pDataRow["tel1"].ToString());
                _Info.AddParameter("@6", DbType.String, pDataRow["tel2"].ToString());
                _Info.AddParameter("@7", DbType.String, pDataRow["tel3"].ToString());
                _Info.AddParameter("@8", DbType.String, "");
                _Info.AddParameter("@9", DbType.String, "");
                _Info.AddParameter("@10", DbType.String, "");
                _Info.AddParameter("@11", DbType.String, pDataRow["address"].ToString());
                _Info.AddParameter("@12", DbType.String, pDataRow["remark"].ToString());
                // Only an exact "M" maps to 0. Any other value, including "m", "F" or an empty
                // cell, maps to 1.
                _Info.AddParameter("@13", DbType.Int32, (pDataRow["sex"].ToString() == "M") ? 0 : 1);
                DateTime time = this._Today.Date;
                // The dob cell was written by SaveRow as yyyy/MM/dd, or as 2000/01/01 when the
                // source date did not parse, so it is normally parseable here. Only the date part
                // is stored.
                DateTime.TryParse(pDataRow["dob"].ToString(), out time);
                _Info.AddParameter("@14", DbType.DateTime, time.Date);
                _Info.AddParameter("@15", DbType.String, pDataRow["id"].ToString());
                _Info.AddParameter("@16", DbType.String, pDataRow["lic1"].ToString());
                _Info.AddParameter("@17", DbType.String, pDataRow["lic2"].ToString());
                _Info.AddParameter("@18", DbType.String, pDataRow["ref"].ToString());
                // Links the employee to the shift resolved above, the same id the EmployeeShift
                // rows get in @2.
                _Info.AddParameter("@19", DbType.Int64, _ShiftAutoID);
                // Every imported driver is stored enabled (1) and without a key (0).
                _Info.AddParameter("@20", DbType.Int32, 1);
                _Info.AddParameter("@21", DbType.Int32, 0);
                // The area listing id from the lookup or from AddListing. The AddListing result is
                // not checked again before it is stored.
                _Info.AddParameter("@22", DbType.Int64, listingsAutoID);
                // A failed insert leaves _AutoID at -1, so the success block below is skipped and
                // false is returned with pMessage still as the caller passed it.
                _Result = Common.DBController.Execute(_Info);
                if (_Result)
                {
                    _AutoID = _Info.ResultAutoID;
                    // Each pending EmployeeShift command gets @1 set to the new employee's auto id
                    // only now, because that id exists only after the Employee insert. Both the
                    // morning and the night command are run in list order; a failed one throws to
                    // the catch below.
                    _CommandList.ForEach(delegate(CommandInfo pInfo)
                    {
                        pInfo.AddParameter("@1", DbType.Int64, _AutoID);
                        if (!Common.DBController.Execute(pInfo)) throw new Exception(pInfo.ErrorMessage);
                    });
                }
                // Success is reported once the employee row has an auto id and its EmployeeShift
                // rows are saved.
                if (_AutoID > -1L)
                {
                    pMessage = "成功匯入。";
                    _Result = true;
                }
            }
            catch (Exception exception)
            {
                // Catches an exception from a failed EmployeeShift command as well, and prefixes
                // its message with the "could not import" text.
                pMessage = "未能匯入，" + exception.Message;
                _Result = false;
            }
            return _Result;
        }

        private EvlaViaCore.Database.CommandInfo InsertEmployeeShiftItem(DataRow pDataRow, long pShiftAutoID, ShiftType pShiftType)
        {
            string _Sql = "INSERT INTO [EmployeeShift]\r\n                           ([ems_emp_auto_id]\r\n                           ,[ems_shi_auto_id]\r\n                           ,[ems_price1]\r\n                           ,[ems_price2]\r\n                           ,[ems_price3]\r\n                           ,[ems_price4]\r\n                           ,[ems_day0]\r\n                           ,[ems_day1]\r\n                           ,[ems_day2]\r\n                           ,[ems_day3]\r\n                           ,[ems_day4]\r\n                           ,[ems_day5]\r\n                           ,[ems_day6]\r\n                           ,[ems_dayall]\r\n                           ,[ems_dayoption]\r\n                           ,[ems_sht_auto_id]\r\n                           ,[ems_islong]\r\n                           ,[ems_remark]\r\n                           ,[ems_enabled])\r\n                         VALUES\r\n                           (@1\r\n                           ,@2\r\n                           ,@3\r\n                           ,@4\r\n                           ,@5\r\n                           ,@6\r\n                           ,@7\r\n                           ,@8\r\n                           ,@9\r\n                           ,@10\r\n                           ,@11\r\n                           ,@12\r\n                           ,@13\r\n                           ,@14\r\n                           ,@15\r\n                           ,@16\r\n                           ,@17\r\n                           ,@18\r\n                           ,@19)";
            CommandInfo _Info = new CommandInfo(_Sql, EvlaViaCore.Database.CommandType.Text, true);
            // Selects the column prefix from the shift type: Morning reads s1_*, any other type
            // reads s2_*. For example, Night reads s2_price1 and s2_long.
            string _ShiftNo = (pShiftType == ShiftType.Morning) ? "1" : "2";
            _Info.AddParameter("@2", DbType.Int64, pShiftAutoID);
            decimal price1 = 0M;
            decimal price2 = 0M;
            // A price cell that does not parse stays 0, because TryParse yields 0 on failure. For
            // example, "120.5" gives 120.5 and "" gives 0.
            decimal.TryParse(pDataRow["s" + _ShiftNo + "_price1"].ToString(), out price1);
            decimal.TryParse(pDataRow["s" + _ShiftNo + "_price2"].ToString(), out price2);
            _Info.AddParameter("@3", DbType.Decimal, price1);
            _Info.AddParameter("@4", DbType.Decimal, price2);
            // Only two prices come from the source. Price 3 and price 4 are always 0.
            _Info.AddParameter("@5", DbType.Decimal, 0);
            _Info.AddParameter("@6", DbType.Decimal, 0);
            // The _7 column goes to ems_day0 and columns _1 to _6 go to ems_day1 to ems_day6. A
            // day counts as set only when its cell is exactly "Y".
            _Info.AddParameter("@7", DbType.Int32, (pDataRow["s" + _ShiftNo + "_7"].ToString() == "Y") ? 1 : 0);
            _Info.AddParameter("@8", DbType.Int32, (pDataRow["s" + _ShiftNo + "_1"].ToString() == "Y") ? 1 : 0);
            _Info.AddParameter("@9", DbType.Int32, (pDataRow["s" + _ShiftNo + "_2"].ToString() == "Y") ? 1 : 0);
            _Info.AddParameter("@10", DbType.Int32, (pDataRow["s" + _ShiftNo + "_3"].ToString() == "Y") ? 1 : 0);
            _Info.AddParameter("@11", DbType.Int32, (pDataRow["s" + _ShiftNo + "_4"].ToString() == "Y") ? 1 : 0);
            _Info.AddParameter("@12", DbType.Int32, (pDataRow["s" + _ShiftNo + "_5"].ToString() == "Y") ? 1 : 0);
            _Info.AddParameter("@13", DbType.Int32, (pDataRow["s" + _ShiftNo + "_6"].ToString() == "Y") ? 1 : 0);
            // The full flag fills ems_dayall. ems_dayoption always gets 0.
            _Info.AddParameter("@14", DbType.Int32, (pDataRow["s" + _ShiftNo + "_full"].ToString() == "Y") ? 1 : 0);
            _Info.AddParameter("@15", DbType.Int32, 0);
            // The shift type's numeric value is stored as ems_sht_auto_id.
            _Info.AddParameter("@16", DbType.Int32, (int)pShiftType);
            // The long flag fills ems_islong, again only for an exact "Y".
            _Info.AddParameter("@17", DbType.Int32, (pDataRow["s" + _ShiftNo + "_long"].ToString() == "Y") ? 1 : 0);
            _Info.AddParameter("@18", DbType.String, "");
            // The remark is empty and the row is stored enabled.
            _Info.AddParameter("@19", DbType.Int32, 1);
            return _Info;
        }

        /// <summary>
        /// Writes one ShiftPrice row for a newly created shift, using the same column mapping as
        /// InsertEmployeeShiftItem but keyed by the shift id. It executes at once, and its result
        /// is not returned.
        /// </summary>
        private void InsertShiftMasterItem(DataRow pDataRow, long pShiftAutoID, ShiftType pShiftType)
        {
            string _Sql = "INSERT INTO [ShiftPrice]\r\n                               ([shp_shi_auto_id]\r\n                               ,[shp_price1]\r\n                               ,[shp_price2]\r\n                               ,[shp_price3]\r\n                               ,[shp_price4]\r\n                               ,[shp_day0]\r\n                               ,[shp_day1]\r\n                               ,[shp_day2]\r\n                               ,[shp_day3]\r\n                               ,[shp_day4]\r\n                               ,[shp_day5]\r\n                               ,[shp_day6]\r\n                               ,[shp_dayall]\r\n                               ,[shp_dayoption]\r\n                               ,[shp_sht_auto_id]\r\n                               ,[shp_islong])\r\n                         VALUES\r\n                               (@1\r\n                               ,@2\r\n                               ,@3\r\n                               ,@4\r\n                               ,@5\r\n                               ,@6\r\n                               ,@7\r\n                               ,@8\r\n                               ,@9\r\n                               ,@10\r\n                               ,@11\r\n                               ,@12\r\n                               ,@13\r\n                               ,@14\r\n                               ,@15\r\n                               ,@16)";
            string _ShiftNo = (pShiftType == ShiftType.Morning) ? "1" : "2";
            CommandInfo _Info = new CommandInfo(_Sql, EvlaViaCore.Database.CommandType.Text, true);
            // Parameters start at @1 here because ShiftPrice has no employee column. The price and
            // day parameters are therefore numbered one lower than in the EmployeeShift insert.
            _Info.AddParameter("@1", DbType.Int64, pShiftAutoID);
            decimal price1 = 0M;
            decimal price2 = 0M;
            decimal.TryParse(pDataRow["s" + _ShiftNo + "_price1"].ToString(), out price1);
            decimal.TryParse(pDataRow["s" + _ShiftNo + "_price2"].ToString(), out price2);
            _Info.AddParameter("@2", DbType.Decimal, price1);
            _Info.AddParameter("@3", DbType.Decimal, price2);
            _Info.AddParameter("@4", DbType.Decimal, 0);
            _Info.AddParameter("@5", DbType.Decimal, 0);
            // As in EmployeeShift: _7 goes to shp_day0, _1 to _6 go to shp_day1 to shp_day6, and
            // only "Y" sets a flag.
            _Info.AddParameter("@6", DbType.Int32, (pDataRow["s" + _ShiftNo + "_7"].ToString() == "Y") ? 1 : 0);
            _Info.AddParameter("@7", DbType.Int32, (pDataRow["s" + _ShiftNo + "_1"].ToString() == "Y") ? 1 : 0);
            _Info.AddParameter("@8", DbType.Int32, (pDataRow["s" + _ShiftNo + "_2"].ToString() == "Y") ? 1 : 0);
            _Info.AddParameter("@9", DbType.Int32, (pDataRow["s" + _ShiftNo + "_3"].ToString() == "Y") ? 1 : 0);
            _Info.AddParameter("@10", DbType.Int32, (pDataRow["s" + _ShiftNo + "_4"].ToString() == "Y") ? 1 : 0);
            _Info.AddParameter("@11", DbType.Int32, (pDataRow["s" + _ShiftNo + "_5"].ToString() == "Y") ? 1 : 0);
            _Info.AddParameter("@12", DbType.Int32, (pDataRow["s" + _ShiftNo + "_6"].ToString() == "Y") ? 1 : 0);
            _Info.AddParameter("@13", DbType.Int32, (pDataRow["s" + _ShiftNo + "_full"].ToString() == "Y") ? 1 : 0);
            _Info.AddParameter("@14", DbType.Int32, 0);
            _Info.AddParameter("@15", DbType.Int32, (int)pShiftType);
            _Info.AddParameter("@16", DbType.Int32, (pDataRow["s" + _ShiftNo + "_long"].ToString() == "Y") ? 1 : 0);
            Common.DBController.Execute(_Info);
        }

        /// <summary>
        /// Shows only the columns a user needs to check a row before import: index, name, phones,
        /// area, date of birth, sex, shift, remark and the status text. Address, ID, licences and
        /// the per-shift prices stay in the DataTable without a grid column.
        /// </summary>
        public override void InitGrid()
        {
            this.aMainGrid.StartAddColumn();
            // The untitled first column shows the fld_index that SaveRow fills from the source row
            // index.
            this.aMainGrid.AddColumn("", "fld_index", 50, typeof(string), DataGridViewContentAlignment.MiddleCenter, "");
            this.aMainGrid.AddColumn("名稱", "name", 100, null, DataGridViewContentAlignment.MiddleLeft, "");
            this.aMainGrid.AddColumn("電話 1", "tel1", 120, null, DataGridViewContentAlignment.MiddleLeft, "");
            this.aMainGrid.AddColumn("電話 2", "tel2", 120, null, DataGridViewContentAlignment.MiddleLeft, "");
            this.aMainGrid.AddColumn("電話 3", "tel3", 120, null, DataGridViewContentAlignment.MiddleLeft, "");
            this.aMainGrid.AddColumn("地區", "area", 100, null, DataGridViewContentAlignment.MiddleLeft, "");
            this.aMainGrid.AddColumn("出生日期", "dob", 120, null, DataGridViewContentAlignment.MiddleLeft, "");
            this.aMainGrid.AddColumn("性別", "sex", 60, typeof(string), DataGridViewContentAlignment.MiddleCenter, "");
            this.aMainGrid.AddColumn("更期類別", "shift", 100, null, DataGridViewContentAlignment.MiddleLeft, "");
            this.aMainGrid.AddColumn("備註", "remark", 160, null, DataGridViewContentAlignment.MiddleLeft, "");
            // The widest column carries the message that ImportRow returns for each row.
            this.aMainGrid.AddColumn("匯入狀態", "status", 300, null, DataGridViewContentAlignment.MiddleLeft, "");
            this.aMainGrid.EndAddColumn();
        }

        /// <summary>
        /// Disposes the designer container, then lets the base form release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup. The constructor replaces the Text set here with the form's real title.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Text = "ImportEmployeeForm";
        }

        /// <summary>
        /// Copies a GemBox ExcelRow into the staging row by cell position. Cells 0 to 37 hold, in
        /// order: name, three phones, three address parts, date of birth, sex, area, id, ref, two
        /// licences, shift, remark, then 11 cells for shift 1 and 11 for shift 2. Each shift block
        /// is price1, price2, long, full, day 7, then days 1 to 6.
        /// </summary>
        public override void SaveRow(DataRow pNewRow, int pIndex, ExcelRow pRow)
        {
            // Each read post-increments index, so the order of the assignments below is the column
            // layout. Inserting or moving a line shifts every later column.
            int index = 0;
            pNewRow["fld_index"] = pIndex.ToString();
            // GetValue gets "" as its default value for each cell.
            pNewRow["name"] = this.GetValue(pRow.Cells[index++].Value, "");
            pNewRow["tel1"] = this.GetValue(pRow.Cells[index++].Value, "");
            pNewRow["tel2"] = this.GetValue(pRow.Cells[index++].Value, "");
            pNewRow["tel3"] = this.GetValue(pRow.Cells[index++].Value, "");
            // Cells 4, 5 and 6 are read in that order and passed as three parts to
            // Address.GetAddress, which builds the single address text.
            pNewRow["address"] = Address.GetAddress(new string[] { this.GetValue(pRow.Cells[index++].Value, ""), this.GetValue(pRow.Cells[index++].Value, ""), this.GetValue(pRow.Cells[index++].Value, "") });
            DateTime time = this._Today.Date;
            // Cell 7 is the date of birth, which is normalised to yyyy/MM/dd. For example,
            // "1980-3-5" becomes "1980/03/05" when the current culture parses it.
            if (DateTime.TryParse(this.GetValue(pRow.Cells[index++].Value, ""), out time))
            {
                pNewRow["dob"] = time.ToString("yyyy/MM/dd");
            }
            else
            {
                // An empty or unparseable date becomes the fixed value 2000/01/01, not today's
                // date.
                pNewRow["dob"] = "2000/01/01";
            }
            pNewRow["sex"] = this.GetValue(pRow.Cells[index++].Value, "");
            pNewRow["area"] = this.GetValue(pRow.Cells[index++].Value, "");
            pNewRow["id"] = this.GetValue(pRow.Cells[index++].Value, "");
            pNewRow["ref"] = this.GetValue(pRow.Cells[index++].Value, "");
            pNewRow["lic1"] = this.GetValue(pRow.Cells[index++].Value, "");
            pNewRow["lic2"] = this.GetValue(pRow.Cells[index++].Value, "");
            pNewRow["shift"] = this.GetValue(pRow.Cells[index++].Value, "");
            pNewRow["remark"] = this.GetValue(pRow.Cells[index++].Value, "");
            pNewRow["s1_price1"] = this.GetValue(pRow.Cells[index++].Value, "");
            pNewRow["s1_price2"] = this.GetValue(pRow.Cells[index++].Value, "");
            pNewRow["s1_long"] = this.GetValue(pRow.Cells[index++].Value, "");
            pNewRow["s1_full"] = this.GetValue(pRow.Cells[index++].Value, "");
            // Day 7 is read before days 1 to 6, matching the source column order. The insert
            // builders map it to day0.
            pNewRow["s1_7"] = this.GetValue(pRow.Cells[index++].Value, "");
            pNewRow["s1_1"] = this.GetValue(pRow.Cells[index++].Value, "");
            pNewRow["s1_2"] = this.GetValue(pRow.Cells[index++].Value, "");
            pNewRow["s1_3"] = this.GetValue(pRow.Cells[index++].Value, "");
            pNewRow["s1_4"] = this.GetValue(pRow.Cells[index++].Value, "");
            pNewRow["s1_5"] = this.GetValue(pRow.Cells[index++].Value, "");
            pNewRow["s1_6"] = this.GetValue(pRow.Cells[index++].Value, "");
            // Cell 27 starts the second shift block, which has the same 11-cell layout as the
            // first.
            pNewRow["s2_price1"] = this.GetValue(pRow.Cells[index++].Value, "");
            pNewRow["s2_price2"] = this.GetValue(pRow.Cells[index++].Value, "");
            pNewRow["s2_long"] = this.GetValue(pRow.Cells[index++].Value, "");
            pNewRow["s2_full"] = this.GetValue(pRow.Cells[index++].Value, "");
            pNewRow["s2_7"] = this.GetValue(pRow.Cells[index++].Value, "");
            pNewRow["s2_1"] = this.GetValue(pRow.Cells[index++].Value, "");
            pNewRow["s2_2"] = this.GetValue(pRow.Cells[index++].Value, "");
            pNewRow["s2_3"] = this.GetValue(pRow.Cells[index++].Value, "");
            pNewRow["s2_4"] = this.GetValue(pRow.Cells[index++].Value, "");
            pNewRow["s2_5"] = this.GetValue(pRow.Cells[index++].Value, "");
            pNewRow["s2_6"] = this.GetValue(pRow.Cells[index++].Value, "");
            // Status starts empty and is later set from ImportRow's message.
            pNewRow["status"] = "";
            // Keeps the source row object with the staged data.
            pNewRow["row"] = pRow;
        }

        /// <summary>
        /// Same layout and rules as the ExcelRow overload, but each value is read from the text
        /// line by its field position through GetValue.
        /// </summary>
        public override void SaveRow(DataRow pNewRow, int pIndex, string pRow)
        {
            int index = 0;
            pNewRow["fld_index"] = pIndex.ToString();
            pNewRow["name"] = this.GetValue(pRow, index++, "");
            pNewRow["tel1"] = this.GetValue(pRow, index++, "");
            pNewRow["tel2"] = this.GetValue(pRow, index++, "");
            pNewRow["tel3"] = this.GetValue(pRow, index++, "");
            // Fields 4 to 6 are the three address parts, combined the same way as in the
            // spreadsheet overloads.
            pNewRow["address"] = Address.GetAddress(new string[] { this.GetValue(pRow, index++, ""), this.GetValue(pRow, index++, ""), this.GetValue(pRow, index++, "") });
            DateTime time = this._Today.Date;
            // Field 7 gets the same date handling: yyyy/MM/dd when it parses, 2000/01/01
            // otherwise.
            if (DateTime.TryParse(this.GetValue(pRow, index++, ""), out time))
            {
                pNewRow["dob"] = time.ToString("yyyy/MM/dd");
            }
            else
            {
                pNewRow["dob"] = "2000/01/01";
            }
            pNewRow["sex"] = this.GetValue(pRow, index++, "");
            pNewRow["area"] = this.GetValue(pRow, index++, "");
            pNewRow["id"] = this.GetValue(pRow, index++, "");
            pNewRow["ref"] = this.GetValue(pRow, index++, "");
            pNewRow["lic1"] = this.GetValue(pRow, index++, "");
            pNewRow["lic2"] = this.GetValue(pRow, index++, "");
            pNewRow["shift"] = this.GetValue(pRow, index++, "");
            pNewRow["remark"] = this.GetValue(pRow, index++, "");
            pNewRow["s1_price1"] = this.GetValue(pRow, index++, "");
            pNewRow["s1_price2"] = this.GetValue(pRow, index++, "");
            pNewRow["s1_long"] = this.GetValue(pRow, index++, "");
            pNewRow["s1_full"] = this.GetValue(pRow, index++, "");
            pNewRow["s1_7"] = this.GetValue(pRow, index++, "");
            pNewRow["s1_1"] = this.GetValue(pRow, index++, "");
            pNewRow["s1_2"] = this.GetValue(pRow, index++, "");
            pNewRow["s1_3"] = this.GetValue(pRow, index++, "");
            pNewRow["s1_4"] = this.GetValue(pRow, index++, "");
            pNewRow["s1_5"] = this.GetValue(pRow, index++, "");
            pNewRow["s1_6"] = this.GetValue(pRow, index++, "");
            pNewRow["s2_price1"] = this.GetValue(pRow, index++, "");
            pNewRow["s2_price2"] = this.GetValue(pRow, index++, "");
            pNewRow["s2_long"] = this.GetValue(pRow, index++, "");
            pNewRow["s2_full"] = this.GetValue(pRow, index++, "");
            pNewRow["s2_7"] = this.GetValue(pRow, index++, "");
            pNewRow["s2_1"] = this.GetValue(pRow, index++, "");
            pNewRow["s2_2"] = this.GetValue(pRow, index++, "");
            pNewRow["s2_3"] = this.GetValue(pRow, index++, "");
            pNewRow["s2_4"] = this.GetValue(pRow, index++, "");
            pNewRow["s2_5"] = this.GetValue(pRow, index++, "");
            pNewRow["s2_6"] = this.GetValue(pRow, index++, "");
            pNewRow["status"] = "";
            // The raw text line is stored in the row column.
            pNewRow["row"] = pRow;
        }

        /// <summary>
        /// Same layout and rules as the other overloads, reading from a DevExpress worksheet. Each
        /// cell is fetched from pWorksheet with its column index and pIndex, not from pRow, which
        /// is only stored.
        /// </summary>
        public override void SaveRow(DataRow pNewRow, int pIndex, Worksheet pWorksheet, DevExpress.Spreadsheet.Row pRow)
        {
            int index = 0;
            pNewRow["fld_index"] = pIndex.ToString();
            // pIndex is passed with every column index, so the staged row's fld_index and the
            // worksheet position come from the same number.
            pNewRow["name"] = this.GetSpreadsheetValue(pWorksheet, index++, pIndex, "");
            pNewRow["tel1"] = this.GetSpreadsheetValue(pWorksheet, index++, pIndex, "");
            pNewRow["tel2"] = this.GetSpreadsheetValue(pWorksheet, index++, pIndex, "");
            pNewRow["tel3"] = this.GetSpreadsheetValue(pWorksheet, index++, pIndex, "");
            pNewRow["address"] = Address.GetAddress(new string[] { this.GetSpreadsheetValue(pWorksheet, index++, pIndex, ""), this.GetSpreadsheetValue(pWorksheet, index++, pIndex, ""), this.GetSpreadsheetValue(pWorksheet, index++, pIndex, "") });
            DateTime time = this._Today.Date;
            // Column 7 gets the same date handling as the other overloads, falling back to
            // 2000/01/01.
            if (DateTime.TryParse(this.GetSpreadsheetValue(pWorksheet, index++, pIndex, ""), out time))
            {
                pNewRow["dob"] = time.ToString("yyyy/MM/dd");
            }
            else
            {
                pNewRow["dob"] = "2000/01/01";
            }
            pNewRow["sex"] = this.GetSpreadsheetValue(pWorksheet, index++, pIndex, "");
            pNewRow["area"] = this.GetSpreadsheetValue(pWorksheet, index++, pIndex, "");
            pNewRow["id"] = this.GetSpreadsheetValue(pWorksheet, index++, pIndex, "");
            pNewRow["ref"] = this.GetSpreadsheetValue(pWorksheet, index++, pIndex, "");
            pNewRow["lic1"] = this.GetSpreadsheetValue(pWorksheet, index++, pIndex, "");
            pNewRow["lic2"] = this.GetSpreadsheetValue(pWorksheet, index++, pIndex, "");
            pNewRow["shift"] = this.GetSpreadsheetValue(pWorksheet, index++, pIndex, "");
            pNewRow["remark"] = this.GetSpreadsheetValue(pWorksheet, index++, pIndex, "");
            pNewRow["s1_price1"] = this.GetSpreadsheetValue(pWorksheet, index++, pIndex, "");
            pNewRow["s1_price2"] = this.GetSpreadsheetValue(pWorksheet, index++, pIndex, "");
            pNewRow["s1_long"] = this.GetSpreadsheetValue(pWorksheet, index++, pIndex, "");
            pNewRow["s1_full"] = this.GetSpreadsheetValue(pWorksheet, index++, pIndex, "");
            pNewRow["s1_7"] = this.GetSpreadsheetValue(pWorksheet, index++, pIndex, "");
            pNewRow["s1_1"] = this.GetSpreadsheetValue(pWorksheet, index++, pIndex, "");
            pNewRow["s1_2"] = this.GetSpreadsheetValue(pWorksheet, index++, pIndex, "");
            pNewRow["s1_3"] = this.GetSpreadsheetValue(pWorksheet, index++, pIndex, "");
            pNewRow["s1_4"] = this.GetSpreadsheetValue(pWorksheet, index++, pIndex, "");
            pNewRow["s1_5"] = this.GetSpreadsheetValue(pWorksheet, index++, pIndex, "");
            pNewRow["s1_6"] = this.GetSpreadsheetValue(pWorksheet, index++, pIndex, "");
            pNewRow["s2_price1"] = this.GetSpreadsheetValue(pWorksheet, index++, pIndex, "");
            pNewRow["s2_price2"] = this.GetSpreadsheetValue(pWorksheet, index++, pIndex, "");
            pNewRow["s2_long"] = this.GetSpreadsheetValue(pWorksheet, index++, pIndex, "");
            pNewRow["s2_full"] = this.GetSpreadsheetValue(pWorksheet, index++, pIndex, "");
            pNewRow["s2_7"] = this.GetSpreadsheetValue(pWorksheet, index++, pIndex, "");
            pNewRow["s2_1"] = this.GetSpreadsheetValue(pWorksheet, index++, pIndex, "");
            pNewRow["s2_2"] = this.GetSpreadsheetValue(pWorksheet, index++, pIndex, "");
            pNewRow["s2_3"] = this.GetSpreadsheetValue(pWorksheet, index++, pIndex, "");
            pNewRow["s2_4"] = this.GetSpreadsheetValue(pWorksheet, index++, pIndex, "");
            pNewRow["s2_5"] = this.GetSpreadsheetValue(pWorksheet, index++, pIndex, "");
            pNewRow["s2_6"] = this.GetSpreadsheetValue(pWorksheet, index++, pIndex, "");
            pNewRow["status"] = "";
            // The DevExpress Row object is kept in the row column, as the other overloads keep
            // their source rows.
            pNewRow["row"] = pRow;
        }
    }
}
