/*
 * Checks program start-up and the licence. A fresh database is created and seeded, and the trial
 * begins on the start day. The licence refuses an expired trial, too many logged-in machines and a
 * wrong serial, and a last test checks how a shift item control turns typed prices into a
 * ShiftInfo.
 */
using System;
using System.IO;
using System.Windows.Forms;
using EvlaVia;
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
            // The trial start is stored as yyyy/MM/dd from the database's clock, so a fresh trial
            // reports all 90 days left.
            Assert.Equal(Common.DBController.GetSystemDateTime().ToString("yyyy/MM/dd"), Common.GetSetting("lic_start", ""));
            Assert.Equal(90, lic.Licence.GetDaysLeft());
            // Start marks this machine as logged in with "1", and disposing the licence sets it
            // back to "0".
            Assert.Equal("1", Common.GetSetting("logged_" + lic.Licence.HD, ""));
            lic.Licence.Dispose();
            Assert.Equal("0", Common.GetSetting("logged_" + lic.Licence.HD, ""));
        }

        [Fact]
        public void LicenceRefusesAnExpiredTrialAndTooManyUsers()
        {
            TestDatabase.Create();
            // 91 days back is one day past the 90-day trial.
            Common.SetSetting("lic_start", DateTime.Now.Date.AddDays(-91).ToString("yyyy/MM/dd"));
            // A new lic is built after the setting is written so the check reads it; the refusal's
            // message is answered with OK.
            lic.Licence = new lic();
            using (Dialogs.Answer(_Form => Dialogs.Click(_Form, "OK")))
            {
                Assert.False(lic.Licence.CheckShowForm());
            }

            TestDatabase.Create();
            // Two other machines marked as logged in, besides this one, are too many users.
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
        public void ShiftItemPricesFollowTheTypedText()
        {
            TestDatabase.Create();
            ShiftItemControl _Item = new ShiftItemControl { Type = ShiftType.Night };
            TextBox _Price1 = (TextBox)_Item.Controls.Find("aPrice1", true)[0];
            TextBox _Price2 = (TextBox)_Item.Controls.Find("aPrice2", true)[0];
            // Typing price1 also fills price2 with the same value, and the group separator is
            // accepted.
            _Price1.Text = "1,250.50";
            ShiftInfo _Info = _Item.GetShiftInfo();
            Assert.Equal(2, _Info.ShiftAutoID);
            Assert.Equal(1250.50m, _Info.Price1);
            Assert.Equal(1250.50m, _Info.Price2);
        }
    }
}
