using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using EvlaVia;
using EvlaViaCore.Database;
using taxi.General;
using Xunit;

namespace taxi.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartCreatesTheDatabaseAndPassesTheTrial()
        {
            string _File = TestDatabase.Create();
            Assert.True(File.Exists(_File));
            Assert.Equal(3, Common.DBController.Fill("select * from ShiftType").Rows.Count);
            Assert.Equal(Common.DBController.GetSystemDateTime().ToString("yyyy/MM/dd"), Common.GetSetting("lic_start", ""));
            Assert.Equal(90, lic.Licence.GetDaysLeft());
            Assert.Equal("1", Common.GetSetting("logged_" + lic.Licence.HD, ""));
            lic.Licence.Dispose();
            Assert.Equal("0", Common.GetSetting("logged_" + lic.Licence.HD, ""));
        }

        [Fact]
        public void LicenceRefusesAnExpiredTrialAndTooManyUsers()
        {
            TestDatabase.Create();
            Common.SetSetting("lic_start", DateTime.Now.Date.AddDays(-91).ToString("yyyy/MM/dd"));
            lic.Licence = new lic();
            using (Dialogs.Answer(_Form => Dialogs.Click(_Form, "OK")))
            {
                Assert.False(lic.Licence.CheckShowForm());
            }

            TestDatabase.Create();
            Common.SetSetting("logged_OTHER1", "1");
            Common.SetSetting("logged_OTHER2", "1");
            lic.Licence = new lic();
            using (Dialogs.Answer(_Form => Dialogs.Click(_Form, "OK")))
            {
                Assert.False(lic.Licence.CheckShowForm());
            }
        }

        [Fact]
        public void WrongSerialIsNotSaved()
        {
            TestDatabase.Create();
            Assert.False(lic.Licence.SaveSerial("ABCD-EFGH-IJKL-MNOP-QRST", "Company", 5));
            Assert.Equal("", Common.GetSetting("serial_" + lic.Licence.HD, ""));
            Assert.False(lic.Licence.CheckSerialOK());
        }

        [Fact]
        public void DateParameterIsFoundByTheCalendarCondition()
        {
            TestDatabase.Create();
            CommandInfo _Info = new CommandInfo("insert into [FlatSchedule] ([fls_flat_auto_id], [fls_datetime], [fls_sht_auto_id], [fls_emp_auto_id]) values (@1, @2, @3, @4)",
                EvlaViaCore.Database.CommandType.ExecuteNonQuery, true);
            _Info.AddParameter("@1", DbType.Int64, 1);
            _Info.AddParameter("@2", DbType.DateTime, new DateTime(2026, 3, 31));
            _Info.AddParameter("@3", DbType.Int64, 1);
            _Info.AddParameter("@4", DbType.Int64, 1);
            Assert.True(Common.DBController.Execute(_Info));
            Assert.True(_Info.ResultAutoID > 0);

            DataTable _Table = Common.DBController.Fill("select * from FlatSchedule where fls_datetime >= '2026/03/01' and fls_datetime < '2026/04/01'");
            Assert.Equal(new DateTime(2026, 3, 31), _Table.Rows[0]["fls_datetime"]);
            Assert.Empty(Common.DBController.Fill("select * from FlatSchedule where fls_datetime >= '2026/04/01'").Rows);
        }

        [Fact]
        public void FailedInsertGivesErrorAndNoID()
        {
            TestDatabase.Create();
            CommandInfo _Info = new CommandInfo("insert into [FlatSchedule] ([fls_flat_auto_id]) values (@1)", EvlaViaCore.Database.CommandType.Text, true);
            _Info.AddParameter("@1", DbType.Int64, 1);
            Assert.False(Common.DBController.Execute(_Info));
            Assert.Equal(-1, _Info.ResultAutoID);
            Assert.NotEmpty(_Info.ErrorMessage);
        }

        [Fact]
        public void QuotedNameIsFound()
        {
            TestDatabase.Create();
            TestDatabase.Insert("insert into Employee (emp_name) values (@1)", "O'Brien");
            Assert.Single(Common.DBController.Fill("select * from [Employee] where emp_name = '" + Common.ReplaceSqlQuote("O'Brien") + "'").Rows);
        }

        [Fact]
        public void ShiftItemPricesFollowTheTypedText()
        {
            TestDatabase.Create();
            ShiftItemControl _Item = new ShiftItemControl { Type = ShiftType.Night };
            TextBox _Price1 = (TextBox)_Item.Controls.Find("aPrice1", true)[0];
            TextBox _Price2 = (TextBox)_Item.Controls.Find("aPrice2", true)[0];
            _Price1.Text = "1,250.50";
            ShiftInfo _Info = _Item.GetShiftInfo();
            Assert.Equal(2, _Info.ShiftAutoID);
            Assert.Equal(1250.50m, _Info.Price1);
            Assert.Equal(1250.50m, _Info.Price2);
            _Price2.Text = "abc";
            Assert.Equal(0m, _Item.GetShiftInfo().Price2);
        }
    }
}
