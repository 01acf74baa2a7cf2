// Stand-in for Excel (Microsoft.Office.Interop.Excel): ranges of a worksheet kept in memory (see
// Application.cs). A range is a rectangle of its sheet; Cells[row, column], Rows[n], Columns[n]
// and Range["B3:I3"] give other ranges. Values are stored as Excel stores typed-in text: a
// leading "=" makes a formula (IF, comparisons, cell references, text and numbers are worked
// out), a leading apostrophe keeps text as text, and text that reads as a number becomes a
// number unless the cell's number format is "@". Formats are stored properties, read back as set.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// A rectangle of a sheet's in-memory cells, held as 1-based inclusive top, left, bottom and
    /// right with a kind that decides whether a single index, Count and enumeration step by cell,
    /// by row or by column. Values go to and come from the sheet's cell dictionary, and whole rows
    /// or columns are first cut to the sheet's used area. A format is looked up on the cell, then
    /// its style, its column and its row. Formats set on whole rows or columns are kept on the row
    /// or column itself, not on each cell.
    /// </summary>
    public class Range : IEnumerable
    {
        internal enum Kind { Cells, Rows, Columns }

        internal readonly Worksheet sheet;
        internal readonly int top, left, bottom, right;
        private readonly Kind kind;

        internal Range(Worksheet sheet, int top, int left, int bottom, int right, Kind kind = Kind.Cells)
        {
            this.sheet = sheet;
            this.top = top; this.left = left; this.bottom = bottom; this.right = right;
            this.kind = kind;
        }

        private bool WholeColumns => top == 1 && bottom == Worksheet.MaxRow;
        private bool WholeRows => left == 1 && right == Worksheet.MaxColumn;

        public Worksheet Worksheet => sheet;
        public Application Application => sheet.Application;
        public dynamic Parent => sheet;
        public int Row => top;
        public int Column => left;
        public int Count => (int)Math.Min(int.MaxValue, kind == Kind.Rows ? bottom - top + 1L
            : kind == Kind.Columns ? right - left + 1L : (bottom - top + 1L) * (right - left + 1L));
        public Range Cells => new Range(sheet, top, left, bottom, right);
        public Range Rows => new Range(sheet, top, left, bottom, right, Kind.Rows);
        public Range Columns => new Range(sheet, top, left, bottom, right, Kind.Columns);
        public Range EntireRow => new Range(sheet, top, 1, bottom, Worksheet.MaxColumn, Kind.Rows);
        public Range EntireColumn => new Range(sheet, 1, left, Worksheet.MaxRow, right, Kind.Columns);

        /// <summary>
        /// Cells[row, column] relative to the range's first cell; with one number, the n-th row of
        /// Rows, the n-th column of Columns, or the n-th cell row by row; with text, an address.
        /// Setting it sets the value.
        /// </summary>
        public dynamic this[object RowIndex, object ColumnIndex = null]
        {
            get => At(RowIndex, ColumnIndex);
            set => At(RowIndex, ColumnIndex).Value = value;
        }

        private Range At(object rowIndex, object columnIndex)
        {
            if (rowIndex is string address)
            {
                var (t, l, b, r) = Parse(address);
                return new Range(sheet, top + t - 1, left + l - 1, top + b - 1, left + r - 1);
            }
            int n = Convert.ToInt32(rowIndex);
            if (columnIndex != null && columnIndex != Type.Missing)
            {
                int c = columnIndex is string letters ? ColumnNumber(letters) : Convert.ToInt32(columnIndex);
                return new Range(sheet, top + n - 1, left + c - 1, top + n - 1, left + c - 1);
            }
            if (kind == Kind.Rows) return new Range(sheet, top + n - 1, left, top + n - 1, right, Kind.Rows);
            if (kind == Kind.Columns) return new Range(sheet, top, left + n - 1, bottom, left + n - 1, Kind.Columns);
            int width = right - left + 1;
            return new Range(sheet, top + (n - 1) / width, left + (n - 1) % width, top + (n - 1) / width, left + (n - 1) % width);
        }

        // ---- values ----

        /// <summary>The value of a single cell (null when empty), or a 1-based object[,] for several.</summary>
        public dynamic Value
        {
            get => Values(c => c == null ? null : c.Formula != null ? Formulas.Evaluate(c.Formula, sheet) : c.Value);
            set => SetValues(value);
        }

        public dynamic Value2 { get => Value; set => Value = value; }
        public dynamic get_Value(object RangeValueDataType = null) => Value;

        /// <summary>The formula as typed, or the value as text where the cell holds no formula.</summary>
        public dynamic Formula
        {
            get => Values(c => c?.Formula ?? Shown(c?.Value));
            set => SetValues(value);
        }

        /// <summary>The value as shown.</summary>
        public string Text => Shown(Values(c => c == null ? null : c.Formula != null ? Formulas.Evaluate(c.Formula, sheet) : c.Value) as object);

        private static string Shown(object value) =>
            value is double d ? d.ToString(CultureInfo.InvariantCulture) : value is bool b ? (b ? "TRUE" : "FALSE") : Convert.ToString(value) ?? "";

        private object Values(Func<Cell, object> read)
        {
            var (b, r) = Clip();
            if (b == top && r == left) return read(sheet.Cell(top, left, false));
            var values = Array.CreateInstance(typeof(object), new[] { b - top + 1, r - left + 1 }, new[] { 1, 1 });
            for (int i = top; i <= b; i++)
                for (int j = left; j <= r; j++)
                    values.SetValue(read(sheet.Cell(i, j, false)), i - top + 1, j - left + 1);
            return values;
        }

        /// <summary>One value for every cell, or an array laid over the range; merged cells keep theirs in their first cell.</summary>
        private void SetValues(object value)
        {
            var (b, r) = Clip();
            for (int i = top; i <= b; i++)
                for (int j = left; j <= r; j++)
                {
                    if (sheet.merged.Any(m => m.Top <= i && i <= m.Bottom && m.Left <= j && j <= m.Right && (m.Top != i || m.Left != j)))
                        continue;
                    object v = value is Array a && a.Rank == 2
                        ? (i - top < a.GetLength(0) && j - left < a.GetLength(1) ? a.GetValue(i - top + a.GetLowerBound(0), j - left + a.GetLowerBound(1)) : null)
                        : value;
                    Store(sheet.Cell(i, j, true), v, Get(i, j, "NumberFormat") as string);
                }
            sheet.OnChange(this);
        }

        private static void Store(Cell cell, object value, string numberFormat)
        {
            cell.Formula = null;
            if (value is string text)
            {
                if (text.Length > 1 && text[0] == '=') { cell.Formula = text; cell.Value = null; }
                else if (text.StartsWith("'")) cell.Value = text.Substring(1);
                else if (text == "") cell.Value = null;
                else if (numberFormat != "@" && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double number)) cell.Value = number;
                else cell.Value = text;
            }
            else if (value is int || value is long || value is short || value is float || value is decimal || value is byte)
                cell.Value = Convert.ToDouble(value);
            else
                cell.Value = value == Type.Missing ? null : value;
        }

        /// <summary>The range's last row and column, cut to the sheet's used area for whole rows or columns.</summary>
        private (int Bottom, int Right) Clip()
        {
            if (!WholeColumns && !WholeRows) return (bottom, right);
            var used = sheet.UsedRange;
            return (WholeColumns ? Math.Max(top, used.bottom) : bottom, WholeRows ? Math.Max(left, used.right) : right);
        }

        // ---- formats ----

        public dynamic NumberFormat { get => Get("NumberFormat") ?? "General"; set => Set("NumberFormat", value); }
        public dynamic HorizontalAlignment { get => Get("HorizontalAlignment") ?? XlHAlign.xlHAlignGeneral; set => Set("HorizontalAlignment", value); }
        public dynamic VerticalAlignment { get => Get("VerticalAlignment") ?? XlVAlign.xlVAlignBottom; set => Set("VerticalAlignment", value); }
        public dynamic WrapText { get => Get("WrapText") ?? false; set => Set("WrapText", value); }
        public dynamic Orientation { get => Get("Orientation") ?? 0; set => Set("Orientation", value); }
        public Font Font => new Font(Get, Set);
        public Interior Interior => new Interior(Get, Set);
        public Borders Borders => new Borders(Get, Set);
        public Validation Validation => new Validation(this);

        /// <summary>A style object or a style's name; applying it drops the range's own font and fill.</summary>
        public dynamic Style
        {
            get => Get("Style") ?? sheet.Parent.Styles["Normal"];
            set
            {
                Style style = value as Style ?? sheet.Parent.Styles[(string)value];
                foreach (var format in Targets(true))
                    foreach (var key in format.Keys.Where(k => k.StartsWith("Font.") || k.StartsWith("Interior.")).ToList())
                        format.Remove(key);
                Set("Style", style);
            }
        }

        /// <summary>The width of the range's columns (Excel's default 8.43).</summary>
        public dynamic ColumnWidth
        {
            // Gives the first column's width even when the range's columns differ, where Excel
            // gives null for mixed widths.
            get => sheet.columnFormat.TryGetValue(left, out var f) && f.TryGetValue("ColumnWidth", out object w) ? w : 8.43;
            set { for (int c = left; c <= right; c++) sheet.Format(sheet.columnFormat, c)["ColumnWidth"] = Convert.ToDouble(value); }
        }

        /// <summary>Hides or shows whole rows (EntireRow, Rows) or whole columns (EntireColumn, Columns).</summary>
        public dynamic Hidden
        {
            get => (kind == Kind.Rows ? sheet.rowFormat.TryGetValue(top, out var f) : sheet.columnFormat.TryGetValue(left, out f))
                && f.TryGetValue("Hidden", out object h) && (bool)h;
            set
            {
                if (kind == Kind.Cells) throw new COMException("Unable to set the Hidden property of the Range class", unchecked((int)0x800A03EC));
                bool rows = kind == Kind.Rows;
                for (int i = rows ? top : left; i <= (rows ? bottom : right); i++)
                    sheet.Format(rows ? sheet.rowFormat : sheet.columnFormat, i)["Hidden"] = (bool)value;
            }
        }

        /// <summary>A format of the range's first cell: its own, its style's, its column's or its row's.</summary>
        internal object Get(string key) => Get(top, left, key);

        private object Get(int row, int column, string key)
        {
            Cell cell = sheet.Cell(row, column, false);
            if (cell != null && cell.Format.TryGetValue(key, out object v)) return v;
            if (cell != null && cell.Format.TryGetValue("Style", out object style) && ((Style)style).Format.TryGetValue(key, out v)) return v;
            if (sheet.columnFormat.TryGetValue(column, out var format) && format.TryGetValue(key, out v)) return v;
            if (sheet.rowFormat.TryGetValue(row, out format) && format.TryGetValue(key, out v)) return v;
            return null;
        }

        internal void Set(string key, object value)
        {
            if (value is System.Drawing.Color color) value = Interior.ToExcel(color);
            foreach (var format in Targets(true))
                if (value == null) format.Remove(key); else format[key] = value;
        }

        /// <summary>Where formats of the range are kept: its columns' or rows' when whole, else each cell's.</summary>
        private IEnumerable<Dictionary<string, object>> Targets(bool create)
        {
            if (WholeColumns && WholeRows)
                return sheet.cells.Values.Select(c => c.Format).ToList();
            if (WholeColumns)
                return Enumerable.Range(left, right - left + 1).Select(c => sheet.Format(sheet.columnFormat, c)).ToList();
            if (WholeRows)
                return Enumerable.Range(top, bottom - top + 1).Select(r => sheet.Format(sheet.rowFormat, r)).ToList();
            return CellKeys().Select(k => sheet.Cell(k.Row, k.Column, create)).Where(c => c != null).Select(c => c.Format).ToList();
        }

        private IEnumerable<(int Row, int Column)> CellKeys()
        {
            var (b, r) = Clip();
            for (int i = top; i <= b; i++)
                for (int j = left; j <= r; j++)
                    yield return (i, j);
        }

        // ---- addresses ----

        public Address Address => new Address(this);

        /// <summary>
        /// ReferenceStyle and RelativeTo are ignored here, so xlR1C1 still gives an A1-style
        /// address, unlike Excel, which then writes R1C1 references.
        /// </summary>
        public string get_Address(object RowAbsolute = null, object ColumnAbsolute = null, object ReferenceStyle = null, object External = null, object RelativeTo = null)
        {
            string Cell(int row, int column) =>
                (ColumnAbsolute as bool? ?? true ? "$" : "") + ColumnLetters(column) + (RowAbsolute as bool? ?? true ? "$" : "") + row;
            string address = Cell(top, left) + (top == bottom && left == right ? "" : ":" + Cell(bottom, right));
            return External as bool? ?? false ? "[" + sheet.Parent.Name + "]" + sheet.Name + "!" + address : address;
        }

        public string get_AddressLocal(object RowAbsolute = null, object ColumnAbsolute = null, object ReferenceStyle = null, object External = null, object RelativeTo = null) =>
            get_Address(RowAbsolute, ColumnAbsolute, ReferenceStyle, External, RelativeTo);

        internal static string ColumnLetters(int column)
        {
            string letters = "";
            for (; column > 0; column = (column - 1) / 26)
                letters = (char)('A' + (column - 1) % 26) + letters;
            return letters;
        }

        internal static int ColumnNumber(string letters) =>
            letters.ToUpperInvariant().Aggregate(0, (n, ch) => n * 26 + ch - 'A' + 1);

        /// <summary>"A1", "$B$3:$I$3", "A:C" or "2:4" as top, left, bottom, right (either corner first).</summary>
        internal static (int Top, int Left, int Bottom, int Right) Parse(string address)
        {
            var parts = address.Replace("$", "").Split(':');
            var corners = parts.Select(p =>
            {
                var m = Regex.Match(p.Trim(), "^([A-Za-z]*)([0-9]*)$");
                if (!m.Success || p.Trim() == "") throw new COMException("Exception from HRESULT: 0x800A03EC", unchecked((int)0x800A03EC));
                return (Row: m.Groups[2].Value == "" ? 0 : int.Parse(m.Groups[2].Value), Column: m.Groups[1].Value == "" ? 0 : ColumnNumber(m.Groups[1].Value));
            }).ToList();
            var first = corners[0];
            var last = corners[corners.Count - 1];
            int top = Math.Min(first.Row, last.Row), bottom = Math.Max(first.Row, last.Row);
            int left = Math.Min(first.Column, last.Column), right = Math.Max(first.Column, last.Column);
            if (first.Row == 0) { top = 1; bottom = Worksheet.MaxRow; }
            if (first.Column == 0) { left = 1; right = Worksheet.MaxColumn; }
            return (top, left, bottom, right);
        }

        // ---- actions ----

        /// <summary>
        /// The first (xlNext) or last (xlPrevious) cell, going by rows or by columns, whose shown
        /// value matches What ("*" matches any value); null when none does.
        /// </summary>
        public Range Find(object What, object After = null, object LookIn = null, object LookAt = null, object SearchOrder = null,
            XlSearchDirection SearchDirection = XlSearchDirection.xlNext, object MatchCase = null, object MatchByte = null, object SearchFormat = null)
        {
            // After and LookIn are ignored, and the search starts at the range's first or last
            // cell instead of going on from the After cell and wrapping round as in Excel. Only a
            // What of exactly "*" acts as a wildcard here, while Excel also reads * and ? inside
            // other text.
            string what = Convert.ToString(What);
            bool whole = LookAt is XlLookAt at && at == XlLookAt.xlWhole;
            var comparison = MatchCase as bool? ?? false ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            var found = sheet.cells
                .Where(c => c.Key.Row >= top && c.Key.Row <= bottom && c.Key.Column >= left && c.Key.Column <= right
                    && (c.Value.Value != null || c.Value.Formula != null))
                .Where(c =>
                {
                    string text = new Range(sheet, c.Key.Row, c.Key.Column, c.Key.Row, c.Key.Column).Text;
                    return what == "*" || (whole ? string.Equals(text, what, comparison) : text.IndexOf(what, comparison) >= 0);
                })
                .Select(c => c.Key);
            bool byColumns = SearchOrder is XlSearchOrder order && order == XlSearchOrder.xlByColumns;
            var ordered = byColumns ? found.OrderBy(k => k.Column).ThenBy(k => k.Row) : found.OrderBy(k => k.Row).ThenBy(k => k.Column);
            var hit = SearchDirection == XlSearchDirection.xlPrevious ? ordered.LastOrDefault() : ordered.FirstOrDefault();
            return hit.Row == 0 ? null : new Range(sheet, hit.Row, hit.Column, hit.Row, hit.Column);
        }

        /// <summary>Deletes the cells and moves those below up (rows, xlShiftUp) or those to the right left.</summary>
        public dynamic Delete(object Shift = null)
        {
            // With no Shift, a range of cells moves the cells below it up, while Excel picks the
            // direction from the range's shape.
            bool up = kind == Kind.Rows || WholeRows || !(Shift is XlDeleteShiftDirection d && d == XlDeleteShiftDirection.xlShiftToLeft);
            Clear();
            if (up) sheet.Shift(false, bottom + 1, -(bottom - top + 1), left, right);
            else sheet.Shift(true, right + 1, -(right - left + 1), top, bottom);
            return true;
        }

        /// <summary>Inserts empty cells here, moving these down (rows, xlShiftDown) or right.</summary>
        public dynamic Insert(object Shift = null, object CopyOrigin = null)
        {
            // With no Shift, a range of cells moves the cells down, while Excel picks the
            // direction from the range's shape. CopyOrigin is ignored.
            bool right = kind == Kind.Columns || WholeColumns
                || (Shift is Enum || Shift is int) && Convert.ToInt32(Shift) == (int)XlInsertShiftDirection.xlShiftToRight;
            if (right && !WholeRows) sheet.Shift(true, left, this.right - left + 1, top, bottom);
            else sheet.Shift(false, top, bottom - top + 1, left, this.right);
            return true;
        }

        /// <summary>Clears values, formulas, formats and merges.</summary>
        public dynamic Clear()
        {
            foreach (var key in sheet.cells.Keys.Where(k => k.Row >= top && k.Row <= bottom && k.Column >= left && k.Column <= right).ToList())
                sheet.cells.Remove(key);
            sheet.merged.RemoveAll(m => m.Top >= top && m.Bottom <= bottom && m.Left >= left && m.Right <= right);
            if (WholeColumns) for (int c = left; c <= right && c <= Worksheet.MaxColumn; c++) sheet.columnFormat.Remove(c);
            if (WholeRows) foreach (var r in sheet.rowFormat.Keys.Where(r => r >= top && r <= bottom).ToList()) sheet.rowFormat.Remove(r);
            sheet.Parent.Saved = false;
            return true;
        }

        public dynamic ClearFormats()
        {
            foreach (var format in Targets(false)) format.Clear();
            return true;
        }

        /// <summary>Fits the columns' width to their longest shown value (rows keep their height).</summary>
        public dynamic AutoFit()
        {
            if (kind == Kind.Rows) return true;
            for (int c = left; c <= right && c <= Worksheet.MaxColumn; c++)
            {
                int column = c;
                var lengths = sheet.cells.Where(x => x.Key.Column == column && x.Key.Row >= top && x.Key.Row <= bottom)
                    .Select(x => new Range(sheet, x.Key.Row, column, x.Key.Row, column).Text.Length).ToList();
                if (lengths.Count > 0) sheet.Format(sheet.columnFormat, c)["ColumnWidth"] = lengths.Max() + 1.0;
            }
            return true;
        }

        /// <summary>Selects the range: its sheet comes in front and raises SelectionChange.</summary>
        public dynamic Select()
        {
            // The stub brings the sheet in front first, where Excel fails to select a range on a
            // sheet that is not active.
            if (sheet.Parent.Worksheets.Active != sheet) sheet.Activate();
            sheet.OnSelectionChange(this);
            return true;
        }

        /// <summary>
        /// Always reselects the whole range, unlike Excel, where activating a cell inside the
        /// current selection keeps that selection.
        /// </summary>
        public dynamic Activate() => Select();

        /// <summary>Merges the range into one cell that keeps the first cell's value.</summary>
        public dynamic Merge(object Across = null)
        {
            // Across is ignored, so Across true still makes one cell of the whole range, where
            // Excel merges each row on its own.
            var first = sheet.Cell(top, left, false);
            Clear();
            if (first != null) sheet.cells[(top, left)] = first;
            sheet.merged.Add((top, left, bottom, right));
            return true;
        }

        /// <summary>Puts the filter buttons on the range's first row; no criteria are applied by the stand-in.</summary>
        public dynamic AutoFilter(object Field = null, object Criteria1 = null, XlAutoFilterOperator Operator = XlAutoFilterOperator.xlAnd,
            object Criteria2 = null, object VisibleDropDown = null)
        {
            sheet.AutoFilterRange = this;
            return true;
        }

        public IEnumerator GetEnumerator()
        {
            var (b, r) = Clip();
            if (kind == Kind.Rows)
                for (int i = top; i <= b; i++) yield return new Range(sheet, i, left, i, right, Kind.Rows);
            else if (kind == Kind.Columns)
                for (int j = left; j <= r; j++) yield return new Range(sheet, top, j, bottom, j, Kind.Columns);
            else
                foreach (var (i, j) in CellKeys()) yield return new Range(sheet, i, j, i, j);
        }
    }

    /// <summary>Range.Address[RowAbsolute, ColumnAbsolute, ReferenceStyle, External, RelativeTo]; alone, "$A$1".</summary>
    public class Address
    {
        private readonly Range range;
        internal Address(Range range) { this.range = range; }

        public string this[object RowAbsolute = null, object ColumnAbsolute = null, object ReferenceStyle = null, object External = null, object RelativeTo = null] =>
            range.get_Address(RowAbsolute, ColumnAbsolute, ReferenceStyle, External, RelativeTo);

        public static implicit operator string(Address address) => address.ToString();
        public override string ToString() => range.get_Address();
    }

    public class Font
    {
        private readonly Func<string, object> get;
        private readonly Action<string, object> set;
        internal Font(Func<string, object> get, Action<string, object> set) { this.get = get; this.set = set; }

        public dynamic Bold { get => get("Font.Bold") ?? false; set => set("Font.Bold", value); }
        public dynamic Italic { get => get("Font.Italic") ?? false; set => set("Font.Italic", value); }
        public dynamic Color { get => get("Font.Color") ?? 0.0; set => set("Font.Color", Interior.ToExcel(value)); }
        public dynamic Size { get => get("Font.Size") ?? 11.0; set => set("Font.Size", value); }
        public dynamic Name { get => get("Font.Name") ?? "Calibri"; set => set("Font.Name", value); }
    }

    public class Interior
    {
        private readonly Func<string, object> get;
        private readonly Action<string, object> set;
        internal Interior(Func<string, object> get, Action<string, object> set) { this.get = get; this.set = set; }

        /// <summary>The fill colour as Excel gives it: red + green * 256 + blue * 65536; white without fill.</summary>
        public dynamic Color { get => get("Interior.Color") ?? 16777215.0; set => set("Interior.Color", ToExcel(value)); }

        /// <summary>A System.Drawing colour or a number as Excel's colour number.</summary>
        internal static object ToExcel(object color) =>
            color is System.Drawing.Color c ? c.R + c.G * 256.0 + c.B * 65536.0 : color == null ? null : (object)Convert.ToDouble(color);
    }

    public class Borders
    {
        private readonly Func<string, object> get;
        private readonly Action<string, object> set;
        internal Borders(Func<string, object> get, Action<string, object> set) { this.get = get; this.set = set; }

        public dynamic Color { get => get("Borders.Color") ?? 0.0; set => set("Borders.Color", Interior.ToExcel(value)); }
        public dynamic LineStyle { get => get("Borders.LineStyle") ?? XlLineStyle.xlLineStyleNone; set => set("Borders.LineStyle", value); }
        public dynamic Weight { get => get("Borders.Weight") ?? XlBorderWeight.xlThin; set => set("Borders.Weight", value); }
    }

    /// <summary>A cell's data validation: a list or another rule with its formula.</summary>
    public class Validation
    {
        private readonly Range range;
        internal Validation(Range range) { this.range = range; }

        /// <summary>The rule's type; reading it where there is no rule fails, as in Excel.</summary>
        public int Type => range.Get("Validation.Type") is XlDVType t ? (int)t
            : throw new COMException("Application-defined or object-defined error", unchecked((int)0x800A03EC));
        public string Formula1 => range.Get("Validation.Formula1") as string;

        /// <summary>Adds the rule; a cell that already has one fails, as in Excel.</summary>
        public void Add(XlDVType Type, object AlertStyle = null, object Operator = null, object Formula1 = null, object Formula2 = null)
        {
            // AlertStyle, Operator and Formula2 are ignored, so a rule such as xlBetween keeps
            // only its first bound.
            if (range.Get("Validation.Type") != null)
                throw new COMException("Application-defined or object-defined error", unchecked((int)0x800A03EC));
            range.Set("Validation.Type", Type);
            range.Set("Validation.Formula1", Formula1 == System.Type.Missing ? null : Formula1 as string);
        }

        public void Delete()
        {
            range.Set("Validation.Type", null);
            range.Set("Validation.Formula1", null);
        }
    }
}
