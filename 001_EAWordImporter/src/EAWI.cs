using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace EAWordImporter
{
    /// <summary>
    /// Helpers the suite's add-ins share: help, the about box and the licence answer, opening a
    /// repository, the profile list, the temp folders of a job and the type lists of the modelling
    /// tool.
    /// </summary>
    public static class EAWI
    {
        /// <summary>Opens a topic of the help pages ("index.html#…") installed with the suite.</summary>
        public static void DoHelp(string topic)
        {
            CommonUtilities.LaunchBrowser(Globals.HelpDirPath + topic);
        }

        /// <summary>
        /// The modelling tool's licence check: -1 licensed, 1 to 30 trial days left, 0 or below
        /// when the tool refuses (-2 without a repository).
        /// </summary>
        public static int CheckLicense(EA.Repository Repository)
        {
            if (Repository == null) return -2;
            DateTime date = new DateTime(2005, 11, 1);
            int num;
            int num2 = Repository.__TempDebug(0x26, date, out num);
            int num3 = -624055075;
            int num4 = num2 ^ num3;
            int num5 = Environment.TickCount / 60 / 0x3e8;
            if (num5 < 0)
            {
                return -1;
            }
            if ((num4 < (num5 - 5)) || (num4 > num5))
            {
                return 0;
            }
            if (num > 0)
            {
                return num;
            }
            return -1;
        }

        /// <summary>
        /// True for what the add-ins' menus accept: a licence, or 1 to 30 trial days left. Without
        /// an open repository the tool is started for the check and closed again.
        /// </summary>
        public static bool ValidLicense()
        {
            bool loadMDG = false;
            EA.Repository currentRepository = Session.Repository;
            if (currentRepository == null)
            {
                currentRepository = new EA.Repository();
                currentRepository.SuppressEADialogs = true;
                loadMDG = true;
            }
            int checkLicense = CheckLicense(currentRepository);
            bool perpetual = checkLicense == -1;
            bool valid = (checkLicense > 0) && (checkLicense <= 30);

            if (loadMDG)
            {
                currentRepository.CloseAddins();
                currentRepository.Exit();
                currentRepository = null;
            }

            return perpetual || valid;
        }

        /// <summary>Shows the about box with the licence state given by CheckLicense.</summary>
        public static void ShowAbout(int nDaysRemaining)
        {
            using (AboutForm about = new AboutForm(nDaysRemaining))
            {
                about.ShowDialog();
            }
        }

        /// <summary>
        /// Opens a repository from a model file or from "DBType=n;Connect=…" and makes it the
        /// session's repository. False (and no repository) when it cannot be opened.
        /// </summary>
        public static bool OpenEARepository(string connection)
        {
            try
            {
                EA.Repository repository = new EA.Repository();
                if (repository.OpenFile(connection))
                {
                    Session.Repository = repository;
                    return true;
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
            Session.Repository = null;
            return false;
        }

        public static int ToIdentifyServerType(string connection)
        {
            string connect = string.Empty;
            return ToIdentifyServerType(connection, ref connect);
        }

        /// <summary>
        /// The modelling tool's DBType of a data-link connection string (0 MySQL, 1 SQL Server,
        /// 2 Jet, 3 Oracle, 4 PostgreSQL, 5 Adaptive Server, 8 Access 2007, 9 Firebird), or -1 when
        /// its provider is not one of them. connect gets the text that follows "Connect=".
        /// </summary>
        public static int ToIdentifyServerType(string connection, ref string connect)
        {
            connect = connection ?? string.Empty;
            string conn = connect.ToLowerInvariant();
            if (conn.Contains("provider=sqloledb") || conn.Contains("provider=sqlncli") || conn.Contains("provider=msoledbsql"))
                return 1;
            if (conn.Contains("provider=oraoledb") || conn.Contains("provider=msdaora"))
                return 3;
            if (conn.Contains("provider=microsoft.jet.oledb"))
                return 2;
            if (conn.Contains("provider=microsoft.ace.oledb"))
                return 8;
            if (conn.Contains("provider=msdasql"))
            {
                if (conn.Contains("mysql")) return 0;
                if (conn.Contains("postgres")) return 4;
                if (conn.Contains("sybase") || conn.Contains("adaptive server") || conn.Contains("sql anywhere")) return 5;
                if (conn.Contains("firebird")) return 9;
            }
            return -1;
        }

        /// <summary>
        /// The Excel profiles of the current job for the Excel ribbon: column ProfileName, the
        /// object and connector profiles of the machine and of the user, each group under its
        /// heading.
        /// </summary>
        public static DataTable LoadProfilesList()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("ProfileName");
            DataTable profiles = CommonUtilities.GetProfilesList(false, true);
            string[][] groups =
            {
                new[] { "1", "System Defined Object Profiles" },
                new[] { "2", "User Defined Object Profiles" },
                new[] { "3", "System Defined Connector Profiles" },
                new[] { "4", "User Defined Connector Profiles" }
            };
            foreach (string[] group in groups)
            {
                DataRow[] rows = profiles.Select("ProfileType = '" + group[0] + "'");
                if (rows.Length == 0) continue;
                dt.Rows.Add(group[1]);
                foreach (DataRow row in rows)
                    dt.Rows.Add(row["ProfileName"].ToString());
            }
            return dt;
        }

        /// <summary>Fills a combo box with the current job's profiles, the machine's and the user's under their headings.</summary>
        public static void LoadProfilesList(ComboBox comboBox)
        {
            comboBox.Items.Clear();
            DataTable profiles = CommonUtilities.GetProfilesList(false, true);
            DataRow[] system = profiles.Select("ProfileType = '1' or ProfileType = '3'");
            DataRow[] user = profiles.Select("ProfileType = '2' or ProfileType = '4'");
            if (system.Length > 0)
            {
                comboBox.Items.Add(Globals.PROFILE_TYPE_SYSTEM_DEFINED);
                foreach (DataRow row in system) comboBox.Items.Add(row["ProfileName"].ToString());
            }
            if (user.Length > 0)
            {
                comboBox.Items.Add(Globals.PROFILE_TYPE_USER_DEFINED);
                foreach (DataRow row in user) comboBox.Items.Add(row["ProfileName"].ToString());
            }
        }

        /// <summary>
        /// True when the Excel profile maps the parent name of each row (ParentName or
        /// "Parent Name n" columns), so elements get their parents from the sheet and the package
        /// hierarchy cannot be preserved.
        /// </summary>
        public static bool setMultipleParent(string profileName, string profileXml)
        {
            try
            {
                string xml = CommonUtilities.GetProfileMetaDeta(profileName, profileXml);
                DataTable tableProperty = EAWIProfile.ConvertToDataTable(new EAXIProfile.Document.TableProperty().Read(xml));
                return tableProperty.AsEnumerable().Any(r =>
                {
                    string property = r.Field<string>("elementProperty") ?? string.Empty;
                    return property == "ParentName" || property.StartsWith("Parent Name ");
                });
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
                return false;
            }
        }

        /// <summary>The connector types of the modelling tool, column ConnectorType.</summary>
        public static DataTable ToGetConnectorType()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("ConnectorType");
            foreach (string type in new[] { "Abstraction", "Aggregation", "Assembly", "Association", "Collaboration", "CommunicationPath", "Connector", "ControlFlow", "Delegate", "Dependency", "Deployment", "ERLink", "Extension", "Generalization", "InformationFlow", "Instantiation", "InterruptFlow", "Manifest", "Nesting", "NoteLink", "ObjectFlow", "Package", "ProtocolConformance", "ProtocolTransition", "Realisation", "Sequence", "StateFlow", "Substitution", "Usage", "UseCase" })
                dt.Rows.Add(type);
            return dt;
        }

        /// <summary>The element types of the modelling tool, column ObjectType, with the list's group headings.</summary>
        public static DataTable ToGetEAObjectType()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("ObjectType");
            foreach (string type in Globals.EA_ELEMENT_TYPES_WITHOUT_GLOSSARY().Where(t => t != "EMPTY" && t != "ElementMetaData"))
                dt.Rows.Add(type);
            foreach (string type in new[] { "Artifact", "Boundary", "Collaboration", "DataType", "Device", "Entity", "Enumeration", "ExecutionEnvironment", "InformationItem", "InteractionOccurrence", "Part", "Port", "Risk", "Screen", "StateMachine", "Task", "Text", "UMLDiagram" })
                if (dt.Select("ObjectType = '" + type + "'").Length == 0) dt.Rows.Add(type);
            return dt;
        }

        /// <summary>
        /// This maps internal property identifiers to display labels. Identifiers it does not know
        /// return an empty string, so callers should not rely on it returning the input unchanged.
        /// </summary>
        public static string ToGetSelectedMorePropertyFrontEndName(string data)
        {
            if (data == "Scenario_BasicPath")
                return "Basic Path";
            else if (data == "Scenario_BasicPath_Structured")
                return "Basic path-Structured Specification";
            else if (data == "Scenario_Alternate")
                return "Alternate Path";
            else if (data == "Scenario_Alternate_Structured")
                return "Alternate Path-Structured Specification";
            else if (data == "Scenario_Exception")
                return "Exception Path";
            else if (data == "Scenario_Exception_Structured")
                return "Exception Path-Structured Specification";
            else if (data == "Constraint_Precondition")
                return "Pre Condition";
            else if (data == "Constraint_Postcondition")
                return "Post Condition";
            else if (data == "Constraint_Process")
                return "Process";
            else if (data == "Constraint_Invariant")
                return "Invariant";
            else if (data == "Glossary_Term")
                return "Term";
            else if (data == "Glossary_Type")
                return "Type";
            else if (data == "Glossary_Meaning")
                return "Meaning";
            else if (data == "IsCollection")
                return "IsCollection";
            else if (data == "IsID")
                return "IsID";
            else if (data == "IsDerived")
                return "IsDerived";
            else if (data == "IsStatic")
                return "IsStatic";
            else if (data == "Containment")
                return "Containment";
            else if (data == "Style")
                return "Style";
            else if (data == "Default")
                return "Default";
            else if (data == "Attribute_Type")
                return "Attribute_Type";
            else if (data == "ContainerType")
                return "ContainerType";
            else if (data == "Length")
                return "Length";
            else if (data == "Behavior")
                return "Behavior";
            else if (data == "Code")
                return "Code";
            else if (data == "Concurrency")
                return "Concurrency";
            else if (data == "IsStatic")
                return "IsStatic";
            else if (data == "Abstract")
                return "Abstract";
            else if (data == "ReturnType")
                return "ReturnType";
            else if (data == "Modifiers")
                return "Modifiers";
            else if (data == "MethodName")
                return "MethodName";
            else if (data == "MethodParameter_Type")
                return "MethodParameter_Type";
            else if (data == "MethodParameter_DefaultValue")
                return "MethodParameter_DefaultValue";
            else if (data == "MethodParameter_FixedValue")
                return "MethodParameter_FixedValue";
            else if (data == "MethodParameter_Direction")
                return "MethodParameter_Direction";
            else if (data == "Test Status")
                return "Test Status";
            else if (data == "Test Type")
                return "Test Type";
            else if (data == "Class Type")
                return "Class Type";
            else if (data == "Run By")
                return "Run By";
            else if (data == "Checked By")
                return "Checked By";
            else if (data == "Last Run")
                return "Last Run";
            else if (data == "Input")
                return "Input";
            else if (data == "Acceptance Criteria")
                return "Acceptance Criteria";
            else if (data == "Results")
                return "Results";

            else
                return string.Empty;

        }

        /// <summary>The identifier of a property from its label in the others' list (the inverse of ToGetSelectedMorePropertyFrontEndName).</summary>
        public static string ToGetSelectedMorePropertyBackEndName(string data)
        {
            foreach (string id in new[] { "Scenario_BasicPath", "Scenario_BasicPath_Structured", "Scenario_Alternate", "Scenario_Alternate_Structured", "Scenario_Exception", "Scenario_Exception_Structured", "Constraint_Precondition", "Constraint_Postcondition", "Constraint_Process", "Constraint_Invariant", "Glossary_Term", "Glossary_Type", "Glossary_Meaning" })
                if (ToGetSelectedMorePropertyFrontEndName(id) == data) return id;
            return data;
        }

        /// <summary>
        /// The Word profile's automatic hierarchy: the styles in the order the document uses them,
        /// each the child of the one before it (Heading 1, then Heading 2 under it, ...).
        /// </summary>
        public static void WordSetAutoHierarchy(DataTable dtHierarchies)
        {
            for (int i = 0; i < dtHierarchies.Rows.Count; i++)
                dtHierarchies.Rows[i]["DocumentStyleParentId"] = i == 0 ? "" : dtHierarchies.Rows[i - 1]["DocumentStyleId"];
        }

        /// <summary>Every style of the Word profile's hierarchy at the top level.</summary>
        public static void WordClearHierarchy(DataTable dtHierarchies)
        {
            foreach (DataRow row in dtHierarchies.Rows)
                row["DocumentStyleParentId"] = "";
        }

        /// <summary>Gives the clicked property combo the current property list, with the tagged values the user added.</summary>
        public static void ToupdateUserAddedTaggedValueInGridView(DataGridView gridView, DataGridViewCellEventArgs e)
        {
            DataGridViewComboBoxColumn column = gridView.Columns[e.ColumnIndex] as DataGridViewComboBoxColumn;
            if (column == null) return;
            column.DataSource = Session.EAElementProperties;
            column.DisplayMember = "PropertyName";
            column.ValueMember = "PropertyId";
        }

        /// <summary>A new temp folder for the profile being created (Session.CreateProfileSessionId).</summary>
        public static void WordCreateTmpDir()
        {
            Session.CreateProfileSessionId = Guid.NewGuid().ToString();
            Directory.CreateDirectory(Globals.WTmpDirPath + Session.CreateProfileSessionId);
        }

        public static void WordDeleteTmpDir()
        {
            DeleteDir(Globals.WTmpDirPath + Session.CreateProfileSessionId);
        }

        /// <summary>Removes the temp folder of the import that ends (Session.ImportSessionId).</summary>
        public static void ToDeleteTmpDir()
        {
            string dir = Session.currentImport == Globals.ImportType.itWord ? Globals.WTmpDirPath
                : Session.currentImport == Globals.ImportType.itExpexcel ? Globals.ExpexcelTmpDirPath
                : Globals.ETmpDirPath;
            DeleteDir(dir + Session.ImportSessionId);
        }

        private static void DeleteDir(string dir)
        {
            try
            {
                if (Directory.Exists(dir)) Directory.Delete(dir, true);
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        /// <summary>Quits the Word instance a job started, which closes its document; either may be null.</summary>
        public static void ToCLoseTheWordConnection(Microsoft.Office.Interop.Word.Application app, Microsoft.Office.Interop.Word._Document doc)
        {
            object missing = Type.Missing;
            if (app != null)
                app.Quit(ref missing, ref missing, ref missing);
        }

        /// <summary>Ends the processes of that name that have no window (Office instances started for a job).</summary>
        public static void KillSpecificExcelFileProcess(string processName)
        {
            foreach (Process process in Process.GetProcessesByName(processName))
            {
                try
                {
                    if (process.MainWindowHandle == IntPtr.Zero) process.Kill();
                }
                catch (Exception ex)
                {
                    ErrorLogs.LogException(ex);
                }
            }
        }
    }
}
