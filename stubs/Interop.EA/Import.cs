// Stand-in for the modelling tool's automation API (namespace EA): what a document import writes
// besides elements - a package's notes, an element's tests, scenarios, constraints and resources,
// the glossary, parameters' and connectors' further fields - one row each in the tool's tables
// (scenario steps are kept in the scenario's XMLContent, as in the tool).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;

namespace EA
{
    public partial class Repository
    {
        public Collection Terms => new Collection(
            () => Load(() => new GlossaryTerm(this), "1=1"),
            (term, type) => GlossaryTerm.New(this, term, type));

        public Method GetMethodByGuid(string GUID) => One(() => new Method(this), "ea_guid=@p0", GUID);
        public Method GetMethodByID(int MethodID) => One(() => new Method(this), "OperationID=@p0", MethodID);
        public Attribute GetAttributeByGuid(string GUID) => One(() => new Attribute(this), "ea_guid=@p0", GUID);
    }

    public partial class Package
    {
        public string Notes { get => Str("Notes"); set => Set("Notes", value); }
        public string Version { get => Str("Version"); set => Set("Version", value); }
        public int TreePos { get => Int("TreePos"); set => Set("TreePos", value); }
    }

    public partial class Element
    {
        /// <summary>The stereotype with its profile; the stand-in has no profiles, so the stereotype.</summary>
        public string FQStereotype => Stereotype;

        /// <summary>
        /// The body is empty in this stub. In the tool, Refresh updates the element's features in
        /// the project view.
        /// </summary>
        public void Refresh() { }

        /// <summary>Keeps the file's text as the element's linked document (the stand-in's column LinkedDocument).</summary>
        public bool LoadLinkedDocument(string FileName)
        {
            // The text is stored as read, whatever the file holds; the tool loads the file as a
            // rich-text document. A missing file gives false before anything is written.
            if (!File.Exists(FileName)) return false;
            Set("LinkedDocument", File.ReadAllText(FileName));
            return true;
        }

        public Collection Tests => new Collection(
            () => Children(() => new Test(Repo), "Object_ID=@p0"),
            (name, type) => Test.New(Repo, name, type, ElementID));

        public Collection Scenarios => new Collection(
            () => Children(() => new Scenario(Repo), "Object_ID=@p0"),
            (name, type) => Scenario.New(Repo, name, type, ElementID));

        public Collection Constraints => new Collection(
            () => Children(() => new Constraint(Repo), "Object_ID=@p0"),
            (name, type) => Constraint.New(Repo, name, type, ElementID));

        public Collection Resources => new Collection(
            () => Children(() => new Resource(Repo), "Object_ID=@p0"),
            (name, role) => Resource.New(Repo, name, role, ElementID));
    }

    public partial class Attribute
    {
        public string Style { get => Str("StyleEx"); set => Set("StyleEx", value); }
        public string Length { get => Str("Length"); set => Set("Length", value); }
        public bool IsID { get => Int("IsID") != 0; set => Set("IsID", value); }
        public bool IsDerived { get => Int("Derived") != 0; set => Set("Derived", value); }
        public string Container { get => Str("Container"); set => Set("Container", value); }
    }

    public partial class Method
    {
        public bool IsPure { get => Int("Pure") != 0; set => Set("Pure", value); }
        public bool IsConst { get => Int("Const") != 0; set => Set("Const", value); }
        public bool IsQuery { get => Int("IsQuery") != 0; set => Set("IsQuery", value); }
        public bool ReturnIsArray { get => Int("ReturnArray") != 0; set => Set("ReturnArray", value); }
        public bool IsSynchronized { get => Int("Concurrency") != 0; set => Set("Concurrency", value); }
    }

    public partial class Parameter
    {
        public string ParameterGUID => Str("ea_guid");
        public string Notes { get => Str("Notes"); set => Set("Notes", value); }
        public string Alias { get => Str("Style"); set => Set("Style", value); }
        public string Default { get => Str("DefaultValue"); set => Set("DefaultValue", value); }
        public string Kind { get => Str("Kind"); set => Set("Kind", value); }
        public bool IsConst { get => Int("Const") != 0; set => Set("Const", value); }

        /// <summary>Tagged values; AddNew takes the name and the value.</summary>
        public Collection TaggedValues => new Collection(
            () => RowId == 0 ? new List<ParamTag>() : Repo.Load(() => new ParamTag(Repo), "ElementID=@p0", ParameterGUID),
            (name, value) => ParamTag.New(Repo, name, value, ParameterGUID));
    }

    /// <summary>A tagged value of a parameter (t_taggedvalue, keyed by the parameter's GUID).</summary>
    public class ParamTag : RowObject
    {
        internal ParamTag(Repository repo) : base(repo, "t_taggedvalue", "TagID", "TagName", true) { }

        internal static ParamTag New(Repository repo, string name, string value, string parameterGuid)
        {
            var t = new ParamTag(repo);
            t.Set("ElementID", parameterGuid);
            t.Set("BaseClass", "PARAMETER");
            t.Set("TagName", name);
            t.Set("TagValue", value);
            return t;
        }

        public string FQName => Str("TagName");
        public string Tag => Str("TagName");
        public string Value { get => Str("TagValue"); set => Set("TagValue", value); }
    }

    public partial class Connector
    {
        public string Alias { get => Str("Alias"); set => Set("Alias", value); }
        public string Notes { get => Str("Notes"); set => Set("Notes", value); }
        public string StyleEx { get => Str("StyleEx"); set => Set("StyleEx", value); }

        public Collection Constraints => new Collection(
            () => Children(() => new ConnectorConstraint(Repo), "ConnectorID=@p0"),
            (name, type) => ConnectorConstraint.New(Repo, name, type, ConnectorID));
    }

    public partial class ConnectorEnd
    {
        public string Alias { get => owner.Str(prefix + "Alias"); set => owner.Set(prefix + "Alias", value); }
        public string RoleNote { get => owner.Str(prefix + "RoleNote"); set => owner.Set(prefix + "RoleNote", value); }
        public string RoleType { get => owner.Str(prefix + "RoleType"); set => owner.Set(prefix + "RoleType", value); }
        public string Visibility { get => owner.Str(prefix + "Access"); set => owner.Set(prefix + "Access", value); }
        public string Navigable { get => owner.Str(prefix + "IsNavigable"); set => owner.Set(prefix + "IsNavigable", value); }
        public string Constraint { get => owner.Str(prefix + "Constraint"); set => owner.Set(prefix + "Constraint", value); }
        public string Qualifier { get => owner.Str(prefix + "Qualifier"); set => owner.Set(prefix + "Qualifier", value); }
        public string IsChangeable { get => owner.Str(prefix + "Changeable"); set => owner.Set(prefix + "Changeable", value); }
        public string Containment { get => owner.Str(prefix + "Containment"); set => owner.Set(prefix + "Containment", value); }
        public int Aggregation { get => owner.Int(prefix + "IsAggregate"); set => owner.Set(prefix + "IsAggregate", value); }
        public int Ordering { get => owner.Int(prefix + "IsOrdered"); set => owner.Set(prefix + "IsOrdered", value); }
        public bool AllowDuplicates { get => owner.Int(prefix + "AllowDuplicates") != 0; set => owner.Set(prefix + "AllowDuplicates", value); }
        public bool Derived { get => owner.Int(prefix + "Derived") != 0; set => owner.Set(prefix + "Derived", value); }
        public bool DerivedUnion { get => owner.Int(prefix + "DerivedUnion") != 0; set => owner.Set(prefix + "DerivedUnion", value); }
        public bool OwnedByClassifier { get => owner.Int(prefix + "Owned") != 0; set => owner.Set(prefix + "Owned", value); }
    }

    public partial class ConnectorTag
    {
        public int ConnectorID { get => Int("ElementID"); set => Set("ElementID", value); }
    }

    public class ConnectorConstraint : RowObject
    {
        internal ConnectorConstraint(Repository repo) : base(repo, "t_connectorconstraint", "ConstraintID", "ConstraintName", false) { }

        internal static ConnectorConstraint New(Repository repo, string name, string type, int connectorId)
        {
            var c = new ConnectorConstraint(repo);
            c.Set("ConnectorID", connectorId);
            c.Set("ConstraintName", name);
            c.Set("ConstraintType", type);
            c.Set("Notes", "");
            return c;
        }

        public string Name { get => Str("ConstraintName"); set => Set("ConstraintName", value); }
        public string Type { get => Str("ConstraintType"); set => Set("ConstraintType", value); }
        public string Notes { get => Str("Notes"); set => Set("Notes", value); }
    }

    /// <summary>An element's constraint (t_objectconstraint).</summary>
    public class Constraint : RowObject
    {
        internal Constraint(Repository repo) : base(repo, "t_objectconstraint", "ConstraintID", "ConstraintName", false) { }

        internal static Constraint New(Repository repo, string name, string type, int objectId)
        {
            var c = new Constraint(repo);
            c.Set("Object_ID", objectId);
            c.Set("ConstraintName", name);
            c.Set("ConstraintType", type);
            c.Set("Notes", "");
            c.Set("Status", "Approved");
            return c;
        }

        public string Name { get => Str("ConstraintName"); set => Set("ConstraintName", value); }
        public string Type { get => Str("ConstraintType"); set => Set("ConstraintType", value); }
        public string Notes { get => Str("Notes"); set => Set("Notes", value); }
        public string Status { get => Str("Status"); set => Set("Status", value); }
    }

    /// <summary>A resource allocated to an element (t_objectresource).</summary>
    public class Resource : RowObject
    {
        internal Resource(Repository repo) : base(repo, "t_objectresource", "ResourceID", "ResourceName", false) { }

        internal static Resource New(Repository repo, string name, string role, int objectId)
        {
            var r = new Resource(repo);
            r.Set("Object_ID", objectId);
            r.Set("ResourceName", name);
            r.Set("Role", role);
            r.Set("Notes", "");
            return r;
        }

        public string Name { get => Str("ResourceName"); set => Set("ResourceName", value); }
        public string Role { get => Str("Role"); set => Set("Role", value); }
        public string Notes { get => Str("Notes"); set => Set("Notes", value); }
    }

    /// <summary>A test of an element (t_objecttests).</summary>
    public class Test : RowObject
    {
        internal Test(Repository repo) : base(repo, "t_objecttests", "TestID", "Test", false) { }

        internal static Test New(Repository repo, string name, string type, int objectId)
        {
            var t = new Test(repo);
            t.Set("Object_ID", objectId);
            t.Set("Test", name);
            t.Set("TestType", type);
            t.Set("TestClass", 1);
            t.Set("Notes", "");
            return t;
        }

        public string Name { get => Str("Test"); set => Set("Test", value); }
        public string Type { get => Str("TestType"); set => Set("TestType", value); }
        public int Class { get => Int("TestClass"); set => Set("TestClass", value); }
        public string Notes { get => Str("Notes"); set => Set("Notes", value); }
        public string Status { get => Str("Status"); set => Set("Status", value); }
        public string RunBy { get => Str("RunBy"); set => Set("RunBy", value); }
        public string CheckedBy { get => Str("CheckedBy"); set => Set("CheckedBy", value); }
        public DateTime DateRun { get => Cols.TryGetValue("DateRun", out var v) && v != null ? Convert.ToDateTime(v) : DateTime.MinValue; set => Set("DateRun", value); }
        public string Input { get => Str("InputData"); set => Set("InputData", value); }
        public string AcceptanceCriteria { get => Str("AcceptanceCriteria"); set => Set("AcceptanceCriteria", value); }
        public string TestResults { get => Str("TestResults"); set => Set("TestResults", value); }
    }

    /// <summary>A scenario of an element (t_objectscenarios); its steps are kept in XMLContent.</summary>
    public class Scenario : RowObject
    {
        private List<ScenarioStep> steps;

        internal Scenario(Repository repo) : base(repo, "t_objectscenarios", "ScenarioID", "Scenario", true) { }

        internal static Scenario New(Repository repo, string name, string type, int objectId)
        {
            var s = new Scenario(repo);
            s.Set("Object_ID", objectId);
            s.Set("Scenario", name);
            s.Set("ScenarioType", type);
            s.Set("Notes", "");
            return s;
        }

        public string Name { get => Str("Scenario"); set => Set("Scenario", value); }
        public string Type { get => Str("ScenarioType"); set => Set("ScenarioType", value); }
        public string Notes { get => Str("Notes"); set => Set("Notes", value); }

        private List<ScenarioStep> StepList => steps ?? (steps = System.Xml.Linq.XElement.Parse("<path>" + Str("XMLContent") + "</path>")
            .Elements("step").Select(e => new ScenarioStep(this, (string)e.Attribute("name"), (string)e.Attribute("type"))).ToList());

        /// <summary>The steps; Delete marks a step, which leaves the list at the next Refresh, as in the tool.</summary>
        public Collection Steps => new Collection(
            () => StepList,
            (name, type) => new ScenarioStep(this, name, type),
            i => StepList[i].Deleted = true);

        internal void Add(ScenarioStep step)
        {
            if (!StepList.Contains(step)) StepList.Add(step);
        }

        public override bool Update()
        {
            StepList.RemoveAll(s => s.Deleted);
            Set("XMLContent", string.Concat(StepList.Select(s => "<step name=\"" + SecurityElement.Escape(s.Name) + "\" type=\"" + SecurityElement.Escape(s.StepType) + "\"/>")));
            return base.Update();
        }

        /// <summary>
        /// This stub always returns an empty string. In the tool, GetLastError gives the text of
        /// the most recent error.
        /// </summary>
        public string GetLastError() => "";
    }

    public class ScenarioStep
    {
        private readonly Scenario owner;
        internal bool Deleted;

        internal ScenarioStep(Scenario owner, string name, string type)
        {
            this.owner = owner; Name = name; StepType = type;
        }

        public string Name { get; set; }
        internal string StepType { get; }

        /// <summary>Adds the step to its scenario; it is stored with the scenario's Update().</summary>
        public bool Update()
        {
            owner.Add(this);
            return true;
        }
    }

    /// <summary>A glossary term of the model (t_glossary); an interface, as the type library declares it, for its member Term.</summary>
    public interface Term
    {
        string Term { get; set; }
        string Type { get; set; }
        string Meaning { get; set; }
        bool Update();
    }

    public class GlossaryTerm : RowObject, Term
    {
        internal GlossaryTerm(Repository repo) : base(repo, "t_glossary", "GlossaryID", "Term", false) { }

        internal static GlossaryTerm New(Repository repo, string term, string type)
        {
            var t = new GlossaryTerm(repo);
            t.Set("Term", term);
            t.Set("Type", type);
            t.Set("Meaning", "");
            return t;
        }

        string Term.Term { get => Str("Term"); set => Set("Term", value); }
        public string Type { get => Str("Type"); set => Set("Type", value); }
        public string Meaning { get => Str("Meaning"); set => Set("Meaning", value); }
    }
}
