/*
 * Ribbon handlers connect Excel to an EA repository in one of two ways: through a database
 * connection built in the Data Links dialog, or through a local project file. Both ways end in
 * ToOpenConnection, which opens the repository, enables the ribbon controls for the current mode
 * in SwitchExcelFunctionality and shows the connection text as the model name. Before a new
 * repository is opened, the one held in Session.Repository is closed, exited and set to null. The
 * other handlers show the preview, about, help and profile forms and reload the profile list.
 * ProcessCredentialSheet attaches change and selection handlers to a worksheet whose name suffix
 * is listed in the credentials sheet. State is shared through static fields of the ribbon and
 * through Session.
 */
namespace EAWIExcel
{
    using EA;
    using EAWordImporter;
    using Microsoft.Office.Interop.Excel;
    using Microsoft.Office.Tools.Ribbon;
    using MSDASC;
    using System;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using Excel = Microsoft.Office.Interop.Excel;

    public partial class EAWIExcelRIbbon : RibbonBase
    {

        #region "Process Credentials worksheet"

        /// <summary>
        /// Process Credentials Worksheet
        /// </summary>
        /// <param name="sheet">  New Worksheets added to active worksheet </param>
        static void ProcessCredentialSheet(Worksheet sheet, bool isopenwb)
        {
            // Any exception below is logged and swallowed, so the caller gets no error for a sheet
            // that fails part way.
            try
            {

                // The sheet is only handled when the credentials sheet exists and cell C3 (row 3,
                // column 3) holds the id list; otherwise the method does nothing.
                if (CredentialsSheet != null && !string.IsNullOrEmpty(CredentialsSheet.Cells[3, 3].Value))
                {
                    string listedIds = CredentialsSheet.Cells[3, 3].Value;
                    // The id is the text after the last underscore in the sheet name: Flow_12
                    // gives 12, and a name with no underscore gives the whole name.
                    var lastPart = sheet.Name.Split('_').LastOrDefault();

                    // This is a substring test on the raw text of C3, so with C3 holding 12,34 the
                    // sheet Flow_12 matches.
                    if (listedIds.Contains(lastPart.ToString()))
                    {

                        xlBpmnWorksheet = null;
                        xlBpmnWorksheet = sheet;
                        // When called while a workbook is being opened, the sheet's content and
                        // formatting are cleared before its handlers are attached.
                        if (isopenwb == true)
                        {
                            xlBpmnWorksheet.Cells.Clear();
                        }
                        // Both delegate fields are set to null; the sheet gets its own handlers below.
                        EventDel_BPMNCellsChange = null;
                        EventBPMNSelectionChange = null;
                        // Event_unsubscribe runs after the two delegate fields are nulled and
                        // before the new handlers are added.
                        Event_unsubscribe();
                        // Each matched sheet appends its name to CommonUtilities.diagList, with no
                        // check for a name already in the list.
                        CommonUtilities.diagList.Add(new CommonUtilities.diaglists { diagName = sheet.Name });

                        xlBpmnWorksheet.Change += new Excel.DocEvents_ChangeEventHandler(BPMNWorksheet_Change);

                        xlBpmnWorksheet.SelectionChange += new Excel.DocEvents_SelectionChangeEventHandler(Worksheet_BPMNSelection);


                        // Only outside workbook opening does bpmnindex count matched sheets. The
                        // first sheet counted, at index 0, becomes currentsheetName.
                        if (isopenwb == false)
                        {
                            if (bpmnindex == 0)
                            {
                                currentsheetName = xlBpmnWorksheet.Name;

                            }

                            bpmnindex++;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);

            }
        }

        #endregion

        #region "Set Language Defaults"
        /// <summary>
        /// To Set Language default
        /// </summary>
        private void SetLanguageDefaults()
        {
            // Each label is looked up by key from LanguageUtilities. If a lookup throws, the
            // labels after it keep their old text and the error is only logged.
            try
            {
                this.label1.Label = LanguageUtilities.GetStringValue("RIBBON_PROFILE_LABEL");
                this.PackageNameTextBox.Label = LanguageUtilities.GetStringValue("PACKAGE_NAME");
                this.btnAbout.Label = LanguageUtilities.GetStringValue("ABOUT");
                this.btnAddProfile.Label = LanguageUtilities.GetStringValue("ADD_PROFILE");
                this.btnPreview.Label = LanguageUtilities.GetStringValue("PREVIEW");
                this.btnProfileManager.Label = LanguageUtilities.GetStringValue("PROFILE_MANAGER");
                this.btnHelp.Label = LanguageUtilities.GetStringValue("HELP");
                this.LblFeature.Label = LanguageUtilities.GetStringValue("FEATURELABEL");
                this.LblModel.Label = LanguageUtilities.GetStringValue("MODELLABEL");
                this.group1.Label = LanguageUtilities.GetStringValue("RIBBON_SELECTION_GROUPBOX");
                this.group2.Label = LanguageUtilities.GetStringValue("RIBBON_PREIVEWANDEXPORT_GROUPBOX");
                this.group3.Label = LanguageUtilities.GetStringValue("RIBBON_PROFILE_MANAGEMENT_GROUPBOX");
                this.chkPreserveHierarchy.Label = LanguageUtilities.GetStringValue("CHECKBOX_CONFIGURE_HIERARCHY");
                this.chkEnableSync.Label = LanguageUtilities.GetStringValue("CHECKBOX_ENABLESYNC");
                this.CheckBoxDiagramNeeded.Label = LanguageUtilities.GetStringValue("CHECKBOX_DIAGRAM_FOR_EACHPACKAGE");
                BtnSync.Label = LanguageUtilities.GetStringValue("SYNC_SYSML_REQUIREMENT");
                BtnRefresh.Label = LanguageUtilities.GetStringValue("REFRESH_SYSML_REQUIREMENT");
                SelectEAPackage.Label = LanguageUtilities.GetStringValue("SELECT_SYSMLPACKAGE");
                chkLogFile.Label = LanguageUtilities.GetStringValue("SELECT_WRITELOG");
                // Both log check boxes show the same SELECT_WRITELOG text.
                chkImportLogFile.Label = LanguageUtilities.GetStringValue("SELECT_WRITELOG");
                EnableRequirement.Label = LanguageUtilities.GetStringValue("ENABLE_SYSML_REQUIREMENT");
                skpPreview.Label = LanguageUtilities.GetStringValue("SELECT_SKIP_PREVIEW");


            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }
        #endregion

        #region "Connect to SqlSever or Oracle"
        /// <summary>
        /// Event triggered when Connect to Server Button is clicked
        /// </summary>
        private void BtnCOnnectToServe_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                // Set cursor as hourglass
                Cursor.Current = Cursors.WaitCursor;
                // Without a valid license nothing is opened; the user sees a license message and
                // the failure is logged.
                if (EAWI.ValidLicense())
                {
                    //check if excel file is opened
                    Microsoft.Office.Interop.Excel.Workbook activeWorkbook = Globals.ThisAddIn.Application.ActiveWorkbook as Microsoft.Office.Interop.Excel.Workbook;

                    // With no active workbook the click does nothing beyond the cursor change.
                    if (activeWorkbook != null)
                    {
                        // The export mode needs a saved workbook (a non-empty Path). The SysML
                        // requirement and BPMN modes continue even for an unsaved workbook.
                        if (activeWorkbook.Path != "" || SwitchExcelFunctionality.Text == CommonUtilities.SysMLReqtManager || SwitchExcelFunctionality.Text == CommonUtilities.BPMNVisualizer)
                        {

                            // The Data Links object shows the connection dialog, and the
                            // connection object created here is replaced by the result of
                            // PromptNew just below.
                            DataLinks lDataLinks = new DataLinks();
                            ADODB.Connection lConnection = new ADODB.Connection();

                            lConnection = (ADODB.Connection)lDataLinks.PromptNew();//Get the connection

                            // A null result from PromptNew ends the click without touching the
                            // current repository.
                            if (lConnection != null)
                            {
                                string sConn = lConnection.ConnectionString;

                                // Dirty Fix to ensure that connection to repository is trashed when reading a new repository
                                if (Session.Repository != null)
                                {
                                    // The current repository is closed and exited before another
                                    // is opened. The collection calls after this block let the
                                    // runtime release its COM objects.
                                    Session.Repository.CloseFile();
                                    Session.Repository.CloseAddins();
                                    Session.Repository.Exit();
                                    Session.Repository = null;
                                }
                                GC.Collect();
                                GC.WaitForPendingFinalizers();


                                string connectionString = "";
                                // ToIdentifyServerType returns a database type index and fills
                                // connectionString by ref; -1 means the server type was not
                                // recognized and leads to the failure message.
                                int dbIndex = EAWI.ToIdentifyServerType(sConn, ref connectionString);

                                // Index 3 sets isOracle, which this method never sets back to
                                // false.
                                if (dbIndex == 3)
                                {
                                    isOracle = true;
                                }
                                if (dbIndex != -1)
                                {
                                    // The trailing semicolon keeps LazyLoad a separate key. For a
                                    // returned string Data Source=X with index 3, the text passed
                                    // on is DBType=3;Connect=Data Source=X;LazyLoad=1;.
                                    if (!connectionString.EndsWith(";"))
                                    {
                                        connectionString = connectionString + ";";
                                    }
                                    //Opening connection to EA Repository
                                    ToOpenConnection("DBType=" + dbIndex + ";Connect=" + connectionString + "LazyLoad=1" + ";");
                                }
                                else
                                {
                                    MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_CONNECTION_FAILED"), Session.ProductName);
                                    ErrorLogs.ImportLog("Server Model not Connected");
                                }
                            }
                        }
                        else
                        {
                            MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_SAVE_DOCUMENT"), Session.ProductName);
                        }
                    }
                }
                else
                {
                    MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_INVALID_LICENSE"), Session.ProductName);
                    ErrorLogs.ImportLog("Verification of Licence is unsuccessful");
                }
                // Set cursor as default arrow
                Cursor.Current = Cursors.Default;
            }
            catch (Exception ex)
            {
                // Set cursor as default arrow
                Cursor.Current = Cursors.Default;
                // The cursor is reset and the error is logged; no message box is shown here.
                ErrorLogs.LogException(ex);
            }
        }

        #endregion

        #region "connect to Local EA Model path click"
        /// <summary>
        /// Lets the user pick a local EA project file and opens it through ToOpenConnection. It
        /// uses the same license, workbook and saved-path checks as the server connection.
        /// </summary>
        private void BtnCHooseModelPath_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                ErrorLogs.ImportLog("Local Connection Started --> BtnCHooseModelPath_Click");
                // Set cursor as hourglass
                Cursor.Current = Cursors.WaitCursor;
                if (EAWI.ValidLicense() == true)
                {

                    //check if excel file is opened
                    Microsoft.Office.Interop.Excel.Workbook activeWorkbook = Globals.ThisAddIn.Application.ActiveWorkbook as Microsoft.Office.Interop.Excel.Workbook;

                    if (activeWorkbook != null)
                    {
                        if (activeWorkbook.Path != "" || SwitchExcelFunctionality.Text == CommonUtilities.SysMLReqtManager || SwitchExcelFunctionality.Text == CommonUtilities.BPMNVisualizer)
                        {
                            // openfileDialog showing only EA projects(All extensions like .eap,.eapx,.qea,.qeax,.feap)
                            OpenFileDialog openfileDialog = new OpenFileDialog
                            {
                                Title = "Select EA file",
                                Filter = "Enterprise Architect Projects (*.eap,*.eapx,*.qea,*.qeax,*.feap,*.eadb)|*.eap;*.eapx;*.qea;*.qeax;*.feap;*.eadb"
                            };
                            // Cancelling the dialog keeps the current repository open and only
                            // writes a log line.
                            if (openfileDialog.ShowDialog() == DialogResult.OK)
                            {
                                // Dirty Fix to ensure that connection to repository is trashed when reading a new repository
                                if (Session.Repository != null)
                                {
                                    Session.Repository.CloseFile();
                                    Session.Repository.CloseAddins();
                                    Session.Repository.Exit();
                                    Session.Repository = null;
                                }
                                GC.Collect();
                                GC.WaitForPendingFinalizers();

                                //Opening connection to EA Repository
                                ToOpenConnection(openfileDialog.FileName.ToString());
                            }
                            else
                            {
                                ErrorLogs.ImportLog("Local Model not Connected");
                            }
                            // These controls are enabled after the dialog whether or not a file
                            // was chosen or the connection succeeded; selectDiag is only enabled
                            // when it is visible.
                            SelectPackage.Enabled = true;
                            BtnRefresh.Enabled = true;
                            if (selectDiag.Visible == true)
                            {
                                selectDiag.Enabled = true;
                            }
                            BtnSync.Enabled = true;
                        }
                        else
                        {
                            MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_SAVE_DOCUMENT"), Session.ProductName);
                        }
                    }
                }
                else
                {
                    MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_INVALID_LICENSE"), Session.ProductName);
                    ErrorLogs.ImportLog("Verification of Licence is unsuccessful");
                }
                // Set cursor as default arrow
                Cursor.Current = Cursors.Default;
            }
            catch (Exception ex)
            {
                // Set cursor as default arrow
                Cursor.Current = Cursors.Default;
                ErrorLogs.LogException(ex);
            }
        }

        #endregion

        #region "Preview Button Click"
        /// <summary>
        /// Calls preview form on button click
        /// </summary>
        private void BtnPreview_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                // Connector definitions, the connector flag and the parent GUID in Session are
                // reset before each preview, and the sync choice is copied from the check box.
                Session.dtconnectorDefnition = new DataTable();
                Session.isContainconnectors = false;
                Session.excelParentGuid = "";
                Session.enableSync = this.chkEnableSync.Checked;

                // With sync on and no backup path, only a warning is shown; the preview still goes
                // on.
                if (chkEnableSync.Checked == true && Session.syncFilePath == "")
                {
                    MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_BACKUP_PATH"), Session.ProductName);
                }
                // The active sheet name and the Excel import type are recorded before validation,
                // so they are set even when validation fails.
                Session.activeexcelSheetName = ((Worksheet)Globals.ThisAddIn.Application.ActiveWorkbook.ActiveSheet).Name;
                Session.currentImport = EAWordImporter.Globals.ImportType.EXCEL;
                EAWordImporter.Globals.IsExcel = true;
                // The preview form opens only when ValidateBeforeImport passes. The diagram and
                // hierarchy choices are stored in Session first and the form is shown modally.
                if (ValidateBeforeImport())
                {
                    Session.AddDIagramForPackage = CheckBoxDiagramNeeded.Checked;
                    Session.preserveHierarchy = chkPreserveHierarchy.Checked;
                    PreviewForm formView = new PreviewForm(this.ModelNameTextBox.Text, this.PackageNameTextBox.Text, this.ProfileComboBox.SelectedItem.Label, DocumentPath, false, Session.AddDIagramForPackage);
                    formView.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        #endregion

        #region "About Button Click"
        private void BtnAbout_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                bool licenceAcquired = false;
                // An open session repository is reused. Otherwise a temporary repository is
                // created with its dialogs suppressed, and licenceAcquired marks that it must be
                // exited afterwards.
                EA.Repository tempRepository = (Session.Repository != null) ? Session.Repository : new EA.Repository();

                if (Session.Repository == null)
                {
                    tempRepository.SuppressEADialogs = true;
                    licenceAcquired = true;
                }

                EAWI.ShowAbout(EAWI.CheckLicense(tempRepository));
                // Only the temporary repository is exited, followed by a collection to release it;
                // the session repository stays open.
                if (licenceAcquired)
                {
                    tempRepository.Exit();
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        #endregion

        #region "Help Button Click"
        /// <summary>
        /// To open help document
        /// </summary>
        private void BtnHelp_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                // The help anchor depends on the current mode; mode text that matches none of the
                // three opens no help.
                if (SwitchExcelFunctionality.Text.Equals(CommonUtilities.ExportToEA))
                {
                    EAWI.DoHelp("index.html#ExcelPluginControls");
                }
                else if (SwitchExcelFunctionality.Text.Equals(CommonUtilities.SysMLReqtManager))
                {
                    EAWI.DoHelp("index.html#EnterpriseArchitectLinkforMSExcelControls");
                }
                else if (SwitchExcelFunctionality.Text.Equals(CommonUtilities.BPMNVisualizer))
                {
                    EAWI.DoHelp("index.html#Excel_BPMN_Visualizer");
                }
            }
            catch (Exception ex)
            {
                // A failure to open help is logged and reported to the user.
                ErrorLogs.LogException(ex);
                MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_UNABLE_TO_OPEN_HELP"), Session.ProductName);
            }
        }

        #endregion

        #region "Add Profile Button Click"
        private void BtnAddProfile_Click(object sender, RibbonControlEventArgs e)
        {
            // A non-empty model name, set by ToOpenConnection on success, is required before a
            // profile can be created. The profile list is reloaded after the form closes.
            if (this.ModelNameTextBox.Text != "")
            {
                using (ExcelCreateProfileForm frmCreateProfileForm = new ExcelCreateProfileForm())
                {
                    frmCreateProfileForm.ShowDialog();
                    ToLoadProfileList();
                }
            }
            else
            {
                MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_TO_SELECT_MODEL"), Session.ProductName);
            }
        }

        #endregion

        #region "Profile Manager button Click"
        /// <summary>
        ///  To open the Profile Mananger form
        /// </summary>
        private void BtnProfileManager_Click(object sender, RibbonControlEventArgs e)
        {
            // The profile list on the ribbon is reloaded after the manager form closes, so edits
            // made in the form show up on the ribbon.
            using (ExcelProfileManagerForm frmExcelProfileManager = new ExcelProfileManagerForm())
            {
                frmExcelProfileManager.ShowDialog();
                //Load profile in ribboncontrol
                ToLoadProfileList();

            }
        }

        #endregion

        #region ToOpenConnection
        /// <summary>
        /// To Open Connection using connectiion string(for LocalModel and Server Model)
        /// </summary>
        /// <param name="conn"></param>
        public void ToOpenConnection(string conn)
        {
            try
            {
                // A non-modal alert is shown while the repository opens and is closed in both
                // result branches below.
                AlertMessages alertForm = new AlertMessages(LanguageUtilities.GetStringValue("ALERT_MESSAGE_DIALOG_OPENING_EA_MODEL"), null);
                alertForm.Show();
                Cursor.Current = Cursors.WaitCursor;

                // conn is either a local file path or the DBType, Connect and LazyLoad string
                // built by the server handler; the same text is later shown as the model name.
                if (EAWI.OpenEARepository(conn) == true)
                {
                    //IsFileRead Declared to make buttons executable sequentially
                    IsFileRead = true;

                    // The alert's text is changed just before it is closed.
                    alertForm.Text = "Connected to EA Repository";
                    alertForm.Close();
                    Cursor.Current = Cursors.Default;

                    //Buttons should be enabled on Connection
                    if (SwitchExcelFunctionality.Text == CommonUtilities.SysMLReqtManager)
                    {
                        this.SelectEAPackage.Enabled = false;
                        this.SelectPackage.Enabled = true;



                    }
                    else if (SwitchExcelFunctionality.Text == CommonUtilities.ExportToEA)
                    {
                        // In the export mode the profile, option and preview controls are enabled,
                        // and the profile list is loaded for the new repository.
                        this.label1.Enabled = true;
                        this.ProfileComboBox.Enabled = true;
                        this.PackageNameTextBox.Enabled = true;
                        this.chkEnableSync.Enabled = true;
                        this.chkLogFile.Enabled = true;
                        this.chkPreserveHierarchy.Enabled = true;
                        this.CheckBoxDiagramNeeded.Enabled = true;
                        this.btnPreview.Enabled = true;
                        this.btnAddProfile.Enabled = true;
                        this.btnProfileManager.Enabled = true;
                        ToLoadProfileList();
                    }
                    else if (SwitchExcelFunctionality.Text == CommonUtilities.BPMNVisualizer)
                    {
                        this.SelectEAPackage.Enabled = false;
                        this.SelectPackage.Enabled = true;
                        this.selectDiag.Enabled = true;
                    }

                    //To update Model Path
                    this.ModelNameTextBox.Text = conn;
                    // The connection text becomes the model name and its tooltip; BtnAddProfile
                    // uses this text being non-empty as its check for a connected model.
                    this.ModelNameTextBox.SuperTip = conn;

                    ErrorLogs.ImportLog("File Path --> " + conn + "\n\t\t\t EA Repository Connection is Sucessful");

                }
                else
                {
                    //update Model Path
                    this.ModelNameTextBox.Text = "";
                    // On failure the model name is cleared, so BtnAddProfile asks the user to
                    // select a model.
                    this.ModelNameTextBox.SuperTip = "";
                    ErrorLogs.ImportLog("EA Repository Connection is Unsucessful");
                    alertForm.Close();
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
                // Only this exact exception message gets a message box for the user; any other
                // error is only logged.
                if (ex.Message == "Unknown user or incorrect password")
                {
                    MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_UNKNOWN_USER"), Session.ProductName);
                }
            }

        }
        #endregion

    }
}
