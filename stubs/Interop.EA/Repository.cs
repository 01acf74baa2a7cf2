// Stand-in for the modelling tool's automation API (namespace EA): the repository, which keeps its
// model in an SQLite file, and the application/project objects reached from it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Mono.Data.Sqlite;

namespace EA
{
    public partial class Repository
    {
        private SqliteConnection conn;

        /// <summary>Set by the host runner: the ID of the package selected in the project tree (0 = none).</summary>
        public int TreeSelectedPackageID { get; set; }
        /// <summary>The diagram in front in the main view, 0 for none (the host sets it).</summary>
        public int CurrentDiagramID { get; set; }

        public bool SuppressEADialogs { get; set; }

        public int LibraryVersion => 1600;

        public App App => new App();

        /// <summary>The model file the repository was opened from.</summary>
        public string ConnectionString { get; private set; } = "";

        /// <summary>The tagged-value types defined in the model (t_propertytypes).</summary>
        public Collection PropertyTypes => new Collection(
            () => Load(() => new PropertyType(this), "1=1"),
            (name, type) => PropertyType.New(this, name, type));

        /// <summary>Opens the model file; creates the file and its tables when absent.</summary>
        public bool OpenFile(string FilePath)
        {
            CloseFile();
            // A server or cloud repository ("DBType=n;Connect=…", "…;Connect=Cloud=…"): the
            // stand-in reaches none, so it fails as when the server cannot be reached.
            if (FilePath.Contains("Connect=")) return false;
            conn = new SqliteConnection("Data Source=" + FilePath + ";Version=3");
            conn.Open();
            ConnectionString = FilePath;
            using (var s = typeof(Repository).Assembly.GetManifestResourceStream("EA.schema.sql"))
            using (var r = new StreamReader(s))
                Execute(r.ReadToEnd());
            return true;
        }

        public void CloseFile()
        {
            conn?.Dispose();
            conn = null;
        }

        public void Exit() => CloseFile();

        public void CloseAddins() { }

        /// <summary>The root packages (models). Throws when no file is open.</summary>
        public Collection Models
        {
            get
            {
                if (conn == null) throw new InvalidOperationException("No project is open.");
                return new Collection(() => Load(() => new Package(this), "Parent_ID=0"),
                                      (name, type) => Package.New(this, name, 0));
            }
        }

        public Diagram GetCurrentDiagram() => CurrentDiagramID == 0 ? null : GetDiagramByID(CurrentDiagramID);

        /// <summary>Set by the host runner: a diagram selected in the project tree instead of a package (0 = none).</summary>
        public int TreeSelectedDiagramID { get; set; }

        /// <summary>The selected package, or the package of the selected diagram.</summary>
        public dynamic GetTreeSelectedPackage() =>
            GetPackageByID(TreeSelectedDiagramID != 0 ? GetDiagramByID(TreeSelectedDiagramID).PackageID : TreeSelectedPackageID);

        /// <summary>The tree selection: the selected diagram, else the selected package.</summary>
        public dynamic GetTreeSelectedObject() => TreeSelectedDiagramID != 0 ? GetDiagramByID(TreeSelectedDiagramID) : GetTreeSelectedPackage();
        public ObjectType GetTreeSelectedItemType() =>
            TreeSelectedDiagramID != 0 ? ObjectType.otDiagram : TreeSelectedPackageID != 0 ? ObjectType.otPackage : ObjectType.otNone;
        /// <summary>The context item is the tree selection.</summary>
        public ObjectType GetContextItemType() => GetTreeSelectedItemType();
        /// <summary>The context object is the tree selection.</summary>
        public dynamic GetContextObject() => GetTreeSelectedObject();

        // The add-in tabs of the main view: name to window, in opening order; the last is in front.
        private readonly List<KeyValuePair<string, System.Windows.Forms.Form>> tabs = new List<KeyValuePair<string, System.Windows.Forms.Form>>();

        /// <summary>0 = no such tab, 2 = the tab is in front, 1 = open behind another.</summary>
        public int IsTabOpen(string TabName) =>
            !tabs.Any(t => t.Key == TabName) ? 0 : tabs[tabs.Count - 1].Key == TabName ? 2 : 1;

        /// <summary>
        /// Opens the tab in front: creates the add-in's control whose ProgID is ControlID (the public
        /// type of that full name in the loaded assemblies), shows it in a plain window titled
        /// TabName, and returns it.
        /// </summary>
        public object AddTab(string TabName, string ControlID)
        {
            RemoveTab(TabName);
            Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(ControlID)).FirstOrDefault(t => t != null)
                ?? throw new System.Runtime.InteropServices.COMException("Class not registered: " + ControlID);
            var control = (System.Windows.Forms.Control)Activator.CreateInstance(type);
            control.Dock = System.Windows.Forms.DockStyle.Fill;
            var window = new System.Windows.Forms.Form { Text = TabName, Width = 900, Height = 600 };
            window.Controls.Add(control);
            tabs.Add(new KeyValuePair<string, System.Windows.Forms.Form>(TabName, window));
            window.FormClosed += (s, e) => tabs.RemoveAll(t => t.Value == window);
            window.Show();
            return control;
        }

        public bool ActivateTab(string Name)
        {
            int i = tabs.FindIndex(t => t.Key == Name);
            if (i < 0) return false;
            var tab = tabs[i];
            tabs.RemoveAt(i);
            tabs.Add(tab);
            tab.Value.Activate();
            return true;
        }

        public bool RemoveTab(string Name)
        {
            int i = tabs.FindIndex(t => t.Key == Name);
            if (i < 0) return false;
            tabs[i].Value.Close();
            return true;
        }

        public Package GetPackageByID(int PackageID) => One(() => new Package(this), "Package_ID=@p0", PackageID);
        public Package GetPackageByGuid(string GUID) => One(() => new Package(this), "ea_guid=@p0", GUID);
        public Element GetElementByID(int ElementID) => One(() => new Element(this), "Object_ID=@p0", ElementID);
        public Element GetElementByGuid(string GUID) => One(() => new Element(this), "ea_guid=@p0", GUID);
        public Diagram GetDiagramByID(int DiagramID) => One(() => new Diagram(this), "Diagram_ID=@p0", DiagramID);
        public Diagram GetDiagramByGuid(string GUID) => One(() => new Diagram(this), "ea_guid=@p0", GUID);
        public Connector GetConnectorByGuid(string GUID) => One(() => new Connector(this), "ea_guid=@p0", GUID);
        public Connector GetConnectorByID(int ConnectorID) => One(() => new Connector(this), "Connector_ID=@p0", ConnectorID);

        /// <summary>Runs a SELECT and answers in the tool's XML: EADATA/Dataset_0/Data/Row/Column.</summary>
        public string SQLQuery(string SQL)
        {
            var sb = new StringBuilder();
            using (var w = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
            using (var c = Command(SQL))
            using (var r = c.ExecuteReader())
            {
                w.WriteStartElement("EADATA");
                w.WriteAttributeString("version", "1.0");
                w.WriteStartElement("Dataset_0");
                w.WriteStartElement("Data");
                while (r.Read())
                {
                    w.WriteStartElement("Row");
                    for (int i = 0; i < r.FieldCount; i++)
                        w.WriteElementString(XmlConvert.EncodeLocalName(r.GetName(i)),
                            r.IsDBNull(i) ? "" : Convert.ToString(r.GetValue(i), CultureInfo.InvariantCulture));
                    w.WriteEndElement();
                }
                w.WriteEndElement();
                w.WriteEndElement();
                w.WriteEndElement();
            }
            return "<?xml version=\"1.0\"?>" + sb;
        }

        public void Execute(string SQL)
        {
            using (var c = Command(SQL)) c.ExecuteNonQuery();
        }

        // The stand-in draws nothing: opening and refreshing views have nothing to do.
        public void OpenDiagram(int DiagramID) { CurrentDiagramID = DiagramID; }

        /// <summary>
        /// Saving a diagram stores a link for each connector between two of its elements that has
        /// none yet, as the tool does for the connectors a diagram shows.
        /// </summary>
        public void SaveDiagram(int DiagramID) =>
            Run("INSERT INTO t_diagramlinks (DiagramID, ConnectorID, Geometry, Style, Hidden, Path) " +
                "SELECT DISTINCT @p0, c.Connector_ID, '', '', 0, '' FROM t_connector c " +
                "JOIN t_diagramobjects s ON s.Diagram_ID=@p0 AND s.Object_ID=c.Start_Object_ID " +
                "JOIN t_diagramobjects e ON e.Diagram_ID=@p0 AND e.Object_ID=c.End_Object_ID " +
                "WHERE NOT EXISTS (SELECT 1 FROM t_diagramlinks l WHERE l.DiagramID=@p0 AND l.ConnectorID=c.Connector_ID)", DiagramID);
        public void SaveAllDiagrams() { }
        public void RefreshModelView(int PackageID) { }
        public void ReloadDiagram(int DiagramID) { }

        public Project GetProjectInterface() => new Project { repository = this };

        /// <summary>
        /// A notes field in another format. The tool keeps notes as its own markup (HTML-like tags
        /// and entities); "TXT" gives the plain text: tags dropped, line breaks kept, entities decoded.
        /// </summary>
        public string GetFormatFromField(string Format, string Text)
        {
            if (Text == null) return "";
            if (!string.Equals(Format, "TXT", StringComparison.OrdinalIgnoreCase)) return Text;
            var plain = System.Text.RegularExpressions.Regex.Replace(Text, @"<br\s*/?>", "\r\n", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            plain = System.Text.RegularExpressions.Regex.Replace(plain, "<[^>]+>", "");
            return System.Net.WebUtility.HtmlDecode(plain);
        }

        // ---- members the PowerPoint add-in calls ----

        public void RefreshOpenDiagrams(bool FullReload) { }
        public void CloseDiagram(int DiagramID) { if (CurrentDiagramID == DiagramID) CurrentDiagramID = 0; }

        /// <summary>The project's own GUID, made once and kept in the file (usys_system).</summary>
        public string ProjectGUID
        {
            get
            {
                if (Scalar("SELECT Value FROM usys_system WHERE Property='ProjectGUID'") is string guid) return guid;
                guid = NewGuid();
                Run("INSERT INTO usys_system (Property, Value) VALUES ('ProjectGUID', @p0)", guid);
                return guid;
            }
        }

        /// <summary>The licence call. The stand-in refuses the licence: it always answers 0 with 0 days.</summary>
        public int __TempDebug(int code, DateTime date, out int days)
        {
            days = 0;
            return 0;
        }

        // ---- storage used by the row objects ----

        internal static string NewGuid() => "{" + Guid.NewGuid().ToString().ToUpperInvariant() + "}";

        private SqliteCommand Command(string sql, params object[] args)
        {
            if (conn == null) throw new InvalidOperationException("No project is open.");
            var c = conn.CreateCommand();
            c.CommandText = sql;
            for (int i = 0; i < args.Length; i++) c.Parameters.AddWithValue("@p" + i, args[i] ?? DBNull.Value);
            return c;
        }

        internal List<T> Load<T>(Func<T> make, string where, params object[] args) where T : RowObject
        {
            var list = new List<T>();
            var probe = make();
            using (var c = Command("SELECT * FROM " + probe.Table + " WHERE " + where + " ORDER BY " + probe.Order, args))
            using (var r = c.ExecuteReader())
                while (r.Read())
                {
                    var o = make();
                    for (int i = 0; i < r.FieldCount; i++) o.Cols[r.GetName(i)] = r.IsDBNull(i) ? null : r.GetValue(i);
                    list.Add(o);
                }
            return list;
        }

        private T One<T>(Func<T> make, string where, object arg) where T : RowObject =>
            Load(make, where, arg).FirstOrDefault();

        internal object Scalar(string sql, params object[] args)
        {
            using (var c = Command(sql, args)) return c.ExecuteScalar();
        }

        internal void Run(string sql, params object[] args)
        {
            using (var c = Command(sql, args)) c.ExecuteNonQuery();
        }

        internal void Save(RowObject o)
        {
            if (o.HasGuid && o.Str("ea_guid") == "") o.Cols["ea_guid"] = NewGuid();
            var cols = o.Cols.Keys.Where(k => !k.Equals(o.Key, StringComparison.OrdinalIgnoreCase)).ToList();
            bool insert = o.RowId == 0;
            var sql = insert
                ? "INSERT INTO " + o.Table + " (" + string.Join(",", cols) + ") VALUES (" + string.Join(",", cols.Select((k, i) => "@p" + i)) + ")"
                : "UPDATE " + o.Table + " SET " + string.Join(",", cols.Select((k, i) => k + "=@p" + i)) + " WHERE " + o.Key + "=@p" + cols.Count;
            var args = cols.Select(k => o.Cols[k]).ToList();
            if (!insert) args.Add(o.RowId);
            Run(sql, args.ToArray());
            if (insert) o.Cols[o.Key] = Convert.ToInt32(Scalar("SELECT last_insert_rowid()"));
        }
    }

    public class App
    {
        public Project Project => new Project();
    }

    public class Project
    {
        /// <summary>The stand-in reads no XMI: it answers with the error text, as the tool does on failure.</summary>
        public string ImportPackageXMI(string PackageGUID, string Filename, int ImportDiagrams, int StripGUIDs) =>
            "XMI import is not available in this stand-in.";

        /// <summary>The stand-in draws nothing: it writes a blank placeholder image at FileName and answers true.</summary>
        public bool PutDiagramImageToFile(string DiagramGUID, string FileName, int Type) => WriteBlankImage(FileName);

        // ---- members the PowerPoint add-in calls ----
        internal Repository repository;

        /// <summary>The stand-in keeps no cache: the model is always read from the file.</summary>
        public void ReloadProject() { }

        /// <summary>Writes the diagram open in the view as a blank placeholder image; false when no diagram is open.</summary>
        public bool SaveDiagramImageToFile(string FileName) =>
            repository != null && repository.CurrentDiagramID != 0 && WriteBlankImage(FileName);

        /// <summary>A blank placeholder image in the format the file's extension names (.svg, .jpg, .bmp, .gif, else PNG).</summary>
        private static bool WriteBlankImage(string FileName)
        {
            string extension = Path.GetExtension(FileName).ToLowerInvariant();
            if (extension == ".svg")
            {
                File.WriteAllText(FileName, "<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"400\" height=\"300\"/>");
                return true;
            }
            var format = extension == ".jpg" || extension == ".jpeg" ? System.Drawing.Imaging.ImageFormat.Jpeg
                : extension == ".bmp" ? System.Drawing.Imaging.ImageFormat.Bmp
                : extension == ".gif" ? System.Drawing.Imaging.ImageFormat.Gif : System.Drawing.Imaging.ImageFormat.Png;
            using (var image = new System.Drawing.Bitmap(400, 300))
            using (var paint = System.Drawing.Graphics.FromImage(image))
            using (var file = File.Create(FileName))
            {
                paint.Clear(System.Drawing.Color.White);
                image.Save(file, format);
            }
            return true;
        }
    }

    /// <summary>A tagged-value type of the model, one row of t_propertytypes.</summary>
    public class PropertyType : RowObject
    {
        internal PropertyType(Repository repo) : base(repo, "t_propertytypes", "PropertyID", "Property", false) { }

        internal static PropertyType New(Repository repo, string tag, string description)
        {
            var p = new PropertyType(repo);
            p.Set("Property", tag);
            p.Set("Description", description);
            p.Set("Notes", "");
            return p;
        }

        public string Tag { get => Str("Property"); set => Set("Property", value); }
        public string Description { get => Str("Description"); set => Set("Description", value); }
        public string Detail { get => Str("Notes"); set => Set("Notes", value); }
    }
}
