using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace taxi.Master
{
    public class ShiftGenerateControl : UserControl
    {
        /// <summary> 
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public ShiftGenerateControl()
        {
            InitializeComponent();
            DateTime now = Common.DBController.GetSystemDateTime().Date;
            aStartDate.Value = now;
            aEndDate.Value = now;

            FlatAutoID = -1;
        }

        public long GetEmployeeAutoID()
        {
            if (aEmployeeShift.CurrentDataRow == null) return -1;
            return Convert.ToInt64(aEmployeeShift.CurrentDataRow["_auto_id"]);
        }

        public string GetEmployeeName()
        {
            return aEmployeeShift.EmployeeName;
        }

        private long flatAutoID;
        public long FlatAutoID
        {
            get { return flatAutoID; }
            set { flatAutoID = value; }
        }

        public string FlatCode
        {
            get { return aCode.Text; }
            set { aCode.Text = value; }
        }

        public DateTime StartDate
        {
            get { return aStartDate.Value; }
            set { aStartDate.Value = value; }
        }

        public DateTime EndDate
        {
            get { return aEndDate.Value; }
            set { aEndDate.Value = value; }
        }

        public bool GetShiftType(ShiftType pType)
        {
            switch (pType)
            {
                case ShiftType.Morning:
                    return aShiftType1.Checked;
                case ShiftType.Night:
                    return aShiftType2.Checked;
                case ShiftType.Special:
                    return aShiftType3.Checked;
                default:
                    return false;
            }
        }

        public void SetShiftType(ShiftType pType, bool pEnabled)
        {
            switch (pType)
            {
                case ShiftType.Morning:
                    if (Common.DisabledShift.Contains(Convert.ToInt64(pType)))
                    {
                        aShiftType1.Checked = false;
                        aShiftType1.Visible = false;
                    }
                    else
                        aShiftType1.Checked = pEnabled;
                    break;
                case ShiftType.Night:
                    if (Common.DisabledShift.Contains(Convert.ToInt64(pType)))
                    {
                        aShiftType2.Checked = false;
                        aShiftType2.Visible = false;
                    }
                    else
                        aShiftType2.Checked = pEnabled;
                    break;
                case ShiftType.Special:
                    if (Common.DisabledShift.Contains(Convert.ToInt64(pType)))
                    {
                        aShiftType3.Checked = false;
                        aShiftType3.Visible = false;
                    }
                    else
                        aShiftType3.Checked = pEnabled;
                    break;
            }
        }

        public bool Overwrite
        {
            get { return aOverwrite.Checked; }
            set { aOverwrite.Checked = value; }
        }

        public taxi.General.ShiftItemControl GetShiftItem(ShiftType pType)
        {
            return aEmployeeShift.GetShiftItem(pType);
        }

        public static bool OnShowGenerateForm(string pCaption, long pFlatAutoID, string pFlatCode, DateTime pStartDate, DateTime pEndDate, bool pShift1, bool pShift2, bool pShift3)
        {
            bool result = false;
            ShiftGenerateControl _ShiftGenerate = new ShiftGenerateControl();
            _ShiftGenerate.FlatAutoID = pFlatAutoID;
            _ShiftGenerate.FlatCode = pFlatCode;
            _ShiftGenerate.StartDate = pStartDate;
            _ShiftGenerate.EndDate = pEndDate;
            _ShiftGenerate.SetShiftType(ShiftType.Morning, pShift1);
            _ShiftGenerate.SetShiftType(ShiftType.Night, pShift2);
            _ShiftGenerate.SetShiftType(ShiftType.Special, pShift3);

            using (memdb.controls.editform _ListForm = new memdb.controls.editform())
            {
                _ListForm.ButtonPanelDockStyle = DockStyle.Top;
                _ListForm.Width = 960;
                _ListForm.Height = 600;
                _ListForm.Text = pCaption;
                _ListForm.AddButton("生產更期", "save", Keys.F2, true, delegate(object sender2, memdb.controls.ButtonClickArgs e2)
                {
                    if (_ShiftGenerate.FlatAutoID <= -1)
                    {
                        Common.ShowMessage("請選擇車牌！", EvlaViaCore.General.Message.MessageType.ERROR);
                        return;
                    }

                    if (_ShiftGenerate.GetEmployeeAutoID() <= -1)
                    {
                        Common.ShowMessage("請選擇司機！", EvlaViaCore.General.Message.MessageType.ERROR);
                        return;
                    }

                    ShiftGenerate _Generator = new ShiftGenerate();

                    _Generator.FlatAutoID = _ShiftGenerate.FlatAutoID;
                    _Generator.EmployeeAutoID = _ShiftGenerate.GetEmployeeAutoID();
                    _Generator.Overwrite = _ShiftGenerate.Overwrite;
                    _Generator.StartDate = _ShiftGenerate.StartDate.Date;
                    _Generator.EndDate = _ShiftGenerate.EndDate.Date;

                    List<string> shiftNames = new List<string>();

                    if (_ShiftGenerate.GetShiftType(ShiftType.Morning))
                    {
                        _Generator.ShiftList.Add(_ShiftGenerate.GetShiftItem(ShiftType.Morning).GetShiftInfo());
                        shiftNames.Add(Common.GetShiftCaption(ShiftType.Morning));
                    }

                    if (_ShiftGenerate.GetShiftType(ShiftType.Night))
                    {
                        _Generator.ShiftList.Add(_ShiftGenerate.GetShiftItem(ShiftType.Night).GetShiftInfo());
                        shiftNames.Add(Common.GetShiftCaption(ShiftType.Night));
                    }

                    if (_ShiftGenerate.GetShiftType(ShiftType.Special))
                    {
                        _Generator.ShiftList.Add(_ShiftGenerate.GetShiftItem(ShiftType.Special).GetShiftInfo());
                        shiftNames.Add(Common.GetShiftCaption(ShiftType.Special));
                    }

                    if (_Generator.ShiftList.Count <= 0)
                    {
                        Common.ShowMessage("請至少選擇一個更期！", EvlaViaCore.General.Message.MessageType.ERROR);
                        return;
                    }

                    string msg = string.Format("是否確定生產更期？\r\n\r\n{0}: {1}-{2}\r\n車牌: {3}\r\n更期: {4}", _ShiftGenerate.GetEmployeeName(), _Generator.StartDate.ToString("yyyy/MM/dd"), _Generator.EndDate.ToString("yyyy/MM/dd"), _ShiftGenerate.FlatCode, String.Join(",", shiftNames.ToArray()));

                    if (Common.ShowMessage(msg, EvlaViaCore.General.Message.MessageType.QUESTION) == DialogResult.OK)
                    {
                        _ListForm.Cursor = Cursors.WaitCursor;
                        _Generator.StartGenerate();
                        _ListForm.Cursor = Cursors.Default;

                        using (ShiftGenerateResultForm frm = new ShiftGenerateResultForm())
                        {
                            frm.SetDataSource(new System.Data.DataView(_Generator.ResultData));
                            frm.ShowDialog();

                            _ListForm.DialogResult = DialogResult.OK;
                        }
                    }
                });

                _ListForm.AddButton("說明", "help", Keys.F1, true);
                _ListForm.AddButton("關閉", "cancel", Keys.F12, true, delegate(object sender2, memdb.controls.ButtonClickArgs e2)
                {
                    _ListForm.DialogResult = DialogResult.Cancel;
                });
                _ListForm.RefreshButton();

                _ShiftGenerate.RefreshShiftTypeChecked();
                _ListForm.AddContent(_ShiftGenerate, false);
                if (_ListForm.ShowDialog() == DialogResult.OK)
                {
                    result = true;
                }
            }

            return result;
        }

        private static void OnGenerate(object sender, memdb.controls.ButtonClickArgs e)
        {
        }

        private void ShiftGenerateControl_Load(object sender, EventArgs e)
        {

        }

        private void OnShiftTypeCheck(object sender, EventArgs e)
        {
            RefreshShiftTypeChecked();
        }

        public void RefreshShiftTypeChecked()
        {
            aEmployeeShift.SetShiftItemVisible(ShiftType.Morning, aShiftType1.Checked);
            aEmployeeShift.SetShiftItemVisible(ShiftType.Night, aShiftType2.Checked);
            aEmployeeShift.SetShiftItemVisible(ShiftType.Special, aShiftType3.Checked);
        }

        private void aSearch_Click(object sender, EventArgs e)
        {
            System.Data.DataRow row = Master.FlatEdit.OnShowSearchListing("", "");

            if (row != null)
            {
                FlatAutoID = Convert.ToInt64(row["_auto_id"]);
                FlatCode = row["flat_code"].ToString();
            }
        }

        /// <summary> 
        /// 清除任何使用中的資源。
        /// </summary>
        /// <param name="disposing">如果應該處置受控資源則為 true，否則為 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 元件設計工具產生的程式碼

        /// <summary> 
        /// 此為設計工具支援所需的方法 - 請勿使用程式碼編輯器
        /// 修改這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShiftGenerateControl));
            this.label2 = new System.Windows.Forms.Label();
            this.aCode = new System.Windows.Forms.TextBox();
            this.aEndDate = new System.Windows.Forms.DateTimePicker();
            this.aStartDate = new System.Windows.Forms.DateTimePicker();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.aSearch = new memdb.controls.button();
            this.aShiftType1 = new System.Windows.Forms.CheckBox();
            this.aShiftType2 = new System.Windows.Forms.CheckBox();
            this.aShiftType3 = new System.Windows.Forms.CheckBox();
            this.aMainPanel = new System.Windows.Forms.Panel();
            this.aOverwrite = new System.Windows.Forms.CheckBox();
            this.aDrawLine = new memdb.controls.drawline();
            this.aEmployeeShift = new EmployeeShiftSearchControl();
            this.aMainPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 17);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(45, 20);
            this.label2.TabIndex = 12;
            this.label2.Text = "車牌:";
            // 
            // aCode
            // 
            this.aCode.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.aCode.Location = new System.Drawing.Point(63, 13);
            this.aCode.Name = "aCode";
            this.aCode.ReadOnly = true;
            this.aCode.Size = new System.Drawing.Size(171, 28);
            this.aCode.TabIndex = 0;
            // 
            // aEndDate
            // 
            this.aEndDate.CustomFormat = "yyyy/MM/dd";
            this.aEndDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.aEndDate.Location = new System.Drawing.Point(555, 13);
            this.aEndDate.Name = "aEndDate";
            this.aEndDate.Size = new System.Drawing.Size(133, 28);
            this.aEndDate.TabIndex = 3;
            // 
            // aStartDate
            // 
            this.aStartDate.CustomFormat = "yyyy/MM/dd";
            this.aStartDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.aStartDate.Location = new System.Drawing.Point(394, 13);
            this.aStartDate.Name = "aStartDate";
            this.aStartDate.Size = new System.Drawing.Size(133, 28);
            this.aStartDate.TabIndex = 2;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(346, 17);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(45, 20);
            this.label11.TabIndex = 42;
            this.label11.Text = "日期:";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(533, 17);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(16, 20);
            this.label12.TabIndex = 43;
            this.label12.Text = "-";
            // 
            // aSearch
            // 
            this.aSearch.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("aSearch.BackgroundImage")));
            this.aSearch.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.aSearch.Caption = "尋找";
            this.aSearch.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.aSearch.Font = new System.Drawing.Font("Microsoft JhengHei UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.aSearch.Image = global::taxi.Properties.Resources.query;
            this.aSearch.Key = null;
            this.aSearch.Location = new System.Drawing.Point(240, 10);
            this.aSearch.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.aSearch.Name = "aSearch";
            this.aSearch.ShortcutKey = System.Windows.Forms.Keys.None;
            this.aSearch.Size = new System.Drawing.Size(83, 31);
            this.aSearch.TabIndex = 1;
            this.aSearch.Text = "尋找";
            this.aSearch.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.aSearch.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.aSearch.UseVisualStyleBackColor = false;
            this.aSearch.WidthCount = 1;
            this.aSearch.Click += new System.EventHandler(this.aSearch_Click);
            // 
            // aShiftType1
            // 
            this.aShiftType1.AutoSize = true;
            this.aShiftType1.Location = new System.Drawing.Point(704, 15);
            this.aShiftType1.Name = "aShiftType1";
            this.aShiftType1.Size = new System.Drawing.Size(60, 24);
            this.aShiftType1.TabIndex = 4;
            this.aShiftType1.Text = "早更";
            this.aShiftType1.UseVisualStyleBackColor = true;
            this.aShiftType1.CheckedChanged += new System.EventHandler(this.OnShiftTypeCheck);
            // 
            // aShiftType2
            // 
            this.aShiftType2.AutoSize = true;
            this.aShiftType2.Location = new System.Drawing.Point(770, 15);
            this.aShiftType2.Name = "aShiftType2";
            this.aShiftType2.Size = new System.Drawing.Size(60, 24);
            this.aShiftType2.TabIndex = 5;
            this.aShiftType2.Text = "夜更";
            this.aShiftType2.UseVisualStyleBackColor = true;
            this.aShiftType2.CheckedChanged += new System.EventHandler(this.OnShiftTypeCheck);
            // 
            // aShiftType3
            // 
            this.aShiftType3.AutoSize = true;
            this.aShiftType3.Location = new System.Drawing.Point(836, 15);
            this.aShiftType3.Name = "aShiftType3";
            this.aShiftType3.Size = new System.Drawing.Size(60, 24);
            this.aShiftType3.TabIndex = 6;
            this.aShiftType3.Text = "特更";
            this.aShiftType3.UseVisualStyleBackColor = true;
            this.aShiftType3.CheckedChanged += new System.EventHandler(this.OnShiftTypeCheck);
            // 
            // aMainPanel
            // 
            this.aMainPanel.Controls.Add(this.aOverwrite);
            this.aMainPanel.Controls.Add(this.aDrawLine);
            this.aMainPanel.Controls.Add(this.label2);
            this.aMainPanel.Controls.Add(this.aShiftType3);
            this.aMainPanel.Controls.Add(this.aCode);
            this.aMainPanel.Controls.Add(this.aShiftType2);
            this.aMainPanel.Controls.Add(this.label12);
            this.aMainPanel.Controls.Add(this.aShiftType1);
            this.aMainPanel.Controls.Add(this.label11);
            this.aMainPanel.Controls.Add(this.aSearch);
            this.aMainPanel.Controls.Add(this.aStartDate);
            this.aMainPanel.Controls.Add(this.aEndDate);
            this.aMainPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.aMainPanel.Location = new System.Drawing.Point(0, 0);
            this.aMainPanel.Name = "aMainPanel";
            this.aMainPanel.Size = new System.Drawing.Size(904, 92);
            this.aMainPanel.TabIndex = 1;
            // 
            // aOverwrite
            // 
            this.aOverwrite.AutoSize = true;
            this.aOverwrite.Location = new System.Drawing.Point(16, 52);
            this.aOverwrite.Name = "aOverwrite";
            this.aOverwrite.Size = new System.Drawing.Size(140, 24);
            this.aOverwrite.TabIndex = 45;
            this.aOverwrite.Text = "覆寫已存在更期";
            this.aOverwrite.UseVisualStyleBackColor = true;
            // 
            // aDrawLine
            // 
            this.aDrawLine.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.aDrawLine.Location = new System.Drawing.Point(0, 82);
            this.aDrawLine.Margin = new System.Windows.Forms.Padding(5);
            this.aDrawLine.Name = "aDrawLine";
            this.aDrawLine.Size = new System.Drawing.Size(904, 10);
            this.aDrawLine.TabIndex = 44;
            // 
            // aEmployeeShift
            // 
            this.aEmployeeShift.Dock = System.Windows.Forms.DockStyle.Fill;
            this.aEmployeeShift.EmployeeName = "";
            this.aEmployeeShift.Font = new System.Drawing.Font("Microsoft JhengHei UI", 12F);
            this.aEmployeeShift.Location = new System.Drawing.Point(0, 92);
            this.aEmployeeShift.Margin = new System.Windows.Forms.Padding(5);
            this.aEmployeeShift.Name = "aEmployeeShift";
            this.aEmployeeShift.Size = new System.Drawing.Size(904, 410);
            this.aEmployeeShift.TabIndex = 0;
            // 
            // ShiftGenerateControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.aEmployeeShift);
            this.Controls.Add(this.aMainPanel);
            this.Font = new System.Drawing.Font("Microsoft JhengHei UI", 12F);
            this.Margin = new System.Windows.Forms.Padding(5);
            this.Name = "ShiftGenerateControl";
            this.Size = new System.Drawing.Size(904, 502);
            this.Load += new System.EventHandler(this.ShiftGenerateControl_Load);
            this.aMainPanel.ResumeLayout(false);
            this.aMainPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox aCode;
        private EmployeeShiftSearchControl aEmployeeShift;
        private System.Windows.Forms.DateTimePicker aEndDate;
        private System.Windows.Forms.DateTimePicker aStartDate;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;
        private memdb.controls.button aSearch;
        private System.Windows.Forms.CheckBox aShiftType1;
        private System.Windows.Forms.CheckBox aShiftType2;
        private System.Windows.Forms.CheckBox aShiftType3;
        private System.Windows.Forms.Panel aMainPanel;
        private memdb.controls.drawline aDrawLine;
        private System.Windows.Forms.CheckBox aOverwrite;
    }
}
