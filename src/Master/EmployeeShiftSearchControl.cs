/*
 * A Windows Forms user control that lets a user look up one driver and shows that driver's record
 * read-only, along with up to three shift rows. Pressing Return in the code, reference, ID or name
 * box, or clicking the search button, calls Search. Search opens EmployeeEdit's result dialog and
 * passes the chosen row to LoadData. LoadData fills the text boxes and then calls LoadDetails,
 * which queries the EmployeeShift table by the row's _auto_id. CurrentDataRow holds the last
 * loaded row, so a cancelled search can put it back on screen.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.ComponentModel;
using taxi.General;


namespace taxi.Master
{
    public class EmployeeShiftSearchControl:System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.TextBox aCode;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox aName;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.TextBox aTel3;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox aTel2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox aTel1;
        private System.Windows.Forms.Label label3;
        private memdb.controls.button aSearch;
        private System.Windows.Forms.TextBox aRef;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox aRemark;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.TextBox aID;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox aEmployeeInfoGroup;
        private System.Windows.Forms.GroupBox aShiftDetailPanel;
        private ShiftItemControl aShiftItem3;
        private ShiftItemControl aShiftItem2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label10;
        private ShiftItemControl aShiftItem1;
        private memdb.controls.button aClearAll;
        /// <summary>
        /// Holds the row last passed to LoadData. It is null after ClearData, and Search uses it to
        /// restore the display when no new row is picked.
        /// </summary>
        public DataRow CurrentDataRow = null;
        /// <summary>
        /// Set to true only for the duration of LoadData.
        /// </summary>
        private Boolean _Loading = false;
        private System.ComponentModel.IContainer components = null;

        public EmployeeShiftSearchControl()
        {
            InitializeComponent();
        }

        public void HideSearchButton()
        {
            aSearch.Visible = false;
        }

        public string EmployeeName
        {
            get
            {
                return this.aName.Text;
            }
            set
            {
                this.aName.Text = value;
            }
        }

        /// <summary>
        /// Compares pType with each row's Type in order and returns the first match. With the
        /// designer settings, ShiftType.Night returns aShiftItem2. A type that matches no row
        /// returns null.
        /// </summary>
        public ShiftItemControl GetShiftItem(ShiftType pType)
        {
            if (pType == aShiftItem1.Type) return aShiftItem1;
            else if (pType == aShiftItem2.Type) return aShiftItem2;
            else if (pType == aShiftItem3.Type) return aShiftItem3; 
            else
                return null;
        }

        /// <summary>
        /// Uses the same order of checks as GetShiftItem, and an unmatched type changes nothing.
        /// </summary>
        public void SetShiftItemVisible(ShiftType pType,Boolean pVisible)
        {
            if (pType == aShiftItem1.Type) aShiftItem1.Visible = pVisible;
            else if (pType == aShiftItem2.Type) aShiftItem2.Visible = pVisible;
            else if (pType == aShiftItem3.Type) aShiftItem3.Visible = pVisible; 
        }

        /// <summary>
        /// Passing null empties every field through ClearData, so a caller can reset the control
        /// with LoadData(null).
        /// </summary>
        public void LoadData(DataRow pDataRow)
        {
            _Loading = true;
            this.CurrentDataRow = pDataRow;
            if (pDataRow != null)
            {
                aName.Text = pDataRow["emp_name"].ToString();
                aCode.Text = pDataRow["emp_code"].ToString();
                aTel1.Text = pDataRow["emp_tel1"].ToString();
                aTel2.Text = pDataRow["emp_tel2"].ToString();
                aTel3.Text = pDataRow["emp_tel3"].ToString();

                aRef.Text = pDataRow["emp_ref"].ToString();
                aID.Text = pDataRow["emp_id"].ToString();

                this.aShiftDetailPanel.Text = string.Format("更期類別: {0}",pDataRow["shi_name"]);


                aRemark.Text = pDataRow["emp_remark"].ToString();

                // _auto_id is the key that LoadDetails uses to find this employee's EmployeeShift
                // rows.
                LoadDetails(Convert.ToInt64(pDataRow["_auto_id"]));
            }
            else
            {
                ClearData();
            }
            _Loading = false;
        }

        /// <summary>
        /// Also sets CurrentDataRow to null, so a later cancelled Search leaves the control blank
        /// instead of bringing back an old row.
        /// </summary>
        public void ClearData()
        {
            CurrentDataRow = null;
            aName.Text = "";
            aCode.Text = "";
            aTel1.Text = "";
            aTel2.Text = "";
            aTel3.Text = "";

            aRef.Text = "";
            aID.Text = "";

            aShiftDetailPanel.Text = string.Format("更期類別: {0}", "-");


            aRemark.Text = "";

            // -1 is the marker LoadDetails reads as "no employee", so the shift rows are emptied
            // without a query.
            LoadDetails(-1);
        }


        /// <summary>
        /// Every row is cleared first, so a shift type with no matching database row shows as
        /// empty. Otherwise it would keep values from the previously loaded employee.
        /// </summary>
        private void LoadDetails(Int64 pAutoID)
        {

            if (pAutoID == -1)
            {
                aShiftItem1.Clear();
                aShiftItem2.Clear();
                aShiftItem3.Clear();
            }
            else
            {
                aShiftItem1.Clear();
                aShiftItem2.Clear();
                aShiftItem3.Clear();
                // The key is placed into the SQL text with string.Format. pAutoID is an Int64, so
                // only digits and a possible minus sign can appear there.
                DataTable Dt = Common.DBController.Fill(string.Format("select * from [EmployeeShift] where ems_emp_auto_id = {0}", pAutoID));
                ShiftItemControl vItem;
                foreach (DataRow Row in Dt.Rows)
                {
                    vItem = null;
                    // ems_sht_auto_id is compared with the integer value of each row's ShiftType.
                    // A record whose value matches none of the three rows leaves vItem null and is
                    // skipped. If two records share a type, the later one overwrites the earlier.
                    if (Convert.ToInt32(Row["ems_sht_auto_id"]) == (int)aShiftItem1.Type) vItem = aShiftItem1;
                    if (Convert.ToInt32(Row["ems_sht_auto_id"]) == (int)aShiftItem2.Type) vItem = aShiftItem2;
                    if (Convert.ToInt32(Row["ems_sht_auto_id"]) == (int)aShiftItem3.Type) vItem = aShiftItem3; 

                    if (vItem != null)
                    {
                        vItem.Price1 = Convert.ToDecimal(Row["ems_price1"]);
                        vItem.Price2 = Convert.ToDecimal(Row["ems_price2"]);
                        // The flags are stored as integers, and only the value 1 counts as true.
                        // For example, 2 reads as false.
                        vItem.IsLong = Convert.ToInt32(Row["ems_islong"]) == 1;
                        vItem.WeekdayAll = Convert.ToInt32(Row["ems_dayall"]) == 1;


                        // Columns ems_day0 to ems_day6 map to Sunday through Saturday, which
                        // matches the DayOfWeek numbering of 0 to 6.
                        vItem.SetWeekday( DayOfWeek.Sunday,Convert.ToInt32(Row["ems_day0"]) == 1);
                        vItem.SetWeekday(DayOfWeek.Monday, Convert.ToInt32(Row["ems_day1"]) == 1);
                        vItem.SetWeekday(DayOfWeek.Tuesday, Convert.ToInt32(Row["ems_day2"]) == 1);
                        vItem.SetWeekday(DayOfWeek.Wednesday, Convert.ToInt32(Row["ems_day3"]) == 1);
                        vItem.SetWeekday(DayOfWeek.Thursday, Convert.ToInt32(Row["ems_day4"]) == 1);
                        vItem.SetWeekday(DayOfWeek.Friday, Convert.ToInt32(Row["ems_day5"]) == 1);
                        vItem.SetWeekday(DayOfWeek.Saturday, Convert.ToInt32(Row["ems_day6"]) == 1);





                    }
                }
            }
        }


        /// <summary>
        /// Each empty argument leaves that filter blank for the dialog. The key handlers fill in
        /// only the one box that received Return.
        /// </summary>
        public void Search(string pCode,string pRef,string pID,string pName)
        {
            DataRow drSelected = null;
            if (EmployeeEdit.OnShowSearchResult("選擇司機", pCode, pRef, pID, pName, ref drSelected,false))
            {
                if (drSelected != null)
                {
                    LoadData(drSelected);
                }
                else
                {
                    // The dialog returned true but no row was chosen, so the current row is
                    // reloaded. This overwrites whatever the user typed into the search box with
                    // the stored value.
                    LoadData(this.CurrentDataRow);
                }
            }
            else
            {
                // A cancelled dialog also reloads the current row. If CurrentDataRow is null, this
                // goes through ClearData and empties the boxes.
                LoadData(CurrentDataRow);
            }
        }
        private void aSearch_Click(object sender, EventArgs e)
        {
            Search("", "", "", "");
        }

        /// <summary>
        /// Only the Return key starts a search. SelectAll afterwards highlights the reloaded text
        /// so the next typing replaces it.
        /// </summary>
        private void aRef_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                Search("", aRef.Text, "", "");
                aRef.SelectAll();
            }
        }

        private void aCode_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                Search(aCode.Text, "", "", "");
                aCode.SelectAll();
            }
        }

        private void aName_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                Search("", "", "", aName.Text);
                aName.SelectAll();
            }
        }

        private void aID_KeyDown(object sender, KeyEventArgs e)
        {

            if (e.KeyCode == Keys.Return)
            {
                Search("", "", aID.Text, "");
                aID.SelectAll();
            }
        }

        private void EmployeeShiftSearchControl_Load(object sender, EventArgs e)
        {

        }

        private void aRef_Enter(object sender, EventArgs e)
        {
            aRef.SelectAll();
        }

        private void aCode_Enter(object sender, EventArgs e)
        {
            aCode.SelectAll();
        }

        private void aName_Enter(object sender, EventArgs e)
        {
            aName.SelectAll();
        }

        private void aID_Enter(object sender, EventArgs e)
        {
            aID.SelectAll();
        }

        /// <summary>
        /// Calls ClearWeekday on all three shift rows. Nothing is written to the database here.
        /// </summary>
        private void aClearAll_Click(object sender, EventArgs e)
        {
            aShiftItem1.ClearWeekday();
            aShiftItem2.ClearWeekday();
            aShiftItem3.ClearWeekday();
        }


        /// <summary> 
        /// 清除任何使用中的資源。
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // components is only disposed when disposing is true, which means the call came from
            // Dispose() rather than a finalizer. The base call then releases the control's own
            // resources.
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }


        #region 元件設計工具產生的程式碼
        /// <summary> 
        /// 此為設計工具支援所必須的方法 - 請勿使用程式碼
        /// 編輯器修改這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EmployeeShiftSearchControl));
            aCode = new System.Windows.Forms.TextBox();
            label1 = new System.Windows.Forms.Label();
            aName = new System.Windows.Forms.TextBox();
            label18 = new System.Windows.Forms.Label();
            aTel3 = new System.Windows.Forms.TextBox();
            label5 = new System.Windows.Forms.Label();
            aTel2 = new System.Windows.Forms.TextBox();
            label4 = new System.Windows.Forms.Label();
            aTel1 = new System.Windows.Forms.TextBox();
            label3 = new System.Windows.Forms.Label();
            aSearch = new memdb.controls.button();
            aRef = new System.Windows.Forms.TextBox();
            label6 = new System.Windows.Forms.Label();
            aRemark = new System.Windows.Forms.TextBox();
            label29 = new System.Windows.Forms.Label();
            aID = new System.Windows.Forms.TextBox();
            label2 = new System.Windows.Forms.Label();
            aEmployeeInfoGroup = new System.Windows.Forms.GroupBox();
            aShiftDetailPanel = new System.Windows.Forms.GroupBox();
            aShiftItem3 = new ShiftItemControl();
            aShiftItem2 = new ShiftItemControl();
            aShiftItem1 = new ShiftItemControl();
            panel1 = new System.Windows.Forms.Panel();
            aClearAll = new memdb.controls.button();
            label10 = new System.Windows.Forms.Label();
            label11 = new System.Windows.Forms.Label();
            label12 = new System.Windows.Forms.Label();
            label13 = new System.Windows.Forms.Label();
            label14 = new System.Windows.Forms.Label();
            label15 = new System.Windows.Forms.Label();
            label16 = new System.Windows.Forms.Label();
            label17 = new System.Windows.Forms.Label();
            aEmployeeInfoGroup.SuspendLayout();
            aShiftDetailPanel.SuspendLayout();
            panel1.SuspendLayout();
            SuspendLayout();
            // 
            // aCode
            // 
            aCode.Location = new System.Drawing.Point(418, 6);
            aCode.Name = "aCode";
            aCode.Size = new System.Drawing.Size(194, 28);
            aCode.TabIndex = 1;
            aCode.Enter += new System.EventHandler(aCode_Enter);
            aCode.KeyDown += new System.Windows.Forms.KeyEventHandler(aCode_KeyDown);
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(367, 10);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(45, 20);
            label1.TabIndex = 47;
            label1.Text = "編號:";
            // 
            // aName
            // 
            aName.Location = new System.Drawing.Point(113, 39);
            aName.Name = "aName";
            aName.Size = new System.Drawing.Size(185, 28);
            aName.TabIndex = 2;
            aName.Enter += new System.EventHandler(aName_Enter);
            aName.KeyDown += new System.Windows.Forms.KeyEventHandler(aName_KeyDown);
            // 
            // label18
            // 
            label18.AutoSize = true;
            label18.Location = new System.Drawing.Point(62, 43);
            label18.Name = "label18";
            label18.Size = new System.Drawing.Size(45, 20);
            label18.TabIndex = 46;
            label18.Text = "名稱:";
            // 
            // aTel3
            // 
            aTel3.Location = new System.Drawing.Point(79, 98);
            aTel3.Name = "aTel3";
            aTel3.ReadOnly = true;
            aTel3.Size = new System.Drawing.Size(228, 28);
            aTel3.TabIndex = 2;
            aTel3.TabStop = false;
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new System.Drawing.Point(15, 102);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(58, 20);
            label5.TabIndex = 51;
            label5.Text = "電話 3:";
            // 
            // aTel2
            // 
            aTel2.Location = new System.Drawing.Point(79, 64);
            aTel2.Name = "aTel2";
            aTel2.ReadOnly = true;
            aTel2.Size = new System.Drawing.Size(228, 28);
            aTel2.TabIndex = 1;
            aTel2.TabStop = false;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(15, 68);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(58, 20);
            label4.TabIndex = 52;
            label4.Text = "電話 2:";
            // 
            // aTel1
            // 
            aTel1.Location = new System.Drawing.Point(79, 32);
            aTel1.Name = "aTel1";
            aTel1.ReadOnly = true;
            aTel1.Size = new System.Drawing.Size(228, 28);
            aTel1.TabIndex = 0;
            aTel1.TabStop = false;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(15, 36);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(58, 20);
            label3.TabIndex = 53;
            label3.Text = "電話 1:";
            // 
            // aSearch
            // 
            aSearch.BackgroundImage = (System.Drawing.Image)resources.GetObject("aSearch.BackgroundImage");
            aSearch.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            aSearch.Caption = "選擇司機";
            aSearch.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            aSearch.Font = new System.Drawing.Font("Microsoft JhengHei UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 136);
            aSearch.Image = taxi.Properties.Resources.query;
            aSearch.Key = null;
            aSearch.Location = new System.Drawing.Point(633, 6);
            aSearch.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            aSearch.Name = "aSearch";
            aSearch.ShortcutKey = System.Windows.Forms.Keys.None;
            aSearch.Size = new System.Drawing.Size(114, 31);
            aSearch.TabIndex = 4;
            aSearch.Text = "選擇司機";
            aSearch.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            aSearch.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            aSearch.UseVisualStyleBackColor = false;
            aSearch.WidthCount = 1;
            aSearch.Click += new System.EventHandler(aSearch_Click);
            // 
            // aRef
            // 
            aRef.Location = new System.Drawing.Point(113, 6);
            aRef.Name = "aRef";
            aRef.Size = new System.Drawing.Size(185, 28);
            aRef.TabIndex = 0;
            aRef.Enter += new System.EventHandler(aRef_Enter);
            aRef.KeyDown += new System.Windows.Forms.KeyEventHandler(aRef_KeyDown);
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new System.Drawing.Point(14, 10);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(93, 20);
            label6.TabIndex = 56;
            label6.Text = "八達通號碼:";
            // 
            // aRemark
            // 
            aRemark.Location = new System.Drawing.Point(364, 33);
            aRemark.Multiline = true;
            aRemark.Name = "aRemark";
            aRemark.ReadOnly = true;
            aRemark.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            aRemark.Size = new System.Drawing.Size(339, 89);
            aRemark.TabIndex = 3;
            aRemark.TabStop = false;
            // 
            // label29
            // 
            label29.AutoSize = true;
            label29.Location = new System.Drawing.Point(313, 36);
            label29.Name = "label29";
            label29.Size = new System.Drawing.Size(45, 20);
            label29.TabIndex = 58;
            label29.Text = "備註:";
            // 
            // aID
            // 
            aID.Location = new System.Drawing.Point(418, 39);
            aID.Name = "aID";
            aID.Size = new System.Drawing.Size(194, 28);
            aID.TabIndex = 3;
            aID.Enter += new System.EventHandler(aID_Enter);
            aID.KeyDown += new System.Windows.Forms.KeyEventHandler(aID_KeyDown);
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(304, 43);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(108, 20);
            label2.TabIndex = 60;
            label2.Text = "身份證 / 其他:";
            // 
            // aEmployeeInfoGroup
            // 
            aEmployeeInfoGroup.Controls.Add(aShiftDetailPanel);
            aEmployeeInfoGroup.Controls.Add(label3);
            aEmployeeInfoGroup.Controls.Add(aTel1);
            aEmployeeInfoGroup.Controls.Add(label4);
            aEmployeeInfoGroup.Controls.Add(aRemark);
            aEmployeeInfoGroup.Controls.Add(aTel2);
            aEmployeeInfoGroup.Controls.Add(label29);
            aEmployeeInfoGroup.Controls.Add(label5);
            aEmployeeInfoGroup.Controls.Add(aTel3);
            aEmployeeInfoGroup.Location = new System.Drawing.Point(3, 73);
            aEmployeeInfoGroup.Name = "aEmployeeInfoGroup";
            aEmployeeInfoGroup.Size = new System.Drawing.Size(744, 326);
            aEmployeeInfoGroup.TabIndex = 5;
            aEmployeeInfoGroup.TabStop = false;
            aEmployeeInfoGroup.Text = "司機資料";
            // 
            // aShiftDetailPanel
            // 
            aShiftDetailPanel.Controls.Add(aShiftItem3);
            aShiftDetailPanel.Controls.Add(aShiftItem2);
            aShiftDetailPanel.Controls.Add(aShiftItem1);
            aShiftDetailPanel.Controls.Add(panel1);
            aShiftDetailPanel.Location = new System.Drawing.Point(11, 144);
            aShiftDetailPanel.Name = "aShiftDetailPanel";
            aShiftDetailPanel.Size = new System.Drawing.Size(723, 172);
            aShiftDetailPanel.TabIndex = 4;
            aShiftDetailPanel.TabStop = false;
            aShiftDetailPanel.Text = "更期類別: -";
            // 
            // aShiftItem3
            // 
            aShiftItem3.Dock = System.Windows.Forms.DockStyle.Top;
            aShiftItem3.Font = new System.Drawing.Font("Microsoft JhengHei UI", 12F);
            aShiftItem3.IsLong = false;
            aShiftItem3.Location = new System.Drawing.Point(3, 126);
            aShiftItem3.Margin = new System.Windows.Forms.Padding(5);
            aShiftItem3.Name = "aShiftItem3";
            aShiftItem3.Price1 = new decimal(new int[] { 0, 0, 0, 0 });
            aShiftItem3.Price2 = new decimal(new int[] { 0, 0, 0, 0 });
            aShiftItem3.ReadOnly = true;
            aShiftItem3.ShiftTypeCaption = "-";
            aShiftItem3.Size = new System.Drawing.Size(717, 37);
            aShiftItem3.TabIndex = 2;
            aShiftItem3.Type = ShiftType.Special;
            aShiftItem3.WeekdayAll = false;
            aShiftItem3.WeekdayVisible = true;
            // 
            // aShiftItem2
            // 
            aShiftItem2.Dock = System.Windows.Forms.DockStyle.Top;
            aShiftItem2.Font = new System.Drawing.Font("Microsoft JhengHei UI", 12F);
            aShiftItem2.IsLong = false;
            aShiftItem2.Location = new System.Drawing.Point(3, 89);
            aShiftItem2.Margin = new System.Windows.Forms.Padding(5);
            aShiftItem2.Name = "aShiftItem2";
            aShiftItem2.Price1 = new decimal(new int[] { 0, 0, 0, 0 });
            aShiftItem2.Price2 = new decimal(new int[] { 0, 0, 0, 0 });
            aShiftItem2.ReadOnly = true;
            aShiftItem2.ShiftTypeCaption = "夜更";
            aShiftItem2.Size = new System.Drawing.Size(717, 37);
            aShiftItem2.TabIndex = 1;
            aShiftItem2.Type = ShiftType.Night;
            aShiftItem2.WeekdayAll = false;
            aShiftItem2.WeekdayVisible = true;
            // 
            // aShiftItem1
            // 
            aShiftItem1.Dock = System.Windows.Forms.DockStyle.Top;
            aShiftItem1.Font = new System.Drawing.Font("Microsoft JhengHei UI", 12F);
            aShiftItem1.IsLong = false;
            aShiftItem1.Location = new System.Drawing.Point(3, 52);
            aShiftItem1.Margin = new System.Windows.Forms.Padding(5);
            aShiftItem1.Name = "aShiftItem1";
            aShiftItem1.Price1 = new decimal(new int[] { 0, 0, 0, 0 });
            aShiftItem1.Price2 = new decimal(new int[] { 0, 0, 0, 0 });
            aShiftItem1.ReadOnly = true;
            aShiftItem1.ShiftTypeCaption = "早更";
            aShiftItem1.Size = new System.Drawing.Size(717, 37);
            aShiftItem1.TabIndex = 0;
            aShiftItem1.Type = ShiftType.Morning;
            aShiftItem1.WeekdayAll = false;
            aShiftItem1.WeekdayVisible = true;
            // 
            // panel1
            // 
            panel1.Controls.Add(aClearAll);
            panel1.Controls.Add(label10);
            panel1.Controls.Add(label11);
            panel1.Controls.Add(label12);
            panel1.Controls.Add(label13);
            panel1.Controls.Add(label14);
            panel1.Controls.Add(label15);
            panel1.Controls.Add(label16);
            panel1.Controls.Add(label17);
            panel1.Dock = System.Windows.Forms.DockStyle.Top;
            panel1.Location = new System.Drawing.Point(3, 24);
            panel1.Name = "panel1";
            panel1.Padding = new System.Windows.Forms.Padding(0, 2, 16, 0);
            panel1.Size = new System.Drawing.Size(717, 28);
            panel1.TabIndex = 2;
            // 
            // aClearAll
            // 
            aClearAll.BackgroundImage = (System.Drawing.Image)resources.GetObject("aClearAll.BackgroundImage");
            aClearAll.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            aClearAll.Caption = "清除所有";
            aClearAll.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            aClearAll.Font = new System.Drawing.Font("Microsoft JhengHei UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 136);
            aClearAll.Key = null;
            aClearAll.Location = new System.Drawing.Point(350, 1);
            aClearAll.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            aClearAll.Name = "aClearAll";
            aClearAll.ShortcutKey = System.Windows.Forms.Keys.None;
            aClearAll.Size = new System.Drawing.Size(93, 26);
            aClearAll.TabIndex = 9;
            aClearAll.TabStop = false;
            aClearAll.Text = "清除所有";
            aClearAll.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            aClearAll.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            aClearAll.UseVisualStyleBackColor = false;
            aClearAll.WidthCount = 1;
            aClearAll.Click += new System.EventHandler(aClearAll_Click);
            // 
            // label10
            // 
            label10.AutoSize = true;
            label10.Dock = System.Windows.Forms.DockStyle.Right;
            label10.Location = new System.Drawing.Point(447, 2);
            label10.Name = "label10";
            label10.Padding = new System.Windows.Forms.Padding(0, 0, 5, 0);
            label10.Size = new System.Drawing.Size(30, 20);
            label10.TabIndex = 1;
            label10.Text = "全";
            // 
            // label11
            // 
            label11.AutoSize = true;
            label11.Dock = System.Windows.Forms.DockStyle.Right;
            label11.ForeColor = System.Drawing.Color.Red;
            label11.Location = new System.Drawing.Point(477, 2);
            label11.Name = "label11";
            label11.Padding = new System.Windows.Forms.Padding(7, 0, 0, 0);
            label11.Size = new System.Drawing.Size(32, 20);
            label11.TabIndex = 1;
            label11.Text = "日";
            // 
            // label12
            // 
            label12.AutoSize = true;
            label12.Dock = System.Windows.Forms.DockStyle.Right;
            label12.Location = new System.Drawing.Point(509, 2);
            label12.Name = "label12";
            label12.Padding = new System.Windows.Forms.Padding(7, 0, 0, 0);
            label12.Size = new System.Drawing.Size(32, 20);
            label12.TabIndex = 1;
            label12.Text = "一";
            // 
            // label13
            // 
            label13.AutoSize = true;
            label13.Dock = System.Windows.Forms.DockStyle.Right;
            label13.Location = new System.Drawing.Point(541, 2);
            label13.Name = "label13";
            label13.Padding = new System.Windows.Forms.Padding(7, 0, 0, 0);
            label13.Size = new System.Drawing.Size(32, 20);
            label13.TabIndex = 1;
            label13.Text = "二";
            // 
            // label14
            // 
            label14.AutoSize = true;
            label14.Dock = System.Windows.Forms.DockStyle.Right;
            label14.Location = new System.Drawing.Point(573, 2);
            label14.Name = "label14";
            label14.Padding = new System.Windows.Forms.Padding(7, 0, 0, 0);
            label14.Size = new System.Drawing.Size(32, 20);
            label14.TabIndex = 1;
            label14.Text = "三";
            // 
            // label15
            // 
            label15.AutoSize = true;
            label15.Dock = System.Windows.Forms.DockStyle.Right;
            label15.Location = new System.Drawing.Point(605, 2);
            label15.Name = "label15";
            label15.Padding = new System.Windows.Forms.Padding(7, 0, 0, 0);
            label15.Size = new System.Drawing.Size(32, 20);
            label15.TabIndex = 1;
            label15.Text = "四";
            // 
            // label16
            // 
            label16.AutoSize = true;
            label16.Dock = System.Windows.Forms.DockStyle.Right;
            label16.Location = new System.Drawing.Point(637, 2);
            label16.Name = "label16";
            label16.Padding = new System.Windows.Forms.Padding(7, 0, 0, 0);
            label16.Size = new System.Drawing.Size(32, 20);
            label16.TabIndex = 1;
            label16.Text = "五";
            // 
            // label17
            // 
            label17.AutoSize = true;
            label17.Dock = System.Windows.Forms.DockStyle.Right;
            label17.Location = new System.Drawing.Point(669, 2);
            label17.Name = "label17";
            label17.Padding = new System.Windows.Forms.Padding(7, 0, 0, 0);
            label17.Size = new System.Drawing.Size(32, 20);
            label17.TabIndex = 1;
            label17.Text = "六";
            // 
            // EmployeeShiftSearchControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(10F, 20F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(aEmployeeInfoGroup);
            Controls.Add(aID);
            Controls.Add(label2);
            Controls.Add(aRef);
            Controls.Add(label6);
            Controls.Add(aSearch);
            Controls.Add(aCode);
            Controls.Add(label1);
            Controls.Add(aName);
            Controls.Add(label18);
            Font = new System.Drawing.Font("Microsoft JhengHei UI", 12F);
            Margin = new System.Windows.Forms.Padding(5);
            Name = "EmployeeShiftSearchControl";
            Size = new System.Drawing.Size(750, 400);
            Load += new System.EventHandler(EmployeeShiftSearchControl_Load);
            aEmployeeInfoGroup.ResumeLayout(false);
            aEmployeeInfoGroup.PerformLayout();
            aShiftDetailPanel.ResumeLayout(false);
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();

        }
        #endregion
    }
}
