using System;
using System.Data;
using System.Windows.Forms;

namespace taxi.Master
{
    /// <summary>
    /// Lists the outcome of each generated day (ShiftGenerate.ResultData); 關閉 F12 closes it.
    /// </summary>
    public class ShiftGenerateResultForm : memdb.controls.editform
    {
        private memdb.controls.grid aMainGrid;

        public ShiftGenerateResultForm()
        {
            InitializeComponent();
        }

        public void SetDataSource(DataView pView)
        {
            aMainGrid.SetDataTable(pView);
        }

        private void InitializeComponent()
        {
            aMainGrid = new memdb.controls.grid();
            aMainGrid.StartAddColumn();
            aMainGrid.AddColumn("日期", "datetime", 100, typeof(DateTime), DataGridViewContentAlignment.MiddleLeft, Common.DateFormat);
            aMainGrid.AddColumn("星期", "week", 60, null, DataGridViewContentAlignment.MiddleCenter);
            aMainGrid.AddColumn("更期", "shift", 60, null, DataGridViewContentAlignment.MiddleCenter);
            aMainGrid.AddColumn("金額", "amount", 90, typeof(decimal), DataGridViewContentAlignment.MiddleRight, Common.PriceFormat);
            aMainGrid.AddColumn("狀態", "status", 300, null, DataGridViewContentAlignment.MiddleLeft);
            aMainGrid.EndAddColumn();

            ButtonPanelDockStyle = DockStyle.Top;
            Width = 680;
            Height = 480;
            Text = "生產更期結果";
            AddButton("關閉", "cancel", Keys.F12, true, (sender, e) => DialogResult = DialogResult.Cancel);
            RefreshButton();
            AddContent(aMainGrid, false);
        }
    }
}
