// Stand-in for Excel (Microsoft.Office.Interop.Excel): the application, its workbooks and their
// sheets, kept in memory. Workbooks.Open and Workbook.Save/SaveAs read and write .xlsx files
// through ClosedXML (Xlsx.cs). Nothing is drawn and there is no window: when the application is
// made visible, each open workbook is written as an .xlsx file into the temp folder and that path
// is printed ("Excel stand-in shows <path>") and kept in Application.LastShown.
// Events are raised as Excel raises them, while EnableEvents is true: WorkbookOpen by
// Workbooks.Open, SheetActivate by Worksheet.Activate and Worksheets.Add, a sheet's Change when a value or formula is set through a range, and its
// SelectionChange by Range.Select.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    public interface _Application { }
    public interface _Workbook { }

    /// <summary>"new Application()" starts the stand-in Excel, hidden and with no workbook.</summary>
    public class Application : _Application
    {
        private bool visible;

        public Application() { Workbooks = new Workbooks(this); }

        public Workbooks Workbooks { get; }
        public XlFileFormat DefaultSaveFormat { get; set; } = XlFileFormat.xlOpenXMLWorkbook;
        public bool EnableEvents { get; set; } = true;
        public XlMousePointer Cursor { get; set; } = XlMousePointer.xlDefault;
        /// <summary>No window exists, so there is no window handle.</summary>
        public int Hwnd => 0;
        public Workbook ActiveWorkbook => Workbooks.Active;
        public dynamic ActiveSheet => ActiveWorkbook?.ActiveSheet;
        /// <summary>The range last selected with Range.Select.</summary>
        public dynamic Selection { get; internal set; }

        /// <summary>The file the stand-in last wrote to show a workbook (see the top of this file).</summary>
        public static string LastShown { get; private set; }

        public bool Visible
        {
            get => visible;
            set
            {
                visible = value;
                if (!value) return;
                foreach (Workbook wb in Workbooks.ToList())
                {
                    string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), wb.Name + "-" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".xlsx");
                    Xlsx.Save(wb, file);
                    LastShown = file;
                    Console.WriteLine("Excel stand-in shows " + file);
                }
            }
        }

        public event AppEvents_WorkbookOpenEventHandler WorkbookOpen;
        public event AppEvents_SheetActivateEventHandler SheetActivate;

        internal void OnWorkbookOpen(Workbook wb) { if (EnableEvents) WorkbookOpen?.Invoke(wb); }
        internal void OnSheetActivate(Worksheet sheet) { if (EnableEvents) SheetActivate?.Invoke(sheet); }

        /// <summary>Closes every workbook without saving.</summary>
        public void Quit()
        {
            foreach (Workbook wb in Workbooks.ToList()) Workbooks.Remove(wb);
        }
    }

    public class Workbooks : IEnumerable<Workbook>
    {
        private readonly List<Workbook> books = new List<Workbook>();
        private int created;

        internal Workbooks(Application app) { Application = app; }

        public Application Application { get; }
        public int Count => books.Count;
        internal Workbook Active { get; private set; }

        /// <summary>Workbooks[1] or Workbooks["Book1"].</summary>
        public Workbook this[object Index] =>
            Index is string name ? books.FirstOrDefault(b => b.Name == name) : books[Convert.ToInt32(Index) - 1];

        /// <summary>A new workbook with one empty sheet, in front.</summary>
        public Workbook Add(object Template = null)
        {
            var wb = new Workbook(Application, "Book" + ++created);
            wb.Worksheets.Add();
            wb.Saved = true;
            return Open(wb);
        }

        /// <summary>Reads the .xlsx file into a workbook in front and raises WorkbookOpen.</summary>
        public Workbook Open(string Filename, object UpdateLinks = null, object ReadOnly = null, object Format = null, object Password = null,
            object WriteResPassword = null, object IgnoreReadOnlyRecommended = null, object Origin = null, object Delimiter = null,
            object Editable = null, object Notify = null, object Converter = null, object AddToMru = null, object Local = null, object CorruptLoad = null)
        {
            string full = System.IO.Path.GetFullPath(Filename);
            var wb = new Workbook(Application, System.IO.Path.GetFileName(full)) { FullName = full };
            Xlsx.Load(wb, full);
            wb.Saved = true;
            Open(wb);
            Application.OnWorkbookOpen(wb);
            return wb;
        }

        private Workbook Open(Workbook wb)
        {
            books.Add(wb);
            Active = wb;
            return wb;
        }

        internal void Activate(Workbook wb) => Active = wb;

        internal void Remove(Workbook wb)
        {
            books.Remove(wb);
            if (Active == wb) Active = books.LastOrDefault();
        }

        public IEnumerator<Workbook> GetEnumerator() => books.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Workbook : _Workbook
    {
        private string protectPassword;

        internal Workbook(Application app, string name)
        {
            Application = app;
            Name = name;
            FullName = name;
            Worksheets = new Sheets(this);
            Styles = new Styles();
        }

        public Application Application { get; }
        public dynamic Parent => Application;
        public string Name { get; private set; }
        /// <summary>The file's full path; only the name while the workbook was never saved.</summary>
        public string FullName { get; internal set; }
        /// <summary>The file's folder, "" while the workbook was never saved.</summary>
        public string Path => System.IO.Path.GetDirectoryName(FullName) ?? "";
        public bool Saved { get; set; }
        public Sheets Worksheets { get; }
        public Sheets Sheets => Worksheets;
        public Styles Styles { get; }
        public dynamic ActiveSheet => Worksheets.Active;
        public bool ProtectStructure { get; private set; }
        public bool ProtectWindows { get; private set; }

        public void Activate() => Application.Workbooks.Activate(this);

        public void Protect(object Password = null, object Structure = null, object Windows = null)
        {
            protectPassword = Password as string ?? "";
            ProtectStructure = Structure as bool? ?? true;
            ProtectWindows = Windows as bool? ?? false;
        }

        /// <summary>Lifts the protection; a wrong password fails as in Excel.</summary>
        public void Unprotect(object Password = null)
        {
            Protection.Check(ProtectStructure || ProtectWindows, protectPassword, Password);
            ProtectStructure = ProtectWindows = false;
        }

        /// <summary>Saves to FullName; a workbook never saved goes to the documents folder as Name.xlsx.</summary>
        public void Save()
        {
            if (Path == "")
                SaveAs(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), Name + ".xlsx"));
            else
                SaveAs(FullName);
        }

        public void SaveAs(object Filename = null, object FileFormat = null, object Password = null, object WriteResPassword = null,
            object ReadOnlyRecommended = null, object CreateBackup = null, object AccessMode = null, object ConflictResolution = null,
            object AddToMru = null, object TextCodepage = null, object TextVisualLayout = null, object Local = null)
        {
            string full = System.IO.Path.GetFullPath((string)Filename);
            Xlsx.Save(this, full);
            FullName = full;
            Name = System.IO.Path.GetFileName(full);
            Saved = true;
        }

        /// <summary>Saves when asked, and closes.</summary>
        public void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null)
        {
            if (SaveChanges is bool save && save)
            {
                if (Filename is string name) SaveAs(name); else Save();
            }
            Application.Workbooks.Remove(this);
        }
    }

    /// <summary>The sheets of a workbook, in tab order.</summary>
    public class Sheets : IEnumerable
    {
        private readonly List<Worksheet> sheets = new List<Worksheet>();
        private int created;

        internal Sheets(Workbook wb) { Parent = wb; }

        public Workbook Parent { get; }
        public int Count => sheets.Count;
        internal Worksheet Active { get; set; }
        internal List<Worksheet> List => sheets;

        /// <summary>Sheets[1] or Sheets["Sheet1"]; a missing name fails as in Excel.</summary>
        public dynamic this[object Index]
        {
            get
            {
                if (Index is string name)
                    return sheets.FirstOrDefault(s => s.Name == name) ?? throw new COMException("Subscript out of range", unchecked((int)0x8002000B));
                int i = Convert.ToInt32(Index);
                if (i < 1 || i > sheets.Count) throw new COMException("Subscript out of range", unchecked((int)0x8002000B));
                return sheets[i - 1];
            }
        }

        /// <summary>
        /// Adds Count new sheets before the Before sheet, after the After sheet, or else before the
        /// active sheet; the last one added becomes the active sheet and is returned.
        /// </summary>
        public dynamic Add(object Before = null, object After = null, object Count = null, object Type = null)
        {
            if (Parent.ProtectStructure)
                throw new COMException("The workbook is protected.", unchecked((int)0x800A03EC));
            int at = Before is Worksheet b ? sheets.IndexOf(b)
                : After is Worksheet a ? sheets.IndexOf(a) + 1
                : Active == null ? 0 : sheets.IndexOf(Active);
            Worksheet sheet = null;
            for (int n = Count == null ? 1 : Convert.ToInt32(Count); n > 0; n--)
            {
                sheet = new Worksheet(Parent, "Sheet" + ++created);
                sheets.Insert(at, sheet);
            }
            Parent.Saved = false;
            sheet.Activate();
            return sheet;
        }

        internal Worksheet Load(string name)
        {
            var sheet = new Worksheet(Parent, name);
            sheets.Add(sheet);
            created++;
            if (Active == null) Active = sheet;
            return sheet;
        }

        internal void Remove(Worksheet sheet)
        {
            sheets.Remove(sheet);
            if (Active == sheet) Active = sheets.FirstOrDefault();
        }

        public IEnumerator GetEnumerator() => sheets.ToList().GetEnumerator();
    }

    /// <summary>Workbook.Styles: a built-in style per index (created when first asked for), "Normal", and added styles.</summary>
    public class Styles : IEnumerable
    {
        private readonly Dictionary<string, Style> byName = new Dictionary<string, Style>();
        private readonly Dictionary<int, Style> byIndex = new Dictionary<int, Style>();

        public int Count => byName.Count;

        public Style this[object Index]
        {
            get
            {
                if (Index is string name)
                    return byName.TryGetValue(name, out Style s) ? s
                        : name == "Normal" ? Add(name) : throw new COMException("Subscript out of range", unchecked((int)0x8002000B));
                int i = Convert.ToInt32(Index);
                if (!byIndex.TryGetValue(i, out Style style))
                {
                    // Each built-in style has its own fill colour, so cells of different styles
                    // can be told apart by their fill, as in Excel.
                    style = Add("Style " + i);
                    style.Interior.Color = (double)((i * 0x3F1B57) & 0xFFFFFF);
                    byIndex[i] = style;
                }
                return style;
            }
        }

        public Style Add(string Name, object BasedOn = null)
        {
            var style = new Style(Name);
            byName[Name] = style;
            return style;
        }

        public IEnumerator GetEnumerator() => byName.Values.GetEnumerator();
    }

    /// <summary>A named style: applying it to a range gives the range its font and fill.</summary>
    public class Style
    {
        internal readonly Dictionary<string, object> Format = new Dictionary<string, object>();

        internal Style(string name)
        {
            Name = name;
            Interior = new Interior(k => Format.TryGetValue(k, out object v) ? v : null, (k, v) => Format[k] = v);
            Font = new Font(k => Format.TryGetValue(k, out object v) ? v : null, (k, v) => Format[k] = v);
        }

        public string Name { get; }
        public Interior Interior { get; }
        public Font Font { get; }
        public override string ToString() => Name;
    }

    internal static class Protection
    {
        /// <summary>
        /// Unprotecting with a password other than the one protected with fails, as in Excel. Where
        /// Excel would ask for the password (none given), the stand-in has no dialog and lets it pass.
        /// </summary>
        internal static void Check(bool isProtected, string password, object given)
        {
            if (isProtected && !string.IsNullOrEmpty(password) && given is string text && text != password)
                throw new COMException("The password you supplied is not correct.", unchecked((int)0x800A03EC));
        }
    }
}
