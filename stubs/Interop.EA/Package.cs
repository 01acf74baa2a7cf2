// Stand-in for the modelling tool's automation API (namespace EA): a package, one row of t_package.
// A package below a root model also has its own element (a t_object row of type 'Package' with
// PDATA1 = the package ID and the package's GUID), as in the tool.
using System.Collections.Generic;
using System.Linq;

namespace EA
{
    public partial class Package : RowObject
    {
        internal Package(Repository repo) : base(repo, "t_package", "Package_ID", "Name", true) { }

        internal static Package New(Repository repo, string name, int parentId)
        {
            var p = new Package(repo);
            p.Set("Name", name);
            p.Set("Parent_ID", parentId);
            return p;
        }

        public ObjectType ObjectType => ObjectType.otPackage;
        public int PackageID => RowId;
        public string PackageGUID => Str("ea_guid");
        public string Name { get => Str("Name"); set => Set("Name", value); }
        public int ParentID { get => Int("Parent_ID"); set => Set("Parent_ID", value); }

        /// <summary>The package's own element; null for a root model or an unsaved package.</summary>
        public Element Element => RowId == 0 ? null :
            Repo.Load(() => new Element(Repo), "Object_Type='Package' AND PDATA1=@p0", RowId.ToString()).FirstOrDefault();

        public Collection Packages => new Collection(
            () => Children(() => new Package(Repo), "Parent_ID=@p0"),
            (name, type) => New(Repo, name, PackageID));

        public Collection Elements => new Collection(
            () => Children(() => new Element(Repo), "Package_ID=@p0 AND ParentID=0 AND Object_Type<>'Package'"),
            (name, type) => Element.New(Repo, name, type, PackageID, 0));

        public Collection Diagrams => new Collection(
            () => Children(() => new Diagram(Repo), "Package_ID=@p0 AND ParentID=0"),
            (name, type) => Diagram.New(Repo, name, type, PackageID));

        /// <summary>The connectors of the package's own element.</summary>
        public Collection Connectors => new Collection(
            () => Element?.Connectors.Cast<Connector>().ToList() ?? new List<Connector>(),
            (name, type) => Connector.New(Repo, name, type, Element?.ElementID ?? 0));

        // Read by the Excel ribbon's construct picker: the package's flags ("isModel=1;…") and its
        // element's stereotypes.
        public string Flags { get => Str("PackageFlags"); set => Set("PackageFlags", value); }
        public string StereotypeEx => Element?.StereotypeEx ?? "";

        public override bool Update()
        {
            base.Update();
            if (ParentID == 0) return true;
            var e = Element ?? Element.New(Repo, Name, "Package", ParentID, 0);
            e.Set("Name", Name);
            e.Set("Package_ID", ParentID);
            e.Set("PDATA1", PackageID.ToString());
            e.Set("ea_guid", PackageGUID);
            e.Update();
            return true;
        }
    }
}
