using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using EvlaViaCore.Database;

namespace taxi.Master
{
    /// <summary>
    /// Flat search: a list of flats narrowed by code, to pick one.
    /// </summary>
    public static class FlatEdit
    {
        /// <summary>
        /// Lists the flats whose code contains the text of the 車牌 box (pCode at the start), under
        /// the caption pCaption ("選擇車牌" when empty). Double-click or 選擇 F2 picks the current
        /// row; 關閉 F12 cancels. Returns the picked Flat row, or null.
        /// </summary>
        public static DataRow OnShowSearchListing(string pCaption, string pCode)
        {
            memdb.controls.grid _Grid = new memdb.controls.grid();
            _Grid.StartAddColumn();
            _Grid.AddColumn("車牌", "flat_code", 160, null, DataGridViewContentAlignment.MiddleLeft);
            _Grid.EndAddColumn();

            Panel _SearchPanel = new Panel { Height = 40 };
            Label _Label = new Label { Text = "車牌:", Location = new Point(10, 12), AutoSize = true };
            TextBox _Code = new TextBox { Location = new Point(60, 8), Width = 160 };
            _SearchPanel.Controls.Add(_Label);
            _SearchPanel.Controls.Add(_Code);
            EventHandler _Load = (sender, e) =>
            {
                CommandInfo _Info = new CommandInfo("select * from [Flat] where flat_code like @1 order by flat_code", EvlaViaCore.Database.CommandType.Text, false);
                _Info.AddParameter("@1", DbType.String, "%" + _Code.Text + "%");
                _Grid.SetDataTable(new DataView(Common.DBController.Fill(_Info)));
            };
            _Code.Text = pCode;
            _Load(null, EventArgs.Empty);
            _Code.TextChanged += _Load;

            using (memdb.controls.editform _Form = new memdb.controls.editform())
            {
                _Form.ButtonPanelDockStyle = DockStyle.Top;
                _Form.Width = 400;
                _Form.Height = 480;
                _Form.Text = string.IsNullOrEmpty(pCaption) ? "選擇車牌" : pCaption;
                _Form.AddButton("選擇", "save", Keys.F2, true, (sender2, e2) => _Form.DialogResult = DialogResult.OK);
                _Form.AddButton("關閉", "cancel", Keys.F12, true, (sender2, e2) => _Form.DialogResult = DialogResult.Cancel);
                _Form.RefreshButton();
                _Grid.CellDoubleClick += (sender2, e2) =>
                {
                    if (e2.RowIndex >= 0) _Form.DialogResult = DialogResult.OK;
                };
                _Form.AddSearch(_SearchPanel);
                _Form.AddContent(_Grid, false);
                _Form.ActiveControl = _Code;
                if (_Form.ShowDialog() == DialogResult.OK && _Grid.CurrentRow != null)
                {
                    return ((DataRowView)_Grid.CurrentRow.DataBoundItem).Row;
                }
            }
            return null;
        }
    }
}
