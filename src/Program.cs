using System;
using System.IO;
using System.Windows.Forms;
using EvlaVia;

namespace taxi
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            if (!Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "taxi.ini")))
            {
                lic.Licence.Dispose();
                return;
            }
            using (memdb.controls.editform _MainForm = new memdb.controls.editform())
            {
                _MainForm.Text = "更期管理";
                _MainForm.ButtonPanelDockStyle = DockStyle.Top;
                _MainForm.Height = 100;
                _MainForm.AddButton("更期表", "add", Keys.F2, true, General.CalendarControl.OnShowCalendar);
                _MainForm.AddButton("匯入司機", "add", Keys.F3, true, (sender, e) =>
                {
                    using (Master.ImportEmployeeForm _Import = new Master.ImportEmployeeForm())
                    {
                        _Import.ShowDialog();
                    }
                });
                _MainForm.RefreshButton();
                Application.Run(_MainForm);
            }
            lic.Licence.Dispose();
        }

        /// <summary>
        /// Reads the settings file, opens the database named there (created when new) and checks
        /// the licence. Returns false when the licence refuses the start.
        /// </summary>
        public static bool Start(string pIniFile)
        {
            memdb.main.LoadINIFile(pIniFile);
            Common.OpenDatabase(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(pIniFile)), memdb.main.INIFile["database"]));
            lic.Licence = new lic();
            return lic.Licence.CheckShowForm();
        }
    }
}
