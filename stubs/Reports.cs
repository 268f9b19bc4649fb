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
    public enum BorderSide { Top = 2 }

    /// <summary>Inner spacing of a control, in 1/dpi inch. The text printing puts no spacing, so nothing is kept.</summary>
    public struct PaddingInfo
    {
        public PaddingInfo(int pLeft, int pRight, int pTop, int pBottom, float pDpi)
        {
        }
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

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public void SuspendLayout()
        {
        }

        public void UpdateLayout()
        {
        }

        /// <summary>Raises BeforePrint; false when a handler cancels the printing.</summary>
        internal bool RaiseBeforePrint()
        {
            PrintEventArgs _Args = new PrintEventArgs();
            if (BeforePrint != null)
                BeforePrint(this, _Args);
            return !_Args.Cancel;
        }

        /// <summary>The table whose rows the detail band repeats for, or null when there is none.</summary>
        internal DataTable GetDataTable()
        {
            DataSet _DataSet = DataSource as DataSet;
            if (_DataSet != null)
            {
                if (!string.IsNullOrEmpty(DataMember) && _DataSet.Tables.Contains(DataMember))
                    return _DataSet.Tables[DataMember];
                return _DataSet.Tables.Count > 0 ? _DataSet.Tables[0] : null;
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
    public class DetailBand : Band
    {
    }

    public class TopMarginBand : Band
    {
    }

    public class BottomMarginBand : Band
    {
    }

    /// <summary>Printed at the top of the (roll) page.</summary>
    public class PageHeaderBand : Band
    {
    }

    /// <summary>Printed at the end of the (roll) page.</summary>
    public class PageFooterBand : Band
    {
    }

    /// <summary>Printed once after the last detail row (the report has no group fields).</summary>
    public class GroupFooterBand : Band
    {
    }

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

        /// <summary>The text this control prints for pRow (null outside the detail band), or null.</summary>
        internal virtual string GetPrintText(DataTable pTable, DataRow pRow)
        {
            return null;
        }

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

        internal override string GetPrintText(DataTable pTable, DataRow pRow)
        {
            XRBinding _Binding = DataBindings.FirstOrDefault(_Item => _Item.PropertyName == "Text");
            if (_Binding == null)
                return Text;
            if (Summary != null)
                return _Binding.FormatSum(pTable, Summary.FormatString);
            if (pRow != null)
                return _Binding.Format(pRow);
            return Text;
        }
    }

    /// <summary>A horizontal rule; it prints as a row of dashes.</summary>
    public class XRLine : XRControl
    {
    }

    /// <summary>
    /// Rich text. The RTF is only kept: the program's RTF is empty, and the HTML that the receipt
    /// sets before every print replaces it. The HTML prints as plain text and wraps at its width.
    /// </summary>
    public class XRRichText : XRControl, ISupportInitialize
    {
        private string _Html;
        private string _PlainText = "";

        public string SerializableRtfString { get; set; }

        public string Html
        {
            get { return _Html; }
            set { _Html = value; _PlainText = HtmlToText(value); }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        internal override bool WrapsText { get { return true; } }

        internal override string GetPrintText(DataTable pTable, DataRow pRow)
        {
            return _PlainText;
        }

        /// <summary>
        /// The text of what Common.ReplaceHTML makes: a div of encoded lines split by br. As in a
        /// browser, runs of white space show as one space, and lines are trimmed.
        /// </summary>
        private static string HtmlToText(string pHtml)
        {
            if (string.IsNullOrEmpty(pHtml))
                return "";
            string _Text = Regex.Replace(pHtml, @"\s+", " ");
            _Text = Regex.Replace(_Text, @"<br\s*/?>", "\n", RegexOptions.IgnoreCase);
            _Text = WebUtility.HtmlDecode(Regex.Replace(_Text, @"</?div\b[^>]*>", "", RegexOptions.IgnoreCase));
            return string.Join("\n", _Text.Split('\n').Select(_Line => _Line.Trim(' '))).Trim('\n');
        }
    }

    /// <summary>Binds a control property (always "Text" here) to a column of the report's rows.</summary>
    public class XRBinding
    {
        public XRBinding(string pPropertyName, object pDataSource, string pDataMember)
            : this(pPropertyName, pDataSource, pDataMember, null)
        {
        }

        /// <summary>pDataSource is not kept: the rows are the report's own data.</summary>
        public XRBinding(string pPropertyName, object pDataSource, string pDataMember, string pFormatString)
        {
            PropertyName = pPropertyName;
            DataMember = pDataMember;
            FormatString = pFormatString;
        }

        public string PropertyName { get; private set; }
        public string DataMember { get; private set; }
        public string FormatString { get; private set; }

        /// <summary>The bound column's name in pTable ("Table.column" is accepted), or null.</summary>
        private string GetColumn(DataTable pTable)
        {
            if (pTable == null || string.IsNullOrEmpty(DataMember))
                return null;
            if (pTable.Columns.Contains(DataMember))
                return DataMember;
            string _Column = DataMember.Substring(DataMember.LastIndexOf('.') + 1);
            return pTable.Columns.Contains(_Column) ? _Column : null;
        }

        internal string Format(DataRow pRow)
        {
            string _Column = GetColumn(pRow.Table);
            if (_Column == null)
                return "";
            return string.Format(CultureInfo.CurrentCulture, FormatString ?? "{0}", pRow[_Column]);
        }

        internal string FormatSum(DataTable pTable, string pSummaryFormat)
        {
            string _Column = GetColumn(pTable);
            decimal _Sum = 0;
            if (_Column != null)
            {
                foreach (DataRow _Row in pTable.Rows)
                {
                    if (_Row.RowState != DataRowState.Deleted && !(_Row[_Column] is DBNull))
                        _Sum += Convert.ToDecimal(_Row[_Column], CultureInfo.CurrentCulture);
                }
            }
            return string.Format(CultureInfo.CurrentCulture, pSummaryFormat ?? FormatString ?? "{0}", _Sum);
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

    public class XRCrossBandBox : XRCrossBandControl
    {
    }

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

        public ReportPrintTool(XtraReport pReport)
        {
            _Report = pReport;
        }

        public void Print()
        {
            if (!_Report.RaiseBeforePrint())
                return;
            List<string> _Lines = new List<string>();
            DataTable _Table = _Report.GetDataTable();
            PrintBands<TopMarginBand>(_Lines, _Table, null);
            PrintBands<PageHeaderBand>(_Lines, _Table, null);
            if (_Table == null)
                PrintBands<DetailBand>(_Lines, null, null);
            else
            {
                foreach (DataRow _Row in _Table.Rows)
                {
                    if (_Row.RowState != DataRowState.Deleted)
                        PrintBands<DetailBand>(_Lines, _Table, _Row);
                }
            }
            PrintBands<GroupFooterBand>(_Lines, _Table, null);
            PrintBands<PageFooterBand>(_Lines, _Table, null);
            PrintBands<BottomMarginBand>(_Lines, _Table, null);

            string _Printer = string.IsNullOrEmpty(_Report.PrinterName) ? "default" : _Report.PrinterName;
            string _Name = new string(_Printer.Select(_Char => char.IsLetterOrDigit(_Char) || _Char == '-' || _Char == '_' || _Char == '.' || _Char == ' ' ? _Char : '_').ToArray());
            string _Path = Path.Combine(Path.GetTempPath(), _Name + ".txt");
            File.WriteAllLines(_Path, _Lines, new UTF8Encoding(false));
            Console.WriteLine("Printed the report for printer \"{0}\" to {1}", _Printer, _Path);
        }

        public void Dispose()
        {
        }

        private void PrintBands<T>(List<string> pLines, DataTable pTable, DataRow pRow) where T : Band
        {
            foreach (T _Band in _Report.Bands.OfType<T>())
            {
                List<XRControl> _Controls = _Band.Controls.OrderBy(_Control => _Control.LocationFloat.Y).ThenBy(_Control => _Control.LocationFloat.X).ToList();
                int i = 0;
                while (i < _Controls.Count)
                {
                    float _Limit = _Controls[i].LocationFloat.Y + Math.Max(1f, _Controls[i].SizeF.Height / 2);
                    List<XRControl> _RowControls = new List<XRControl>();
                    while (i < _Controls.Count && _Controls[i].LocationFloat.Y < _Limit)
                        _RowControls.Add(_Controls[i++]);
                    PrintRow(pLines, _RowControls.OrderBy(_Control => _Control.LocationFloat.X).ToList(), pTable, pRow);
                }
            }
        }

        private static int ToColumn(float pUnits)
        {
            return (int)Math.Round(pUnits * ColumnsPerUnit);
        }

        /// <summary>A control's printed lines, placed at its columns.</summary>
        private class Placed
        {
            public int Start;
            public int Width;
            public int Alignment; // -1 left, 0 centre, 1 right
            public List<string> Lines;
        }

        private static void PrintRow(List<string> pLines, List<XRControl> pControls, DataTable pTable, DataRow pRow)
        {
            List<Placed> _Rules = new List<Placed>();
            List<Placed> _Texts = new List<Placed>();
            foreach (XRControl _Control in pControls)
            {
                int _Start = ToColumn(_Control.LocationFloat.X);
                int _Width = Math.Max(1, ToColumn(_Control.LocationFloat.X + _Control.SizeF.Width) - _Start);
                XRLabel _Label = _Control as XRLabel;
                if (_Label != null && (_Label.Borders & BorderSide.Top) != 0)
                {
                    _Rules.Add(new Placed { Start = _Start, Width = _Width, Alignment = -1, Lines = new List<string> { new string('-', _Width) } });
                }
                if (_Control is XRLine)
                {
                    _Texts.Add(new Placed { Start = _Start, Width = _Width, Alignment = -1, Lines = new List<string> { new string('-', _Width) } });
                    continue;
                }
                string _Text = _Control.GetPrintText(pTable, pRow);
                if (string.IsNullOrEmpty(_Text))
                    continue;
                IEnumerable<string> _Split = _Text.Replace("\r\n", "\n").Split('\n');
                if (_Control.WrapsText)
                    _Split = _Split.SelectMany(_Line => Wrap(_Line, _Width));
                TextAlignment _Alignment = _Control.TextAlignment;
                int _Align = _Alignment == TextAlignment.TopCenter ? 0
                    : (_Alignment == TextAlignment.TopRight || _Alignment == TextAlignment.MiddleRight || _Alignment == TextAlignment.BottomRight) ? 1 : -1;
                _Texts.Add(new Placed { Start = _Start, Width = _Width, Alignment = _Align, Lines = _Split.ToList() });
            }
            if (_Texts.Count == 0)
                return;
            if (_Rules.Count > 0)
                pLines.Add(ComposeLine(_Rules, 0));
            int _Count = _Texts.Max(_Placed => _Placed.Lines.Count);
            for (int i = 0; i < _Count; i++)
                pLines.Add(ComposeLine(_Texts, i));
        }

        private static string ComposeLine(List<Placed> pPlaced, int pIndex)
        {
            StringBuilder _Line = new StringBuilder();
            int _Cursor = 0;
            foreach (Placed _Placed in pPlaced)
            {
                if (pIndex >= _Placed.Lines.Count || _Placed.Lines[pIndex].Length == 0)
                    continue;
                string _Text = _Placed.Lines[pIndex];
                int _Width = WidthOf(_Text);
                int _Position = _Placed.Alignment < 0 ? _Placed.Start : _Placed.Alignment == 0 ? _Placed.Start + (_Placed.Width - _Width) / 2 : _Placed.Start + _Placed.Width - _Width;
                _Position = Math.Max(_Position, _Line.Length == 0 ? 0 : _Cursor + 1);
                _Line.Append(' ', _Position - _Cursor).Append(_Text);
                _Cursor = _Position + _Width;
            }
            return _Line.ToString().TrimEnd();
        }

        private static IEnumerable<string> Wrap(string pLine, int pWidth)
        {
            string _Rest = pLine;
            while (WidthOf(_Rest) > pWidth)
            {
                int _Cut = 0;
                int _Used = 0;
                while (_Used + WidthOf(_Rest[_Cut]) <= pWidth)
                    _Used += WidthOf(_Rest[_Cut++]);
                int _Space = _Rest.LastIndexOf(' ', _Cut);
                if (_Space > 0)
                    _Cut = _Space;
                if (_Cut == 0)
                    _Cut = 1;
                yield return _Rest.Substring(0, _Cut).TrimEnd(' ');
                _Rest = _Rest.Substring(_Cut).TrimStart(' ');
            }
            yield return _Rest;
        }

        private static int WidthOf(string pText)
        {
            return pText.Sum(_Char => WidthOf(_Char));
        }

        /// <summary>Columns a character takes: two for CJK and full-width forms.</summary>
        private static int WidthOf(char pChar)
        {
            bool _Wide = (pChar >= 0x1100 && pChar <= 0x115F) || (pChar >= 0x2E80 && pChar <= 0xA4CF) || (pChar >= 0xAC00 && pChar <= 0xD7A3)
                || (pChar >= 0xF900 && pChar <= 0xFAFF) || (pChar >= 0xFE30 && pChar <= 0xFE4F) || (pChar >= 0xFF00 && pChar <= 0xFF60) || (pChar >= 0xFFE0 && pChar <= 0xFFE6);
            return _Wide ? 2 : 1;
        }
    }
}
