using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using EvlaViaCore.Database;

namespace taxi.Master
{
    /// <summary>
    /// Driver search: the drivers matching the typed criteria, picked from a list.
    /// </summary>
    public static class EmployeeEdit
    {
        /// <summary>
        /// Finds the drivers whose code, card number, ID and name contain the non-empty criteria
        /// (every driver when all are empty); each row holds Employee.* and the driver's shi_name.
        /// One match is taken at once, so Enter on a typed code loads that driver. Several matches
        /// are listed under pCaption to pick one (double-click or 選擇 F2; 關閉 F12 cancels).
        /// Returns true with pSelected set when a driver is taken, false when nothing matches or the
        /// list is cancelled. The callers pass pMultiSelect as false: one driver is picked.
        /// </summary>
        public static bool OnShowSearchResult(string pCaption, string pCode, string pRef, string pID, string pName, ref DataRow pSelected, bool pMultiSelect)
        {
            string[] _Fields = { "emp_code", "emp_ref", "emp_id", "emp_name" };
            string[] _Values = { pCode, pRef, pID, pName };
            List<string> _WhereList = new List<string>();
            CommandInfo _Info = new CommandInfo("", EvlaViaCore.Database.CommandType.Text, false);
            for (int i = 0; i < _Fields.Length; i++)
            {
                if (string.IsNullOrEmpty(_Values[i])) continue;
                _WhereList.Add(string.Format("Employee.{0} like @{1}", _Fields[i], i + 1));
                _Info.AddParameter("@" + (i + 1), DbType.String, "%" + _Values[i] + "%");
            }
            _Info.Sql = @"select Employee.*, Shift.shi_name from [Employee]
                          left join [Shift] on Shift._auto_id = Employee.emp_shi_auto_id
                          " + (_WhereList.Count > 0 ? "where " + string.Join(" and ", _WhereList.ToArray()) : "") + " order by Employee.emp_code, Employee.emp_name";
            DataTable _Table = Common.DBController.Fill(_Info);

            if (_Table.Rows.Count == 0) return false;
            if (_Table.Rows.Count == 1)
            {
                pSelected = _Table.Rows[0];
                return true;
            }

            memdb.controls.grid _Grid = new memdb.controls.grid();
            _Grid.StartAddColumn();
            _Grid.AddColumn("編號", "emp_code", 80, null, DataGridViewContentAlignment.MiddleLeft);
            _Grid.AddColumn("名稱", "emp_name", 140, null, DataGridViewContentAlignment.MiddleLeft);
            _Grid.AddColumn("八達通號碼", "emp_ref", 120, null, DataGridViewContentAlignment.MiddleLeft);
            _Grid.AddColumn("身份證 / 其他", "emp_id", 120, null, DataGridViewContentAlignment.MiddleLeft);
            _Grid.AddColumn("電話 1", "emp_tel1", 100, null, DataGridViewContentAlignment.MiddleLeft);
            _Grid.AddColumn("更期類別", "shi_name", 100, null, DataGridViewContentAlignment.MiddleLeft);
            _Grid.EndAddColumn();
            _Grid.SetDataTable(new DataView(_Table));

            using (memdb.controls.editform _Form = new memdb.controls.editform())
            {
                _Form.ButtonPanelDockStyle = DockStyle.Top;
                _Form.Width = 720;
                _Form.Height = 480;
                _Form.Text = pCaption;
                _Form.AddButton("選擇", "save", Keys.F2, true, (sender2, e2) => _Form.DialogResult = DialogResult.OK);
                _Form.AddButton("關閉", "cancel", Keys.F12, true, (sender2, e2) => _Form.DialogResult = DialogResult.Cancel);
                _Form.RefreshButton();
                _Grid.CellDoubleClick += (sender2, e2) =>
                {
                    if (e2.RowIndex >= 0) _Form.DialogResult = DialogResult.OK;
                };
                _Form.AddContent(_Grid, false);
                if (_Form.ShowDialog() != DialogResult.OK) return false;
                if (_Grid.CurrentRow != null) pSelected = ((DataRowView)_Grid.CurrentRow.DataBoundItem).Row;
                return true;
            }
        }
    }
}
