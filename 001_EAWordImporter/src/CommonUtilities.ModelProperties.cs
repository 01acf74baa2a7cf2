/*
 * Holds the shared state and constants of a static partial class, plus helpers that read EA
 * repository items as strings. The state includes sheet and column names, colour numbers, BPMN
 * name-to-type maps, a date-format table and lists filled by other code. The property readers
 * (elementProperties, attributeProperties, operationProperties, RelationshipProperties) turn a
 * property name into a string. The tagged-value readers find a tag by name and ask
 * taggedValueType, which queries t_propertytypes, how to present its value.
 * ToGetObjectTypeCaseinsensitive must run before GetObjectTypeCaseInsensitive, since it builds the
 * ObjectTypesMap that the lookup reads. ReadPackage walks a package subtree with one SQL query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Text;
using System.IO;
using System.Xml;
using System.Data;
using EA;
using Microsoft.Win32;

namespace EAWordImporter
{
    public static partial class CommonUtilities
    {
        public static string Predefined = "Predefined Tags for SysML";
        public static string Userdefined = "Userdefined Tags for SysML";
        public static string selectedBPMNItem = "";
        public static string pckGuid = "";
        public static int nDaysRemaining = 0;
        /// <summary>
        /// Shared tables held for the whole session; any code in the class can read or replace
        /// them, so their contents depend on which caller ran last.
        /// </summary>
        public static DataTable dtRequirement = new DataTable();
        public static DataTable dtReqMatrix = new DataTable();
        public static DataTable dtBPMN = new DataTable();
        public static List<NxtAction> lstNxtAction = new List<NxtAction>();
        public static string UsedIndiceRequirements = "";
        public static string ExportToEA = "Export to EA Model";
        public static string LocalProject = "Local Project";
        public static string ServerConnection = "Server Connection";
        public static string CloudConnectionRep = "Cloud Connection";
        public static string SysMLReqtManager = "SysML Requirement Manager";
        public static string BPMNVisualizer = "BPMN Visualizer";
        public static string FeatureCheck = "";
        public static string diagGuid = "";
        public static bool Ok = false;
        public static bool StereotypeCheckBox = false;
        public static List<diaglists> diagList = new List<diaglists>();
        public static int Columnindex = 0;
        public static List<string> lstCheckedtag=new List<string>();
        /// <summary>
        /// Holds RMatrixMapping links; because that type compares by Source and Target, Contains
        /// and Remove on this list find an entry by its two ends rather than by reference.
        /// </summary>
        public static List<RMatrixMapping> lstConnectedEnds = new List<RMatrixMapping>();
        /// <summary>
        /// BpmnMapping has no Equals override, so Contains and Remove on this list match only the
        /// same object instance.
        /// </summary>
        public static List<BpmnMapping> lstBPMNConnectedEnds = new List<BpmnMapping>();
        public static string RequirementSheet = "Requirements";
        public static string RequirementMatrixSheet = "Requirement Matrix";
        public static string CredentialsSheet = "Enterprise Architect";
        // The rule-matrix sheets of the Excel add-in; their backups are "<name>_BackUp".
        public static string BPMNMapSheet = "BPMN";
        public static string RuleMatricsSheet = "Matrix";
        public static List<RMatrixMapping> MatrixInList = new List<RMatrixMapping>();
        public static List<RMatrixMapping> MatrixContent = new List<RMatrixMapping>();
        public static List<string> ObjectTypes = new List<string>();
        /// <summary>
        /// Keys compare ignoring case and map to the spelling stored as the value, e.g. "activity"
        /// to "Activity"; ToGetObjectTypeCaseinsensitive replaces this whole dictionary.
        /// </summary>
        public static Dictionary<string, string> ObjectTypesMap =
        new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public static int columnDGuidIndex = 9;

        public static bool TriggerChange = false;
        /// <summary>
        /// Every name in this list is also a key of ElementTypes, so a lookup there succeeds for
        /// each of these 13 BPMN element names.
        /// </summary>
        public static List<string> elementLists = new List<string> { "Activity", "DataObject", "DataStore", "StartEvent", "IntermediateEvent", "EndEvent", "Gateway", "Message", "Pool", "Lane" , "BusinessProcess","BPELProcess","GlobalTask"};
        /// <summary>
        /// Every name here is also a key of BPMNConnectorTypes, which gives the connector type used
        /// in its place.
        /// </summary>
        public static List<string> connectorList = new List<string> { "SequenceFlow", "Association", "MessageFlow", "DataAssociation", "ConversationLink" };
        public static DataTable fulldtBPMN = new DataTable();
        public static int CellChangeColor = 10;
        public static int ColumnsColor = 12;
        public static string MainColumn = "40% - Accent2";
        public static int DerivedOut = 9;
        public static int DGuidShadow = 15;
        public static int CellHeadingColor = 4;
        public static string CMatrixHeader = "Derived SysML Requirements Name";
        public static string CDHeader = "Derived SysML Requirements";
        public static string CRHeader = "SysML Requirements";
        public static string CRGuid = "RGuid";
        public static string CDGuid = "DGuid";
        public static string CGuid = "Guid";
        public static string CName = "Name";
        public static string CDName = "DName";
        public static string CDNote = "DNote";
        public static string CDStatus = "DStatus";
        public static string CDVersion = "DVersion";
        public static string CNote = "Note";
        public static string CStatus = "Status";
        public static string CVersion = "Version";
        public static string CObject_ID = "Object_ID";
        public static string CData_Id = "Data_Id";
        public static string Cea_guid = "ea_guid";
        public static string CId = "Id";
        public static string CText = "Text";
        /// <summary>
        /// Has the same value as CNote, so both constants name one and the same column.
        /// </summary>
        public static string CDescription = "Note";
        public static string BPguid = "GUID";
        public static string BAction_ID = "Action ID";
        public static string BAction_Name = "Action Name";
        public static string BAction_Type = "Action Type";
        public static string BNext_Action_IDs = "Next Action IDs";
        public static string BConnector_Names = "Connector Names";
        public static string BConnector_Types = "Connector Types";
        public static string BParent = "Parent";
        public static string BTarget = "Target";
        public static string BSheetName = "SheetName";
        /// <summary>
        /// Maps a BPMN element name to the base element type used in its place, e.g. "Pool" and
        /// "Lane" both give "ActivityPartition" and "Gateway" gives "Decision"; "Requirement" is a
        /// key here but not in elementLists.
        /// </summary>
        public static Dictionary<string, string> ElementTypes = new Dictionary<string, string> { { "StartEvent", "Event" }, { "IntermediateEvent", "Event" }, { "EndEvent", "Event" }, { "Message", "Class" }, { "DataStore", "Artifact" }, { "DataObject", "Artifact" }, { "Pool", "ActivityPartition" }, { "Lane", "ActivityPartition" }, { "Activity", "Activity" }
            , {"GlobalTask","Activity" },{"BPELProcess","Activity" },{"BusinessProcess","Activity" },{"Gateway","Decision" },{"Requirement","Requirement" }};
        /// <summary>
        /// Maps a BPMN connector name to a connector type, e.g. "MessageFlow" gives "ControlFlow"
        /// and "DataAssociation" gives "Dependency".
        /// </summary>
        public static Dictionary<string, string> BPMNConnectorTypes = new Dictionary<string, string> { { "SequenceFlow", "ControlFlow" }, { "Association", "Dependency" }, { "MessageFlow", "ControlFlow" }, { "DataAssociation", "Dependency" }, { "ConversationLink", "Association" } };
        /// <summary>
        /// Looks up a numeric format id and gives a .NET date/time format string; the ids are not
        /// contiguous, and several share one pattern, e.g. 34, 52, 53, 55, 56 and 170 all give
        /// "yyyy-MM-dd".
        /// </summary>
        public static Dictionary<uint, string> DateFormatDictionary = new Dictionary<uint, string>()
        {
            [14] = "dd/MM/yyyy",
            [15] = "d-MMM-yy",
            [16] = "d-MMM",
            [17] = "MMM-yy",
            [18] = "h:mm AM/PM",
            [19] = "h:mm:ss AM/PM",
            [20] = "h:mm",
            [21] = "h:mm:ss",
            [22] = "M/d/yy h:mm",
            [30] = "M/d/yy",
            [34] = "yyyy-MM-dd",
            [45] = "mm:ss",
            [46] = "[h]:mm:ss",
            [47] = "mmss.0",
            [51] = "MM-dd",
            [52] = "yyyy-MM-dd",
            [53] = "yyyy-MM-dd",
            [55] = "yyyy-MM-dd",
            [56] = "yyyy-MM-dd",
            [58] = "MM-dd",
            [165] = "M/d/yy",
            [166] = "dd MMMM yyyy",
            [167] = "dd/MM/yyyy",
            [168] = "dd/MM/yy",
            [169] = "d.M.yy",
            [170] = "yyyy-MM-dd",
            [171] = "dd MMMM yyyy",
            [172] = "d MMMM yyyy",
            [173] = "M/d",
            [174] = "M/d/yy",
            [175] = "MM/dd/yy",
            [176] = "d-MMM",
            [177] = "d-MMM-yy",
            [178] = "dd-MMM-yy",
            [179] = "MMM-yy",
            [180] = "MMMM-yy",
            [181] = "MMMM d, yyyy",
            [182] = "M/d/yy hh:mm t",
            [183] = "M/d/y HH:mm",
            [184] = "MMM",
            [185] = "MMM-dd",
            [186] = "M/d/yyyy",
            [187] = "d-MMM-yyyy"
        }; 

        /// <summary>
        /// Tells whether data names a known tag: first an exact, case-sensitive match against the
        /// fixed list, then, if a repository is open, against the Tag of each repository property
        /// type.
        /// </summary>
        public static bool FindUseCase(string data)
        {
            // Any exception from the repository calls is logged and read as "not a known tag".
            try
            {
                string[] tags = new string[] { "Scenario_BasicPath", "Scenario_Alternate", "Scenario_Exception", "Scenario_BasicPath_Structured", "Scenario_Alternate_Structured", "Scenario_Exception_Structured", "Constraint_Precondition", "Constraint_Postcondition",
                "Constraint_Process", "Constraint_Invariant", "Glossary_Term", "Glossary_Type", "Glossary_Meaning", "IsCollection", "IsID", "IsDerived", "IsStatic", "Containment", "ContainerType", "Length", "Style", "Default", "Attribute_Type", "Code", "Behavior", "Concurrency"
                , "IsStatic", "Abstract", "ReturnType", "Modifiers", "MethodName", "MethodParameter_Type", "MethodParameter_DefaultValue","MethodParameter_FixedValue", "MethodParameter_Direction", "Test Status", "Test Type",
                    "Class Type", "Run By", "Checked By", "Last Run", "Input", "Acceptance Criteria", "Results", "Source_Multiplicity", "Source_Ordered", "Source_Allow Duplicates", "Source_Stereotype", "Source_Alias", "Source_Access", "Source_Navigability", "Source_Aggregation", "Source_Scope"
                , "Source_Constraints", "Connector_Source_Role", "Connector_Source_RoleNote", "Connector_Source_RoleType", "Connector_Target_Role", "Connector_Target_RoleNote", "Connector_Target_RoleType", "Source_Qualifiers", "Source_Member Type", "Source_Changeable", "Source_Containment", "Source_Derived", "Source_Derived Union", "Source_Owned", "Target_Multiplicity", "Target_Ordered", "Target_Allow Duplicates", "Target_Stereotype", "Target_Alias", "Target_Access", "Target_Navigability", "Target_Aggregation", "Target_Scope","Target_Constraints","Target_Qualifiers","Target_Member Type", "Target_Changeable","Target_Containment","Target_Derived","Target_Derived Union", "Target_Owned"};
                // A null data matches nothing here, because Equals(null) is false for every entry.
                string result = tags.Where(arr => arr.Equals(data)).FirstOrDefault();
                if (result != null)
                {
                    return true;
                }
                if (Session.Repository != null)
                {
                    // Refresh first so that property types added since the collection was loaded
                    // are seen by the query below.
                    Session.Repository.PropertyTypes.Refresh();
                    string ifResult = Session.Repository.PropertyTypes.Cast<PropertyType>().Where(pt => pt.Tag.Equals(data)).Select(pt => pt.Tag).SingleOrDefault();
                    if (ifResult != null)
                    {
                        return true;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
                return false;
            }
        }

        /// <summary>
        /// Only tests that the file named by Globals.UserConfigFileName exists; its content is not
        /// read.
        /// </summary>
        public static bool IsUserConfigFileExists()
        {
            if (File.Exists(Globals.UserConfigFileName))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gives exactly the same result as IsUserConfigFileExists: true only when the user config
        /// file exists, with no look at its content.
        /// </summary>
        public static bool IsProductKeyValid()
        {
            if (File.Exists(Globals.UserConfigFileName))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Replaces the list box items with lstItems in list order; if either argument is null, the
        /// box is left unchanged.
        /// </summary>
        public static void AddItemsToCheckedListBox(ref CheckedListBox cListBox, ref List<string> lstItems)
        {
            if (cListBox != null && lstItems != null)
            {
                cListBox.Items.Clear();
                cListBox.Items.AddRange(lstItems.ToArray());
            }
        }

        /// <summary>
        /// Collects the id of the package in Session.Package and of its descendants down to nine
        /// levels, in order of first appearance, with no repeats.
        /// </summary>
        public static List<string> ReadPackage(Package Selectedpackage)
        {
            try
            {
                List<string> packageIds = new List<string>();
                // The SELECT list names p0 to p9; later code reads each one as a column of a
                // result row.
                StringBuilder sb1 = new StringBuilder("p0.Package_ID as p0");
                StringBuilder sb2 = new StringBuilder();
                // Writes ten opening parentheses and, on the last pass, the first join of p1 to p0
                // with one closing parenthesis; each join in the next loop closes one more, which
                // balances all ten.
                for (int i = 0; i < 10; i++)
                {
                    sb2.Append("(");
                    if (i + 1 == 10) sb2.Append("t_package p0 left JOIN t_package p1 ON p1.Parent_ID = p0.Package_ID)\n");
                }
                for (int i = 1; i < 10; i++)
                {
                    sb1.Append(",p").Append(i).Append(".Package_ID as p").Append(i);
                    // Each join links level i+1 to level i through Parent_ID, e.g. for i = 1:
                    // "left JOIN t_package p2 ON p2.Parent_ID = p1.Package_ID)".
                    sb2.Append(" left JOIN t_package p").Append(i + 1).Append(" ON p").Append(i + 1).Append(".Parent_ID = p").Append(i).Append(".Package_ID)\n");
                }
                // Each result row is one path down the tree from the root; a left join gives an
                // empty column where a branch ends early.
                string result = Session.Repository.SQLQuery("Select " + sb1.ToString() + " from " + sb2.ToString() + "where p0.Package_ID =" + Session.Package.PackageID);
                List<string> duplicatechk = new List<string>();
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.LoadXml(result);
                // SQLQuery returns XML; each Row element holds one path, and its child nodes are
                // the p0 to p9 values.
                XmlNodeList rowList = xmldoc.DocumentElement.SelectNodes(@"//Row");
                foreach (XmlNode node in rowList)
                {
                    for (int i = 0; i < node.ChildNodes.Count; i++)
                    {
                        XmlNode childNode = node.ChildNodes.Item(i);
                        // Empty columns from short branches are skipped, and ids repeated across
                        // paths (the root and shared ancestors appear in every row below them) are
                        // added only once.
                        if (childNode.InnerText != "" && childNode.InnerText != null && !duplicatechk.Contains(childNode.InnerText))
                        {
                            packageIds.Add(childNode.InnerText);
                            duplicatechk.Add(childNode.InnerText);
                        }
                    }
                }
                return packageIds;
            }
            catch (Exception ex)
            {
                // On any failure the error is logged and an empty list is returned, so callers
                // cannot tell a failure from a tree with no packages.
                ErrorLogs.LogException(ex);
                return new List<string>();
            }
        }


        /// <summary>
        /// One cell link of the rule matrix: a source, a target, whether a formula is present, and
        /// the mapped action.
        /// </summary>
        public class RMatrixMapping
        {
            public string Source { get; set; }
            public string Target { get; set; }
            public bool FormulaExists { get; set; }
            /// <summary>The action the matrix gives for this source and target ("" for none).</summary>
            public string Map { get; set; }

            // One link per source and target: the link lists find an entry by its two ends.
            public override bool Equals(object obj) => obj is RMatrixMapping m && m.Source == Source && m.Target == Target;
            /// <summary>
            /// Built from the same two fields as Equals, so equal links hash alike; the "\n" keeps
            /// ("ab","c") and ("a","bc") apart, and a null end counts as empty in the
            /// concatenation.
            /// </summary>
            public override int GetHashCode() => (Source + "\n" + Target).GetHashCode();
        }

        /// <summary>
        /// One BPMN connector link between two ends, with the connector name, stereotype and GUID,
        /// the action ids it joins, and the sheet it came from.
        /// </summary>
        public class BpmnMapping
        {
            public string Source { get; set; }
            public string Target { get; set; }
            public string ConName { get; set; }
            public string ConStero { get; set; }
            public string ConnGuid { get; set; }
            public string ActionID { get; set; }
            public string NextActionID { get; set; }
            public string SheetName { get; set; }
        }

        public class Swimlanes
        {
            public dynamic arryaItems { get; set; }
            public int rowIndex { get; set; }
        }
        public class diaglists{
            public string diagName { get; set; }
        }
        /// <summary>
        /// Pairs an action id with the id that follows it and the row index of the target.
        /// </summary>
        public class NxtAction
        {
            public string ActionID { get; set; }
            public string NextActionID { get; set; }
            public int TargetRowIndex { get; set; }
        }

        /// <summary>
        /// Connection settings for a cloud-hosted model, all held as strings, the port included.
        /// </summary>
        public class CloudConnection
        {
            public string ModelName { get; set; }
            public string ServerAddress { get; set; }
            public string Protocol { get; set; }
            public string Port { get; set; }
            public string ConnectionName { get; set; }
        }

        /// <summary>
        /// Joins the distinct Action ID values of all rows with commas, e.g. rows "A1", "A2", "A1"
        /// give "A1,A2"; Field&lt;string&gt; throws if the table has no Action ID column, and the
        /// exception is not caught here.
        /// </summary>
        public static string parentID(DataTable xlTable)
        {
            List<String> par = xlTable.AsEnumerable().Select(r => r.Field<string>(CommonUtilities.BAction_ID)).ToList();
            par = par.Distinct().ToList();

            return string.Join(",", par);
        }

        /// <summary>
        /// Builds the list of object type names from EAWI.ToGetEAObjectType and rebuilds
        /// ObjectTypesMap from it; it must run before GetObjectTypeCaseInsensitive can find
        /// anything.
        /// </summary>
        public static List<string> ToGetObjectTypeCaseinsensitive()
        {
            List<string> lstValues = new List<string>();
            try
            {
                DataTable dtValues = EAWI.ToGetEAObjectType();
                // Only the first column of each row is used as a type name.
                lstValues.AddRange(dtValues.Rows.Cast<DataRow>().Select(dr => dr[0].ToString()));
                lstValues.Sort();
                // List.Remove drops only the first match, so each of these three entries is
                // removed once even if it occurs more than once.
                if (lstValues.Contains("FREQUENTLY USED"))
                {
                    lstValues.Remove("FREQUENTLY USED");
                }
                if (lstValues.Contains("MORE OBJECTTYPES"))
                {
                    lstValues.Remove("MORE OBJECTTYPES");
                }
                if (lstValues.Contains("COMMON ELEMENTS"))
                {
                    lstValues.Remove("COMMON ELEMENTS");
                }
                // These six names are appended after the sort, so they always sit at the end in
                // this fixed order.
                lstValues.Add("Attribute");
                lstValues.Add("Glossary");
                lstValues.Add("Method");
                lstValues.Add("TestScript");
                lstValues.Add("MethodParameter");
                lstValues.Add("Operation");
                
                // A new dictionary replaces the old one; if an exception occurs before this point,
                // the previous map stays in place while the partial list is returned.
                ObjectTypesMap =
                            new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

                foreach (var type in lstValues)
                {
                    // When two names differ only in case, the first in the list keeps its spelling
                    // and later ones are ignored.
                    if (!ObjectTypesMap.ContainsKey(type))
                        ObjectTypesMap[type] = type;
                }
                return lstValues;
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
                return lstValues;
            }
            
        }
        /// <summary>
        /// Gives the stored spelling of a type name, whatever its case, e.g. "usecase" gives
        /// "UseCase" if that spelling was loaded; gives null for null, empty or unknown names, and
        /// for every name while the map is still empty.
        /// </summary>
        public static string GetObjectTypeCaseInsensitive(string elementType)
        {
            if (string.IsNullOrEmpty(elementType))
                return null;

            if (ObjectTypesMap.TryGetValue(elementType, out var correctType))
                return correctType;

            return null;
        }

        /// <summary>
        /// Reads the value type of a tag from the Notes of its t_propertytypes row; gives "" when
        /// there is no row or no "Type=" entry.
        /// </summary>
        public static string taggedValueType(string tagName)
        {
            string valueType = "";
            // Single quotes are doubled so that a quote in the name stays inside the SQL string
            // literal; a null name is queried as "".
            string strSQL = "select * from t_propertytypes where t_propertytypes.Property = '" + (tagName ?? "").Replace("'", "''") + "'";
            string strTypes = Session.Repository.SQLQuery(strSQL);

            using (XmlReader reader = XmlReader.Create(new System.IO.StringReader(strTypes)))
            {
                reader.MoveToContent();
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element && reader.Name == "Row")
                    {
                        // This inner loop reads on to the end of the document, so it sees the
                        // Notes of every later row too; the last Notes with a "Type=" entry sets
                        // the result.
                        while (reader.Read())
                        {
                            if (reader.NodeType == XmlNodeType.Element && reader.Name.Equals("Notes", StringComparison.InvariantCultureIgnoreCase))
                            {
                                // Line breaks are removed first, so an entry such as
                                // "Type=Memo;\nDefault=x" becomes "Type=Memo;Default=x" before the
                                // search.
                                string val = reader.ReadString().Replace("\n", "");
                                int typeindex = val.IndexOf("Type=");
                                if (typeindex >= 0)
                                {
                                    // Takes the text after "Type=" up to the next ";" or the end,
                                    // trimmed; the example above gives "Memo".
                                    val = val.Substring(typeindex + ("Type=").Length);
                                    val = (val.IndexOf(";") >= 0 ? val.Substring(0, val.IndexOf(";")) : val).Trim();
                                    valueType = val;
                                }
                            }
                        }
                    }
                }
            }
            return valueType;
        }
        /// <summary>
        /// Gives the value of the first element tag whose name matches, presented according to its
        /// type; gives "" when no tag matches.
        /// </summary>
        public static string taggedValue(string tagName, EA.Element element)
        {
            string toValue = "";
            string valueType = "";
            // Every "tag_" in the name is removed, so a column key such as "tag_Owner" matches a
            // tag named "Owner"; the name compare is exact and case-sensitive.
            tagName = tagName.Replace("tag_", "");
            foreach (EA.TaggedValue tag in element.TaggedValues)
            {
                if (tagName == tag.Name)
                {
                    // The type query runs only for the matching tag, and only once because of the
                    // break below.
                    valueType = taggedValueType(tag.Name);
                    // Memo tags keep their text in Notes, so Notes is returned when the type is
                    // Memo or the value is "<memo>".
                    if (valueType == "Memo" || tag.Value == "<memo>") toValue = tag.Notes;
                    else if (valueType == "CheckList")
                    {
                        // Here any value containing a 0 character counts as "Incomplete"; every
                        // other value gives "Complete".
                        if (tag.Value.Contains("0")) toValue = "Incomplete";
                        else toValue = "Complete";
                    }
                    else
                        toValue = tag.Value;
                    break;
                }
            }
            return toValue;
        }

        /// <summary>
        /// Turns a complexity code into a label: "1", "2" and "3" give Easy, Medium and Difficult,
        /// and any other value, null included, gives "Easy".
        /// </summary>
        public static string returnComplexityValue(string complexityValue)
        {
            switch (complexityValue)
            {
                case "1":
                    return "Easy";
                case "2":
                    return "Medium";
                case "3":
                    return "Difficult";
                default:
                    return "Easy";
            }
        }

        /// <summary>
        /// Turns a property name into the element's value as a string; names are matched exactly
        /// and case-sensitively, and an unknown name gives "".
        /// </summary>
        public static string elementProperties(string property, EA.Element element)
        {
            string result = "";
            switch (property)
            {
                case "ea_guid":
                    return element.ElementGUID;
                case "Alias":
                    return element.Alias;
                case "Author":
                    return element.Author;
                case "Name":
                    return element.Name;
                case "Notes":
                    string notes = element.Notes;
                    // Notes are converted with GetFormatFromField("TXT") so that plain text is
                    // returned rather than the stored formatted text.
                    notes = Session.Repository.GetFormatFromField("TXT", notes);
                    return notes;
                case "Complexity":
                    return returnComplexityValue(element.Complexity);
                case "Difficulty":
                    return element.Difficulty;
                case "Keywords":
                    // "Keywords" reads the element's Tag field, "Language" reads Gentype and
                    // "Scope" reads Visibility; the column names differ from the API names.
                    return element.Tag;
                case "Language":
                    return element.Gentype;
                case "Phase":
                    return element.Phase;
                case "Priority":
                    return element.Priority;
                case "Status":
                    return element.Status;
                case "Stereotype":
                    return element.StereotypeEx;
                case "Version":
                    return element.Version;
                case "Scope":
                    return element.Visibility;
                case "ObjectType":
                    return element.Type.ToString();
                case "Parent":
                    int parentId = element.ParentID;
                    string parentname = "";
                    // A ParentID of 0 means the element has no parent element, and "" is returned
                    // without a lookup.
                    if (parentId != 0)
                    {
                        try
                        {
                            EA.Element parentElement = Session.Repository.GetElementByID(parentId);
                            if (parentElement != null)
                                parentname = parentElement.Name;
                        }
                        catch (Exception ex)
                        {
                            // A failed parent lookup is logged and gives "" rather than stopping
                            // the read.
                            ErrorLogs.LogException(ex);
                        }
                    }
                    return parentname;
                case "ParentPackage":
                    int pid = element.PackageID;
                    string pname = "";
                    // Unlike "Parent", this lookup has no try block, so an exception from
                    // GetPackageByID reaches the caller.
                    if (pid != 0)
                    {
                        EA.Package package = Session.Repository.GetPackageByID(pid);
                        if (package != null)
                            pname = package.Name;
                    }
                    return pname;
                default:
                    return result;
            }
        }

        /// <summary>
        /// Turns a property name into the attribute's value as a string, in the same way as
        /// elementProperties; an unknown name gives "".
        /// </summary>
        public static string attributeProperties(string str, EA.Attribute attribute)
        {
            string result = "";
            switch (str)
            {
                case "ea_guid":
                    return attribute.AttributeGUID;
                case "Name":
                    return attribute.Name;
                case "Type":
                    return attribute.Type;
                case "Alias":
                    return attribute.Alias;
                case "Notes":
                    string notes = attribute.Notes;
                    notes = Session.Repository.GetFormatFromField("TXT", notes);
                    return notes;
                case "Stereotype":
                    return attribute.StereotypeEx;
                case "InitialValue":
                    return attribute.Default;
                case "Scope":
                    return attribute.Visibility;
                case "Containment":
                    return attribute.Containment;
                case "Static":
                    // Booleans come back as "True" or "False" from ToString.
                    return attribute.IsStatic.ToString();
                case "Const":
                    return attribute.IsConst.ToString();
                case "ObjectType":
                    // Drops a leading "ot" from the enum name, e.g. "otAttribute" gives
                    // "Attribute".
                    return attribute.ObjectType.ToString().StartsWith("ot") ? attribute.ObjectType.ToString().Substring(2) : attribute.ObjectType.ToString();
                case "Parent":
                    int parentId = attribute.ParentID;
                    // There is no try block here, so any exception from the lookup reaches the
                    // caller.
                    EA.Element parentElement = Session.Repository.GetElementByID(parentId);
                    return parentElement != null ? parentElement.Name : "";
                default:
                    return result;
            }
        }

        /// <summary>
        /// Reads an attribute tag in the same way as taggedValue, with the same "tag_" stripping
        /// and Memo rule.
        /// </summary>
        public static string AttributetaggedValue(string str, EA.Attribute att)
        {
            string toValue = "";
            string valueType = "";
            str = str.Replace("tag_", "");
            foreach (EA.AttributeTag reqtag in att.TaggedValues)
            {
                if (str == reqtag.Name)
                {
                    valueType = taggedValueType(reqtag.Name);
                    if (valueType == "Memo" || reqtag.Value == "<memo>") toValue = reqtag.Notes;
                    else if (valueType == "CheckList")
                    {
                        // Only a value of exactly "0" counts as "Incomplete" here; any other
                        // value, "10" included, gives "Complete".
                        if (reqtag.Value == "0") toValue = "Incomplete";
                        else toValue = "Complete";
                    }
                    else
                        toValue = reqtag.Value;
                    break;
                }
            }
            return toValue;
        }

        /// <summary>
        /// Reads an operation tag in the same way as AttributetaggedValue, with the same exact "0"
        /// test for checklists.
        /// </summary>
        public static string OperationtaggedValue(string str, EA.Method method)
        {
            string toValue = "";
            string valueType = "";
            str = str.Replace("tag_", "");
            foreach (EA.MethodTag reqtag in method.TaggedValues)
            {
                if (str == reqtag.Name)
                {
                    valueType = taggedValueType(reqtag.Name);
                    if (valueType == "Memo" || reqtag.Value == "<memo>") toValue = reqtag.Notes;
                    else if (valueType == "CheckList")
                    {
                        if (reqtag.Value == "0") toValue = "Incomplete";
                        else toValue = "Complete";
                    }
                    else
                        toValue = reqtag.Value;
                    break;
                }
            }
            return toValue;
        }

        /// <summary>
        /// Turns a property name into the operation's value as a string; "Type" gives the return
        /// type and an unknown name gives "".
        /// </summary>
        public static string operationProperties(string str, EA.Method method)
        {
            string result = "";
            switch (str)
            {
                case "ea_guid":
                    return method.MethodGUID;
                case "Name":
                    return method.Name;
                case "Type":
                    return method.ReturnType;
                case "Alias":
                    return method.Alias;
                case "Notes":
                    string notes = method.Notes;
                    notes = Session.Repository.GetFormatFromField("TXT", notes);
                    return notes;
                case "Stereotype":
                    return method.StereotypeEx;
                case "Scope":
                    return method.Visibility;
                case "Abstract":
                    return method.Abstract.ToString();
                case "Static":
                    return method.IsStatic.ToString();
                case "Parameter":
                    // Lists the parameters as "name:type" joined by commas, e.g. "a:int,b:string";
                    // an operation with no parameters gives "".
                    string[] parameternames = new string[method.Parameters.Count];
                    int i = 0;
                    foreach (EA.Parameter p in method.Parameters)
                    {
                        parameternames[i] = p.Name + ":" + p.Type;
                        i++;
                    }
                    result = string.Join(",", parameternames);
                    return result;
                case "ObjectType":
                    return method.ObjectType.ToString().StartsWith("ot") ? method.ObjectType.ToString().Substring(2) : method.ObjectType.ToString();
                case "Parent":
                    // Reads Name directly on the result of the lookup, with no check for a missing
                    // parent.
                    return Session.Repository.GetElementByID(method.ParentID).Name;
                default:
                    return result;
            }
        }
        /// <summary>
        /// Turns a property name into the connector's value as a string; the client end is the
        /// source and the supplier end is the target.
        /// </summary>
        public static string RelationshipProperties(string property, EA.Connector Conn)
        {
            // Both end elements are looked up before the switch, so every call makes two lookups,
            // even for properties such as "Name" that need neither.
            EA.Element sourceElement = Session.Repository.GetElementByID(Conn.ClientID);
            EA.Element targetElement = Session.Repository.GetElementByID(Conn.SupplierID);
            string result = "";
            switch (property)
            {
                case "Name":
                    return Conn.Name;
                case "Relationship":
                    return Conn.Type;
                case "Source":
                    return sourceElement.Name;
                case "Target":
                    return targetElement.Name;
                case "Source Type":
                    return sourceElement.Type;
                case "Target Type":
                    return targetElement.Type;
                case "Navigability":
                    return Conn.Direction;
                case "Stereotype":
                    return Conn.StereotypeEx;
                case "Target Stereotype":
                    // Prefers the extended stereotype of the target end and falls back to the
                    // plain one when it is null or empty.
                    if (!string.IsNullOrEmpty(Conn.SupplierEnd.StereotypeEx))
                    {
                        return Conn.SupplierEnd.StereotypeEx;
                    }
                    else
                    {
                        return Conn.SupplierEnd.Stereotype;
                    }
                case "Source Version":
                    return sourceElement.Version.ToString();
                case "Target Version":
                    return targetElement.Version.ToString();
                case "ID":
                    return Conn.ConnectorID.ToString();
                case "DestID":
                    return Conn.SupplierID.ToString();
                case "Target Role":
                    return Conn.SupplierEnd.Role;
                case "Source Role":
                    return Conn.ClientEnd.Role;
                case "Target Multiplicity":
                    // Multiplicity is read from the end's Cardinality.
                    return Conn.SupplierEnd.Cardinality.ToString();
                case "Source Multiplicity":
                    return Conn.ClientEnd.Cardinality.ToString();
                default:
                    return result;
            }
        }


        /// <summary>
        /// Gives "64-bit" if the add-in key is in the 64-bit view of HKLM, otherwise "32-bit" if it
        /// is found through the 32-bit view, otherwise "".
        /// </summary>
        public static string GetInstalledVersionBit()
        {
            string excelAddInKey = @"SOFTWARE\Microsoft\Office\Excel\AddIns\EAWIExcel";
            string excelAddInKey32 = @"SOFTWARE\WOW6432Node\Microsoft\Office\Excel\AddIns\EAWIExcel";

            using (var view64 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
            using (var clsid64Key = view64.OpenSubKey(excelAddInKey))
            {
                if (clsid64Key != null)
                {
                    return "64-bit";
                }
            }

            // Runs only when the 64-bit key was not found, so a machine with both keys reports
            // "64-bit".
            using (var view32 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
            using (var clsid32Key = view32.OpenSubKey(excelAddInKey32))
            {
                if (clsid32Key != null)
                {
                    return "32-bit";
                }
            }

            return "";
        }
    }
}
