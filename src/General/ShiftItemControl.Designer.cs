namespace taxi.General
{
    partial class ShiftItemControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.aShiftType = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.aPrice1 = new memdb.controls.numberinput();
            this.aPrice2 = new memdb.controls.numberinput();
            this.aIsLong = new System.Windows.Forms.CheckBox();
            this.aWeekdayPanel = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.aWeekday6 = new System.Windows.Forms.CheckBox();
            this.aWeekday5 = new System.Windows.Forms.CheckBox();
            this.aWeekday4 = new System.Windows.Forms.CheckBox();
            this.aWeekday3 = new System.Windows.Forms.CheckBox();
            this.aWeekday2 = new System.Windows.Forms.CheckBox();
            this.aWeekday1 = new System.Windows.Forms.CheckBox();
            this.aWeekday0 = new System.Windows.Forms.CheckBox();
            this.aWeekdayAll = new System.Windows.Forms.CheckBox();
            this.aWeekdayPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // aShiftType
            // 
            this.aShiftType.AutoSize = true;
            this.aShiftType.Location = new System.Drawing.Point(3, 10);
            this.aShiftType.Name = "aShiftType";
            this.aShiftType.Size = new System.Drawing.Size(41, 20);
            this.aShiftType.TabIndex = 20;
            this.aShiftType.Text = "早更";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(80, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(45, 20);
            this.label1.TabIndex = 21;
            this.label1.Text = "平日:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(220, 10);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(45, 20);
            this.label2.TabIndex = 21;
            this.label2.Text = "假期:";
            // 
            // aPrice1
            // 
            this.aPrice1.Location = new System.Drawing.Point(131, 6);
            this.aPrice1.Name = "aPrice1";
            this.aPrice1.Size = new System.Drawing.Size(74, 28);
            this.aPrice1.TabIndex = 0;
            this.aPrice1.Text = "0";
            this.aPrice1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.aPrice1.TextChanged += new System.EventHandler(this.aPrice1_TextChanged);
            // 
            // aPrice2
            // 
            this.aPrice2.Location = new System.Drawing.Point(271, 6);
            this.aPrice2.Name = "aPrice2";
            this.aPrice2.Size = new System.Drawing.Size(74, 28);
            this.aPrice2.TabIndex = 1;
            this.aPrice2.Text = "0";
            this.aPrice2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // aIsLong
            // 
            this.aIsLong.AutoSize = true;
            this.aIsLong.Location = new System.Drawing.Point(372, 8);
            this.aIsLong.Name = "aIsLong";
            this.aIsLong.Size = new System.Drawing.Size(60, 24);
            this.aIsLong.TabIndex = 2;
            this.aIsLong.Text = "長工";
            this.aIsLong.UseVisualStyleBackColor = true;
            // 
            // aWeekdayPanel
            // 
            this.aWeekdayPanel.Controls.Add(this.label3);
            this.aWeekdayPanel.Controls.Add(this.aWeekday6);
            this.aWeekdayPanel.Controls.Add(this.aWeekday5);
            this.aWeekdayPanel.Controls.Add(this.aWeekday4);
            this.aWeekdayPanel.Controls.Add(this.aWeekday3);
            this.aWeekdayPanel.Controls.Add(this.aWeekday2);
            this.aWeekdayPanel.Controls.Add(this.aWeekday1);
            this.aWeekdayPanel.Controls.Add(this.aWeekday0);
            this.aWeekdayPanel.Controls.Add(this.aWeekdayAll);
            this.aWeekdayPanel.Location = new System.Drawing.Point(439, 4);
            this.aWeekdayPanel.Name = "aWeekdayPanel";
            this.aWeekdayPanel.Size = new System.Drawing.Size(275, 36);
            this.aWeekdayPanel.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(32, 4);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(13, 20);
            this.label3.TabIndex = 21;
            this.label3.Text = "|";
            // 
            // aWeekday6
            // 
            this.aWeekday6.AutoSize = true;
            this.aWeekday6.Location = new System.Drawing.Point(243, 9);
            this.aWeekday6.Name = "aWeekday6";
            this.aWeekday6.Size = new System.Drawing.Size(15, 14);
            this.aWeekday6.TabIndex = 7;
            this.aWeekday6.TabStop = false;
            this.aWeekday6.UseVisualStyleBackColor = true;
            // 
            // aWeekday5
            // 
            this.aWeekday5.AutoSize = true;
            this.aWeekday5.Location = new System.Drawing.Point(211, 9);
            this.aWeekday5.Name = "aWeekday5";
            this.aWeekday5.Size = new System.Drawing.Size(15, 14);
            this.aWeekday5.TabIndex = 6;
            this.aWeekday5.TabStop = false;
            this.aWeekday5.UseVisualStyleBackColor = true;
            // 
            // aWeekday4
            // 
            this.aWeekday4.AutoSize = true;
            this.aWeekday4.Location = new System.Drawing.Point(179, 9);
            this.aWeekday4.Name = "aWeekday4";
            this.aWeekday4.Size = new System.Drawing.Size(15, 14);
            this.aWeekday4.TabIndex = 5;
            this.aWeekday4.TabStop = false;
            this.aWeekday4.UseVisualStyleBackColor = true;
            // 
            // aWeekday3
            // 
            this.aWeekday3.AutoSize = true;
            this.aWeekday3.Location = new System.Drawing.Point(147, 9);
            this.aWeekday3.Name = "aWeekday3";
            this.aWeekday3.Size = new System.Drawing.Size(15, 14);
            this.aWeekday3.TabIndex = 4;
            this.aWeekday3.TabStop = false;
            this.aWeekday3.UseVisualStyleBackColor = true;
            // 
            // aWeekday2
            // 
            this.aWeekday2.AutoSize = true;
            this.aWeekday2.Location = new System.Drawing.Point(115, 9);
            this.aWeekday2.Name = "aWeekday2";
            this.aWeekday2.Size = new System.Drawing.Size(15, 14);
            this.aWeekday2.TabIndex = 3;
            this.aWeekday2.TabStop = false;
            this.aWeekday2.UseVisualStyleBackColor = true;
            // 
            // aWeekday1
            // 
            this.aWeekday1.AutoSize = true;
            this.aWeekday1.Location = new System.Drawing.Point(83, 9);
            this.aWeekday1.Name = "aWeekday1";
            this.aWeekday1.Size = new System.Drawing.Size(15, 14);
            this.aWeekday1.TabIndex = 2;
            this.aWeekday1.TabStop = false;
            this.aWeekday1.UseVisualStyleBackColor = true;
            // 
            // aWeekday0
            // 
            this.aWeekday0.AutoSize = true;
            this.aWeekday0.Location = new System.Drawing.Point(51, 9);
            this.aWeekday0.Name = "aWeekday0";
            this.aWeekday0.Size = new System.Drawing.Size(15, 14);
            this.aWeekday0.TabIndex = 1;
            this.aWeekday0.TabStop = false;
            this.aWeekday0.UseVisualStyleBackColor = true;
            // 
            // aWeekdayAll
            // 
            this.aWeekdayAll.AutoSize = true;
            this.aWeekdayAll.Location = new System.Drawing.Point(13, 9);
            this.aWeekdayAll.Name = "aWeekdayAll";
            this.aWeekdayAll.Size = new System.Drawing.Size(15, 14);
            this.aWeekdayAll.TabIndex = 0;
            this.aWeekdayAll.TabStop = false;
            this.aWeekdayAll.UseVisualStyleBackColor = true;
            this.aWeekdayAll.CheckedChanged += new System.EventHandler(this.aWeekdayAll_CheckedChanged);
            // 
            // ShiftItemControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.aWeekdayPanel);
            this.Controls.Add(this.aIsLong);
            this.Controls.Add(this.aPrice2);
            this.Controls.Add(this.aPrice1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.aShiftType);
            this.Font = new System.Drawing.Font("Microsoft JhengHei UI", 12F);
            this.Margin = new System.Windows.Forms.Padding(5);
            this.Name = "ShiftItemControl";
            this.Size = new System.Drawing.Size(783, 43);
            this.aWeekdayPanel.ResumeLayout(false);
            this.aWeekdayPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label aShiftType;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private memdb.controls.numberinput aPrice1;
        private memdb.controls.numberinput aPrice2;
        private System.Windows.Forms.CheckBox aIsLong;
        private System.Windows.Forms.Panel aWeekdayPanel;
        private System.Windows.Forms.CheckBox aWeekdayAll;
        private System.Windows.Forms.CheckBox aWeekday6;
        private System.Windows.Forms.CheckBox aWeekday5;
        private System.Windows.Forms.CheckBox aWeekday4;
        private System.Windows.Forms.CheckBox aWeekday3;
        private System.Windows.Forms.CheckBox aWeekday2;
        private System.Windows.Forms.CheckBox aWeekday1;
        private System.Windows.Forms.CheckBox aWeekday0;
        private System.Windows.Forms.Label label3;
    }
}
