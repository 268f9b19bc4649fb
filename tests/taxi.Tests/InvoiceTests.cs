/*
 * Drives the invoice form, the expense form and the receipt layout through the test helpers. Each
 * test builds a fresh database with TestDatabase.Create and seeds rows. It then answers the forms'
 * modal dialogs with Dialogs.Answer, in the order the dialogs open, and checks the saved rows, the
 * printed receipt text or the receipt's control sizes. Bookings are FlatSchedule rows and expenses
 * are FlatExpense rows. An invoice id of -1 on either marks it as not yet invoiced, and the first
 * test reads those ids back with InvoiceOf after saving.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraReports.UI;
using taxi.Master;
using taxi.Report;
using Xunit;

namespace taxi.Tests
{
    public class InvoiceTests
    {
        /// <summary>
        /// Base day for every booking. Booking adds its day offset to it, and the invoice period
        /// below ends at _Day.AddDays(3), so offset 4 lies past the end.
        /// </summary>
        static readonly DateTime _Day = new DateTime(2026, 3, 2);

        /// <summary>
        /// Inserts one FlatSchedule booking on _Day plus pDays and returns its new id. pAlt and
        /// pAltPrice are the alternate employee and their price, -1 and 0 for none, and pInvoice -1
        /// leaves the row uninvoiced.
        /// </summary>
        static long Booking(long pFlat, int pDays, int pShift, long pEmployee, decimal pPrice, long pAlt, decimal pAltPrice, long pInvoice)
        {
            return TestDatabase.Insert(@"insert into FlatSchedule (fls_flat_auto_id, fls_datetime, fls_sht_auto_id, fls_emp_auto_id, fls_price, fls_alt_auto_id, fls_alt_price, fls_inv_auto_id)
                values (@1, @2, @3, @4, @5, @6, @7, @8)", pFlat, _Day.AddDays(pDays), pShift, pEmployee, (double)pPrice, pAlt, (double)pAltPrice, pInvoice);
        }

        /// <summary>
        /// Reads one row's invoice id by its _auto_id, taking the column prefix from the table
        /// name: FlatSchedule gives fls_inv_auto_id and any other name gives exp_, so only
        /// FlatSchedule and FlatExpense fit. Rows[0] throws if the id is not found.
        /// </summary>
        static long InvoiceOf(string pTable, long pAutoID)
        {
            return Convert.ToInt64(TestDatabase.Fill(string.Format("select {0}_inv_auto_id from {1} where _auto_id = @1", pTable == "FlatSchedule" ? "fls" : "exp", pTable), pAutoID).Rows[0][0]);
        }

        [Fact]
        public void InvoiceFormInvoicesTheDriversRowsAndPrintsTheReceipt()
        {
            TestDatabase.Create();
            long _Flat = TestDatabase.Insert("insert into Flat (flat_code) values (@1)", "AB123");
            long _Driver = TestDatabase.Insert("insert into Employee (emp_name) values (@1)", "陳大文");
            long _Other = TestDatabase.Insert("insert into Employee (emp_name) values (@1)", "李小明");
            // These bookings on one flat test the selection. The driver's own uninvoiced row is
            // invoiced at 500, and a row where the driver is the alternate is invoiced at the
            // alternate price 450. The driver's row with another employee as alternate is left
            // out, and the row past the period end and the one already on invoice 99 are left
            // alone.
            long _Own = Booking(_Flat, 0, 1, _Driver, 500, -1, 0, -1);
            long _AsSubstitute = Booking(_Flat, 1, 2, _Other, 600, _Driver, 450, -1);
            long _Substituted = Booking(_Flat, 2, 1, _Driver, 500, _Other, 300, -1);
            long _AfterEnd = Booking(_Flat, 4, 1, _Driver, 500, -1, 0, -1);
            long _Invoiced = Booking(_Flat, 0, 2, _Driver, 500, -1, 0, 99);
            // Only the driver's expense should go on the invoice; the other employee's 80 stays at
            // -1.
            long _Expense = TestDatabase.Insert("insert into FlatExpense (exp_flat_auto_id, exp_emp_auto_id, exp_date, exp_amount, exp_remark) values (@1, @2, @3, @4, @5)",
                _Flat, _Driver, _Day, 120.5, "油費");
            long _OtherExpense = TestDatabase.Insert("insert into FlatExpense (exp_flat_auto_id, exp_emp_auto_id, exp_date, exp_amount) values (@1, @2, @3, @4)", _Flat, _Other, _Day, 80);

            using (Dialogs.Answer(_Form =>
            {
                // The driver's name goes into the invoice form's first text box, then 尋找 and 儲存
                // are clicked in that order; the asserts below show what the save invoiced.
                Dialogs.All(_Form).OfType<TextBox>().First().Text = "陳大文";
                Dialogs.Click(_Form, "尋找");
                Dialogs.Click(_Form, "儲存");
            }))
            {
                // The period runs from Common.MinDate to _Day.AddDays(3). ShowEditForm returns
                // true here after the save, and false on the refused second save below.
                Assert.True(InvoiceEdit.ShowEditForm(null, -1, -1, -99, Common.MinDate.Date, _Day.AddDays(3)));
            }

            // Single also proves that exactly one invoice row was written.
            DataRow _Invoice = Common.DBController.Fill("select * from Invoice").Rows.Cast<DataRow>().Single();
            long _ID = Convert.ToInt64(_Invoice["_auto_id"]);
            Assert.Equal(_Driver, Convert.ToInt64(_Invoice["inv_emp_auto_id"]));
            Assert.Equal(_ID, InvoiceOf("FlatSchedule", _Own));
            Assert.Equal(_ID, InvoiceOf("FlatSchedule", _AsSubstitute));
            Assert.Equal(_ID, InvoiceOf("FlatExpense", _Expense));
            Assert.Equal(-1, InvoiceOf("FlatSchedule", _Substituted));
            Assert.Equal(-1, InvoiceOf("FlatSchedule", _AfterEnd));
            Assert.Equal(99, InvoiceOf("FlatSchedule", _Invoiced));
            Assert.Equal(-1, InvoiceOf("FlatExpense", _OtherExpense));

            // The receipt is read back as text from a file in the temp folder named after the
            // registered general printer, or default.txt when none is set.
            string _Printer = Common.GetRegisterValue("Printer", "generalprinter", "");
            string[] _Lines = File.ReadAllLines(Path.Combine(Path.GetTempPath(), (_Printer == "" ? "default" : _Printer) + ".txt"));
            // A line matches when it contains the item text and ends with the amount in the
            // current culture's n2 format; for example, "1070.5" is looked for as 1,070.50 under
            // en-US.
            Func<string, string, bool> _Printed = (_Text, _Amount) => _Lines.Any(_Line => _Line.Contains(_Text) && _Line.EndsWith(string.Format("{0:n2}", decimal.Parse(_Amount))));
            Assert.Contains(_Lines, _Line => _Line.Contains("陳大文"));
            Assert.Contains(_Lines, _Line => _Line.Contains(_Invoice["inv_code"].ToString()));
            Assert.True(_Printed("AB123 - 油費", "120.5"));
            Assert.True(_Printed("AB123 早更 - 2026/03/02", "500"));
            Assert.True(_Printed("AB123 夜更 - 2026/03/03", "450"));
            // The total is 500 + 450 + 120.5 = 1070.5, because the alternate booking counts at its
            // alternate price, not at its 600 booking price.
            Assert.True(_Printed("總數", "1070.5"));
            // Exactly three lines carry the flat code, so no excluded booking and not the other
            // employee's expense was printed.
            Assert.Equal(3, _Lines.Count(_Line => _Line.Contains("AB123")));

            // A second save for the driver finds nothing left to invoice: refused, and no invoice.
            using (Dialogs.Answer(_Form =>
            {
                Dialogs.All(_Form).OfType<TextBox>().First().Text = "陳大文";
                Dialogs.Click(_Form, "尋找");
                Dialogs.Click(_Form, "儲存");
                // The refusal's message opens inside the 儲存 click and is answered by the second
                // action before that click returns. Only then does 關閉 close the form, letting
                // ShowEditForm return.
                Dialogs.Click(_Form, "關閉");
            }, _Message => Dialogs.Click(_Message, "OK")))
            {
                Assert.False(InvoiceEdit.ShowEditForm(null, -1, -1, -99, Common.MinDate.Date, _Day.AddDays(3)));
            }
            Assert.Single(Common.DBController.Fill("select * from Invoice").Rows);
        }

        [Fact]
        public void ExpenseIsRefusedWithoutANumberAndSavedWithOne()
        {
            TestDatabase.Create();
            Form _Expense = null;
            // Fills the expense form's first two text boxes, amount then remark, and clicks 儲存. It
            // is posted with BeginInvoke so it runs as its own message after the current answer
            // returns, not nested inside it.
            Action<string, string> _Save = (_Amount, _Remark) => _Expense.BeginInvoke((Action)(() =>
            {
                TextBox[] _Boxes = Dialogs.All(_Expense).OfType<TextBox>().ToArray();
                _Boxes[0].Text = _Amount;
                _Boxes[1].Text = _Remark;
                Dialogs.Click(_Expense, "儲存");
            }));
            // The second 儲存 runs after the refusal's message is answered.
            using (Dialogs.Answer(_Form => { _Expense = _Form; _Save("abc", ""); }, _Message => { Dialogs.Click(_Message, "OK"); _Save("1,250.5", "維修"); }))
            {
                // As the saved row shows, the arguments give employee 7 and flat 3, with _Day as
                // the expense date.
                Assert.True(ExpenseEdit.ShowAddNewRecord(7, "陳大文", 3, "AB123", _Day));
            }
            DataRow _Row = Common.DBController.Fill("select * from FlatExpense").Rows.Cast<DataRow>().Single();
            // "1,250.5" is saved as 1250.5, so the group separator is accepted. The amount is
            // converted to decimal so that the comparison does not rest on the column's stored
            // numeric type.
            Assert.Equal(new object[] { 3L, 7L, -1L, _Day, 1250.5m, "維修" },
                new object[] { _Row["exp_flat_auto_id"], _Row["exp_emp_auto_id"], _Row["exp_inv_auto_id"], _Row["exp_date"], Convert.ToDecimal(_Row["exp_amount"]), _Row["exp_remark"] });
        }

        /// <summary>
        /// Searches the direct controls of every band for the one with this name. Single throws
        /// when none or more than one matches, and controls nested inside other controls are not
        /// searched.
        /// </summary>
        static XRControl Find(Receipt pReceipt, string pName)
        {
            return pReceipt.Bands.SelectMany(_Band => _Band.Controls).Single(_Control => _Control.Name == pName);
        }

        [Fact]
        public void ResetMarginKeepsBadPartsAndGivesTheSideMarginsToTheContent()
        {
            TestDatabase.Create();
            // Each case writes receipt_margin and then builds a fresh Receipt before calling
            // ResetMargin, so the second case does not start from sizes the first call changed.
            Common.SetSetting("receipt_margin", "30,2,40");
            Receipt _Receipt = new Receipt();
            _Receipt.ResetMargin();
            Assert.Equal(new[] { 15, 5 }, new[] { _Receipt.Margins.Left, _Receipt.Margins.Right });
            Assert.Equal(21F, _Receipt.Bands.OfType<TopMarginBand>().Single().HeightF);
            // Content width plus both side margins stays 208: 188 + 15 + 5 here and 193 + 10 + 5
            // in the second case. Whatever the side margins give up goes to aLine1.
            Assert.Equal(188F, Find(_Receipt, "aLine1").WidthF);

            // This setting has four parts, and its third part does not parse as a number.
            Common.SetSetting("receipt_margin", "30,0,abc,10");
            _Receipt = new Receipt();
            _Receipt.ResetMargin();
            Assert.Equal(new[] { 10, 5 }, new[] { _Receipt.Margins.Left, _Receipt.Margins.Right });
            Assert.Equal(30F, _Receipt.Bands.OfType<TopMarginBand>().Single().HeightF);
            Assert.Equal(20F, _Receipt.Bands.OfType<BottomMarginBand>().Single().HeightF);
            Assert.Equal(193F, Find(_Receipt, "aLine1").WidthF);
            // Compared to three decimal places because the position is a computed float.
            Assert.Equal(152.1359F, Find(_Receipt, "aAmount").LeftF, 3);
        }
    }
}
