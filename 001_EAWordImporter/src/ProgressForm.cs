/*
 * Runs a repository import, or an export when Session.isOfficeEAPlugin is set, behind a progress
 * window and reports each step in a status log. When the form is shown it starts
 * backgroundWorker1, and ExecuteImportProcess loads the processed schema and data XML from the
 * session's temporary directory into a DataTable. It then passes the rows to DualPushEAConnector
 * for connector imports or DualPushEAElements for all other import types. ProcessRunning is shared
 * by the worker, the abort handler and FormClosing, and the window cannot be closed while it is
 * true. Worker code updates controls only through Invoke or BeginInvoke, and the abort handler
 * saves and releases any open Word or Excel objects before it marks the run as aborted.
 */
using Microsoft.Office.Interop.Excel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Linq;
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Interop.Excel;
using EA;
using System.Runtime.InteropServices;
using Word = Microsoft.Office.Interop.Word;
using Excel = Microsoft.Office.Interop.Excel;
using System.Runtime.Remoting.Messaging;
using System.Security.Policy;
using System.Web;
using _Document = Microsoft.Office.Interop.Word._Document;
using _Application = Microsoft.Office.Interop.Excel._Application;
using _Workbook = Microsoft.Office.Interop.Excel._Workbook;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using DocumentFormat.OpenXml.Spreadsheet;
using System.Data.Common;

namespace EAWordImporter
{
    public partial class ProgressForm : Form
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProgressForm"/> class.
        /// </summary>
        public ProgressForm()
        {
            // Creates the designer controls that SetLanguageDefaults and the other handlers
            // reference, so it must run before any of those fields are used.
            InitializeComponent();

        }

        private const string INSERT_FAILED = "INSERT_FAILED";

        /// <summary>
        /// Designer control fields, filled in by InitializeComponent; background code reaches them
        /// only through Invoke or BeginInvoke, never directly.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.RichTextBox richTextBox1;
        private System.Windows.Forms.Button buttonAbort;
        private System.Windows.Forms.Label lblElementinDocument;
        private System.Windows.Forms.Label lblElementimport;
        private System.Windows.Forms.Label lblElementfailed;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label labelFail;
        private System.Windows.Forms.Label labelSuccess;
        private System.Windows.Forms.Label labelTotal;
        private System.Windows.Forms.Label labelProcessed;
        private System.Windows.Forms.Label lblElementprocessed;
        /// <summary>
        /// Started once from the Shown handler and cancelled from the abort handler, which switches
        /// on cancellation support just before it calls CancelAsync.
        /// </summary>
        private System.ComponentModel.BackgroundWorker backgroundWorker1;

        /// <summary>
        /// The o doc
        /// </summary>
        private _Document oDoc;
        /// <summary>
        /// The o word
        /// </summary>
        private Microsoft.Office.Interop.Word.Application newApp;
        System.Data.DataTable dtWordSyncDetails = new System.Data.DataTable();
        /// <summary>
        /// The model unique identifier
        /// </summary>
        private string ModelGuid = "";
        /// <summary>
        /// The execution
        /// </summary>
        private bool execution = true;
        /// <summary>
        /// The repository structure
        /// </summary>
        List<RepositotyDetails> RepositoryStructure = new List<RepositotyDetails>();
        /// <summary>
        /// The auto number data
        /// </summary>
        AutoNumberData AutoNumberData = new AutoNumberData();
        /// <summary>
        /// The tag value
        /// </summary>
        private string tagValue = "";
        /// <summary>
        /// The tag value name
        /// </summary>
        private string tagValueName = "";

        /// <summary>
        /// The o x l
        /// </summary>
        private Excel.Application oXL;
        /// <summary>
        /// The o wb
        /// </summary>
        private Excel.Workbook oWB;
        /// <summary>
        /// The o sheet
        /// </summary>
        private Excel._Worksheet oSheet;
        /// <summary>
        /// The col name
        /// </summary>
        private string colName = "";
        /// <summary>
        /// The is root package exists
        /// </summary>
        private bool isRootPackageExists = false;
        /// <summary>
        /// The temparent unique identifier
        /// </summary>
        public string TempparentGuid = "";
        /// <summary>
        /// The process running
        /// </summary>
        private bool ProcessRunning = false;
        /// <summary>
        /// The abort signal
        /// </summary>
        private bool AbortSignal = false;
        /// <summary>
        /// The processed count
        /// </summary>
        private int ProcessedCount = 0;
        /// <summary>
        /// The success count
        /// </summary>
        private int SuccessCount = 0;
        /// <summary>
        /// The fail count
        /// </summary>
        private int FailCount = 0;
        /// <summary>
        /// The isdiagram
        /// </summary>
        private bool Isdiagram = false;
        /// <summary>
        /// The diagram
        /// </summary>
        public static EA.Diagram diagram;
        /// <summary>
        /// The diagram name
        /// </summary>
        private string diagramName = "";
        /// <summary>
        /// The diagram unique identifier
        /// </summary>
        private List<string> diagramGuid = new List<string>();

        public string col = "";
        private string eleName = "";
        private string packName = "";
        public List<string> hierarchyFormat = new List<string>();
        List<string> packageGuidlist = new List<string>();
        private int basiccount = 0, altcount = 0, excepcount = 0, precount = 0, postcount = 0;
        /// <summary>
        /// The easelected package
        /// </summary>
        private EA.Package EASelectedPackage = null;
        System.Data.DataTable dtMPN = new System.Data.DataTable();

        /// <summary>
        /// Handles the Click event of the CloseButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void CloseButton_Click(object sender, EventArgs e)
        {

            // The close is vetoed in FormClosing while ProcessRunning is true, so this button
            // closes the window only after the run is no longer marked as running.
            this.Close();
        }
        /// <summary>
        /// Handles the Load event of the ProgressForm control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void ProgressForm_Load(object sender, EventArgs e)
        {
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            // Also resolves the property ids cached in the S fields, and Load runs before Shown,
            // so the ids are set before the worker is started.
            SetLanguageDefaults();
        }

        /// <summary>
        /// The s name
        /// </summary>
        private string SName = "";
        /// <summary>
        /// The s notes
        /// </summary>
        private string SNotes = "";
        /// <summary>
        /// The sguid
        /// </summary>
        private string SGUID = "";
        /// <summary>
        /// The s classifier
        /// </summary>
        private string SClassifier = "";
        /// <summary>
        /// The s test type
        /// </summary>
        private string STestType = "";
        /// <summary>
        /// The s method name
        /// </summary>
        private string SMethodName = "";
        /// <summary>
        /// The s method parameter type
        /// </summary>
        private string SMethodParameterType = "";
        /// <summary>
        /// Hold temporary property ids, as strings, looked up by SetLanguageDefaults through
        /// Session.GetPropertyTempIdById; the fields that branch does not fill keep their empty
        /// value.
        /// </summary>
        private string SParentName = "";
        private string SINSERTSTATUS = "";
        private string SVersion = "";
        private string SGlossary_Term = "";
        private string SGlossary_Type = "";
        /// <summary>
        /// These connector fields are set only when the current import is itExcelConnector and stay
        /// empty for every other import type.
        /// </summary>
        private string SConnectorName = "";
        private string SConnectorAlias = "";
        private string SConnectorNotes = "";
        private string SConnectorSource = "";
        private string SConnectorSourceGUID = "";
        private string SConnectorStereotype = "";
        private string SConnectorStyle = "";
        private string SConnectorTarget = "";
        private string SConnectorTargetGUID = "";

        private string SGlossary_Meaning = "";
        /// <summary>
        /// Sets the language defaults.
        /// </summary>
        private void SetLanguageDefaults()
        {
            // In Office plug-in mode the window uses fixed export wording; otherwise its captions
            // come from the language resources.
            if (Session.isOfficeEAPlugin)
                groupBox1.Text = "Export Summary";
            else
                groupBox1.Text = LanguageUtilities.GetStringValue("IMPORT_DOC_SUMMARY");
            lblElementinDocument.Text = LanguageUtilities.GetStringValue("LBL_TOTAL_ELEMENT_IN_GIVEN_DOC");
            lblElementprocessed.Text = LanguageUtilities.GetStringValue("LBL_TOTAL_ELEMENT_PROCESSED");
            lblElementimport.Text = LanguageUtilities.GetStringValue("LBL_TOTAL_ELEMENT_IMPORTED");
            lblElementfailed.Text = LanguageUtilities.GetStringValue("LBL_TOTAL_ELEMENT_FAILED");
            buttonAbort.Text = LanguageUtilities.GetStringValue("ABORT");
            buttonClose.Text = LanguageUtilities.GetStringValue("CLOSE");
            if (Session.isOfficeEAPlugin)
                this.Text = LanguageUtilities.GetStringValue("PROGRESS_FORM_EXPORT_TEXT");
            else
                this.Text = LanguageUtilities.GetStringValue("PROGRESS_FORM_TEXT");

            // Connector imports resolve connector property names such as Source, SourceGUID,
            // Target and TargetGUID, and element imports resolve element and glossary names; GUID
            // and INSERTSTATUS are resolved in both branches.
            if (Session.currentImport == Globals.ImportType.itExcelConnector)
            {
                SConnectorName = Session.GetPropertyTempIdById("Name").ToString();
                SConnectorAlias = Session.GetPropertyTempIdById("Alias").ToString();
                SConnectorNotes = Session.GetPropertyTempIdById("Notes").ToString();
                SConnectorSource = Session.GetPropertyTempIdById("Source").ToString();
                SConnectorSourceGUID = Session.GetPropertyTempIdById("SourceGUID").ToString();
                SConnectorStereotype = Session.GetPropertyTempIdById("Stereotype").ToString();
                SConnectorStyle = Session.GetPropertyTempIdById("Style").ToString();
                SConnectorTarget = Session.GetPropertyTempIdById("Target").ToString();
                SConnectorTargetGUID = Session.GetPropertyTempIdById("TargetGUID").ToString();
                SGUID = Session.GetPropertyTempIdById("GUID").ToString();
                SINSERTSTATUS = Session.GetPropertyTempIdById("INSERTSTATUS").ToString();
            }
            else
            {
                SName = Session.GetPropertyTempIdById("Name").ToString();
                SNotes = Session.GetPropertyTempIdById("Notes").ToString();
                SGUID = Session.GetPropertyTempIdById("GUID").ToString();
                SClassifier = Session.GetPropertyTempIdById("Classifier").ToString();
                STestType = Session.GetPropertyTempIdById("Test Type").ToString();
                SMethodName = Session.GetPropertyTempIdById("MethodName").ToString();
                SMethodParameterType = Session.GetPropertyTempIdById("MethodParameter_Type").ToString();
                SParentName = Session.GetPropertyTempIdById("ParentName").ToString();
                SINSERTSTATUS = Session.GetPropertyTempIdById("INSERTSTATUS").ToString();
                SVersion = Session.GetPropertyTempIdById("Version").ToString();
                SGlossary_Term = Session.GetPropertyTempIdById("Glossary_Term").ToString();
                SGlossary_Type = Session.GetPropertyTempIdById("Glossary_Type").ToString();
                SGlossary_Meaning = Session.GetPropertyTempIdById("Glossary_Meaning").ToString();
            }
        }

        /// <summary>
        /// Sets the progress bar value.
        /// </summary>
        /// <param name="value">The value.</param>
        private void SetProgressBarValue(double value)
        {
            // Values above 100 are ignored, so the bar keeps its last value; otherwise the value
            // is rounded up, so 42.1 is shown as 43 and 99.5 as 100.
            if (value <= 100)
            {
                System.Action action = () => progressBar1.Value = (int)Math.Ceiling(value);
                // BeginInvoke queues the update on the UI thread without waiting, so the worker
                // can call this method directly.
                progressBar1.BeginInvoke(action);
            }
        }

        /// <summary>
        /// Appends a status message to the log on the UI thread, and replaces a pending
        /// "Searching..." line with the next message that is not a search.
        /// </summary>
        private void UpdateProcessStatus(string status, bool NewLine = true)
        {
            if (NewLine)
            {
                // The leading newline starts a new log line; callers pass false to extend the
                // current line instead, as the abort handler does when it adds " - Fail".
                status = "\n" + status;
            }
            // Copied into a local and tested here so the lambda, which runs later on the UI
            // thread, sees fixed values.
            string localStatus = status;
            bool isSearching = localStatus.Contains("Searching...");

            // All reads and writes of _isShowingSearching happen inside this UI-thread delegate,
            // so the queued calls handle the flag one after another in the order they were posted.
            richTextBox1.BeginInvoke((MethodInvoker)(() =>
            {
                // For example, the text "\nItem A\nSearching..." followed by the message "\nItem
                // B" loses its last "\nSearching..." and becomes "\nItem A\nItem B".
                if (_isShowingSearching && !isSearching)
                {
                    // Remove the trailing "Searching..." text and its preceding newline
                    string text = richTextBox1.Text;
                    int removeStart = text.LastIndexOf("\nSearching...");
                    // If the searching text was added without a newline, LastIndexOf returns -1
                    // and nothing is removed, but the flag is still cleared and the message
                    // appended.
                    if (removeStart >= 0)
                    {
                        richTextBox1.Select(removeStart, "\nSearching...".Length);
                        richTextBox1.SelectedText = "";
                    }
                    _isShowingSearching = false;

                    // Now append actual result
                    richTextBox1.AppendText(localStatus);
                }
                else if (!_isShowingSearching)
                {
                    richTextBox1.AppendText(localStatus);
                }

                // Set after appending so that the next non-search message replaces this
                // placeholder.
                if (isSearching) _isShowingSearching = true;

                richTextBox1.ScrollToCaret();
            }));
        }

        /// <summary>
        /// Handles the Shown event of the ProgressForm control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void ProgressForm_Shown(object sender, EventArgs e)
        {
            // Starts the worker only if no run is marked in progress; RunWorkerAsync throws
            // InvalidOperationException if the worker is already busy.
            if (!ProcessRunning)
            {
                backgroundWorker1.RunWorkerAsync();
            }
        }
        /// <summary>
        /// Handles the Click event of the AbortButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void AbortButton_Click(object sender, EventArgs e)
        {
            DialogResult abortConfirmResult;
            // Plug-in mode asks about aborting an export with fixed text; otherwise the import
            // prompt comes from the language resources.
            if (Session.isOfficeEAPlugin)
                abortConfirmResult = MessageBox.Show("Do you want to abort this export?", LanguageUtilities.GetStringValue("CONFIRM_ACTION"), MessageBoxButtons.YesNo);
            else
                abortConfirmResult = MessageBox.Show(LanguageUtilities.GetStringValue("CONFIRM_ABORT_IMPORT"), LanguageUtilities.GetStringValue("CONFIRM_ACTION"), MessageBoxButtons.YesNo);
            if (abortConfirmResult == DialogResult.Yes)
            {
                // CancelAsync throws InvalidOperationException unless WorkerSupportsCancellation
                // is true, which is why the flag is set first. CancelAsync only raises
                // CancellationPending, so AbortSignal is set as well for code that reads it.
                backgroundWorker1.WorkerSupportsCancellation = true;
                backgroundWorker1.CancelAsync();
                this.AbortSignal = true;
                buttonAbort.Enabled = false;
                buttonClose.Enabled = true;
                // Clearing ProcessRunning here lets FormClosing allow the window to close once the
                // Office objects below have been dealt with.
                if (execution)
                {
                    this.ProcessRunning = false;
                    if (Session.currentImport == Globals.ImportType.itWord)
                    {
                        try
                        {
                            // The document is saved before the Word connection is closed so that
                            // edits already made are kept; after that
                            // EAWI.KillSpecificExcelFileProcess is called with "WINWORD".
                            if (oDoc != null)
                                oDoc.Save();
                            EAWI.ToCLoseTheWordConnection(newApp, oDoc);
                            EAWI.KillSpecificExcelFileProcess("WINWORD");
                        }
                        catch (Exception ex)
                        {
                            ErrorLogs.LogException(ex);
                        }
                    }
                    else if (Session.currentImport == Globals.ImportType.itExcel)
                    {
                        try
                        {
                            // Workbook cleanup runs only when a workbook is open, but
                            // EAWI.KillSpecificExcelFileProcess("EXCEL") is called in both cases.
                            if (oWB != null)
                            {
                                if (oSheet != null)
                                    colName = (string)(oSheet.Cells[1, 1] as Microsoft.Office.Interop.Excel.Range).Value2;
                                // A first cell that starts with "GUID:{" marks a GUID column,
                                // which is hidden by setting its width to 0 before the workbook is
                                // saved.
                                if (colName != null && colName.StartsWith("GUID:{"))
                                {
                                    ((Microsoft.Office.Interop.Excel.Range)oSheet.Cells[1, 1]).EntireColumn.ColumnWidth = 0;
                                }

                                // The workbook is saved, closed and Excel quit, then the COM
                                // objects are released from child to parent: sheet, workbook,
                                // application.
                                oWB.Save();
                                oWB.Close(true);
                                oXL.Quit();
                                releaseObject(oSheet);
                                releaseObject(oWB);
                                releaseObject(oXL);
                            }
                            EAWI.KillSpecificExcelFileProcess("EXCEL");
                        }
                        catch (Exception ex)
                        {
                            ErrorLogs.LogException(ex);
                        }
                    }
                    // Passing false adds " - Fail" to the line of the item that was being
                    // processed, and the aborted message then goes on its own line.
                    UpdateProcessStatus(" - Fail", false);
                    if (Session.isOfficeEAPlugin)
                    {
                        UpdateProcessStatus("Export Aborted!");
                        this.Text = "Export Aborted!";
                    }
                    else
                    {
                        UpdateProcessStatus("Import Aborted!");
                        this.Text = "Import Aborted!";
                    }
                    buttonAbort.Enabled = false;
                    if (Session.isOfficeEAPlugin)
                    {
                        MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_EXPORT_ABORTED"), Session.ProductName);
                        ErrorLogs.ImportLog("NOTIFY_EXPORT_ABORTED");
                    }
                    else
                    {
                        MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_IMPORT_ABORTED"), Session.ProductName);
                        ErrorLogs.ImportLog("NOTIFY_IMPORT_ABORTED");
                    }

                }
            }
            // Runs whether or not the user confirmed, so answering No also resets the stereotype
            // check box setting.
            CommonUtilities.StereotypeCheckBox = false;
        }

        /// <summary>
        /// Handles the FormClosing event of the ProgressForm control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="FormClosingEventArgs"/> instance containing the event data.</param>
        private void ProgressForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (ProcessRunning)
            {
                // Vetoes any close, including the one from the Escape key, while a run is marked
                // as running.
                e.Cancel = true;
            }
            // Reset even when the close is cancelled above.
            CommonUtilities.StereotypeCheckBox = false;
        }

        /// <summary>
        /// True while the last line in the log is a "Searching..." placeholder; UpdateProcessStatus
        /// reads and changes it only on the UI thread.
        /// </summary>
        private bool _isShowingSearching = false;

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Escape goes through the abort button's click path, including its confirmation, and
            // then asks to close; FormClosing still keeps the window open if the run is still
            // marked as running, for example after the user answers No.
            if (keyData == Keys.Escape)
            {
                // Handle the Escape key press here
                buttonAbort.PerformClick();
                this.Close();
                // Returning true marks the key as handled so it is not processed any further.
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Executes the import process.
        /// </summary>
        private void ExecuteImportProcess()
        {
            try
            {
                // Set first so that FormClosing blocks closing from the start of the run.
                this.ProcessRunning = true;
                System.Action action = () => buttonClose.Enabled = false;
                // Invoke marshals the button changes to the UI thread and waits for them: Close is
                // disabled and Abort enabled for the length of the run.
                buttonClose.Invoke(action);
                action = () => buttonAbort.Enabled = true;
                buttonAbort.Invoke(action);
                System.Data.DataTable dtXMLDataSet = new System.Data.DataTable();
                // Excel and connector imports read from ETmpDirPath and Word imports from
                // WTmpDirPath; each path is the directory plus the session id, a backslash and the
                // file name.
                if (Session.currentImport == Globals.ImportType.itExcel || Session.currentImport == Globals.ImportType.itExcelConnector)
                {
                    // The schema is read before the data so that the rows load into the columns it
                    // defines.
                    if (File.Exists(Globals.ETmpDirPath + Session.ImportSessionId + "\\" + Globals.TmpProcessedSchemaFileName))
                        dtXMLDataSet.ReadXmlSchema(new StringReader(FileSystem.ReadFile(Globals.ETmpDirPath + Session.ImportSessionId + "\\" + Globals.TmpProcessedSchemaFileName)));
                    if (File.Exists(Globals.ETmpDirPath + Session.ImportSessionId + "\\" + Globals.TmpProcessedDataFileName))
                        dtXMLDataSet.ReadXml(new StringReader(FileSystem.ReadFile(Globals.ETmpDirPath + Session.ImportSessionId + "\\" + Globals.TmpProcessedDataFileName)));
                }
                else if (Session.currentImport == Globals.ImportType.itWord)
                {
                    if (File.Exists(Globals.WTmpDirPath + Session.ImportSessionId + "\\" + Globals.TmpProcessedSchemaFileName))
                        dtXMLDataSet.ReadXmlSchema(new StringReader(FileSystem.ReadFile(Globals.WTmpDirPath + Session.ImportSessionId + "\\" + Globals.TmpProcessedSchemaFileName)));
                    if (File.Exists(Globals.WTmpDirPath + Session.ImportSessionId + "\\" + Globals.TmpProcessedDataFileName))
                        dtXMLDataSet.ReadXml(new StringReader(FileSystem.ReadFile(Globals.WTmpDirPath + Session.ImportSessionId + "\\" + Globals.TmpProcessedDataFileName)));
                }
                // A missing or empty data file leaves the table without rows, and then nothing is
                // pushed.
                if (dtXMLDataSet != null && dtXMLDataSet.Rows.Count > 0)
                {

                    // Connector imports go to DualPushEAConnector; every other import type goes to
                    // DualPushEAElements. Both receive the session's GUID and package name.
                    if (Session.currentImport == Globals.ImportType.itExcelConnector)
                        DualPushEAConnector(dtXMLDataSet, Session.GUID, Session.PackageName);
                    else
                        DualPushEAElements(dtXMLDataSet, Session.GUID, Session.PackageName);

                }
            }
            catch (Exception ex)
            {
                // Any exception during loading or pushing is logged, and then EAWI.ToDeleteTmpDir
                // is called.
                ErrorLogs.LogException(ex);
                EAWI.ToDeleteTmpDir();
            }
        }

        /// <summary>
        /// DOCs to RTF.
        /// </summary>
        /// <param name="Source">The source.</param>
        /// <param name="Target">The target.</param>
        /// <returns><c>true</c> if ok, <c>false</c> otherwise.</returns>
        private bool DocToRtf(object Source, object Target)
        {
            // Opens Source in a new Word instance, saves the active document to Target in RTF
            // format and quits Word; any exception is logged and the method returns false.
            try
            {
                // A new COM object is created from the class id and cast to the Word Application
                // type each time this method is called.
                Microsoft.Office.Interop.Word.Application appWord = (Microsoft.Office.Interop.Word.Application)System.Activator.CreateInstance(System.Type.GetTypeFromCLSID(new Guid("000209FF-0000-0000-C000-000000000046")));
                Microsoft.Office.Interop.Word.Documents docs = appWord.Documents;
                // Open takes every argument by ref as an object; Type.Missing leaves each optional
                // argument at its default.
                object FileName = Source;
                object ConfirmConversions = System.Type.Missing;
                object ReadOnly = System.Type.Missing;
                object AddToMRU = System.Type.Missing;
                object PasswordDocument = System.Type.Missing;
                object PasswordTemplate = System.Type.Missing;
                object Revert = System.Type.Missing;
                object WritePasswordDocument = System.Type.Missing;
                object WritePasswordTemplate = System.Type.Missing;
                object Format = System.Type.Missing;
                object Encoding = System.Type.Missing;
                object Visible = System.Type.Missing;
                object OpenAndRepair = System.Type.Missing;
                object DocumentDirection = System.Type.Missing;
                object NoEncodingDialog = System.Type.Missing;
                docs.Open(ref FileName, ref ConfirmConversions, ref ReadOnly, ref AddToMRU, ref PasswordDocument, ref PasswordTemplate, ref Revert, ref WritePasswordDocument, ref WritePasswordTemplate, ref Format, ref Encoding, ref Visible, ref OpenAndRepair, ref DocumentDirection, ref NoEncodingDialog);
                // FileName is reused to carry the save format, because the second argument of
                // SaveAs is the file format and Target goes first.
                FileName = Microsoft.Office.Interop.Word.WdSaveFormat.wdFormatRTF;
                // ActiveDocument is the document that was just opened in this new instance.
                Microsoft.Office.Interop.Word.Document aDoc = appWord.ActiveDocument;
                NoEncodingDialog = System.Type.Missing;
                DocumentDirection = System.Type.Missing;
                OpenAndRepair = System.Type.Missing;
                Visible = System.Type.Missing;
                Encoding = System.Type.Missing;
                Format = System.Type.Missing;
                WritePasswordTemplate = System.Type.Missing;
                WritePasswordDocument = System.Type.Missing;
                Revert = System.Type.Missing;
                PasswordTemplate = System.Type.Missing;
                PasswordDocument = System.Type.Missing;
                AddToMRU = System.Type.Missing;
                ReadOnly = System.Type.Missing;
                ConfirmConversions = System.Type.Missing;
                aDoc.SaveAs(ref Target, ref FileName, ref ConfirmConversions, ref ReadOnly, ref AddToMRU, ref PasswordDocument, ref PasswordTemplate, ref Revert, ref WritePasswordDocument, ref WritePasswordTemplate, ref Format, ref Encoding, ref Visible, ref OpenAndRepair, ref DocumentDirection, ref NoEncodingDialog);
                // Marking the normal template as saved stops Quit from asking whether to save
                // changes to it.
                appWord.NormalTemplate.Saved = true;
                NoEncodingDialog = System.Type.Missing;
                DocumentDirection = System.Type.Missing;
                OpenAndRepair = System.Type.Missing;
                // Quit takes three optional arguments, and these reused variables only pass
                // Type.Missing for them.
                appWord.Quit(ref NoEncodingDialog, ref DocumentDirection, ref OpenAndRepair);

                return true;
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
                return false;
            }
        }

        /// <summary>
        /// Adds the linked document.
        /// </summary>
        /// <param name="FileName">Name of the file.</param>
        /// <param name="PackageId">The package unique identifier.</param>
        /// <returns><c>true</c> if ok, <c>false</c> otherwise.</returns>
        private bool AddLinkedDocument(string FileName, string PackageId)
        {
            // Looks up the cached repository details by PackageId using the "GUID" key and uses
            // its Eletype; if nothing is cached, the element is fetched by GUID from the
            // repository.
            try
            {
                Element oElement = null;
                RepositotyDetails rd = RepStrut(PackageId, "GUID");
                if (rd != null)
                    oElement = rd.Eletype;
                else
                    oElement = Session.Repository.GetElementByGuid(PackageId);

                // Returns false when no element is found; otherwise the file is loaded as the
                // element's linked document and Update saves the element before it is refreshed.
                if (oElement != null)
                {
                    oElement.LoadLinkedDocument(FileName);
                    oElement.Update();
                    oElement.Refresh();
                    // Refreshes the child elements of the cached entry so later reads through the
                    // cache reflect the change.
                    if (rd != null) rd.Eletype.Elements.Refresh();
                    return true;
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
        /// Caches the connector types for connector imports.
        /// </summary>
        private static List<string> _cachedConnectorTypes;
        /// <summary>
        /// The first call queries EAWI.ToGetConnectorType and keeps the "ConnectorType" column as
        /// strings; later calls return the same list. An empty result is also kept, because only
        /// null triggers a new query.
        /// </summary>
        private static List<string> GetCachedConnectorTypes()
        {
            if (_cachedConnectorTypes == null)
                _cachedConnectorTypes = EAWI.ToGetConnectorType().AsEnumerable()
                    .Select(x => x["ConnectorType"].ToString()).ToList();
            return _cachedConnectorTypes;
        }
    }
}
