// Stand-in for Visio's automation library (Microsoft.Office.Interop.Visio): a document read from
// a .vsdx package (zip of XML parts) with its pages, masters, colours and fonts. No drawing is
// rendered; Save writes the changed cells of the pages back into the file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.Visio
{
    public class Document
    {
        internal readonly List<Master> MasterList = new List<Master>();
        internal readonly Dictionary<int, StyleRec> Styles = new Dictionary<int, StyleRec>();
        /// <summary>The parts holding the pages and their shapes, by part name, written back by Save.</summary>
        internal readonly Dictionary<string, XDocument> Parts = new Dictionary<string, XDocument>();

        internal Document(Application app, string path)
        {
            Application = app;
            FullName = Path.GetFullPath(path);
            Name = Path.GetFileName(FullName);
            Colors = new Colors();
            Fonts = new Fonts();
            if (!File.Exists(FullName))
                throw new COMException("File not found: " + path, unchecked((int)0x86DB03EC));
            try
            {
                using (var zip = new ZipArchive(File.OpenRead(FullName), ZipArchiveMode.Read))
                    Load(new Package(zip));
            }
            catch (InvalidDataException e)
            {
                throw new COMException("This stand-in reads only .vsdx drawings: " + e.Message, unchecked((int)0x86DB03EC));
            }
        }

        public Application Application { get; }
        public string Name { get; }
        public string FullName { get; }
        /// <summary>The template the drawing was made from (docProps/app.xml), as a Windows path.</summary>
        public string Template { get; private set; } = "";
        public bool Saved { get; set; } = true;
        public Pages Pages { get; private set; }
        public Masters Masters { get; private set; }
        public Colors Colors { get; }
        public Fonts Fonts { get; }

        /// <summary>
        /// In this stub, Close only removes the document from the application's list of open
        /// documents and releases nothing else, unlike Visio, which closes the document and its
        /// windows.
        /// </summary>
        public void Close() => Application.Open.Remove(this);

        /// <summary>Writes the pages' parts (with the cells set through the automation) back into the file.</summary>
        public void Save()
        {
            // Only the entries in Parts are rewritten, which are the pages part and each page's
            // content part. Colours and fonts added in memory through Colors.IndexOf or Fonts.IdOf
            // are not stored, and neither is any change to masters. Visio's Save, by contrast,
            // stores the whole document.
            using (var zip = new ZipArchive(File.Open(FullName, FileMode.Open, FileAccess.ReadWrite), ZipArchiveMode.Update))
                foreach (var part in Parts)
                {
                    zip.GetEntry(part.Key)?.Delete();
                    using (var s = zip.CreateEntry(part.Key).Open())
                        part.Value.Save(s, SaveOptions.DisableFormatting);
                }
            Saved = true;
        }

        private void Load(Package pkg)
        {
            var root = pkg.Rels("");
            string docPart = root.Values.FirstOrDefault(r => r.Type.EndsWith("/document"))?.Target ?? "visio/document.xml";
            string appPart = root.Values.FirstOrDefault(r => r.Type.EndsWith("/extended-properties"))?.Target ?? "docProps/app.xml";

            var app = pkg.Xml(appPart);
            var tpl = app?.Root.Elements().FirstOrDefault(e => e.Name.LocalName == "Template");
            if (tpl != null) Template = tpl.Value.Replace('/', '\\');

            var doc = pkg.Xml(docPart)?.Root ?? throw new COMException("No Visio document part in " + Name);
            foreach (var c in X.Kids(X.Kid(doc, "Colors"), "ColorEntry"))
                Colors.Add(X.Attr(c, "RGB"));
            foreach (var f in X.Kids(X.Kid(doc, "FaceNames"), "FaceName"))
                Fonts.Add(X.Int(f, "ID", Fonts.Count), X.Attr(f, "Name") ?? X.Attr(f, "NameU"));
            if (Fonts.Count == 0) Fonts.Add(0, "Calibri");
            foreach (var s in X.Kids(X.Kid(doc, "StyleSheets"), "StyleSheet"))
                Styles[X.Int(s, "ID", 0)] = new StyleRec(s);

            var docRels = pkg.Rels(docPart);
            var mastersRel = docRels.Values.FirstOrDefault(r => r.Type.EndsWith("/masters"));
            if (mastersRel != null)
            {
                var mx = pkg.Xml(mastersRel.Target).Root;
                var rels = pkg.Rels(mastersRel.Target);
                foreach (var m in X.Kids(mx, "Master"))
                {
                    var master = new Master(X.Int(m, "ID", 0), X.Attr(m, "Name") ?? X.Attr(m, "NameU"), X.Attr(m, "NameU") ?? X.Attr(m, "Name"));
                    var rel = X.Kid(m, "Rel");
                    Rel target;
                    if (rel != null && rels.TryGetValue(X.RelId(rel), out target))
                        foreach (var sx in X.Kids(X.Kid(pkg.Xml(target.Target)?.Root, "Shapes"), "Shape"))
                            master.Top.Add(new Shape(this, null, null, sx));
                    MasterList.Add(master);
                }
            }
            Masters = new Masters(MasterList);

            var pages = new List<Page>();
            var pagesRel = docRels.Values.FirstOrDefault(r => r.Type.EndsWith("/pages"));
            if (pagesRel != null)
            {
                var px = pkg.Xml(pagesRel.Target).Root;
                Parts[pagesRel.Target] = px.Document;
                var rels = pkg.Rels(pagesRel.Target);
                foreach (var p in X.Kids(px, "Page"))
                {
                    var rel = X.Kid(p, "Rel");
                    Rel target;
                    XElement content = null;
                    if (rel != null && rels.TryGetValue(X.RelId(rel), out target))
                    {
                        content = pkg.Xml(target.Target)?.Root;
                        if (content != null) Parts[target.Target] = content.Document;
                    }
                    pages.Add(new Page(this, p, content));
                }
            }
            Pages = new Pages(pages);
        }

        internal Master MasterByID(int id) => MasterList.FirstOrDefault(m => m.ID == id);
    }

    public class Pages : IEnumerable
    {
        private readonly List<Page> list;
        internal Pages(List<Page> list) { this.list = list; }
        public short Count => (short)list.Count;
        public IEnumerator GetEnumerator() => list.ToArray().GetEnumerator();
    }

    public class Page
    {
        internal readonly Document Doc;
        internal readonly Dictionary<int, Shape> ById = new Dictionary<int, Shape>();
        internal readonly List<ConnectRec> ConnectList = new List<ConnectRec>();

        internal Page(Document doc, XElement page, XElement content)
        {
            Doc = doc;
            Name = X.Attr(page, "Name") ?? X.Attr(page, "NameU") ?? "";
            NameU = X.Attr(page, "NameU") ?? Name;
            Background = (short)(X.Attr(page, "Background") == "1" ? 1 : 0);
            var sheet = X.Kid(page, "PageSheet");
            if (sheet == null) page.AddFirst(sheet = new XElement(page.Name.Namespace + "PageSheet"));
            PageSheet = new Shape(doc, this, sheet);
            var list = new List<Shape>();
            foreach (var sx in X.Kids(X.Kid(content, "Shapes"), "Shape"))
                list.Add(new Shape(doc, this, null, sx));
            Shapes = new Shapes(this, list);
            foreach (var c in X.Kids(X.Kid(content, "Connects"), "Connect"))
                ConnectList.Add(new ConnectRec
                {
                    FromSheet = X.Int(c, "FromSheet", 0), FromCell = X.Attr(c, "FromCell") ?? "",
                    ToSheet = X.Int(c, "ToSheet", 0)
                });
        }

        public string Name { get; }
        public string NameU { get; }
        /// <summary>Non-zero for a background page.</summary>
        public short Background { get; }
        public Shape PageSheet { get; }
        public Shapes Shapes { get; }

        internal Shape FindById(int id)
        {
            Shape s;
            return ById.TryGetValue(id, out s) ? s : null;
        }
    }

    internal sealed class ConnectRec
    {
        public int FromSheet, ToSheet;
        public string FromCell;
    }

    public class Master
    {
        internal readonly int ID;
        internal readonly List<Shape> Top = new List<Shape>();

        internal Master(int id, string name, string nameU)
        {
            ID = id;
            Name = name ?? "";
            NameU = nameU ?? "";
        }

        public string Name { get; }
        public string NameU { get; }

        internal Shape TopShape => Top.Count > 0 ? Top[0] : null;
        internal Shape FindShape(int id) => Shape.FindDeep(Top, id);
    }

    public class Masters
    {
        private readonly List<Master> list;
        internal Masters(List<Master> list) { this.list = list; }

        /// <summary>By 1-based position, or by name (local or universal).</summary>
        public Master this[object index]
        {
            get
            {
                var s = index as string;
                Master m = s != null
                    ? list.FirstOrDefault(x => string.Equals(x.Name, s, StringComparison.OrdinalIgnoreCase) || string.Equals(x.NameU, s, StringComparison.OrdinalIgnoreCase))
                    : (Convert.ToInt32(index) >= 1 && Convert.ToInt32(index) <= list.Count ? list[Convert.ToInt32(index) - 1] : null);
                return m ?? throw new COMException("Object name not found: master " + index, unchecked((int)0x86DB0BB8));
            }
        }

        public void GetNames(out Array NameArray) => NameArray = list.Select(m => m.Name).ToArray();
    }

    public class Colors
    {
        // Visio's default 24-colour palette; entries from the drawing and new RGB values follow.
        private static readonly string[] Palette =
        {
            "#000000", "#FFFFFF", "#FF0000", "#00FF00", "#0000FF", "#FFFF00", "#FF00FF", "#00FFFF",
            "#800000", "#008000", "#000080", "#808000", "#800080", "#008080", "#C0C0C0", "#808080",
            "#E6E6E6", "#CDCDCD", "#B3B3B3", "#9A9A9A", "#808080", "#666666", "#4D4D4D", "#333333"
        };

        private readonly List<Color> list = new List<Color>();

        internal Colors() { foreach (var p in Palette) Add(p); }

        public short Count => (short)list.Count;
        public Color this[int index] =>
            index >= 0 && index < list.Count ? list[index] : throw new COMException("Invalid colour index " + index, unchecked((int)0x86DB0BB8));

        internal void Add(string rgb) => list.Add(new Color(rgb));

        /// <summary>The palette index of a "#RRGGBB" value; a colour not in the palette is appended, as Visio does.</summary>
        internal int IndexOf(string rgb)
        {
            var c = new Color(rgb);
            int i = list.FindIndex(x => x.PaletteEntry == c.PaletteEntry);
            if (i >= 0) return i;
            list.Add(c);
            return list.Count - 1;
        }
    }

    public class Color
    {
        internal Color(string rgb)
        {
            int v = 0;
            if (rgb != null && rgb.StartsWith("#") && rgb.Length >= 7)
                int.TryParse(rgb.Substring(1, 6), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out v);
            Red = (short)((v >> 16) & 0xFF);
            Green = (short)((v >> 8) & 0xFF);
            Blue = (short)(v & 0xFF);
        }

        public short Red { get; }
        public short Green { get; }
        public short Blue { get; }
        /// <summary>The colour as a COLORREF (0x00BBGGRR).</summary>
        public int PaletteEntry => (int)Red | ((int)Green << 8) | ((int)Blue << 16);
    }

    public class Fonts
    {
        private readonly List<Font> list = new List<Font>();
        internal Fonts() { }

        internal int Count => list.Count;
        internal void Add(int id, string name) => list.Add(new Font(id, name ?? ""));

        /// <summary>The font's ID for a Font cell value: a number, a face name (added when new) or "Themed".</summary>
        internal int IdOf(string value)
        {
            int id;
            if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out id)) return id;
            if (string.IsNullOrEmpty(value) || value == "Themed") return list[0].ID;
            var f = list.FirstOrDefault(x => string.Equals(x.Name, value, StringComparison.OrdinalIgnoreCase));
            if (f != null) return f.ID;
            id = list.Max(x => x.ID) + 1;
            Add(id, value);
            return id;
        }

        /// <summary>By font ID.</summary>
        public Font this[object index] =>
            list.FirstOrDefault(f => f.ID == Convert.ToInt32(index)) ?? throw new COMException("Invalid font index " + index, unchecked((int)0x86DB0BB8));
    }

    public class Font
    {
        internal readonly int ID;
        internal Font(int id, string name) { ID = id; Name = name; }
        public string Name { get; }
    }

    internal sealed class StyleRec
    {
        public readonly string Name;
        public readonly SheetData Data;
        private readonly XElement x;

        public StyleRec(XElement x)
        {
            this.x = x;
            Name = X.Attr(x, "Name") ?? X.Attr(x, "NameU") ?? "";
            Data = SheetData.Parse(x);
        }

        public int? Parent(string kind)
        {
            var v = X.Attr(x, kind);
            return v == null ? (int?)null : X.Int(x, kind, 0);
        }
    }

    internal sealed class Rel
    {
        public string Type, Target;
    }

    /// <summary>The parts of an Open Packaging zip and their relationships.</summary>
    internal sealed class Package
    {
        private readonly ZipArchive zip;
        public Package(ZipArchive zip) { this.zip = zip; }

        public XDocument Xml(string part)
        {
            var e = zip.GetEntry(part.TrimStart('/'));
            if (e == null) return null;
            using (var s = e.Open())
                return XDocument.Load(s, LoadOptions.PreserveWhitespace);
        }

        /// <summary>Relationships of a part ("" for the package), by Id, with targets as part paths.</summary>
        public Dictionary<string, Rel> Rels(string part)
        {
            int slash = part.LastIndexOf('/');
            string dir = slash >= 0 ? part.Substring(0, slash + 1) : "";
            var result = new Dictionary<string, Rel>();
            var x = Xml(dir + "_rels/" + part.Substring(dir.Length) + ".rels");
            if (x == null) return result;
            foreach (var r in X.Kids(x.Root, "Relationship"))
                result[X.Attr(r, "Id")] = new Rel { Type = X.Attr(r, "Type") ?? "", Target = Resolve(dir, X.Attr(r, "Target") ?? "") };
            return result;
        }

        private static string Resolve(string dir, string target)
        {
            var path = new List<string>();
            foreach (var p in (target.StartsWith("/") ? target : dir + target).Split('/'))
            {
                if (p == "" || p == ".") continue;
                if (p == "..") { if (path.Count > 0) path.RemoveAt(path.Count - 1); }
                else path.Add(p);
            }
            return string.Join("/", path);
        }
    }

    /// <summary>XML helpers that match element names by local name.</summary>
    internal static class X
    {
        public static IEnumerable<XElement> Kids(XElement e, string name) =>
            e == null ? Enumerable.Empty<XElement>() : e.Elements().Where(k => k.Name.LocalName == name);

        public static XElement Kid(XElement e, string name) => Kids(e, name).FirstOrDefault();

        public static string Attr(XElement e, string name) => e?.Attribute(name)?.Value;

        public static int Int(XElement e, string name, int dflt)
        {
            int v;
            return int.TryParse(Attr(e, name), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : dflt;
        }

        public static string RelId(XElement rel) => rel.Attributes().FirstOrDefault(a => a.Name.LocalName == "id")?.Value ?? "";
    }
}
