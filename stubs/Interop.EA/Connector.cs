// Stand-in for the modelling tool's automation API (namespace EA): a connector, one row of
// t_connector; its two ends are views on the same row.
namespace EA
{
    public partial class Connector : RowObject
    {
        internal Connector(Repository repo) : base(repo, "t_connector", "Connector_ID", "Name", true) { }

        internal static Connector New(Repository repo, string name, string type, int clientId)
        {
            var c = new Connector(repo);
            c.Set("Name", name);
            c.Set("Connector_Type", type);
            c.Set("Direction", "Unspecified");
            c.Set("Stereotype", "");
            c.Set("Start_Object_ID", clientId);
            c.Set("End_Object_ID", 0);
            c.Set("RouteStyle", 0);
            c.Set("SourceCard", "");
            c.Set("DestCard", "");
            c.Set("SourceRole", "");
            c.Set("DestRole", "");
            return c;
        }

        public int ConnectorID => RowId;
        public string ConnectorGUID => Str("ea_guid");
        public string Name { get => Str("Name"); set => Set("Name", value); }
        public string Type { get => Str("Connector_Type"); set => Set("Connector_Type", value); }
        public string Stereotype { get => Str("Stereotype"); set => Set("Stereotype", value); }
        /// <summary>
        /// StereotypeEx here reads and writes the same single Stereotype column, whereas in the
        /// tool it is the comma-separated list of all applied stereotypes.
        /// </summary>
        public string StereotypeEx { get => Str("Stereotype"); set => Set("Stereotype", value); }
        public string Direction { get => Str("Direction"); set => Set("Direction", value); }
        public int RouteStyle { get => Int("RouteStyle"); set => Set("RouteStyle", value); }
        public int ClientID { get => Int("Start_Object_ID"); set => Set("Start_Object_ID", value); }
        public int SupplierID { get => Int("End_Object_ID"); set => Set("End_Object_ID", value); }

        /// <summary>Tagged values (t_connectortag); AddNew takes the name and the value.</summary>
        public Collection TaggedValues => new Collection(
            () => Children(() => new ConnectorTag(Repo), "ElementID=@p0"),
            (name, value) => ConnectorTag.New(Repo, name, value, ConnectorID));

        /// <summary>Stores the row; a stereotype of a technology brings its tagged values, as in the tool.</summary>
        public override bool Update()
        {
            base.Update();
            foreach (var tag in Technology.Tags(Stereotype))
                if (TaggedValues.GetByName(tag) == null) ConnectorTag.New(Repo, tag, "", ConnectorID).Update();
            // Update always returns true here, whereas the tool returns false when saving fails.
            return true;
        }

        /// <summary>The source end; its changes are stored by the connector's Update().</summary>
        public ConnectorEnd ClientEnd => new ConnectorEnd(this, "Source");
        /// <summary>The target end; its changes are stored by the connector's Update().</summary>
        public ConnectorEnd SupplierEnd => new ConnectorEnd(this, "Dest");
    }

    public partial class ConnectorEnd
    {
        private readonly Connector owner;
        private readonly string prefix;

        internal ConnectorEnd(Connector owner, string prefix)
        {
            this.owner = owner; this.prefix = prefix;
        }

        public string Cardinality { get => owner.Str(prefix + "Card"); set => owner.Set(prefix + "Card", value); }
        public string Role { get => owner.Str(prefix + "Role"); set => owner.Set(prefix + "Role", value); }
        public string Stereotype { get => owner.Str(prefix + "Stereotype"); set => owner.Set(prefix + "Stereotype", value); }
        public string StereotypeEx { get => owner.Str(prefix + "Stereotype"); set => owner.Set(prefix + "Stereotype", value); }
    }

    public partial class ConnectorTag : RowObject
    {
        internal ConnectorTag(Repository repo) : base(repo, "t_connectortag", "PropertyID", "Property", false) { }

        internal static ConnectorTag New(Repository repo, string name, string value, int connectorId)
        {
            var t = new ConnectorTag(repo);
            t.Set("ElementID", connectorId);
            t.Set("Property", name);
            t.Set("VALUE", value);
            t.Set("NOTES", "");
            return t;
        }

        public string Name { get => Str("Property"); set => Set("Property", value); }
        public string Value { get => Str("VALUE"); set => Set("VALUE", value); }
        public string Notes { get => Str("NOTES"); set => Set("NOTES", value); }
    }
}
