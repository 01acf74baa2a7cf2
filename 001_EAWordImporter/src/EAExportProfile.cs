/*
 * Turns an export profile into an XML string and reads it back, and supplies empty DataTable
 * layouts for the profile's per-sheet settings. EAExportProfile.Create writes a Profile root that
 * carries the profile's identity attributes. It then hands the thirteen setting lists to the
 * nested Document object. Document.Create turns them into one Document element followed by
 * thirteen sections in a fixed order. Reading runs the other way, one piece at a time: each Read
 * method takes the whole profile XML, parses it again and pulls out only its own part, so a full
 * load means calling EAExportProfile.Read, Document.Read and each section class's Read on the same
 * string. Only matching string literals tie the element and attribute names a Create writes to the
 * names its Read looks for, so the two must be changed together.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;

namespace EAWordImporter
{
    /// <summary>
    /// Holds the profile-level identity values, which become attributes of the Profile root
    /// element; the nested Document class carries the export switches and the per-sheet setting
    /// sections.
    /// </summary>
    public class EAExportProfile
    {



        /// <summary>
        /// These seven strings are the Profile root's attributes. Read requires every one of them
        /// except profileType, which it sets to an empty string when the attribute is absent.
        /// </summary>
        public string name { get; set; }
        public string description { get; set; }
        public string type { get; set; }
        public string version { get; set; }
        public string appVersion { get; set; }
        public string sampleDocumentPath { get; set; }
        public string profileType { get; set; }

        /// <summary>
        /// Returns the complete profile as one string: an XML declaration, the opening Profile tag,
        /// the Document element produced by document.Create, and the closing tag. No XML writer is
        /// involved. Each value is concatenated inside double quotes after passing through
        /// CommonUtilities.EscapeXmlSpecialCharacters. Every list must be non-null, because each
        /// section builder walks its list with foreach and a null list throws there.
        /// </summary>
        public string Create(Document document, List<Document.selectedColumnProperty> selectedColumnproperties,
         List<Document.includeElementTypeProperty> includeElementTypeProperties,
         List<Document.includeElementStereotypeFiltering> includeElementStereotypeFiltering,
         List<Document.includeAttributeProperty> includeAttributeTypeProperties,
         List<Document.includeOperationProperty> includeOperationTypeProperties,
         List<Document.includeDiagramTypeProperty> includeDiagramTypeProperties,
         List<Document.connectorDefinition> connectorDefinitions,
         List<Document.includeGlossaryProperty> includeGlossaryProperties,
         List<Document.includeTestCaseProperty> includeTestCaseProperties,
         List<Document.includeScenarioProperty> includeScenarioProperties,
         List<Document.includeConnectorProperty> includeConnectorProperties,
         List<Document.selectedConnectorSrcProperty> selectedConnectorSrcProperties,
         List<Document.selectedConnectorTgtProperty> selectedConnectorTgtProperties)
        {
            // A single builder collects the root tags around the nested Document text, so the
            // nested output lands between the opening and closing Profile tags.
            StringBuilder xml = new StringBuilder();

            // The declaration names UTF-8, but the method returns a .NET string; the bytes are
            // chosen by whatever later writes this string out.
            xml.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
            // Attribute order here has no meaning for reading, because Read looks each attribute
            // up by name; profileType is always written, even though Read treats it as optional.
            xml.Append("<Profile version=\"" + CommonUtilities.EscapeXmlSpecialCharacters(version) + "\" appVersion=\"" + CommonUtilities.EscapeXmlSpecialCharacters(appVersion) + "\" name=\"" + CommonUtilities.EscapeXmlSpecialCharacters(name) + "\" description=\"" + CommonUtilities.EscapeXmlSpecialCharacters(description) + "\" type=\"" + CommonUtilities.EscapeXmlSpecialCharacters(type) + "\" sampleDocumentPath=\"" + CommonUtilities.EscapeXmlSpecialCharacters(sampleDocumentPath) + "\" profileType=\"" + CommonUtilities.EscapeXmlSpecialCharacters(profileType) + "\">");
            // Arguments go by position in Document.Create's own parameter order, which differs
            // from this method's order: glossary comes before connector definitions there. Each
            // list has a distinct element type, so a mismatch fails to compile rather than quietly
            // swapping two sections.
            xml.Append(document.Create(selectedColumnproperties, includeElementTypeProperties, includeElementStereotypeFiltering, includeAttributeTypeProperties, includeOperationTypeProperties, includeDiagramTypeProperties, includeGlossaryProperties, connectorDefinitions, includeTestCaseProperties, includeScenarioProperties, includeConnectorProperties, selectedConnectorSrcProperties, selectedConnectorTgtProperties));
            xml.Append("</Profile>");
            return xml.ToString();

        }

        /// <summary>
        /// Parses a profile string and returns a list holding zero or one profile. The root element
        /// is taken as the profile whatever its name. XElement.Parse throws on malformed XML, and
        /// nothing here catches it. A missing required attribute gives an empty list instead of an
        /// error; for example, a profile saved without sampleDocumentPath reads back as an empty
        /// list.
        /// </summary>
        public List<EAExportProfile> Read(string xml)
        {
            List<EAExportProfile> returnResult = new List<EAExportProfile>();
            // Only the root element's own attributes are read here; the Document child and its
            // sections are left to Document.Read and the section classes.
            XElement des = XElement.Parse(xml);
            // Six attributes are required: name, sampleDocumentPath, description, type, version
            // and appVersion. If any one is missing, nothing is added.
            if (des.Attribute("name") != null && des.Attribute("sampleDocumentPath") != null && des.Attribute("description") != null && des.Attribute("type") != null && des.Attribute("version") != null && des.Attribute("appVersion") != null)
            {


                // profileType is the only optional attribute; when absent it becomes an empty
                // string, not null, so later string comparisons on it do not need a null check.
                returnResult.Add(new EAExportProfile
                {
                    name = des.Attribute("name").Value,
                    description = des.Attribute("description").Value,
                    type = des.Attribute("type").Value,
                    sampleDocumentPath = des.Attribute("sampleDocumentPath").Value,
                    version = des.Attribute("version").Value,
                    appVersion = des.Attribute("appVersion").Value,
                    profileType = des.Attribute("profileType") != null ? des.Attribute("profileType").Value : ""

                });
            }

            // An empty list is the only sign that a required attribute was missing; the method
            // never returns null.
            return returnResult;
        }


        /// <summary>
        /// Each static factory below returns a new, empty DataTable. Columns added by name alone
        /// are string columns. Here the column names equal selectedColumnProperty's property names,
        /// sheetname and selectedColumn, so table rows and list entries can be matched by name.
        /// </summary>
        static public DataTable selectedColumnPropertiesTable()
        {
            DataTable dt = new DataTable("App_TableselectedColumnProperties");
            dt.Columns.Add("sheetname");
            dt.Columns.Add("selectedColumn");
            return dt;
        }
        /// <summary>
        /// Columns mirror includeAttributeProperty: attributeSheetName and
        /// includeAttributeProperties.
        /// </summary>
        static public DataTable includeAttributeValuePropertiestable()
        {
            DataTable dt = new DataTable("App_TableselectedColumnProperties");
            dt.Columns.Add("attributeSheetName");
            dt.Columns.Add("includeAttributeProperties");
            return dt;
        }

        /// <summary>
        /// Columns mirror includeScenarioProperty, whose sheet column is UseCaseSheetName rather
        /// than sheetname.
        /// </summary>
        static public DataTable includeScenarioPropertytable()
        {
            DataTable dt = new DataTable("App_TableselectedColumnProperties");
            dt.Columns.Add("UseCaseSheetName");
            dt.Columns.Add("includeScenarioProperties");
            return dt;
        }

        /// <summary>
        /// Columns mirror includeOperationProperty: operationSheetName and
        /// includeOperationProperties.
        /// </summary>
        static public DataTable includeOperationValuePropertiestable()
        {
            DataTable dt = new DataTable("App_TableselectedColumnProperties");
            dt.Columns.Add("operationSheetName");
            dt.Columns.Add("includeOperationProperties");
            return dt;
        }



        /// <summary>
        /// Columns mirror includeElementTypeProperty: sheetname and includeElementTypes.
        /// </summary>
        static public DataTable includeElementTypePropertiesTable()
        {
            DataTable dt = new DataTable("App_TableincludeElementTypeProperties");
            dt.Columns.Add("sheetname");
            dt.Columns.Add("includeElementTypes");
            return dt;
        }
        /// <summary>
        /// Columns mirror includeElementStereotypeFiltering: sheetname and
        /// includeElementStereotypes.
        /// </summary>
        static public DataTable includeElementStereotypeTable()
        {
            DataTable dt = new DataTable("App_TableincludeElementStereotype");
            dt.Columns.Add("sheetname");
            dt.Columns.Add("includeElementStereotypes");
            return dt;
        }
        /// <summary>
        /// Columns mirror includeDiagramTypeProperty: sheetname and includeDiagramTypes.
        /// </summary>
        static public DataTable includeDiagramTypePropertiesTable()
        {
            DataTable dt = new DataTable("App_TableincludeDiagramTypeProperties");
            dt.Columns.Add("sheetname");
            dt.Columns.Add("includeDiagramTypes");
            return dt;
        }
        /// <summary>
        /// Columns mirror includeGlossaryProperty, whose value column is includeGlossaryProp rather
        /// than a plural form.
        /// </summary>
        static public DataTable includeGlossaryValuePropertiestable()
        {
            DataTable dt = new DataTable("App_TableGlossaryProperties");
            dt.Columns.Add("sheetname");
            dt.Columns.Add("includeGlossaryProp");
            return dt;
        }
        /// <summary>
        /// Nine string columns, one for each connectorDefinition property. Their order starts with
        /// the parent element type name. That matches the attribute order
        /// connectorDefinition.Create writes, not the order in which the class declares its
        /// properties.
        /// </summary>
        static public DataTable includeConnectorDefnitions()
        {
            DataTable dt = new DataTable("App_TableConnectorDefnitions");
            dt.Columns.Add("connectorParentelemetTypeName");
            dt.Columns.Add("connectorColumnName");
            dt.Columns.Add("connectorConTypeName");
            dt.Columns.Add("connectorDirectionParentelemetTypeName");
            dt.Columns.Add("connectorToelemetTypeName");
            dt.Columns.Add("connectorColumnValueAttribute");
            dt.Columns.Add("connectorStereotype");
            dt.Columns.Add("connectorToElementStereotype");
            dt.Columns.Add("connectorDelimiter");
            return dt;
        }
        /// <summary>
        /// Columns mirror includeTestCaseProperty: testcaseSheetName and includeTestCaseProperties.
        /// </summary>
        static public DataTable includeTestCasePropertiestable()
        {
            DataTable dt = new DataTable("App_TableselectedTestCaseProperties");
            dt.Columns.Add("testcaseSheetName");
            dt.Columns.Add("includeTestCaseProperties");
            return dt;
        }

        /// <summary>
        /// Its columns, SheetName and includeConnectorTypes, differ from includeConnectorProperty's
        /// ConnectorSheetName and includeConnectorProperties, which includeConnectorPropertiesTable
        /// below uses instead.
        /// </summary>
        static public DataTable includeConnectorTypePropertiesTable()
        {
            DataTable dt = new DataTable("App_TableincludeConnectorTypeProperties");
            dt.Columns.Add("SheetName");
            dt.Columns.Add("includeConnectorTypes");
            return dt;
        }

        /// <summary>
        /// Columns mirror includeConnectorProperty: ConnectorSheetName and
        /// includeConnectorProperties.
        /// </summary>
        static public DataTable includeConnectorPropertiesTable()
        {
            DataTable dt = new DataTable("App_TableincludeConnectorProperties");
            dt.Columns.Add("ConnectorSheetName");
            dt.Columns.Add("includeConnectorProperties");
            return dt;
        }

        /// <summary>
        /// Columns mirror selectedConnectorSrcProperty, keyed by ConnectorSheetName like the other
        /// connector tables.
        /// </summary>
        static public DataTable selectedConnectorSrcPropertiesTable()
        {
            DataTable dt = new DataTable("App_TableselectedConnectorSrcProperties");
            dt.Columns.Add("ConnectorSheetName");
            dt.Columns.Add("selectedConnectorSrcProperties");
            return dt;
        }

        /// <summary>
        /// Columns mirror selectedConnectorTgtProperty, keyed by ConnectorSheetName.
        /// </summary>
        static public DataTable selectedConnectorTgtPropertiesTable()
        {
            DataTable dt = new DataTable("App_TableselectedConnectorTgtProperties");
            dt.Columns.Add("ConnectorSheetName");
            dt.Columns.Add("selectedConnectorTgtProperties");
            return dt;
        }


        /// <summary>
        /// Builds a table from any list by reflection: one string column per public instance
        /// property of T, named after the property, and one row per item. For a
        /// List&lt;selectedColumnProperty&gt; with two items, the result is a table named
        /// selectedColumnProperty with columns sheetname and selectedColumn and two rows. An empty
        /// list gives the columns with no rows; a null list throws at the second foreach.
        /// </summary>
        public static DataTable ConvertToDataTable<T>(List<T> items)
        {
            var table = new DataTable(typeof(T).Name);
            // One properties array drives both the column list and each row's values, so every
            // value lands under its own column whatever order reflection returns the properties
            // in.
            PropertyInfo[] properties = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);

            foreach (var prop in properties)
                table.Columns.Add(prop.Name);

            foreach (var item in items)
            {
                // DataRowCollection.Add(object[]) matches values to columns by position, so the
                // array is filled in the same index order as the columns.
                var values = new object[properties.Length];
                for (int i = 0; i < properties.Length; i++)
                {
                    values[i] = properties[i].GetValue(item, null);
                }
                table.Rows.Add(values);
            }
            return table;
        }




        /// <summary>
        /// Holds the Document-level switches and sheet names, and owns the serialization of the
        /// thirteen setting sections through its nested classes, each of which writes and reads one
        /// section.
        /// </summary>
        public class Document
        {
            /// <summary>
            /// includeDiagramObjects, GenerateHeaders, includeAttributes and includeOperations are
            /// among the seven attributes Read requires before it builds a Document.
            /// </summary>
            public bool includeDiagramObjects { get; set; }
            public bool GenerateHeaders { get; set; }

            public bool GenerateLogFile { get; set; }
            public bool includeAttributes { get; set; }
            public bool includeOperations { get; set; }

            /// <summary>
            /// Read also requires sheetName, attributeSheetName and operationSheetName; the
            /// remaining sheet names are either optional or read without a presence check.
            /// </summary>
            public string sheetName { get; set; }
            public string attributeSheetName { get; set; }
            public string operationSheetName { get; set; }

            public bool includeConnectorProperties { get; set; }
            public string ConnectorSheetName { get; set; }

            public bool includeUsecase { get; set; }
            public string UseCaseSheetName { get; set; }

            public string glossarySheetName { get; set; }

            public bool includeGlossary { get; set; }

            public bool addAttributeMainSheet { get; set; }

            public bool addOperationMainSheet { get; set; }

            public bool addUseCaseMainSheet { get; set; }

            public string testcaseSheetName { get; set; }

            public bool addTestCaseMainSheet { get; set; }

            public bool includeTestCase { get; set; }

            /// <summary>
            /// The four stereotype switches are separate booleans with nothing here keeping them
            /// mutually exclusive; Read sets each one to true when its attribute is absent.
            /// </summary>
            public bool ExpAllStereo { get; set; }
            public bool ExpNonStereo { get; set; }
            public bool ExpSpecificStereo { get; set; }
            public bool ExpPromptStereo { get; set; }
            public bool includeSyncInformation { get; set; }

            /// <summary>
            /// Produces the Document element. It writes one opening tag that carries every flag and
            /// sheet name as an attribute, then the thirteen sections in a fixed order, then the
            /// closing tag. Booleans are written with bool.ToString, giving "True" or "False",
            /// which Convert.ToBoolean in Read accepts. Only the string values pass through
            /// CommonUtilities.EscapeXmlSpecialCharacters.
            /// </summary>
            public string Create(List<selectedColumnProperty> selectedColumnProperties, List<includeElementTypeProperty> includeElementTypeProperties,
              List<includeElementStereotypeFiltering> includeElementStereotypeFiltering, List<includeAttributeProperty> includeAttributeTypeProperties,
              List<includeOperationProperty> includeOperationTypeProperties, List<includeDiagramTypeProperty> includeDiagramTypeProperties,
              List<includeGlossaryProperty> includeGlossaryProperties, List<connectorDefinition> connectorDefinitions,
              List<includeTestCaseProperty> includeTestCaseProperties, List<includeScenarioProperty> includeScenarioProperties,
              List<includeConnectorProperty> includeConnectorTypeProperties, List<selectedConnectorSrcProperty> selectedConnectorSrcProperties,
              List<selectedConnectorTgtProperty> selectedConnectorTgtProperties)
            {

                StringBuilder xml = new StringBuilder();
                // These instances carry no data of their own. They exist only so that each
                // section's Create, an instance method that uses nothing but its list argument,
                // can be called.
                selectedColumnProperty selectedColumnPropertyXml = new selectedColumnProperty();
                includeElementTypeProperty includeElementTypePropertyXml = new includeElementTypeProperty();
                includeElementStereotypeFiltering includeElementStereoptypeFilteringXml = new includeElementStereotypeFiltering();
                includeAttributeProperty includeAttributePropertyXml = new includeAttributeProperty();
                includeOperationProperty includeOperationPropertyXml = new includeOperationProperty();
                includeDiagramTypeProperty includeDiagramTypePropetyXml = new includeDiagramTypeProperty();
                includeGlossaryProperty includeGlossaryPropetyXml = new includeGlossaryProperty();
                connectorDefinition connectorDefinitionXml = new connectorDefinition();
                includeTestCaseProperty includeTestCasePropertyXml = new includeTestCaseProperty();
                includeScenarioProperty includeScenarioPropertyXml = new includeScenarioProperty();
                includeConnectorProperty includeConnectorPropertyXml = new includeConnectorProperty();
                selectedConnectorSrcProperty selectedConnectorSrcPropertyXml = new selectedConnectorSrcProperty();
                selectedConnectorTgtProperty selectedConnectorTgtPropertyXml = new selectedConnectorTgtProperty();


                // Spacing around the equals signs varies, which XML permits. Each attribute name
                // must match what Read looks up. For example, the includeUsecase property is
                // written as includeUseCase, and Read looks for that same spelling.
                xml.Append("<Document GenerateHeaders=\"" + GenerateHeaders.ToString() + "\" GenerateLogFile=\"" + GenerateLogFile.ToString() + "\" includeAttributes = \"" + includeAttributes.ToString() + "\" includeOperations = \"" + includeOperations.ToString() + "\" includeUseCase = \"" + includeUsecase.ToString() + "\" sheetName = \"" + CommonUtilities.EscapeXmlSpecialCharacters(sheetName) + "\" attributeSheetName =\"" + CommonUtilities.EscapeXmlSpecialCharacters(attributeSheetName) + "\" operationSheetName =\"" + CommonUtilities.EscapeXmlSpecialCharacters(operationSheetName) + "\" UseCaseSheetName =\"" + CommonUtilities.EscapeXmlSpecialCharacters(UseCaseSheetName) + "\" addAttributeMainSheet  =\"" + addAttributeMainSheet.ToString() + "\"  addOperationMainSheet =\"" + addOperationMainSheet.ToString() + "\" addUseCaseMainSheet  =\"" + addUseCaseMainSheet.ToString() + "\"  glossarySheetName =\"" + CommonUtilities.EscapeXmlSpecialCharacters(glossarySheetName) + "\"  includeGlossary =\"" + includeGlossary.ToString() + "\" includeDiagramObjects=\"" + includeDiagramObjects.ToString() + "\" includeSyncInformation=\"" + includeSyncInformation.ToString() + "\" testcaseSheetName = \"" + CommonUtilities.EscapeXmlSpecialCharacters(testcaseSheetName) + "\" addTestCaseMainSheet = \"" + addTestCaseMainSheet.ToString() + "\" includeTestCase = \"" + includeTestCase.ToString() + "\" ExpAllStereo = \"" + ExpAllStereo.ToString() + "\" ExpNonStereo = \"" + ExpNonStereo.ToString() + "\" ExpSpecificStereo = \"" + ExpSpecificStereo.ToString() + "\" ExpPromptStereo = \"" + ExpPromptStereo.ToString() + "\" ConnectorSheetName = \"" + CommonUtilities.EscapeXmlSpecialCharacters(ConnectorSheetName) + "\" includeConnectorProperties = \"" + includeConnectorProperties.ToString() + "\">");
                // Section order in the output is fixed here, but each Read finds its section by
                // element name, so moving these appends does not change what reading returns.
                xml.Append(selectedColumnPropertyXml.Create(selectedColumnProperties));
                xml.Append(includeElementTypePropertyXml.Create(includeElementTypeProperties));
                xml.Append(includeElementStereoptypeFilteringXml.Create(includeElementStereotypeFiltering));
                xml.Append(includeAttributePropertyXml.Create(includeAttributeTypeProperties));
                xml.Append(includeOperationPropertyXml.Create(includeOperationTypeProperties));
                xml.Append(includeDiagramTypePropetyXml.Create(includeDiagramTypeProperties));
                xml.Append(includeGlossaryPropetyXml.Create(includeGlossaryProperties));
                xml.Append(connectorDefinitionXml.Create(connectorDefinitions));
                xml.Append(includeTestCasePropertyXml.Create(includeTestCaseProperties));
                xml.Append(includeScenarioPropertyXml.Create(includeScenarioProperties));
                // The includeConnectorProperties flag on the Document tag and this
                // includeConnectorTypeProperties section are separate: the flag is a single
                // attribute, while the section lists one entry per connector sheet.
                xml.Append(includeConnectorPropertyXml.Create(includeConnectorTypeProperties));
                xml.Append(selectedConnectorSrcPropertyXml.Create(selectedConnectorSrcProperties));
                xml.Append(selectedConnectorTgtPropertyXml.Create(selectedConnectorTgtProperties));
                // The closing tag comes after every section, so all thirteen sections end up as
                // children of Document, which is where each section's Read looks for them.
                xml.Append("</Document>");
                return xml.ToString();
            }

            /// <summary>
            /// Takes the whole profile XML, not just the Document element. It parses the string,
            /// steps into the root's Document child, and builds at most one Document. The root must
            /// have a Document child; without one, desDocument is null and the first Attribute call
            /// throws outside the try. Seven attributes are checked before any values are read; if
            /// any of them is missing, the list is empty.
            /// </summary>
            public List<Document> Read(string xml)
            {
                List<Document> returnResult = new List<Document>();
                XElement des = XElement.Parse(xml);
                XElement desDocument = des.Element("Document");
                if (desDocument.Attribute("includeDiagramObjects") != null && desDocument.Attribute("includeAttributes") != null && desDocument.Attribute("includeOperations") != null && desDocument.Attribute("sheetName") != null && desDocument.Attribute("attributeSheetName") != null && desDocument.Attribute("operationSheetName") != null && desDocument.Attribute("GenerateHeaders") != null)
                {
                    // The try covers the whole object initializer. UseCaseSheetName,
                    // GenerateLogFile and includeUseCase are read without a presence check, so
                    // their absence, or any text that Convert.ToBoolean rejects, such as "1" or
                    // "yes", ends here. The whole Document is then dropped rather than returned
                    // half filled.
                    try
                    {
                        // Optional attributes fall back to fixed values. Missing add*MainSheet,
                        // includeGlossary, includeSyncInformation and includeConnectorProperties
                        // become false. Missing includeTestCase and the four Exp*Stereo flags
                        // become true. Missing glossary, test case and connector sheet names
                        // become empty strings. For example, a profile with no ExpNonStereo
                        // attribute reads back with ExpNonStereo set to true.
                        returnResult.Add(new Document
                        {
                            includeDiagramObjects = Convert.ToBoolean(desDocument.Attribute("includeDiagramObjects").Value),
                            sheetName = desDocument.Attribute("sheetName").Value,
                            attributeSheetName = desDocument.Attribute("attributeSheetName").Value,
                            operationSheetName = desDocument.Attribute("operationSheetName").Value,
                            UseCaseSheetName = desDocument.Attribute("UseCaseSheetName").Value,
                            GenerateHeaders = Convert.ToBoolean(desDocument.Attribute("GenerateHeaders").Value),
                            GenerateLogFile = Convert.ToBoolean(desDocument.Attribute("GenerateLogFile").Value),
                            includeAttributes = Convert.ToBoolean(desDocument.Attribute("includeAttributes").Value),
                            includeOperations = Convert.ToBoolean(desDocument.Attribute("includeOperations").Value),
                            includeUsecase = Convert.ToBoolean(desDocument.Attribute("includeUseCase").Value),
                            addAttributeMainSheet = desDocument.Attribute("addAttributeMainSheet") != null ? Convert.ToBoolean(desDocument.Attribute("addAttributeMainSheet").Value) : false,
                            addOperationMainSheet = desDocument.Attribute("addOperationMainSheet") != null ? Convert.ToBoolean(desDocument.Attribute("addOperationMainSheet").Value) : false,
                            addUseCaseMainSheet = desDocument.Attribute("addUseCaseMainSheet") != null ? Convert.ToBoolean(desDocument.Attribute("addUseCaseMainSheet").Value) : false,
                            includeGlossary = desDocument.Attribute("includeGlossary") != null ? Convert.ToBoolean(desDocument.Attribute("includeGlossary").Value) : false,
                            glossarySheetName = desDocument.Attribute("glossarySheetName") != null ? desDocument.Attribute("glossarySheetName").Value : "",
                            includeSyncInformation = desDocument.Attribute("includeSyncInformation") != null ? Convert.ToBoolean(desDocument.Attribute("includeSyncInformation").Value) : false,
                            testcaseSheetName = desDocument.Attribute("testcaseSheetName") != null ? desDocument.Attribute("testcaseSheetName").Value : "",
                            addTestCaseMainSheet = desDocument.Attribute("addTestCaseMainSheet") != null ? Convert.ToBoolean(desDocument.Attribute("addTestCaseMainSheet").Value) : false,
                            includeTestCase = desDocument.Attribute("includeTestCase") != null ? Convert.ToBoolean(desDocument.Attribute("includeTestCase").Value) : true,
                            ExpAllStereo = desDocument.Attribute("ExpAllStereo") != null ? Convert.ToBoolean(desDocument.Attribute("ExpAllStereo").Value) : true,
                            ExpNonStereo = desDocument.Attribute("ExpNonStereo") != null ? Convert.ToBoolean(desDocument.Attribute("ExpNonStereo").Value) : true,
                            ExpPromptStereo = desDocument.Attribute("ExpPromptStereo") != null ? Convert.ToBoolean(desDocument.Attribute("ExpPromptStereo").Value) : true,
                            ExpSpecificStereo = desDocument.Attribute("ExpSpecificStereo") != null ? Convert.ToBoolean(desDocument.Attribute("ExpSpecificStereo").Value) : true,
                            ConnectorSheetName = desDocument.Attribute("ConnectorSheetName") != null ? desDocument.Attribute("ConnectorSheetName").Value : "",
                            includeConnectorProperties = desDocument.Attribute("includeConnectorProperties") != null ? Convert.ToBoolean(desDocument.Attribute("includeConnectorProperties").Value) : false
                        });
                    }
                    catch (Exception ex)
                    {
                        // The exception is logged and not rethrown, so the caller sees only an
                        // empty list and cannot tell a parse failure from a missing required
                        // attribute.
                        ErrorLogs.LogException(ex);
                    }
                }
                return returnResult;
            }

            /* Selected Column Properties Class*/
            #region Selected Column Properties

            public class selectedColumnProperty
            {
                /// <summary>
                /// One entry per sheet; both values are kept as the plain strings the attributes
                /// held.
                /// </summary>
                public string sheetname { get; set; }
                public string selectedColumn { get; set; }

                /// <summary>
                /// Writes a selectedColumnProperties element holding one self-closing Property per
                /// item, with attributes sheetname and selectedColumn. An empty list still writes
                /// the empty wrapper element, and Read then finds zero Property children.
                /// </summary>
                public string Create(List<selectedColumnProperty> selectedColumnProperties)
                {
                    StringBuilder xml = new StringBuilder();

                    xml.Append("<selectedColumnProperties>");
                    foreach (selectedColumnProperty item in selectedColumnProperties)
                    {
                        xml.Append("<Property sheetname=\"" + CommonUtilities.EscapeXmlSpecialCharacters(item.sheetname) + "\" selectedColumn=\"" + CommonUtilities.EscapeXmlSpecialCharacters(item.selectedColumn) + "\"/>");
                    }
                    xml.Append("</selectedColumnProperties>");
                    return xml.ToString();
                }
                /// <summary>
                /// Expects the entire profile XML and walks root, then Document, then
                /// selectedColumnProperties, then Property. Elements, in the plural, gathers
                /// Property children from every selectedColumnProperties element in document order.
                /// A Property missing either attribute is skipped: with three entries where one
                /// lacks selectedColumn, two come back. A root with no Document child throws at the
                /// Elements call.
                /// </summary>
                public List<selectedColumnProperty> Read(string xml)
                {
                    XElement des = XElement.Parse(xml);

                    XElement desDocument = des.Element("Document");
                    IEnumerable<XElement> desSelectedColumnProperties
                    = desDocument.Elements("selectedColumnProperties");
                    List<selectedColumnProperty> returnResult = new List<selectedColumnProperty>();
                    foreach (XElement item in desSelectedColumnProperties.Elements("Property"))
                    {
                        // Both attributes must be present for an entry to count; an attribute that
                        // is present but empty is kept as an empty string.
                        if (item.Attribute("sheetname") != null && item.Attribute("selectedColumn") != null)
                        {
                            returnResult.Add(new selectedColumnProperty
                            {
                                sheetname = item.Attribute("sheetname").Value,
                                selectedColumn = item.Attribute("selectedColumn").Value
                            });
                        }
                    }
                    return returnResult;
                }

            }

            #endregion
            /* Selected Column Properties Class*/


            /* Include Element Type Properties Class*/
            #region Include Element type  Properties
            public class includeElementTypeProperty
            {
                public string sheetname { get; set; }
                public string includeElementTypes { get; set; }

                /// <summary>
                /// Writes includeElementTypeProperties in the same shape as the selected-column
                /// section, with attributes sheetname and includeElementTypes on each Property.
                /// </summary>
                public string Create(List<includeElementTypeProperty> includeElementTypeProperties)
                {
                    StringBuilder xml = new StringBuilder();

                    xml.Append("<includeElementTypeProperties>");
                    foreach (includeElementTypeProperty item in includeElementTypeProperties)
                    {
                        xml.Append("<Property sheetname=\"" + CommonUtilities.EscapeXmlSpecialCharacters(item.sheetname) + "\" includeElementTypes=\"" + CommonUtilities.EscapeXmlSpecialCharacters(item.includeElementTypes) + "\"/>");
                    }
                    xml.Append("</includeElementTypeProperties>");
                    return xml.ToString();
                }
                /// <summary>
                /// Reads the includeElementTypeProperties section under Document; each entry needs
                /// both sheetname and includeElementTypes, and any entry lacking one is dropped
                /// without notice.
                /// </summary>
                public List<includeElementTypeProperty> Read(string xml)
                {
                    XElement des = XElement.Parse(xml);

                    XElement desDocument = des.Element("Document");
                    IEnumerable<XElement> desincludeElementTypeProperties
                    = desDocument.Elements("includeElementTypeProperties");
                    List<includeElementTypeProperty> returnResult = new List<includeElementTypeProperty>();
                    foreach (XElement item in desincludeElementTypeProperties.Elements("Property"))
                    {
                        if (item.Attribute("sheetname") != null && item.Attribute("includeElementTypes") != null)
                        {
                            returnResult.Add(new includeElementTypeProperty
                            {
                                sheetname = item.Attribute("sheetname").Value,
                                includeElementTypes = item.Attribute("includeElementTypes").Value
                            });
                        }
                    }
                    return returnResult;
                }


            }

            #endregion
            /* Include Element Type Properties Class*/


            /* Include Element Stereotype Filtering Class*/
            #region Include Element Stereotype Filtering
            public class includeElementStereotypeFiltering
            {
                public string sheetname { get; set; }
                public string includeElementStereotypes { get; set; }

                /// <summary>
                /// The wrapper element is named includeElementStereotypeFiltering, the same as the
                /// class, unlike most sections, which use a plural Properties form; the matching
                /// Read uses this exact name.
                /// </summary>
                public string Create(List<includeElementStereotypeFiltering> includeElementStereotypeFiltering)
                {
                    StringBuilder xml = new StringBuilder();

                    xml.Append("<includeElementStereotypeFiltering>");
                    foreach (includeElementStereotypeFiltering item in includeElementStereotypeFiltering)
                    {
                        xml.Append("<Property sheetname=\"" + CommonUtilities.EscapeXmlSpecialCharacters(item.sheetname) + "\" includeElementStereotypes=\"" + CommonUtilities.EscapeXmlSpecialCharacters(item.includeElementStereotypes) + "\"/>");
                    }
                    xml.Append("</includeElementStereotypeFiltering>");
                    return xml.ToString();
                }
                /// <summary>
                /// Collects stereotype filter entries from every includeElementStereotypeFiltering
                /// element under Document; an entry missing sheetname or includeElementStereotypes
                /// is skipped.
                /// </summary>
                public List<includeElementStereotypeFiltering> Read(string xml)
                {
                    XElement des = XElement.Parse(xml);

                    XElement desDocument = des.Element("Document");
                    IEnumerable<XElement> desincludeElementStereotypeFiltering
                    = desDocument.Elements("includeElementStereotypeFiltering");
                    List<includeElementStereotypeFiltering> returnResult = new List<includeElementStereotypeFiltering>();
                    foreach (XElement item in desincludeElementStereotypeFiltering.Elements("Property"))
                    {
                        if (item.Attribute("sheetname") != null && item.Attribute("includeElementStereotypes") != null)
                        {
                            returnResult.Add(new includeElementStereotypeFiltering
                            {
                                sheetname = item.Attribute("sheetname").Value,
                                includeElementStereotypes = item.Attribute("includeElementStereotypes").Value
                            });
                        }
                    }
                    return returnResult;
                }


            }

            #endregion
            /* Include Element Stereotype Filtering Class*/


            /* Include Attribute Type Properties Class*/
            #region Include Attribute type  Properties
            public class includeAttributeProperty
            {
                public string attributeSheetName { get; set; }
                public string includeAttributeProperties { get; set; }

                /// <summary>
                /// The section element is includeAttributeTypeProperties, while
                /// includeAttributeProperties is the attribute on each Property; Read has to look
                /// for the section name written here, not the property name.
                /// </summary>
                public string Create(List<includeAttributeProperty> includeAttributeTypeProperties)
                {
                    StringBuilder xml = new StringBuilder();

                    xml.Append("<includeAttributeTypeProperties>");
                    foreach (includeAttributeProperty item in includeAttributeTypeProperties)
                    {
                        xml.Append("<Property  attributeSheetName=\"" + CommonUtilities.EscapeXmlSpecialCharacters(item.attributeSheetName) + "\" includeAttributeProperties=\"" + CommonUtilities.EscapeXmlSpecialCharacters(item.includeAttributeProperties) + "\"/>");
                    }
                    xml.Append("</includeAttributeTypeProperties>");
                    return xml.ToString();
                }
                /// <summary>
                /// Reads attribute-sheet entries keyed by attributeSheetName instead of sheetname;
                /// an entry missing either attribute is left out, and an empty section yields an
                /// empty list.
                /// </summary>
                public List<includeAttributeProperty> Read(string xml)
                {
                    XElement des = XElement.Parse(xml);

                    XElement desDocument = des.Element("Document");
                    IEnumerable<XElement> desincludeAttributeTypeProperties
                    = desDocument.Elements("includeAttributeTypeProperties");
                    List<includeAttributeProperty> returnResult = new List<includeAttributeProperty>();
                    foreach (XElement item in desincludeAttributeTypeProperties.Elements("Property"))
                    {
                        if (item.Attribute("attributeSheetName") != null && item.Attribute("includeAttributeProperties") != null)
                        {
                            returnResult.Add(new includeAttributeProperty
                            {
                                attributeSheetName = item.Attribute("attributeSheetName").Value,
                                includeAttributeProperties = item.Attribute("includeAttributeProperties").Value
                            });
                        }
                    }
                    return returnResult;
                }

            }

            #endregion
            /* Include Attribute Type Properties Class*/


            /* Include Operation Type Properties Class*/
            #region Include Operation type  Properties
            public class includeOperationProperty
            {
                public string operationSheetName { get; set; }
                public string includeOperationProperties { get; set; }

                /// <summary>
                /// The section element is includeOperationTypeProperties, and each Property carries
                /// operationSheetName and includeOperationProperties.
                /// </summary>
                public string Create(List<includeOperationProperty> includeOperationTypeProperties)
                {
                    StringBuilder xml = new StringBuilder();

                    xml.Append("<includeOperationTypeProperties>");
                    foreach (includeOperationProperty item in includeOperationTypeProperties)
                    {
                        xml.Append("<Property operationSheetName=\"" + CommonUtilities.EscapeXmlSpecialCharacters(item.operationSheetName) + "\" includeOperationProperties=\"" + CommonUtilities.EscapeXmlSpecialCharacters(item.includeOperationProperties) + "\"/>");
                    }
                    xml.Append("</includeOperationTypeProperties>");
                    return xml.ToString();
                }
                /// <summary>
                /// Reads operation-sheet entries from every includeOperationTypeProperties element
                /// under Document, skipping any entry without both attributes.
                /// </summary>
                public List<includeOperationProperty> Read(string xml)
                {
                    XElement des = XElement.Parse(xml);

                    XElement desDocument = des.Element("Document");
                    IEnumerable<XElement> desincludeOperationTypeProperties
                    = desDocument.Elements("includeOperationTypeProperties");
                    List<includeOperationProperty> returnResult = new List<includeOperationProperty>();
                    foreach (XElement item in desincludeOperationTypeProperties.Elements("Property"))
                    {
                        if (item.Attribute("operationSheetName") != null && item.Attribute("includeOperationProperties") != null)
                        {
                            returnResult.Add(new includeOperationProperty
                            {
                                operationSheetName = item.Attribute("operationSheetName").Value,
                                includeOperationProperties = item.Attribute("includeOperationProperties").Value
                            });
                        }
                    }
                    return returnResult;
                }



            }
            #endregion

            /// <summary>
            /// Per-sheet glossary entries, written under includeGlossaryProperties; the value
            /// attribute is includeGlossaryProp, and the names here must stay in step with Read.
            /// </summary>
            public class includeGlossaryProperty
            {
                public string sheetname { get; set; }
                public string includeGlossaryProp { get; set; }

                /// <summary>
                /// Writes one Property per glossary entry; the parameter name differs from the
                /// other sections, but the behaviour is the same, and an empty list writes only the
                /// wrapper.
                /// </summary>
                public string Create(List<includeGlossaryProperty> includeProperties)
                {
                    StringBuilder xml = new StringBuilder();

                    xml.Append("<includeGlossaryProperties>");
                    foreach (includeGlossaryProperty item in includeProperties)
                    {
                        xml.Append("<Property sheetname=\"" + CommonUtilities.EscapeXmlSpecialCharacters(item.sheetname) + "\" includeGlossaryProp=\"" + CommonUtilities.EscapeXmlSpecialCharacters(item.includeGlossaryProp) + "\"/>");
                    }
                    xml.Append("</includeGlossaryProperties>");
                    return xml.ToString();
                }
                /// <summary>
                /// Reads glossary entries under Document; an entry without sheetname or
                /// includeGlossaryProp is skipped.
                /// </summary>
                public List<includeGlossaryProperty> Read(string xml)
                {
                    XElement des = XElement.Parse(xml);

                    XElement desDocument = des.Element("Document");
                    IEnumerable<XElement> desincludeGlossaryProperties = desDocument.Elements("includeGlossaryProperties");
                    List<includeGlossaryProperty> returnResult = new List<includeGlossaryProperty>();
                    foreach (XElement item in desincludeGlossaryProperties.Elements("Property"))
                    {
                        if (item.Attribute("sheetname") != null && item.Attribute("includeGlossaryProp") != null)
                        {
                            returnResult.Add(new includeGlossaryProperty
                            {
                                sheetname = item.Attribute("sheetname").Value,
                                includeGlossaryProp = item.Attribute("includeGlossaryProp").Value
                            });
                        }
                    }
                    return returnResult;
                }
            }

            #region Include Diagram type  Properties
            /// <summary>
            /// Per-sheet diagram type entries, written under includeDiagramTypeProperties with
            /// attributes sheetname and includeDiagramTypes.
            /// </summary>
            public class includeDiagramTypeProperty
            {
                public string sheetname { get; set; }
                public string includeDiagramTypes { get; set; }

                /// <summary>
                /// Writes the diagram section; Document.Create places it after the operation
                /// section and before the glossary section.
                /// </summary>
                public string Create(List<includeDiagramTypeProperty> includeDiagramTypeProperties)
                {
                    StringBuilder xml = new StringBuilder();

                    xml.Append("<includeDiagramTypeProperties>");
                    foreach (includeDiagramTypeProperty item in includeDiagramTypeProperties)
                    {
                        xml.Append("<Property sheetname=\"" + CommonUtilities.EscapeXmlSpecialCharacters(item.sheetname) + "\" includeDiagramTypes=\"" + CommonUtilities.EscapeXmlSpecialCharacters(item.includeDiagramTypes) + "\"/>");
                    }
                    xml.Append("</includeDiagramTypeProperties>");
                    return xml.ToString();
                }
                /// <summary>
                /// Reads diagram entries from every includeDiagramTypeProperties element; entries
                /// missing either attribute are dropped.
                /// </summary>
                public List<includeDiagramTypeProperty> Read(string xml)
                {
                    XElement des = XElement.Parse(xml);

                    XElement desDocument = des.Element("Document");
                    IEnumerable<XElement> desincludeDiagramTypeProperties
                    = desDocument.Elements("includeDiagramTypeProperties");
                    List<includeDiagramTypeProperty> returnResult = new List<includeDiagramTypeProperty>();
                    foreach (XElement item in desincludeDiagramTypeProperties.Elements("Property"))
                    {
                        if (item.Attribute("sheetname") != null && item.Attribute("includeDiagramTypes") != null)
                        {
                            returnResult.Add(new includeDiagramTypeProperty
                            {
                                sheetname = item.Attribute("sheetname").Value,
                                includeDiagramTypes = item.Attribute("includeDiagramTypes").Value
                            });
                        }
                    }
                    return returnResult;
                }


            }
            #endregion

            /* Include TestCase Type Properties Class*/
            #region Include TestCase type  Properties
            public class includeTestCaseProperty
            {
                public string testcaseSheetName { get; set; }
                public string includeTestCaseProperties { get; set; }

                /// <summary>
                /// The wrapper element is includeTestCaseProperties, the same text as the attribute
                /// on each Property. Element and attribute names live in separate namespaces in
                /// XML, so the two do not collide.
                /// </summary>
                public string Create(List<includeTestCaseProperty> includeTestCaseTypeProperties)
                {
                    StringBuilder xml = new StringBuilder();

                    xml.Append("<includeTestCaseProperties>");
                    foreach (includeTestCaseProperty item in includeTestCaseTypeProperties)
                    {
                        xml.Append("<Property  testcaseSheetName=\"" + CommonUtilities.EscapeXmlSpecialCharacters(item.testcaseSheetName) + "\" includeTestCaseProperties=\"" + CommonUtilities.EscapeXmlSpecialCharacters(item.includeTestCaseProperties) + "\"/>");
                    }
                    xml.Append("</includeTestCaseProperties>");
                    return xml.ToString();
                }
                /// <summary>
                /// Reads test case entries keyed by testcaseSheetName; an entry missing either
                /// attribute is skipped.
                /// </summary>
                public List<includeTestCaseProperty> Read(string xml)
                {
                    XElement des = XElement.Parse(xml);

                    XElement desDocument = des.Element("Document");
                    IEnumerable<XElement> desincludeTestCaseProperties
                    = desDocument.Elements("includeTestCaseProperties");
                    List<includeTestCaseProperty> returnResult = new List<includeTestCaseProperty>();
                    foreach (XElement item in desincludeTestCaseProperties.Elements("Property"))
                    {
                        if (item.Attribute("testcaseSheetName") != null && item.Attribute("includeTestCaseProperties") != null)
                        {
                            returnResult.Add(new includeTestCaseProperty
                            {
                                testcaseSheetName = item.Attribute("testcaseSheetName").Value,
                                includeTestCaseProperties = item.Attribute("includeTestCaseProperties").Value
                            });
                        }
                    }
                    return returnResult;
                }

            }

            #endregion
            /* Include Test Case Type Properties Class*/ 

            public class connectorDefinition
            {
                public string connectorColumnName { get; set; }
                public string connectorParentelemetTypeName { get; set; }
                public string connectorConTypeName { get; set; }
                public string connectorDirectionParentelemetTypeName { get; set; }
                public string connectorToelemetTypeName { get; set; }
                public string connectorColumnValueAttribute { get; set; }
                public string connectorStereotype { get; set; }
                public string connectorToElementStereotype { get; set; }
                public string connectorDelimiter { get; set; }

                /// <summary>
                /// The section written is &lt;connectorDefinitions&gt;, which is separate from the
                /// includeConnectorTypeProperties section.
                /// </summary>
                public string Create(List<connectorDefinition> connectorDefinitions)
                {
                    // Every definition becomes one Property element with all nine attributes
                    // written, whatever their values.
                    StringBuilder xml = new StringBuilder();

                    xml.Append("<connectorDefinitions>");
                    foreach (connectorDefinition item in connectorDefinitions)
                    {
                        xml.Append("<Property connectorParentelemetTypeName=\"" + CommonUtilities.EscapeXmlSpecialCharacters(item.connectorParentelemetTypeName) + "\" connectorColumnName=\"" + CommonUtilities.EscapeXmlSpecialCharacters(item.connectorColumnName) + "\" connectorConTypeName=\"" + CommonUtilities.EscapeXmlSpecialCharacters(item.connectorConTypeName) + "\" connectorDirectionParentelemetTypeName=\"" + CommonUtilities.EscapeXmlSpecialCharacters(item.connectorDirectionParentelemetTypeName) + "\" connectorToelemetTypeName=\"" + CommonUtilities.EscapeXmlSpecialCharacters(item.connectorToelemetTypeName) + "\" connectorColumnValueAttribute=\"" + CommonUtilities.EscapeXmlSpecialCharacters(item.connectorColumnValueAttribute) + "\" connectorStereotype=\"" + CommonUtilities.EscapeXmlSpecialCharacters(item.connectorStereotype) + "\" connectorToElementStereotype=\"" + CommonUtilities.EscapeXmlSpecialCharacters(item.connectorToElementStereotype) + "\" connectorDelimiter=\"" + CommonUtilities.EscapeXmlSpecialCharacters(item.connectorDelimiter) + "\"/>");
                    }
                    xml.Append("</connectorDefinitions>");
                    return xml.ToString();
                }
                /// <summary>
                /// Unlike the other sections, no attribute is required: every Property element
                /// yields a definition, and each missing attribute becomes an empty string. A bare
                /// Property with no attributes therefore reads back as a definition whose nine
                /// values are all empty strings.
                /// </summary>
                public List<connectorDefinition> Read(string xml)
                {
                    XElement des = XElement.Parse(xml);

                    XElement desDocument = des.Element("Document");
                    IEnumerable<XElement> desconnectorDefinitions = desDocument.Elements("connectorDefinitions");
                    List<connectorDefinition> returnResult = new List<connectorDefinition>();
                    foreach (XElement item in desconnectorDefinitions.Elements("Property"))
                    {

                        // Attribute presence is checked one by one, so a profile that holds only
                        // some of the nine attributes still loads, with blanks for the rest.
                        returnResult.Add(new connectorDefinition
                        {
                            connectorColumnName = item.Attribute("connectorColumnName") != null ? item.Attribute("connectorColumnName").Value : "",
                            connectorToelemetTypeName = item.Attribute("connectorToelemetTypeName") != null ? item.Attribute("connectorToelemetTypeName").Value : "",
                            connectorParentelemetTypeName = item.Attribute("connectorParentelemetTypeName") != null ? item.Attribute("connectorParentelemetTypeName").Value : "",
                            connectorConTypeName = item.Attribute("connectorConTypeName") != null ? item.Attribute("connectorConTypeName").Value : "",
                            connectorDirectionParentelemetTypeName = item.Attribute("connectorDirectionParentelemetTypeName") != null ? item.Attribute("connectorDirectionParentelemetTypeName").Value : "",
                            connectorColumnValueAttribute = item.Attribute("connectorColumnValueAttribute") != null ? item.Attribute("connectorColumnValueAttribute").Value : "",
                            connectorStereotype = item.Attribute("connectorStereotype") != null ? item.Attribute("connectorStereotype").Value : "",
                            connectorToElementStereotype = item.Attribute("connectorToElementStereotype") != null ? item.Attribute("connectorToElementStereotype").Value : "",
                            connectorDelimiter = item.Attribute("connectorDelimiter") != null? item.Attribute("connectorDelimiter").Value : ""
                        });
                    }
                    return returnResult;
                }
            }


            /* Include Scenario Type Properties Class*/
            #region Include Scenario type  Properties
            public class includeScenarioProperty
            {
                public string UseCaseSheetName { get; set; }
                public string includeScenarioProperties { get; set; }

                /// <summary>
                /// The section element is includeScenarioTypeProperties, and each entry is keyed by
                /// UseCaseSheetName, matching the Document-level sheet name of the same spelling.
                /// </summary>
                public string Create(List<includeScenarioProperty> includeScenarioTypeProperties)
                {
                    StringBuilder xml = new StringBuilder();

                    xml.Append("<includeScenarioTypeProperties>");
                    foreach (includeScenarioProperty item in includeScenarioTypeProperties)
                    {
                        xml.Append("<Property  UseCaseSheetName=\"" + CommonUtilities.EscapeXmlSpecialCharacters(item.UseCaseSheetName) + "\" includeScenarioProperties=\"" + CommonUtilities.EscapeXmlSpecialCharacters(item.includeScenarioProperties) + "\"/>");
                    }
                    xml.Append("</includeScenarioTypeProperties>");
                    return xml.ToString();
                }
                /// <summary>
                /// Reads scenario entries from every includeScenarioTypeProperties element under
                /// Document; an entry lacking UseCaseSheetName or includeScenarioProperties is
                /// skipped.
                /// </summary>
                public List<includeScenarioProperty> Read(string xml)
                {
                    XElement des = XElement.Parse(xml);

                    XElement desDocument = des.Element("Document");
                    IEnumerable<XElement> desincludeScenarioProperties
                    = desDocument.Elements("includeScenarioTypeProperties");
                    List<includeScenarioProperty> returnResult = new List<includeScenarioProperty>();
                    foreach (XElement item in desincludeScenarioProperties.Elements("Property"))
                    {
                        if (item.Attribute("UseCaseSheetName") != null && item.Attribute("includeScenarioProperties") != null)
                        {
                            returnResult.Add(new includeScenarioProperty
                            {
                                UseCaseSheetName = item.Attribute("UseCaseSheetName").Value,
                                includeScenarioProperties = item.Attribute("includeScenarioProperties").Value
                            });
                        }
                    }
                    return returnResult;
                }



            }
            #endregion 

            /* Include Connector Types  Properties Class*/
            #region Include Connector types Properties
            public class includeConnectorProperty
            {
                public string ConnectorSheetName { get; set; }
                public string includeConnectorProperties { get; set; }

                /// <summary>
                /// The section element is includeConnectorTypeProperties; each Property carries
                /// ConnectorSheetName and includeConnectorProperties.
                /// </summary>
                public string Create(List<includeConnectorProperty> includeConnectorTypeProperties)
                {
                    StringBuilder xml = new StringBuilder();

                    xml.Append("<includeConnectorTypeProperties>");
                    foreach (includeConnectorProperty item in includeConnectorTypeProperties)
                    {
                        xml.Append("<Property  ConnectorSheetName=\"" + CommonUtilities.EscapeXmlSpecialCharacters(item.ConnectorSheetName) + "\" includeConnectorProperties=\"" + CommonUtilities.EscapeXmlSpecialCharacters(item.includeConnectorProperties) + "\"/>");
                    }
                    xml.Append("</includeConnectorTypeProperties>");
                    return xml.ToString();
                }
                /// <summary>
                /// Reads connector entries from every includeConnectorTypeProperties element under
                /// Document; an entry missing either attribute is dropped.
                /// </summary>
                public List<includeConnectorProperty> Read(string xml)
                {
                    XElement des = XElement.Parse(xml);

                    XElement desDocument = des.Element("Document");
                    IEnumerable<XElement> desincludeConnectorProperties
                    = desDocument.Elements("includeConnectorTypeProperties");
                    List<includeConnectorProperty> returnResult = new List<includeConnectorProperty>();
                    foreach (XElement item in desincludeConnectorProperties.Elements("Property"))
                    {
                        if (item.Attribute("ConnectorSheetName") != null && item.Attribute("includeConnectorProperties") != null)
                        {
                            returnResult.Add(new includeConnectorProperty
                            {
                                ConnectorSheetName = item.Attribute("ConnectorSheetName").Value,
                                includeConnectorProperties = item.Attribute("includeConnectorProperties").Value
                            });
                        }
                    }
                    return returnResult;
                }



            }
            #endregion

            /* selected Connector Source Properties Class*/
            #region selected Connector Source Properties

            public class selectedConnectorSrcProperty
            {
                public string ConnectorSheetName { get; set; }
                public string selectedConnectorSrcProperties { get; set; }

                /// <summary>
                /// Writes selectedConnectorSrcProperties; each Property carries the connector sheet
                /// name and the source-side selection string.
                /// </summary>
                public string Create(List<selectedConnectorSrcProperty> selectedConnectorSrcProperties)
                {
                    StringBuilder xml = new StringBuilder();

                    xml.Append("<selectedConnectorSrcProperties>");
                    foreach (selectedConnectorSrcProperty item in selectedConnectorSrcProperties)
                    {
                        xml.Append("<Property  ConnectorSheetName=\"" + CommonUtilities.EscapeXmlSpecialCharacters(item.ConnectorSheetName) + "\" selectedConnectorSrcProperties=\"" + CommonUtilities.EscapeXmlSpecialCharacters(item.selectedConnectorSrcProperties) + "\"/>");
                    }
                    xml.Append("</selectedConnectorSrcProperties>");
                    return xml.ToString();
                }
                /// <summary>
                /// Reads source-side entries under Document; both ConnectorSheetName and
                /// selectedConnectorSrcProperties must be present for an entry to be kept.
                /// </summary>
                public List<selectedConnectorSrcProperty> Read(string xml)
                {
                    XElement des = XElement.Parse(xml);

                    XElement desDocument = des.Element("Document");
                    IEnumerable<XElement> desselectedConnectorSrcProperties
                    = desDocument.Elements("selectedConnectorSrcProperties");
                    List<selectedConnectorSrcProperty> returnResult = new List<selectedConnectorSrcProperty>();
                    foreach (XElement item in desselectedConnectorSrcProperties.Elements("Property"))
                    {
                        if (item.Attribute("ConnectorSheetName") != null && item.Attribute("selectedConnectorSrcProperties") != null)
                        {
                            returnResult.Add(new selectedConnectorSrcProperty
                            {
                                ConnectorSheetName = item.Attribute("ConnectorSheetName").Value,
                                selectedConnectorSrcProperties = item.Attribute("selectedConnectorSrcProperties").Value
                            });
                        }
                    }
                    return returnResult;
                }
            }
            #endregion

            /* selected Connector Target Properties Class*/
            #region selected Connector Target Properties
            public class selectedConnectorTgtProperty
            {
                public string ConnectorSheetName { get; set; }
                public string selectedConnectorTgtProperties { get; set; }

                /// <summary>
                /// Writes selectedConnectorTgtProperties, the last section Document.Create appends
                /// before the closing Document tag.
                /// </summary>
                public string Create(List<selectedConnectorTgtProperty> selectedConnectorTgtProperties)
                {
                    StringBuilder xml = new StringBuilder();

                    xml.Append("<selectedConnectorTgtProperties>");
                    foreach (selectedConnectorTgtProperty item in selectedConnectorTgtProperties)
                    {
                        xml.Append("<Property  ConnectorSheetName=\"" + CommonUtilities.EscapeXmlSpecialCharacters(item.ConnectorSheetName) + "\" selectedConnectorTgtProperties=\"" + CommonUtilities.EscapeXmlSpecialCharacters(item.selectedConnectorTgtProperties) + "\"/>");
                    }
                    xml.Append("</selectedConnectorTgtProperties>");
                    return xml.ToString();
                }
                /// <summary>
                /// Reads target-side entries under Document; an entry missing ConnectorSheetName or
                /// selectedConnectorTgtProperties is skipped, and an absent section gives an empty
                /// list.
                /// </summary>
                public List<selectedConnectorTgtProperty> Read(string xml)
                {
                    XElement des = XElement.Parse(xml);

                    XElement desDocument = des.Element("Document");
                    IEnumerable<XElement> desselectedConnectorTgtProperties
                    = desDocument.Elements("selectedConnectorTgtProperties");
                    List<selectedConnectorTgtProperty> returnResult = new List<selectedConnectorTgtProperty>();
                    foreach (XElement item in desselectedConnectorTgtProperties.Elements("Property"))
                    {
                        if (item.Attribute("ConnectorSheetName") != null && item.Attribute("selectedConnectorTgtProperties") != null)
                        {
                            returnResult.Add(new selectedConnectorTgtProperty
                            {
                                ConnectorSheetName = item.Attribute("ConnectorSheetName").Value,
                                selectedConnectorTgtProperties = item.Attribute("selectedConnectorTgtProperties").Value
                            });
                        }
                    }
                    return returnResult;
                }
            }
            #endregion
        }

    }
}
