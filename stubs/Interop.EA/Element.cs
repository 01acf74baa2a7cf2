// Stand-in for the modelling tool's automation API (namespace EA): an element, one row of t_object,
// with its owned connectors, features and tagged values, and its property set.
using System.Collections.Generic;

namespace EA
{
    public partial class Element : RowObject
    {
        private Properties properties;

        internal Element(Repository repo) : base(repo, "t_object", "Object_ID", "Name", true) { }

        internal static Element New(Repository repo, string name, string type, int packageId, int parentId)
        {
            var e = new Element(repo);
            e.Set("Object_Type", type);
            e.Set("Name", name);
            e.Set("Alias", "");
            e.Set("Note", "");
            e.Set("Package_ID", packageId);
            e.Set("Stereotype", "");
            e.Set("ParentID", parentId);
            e.Set("NType", 0);
            e.Set("GenType", "");
            return e;
        }

        public int ElementID => RowId;
        public string ElementGUID => Str("ea_guid");
        public string Name { get => Str("Name"); set => Set("Name", value); }
        public string Type { get => Str("Object_Type"); set => Set("Object_Type", value); }
        public string Stereotype { get => Str("Stereotype"); set => Set("Stereotype", value); }
        public int Subtype { get => Int("NType"); set => Set("NType", value); }
        public string Notes { get => Str("Note"); set => Set("Note", value); }
        public string Alias { get => Str("Alias"); set => Set("Alias", value); }
        public string Gentype { get => Str("GenType"); set => Set("GenType", value); }
        public int PackageID { get => Int("Package_ID"); set => Set("Package_ID", value); }
        public int ParentID { get => Int("ParentID"); set => Set("ParentID", value); }
        public bool Locked => false;
        public string StereotypeEx { get => Str("Stereotype"); set => Set("Stereotype", value); }
        public string Version { get => Str("Version"); set => Set("Version", value); }
        public string Status { get => Str("Status"); set => Set("Status", value); }
        public string Author { get => Str("Author"); set => Set("Author", value); }
        public string Phase { get => Str("Phase"); set => Set("Phase", value); }
        public string Complexity { get => Str("Complexity"); set => Set("Complexity", value); }
        public string Difficulty { get => Str("Difficulty"); set => Set("Difficulty", value); }
        public string Priority { get => Str("Priority"); set => Set("Priority", value); }
        public string Visibility { get => Str("Scope"); set => Set("Scope", value); }
        /// <summary>The element's keywords (t_object.PDATA5, as in the tool).</summary>
        public string Tag { get => Str("PDATA5"); set => Set("PDATA5", value); }

        /// <summary>Connectors at either end of this element; AddNew makes this element the client.</summary>
        public Collection Connectors => new Collection(
            () => Children(() => new Connector(Repo), "Start_Object_ID=@p0 OR End_Object_ID=@p0"),
            (name, type) => Connector.New(Repo, name, type, ElementID));

        /// <summary>Diagrams under the element (ParentID = this element); the Excel ribbon's picker lists them.</summary>
        public Collection Diagrams => new Collection(
            () => Children(() => new Diagram(Repo), "ParentID=@p0"),
            (name, type) => { var d = Diagram.New(Repo, name, type, PackageID); d.Set("ParentID", ElementID); return d; });

        /// <summary>Child elements (ParentID = this element).</summary>
        public Collection Elements => new Collection(
            () => Children(() => new Element(Repo), "ParentID=@p0"),
            (name, type) => New(Repo, name, type, PackageID, ElementID));

        /// <summary>Elements embedded in this one; stored like child elements.</summary>
        public Collection EmbeddedElements => Elements;

        public Collection Attributes => new Collection(
            () => Children(() => new Attribute(Repo), "Object_ID=@p0"),
            (name, type) => Attribute.New(Repo, name, type, ElementID));

        public Collection Methods => new Collection(
            () => Children(() => new Method(Repo), "Object_ID=@p0"),
            (name, type) => Method.New(Repo, name, type, ElementID));

        public Collection TemplateParameters => new Collection(
            () => Children(() => new TemplateParameter(Repo), "Object_ID=@p0"),
            (name, type) => TemplateParameter.New(Repo, name, type, ElementID));

        /// <summary>Tagged values; AddNew takes the name and the value.</summary>
        public Collection TaggedValues => new Collection(
            () => Children(() => new TaggedValue(Repo), "Object_ID=@p0"),
            (name, value) => TaggedValue.New(Repo, name, value, ElementID));

        /// <summary>Tagged values including inherited ones; the stand-in has no inheritance, so the same list.</summary>
        public Collection TaggedValuesEx => TaggedValues;

        /// <summary>Makes the diagram the element's composite diagram: NType 8 and PDATA1 = the diagram's ID, as in the tool.</summary>
        public bool SetCompositeDiagram(string GUID)
        {
            var d = Repo.GetDiagramByGuid(GUID);
            if (d == null) return false;
            Set("NType", 8);
            Set("PDATA1", d.DiagramID.ToString());
            return true;
        }

        /// <summary>Stores the row; a stereotype of a technology brings its tagged values, as in the tool.</summary>
        public override bool Update()
        {
            base.Update();
            foreach (var tag in Technology.Tags(Stereotype))
                if (TaggedValues.GetByName(tag) == null) TaggedValue.New(Repo, tag, "", ElementID).Update();
            return true;
        }

        /// <summary>The element's property set, held with this Element object (not stored in the file).</summary>
        public Properties Properties => properties ?? (properties = new Properties());
    }

    public class Properties
    {
        private readonly Dictionary<string, Property> items = new Dictionary<string, Property>();

        public Property Item(object Index)
        {
            var key = Index.ToString();
            if (!items.TryGetValue(key, out var p)) items[key] = p = new Property();
            return p;
        }
    }

    public class Property
    {
        public object Value { get; set; }
    }
}
