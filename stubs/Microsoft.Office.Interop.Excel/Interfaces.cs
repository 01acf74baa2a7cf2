// Stand-in for Excel's automation library (Microsoft.Office.Interop.Excel): the interfaces of the
// application, workbooks, worksheets, ranges and shapes that the suite's code calls, declared as
// the type library declares them (variant members answer dynamic, as embedded interop types do).
// Declarations only, so far: the Excel host that implements them is not part of this stand-in yet.
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>"new Application()" starts Excel, as the type library's co-class does.</summary>
    [ComImport, Guid("000208D5-0000-0000-C000-000000000046"), CoClass(typeof(ApplicationClass))]
    public interface Application : _Application
    {
        bool Visible { get; set; }
        int Hwnd { get; }
        Workbooks Workbooks { get; }
        XlFileFormat DefaultSaveFormat { get; set; }
    }

    /// <summary>Starting Excel: it is not part of this stand-in yet, so it fails as on a machine without Excel.</summary>
    public class ApplicationClass
    {
        public ApplicationClass() =>
            throw new COMException("Class not registered: Excel is not available in this stand-in.", unchecked((int)0x80040154));
    }

    public interface Workbooks
    {
        Workbook Add(object Template = null);
    }

    public interface Sheets
    {
        dynamic Add(object Before = null, object After = null, object Count = null, object Type = null);
    }

    public interface Workbook : _Workbook
    {
        Styles Styles { get; }
        Sheets Worksheets { get; }
        dynamic ActiveSheet { get; }
        void Protect(object Password = null, object Structure = null, object Windows = null);
        void Unprotect(object Password = null);
    }

    public interface Styles
    {
        Style this[object Index] { get; }
    }

    public interface Style
    {
        string Name { get; }
    }

    public interface Worksheet : _Worksheet
    {
        string Name { get; set; }
        Application Application { get; }
        XlSheetVisibility Visible { get; set; }
        bool EnableOutlining { get; set; }
        bool EnableAutoFilter { get; set; }
        Range Cells { get; }
        Range Rows { get; }
        Range Columns { get; }
        Range UsedRange { get; }
        /// <summary>Worksheet.Range["A1:B2"]: the range indexer takes the address.</summary>
        Range Range { get; }
        Shapes Shapes { get; }
        Range get_Range(object Cell1, object Cell2 = null);
        void Activate();
        void Unprotect(object Password = null);
    }

    // The type library's underscored interfaces: the members the import's abort and write-back call.
    public interface _Application
    {
        void Quit();
    }

    public interface _Workbook
    {
        void Save();
        void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null);
    }

    public interface _Worksheet
    {
        Range Cells { get; }
    }

    public interface Range
    {
        /// <summary>Cells[row, column], Rows[n], Columns[n] and Range["A1:B2"].</summary>
        dynamic this[object RowIndex, object ColumnIndex = null] { get; set; }
        dynamic Value { get; set; }
        dynamic Value2 { get; set; }
        dynamic Style { get; set; }
        dynamic NumberFormat { get; set; }
        dynamic HorizontalAlignment { get; set; }
        dynamic VerticalAlignment { get; set; }
        dynamic WrapText { get; set; }
        dynamic ColumnWidth { get; set; }
        dynamic Hidden { get; set; }
        dynamic Orientation { get; set; }
        int Row { get; }
        int Column { get; }
        Font Font { get; }
        Borders Borders { get; }
        Validation Validation { get; }
        Range EntireColumn { get; }
        Range EntireRow { get; }
        dynamic AutoFit();
        dynamic Merge(object Across = null);
        dynamic ClearFormats();
        dynamic AutoFilter(object Field, object Criteria1, XlAutoFilterOperator Operator, object Criteria2, object VisibleDropDown);
        Range Find(object What, object After, object LookIn, object LookAt, object SearchOrder, XlSearchDirection SearchDirection, object MatchCase, object MatchByte, object SearchFormat);
    }

    public interface Font
    {
        dynamic Bold { get; set; }
        dynamic Color { get; set; }
    }

    public interface Borders
    {
        dynamic Color { get; set; }
        dynamic LineStyle { get; set; }
        dynamic Weight { get; set; }
    }

    public interface Validation
    {
        void Add(XlDVType Type, object AlertStyle = null, object Operator = null, object Formula1 = null, object Formula2 = null);
        void Delete();
    }

    public interface Shapes : IEnumerable
    {
        Shape AddPicture(string Filename, MsoTriState LinkToFile, MsoTriState SaveWithDocument, float Left, float Top, float Width = -1, float Height = -1);
    }

    public interface Shape
    {
        string Name { get; set; }
        FillFormat Fill { get; }
        void Delete();
    }

    public interface FillFormat
    {
        ColorFormat BackColor { get; }
    }

    public interface ColorFormat
    {
        int RGB { get; set; }
    }
}
