/*
 * Turns an import profile into one XML string and back: a Profile root holding a Document element,
 * whose Styles, Properties and TableHeaderProperties sections list the style, property and
 * table-header mappings. Each Create method builds its fragment by string concatenation, passing
 * every attribute value through CommonUtilities.EscapeXmlSpecialCharacters, and the enclosing
 * Create nests the inner fragments in a fixed order. Each Read method parses the whole profile
 * string again on its own and takes only its own section, so a caller reading a full profile calls
 * several Read methods with the same text. On reading, isPropertyFromOthers is not taken from the
 * XML but recomputed by FindUseCase, which checks a fixed name list, a connector type table and
 * the repository's property types. DocumentTableProperties supplies an empty DataTable whose
 * columns follow the TableProperty fields.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace EAWordImporter
{
    /// <summary>
    /// Holds the attributes of the Profile root element; the nested Document type and its child
    /// types hold everything below that root.
    /// </summary>
    public class EAXIProfile
    {
        /// <summary>
        /// All six values are written as attributes of the Profile root, and Read fills them back
        /// in from the attributes of the same name.
        /// </summary>
        public string name { get; set; }
        public string description { get; set; }
        public string type { get; set; }
        public string version { get; set; }
        public string appVersion { get; set; }
        public string profileType { get; set; }

        /// <summary>
        /// Returns the complete profile text: the XML declaration, the Profile start tag with this
        /// instance's attributes, the Document fragment built from the given lists, and the closing
        /// tag. No whitespace or line breaks are added between elements.
        /// </summary>
        public string Create(Document document, List<Document.Style> styles, List<Document.Property> properties, List<Document.TableProperty> tableProperties)
        {
            StringBuilder xml = new StringBuilder();
            EAXIProfile.Document doc = document;

            // The declaration is the first thing appended because XML allows it only at the very
            // start of the text.
            xml.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
            xml.Append("<Profile" +
                " version=\"" + CommonUtilities.EscapeXmlSpecialCharacters(version) + "\"" +
                " appVersion=\"" + CommonUtilities.EscapeXmlSpecialCharacters(appVersion) + "\"" +
                " name=\"" + CommonUtilities.EscapeXmlSpecialCharacters(name) + "\"" +
                " description=\"" + CommonUtilities.EscapeXmlSpecialCharacters(description) + "\"" +
                " type=\"" + CommonUtilities.EscapeXmlSpecialCharacters(type) + "\"" +
                " profileType=\"" + CommonUtilities.EscapeXmlSpecialCharacters(profileType) + "\"" + ">");
            // The Document instance passed in supplies its own attributes, and the three lists
            // supply the Styles, Properties and TableHeaderProperties sections, in that order.
            xml.Append(document.Create(styles, properties, tableProperties));
            xml.Append("</Profile>");

            return xml.ToString();
        }

        /// <summary>
        /// Reads only the root element's attributes and returns a list with zero or one profile;
        /// this instance's own fields are left unchanged. Malformed text makes XElement.Parse throw
        /// instead of returning an empty list.
        /// </summary>
        public List<EAXIProfile> Read(string xml)
        {
            List<EAXIProfile> profiles = new List<EAXIProfile>();

            XElement ele = XElement.Parse(xml);
            // name, description, type, version and appVersion must all be present; if any one is
            // missing, the list comes back empty rather than partly filled.
            if ((ele.Attribute("name") != null) && (ele.Attribute("description") != null) && (ele.Attribute("type") != null) && (ele.Attribute("version") != null) && (ele.Attribute("appVersion") != null))
            {
                // profileType is optional and becomes an empty string when the attribute is
                // absent, so text written without it still loads.
                profiles.Add(new EAXIProfile
                {
                    name = ele.Attribute("name").Value,
                    description = ele.Attribute("description").Value,
                    type = ele.Attribute("type").Value,
                    version = ele.Attribute("version").Value,
                    appVersion = ele.Attribute("appVersion").Value,
                    profileType = ele.Attribute("profileType") != null ? ele.Attribute("profileType").Value : "",
                });
            }

            // Callers must check the count: an empty list means the root lacked a required
            // attribute.
            return profiles;
        }

        /// <summary>
        /// Returns true when data names something from one of three sources, checked in this order:
        /// the fixed list below, the first column of the connector type table, and the Tag of each
        /// repository property type. Every comparison is exact and case sensitive, so "isstatic"
        /// does not match "IsStatic". The Read methods use the result to set isPropertyFromOthers.
        /// </summary>
        public static bool FindUseCase(string data)
        {
            // Fixed names accepted without any lookup. Each entry is distinct, so the
            // SingleOrDefault below finds at most one match. Some entries contain spaces, such as
            // "Test Status", so data has to match them character for character.
            string[] usecase = { "Scenario_BasicPath", "Scenario_BasicPath_Structured", "Scenario_Alternate", "Scenario_Alternate_Structured", "Scenario_Exception", "Scenario_Exception_Structured",
                                 "Constraint_Precondition", "Constraint_Postcondition", "Constraint_Process", "Constraint_Invariant",
                                 "Glossary_Term", "Glossary_Type", "Glossary_Meaning",
                                 "IsCollection", "IsID", "IsDerived", "Containment", "ContainerType", "Length", "IsStatic", "Style", "Default", "Attribute_Type",
                                 "Code", "Behavior", "Concurrency", "Abstract", "ReturnType", "Modifiers",
                                 "MethodName", "MethodParameter_Type", "MethodParameter_DefaultValue", "MethodParameter_FixedValue", "MethodParameter_Direction",
                                 "Test Status", "Test Type", "Class Type", "Run By", "Checked By", "Last Run", "Input", "Acceptance Criteria", "Results"};

            // A match in the fixed list returns true at once without querying anything. For
            // example, "Glossary_Term" is found here and skips the table and repository lookups.
            if (usecase.Where(arr => arr.Equals(data)).SingleOrDefault() == null)
            {
                // Only the first column of each row is used; any other columns in the table are
                // ignored.
                DataTable dt = EAWI.ToGetConnectorType();
                List<String> items = new List<string>();
                foreach (DataRow dr in dt.Rows)
                {
                    items.Add(dr[0].ToString());
                }
                // The first connector type name equal to data ends the search with true.
                foreach (String cNme in items)
                {
                    if (cNme == data)
                        return true;
                }
                // When no repository is open, this last source is skipped and a name found in
                // neither earlier source gives false.
                if (Session.Repository != null)
                {
                    // The collection is refreshed before it is searched, so property types added
                    // to the repository since it was last loaded are included.
                    Session.Repository.PropertyTypes.Refresh();
                    // SingleOrDefault expects at most one property type with this tag; any
                    // matching tag ends the method with true.
                    if (Session.Repository.PropertyTypes.Cast<EA.PropertyType>().Where(pt => pt.Tag.Equals(data)).Select(pt => pt.Tag).SingleOrDefault() != null)
                        return true;
                }
                // Reached only when data is absent from all the sources that were checked.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds a new, empty table named App_TableProperties with one column per table-header
        /// mapping field, ready for rows to be added. Each call returns a separate table.
        /// </summary>
        public static DataTable DocumentTableProperties()
        {
            DataTable dtTableHeaderProperty = new DataTable("App_TableProperties");

            // Columns added without a type hold strings, so every column here except the two flag
            // columns stores text.
            dtTableHeaderProperty.Columns.Add("DocumentPropertyName");
            dtTableHeaderProperty.Columns.Add("EAElementType");
            dtTableHeaderProperty.Columns.Add("EAElementProperty");
            dtTableHeaderProperty.Columns.Add("TableStyleId");
            // The two flag columns are typed bool, matching the bool fields isTaggedValue and
            // isPropertyFromOthers on TableProperty.
            dtTableHeaderProperty.Columns.Add("IsTaggedValue", typeof(bool));
            dtTableHeaderProperty.Columns.Add("IsPropertyFromOthers", typeof(bool));
            dtTableHeaderProperty.Columns.Add("connectorDirection");
            dtTableHeaderProperty.Columns.Add("connectorType");
            dtTableHeaderProperty.Columns.Add("connectorStereotype");
            dtTableHeaderProperty.Columns.Add("TargetColumnType");
            dtTableHeaderProperty.Columns.Add("connectorTagValue");
            dtTableHeaderProperty.Columns.Add("connectorDelimiter");


            return dtTableHeaderProperty;
        }

        /// <summary>
        /// Holds the attributes of the Document element and writes or reads that element together
        /// with its Styles, Properties and TableHeaderProperties sections.
        /// </summary>
        public class Document
        {
            /// <summary>
            /// Every setting is kept as a string, flags included, and written out as attribute
            /// text; Read fills them back from attributes of the same names.
            /// </summary>
            public string sampleDocumentPath { get; set; }
            public string sheetName { get; set; }
            public string hasConnectors { get; set; }
            public string hasElementProperties { get; set; }
            public string hasElementDefinitionsTable { get; set; }
            public string elementPropertiesContainedIn { get; set; }
            public string propertyDelimiter { get; set; }
            public string elementPropertiesTableType { get; set; }
            public string elementDefinitionsTableType { get; set; }
            public string hasExcelContainsElementType { get; set; }
            public string hasExcelContainsHeaders { get; set; }
            public string LimitParentAsPackage { get; set; }
            public string ElementTypeColumnNameInExcel { get; set; }
            public string createParentpackage { get; set; }
            public string Create(List<Style> styles, List<Property> properties, List<TableProperty> tableProperties)
            {
                StringBuilder xml = new StringBuilder();
                // These three instances serve only to call the section builders; their own fields
                // are never used.
                EAXIProfile.Document.Style style = new EAXIProfile.Document.Style();
                EAXIProfile.Document.Property property = new EAXIProfile.Document.Property();
                EAXIProfile.Document.TableProperty tableProperty = new EAXIProfile.Document.TableProperty();
                // For an Excel import, two settings are overwritten with fixed values before being
                // written. The change stays on this instance, so the fields still hold "1" and
                // "-1" after the call returns.
                if (Session.currentImport == Globals.ImportType.itExcel)
                {
                    elementPropertiesContainedIn = "1";
                    elementPropertiesTableType = "-1";
                }
                // The last attribute is written with spaces around the equals sign, which XML
                // allows, so it still reads back as createParentPackage. Its name differs in case
                // from the property createParentpackage, and Read looks it up by the attribute
                // spelling.
                xml.Append("<Document" +
                " sampleDocumentPath=\"" + CommonUtilities.EscapeXmlSpecialCharacters(sampleDocumentPath) + "\"" +
                " sheetName=\"" + CommonUtilities.EscapeXmlSpecialCharacters(sheetName) + "\"" +
                " hasConnectors=\"" + CommonUtilities.EscapeXmlSpecialCharacters(hasConnectors) + "\"" +
                " hasElementProperties=\"" + CommonUtilities.EscapeXmlSpecialCharacters(hasElementProperties) + "\"" +
                " hasElementDefinitionsTable=\"" + CommonUtilities.EscapeXmlSpecialCharacters(hasElementDefinitionsTable) + "\"" +
                " elementPropertiesContainedIn=\"" + CommonUtilities.EscapeXmlSpecialCharacters(elementPropertiesContainedIn) + "\"" +
                " propertyDelimiter=\"" + CommonUtilities.EscapeXmlSpecialCharacters(propertyDelimiter) + "\"" +
                " elementPropertiesTableType=\"" + CommonUtilities.EscapeXmlSpecialCharacters(elementPropertiesTableType) + "\"" +
                " elementDefinitionsTableType=\"" + CommonUtilities.EscapeXmlSpecialCharacters(elementDefinitionsTableType) + "\"" +
                " hasExcelContainsElementType=\"" + CommonUtilities.EscapeXmlSpecialCharacters(hasExcelContainsElementType) + "\"" +
                " hasExcelContainsHeaders=\"" + CommonUtilities.EscapeXmlSpecialCharacters(hasExcelContainsHeaders) + "\"" +
                " LimitParentAsPackage=\"" + CommonUtilities.EscapeXmlSpecialCharacters(LimitParentAsPackage) + "\"" +
                " ElementTypeColumnNameInExcel=\"" + CommonUtilities.EscapeXmlSpecialCharacters(ElementTypeColumnNameInExcel) + "\"" +
                " createParentPackage = \"" + CommonUtilities.EscapeXmlSpecialCharacters(createParentpackage) + "\"" +
                ">");
                // The section order here is Styles, Properties, TableHeaderProperties; the section
                // Read methods find their parts by element name, not by position.
                xml.Append(style.Create(styles));
                xml.Append(property.Create(properties));
                xml.Append(tableProperty.Create(tableProperties));
                xml.Append("</Document>");
                return xml.ToString();
            }

            /// <summary>
            /// Reads the Document child of the profile root and returns zero or one Document.
            /// </summary>
            public List<Document> Read(string xml)
            {
                List<Document> documents = new List<Document>();

                // The text passed in must be the whole profile with Profile as its root, not the
                // Document fragment alone, because the Document element is looked up as a child of
                // the root.
                XElement ele = XElement.Parse(xml);
                // When the root has no Document child, doc is null and the attribute check below
                // throws NullReferenceException rather than giving an empty list.
                XElement doc = ele.Element("Document");
                // A Document is returned only when all these attributes exist. Otherwise the list
                // is empty, so callers must handle zero results. sheetName, hasConnectors and
                // createParentPackage are optional, which lets older profiles without them still load.
                if ((doc.Attribute("sampleDocumentPath") != null) && (doc.Attribute("hasElementProperties") != null) && (doc.Attribute("hasElementDefinitionsTable") != null) && (doc.Attribute("elementPropertiesContainedIn") != null) && (doc.Attribute("propertyDelimiter") != null) && (doc.Attribute("elementPropertiesTableType") != null) && (doc.Attribute("elementDefinitionsTableType") != null) && (doc.Attribute("hasExcelContainsElementType") != null) && (doc.Attribute("hasExcelContainsHeaders") != null) && (doc.Attribute("LimitParentAsPackage") != null) && (doc.Attribute("ElementTypeColumnNameInExcel") != null))
                {
                    // Optional attributes get defaults that differ: sheetName and hasConnectors
                    // become empty strings, and createParentpackage becomes "false".
                    documents.Add(new Document
                    {
                        sampleDocumentPath = doc.Attribute("sampleDocumentPath").Value,
                        sheetName = doc.Attribute("sheetName") != null ? doc.Attribute("sheetName").Value : "",
                        hasConnectors = doc.Attribute("hasConnectors") != null ? doc.Attribute("hasConnectors").Value : "",
                        hasElementProperties = doc.Attribute("hasElementProperties").Value,
                        hasElementDefinitionsTable = doc.Attribute("hasElementDefinitionsTable").Value,
                        elementPropertiesContainedIn = doc.Attribute("elementPropertiesContainedIn").Value,
                        propertyDelimiter = doc.Attribute("propertyDelimiter").Value,
                        elementPropertiesTableType = doc.Attribute("elementPropertiesTableType").Value,
                        elementDefinitionsTableType = doc.Attribute("elementDefinitionsTableType").Value,
                        hasExcelContainsElementType = doc.Attribute("hasExcelContainsElementType").Value,
                        hasExcelContainsHeaders = doc.Attribute("hasExcelContainsHeaders").Value,
                        LimitParentAsPackage = doc.Attribute("LimitParentAsPackage").Value,
                        ElementTypeColumnNameInExcel = doc.Attribute("ElementTypeColumnNameInExcel").Value,
                        createParentpackage = doc.Attribute("createParentPackage") != null ? doc.Attribute("createParentPackage").Value : "false",
                    });
                }

                return documents;
            }
            /// <summary>
            /// One style mapping: a name, an element type, a parent and a style name, each written
            /// as an attribute of a Style element.
            /// </summary>
            public class Style
            {
                public string name { get; set; }
                public string elementType { get; set; }
                public string parent { get; set; }
                public string styleName { get; set; }
                /// <summary>
                /// Wraps one Style element per list entry in a Styles element; an empty list yields
                /// "&lt;Styles&gt;&lt;/Styles&gt;". Entries keep the order of the list.
                /// </summary>
                public string Create(List<Style> styles)
                {
                    StringBuilder xml = new StringBuilder();
                    xml.Append("<Styles>");
                    foreach (Style style in styles)
                    {
                        xml.Append("<Style name=\"" + CommonUtilities.EscapeXmlSpecialCharacters(style.name) + "\" elementType=\"" + CommonUtilities.EscapeXmlSpecialCharacters(style.elementType) + "\" parent=\"" + CommonUtilities.EscapeXmlSpecialCharacters(style.parent) + "\" styleName=\"" + CommonUtilities.EscapeXmlSpecialCharacters(style.styleName) + "\"/>");
                    }
                    xml.Append("</Styles>");

                    return xml.ToString();
                }

                /// <summary>
                /// Returns the style mappings stored under Document/Styles, in document order.
                /// </summary>
                public List<Style> Read(string xml)
                {
                    XElement ele = XElement.Parse(xml);
                    XElement doc = ele.Element("Document");
                    // Selecting all Styles sections and then their Style children collects styles
                    // from every Styles section, should there be more than one.
                    IEnumerable<XElement> list = doc.Elements("Styles");
                    List<EAXIProfile.Document.Style> styles = new List<Document.Style>();
                    foreach (XElement element in list.Elements("Style"))
                    {
                        // A Style missing name, parent or elementType is skipped without an error,
                        // so the returned list can be shorter than the number of Style elements.
                        if ((element.Attribute("name") != null) && (element.Attribute("parent") != null) && (element.Attribute("elementType") != null))
                        {
                            // styleName is optional and defaults to an empty string, so text
                            // written without it still loads.
                            String styleName = "";
                            if (element.Attribute("styleName") != null)
                            {
                                styleName = element.Attribute("styleName").Value;
                            }
                            styles.Add(new Style
                            {
                                name = element.Attribute("name").Value,
                                elementType = element.Attribute("elementType").Value,
                                parent = element.Attribute("parent").Value,
                                styleName = styleName
                            });
                        }
                    }

                    return styles;
                }
            }

            /// <summary>
            /// One property mapping: the name and the element property it maps to, along with two
            /// flags.
            /// </summary>
            public class Property
            {
                public string name { get; set; }
                public string elementProperty { get; set; }
                public bool isTaggedValue { get; set; }
                public bool isPropertyFromOthers { get; set; }

                /// <summary>
                /// Writes one self-closing Property element per entry inside a Properties element,
                /// in list order.
                /// </summary>
                public string Create(List<Property> properties)
                {
                    StringBuilder xml = new StringBuilder();
                    xml.Append("<Properties>");
                    foreach (Property property in properties)
                    {
                        // bool.ToString writes the flags as "True" or "False"; Convert.ToBoolean
                        // in Read accepts these in any letter case.
                        xml.Append("<Property name=\"" + CommonUtilities.EscapeXmlSpecialCharacters(property.name) + "\" elementProperty=\"" + CommonUtilities.EscapeXmlSpecialCharacters(property.elementProperty) + "\" isTaggedValue=\"" + CommonUtilities.EscapeXmlSpecialCharacters(property.isTaggedValue.ToString()) + "\" isPropertyFromOthers=\"" + CommonUtilities.EscapeXmlSpecialCharacters(property.isPropertyFromOthers.ToString()) + "\"/>");
                    }
                    xml.Append("</Properties>");

                    return xml.ToString();
                }

                /// <summary>
                /// Returns the mappings under Document/Properties. isTaggedValue is read as stored,
                /// while isPropertyFromOthers is recomputed, so the value written by Create is
                /// ignored.
                /// </summary>
                public List<Property> Read(string xml)
                {
                    XElement ele = XElement.Parse(xml);
                    XElement doc = ele.Element("Document");
                    IEnumerable<XElement> list = doc.Elements("Properties");
                    List<EAXIProfile.Document.Property> properties = new List<Document.Property>();
                    foreach (XElement element in list.Elements("Property"))
                    {
                        // Only name and elementProperty are checked here, but isTaggedValue is
                        // read directly below, so it must also be present; a Property without it
                        // throws NullReferenceException, and a value other than true or false
                        // makes Convert.ToBoolean throw FormatException.
                        if ((element.Attribute("name") != null) && (element.Attribute("elementProperty") != null))
                        {
                            // The flag follows the current lookup, not the saved text. For
                            // example, elementProperty "IsStatic" is in the fixed list and gives
                            // true, whereas a name found in none of FindUseCase's sources gives
                            // false. The same saved profile can therefore read differently as the
                            // repository changes.
                            if (FindUseCase(element.Attribute("elementProperty").Value))
                                properties.Add(new Property
                                {
                                    name = element.Attribute("name").Value,
                                    elementProperty = element.Attribute("elementProperty").Value,
                                    isTaggedValue = Convert.ToBoolean(element.Attribute("isTaggedValue").Value),
                                    isPropertyFromOthers = true,
                                });
                            else
                                properties.Add(new Property
                                {
                                    name = element.Attribute("name").Value,
                                    elementProperty = element.Attribute("elementProperty").Value,
                                    isTaggedValue = Convert.ToBoolean(element.Attribute("isTaggedValue").Value),
                                    isPropertyFromOthers = false,
                                });
                        }
                    }

                    return properties;
                }
            }

            /// <summary>
            /// One table-header mapping: an element type and property, connector settings, a table
            /// style and a stereotype. These are written as attributes of a Property element under
            /// TableHeaderProperties.
            /// </summary>
            public class TableProperty
            {
                public string name { get; set; }
                public string elementType { get; set; }
                public string elementProperty { get; set; }
                public bool isTaggedValue { get; set; }
                public bool isPropertyFromOthers { get; set; }
                public string connectorDirection { get; set; }
                public string connectorType { get; set; }
                public string TargetColumnType { get; set; }
                public string connectorStereotype { get; set; }
                public string connectorTagValue { get; set; }
                public string TableStyleId { get; set; }
                public string connectorDelimiter { get; set; }
                public string stereoType { get; set; }

                /// <summary>
                /// Wraps one Property element per entry in a TableHeaderProperties element. The
                /// child element name is the same as in the Properties section; the two sections
                /// are told apart only by their parent element.
                /// </summary>
                public string Create(List<TableProperty> tableProperties)
                {
                    StringBuilder xml = new StringBuilder();
                    xml.Append("<TableHeaderProperties>");
                    foreach (TableProperty tableProperty in tableProperties)
                    {
                        // ToString is called on the connector fields, stereoType included, so
                        // every one of them must be non-null before Create runs. Read sets the
                        // optional ones to empty strings, so a profile that was read in can be
                        // written out again.
                        xml.Append("<Property name=\"" + CommonUtilities.EscapeXmlSpecialCharacters(tableProperty.name) + "\"" +
                        " elementType=\"" + CommonUtilities.EscapeXmlSpecialCharacters(tableProperty.elementType) + "\"" +
                        " TableStyleId=\"" + CommonUtilities.EscapeXmlSpecialCharacters(tableProperty.TableStyleId) + "\"" +
                        " elementProperty=\"" + CommonUtilities.EscapeXmlSpecialCharacters(tableProperty.elementProperty) + "\"" +
                        " isTaggedValue=\"" + CommonUtilities.EscapeXmlSpecialCharacters(tableProperty.isTaggedValue.ToString()) + "\"" +
                        " isPropertyFromOthers=\"" + CommonUtilities.EscapeXmlSpecialCharacters(tableProperty.isPropertyFromOthers.ToString()) + "\"" +
                        " connectorDirection=\"" + CommonUtilities.EscapeXmlSpecialCharacters(tableProperty.connectorDirection.ToString()) + "\"" +
                        " connectorType=\"" + CommonUtilities.EscapeXmlSpecialCharacters(tableProperty.connectorType.ToString()) + "\"" +
                        " TargetColumnType=\"" + CommonUtilities.EscapeXmlSpecialCharacters(tableProperty.TargetColumnType.ToString()) + "\"" +
                        " connectorStereotype=\"" + CommonUtilities.EscapeXmlSpecialCharacters(tableProperty.connectorStereotype.ToString()) + "\"" +
                        " stereoType=\"" + CommonUtilities.EscapeXmlSpecialCharacters(tableProperty.stereoType.ToString()) + "\"" +
                        " connectorTagValue=\"" + CommonUtilities.EscapeXmlSpecialCharacters(tableProperty.connectorTagValue.ToString()) + "\"" +
                        " connectorDelimiter=\"" + CommonUtilities.EscapeXmlSpecialCharacters(tableProperty.connectorDelimiter.ToString()) + "\"/>");
                    }
                    xml.Append("</TableHeaderProperties>");

                    return xml.ToString();
                }

                /// <summary>
                /// Returns the mappings under Document/TableHeaderProperties. As in Property.Read,
                /// isPropertyFromOthers is recomputed from elementProperty and not read.
                /// </summary>
                public List<TableProperty> Read(string xml)
                {
                    XElement ele = XElement.Parse(xml);
                    XElement doc = ele.Element("Document");
                    IEnumerable<XElement> list = doc.Elements("TableHeaderProperties");
                    List<EAXIProfile.Document.TableProperty> tableProperties = new List<Document.TableProperty>();
                    foreach (XElement element in list.Elements("Property"))
                    {
                        // The guard checks three attributes, but isTaggedValue,
                        // connectorDirection, connectorType, TargetColumnType and TableStyleId are
                        // read directly too, so a Property lacking any of them throws.
                        // connectorStereotype, stereoType, connectorTagValue and
                        // connectorDelimiter may be absent and then become empty strings.
                        if ((element.Attribute("name") != null) && (element.Attribute("elementType") != null) && (element.Attribute("elementProperty") != null))
                        {
                            // The two branches differ only in the isPropertyFromOthers value;
                            // every other field is filled the same way in both.
                            if (FindUseCase(element.Attribute("elementProperty").Value))
                                tableProperties.Add(new TableProperty
                                {
                                    name = element.Attribute("name").Value,
                                    elementType = element.Attribute("elementType").Value,
                                    elementProperty = element.Attribute("elementProperty").Value,
                                    isTaggedValue = Convert.ToBoolean(element.Attribute("isTaggedValue").Value),
                                    isPropertyFromOthers = true,
                                    connectorDirection = element.Attribute("connectorDirection").Value,
                                    connectorType = element.Attribute("connectorType").Value,
                                    TargetColumnType = element.Attribute("TargetColumnType").Value,
                                    connectorStereotype = element.Attribute("connectorStereotype") != null ? element.Attribute("connectorStereotype").Value : "",
                                    TableStyleId = element.Attribute("TableStyleId").Value,
                                    stereoType = element.Attribute("stereoType") != null ? element.Attribute("stereoType").Value : "",
                                    connectorTagValue = element.Attribute("connectorTagValue") != null ? element.Attribute("connectorTagValue").Value : "",
                                    connectorDelimiter = element.Attribute("connectorDelimiter") != null ? element.Attribute("connectorDelimiter").Value : ""
                                });
                            else
                                tableProperties.Add(new TableProperty
                                {
                                    name = element.Attribute("name").Value,
                                    elementType = element.Attribute("elementType").Value,
                                    elementProperty = element.Attribute("elementProperty").Value,
                                    isTaggedValue = Convert.ToBoolean(element.Attribute("isTaggedValue").Value),
                                    isPropertyFromOthers = false,
                                    connectorDirection = element.Attribute("connectorDirection").Value,
                                    connectorType = element.Attribute("connectorType").Value,
                                    TargetColumnType = element.Attribute("TargetColumnType").Value,
                                    connectorStereotype = element.Attribute("connectorStereotype") != null ? element.Attribute("connectorStereotype").Value : "",
                                    TableStyleId = element.Attribute("TableStyleId").Value,
                                    stereoType = element.Attribute("stereoType") != null ? element.Attribute("stereoType").Value : "",
                                    connectorTagValue = element.Attribute("connectorTagValue") != null ? element.Attribute("connectorTagValue").Value : "",
                                    connectorDelimiter = element.Attribute("connectorDelimiter") != null ? element.Attribute("connectorDelimiter").Value : ""
                                });
                        }
                    }

                    return tableProperties;
                }
            }

            /// <summary>
            /// Mappings are written and read under a Connector element.
            /// </summary>
            public class ConnectorProperty
            {
                /// <summary>
                /// A connector mapping: the element name, the link value, the connector type and
                /// the direction, each written as an attribute of a Property element.
                /// </summary>
                public string elename { get; set; }
                public string linkValue { get; set; }
                public string connectorType { get; set; }
                public string direction { get; set; }

                /// <summary>
                /// Entries are written in list order. ToString is called on direction, so it must
                /// be non-null.
                /// </summary>
                public string Create(List<EAXIProfile.Document.ConnectorProperty> ConnectorProperties)
                {
                    StringBuilder xml = new StringBuilder();
                    xml.Append("<Connector>");
                    foreach (ConnectorProperty ConnectorProperty in ConnectorProperties)
                    {
                        xml.Append("<Property elename=\"" + CommonUtilities.EscapeXmlSpecialCharacters(ConnectorProperty.elename) + "\" linkValue=\"" + CommonUtilities.EscapeXmlSpecialCharacters(ConnectorProperty.linkValue) + "\" connectorType=\"" + CommonUtilities.EscapeXmlSpecialCharacters(ConnectorProperty.connectorType) + "\" direction=\"" + CommonUtilities.EscapeXmlSpecialCharacters(ConnectorProperty.direction.ToString()) + "\"/>");
                    }
                    xml.Append("</Connector>");
                    return xml.ToString();
                }
                /// <summary>
                /// Like the other section readers, it takes the whole profile text and looks for a
                /// Connector section under its Document child.
                /// </summary>
                public List<ConnectorProperty> Read(string xml)
                {
                    XElement ele = XElement.Parse(xml);
                    XElement doc = ele.Element("Document");
                    IEnumerable<XElement> list = doc.Elements("Connector");
                    List<EAXIProfile.Document.ConnectorProperty> ConnectorProperties = new List<Document.ConnectorProperty>();
                    foreach (XElement element in list.Elements("Property"))
                    {
                        // A Property without elename, linkValue or connectorType is skipped.
                        // direction is read directly, so it must be present as well, or .Value
                        // throws NullReferenceException.
                        if ((element.Attribute("elename") != null) && (element.Attribute("linkValue") != null) && (element.Attribute("connectorType") != null))
                        {
                            if (FindUseCase(element.Attribute("connectorType").Value))
                                ConnectorProperties.Add(new ConnectorProperty
                                {
                                    elename = element.Attribute("elename").Value,
                                    linkValue = element.Attribute("linkValue").Value,
                                    connectorType = element.Attribute("connectorType").Value,
                                    direction = element.Attribute("direction").Value,
                                });
                            else
                                ConnectorProperties.Add(new ConnectorProperty
                                {
                                    elename = element.Attribute("elename").Value,
                                    linkValue = element.Attribute("linkValue").Value,
                                    connectorType = element.Attribute("connectorType").Value,
                                    direction = element.Attribute("direction").Value,
                                });
                        }
                    }

                    return ConnectorProperties;
                }
            }
        }
    }
}
