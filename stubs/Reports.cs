// Stand-in for the DevExpress report model (XtraReports) and its printing types. Written from the
// program's calls (Report/receipt.cs), not from the vendor's code; it holds only the members the
// program calls. ReportPrintTool.Print() stands in for the printer: it writes the report as plain
// text to <temp>/<printer name>.txt.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using DevExpress.Utils;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraPrinting
{
    public enum TextAlignment { TopLeft, TopCenter, TopRight, MiddleLeft, MiddleRight, BottomRight }

    [Flags]
    public enum BorderSide { None = 0, Top = 2 }

    /// <summary>Inner spacing of a control, in units of 1/dpi inch.</summary>
    public struct PaddingInfo
    {
        public PaddingInfo(int left, int right, int top, int bottom, float dpi)
        {
            Left = left;
            Right = right;
            Top = top;
            Bottom = bottom;
            Dpi = dpi;
        }

        public int Left { get; set; }
        public int Right { get; set; }
        public int Top { get; set; }
        public int Bottom { get; set; }
        public float Dpi { get; set; }
    }
}

namespace DevExpress.XtraReports.UI
{
    public enum SummaryRunning { Report }

    public enum HorizontalAnchorStyles { Both, Right }

    /// <summary>
    /// A report: bands of controls laid out in 1/100 inch, and data (DataSource + DataMember) that is
    /// read when the report is printed. Layout happens at print time, so SuspendLayout and
    /// UpdateLayout have nothing to do.
    /// </summary>
    public class XtraReport : Component, ISupportInitialize
    {
        public XtraReport()
        {
            Bands = new List<Band>();
            CrossBandControls = new List<XRCrossBandControl>();
            Margins = new Margins(100, 100, 100, 100);
            PageWidth = 850;
            PageHeight = 1100;
        }

        public string PrinterName { get; set; }
        /// <summary>Side margins; the TopMargin/BottomMargin band heights are the vertical ones.</summary>
        public Margins Margins { get; set; }
        public List<Band> Bands { get; private set; }
        public List<XRCrossBandControl> CrossBandControls { get; private set; }
        /// <summary>A DataSet (with DataMember naming its table) or a DataTable.</summary>
        public object DataSource { get; set; }
        public string DataMember { get; set; }
        /// <summary>The font of controls that set none of their own.</summary>
        public Font Font { get; set; }
        public int PageHeight { get; set; }
        public int PageWidth { get; set; }
        public PaperKind PaperKind { get; set; }
        /// <summary>One continuous page whose length follows the content.</summary>
        public bool RollPaper { get; set; }
        public bool ShowPrintMarginsWarning { get; set; }
        public string Version { get; set; }
        public event PrintEventHandler BeforePrint;

        public void BeginInit() { }

        public void EndInit() { }

        public void SuspendLayout() { }

        public void UpdateLayout() { }

        /// <summary>Raises BeforePrint; false when a handler cancels the printing.</summary>
        internal bool RaiseBeforePrint()
        {
            PrintEventArgs e = new PrintEventArgs();
            if (BeforePrint != null) BeforePrint(this, e);
            return !e.Cancel;
        }

        /// <summary>The table whose rows the detail band repeats for, or null when there is none.</summary>
        internal DataTable GetDataTable()
        {
            DataSet dataSet = DataSource as DataSet;
            if (dataSet != null)
            {
                if (!string.IsNullOrEmpty(DataMember) && dataSet.Tables.Contains(DataMember)) return dataSet.Tables[DataMember];
                return dataSet.Tables.Count > 0 ? dataSet.Tables[0] : null;
            }
            return DataSource as DataTable;
        }
    }

    public abstract class Band
    {
        protected Band()
        {
            Controls = new List<XRControl>();
        }

        public List<XRControl> Controls { get; private set; }
        public float HeightF { get; set; }
        public string Name { get; set; }
        public PaddingInfo Padding { get; set; }
        public TextAlignment TextAlignment { get; set; }
    }

    /// <summary>Printed once per data row.</summary>
    public class DetailBand : Band { }

    public class TopMarginBand : Band { }

    public class BottomMarginBand : Band { }

    /// <summary>Printed at the top of the (roll) page.</summary>
    public class PageHeaderBand : Band { }

    /// <summary>Printed at the end of the (roll) page.</summary>
    public class PageFooterBand : Band { }

    /// <summary>Printed once after the last detail row (the report has no group fields).</summary>
    public class GroupFooterBand : Band { }

    public class StylePriority
    {
        public bool UseFont { get; set; }
        public bool UseTextAlignment { get; set; }
        public bool UseBorders { get; set; }
    }

    /// <summary>A control placed in a band; position and size in 1/100 inch.</summary>
    public class XRControl
    {
        public XRControl()
        {
            StylePriority = new StylePriority();
        }

        public string Name { get; set; }
        public PointFloat LocationFloat { get; set; }
        public SizeF SizeF { get; set; }
        public Font Font { get; set; }
        public PaddingInfo Padding { get; set; }
        public TextAlignment TextAlignment { get; set; }
        public StylePriority StylePriority { get; private set; }
        public HorizontalAnchorStyles AnchorHorizontal { get; set; }

        public float LeftF
        {
            get { return LocationFloat.X; }
            set { LocationFloat = new PointFloat(value, LocationFloat.Y); }
        }

        public float WidthF
        {
            get { return SizeF.Width; }
            set { SizeF = new SizeF(value, SizeF.Height); }
        }

        /// <summary>The text this control prints for the row (null outside the detail band), or null.</summary>
        internal virtual string GetPrintText(DataTable table, DataRow row) { return null; }

        /// <summary>Whether long lines wrap at the control's width.</summary>
        internal virtual bool WrapsText { get { return false; } }
    }

    /// <summary>
    /// A text label. With a "Text" binding it prints the row's value of the bound column; with a
    /// summary as well it prints the sum of that column over all rows of the report.
    /// </summary>
    public class XRLabel : XRControl
    {
        public XRLabel()
        {
            DataBindings = new List<XRBinding>();
        }

        public string Text { get; set; }
        public bool Multiline { get; set; }
        public BorderSide Borders { get; set; }
        public List<XRBinding> DataBindings { get; private set; }
        public XRSummary Summary { get; set; }

        internal override bool WrapsText { get { return Multiline; } }

        internal override string GetPrintText(DataTable table, DataRow row)
        {
            XRBinding binding = DataBindings.FirstOrDefault(b => b.PropertyName == "Text");
            if (binding == null) return Text;
            if (Summary != null) return binding.FormatSum(table, Summary.FormatString);
            if (row != null) return binding.Format(row);
            return Text;
        }
    }

    /// <summary>A horizontal rule; it prints as a row of dashes.</summary>
    public class XRLine : XRControl { }

    /// <summary>Rich text, set as RTF or HTML; it prints as plain text and wraps at its width.</summary>
    public class XRRichText : XRControl, ISupportInitialize
    {
        private string _Rtf;
        private string _Html;
        private string _PlainText = "";

        public string SerializableRtfString
        {
            get { return _Rtf; }
            set { _Rtf = value; _PlainText = RtfToText(value); }
        }

        public string Html
        {
            get { return _Html; }
            set { _Html = value; _PlainText = HtmlToText(value); }
        }

        public void BeginInit() { }

        public void EndInit() { }

        internal override bool WrapsText { get { return true; } }

        internal override string GetPrintText(DataTable table, DataRow row) { return _PlainText; }

        /// <summary>Tags are dropped; br, and the ends of p, div, li, tr and headings, break lines.</summary>
        private static string HtmlToText(string html)
        {
            if (string.IsNullOrEmpty(html)) return "";
            string text = Regex.Replace(html, @"<(script|style)\b.*?</\1\s*>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"\s+", " ");
            text = Regex.Replace(text, @"<br\s*/?>|</(p|div|li|tr|h[1-6])\s*>", "\n", RegexOptions.IgnoreCase);
            text = WebUtility.HtmlDecode(Regex.Replace(text, "<[^>]*>", ""));
            return string.Join("\n", text.Split('\n').Select(line => line.Trim(' '))).Trim('\n');
        }

        /// <summary>The text of an RTF document: paragraphs become lines, font and colour tables and other destinations are skipped.</summary>
        private static string RtfToText(string rtf)
        {
            if (string.IsNullOrEmpty(rtf)) return "";
            string[] skippedDestinations = { "fonttbl", "colortbl", "stylesheet", "info", "pict", "listtable", "listoverridetable", "rsidtbl", "generator", "themedata", "colorschememapping", "latentstyles", "datastore", "xmlnstbl", "header", "footer" };
            StringBuilder text = new StringBuilder();
            List<byte> bytes = new List<byte>();
            Encoding encoding = Encoding.GetEncoding(28591); // Latin-1 until \ansicpg names the code page
            Stack<bool> groups = new Stack<bool>();
            bool skip = false;
            int unicodeSkip = 1, pendingSkip = 0;
            Action flush = () =>
            {
                if (bytes.Count > 0) text.Append(encoding.GetString(bytes.ToArray()));
                bytes.Clear();
            };
            Action<char> append = c =>
            {
                if (skip) return;
                if (pendingSkip > 0) { pendingSkip--; return; }
                flush();
                text.Append(c);
            };
            for (int i = 0; i < rtf.Length; i++)
            {
                char c = rtf[i];
                if (c == '{') { groups.Push(skip); continue; }
                if (c == '}') { flush(); skip = groups.Count > 0 && groups.Pop(); continue; }
                if (c == '\r' || c == '\n') continue;
                if (c != '\\' || i + 1 >= rtf.Length) { append(c); continue; }
                char next = rtf[++i];
                if (char.IsLetter(next))
                {
                    int start = i;
                    while (i < rtf.Length && char.IsLetter(rtf[i])) i++;
                    string word = rtf.Substring(start, i - start);
                    int paramStart = i;
                    if (i < rtf.Length && rtf[i] == '-') i++;
                    while (i < rtf.Length && char.IsDigit(rtf[i])) i++;
                    int param;
                    bool hasParam = int.TryParse(rtf.Substring(paramStart, i - paramStart), out param);
                    if (i >= rtf.Length || rtf[i] != ' ') i--;
                    if (skip) continue;
                    if (skippedDestinations.Contains(word)) skip = true;
                    else if (word == "par" || word == "line" || word == "sect" || word == "page") append('\n');
                    else if (word == "tab") append('\t');
                    else if (word == "uc" && hasParam) unicodeSkip = param;
                    else if (word == "u" && hasParam) { append((char)(param < 0 ? param + 65536 : param)); pendingSkip = unicodeSkip; }
                    else if (word == "ansicpg" && hasParam)
                    {
                        try { encoding = Encoding.GetEncoding(param); }
                        catch (Exception) { }
                    }
                }
                else if (next == '\'' && i + 2 < rtf.Length)
                {
                    byte value = Convert.ToByte(rtf.Substring(i + 1, 2), 16);
                    i += 2;
                    if (skip) continue;
                    if (pendingSkip > 0) pendingSkip--;
                    else bytes.Add(value);
                }
                else if (next == '*') skip = true;
                else if (next == '~') append(' ');
                else if (next == '_') append('-');
                else if (next == '\r' || next == '\n') append('\n');
                else if (next == '\\' || next == '{' || next == '}') append(next);
            }
            flush();
            return string.Join("\n", text.ToString().Split('\n').Select(line => line.TrimEnd())).Trim('\n');
        }
    }

    /// <summary>Binds a control property (always "Text" here) to a column of the report's rows.</summary>
    public class XRBinding
    {
        public XRBinding(string propertyName, object dataSource, string dataMember)
            : this(propertyName, dataSource, dataMember, null)
        {
        }

        public XRBinding(string propertyName, object dataSource, string dataMember, string formatString)
        {
            PropertyName = propertyName;
            DataSource = dataSource;
            DataMember = dataMember;
            FormatString = formatString;
        }

        public string PropertyName { get; private set; }
        public object DataSource { get; private set; }
        public string DataMember { get; private set; }
        public string FormatString { get; private set; }

        /// <summary>The bound column's name in table ("Table.column" is accepted), or null.</summary>
        private string GetColumn(DataTable table)
        {
            if (table == null || string.IsNullOrEmpty(DataMember)) return null;
            if (table.Columns.Contains(DataMember)) return DataMember;
            string column = DataMember.Substring(DataMember.LastIndexOf('.') + 1);
            return table.Columns.Contains(column) ? column : null;
        }

        internal string Format(DataRow row)
        {
            string column = GetColumn(row.Table);
            if (column == null) return "";
            return string.Format(CultureInfo.CurrentCulture, FormatString ?? "{0}", row[column]);
        }

        internal string FormatSum(DataTable table, string summaryFormat)
        {
            string column = GetColumn(table);
            decimal sum = 0;
            if (column != null)
            {
                foreach (DataRow row in table.Rows)
                {
                    if (row.RowState != DataRowState.Deleted && !(row[column] is DBNull)) sum += Convert.ToDecimal(row[column], CultureInfo.CurrentCulture);
                }
            }
            return string.Format(CultureInfo.CurrentCulture, summaryFormat ?? FormatString ?? "{0}", sum);
        }
    }

    /// <summary>A summary on a bound label: the sum of the bound column over the whole report.</summary>
    public class XRSummary
    {
        public string FormatString { get; set; }
        public SummaryRunning Running { get; set; }
    }

    /// <summary>A control spanning bands. It is never printed in text.</summary>
    public abstract class XRCrossBandControl
    {
        protected XRCrossBandControl()
        {
            Visible = true;
        }

        public HorizontalAnchorStyles AnchorHorizontal { get; set; }
        public float BorderWidth { get; set; }
        public Band StartBand { get; set; }
        public Band EndBand { get; set; }
        public PointFloat StartPointFloat { get; set; }
        public PointFloat EndPointFloat { get; set; }
        public PointFloat LocationFloat { get; set; }
        public string Name { get; set; }
        public bool Visible { get; set; }
        public float WidthF { get; set; }
    }

    public class XRCrossBandBox : XRCrossBandControl { }

    /// <summary>
    /// Stands in for the printer. Print() raises BeforePrint, lays the report out as text with the
    /// data it holds now, writes it as UTF-8 to Path.GetTempPath()/&lt;PrinterName or "default"&gt;.txt
    /// (replacing an earlier print) and says on the console where.
    /// Layout: top margin, page header, detail once per data row, group footer, page footer,
    /// bottom margin. In a band, controls are grouped into rows top to bottom (a control joins the
    /// row when it starts above the middle of the row's first control) and placed left to right
    /// at 16 characters per inch; CJK characters take two columns; a line prints as dashes and a
    /// top border as dashes above its label.
    /// </summary>
    public class ReportPrintTool : IDisposable
    {
        private const float ColumnsPerUnit = 16f / 100f;
        private readonly XtraReport _Report;

        public ReportPrintTool(XtraReport report)
        {
            _Report = report;
        }

        public void Print()
        {
            if (!_Report.RaiseBeforePrint()) return;
            List<string> lines = new List<string>();
            DataTable table = _Report.GetDataTable();
            PrintBands<TopMarginBand>(lines, table, null);
            PrintBands<PageHeaderBand>(lines, table, null);
            if (table == null) PrintBands<DetailBand>(lines, null, null);
            else
            {
                foreach (DataRow row in table.Rows)
                {
                    if (row.RowState != DataRowState.Deleted) PrintBands<DetailBand>(lines, table, row);
                }
            }
            PrintBands<GroupFooterBand>(lines, table, null);
            PrintBands<PageFooterBand>(lines, table, null);
            PrintBands<BottomMarginBand>(lines, table, null);

            string printer = string.IsNullOrEmpty(_Report.PrinterName) ? "default" : _Report.PrinterName;
            string name = new string(printer.Select(c => char.IsLetterOrDigit(c) || c == '-' || c == '_' || c == '.' || c == ' ' ? c : '_').ToArray());
            string path = Path.Combine(Path.GetTempPath(), name + ".txt");
            File.WriteAllLines(path, lines, new UTF8Encoding(false));
            Console.WriteLine("Printed the report for printer \"{0}\" to {1}", printer, path);
        }

        public void Dispose() { }

        private void PrintBands<T>(List<string> lines, DataTable table, DataRow row) where T : Band
        {
            foreach (T band in _Report.Bands.OfType<T>())
            {
                List<XRControl> controls = band.Controls.OrderBy(c => c.LocationFloat.Y).ThenBy(c => c.LocationFloat.X).ToList();
                int i = 0;
                while (i < controls.Count)
                {
                    float limit = controls[i].LocationFloat.Y + Math.Max(1f, controls[i].SizeF.Height / 2);
                    List<XRControl> rowControls = new List<XRControl>();
                    while (i < controls.Count && controls[i].LocationFloat.Y < limit) rowControls.Add(controls[i++]);
                    PrintRow(lines, rowControls.OrderBy(c => c.LocationFloat.X).ToList(), table, row);
                }
            }
        }

        private static int ToColumn(float units)
        {
            return (int)Math.Round(units * ColumnsPerUnit);
        }

        /// <summary>A control's printed lines, placed at its columns.</summary>
        private class Placed
        {
            public int Start;
            public int Width;
            public int Alignment; // -1 left, 0 centre, 1 right
            public List<string> Lines;
        }

        private static void PrintRow(List<string> lines, List<XRControl> controls, DataTable table, DataRow row)
        {
            List<Placed> rules = new List<Placed>();
            List<Placed> texts = new List<Placed>();
            foreach (XRControl control in controls)
            {
                int start = ToColumn(control.LocationFloat.X);
                int width = Math.Max(1, ToColumn(control.LocationFloat.X + control.SizeF.Width) - start);
                XRLabel label = control as XRLabel;
                if (label != null && (label.Borders & BorderSide.Top) != 0)
                {
                    rules.Add(new Placed { Start = start, Width = width, Alignment = -1, Lines = new List<string> { new string('-', width) } });
                }
                if (control is XRLine)
                {
                    texts.Add(new Placed { Start = start, Width = width, Alignment = -1, Lines = new List<string> { new string('-', width) } });
                    continue;
                }
                string text = control.GetPrintText(table, row);
                if (string.IsNullOrEmpty(text)) continue;
                IEnumerable<string> split = text.Replace("\r\n", "\n").Split('\n');
                if (control.WrapsText) split = split.SelectMany(line => Wrap(line, width));
                TextAlignment alignment = control.TextAlignment;
                int align = alignment == TextAlignment.TopCenter ? 0
                    : (alignment == TextAlignment.TopRight || alignment == TextAlignment.MiddleRight || alignment == TextAlignment.BottomRight) ? 1 : -1;
                texts.Add(new Placed { Start = start, Width = width, Alignment = align, Lines = split.ToList() });
            }
            if (texts.Count == 0) return;
            if (rules.Count > 0) lines.Add(ComposeLine(rules, 0));
            int count = texts.Max(p => p.Lines.Count);
            for (int i = 0; i < count; i++) lines.Add(ComposeLine(texts, i));
        }

        private static string ComposeLine(List<Placed> placed, int index)
        {
            StringBuilder line = new StringBuilder();
            int cursor = 0;
            foreach (Placed p in placed)
            {
                if (index >= p.Lines.Count || p.Lines[index].Length == 0) continue;
                string text = p.Lines[index];
                int width = WidthOf(text);
                int position = p.Alignment < 0 ? p.Start : p.Alignment == 0 ? p.Start + (p.Width - width) / 2 : p.Start + p.Width - width;
                position = Math.Max(position, line.Length == 0 ? 0 : cursor + 1);
                line.Append(' ', position - cursor).Append(text);
                cursor = position + width;
            }
            return line.ToString().TrimEnd();
        }

        private static IEnumerable<string> Wrap(string line, int width)
        {
            while (WidthOf(line) > width)
            {
                int cut = 0, used = 0;
                while (used + WidthOf(line[cut]) <= width) used += WidthOf(line[cut++]);
                int space = line.LastIndexOf(' ', cut);
                if (space > 0) cut = space;
                if (cut == 0) cut = 1;
                yield return line.Substring(0, cut).TrimEnd(' ');
                line = line.Substring(cut).TrimStart(' ');
            }
            yield return line;
        }

        private static int WidthOf(string text)
        {
            return text.Sum(c => WidthOf(c));
        }

        /// <summary>Columns a character takes: two for CJK and full-width forms.</summary>
        private static int WidthOf(char c)
        {
            bool wide = (c >= 0x1100 && c <= 0x115F) || (c >= 0x2E80 && c <= 0xA4CF) || (c >= 0xAC00 && c <= 0xD7A3)
                || (c >= 0xF900 && c <= 0xFAFF) || (c >= 0xFE30 && c <= 0xFE4F) || (c >= 0xFF00 && c <= 0xFF60) || (c >= 0xFFE0 && c <= 0xFFE6);
            return wide ? 2 : 1;
        }
    }
}
