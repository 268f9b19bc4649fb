using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using EvlaViaCore.Database;
using EvlaViaCore.General.Message;

namespace taxi
{
    public static class Common
    {
        public static DBController DBController = null;
        /// <summary>
        /// Ids of the ShiftType rows whose sht_enabled is 0, read when the database opens.
        /// </summary>
        public static List<long> DisabledShift = new List<long>();
        public static CultureInfo Culture = new CultureInfo("zh-HK");
        public static string DateFormat = "yyyy/MM/dd";
        public static string PriceFormat = "#,##0.00";
        public static DateTime MinDate = new DateTime(1900, 1, 1);

        /// <summary>
        /// Opens the SQLite file, creating it from Database/schema.sql beside the program when it
        /// does not exist yet.
        /// </summary>
        public static void OpenDatabase(string pFile)
        {
            bool _IsNew = !File.Exists(pFile);
            DBController = new DBController(pFile);
            if (_IsNew)
            {
                string _Schema = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Database", "schema.sql"));
                if (!DBController.ExecuteQuery(_Schema))
                    throw new InvalidOperationException("Database could not be created: " + pFile);
            }
            DisabledShift = DBController.Fill("select _auto_id from ShiftType where sht_enabled = 0").Rows
                .Cast<DataRow>().Select(_Row => Convert.ToInt64(_Row["_auto_id"])).ToList();
        }

        public static string GetSetting(string pKey, string pDefault)
        {
            CommandInfo _Info = new CommandInfo("select SET_Value from [Settings] where SET_Key = @1", EvlaViaCore.Database.CommandType.Text, false);
            _Info.AddParameter("@1", DbType.String, pKey);
            DataTable _Table = DBController.Fill(_Info);
            if (_Table.Rows.Count > 0 && !_Table.Rows[0].IsNull("SET_Value"))
                return _Table.Rows[0]["SET_Value"].ToString();
            return pDefault;
        }

        public static bool SetSetting(string pKey, string pValue)
        {
            CommandInfo _Info = new CommandInfo("insert or replace into [Settings] (SET_Key, SET_Value) values (@1, @2)", EvlaViaCore.Database.CommandType.Text, false);
            _Info.AddParameter("@1", DbType.String, pKey);
            _Info.AddParameter("@2", DbType.String, pValue);
            return DBController.Execute(_Info);
        }

        /// <summary>
        /// YesNo and QUESTION ask; a yes comes back as DialogResult.OK.
        /// </summary>
        public static DialogResult ShowMessage(string pText, MessageType pType)
        {
            if (pType == MessageType.YesNo)
                return MessageBox.Show(pText, "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes ? DialogResult.OK : DialogResult.Cancel;
            if (pType == MessageType.Error)
                return MessageBox.Show(pText, "錯誤", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return MessageBox.Show(pText, "訊息", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static string GetShiftCaption(ShiftType pType)
        {
            switch (pType)
            {
                case ShiftType.Morning:
                    return "早更";
                case ShiftType.Night:
                    return "夜更";
                case ShiftType.Special:
                    return "特更";
                default:
                    return "-";
            }
        }

        /// <summary>
        /// Doubles single quotes so the text can stand inside a quoted SQL literal.
        /// </summary>
        public static string ReplaceSqlQuote(params object[] pValues)
        {
            return string.Concat(pValues).Replace("'", "''");
        }

        /// <summary>
        /// Turns a header or footer setting into HTML at the given font size (pt), one line per
        /// line of the setting.
        /// </summary>
        public static string ReplaceHTML(string pText, int pFontSize)
        {
            string _Lines = string.Join("<br/>", (pText ?? "").Replace("\r\n", "\n").Split('\n').Select(_Line => WebUtility.HtmlEncode(_Line)));
            return string.Format("<div style=\"font-size:{0}pt\">{1}</div>", pFontSize, _Lines);
        }

        /// <summary>
        /// Reads the current user's registry under the program's key.
        /// </summary>
        public static string GetRegisterValue(string pSection, string pKey, string pDefault)
        {
            using (Microsoft.Win32.RegistryKey _Key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\taxi\" + pSection))
            {
                if (_Key == null)
                    return pDefault;
                return Convert.ToString(_Key.GetValue(pKey, pDefault));
            }
        }

        public static long GetComboID(ComboBox pCombo, long pDefault)
        {
            long _Value;
            if (pCombo.SelectedValue != null && long.TryParse(pCombo.SelectedValue.ToString(), out _Value))
                return _Value;
            return pDefault;
        }

        /// <summary>
        /// The next unused driver code, counting up from the number of drivers. The one caller
        /// passes false twice, and the flags change nothing here.
        /// </summary>
        public static string GetEmployeeCode(bool pOption1, bool pOption2)
        {
            DataTable _Table = DBController.Fill("select emp_code from [Employee]");
            HashSet<string> _Used = new HashSet<string>(_Table.Rows.Cast<DataRow>().Select(_Row => _Row["emp_code"].ToString()));
            long _Number = _Table.Rows.Count + 1;
            while (_Used.Contains(_Number.ToString("D5")))
                _Number++;
            return _Number.ToString("D5");
        }

        /// <summary>
        /// No login exists in this program: a key is granted unless the setting userkey_(key) is "0".
        /// </summary>
        public static bool CheckUserKey(string pKey)
        {
            return GetSetting("userkey_" + pKey, "1") != "0";
        }

        /// <summary>
        /// Whether the program was started with the given command-line parameter.
        /// </summary>
        public static bool CheckSystemParameter(string pParameter)
        {
            return Environment.GetCommandLineArgs().Contains(pParameter);
        }
    }
}
