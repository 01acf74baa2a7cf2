// Stand-in for the modelling tool's automation API (namespace EA): a diagram (t_diagram), the
// elements placed on it (t_diagramobjects), its connector links (t_diagramlinks) and its swimlanes
// (one t_xref row 'Swimlanes' per diagram, as in the tool).
using System.Collections.Generic;
using System.Linq;

namespace EA
{
    public enum SwimlaneOrientationType
    {
        soVertical = 0,
        soHorizontal = 1
    }

    public class Diagram : RowObject
    {
        private SwimlaneDef swimlaneDef;

        internal Diagram(Repository repo) : base(repo, "t_diagram", "Diagram_ID", "Name", true) { }

        internal static Diagram New(Repository repo, string name, string type, int packageId)
        {
            var d = new Diagram(repo);
            d.Set("Package_ID", packageId);
            d.Set("ParentID", 0);
            d.Set("Diagram_Type", Technology.DiagramType(type));
            if (type != Technology.DiagramType(type)) d.Set("StyleEx", "MDGDgm=" + type + ";");
            d.Set("Name", name);
            return d;
        }

        public int DiagramID => RowId;
        public string DiagramGUID => Str("ea_guid");
        public string Name { get => Str("Name"); set => Set("Name", value); }
        public string Type => Str("Diagram_Type");
        public int PackageID { get => Int("Package_ID"); set => Set("Package_ID", value); }
        public int ShowDetails { get => Int("ShowDetails"); set => Set("ShowDetails", value); }

        // Used by the Excel ribbon's BPMN sync: the element the diagram is under (0 for none) and
        // the placement of an element on the diagram (null when it is not on it).
        public int ParentID { get => Int("ParentID"); set => Set("ParentID", value); }
        /// <summary>
        /// DUID is ignored here, and the element's first placement is returned, whereas the tool
        /// uses the DUID when the ID is 0.
        /// </summary>
        public DiagramObject GetDiagramObjectByID(int ID, string DUID) =>
            DiagramObjects.Cast<DiagramObject>().FirstOrDefault(o => o.ElementID == ID);

        public Collection DiagramObjects => new Collection(
            () => Children(() => new DiagramObject(Repo), "Diagram_ID=@p0"),
            (name, type) => DiagramObject.New(Repo, DiagramID));

        public Collection DiagramLinks => new Collection(
            () => Children(() => new DiagramLink(Repo), "DiagramID=@p0"),
            (name, type) => DiagramLink.New(Repo, DiagramID));

        /// <summary>The diagram's swimlanes, read from the file on first use and stored by Update().</summary>
        public SwimlaneDef SwimlaneDef => swimlaneDef ?? (swimlaneDef = SwimlaneDef.Read(
            RowId == 0 ? null : Repo.Scalar("SELECT Description FROM t_xref WHERE Name='Swimlanes' AND Client=@p0", Str("ea_guid")) as string));

        public override bool Update()
        {
            base.Update();
            if (swimlaneDef != null)
            {
                Repo.Run("DELETE FROM t_xref WHERE Name='Swimlanes' AND Client=@p0", Str("ea_guid"));
                Repo.Run("INSERT INTO t_xref (XrefID, Name, Type, Client, Description) VALUES (@p0, 'Swimlanes', 'diagram properties', @p1, @p2)",
                    Repository.NewGuid(), Str("ea_guid"), swimlaneDef.Write());
            }
            return true;
        }
    }

    public class SwimlaneDef
    {
        public SwimlaneOrientationType Orientation { get; set; }
        public Swimlanes Swimlanes { get; } = new Swimlanes();

        /// <summary>Format: "orientation=N;lanecount=N;lane=Title,Width;lane=…".</summary>
        internal static SwimlaneDef Read(string text)
        {
            var d = new SwimlaneDef();
            foreach (var part in (text ?? "").Split(new[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = part.IndexOf('=');
                string key = part.Substring(0, eq), value = part.Substring(eq + 1);
                if (key == "orientation") d.Orientation = (SwimlaneOrientationType)int.Parse(value);
                else if (key == "lane")
                {
                    int comma = value.LastIndexOf(',');
                    d.Swimlanes.Add(value.Substring(0, comma), int.Parse(value.Substring(comma + 1)));
                }
            }
            return d;
        }

        internal string Write() =>
            "orientation=" + (int)Orientation + ";lanecount=" + Swimlanes.Lanes.Count + ";" +
            string.Concat(Swimlanes.Lanes.Select(l => "lane=" + l.Key + "," + l.Value + ";"));
    }

    public class Swimlanes
    {
        internal readonly List<KeyValuePair<string, int>> Lanes = new List<KeyValuePair<string, int>>();

        /// <summary>
        /// Add and Insert return nothing here, whereas the tool's versions return the new Swimlane.
        /// </summary>
        public void Add(string Title, int Width) => Lanes.Add(new KeyValuePair<string, int>(Title, Width));

        public void Insert(int Index, string Title, int Width) => Lanes.Insert(Index, new KeyValuePair<string, int>(Title, Width));
    }

    public class DiagramObject : RowObject
    {
        internal DiagramObject(Repository repo) : base(repo, "t_diagramobjects", "Instance_ID", "Object_ID", false) { }

        internal static DiagramObject New(Repository repo, int diagramId)
        {
            var o = new DiagramObject(repo);
            o.Set("Diagram_ID", diagramId);
            o.Set("Object_ID", 0);
            o.Set("RectTop", 0);
            o.Set("RectLeft", 0);
            o.Set("RectRight", 0);
            o.Set("RectBottom", 0);
            o.Set("Sequence", 0);
            o.Set("ObjectStyle", "");
            return o;
        }

        public int ElementID { get => Int("Object_ID"); set => Set("Object_ID", value); }
        public int left { get => Int("RectLeft"); set => Set("RectLeft", value); }
        public int right { get => Int("RectRight"); set => Set("RectRight", value); }
        public int top { get => Int("RectTop"); set => Set("RectTop", value); }
        public int bottom { get => Int("RectBottom"); set => Set("RectBottom", value); }
        public int Sequence { get => Int("Sequence"); set => Set("Sequence", value); }
        public string Style { get => Str("ObjectStyle"); set => Set("ObjectStyle", value); }
    }

    public class DiagramLink : RowObject
    {
        internal DiagramLink(Repository repo) : base(repo, "t_diagramlinks", "Instance_ID", "ConnectorID", false) { }

        internal static DiagramLink New(Repository repo, int diagramId)
        {
            var l = new DiagramLink(repo);
            l.Set("DiagramID", diagramId);
            l.Set("ConnectorID", 0);
            l.Set("Geometry", "");
            l.Set("Style", "");
            l.Set("Hidden", false);
            l.Set("Path", "");
            return l;
        }

        public int ConnectorID { get => Int("ConnectorID"); set => Set("ConnectorID", value); }
        public string Style { get => Str("Style"); set => Set("Style", value); }
        public string Path { get => Str("Path"); set => Set("Path", value); }
        public string Geometry { get => Str("Geometry"); set => Set("Geometry", value); }
        public bool IsHidden { get => Int("Hidden") != 0; set => Set("Hidden", value); }

        /// <summary>The line style, kept in Style as "TREE=code;" as in the tool.</summary>
        public LinkLineStyle LineStyle
        {
            get => System.Text.RegularExpressions.Regex.IsMatch(Style, "(^|;)TREE=OR;") ? LinkLineStyle.LineStyleOrthogonalRounded : 0;
            set => Set("Style", System.Text.RegularExpressions.Regex.Replace(Style, "(^|;)TREE=[^;]*;", "$1") +
                (value == LinkLineStyle.LineStyleOrthogonalRounded ? "TREE=OR;" : ""));
        }
    }

    public enum LinkLineStyle
    {
        /// <summary>
        /// Only one line style exists here, and the getter gives 0 for any Style without TREE=OR;,
        /// whereas the tool's enumeration names further styles.
        /// </summary>
        LineStyleOrthogonalRounded = 9
    }
}
