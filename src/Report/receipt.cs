/*
 * Builds and sends to the printer a narrow roll-paper receipt for one invoice, as a DevExpress
 * report. ShowReceipt creates the report, points it at a printer named in the registry and applies
 * the configured margins. PrintInvoice then loads the invoice, its flat expenses and its flat
 * schedules from the database. It appends one remark/amount row per item to aMainDataTable, which
 * the Detail band repeats and the group footer totals. Company name, header and footer rich text
 * come from settings, and the print timestamp comes from the database clock.
 */
using System;
using System.Data;
using DevExpress.XtraReports.UI;

namespace taxi.Report
{
    public class Receipt : XtraReport
    {
        private DevExpress.XtraReports.UI.DetailBand Detail;
        private DevExpress.XtraReports.UI.TopMarginBand TopMargin;
        private DevExpress.XtraReports.UI.BottomMarginBand BottomMargin;
        private DevExpress.XtraReports.UI.PageHeaderBand PageHeader;
        private DevExpress.XtraReports.UI.PageFooterBand PageFooter;
        /// <summary>
        /// Holds aMainDataTable, which is the report's DataSource and DataMember, so rows added to
        /// it become Detail band lines.
        /// </summary>
        private System.Data.DataSet aMainDataSet;
        private System.Data.DataTable aMainDataTable;
        private DevExpress.XtraReports.UI.XRCrossBandBox xrCrossBandBox1;
        private DevExpress.XtraReports.UI.XRLabel aAmount;
        private System.Data.DataColumn dataColumn1;
        private System.Data.DataColumn dataColumn2;
        private DevExpress.XtraReports.UI.XRLabel aRemark;
        /// <summary>
        /// Bound to the amount column with a report-wide running summary formatted as {0:n2},
        /// giving the receipt total.
        /// </summary>
        private DevExpress.XtraReports.UI.XRLabel aAmountSummary;
        private DevExpress.XtraReports.UI.XRLabel aCompany;
        private DevExpress.XtraReports.UI.XRLabel aAmountCaption;
        private DevExpress.XtraReports.UI.XRLabel aDateTime;
        private DevExpress.XtraReports.UI.XRLabel aNo;
        private DevExpress.XtraReports.UI.GroupFooterBand GroupFooter1;
        private DevExpress.XtraReports.UI.XRLine aLine1;
        private DevExpress.XtraReports.UI.XRLine aLine2;
        private DevExpress.XtraReports.UI.XRLabel aCurDate;
        private DevExpress.XtraReports.UI.XRLabel aReceipt;
        private DevExpress.XtraReports.UI.XRRichText aTitle;
        private System.Data.DataColumn dataColumn3;
        private System.Data.DataColumn dataColumn4;
        private DevExpress.XtraReports.UI.XRRichText aFooter;
        private DevExpress.XtraReports.UI.XRLabel aEmployee;
        private System.ComponentModel.IContainer components = null;

        public Receipt()
        {
            InitializeComponent();
        }

        /// <summary>
        /// pAutoID is the Invoice _auto_id. The receipt goes straight to the printer with no
        /// preview, after margins are applied and the data is filled.
        /// </summary>
        public static void ShowReceipt(Int64 pAutoID)
        {
            Receipt receipt = new Receipt();
            receipt.PrinterName = Common.GetRegisterValue("Printer", "generalprinter", "");
            receipt.ResetMargin();
            receipt.PrintInvoice(pAutoID);
            using (ReportPrintTool printTool = new ReportPrintTool(receipt))
            {
                printTool.Print();
            }
        }

        /// <summary>
        /// Reads "receipt_margin" as a comma list in the order top, right, bottom, left. It does
        /// nothing unless there are at least four parts. An entry that is not a number or is not
        /// above zero leaves its margin as it was.
        /// </summary>
        public void ResetMargin()
        {
            string tem = Common.GetSetting("receipt_margin", "");
            if (!string.IsNullOrEmpty(tem))
            {
                string[] tems = tem.Split(",".ToCharArray());
                if (tems.Length >= 4)
                {
                    decimal myDec = 0;
                    int oldLeft = this.Margins.Left;
                    int oldRight = this.Margins.Right;
                    int delta = 0;
                    // SuspendLayout and UpdateLayout bracket every size change so the layout is
                    // recalculated once, at the end.
                    this.SuspendLayout();
                    if (decimal.TryParse(tems[0], out myDec)) if(myDec > 0) this.TopMargin.HeightF = Convert.ToInt32(myDec);
                    if (decimal.TryParse(tems[1], out myDec)) if(myDec > 0)this.Margins.Right = Convert.ToInt32(myDec);
                    if (decimal.TryParse(tems[2], out myDec)) if(myDec > 0)this.BottomMargin.HeightF = Convert.ToInt32(myDec);
                    if (decimal.TryParse(tems[3], out myDec)) if(myDec > 0)this.Margins.Left = Convert.ToInt32(myDec);
                    // delta is the width gained by narrowing the side margins. With the designer's
                    // left 15 and right 5, a setting of "21,10,20,5" gives (15-5)+(5-10)=5.
                    delta = oldLeft - this.Margins.Left;
                    delta += oldRight - this.Margins.Right;
                    aLine1.WidthF += delta;
                    aLine2.WidthF += delta;
                    aCompany.WidthF += delta;
                    aTitle.WidthF += delta;
                    aDateTime.WidthF += delta;
                    aEmployee.WidthF += delta;
                  
                    // Right-aligned controls are shifted by delta instead of widened, so their
                    // right edges follow the new right margin. Full-width controls such as aRemark
                    // and aLine1 grow by delta instead.
                    aReceipt.LeftF += delta;
                    aAmount.LeftF += delta;
                    aAmountSummary.LeftF += delta;
                    aRemark.WidthF += delta;
                    aAmountCaption.LeftF += delta;
                    aFooter.WidthF += delta;
                    aCurDate.WidthF += delta;
                    this.UpdateLayout();
                }
            }
        }

        /// <summary>
        /// pAutoID is formatted directly into all three SQL strings. Expense rows are added before
        /// schedule rows, and each group keeps its own date order from the query.
        /// </summary>
        public void PrintInvoice(Int64 pAutoID)
        {
            //Invoice
            DataTable aInvoiceRes = Common.DBController.Fill(string.Format(@"select Invoice.*
                                                                            , Employee.emp_name, Employee.emp_othername 
                                                                            from Invoice
                                                                            left join Employee on Employee._auto_id = Invoice.inv_emp_auto_id
                                                                            where Invoice._auto_id = {0}", pAutoID));
            //FlatExpense
            DataTable aFlatExpenseRes = Common.DBController.Fill(string.Format(@"select FlatExpense.*
                                                                            , Flat.flat_code 
                                                                            from FlatExpense
                                                                            left join Flat on Flat._auto_id = FlatExpense.exp_flat_auto_id
                                                                            where FlatExpense.exp_inv_auto_id = {0}
                                                                            order by exp_date", pAutoID));
            //FlatSchedule
            DataTable aFlatScheduleRes = Common.DBController.Fill(string.Format(@"select FlatSchedule.* 
                                                                            , Flat.flat_code 
                                                                            , ShiftType.sht_name
                                                                            from FlatSchedule
                                                                            left join Flat on Flat._auto_id = FlatSchedule.fls_flat_auto_id
                                                                            left join ShiftType on ShiftType._auto_id = FlatSchedule.fls_sht_auto_id
                                                                            where FlatSchedule.fls_inv_auto_id = {0}
                                                                            order by fls_datetime", pAutoID));

            // If no invoice matches, the detail table stays empty. Only the company name, header,
            // footer and timestamp are then set.
            if (aInvoiceRes.Rows.Count > 0)
            {
                // Replaces the "No.:" placeholder with the bare invoice code.
                aNo.Text = string.Format("{0}", aInvoiceRes.Rows[0]["inv_code"]);
                aDateTime.Text = string.Format("{0:yyyy/MM/dd}", aInvoiceRes.Rows[0]["inv_date"]);
                aEmployee.Text = aInvoiceRes.Rows[0]["emp_name"].ToString();
                DataRow dr;
                foreach(DataRow iRow in aFlatExpenseRes.Rows)
                {
                    dr = aMainDataTable.NewRow();
                    // The remark reads "flat_code - exp_remark".
                    dr["remark"] = string.Format("{0} - {1}", iRow["flat_code"].ToString(), iRow["exp_remark"].ToString());
                    dr["amount"] = Convert.ToDecimal(iRow["exp_amount"]);
                    aMainDataTable.Rows.Add(dr);
                }

                foreach (DataRow iRow in aFlatScheduleRes.Rows)
                {
                    dr = aMainDataTable.NewRow();
                    // The remark reads "flat_code sht_name - yyyy/MM/dd", using the schedule's own
                    // date.
                    dr["remark"] = string.Format("{0} {1} - {2}", iRow["flat_code"].ToString(), iRow["sht_name"].ToString(), Convert.ToDateTime(iRow["fls_datetime"]).ToString("yyyy/MM/dd"));
                    dr["amount"] = Convert.ToDecimal(iRow["fls_price"]);
                    // An fls_alt_auto_id above -1 switches the amount to fls_alt_price. For
                    // example, price 300 with alt id 4 and alt price 250 prints 250.
                    if (Convert.ToInt64(iRow["fls_alt_auto_id"]) > -1)
                    {
                        dr["amount"] = Convert.ToDecimal(iRow["fls_alt_price"]);
                    }
                    aMainDataTable.Rows.Add(dr);
                }
            }
  
            aCompany.Text = Common.GetSetting("company_name","Demo Company");
            SetHTML(Common.GetSetting("receipt_header", ""), Common.GetSetting("receipt_footer", ""));
            // The timestamp comes from the database's clock rather than the local machine's clock.
            aCurDate.Text = Common.DBController.GetSystemDateTime().ToString("yyyy/MM/dd HH:mm:ss");
            ResetPaperHeight();
        }

        public void ResetPaperHeight()
        {
        }

        /// <summary>
        /// Passes both setting strings through Common.ReplaceHTML. The results go to aTitle in the
        /// page header and aFooter in the page footer.
        /// </summary>
        public void SetHTML(string pTitle, string pFooter)
        {
            aTitle.Html = Common.ReplaceHTML(pTitle, 10);
            aFooter.Html = Common.ReplaceHTML(pFooter, 10);
        }

        /// <summary>
        /// Attached to BeforePrint in InitializeComponent, so it runs again at print time, after
        /// PrintInvoice has filled the table.
        /// </summary>
        private void Receipt_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            ResetPaperHeight();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Paper is custom roll paper 228 wide with Margins(left 15, right 5, top 21, bottom 20).
        /// That leaves 208 printable, and the controls span x 10 to 198. The Detail band binds
        /// aRemark and aAmount to aMainDataTable, and GroupFooter1 holds the total.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Receipt));
            DevExpress.XtraReports.UI.XRSummary xrSummary1 = new DevExpress.XtraReports.UI.XRSummary();
            this.Detail = new DevExpress.XtraReports.UI.DetailBand();
            this.aAmount = new DevExpress.XtraReports.UI.XRLabel();
            this.aMainDataTable = new System.Data.DataTable();
            this.dataColumn1 = new System.Data.DataColumn();
            this.dataColumn2 = new System.Data.DataColumn();
            this.dataColumn3 = new System.Data.DataColumn();
            this.dataColumn4 = new System.Data.DataColumn();
            this.aRemark = new DevExpress.XtraReports.UI.XRLabel();
            this.TopMargin = new DevExpress.XtraReports.UI.TopMarginBand();
            this.BottomMargin = new DevExpress.XtraReports.UI.BottomMarginBand();
            this.PageHeader = new DevExpress.XtraReports.UI.PageHeaderBand();
            this.aTitle = new DevExpress.XtraReports.UI.XRRichText();
            this.aReceipt = new DevExpress.XtraReports.UI.XRLabel();
            this.aLine1 = new DevExpress.XtraReports.UI.XRLine();
            this.aLine2 = new DevExpress.XtraReports.UI.XRLine();
            this.aDateTime = new DevExpress.XtraReports.UI.XRLabel();
            this.aNo = new DevExpress.XtraReports.UI.XRLabel();
            this.aCompany = new DevExpress.XtraReports.UI.XRLabel();
            this.PageFooter = new DevExpress.XtraReports.UI.PageFooterBand();
            this.aFooter = new DevExpress.XtraReports.UI.XRRichText();
            this.aCurDate = new DevExpress.XtraReports.UI.XRLabel();
            this.aMainDataSet = new System.Data.DataSet();
            this.xrCrossBandBox1 = new DevExpress.XtraReports.UI.XRCrossBandBox();
            this.aAmountSummary = new DevExpress.XtraReports.UI.XRLabel();
            this.aAmountCaption = new DevExpress.XtraReports.UI.XRLabel();
            this.GroupFooter1 = new DevExpress.XtraReports.UI.GroupFooterBand();
            this.aEmployee = new DevExpress.XtraReports.UI.XRLabel();
            ((System.ComponentModel.ISupportInitialize)(this.aMainDataTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.aTitle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.aFooter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.aMainDataSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // Detail
            // 
            this.Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.aAmount,
            this.aRemark});
            this.Detail.HeightF = 19.18165F;
            this.Detail.Name = "Detail";
            this.Detail.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            this.Detail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // aAmount
            // 
            this.aAmount.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", this.aMainDataTable, "amount", "{0:n2}")});
            this.aAmount.Font = new System.Drawing.Font("Microsoft JhengHei", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.aAmount.LocationFloat = new DevExpress.Utils.PointFloat(147.1359F, 0F);
            this.aAmount.Name = "aAmount";
            this.aAmount.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.aAmount.SizeF = new System.Drawing.SizeF(50.86407F, 19.18165F);
            this.aAmount.StylePriority.UseFont = false;
            this.aAmount.StylePriority.UseTextAlignment = false;
            this.aAmount.Text = "aAmount";
            this.aAmount.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            // 
            // aMainDataTable
            // 
            this.aMainDataTable.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn1,
            this.dataColumn2,
            this.dataColumn3,
            this.dataColumn4});
            this.aMainDataTable.TableName = "MainDataTable";
            // 
            // dataColumn1
            // 
            this.dataColumn1.ColumnName = "remark";
            // 
            // dataColumn2
            // 
            this.dataColumn2.ColumnName = "amount";
            this.dataColumn2.DataType = typeof(decimal);
            // 
            // dataColumn3
            // 
            this.dataColumn3.ColumnName = "title";
            // 
            // dataColumn4
            // 
            this.dataColumn4.ColumnName = "footer";
            // 
            // aRemark
            // 
            this.aRemark.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", this.aMainDataTable, "remark")});
            this.aRemark.Font = new System.Drawing.Font("Microsoft JhengHei", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.aRemark.LocationFloat = new DevExpress.Utils.PointFloat(9.999999F, 0F);
            this.aRemark.Name = "aRemark";
            this.aRemark.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.aRemark.SizeF = new System.Drawing.SizeF(137.1359F, 19.18165F);
            this.aRemark.StylePriority.UseFont = false;
            this.aRemark.StylePriority.UseTextAlignment = false;
            this.aRemark.Text = "aRemark";
            this.aRemark.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // TopMargin
            // 
            this.TopMargin.HeightF = 21F;
            this.TopMargin.Name = "TopMargin";
            this.TopMargin.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            this.TopMargin.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // BottomMargin
            // 
            this.BottomMargin.HeightF = 20F;
            this.BottomMargin.Name = "BottomMargin";
            this.BottomMargin.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            this.BottomMargin.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // PageHeader
            // 
            this.PageHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.aEmployee,
            this.aTitle,
            this.aReceipt,
            this.aLine1,
            this.aLine2,
            this.aDateTime,
            this.aNo,
            this.aCompany});
            this.PageHeader.HeightF = 106.6978F;
            this.PageHeader.Name = "PageHeader";
            // 
            // aTitle
            // 
            this.aTitle.AnchorHorizontal = DevExpress.XtraReports.UI.HorizontalAnchorStyles.Both;
            this.aTitle.Font = new System.Drawing.Font("Microsoft JhengHei", 6F);
            this.aTitle.LocationFloat = new DevExpress.Utils.PointFloat(9.999998F, 30.30216F);
            this.aTitle.Name = "aTitle";
            this.aTitle.SerializableRtfString = resources.GetString("aTitle.SerializableRtfString");
            this.aTitle.SizeF = new System.Drawing.SizeF(188F, 31.79137F);
            this.aTitle.StylePriority.UseFont = false;
            // 
            // aReceipt
            // 
            this.aReceipt.AnchorHorizontal = DevExpress.XtraReports.UI.HorizontalAnchorStyles.Right;
            this.aReceipt.Font = new System.Drawing.Font("Microsoft JhengHei", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.aReceipt.LocationFloat = new DevExpress.Utils.PointFloat(133.6661F, 62.09352F);
            this.aReceipt.Multiline = true;
            this.aReceipt.Name = "aReceipt";
            this.aReceipt.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.aReceipt.SizeF = new System.Drawing.SizeF(64.33391F, 20.30217F);
            this.aReceipt.StylePriority.UseFont = false;
            this.aReceipt.StylePriority.UseTextAlignment = false;
            this.aReceipt.Text = "收據";
            this.aReceipt.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // aLine1
            // 
            this.aLine1.LocationFloat = new DevExpress.Utils.PointFloat(9.999996F, 82.39568F);
            this.aLine1.Name = "aLine1";
            this.aLine1.SizeF = new System.Drawing.SizeF(188F, 2F);
            // 
            // aLine2
            // 
            this.aLine2.LocationFloat = new DevExpress.Utils.PointFloat(10F, 104.6978F);
            this.aLine2.Name = "aLine2";
            this.aLine2.SizeF = new System.Drawing.SizeF(188F, 2F);
            // 
            // aDateTime
            // 
            this.aDateTime.AnchorHorizontal = DevExpress.XtraReports.UI.HorizontalAnchorStyles.Right;
            this.aDateTime.LocationFloat = new DevExpress.Utils.PointFloat(95.22183F, 84.39568F);
            this.aDateTime.Multiline = true;
            this.aDateTime.Name = "aDateTime";
            this.aDateTime.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.aDateTime.SizeF = new System.Drawing.SizeF(102.7782F, 20.30217F);
            this.aDateTime.StylePriority.UseFont = false;
            this.aDateTime.StylePriority.UseTextAlignment = false;
            this.aDateTime.Text = "Date";
            this.aDateTime.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            // 
            // aNo
            // 
            this.aNo.LocationFloat = new DevExpress.Utils.PointFloat(10F, 84.39568F);
            this.aNo.Multiline = true;
            this.aNo.Name = "aNo";
            this.aNo.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.aNo.SizeF = new System.Drawing.SizeF(85.22182F, 20.30217F);
            this.aNo.StylePriority.UseFont = false;
            this.aNo.StylePriority.UseTextAlignment = false;
            this.aNo.Text = "No.:";
            this.aNo.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // aCompany
            // 
            this.aCompany.AnchorHorizontal = DevExpress.XtraReports.UI.HorizontalAnchorStyles.Both;
            this.aCompany.Font = new System.Drawing.Font("Microsoft JhengHei", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.aCompany.LocationFloat = new DevExpress.Utils.PointFloat(10F, 9.999996F);
            this.aCompany.Name = "aCompany";
            this.aCompany.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.aCompany.SizeF = new System.Drawing.SizeF(188F, 20.30216F);
            this.aCompany.StylePriority.UseFont = false;
            this.aCompany.StylePriority.UseTextAlignment = false;
            this.aCompany.Text = "Company";
            this.aCompany.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            // 
            // PageFooter
            // 
            this.PageFooter.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.aFooter,
            this.aCurDate});
            this.PageFooter.HeightF = 37.94964F;
            this.PageFooter.Name = "PageFooter";
            // 
            // aFooter
            // 
            this.aFooter.Font = new System.Drawing.Font("Microsoft JhengHei", 6F);
            this.aFooter.LocationFloat = new DevExpress.Utils.PointFloat(10.00005F, 2.181637F);
            this.aFooter.Name = "aFooter";
            this.aFooter.SerializableRtfString = resources.GetString("aFooter.SerializableRtfString");
            this.aFooter.SizeF = new System.Drawing.SizeF(187.9999F, 21.48919F);
            this.aFooter.StylePriority.UseFont = false;
            // 
            // aCurDate
            // 
            this.aCurDate.Font = new System.Drawing.Font("Microsoft JhengHei", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.aCurDate.LocationFloat = new DevExpress.Utils.PointFloat(10F, 23.67083F);
            this.aCurDate.Multiline = true;
            this.aCurDate.Name = "aCurDate";
            this.aCurDate.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.aCurDate.SizeF = new System.Drawing.SizeF(188F, 10.30217F);
            this.aCurDate.StylePriority.UseFont = false;
            this.aCurDate.StylePriority.UseTextAlignment = false;
            this.aCurDate.Text = "Date";
            this.aCurDate.TextAlignment = DevExpress.XtraPrinting.TextAlignment.BottomRight;
            // 
            // aMainDataSet
            // 
            this.aMainDataSet.DataSetName = "NewDataSet";
            this.aMainDataSet.Tables.AddRange(new System.Data.DataTable[] {
            this.aMainDataTable});
            // 
            // xrCrossBandBox1
            // 
            this.xrCrossBandBox1.AnchorHorizontal = DevExpress.XtraReports.UI.HorizontalAnchorStyles.Both;
            this.xrCrossBandBox1.BorderWidth = 2F;
            this.xrCrossBandBox1.EndBand = this.PageFooter;
            this.xrCrossBandBox1.EndPointFloat = new DevExpress.Utils.PointFloat(0F, 36.78806F);
            this.xrCrossBandBox1.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.xrCrossBandBox1.Name = "xrCrossBandBox1";
            this.xrCrossBandBox1.StartBand = this.PageHeader;
            this.xrCrossBandBox1.StartPointFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.xrCrossBandBox1.Visible = false;
            this.xrCrossBandBox1.WidthF = 207.2917F;
            // 
            // aAmountSummary
            // 
            this.aAmountSummary.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            this.aAmountSummary.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", this.aMainDataTable, "amount")});
            this.aAmountSummary.LocationFloat = new DevExpress.Utils.PointFloat(133.6661F, 4F);
            this.aAmountSummary.Name = "aAmountSummary";
            this.aAmountSummary.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.aAmountSummary.SizeF = new System.Drawing.SizeF(64.33391F, 19.18165F);
            this.aAmountSummary.StylePriority.UseBorders = false;
            this.aAmountSummary.StylePriority.UseTextAlignment = false;
            xrSummary1.FormatString = "{0:n2}";
            xrSummary1.Running = DevExpress.XtraReports.UI.SummaryRunning.Report;
            this.aAmountSummary.Summary = xrSummary1;
            this.aAmountSummary.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            // 
            // aAmountCaption
            // 
            this.aAmountCaption.LocationFloat = new DevExpress.Utils.PointFloat(9.999996F, 4F);
            this.aAmountCaption.Multiline = true;
            this.aAmountCaption.Name = "aAmountCaption";
            this.aAmountCaption.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.aAmountCaption.SizeF = new System.Drawing.SizeF(123.6661F, 20.30216F);
            this.aAmountCaption.StylePriority.UseFont = false;
            this.aAmountCaption.StylePriority.UseTextAlignment = false;
            this.aAmountCaption.Text = "總數︰";
            this.aAmountCaption.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            // 
            // GroupFooter1
            // 
            this.GroupFooter1.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.aAmountSummary,
            this.aAmountCaption});
            this.GroupFooter1.HeightF = 26.48381F;
            this.GroupFooter1.Name = "GroupFooter1";
            // 
            // aEmployee
            // 
            this.aEmployee.Font = new System.Drawing.Font("Microsoft JhengHei", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.aEmployee.LocationFloat = new DevExpress.Utils.PointFloat(10.00004F, 62.09353F);
            this.aEmployee.Multiline = true;
            this.aEmployee.Name = "aEmployee";
            this.aEmployee.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.aEmployee.SizeF = new System.Drawing.SizeF(123.6661F, 20.30217F);
            this.aEmployee.StylePriority.UseFont = false;
            this.aEmployee.StylePriority.UseTextAlignment = false;
            this.aEmployee.Text = "-";
            this.aEmployee.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // Receipt
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail,
            this.TopMargin,
            this.BottomMargin,
            this.PageHeader,
            this.PageFooter,
            this.GroupFooter1});
            this.CrossBandControls.AddRange(new DevExpress.XtraReports.UI.XRCrossBandControl[] {
            this.xrCrossBandBox1});
            this.DataMember = "MainDataTable";
            this.DataSource = this.aMainDataSet;
            this.Font = new System.Drawing.Font("Microsoft JhengHei", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.Margins = new System.Drawing.Printing.Margins(15, 5, 21, 20);
            this.PageHeight = 1169;
            this.PageWidth = 228;
            this.PaperKind = System.Drawing.Printing.PaperKind.Custom;
            this.RollPaper = true;
            this.ShowPrintMarginsWarning = false;
            this.Version = "14.2";
            this.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.Receipt_BeforePrint);
            ((System.ComponentModel.ISupportInitialize)(this.aMainDataTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.aTitle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.aFooter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.aMainDataSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        }
    }
}
