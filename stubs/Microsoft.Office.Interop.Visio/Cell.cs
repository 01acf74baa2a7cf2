// Stand-in for Visio's automation library (Microsoft.Office.Interop.Visio): ShapeSheet cells, and
// the cells and sections of a sheet as stored in a .vsdx part (values in inches, formulas as text).
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.Visio
{
    public class Cell
    {
        private readonly Shape shape;
        private readonly CellRec rec;
        private readonly string dflt;

        internal Cell(Shape shape, string name, CellRec rec, string dflt = null)
        {
            this.shape = shape;
            Name = name;
            this.rec = rec;
            this.dflt = dflt;
        }

        /// <summary>The cell's ShapeSheet name, e.g. "BeginX", "Prop.Cost", "Controls.Row_1".</summary>
        public string Name { get; }

        private string V => rec?.V ?? dflt;

        /// <summary>The value in internal units (inches); colours give their palette index, fonts their ID.</summary>
        public double ResultIU
        {
            get
            {
                var v = V;
                double d;
                if (string.IsNullOrEmpty(v)) return 0;
                if (double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return d;
                if (v.StartsWith("#") && v.Length == 7) return shape.Doc.Colors.IndexOf(v);
                if (Name.Contains("Font")) return shape.Doc.Fonts.IdOf(v);
                return 0;
            }
        }

        /// <summary>The stored formula, else the value (quoted for strings).</summary>
        public string Formula
        {
            get
            {
                var f = rec?.F;
                if (f != null && f != "Inh" && f != "No Formula") return f;
                if (rec?.U == "STR") return "\"" + (V ?? "").Replace("\"", "\"\"") + "\"";
                return V ?? "";
            }
        }

        /// <summary>Setting it stores the formula in the shape's own sheet (and, for Document.Save, in its element).</summary>
        public string FormulaU { get => Formula; set => shape.SetFormula(Name, value); }

        /// <summary>The name of the cell's row in a Shape Data (Prop) or User section, else "".</summary>
        public string RowName => Name.StartsWith("Prop.") || Name.StartsWith("User.") ? Name.Split('.')[1] : "";

        public string get_ResultStr(object UnitsNameOrCode) => this[UnitsNameOrCode];

        /// <summary>The result as a string (ResultStr); the unit code is not applied.</summary>
        public string this[object UnitsNameOrCode] => V ?? "";
    }

    internal sealed class CellRec
    {
        public string V, F, U;

        public static Dictionary<string, CellRec> Parse(XElement x)
        {
            var d = new Dictionary<string, CellRec>();
            foreach (var c in X.Kids(x, "Cell"))
                d[X.Attr(c, "N") ?? ""] = new CellRec { V = X.Attr(c, "V"), F = X.Attr(c, "F"), U = X.Attr(c, "U") };
            return d;
        }
    }

    internal sealed class RowRec
    {
        public string N, T;
        public int IX;
        public bool Del;
        public Dictionary<string, CellRec> Cells;
        public string Key => N ?? "#" + IX;

        public static RowRec Merge(RowRec inh, RowRec loc)
        {
            var cells = new Dictionary<string, CellRec>(inh.Cells);
            foreach (var kv in loc.Cells) cells[kv.Key] = kv.Value;
            return new RowRec { N = loc.N ?? inh.N, T = loc.T ?? inh.T, IX = loc.IX, Cells = cells };
        }
    }

    internal sealed class SectRec
    {
        public string N;
        public int IX;
        public bool Del;
        public Dictionary<string, CellRec> Cells;
        public List<RowRec> Rows;

        public static SectRec Parse(XElement s)
        {
            var sect = new SectRec
            {
                N = X.Attr(s, "N") ?? "", IX = X.Int(s, "IX", 0), Del = X.Attr(s, "Del") == "1",
                Cells = CellRec.Parse(s), Rows = new List<RowRec>()
            };
            int pos = sect.N == "Geometry" ? 1 : 0;
            foreach (var r in X.Kids(s, "Row"))
                sect.Rows.Add(new RowRec
                {
                    N = X.Attr(r, "N"), T = X.Attr(r, "T"), IX = X.Int(r, "IX", pos++), Del = X.Attr(r, "Del") == "1",
                    Cells = CellRec.Parse(r)
                });
            return sect;
        }

        /// <summary>A section as the shape sees it: the inherited rows, overridden or deleted by its own.</summary>
        public static SectRec Merge(SectRec inh, SectRec loc)
        {
            if (loc == null) return inh;
            if (loc.Del) return null;
            var m = new SectRec
            {
                N = loc.N, IX = loc.IX,
                Cells = inh == null ? loc.Cells : new Dictionary<string, CellRec>(inh.Cells),
                Rows = inh == null ? new List<RowRec>() : new List<RowRec>(inh.Rows)
            };
            if (inh != null) foreach (var kv in loc.Cells) m.Cells[kv.Key] = kv.Value;
            foreach (var r in loc.Rows)
            {
                int k = m.Rows.FindIndex(x => x.Key == r.Key);
                if (r.Del) { if (k >= 0) m.Rows.RemoveAt(k); }
                else if (k >= 0) m.Rows[k] = RowRec.Merge(m.Rows[k], r);
                else m.Rows.Add(r);
            }
            if (m.N == "Geometry" || m.N == "Character")
                m.Rows = m.Rows.OrderBy(r => r.IX).ToList();
            return m;
        }
    }

    /// <summary>The cells and sections stored for one sheet (shape, style or page sheet).</summary>
    internal sealed class SheetData
    {
        public Dictionary<string, CellRec> Cells = new Dictionary<string, CellRec>();
        public List<SectRec> Sections = new List<SectRec>();

        public static SheetData Parse(XElement x) => x == null
            ? new SheetData()
            : new SheetData { Cells = CellRec.Parse(x), Sections = X.Kids(x, "Section").Select(SectRec.Parse).ToList() };

        public SectRec Section(string n, int ix) => Sections.FirstOrDefault(s => s.N == n && s.IX == ix);
    }
}
