/*
 * Creates FlatSchedule bookings for one flat and one employee across an inclusive date range, and
 * logs each attempt as a row in ResultData. StartGenerate first loads three sorted DataViews:
 * holidays, this flat's bookings in the range, and the employee's bookings in the range. It then
 * walks each date and, for each date, each ShiftInfo in ShiftList. The price for each candidate
 * depends on holidays and Sundays. An existing booking at the flat is either reported as an error
 * or, when Overwrite is set, deleted if not yet invoiced. A clash in the employee's own bookings
 * blocks the insert. Callers set the public fields and fill ShiftList before calling
 * StartGenerate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using EvlaViaCore.Database;

namespace taxi.Master
{
    public class ShiftGenerate
    {
        /// <summary>
        /// StartDate and EndDate are both inclusive bounds; the constructor sets both to today,
        /// which gives a single day of work.
        /// </summary>
        public DateTime StartDate;
        public DateTime EndDate;
        /// <summary>
        /// When true, an uninvoiced booking of the same shift and date at this flat is deleted and
        /// then replaced; when false, such a booking stops the insert.
        /// </summary>
        public bool Overwrite = false;
        public long FlatAutoID = -1;
        public long EmployeeAutoID = -1;

        /// <summary>
        /// Each ShiftInfo supplies a shift id, weekday flags and two prices, and can yield at most
        /// one booking per matching date.
        /// </summary>
        public List<ShiftInfo> ShiftList = new List<ShiftInfo>();

        /// <summary>
        /// Holds one row per attempted date and shift; _auto_id stays -1 unless an insert succeeds,
        /// and rows are never cleared between StartGenerate calls.
        /// </summary>
        public DataTable ResultData = new DataTable();

        public ShiftGenerate()
        {
            this.StartDate = DateTime.Today.Date;
            this.EndDate = DateTime.Today.Date;
            this.Overwrite = false;

            ResultData.Columns.Add("_auto_id", typeof(long));
            ResultData.Columns.Add("datetime", typeof(DateTime));
            ResultData.Columns.Add("week", typeof(string));
            ResultData.Columns.Add("shift", typeof(string));
            ResultData.Columns.Add("amount", typeof(decimal));
            ResultData.Columns.Add("status", typeof(string));
        }

        /// <summary>
        /// Runs every booking attempt one at a time; one date or shift that fails does not stop the
        /// others, because each outcome is written to its own ResultData row.
        /// </summary>
        public void StartGenerate()
        {
            string _Sql = @"INSERT INTO [FlatSchedule]
                                   ([fls_flat_auto_id]
                                   ,[fls_datetime]
                                   ,[fls_sht_auto_id]
                                   ,[fls_emp_auto_id]
                                   ,[fls_price]
                                   ,[fls_lea_auto_id]
                                   ,[fls_alt_auto_id]
                                   ,[fls_alt_price]
                                   ,[fls_inv_auto_id]
                                   ,[fls_remark])
                             VALUES
                                   (@1
                                   ,@2
                                   ,@3
                                   ,@4
                                   ,@5
                                   ,@6
                                   ,@7
                                   ,@8
                                   ,@9
                                   ,@10)";

            DataTable _Data;

            // Sorting on hol_date lets the holiday check run a single-key Find by date.
            _Data = Common.DBController.Fill("select * from Holiday");
            DataView _HolidayView = new DataView(_Data);
            _HolidayView.Sort = "hol_date";

            // The query uses EndDate plus one day with '<', so any booking time on EndDate itself
            // still falls inside the range.
            _Data = Common.DBController.Fill(string.Format(@"select * from FlatSchedule 
                                                        where fls_flat_auto_id = {0} 
                                                        and (fls_datetime >= '{1}' and fls_datetime < '{2}')"
                                                , FlatAutoID,
                                                StartDate.ToString("yyyy/MM/dd"),
                                                EndDate.AddDays(1).ToString("yyyy/MM/dd")));
            DataView _OriginalView = new DataView(_Data);
            // This two-column sort order must match the key order of shift id first, then date,
            // used by Find and FindRows.
            _OriginalView.Sort = "fls_sht_auto_id, fls_datetime";

            _Data = Common.DBController.Fill(string.Format(@"select * from FlatSchedule 
                                                        where (fls_emp_auto_id = {0} or fls_alt_auto_id = {0})
                                                        and (fls_datetime >= '{1}' and fls_datetime < '{2}')"
                                                , EmployeeAutoID,
                                                StartDate.ToString("yyyy/MM/dd"),
                                                EndDate.AddDays(1).ToString("yyyy/MM/dd")));
            DataView _EmployeeShiftView = new DataView(_Data);
            // Matches the employee as main or alternate at any flat, including this one; the
            // overlap with this flat is filtered out when _EmployeeExist is computed.
            _EmployeeShiftView.Sort = "fls_sht_auto_id, fls_datetime";

            // Example: a Monday StartDate and the following Sunday as EndDate give seven passes,
            // and each pass offers every ShiftInfo.
            for (DateTime _Date = StartDate; _Date <= EndDate; _Date = _Date.AddDays(1))
            {
                ShiftList.ForEach(
                    delegate(ShiftInfo _ShiftInfo)
                    {
                        DayOfWeek _Week = _Date.DayOfWeek;

                        // Returning here skips the shift for this date without adding any
                        // ResultData row.
                        if (!IsHasWeek(_Week, _ShiftInfo)) return;

                        // The row is added before any check so that refusals are listed too; the
                        // amount is filled in once the price is known.
                        DataRow _Row = ResultData.Rows.Add(
                            -1,
                            _Date.Date,
                            _Date.ToString("ddd", Common.Culture),
                            Common.GetShiftCaption((ShiftType)_ShiftInfo.ShiftAutoID),
                            0,
                            "");

                        decimal _Amount = _ShiftInfo.Price1;
                        // Example: a Wednesday holiday uses Price2, a Sunday that is not a holiday
                        // also uses Price2 through the else branch, and an ordinary Wednesday
                        // keeps Price1.
                        int _HolidayIndex = _HolidayView.Find(_Date.Date);

                        if (_HolidayIndex >= 0)
                        {
                            _Amount = _ShiftInfo.Price2;
                        }
                        else
                        {
                            if (_Date.DayOfWeek == DayOfWeek.Sunday)
                            {
                                _Amount = _ShiftInfo.Price2;
                            }
                        }

                        _Row["amount"] = _Amount;

                        // Returns -1 when this flat has no booking for the shift and date, which
                        // makes any match in the employee's bookings count as a clash.
                        int _ExistIndex = _OriginalView.Find(new object[] { _ShiftInfo.ShiftAutoID, _Date.Date });
                        // Uses the same shift and date key, so an employee already on a different
                        // shift that day is not caught here; the booking at this flat, which an
                        // overwrite replaces, does not count.
                        bool _EmployeeExist = _EmployeeShiftView.FindRows(new object[] { _ShiftInfo.ShiftAutoID, _Date.Date })
                            .Any(_View => _ExistIndex < 0 || !_View["_auto_id"].Equals(_OriginalView[_ExistIndex]["_auto_id"]));

                        // An overwrite that the employee's other booking refuses below leaves this
                        // flat's booking in place.
                        if (_ExistIndex >= 0 && !(Overwrite && _EmployeeExist))
                        {
                            if (Overwrite)
                            {
                                // The delete only removes an uninvoiced row (fls_inv_auto_id <=
                                // 0); an invoiced booking leaves AffectedCount at zero, so the row
                                // gets an error status and the insert is skipped.
                                CommandInfo _CommandInfo = new CommandInfo(string.Format(
                                    "delete from FlatSchedule where _auto_id = {0} and fls_inv_auto_id <= 0",
                                    _OriginalView[_ExistIndex]["_auto_id"]),
                                    EvlaViaCore.Database.CommandType.ExecuteNonQuery, false);
                                Common.DBController.Execute(_CommandInfo);

                                if (_CommandInfo.AffectedCount <= 0)
                                {
                                    _Row["status"] = "發生錯誤︰ 更期已付款";
                                    return;
                                }
                            }
                            else
                            {
                                // Without Overwrite, an existing booking ends this date and shift
                                // with an error status and nothing is written.
                                _Row["status"] = "發生錯誤︰ 更期已存在";
                                return;
                            }
                        }

                        // The employee may not have the same shift on another flat that day.
                        if (_EmployeeExist)
                        {
                            _Row["status"] = "發生錯誤︰ 此日已有同一更期";
                        }
                        else
                        {
                            // The leave, alternate and invoice ids are inserted as -1, the
                            // alternate price as 0 and the remark as empty, so the new booking
                            // starts with no alternate and no invoice.
                            CommandInfo _CommandInfo = new CommandInfo(_Sql, EvlaViaCore.Database.CommandType.ExecuteNonQuery, true);
                            _CommandInfo.AddParameter("@1", DbType.Int64, FlatAutoID);
                            _CommandInfo.AddParameter("@2", DbType.DateTime, _Date.Date);
                            _CommandInfo.AddParameter("@3", DbType.Int64, _ShiftInfo.ShiftAutoID);
                            _CommandInfo.AddParameter("@4", DbType.Int64, EmployeeAutoID);
                            _CommandInfo.AddParameter("@5", DbType.Decimal, _Amount);
                            _CommandInfo.AddParameter("@6", DbType.Int64, -1);
                            _CommandInfo.AddParameter("@7", DbType.Int64, -1);
                            _CommandInfo.AddParameter("@8", DbType.Decimal, 0);
                            _CommandInfo.AddParameter("@9", DbType.Int64, -1);
                            _CommandInfo.AddParameter("@10", DbType.String, "");

                            bool _Result = Common.DBController.Execute(_CommandInfo);

                            // On success, ResultAutoID replaces the row's -1 placeholder; on
                            // failure, the command's error message is appended to the status text.
                            if (_Result)
                            {
                                _Row["_auto_id"] = _CommandInfo.ResultAutoID;
                                _Row["status"] = "成功";
                            }
                            else
                            {
                                _Row["status"] = "發生錯誤︰" + _CommandInfo.ErrorMessage;
                            }
                        }
                    });
            }
        }

        /// <summary>
        /// WeekAll overrides the per-day flags; otherwise Week0 through Week6 map to Sunday through
        /// Saturday, following DayOfWeek numbering, and any other value leaves the result false.
        /// </summary>
        private bool IsHasWeek(DayOfWeek pWeek, ShiftInfo pShiftInfo)
        {
            bool _Result = false;

            if (pShiftInfo.WeekAll)
            {
                _Result = true;
            }
            else
            {
                if (pWeek == DayOfWeek.Sunday) _Result = pShiftInfo.Week0;
                if (pWeek == DayOfWeek.Monday) _Result = pShiftInfo.Week1;
                if (pWeek == DayOfWeek.Tuesday) _Result = pShiftInfo.Week2;
                if (pWeek == DayOfWeek.Wednesday) _Result = pShiftInfo.Week3;
                if (pWeek == DayOfWeek.Thursday) _Result = pShiftInfo.Week4;
                if (pWeek == DayOfWeek.Friday) _Result = pShiftInfo.Week5;
                if (pWeek == DayOfWeek.Saturday) _Result = pShiftInfo.Week6;
            }

            return _Result;
        }
    }
}
