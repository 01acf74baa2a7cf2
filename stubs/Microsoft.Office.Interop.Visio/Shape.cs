// Stand-in for Visio's automation library (Microsoft.Office.Interop.Visio): shapes read from a
// .vsdx page or master, their cells (own, else the master shape's, else the style's), sections,
// sub-shapes, glue (connects), text and hyperlinks. Geometry is plain: upright boxes, no rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.Visio
{
    public class Shape
    {
        private static readonly Dictionary<string, string[]> CellNames = new Dictionary<string, string[]>
        {
            ["Property"] = new[] { "Value", "Prompt", "Label", "Format", "SortKey", "Type", "Invisible", "Verify", "LangID", "Calendar" },
            ["User"] = new[] { "Value", "Prompt" },
            ["Character"] = new[] { "Font", "Color", "Style", "Case", "Pos", "FontScale", "Locale", "Size" },
            ["Controls"] = new[] { "X", "Y", "XDyn", "YDyn", "XCon", "YCon", "CanGlue", "Prompt" },
            ["Field"] = new[] { "Value", "Format" },
            ["Geometry"] = new[] { "X", "Y", "A", "B", "C", "D", "E" },
        };
        private static readonly string[] GeometryRow0 = { "NoFill", "NoLine", "NoShow", "NoSnap" };
        private static readonly Dictionary<short, string> SectionBySRC = new Dictionary<short, string>
        {
            [3] = "Character", [8] = "Field", [9] = "Controls", [242] = "User", [243] = "Property"
        };
        private static readonly Dictionary<string, string> SectionByPrefix = new Dictionary<string, string>
        {
            ["Prop"] = "Property", ["User"] = "User", ["Controls"] = "Controls", ["Char"] = "Character"
        };
        private static readonly Dictionary<short, string[]> ObjectRows = new Dictionary<short, string[]>
        {
            [1] = new[] { "PinX", "PinY", "Width", "Height", "LocPinX", "LocPinY", "Angle" },
            [2] = new[] { "LineWeight", "LineColor", "LinePattern" },
            [3] = new[] { "FillForegnd", "FillBkgnd", "FillPattern" }
        };
        private static readonly string[] StyleKinds = { "LineStyle", "FillStyle", "TextStyle" };

        internal readonly Document Doc;
        internal readonly Page Page;
        internal Shape Parent;
        internal readonly SheetData Data;
        internal readonly Shapes Subs;
        /// <summary>The sheet's element in its part; changed cells are written into it for Document.Save.</summary>
        internal readonly XElement Xml;
        private readonly Master master;
        private readonly Shape masterShape;
        private readonly string nameAttr, nameUAttr, typeAttr;
        private string uniqueId;
        private readonly XElement textEl;
        private readonly Dictionary<string, int> styleIds = new Dictionary<string, int>();

        internal Shape(Document doc, Page page, Shape parent, XElement x)
        {
            Doc = doc;
            Page = page;
            Parent = parent;
            ID = X.Int(x, "ID", 0);
            nameAttr = X.Attr(x, "Name");
            nameUAttr = X.Attr(x, "NameU");
            typeAttr = X.Attr(x, "Type");
            Xml = x;
            uniqueId = X.Attr(x, "UniqueID");
            foreach (var k in StyleKinds)
                if (X.Attr(x, k) != null) styleIds[k] = X.Int(x, k, 0);
            Data = SheetData.Parse(x);
            textEl = X.Kid(x, "Text");
            string m = X.Attr(x, "Master"), ms = X.Attr(x, "MasterShape");
            if (m != null)
            {
                master = doc.MasterByID(X.Int(x, "Master", 0));
                masterShape = ms != null ? master?.FindShape(X.Int(x, "MasterShape", 0)) : master?.TopShape;
            }
            else if (ms != null)
                masterShape = parent?.MasterContext?.FindShape(X.Int(x, "MasterShape", 0));
            if (page != null) page.ById[ID] = this;
            var subs = new List<Shape>();
            foreach (var sx in X.Kids(X.Kid(x, "Shapes"), "Shape"))
                subs.Add(new Shape(doc, page, this, sx));
            Subs = new Shapes(page, subs);
        }

        /// <summary>A page sheet.</summary>
        internal Shape(Document doc, Page page, XElement sheet)
        {
            Doc = doc;
            Page = page;
            nameAttr = nameUAttr = "ThePage";
            Xml = sheet;
            foreach (var k in StyleKinds)
                if (X.Attr(sheet, k) != null) styleIds[k] = X.Int(sheet, k, 0);
            Data = SheetData.Parse(sheet);
            Subs = new Shapes(page, new List<Shape>());
        }

        private Master MasterContext => master ?? Parent?.MasterContext;

        public int ID { get; }
        public string NameID => "Sheet." + ID;
        public string Name => nameAttr ?? nameUAttr ?? DefaultName(false);
        public string NameU => nameUAttr ?? nameAttr ?? DefaultName(true);

        private string DefaultName(bool universal)
        {
            if (master != null) return (universal ? master.NameU : master.Name) + "." + ID;
            if (masterShape != null && (masterShape.nameAttr ?? masterShape.nameUAttr) != null)
                return universal ? masterShape.NameU : masterShape.Name;
            return NameID;
        }

        public Master Master => master;
        /// <summary>The group the shape is in; for a shape at the top of a page, the page sheet.</summary>
        public Shape ContainingShape => Parent ?? (Page != null && this != Page.PageSheet ? Page.PageSheet : null);
        public Shape MasterShape => masterShape;
        public Page ContainingPage => Page;
        public Document Document => Doc;
        public Shapes Shapes => Subs;

        private string TypeName => typeAttr ?? masterShape?.TypeName ?? "Shape";

        /// <summary>
        /// The page sheet has no Type attribute, so in this stub it reports 3, the value for an
        /// ordinary shape. In Visio, a page's sheet reports 1 (visTypePage).
        /// </summary>
        public short Type
        {
            get
            {
                switch (TypeName)
                {
                    case "Group": return (short)VisShapeTypes.visTypeGroup;
                    case "Foreign": return 4;
                    case "Guide": return 5;
                    default: return (short)VisShapeTypes.visTypeShape;
                }
            }
        }

        /// <summary>1 for a 1-D shape (one with begin and end points), else 0.</summary>
        public short OneD => (short)(FindCell("BeginX") != null && FindCell("EndX") != null ? 1 : 0);

        /// <summary>The shape's text; a field shows as U+FFFC, as in Visio.</summary>
        public string Text
        {
            get
            {
                if (textEl == null) return masterShape?.Text ?? "";
                var sb = new StringBuilder();
                foreach (var n in textEl.Nodes())
                {
                    if (n is XText t) sb.Append(t.Value);
                    else if (n is XElement e && e.Name.LocalName == "fld") sb.Append('\uFFFC');
                }
                return sb.ToString();
            }
        }

        /// <summary>The name of the shape's style (text style, else line, else fill).</summary>
        public string Style
        {
            get
            {
                int? id = StyleId("TextStyle") ?? StyleId("LineStyle") ?? StyleId("FillStyle");
                StyleRec s;
                return id != null && Doc.Styles.TryGetValue(id.Value, out s) ? s.Name : "";
            }
        }

        public Cell this[string localeSpecificCellName] =>
            Named(localeSpecificCellName, false) ?? throw NotFound("cell " + localeSpecificCellName);

        /// <summary>Cells by name (the indexed properties Cells[...] and CellsU[...]).</summary>
        public ShapeCells Cells => new ShapeCells(this);
        public ShapeCells CellsU => new ShapeCells(this);
        public Cell get_Cells(string localeSpecificCellName) => this[localeSpecificCellName];
        public Cell get_CellsU(string localeIndependentCellName) => this[localeIndependentCellName];
        /// <summary>Cells by section, row and column (the indexed properties CellsSRC[...] and CellsSRCExists[...]).</summary>
        public ShapeCellsSRC CellsSRC => new ShapeCellsSRC(this);
        public ShapeCellsSRCExists CellsSRCExists => new ShapeCellsSRCExists(this);
        public ShapeUniqueID UniqueID => new ShapeUniqueID(this);
        public Section get_Section(short SectionIndex) => new Section(get_RowCount(SectionIndex));

        public short get_CellExistsU(string localeIndependentCellName, short fExistsLocally)
        {
            if (localeIndependentCellName.IndexOf('.') < 0)   // built-in cells always exist, the 1-D ones on 1-D shapes
                return (short)(localeIndependentCellName.StartsWith("Begin") || localeIndependentCellName.StartsWith("End")
                    ? (OneD != 0 ? -1 : 0) : -1);
            return (short)(Named(localeIndependentCellName, fExistsLocally != 0) != null ? -1 : 0);
        }

        public Cell get_CellsSRC(short Section, short Row, short Column) =>
            Src(Section, Row, Column, false) ?? throw NotFound("cell " + Section + "/" + Row + "/" + Column);

        public short get_CellsSRCExists(short Section, short Row, short Column, short fExistsLocally) =>
            (short)(Src(Section, Row, Column, fExistsLocally != 0) != null ? -1 : 0);

        public short get_RowCount(short Section)
        {
            string sn;
            int ix;
            if (!SectionOf(Section, out sn, out ix)) return 0;
            var sect = this.Section(sn, ix);
            if (sn == "Geometry") return (short)(sect == null ? 0 : sect.Rows.Count + 1);
            if (sn == "Character" && (sect == null || sect.Rows.Count == 0)) return 1;
            return (short)(sect?.Rows.Count ?? 0);
        }

        public short GeometryCount => (short)GeometryIXs().Count;

        public string get_UniqueID(short Flags)
        {
            // A GUID made here lives only in the uniqueId field and is never written into Xml, so
            // Document.Save drops it. Visio, by contrast, stores the new unique ID with the shape
            // in the document.
            if (uniqueId == null && Flags == (short)VisUniqueIDArgs.visGetOrMakeGUID)
                uniqueId = Guid.NewGuid().ToString("B").ToUpperInvariant();
            return uniqueId ?? "";
        }

        /// <summary>The upright box in page inches, from PinX/PinY/Width/Height/LocPinX/LocPinY (1-D: from the end points).</summary>
        public void BoundingBox(short Flags, out double lpr8Left, out double lpr8Bottom, out double lpr8Right, out double lpr8Top)
        {
            // Flags is never read here, and Angle and flips play no part, so a rotated shape gets
            // the box of its unrotated size. In Visio, the flags choose the kind of box and its
            // coordinate system, and the upright box of a rotated shape grows to enclose it.
            LocalBox(out lpr8Left, out lpr8Bottom, out lpr8Right, out lpr8Top);
            for (var p = Parent; p != null; p = p.Parent)
            {
                double l, b, r, t;
                p.LocalBox(out l, out b, out r, out t);
                lpr8Left += l; lpr8Right += l; lpr8Bottom += b; lpr8Top += b;
            }
        }

        /// <summary>Converts a point of the shape's own coordinates (from its box's lower left) to page coordinates.</summary>
        public void XYToPage(double x, double y, out double xPage, out double yPage)
        {
            // This stub adds only the offsets of the shape's box and of its parents' boxes, so
            // rotation and flips are not applied. Visio maps the point through the shape's full
            // transform.
            double l, b, r, t;
            if (OneD != 0)
            {
                double w = Number("Width", 0), h = Number("Height", 0);
                l = Number("PinX", 0) - Number("LocPinX", w * 0.5);
                b = Number("PinY", 0) - Number("LocPinY", h * 0.5);
            }
            else LocalBox(out l, out b, out r, out t);
            xPage = x + l;
            yPage = y + b;
            for (var p = Parent; p != null; p = p.Parent)
            {
                p.LocalBox(out l, out b, out r, out t);
                xPage += l; yPage += b;
            }
        }

        /// <summary>Adds a named row to the shape's own Shape Data (Prop) or User section; returns its position.</summary>
        public short AddNamedRow(short Section, string RowName, short RowTag)
        {
            string sn;
            if (!SectionBySRC.TryGetValue(Section, out sn) || (sn != "Property" && sn != "User"))
                throw new COMException("Invalid section for a named row: " + Section, unchecked((int)0x86DB0BB8));
            LocalRow(sn, RowName);
            return (short)this.Section(sn, 0).Rows.FindIndex(r => string.Equals(r.N, RowName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Sets a cell's formula ("=" optional); a string constant, plain or under GUARD, also gives the value.</summary>
        internal void SetFormula(string name, string formula)
        {
            string f = (formula ?? "").StartsWith("=") ? formula.Substring(1) : formula ?? "";
            var lit = Regex.Match(f, @"^(GUARD\()?""((?:[^""]|"""")*)""(?(1)\))$");
            var rec = lit.Success
                ? new CellRec { V = lit.Groups[2].Value.Replace("\"\"", "\""), U = "STR", F = lit.Groups[1].Success ? f : null }
                : new CellRec { V = f, F = f };
            int dot = name.IndexOf('.');
            string sn = null;
            if (dot >= 0 && (!SectionByPrefix.TryGetValue(name.Substring(0, dot), out sn) || (sn != "Property" && sn != "User")))
                throw NotFound("cell " + name);
            XElement cellParent;
            string cellName;
            if (dot < 0)
            {
                Data.Cells[name] = rec;
                cellParent = Xml;
                cellName = name;
            }
            else
            {
                var parts = name.Substring(dot + 1).Split('.');
                cellName = parts.Length > 1 ? parts[1] : CellNames[sn][0];
                var row = LocalRow(sn, parts[0]);
                row.Cells[cellName] = rec;
                cellParent = XmlKid(XmlKid(Xml, "Section", sn), "Row", row.N);
            }
            var c = XmlKid(cellParent, "Cell", cellName);
            c.SetAttributeValue("V", rec.V);
            c.SetAttributeValue("U", rec.U);
            c.SetAttributeValue("F", rec.F);
        }

        /// <summary>The shape's own row of a section by name, added (in memory and in its element) when absent.</summary>
        private RowRec LocalRow(string sn, string rowName)
        {
            var sect = Data.Section(sn, 0);
            if (sect == null)
                Data.Sections.Add(sect = new SectRec { N = sn, IX = 0, Cells = new Dictionary<string, CellRec>(), Rows = new List<RowRec>() });
            var row = sect.Rows.FirstOrDefault(r => string.Equals(r.N, rowName, StringComparison.OrdinalIgnoreCase));
            if (row == null)
                sect.Rows.Add(row = new RowRec { N = rowName, IX = sect.Rows.Count, Cells = new Dictionary<string, CellRec>() });
            XmlKid(XmlKid(Xml, "Section", sn), "Row", row.N);
            return row;
        }

        /// <summary>The child element (Cell, Section or Row) with the name N, added in the schema's order when absent.</summary>
        private static XElement XmlKid(XElement parent, string tag, string n)
        {
            var e = X.Kids(parent, tag).FirstOrDefault(k => string.Equals(X.Attr(k, "N"), n, StringComparison.OrdinalIgnoreCase));
            if (e != null) return e;
            e = new XElement(parent.Name.Namespace + tag, new XAttribute("N", n));
            var after = (tag == "Section" ? X.Kids(parent, "Section").LastOrDefault() : null) ?? X.Kids(parent, "Cell").LastOrDefault();
            if (tag == "Row" || tag == "Cell" && parent.Name.LocalName == "Row") parent.Add(e);
            else if (after != null) after.AddAfterSelf(e);
            else parent.AddFirst(e);
            return e;
        }

        public double get_DistanceFrom(Shape OtherShape, short Flags)
        {
            double l1, b1, r1, t1, l2, b2, r2, t2;
            // This stub measures the gap between the two upright bounding boxes and ignores Flags.
            // Visio measures between the shapes' geometry and honours the flags. With this stub,
            // overlapping boxes give 0 even where the outlines do not touch.
            BoundingBox(0, out l1, out b1, out r1, out t1);
            OtherShape.BoundingBox(0, out l2, out b2, out r2, out t2);
            return BoxDistance(l1, b1, r1, t1, l2, b2, r2, t2);
        }

        public double get_DistanceFromPoint(double x, double y, short Flags, out object pvPathIndex, out object pvCurveIndex, out object pvt)
        {
            // The path index, curve index and parameter always come back as 0 here, and a point
            // anywhere inside the box gives a distance of 0. Visio, by contrast, measures to the
            // shape's path and reports where on that path the nearest point lies.
            pvPathIndex = 0;
            pvCurveIndex = 0;
            pvt = 0.0;
            double l, b, r, t;
            BoundingBox(0, out l, out b, out r, out t);
            return BoxDistance(l, b, r, t, x, y, x, y);
        }

        /// <summary>IDs of the 2-D shapes glued to this shape or to which it is glued.</summary>
        public Array GluedShapes(VisGluedShapesFlags Flags, string CategoryFilter, Shape pOtherConnectedShape)
        {
            // Flags, CategoryFilter and pOtherConnectedShape are all ignored in this stub: every
            // 2-D shape glued in either direction is returned. In Visio, these arguments narrow
            // the result by direction, by shape category and to the shapes also glued to the other
            // shape.
            var ids = new List<int>();
            if (Page == null) return ids.ToArray();
            foreach (var c in Page.ConnectList)
            {
                int other = c.FromSheet == ID ? c.ToSheet : c.ToSheet == ID ? c.FromSheet : ID;
                var s = other == ID ? null : Page.FindById(other);
                if (s != null && s.OneD == 0 && !ids.Contains(other)) ids.Add(other);
            }
            return ids.ToArray();
        }

        /// <summary>IDs of the containers the shape belongs to (Relationships cell, DEPENDSON(1, ...)); never null.</summary>
        public Array MemberOfContainers
        {
            get
            {
                var ids = new List<int>();
                var f = FindCell("Relationships")?.F ?? "";
                foreach (Match m in Regex.Matches(f, @"DEPENDSON\(\s*(\d+)\s*,((?:[^()]|\(\))*)\)"))
                    if (m.Groups[1].Value == "1")
                        foreach (Match s in Regex.Matches(m.Groups[2].Value, @"Sheet\.(\d+)!"))
                            ids.Add(int.Parse(s.Groups[1].Value, CultureInfo.InvariantCulture));
                return ids.ToArray();
            }
        }

        public Connects Connects
        {
            get
            {
                var list = new List<Connect>();
                if (Page != null)
                    foreach (var c in Page.ConnectList.Where(c => c.FromSheet == ID))
                        list.Add(new Connect(Named(c.FromCell, false) ?? new Cell(this, c.FromCell, null), Page.FindById(c.ToSheet)));
                return new Connects(list);
            }
        }

        public Hyperlinks Hyperlinks
        {
            get
            {
                var rows = Section("Hyperlink", 0)?.Rows ?? new List<RowRec>();
                return new Hyperlinks(rows.Select(r => new Hyperlink(Get(r.Cells, "Address")?.V ?? "", Get(r.Cells, "Description")?.V ?? "", Get(r.Cells, "SubAddress")?.V ?? "")).ToList());
            }
        }

        /// <summary>Moves the sub-shapes into the group's own collection (page or parent group) and removes the group.</summary>
        public void Ungroup()
        {
            // In this stub, regrouping happens only in memory. Shift writes the new pins to Data
            // alone, and the page's XML keeps the group as it was, so Document.Save stores the
            // drawing still grouped, unlike Visio's Ungroup.
            if (Subs.List.Count == 0) return;
            var owner = Parent != null ? Parent.Subs : Page.Shapes;
            double l, b, r, t;
            LocalBox(out l, out b, out r, out t);
            foreach (var s in Subs.List)
            {
                s.Shift(l, b);
                s.Parent = Parent;
            }
            int at = owner.List.IndexOf(this);
            owner.List.RemoveAt(at);
            owner.List.InsertRange(at, Subs.List);
            Subs.List.Clear();
            Page?.ById.Remove(ID);
        }

        /// <summary>
        /// The body is empty in this stub, so the stacking order never changes. In Visio,
        /// BringForward moves the shape one step up the stacking order.
        /// </summary>
        public void BringForward() { }

        // ---- cells -------------------------------------------------------------------------

        private CellRec LocalChain(string n)
        {
            CellRec c;
            return Data.Cells.TryGetValue(n, out c) ? c : masterShape?.LocalChain(n);
        }

        internal CellRec FindCell(string n)
        {
            var c = LocalChain(n);
            if (c != null) return c;
            string kind = n.StartsWith("Fill") || n.StartsWith("Shdw") ? "FillStyle"
                : n.StartsWith("Line") || n.Contains("Arrow") || n == "Rounding" ? "LineStyle" : "TextStyle";
            int? id = StyleId(kind);
            StyleRec s;
            for (int depth = 0; id != null && depth < 16 && Doc.Styles.TryGetValue(id.Value, out s); depth++)
            {
                if (s.Data.Cells.TryGetValue(n, out c)) return c;
                id = s.Parent(kind);
            }
            return null;
        }

        private int? StyleId(string kind)
        {
            int id;
            return styleIds.TryGetValue(kind, out id) ? id : masterShape?.StyleId(kind);
        }

        private double Number(string n, double dflt)
        {
            double d;
            var v = FindCell(n)?.V;
            return double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : dflt;
        }

        private void Shift(double dx, double dy)
        {
            foreach (var n in new[] { "PinX", "BeginX", "EndX" })
                if (FindCell(n) != null) SetLocal(n, Number(n, 0) + dx);
            foreach (var n in new[] { "PinY", "BeginY", "EndY" })
                if (FindCell(n) != null) SetLocal(n, Number(n, 0) + dy);
        }

        private void SetLocal(string n, double v) =>
            Data.Cells[n] = new CellRec { V = v.ToString("R", CultureInfo.InvariantCulture) };

        private void LocalBox(out double l, out double b, out double r, out double t)
        {
            if (OneD != 0)
            {
                double bx = Number("BeginX", 0), by = Number("BeginY", 0), ex = Number("EndX", 0), ey = Number("EndY", 0);
                l = Math.Min(bx, ex); r = Math.Max(bx, ex); b = Math.Min(by, ey); t = Math.Max(by, ey);
                return;
            }
            double w = Number("Width", 0), h = Number("Height", 0);
            l = Number("PinX", 0) - Number("LocPinX", w * 0.5);
            b = Number("PinY", 0) - Number("LocPinY", h * 0.5);
            r = l + w;
            t = b + h;
        }

        private static double BoxDistance(double l1, double b1, double r1, double t1, double l2, double b2, double r2, double t2)
        {
            double dx = Math.Max(0, Math.Max(l2 - r1, l1 - r2)), dy = Math.Max(0, Math.Max(b2 - t1, b1 - t2));
            return Math.Sqrt(dx * dx + dy * dy);
        }

        private static CellRec Get(Dictionary<string, CellRec> cells, string n)
        {
            CellRec c;
            return cells.TryGetValue(n, out c) ? c : null;
        }

        private static string Default(string sect, string cell) =>
            sect == "Property" || sect == "User" || sect == "Field" ? "" : sect == "Character" && cell == "Size" ? "0.1666666666666667" : "0";

        // ---- sections ----------------------------------------------------------------------

        internal SectRec Section(string n, int ix, bool localOnly = false)
        {
            SectRec inh = null;
            if (!localOnly)
            {
                inh = masterShape?.Section(n, ix);
                if (inh == null && n == "Character")
                {
                    int? id = StyleId("TextStyle");
                    StyleRec s;
                    for (int depth = 0; inh == null && id != null && depth < 16 && Doc.Styles.TryGetValue(id.Value, out s); depth++)
                    {
                        inh = s.Data.Section(n, 0);
                        id = s.Parent("TextStyle");
                    }
                }
            }
            return SectRec.Merge(inh, Data.Section(n, ix));
        }

        private HashSet<int> GeometryIXs()
        {
            var set = masterShape?.GeometryIXs() ?? new HashSet<int>();
            foreach (var s in Data.Sections.Where(s => s.N == "Geometry"))
                if (s.Del) set.Remove(s.IX); else set.Add(s.IX);
            return set;
        }

        private static bool SectionOf(short s, out string name, out int ix)
        {
            ix = 0;
            if (s >= 10 && s <= 239) { name = "Geometry"; ix = s - 10; return true; }
            if (s == 244) { name = "Hyperlink"; return true; }
            return SectionBySRC.TryGetValue(s, out name);
        }

        private Cell Src(short s, short r, short c, bool localOnly)
        {
            string[] objectRow;
            if (s == (short)VisSectionIndices.visSectionObject)   // the single cells, by row of the object section
                return ObjectRows.TryGetValue(r, out objectRow) && c >= 0 && c < objectRow.Length ? Named(objectRow[c], localOnly) : null;
            string sn;
            int ix;
            if (!SectionOf(s, out sn, out ix) || !CellNames.ContainsKey(sn)) return null;
            var names = sn == "Geometry" && r == 0 ? GeometryRow0 : CellNames[sn];
            if (c < 0 || c >= names.Length) return null;
            return SectionCell(sn, ix, r, null, names[c], localOnly);
        }

        /// <summary>A cell of a section row, the row given by position (rowNo) or by name (rowName).</summary>
        private Cell SectionCell(string sn, int ix, int rowNo, string rowName, string cell, bool localOnly)
        {
            var sect = Section(sn, ix, localOnly);
            if (sn == "Geometry")
            {
                if (sect == null) return null;
                if (rowNo == 0) return new Cell(this, "Geometry" + (ix + 1) + "." + cell, Get(sect.Cells, cell), "0");
            }
            var rows = sect?.Rows ?? new List<RowRec>();
            int pos = rowName != null ? rows.FindIndex(x => string.Equals(x.N, rowName, StringComparison.OrdinalIgnoreCase))
                : sn == "Geometry" ? rowNo - 1 : rowNo;
            if (pos < 0 || pos >= rows.Count)
                return sn == "Character" && pos == 0 && !localOnly ? new Cell(this, "Char." + cell, null, Default(sn, cell)) : null;
            var row = rows[pos];
            string rn = row.N ?? "Row_" + (pos + 1), idx = pos > 0 ? "[" + (pos + 1) + "]" : "";
            string name;
            switch (sn)
            {
                case "Property": name = "Prop." + rn + (cell == "Value" ? "" : "." + cell); break;
                case "User": name = "User." + rn + (cell == "Value" ? "" : "." + cell); break;
                case "Controls": name = "Controls." + rn + (cell == "X" ? "" : "." + cell); break;
                case "Character": name = "Char." + cell + idx; break;
                case "Field": name = "Fields." + cell + idx; break;
                default: name = "Geometry" + (ix + 1) + "." + cell + rowNo; break;
            }
            return new Cell(this, name, Get(row.Cells, cell), Default(sn, cell));
        }

        /// <summary>A cell by ShapeSheet name: "PinX", "Prop.Row[.Label]", "User.Row", "Controls.Row_1[.Y]", "Char.Color[2]", "Geometry1.X2".</summary>
        private Cell Named(string name, bool localOnly)
        {
            int dot = name.IndexOf('.');
            if (dot < 0)
                return new Cell(this, name, localOnly ? Get(Data.Cells, name) : FindCell(name), "0");
            string pre = name.Substring(0, dot), rest = name.Substring(dot + 1), sn;
            var g = Regex.Match(name, @"^Geometry(\d+)\.([A-Za-z]+)(\d*)$");
            if (g.Success)
            {
                int gix = int.Parse(g.Groups[1].Value, CultureInfo.InvariantCulture) - 1;
                int row = g.Groups[3].Value == "" ? 0 : int.Parse(g.Groups[3].Value, CultureInfo.InvariantCulture);
                string cell = g.Groups[2].Value;
                if (!(row == 0 ? GeometryRow0 : CellNames["Geometry"]).Contains(cell)) return null;
                return SectionCell("Geometry", gix, row, null, cell, localOnly);
            }
            if (!SectionByPrefix.TryGetValue(pre, out sn)) return null;
            if (sn == "Character")
            {
                var ch = Regex.Match(rest, @"^([A-Za-z]+)(?:\[(\d+)\])?$");
                if (!ch.Success || !CellNames[sn].Contains(ch.Groups[1].Value)) return null;
                int row = ch.Groups[2].Value == "" ? 0 : int.Parse(ch.Groups[2].Value, CultureInfo.InvariantCulture) - 1;
                return SectionCell(sn, 0, row, null, ch.Groups[1].Value, localOnly);
            }
            var parts = rest.Split('.');
            string c = parts.Length > 1 ? parts[1] : CellNames[sn][0];
            if (parts.Length > 2 || !CellNames[sn].Contains(c)) return null;
            return SectionCell(sn, 0, -1, parts[0], c, localOnly);
        }

        internal static COMException NotFound(string what) =>
            new COMException("Unexpected end of file. (" + what + " not found)", unchecked((int)0x86DB0C69));

        internal static Shape FindDeep(IEnumerable<Shape> shapes, int id)
        {
            foreach (var s in shapes)
            {
                if (s.ID == id) return s;
                var d = FindDeep(s.Subs.List, id);
                if (d != null) return d;
            }
            return null;
        }
    }

    public class Shapes : IEnumerable
    {
        internal readonly List<Shape> List;
        private readonly Page page;

        internal Shapes(Page page, List<Shape> list)
        {
            this.page = page;
            List = list;
        }

        public short Count => (short)List.Count;

        /// <summary>By 1-based index, or by Name, NameU or NameID ("Sheet.N").</summary>
        public Shape this[object index]
        {
            get
            {
                var s = index as string;
                if (s == null)
                {
                    int i = Convert.ToInt32(index);
                    return i >= 1 && i <= List.Count ? List[i - 1] : throw Shape.NotFound("shape " + i);
                }
                return List.FirstOrDefault(x => string.Equals(x.Name, s, StringComparison.OrdinalIgnoreCase))
                       ?? List.FirstOrDefault(x => string.Equals(x.NameU, s, StringComparison.OrdinalIgnoreCase))
                       ?? List.FirstOrDefault(x => string.Equals(x.NameID, s, StringComparison.OrdinalIgnoreCase))
                       ?? throw new COMException("Object name not found: " + s, unchecked((int)0x86DB0BB8));
            }
        }

        /// <summary>Any shape of the page (sub-shapes too) by its ID.</summary>
        public Shape get_ItemFromID(int nID) =>
            page?.FindById(nID) ?? Shape.FindDeep(List, nID) ?? throw new COMException("Invalid sheet identifier " + nID, unchecked((int)0x86DB0BB8));

        /// <summary>Enumerates a snapshot, so the collection may change (Ungroup) during the loop.</summary>
        public IEnumerator GetEnumerator() => List.ToArray().GetEnumerator();
    }

    public class Connects : IEnumerable
    {
        private readonly List<Connect> list;
        internal Connects(List<Connect> list) { this.list = list; }
        public short Count => (short)list.Count;
        public IEnumerator GetEnumerator() => list.GetEnumerator();
    }

    public class Connect
    {
        internal Connect(Cell fromCell, Shape toSheet)
        {
            FromCell = fromCell;
            ToSheet = toSheet;
        }

        public Cell FromCell { get; }
        public Shape ToSheet { get; }
    }

    public class Hyperlinks : IEnumerable
    {
        private readonly List<Hyperlink> list;
        internal Hyperlinks(List<Hyperlink> list) { this.list = list; }
        public short Count => (short)list.Count;
        /// <summary>By 0-based index.</summary>
        public Hyperlink this[int Index] => Index >= 0 && Index < list.Count ? list[Index] : throw Shape.NotFound("hyperlink " + Index);
        public IEnumerator GetEnumerator() => list.GetEnumerator();
    }

    public class Hyperlink
    {
        internal Hyperlink(string address, string description, string subAddress = "")
        {
            Address = address;
            Description = description;
            SubAddress = subAddress;
        }

        public string Address { get; }
        /// <summary>The place within the target: a page name, or "Page/Shape".</summary>
        public string SubAddress { get; }
        public string Description { get; }
    }

    public class ShapeCells
    {
        private readonly Shape shape;
        internal ShapeCells(Shape shape) { this.shape = shape; }
        public Cell this[string Name] => shape[Name];
    }

    public class ShapeCellsSRC
    {
        private readonly Shape shape;
        internal ShapeCellsSRC(Shape shape) { this.shape = shape; }
        public Cell this[short Section, short Row, short Column] => shape.get_CellsSRC(Section, Row, Column);
    }

    public class ShapeCellsSRCExists
    {
        private readonly Shape shape;
        internal ShapeCellsSRCExists(Shape shape) { this.shape = shape; }
        public short this[short Section, short Row, short Column, short fExistsLocally] => shape.get_CellsSRCExists(Section, Row, Column, fExistsLocally);
    }

    public class ShapeUniqueID
    {
        private readonly Shape shape;
        internal ShapeUniqueID(Shape shape) { this.shape = shape; }
        public string this[short Flags] => shape.get_UniqueID(Flags);
    }

    public class Section
    {
        internal Section(short count) { Count = count; }
        /// <summary>The number of rows.</summary>
        public short Count { get; }
    }
}
