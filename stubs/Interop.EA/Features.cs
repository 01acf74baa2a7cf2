// Stand-in for the modelling tool's automation API (namespace EA): an element's attributes
// (t_attribute), operations (t_operation), tagged values (t_objectproperties) and template
// parameters (t_templateparameter), one row each.
namespace EA
{
    public class Attribute : RowObject
    {
        internal Attribute(Repository repo) : base(repo, "t_attribute", "ID", "Name", true) { }
        internal override string Order => "Pos, ID";

        internal static Attribute New(Repository repo, string name, string type, int objectId)
        {
            var a = new Attribute(repo);
            a.Set("Object_ID", objectId);
            a.Set("Name", name);
            a.Set("Type", type);
            a.Set("Scope", "Private");
            a.Set("Pos", 0);
            a.Set("IsOrdered", false);
            a.Set("IsCollection", false);
            return a;
        }

        public string Name { get => Str("Name"); set => Set("Name", value); }
        public string Type { get => Str("Type"); set => Set("Type", value); }
        public string Visibility { get => Str("Scope"); set => Set("Scope", value); }
        public int Pos { get => Int("Pos"); set => Set("Pos", value); }
        public bool IsOrdered { get => Int("IsOrdered") != 0; set => Set("IsOrdered", value); }
        public bool IsCollection { get => Int("IsCollection") != 0; set => Set("IsCollection", value); }
    }

    public class Method : RowObject
    {
        internal Method(Repository repo) : base(repo, "t_operation", "OperationID", "Name", true) { }
        internal override string Order => "Pos, OperationID";

        /// <summary>A new operation; the type given to AddNew is its return type.</summary>
        internal static Method New(Repository repo, string name, string type, int objectId)
        {
            var m = new Method(repo);
            m.Set("Object_ID", objectId);
            m.Set("Name", name);
            m.Set("Type", type);
            m.Set("Scope", "Public");
            m.Set("Pos", 0);
            return m;
        }

        public string Name { get => Str("Name"); set => Set("Name", value); }
        public string Visibility { get => Str("Scope"); set => Set("Scope", value); }
    }

    public class TaggedValue : RowObject
    {
        internal TaggedValue(Repository repo) : base(repo, "t_objectproperties", "PropertyID", "Property", true) { }

        internal static TaggedValue New(Repository repo, string name, string value, int objectId)
        {
            var t = new TaggedValue(repo);
            t.Set("Object_ID", objectId);
            t.Set("Property", name);
            t.Set("Value", value);
            t.Set("Notes", "");
            return t;
        }

        public string Name { get => Str("Property"); set => Set("Property", value); }
        public string Value { get => Str("Value"); set => Set("Value", value); }
        public string Notes { get => Str("Notes"); set => Set("Notes", value); }
    }

    public class TemplateParameter : RowObject
    {
        internal TemplateParameter(Repository repo) : base(repo, "t_templateparameter", "ParameterID", "Name", true) { }

        internal static TemplateParameter New(Repository repo, string name, string type, int objectId)
        {
            var p = new TemplateParameter(repo);
            p.Set("Object_ID", objectId);
            p.Set("Name", name);
            p.Set("Type", type);
            return p;
        }

        public string Name { get => Str("Name"); set => Set("Name", value); }
        public string Type { get => Str("Type"); set => Set("Type", value); }
    }
}
