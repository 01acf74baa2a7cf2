// Stand-in for the modelling tool's automation API (namespace EA): an element's attributes
// (t_attribute), operations (t_operation) and their parameters (t_operationparams), tagged values
// (t_objectproperties, t_attributetag, t_operationtag) and template parameters
// (t_templateparameter), one row each.
namespace EA
{
    public partial class Attribute : RowObject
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
        public int AttributeID => RowId;
        public string AttributeGUID => Str("ea_guid");
        public int ParentID => Int("Object_ID");
        public ObjectType ObjectType => ObjectType.otAttribute;
        public string Notes { get => Str("Notes"); set => Set("Notes", value); }
        /// <summary>The alias, kept in t_attribute.Style as in the tool.</summary>
        public string Alias { get => Str("Style"); set => Set("Style", value); }
        /// <summary>The initial value (the tool's column "Default"; renamed here, as the stand-in's SQL does not quote names).</summary>
        public string Default { get => Str("DefaultValue"); set => Set("DefaultValue", value); }
        public string Containment { get => Str("Containment"); set => Set("Containment", value); }
        public bool IsStatic { get => Int("IsStatic") != 0; set => Set("IsStatic", value); }
        public bool IsConst { get => Int("Const") != 0; set => Set("Const", value); }
        public string Stereotype { get => Str("Stereotype"); set => Set("Stereotype", value); }
        /// <summary>
        /// StereotypeEx reads and writes the same column as Stereotype in this stub, so it holds a
        /// single stereotype. In the tool, StereotypeEx lists all of the attribute's applied
        /// stereotypes, separated by commas.
        /// </summary>
        public string StereotypeEx { get => Str("Stereotype"); set => Set("Stereotype", value); }

        /// <summary>Tagged values (t_attributetag); AddNew takes the name and the value.</summary>
        public Collection TaggedValues => new Collection(
            () => Children(() => new AttributeTag(Repo), "ElementID=@p0"),
            (name, value) => AttributeTag.New(Repo, name, value, AttributeID));
    }

    public partial class Method : RowObject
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
        public int MethodID => RowId;
        public string MethodGUID => Str("ea_guid");
        public int ParentID => Int("Object_ID");
        public ObjectType ObjectType => ObjectType.otMethod;
        public string ReturnType { get => Str("Type"); set => Set("Type", value); }
        public string Notes { get => Str("Notes"); set => Set("Notes", value); }
        /// <summary>The alias, kept in t_operation.Style as in the tool.</summary>
        public string Alias { get => Str("Style"); set => Set("Style", value); }
        public bool IsStatic { get => Int("IsStatic") != 0; set => Set("IsStatic", value); }
        public bool Abstract { get => Int("Abstract") != 0; set => Set("Abstract", value); }
        public string Stereotype { get => Str("Stereotype"); set => Set("Stereotype", value); }
        /// <summary>
        /// StereotypeEx uses the same column as Stereotype in this stub, so it holds only one
        /// stereotype. In the tool, it gives every applied stereotype of the operation as a
        /// comma-separated list.
        /// </summary>
        public string StereotypeEx { get => Str("Stereotype"); set => Set("Stereotype", value); }

        /// <summary>Parameters (t_operationparams) in their order; AddNew takes the name and the type.</summary>
        public Collection Parameters => new Collection(
            () => Children(() => new Parameter(Repo), "OperationID=@p0"),
            (name, type) => Parameter.New(Repo, name, type, MethodID));

        /// <summary>Tagged values (t_operationtag); AddNew takes the name and the value.</summary>
        public Collection TaggedValues => new Collection(
            () => Children(() => new MethodTag(Repo), "ElementID=@p0"),
            (name, value) => MethodTag.New(Repo, name, value, MethodID));
    }

    public partial class Parameter : RowObject
    {
        internal Parameter(Repository repo) : base(repo, "t_operationparams", "ParamID", "Name", true) { }
        internal override string Order => "Pos, ParamID";

        internal static Parameter New(Repository repo, string name, string type, int operationId)
        {
            var p = new Parameter(repo);
            p.Set("OperationID", operationId);
            p.Set("Name", name);
            p.Set("Type", type);
            p.Set("Pos", 0);
            return p;
        }

        public string Name { get => Str("Name"); set => Set("Name", value); }
        public string Type { get => Str("Type"); set => Set("Type", value); }
    }

    /// <summary>A tagged value of an attribute (t_attributetag) or of an operation (t_operationtag).</summary>
    public abstract class FeatureTag : RowObject
    {
        internal FeatureTag(Repository repo, string table) : base(repo, table, "PropertyID", "Property", true) { }

        internal void Init(string name, string value, int featureId)
        {
            Set("ElementID", featureId);
            Set("Property", name);
            Set("VALUE", value);
            Set("NOTES", "");
        }

        public string Name { get => Str("Property"); set => Set("Property", value); }
        public string Value { get => Str("VALUE"); set => Set("VALUE", value); }
        public string Notes { get => Str("NOTES"); set => Set("NOTES", value); }
    }

    public class AttributeTag : FeatureTag
    {
        internal AttributeTag(Repository repo) : base(repo, "t_attributetag") { }

        internal static AttributeTag New(Repository repo, string name, string value, int attributeId)
        {
            var t = new AttributeTag(repo);
            t.Init(name, value, attributeId);
            return t;
        }
    }

    public class MethodTag : FeatureTag
    {
        internal MethodTag(Repository repo) : base(repo, "t_operationtag") { }

        internal static MethodTag New(Repository repo, string name, string value, int methodId)
        {
            var t = new MethodTag(repo);
            t.Init(name, value, methodId);
            return t;
        }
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
