/*
 * Tests the employee import form against a fresh test database, once from a tab-delimited text
 * file and once from a hand-built .xlsx package. Each test writes its file to the temp folder,
 * loads it through LoadFile and reads the preview grid's DataView. In the text case it also
 * presses the import button with its message box answered OK. That test then checks the rows
 * created in Shift, ShiftPrice, Listings, Employee and EmployeeShift; the spreadsheet test checks
 * that the title row is skipped and the remaining rows are numbered from 1.
 */
using System;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using taxi.Master;
using Xunit;

namespace taxi.Tests
{
    public class ImportTests
    {
        /// <summary>
        /// A tab-delimited line of the 38 columns that ImportEmployeeForm reads: name, area, shift,
        /// the morning price1 and the morning days as 7 characters from Sunday (Y or blank).
        /// </summary>
        private static string Line(string pName, string pArea, string pShift, string pPrice, string pDays)
        {
            // Unused columns stay empty strings, so every line has 38 fields joined by 37 tabs.
            string[] _Fields = Enumerable.Repeat("", 38).ToArray();
            _Fields[0] = pName;
            _Fields[9] = pArea;
            _Fields[14] = pShift;
            _Fields[16] = pPrice;
            // Fields 20 to 26 hold the days, and any character but Y gives a blank, so " YYYYY "
            // sets Monday to Friday; pDays needs at least 7 characters.
            for (int i = 0; i < 7; i++)
            {
                _Fields[20 + i] = (pDays[i] == 'Y') ? "Y" : "";
            }
            return string.Join("\t", _Fields);
        }

        private static DataView Preview(ImportEmployeeForm pForm)
        {
            // Single throws unless the form holds exactly one grid.
            return (DataView)Dialogs.All(pForm).OfType<memdb.controls.grid>().Single().DataSource;
        }

        [Fact]
        public void ImportsEachTextRowWithItsStatus()
        {
            TestDatabase.Create();
            // Type 6 is the listing type that counts as an area here; the same-named entry of type
            // 1 below does not, so 新界西 must be created on import.
            long _Kowloon = TestDatabase.Insert("insert into Listings (lst_code, lst_name, lst_index, lst_type) values (@1, @1, 0, 6)", "九龍");
            TestDatabase.Insert("insert into Listings (lst_code, lst_name, lst_index, lst_type) values (@1, @1, 0, 1)", "新界西");
            // An existing driver with the third line's name, so the import refuses that line.
            TestDatabase.Insert("insert into Employee (emp_code, emp_name) values ('00001', @1)", "陳大文");
            string _File = Path.Combine(Path.GetTempPath(), "taxi-import-" + Guid.NewGuid().ToString("N") + ".txt");
            // The first line is a title row and does not appear in the preview.
            File.WriteAllLines(_File, new string[]
            {
                "名稱\t電話 1",
                Line("李小明", "九龍", "A更", "300", " YYYYY "),
                Line("張三", "新界西", "A更", "310", "Y      "),
                Line("陳大文", "九龍", "B更", "200", "YYYYYYY")
            });
            using (ImportEmployeeForm _Form = new ImportEmployeeForm())
            {
                _Form.Show();
                _Form.LoadFile(_File);
                DataView _View = Preview(_Form);
                Assert.Equal(new[] { "李小明", "張三", "陳大文" }, _View.Cast<DataRowView>().Select(_Row => _Row["name"].ToString()));
                // While the button's click runs, the message the import shows is answered with OK.
                using (Dialogs.Answer(_Dialog => Dialogs.Click(_Dialog, "OK")))
                {
                    Dialogs.All(_Form).OfType<memdb.controls.button>().Single(_Button => _Button.Caption == "匯入").PerformClick();
                }
                // Statuses are written back into the preview rows, with the error flag set only
                // for the refused driver.
                Assert.Equal(new[] { "成功匯入。", "成功匯入。", "未能匯入，司機名稱已存在。" }, _View.Cast<DataRowView>().Select(_Row => _Row["status"].ToString()));
                Assert.Equal(new[] { false, false, true }, _View.Cast<DataRowView>().Select(_Row => (bool)_Row["error"]));
            }
            File.Delete(_File);

            // The new shift and the new area (a listing of another type does not count) are created
            // once; the refused driver's shift is not.
            DataTable _Shift = TestDatabase.Fill("select * from [Shift]");
            // Single fails if the shift was created more than once, once per driver.
            Assert.Equal("A更", _Shift.Rows.Cast<DataRow>().Single()["shi_name"]);
            long _ShiftID = Convert.ToInt64(_Shift.Rows[0]["_auto_id"]);
            Assert.Equal(2, TestDatabase.Fill("select * from [ShiftPrice]").Rows.Count);
            DataRow _NewArea = TestDatabase.Fill("select * from [Listings] where lst_name = @1 and lst_type = 6", "新界西").Rows.Cast<DataRow>().Single();
            // The condition _auto_id > 1 skips the driver seeded before the import, the first row
            // of the new table.
            DataTable _Employee = TestDatabase.Fill("select * from [Employee] where _auto_id > 1 order by _auto_id");
            Assert.Equal(new[] { "李小明", "張三" }, _Employee.Rows.Cast<DataRow>().Select(_Row => _Row["emp_name"].ToString()));
            // 李小明 reuses the existing 九龍 area, while 張三 gets the newly created type-6 新界西.
            Assert.Equal(new[] { _Kowloon, Convert.ToInt64(_NewArea["_auto_id"]) }, _Employee.Rows.Cast<DataRow>().Select(_Row => Convert.ToInt64(_Row["emp_area_auto_id"])));
            Assert.All(_Employee.Rows.Cast<DataRow>(), _Row => Assert.Equal(_ShiftID, Convert.ToInt64(_Row["emp_shi_auto_id"])));

            // Morning row of the first driver: its price and Y/blank days (day0 is Sunday).
            DataRow _Morning = TestDatabase.Fill("select * from [EmployeeShift] where ems_emp_auto_id = @1 and ems_sht_auto_id = 1", _Employee.Rows[0]["_auto_id"]).Rows[0];
            // This driver's days were written as " YYYYY ", so days 1 to 5 are set and Sunday and
            // Saturday are clear.
            Assert.Equal(300M, Convert.ToDecimal(_Morning["ems_price1"]));
            Assert.Equal(new[] { 0, 1, 1, 1, 1, 1, 0 }, Enumerable.Range(0, 7).Select(i => Convert.ToInt32(_Morning["ems_day" + i])));
            Assert.Equal(4, TestDatabase.Fill("select * from [EmployeeShift]").Rows.Count);
        }

        [Fact]
        public void PreviewsEverySpreadsheetRowAfterTheTitles()
        {
            TestDatabase.Create();
            // A minimal .xlsx is built as a folder of package parts and then zipped: content
            // types, the package and workbook relationships, the workbook and one sheet.
            string _Folder = Path.Combine(Path.GetTempPath(), "taxi-xlsx-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(_Folder, "_rels"));
            Directory.CreateDirectory(Path.Combine(_Folder, "xl", "_rels"));
            Directory.CreateDirectory(Path.Combine(_Folder, "xl", "worksheets"));
            const string _Head = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>";
            const string _Rel = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
            File.WriteAllText(Path.Combine(_Folder, "[Content_Types].xml"), _Head + "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/><Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/></Types>");
            File.WriteAllText(Path.Combine(_Folder, "_rels", ".rels"), _Head + "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"" + _Rel + "/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>");
            File.WriteAllText(Path.Combine(_Folder, "xl", "workbook.xml"), _Head + "<workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"" + _Rel + "\"><sheets><sheet name=\"Sheet1\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>");
            File.WriteAllText(Path.Combine(_Folder, "xl", "_rels", "workbook.xml.rels"), _Head + "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"" + _Rel + "/worksheet\" Target=\"worksheets/sheet1.xml\"/></Relationships>");
            // Inline strings need no shared strings part; row i+1 holds name i in column A, so 張三
            // lands in A3.
            string _Rows = string.Concat(new[] { "名稱", "李小明", "張三" }.Select((_Name, i) => string.Format("<row r=\"{0}\"><c r=\"A{0}\" t=\"inlineStr\"><is><t>{1}</t></is></c></row>", i + 1, _Name)));
            File.WriteAllText(Path.Combine(_Folder, "xl", "worksheets", "sheet1.xml"), _Head + "<worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData>" + _Rows + "</sheetData></worksheet>");
            string _File = _Folder + ".xlsx";
            // CreateFromDirectory stores the parts relative to the folder, so they sit at the
            // archive root where the package expects them.
            ZipFile.CreateFromDirectory(_Folder, _File);
            using (ImportEmployeeForm _Form = new ImportEmployeeForm())
            {
                // The form is not shown here; loading alone fills the preview.
                _Form.LoadFile(_File);
                // The title row 名稱 is skipped, and fld_index counts the data rows from 1.
                Assert.Equal(new[] { "1 李小明", "2 張三" }, Preview(_Form).Cast<DataRowView>().Select(_Row => _Row["fld_index"] + " " + _Row["name"]));
            }
            // Both the archive and the folder of parts are removed.
            File.Delete(_File);
            Directory.Delete(_Folder, true);
        }
    }
}
