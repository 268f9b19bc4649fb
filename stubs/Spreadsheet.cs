// Stand-in for DevExpress's spreadsheet document model (DevExpress.Spreadsheet). It is written from
// the calls the program makes, not from the vendor's code: worksheets of cells with values, tags,
// styles and direct formatting, ranges, merged blocks, hidden rows and column widths.
//
// How a cell's format is found, property by property (font colour, name, size and style, fill,
// horizontal and vertical alignment, wrap, each border side):
//   1. the cell's own (direct) formatting,
//   2. the column's formatting (Worksheet.Columns[i]),
//   3. the cell's style (Cell.Style),
//   4. the Normal style (Styles[BuiltInStyleId.Normal]).
// The column comes before the style so that a holiday column's red text shows on every cell of
// the column, styled or not; the column sets no fill there, so a leave style's fill still shows.
// Assigning Cell.Style drops the cell's direct formatting, so direct formatting set after the
// assignment wins and direct formatting set before it is lost.
//
// Borders: two neighbouring cells share an edge. Each border side records when it was set (or,
// for a style's border, when the style was assigned); where the two cells disagree, the newer
// setting is painted, the way an edge set last wins in a spreadsheet.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;

namespace DevExpress.Spreadsheet
{
    /// <summary>
    /// Cells, rows and columns are created the first time an indexer asks for them and are kept in
    /// dictionaries keyed by index. Each formatting facade writes to one SheetFormat layer, and its
    /// setters tell the owning workbook of the change (a Formatting's layer has no workbook). Reads
    /// through a cell's facades resolve all the layers, while reads through a style, column or
    /// Formatting give that layer alone. The enums here carry fewer members than the DevExpress
    /// ones: horizontal alignment, for instance, has only Left and Center, without Right, General
    /// and the rest.
    /// </summary>
    public enum SpreadsheetHorizontalAlignment { Left, Center }
    /// <summary>
    /// Only Center here; the DevExpress enum also has Top, Bottom and more.
    /// </summary>
    public enum SpreadsheetVerticalAlignment { Center }
    /// <summary>
    /// Only Regular and Italic here; the DevExpress enum also has Bold and BoldItalic.
    /// </summary>
    public enum SpreadsheetFontStyle { Regular, Italic }
    /// <summary>
    /// Only Thin and Thick here; the DevExpress enum also has None, Medium, Dashed, Double and
    /// other line styles.
    /// </summary>
    public enum BorderLineStyle { Thin, Thick }
    /// <summary>
    /// Only Normal here; the DevExpress enum names many more built-in styles.
    /// </summary>
    public enum BuiltInStyleId { Normal }
    public enum MergeCellsMode { IgnoreIntersections }

    /// A cell's value: empty, text, number, date or boolean. ToString() gives the text ("" when empty).
    public sealed class CellValue
    {
        public static readonly CellValue Empty = new CellValue(null);
        private readonly object _Value;

        private CellValue(object pValue)
        {
            _Value = pValue;
        }
        public bool IsEmpty { get { return _Value == null; } }

        public static implicit operator CellValue(string pText)
        {
            return string.IsNullOrEmpty(pText) ? Empty : new CellValue(pText);
        }
        public static implicit operator CellValue(double pNumber)
        {
            return new CellValue(pNumber);
        }
        public static implicit operator CellValue(DateTime pDate)
        {
            return new CellValue(pDate);
        }
        public static implicit operator CellValue(bool pValue)
        {
            return new CellValue(pValue);
        }
        public override string ToString()
        {
            if (_Value == null)
                return "";
            if (_Value is double)
                return ((double)_Value).ToString(CultureInfo.InvariantCulture);
            if (_Value is DateTime)
            {
                DateTime _Date = (DateTime)_Value;
                return _Date.ToString(_Date.TimeOfDay == TimeSpan.Zero ? "yyyy/MM/dd" : "yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
            }
            if (_Value is bool)
                return (bool)_Value ? "TRUE" : "FALSE";
            return (string)_Value;
        }
    }

    /* ======== format storage (internal) ======== */

    internal sealed class SheetBorder
    {
        public Color Color = Color.Black;
        public BorderLineStyle LineStyle = BorderLineStyle.Thin;
        public long Stamp;
    }

    /// One layer of formatting: null fields are not set on this layer.
    internal sealed class SheetFormat
    {
        public const int Left = 0, Top = 1, Right = 2, Bottom = 3;
        private static long _Counter;

        public Workbook Book;
        public Color? FontColor;
        public string FontName;
        public double? FontSize;
        public SpreadsheetFontStyle? FontStyle;
        public Color? Fill;
        public SpreadsheetHorizontalAlignment? Horizontal;
        public SpreadsheetVerticalAlignment? Vertical;
        public bool? WrapText;
        public readonly SheetBorder[] Sides = new SheetBorder[4];

        public SheetFormat(Workbook pBook)
        {
            Book = pBook;
        }
        public static long NextStamp()
        {
            return ++_Counter;
        }
        public void Changed()
        {
            if (Book != null)
                Book.OnChanged();
        }
        public SheetBorder Side(int pSide)
        {
            if (Sides[pSide] == null)
                Sides[pSide] = new SheetBorder();
            Sides[pSide].Stamp = NextStamp();
            return Sides[pSide];
        }
        public void SetSide(int pSide, Color pColor, BorderLineStyle pStyle)
        {
            Sides[pSide] = new SheetBorder { Color = pColor, LineStyle = pStyle, Stamp = NextStamp() };
            Changed();
        }
        public void SetAllSides(Color pColor, BorderLineStyle pStyle)
        {
            for (int i = 0; i < 4; i++)
                SetSide(i, pColor, pStyle);
        }
        /// Copies only the properties set on pFrom; copied borders count as set now.
        public void CopySetFrom(SheetFormat pFrom)
        {
            if (pFrom.FontColor.HasValue) FontColor = pFrom.FontColor;
            if (pFrom.FontName != null) FontName = pFrom.FontName;
            if (pFrom.FontSize.HasValue) FontSize = pFrom.FontSize;
            if (pFrom.FontStyle.HasValue) FontStyle = pFrom.FontStyle;
            if (pFrom.Fill.HasValue) Fill = pFrom.Fill;
            if (pFrom.Horizontal.HasValue) Horizontal = pFrom.Horizontal;
            if (pFrom.Vertical.HasValue) Vertical = pFrom.Vertical;
            if (pFrom.WrapText.HasValue) WrapText = pFrom.WrapText;
            for (int i = 0; i < 4; i++)
            {
                if (pFrom.Sides[i] != null)
                    Sides[i] = new SheetBorder { Color = pFrom.Sides[i].Color, LineStyle = pFrom.Sides[i].LineStyle, Stamp = NextStamp() };
            }
            Changed();
        }
        public void Reset()
        {
            FontColor = null;
            FontName = null;
            FontSize = null;
            FontStyle = null;
            Fill = null;
            Horizontal = null;
            Vertical = null;
            WrapText = null;
            for (int i = 0; i < 4; i++)
                Sides[i] = null;
        }
    }

    /// The effective format of a cell after the layers are resolved.
    internal sealed class ResolvedFormat
    {
        public Color FontColor;
        public string FontName;
        public double FontSize;
        public SpreadsheetFontStyle FontStyle;
        public Color Fill;
        public SpreadsheetHorizontalAlignment? Horizontal;
        public SpreadsheetVerticalAlignment? Vertical;
        public bool WrapText;
    }

    /// Shared fonts and text measuring for painting and AutoFit.
    internal static class SheetFonts
    {
        private static readonly Dictionary<string, Font> _Fonts = new Dictionary<string, Font>();
        private static Graphics _Measure;

        public static Font Get(string pName, double pSize, SpreadsheetFontStyle pStyle)
        {
            string _Key = pName + "|" + pSize.ToString(CultureInfo.InvariantCulture) + "|" + pStyle;
            Font _Font;
            if (!_Fonts.TryGetValue(_Key, out _Font))
            {
                _Font = new Font(pName, (float)(pSize > 0 ? pSize : 9), pStyle == SpreadsheetFontStyle.Italic ? FontStyle.Italic : FontStyle.Regular, GraphicsUnit.Point);
                _Fonts[_Key] = _Font;
            }
            return _Font;
        }
        public static int MeasureWidth(string pText, Font pFont)
        {
            if (_Measure == null)
                _Measure = Graphics.FromImage(new Bitmap(1, 1));
            return (int)Math.Ceiling(_Measure.MeasureString(pText, pFont).Width);
        }
    }

    /* ======== formatting facades ======== */

    public class SpreadsheetFont
    {
        private readonly SheetFormat _Data;
        private readonly Cell _Cell;

        internal SpreadsheetFont(SheetFormat pData, Cell pCell)
        {
            _Data = pData;
            _Cell = pCell;
        }
        public Color Color
        {
            get { return _Cell != null ? _Cell.Resolve().FontColor : _Data.FontColor ?? Color.Empty; }
            set { _Data.FontColor = value; _Data.Changed(); }
        }
        public string Name
        {
            get { return _Cell != null ? _Cell.Resolve().FontName : _Data.FontName; }
            set { _Data.FontName = value; _Data.Changed(); }
        }
        public double Size
        {
            get { return _Cell != null ? _Cell.Resolve().FontSize : _Data.FontSize ?? 0; }
            set { _Data.FontSize = value; _Data.Changed(); }
        }
        public SpreadsheetFontStyle FontStyle
        {
            get { return _Cell != null ? _Cell.Resolve().FontStyle : _Data.FontStyle ?? SpreadsheetFontStyle.Regular; }
            set { _Data.FontStyle = value; _Data.Changed(); }
        }
        public bool Italic
        {
            get { return FontStyle == SpreadsheetFontStyle.Italic; }
            set { FontStyle = value ? SpreadsheetFontStyle.Italic : SpreadsheetFontStyle.Regular; }
        }
    }

    public class CellAlignment
    {
        private readonly SheetFormat _Data;
        private readonly Cell _Cell;

        internal CellAlignment(SheetFormat pData, Cell pCell)
        {
            _Data = pData;
            _Cell = pCell;
        }
        public SpreadsheetHorizontalAlignment Horizontal
        {
            get { return (_Cell != null ? _Cell.Resolve().Horizontal : _Data.Horizontal) ?? SpreadsheetHorizontalAlignment.Left; }
            set { _Data.Horizontal = value; _Data.Changed(); }
        }
        public SpreadsheetVerticalAlignment Vertical
        {
            get { return (_Cell != null ? _Cell.Resolve().Vertical : _Data.Vertical) ?? SpreadsheetVerticalAlignment.Center; }
            set { _Data.Vertical = value; _Data.Changed(); }
        }
        public bool WrapText
        {
            get { return _Cell != null ? _Cell.Resolve().WrapText : _Data.WrapText ?? false; }
            set { _Data.WrapText = value; _Data.Changed(); }
        }
    }

    public class CellFill
    {
        private readonly SheetFormat _Data;

        internal CellFill(SheetFormat pData)
        {
            _Data = pData;
        }
        public Color BackgroundColor
        {
            get { return _Data.Fill ?? Color.Empty; }
            set { _Data.Fill = value; _Data.Changed(); }
        }
    }

    public class BorderSide
    {
        private readonly SheetFormat _Data;
        private readonly int _Side;

        internal BorderSide(SheetFormat pData, int pSide)
        {
            _Data = pData;
            _Side = pSide;
        }
        public Color Color
        {
            get { return _Data.Sides[_Side] != null ? _Data.Sides[_Side].Color : Color.Empty; }
            set { _Data.Side(_Side).Color = value; _Data.Changed(); }
        }
        public BorderLineStyle LineStyle
        {
            get { return _Data.Sides[_Side] != null ? _Data.Sides[_Side].LineStyle : BorderLineStyle.Thin; }
            set { _Data.Side(_Side).LineStyle = value; _Data.Changed(); }
        }
    }

    /// Borders of one cell, column, style or Formatting.
    public class CellBorders
    {
        private readonly SheetFormat _Data;

        internal CellBorders(SheetFormat pData)
        {
            _Data = pData;
            BottomBorder = new BorderSide(pData, SheetFormat.Bottom);
        }
        /// <summary>
        /// Only the bottom side is exposed here; the DevExpress borders object also has LeftBorder,
        /// TopBorder and RightBorder.
        /// </summary>
        public BorderSide BottomBorder { get; private set; }
        public void SetAllBorders(Color pColor, BorderLineStyle pStyle)
        {
            _Data.SetAllSides(pColor, pStyle);
        }
    }

    /// Borders of a range: only the outer edge of the range.
    public class RangeBorders
    {
        private readonly Range _Range;

        internal RangeBorders(Range pRange)
        {
            _Range = pRange;
        }
        public void SetOutsideBorders(Color pColor, BorderLineStyle pStyle)
        {
            Worksheet _Sheet = _Range.Worksheet;
            for (int c = _Range.LeftColumnIndex; c <= _Range.RightColumnIndex; c++)
            {
                _Sheet[_Range.TopRowIndex, c].Own.SetSide(SheetFormat.Top, pColor, pStyle);
                _Sheet[_Range.BottomRowIndex, c].Own.SetSide(SheetFormat.Bottom, pColor, pStyle);
            }
            for (int r = _Range.TopRowIndex; r <= _Range.BottomRowIndex; r++)
            {
                _Sheet[r, _Range.LeftColumnIndex].Own.SetSide(SheetFormat.Left, pColor, pStyle);
                _Sheet[r, _Range.RightColumnIndex].Own.SetSide(SheetFormat.Right, pColor, pStyle);
            }
        }
    }

    public class CellFlags
    {
        /// Set only by the program; direct borders are always applied here.
        public bool Borders { get; set; }
    }

    /* ======== styles ======== */

    public class Style
    {
        internal readonly SheetFormat Data;

        internal Style(Workbook pBook, string pName)
        {
            Data = new SheetFormat(pBook);
            Name = pName;
            Font = new SpreadsheetFont(Data, null);
            Alignment = new CellAlignment(Data, null);
            Fill = new CellFill(Data);
            Borders = new CellBorders(Data);
        }
        public string Name { get; private set; }
        public SpreadsheetFont Font { get; private set; }
        public CellAlignment Alignment { get; private set; }
        public CellFill Fill { get; private set; }
        public CellBorders Borders { get; private set; }
    }

    public class StyleCollection
    {
        private readonly Workbook _Book;
        private readonly Dictionary<string, Style> _Styles = new Dictionary<string, Style>(StringComparer.OrdinalIgnoreCase);

        internal StyleCollection(Workbook pBook)
        {
            _Book = pBook;
            Normal = new Style(pBook, "Normal");
            Normal.Data.FontName = SystemFonts.DefaultFont.Name;
            Normal.Data.FontSize = SystemFonts.DefaultFont.SizeInPoints;
            Normal.Data.FontColor = Color.Black;
            Normal.Data.FontStyle = SpreadsheetFontStyle.Regular;
            _Styles[Normal.Name] = Normal;
        }
        internal Style Normal { get; private set; }

        public Style this[BuiltInStyleId pId]
        {
            get { return Normal; }
        }
        /// The style of that name, or null.
        public Style this[string pName]
        {
            get
            {
                Style _Style;
                return pName != null && _Styles.TryGetValue(pName, out _Style) ? _Style : null;
            }
        }
        /// Adds a style; a name that exists already gives the existing style.
        public Style Add(string pName)
        {
            Style _Style = this[pName];
            if (_Style == null)
            {
                _Style = new Style(_Book, pName);
                _Styles[pName] = _Style;
            }
            return _Style;
        }
    }

    /* ======== cells, rows, columns ======== */

    public class Cell
    {
        internal readonly SheetFormat Own;
        private Style _Style;
        private long _StyleStamp;
        private CellValue _Value = CellValue.Empty;
        private object _Tag;

        internal Cell(Worksheet pSheet, int pRow, int pColumn)
        {
            Worksheet = pSheet;
            RowIndex = pRow;
            ColumnIndex = pColumn;
            Own = new SheetFormat(pSheet.Workbook);
            Font = new SpreadsheetFont(Own, this);
            Alignment = new CellAlignment(Own, this);
            Borders = new CellBorders(Own);
            Flags = new CellFlags();
        }
        public Worksheet Worksheet { get; private set; }
        public int RowIndex { get; private set; }
        public int ColumnIndex { get; private set; }
        public SpreadsheetFont Font { get; private set; }
        public CellAlignment Alignment { get; private set; }
        public CellBorders Borders { get; private set; }
        public CellFlags Flags { get; private set; }

        public object Tag
        {
            get { return _Tag; }
            set { _Tag = value; }
        }
        public CellValue Value
        {
            get { return _Value; }
            set { _Value = value ?? CellValue.Empty; Own.Changed(); }
        }
        public Color FillColor
        {
            get { return Resolve().Fill; }
            set { Own.Fill = value; Own.Changed(); }
        }
        /// Assigning a style drops the cell's direct formatting (see the top of this file).
        public Style Style
        {
            get { return _Style ?? Worksheet.Workbook.Styles.Normal; }
            set
            {
                _Style = value;
                _StyleStamp = SheetFormat.NextStamp();
                Own.Reset();
                Own.Changed();
            }
        }
        public bool IsMerged
        {
            get { return Worksheet.GetMerge(RowIndex, ColumnIndex) != null; }
        }
        public IList<Range> GetMergedRanges()
        {
            List<Range> _List = new List<Range>();
            Range _Merge = Worksheet.GetMerge(RowIndex, ColumnIndex);
            if (_Merge != null)
                _List.Add(_Merge);
            return _List;
        }
        public void Select()
        {
            Worksheet.SetActiveCell(RowIndex, ColumnIndex);
        }
        /// Changes are painted on the next repaint anyway, so these only mark the batch.
        public void BeginUpdate()
        {
        }
        public void EndUpdate()
        {
            Own.Changed();
        }

        internal void ClearAll()
        {
            _Value = CellValue.Empty;
            _Tag = null;
            _Style = null;
            _StyleStamp = 0;
            Own.Reset();
        }
        internal ResolvedFormat Resolve()
        {
            SheetFormat _Column = Worksheet.ColumnFormat(ColumnIndex);
            SheetFormat _StyleData = Style.Data;
            SheetFormat _Normal = Worksheet.Workbook.Styles.Normal.Data;
            ResolvedFormat _Result = new ResolvedFormat();
            _Result.FontColor = Own.FontColor ?? _Column?.FontColor ?? _StyleData.FontColor ?? _Normal.FontColor ?? Color.Black;
            _Result.FontName = Own.FontName ?? _Column?.FontName ?? _StyleData.FontName ?? _Normal.FontName ?? SystemFonts.DefaultFont.Name;
            _Result.FontSize = Own.FontSize ?? _Column?.FontSize ?? _StyleData.FontSize ?? _Normal.FontSize ?? 9;
            _Result.FontStyle = Own.FontStyle ?? _Column?.FontStyle ?? _StyleData.FontStyle ?? _Normal.FontStyle ?? SpreadsheetFontStyle.Regular;
            _Result.Fill = Own.Fill ?? _Column?.Fill ?? _StyleData.Fill ?? _Normal.Fill ?? Color.Empty;
            _Result.Horizontal = Own.Horizontal ?? _Column?.Horizontal ?? _StyleData.Horizontal ?? _Normal.Horizontal;
            _Result.Vertical = Own.Vertical ?? _Column?.Vertical ?? _StyleData.Vertical ?? _Normal.Vertical;
            _Result.WrapText = Own.WrapText ?? _Column?.WrapText ?? _StyleData.WrapText ?? _Normal.WrapText ?? false;
            return _Result;
        }
        internal SheetBorder ResolveSide(int pSide)
        {
            if (Own.Sides[pSide] != null)
                return Own.Sides[pSide];
            SheetFormat _Column = Worksheet.ColumnFormat(ColumnIndex);
            if (_Column != null && _Column.Sides[pSide] != null)
                return _Column.Sides[pSide];
            SheetBorder _Side = Style.Data.Sides[pSide] ?? Worksheet.Workbook.Styles.Normal.Data.Sides[pSide];
            if (_Side == null)
                return null;
            // A style's border counts as set when the style was assigned to this cell.
            return new SheetBorder { Color = _Side.Color, LineStyle = _Side.LineStyle, Stamp = Math.Max(_Side.Stamp, _StyleStamp) };
        }
    }

    public class Row
    {
        private bool _Visible = true;

        internal Row(Worksheet pSheet, int pIndex)
        {
            Worksheet = pSheet;
            Index = pIndex;
        }
        public Worksheet Worksheet { get; private set; }
        public int Index { get; private set; }
        public bool Visible
        {
            get { return _Visible; }
            set
            {
                if (_Visible == value)
                    return;
                _Visible = value;
                Worksheet.Workbook.OnChanged();
            }
        }
        /// The row number as a spreadsheet shows it (1-based).
        public override string ToString()
        {
            return (Index + 1).ToString();
        }
    }

    public class Column
    {
        /// Pixels per ColumnWidth unit: ColumnWidth is in 1/300 inch at 96 dpi (0.32 px), so 250 is 80 px.
        internal const double PixelsPerUnit = 96.0 / 300.0;
        internal const int DefaultWidth = 64;
        internal readonly SheetFormat Data;
        private int _Width = DefaultWidth;

        internal Column(Worksheet pSheet, int pIndex)
        {
            Worksheet = pSheet;
            Index = pIndex;
            Data = new SheetFormat(pSheet.Workbook);
            Font = new SpreadsheetFont(Data, null);
            Alignment = new CellAlignment(Data, null);
            Borders = new CellBorders(Data);
        }
        public Worksheet Worksheet { get; private set; }
        public int Index { get; private set; }
        public SpreadsheetFont Font { get; private set; }
        public CellAlignment Alignment { get; private set; }
        public CellBorders Borders { get; private set; }
        public Color FillColor
        {
            get { return Data.Fill ?? Color.Empty; }
            set { Data.Fill = value; Data.Changed(); }
        }
        /// Width in 1/300 inch (see PixelsPerUnit).
        public int ColumnWidth
        {
            get { return (int)Math.Round(_Width / PixelsPerUnit); }
            set { WidthInPixels = (int)Math.Round(value * PixelsPerUnit); }
        }
        internal int WidthInPixels
        {
            get { return _Width; }
            set { _Width = Math.Max(0, value); Data.Changed(); }
        }
        /// Fits the width to the widest text of the column's cells (merged cells left out).
        public void AutoFit()
        {
            int _Max = 0;
            foreach (Cell _Cell in Worksheet.CellsOfColumn(Index))
            {
                string _Text = _Cell.Value.ToString();
                if (_Text.Length == 0 || _Cell.IsMerged)
                    continue;
                ResolvedFormat _Format = _Cell.Resolve();
                _Max = Math.Max(_Max, SheetFonts.MeasureWidth(_Text, SheetFonts.Get(_Format.FontName, _Format.FontSize, _Format.FontStyle)));
            }
            if (_Max > 0)
                WidthInPixels = _Max + 8;
        }
    }

    public class CellCollection
    {
        private readonly Worksheet _Sheet;

        internal CellCollection(Worksheet pSheet)
        {
            _Sheet = pSheet;
        }
        public Cell this[int pRow, int pColumn]
        {
            get { return _Sheet[pRow, pColumn]; }
        }
    }

    public class RowCollection
    {
        private readonly Worksheet _Sheet;
        private readonly Dictionary<int, Row> _Rows = new Dictionary<int, Row>();

        internal RowCollection(Worksheet pSheet)
        {
            _Sheet = pSheet;
        }
        public Row this[int pIndex]
        {
            get
            {
                Row _Row;
                if (!_Rows.TryGetValue(pIndex, out _Row))
                {
                    _Row = new Row(_Sheet, pIndex);
                    _Rows[pIndex] = _Row;
                }
                return _Row;
            }
        }
        internal bool IsHidden(int pIndex)
        {
            Row _Row;
            return _Rows.TryGetValue(pIndex, out _Row) && !_Row.Visible;
        }
    }

    public class ColumnCollection
    {
        private readonly Worksheet _Sheet;
        private readonly Dictionary<int, Column> _Columns = new Dictionary<int, Column>();

        internal ColumnCollection(Worksheet pSheet)
        {
            _Sheet = pSheet;
        }
        public Column this[int pIndex]
        {
            get
            {
                Column _Column;
                if (!_Columns.TryGetValue(pIndex, out _Column))
                {
                    _Column = new Column(_Sheet, pIndex);
                    _Columns[pIndex] = _Column;
                }
                return _Column;
            }
        }
        internal Column Find(int pIndex)
        {
            Column _Column;
            return _Columns.TryGetValue(pIndex, out _Column) ? _Column : null;
        }
    }

    /* ======== ranges ======== */

    public class RangeProvider
    {
        private readonly Worksheet _Sheet;

        internal RangeProvider(Worksheet pSheet)
        {
            _Sheet = pSheet;
        }
        public Range FromLTRB(int pLeftColumn, int pTopRow, int pRightColumn, int pBottomRow)
        {
            return new Range(_Sheet, Math.Min(pLeftColumn, pRightColumn), Math.Min(pTopRow, pBottomRow),
                Math.Max(pLeftColumn, pRightColumn), Math.Max(pTopRow, pBottomRow));
        }
    }

    public class Range
    {
        internal Range(Worksheet pSheet, int pLeft, int pTop, int pRight, int pBottom)
        {
            Worksheet = pSheet;
            LeftColumnIndex = Math.Max(0, pLeft);
            TopRowIndex = Math.Max(0, pTop);
            RightColumnIndex = Math.Max(0, pRight);
            BottomRowIndex = Math.Max(0, pBottom);
            Borders = new RangeBorders(this);
        }
        public Worksheet Worksheet { get; private set; }
        public int TopRowIndex { get; private set; }
        public int LeftColumnIndex { get; private set; }
        public int BottomRowIndex { get; private set; }
        public int RightColumnIndex { get; private set; }
        public RangeBorders Borders { get; private set; }

        /// The range's cells that exist, row by row; the top-left cell always comes first.
        public IEnumerable<Cell> ExistingCells
        {
            get
            {
                yield return Worksheet[TopRowIndex, LeftColumnIndex];
                for (int r = TopRowIndex; r <= BottomRowIndex; r++)
                {
                    for (int c = LeftColumnIndex; c <= RightColumnIndex; c++)
                    {
                        if (r == TopRowIndex && c == LeftColumnIndex)
                            continue;
                        Cell _Cell = Worksheet.FindCell(r, c);
                        if (_Cell != null)
                            yield return _Cell;
                    }
                }
            }
        }
        /// Wipes values, tags, styles, formatting and borders of the cells and the merges that touch
        /// the range. A range that clears whole used columns (from row 0 past the last used row)
        /// also drops those columns' formatting.
        public void Clear()
        {
            Worksheet.ClearRange(this);
        }
        public Formatting BeginUpdateFormatting()
        {
            return new Formatting();
        }
        /// Applies only the properties set on pFormatting to every cell of the range.
        public void EndUpdateFormatting(Formatting pFormatting)
        {
            foreach (Cell _Cell in AllCells())
                _Cell.Own.CopySetFrom(pFormatting.Data);
        }

        internal IEnumerable<Cell> AllCells()
        {
            for (int r = TopRowIndex; r <= BottomRowIndex; r++)
                for (int c = LeftColumnIndex; c <= RightColumnIndex; c++)
                    yield return Worksheet[r, c];
        }
        internal bool Contains(int pRow, int pColumn)
        {
            return pRow >= TopRowIndex && pRow <= BottomRowIndex && pColumn >= LeftColumnIndex && pColumn <= RightColumnIndex;
        }
        internal bool Intersects(Range pOther)
        {
            return pOther.LeftColumnIndex <= RightColumnIndex && pOther.RightColumnIndex >= LeftColumnIndex
                && pOther.TopRowIndex <= BottomRowIndex && pOther.BottomRowIndex >= TopRowIndex;
        }
    }

    /// Formatting collected for a range; only what is set here is applied.
    public class Formatting
    {
        internal readonly SheetFormat Data = new SheetFormat(null);

        internal Formatting()
        {
            Font = new SpreadsheetFont(Data, null);
            Alignment = new CellAlignment(Data, null);
            Borders = new CellBorders(Data);
        }
        public SpreadsheetFont Font { get; private set; }
        public CellAlignment Alignment { get; private set; }
        public CellBorders Borders { get; private set; }
    }

    /* ======== worksheet ======== */

    public class Worksheet
    {
        private readonly Dictionary<long, Cell> _Cells = new Dictionary<long, Cell>();
        private readonly List<Range> _Merges = new List<Range>();
        private readonly Dictionary<long, Range> _MergeMap = new Dictionary<long, Range>();
        private Cell _ActiveCell;

        // View state kept with the sheet; the control reads it.
        internal int FrozenRows;
        internal int FrozenColumns;
        internal int TopRow;
        internal int LeftColumn;
        internal int AreaColumns = -1;
        internal int AreaRows = -1;

        internal Worksheet(Workbook pBook, int pIndex)
        {
            Workbook = pBook;
            Index = pIndex;
            Cells = new CellCollection(this);
            Rows = new RowCollection(this);
            Columns = new ColumnCollection(this);
            Range = new RangeProvider(this);
        }
        internal Workbook Workbook { get; private set; }
        public int Index { get; private set; }
        public CellCollection Cells { get; private set; }
        public RowCollection Rows { get; private set; }
        public ColumnCollection Columns { get; private set; }
        public RangeProvider Range { get; private set; }

        public Cell this[int pRow, int pColumn]
        {
            get
            {
                if (pRow < 0 || pColumn < 0)
                    throw new ArgumentOutOfRangeException(pRow < 0 ? "row" : "column");
                long _Key = Key(pRow, pColumn);
                Cell _Cell;
                if (!_Cells.TryGetValue(_Key, out _Cell))
                {
                    _Cell = new Cell(this, pRow, pColumn);
                    _Cells[_Key] = _Cell;
                }
                return _Cell;
            }
        }
        /// Selecting a range makes its top-left cell the active cell.
        public Range SelectedCell
        {
            get
            {
                Cell _Active = ActiveCell;
                return GetMerge(_Active.RowIndex, _Active.ColumnIndex) ?? Range.FromLTRB(_Active.ColumnIndex, _Active.RowIndex, _Active.ColumnIndex, _Active.RowIndex);
            }
            set
            {
                if (value != null)
                    SetActiveCell(value.TopRowIndex, value.LeftColumnIndex);
            }
        }
        /// Rows 0..pRow and columns 0..pColumn stay in place when the rest scrolls.
        public void FreezePanes(int pRow, int pColumn)
        {
            FrozenRows = pRow + 1;
            FrozenColumns = pColumn + 1;
            ScrollTo(TopRow, LeftColumn);
        }
        /// Puts pTopRow at the top and pLeftColumn at the left of the scrolled (unfrozen) pane.
        public void ScrollTo(int pTopRow, int pLeftColumn)
        {
            TopRow = Clamp(pTopRow, FrozenRows, AreaRows > 0 ? AreaRows - 1 : int.MaxValue);
            LeftColumn = Clamp(pLeftColumn, FrozenColumns, AreaColumns > 0 ? AreaColumns - 1 : int.MaxValue);
            Workbook.OnChanged();
        }
        public void ScrollToRow(int pRow)
        {
            ScrollTo(pRow, LeftColumn);
        }
        public void ScrollToColumn(int pColumn)
        {
            ScrollTo(TopRow, pColumn);
        }
        public void MergeCells(Range pRange)
        {
            MergeCells(pRange, MergeCellsMode.IgnoreIntersections);
        }
        /// Merges the range; merges it overlaps are undone first. Every cell keeps its value and
        /// tag; the block shows the top-left cell.
        public void MergeCells(Range pRange, MergeCellsMode pMode)
        {
            Unmerge(pRange);
            if (pRange.TopRowIndex == pRange.BottomRowIndex && pRange.LeftColumnIndex == pRange.RightColumnIndex)
                return;
            _Merges.Add(pRange);
            for (int r = pRange.TopRowIndex; r <= pRange.BottomRowIndex; r++)
                for (int c = pRange.LeftColumnIndex; c <= pRange.RightColumnIndex; c++)
                    _MergeMap[Key(r, c)] = pRange;
            Workbook.OnChanged();
        }
        /// Note the order: column first, then row. An empty value when the cell does not exist.
        public CellValue GetCellValue(int pColumn, int pRow)
        {
            Cell _Cell = FindCell(pRow, pColumn);
            return _Cell != null ? _Cell.Value : CellValue.Empty;
        }
        /// The smallest range holding every cell with a value (A1 alone when there is none).
        public Range GetUsedRange()
        {
            int _Top = int.MaxValue, _Left = int.MaxValue, _Bottom = 0, _Right = 0;
            foreach (Cell _Cell in _Cells.Values)
            {
                if (_Cell.Value.IsEmpty)
                    continue;
                _Top = Math.Min(_Top, _Cell.RowIndex);
                _Left = Math.Min(_Left, _Cell.ColumnIndex);
                _Bottom = Math.Max(_Bottom, _Cell.RowIndex);
                _Right = Math.Max(_Right, _Cell.ColumnIndex);
            }
            if (_Top == int.MaxValue)
                return Range.FromLTRB(0, 0, 0, 0);
            return Range.FromLTRB(_Left, _Top, _Right, _Bottom);
        }

        internal Cell ActiveCell
        {
            get { return _ActiveCell ?? (_ActiveCell = this[0, 0]); }
        }
        /// Makes the cell (or the top-left cell of its merged block) active; raises the workbook's
        /// selection change when the active cell changes.
        internal void SetActiveCell(int pRow, int pColumn)
        {
            Range _Merge = GetMerge(pRow, pColumn);
            Cell _Cell = _Merge != null ? this[_Merge.TopRowIndex, _Merge.LeftColumnIndex] : this[pRow, pColumn];
            if (_Cell == ActiveCell)
                return;
            _ActiveCell = _Cell;
            Workbook.OnSelectionChanged(this);
        }
        internal Cell FindCell(int pRow, int pColumn)
        {
            Cell _Cell;
            return _Cells.TryGetValue(Key(pRow, pColumn), out _Cell) ? _Cell : null;
        }
        internal Range GetMerge(int pRow, int pColumn)
        {
            Range _Range;
            return _MergeMap.TryGetValue(Key(pRow, pColumn), out _Range) ? _Range : null;
        }
        internal SheetFormat ColumnFormat(int pColumn)
        {
            Column _Column = Columns.Find(pColumn);
            return _Column != null ? _Column.Data : null;
        }
        internal int ColumnPixels(int pColumn)
        {
            Column _Column = Columns.Find(pColumn);
            return _Column != null ? _Column.WidthInPixels : Column.DefaultWidth;
        }
        internal bool IsRowHidden(int pRow)
        {
            return Rows.IsHidden(pRow);
        }
        internal IEnumerable<Cell> CellsOfColumn(int pColumn)
        {
            foreach (Cell _Cell in _Cells.Values)
                if (_Cell.ColumnIndex == pColumn)
                    yield return _Cell;
        }
        /// One past the highest row index of any cell (0 for an empty sheet).
        internal int UsedRowCount()
        {
            int _Count = 0;
            foreach (Cell _Cell in _Cells.Values)
                _Count = Math.Max(_Count, _Cell.RowIndex + 1);
            return _Count;
        }
        internal int UsedColumnCount()
        {
            int _Count = 0;
            foreach (Cell _Cell in _Cells.Values)
                _Count = Math.Max(_Count, _Cell.ColumnIndex + 1);
            return _Count;
        }
        internal void ClearRange(Range pRange)
        {
            foreach (Cell _Cell in _Cells.Values)
            {
                if (pRange.Contains(_Cell.RowIndex, _Cell.ColumnIndex))
                    _Cell.ClearAll();
            }
            Unmerge(pRange);
            if (pRange.TopRowIndex == 0 && pRange.BottomRowIndex + 1 >= UsedRowCount())
            {
                for (int c = pRange.LeftColumnIndex; c <= pRange.RightColumnIndex; c++)
                {
                    Column _Column = Columns.Find(c);
                    if (_Column != null)
                        _Column.Data.Reset();
                }
            }
            Workbook.OnChanged();
        }

        private void Unmerge(Range pRange)
        {
            for (int i = _Merges.Count - 1; i >= 0; i--)
            {
                Range _Merge = _Merges[i];
                if (!_Merge.Intersects(pRange))
                    continue;
                _Merges.RemoveAt(i);
                for (int r = _Merge.TopRowIndex; r <= _Merge.BottomRowIndex; r++)
                    for (int c = _Merge.LeftColumnIndex; c <= _Merge.RightColumnIndex; c++)
                        _MergeMap.Remove(Key(r, c));
            }
        }
        private static long Key(int pRow, int pColumn)
        {
            return ((long)pRow << 32) | (uint)pColumn;
        }
        private static int Clamp(int pValue, int pMin, int pMax)
        {
            return Math.Max(pMin, Math.Min(pValue, Math.Max(pMin, pMax)));
        }
    }
}
