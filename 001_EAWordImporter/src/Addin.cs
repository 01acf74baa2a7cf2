/*
 * Answers the modelling tool's add-in callbacks. EA_GetMenuItems returns the children of a menu by
 * its caption, and EA_GetMenuState enables items from the licence check and whether a project is
 * open. EA_MenuClick loads the shared Session state (repository, selected package, current
 * diagram, a fresh import session id) and then dispatches on the clicked caption. Each job first
 * calls StartJob, which sets the import type and creates the session's temp folder, so the forms
 * opened afterwards work on that state. An exception from any job is logged and shown in an error
 * box rather than passed back to the tool.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;

namespace EAWordImporter
{
    /// <summary>
    /// The modelling tool's add-in of this part of the suite: its menu from CommonUtilities' captions,
    /// each item's state from the licence check, and the jobs behind the items.
    /// </summary>
    public class Addin
    {
        public string EA_Connect(EA.Repository repository)
        {
            Session.Repository = repository;
            return string.Empty;
        }

        public object EA_GetMenuItems(EA.Repository repository, string location, string menuName)
        {
            // An empty menu name is the top level. The sync caption carries a leading "-", and the
            // same prefixed string is matched below to return its children.
            switch (menuName)
            {
                case "":
                    return new string[] { CommonUtilities.MenuMicrosoftOffice, "-" + CommonUtilities.ExcelEASync };
                case CommonUtilities.MenuMicrosoftOffice:
                    return new string[] { CommonUtilities.ImportWordDocument, CommonUtilities.ImportExcelDocument, CommonUtilities.ExporttoExcel, CommonUtilities.ProfileManagers, CommonUtilities.Help, CommonUtilities.About };
                case CommonUtilities.ProfileManagers:
                    return new string[] { CommonUtilities.WordProfiles, CommonUtilities.ExcelProfiles, CommonUtilities.ExportExcelProfiles };
                case "-" + CommonUtilities.ExcelEASync:
                    return new string[] { CommonUtilities.ExcelEASyncOpeninExcel };
            }
            // Any other menu name gets an empty string instead of an array, so it has no children.
            return "";
        }

        public void EA_GetMenuState(EA.Repository repository, string location, string menuName, string itemName, ref bool isEnabled, ref bool isChecked)
        {
            // Help, About and "-"-prefixed entries skip the licence check and stay enabled, so
            // About can still show an invalid licence.
            if (itemName == CommonUtilities.Help || itemName == CommonUtilities.About || itemName.StartsWith("-"))
            {
                isEnabled = true;
                return;
            }
            int nDaysRemaining = EAWI.CheckLicense(repository);
            // For example, with a project open, -1 or 12 enables the item, while 0, -2 or 45
            // disables it. With no project open, every such item is disabled. The licence is
            // queried again on each call.
            isEnabled = CommonUtilities.IsProjectOpen(repository) && (nDaysRemaining == -1 || (nDaysRemaining > 0 && nDaysRemaining <= 30));
        }

        public void EA_MenuClick(EA.Repository repository, string location, string menuName, string itemName)
        {
            try
            {
                // Session is filled before the switch because StartJob names its folder after
                // ImportSessionId. A new GUID on every click gives each job its own folder.
                Session.Repository = repository;
                Session.Package = repository.GetTreeSelectedPackage();
                Session.diagram = repository.GetCurrentDiagram();
                Session.isOfficeEAPlugin = false;
                Session.ImportSessionId = Guid.NewGuid().ToString();
                switch (itemName)
                {
                    case CommonUtilities.ImportWordDocument:
                        // StartJob runs before the dialog so that the folder the document is
                        // copied into already exists.
                        StartJob(Globals.ImportType.itWord, Globals.WTmpDirPath);
                        using (OpenFileDialog open = new OpenFileDialog { Filter = "Word Documents (*.docx)|*.docx", CheckFileExists = false })
                        {
                            string profileName;
                            // CheckFileExists is off, so a typed name is accepted and checked here
                            // instead. Cancelling or leaving the name empty gives one message, a
                            // missing file gives another with its path, and a null profile choice
                            // ends the job silently.
                            if (open.ShowDialog() != DialogResult.OK || open.FileName == "")
                                MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_SELECT_WORD_DOCUMENT"), Session.ProductName);
                            else if (!File.Exists(open.FileName))
                                MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_DOCUMENT_DOES_NOT_EXIST") + "\n" + open.FileName, Session.ProductName);
                            else if ((profileName = PreviewForm.ChooseProfile()) != null)
                            {
                                // This is the same folder StartJob created (WTmpDirPath +
                                // ImportSessionId), with a trailing backslash added for the file
                                // names.
                                string tmpDir = Globals.WTmpDirPath + Session.ImportSessionId + "\\";
                                // Connector definitions are reset so that none from a previous
                                // import carry over.
                                Session.dtconnectorDefnition = new System.Data.DataTable();
                                Session.isContainconnectors = false;
                                // The document is copied over any earlier copy and opened
                                // read-only from there, so the user's file is never read directly.
                                File.Copy(open.FileName, tmpDir + Globals.TmpDocFileName, true);
                                System.Data.DataTable dt;
                                // Only paragraph and table content is turned into rows, and those
                                // rows are then processed with the chosen profile.
                                using (var doc = DocumentFormat.OpenXml.Packaging.WordprocessingDocument.Open(tmpDir + Globals.TmpDocFileName, false))
                                    dt = OpenXmlUtilities.ProcessWordDocument(OpenXmlUtilities.WordDocumentToDataTable(doc, new System.Collections.Generic.List<string> { Globals.PARAGRAPH, Globals.TABLE }), profileName);
                                // The processed table is stored as separate XML schema and XML
                                // data files in the session folder, and the target package's GUID
                                // and name go into Session, all before the progress dialog opens.
                                StringWriter schema = new StringWriter(), data = new StringWriter();
                                dt.WriteXmlSchema(schema);
                                dt.WriteXml(data);
                                FileSystem.WriteFile(tmpDir + Globals.TmpProcessedSchemaFileName, schema.ToString(), false, true);
                                FileSystem.WriteFile(tmpDir + Globals.TmpProcessedDataFileName, data.ToString(), false, true);
                                Session.GUID = Session.Package.PackageGUID;
                                Session.PackageName = Session.Package.Name;
                                using (ProgressForm progress = new ProgressForm())
                                    progress.ShowDialog();
                            }
                        }
                        break;

                    case CommonUtilities.ImportExcelDocument:
                        StartJob(Globals.ImportType.itExcel, Globals.ETmpDirPath);
                        using (OpenFileDialog dialog = new OpenFileDialog { Filter = "Excel Workbook (*.xlsx)|*.xlsx" })
                        {
                            // A break here leaves the switch, and the using block still disposes
                            // the dialog.
                            if (dialog.ShowDialog() != DialogResult.OK) break;
                            string profileName = PreviewForm.ChooseProfile();
                            if (profileName == null) break;
                            // Connector, parent and sync state is cleared so that the preview
                            // starts from nothing left over by an earlier Excel job.
                            Session.dtconnectorDefnition = new System.Data.DataTable();
                            Session.isContainconnectors = false;
                            Session.excelParentGuid = string.Empty;
                            Session.enableSync = false;
                            // The sheet is the profile's.
                            Session.activeexcelSheetName = string.Empty;
                            using (PreviewForm preview = new PreviewForm(repository.ConnectionString, Session.Package.Name, profileName, dialog.FileName, false, false))
                                preview.ShowDialog();
                        }
                        break;

                    case CommonUtilities.ExporttoExcel:
                        StartJob(Globals.ImportType.itExpexcel, Globals.ExpexcelTmpDirPath);
                        using (ExportEAtoExcelFormNew exportForm = new ExportEAtoExcelFormNew())
                            exportForm.ShowDialog();
                        // StartJob set itExpexcel, so ToDeleteTmpDir removes this session's folder
                        // under ExpexcelTmpDirPath once the form closes.
                        EAWI.ToDeleteTmpDir();
                        break;

                    // The three profile items open the same form with no arguments. They differ
                    // only in the import type and temp folder StartJob sets.
                    case CommonUtilities.WordProfiles:
                        StartJob(Globals.ImportType.itWord, Globals.WTmpDirPath);
                        using (ExcelProfileManagerForm manager = new ExcelProfileManagerForm())
                            manager.ShowDialog();
                        break;

                    case CommonUtilities.ExcelProfiles:
                        StartJob(Globals.ImportType.itExcel, Globals.ETmpDirPath);
                        using (ExcelProfileManagerForm manager = new ExcelProfileManagerForm())
                            manager.ShowDialog();
                        break;

                    case CommonUtilities.ExportExcelProfiles:
                        StartJob(Globals.ImportType.itExpexcel, Globals.ExpexcelTmpDirPath);
                        using (ExcelProfileManagerForm manager = new ExcelProfileManagerForm())
                            manager.ShowDialog();
                        break;

                    case CommonUtilities.ExcelEASyncOpeninExcel:
                        // The SysML requirements job has its own import type but shares the Excel
                        // temp folder.
                        StartJob(Globals.ImportType.itSysMLReqt, Globals.ETmpDirPath);
                        OpenRequirementsInExcel(repository);
                        break;

                    case CommonUtilities.Help:
                        EAWI.DoHelp("index.html");
                        break;

                    case CommonUtilities.About:
                        // ShowAbout is marked NoInlining, so the calling assembly it reads is this
                        // add-in's, and the licence value is freshly checked.
                        EAWI.ShowAbout(EAWI.CheckLicense(repository));
                        break;
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
                MessageBox.Show(ex.Message, Session.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>Sets the kind of job that 001's code reads and gives it its temp folder.</summary>
        private static void StartJob(Globals.ImportType importType, string tmpDirPath)
        {
            // IsExcel is true for every import type except itWord, including export and SysML
            // requirement jobs. CreateDirectory leaves an existing folder as it is.
            Session.currentImport = importType;
            Globals.IsExcel = importType != Globals.ImportType.itWord;
            Directory.CreateDirectory(tmpDirPath + Session.ImportSessionId);
        }

        /// <summary>
        /// The selected package's SysML requirements in a new workbook, filled as 004 fills one
        /// (requirements and matrix sheets, the hidden sheet that ties the workbook to the
        /// repository and the package), and shown.
        /// </summary>
        private static void OpenRequirementsInExcel(EA.Repository repository)
        {
            Excel.Application xlApp = new Excel.Application();
            Excel.Workbook workbook = xlApp.Workbooks.Add(Missing.Value);
            // The workbook's initial active sheet becomes the requirements sheet, and the other
            // two are added to it.
            Excel.Worksheet requirements = (Excel.Worksheet)workbook.ActiveSheet;
            requirements.Name = CommonUtilities.RequirementSheet;
            Excel.Worksheet matrix = (Excel.Worksheet)workbook.Worksheets.Add();
            matrix.Name = CommonUtilities.RequirementMatrixSheet;
            Excel.Worksheet credentials = (Excel.Worksheet)workbook.Worksheets.Add();
            credentials.Name = CommonUtilities.CredentialsSheet;
            // No diagram: 004 takes a workbook whose credentials name a diagram for a BPMN one.
            Session.diagram = null;
            // The credentials sheet is written before the predefined table is loaded and the
            // requirement rows are filled.
            CommonUtilities.WriteCredential(credentials, requirements);
            // The flag passed is whether the repository's connection string ends in ".feap".
            CommonUtilities.LoadPredefinedExcelTable(Path.GetExtension(repository.ConnectionString) == ".feap");
            CommonUtilities.RequirementTable(workbook, requirements, matrix, CommonUtilities.dtRequirement);
            // Excel is shown only after filling, and this instance is left running for the user.
            xlApp.Visible = true;
        }

        public void EA_Disconnect()
        {
            // Forcing a collection and waiting for finalizers releases COM wrappers that are no
            // longer referenced when the tool disconnects.
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }
    }
}
