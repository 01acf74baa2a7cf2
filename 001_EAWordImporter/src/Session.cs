using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace EAWordImporter
{
    /// <summary>
    /// Process-wide state of the suite: the repository and the package, diagram and job the user
    /// started from, the options of the running import, and the catalogue of element properties a
    /// profile can map document content to.
    /// </summary>
    public static class Session
    {
        public static readonly string ProductName = "Office Integration";

        public static EA.Repository Repository;
        public static EA.Package Package;
        public static EA.Diagram diagram;
        public static Globals.ImportType currentImport;

        /// <summary>Writes the usage and import logs when set.</summary>
        public static bool LogFile = false;

        /// <summary>Set when the job runs from the modelling tool's own menu (wording of the progress form).</summary>
        public static bool isOfficeEAPlugin = false;

        // Target of an import
        public static string GUID = string.Empty;
        public static string PackageName = string.Empty;

        /// <summary>Sub-folders of the temp folders for one import and for one profile being created.</summary>
        public static string ImportSessionId = string.Empty;
        public static string CreateProfileSessionId = string.Empty;

        /// <summary>The folder of the requirements job's logs (the same as Globals.ERequirementExcelLogDirPath).</summary>
        public static string RequirementLogDirPath = Globals.ERequirementExcelLogDirPath;

        /// <summary>A picture file written for a moment and then inserted into a document.</summary>
        public static string path = string.Empty;
        /// <summary>The picture format of diagram images inserted into a presentation.</summary>
        public static string imgFrmt = ".png";

        /// <summary>The password of the protected BPMN process sheet.</summary>
        public static string _filePassword = string.Empty;

        // The add-in's definition stored in t_xref
        public static string XrefAddinName = string.Empty;
        public static string XID = string.Empty;

        // Profile being read or created
        public static string currentSelectedProfileXml = string.Empty;
        public static bool isProfileCreation = false;
        public static bool profileHierarchy = false;
        public static bool headerInColumn = false;
        public static bool removeDuplicates = false;
        public static bool isContainconnectors = false;
        public static bool isCreateParentPackage = false;
        public static bool IsExcelCOntainElementType = false;
        public static string ElementTypeColumnName = string.Empty;
        public static int AvailableGuidCol = 0;
        public static DataTable dtDocProp;
        public static DataTable dtTableProp;
        public static DataTable dtsingleParent;
        public static DataTable dtconnectorDefnition;

        // Excel input
        /// <summary>Relationship id of the sheet to read.</summary>
        public static string selectedSheet = "rId1";
        public static string activeexcelSheetName = string.Empty;
        public static string excelParentGuid = string.Empty;
        /// <summary>Sheet name to relationship id of the workbook being exported to.</summary>
        public static Dictionary<string, string> excelSheets = new Dictionary<string, string>();

        // Import options
        public static bool AddDIagramForPackage = false;
        public static bool preserveHierarchy = false;
        public static bool applyAutoCounterForName = false;
        public static bool applyAutoCounterForAlias = false;
        public static bool isAutoCounterEnabledinRepository = false;

        // Synchronisation with the source document
        public static bool enableSync = false;
        public static bool syncDocument = false;
        public static string syncFilePath = string.Empty;
        public static string BackUpPath = string.Empty;
        public static bool writeGuidinBackupDocument = false;
        /// <summary>"&lt;guid&gt;*&lt;name&gt;" of the element last written, for the write-back into the document.</summary>
        public static string WordGuid = string.Empty;

        // Word reading
        /// <summary>The inline markup tags the reader puts around formatted runs.</summary>
        public static List<string> lstStyle = new List<string>();
        public static List<tableHeaderList> lstTableHeader = new List<tableHeaderList>();
        public static List<tableHeaderList> lstTableGUID = new List<tableHeaderList>();

        public class tableHeaderList
        {
            public string name { get; set; }
            public string value { get; set; }
        }

        /// <summary>Properties whose text may run over several paragraphs, each wrapped in ';'.</summary>
        public static string sMultiLineProps = ";Notes;Scenario_BasicPath;Scenario_BasicPath_Structured;Scenario_Alternate;Scenario_Alternate_Structured;Scenario_Exception;Scenario_Exception_Structured;Constraint_Precondition;Constraint_Postcondition;Constraint_Process;Constraint_Invariant;Glossary_Meaning;Code;Behavior;Input;Acceptance Criteria;Results;";

        /// <summary>The group headings of the property list, each wrapped in ','.</summary>
        public static string sGroupHeaders = ",COMMON PROPERTIES,USER DEFINED TAGS,RECENTLY USED,OTHERS,";

        /// <summary>
        /// The property catalogue: PropertyId (the name the import uses), PropertyName (shown),
        /// IsSelectable (false for group headings), IsTaggedValue, IsPropertyFromOthers and
        /// PropertyTempId (the column of the property in the import table).
        /// </summary>
        public static DataTable EAElementProperties;

        private static readonly string[] CommonProperties =
        {
            "Name", "Alias", "Notes", "Stereotype", "Version", "Status", "Author", "Phase", "Complexity",
            "Difficulty", "Priority", "Visibility", "Tag", "Style", "GUID", "ParentName", "Classifier"
        };

        /// <summary>The others' properties of each kind of object: the kind, then its property ids.</summary>
        internal static readonly string[][] OthersProperties =
        {
            new[] { "Element", "Scenario_BasicPath", "Scenario_BasicPath_Structured", "Scenario_Alternate", "Scenario_Alternate_Structured", "Scenario_Exception", "Scenario_Exception_Structured", "Constraint_Precondition", "Constraint_Postcondition", "Constraint_Process", "Constraint_Invariant" },
            new[] { "Glossary", "Glossary_Term", "Glossary_Type", "Glossary_Meaning" },
            new[] { "Attribute", "IsCollection", "IsID", "IsDerived", "Containment", "ContainerType", "Length", "Default", "Attribute_Type" },
            new[] { "Operation", "Code", "Behavior", "Concurrency", "IsStatic", "Abstract", "ReturnType", "Modifiers", "MethodName", "MethodParameter_Type", "MethodParameter_DefaultValue", "MethodParameter_FixedValue", "MethodParameter_Direction" },
            new[] { "Test", "Test Status", "Test Type", "Class Type", "Run By", "Checked By", "Last Run", "Input", "Acceptance Criteria", "Results" }
        };

        /// <summary>Columns the import fills itself (not offered in the list).</summary>
        private static readonly string[] InternalProperties =
        {
            "INSERTSTATUS", "Source", "Target", "SourceGUID", "TargetGUID", "ConnectorType"
        };

        public static void CreateEAElementProperties()
        {
            DataTable dt = new DataTable("EAElementProperties");
            dt.Columns.Add("PropertyId", typeof(string));
            dt.Columns.Add("PropertyName", typeof(string));
            dt.Columns.Add("IsSelectable", typeof(bool));
            dt.Columns.Add("IsTaggedValue", typeof(bool));
            dt.Columns.Add("IsPropertyFromOthers", typeof(bool));
            dt.Columns.Add("PropertyTempId", typeof(string));

            dt.Rows.Add("EMPTY", "", true, false, false, "");
            dt.Rows.Add("COMMON PROPERTIES", "COMMON PROPERTIES", false, false, false, "");
            foreach (string p in CommonProperties)
                dt.Rows.Add(p, p, true, false, false, NewTempId());
            dt.Rows.Add("Connector", "Connector", true, false, true, NewTempId());
            dt.Rows.Add("USER DEFINED TAGS", "USER DEFINED TAGS", false, false, false, "");
            dt.Rows.Add("ADD_NEW_TAGGED_VALUE", "Add new tagged value...", true, false, false, "");
            dt.Rows.Add("RECENTLY USED", "RECENTLY USED", false, false, false, "");
            dt.Rows.Add("OTHERS", "OTHERS", false, false, false, "");
            foreach (string[] group in OthersProperties)
                dt.Rows.Add(group[0] + ":OTHERS", group[0] + " properties...", true, false, false, "");
            // The others' properties and the internal columns are in the catalogue (so that each
            // has its column) but are not shown until chosen.
            foreach (string[] group in OthersProperties)
                foreach (string p in group.Skip(1))
                    dt.Rows.Add(p, EAWI.ToGetSelectedMorePropertyFrontEndName(p), false, false, true, NewTempId());
            foreach (string p in InternalProperties)
                dt.Rows.Add(p, p, false, false, false, NewTempId());

            EAElementProperties = dt;
        }

        private static string NewTempId()
        {
            return "PROPERTY_" + Guid.NewGuid().ToString();
        }

        /// <summary>The column of a property in the import table, or "" when the property is unknown.</summary>
        public static string GetPropertyTempIdById(string PropertyId)
        {
            DataRow[] filteredrows = Session.EAElementProperties.Select("PropertyId='" + PropertyId.Replace("'", "''") + "'");
            string PropertyTempId = string.Empty;

            if (filteredrows.Length > 0)
            {
                PropertyTempId = filteredrows[0]["PropertyTempId"].ToString();
            }
            return PropertyTempId;
        }

        public static string GetPropertyIdByTempId(string PropertyTempId)
        {
            DataRow row = FindByTempId(PropertyTempId);
            return row == null ? string.Empty : row["PropertyId"].ToString();
        }

        public static bool GetIsTaggedValueByTempId(string PropertyTempId)
        {
            DataRow row = FindByTempId(PropertyTempId);
            return row != null && Convert.ToBoolean(row["IsTaggedValue"]);
        }

        public static bool GetIsTaggedValueByPropertyId(string PropertyId)
        {
            DataRow row = Session.EAElementProperties.Select("PropertyId='" + PropertyId.Replace("'", "''") + "'").FirstOrDefault();
            return row != null && Convert.ToBoolean(row["IsTaggedValue"]);
        }

        public static string GetPropertyNameByPropertyId(string PropertyId)
        {
            DataRow row = Session.EAElementProperties.Select("PropertyId='" + PropertyId.Replace("'", "''") + "'").FirstOrDefault();
            return row == null ? string.Empty : row["PropertyName"].ToString();
        }

        private static DataRow FindByTempId(string PropertyTempId)
        {
            if (string.IsNullOrEmpty(PropertyTempId)) return null;
            return Session.EAElementProperties.Select("PropertyTempId='" + PropertyTempId.Replace("'", "''") + "'").FirstOrDefault();
        }

        /// <summary>Scales an image to the given size (the wizard's step banners).</summary>
        public static Image resizeImage(Image imgToResize, Size size)
        {
            Bitmap b = new Bitmap(size.Width, size.Height);
            using (Graphics g = Graphics.FromImage(b))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(imgToResize, 0, 0, size.Width, size.Height);
            }
            return b;
        }
    }
}
