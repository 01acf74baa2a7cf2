namespace EAWIExcel
{
    /// <summary>
    /// The ribbon's designer part: its tab, groups and controls, each existing handler wired to its
    /// control. Labels that depend on the language are set by SetLanguageDefaults on Load.
    /// </summary>
    partial class EAWIExcelRIbbon : Microsoft.Office.Tools.Ribbon.RibbonBase
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabEAWI = this.Factory.CreateRibbonTab();
            this.group1 = this.Factory.CreateRibbonGroup();
            this.box1 = this.Factory.CreateRibbonBox();
            this.LblFeature = this.Factory.CreateRibbonLabel();
            this.SwitchExcelFunctionality = this.Factory.CreateRibbonComboBox();
            this.box2 = this.Factory.CreateRibbonBox();
            this.LblModel = this.Factory.CreateRibbonLabel();
            this.ModelNameTextBox = this.Factory.CreateRibbonEditBox();
            this.OpenRepositoryBtn = this.Factory.CreateRibbonMenu();
            this.btnCHooseModelPath = this.Factory.CreateRibbonButton();
            this.btnCOnnectToServe = this.Factory.CreateRibbonButton();
            this.CloudConnection = this.Factory.CreateRibbonButton();
            this.EAFunction = this.Factory.CreateRibbonLabel();
            this.box3 = this.Factory.CreateRibbonBox();
            this.SelectEAPackage = this.Factory.CreateRibbonEditBox();
            this.SelectPackage = this.Factory.CreateRibbonButton();
            this.selectDiag = this.Factory.CreateRibbonButton();
            this.BtnSync = this.Factory.CreateRibbonButton();
            this.BtnRefresh = this.Factory.CreateRibbonButton();
            this.chkImportLogFile = this.Factory.CreateRibbonCheckBox();
            this.skpPreview = this.Factory.CreateRibbonCheckBox();
            this.EnableRequirement = this.Factory.CreateRibbonCheckBox();
            this.group2 = this.Factory.CreateRibbonGroup();
            this.label1 = this.Factory.CreateRibbonLabel();
            this.ProfileComboBox = this.Factory.CreateRibbonDropDown();
            this.lblProfName = this.Factory.CreateRibbonLabel();
            this.PackageNameTextBox = this.Factory.CreateRibbonEditBox();
            this.chkPreserveHierarchy = this.Factory.CreateRibbonCheckBox();
            this.CheckBoxDiagramNeeded = this.Factory.CreateRibbonCheckBox();
            this.chkEnableSync = this.Factory.CreateRibbonCheckBox();
            this.chkLogFile = this.Factory.CreateRibbonCheckBox();
            this.btnPreview = this.Factory.CreateRibbonButton();
            this.group3 = this.Factory.CreateRibbonGroup();
            this.btnAddProfile = this.Factory.CreateRibbonButton();
            this.btnProfileManager = this.Factory.CreateRibbonButton();
            this.group4 = this.Factory.CreateRibbonGroup();
            this.btnAbout = this.Factory.CreateRibbonButton();
            this.btnHelp = this.Factory.CreateRibbonButton();
            this.tabEAWI.SuspendLayout();
            this.group1.SuspendLayout();
            this.box1.SuspendLayout();
            this.box2.SuspendLayout();
            this.box3.SuspendLayout();
            this.group2.SuspendLayout();
            this.group3.SuspendLayout();
            this.group4.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabEAWI
            // 
            this.tabEAWI.Groups.Add(this.group1);
            this.tabEAWI.Groups.Add(this.group2);
            this.tabEAWI.Groups.Add(this.group3);
            this.tabEAWI.Groups.Add(this.group4);
            this.tabEAWI.Label = EAWordImporter.Session.ProductName;
            this.tabEAWI.Name = "tabEAWI";
            // 
            // group1
            // 
            this.group1.Items.Add(this.box1);
            this.group1.Items.Add(this.box2);
            this.group1.Items.Add(this.EAFunction);
            this.group1.Items.Add(this.box3);
            this.group1.Items.Add(this.BtnSync);
            this.group1.Items.Add(this.BtnRefresh);
            this.group1.Items.Add(this.chkImportLogFile);
            this.group1.Items.Add(this.skpPreview);
            this.group1.Items.Add(this.EnableRequirement);
            this.group1.Name = "group1";
            // 
            // box1
            // 
            this.box1.Items.Add(this.LblFeature);
            this.box1.Items.Add(this.SwitchExcelFunctionality);
            this.box1.Name = "box1";
            // 
            // LblFeature
            // 
            this.LblFeature.Name = "LblFeature";
            // 
            // SwitchExcelFunctionality
            // 
            this.SwitchExcelFunctionality.SizeString = "qqqqqqqqqqqqqqqqqqqqqq";
            this.SwitchExcelFunctionality.Name = "SwitchExcelFunctionality";
            this.SwitchExcelFunctionality.TextChanged += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.SwitchExcelFunctionality_TextChanged);
            // 
            // box2
            // 
            this.box2.Items.Add(this.LblModel);
            this.box2.Items.Add(this.ModelNameTextBox);
            this.box2.Items.Add(this.OpenRepositoryBtn);
            this.box2.Name = "box2";
            // 
            // LblModel
            // 
            this.LblModel.Name = "LblModel";
            // 
            // ModelNameTextBox
            // 
            this.ModelNameTextBox.Enabled = false;
            this.ModelNameTextBox.SizeString = "qqqqqqqqqqxxxxxxxxx";
            this.ModelNameTextBox.Name = "ModelNameTextBox";
            // 
            // OpenRepositoryBtn
            // 
            this.OpenRepositoryBtn.Items.Add(this.btnCHooseModelPath);
            this.OpenRepositoryBtn.Items.Add(this.btnCOnnectToServe);
            this.OpenRepositoryBtn.Items.Add(this.CloudConnection);
            this.OpenRepositoryBtn.Label = "Open";
            this.OpenRepositoryBtn.Name = "OpenRepositoryBtn";
            // 
            // btnCHooseModelPath
            // 
            this.btnCHooseModelPath.Label = "&Local Project";
            this.btnCHooseModelPath.Name = "btnCHooseModelPath";
            this.btnCHooseModelPath.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.BtnCHooseModelPath_Click);
            // 
            // btnCOnnectToServe
            // 
            this.btnCOnnectToServe.Label = "&Server Connection";
            this.btnCOnnectToServe.Name = "btnCOnnectToServe";
            this.btnCOnnectToServe.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.BtnCOnnectToServe_Click);
            // 
            // CloudConnection
            // 
            this.CloudConnection.Label = "&Cloud Connection";
            this.CloudConnection.Name = "CloudConnection";
            this.CloudConnection.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.CloudConnection_Click);
            // 
            // EAFunction
            // 
            this.EAFunction.Name = "EAFunction";
            // 
            // box3
            // 
            this.box3.Items.Add(this.SelectEAPackage);
            this.box3.Items.Add(this.SelectPackage);
            this.box3.Items.Add(this.selectDiag);
            this.box3.Name = "box3";
            // 
            // SelectEAPackage
            // 
            this.SelectEAPackage.Enabled = false;
            this.SelectEAPackage.SizeString = "qqqqqqqqqqxxxxxxxxx";
            this.SelectEAPackage.Name = "SelectEAPackage";
            // 
            // SelectPackage
            // 
            this.SelectPackage.Label = "...";
            this.SelectPackage.Name = "SelectPackage";
            this.SelectPackage.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.SelectPackage_Click);
            // 
            // selectDiag
            // 
            this.selectDiag.Label = "...";
            this.selectDiag.Name = "selectDiag";
            this.selectDiag.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.selectDiag_Click);
            // 
            // BtnSync
            // 
            this.BtnSync.Name = "BtnSync";
            this.BtnSync.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.BtnSync_Click);
            // 
            // BtnRefresh
            // 
            this.BtnRefresh.Name = "BtnRefresh";
            this.BtnRefresh.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.BtnRefresh_Click);
            // 
            // chkImportLogFile
            // 
            this.chkImportLogFile.Name = "chkImportLogFile";
            this.chkImportLogFile.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.ChkImportLogFile_Click);
            // 
            // skpPreview
            // 
            this.skpPreview.Name = "skpPreview";
            // 
            // EnableRequirement
            // 
            this.EnableRequirement.Visible = false;
            this.EnableRequirement.Name = "EnableRequirement";
            // 
            // group2
            // 
            this.group2.Items.Add(this.label1);
            this.group2.Items.Add(this.ProfileComboBox);
            this.group2.Items.Add(this.lblProfName);
            this.group2.Items.Add(this.PackageNameTextBox);
            this.group2.Items.Add(this.chkPreserveHierarchy);
            this.group2.Items.Add(this.CheckBoxDiagramNeeded);
            this.group2.Items.Add(this.chkEnableSync);
            this.group2.Items.Add(this.chkLogFile);
            this.group2.Items.Add(this.btnPreview);
            this.group2.Name = "group2";
            // 
            // label1
            // 
            this.label1.Name = "label1";
            // 
            // ProfileComboBox
            // 
            this.ProfileComboBox.Name = "ProfileComboBox";
            this.ProfileComboBox.SelectionChanged += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.ProfileComboBox_SelectionChanged_1);
            // 
            // lblProfName
            // 
            this.lblProfName.Name = "lblProfName";
            // 
            // PackageNameTextBox
            // 
            this.PackageNameTextBox.SizeString = "qqqqqqqqqqqqqqqqqq";
            this.PackageNameTextBox.Name = "PackageNameTextBox";
            // 
            // chkPreserveHierarchy
            // 
            this.chkPreserveHierarchy.Name = "chkPreserveHierarchy";
            // 
            // CheckBoxDiagramNeeded
            // 
            this.CheckBoxDiagramNeeded.Name = "CheckBoxDiagramNeeded";
            // 
            // chkEnableSync
            // 
            this.chkEnableSync.Name = "chkEnableSync";
            this.chkEnableSync.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.ChkEnableSync_Click);
            // 
            // chkLogFile
            // 
            this.chkLogFile.Name = "chkLogFile";
            this.chkLogFile.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.ChkLogFile_Click);
            // 
            // btnPreview
            // 
            this.btnPreview.Name = "btnPreview";
            this.btnPreview.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.BtnPreview_Click);
            // 
            // group3
            // 
            this.group3.Items.Add(this.btnAddProfile);
            this.group3.Items.Add(this.btnProfileManager);
            this.group3.Name = "group3";
            // 
            // btnAddProfile
            // 
            this.btnAddProfile.Name = "btnAddProfile";
            this.btnAddProfile.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.BtnAddProfile_Click);
            // 
            // btnProfileManager
            // 
            this.btnProfileManager.Name = "btnProfileManager";
            this.btnProfileManager.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.BtnProfileManager_Click);
            // 
            // group4
            // 
            this.group4.Items.Add(this.btnAbout);
            this.group4.Items.Add(this.btnHelp);
            this.group4.Name = "group4";
            // 
            // btnAbout
            // 
            this.btnAbout.Name = "btnAbout";
            this.btnAbout.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.BtnAbout_Click);
            // 
            // btnHelp
            // 
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.BtnHelp_Click);
            // 
            // EAWIExcelRIbbon
            // 
            this.Name = "EAWIExcelRIbbon";
            this.RibbonType = "Microsoft.Excel.Workbook";
            this.Tabs.Add(this.tabEAWI);
            this.Close += new System.EventHandler(this.EAWIExcelRIbbon_Close);
            this.Load += new Microsoft.Office.Tools.Ribbon.RibbonUIEventHandler(this.EAWIExcelRIbbon_Load);
            this.tabEAWI.ResumeLayout(false);
            this.tabEAWI.PerformLayout();
            this.group1.ResumeLayout(false);
            this.group1.PerformLayout();
            this.box1.ResumeLayout(false);
            this.box1.PerformLayout();
            this.box2.ResumeLayout(false);
            this.box2.PerformLayout();
            this.box3.ResumeLayout(false);
            this.box3.PerformLayout();
            this.group2.ResumeLayout(false);
            this.group2.PerformLayout();
            this.group3.ResumeLayout(false);
            this.group3.PerformLayout();
            this.group4.ResumeLayout(false);
            this.group4.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        internal Microsoft.Office.Tools.Ribbon.RibbonTab tabEAWI;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup group1;
        internal Microsoft.Office.Tools.Ribbon.RibbonBox box1;
        internal Microsoft.Office.Tools.Ribbon.RibbonLabel LblFeature;
        internal Microsoft.Office.Tools.Ribbon.RibbonComboBox SwitchExcelFunctionality;
        internal Microsoft.Office.Tools.Ribbon.RibbonBox box2;
        internal Microsoft.Office.Tools.Ribbon.RibbonLabel LblModel;
        internal Microsoft.Office.Tools.Ribbon.RibbonEditBox ModelNameTextBox;
        internal Microsoft.Office.Tools.Ribbon.RibbonMenu OpenRepositoryBtn;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnCHooseModelPath;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnCOnnectToServe;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton CloudConnection;
        internal Microsoft.Office.Tools.Ribbon.RibbonLabel EAFunction;
        internal Microsoft.Office.Tools.Ribbon.RibbonBox box3;
        internal Microsoft.Office.Tools.Ribbon.RibbonEditBox SelectEAPackage;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton SelectPackage;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton selectDiag;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton BtnSync;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton BtnRefresh;
        internal Microsoft.Office.Tools.Ribbon.RibbonCheckBox chkImportLogFile;
        internal Microsoft.Office.Tools.Ribbon.RibbonCheckBox skpPreview;
        internal Microsoft.Office.Tools.Ribbon.RibbonCheckBox EnableRequirement;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup group2;
        internal Microsoft.Office.Tools.Ribbon.RibbonLabel label1;
        internal Microsoft.Office.Tools.Ribbon.RibbonDropDown ProfileComboBox;
        internal Microsoft.Office.Tools.Ribbon.RibbonLabel lblProfName;
        internal Microsoft.Office.Tools.Ribbon.RibbonEditBox PackageNameTextBox;
        internal Microsoft.Office.Tools.Ribbon.RibbonCheckBox chkPreserveHierarchy;
        internal Microsoft.Office.Tools.Ribbon.RibbonCheckBox CheckBoxDiagramNeeded;
        internal Microsoft.Office.Tools.Ribbon.RibbonCheckBox chkEnableSync;
        internal Microsoft.Office.Tools.Ribbon.RibbonCheckBox chkLogFile;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnPreview;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup group3;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnAddProfile;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnProfileManager;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup group4;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnAbout;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnHelp;
    }
}
