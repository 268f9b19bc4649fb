/*
 * Checks shift generation, which writes FlatSchedule bookings for an employee on a flat over a
 * period and lists each day's outcome. CreateData seeds the shared week: a holiday, a day the flat
 * is already booked, and a day the driver works the same shift on another flat. It also keeps the
 * flat and driver ids in fields for the asserts. One test drives the whole dialog sequence through
 * ShiftGenerateControl, and the other sets up ShiftGenerate directly with Overwrite on and calls
 * StartGenerate. Both compare the result table and the flat's bookings as joined strings.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using taxi.Master;
using Xunit;

namespace taxi.Tests
{
    public class ShiftGenerateTests
    {
        /// <summary>
        /// Set by CreateData. xUnit creates a new class instance for each test, so each test has
        /// its own values.
        /// </summary>
        long _Flat, _Driver;

        void CreateData()
        {
            TestDatabase.Create();
            _Flat = TestDatabase.Insert("insert into Flat (flat_code) values (@1)", "XY123");
            long _OtherFlat = TestDatabase.Insert("insert into Flat (flat_code) values (@1)", "AB456");
            long _Shift = TestDatabase.Insert("insert into Shift (shi_name) values (@1)", "長更");
            // Only this employee has a shift group and an EmployeeShift row; the second employee
            // has neither.
            _Driver = TestDatabase.Insert("insert into Employee (emp_code, emp_name, emp_shi_auto_id) values (@1, @2, @3)", "00001", "陳大文", _Shift);
            TestDatabase.Insert("insert into Employee (emp_code, emp_name) values (@1, @2)", "00002", "李小明");
            // Morning shift: 100 on weekdays, 150 on Sundays and holidays; every day but Saturday.
            TestDatabase.Insert("insert into EmployeeShift (ems_emp_auto_id, ems_sht_auto_id, ems_price1, ems_price2, ems_day0, ems_day1, ems_day2, ems_day3, ems_day4, ems_day5) values (@1, 1, 100, 150, 1, 1, 1, 1, 1, 1)", _Driver);
            // The holiday falls on the Wednesday of the seeded week, so that day is priced at
            // ems_price2 like a Sunday.
            TestDatabase.Insert("insert into Holiday (hol_date, hol_name) values (@1, @2)", new DateTime(2024, 3, 6), "假期");
            // Tuesday: the flat is booked already; Thursday: the driver is on another flat's morning shift.
            TestDatabase.Insert("insert into FlatSchedule (fls_flat_auto_id, fls_datetime, fls_sht_auto_id, fls_emp_auto_id) values (@1, @2, 1, 99)", _Flat, new DateTime(2024, 3, 5));
            TestDatabase.Insert("insert into FlatSchedule (fls_flat_auto_id, fls_datetime, fls_sht_auto_id, fls_emp_auto_id) values (@1, @2, 1, @3)", _OtherFlat, new DateTime(2024, 3, 7), _Driver);
        }

        /// <summary>
        /// Joins one text per row with ";" in the table's row order, so the asserts also check
        /// order and count; an empty table gives an empty string.
        /// </summary>
        static string Join(DataTable pTable, Func<DataRow, string> pText)
        {
            return string.Join(";", pTable.Rows.Cast<DataRow>().Select(pText));
        }

        [Fact]
        public void GenerateFormWritesBookingsAndListsEachDay()
        {
            CreateData();
            DataTable _Result = null;
            Exception _Error = null;
            bool _Generated;
            using (Dialogs.Answer(
                // Run after the answer returns: the answers to the dialogs these clicks open come
                // from the same timer.
                _Form => _Form.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // The 尋找 click opens the second answered dialog, where "xy" is typed and
                        // 選擇 clicked. Search then looks up employee code 00001, and 生產更期 starts
                        // the generation, whose Yes prompt and result list are answered third and
                        // fourth.
                        Dialogs.Click(_Form, "尋找");
                        Dialogs.All(_Form).OfType<EmployeeShiftSearchControl>().First().Search("00001", "", "", "");
                        Dialogs.Click(_Form, "生產更期");
                    }
                    catch (Exception _Exception)
                    {
                        // A failure is stored and the form closed, so the modal call returns and
                        // Assert.Null reports the error instead of the test waiting on an open
                        // form.
                        _Error = _Exception;
                        _Form.Close();
                    }
                })),
                _Form =>
                {
                    Dialogs.All(_Form).OfType<TextBox>().First().Text = "xy";
                    Dialogs.Click(_Form, "選擇");
                },
                _Form => Dialogs.Click(_Form, "Yes"),
                _Form =>
                {
                    // The result list's grid is bound to a DataView; its Table holds one row per
                    // listed day.
                    _Result = ((DataView)Dialogs.All(_Form).OfType<DataGridView>().First().DataSource).Table;
                    Dialogs.Click(_Form, "關閉");
                }))
            {
                // The period runs from Monday to Sunday of the seeded week.
                _Generated = ShiftGenerateControl.OnShowGenerateForm("更期產生", -1, "", new DateTime(2024, 3, 4), new DateTime(2024, 3, 10), true, false, false);
            }
            Assert.Null(_Error);
            Assert.True(_Generated);

            // Monday and Friday take price1 100, while the Wednesday holiday and Sunday take
            // price2 150. Tuesday fails because the flat is already booked, and Thursday because
            // the driver has that shift on another flat. Saturday is not a working day and gets no
            // row at all, and {2:0} prints amounts without decimals.
            Assert.Equal("04 成功 100;05 發生錯誤︰ 更期已存在 100;06 成功 150;07 發生錯誤︰ 此日已有同一更期 100;08 成功 100;10 成功 150",
                Join(_Result, _Row => string.Format("{0:dd} {1} {2:0}", _Row["datetime"], _Row["status"], _Row["amount"])));
            // The flat ends with the driver's four new bookings plus employee 99's untouched
            // Tuesday booking. The driver's id prints as 1 so that the string does not depend on
            // the generated id, and Thursday's booking stays on the other flat.
            Assert.Equal("04 1 100;05 99 0;06 1 150;08 1 100;10 1 150",
                Join(TestDatabase.Fill("select * from FlatSchedule where fls_flat_auto_id = @1 order by fls_datetime", _Flat),
                    _Row => string.Format("{0:dd} {1} {2:0}", _Row["fls_datetime"], Convert.ToInt64(_Row["fls_emp_auto_id"]) == _Driver ? 1 : _Row["fls_emp_auto_id"], _Row["fls_price"])));
        }

        [Fact]
        public void OverwriteReplacesUninvoicedDaysAndRefusesAnInvoicedOne()
        {
            CreateData();
            // Monday's booking is already on invoice 7, so it must not be replaced.
            TestDatabase.Insert("insert into FlatSchedule (fls_flat_auto_id, fls_datetime, fls_sht_auto_id, fls_emp_auto_id, fls_inv_auto_id) values (@1, @2, 1, 99, 7)", _Flat, new DateTime(2024, 3, 4));
            // The driver's own booking is replaced too, with the new price.
            TestDatabase.Insert("insert into FlatSchedule (fls_flat_auto_id, fls_datetime, fls_sht_auto_id, fls_emp_auto_id, fls_price) values (@1, @2, 1, @3, 80)", _Flat, new DateTime(2024, 3, 6), _Driver);
            // Thursday the driver is on the other flat's morning shift: this flat's booking stays.
            TestDatabase.Insert("insert into FlatSchedule (fls_flat_auto_id, fls_datetime, fls_sht_auto_id, fls_emp_auto_id, fls_inv_auto_id) values (@1, @2, 1, 99, -1)", _Flat, new DateTime(2024, 3, 7));
            // Runs the generator without the form for Monday to Thursday with Overwrite set;
            // ShiftList supplies the one shift and its two prices.
            ShiftGenerate _Generate = new ShiftGenerate { FlatAutoID = _Flat, EmployeeAutoID = _Driver, Overwrite = true, StartDate = new DateTime(2024, 3, 4), EndDate = new DateTime(2024, 3, 7) };
            _Generate.ShiftList.Add(new ShiftInfo { ShiftAutoID = 1, Price1 = 100, Price2 = 150 });
            _Generate.StartGenerate();

            // There is one status per day from Monday to Thursday. The invoiced day is refused,
            // Tuesday and Wednesday are replaced, and Thursday is refused because the driver
            // already has that shift on the other flat.
            Assert.Equal("發生錯誤︰ 更期已付款;成功;成功;發生錯誤︰ 此日已有同一更期", Join(_Generate.ResultData, _Row => _Row["status"].ToString()));
            // Tuesday goes to the driver at 100, and Wednesday's 80 becomes the holiday price 150,
            // both left at -1. Monday and Thursday keep employee 99 and their invoice ids.
            Assert.Equal("04 99 7 0;05 " + _Driver + " -1 100;06 " + _Driver + " -1 150;07 99 -1 0",
                Join(TestDatabase.Fill("select * from FlatSchedule where fls_flat_auto_id = @1 order by fls_datetime", _Flat),
                    _Row => string.Format("{0:dd} {1} {2} {3:0}", _Row["fls_datetime"], _Row["fls_emp_auto_id"], _Row["fls_inv_auto_id"], _Row["fls_price"])));
        }
    }
}
