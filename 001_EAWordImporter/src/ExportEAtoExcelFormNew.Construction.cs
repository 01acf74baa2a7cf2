using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace EAWordImporter
{
    /// <summary>
    /// The form's controls and state, its start and end, and its templates (EAExportProfile): the
    /// part that the designer method in ExportEAtoExcelFormNew.Designer.cs and the handlers of the other
    /// parts rely on.
    /// </summary>
    public partial class ExportEAtoExcelFormNew : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Button btnAddSheet, btnAddTemplate, btnSaveAs, buttonBrowse, btnAddNewWorkBook, btnAddCustomTag, btnUp, btnDown, btnEleTypeDown, btnEleTypeUp, btnAttriAddSheet, btnAddCustomTagAtt, btnAttUp, btnAttDown, btnOperAddSHeet, btnAddCustomTagOper, btnOpUp, btnOpDown, btnTestAddSheet, btnTcDown, btnTcUp, btnGlossyAddSheet, btnGloUp, btnGloDown, btnDelete, btnSaveCon, btnNew, btnUpCnstrnt, btnDwnCnstrnt, UsCsAddSht, button1, btnDwnScnro, btnTgtDown, btnTgtUp, btnSrcDown, btnSrcUp, btnConnectorPropertiesAddSheet, btnConDown, btnConUp, btnAddCustomTagConn, btnProfileManager, btnHelp, btnClose, btnSaveTemplate, btnExport;
        private CheckBox chkLogFile, includeDiagramObjectChkBox, chkIncludeSyncInfo, chkGenerateHeaders, ChkPromptStereo, ChkSpecifyStereo, ChkNonStereoOnly, ChkAllStereo, chkAll, chkAllElementType, chkExportAttributesInMainSheet, chkAllAttribute, IncludeAttributeChkBox, chkExportOperationInMainSheet, chkAllOperation, IncludeOperationChkBox, chkExportTestCaseInMainSheet, chkAllTestCase, IncludeTestScriptChkBox, chkAllGlossy, IncludeGlossaryChkBox, chkAllDiagram, CheckAllConstraint, UsCsManiShtChkBox, CheckAllScenerio, IncldUsCsChkBox, chkAllConnectorPropertiesTarget, chkAllConnectorPropertiesSource, chkAllConnectorProperties, IncludeConnectorPropertiesChkBox;
        private CheckedListBox selectedColumnCheckBoxList, elementTypeListChkBox, attributeColumnListchkBox, operationColumnListchkBox, testCaseColumnListCheckBox, glossaryColumnListChkBox, diagramTypeColumnListChkBox, TgtPropListchkBox, SrcPropListchkBox, ConnPropListchkBox;
        private ComboBox ddlTemplate, ddlSheetName, ddlAttributeSelectedSheet, ddlOperationSelectedSheet, ddltestCaseSelectedSheet, ddlGlossarySelectedSheet, ddlDirection, ddlConnectorType, ddlParentElementType, ddlColumnValueAttribute, ddlElement, UsCsShtCmbBox, ddlConnectorPropertiesSelectedSheet;
        private DataGridView dataGridView1;
        private GroupBox groupBox2, GrpElementStereotypeFiltering, groupBox1, grpElementSettings, grpAttSettings, grpAttColumns, grpOpSettings, grpOpColumns, grpTcSettings, grpTcColumns, grpGloSettings, grpGloColumns, grpDiagSettings, groupBox5, groupBox4, groupBox3, groupBox7, UsCsGrpSetting, UsCsGrpBox, grpConnectorPropertiesColumnsTarget, grpConnectorPropertiesSourceColumns, grpConnectorPropertiesSettings, grpConnectorPropertiesColumns;
        private Label lblElementType, lblTemplate, labelDocumentToImport, label2, label3, lblSheet, label1, label4, label11, label7, lblConStereo, label9, label8, label10, lblDelimiter, OtherEndStereoFilter, label6, label5, label12, label13;
        private TabControl tabControl1;
        private TabPage tabHome, tabElemets, tabAttributes, tabMethod, tabTestScript, tabGlossary, tabDiagramtype, tabConnectorColumn, TabUseCase, tabConnectorProperties;
        private TextBox txtObjectType, FileNameTextBox, ElementStereotype, txtConStereo, txtDelimiter, txtColumnName, txtToEleStereo;
        private ToolTip toolTip1;
        private TreeView ConstraintTree, ScenarioTree;

        /// <summary>Set while the code fills the controls (start, template), so their events do not count as the user's changes.</summary>
        bool loading;
        /// <summary>False once the user changed a choice after the template was loaded or saved.</summary>
        bool ExportEAtoExcelFormCompenentsChanges = true;
        /// <summary>Connector definitions were saved or deleted; a pending, unsaved connector edit.</summary>
        bool changesMade, drpdwnChangesMade;
        /// <summary>Saving the connector fields adds a new definition.</summary>
        bool CreateNew = true;
        /// <summary>Column name of the connector definition being edited ("" for a new one).</summary>
        string selectedConColumn = "";
        DataTable dtPreviousConnectorDefinition = new DataTable();
        DataTable dtExcelClassOperationProperty = new DataTable();
        DataTable dtExcelClassTestCaseProperty = new DataTable();
        List<string> lstElementStereotypes = new List<string>();
        List<string> lstColumnstoBeExported, ListEAElementType, lstGLossaryColumnstoBeExported, lstTestCaseColumnstoBeExported, lstOperationColumnstoBeExported,
            lstAttributesColumnstoBeExported, lstConnPropColumnstoBeExported, lstSrcPropColumnstoBeExported, lstTgtPropColumnstoBeExported, DiagramTypes;
        List<string> lstSavedTemplates = new List<string>();
        /// <summary>Names of the checked nodes of the scenario and constraint trees, and the texts of their checked properties.</summary>
        List<string> ScnroCnstrtLst = new List<string>(), ScnroCnstrtLstPrpty = new List<string>();
        /// <summary>The template chosen when the form starts, if any.</summary>
        readonly string templateToLoad;
        readonly Dictionary<int, EA.Element> elementCache = new Dictionary<int, EA.Element>();

        /// <summary>Columns each list offers; a column name is the name the property readers of CommonUtilities take.</summary>
        static readonly string[] ElementColumns = { "Name", "ObjectType", "Alias", "Stereotype", "Notes", "Status", "Author", "Version", "Phase", "Priority", "Complexity", "Difficulty", "Keywords", "Language", "Scope", "Parent", "ParentPackage", "ea_guid" };
        static readonly string[] AttributeColumns = { "ELEMENT NAME", "Name", "Type", "Alias", "Stereotype", "Notes", "InitialValue", "Scope", "Containment", "Static", "Const", "ObjectType", "ea_guid" };
        static readonly string[] OperationColumns = { "ELEMENT NAME", "Name", "Type", "Parameter", "Alias", "Stereotype", "Notes", "Scope", "Abstract", "Static", "ObjectType", "GUID:" };
        static readonly string[] TestCaseColumns = { "ELEMENT NAME", "Name", "Test Type", "Class Type", "Test Status", "Notes", "Input", "Acceptance Criteria", "Results", "Run By", "Checked By", "Last Run" };
        static readonly string[] GlossaryColumns = { "Term", "Type", "Meaning" };
        static readonly string[] ConnectorColumns = { "Name", "Relationship", "Source", "Target", "Source Type", "Target Type", "Navigability", "Stereotype", "Target Stereotype", "Source Role", "Target Role", "Source Multiplicity", "Target Multiplicity", "Source Version", "Target Version", "ID", "DestID" };
        static readonly string[] DiagramTypeNames = { "Activity", "Analysis", "Collaboration", "Component", "CompositeStructure", "Custom", "Deployment", "InteractionOverview", "Logical", "Object", "Package", "Sequence", "Statechart", "Timing", "Use Case" };
        static readonly string[] TestClasses = { "", "Unit", "Integration", "System", "Acceptance", "Scenario", "Inspection" };
        const string QuickExportTemplate = "Quick Export - Project Model";

        public ExportEAtoExcelFormNew()
        {
            InitializeComponent();
        }

        /// <summary>The form with the choices of the named template (the profile manager's edit of an export template).</summary>
        public ExportEAtoExcelFormNew(string templateName) : this()
        {
            templateToLoad = templateName;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>The element of that ID, read from the repository once per form.</summary>
        public EA.Element GetCachedElement(int id)
        {
            if (!elementCache.TryGetValue(id, out EA.Element element))
                elementCache[id] = element = Session.Repository.GetElementByID(id);
            return element;
        }

        /// <summary>One property of a test, by the column name of the test case list.</summary>
        public string TestCaseProperties(string property, EA.Test test)
        {
            switch (property)
            {
                case "Name": return test.Name;
                case "Notes": return Session.Repository.GetFormatFromField("TXT", test.Notes);
                case "Test Type": return test.Type;
                case "Class Type": return test.Class > 0 && test.Class < TestClasses.Length ? TestClasses[test.Class] : "";
                case "Test Status": return test.Status;
                case "Input": return test.Input;
                case "Acceptance Criteria": return test.AcceptanceCriteria;
                case "Results": return test.TestResults;
                case "Run By": return test.RunBy;
                case "Checked By": return test.CheckedBy;
                case "Last Run": return test.DateRun == DateTime.MinValue ? "" : test.DateRun.ToString("yyyy-MM-dd");
                default: return "";
            }
        }
    }
}
