/*
 * Drives the schedule calendar end to end against a fresh test database. Each test seeds flats,
 * drivers, a leave type, bookings, a holiday and an event, then opens the calendar through the
 * same handler as its menu button and acts on the worksheet it fills. OnCalendar runs the test's
 * action from an answer callback while the calendar is open, with nested answers for the dialogs
 * that action raises, in order. It then closes the form and rethrows any captured failure. GetCell
 * maps a flat, shift and date to a worksheet cell, so the assertions read the grid the way it is
 * laid out.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Spreadsheet;
using taxi.General;
using Xunit;

namespace taxi.Tests
{
    public class CalendarTests
    {
        /// <summary>
        /// First day of the current month by the database clock; the search test expects the
        /// calendar to start on it.
        /// </summary>
        DateTime _Day1;
        /// <summary>
        /// Row ids returned by the seed inserts, used to find grid rows and to match database rows
        /// back to the seed.
        /// </summary>
        long _FlatA, _FlatB, _Driver1, _Driver2, _Sub, _Leave;

        /// <summary>
        /// Flat A: day 1 morning (李小明), day 1 night (陳大文 on a leave that needs a substitute,
        /// none set) and day 2 morning invoiced; flat B: day 1 morning; a holiday and an event.
        /// </summary>
        void Setup()
        {
            // Each test rebuilds the database before seeding, so no test sees another's rows.
            TestDatabase.Create();
            DateTime _Today = Common.DBController.GetSystemDateTime().Date;
            _Day1 = new DateTime(_Today.Year, _Today.Month, 1);
            _FlatA = TestDatabase.Insert("insert into Flat (flat_code) values (@1)", "AA111");
            _FlatB = TestDatabase.Insert("insert into Flat (flat_code) values (@1)", "BB222");
            _Driver1 = TestDatabase.Insert("insert into Employee (emp_name) values (@1)", "李小明");
            _Driver2 = TestDatabase.Insert("insert into Employee (emp_name) values (@1)", "陳大文");
            _Sub = TestDatabase.Insert("insert into Employee (emp_name, emp_tel1) values (@1, @2)", "張補更", "98765432");
            _Leave = TestDatabase.Insert("insert into Leave (lea_name, lea_needalt) values (@1, 1)", "病假");
            // Shift 1 is the morning and 2 the night, as the summary above reads them; -1 in the
            // leave and invoice columns marks none.
            string _Sql = "insert into FlatSchedule (fls_flat_auto_id, fls_datetime, fls_sht_auto_id, fls_emp_auto_id, fls_price, fls_lea_auto_id, fls_inv_auto_id) values (@1, @2, @3, @4, 300, @5, @6)";
            TestDatabase.Insert(_Sql, _FlatA, _Day1, 1, _Driver1, -1, -1);
            TestDatabase.Insert(_Sql, _FlatA, _Day1, 2, _Driver2, _Leave, -1);
            // Invoice 7 marks this day-2 morning booking as invoiced, which the delete test
            // expects to survive.
            TestDatabase.Insert(_Sql, _FlatA, _Day1.AddDays(1), 1, _Driver1, -1, 7);
            TestDatabase.Insert(_Sql, _FlatB, _Day1, 1, _Driver2, -1, -1);
            TestDatabase.Insert("insert into Holiday (hol_date, hol_name) values (@1, @2)", _Day1, "元旦");
            TestDatabase.Insert("insert into Event (eve_flat_auto_id, eve_startdate, eve_remark) values (@1, @2, @3)", _FlatA, _Day1.AddDays(2), "驗車");
        }

        /// <summary>
        /// Opens the calendar as the main window's button does and runs pAction on it; the
        /// dialogs that pAction opens are answered by pNested.
        /// </summary>
        static void OnCalendar(Action<Form, CalendarControl, Worksheet> pAction, params Action<Form>[] pNested)
        {
            // Failures inside the answer callback are kept here and rethrown once the calendar
            // call returns, so they reach the test with a prefixed message.
            Exception _Error = null;
            using (Dialogs.Answer(_Form =>
            {
                // A second timer answers the dialogs opened from here, in their own order.
                try
                {
                    // The calendar control is looked up among the opened form's controls, and the
                    // worksheet comes from its active cell.
                    CalendarControl _Calendar = Dialogs.All(_Form).OfType<CalendarControl>().First();
                    using (Dialogs.Answer(pNested))
                        pAction(_Form, _Calendar, _Calendar.GetActiveCell().Worksheet);
                }
                catch (Exception ex) { _Error = ex; }
                // The form is closed whether or not the action failed, so the calendar call below
                // can finish.
                _Form.Close();
            }))
            {
                // Opened as the main window's 更期表 button does; the answer callback above runs
                // while the calendar is shown.
                CalendarControl.OnShowCalendar(new memdb.controls.button { Caption = "更期表" }, new memdb.controls.ButtonClickArgs());
            }
            if (_Error != null)
                throw new Exception("In the calendar: " + _Error.Message, _Error);
        }

        Cell GetCell(CalendarControl pCalendar, Worksheet pSheet, long pFlat, int pShift, DateTime pDate)
        {
            // Columns 0 and 1 come before the days, so a date two days after the start date lands
            // in column 4.
            return pSheet[pCalendar.GetRowIndex(pFlat, pShift), 2 + (pDate - pCalendar.GetStartDate()).Days];
        }

        static void Click(Control pParent, string pName)
        {
            Dialogs.All(pParent).OfType<Button>().First(_Button => _Button.Name == pName).PerformClick();
        }

        [Fact]
        public void SearchShowsFlatsBookingsGapsAndFilters()
        {
            Setup();
            // The totals below start from three slots a day for each flat; a 31-day month gives
            // 93.
            int _Days = DateTime.DaysInMonth(_Day1.Year, _Day1.Month);
            OnCalendar((_Form, _Calendar, _Sheet) =>
            {
                Assert.Equal(_Day1, _Calendar.GetStartDate());
                Assert.Equal("李小明", GetCell(_Calendar, _Sheet, _FlatA, 1, _Day1).Value.ToString());
                Assert.Equal("陳大文", GetCell(_Calendar, _Sheet, _FlatB, 1, _Day1).Value.ToString());
                Assert.Equal("驗車", GetCell(_Calendar, _Sheet, _FlatA, 3, _Day1.AddDays(2)).Value.ToString());
                // Row 2 of the first day's column holds that day's holiday name.
                Assert.Equal("元旦", _Sheet[2, 2].Value.ToString());
                // The leave without its substitute stays a gap.
                Assert.Equal(3 * _Days - 2, _Calendar.FlatTotalList[_FlatA]);
                // Flat B's one booking fills one slot, giving 93 - 1 = 92 in a 31-day month, while
                // flat A's two counted bookings give 91.
                Assert.Equal(3 * _Days - 1, _Calendar.FlatTotalList[_FlatB]);
                ((ComboBox)Dialogs.All(_Form).First(_Item => _Item.Name == "aStatus")).SelectedIndex = (int)CalendarSearchPanel.StatusSearchType.LeaveNoAlt;
                // With the status set to leaves without a substitute, the search hides flat B,
                // which has none, and keeps flat A's rows shown.
                Click(Dialogs.All(_Form).OfType<CalendarSearchPanel>().First(), "aSearch");
                Assert.True(_Sheet.Rows[_Calendar.GetRowIndex(_FlatA, 1)].Visible);
                Assert.False(_Sheet.Rows[_Calendar.GetRowIndex(_FlatB, 1)].Visible);
            });
        }

        [Fact]
        public void LeaveWithSubstituteSavedInDetailRestylesCell()
        {
            Setup();
            // Held outside the action so its value and style can still be checked after the
            // calendar has closed.
            Cell _Cell = null;
            OnCalendar((_Form, _Calendar, _Sheet) =>
            {
                // The search leaves a cell of today's column active: another cell first, so
                // selecting the booking is a change that loads the side panel.
                GetCell(_Calendar, _Sheet, _FlatB, 1, _Day1).Select();
                _Cell = GetCell(_Calendar, _Sheet, _FlatA, 1, _Day1);
                _Cell.Select();
                ShiftInfoDetailControl _Detail = Dialogs.All(_Form).OfType<ShiftInfoDetailControl>().First();
                // Edit unlocks the fields; a leave is chosen, the substitute is found by name
                // through the panel's search and priced at 350 before saving.
                Click(_Detail, "aEdit");
                ((ComboBox)Dialogs.All(_Detail).First(_Item => _Item.Name == "aLeave")).SelectedValue = _Leave;
                Dialogs.All(_Detail).First(_Item => _Item.Name == "aAltName").Text = "張補更";
                Click(_Detail, "aSearch");
                Dialogs.All(_Detail).First(_Item => _Item.Name == "aAltPrice").Text = "350";
                Click(_Detail, "aSave");
            });
            // The booking cell now shows the substitute's name and takes the style named after the
            // leave id.
            Assert.Equal("張補更", _Cell.Value.ToString());
            Assert.Equal("leave-" + _Leave, _Cell.Style.Name);
            // Of flat A's morning rows only the day-1 one has no invoice, so this picks the edited
            // booking.
            DataRow _Row = TestDatabase.Fill("select * from FlatSchedule where fls_sht_auto_id = 1 and fls_inv_auto_id = -1 and fls_flat_auto_id = @1", _FlatA).Rows[0];
            Assert.Equal(_Leave, Convert.ToInt64(_Row["fls_lea_auto_id"]));
            Assert.Equal(_Sub, Convert.ToInt64(_Row["fls_alt_auto_id"]));
            Assert.Equal(350m, Convert.ToDecimal(_Row["fls_alt_price"]));
        }

        [Fact]
        public void DeleteKeepsInvoicedBooking()
        {
            Setup();
            // Start values are the opposite of the expected ones, so the asserts fail if the
            // action never runs.
            bool _Booked1 = true, _Booked2 = false;
            OnCalendar((_Form, _Calendar, _Sheet) =>
            {
                GetCell(_Calendar, _Sheet, _FlatA, 1, _Day1).Select();
                // The dialogs this opens are answered in order: first the date range form, then
                // the confirmation message.
                _Calendar.ShowDeleteShift();
                _Booked1 = GetCell(_Calendar, _Sheet, _FlatA, 1, _Day1).Tag is CalendarControl.CellInfo;
                _Booked2 = GetCell(_Calendar, _Sheet, _FlatA, 1, _Day1.AddDays(1)).Tag is CalendarControl.CellInfo;
            }, _Range =>
            {
                ShiftDateRangeSelectionForm _Selection = (ShiftDateRangeSelectionForm)_Range;
                // The range covers days 1 and 2 and adds the night shift, so it takes in both of
                // flat A's day-1 bookings and the invoiced day-2 morning.
                _Selection.EndDate = _Day1.AddDays(1);
                _Selection.SetShift(ShiftType.Night, true);
                Dialogs.Click(_Selection, "確定");
            }, _Message => Dialogs.Click(_Message, "Yes"));
            Assert.False(_Booked1);
            // The invoiced day-2 booking keeps its cell, while the day-1 morning booking is
            // cleared.
            Assert.True(_Booked2);
            DataTable _Left = Common.DBController.Fill("select * from FlatSchedule order by _auto_id");
            // Only the invoiced flat A row and flat B's booking are left, in insert order.
            Assert.Equal(new long[] { _FlatA, _FlatB }, _Left.Rows.Cast<DataRow>().Select(_Row => Convert.ToInt64(_Row["fls_flat_auto_id"])));
            Assert.Equal(7L, Convert.ToInt64(_Left.Rows[0]["fls_inv_auto_id"]));
        }
    }
}
