/*
 * Serializes an import profile to an XML string and reads it back, and supplies empty DataTable
 * schemas plus a list-to-DataTable converter for working with profile rows. The XML nests as
 * Profile, then Document, then Styles, Properties and TableHeaderProperties. EAWIProfile.Create
 * writes the Profile attributes and hands off to Document.Create, which calls Create on Style,
 * Property and TableProperty with the lists passed down from the top. Every Read takes the whole
 * profile XML and picks out only its own level, so callers read each level separately from the
 * same string. Property and TableProperty reads call FindUseCase to recompute whether a mapped
 * element property lies outside the standard element fields, checking a fixed list first and then
 * the repository's property types held in Session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.Data;
using System.Reflection;
using System.IO;
using System.Windows.Forms;





namespace EAWordImporter
{
    /// <summary>
    /// Holds the top-level profile attributes; the nested Document, Style, Property and
    /// TableProperty classes model the levels below it in the XML.
    /// </summary>
    public class EAWIProfile
    {
        /* Anything to do with the project file with the extension EA Profile, using XML */
        public string name { get; set; }
        public string description { get; set; }
        public string type { get; set; }
        public string version { get; set; }
        public string appVersion { get; set; }
        /// <summary>
        /// Optional when reading: a profile without this attribute is still accepted and gets an
        /// empty string here.
        /// </summary>
        public string profileType { get; set; }

        /* public method to create the complete profile and return the contents as XML :) */
         public string Create(Document document, List<Document.Style> styles, List<Document.Property> properties, List<Document.TableProperty> tableProperties)
        {
            // The profile is built by plain string concatenation, so the element and attribute
            // names written here must stay identical to the ones the Read methods look up.
            StringBuilder sb = new StringBuilder();
            Document data = document;

            // our cool XML Profile :) Play with it, save it, it saves your hard work
            sb.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
            // Each attribute value goes through CommonUtilities.EscapeXmlSpecialCharacters before
            // being placed between double quotes, so that a quote or angle bracket in a name or
            // description does not end the attribute early.
            sb.Append("<Profile version=\"" + CommonUtilities.EscapeXmlSpecialCharacters(version) + "\" appVersion=\"" + CommonUtilities.EscapeXmlSpecialCharacters(appVersion) + "\" name=\"" + CommonUtilities.EscapeXmlSpecialCharacters(name) + "\" description=\"" + CommonUtilities.EscapeXmlSpecialCharacters(description) + "\" type=\"" + CommonUtilities.EscapeXmlSpecialCharacters(type) + "\" profileType=\"" + CommonUtilities.EscapeXmlSpecialCharacters(profileType) + "\">");
            // The Document element, with all its styles and properties, is nested inside Profile;
            // the Document-level Read methods depend on this, because they call
            // Element("Document") on the parsed root.
            sb.Append(document.Create(styles, properties, tableProperties));
            sb.Append("</Profile>");

            // The result is a single line with an XML declaration followed by one Profile element
            // and no indentation.
            return sb.ToString();
        }

        /* pass in XML profile (this is an XML element string) and get back the project file properties */
        public List<EAWIProfile> Read(string xml)
        {
            // The result holds either zero or one profile; returning a list lets callers test
            // Count instead of checking for null.
            List<EAWIProfile> pp = new List<EAWIProfile>();
            // XElement.Parse throws an XmlException on malformed input, and this method does not
            // catch it, so callers see that exception directly.
            XElement allData = XElement.Parse(xml);

            // Only name, description, type, version and appVersion are required on the root
            // element; if any one is missing, the profile is skipped and an empty list comes back.
            if ((allData.Attribute("name") != null) && (allData.Attribute("description") != null) && (allData.Attribute("type") != null) && (allData.Attribute("version") != null) && (allData.Attribute("appVersion") != null))
            {
                pp.Add(new EAWIProfile()
                {
                    name = allData.Attribute("name").Value,
                    description = allData.Attribute("description").Value,
                    type = allData.Attribute("type").Value,
                    version = allData.Attribute("version").Value,
                    appVersion = allData.Attribute("appVersion").Value,
                    profileType = allData.Attribute("profileType") != null ? allData.Attribute("profileType").Value : ""
                });
            }

            // For example, a root element carrying all five required attributes but no profileType
            // yields one profile whose profileType is an empty string.
            return pp;
        }

        /// <summary>
        /// Models the Document element and owns the three child lists; its Create writes them and
        /// each child class reads its own part back.
        /// </summary>
        public class Document
        {
            /* Anything to do with the Project File document tag, using XML */
            public string sampleDocumentPath { get; set; }
            /// <summary>
            /// Optional when reading; older profiles without it are read as the string "False".
            /// </summary>
            public string hasConnectors { get; set; }
            public string hasElementProperties { get; set; }
            public string hasElementDefinitionsTable { get; set; }
            /// <summary>
            /// Both this value and elementPropertiesTableType are overwritten by Create when the
            /// current import is an Excel import, so the values set by the caller are not the ones
            /// saved in that case.
            /// </summary>
            public string elementPropertiesContainedIn { get; set; }
            public string propertyDelimiter { get; set; }
            public string elementPropertiesTableType { get; set; }
            public string elementDefinitionsTableType { get; set; }


            /* public method to create the complete data as XML */
             public string Create(List<Style> styles, List<Property> properties, List<TableProperty> tableProperties)
            {
                // The Style, Property and TableProperty instances below carry no data of their
                // own; they exist only so their instance Create methods can serialize the lists
                // passed in.
                StringBuilder sb = new StringBuilder();
                Style style = new Style();
                Property property = new Property();
                TableProperty tableProperty = new TableProperty();

                // This assignment changes this Document object itself, not just the XML output, so
                // the forced values remain on the object after Create returns.
                if (Session.currentImport == Globals.ImportType.itExcel)
                {
                    elementPropertiesContainedIn = "1";
                    elementPropertiesTableType = "-1";
                }

                // Boolean-like settings such as hasConnectors are stored as strings and written
                // exactly as held, with no conversion.
                sb.Append("<Document sampleDocumentPath=\"" + CommonUtilities.EscapeXmlSpecialCharacters(sampleDocumentPath) + "\" hasConnectors=\"" + CommonUtilities.EscapeXmlSpecialCharacters(hasConnectors) + "\" hasElementProperties=\"" + CommonUtilities.EscapeXmlSpecialCharacters(hasElementProperties) + "\" hasElementDefinitionsTable=\"" + CommonUtilities.EscapeXmlSpecialCharacters(hasElementDefinitionsTable) + "\" elementPropertiesContainedIn=\"" + CommonUtilities.EscapeXmlSpecialCharacters(elementPropertiesContainedIn) + "\" propertyDelimiter=\"" + CommonUtilities.EscapeXmlSpecialCharacters(propertyDelimiter) + "\" elementPropertiesTableType=\"" + CommonUtilities.EscapeXmlSpecialCharacters(elementPropertiesTableType) + "\" elementDefinitionsTableType=\"" + CommonUtilities.EscapeXmlSpecialCharacters(elementDefinitionsTableType) + "\">");
                // The child sections are written in a fixed order, Styles then Properties then
                // TableHeaderProperties; each child Read finds its section by element name, so the
                // order only affects how the file looks.
                sb.Append(style.Create(styles));
                sb.Append(property.Create(properties));
                sb.Append(tableProperty.Create(tableProperties));
                sb.Append("</Document>");

                return sb.ToString();
            }

            /* pass in XML project file properties (this is an XML element string) and get back the project file properties */
            public List<Document> Read(string xml)
            {
                // Expects the full Profile XML, not a Document fragment, because it looks for a
                // Document child of the parsed root; a string with no such child leaves s null.
                List<Document> pp = new List<Document>();
                XElement allData = XElement.Parse(xml);
                XElement s = allData.Element("Document");

                // Seven attributes are required, but hasConnectors is not, so profiles saved
                // without connector support still load.
                if ((s.Attribute("sampleDocumentPath") != null) && (s.Attribute("hasElementProperties") != null) && (s.Attribute("hasElementDefinitionsTable") != null) && (s.Attribute("elementPropertiesContainedIn") != null) && (s.Attribute("propertyDelimiter") != null) && (s.Attribute("elementPropertiesTableType") != null) && (s.Attribute("elementDefinitionsTableType") != null))
                {
                    // Like EAWIProfile.Read, this returns at most one entry, and an empty list
                    // when a required attribute is missing.
                    pp.Add(new Document()
                    {
                        sampleDocumentPath = s.Attribute("sampleDocumentPath").Value,
                        hasConnectors = s.Attribute("hasConnectors") != null ? s.Attribute("hasConnectors").Value : "False",
                        hasElementProperties = s.Attribute("hasElementProperties").Value,
                        hasElementDefinitionsTable = s.Attribute("hasElementDefinitionsTable").Value,
                        elementPropertiesContainedIn = s.Attribute("elementPropertiesContainedIn").Value,
                        propertyDelimiter = s.Attribute("propertyDelimiter").Value,
                        elementPropertiesTableType = s.Attribute("elementPropertiesTableType").Value,
                        elementDefinitionsTableType = s.Attribute("elementDefinitionsTableType").Value
                    });
                }

                return pp;
            }

            /// <summary>
            /// One mapping between a document style and an element type, written as a Style element
            /// inside Styles.
            /// </summary>
            public class Style
            {
                /* Anything to do with the Profile style of the document in the project file */
                public string name { get; set; }
                public string elementType { get; set; }
                public string parent { get; set; }
                /// <summary>
                /// Optional when reading; defaults to an empty string.
                /// </summary>
                public string styleName { get; set; }

                /* public method to create the complete data as XML */
                public string Create(List<Style> styles)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append("<Styles>");

                    // An empty list still produces an empty Styles element, so the section always
                    // appears in the output.
                    foreach (Style s in styles)
                    {
                        sb.Append("<Style name=\"" + CommonUtilities.EscapeXmlSpecialCharacters(s.name) + "\" elementType=\"" + CommonUtilities.EscapeXmlSpecialCharacters(s.elementType) + "\" parent=\"" + CommonUtilities.EscapeXmlSpecialCharacters(s.parent) + "\" styleName=\"" + CommonUtilities.EscapeXmlSpecialCharacters(s.styleName) + "\"/>");
                    }

                    sb.Append("</Styles>");

                    return sb.ToString();
                }

                /* pass in XML project file Style properties (this is an XML element string) and get back the project file Style properties */
                public List<Style> Read(string xml)
                {
                    // Parses the whole profile again and walks Profile, Document, Styles, Style; a
                    // Styles element anywhere else is not found.
                    XElement allData = XElement.Parse(xml);
                    XElement dd = allData.Element("Document");
                    // Elements returns every Styles child, so Style entries from more than one
                    // Styles section are all collected in document order.
                    IEnumerable<XElement> gg = dd.Elements("Styles");

                    List<Style> pp = new List<Style>();
                    foreach (XElement s in gg.Elements("Style"))
                    {
                        // Entries lacking name, parent or elementType are skipped without notice
                        // instead of failing the whole read.
                        if ((s.Attribute("name") != null) && (s.Attribute("parent") != null) && (s.Attribute("elementType") != null))
                        {
                            // styleName is the only optional Style attribute.
                            string styleName = "";
                            if (s.Attribute("styleName") != null)
                            {
                                styleName = s.Attribute("styleName").Value;
                            }

                            pp.Add(new Style()
                            {
                                name = s.Attribute("name").Value,
                                elementType = s.Attribute("elementType").Value,
                                parent = s.Attribute("parent").Value,
                                styleName = styleName
                            });
                        }
                    }

                    // The order of the returned styles matches their order in the XML, which is
                    // the order of the list given to Create.
                    return pp;
                }
            }

            /// <summary>
            /// Maps a named value found in the Word document to an element property, optionally as
            /// a tagged value or through a connector described by the connector fields.
            /// </summary>
            public class Property
            {
                /* Anything to do with the Project File Word document properties, using XML */
                public string name { get; set; }
                public string elementProperty { get; set; }
                public bool isTaggedValue { get; set; }
                /// <summary>
                /// Read does not load this from the XML; it recomputes it with FindUseCase, so the
                /// saved attribute only shows the value the object had when it was written.
                /// </summary>
                public bool isPropertyFromOthers { get; set; }
                public string connectorDirection { get; set; }
                public string connectorType { get; set; }
                public string TargetColumnType { get; set; }
                public string connectorStereotype { get; set; }
                public string connectorIndex { get; set; }
                public string connectorTagValue { get; set; }
                public string connectorDelimiter { get; set; }

                /* public method to create the complete data as XML */
                public string Create(List<Property> properties)
                {
                    // Writes one self-closing Property element per list entry, inside a Properties
                    // wrapper.
                    StringBuilder sb = new StringBuilder();
                    sb.Append("<Properties>");

                    // Boolean fields are written through bool.ToString, giving "True" or "False",
                    // which Convert.ToBoolean in Read parses back.
                    foreach (Property p in properties)
                    {
                        // Each connector field is passed through ToString before escaping, so
                        // every one of them has to hold a string when Create is called.
                        sb.Append("<Property name=\"" + CommonUtilities.EscapeXmlSpecialCharacters(p.name) + "\" elementProperty=\"" + CommonUtilities.EscapeXmlSpecialCharacters(p.elementProperty) + "\" isTaggedValue=\"" + CommonUtilities.EscapeXmlSpecialCharacters(p.isTaggedValue.ToString()) + "\" isPropertyFromOthers=\"" + CommonUtilities.EscapeXmlSpecialCharacters(p.isPropertyFromOthers.ToString()) + "\" connectorDirection=\"" + CommonUtilities.EscapeXmlSpecialCharacters(p.connectorDirection.ToString()) + "\" connectorType=\"" + CommonUtilities.EscapeXmlSpecialCharacters(p.connectorType.ToString()) + "\" TargetColumnType=\"" + CommonUtilities.EscapeXmlSpecialCharacters(p.TargetColumnType.ToString()) + "\" connectorStereotype=\"" + CommonUtilities.EscapeXmlSpecialCharacters(p.connectorStereotype.ToString()) + "\" connectorIndex=\"" + CommonUtilities.EscapeXmlSpecialCharacters(p.connectorIndex.ToString()) + "\" connectorTagValue=\"" + CommonUtilities.EscapeXmlSpecialCharacters(p.connectorTagValue.ToString()) + "\" connectorDelimiter=\"" + CommonUtilities.EscapeXmlSpecialCharacters(p.connectorDelimiter.ToString()) + "\"/>");
                    }

                    sb.Append("</Properties>");

                    return sb.ToString();
                }

                /* pass in XML project file properties (this is an XML element string) and get back the project file properties */
                public List<Property> Read(string xml)
                {
                    // Reads from the full profile XML, walking Profile, Document, Properties,
                    // Property; the Property elements under TableHeaderProperties are not picked
                    // up here.
                    XElement allData = XElement.Parse(xml);
                    XElement dd = allData.Element("Document");
                    IEnumerable<XElement> gg = dd.Elements("Properties");

                    List<Property> pp = new List<Property>();
                    foreach (XElement s in gg.Elements("Property"))
                    {
                        // Only name and elementProperty are checked here, but isTaggedValue is
                        // read directly below, so an entry without it fails that read.
                        if ((s.Attribute("name") != null) && (s.Attribute("elementProperty") != null))
                        {
                            // Both branches build the same object, differing only in
                            // isPropertyFromOthers. For example, an elementProperty of
                            // "Glossary_Term" matches the fixed list and yields true, while a
                            // value found neither in the list nor among the repository's property
                            // type tags yields false.
                            if (FindUseCase(s.Attribute("elementProperty").Value))
                                pp.Add(new Property()
                                {
                                    name = s.Attribute("name").Value,
                                    elementProperty = s.Attribute("elementProperty").Value,
                                    isTaggedValue = Convert.ToBoolean(s.Attribute("isTaggedValue").Value),
                                    isPropertyFromOthers = true,
                                    connectorDirection = s.Attribute("connectorDirection") != null ? s.Attribute("connectorDirection").Value : "",
                                    connectorType = s.Attribute("connectorType") != null ? s.Attribute("connectorType").Value : "",
                                    TargetColumnType = s.Attribute("TargetColumnType") != null ? s.Attribute("TargetColumnType").Value : "",
                                    connectorStereotype = s.Attribute("connectorStereotype") != null ? s.Attribute("connectorStereotype").Value : "",
                                    connectorIndex = s.Attribute("connectorIndex") != null ? s.Attribute("connectorIndex").Value : "",
                                    connectorTagValue = s.Attribute("connectorTagValue") != null ? s.Attribute("connectorTagValue").Value : "",
                                    connectorDelimiter = s.Attribute("connectorDelimiter") != null ? s.Attribute("connectorDelimiter").Value : ""
                                });
                            else
                            {
                                // Every connector attribute is optional and defaults to an empty
                                // string, so profiles saved before connectors were added still
                                // load.
                                pp.Add(new Property()
                                {
                                    name = s.Attribute("name").Value,
                                    elementProperty = s.Attribute("elementProperty").Value,
                                    isTaggedValue = Convert.ToBoolean(s.Attribute("isTaggedValue").Value),
                                    isPropertyFromOthers = false,
                                    connectorDirection = s.Attribute("connectorDirection") != null ? s.Attribute("connectorDirection").Value : "",
                                    connectorType = s.Attribute("connectorType") != null ? s.Attribute("connectorType").Value : "",
                                    TargetColumnType = s.Attribute("TargetColumnType") != null ? s.Attribute("TargetColumnType").Value : "",
                                    connectorStereotype = s.Attribute("connectorStereotype") != null ? s.Attribute("connectorStereotype").Value : "",
                                    connectorIndex = s.Attribute("connectorIndex") != null ? s.Attribute("connectorIndex").Value : "",
                                    connectorTagValue = s.Attribute("connectorTagValue") != null ? s.Attribute("connectorTagValue").Value : "",
                                    connectorDelimiter = s.Attribute("connectorDelimiter") != null ? s.Attribute("connectorDelimiter").Value : ""
                                });
                            }
                        }
                    }

                    // The result keeps the document order of the qualifying Property elements.
                    return pp;
                }
            }

            /// <summary>
            /// Maps a column header of a Word table to an element property for a given element type
            /// and table style, with the same optional connector fields as Property plus a
            /// stereotype.
            /// </summary>
            public class TableProperty
            {
                /* Anything to do with the Project File Word table properties (i.e. header names), using XML */
                public string name { get; set; }
                public string elementType { get; set; }
                public string elementProperty { get; set; }
                public bool isTaggedValue { get; set; }
                public bool isPropertyFromOthers { get; set; }
                /// <summary>
                /// Identifies the table style that this header mapping belongs to; Read takes it
                /// directly from the XML, so every saved header entry must carry it.
                /// </summary>
                public string TableStyleId { get; set; }
                public string connectorDirection { get; set; }
                public string connectorType { get; set; }
                public string TargetColumnType { get; set; }
                public string connectorIndex { get; set; }
                public string connectorStereotype { get; set; }
                /// <summary>
                /// Kept separate from connectorStereotype; Read fills each from its own attribute.
                /// </summary>
                public string stereoType { get; set; }
                public string connectorTagValue { get; set; }
                public string connectorDelimiter { get; set; }

                /* public method to create the complete data as XML */
                public string Create(List<TableProperty> tableProperties)
                {
                    // Wraps the header entries in TableHeaderProperties, which separates them from
                    // the Properties section even though both use Property elements.
                    StringBuilder sb = new StringBuilder();
                    sb.Append("<TableHeaderProperties>");

                    // Just as in Property.Create, every string field including stereoType is
                    // converted with ToString, so each field must be set before saving.
                    foreach (TableProperty p in tableProperties)
                    {
                        // The spaces around the equals sign of connectorStereotype are still
                        // well-formed XML, and Read finds the attribute by name alone.
                        sb.Append("<Property name=\"" + CommonUtilities.EscapeXmlSpecialCharacters(p.name) + "\" elementType=\"" + CommonUtilities.EscapeXmlSpecialCharacters(p.elementType) + "\" elementProperty=\"" + CommonUtilities.EscapeXmlSpecialCharacters(p.elementProperty) + "\" TableStyleId=\"" + CommonUtilities.EscapeXmlSpecialCharacters(p.TableStyleId) + "\" isTaggedValue=\"" + CommonUtilities.EscapeXmlSpecialCharacters(p.isTaggedValue.ToString()) + "\" isPropertyFromOthers=\"" + CommonUtilities.EscapeXmlSpecialCharacters(p.isPropertyFromOthers.ToString()) + "\" connectorDirection=\"" + CommonUtilities.EscapeXmlSpecialCharacters(p.connectorDirection.ToString()) + "\" connectorType=\"" + CommonUtilities.EscapeXmlSpecialCharacters(p.connectorType.ToString()) + "\" TargetColumnType=\"" + CommonUtilities.EscapeXmlSpecialCharacters(p.TargetColumnType.ToString()) + "\" connectorIndex=\"" + CommonUtilities.EscapeXmlSpecialCharacters(p.connectorIndex.ToString()) + "\" connectorStereotype = \"" + CommonUtilities.EscapeXmlSpecialCharacters(p.connectorStereotype.ToString()) + "\" stereoType=\"" + CommonUtilities.EscapeXmlSpecialCharacters(p.stereoType.ToString()) + "\" connectorTagValue=\"" + CommonUtilities.EscapeXmlSpecialCharacters(p.connectorTagValue.ToString()) + "\" connectorDelimiter=\"" + CommonUtilities.EscapeXmlSpecialCharacters(p.connectorDelimiter.ToString()) + "\"/>");
                    }

                    sb.Append("</TableHeaderProperties>");

                    return sb.ToString();
                }

                /* pass in XML project file table properties (this is an XML element string) and get back the project file table properties */
                public List<TableProperty> Read(string xml)
                {
                    // Reads from the full profile XML and walks Profile, Document,
                    // TableHeaderProperties, Property.
                    XElement allData = XElement.Parse(xml);
                    XElement dd = allData.Element("Document");
                    // Only Property elements under TableHeaderProperties are read here, so the
                    // document-level Properties section is never mixed in.
                    IEnumerable<XElement> gg = dd.Elements("TableHeaderProperties");

                    List<TableProperty> pp = new List<TableProperty>();
                    foreach (XElement s in gg.Elements("Property"))
                    {
                        // name, elementType and elementProperty are checked, but TableStyleId and
                        // isTaggedValue are also read directly in both branches, so an entry
                        // missing either one fails that read.
                        if ((s.Attribute("name") != null) && (s.Attribute("elementType") != null) && (s.Attribute("elementProperty") != null))
                        {
                            // As in Property.Read, the saved isPropertyFromOthers value is ignored
                            // and recomputed from elementProperty with FindUseCase.
                            if (FindUseCase(s.Attribute("elementProperty").Value))
                                pp.Add(new TableProperty()
                                {
                                    name = s.Attribute("name").Value,
                                    TableStyleId = s.Attribute("TableStyleId").Value,
                                    elementType = s.Attribute("elementType").Value,
                                    elementProperty = s.Attribute("elementProperty").Value,
                                    isTaggedValue = Convert.ToBoolean(s.Attribute("isTaggedValue").Value),
                                    isPropertyFromOthers = true,
                                    connectorDirection = s.Attribute("connectorDirection") != null ? s.Attribute("connectorDirection").Value : "",
                                    connectorType = s.Attribute("connectorType") != null ? s.Attribute("connectorType").Value : "",
                                    TargetColumnType = s.Attribute("TargetColumnType") != null ? s.Attribute("TargetColumnType").Value : "",
                                    connectorIndex = s.Attribute("connectorIndex") != null ? s.Attribute("connectorIndex").Value : "",
                                    connectorStereotype = s.Attribute("connectorStereotype") != null ? s.Attribute("connectorStereotype").Value : "",
                                    stereoType = s.Attribute("stereoType") != null ? s.Attribute("stereoType").Value : "",
                                    connectorTagValue = s.Attribute("connectorTagValue") != null ? s.Attribute("connectorTagValue").Value : "",
                                    connectorDelimiter = s.Attribute("connectorDelimiter") != null ? s.Attribute("connectorDelimiter").Value : ""
                                });
                            else
                            {
                                // Apart from isPropertyFromOthers, this branch sets the same
                                // fields as the branch above, so a new field has to be added to
                                // both.
                                pp.Add(new TableProperty()
                                {
                                    name = s.Attribute("name").Value,
                                    TableStyleId = s.Attribute("TableStyleId").Value,
                                    elementType = s.Attribute("elementType").Value,
                                    elementProperty = s.Attribute("elementProperty").Value,
                                    isTaggedValue = Convert.ToBoolean(s.Attribute("isTaggedValue").Value),
                                    isPropertyFromOthers = false,
                                    connectorDirection = s.Attribute("connectorDirection") != null ? s.Attribute("connectorDirection").Value : "",
                                    connectorType = s.Attribute("connectorType") != null ? s.Attribute("connectorType").Value : "",
                                    TargetColumnType = s.Attribute("TargetColumnType") != null ? s.Attribute("TargetColumnType").Value : "",
                                    connectorIndex = s.Attribute("connectorIndex") != null ? s.Attribute("connectorIndex").Value : "",
                                    connectorStereotype = s.Attribute("connectorStereotype") != null ? s.Attribute("connectorStereotype").Value : "",
                                    stereoType = s.Attribute("stereoType") != null ? s.Attribute("stereoType").Value : "",
                                    connectorTagValue = s.Attribute("connectorTagValue") != null ? s.Attribute("connectorTagValue").Value : "",
                                    connectorDelimiter = s.Attribute("connectorDelimiter") != null ? s.Attribute("connectorDelimiter").Value : ""
                                });
                            }
                        }
                    }

                    // Entries come back in document order; skipped entries leave no gap.
                    return pp;
                }
            }
        }

        /// <summary>
        /// Returns true when the given element property name is either in the fixed list below or
        /// the tag of a property type in the open repository. The comparison uses string.Equals, so
        /// it is exact and case-sensitive: "Glossary_Term" matches but "glossary_term" does not.
        /// </summary>
        public static bool FindUseCase(string data)
        {
            /* known element properties that are stored outside the standard element fields */
            string[] propertyArray = { 
                                        "Scenario_BasicPath","Scenario_BasicPath_Structured","Scenario_Alternate","Scenario_Alternate_Structured", "Scenario_Exception","Scenario_Exception_Structured",
                                        "Constraint_Precondition","Constraint_Postcondition","Constraint_Process","Constraint_Invariant",
                                        "Glossary_Term","Glossary_Type","Glossary_Meaning",
                                        "IsCollection","IsID","IsDerived","Containment","ContainerType","Length","Style","Default","Attribute_Type",
                                        "Code","Behavior","Concurrency","IsStatic","Abstract","ReturnType","Modifiers","MethodName","MethodParameter_Type","MethodParameter_DefaultValue","MethodParameter_FixedValue","MethodParameter_Direction",
                                        "Test Status","Test Type","Class Type","Run By","Checked By","Last Run","Input","Acceptance Criteria","Results"
                                     };

            // The query yields each list entry equal to data; since the list has no duplicate
            // entries, it yields at most one.
            var filter =
              from arr in propertyArray
              where arr.Equals(data)
              select arr;

            // SingleOrDefault returns null when nothing matches, and that null is what the check
            // below relies on.
            string selected = filter.SingleOrDefault();
            if (selected != null)
                return true;

            /* look through the repository's property types as a fallback in case the above list 
               is missing some element properties */
            if (Session.Repository != null)
            {
                // Refresh reloads the property type collection from the repository, so tags added
                // during the session are seen; this costs a repository round trip whenever the
                // fixed list has no match.
                Session.Repository.PropertyTypes.Refresh();
                // SingleOrDefault expects at most one property type with this tag; two property
                // types sharing the same tag would make it throw instead of returning.
                string propertyTag = Session.Repository.PropertyTypes.Cast<EA.PropertyType>()
                    .Where(pt => pt.Tag.Equals(data))
                    .Select(pt => pt.Tag)
                    .SingleOrDefault();
                if (propertyTag != null)
                    return true;
            }

            // Reached when the name is not in the fixed list and either no repository is open or
            // no property type has this tag.
            return false;
        }

        /// <summary>
        /// Builds an empty table schema for document styles; columns added without a type default
        /// to string.
        /// </summary>
        public static DataTable DocumentStyles()
        {
            DataTable table = new DataTable("App_DocumentStyles");
            table.Columns.Add("DocumentStyleId");
            table.Columns.Add("EAElementType");
            table.Columns.Add("DocumentStyleParentId");
            table.Columns.Add("DocumentStyleName");

            return table;
        }

        /// <summary>
        /// Empty schema for document property mappings; only IsTaggedValue and IsPropertyFromOthers
        /// are typed as bool, and every other column holds a string.
        /// </summary>
        public static DataTable DocumentProperties()
        {
            DataTable table = new DataTable("App_DocumentProperties");
            table.Columns.Add("DocumentPropertyName");
            table.Columns.Add("EAElementProperty");
            table.Columns.Add("IsTaggedValue", typeof(bool));
            table.Columns.Add("IsPropertyFromOthers", typeof(bool));
            table.Columns.Add("connectorDirection");
            table.Columns.Add("connectorType");
            table.Columns.Add("TargetColumnType");
            table.Columns.Add("connectorStereotype");
            table.Columns.Add("connectorIndex");
            table.Columns.Add("connectorTagValue");
            table.Columns.Add("connectorDelimiter");

            return table;
        }

        /// <summary>
        /// Empty schema for table header mappings; the column order here differs from the attribute
        /// order TableProperty.Create writes, so code filling it has to match columns by name.
        /// </summary>
        public static DataTable DocumentTableProperties()
        {
            DataTable table = new DataTable("App_TableProperties");
            table.Columns.Add("DocumentPropertyName");
            table.Columns.Add("EAElementType");
            table.Columns.Add("EAElementProperty");
            table.Columns.Add("TableStyleId");
            table.Columns.Add("IsTaggedValue", typeof(bool));
            table.Columns.Add("IsPropertyFromOthers", typeof(bool));
            table.Columns.Add("connectorDirection");
            table.Columns.Add("connectorType");
            table.Columns.Add("TargetColumnType");
            table.Columns.Add("connectorStereotype");
            table.Columns.Add("connectorIndex");
            table.Columns.Add("EAElementStereotype");
            table.Columns.Add("connectorTagValue");
            table.Columns.Add("connectorDelimiter");

            return table;
        }

        /// <summary>
        /// Empty schema for the profile header; every column is a string, just as every EAWIProfile
        /// property is a string.
        /// </summary>
        public static DataTable ProfileConfiguration()
        {
            DataTable table = new DataTable("App_ProfileConfiguration");
            table.Columns.Add("Name");
            table.Columns.Add("Description");
            table.Columns.Add("Type");
            table.Columns.Add("Version");
            table.Columns.Add("AppVersion");
            table.Columns.Add("profileType");

            return table;
        }

        /// <summary>
        /// Empty schema for document settings; it has no column for hasConnectors, even though
        /// Document carries that attribute.
        /// </summary>
        public static DataTable DocumentConfiguration()
        {
            DataTable table = new DataTable("App_DocumentConfiguration");
            table.Columns.Add("SampleDocumentPath");
            table.Columns.Add("HasElementProperties");
            table.Columns.Add("HasElementDefinitionsTable");
            table.Columns.Add("ElementPropertiesContainedIn");
            table.Columns.Add("PropertyDelimiter");
            table.Columns.Add("ElementPropertiesTableType");
            table.Columns.Add("ElementDefinitionsTableType");

            return table;
        }

        /// <summary>
        /// Empty schema for extracted document elements, each tied to a document style by id.
        /// </summary>
        public static DataTable DocumentElements()
        {
            DataTable table = new DataTable("App_DocumentElements");
            table.Columns.Add("DocumentElementId");
            table.Columns.Add("DocumentStyleId");
            table.Columns.Add("DocumentElementText");

            return table;
        }

        /* pass in a list of items and then convert it to a datatable for looping using linq :) */
        public static DataTable ConvertToDataTable<T>(List<T> items)
        {
            // The table is named after the item type, for example "Style" for a List<Style>.
            DataTable dataTable = new DataTable(typeof(T).Name);
            // Only public instance properties become columns, in the order reflection returns
            // them; every column is added without a type, so booleans end up stored as their text
            // form.
            PropertyInfo[] Props = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (PropertyInfo prop in Props)
                dataTable.Columns.Add(prop.Name);

            // An empty list produces a table with columns but no rows.
            foreach (T item in items)
            {
                // One value is collected per property, in the same order as the columns, so that
                // Rows.Add lines each value up with its column.
                object[] values = new object[Props.Length];
                for (int i = 0; i < Props.Length; i++)
                {
                    // Each value is turned into text and trimmed of spaces, newlines and asterisks
                    // at both ends only. For example, " *Heading*\n" becomes "Heading", while "Sub
                    // * Item" keeps its inner asterisk. Every property of every item must be
                    // non-null, because ToString is called directly on the value.
                    values[i] = Props[i].GetValue(item, null).ToString().TrimStart(' ', '\n', '*').TrimEnd(' ', '\n', '*');
                }
                dataTable.Rows.Add(values);
            }
            // The returned table is detached from any DataSet, which leaves it free to be queried
            // with LINQ or bound to a grid by the caller.
            return dataTable;
        }
    }
}
