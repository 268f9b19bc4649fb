using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EvlaViaCore.Database;

// The tests share the program's static database and dialogs, so they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace taxi.Tests
{
    public static class TestDatabase
    {
        /// <summary>
        /// Starts as the program does, on a fresh database made from schema.sql (in its trial):
        /// every test begins behind the licence check.
        /// </summary>
        public static string Create()
        {
            string _File = Path.Combine(Path.GetTempPath(), "taxi-test-" + Guid.NewGuid().ToString("N"));
            File.WriteAllText(_File + ".ini", "database=" + _File + ".db\n");
            if (!Program.Start(_File + ".ini"))
                throw new InvalidOperationException("The licence refused the start.");
            return _File + ".db";
        }

        /// <summary>
        /// Runs an insert with the values bound as @1, @2, ... and returns the new row's id.
        /// </summary>
        public static long Insert(string pSql, params object[] pValues)
        {
            CommandInfo _Info = Command(pSql, pValues);
            if (!Common.DBController.Execute(_Info))
                throw new InvalidOperationException(_Info.ErrorMessage);
            return _Info.ResultAutoID;
        }

        /// <summary>
        /// Runs a select with the values bound as @1, @2, ...
        /// </summary>
        public static DataTable Fill(string pSql, params object[] pValues)
        {
            return Common.DBController.Fill(Command(pSql, pValues));
        }

        private static CommandInfo Command(string pSql, object[] pValues)
        {
            CommandInfo _Info = new CommandInfo(pSql, EvlaViaCore.Database.CommandType.Text, true);
            for (int i = 0; i < pValues.Length; i++)
                _Info.AddParameter("@" + (i + 1), pValues[i] is DateTime ? DbType.DateTime : DbType.Object, pValues[i]);
            return _Info;
        }
    }

    public static class Dialogs
    {
        /// <summary>
        /// Answers the modal dialogs that the code under test opens, in order, from a timer on
        /// this thread; each answer gets the dialog's form. Dispose the result after the call.
        /// </summary>
        public static IDisposable Answer(params Action<Form>[] pAnswers)
        {
            Queue<Action<Form>> _Answers = new Queue<Action<Form>>(pAnswers);
            HashSet<Form> _Seen = new HashSet<Form>();
            Timer _Timer = new Timer { Interval = 100 };
            _Timer.Tick += (sender, e) =>
            {
                Form _Dialog = Application.OpenForms.Cast<Form>().LastOrDefault(_Form => _Form.Modal && _Form.Visible && !_Seen.Contains(_Form));
                if (_Dialog != null && _Answers.Count > 0)
                {
                    // Answered from the message loop, not inside Tick, so that a dialog the
                    // answer opens is answered by this timer too.
                    _Seen.Add(_Dialog);
                    Action<Form> _Answer = _Answers.Dequeue();
                    _Dialog.BeginInvoke((Action)(() => _Answer(_Dialog)));
                }
            };
            _Timer.Start();
            return _Timer;
        }

        /// <summary>
        /// Clicks the dialog's button whose text contains the caption (e.g. "Yes" or "OK").
        /// </summary>
        public static void Click(Form pDialog, string pCaption)
        {
            Button _Button = All(pDialog).OfType<Button>().First(_Item => _Item.Text.Replace("&", "").Contains(pCaption));
            _Button.PerformClick();
        }

        public static IEnumerable<Control> All(Control pParent)
        {
            foreach (Control _Child in pParent.Controls)
            {
                yield return _Child;
                foreach (Control _Grandchild in All(_Child))
                    yield return _Grandchild;
            }
        }
    }
}
