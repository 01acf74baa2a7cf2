using EAWordImporter.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace EAWordImporter
{
    /// <summary>
    /// Form to generate export the EA to excel document
    /// </summary>
    public partial class ExportEAtoExcelFormNew : Form
    {
        #region Designer layout

        /// <summary>
        /// Creates the controls of the form and lays them out
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportEAtoExcelFormNew));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabHome = new System.Windows.Forms.TabPage();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.chkLogFile = new System.Windows.Forms.CheckBox();
            this.includeDiagramObjectChkBox = new System.Windows.Forms.CheckBox();
            this.lblElementType = new System.Windows.Forms.Label();
            this.chkIncludeSyncInfo = new System.Windows.Forms.CheckBox();
            this.txtObjectType = new System.Windows.Forms.TextBox();
            this.lblTemplate = new System.Windows.Forms.Label();
            this.ddlTemplate = new System.Windows.Forms.ComboBox();
            this.labelDocumentToImport = new System.Windows.Forms.Label();
            this.btnAddSheet = new System.Windows.Forms.Button();
            this.FileNameTextBox = new System.Windows.Forms.TextBox();
            this.ddlSheetName = new System.Windows.Forms.ComboBox();
            this.chkGenerateHeaders = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.btnAddTemplate = new System.Windows.Forms.Button();
            this.btnSaveAs = new System.Windows.Forms.Button();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.btnAddNewWorkBook = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.tabElemets = new System.Windows.Forms.TabPage();
            this.GrpElementStereotypeFiltering = new System.Windows.Forms.GroupBox();
            this.ChkPromptStereo = new System.Windows.Forms.CheckBox();
            this.ChkSpecifyStereo = new System.Windows.Forms.CheckBox();
            this.ChkNonStereoOnly = new System.Windows.Forms.CheckBox();
            this.ChkAllStereo = new System.Windows.Forms.CheckBox();
            this.ElementStereotype = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkAll = new System.Windows.Forms.CheckBox();
            this.btnAddCustomTag = new System.Windows.Forms.Button();
            this.btnUp = new System.Windows.Forms.Button();
            this.btnDown = new System.Windows.Forms.Button();
            this.selectedColumnCheckBoxList = new System.Windows.Forms.CheckedListBox();
            this.grpElementSettings = new System.Windows.Forms.GroupBox();
            this.btnEleTypeDown = new System.Windows.Forms.Button();
            this.btnEleTypeUp = new System.Windows.Forms.Button();
            this.chkAllElementType = new System.Windows.Forms.CheckBox();
            this.elementTypeListChkBox = new System.Windows.Forms.CheckedListBox();
            this.tabAttributes = new System.Windows.Forms.TabPage();
            this.grpAttSettings = new System.Windows.Forms.GroupBox();
            this.chkExportAttributesInMainSheet = new System.Windows.Forms.CheckBox();
            this.ddlAttributeSelectedSheet = new System.Windows.Forms.ComboBox();
            this.btnAttriAddSheet = new System.Windows.Forms.Button();
            this.lblSheet = new System.Windows.Forms.Label();
            this.grpAttColumns = new System.Windows.Forms.GroupBox();
            this.btnAddCustomTagAtt = new System.Windows.Forms.Button();
            this.chkAllAttribute = new System.Windows.Forms.CheckBox();
            this.btnAttUp = new System.Windows.Forms.Button();
            this.btnAttDown = new System.Windows.Forms.Button();
            this.attributeColumnListchkBox = new System.Windows.Forms.CheckedListBox();
            this.IncludeAttributeChkBox = new System.Windows.Forms.CheckBox();
            this.tabMethod = new System.Windows.Forms.TabPage();
            this.grpOpSettings = new System.Windows.Forms.GroupBox();
            this.chkExportOperationInMainSheet = new System.Windows.Forms.CheckBox();
            this.ddlOperationSelectedSheet = new System.Windows.Forms.ComboBox();
            this.btnOperAddSHeet = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.grpOpColumns = new System.Windows.Forms.GroupBox();
            this.chkAllOperation = new System.Windows.Forms.CheckBox();
            this.btnAddCustomTagOper = new System.Windows.Forms.Button();
            this.btnOpUp = new System.Windows.Forms.Button();
            this.btnOpDown = new System.Windows.Forms.Button();
            this.operationColumnListchkBox = new System.Windows.Forms.CheckedListBox();
            this.IncludeOperationChkBox = new System.Windows.Forms.CheckBox();
            this.tabTestScript = new System.Windows.Forms.TabPage();
            this.grpTcSettings = new System.Windows.Forms.GroupBox();
            this.chkExportTestCaseInMainSheet = new System.Windows.Forms.CheckBox();
            this.ddltestCaseSelectedSheet = new System.Windows.Forms.ComboBox();
            this.btnTestAddSheet = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.grpTcColumns = new System.Windows.Forms.GroupBox();
            this.chkAllTestCase = new System.Windows.Forms.CheckBox();
            this.testCaseColumnListCheckBox = new System.Windows.Forms.CheckedListBox();
            this.btnTcDown = new System.Windows.Forms.Button();
            this.btnTcUp = new System.Windows.Forms.Button();
            this.IncludeTestScriptChkBox = new System.Windows.Forms.CheckBox();
            this.tabGlossary = new System.Windows.Forms.TabPage();
            this.grpGloSettings = new System.Windows.Forms.GroupBox();
            this.label11 = new System.Windows.Forms.Label();
            this.ddlGlossarySelectedSheet = new System.Windows.Forms.ComboBox();
            this.btnGlossyAddSheet = new System.Windows.Forms.Button();
            this.grpGloColumns = new System.Windows.Forms.GroupBox();
            this.chkAllGlossy = new System.Windows.Forms.CheckBox();
            this.glossaryColumnListChkBox = new System.Windows.Forms.CheckedListBox();
            this.btnGloUp = new System.Windows.Forms.Button();
            this.btnGloDown = new System.Windows.Forms.Button();
            this.IncludeGlossaryChkBox = new System.Windows.Forms.CheckBox();
            this.tabDiagramtype = new System.Windows.Forms.TabPage();
            this.grpDiagSettings = new System.Windows.Forms.GroupBox();
            this.chkAllDiagram = new System.Windows.Forms.CheckBox();
            this.diagramTypeColumnListChkBox = new System.Windows.Forms.CheckedListBox();
            this.tabConnectorColumn = new System.Windows.Forms.TabPage();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.ddlDirection = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.lblConStereo = new System.Windows.Forms.Label();
            this.txtConStereo = new System.Windows.Forms.TextBox();
            this.ddlConnectorType = new System.Windows.Forms.ComboBox();
            this.label9 = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.txtDelimiter = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.ddlParentElementType = new System.Windows.Forms.ComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.lblDelimiter = new System.Windows.Forms.Label();
            this.txtColumnName = new System.Windows.Forms.TextBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.txtToEleStereo = new System.Windows.Forms.TextBox();
            this.OtherEndStereoFilter = new System.Windows.Forms.Label();
            this.ddlColumnValueAttribute = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.ddlElement = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnSaveCon = new System.Windows.Forms.Button();
            this.btnNew = new System.Windows.Forms.Button();
            this.TabUseCase = new System.Windows.Forms.TabPage();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.CheckAllConstraint = new System.Windows.Forms.CheckBox();
            this.btnUpCnstrnt = new System.Windows.Forms.Button();
            this.btnDwnCnstrnt = new System.Windows.Forms.Button();
            this.ConstraintTree = new System.Windows.Forms.TreeView();
            this.UsCsGrpSetting = new System.Windows.Forms.GroupBox();
            this.UsCsManiShtChkBox = new System.Windows.Forms.CheckBox();
            this.UsCsShtCmbBox = new System.Windows.Forms.ComboBox();
            this.UsCsAddSht = new System.Windows.Forms.Button();
            this.label12 = new System.Windows.Forms.Label();
            this.UsCsGrpBox = new System.Windows.Forms.GroupBox();
            this.CheckAllScenerio = new System.Windows.Forms.CheckBox();
            this.button1 = new System.Windows.Forms.Button();
            this.btnDwnScnro = new System.Windows.Forms.Button();
            this.ScenarioTree = new System.Windows.Forms.TreeView();
            this.IncldUsCsChkBox = new System.Windows.Forms.CheckBox();
            this.tabConnectorProperties = new System.Windows.Forms.TabPage();
            this.grpConnectorPropertiesColumnsTarget = new System.Windows.Forms.GroupBox();
            this.btnTgtDown = new System.Windows.Forms.Button();
            this.btnTgtUp = new System.Windows.Forms.Button();
            this.TgtPropListchkBox = new System.Windows.Forms.CheckedListBox();
            this.chkAllConnectorPropertiesTarget = new System.Windows.Forms.CheckBox();
            this.grpConnectorPropertiesSourceColumns = new System.Windows.Forms.GroupBox();
            this.btnSrcDown = new System.Windows.Forms.Button();
            this.btnSrcUp = new System.Windows.Forms.Button();
            this.SrcPropListchkBox = new System.Windows.Forms.CheckedListBox();
            this.chkAllConnectorPropertiesSource = new System.Windows.Forms.CheckBox();
            this.grpConnectorPropertiesSettings = new System.Windows.Forms.GroupBox();
            this.btnConnectorPropertiesAddSheet = new System.Windows.Forms.Button();
            this.ddlConnectorPropertiesSelectedSheet = new System.Windows.Forms.ComboBox();
            this.label13 = new System.Windows.Forms.Label();
            this.grpConnectorPropertiesColumns = new System.Windows.Forms.GroupBox();
            this.btnConDown = new System.Windows.Forms.Button();
            this.btnConUp = new System.Windows.Forms.Button();
            this.btnAddCustomTagConn = new System.Windows.Forms.Button();
            this.ConnPropListchkBox = new System.Windows.Forms.CheckedListBox();
            this.chkAllConnectorProperties = new System.Windows.Forms.CheckBox();
            this.IncludeConnectorPropertiesChkBox = new System.Windows.Forms.CheckBox();
            this.btnProfileManager = new System.Windows.Forms.Button();
            this.btnHelp = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnSaveTemplate = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tabControl1.SuspendLayout();
            this.tabHome.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.tabElemets.SuspendLayout();
            this.GrpElementStereotypeFiltering.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.grpElementSettings.SuspendLayout();
            this.tabAttributes.SuspendLayout();
            this.grpAttSettings.SuspendLayout();
            this.grpAttColumns.SuspendLayout();
            this.tabMethod.SuspendLayout();
            this.grpOpSettings.SuspendLayout();
            this.grpOpColumns.SuspendLayout();
            this.tabTestScript.SuspendLayout();
            this.grpTcSettings.SuspendLayout();
            this.grpTcColumns.SuspendLayout();
            this.tabGlossary.SuspendLayout();
            this.grpGloSettings.SuspendLayout();
            this.grpGloColumns.SuspendLayout();
            this.tabDiagramtype.SuspendLayout();
            this.grpDiagSettings.SuspendLayout();
            this.tabConnectorColumn.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.TabUseCase.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.UsCsGrpSetting.SuspendLayout();
            this.UsCsGrpBox.SuspendLayout();
            this.tabConnectorProperties.SuspendLayout();
            this.grpConnectorPropertiesColumnsTarget.SuspendLayout();
            this.grpConnectorPropertiesSourceColumns.SuspendLayout();
            this.grpConnectorPropertiesSettings.SuspendLayout();
            this.grpConnectorPropertiesColumns.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabHome);
            this.tabControl1.Controls.Add(this.tabElemets);
            this.tabControl1.Controls.Add(this.tabAttributes);
            this.tabControl1.Controls.Add(this.tabMethod);
            this.tabControl1.Controls.Add(this.tabTestScript);
            this.tabControl1.Controls.Add(this.tabGlossary);
            this.tabControl1.Controls.Add(this.tabDiagramtype);
            this.tabControl1.Controls.Add(this.tabConnectorColumn);
            this.tabControl1.Controls.Add(this.TabUseCase);
            this.tabControl1.Controls.Add(this.tabConnectorProperties);
            this.tabControl1.Location = new System.Drawing.Point(14, 13);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.Padding = new System.Drawing.Point(0, 0);
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(511, 407);
            this.tabControl1.TabIndex = 0;
            this.tabControl1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tabControl1_KeyDown);
            // 
            // tabHome
            // 
            this.tabHome.Controls.Add(this.groupBox2);
            this.tabHome.Controls.Add(this.label3);
            this.tabHome.Location = new System.Drawing.Point(4, 22);
            this.tabHome.Name = "tabHome";
            this.tabHome.Padding = new System.Windows.Forms.Padding(3);
            this.tabHome.Size = new System.Drawing.Size(503, 381);
            this.tabHome.TabIndex = 0;
            this.tabHome.Text = "Home";
            this.tabHome.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.BackColor = System.Drawing.SystemColors.Window;
            this.groupBox2.Controls.Add(this.chkLogFile);
            this.groupBox2.Controls.Add(this.includeDiagramObjectChkBox);
            this.groupBox2.Controls.Add(this.lblElementType);
            this.groupBox2.Controls.Add(this.chkIncludeSyncInfo);
            this.groupBox2.Controls.Add(this.txtObjectType);
            this.groupBox2.Controls.Add(this.lblTemplate);
            this.groupBox2.Controls.Add(this.ddlTemplate);
            this.groupBox2.Controls.Add(this.labelDocumentToImport);
            this.groupBox2.Controls.Add(this.btnAddSheet);
            this.groupBox2.Controls.Add(this.FileNameTextBox);
            this.groupBox2.Controls.Add(this.ddlSheetName);
            this.groupBox2.Controls.Add(this.chkGenerateHeaders);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.btnAddTemplate);
            this.groupBox2.Controls.Add(this.btnSaveAs);
            this.groupBox2.Controls.Add(this.buttonBrowse);
            this.groupBox2.Controls.Add(this.btnAddNewWorkBook);
            this.groupBox2.Location = new System.Drawing.Point(6, 6);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(488, 269);
            this.groupBox2.TabIndex = 47;
            this.groupBox2.TabStop = false;
            // 
            // chkLogFile
            // 
            this.chkLogFile.AutoSize = true;
            this.chkLogFile.Location = new System.Drawing.Point(231, 154);
            this.chkLogFile.Name = "chkLogFile";
            this.chkLogFile.Size = new System.Drawing.Size(91, 17);
            this.chkLogFile.TabIndex = 49;
            this.chkLogFile.Text = "Write Log File";
            this.chkLogFile.UseVisualStyleBackColor = true;
            this.chkLogFile.CheckedChanged += new System.EventHandler(this.chkLogFile_CheckedChanged);
            // 
            // includeDiagramObjectChkBox
            // 
            this.includeDiagramObjectChkBox.AutoSize = true;
            this.includeDiagramObjectChkBox.BackColor = System.Drawing.Color.White;
            this.includeDiagramObjectChkBox.Location = new System.Drawing.Point(10, 219);
            this.includeDiagramObjectChkBox.Name = "includeDiagramObjectChkBox";
            this.includeDiagramObjectChkBox.Size = new System.Drawing.Size(142, 17);
            this.includeDiagramObjectChkBox.TabIndex = 48;
            this.includeDiagramObjectChkBox.Text = "Include Diagram Objects";
            this.includeDiagramObjectChkBox.UseVisualStyleBackColor = false;
            this.includeDiagramObjectChkBox.CheckedChanged += new System.EventHandler(this.includeDiagramObjectChkBox_CheckedChanged);
            // 
            // lblElementType
            // 
            this.lblElementType.AutoSize = true;
            this.lblElementType.Location = new System.Drawing.Point(8, 22);
            this.lblElementType.Name = "lblElementType";
            this.lblElementType.Size = new System.Drawing.Size(50, 13);
            this.lblElementType.TabIndex = 22;
            this.lblElementType.Text = "Package";
            // 
            // chkIncludeSyncInfo
            // 
            this.chkIncludeSyncInfo.AutoSize = true;
            this.chkIncludeSyncInfo.BackColor = System.Drawing.Color.White;
            this.chkIncludeSyncInfo.Location = new System.Drawing.Point(10, 188);
            this.chkIncludeSyncInfo.Name = "chkIncludeSyncInfo";
            this.chkIncludeSyncInfo.Size = new System.Drawing.Size(194, 17);
            this.chkIncludeSyncInfo.TabIndex = 44;
            this.chkIncludeSyncInfo.Text = "Include Synchronization Information\r\n";
            this.chkIncludeSyncInfo.UseVisualStyleBackColor = false;
            this.chkIncludeSyncInfo.CheckedChanged += new System.EventHandler(this.chkIncludeSyncInfo_CheckedChanged);
            // 
            // txtObjectType
            // 
            this.txtObjectType.BackColor = System.Drawing.SystemColors.Control;
            this.txtObjectType.Enabled = false;
            this.txtObjectType.Location = new System.Drawing.Point(161, 20);
            this.txtObjectType.Name = "txtObjectType";
            this.txtObjectType.Size = new System.Drawing.Size(225, 20);
            this.txtObjectType.TabIndex = 0;
            // 
            // lblTemplate
            // 
            this.lblTemplate.AutoSize = true;
            this.lblTemplate.Location = new System.Drawing.Point(8, 57);
            this.lblTemplate.Name = "lblTemplate";
            this.lblTemplate.Size = new System.Drawing.Size(51, 13);
            this.lblTemplate.TabIndex = 15;
            this.lblTemplate.Text = "Template";
            // 
            // ddlTemplate
            // 
            this.ddlTemplate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlTemplate.FormattingEnabled = true;
            this.ddlTemplate.Location = new System.Drawing.Point(162, 49);
            this.ddlTemplate.Name = "ddlTemplate";
            this.ddlTemplate.Size = new System.Drawing.Size(225, 21);
            this.ddlTemplate.TabIndex = 1;
            this.ddlTemplate.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.ddlTemplate_DrawItem);
            this.ddlTemplate.SelectedIndexChanged += new System.EventHandler(this.ddlTemplate_SelectedIndexChanged);
            this.ddlTemplate.Click += new System.EventHandler(this.ddlTemplate_Click);
            // 
            // labelDocumentToImport
            // 
            this.labelDocumentToImport.AutoSize = true;
            this.labelDocumentToImport.Location = new System.Drawing.Point(8, 87);
            this.labelDocumentToImport.Name = "labelDocumentToImport";
            this.labelDocumentToImport.Size = new System.Drawing.Size(143, 13);
            this.labelDocumentToImport.TabIndex = 2;
            this.labelDocumentToImport.Text = "Path for Exporting Document";
            // 
            // btnAddSheet
            // 
            this.btnAddSheet.Location = new System.Drawing.Point(393, 112);
            this.btnAddSheet.Name = "btnAddSheet";
            this.btnAddSheet.Size = new System.Drawing.Size(79, 23);
            this.btnAddSheet.TabIndex = 7;
            this.btnAddSheet.Text = "Add Sheet";
            this.btnAddSheet.UseVisualStyleBackColor = true;
            this.btnAddSheet.Click += new System.EventHandler(this.btnAddSheet_Click);
            // 
            // FileNameTextBox
            // 
            this.FileNameTextBox.Location = new System.Drawing.Point(162, 84);
            this.FileNameTextBox.Name = "FileNameTextBox";
            this.FileNameTextBox.ReadOnly = true;
            this.FileNameTextBox.Size = new System.Drawing.Size(225, 20);
            this.FileNameTextBox.TabIndex = 3;
            // 
            // ddlSheetName
            // 
            this.ddlSheetName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlSheetName.FormattingEnabled = true;
            this.ddlSheetName.Location = new System.Drawing.Point(162, 114);
            this.ddlSheetName.Name = "ddlSheetName";
            this.ddlSheetName.Size = new System.Drawing.Size(225, 21);
            this.ddlSheetName.TabIndex = 6;
            this.ddlSheetName.SelectedIndexChanged += new System.EventHandler(this.ddlSheetName_SelectedIndexChanged);
            // 
            // chkGenerateHeaders
            // 
            this.chkGenerateHeaders.AutoSize = true;
            this.chkGenerateHeaders.BackColor = System.Drawing.Color.White;
            this.chkGenerateHeaders.Location = new System.Drawing.Point(10, 154);
            this.chkGenerateHeaders.Name = "chkGenerateHeaders";
            this.chkGenerateHeaders.Size = new System.Drawing.Size(113, 17);
            this.chkGenerateHeaders.TabIndex = 9;
            this.chkGenerateHeaders.Text = "Generate Headers";
            this.chkGenerateHeaders.UseVisualStyleBackColor = false;
            this.chkGenerateHeaders.CheckedChanged += new System.EventHandler(this.chkExcelHasHeaders_CheckedChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 122);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(35, 13);
            this.label2.TabIndex = 40;
            this.label2.Text = "Sheet";
            // 
            // btnAddTemplate
            // 
            this.btnAddTemplate.BackColor = System.Drawing.SystemColors.Window;
            this.btnAddTemplate.ForeColor = System.Drawing.SystemColors.Window;
            this.btnAddTemplate.Image = ((System.Drawing.Image)(resources.GetObject("btnAddTemplate.Image")));
            this.btnAddTemplate.Location = new System.Drawing.Point(398, 47);
            this.btnAddTemplate.Name = "btnAddTemplate";
            this.btnAddTemplate.Size = new System.Drawing.Size(32, 22);
            this.btnAddTemplate.TabIndex = 2;
            this.btnAddTemplate.UseVisualStyleBackColor = false;
            this.btnAddTemplate.Click += new System.EventHandler(this.btnAddTemplate_Click);
            // 
            // btnSaveAs
            // 
            this.btnSaveAs.ForeColor = System.Drawing.SystemColors.Window;
            this.btnSaveAs.Image = ((System.Drawing.Image)(resources.GetObject("btnSaveAs.Image")));
            this.btnSaveAs.Location = new System.Drawing.Point(436, 46);
            this.btnSaveAs.Name = "btnSaveAs";
            this.btnSaveAs.Size = new System.Drawing.Size(32, 23);
            this.btnSaveAs.TabIndex = 33;
            this.btnSaveAs.UseVisualStyleBackColor = false;
            this.btnSaveAs.Click += new System.EventHandler(this.btnSaveAs_Click);
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.ForeColor = System.Drawing.SystemColors.Window;
            this.buttonBrowse.Image = ((System.Drawing.Image)(resources.GetObject("buttonBrowse.Image")));
            this.buttonBrowse.Location = new System.Drawing.Point(398, 82);
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Size = new System.Drawing.Size(32, 22);
            this.buttonBrowse.TabIndex = 4;
            this.buttonBrowse.UseVisualStyleBackColor = false;
            this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
            // 
            // btnAddNewWorkBook
            // 
            this.btnAddNewWorkBook.ForeColor = System.Drawing.SystemColors.Window;
            this.btnAddNewWorkBook.Image = ((System.Drawing.Image)(resources.GetObject("btnAddNewWorkBook.Image")));
            this.btnAddNewWorkBook.Location = new System.Drawing.Point(436, 82);
            this.btnAddNewWorkBook.Name = "btnAddNewWorkBook";
            this.btnAddNewWorkBook.Size = new System.Drawing.Size(32, 22);
            this.btnAddNewWorkBook.TabIndex = 5;
            this.btnAddNewWorkBook.UseVisualStyleBackColor = false;
            this.btnAddNewWorkBook.Click += new System.EventHandler(this.btnAddNewWorkBook_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(234, 120);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(0, 13);
            this.label3.TabIndex = 46;
            // 
            // tabElemets
            // 
            this.tabElemets.Controls.Add(this.GrpElementStereotypeFiltering);
            this.tabElemets.Controls.Add(this.groupBox1);
            this.tabElemets.Controls.Add(this.grpElementSettings);
            this.tabElemets.Location = new System.Drawing.Point(4, 22);
            this.tabElemets.Name = "tabElemets";
            this.tabElemets.Padding = new System.Windows.Forms.Padding(3);
            this.tabElemets.Size = new System.Drawing.Size(503, 381);
            this.tabElemets.TabIndex = 1;
            this.tabElemets.Text = "Elements";
            this.tabElemets.UseVisualStyleBackColor = true;
            // 
            // GrpElementStereotypeFiltering
            // 
            this.GrpElementStereotypeFiltering.Controls.Add(this.ChkPromptStereo);
            this.GrpElementStereotypeFiltering.Controls.Add(this.ChkSpecifyStereo);
            this.GrpElementStereotypeFiltering.Controls.Add(this.ChkNonStereoOnly);
            this.GrpElementStereotypeFiltering.Controls.Add(this.ChkAllStereo);
            this.GrpElementStereotypeFiltering.Controls.Add(this.ElementStereotype);
            this.GrpElementStereotypeFiltering.Location = new System.Drawing.Point(7, 228);
            this.GrpElementStereotypeFiltering.Name = "GrpElementStereotypeFiltering";
            this.GrpElementStereotypeFiltering.Size = new System.Drawing.Size(249, 139);
            this.GrpElementStereotypeFiltering.TabIndex = 18;
            this.GrpElementStereotypeFiltering.TabStop = false;
            this.GrpElementStereotypeFiltering.Text = "Stereotypes To Export";
            // 
            // ChkPromptStereo
            // 
            this.ChkPromptStereo.AutoSize = true;
            this.ChkPromptStereo.Location = new System.Drawing.Point(10, 115);
            this.ChkPromptStereo.Name = "ChkPromptStereo";
            this.ChkPromptStereo.Size = new System.Drawing.Size(126, 17);
            this.ChkPromptStereo.TabIndex = 4;
            this.ChkPromptStereo.Text = "Prompt During Export";
            this.ChkPromptStereo.UseVisualStyleBackColor = true;
            this.ChkPromptStereo.CheckedChanged += new System.EventHandler(this.ChkPromptStereo_CheckedChanged);
            // 
            // ChkSpecifyStereo
            // 
            this.ChkSpecifyStereo.AutoSize = true;
            this.ChkSpecifyStereo.Location = new System.Drawing.Point(10, 67);
            this.ChkSpecifyStereo.Name = "ChkSpecifyStereo";
            this.ChkSpecifyStereo.Size = new System.Drawing.Size(190, 17);
            this.ChkSpecifyStereo.TabIndex = 3;
            this.ChkSpecifyStereo.Text = "Specify Stereotypes in CSV Format";
            this.ChkSpecifyStereo.UseVisualStyleBackColor = true;
            this.ChkSpecifyStereo.CheckedChanged += new System.EventHandler(this.ChkSpecifyStereo_CheckedChanged);
            // 
            // ChkNonStereoOnly
            // 
            this.ChkNonStereoOnly.AutoSize = true;
            this.ChkNonStereoOnly.Location = new System.Drawing.Point(10, 43);
            this.ChkNonStereoOnly.Name = "ChkNonStereoOnly";
            this.ChkNonStereoOnly.Size = new System.Drawing.Size(130, 17);
            this.ChkNonStereoOnly.TabIndex = 2;
            this.ChkNonStereoOnly.Text = "Non-Stereotyped Only";
            this.ChkNonStereoOnly.UseVisualStyleBackColor = true;
            this.ChkNonStereoOnly.CheckedChanged += new System.EventHandler(this.ChkNonStereoOnly_CheckedChanged);
            // 
            // ChkAllStereo
            // 
            this.ChkAllStereo.AutoSize = true;
            this.ChkAllStereo.Location = new System.Drawing.Point(10, 20);
            this.ChkAllStereo.Name = "ChkAllStereo";
            this.ChkAllStereo.Size = new System.Drawing.Size(37, 17);
            this.ChkAllStereo.TabIndex = 1;
            this.ChkAllStereo.Text = "All";
            this.ChkAllStereo.UseVisualStyleBackColor = true;
            this.ChkAllStereo.CheckedChanged += new System.EventHandler(this.ChkAllStereo_CheckedChanged);
            // 
            // ElementStereotype
            // 
            this.ElementStereotype.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.ElementStereotype.Location = new System.Drawing.Point(39, 89);
            this.ElementStereotype.Name = "ElementStereotype";
            this.ElementStereotype.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.ElementStereotype.Size = new System.Drawing.Size(148, 20);
            this.ElementStereotype.TabIndex = 0;
            this.ElementStereotype.TextChanged += new System.EventHandler(this.ElementStereotype_TextChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.SystemColors.Window;
            this.groupBox1.Controls.Add(this.chkAll);
            this.groupBox1.Controls.Add(this.btnAddCustomTag);
            this.groupBox1.Controls.Add(this.btnUp);
            this.groupBox1.Controls.Add(this.btnDown);
            this.groupBox1.Controls.Add(this.selectedColumnCheckBoxList);
            this.groupBox1.Location = new System.Drawing.Point(7, 7);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(249, 215);
            this.groupBox1.TabIndex = 14;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Column's to be exported";
            // 
            // chkAll
            // 
            this.chkAll.AutoSize = true;
            this.chkAll.BackColor = System.Drawing.Color.White;
            this.chkAll.Location = new System.Drawing.Point(7, 18);
            this.chkAll.Name = "chkAll";
            this.chkAll.Size = new System.Drawing.Size(70, 17);
            this.chkAll.TabIndex = 14;
            this.chkAll.Text = "Select All";
            this.chkAll.UseVisualStyleBackColor = false;
            this.chkAll.Click += new System.EventHandler(this.chkAll_Click);
            // 
            // btnAddCustomTag
            // 
            this.btnAddCustomTag.Location = new System.Drawing.Point(78, 15);
            this.btnAddCustomTag.Name = "btnAddCustomTag";
            this.btnAddCustomTag.Size = new System.Drawing.Size(110, 23);
            this.btnAddCustomTag.TabIndex = 13;
            this.btnAddCustomTag.Text = "Add Custom Tag";
            this.btnAddCustomTag.UseVisualStyleBackColor = true;
            this.btnAddCustomTag.Click += new System.EventHandler(this.btnAddCustomTag_Click);
            // 
            // btnUp
            // 
            this.btnUp.Image = ((System.Drawing.Image)(resources.GetObject("btnUp.Image")));
            this.btnUp.Location = new System.Drawing.Point(190, 15);
            this.btnUp.Name = "btnUp";
            this.btnUp.Size = new System.Drawing.Size(22, 23);
            this.btnUp.TabIndex = 16;
            this.btnUp.UseVisualStyleBackColor = true;
            this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
            // 
            // btnDown
            // 
            this.btnDown.Image = ((System.Drawing.Image)(resources.GetObject("btnDown.Image")));
            this.btnDown.Location = new System.Drawing.Point(219, 15);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new System.Drawing.Size(22, 23);
            this.btnDown.TabIndex = 17;
            this.btnDown.UseVisualStyleBackColor = true;
            this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
            // 
            // selectedColumnCheckBoxList
            // 
            this.selectedColumnCheckBoxList.BackColor = System.Drawing.Color.White;
            this.selectedColumnCheckBoxList.CheckOnClick = true;
            this.selectedColumnCheckBoxList.FormattingEnabled = true;
            this.selectedColumnCheckBoxList.HorizontalScrollbar = true;
            this.selectedColumnCheckBoxList.Location = new System.Drawing.Point(10, 41);
            this.selectedColumnCheckBoxList.Name = "selectedColumnCheckBoxList";
            this.selectedColumnCheckBoxList.Size = new System.Drawing.Size(230, 154);
            this.selectedColumnCheckBoxList.TabIndex = 15;
            this.selectedColumnCheckBoxList.SelectedIndexChanged += new System.EventHandler(this.selectedColumnCheckBoxList_SelectedIndexChanged);
            // 
            // grpElementSettings
            // 
            this.grpElementSettings.Controls.Add(this.btnEleTypeDown);
            this.grpElementSettings.Controls.Add(this.btnEleTypeUp);
            this.grpElementSettings.Controls.Add(this.chkAllElementType);
            this.grpElementSettings.Controls.Add(this.elementTypeListChkBox);
            this.grpElementSettings.Location = new System.Drawing.Point(262, 7);
            this.grpElementSettings.Name = "grpElementSettings";
            this.grpElementSettings.Size = new System.Drawing.Size(223, 368);
            this.grpElementSettings.TabIndex = 17;
            this.grpElementSettings.TabStop = false;
            this.grpElementSettings.Text = "Types to be chosen for exporting";
            // 
            // btnEleTypeDown
            // 
            this.btnEleTypeDown.Image = ((System.Drawing.Image)(resources.GetObject("btnEleTypeDown.Image")));
            this.btnEleTypeDown.Location = new System.Drawing.Point(190, 16);
            this.btnEleTypeDown.Name = "btnEleTypeDown";
            this.btnEleTypeDown.Size = new System.Drawing.Size(22, 23);
            this.btnEleTypeDown.TabIndex = 18;
            this.btnEleTypeDown.UseVisualStyleBackColor = true;
            this.btnEleTypeDown.Click += new System.EventHandler(this.btnEleTypeDown_Click);
            // 
            // btnEleTypeUp
            // 
            this.btnEleTypeUp.Image = ((System.Drawing.Image)(resources.GetObject("btnEleTypeUp.Image")));
            this.btnEleTypeUp.Location = new System.Drawing.Point(163, 16);
            this.btnEleTypeUp.Name = "btnEleTypeUp";
            this.btnEleTypeUp.Size = new System.Drawing.Size(22, 23);
            this.btnEleTypeUp.TabIndex = 17;
            this.btnEleTypeUp.UseVisualStyleBackColor = true;
            this.btnEleTypeUp.Click += new System.EventHandler(this.btnEleTypeUp_Click);
            // 
            // chkAllElementType
            // 
            this.chkAllElementType.AutoSize = true;
            this.chkAllElementType.BackColor = System.Drawing.Color.White;
            this.chkAllElementType.Location = new System.Drawing.Point(7, 20);
            this.chkAllElementType.Name = "chkAllElementType";
            this.chkAllElementType.Size = new System.Drawing.Size(70, 17);
            this.chkAllElementType.TabIndex = 16;
            this.chkAllElementType.Text = "Select All";
            this.chkAllElementType.UseVisualStyleBackColor = false;
            this.chkAllElementType.Click += new System.EventHandler(this.chkAllElementType_Click);
            // 
            // elementTypeListChkBox
            // 
            this.elementTypeListChkBox.BackColor = System.Drawing.Color.White;
            this.elementTypeListChkBox.CheckOnClick = true;
            this.elementTypeListChkBox.FormattingEnabled = true;
            this.elementTypeListChkBox.HorizontalScrollbar = true;
            this.elementTypeListChkBox.Location = new System.Drawing.Point(3, 43);
            this.elementTypeListChkBox.Name = "elementTypeListChkBox";
            this.elementTypeListChkBox.Size = new System.Drawing.Size(214, 304);
            this.elementTypeListChkBox.TabIndex = 15;
            this.elementTypeListChkBox.SelectedIndexChanged += new System.EventHandler(this.elementTypeListChkBox_SelectedIndexChanged);
            // 
            // tabAttributes
            // 
            this.tabAttributes.Controls.Add(this.grpAttSettings);
            this.tabAttributes.Controls.Add(this.grpAttColumns);
            this.tabAttributes.Controls.Add(this.IncludeAttributeChkBox);
            this.tabAttributes.Location = new System.Drawing.Point(4, 22);
            this.tabAttributes.Name = "tabAttributes";
            this.tabAttributes.Size = new System.Drawing.Size(503, 381);
            this.tabAttributes.TabIndex = 2;
            this.tabAttributes.Text = "Attributes";
            this.tabAttributes.UseVisualStyleBackColor = true;
            // 
            // grpAttSettings
            // 
            this.grpAttSettings.Controls.Add(this.chkExportAttributesInMainSheet);
            this.grpAttSettings.Controls.Add(this.ddlAttributeSelectedSheet);
            this.grpAttSettings.Controls.Add(this.btnAttriAddSheet);
            this.grpAttSettings.Controls.Add(this.lblSheet);
            this.grpAttSettings.Location = new System.Drawing.Point(272, 43);
            this.grpAttSettings.Name = "grpAttSettings";
            this.grpAttSettings.Size = new System.Drawing.Size(213, 335);
            this.grpAttSettings.TabIndex = 23;
            this.grpAttSettings.TabStop = false;
            this.grpAttSettings.Text = "Export Settings";
            // 
            // chkExportAttributesInMainSheet
            // 
            this.chkExportAttributesInMainSheet.AutoSize = true;
            this.chkExportAttributesInMainSheet.BackColor = System.Drawing.Color.White;
            this.chkExportAttributesInMainSheet.Location = new System.Drawing.Point(7, 20);
            this.chkExportAttributesInMainSheet.Name = "chkExportAttributesInMainSheet";
            this.chkExportAttributesInMainSheet.Size = new System.Drawing.Size(148, 17);
            this.chkExportAttributesInMainSheet.TabIndex = 17;
            this.chkExportAttributesInMainSheet.Text = "Export in Main Worksheet";
            this.chkExportAttributesInMainSheet.UseVisualStyleBackColor = false;
            this.chkExportAttributesInMainSheet.CheckedChanged += new System.EventHandler(this.chkExportAttributesInMainSheet_CheckedChanged);
            // 
            // ddlAttributeSelectedSheet
            // 
            this.ddlAttributeSelectedSheet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlAttributeSelectedSheet.FormattingEnabled = true;
            this.ddlAttributeSelectedSheet.Location = new System.Drawing.Point(75, 44);
            this.ddlAttributeSelectedSheet.Name = "ddlAttributeSelectedSheet";
            this.ddlAttributeSelectedSheet.Size = new System.Drawing.Size(122, 21);
            this.ddlAttributeSelectedSheet.TabIndex = 13;
            this.ddlAttributeSelectedSheet.SelectedIndexChanged += new System.EventHandler(this.ddlAttributeSelectedSheet_SelectedIndexChanged);
            // 
            // btnAttriAddSheet
            // 
            this.btnAttriAddSheet.Location = new System.Drawing.Point(75, 75);
            this.btnAttriAddSheet.Name = "btnAttriAddSheet";
            this.btnAttriAddSheet.Size = new System.Drawing.Size(123, 23);
            this.btnAttriAddSheet.TabIndex = 20;
            this.btnAttriAddSheet.Text = "Add Sheet";
            this.btnAttriAddSheet.UseVisualStyleBackColor = true;
            this.btnAttriAddSheet.Click += new System.EventHandler(this.btnAttriAddSheet_Click);
            // 
            // lblSheet
            // 
            this.lblSheet.AutoSize = true;
            this.lblSheet.Location = new System.Drawing.Point(3, 47);
            this.lblSheet.Name = "lblSheet";
            this.lblSheet.Size = new System.Drawing.Size(66, 13);
            this.lblSheet.TabIndex = 19;
            this.lblSheet.Text = "Sheet Name";
            // 
            // grpAttColumns
            // 
            this.grpAttColumns.BackColor = System.Drawing.SystemColors.Window;
            this.grpAttColumns.Controls.Add(this.btnAddCustomTagAtt);
            this.grpAttColumns.Controls.Add(this.chkAllAttribute);
            this.grpAttColumns.Controls.Add(this.btnAttUp);
            this.grpAttColumns.Controls.Add(this.btnAttDown);
            this.grpAttColumns.Controls.Add(this.attributeColumnListchkBox);
            this.grpAttColumns.Location = new System.Drawing.Point(3, 43);
            this.grpAttColumns.Name = "grpAttColumns";
            this.grpAttColumns.Size = new System.Drawing.Size(262, 335);
            this.grpAttColumns.TabIndex = 22;
            this.grpAttColumns.TabStop = false;
            this.grpAttColumns.Text = "Attribute Column's to be exported";
            // 
            // btnAddCustomTagAtt
            // 
            this.btnAddCustomTagAtt.Location = new System.Drawing.Point(84, 18);
            this.btnAddCustomTagAtt.Name = "btnAddCustomTagAtt";
            this.btnAddCustomTagAtt.Size = new System.Drawing.Size(116, 23);
            this.btnAddCustomTagAtt.TabIndex = 14;
            this.btnAddCustomTagAtt.Text = "Add Custom Tag";
            this.btnAddCustomTagAtt.UseVisualStyleBackColor = true;
            this.btnAddCustomTagAtt.Click += new System.EventHandler(this.btnAddCustomTagAtt_Click);
            // 
            // chkAllAttribute
            // 
            this.chkAllAttribute.AutoSize = true;
            this.chkAllAttribute.BackColor = System.Drawing.Color.White;
            this.chkAllAttribute.Location = new System.Drawing.Point(10, 22);
            this.chkAllAttribute.Name = "chkAllAttribute";
            this.chkAllAttribute.Size = new System.Drawing.Size(70, 17);
            this.chkAllAttribute.TabIndex = 12;
            this.chkAllAttribute.Text = "Select All";
            this.chkAllAttribute.UseVisualStyleBackColor = false;
            this.chkAllAttribute.Click += new System.EventHandler(this.chkAllAttribute_Click);
            // 
            // btnAttUp
            // 
            this.btnAttUp.Image = ((System.Drawing.Image)(resources.GetObject("btnAttUp.Image")));
            this.btnAttUp.Location = new System.Drawing.Point(207, 18);
            this.btnAttUp.Name = "btnAttUp";
            this.btnAttUp.Size = new System.Drawing.Size(22, 23);
            this.btnAttUp.TabIndex = 15;
            this.btnAttUp.UseVisualStyleBackColor = true;
            this.btnAttUp.Click += new System.EventHandler(this.btnAttUp_Click);
            // 
            // btnAttDown
            // 
            this.btnAttDown.Image = ((System.Drawing.Image)(resources.GetObject("btnAttDown.Image")));
            this.btnAttDown.Location = new System.Drawing.Point(235, 18);
            this.btnAttDown.Name = "btnAttDown";
            this.btnAttDown.Size = new System.Drawing.Size(22, 23);
            this.btnAttDown.TabIndex = 16;
            this.btnAttDown.UseVisualStyleBackColor = true;
            this.btnAttDown.Click += new System.EventHandler(this.btnAttDown_Click);
            // 
            // attributeColumnListchkBox
            // 
            this.attributeColumnListchkBox.BackColor = System.Drawing.Color.White;
            this.attributeColumnListchkBox.CheckOnClick = true;
            this.attributeColumnListchkBox.FormattingEnabled = true;
            this.attributeColumnListchkBox.HorizontalScrollbar = true;
            this.attributeColumnListchkBox.Location = new System.Drawing.Point(6, 50);
            this.attributeColumnListchkBox.Name = "attributeColumnListchkBox";
            this.attributeColumnListchkBox.Size = new System.Drawing.Size(251, 259);
            this.attributeColumnListchkBox.TabIndex = 11;
            this.attributeColumnListchkBox.SelectedIndexChanged += new System.EventHandler(this.attributeColumnListchkBox_SelectedIndexChanged);
            // 
            // IncludeAttributeChkBox
            // 
            this.IncludeAttributeChkBox.AutoSize = true;
            this.IncludeAttributeChkBox.BackColor = System.Drawing.Color.White;
            this.IncludeAttributeChkBox.Location = new System.Drawing.Point(14, 15);
            this.IncludeAttributeChkBox.Name = "IncludeAttributeChkBox";
            this.IncludeAttributeChkBox.Size = new System.Drawing.Size(103, 17);
            this.IncludeAttributeChkBox.TabIndex = 18;
            this.IncludeAttributeChkBox.Text = "Include Attribute";
            this.IncludeAttributeChkBox.UseVisualStyleBackColor = false;
            this.IncludeAttributeChkBox.CheckedChanged += new System.EventHandler(this.IncludeAttributeChkBox_CheckedChanged);
            // 
            // tabMethod
            // 
            this.tabMethod.Controls.Add(this.grpOpSettings);
            this.tabMethod.Controls.Add(this.grpOpColumns);
            this.tabMethod.Controls.Add(this.IncludeOperationChkBox);
            this.tabMethod.Location = new System.Drawing.Point(4, 22);
            this.tabMethod.Name = "tabMethod";
            this.tabMethod.Size = new System.Drawing.Size(503, 381);
            this.tabMethod.TabIndex = 3;
            this.tabMethod.Text = "Method";
            this.tabMethod.UseVisualStyleBackColor = true;
            // 
            // grpOpSettings
            // 
            this.grpOpSettings.Controls.Add(this.chkExportOperationInMainSheet);
            this.grpOpSettings.Controls.Add(this.ddlOperationSelectedSheet);
            this.grpOpSettings.Controls.Add(this.btnOperAddSHeet);
            this.grpOpSettings.Controls.Add(this.label1);
            this.grpOpSettings.Location = new System.Drawing.Point(272, 43);
            this.grpOpSettings.Name = "grpOpSettings";
            this.grpOpSettings.Size = new System.Drawing.Size(213, 335);
            this.grpOpSettings.TabIndex = 30;
            this.grpOpSettings.TabStop = false;
            this.grpOpSettings.Text = "Export Settings";
            // 
            // chkExportOperationInMainSheet
            // 
            this.chkExportOperationInMainSheet.AutoSize = true;
            this.chkExportOperationInMainSheet.BackColor = System.Drawing.Color.White;
            this.chkExportOperationInMainSheet.Location = new System.Drawing.Point(7, 20);
            this.chkExportOperationInMainSheet.Name = "chkExportOperationInMainSheet";
            this.chkExportOperationInMainSheet.Size = new System.Drawing.Size(151, 17);
            this.chkExportOperationInMainSheet.TabIndex = 25;
            this.chkExportOperationInMainSheet.Text = "Export in Main Work sheet";
            this.chkExportOperationInMainSheet.UseVisualStyleBackColor = false;
            this.chkExportOperationInMainSheet.CheckedChanged += new System.EventHandler(this.chkExportOperationInMainSheet_CheckedChanged);
            // 
            // ddlOperationSelectedSheet
            // 
            this.ddlOperationSelectedSheet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlOperationSelectedSheet.FormattingEnabled = true;
            this.ddlOperationSelectedSheet.Location = new System.Drawing.Point(75, 44);
            this.ddlOperationSelectedSheet.Name = "ddlOperationSelectedSheet";
            this.ddlOperationSelectedSheet.Size = new System.Drawing.Size(122, 21);
            this.ddlOperationSelectedSheet.TabIndex = 21;
            this.ddlOperationSelectedSheet.SelectedIndexChanged += new System.EventHandler(this.ddlOperationSelectedSheet_SelectedIndexChanged);
            // 
            // btnOperAddSHeet
            // 
            this.btnOperAddSHeet.Location = new System.Drawing.Point(75, 75);
            this.btnOperAddSHeet.Name = "btnOperAddSHeet";
            this.btnOperAddSHeet.Size = new System.Drawing.Size(123, 23);
            this.btnOperAddSHeet.TabIndex = 28;
            this.btnOperAddSHeet.Text = "Add Sheet";
            this.btnOperAddSHeet.UseVisualStyleBackColor = true;
            this.btnOperAddSHeet.Click += new System.EventHandler(this.btnOperAddSHeet_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 47);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(66, 13);
            this.label1.TabIndex = 27;
            this.label1.Text = "Sheet Name";
            // 
            // grpOpColumns
            // 
            this.grpOpColumns.Controls.Add(this.chkAllOperation);
            this.grpOpColumns.Controls.Add(this.btnAddCustomTagOper);
            this.grpOpColumns.Controls.Add(this.btnOpUp);
            this.grpOpColumns.Controls.Add(this.btnOpDown);
            this.grpOpColumns.Controls.Add(this.operationColumnListchkBox);
            this.grpOpColumns.Location = new System.Drawing.Point(3, 43);
            this.grpOpColumns.Name = "grpOpColumns";
            this.grpOpColumns.Size = new System.Drawing.Size(262, 335);
            this.grpOpColumns.TabIndex = 29;
            this.grpOpColumns.TabStop = false;
            this.grpOpColumns.Text = "Method Column's to be exported";
            // 
            // chkAllOperation
            // 
            this.chkAllOperation.AutoSize = true;
            this.chkAllOperation.BackColor = System.Drawing.Color.White;
            this.chkAllOperation.Location = new System.Drawing.Point(10, 22);
            this.chkAllOperation.Name = "chkAllOperation";
            this.chkAllOperation.Size = new System.Drawing.Size(70, 17);
            this.chkAllOperation.TabIndex = 20;
            this.chkAllOperation.Text = "Select All";
            this.chkAllOperation.UseVisualStyleBackColor = false;
            this.chkAllOperation.Click += new System.EventHandler(this.chkAllOperation_Click);
            // 
            // btnAddCustomTagOper
            // 
            this.btnAddCustomTagOper.Location = new System.Drawing.Point(84, 18);
            this.btnAddCustomTagOper.Name = "btnAddCustomTagOper";
            this.btnAddCustomTagOper.Size = new System.Drawing.Size(116, 23);
            this.btnAddCustomTagOper.TabIndex = 22;
            this.btnAddCustomTagOper.Text = "Add Custom Tag";
            this.btnAddCustomTagOper.UseVisualStyleBackColor = true;
            this.btnAddCustomTagOper.Click += new System.EventHandler(this.btnAddCustomTagOper_Click);
            // 
            // btnOpUp
            // 
            this.btnOpUp.Image = ((System.Drawing.Image)(resources.GetObject("btnOpUp.Image")));
            this.btnOpUp.Location = new System.Drawing.Point(207, 18);
            this.btnOpUp.Name = "btnOpUp";
            this.btnOpUp.Size = new System.Drawing.Size(22, 23);
            this.btnOpUp.TabIndex = 23;
            this.btnOpUp.UseVisualStyleBackColor = true;
            this.btnOpUp.Click += new System.EventHandler(this.btnOpUp_Click);
            // 
            // btnOpDown
            // 
            this.btnOpDown.Image = ((System.Drawing.Image)(resources.GetObject("btnOpDown.Image")));
            this.btnOpDown.Location = new System.Drawing.Point(235, 18);
            this.btnOpDown.Name = "btnOpDown";
            this.btnOpDown.Size = new System.Drawing.Size(22, 23);
            this.btnOpDown.TabIndex = 24;
            this.btnOpDown.UseVisualStyleBackColor = true;
            this.btnOpDown.Click += new System.EventHandler(this.btnOpDown_Click);
            // 
            // operationColumnListchkBox
            // 
            this.operationColumnListchkBox.BackColor = System.Drawing.Color.White;
            this.operationColumnListchkBox.CheckOnClick = true;
            this.operationColumnListchkBox.FormattingEnabled = true;
            this.operationColumnListchkBox.HorizontalScrollbar = true;
            this.operationColumnListchkBox.Location = new System.Drawing.Point(6, 50);
            this.operationColumnListchkBox.Name = "operationColumnListchkBox";
            this.operationColumnListchkBox.Size = new System.Drawing.Size(251, 259);
            this.operationColumnListchkBox.TabIndex = 19;
            this.operationColumnListchkBox.SelectedIndexChanged += new System.EventHandler(this.operationColumnListchkBox_SelectedIndexChanged);
            // 
            // IncludeOperationChkBox
            // 
            this.IncludeOperationChkBox.AutoSize = true;
            this.IncludeOperationChkBox.BackColor = System.Drawing.Color.White;
            this.IncludeOperationChkBox.Location = new System.Drawing.Point(14, 15);
            this.IncludeOperationChkBox.Name = "IncludeOperationChkBox";
            this.IncludeOperationChkBox.Size = new System.Drawing.Size(110, 17);
            this.IncludeOperationChkBox.TabIndex = 26;
            this.IncludeOperationChkBox.Text = "Include Operation";
            this.IncludeOperationChkBox.UseVisualStyleBackColor = false;
            this.IncludeOperationChkBox.CheckedChanged += new System.EventHandler(this.IncludeOperationChkBox_CheckedChanged);
            // 
            // tabTestScript
            // 
            this.tabTestScript.Controls.Add(this.grpTcSettings);
            this.tabTestScript.Controls.Add(this.grpTcColumns);
            this.tabTestScript.Controls.Add(this.IncludeTestScriptChkBox);
            this.tabTestScript.Location = new System.Drawing.Point(4, 22);
            this.tabTestScript.Name = "tabTestScript";
            this.tabTestScript.Size = new System.Drawing.Size(503, 381);
            this.tabTestScript.TabIndex = 4;
            this.tabTestScript.Text = "TestScript";
            this.tabTestScript.UseVisualStyleBackColor = true;
            // 
            // grpTcSettings
            // 
            this.grpTcSettings.Controls.Add(this.chkExportTestCaseInMainSheet);
            this.grpTcSettings.Controls.Add(this.ddltestCaseSelectedSheet);
            this.grpTcSettings.Controls.Add(this.btnTestAddSheet);
            this.grpTcSettings.Controls.Add(this.label4);
            this.grpTcSettings.Location = new System.Drawing.Point(272, 43);
            this.grpTcSettings.Name = "grpTcSettings";
            this.grpTcSettings.Size = new System.Drawing.Size(213, 335);
            this.grpTcSettings.TabIndex = 31;
            this.grpTcSettings.TabStop = false;
            this.grpTcSettings.Text = "Export Settings";
            // 
            // chkExportTestCaseInMainSheet
            // 
            this.chkExportTestCaseInMainSheet.AutoSize = true;
            this.chkExportTestCaseInMainSheet.BackColor = System.Drawing.Color.White;
            this.chkExportTestCaseInMainSheet.Location = new System.Drawing.Point(7, 20);
            this.chkExportTestCaseInMainSheet.Name = "chkExportTestCaseInMainSheet";
            this.chkExportTestCaseInMainSheet.Size = new System.Drawing.Size(151, 17);
            this.chkExportTestCaseInMainSheet.TabIndex = 25;
            this.chkExportTestCaseInMainSheet.Text = "Export in Main Work sheet";
            this.chkExportTestCaseInMainSheet.UseVisualStyleBackColor = false;
            this.chkExportTestCaseInMainSheet.CheckedChanged += new System.EventHandler(this.chkExportTestCaseInMainSheet_CheckedChanged);
            // 
            // ddltestCaseSelectedSheet
            // 
            this.ddltestCaseSelectedSheet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddltestCaseSelectedSheet.FormattingEnabled = true;
            this.ddltestCaseSelectedSheet.Location = new System.Drawing.Point(75, 44);
            this.ddltestCaseSelectedSheet.Name = "ddltestCaseSelectedSheet";
            this.ddltestCaseSelectedSheet.Size = new System.Drawing.Size(122, 21);
            this.ddltestCaseSelectedSheet.TabIndex = 21;
            this.ddltestCaseSelectedSheet.SelectedIndexChanged += new System.EventHandler(this.ddltestCaseSelectedSheet_SelectedIndexChanged);
            // 
            // btnTestAddSheet
            // 
            this.btnTestAddSheet.Location = new System.Drawing.Point(75, 75);
            this.btnTestAddSheet.Name = "btnTestAddSheet";
            this.btnTestAddSheet.Size = new System.Drawing.Size(123, 23);
            this.btnTestAddSheet.TabIndex = 29;
            this.btnTestAddSheet.Text = "Add Sheet";
            this.btnTestAddSheet.UseVisualStyleBackColor = true;
            this.btnTestAddSheet.Click += new System.EventHandler(this.btnTestAddSheet_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(3, 47);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(66, 13);
            this.label4.TabIndex = 27;
            this.label4.Text = "Sheet Name";
            // 
            // grpTcColumns
            // 
            this.grpTcColumns.Controls.Add(this.chkAllTestCase);
            this.grpTcColumns.Controls.Add(this.testCaseColumnListCheckBox);
            this.grpTcColumns.Controls.Add(this.btnTcDown);
            this.grpTcColumns.Controls.Add(this.btnTcUp);
            this.grpTcColumns.Location = new System.Drawing.Point(3, 43);
            this.grpTcColumns.Name = "grpTcColumns";
            this.grpTcColumns.Size = new System.Drawing.Size(262, 335);
            this.grpTcColumns.TabIndex = 30;
            this.grpTcColumns.TabStop = false;
            this.grpTcColumns.Text = "TestScript Column's to be exported";
            // 
            // chkAllTestCase
            // 
            this.chkAllTestCase.AutoSize = true;
            this.chkAllTestCase.BackColor = System.Drawing.Color.White;
            this.chkAllTestCase.Location = new System.Drawing.Point(10, 22);
            this.chkAllTestCase.Name = "chkAllTestCase";
            this.chkAllTestCase.Size = new System.Drawing.Size(70, 17);
            this.chkAllTestCase.TabIndex = 20;
            this.chkAllTestCase.Text = "Select All";
            this.chkAllTestCase.UseVisualStyleBackColor = false;
            this.chkAllTestCase.Click += new System.EventHandler(this.chkAllTestCase_Click);
            // 
            // testCaseColumnListCheckBox
            // 
            this.testCaseColumnListCheckBox.BackColor = System.Drawing.Color.White;
            this.testCaseColumnListCheckBox.CheckOnClick = true;
            this.testCaseColumnListCheckBox.FormattingEnabled = true;
            this.testCaseColumnListCheckBox.HorizontalScrollbar = true;
            this.testCaseColumnListCheckBox.Location = new System.Drawing.Point(6, 50);
            this.testCaseColumnListCheckBox.Name = "testCaseColumnListCheckBox";
            this.testCaseColumnListCheckBox.Size = new System.Drawing.Size(251, 259);
            this.testCaseColumnListCheckBox.TabIndex = 19;
            this.testCaseColumnListCheckBox.SelectedIndexChanged += new System.EventHandler(this.testCaseCOlumnListCheckBox_SelectedIndexChanged);
            // 
            // btnTcDown
            // 
            this.btnTcDown.Image = ((System.Drawing.Image)(resources.GetObject("btnTcDown.Image")));
            this.btnTcDown.Location = new System.Drawing.Point(235, 18);
            this.btnTcDown.Name = "btnTcDown";
            this.btnTcDown.Size = new System.Drawing.Size(22, 23);
            this.btnTcDown.TabIndex = 24;
            this.btnTcDown.UseVisualStyleBackColor = true;
            this.btnTcDown.Click += new System.EventHandler(this.btnTcDown_Click);
            // 
            // btnTcUp
            // 
            this.btnTcUp.Image = ((System.Drawing.Image)(resources.GetObject("btnTcUp.Image")));
            this.btnTcUp.Location = new System.Drawing.Point(207, 18);
            this.btnTcUp.Name = "btnTcUp";
            this.btnTcUp.Size = new System.Drawing.Size(22, 23);
            this.btnTcUp.TabIndex = 23;
            this.btnTcUp.UseVisualStyleBackColor = true;
            this.btnTcUp.Click += new System.EventHandler(this.btnTcUp_Click);
            // 
            // IncludeTestScriptChkBox
            // 
            this.IncludeTestScriptChkBox.AutoSize = true;
            this.IncludeTestScriptChkBox.BackColor = System.Drawing.Color.White;
            this.IncludeTestScriptChkBox.Location = new System.Drawing.Point(14, 15);
            this.IncludeTestScriptChkBox.Name = "IncludeTestScriptChkBox";
            this.IncludeTestScriptChkBox.Size = new System.Drawing.Size(112, 17);
            this.IncludeTestScriptChkBox.TabIndex = 26;
            this.IncludeTestScriptChkBox.Text = "Include TestScript";
            this.IncludeTestScriptChkBox.UseVisualStyleBackColor = false;
            this.IncludeTestScriptChkBox.CheckedChanged += new System.EventHandler(this.IncludeTestcaseChkBox_CheckedChanged);
            // 
            // tabGlossary
            // 
            this.tabGlossary.Controls.Add(this.grpGloSettings);
            this.tabGlossary.Controls.Add(this.grpGloColumns);
            this.tabGlossary.Controls.Add(this.IncludeGlossaryChkBox);
            this.tabGlossary.Location = new System.Drawing.Point(4, 22);
            this.tabGlossary.Name = "tabGlossary";
            this.tabGlossary.Size = new System.Drawing.Size(503, 381);
            this.tabGlossary.TabIndex = 5;
            this.tabGlossary.Text = "Glossary";
            this.tabGlossary.UseVisualStyleBackColor = true;
            // 
            // grpGloSettings
            // 
            this.grpGloSettings.Controls.Add(this.label11);
            this.grpGloSettings.Controls.Add(this.ddlGlossarySelectedSheet);
            this.grpGloSettings.Controls.Add(this.btnGlossyAddSheet);
            this.grpGloSettings.Location = new System.Drawing.Point(272, 43);
            this.grpGloSettings.Name = "grpGloSettings";
            this.grpGloSettings.Size = new System.Drawing.Size(213, 335);
            this.grpGloSettings.TabIndex = 32;
            this.grpGloSettings.TabStop = false;
            this.grpGloSettings.Text = "Export Settings";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(3, 47);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(66, 13);
            this.label11.TabIndex = 29;
            this.label11.Text = "Sheet Name";
            // 
            // ddlGlossarySelectedSheet
            // 
            this.ddlGlossarySelectedSheet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlGlossarySelectedSheet.FormattingEnabled = true;
            this.ddlGlossarySelectedSheet.Location = new System.Drawing.Point(75, 44);
            this.ddlGlossarySelectedSheet.Name = "ddlGlossarySelectedSheet";
            this.ddlGlossarySelectedSheet.Size = new System.Drawing.Size(122, 21);
            this.ddlGlossarySelectedSheet.TabIndex = 28;
            this.ddlGlossarySelectedSheet.SelectedIndexChanged += new System.EventHandler(this.ddlGlossarySelectedSheet_SelectedIndexChanged);
            // 
            // btnGlossyAddSheet
            // 
            this.btnGlossyAddSheet.Location = new System.Drawing.Point(75, 75);
            this.btnGlossyAddSheet.Name = "btnGlossyAddSheet";
            this.btnGlossyAddSheet.Size = new System.Drawing.Size(123, 23);
            this.btnGlossyAddSheet.TabIndex = 30;
            this.btnGlossyAddSheet.Text = "Add Sheet";
            this.btnGlossyAddSheet.UseVisualStyleBackColor = true;
            this.btnGlossyAddSheet.Click += new System.EventHandler(this.btnGlossyAddSheet_Click);
            // 
            // grpGloColumns
            // 
            this.grpGloColumns.Controls.Add(this.chkAllGlossy);
            this.grpGloColumns.Controls.Add(this.glossaryColumnListChkBox);
            this.grpGloColumns.Controls.Add(this.btnGloUp);
            this.grpGloColumns.Controls.Add(this.btnGloDown);
            this.grpGloColumns.Location = new System.Drawing.Point(3, 43);
            this.grpGloColumns.Name = "grpGloColumns";
            this.grpGloColumns.Size = new System.Drawing.Size(262, 335);
            this.grpGloColumns.TabIndex = 31;
            this.grpGloColumns.TabStop = false;
            this.grpGloColumns.Text = "Glossary column's to be exported";
            // 
            // chkAllGlossy
            // 
            this.chkAllGlossy.AutoSize = true;
            this.chkAllGlossy.BackColor = System.Drawing.Color.White;
            this.chkAllGlossy.Location = new System.Drawing.Point(10, 22);
            this.chkAllGlossy.Name = "chkAllGlossy";
            this.chkAllGlossy.Size = new System.Drawing.Size(70, 17);
            this.chkAllGlossy.TabIndex = 20;
            this.chkAllGlossy.Text = "Select All";
            this.chkAllGlossy.UseVisualStyleBackColor = false;
            this.chkAllGlossy.Click += new System.EventHandler(this.chkAllGlossy_Click);
            // 
            // glossaryColumnListChkBox
            // 
            this.glossaryColumnListChkBox.BackColor = System.Drawing.Color.White;
            this.glossaryColumnListChkBox.CheckOnClick = true;
            this.glossaryColumnListChkBox.FormattingEnabled = true;
            this.glossaryColumnListChkBox.HorizontalScrollbar = true;
            this.glossaryColumnListChkBox.Location = new System.Drawing.Point(6, 50);
            this.glossaryColumnListChkBox.Name = "glossaryColumnListChkBox";
            this.glossaryColumnListChkBox.Size = new System.Drawing.Size(251, 259);
            this.glossaryColumnListChkBox.TabIndex = 19;
            this.glossaryColumnListChkBox.SelectedIndexChanged += new System.EventHandler(this.glossaryColumnListChkBox_SelectedIndexChanged);
            // 
            // btnGloUp
            // 
            this.btnGloUp.Image = ((System.Drawing.Image)(resources.GetObject("btnGloUp.Image")));
            this.btnGloUp.Location = new System.Drawing.Point(207, 18);
            this.btnGloUp.Name = "btnGloUp";
            this.btnGloUp.Size = new System.Drawing.Size(22, 23);
            this.btnGloUp.TabIndex = 23;
            this.btnGloUp.UseVisualStyleBackColor = true;
            this.btnGloUp.Click += new System.EventHandler(this.btnGloUp_Click);
            // 
            // btnGloDown
            // 
            this.btnGloDown.Image = ((System.Drawing.Image)(resources.GetObject("btnGloDown.Image")));
            this.btnGloDown.Location = new System.Drawing.Point(235, 18);
            this.btnGloDown.Name = "btnGloDown";
            this.btnGloDown.Size = new System.Drawing.Size(22, 23);
            this.btnGloDown.TabIndex = 24;
            this.btnGloDown.UseVisualStyleBackColor = true;
            this.btnGloDown.Click += new System.EventHandler(this.btnGloDown_Click);
            // 
            // IncludeGlossaryChkBox
            // 
            this.IncludeGlossaryChkBox.AutoSize = true;
            this.IncludeGlossaryChkBox.BackColor = System.Drawing.Color.White;
            this.IncludeGlossaryChkBox.Location = new System.Drawing.Point(14, 15);
            this.IncludeGlossaryChkBox.Name = "IncludeGlossaryChkBox";
            this.IncludeGlossaryChkBox.Size = new System.Drawing.Size(104, 17);
            this.IncludeGlossaryChkBox.TabIndex = 26;
            this.IncludeGlossaryChkBox.Text = "Include Glossary";
            this.IncludeGlossaryChkBox.UseVisualStyleBackColor = false;
            this.IncludeGlossaryChkBox.CheckedChanged += new System.EventHandler(this.IncludeGlossaryChkBox_CheckedChanged);
            // 
            // tabDiagramtype
            // 
            this.tabDiagramtype.Controls.Add(this.grpDiagSettings);
            this.tabDiagramtype.Location = new System.Drawing.Point(4, 22);
            this.tabDiagramtype.Name = "tabDiagramtype";
            this.tabDiagramtype.Size = new System.Drawing.Size(503, 381);
            this.tabDiagramtype.TabIndex = 6;
            this.tabDiagramtype.Text = "Diagram Type";
            this.tabDiagramtype.UseVisualStyleBackColor = true;
            // 
            // grpDiagSettings
            // 
            this.grpDiagSettings.Controls.Add(this.chkAllDiagram);
            this.grpDiagSettings.Controls.Add(this.diagramTypeColumnListChkBox);
            this.grpDiagSettings.Location = new System.Drawing.Point(3, 17);
            this.grpDiagSettings.Name = "grpDiagSettings";
            this.grpDiagSettings.Size = new System.Drawing.Size(262, 361);
            this.grpDiagSettings.TabIndex = 21;
            this.grpDiagSettings.TabStop = false;
            this.grpDiagSettings.Text = "Types to be chosen for exporting";
            // 
            // chkAllDiagram
            // 
            this.chkAllDiagram.AutoSize = true;
            this.chkAllDiagram.BackColor = System.Drawing.Color.White;
            this.chkAllDiagram.Location = new System.Drawing.Point(10, 22);
            this.chkAllDiagram.Name = "chkAllDiagram";
            this.chkAllDiagram.Size = new System.Drawing.Size(70, 17);
            this.chkAllDiagram.TabIndex = 20;
            this.chkAllDiagram.Text = "Select All";
            this.chkAllDiagram.UseVisualStyleBackColor = false;
            this.chkAllDiagram.Click += new System.EventHandler(this.chkAllDiagram_Click);
            // 
            // diagramTypeColumnListChkBox
            // 
            this.diagramTypeColumnListChkBox.BackColor = System.Drawing.Color.White;
            this.diagramTypeColumnListChkBox.CheckOnClick = true;
            this.diagramTypeColumnListChkBox.FormattingEnabled = true;
            this.diagramTypeColumnListChkBox.HorizontalScrollbar = true;
            this.diagramTypeColumnListChkBox.Location = new System.Drawing.Point(6, 50);
            this.diagramTypeColumnListChkBox.Name = "diagramTypeColumnListChkBox";
            this.diagramTypeColumnListChkBox.Size = new System.Drawing.Size(251, 289);
            this.diagramTypeColumnListChkBox.TabIndex = 19;
            this.diagramTypeColumnListChkBox.SelectedIndexChanged += new System.EventHandler(this.diagramTypeColumnListChkBox_SelectedIndexChanged);
            // 
            // tabConnectorColumn
            // 
            this.tabConnectorColumn.Controls.Add(this.groupBox5);
            this.tabConnectorColumn.Controls.Add(this.groupBox4);
            this.tabConnectorColumn.Controls.Add(this.groupBox3);
            this.tabConnectorColumn.Controls.Add(this.dataGridView1);
            this.tabConnectorColumn.Controls.Add(this.btnDelete);
            this.tabConnectorColumn.Controls.Add(this.btnSaveCon);
            this.tabConnectorColumn.Controls.Add(this.btnNew);
            this.tabConnectorColumn.Location = new System.Drawing.Point(4, 22);
            this.tabConnectorColumn.Name = "tabConnectorColumn";
            this.tabConnectorColumn.Size = new System.Drawing.Size(503, 381);
            this.tabConnectorColumn.TabIndex = 8;
            this.tabConnectorColumn.Text = "Connector Column";
            this.tabConnectorColumn.UseVisualStyleBackColor = true;
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.ddlDirection);
            this.groupBox5.Controls.Add(this.label7);
            this.groupBox5.Controls.Add(this.lblConStereo);
            this.groupBox5.Controls.Add(this.txtConStereo);
            this.groupBox5.Controls.Add(this.ddlConnectorType);
            this.groupBox5.Controls.Add(this.label9);
            this.groupBox5.Location = new System.Drawing.Point(9, 128);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(485, 55);
            this.groupBox5.TabIndex = 42;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Connector";
            // 
            // ddlDirection
            // 
            this.ddlDirection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlDirection.FormattingEnabled = true;
            this.ddlDirection.Items.AddRange(new object[] {
            ""});
            this.ddlDirection.Location = new System.Drawing.Point(58, 21);
            this.ddlDirection.Name = "ddlDirection";
            this.ddlDirection.Size = new System.Drawing.Size(80, 21);
            this.ddlDirection.TabIndex = 31;
            this.ddlDirection.SelectedIndexChanged += new System.EventHandler(this.ddlDirection_SelectedIndexChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(6, 24);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(49, 13);
            this.label7.TabIndex = 30;
            this.label7.Text = "Direction";
            // 
            // lblConStereo
            // 
            this.lblConStereo.AutoSize = true;
            this.lblConStereo.Location = new System.Drawing.Point(146, 24);
            this.lblConStereo.Name = "lblConStereo";
            this.lblConStereo.Size = new System.Drawing.Size(63, 13);
            this.lblConStereo.TabIndex = 39;
            this.lblConStereo.Text = "Stereotypes";
            // 
            // txtConStereo
            // 
            this.txtConStereo.Location = new System.Drawing.Point(214, 21);
            this.txtConStereo.Name = "txtConStereo";
            this.txtConStereo.Size = new System.Drawing.Size(107, 20);
            this.txtConStereo.TabIndex = 40;
            this.txtConStereo.TextChanged += new System.EventHandler(this.txtConStereo_TextChanged);
            // 
            // ddlConnectorType
            // 
            this.ddlConnectorType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlConnectorType.FormattingEnabled = true;
            this.ddlConnectorType.Location = new System.Drawing.Point(374, 21);
            this.ddlConnectorType.Name = "ddlConnectorType";
            this.ddlConnectorType.Size = new System.Drawing.Size(105, 21);
            this.ddlConnectorType.TabIndex = 29;
            this.ddlConnectorType.SelectedIndexChanged += new System.EventHandler(this.ddlConnectorType_SelectedIndexChanged);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(330, 24);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(31, 13);
            this.label9.TabIndex = 27;
            this.label9.Text = "Type";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.txtDelimiter);
            this.groupBox4.Controls.Add(this.label8);
            this.groupBox4.Controls.Add(this.ddlParentElementType);
            this.groupBox4.Controls.Add(this.label10);
            this.groupBox4.Controls.Add(this.lblDelimiter);
            this.groupBox4.Controls.Add(this.txtColumnName);
            this.groupBox4.Location = new System.Drawing.Point(9, 10);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(485, 55);
            this.groupBox4.TabIndex = 41;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Context End";
            // 
            // txtDelimiter
            // 
            this.txtDelimiter.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDelimiter.Location = new System.Drawing.Point(442, 24);
            this.txtDelimiter.MaxLength = 1;
            this.txtDelimiter.Name = "txtDelimiter";
            this.txtDelimiter.Size = new System.Drawing.Size(37, 20);
            this.txtDelimiter.TabIndex = 41;
            this.txtDelimiter.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtDelimiter.TextChanged += new System.EventHandler(this.txtDelimiter_TextChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(180, 28);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(72, 13);
            this.label8.TabIndex = 28;
            this.label8.Text = "Element Type";
            // 
            // ddlParentElementType
            // 
            this.ddlParentElementType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.ddlParentElementType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlParentElementType.FormattingEnabled = true;
            this.ddlParentElementType.Location = new System.Drawing.Point(258, 24);
            this.ddlParentElementType.Name = "ddlParentElementType";
            this.ddlParentElementType.Size = new System.Drawing.Size(105, 21);
            this.ddlParentElementType.TabIndex = 32;
            this.ddlParentElementType.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.ddlParentElementType_DrawItem);
            this.ddlParentElementType.SelectedIndexChanged += new System.EventHandler(this.ddlParentElementType_SelectedIndexChanged);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(6, 28);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(73, 13);
            this.label10.TabIndex = 25;
            this.label10.Text = "Column Name";
            // 
            // lblDelimiter
            // 
            this.lblDelimiter.AutoSize = true;
            this.lblDelimiter.Location = new System.Drawing.Point(369, 28);
            this.lblDelimiter.Name = "lblDelimiter";
            this.lblDelimiter.Size = new System.Drawing.Size(64, 13);
            this.lblDelimiter.TabIndex = 42;
            this.lblDelimiter.Text = "Delimited by";
            // 
            // txtColumnName
            // 
            this.txtColumnName.Location = new System.Drawing.Point(86, 24);
            this.txtColumnName.Name = "txtColumnName";
            this.txtColumnName.Size = new System.Drawing.Size(90, 20);
            this.txtColumnName.TabIndex = 26;
            this.txtColumnName.TextChanged += new System.EventHandler(this.txtColumnName_TextChanged);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.txtToEleStereo);
            this.groupBox3.Controls.Add(this.OtherEndStereoFilter);
            this.groupBox3.Controls.Add(this.ddlColumnValueAttribute);
            this.groupBox3.Controls.Add(this.label6);
            this.groupBox3.Controls.Add(this.ddlElement);
            this.groupBox3.Controls.Add(this.label5);
            this.groupBox3.Location = new System.Drawing.Point(9, 71);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(485, 55);
            this.groupBox3.TabIndex = 38;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Other End";
            // 
            // txtToEleStereo
            // 
            this.txtToEleStereo.Location = new System.Drawing.Point(214, 24);
            this.txtToEleStereo.Name = "txtToEleStereo";
            this.txtToEleStereo.Size = new System.Drawing.Size(107, 20);
            this.txtToEleStereo.TabIndex = 41;
            this.txtToEleStereo.TextChanged += new System.EventHandler(this.txtToEleStereo_TextChanged);
            // 
            // OtherEndStereoFilter
            // 
            this.OtherEndStereoFilter.AutoSize = true;
            this.OtherEndStereoFilter.Location = new System.Drawing.Point(147, 28);
            this.OtherEndStereoFilter.Name = "OtherEndStereoFilter";
            this.OtherEndStereoFilter.Size = new System.Drawing.Size(63, 13);
            this.OtherEndStereoFilter.TabIndex = 41;
            this.OtherEndStereoFilter.Text = "Stereotypes";
            // 
            // ddlColumnValueAttribute
            // 
            this.ddlColumnValueAttribute.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlColumnValueAttribute.FormattingEnabled = true;
            this.ddlColumnValueAttribute.Location = new System.Drawing.Point(374, 24);
            this.ddlColumnValueAttribute.Name = "ddlColumnValueAttribute";
            this.ddlColumnValueAttribute.Size = new System.Drawing.Size(105, 21);
            this.ddlColumnValueAttribute.TabIndex = 23;
            this.ddlColumnValueAttribute.SelectedIndexChanged += new System.EventHandler(this.ddlColumnValueAttribute_SelectedIndexChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(327, 28);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(34, 13);
            this.label6.TabIndex = 22;
            this.label6.Text = "Value";
            // 
            // ddlElement
            // 
            this.ddlElement.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.ddlElement.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlElement.FormattingEnabled = true;
            this.ddlElement.Location = new System.Drawing.Point(43, 24);
            this.ddlElement.Name = "ddlElement";
            this.ddlElement.Size = new System.Drawing.Size(95, 21);
            this.ddlElement.TabIndex = 9;
            this.ddlElement.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.ddlParentElementType_DrawItem);
            this.ddlElement.SelectedIndexChanged += new System.EventHandler(this.ddlElement_SelectedIndexChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 28);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(31, 13);
            this.label5.TabIndex = 8;
            this.label5.Text = "Type";
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            this.dataGridView1.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridView1.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView1.Location = new System.Drawing.Point(9, 227);
            this.dataGridView1.MultiSelect = false;
            this.dataGridView1.Name = "dataGridView1";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView1.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.RowHeadersWidth = 62;
            this.dataGridView1.RowTemplate.ReadOnly = true;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new System.Drawing.Size(485, 151);
            this.dataGridView1.TabIndex = 37;
            this.dataGridView1.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_RowEnter);
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(413, 189);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(75, 23);
            this.btnDelete.TabIndex = 35;
            this.btnDelete.Text = "Delete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnSaveCon
            // 
            this.btnSaveCon.Location = new System.Drawing.Point(297, 189);
            this.btnSaveCon.Name = "btnSaveCon";
            this.btnSaveCon.Size = new System.Drawing.Size(75, 23);
            this.btnSaveCon.TabIndex = 34;
            this.btnSaveCon.Text = "Save";
            this.btnSaveCon.UseVisualStyleBackColor = true;
            this.btnSaveCon.Click += new System.EventHandler(this.btnSaveCon_Click);
            // 
            // btnNew
            // 
            this.btnNew.Location = new System.Drawing.Point(177, 189);
            this.btnNew.Name = "btnNew";
            this.btnNew.Size = new System.Drawing.Size(75, 23);
            this.btnNew.TabIndex = 33;
            this.btnNew.Text = "New";
            this.btnNew.UseVisualStyleBackColor = true;
            this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
            // 
            // TabUseCase
            // 
            this.TabUseCase.AutoScroll = true;
            this.TabUseCase.Controls.Add(this.groupBox7);
            this.TabUseCase.Controls.Add(this.UsCsGrpSetting);
            this.TabUseCase.Controls.Add(this.UsCsGrpBox);
            this.TabUseCase.Controls.Add(this.IncldUsCsChkBox);
            this.TabUseCase.Location = new System.Drawing.Point(4, 22);
            this.TabUseCase.Name = "TabUseCase";
            this.TabUseCase.Padding = new System.Windows.Forms.Padding(3);
            this.TabUseCase.Size = new System.Drawing.Size(503, 381);
            this.TabUseCase.TabIndex = 9;
            this.TabUseCase.Text = "Rules";
            this.TabUseCase.UseVisualStyleBackColor = true;
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.CheckAllConstraint);
            this.groupBox7.Controls.Add(this.btnUpCnstrnt);
            this.groupBox7.Controls.Add(this.btnDwnCnstrnt);
            this.groupBox7.Controls.Add(this.ConstraintTree);
            this.groupBox7.Location = new System.Drawing.Point(264, 123);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(214, 252);
            this.groupBox7.TabIndex = 29;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "Constraint Properties to be exported";
            // 
            // CheckAllConstraint
            // 
            this.CheckAllConstraint.AutoSize = true;
            this.CheckAllConstraint.Location = new System.Drawing.Point(15, 23);
            this.CheckAllConstraint.Margin = new System.Windows.Forms.Padding(2);
            this.CheckAllConstraint.Name = "CheckAllConstraint";
            this.CheckAllConstraint.Size = new System.Drawing.Size(70, 17);
            this.CheckAllConstraint.TabIndex = 19;
            this.CheckAllConstraint.Text = "Select All";
            this.CheckAllConstraint.UseVisualStyleBackColor = true;
            this.CheckAllConstraint.Click += new System.EventHandler(this.CheckAllConstraint_Click);
            // 
            // btnUpCnstrnt
            // 
            this.btnUpCnstrnt.Image = global::EAWordImporter.Properties.Resources.arrow_up;
            this.btnUpCnstrnt.Location = new System.Drawing.Point(125, 19);
            this.btnUpCnstrnt.Name = "btnUpCnstrnt";
            this.btnUpCnstrnt.Size = new System.Drawing.Size(21, 23);
            this.btnUpCnstrnt.TabIndex = 17;
            this.btnUpCnstrnt.UseVisualStyleBackColor = true;
            this.btnUpCnstrnt.Click += new System.EventHandler(this.btnUpCnstrnt_Click);
            // 
            // btnDwnCnstrnt
            // 
            this.btnDwnCnstrnt.Image = global::EAWordImporter.Properties.Resources.arrow_down;
            this.btnDwnCnstrnt.Location = new System.Drawing.Point(162, 19);
            this.btnDwnCnstrnt.Name = "btnDwnCnstrnt";
            this.btnDwnCnstrnt.Size = new System.Drawing.Size(21, 23);
            this.btnDwnCnstrnt.TabIndex = 18;
            this.btnDwnCnstrnt.UseVisualStyleBackColor = true;
            this.btnDwnCnstrnt.Click += new System.EventHandler(this.btnDwnCnstrnt_Click);
            // 
            // ConstraintTree
            // 
            this.ConstraintTree.CheckBoxes = true;
            this.ConstraintTree.Location = new System.Drawing.Point(6, 48);
            this.ConstraintTree.Name = "ConstraintTree";
            this.ConstraintTree.ShowLines = false;
            this.ConstraintTree.Size = new System.Drawing.Size(203, 197);
            this.ConstraintTree.TabIndex = 1;
            this.ConstraintTree.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.ConstraintTree_AfterCheck);
            // 
            // UsCsGrpSetting
            // 
            this.UsCsGrpSetting.Controls.Add(this.UsCsManiShtChkBox);
            this.UsCsGrpSetting.Controls.Add(this.UsCsShtCmbBox);
            this.UsCsGrpSetting.Controls.Add(this.UsCsAddSht);
            this.UsCsGrpSetting.Controls.Add(this.label12);
            this.UsCsGrpSetting.Location = new System.Drawing.Point(264, 8);
            this.UsCsGrpSetting.Name = "UsCsGrpSetting";
            this.UsCsGrpSetting.Size = new System.Drawing.Size(214, 109);
            this.UsCsGrpSetting.TabIndex = 26;
            this.UsCsGrpSetting.TabStop = false;
            this.UsCsGrpSetting.Text = "Export Settings";
            // 
            // UsCsManiShtChkBox
            // 
            this.UsCsManiShtChkBox.AutoSize = true;
            this.UsCsManiShtChkBox.BackColor = System.Drawing.Color.White;
            this.UsCsManiShtChkBox.Location = new System.Drawing.Point(15, 20);
            this.UsCsManiShtChkBox.Name = "UsCsManiShtChkBox";
            this.UsCsManiShtChkBox.Size = new System.Drawing.Size(148, 17);
            this.UsCsManiShtChkBox.TabIndex = 17;
            this.UsCsManiShtChkBox.Text = "Export in Main Worksheet";
            this.UsCsManiShtChkBox.UseVisualStyleBackColor = false;
            this.UsCsManiShtChkBox.CheckedChanged += new System.EventHandler(this.UsCsManiShtChkBox_CheckedChanged);
            // 
            // UsCsShtCmbBox
            // 
            this.UsCsShtCmbBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.UsCsShtCmbBox.FormattingEnabled = true;
            this.UsCsShtCmbBox.Location = new System.Drawing.Point(75, 48);
            this.UsCsShtCmbBox.Name = "UsCsShtCmbBox";
            this.UsCsShtCmbBox.Size = new System.Drawing.Size(122, 21);
            this.UsCsShtCmbBox.TabIndex = 13;
            this.UsCsShtCmbBox.SelectedIndexChanged += new System.EventHandler(this.UsCsShtCmbBox_SelectedIndexChanged);
            // 
            // UsCsAddSht
            // 
            this.UsCsAddSht.Location = new System.Drawing.Point(75, 75);
            this.UsCsAddSht.Name = "UsCsAddSht";
            this.UsCsAddSht.Size = new System.Drawing.Size(123, 23);
            this.UsCsAddSht.TabIndex = 20;
            this.UsCsAddSht.Text = "Add Sheet";
            this.UsCsAddSht.UseVisualStyleBackColor = true;
            this.UsCsAddSht.Click += new System.EventHandler(this.UsCsAddSht_Click);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(3, 50);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(66, 13);
            this.label12.TabIndex = 19;
            this.label12.Text = "Sheet Name";
            // 
            // UsCsGrpBox
            // 
            this.UsCsGrpBox.BackColor = System.Drawing.SystemColors.Window;
            this.UsCsGrpBox.Controls.Add(this.CheckAllScenerio);
            this.UsCsGrpBox.Controls.Add(this.button1);
            this.UsCsGrpBox.Controls.Add(this.btnDwnScnro);
            this.UsCsGrpBox.Controls.Add(this.ScenarioTree);
            this.UsCsGrpBox.Location = new System.Drawing.Point(17, 123);
            this.UsCsGrpBox.Name = "UsCsGrpBox";
            this.UsCsGrpBox.Size = new System.Drawing.Size(226, 252);
            this.UsCsGrpBox.TabIndex = 25;
            this.UsCsGrpBox.TabStop = false;
            this.UsCsGrpBox.Text = "Scenario Properties to be exported";
            // 
            // CheckAllScenerio
            // 
            this.CheckAllScenerio.AutoSize = true;
            this.CheckAllScenerio.Location = new System.Drawing.Point(19, 23);
            this.CheckAllScenerio.Margin = new System.Windows.Forms.Padding(2);
            this.CheckAllScenerio.Name = "CheckAllScenerio";
            this.CheckAllScenerio.Size = new System.Drawing.Size(70, 17);
            this.CheckAllScenerio.TabIndex = 19;
            this.CheckAllScenerio.Text = "Select All";
            this.CheckAllScenerio.UseVisualStyleBackColor = true;
            this.CheckAllScenerio.Click += new System.EventHandler(this.CheckAllScenerio_Click);
            // 
            // button1
            // 
            this.button1.Image = global::EAWordImporter.Properties.Resources.arrow_up;
            this.button1.Location = new System.Drawing.Point(122, 19);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(21, 23);
            this.button1.TabIndex = 17;
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.btnUP_scnro);
            // 
            // btnDwnScnro
            // 
            this.btnDwnScnro.Image = global::EAWordImporter.Properties.Resources.arrow_down;
            this.btnDwnScnro.Location = new System.Drawing.Point(159, 19);
            this.btnDwnScnro.Name = "btnDwnScnro";
            this.btnDwnScnro.Size = new System.Drawing.Size(21, 23);
            this.btnDwnScnro.TabIndex = 18;
            this.btnDwnScnro.UseVisualStyleBackColor = true;
            this.btnDwnScnro.Click += new System.EventHandler(this.btnDwnScnro_Click);
            // 
            // ScenarioTree
            // 
            this.ScenarioTree.CheckBoxes = true;
            this.ScenarioTree.HideSelection = false;
            this.ScenarioTree.Indent = 19;
            this.ScenarioTree.Location = new System.Drawing.Point(10, 48);
            this.ScenarioTree.Name = "ScenarioTree";
            this.ScenarioTree.ShowLines = false;
            this.ScenarioTree.Size = new System.Drawing.Size(204, 197);
            this.ScenarioTree.TabIndex = 0;
            this.ScenarioTree.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.ScenarioTree_AfterCheck);
            // 
            // IncldUsCsChkBox
            // 
            this.IncldUsCsChkBox.AutoSize = true;
            this.IncldUsCsChkBox.BackColor = System.Drawing.Color.White;
            this.IncldUsCsChkBox.Location = new System.Drawing.Point(17, 28);
            this.IncldUsCsChkBox.Name = "IncldUsCsChkBox";
            this.IncldUsCsChkBox.Size = new System.Drawing.Size(91, 17);
            this.IncldUsCsChkBox.TabIndex = 24;
            this.IncldUsCsChkBox.Text = "Include Rules";
            this.IncldUsCsChkBox.UseVisualStyleBackColor = false;
            this.IncldUsCsChkBox.CheckedChanged += new System.EventHandler(this.IncldUsCsChkBox_CheckedChanged);
            // 
            // tabConnectorProperties
            // 
            this.tabConnectorProperties.Controls.Add(this.grpConnectorPropertiesColumnsTarget);
            this.tabConnectorProperties.Controls.Add(this.grpConnectorPropertiesSourceColumns);
            this.tabConnectorProperties.Controls.Add(this.grpConnectorPropertiesSettings);
            this.tabConnectorProperties.Controls.Add(this.grpConnectorPropertiesColumns);
            this.tabConnectorProperties.Controls.Add(this.IncludeConnectorPropertiesChkBox);
            this.tabConnectorProperties.Location = new System.Drawing.Point(4, 22);
            this.tabConnectorProperties.Name = "tabConnectorProperties";
            this.tabConnectorProperties.Padding = new System.Windows.Forms.Padding(3);
            this.tabConnectorProperties.Size = new System.Drawing.Size(503, 381);
            this.tabConnectorProperties.TabIndex = 10;
            this.tabConnectorProperties.Text = "Connector Properties";
            this.tabConnectorProperties.UseVisualStyleBackColor = true;
            // 
            // grpConnectorPropertiesColumnsTarget
            // 
            this.grpConnectorPropertiesColumnsTarget.Controls.Add(this.btnTgtDown);
            this.grpConnectorPropertiesColumnsTarget.Controls.Add(this.btnTgtUp);
            this.grpConnectorPropertiesColumnsTarget.Controls.Add(this.TgtPropListchkBox);
            this.grpConnectorPropertiesColumnsTarget.Controls.Add(this.chkAllConnectorPropertiesTarget);
            this.grpConnectorPropertiesColumnsTarget.Location = new System.Drawing.Point(259, 202);
            this.grpConnectorPropertiesColumnsTarget.Name = "grpConnectorPropertiesColumnsTarget";
            this.grpConnectorPropertiesColumnsTarget.Size = new System.Drawing.Size(235, 170);
            this.grpConnectorPropertiesColumnsTarget.TabIndex = 4;
            this.grpConnectorPropertiesColumnsTarget.TabStop = false;
            this.grpConnectorPropertiesColumnsTarget.Text = "Target Properties";
            // 
            // btnTgtDown
            // 
            this.btnTgtDown.Image = global::EAWordImporter.Properties.Resources.arrow_down;
            this.btnTgtDown.Location = new System.Drawing.Point(205, 9);
            this.btnTgtDown.Name = "btnTgtDown";
            this.btnTgtDown.Size = new System.Drawing.Size(21, 23);
            this.btnTgtDown.TabIndex = 3;
            this.btnTgtDown.UseVisualStyleBackColor = true;
            this.btnTgtDown.Click += new System.EventHandler(this.BtnTgtDown_Click);
            // 
            // btnTgtUp
            // 
            this.btnTgtUp.Image = global::EAWordImporter.Properties.Resources.arrow_up;
            this.btnTgtUp.Location = new System.Drawing.Point(178, 9);
            this.btnTgtUp.Name = "btnTgtUp";
            this.btnTgtUp.Size = new System.Drawing.Size(21, 23);
            this.btnTgtUp.TabIndex = 2;
            this.btnTgtUp.UseVisualStyleBackColor = true;
            this.btnTgtUp.Click += new System.EventHandler(this.BtnTgtUp_Click);
            // 
            // TgtPropListchkBox
            // 
            this.TgtPropListchkBox.CheckOnClick = true;
            this.TgtPropListchkBox.FormattingEnabled = true;
            this.TgtPropListchkBox.Location = new System.Drawing.Point(8, 38);
            this.TgtPropListchkBox.Name = "TgtPropListchkBox";
            this.TgtPropListchkBox.Size = new System.Drawing.Size(218, 124);
            this.TgtPropListchkBox.TabIndex = 1;
            this.TgtPropListchkBox.SelectedIndexChanged += new System.EventHandler(this.TgtPropListchkBox_SelectedIndexChanged);
            // 
            // chkAllConnectorPropertiesTarget
            // 
            this.chkAllConnectorPropertiesTarget.AutoSize = true;
            this.chkAllConnectorPropertiesTarget.Location = new System.Drawing.Point(6, 19);
            this.chkAllConnectorPropertiesTarget.Name = "chkAllConnectorPropertiesTarget";
            this.chkAllConnectorPropertiesTarget.Size = new System.Drawing.Size(70, 17);
            this.chkAllConnectorPropertiesTarget.TabIndex = 0;
            this.chkAllConnectorPropertiesTarget.Text = "Select All";
            this.chkAllConnectorPropertiesTarget.UseVisualStyleBackColor = true;
            this.chkAllConnectorPropertiesTarget.Click += new System.EventHandler(this.chkAllConnectorPropertiesTarget_Click);
            // 
            // grpConnectorPropertiesSourceColumns
            // 
            this.grpConnectorPropertiesSourceColumns.Controls.Add(this.btnSrcDown);
            this.grpConnectorPropertiesSourceColumns.Controls.Add(this.btnSrcUp);
            this.grpConnectorPropertiesSourceColumns.Controls.Add(this.SrcPropListchkBox);
            this.grpConnectorPropertiesSourceColumns.Controls.Add(this.chkAllConnectorPropertiesSource);
            this.grpConnectorPropertiesSourceColumns.Location = new System.Drawing.Point(259, 16);
            this.grpConnectorPropertiesSourceColumns.Name = "grpConnectorPropertiesSourceColumns";
            this.grpConnectorPropertiesSourceColumns.Size = new System.Drawing.Size(235, 170);
            this.grpConnectorPropertiesSourceColumns.TabIndex = 3;
            this.grpConnectorPropertiesSourceColumns.TabStop = false;
            this.grpConnectorPropertiesSourceColumns.Text = "Source Properties";
            // 
            // btnSrcDown
            // 
            this.btnSrcDown.Image = global::EAWordImporter.Properties.Resources.arrow_down;
            this.btnSrcDown.Location = new System.Drawing.Point(205, 13);
            this.btnSrcDown.Name = "btnSrcDown";
            this.btnSrcDown.Size = new System.Drawing.Size(21, 23);
            this.btnSrcDown.TabIndex = 3;
            this.btnSrcDown.UseVisualStyleBackColor = true;
            this.btnSrcDown.Click += new System.EventHandler(this.BtnSrcDown_Click);
            // 
            // btnSrcUp
            // 
            this.btnSrcUp.Image = global::EAWordImporter.Properties.Resources.arrow_up;
            this.btnSrcUp.Location = new System.Drawing.Point(178, 13);
            this.btnSrcUp.Name = "btnSrcUp";
            this.btnSrcUp.Size = new System.Drawing.Size(21, 23);
            this.btnSrcUp.TabIndex = 2;
            this.btnSrcUp.UseVisualStyleBackColor = true;
            this.btnSrcUp.Click += new System.EventHandler(this.BtnSrcUp_Click);
            // 
            // SrcPropListchkBox
            // 
            this.SrcPropListchkBox.CheckOnClick = true;
            this.SrcPropListchkBox.FormattingEnabled = true;
            this.SrcPropListchkBox.Location = new System.Drawing.Point(8, 42);
            this.SrcPropListchkBox.Name = "SrcPropListchkBox";
            this.SrcPropListchkBox.Size = new System.Drawing.Size(218, 124);
            this.SrcPropListchkBox.TabIndex = 1;
            this.SrcPropListchkBox.SelectedIndexChanged += new System.EventHandler(this.SrcPropListchkBox_SelectedIndexChanged);
            // 
            // chkAllConnectorPropertiesSource
            // 
            this.chkAllConnectorPropertiesSource.AutoSize = true;
            this.chkAllConnectorPropertiesSource.Location = new System.Drawing.Point(8, 19);
            this.chkAllConnectorPropertiesSource.Name = "chkAllConnectorPropertiesSource";
            this.chkAllConnectorPropertiesSource.Size = new System.Drawing.Size(70, 17);
            this.chkAllConnectorPropertiesSource.TabIndex = 0;
            this.chkAllConnectorPropertiesSource.Text = "Select All";
            this.chkAllConnectorPropertiesSource.UseVisualStyleBackColor = true;
            this.chkAllConnectorPropertiesSource.Click += new System.EventHandler(this.chkAllConnectorPropertiesSource_Click);
            // 
            // grpConnectorPropertiesSettings
            // 
            this.grpConnectorPropertiesSettings.Controls.Add(this.btnConnectorPropertiesAddSheet);
            this.grpConnectorPropertiesSettings.Controls.Add(this.ddlConnectorPropertiesSelectedSheet);
            this.grpConnectorPropertiesSettings.Controls.Add(this.label13);
            this.grpConnectorPropertiesSettings.Location = new System.Drawing.Point(6, 39);
            this.grpConnectorPropertiesSettings.Name = "grpConnectorPropertiesSettings";
            this.grpConnectorPropertiesSettings.Size = new System.Drawing.Size(237, 91);
            this.grpConnectorPropertiesSettings.TabIndex = 2;
            this.grpConnectorPropertiesSettings.TabStop = false;
            this.grpConnectorPropertiesSettings.Text = "Export Settings";
            // 
            // btnConnectorPropertiesAddSheet
            // 
            this.btnConnectorPropertiesAddSheet.Location = new System.Drawing.Point(90, 46);
            this.btnConnectorPropertiesAddSheet.Name = "btnConnectorPropertiesAddSheet";
            this.btnConnectorPropertiesAddSheet.Size = new System.Drawing.Size(121, 23);
            this.btnConnectorPropertiesAddSheet.TabIndex = 2;
            this.btnConnectorPropertiesAddSheet.Text = "Add Sheet";
            this.btnConnectorPropertiesAddSheet.UseVisualStyleBackColor = true;
            this.btnConnectorPropertiesAddSheet.Click += new System.EventHandler(this.btnConnectorPropertiesAddSheet_Click);
            // 
            // ddlConnectorPropertiesSelectedSheet
            // 
            this.ddlConnectorPropertiesSelectedSheet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlConnectorPropertiesSelectedSheet.FormattingEnabled = true;
            this.ddlConnectorPropertiesSelectedSheet.Location = new System.Drawing.Point(90, 19);
            this.ddlConnectorPropertiesSelectedSheet.Name = "ddlConnectorPropertiesSelectedSheet";
            this.ddlConnectorPropertiesSelectedSheet.Size = new System.Drawing.Size(121, 21);
            this.ddlConnectorPropertiesSelectedSheet.TabIndex = 1;
            this.ddlConnectorPropertiesSelectedSheet.SelectedIndexChanged += new System.EventHandler(this.ddlConnectorPropertiesSelectedSheet_SelectedIndexChanged);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(6, 22);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(66, 13);
            this.label13.TabIndex = 0;
            this.label13.Text = "Sheet Name";
            // 
            // grpConnectorPropertiesColumns
            // 
            this.grpConnectorPropertiesColumns.Controls.Add(this.btnConDown);
            this.grpConnectorPropertiesColumns.Controls.Add(this.btnConUp);
            this.grpConnectorPropertiesColumns.Controls.Add(this.btnAddCustomTagConn);
            this.grpConnectorPropertiesColumns.Controls.Add(this.ConnPropListchkBox);
            this.grpConnectorPropertiesColumns.Controls.Add(this.chkAllConnectorProperties);
            this.grpConnectorPropertiesColumns.Location = new System.Drawing.Point(3, 136);
            this.grpConnectorPropertiesColumns.Name = "grpConnectorPropertiesColumns";
            this.grpConnectorPropertiesColumns.Size = new System.Drawing.Size(240, 235);
            this.grpConnectorPropertiesColumns.TabIndex = 1;
            this.grpConnectorPropertiesColumns.TabStop = false;
            this.grpConnectorPropertiesColumns.Text = "Connector Properties ";
            // 
            // btnConDown
            // 
            this.btnConDown.Image = global::EAWordImporter.Properties.Resources.arrow_down;
            this.btnConDown.Location = new System.Drawing.Point(208, 15);
            this.btnConDown.Name = "btnConDown";
            this.btnConDown.Size = new System.Drawing.Size(21, 23);
            this.btnConDown.TabIndex = 4;
            this.btnConDown.UseVisualStyleBackColor = true;
            this.btnConDown.Click += new System.EventHandler(this.BtnConDown_Click);
            // 
            // btnConUp
            // 
            this.btnConUp.Image = global::EAWordImporter.Properties.Resources.arrow_up;
            this.btnConUp.Location = new System.Drawing.Point(183, 15);
            this.btnConUp.Name = "btnConUp";
            this.btnConUp.Size = new System.Drawing.Size(21, 23);
            this.btnConUp.TabIndex = 3;
            this.btnConUp.UseVisualStyleBackColor = true;
            this.btnConUp.Click += new System.EventHandler(this.BtnConUp_Click);
            // 
            // btnAddCustomTagConn
            // 
            this.btnAddCustomTagConn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btnAddCustomTagConn.Location = new System.Drawing.Point(79, 15);
            this.btnAddCustomTagConn.Name = "btnAddCustomTagConn";
            this.btnAddCustomTagConn.Size = new System.Drawing.Size(98, 23);
            this.btnAddCustomTagConn.TabIndex = 2;
            this.btnAddCustomTagConn.Text = "Add CustomTag";
            this.btnAddCustomTagConn.UseVisualStyleBackColor = true;
            this.btnAddCustomTagConn.Click += new System.EventHandler(this.BtnAddCustomTagConn_Click);
            // 
            // ConnPropListchkBox
            // 
            this.ConnPropListchkBox.CheckOnClick = true;
            this.ConnPropListchkBox.FormattingEnabled = true;
            this.ConnPropListchkBox.Location = new System.Drawing.Point(6, 44);
            this.ConnPropListchkBox.Name = "ConnPropListchkBox";
            this.ConnPropListchkBox.Size = new System.Drawing.Size(223, 184);
            this.ConnPropListchkBox.TabIndex = 1;
            this.ConnPropListchkBox.SelectedIndexChanged += new System.EventHandler(this.ConnPropListchkBox_SelectedIndexChanged);
            // 
            // chkAllConnectorProperties
            // 
            this.chkAllConnectorProperties.AutoSize = true;
            this.chkAllConnectorProperties.Location = new System.Drawing.Point(6, 19);
            this.chkAllConnectorProperties.Name = "chkAllConnectorProperties";
            this.chkAllConnectorProperties.Size = new System.Drawing.Size(70, 17);
            this.chkAllConnectorProperties.TabIndex = 0;
            this.chkAllConnectorProperties.Text = "Select All";
            this.chkAllConnectorProperties.UseVisualStyleBackColor = true;
            this.chkAllConnectorProperties.Click += new System.EventHandler(this.chkAllConnectorProperties_Click);
            // 
            // IncludeConnectorPropertiesChkBox
            // 
            this.IncludeConnectorPropertiesChkBox.AutoSize = true;
            this.IncludeConnectorPropertiesChkBox.Location = new System.Drawing.Point(6, 16);
            this.IncludeConnectorPropertiesChkBox.Name = "IncludeConnectorPropertiesChkBox";
            this.IncludeConnectorPropertiesChkBox.Size = new System.Drawing.Size(163, 17);
            this.IncludeConnectorPropertiesChkBox.TabIndex = 0;
            this.IncludeConnectorPropertiesChkBox.Text = "Include Connector Properties";
            this.IncludeConnectorPropertiesChkBox.UseVisualStyleBackColor = true;
            this.IncludeConnectorPropertiesChkBox.CheckedChanged += new System.EventHandler(this.IncludeConnectorPropertiesChkBox_CheckedChanged_1);
            // 
            // btnProfileManager
            // 
            this.btnProfileManager.Location = new System.Drawing.Point(33, 426);
            this.btnProfileManager.Name = "btnProfileManager";
            this.btnProfileManager.Size = new System.Drawing.Size(106, 23);
            this.btnProfileManager.TabIndex = 28;
            this.btnProfileManager.Text = "Profile Manager";
            this.btnProfileManager.UseVisualStyleBackColor = true;
            this.btnProfileManager.Click += new System.EventHandler(this.btnProfileManager_Click);
            // 
            // btnHelp
            // 
            this.btnHelp.Location = new System.Drawing.Point(439, 426);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(75, 23);
            this.btnHelp.TabIndex = 32;
            this.btnHelp.Text = "Help";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(358, 426);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 31;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnSaveTemplate
            // 
            this.btnSaveTemplate.Location = new System.Drawing.Point(150, 426);
            this.btnSaveTemplate.Name = "btnSaveTemplate";
            this.btnSaveTemplate.Size = new System.Drawing.Size(104, 23);
            this.btnSaveTemplate.TabIndex = 29;
            this.btnSaveTemplate.Text = "Save Template";
            this.btnSaveTemplate.UseVisualStyleBackColor = true;
            this.btnSaveTemplate.Click += new System.EventHandler(this.btnSaveTemplate_Click);
            // 
            // btnExport
            // 
            this.btnExport.Location = new System.Drawing.Point(277, 426);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(75, 23);
            this.btnExport.TabIndex = 30;
            this.btnExport.Text = "Export";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // ExportEAtoExcelFormNew
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(536, 456);
            this.Controls.Add(this.btnProfileManager);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnSaveTemplate);
            this.Controls.Add(this.btnExport);
            this.Controls.Add(this.tabControl1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExportEAtoExcelFormNew";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Export EA to Excel Form";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ExportEAtoExcelFormNew_FormClosing);
            this.Load += new System.EventHandler(this.ExportEAtoExcelFormNew_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ExportEAtoExcelFormNew_KeyDown);
            this.tabControl1.ResumeLayout(false);
            this.tabHome.ResumeLayout(false);
            this.tabHome.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.tabElemets.ResumeLayout(false);
            this.GrpElementStereotypeFiltering.ResumeLayout(false);
            this.GrpElementStereotypeFiltering.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.grpElementSettings.ResumeLayout(false);
            this.grpElementSettings.PerformLayout();
            this.tabAttributes.ResumeLayout(false);
            this.tabAttributes.PerformLayout();
            this.grpAttSettings.ResumeLayout(false);
            this.grpAttSettings.PerformLayout();
            this.grpAttColumns.ResumeLayout(false);
            this.grpAttColumns.PerformLayout();
            this.tabMethod.ResumeLayout(false);
            this.tabMethod.PerformLayout();
            this.grpOpSettings.ResumeLayout(false);
            this.grpOpSettings.PerformLayout();
            this.grpOpColumns.ResumeLayout(false);
            this.grpOpColumns.PerformLayout();
            this.tabTestScript.ResumeLayout(false);
            this.tabTestScript.PerformLayout();
            this.grpTcSettings.ResumeLayout(false);
            this.grpTcSettings.PerformLayout();
            this.grpTcColumns.ResumeLayout(false);
            this.grpTcColumns.PerformLayout();
            this.tabGlossary.ResumeLayout(false);
            this.tabGlossary.PerformLayout();
            this.grpGloSettings.ResumeLayout(false);
            this.grpGloSettings.PerformLayout();
            this.grpGloColumns.ResumeLayout(false);
            this.grpGloColumns.PerformLayout();
            this.tabDiagramtype.ResumeLayout(false);
            this.grpDiagSettings.ResumeLayout(false);
            this.grpDiagSettings.PerformLayout();
            this.tabConnectorColumn.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.TabUseCase.ResumeLayout(false);
            this.TabUseCase.PerformLayout();
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            this.UsCsGrpSetting.ResumeLayout(false);
            this.UsCsGrpSetting.PerformLayout();
            this.UsCsGrpBox.ResumeLayout(false);
            this.UsCsGrpBox.PerformLayout();
            this.tabConnectorProperties.ResumeLayout(false);
            this.tabConnectorProperties.PerformLayout();
            this.grpConnectorPropertiesColumnsTarget.ResumeLayout(false);
            this.grpConnectorPropertiesColumnsTarget.PerformLayout();
            this.grpConnectorPropertiesSourceColumns.ResumeLayout(false);
            this.grpConnectorPropertiesSourceColumns.PerformLayout();
            this.grpConnectorPropertiesSettings.ResumeLayout(false);
            this.grpConnectorPropertiesSettings.PerformLayout();
            this.grpConnectorPropertiesColumns.ResumeLayout(false);
            this.grpConnectorPropertiesColumns.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
