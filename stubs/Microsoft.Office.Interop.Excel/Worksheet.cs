// Stand-in for Excel (Microsoft.Office.Interop.Excel): a worksheet kept in memory. Its cells hold
// a value (string, double, bool or null), a formula as text, and their formats as stored
// properties; whole columns and rows keep their own formats (width, hidden, ...). Pictures added
// to the sheet keep their position and image bytes. See Application.cs for the whole stand-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel
{
    public interface _Worksheet
    {
        Range Cells { get; }
    }

    internal class Cell
    {
        internal object Value;
        internal string Formula;
        internal readonly Dictionary<string, object> Format = new Dictionary<string, object>();
    }

    public class Worksheet : _Worksheet
    {
        internal const int MaxRow = 1048576, MaxColumn = 16384;
        internal readonly Dictionary<(int Row, int Column), Cell> cells = new Dictionary<(int, int), Cell>();
        internal readonly Dictionary<int, Dictionary<string, object>> columnFormat = new Dictionary<int, Dictionary<string, object>>();
        internal readonly Dictionary<int, Dictionary<string, object>> rowFormat = new Dictionary<int, Dictionary<string, object>>();
        /// <summary>Merged areas: top, left, bottom, right.</summary>
        internal readonly List<(int Top, int Left, int Bottom, int Right)> merged = new List<(int, int, int, int)>();
        private string protectPassword;
        private string name;

        internal Worksheet(Workbook wb, string name)
        {
            Parent = wb;
            this.name = name;
            Shapes = new Shapes(this);
        }

        public Workbook Parent { get; }
        public Application Application => Parent.Application;
        public int Index => Parent.Worksheets.List.IndexOf(this) + 1;
        public XlSheetVisibility Visible { get; set; } = XlSheetVisibility.xlSheetVisible;
        public bool EnableOutlining { get; set; }
        public bool EnableAutoFilter { get; set; }
        public bool ProtectContents { get; private set; }
        public Shapes Shapes { get; }
        /// <summary>The range that Range.AutoFilter put the filter buttons on.</summary>
        internal Range AutoFilterRange { get; set; }

        /// <summary>A sheet name is unique in its workbook, 1 to 31 characters, none of \ / ? * [ ] :, as Excel requires.</summary>
        public string Name
        {
            get => name;
            set
            {
                if (string.IsNullOrEmpty(value) || value.Length > 31 || value.IndexOfAny(@"\/?*[]:".ToCharArray()) >= 0
                    || Parent.Worksheets.List.Any(s => s != this && string.Equals(s.name, value, StringComparison.OrdinalIgnoreCase)))
                    throw new System.Runtime.InteropServices.COMException("You typed an invalid name for a sheet, or one already taken.", unchecked((int)0x800A03EC));
                name = value;
                Parent.Saved = false;
            }
        }

        public Range Cells => new Range(this, 1, 1, MaxRow, MaxColumn);
        public Range Rows => new Range(this, 1, 1, MaxRow, MaxColumn, Range.Kind.Rows);
        public Range Columns => new Range(this, 1, 1, MaxRow, MaxColumn, Range.Kind.Columns);
        /// <summary>Worksheet.Range["A1:B2"]: the sheet's range, whose indexer takes an address.</summary>
        public Range Range => Cells;

        /// <summary>From the first to the last cell holding a value or formula; A1 on an empty sheet.</summary>
        public Range UsedRange
        {
            get
            {
                var used = cells.Where(c => c.Value.Value != null || c.Value.Formula != null).Select(c => c.Key).ToList();
                if (used.Count == 0) return new Range(this, 1, 1, 1, 1);
                return new Range(this, used.Min(k => k.Row), used.Min(k => k.Column), used.Max(k => k.Row), used.Max(k => k.Column));
            }
        }

        /// <summary>get_Range("A1"), get_Range("A1:B2") or get_Range(cell1, cell2).</summary>
        public Range get_Range(object Cell1, object Cell2 = null)
        {
            Range first = Cell1 as Range ?? Cells[(string)Cell1];
            if (Cell2 == null || Cell2 == Type.Missing) return first;
            Range last = Cell2 as Range ?? Cells[(string)Cell2];
            return new Range(this, Math.Min(first.Row, last.Row), Math.Min(first.Column, last.Column),
                Math.Max(first.bottom, last.bottom), Math.Max(first.right, last.right));
        }

        /// <summary>Brings the sheet in front and raises the application's SheetActivate.</summary>
        public void Activate()
        {
            Parent.Worksheets.Active = this;
            Application.OnSheetActivate(this);
        }

        public void Select(object Replace = null) => Activate();

        public void Delete() => Parent.Worksheets.Remove(this);

        public void Protect(object Password = null, object DrawingObjects = null, object Contents = null, object Scenarios = null,
            object UserInterfaceOnly = null, object AllowFormattingCells = null, object AllowFormattingColumns = null,
            object AllowFormattingRows = null, object AllowInsertingColumns = null, object AllowInsertingRows = null,
            object AllowInsertingHyperlinks = null, object AllowDeletingColumns = null, object AllowDeletingRows = null,
            object AllowSorting = null, object AllowFiltering = null, object AllowUsingPivotTables = null)
        {
            protectPassword = Password as string ?? "";
            ProtectContents = true;
        }

        public void Unprotect(object Password = null)
        {
            Protection.Check(ProtectContents, protectPassword, Password);
            ProtectContents = false;
        }

        public event DocEvents_ChangeEventHandler Change;
        public event DocEvents_SelectionChangeEventHandler SelectionChange;

        internal void OnChange(Range target)
        {
            Parent.Saved = false;
            if (Application.EnableEvents) Change?.Invoke(target);
        }

        internal void OnSelectionChange(Range target)
        {
            Application.Selection = target;
            if (Application.EnableEvents) SelectionChange?.Invoke(target);
        }

        internal Cell Cell(int row, int column, bool create)
        {
            if (!cells.TryGetValue((row, column), out Cell cell) && create)
                cells[(row, column)] = cell = new Cell();
            return cell;
        }

        internal Dictionary<string, object> Format(Dictionary<int, Dictionary<string, object>> formats, int index)
        {
            if (!formats.TryGetValue(index, out var format))
                formats[index] = format = new Dictionary<string, object>();
            return format;
        }

        /// <summary>
        /// Moves the cells of rows from..MaxRow (columns low..high) by count rows, or with byColumns
        /// the cells of columns from..MaxColumn (rows low..high) by count columns; whole rows or
        /// columns take their formats along. Deleting clears the deleted cells first.
        /// </summary>
        internal void Shift(bool byColumns, int from, int count, int low, int high)
        {
            var moved = cells.Where(c => (byColumns ? c.Key.Column : c.Key.Row) >= from
                && (byColumns ? c.Key.Row : c.Key.Column) >= low && (byColumns ? c.Key.Row : c.Key.Column) <= high).ToList();
            foreach (var c in moved) cells.Remove(c.Key);
            foreach (var c in moved)
                cells[byColumns ? (c.Key.Row, c.Key.Column + count) : (c.Key.Row + count, c.Key.Column)] = c.Value;
            // References to moved cells follow them, as in Excel.
            foreach (var cell in cells.Values.Where(c => c.Formula != null))
                cell.Formula = System.Text.RegularExpressions.Regex.Replace(cell.Formula, @"(\$?)([A-Z]{1,3})(\$?)([0-9]+)\b", m =>
                {
                    int row = int.Parse(m.Groups[4].Value), column = Range.ColumnNumber(m.Groups[2].Value);
                    if ((byColumns ? column : row) < from || (byColumns ? row : column) < low || (byColumns ? row : column) > high) return m.Value;
                    return m.Groups[1].Value + Range.ColumnLetters(byColumns ? column + count : column) + m.Groups[3].Value + (byColumns ? row : row + count);
                });
            if (low != 1 || high != (byColumns ? MaxRow : MaxColumn)) return;
            var formats = byColumns ? columnFormat : rowFormat;
            var shifted = formats.Where(f => f.Key >= from).ToList();
            foreach (var f in shifted) formats.Remove(f.Key);
            foreach (var f in shifted) formats[f.Key + count] = f.Value;
        }
    }

    public class Shapes : IEnumerable
    {
        private readonly Worksheet sheet;
        internal readonly List<Shape> List = new List<Shape>();

        internal Shapes(Worksheet sheet) { this.sheet = sheet; }

        public int Count => List.Count;
        public Shape Item(object Index) => Index is string name ? List.First(s => s.Name == name) : List[Convert.ToInt32(Index) - 1];

        /// <summary>
        /// Adds the picture in the file at Left, Top (points). Saved with the workbook, its bytes are
        /// read now, so the file may go; a width or height of -1 keeps the image's own size.
        /// </summary>
        public Shape AddPicture(string Filename, MsoTriState LinkToFile, MsoTriState SaveWithDocument, float Left, float Top, float Width = -1, float Height = -1)
        {
            byte[] image = File.ReadAllBytes(Filename);
            if (Width < 0 || Height < 0)
            {
                using (var stream = new MemoryStream(image))
                using (var picture = System.Drawing.Image.FromStream(stream))
                {
                    Width = Width < 0 ? picture.Width * 72f / picture.HorizontalResolution : Width;
                    Height = Height < 0 ? picture.Height * 72f / picture.VerticalResolution : Height;
                }
            }
            var shape = new Shape(this, "Picture " + (List.Count + 1), image) { Left = Left, Top = Top, Width = Width, Height = Height };
            List.Add(shape);
            sheet.Parent.Saved = false;
            return shape;
        }

        public IEnumerator GetEnumerator() => List.ToList().GetEnumerator();
    }

    public class Shape
    {
        private readonly Shapes owner;

        internal Shape(Shapes owner, string name, byte[] image)
        {
            this.owner = owner;
            Name = name;
            Image = image;
            Fill = new FillFormat();
        }

        public string Name { get; set; }
        public float Left { get; set; }
        public float Top { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
        /// <summary>The picture's image file, as added.</summary>
        public byte[] Image { get; }
        public FillFormat Fill { get; }
        public void Delete() => owner.List.Remove(this);
    }

    public class FillFormat
    {
        public ColorFormat BackColor { get; } = new ColorFormat();
        public ColorFormat ForeColor { get; } = new ColorFormat();
    }

    public class ColorFormat
    {
        public int RGB { get; set; }
    }
}
