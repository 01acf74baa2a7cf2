/*
 * Prepares a newly opened workbook for the add-in, but only when it has a sheet named by
 * CommonUtilities.CredentialsSheet. A loading dialog is shown while cell C3 of that sheet picks
 * the mode: any text selects the BPMN visualizer, empty selects the SysML requirement manager. The
 * worksheets that mode needs are then found, created or cleared. When a repository session is
 * open, model data is loaded into those sheets. Ischangerestrict, Ischangeset and Iscolorset stay
 * false while loading and are set true only after every step succeeds.
 */
#pragma warning disable 1591

namespace EAWIExcel {
    using System;
    using Excel = Microsoft.Office.Interop.Excel;
    using Microsoft.Office.Tools.Ribbon;
    using System.Data;
    using System.Linq;
    using System.Windows.Forms;
    using EAWordImporter;
    using Microsoft.Office.Interop.Excel;
    using EA;

    public partial class EAWIExcelRIbbon {
        /// <summary>
        /// Without a credentials sheet the handler only resets the BPMN table and read flag,
        /// enables OpenRepositoryBtn and stores wb in xlWorkbook.
        /// </summary>
        private void OpenworkbookHandler(Workbook wb)
        {

            EAWordImporter.CommonUtilities.fulldtBPMN = new System.Data.DataTable();
            IsFileRead = false;
            OpenRepositoryBtn.Enabled = true;

            xlWorkbook = wb;

            CredentialsSheet = xlWorkbook.Worksheets.OfType<Worksheet>().FirstOrDefault(ws => ws.Name == CommonUtilities.CredentialsSheet);
            if(CredentialsSheet != null)
            {

            AlertMessages AlertMessages = new AlertMessages(LanguageUtilities.GetStringValue("ALERT_MESSAGE_DIALOG_LABEL_LOADING"), null);
            AlertMessages.Show();

            try
            {

            Ischangerestrict = false;
            Ischangeset = false;

            if (!string.IsNullOrEmpty(CredentialsSheet.Cells[3, 3].Value)) {
                    SwitchExcelFunctionality.Text = CommonUtilities.BPMNVisualizer;
                    Session.currentImport = EAWordImporter.Globals.ImportType.BPMN;
            }
            else {
                    SwitchExcelFunctionality.Text = CommonUtilities.SysMLReqtManager;
                    Session.currentImport = EAWordImporter.Globals.ImportType.SYSML;
            }
                // The ribbon shows the mode's controls, as when the mode is chosen.
                SwitchExcelFunctionality_TextChanged(SwitchExcelFunctionality, null);

                Iscolorset = false;

                if (SwitchExcelFunctionality.Text == CommonUtilities.SysMLReqtManager)
                {
                    xlWorkSheet = xlWorkbook.Worksheets.OfType<Worksheet>().FirstOrDefault(ws => ws.Name == CommonUtilities.RequirementSheet);
                    xlWorkMatrixSheet = xlWorkbook.Worksheets.OfType<Worksheet>().FirstOrDefault(ws => ws.Name == CommonUtilities.RequirementMatrixSheet);

                    if (xlWorkMatrixSheet == null)
                    {
                        // The added sheet is named at once, so the next open finds the matrix
                        // sheet by name and clears it instead of adding another.
                        xlWorkMatrixSheet = xlWorkbook.Worksheets.Add();
                        xlWorkMatrixSheet.Name = CommonUtilities.RequirementMatrixSheet;
                    }
                    else
                    {
                        xlWorkMatrixSheet.Cells.Clear();
                    }

                    if (xlWorkSheet == null)
                    {
                        // A workbook whose single sheet reports zero used rows gets its active
                        // sheet reused as the requirement sheet; in every other case a new sheet
                        // is added before naming.
                        if (xlWorkbook.Sheets.Count == 1)
                        {
                            Worksheet sheetShow = (Worksheet)xlWorkbook.Sheets[1];

                            var lastHeader = sheetShow.UsedRange;
                            if (sheetShow.UsedRange.Rows.Count == 0)
                            {
                                xlWorkSheet = (Worksheet)xlWorkbook.ActiveSheet;
                            }
                        }

                        if (xlWorkSheet == null)
                        {
                            xlWorkSheet = xlWorkbook.Worksheets.Add();
                        }

                        xlWorkSheet.Name = CommonUtilities.RequirementSheet;
                    }
                    else
                    {
                        // An existing requirement sheet is emptied so the data loaded later starts
                        // from blank cells.
                        xlWorkSheet.Cells.Clear();
                        
                    }
                }
                else if (SwitchExcelFunctionality.Text == CommonUtilities.BPMNVisualizer)
                {
                    // Every sheet goes through ProcessCredentialSheet with true, and the
                    // credentials sheet is looked up again on each pass, so CredentialsSheet
                    // follows whatever that call leaves in the workbook.
                    for (int p = 1; p <= xlWorkbook?.Sheets?.Count;p++)
                    {
                        var sheet = (Worksheet)xlWorkbook.Sheets[p];

                        CredentialsSheet = xlWorkbook.Worksheets.OfType<Worksheet>().FirstOrDefault(ws => ws.Name == CommonUtilities.CredentialsSheet);
                        ProcessCredentialSheet(sheet, true);
                    }
                    xlBpmnWorksheet = (Worksheet)xlWorkbook.ActiveSheet;
                
                }

                // FileRead runs only if nothing earlier in this open already set IsFileRead.
                if (IsFileRead == false)
                {
                    FileRead();
                }

                if (Session.Repository != null)
                {
                    if (SwitchExcelFunctionality.Text == CommonUtilities.SysMLReqtManager)
                    {
                        try
                        {
                            // Path.GetExtension throws on characters it rejects in a path; the
                            // catch below then falls back to the non-.feap table, the same as any
                            // other extension.
                            string extension = System.IO.Path.GetExtension(ModelNameTextBox.Text);
                            if (extension == ".feap")
                            {
                                IsfeapBool = true;
                            }
                            else
                            {
                                IsfeapBool = false;
                            }
                        }
                        catch {
                            IsfeapBool = false;
                        }

                        // The predefined table is loaded before RequirementTable reads
                        // CommonUtilities.dtRequirement and LoadingRequirementSheet fills the
                        // sheet from it.
                        CommonUtilities.LoadPredefinedExcelTable(IsfeapBool);
                        CommonUtilities.RequirementTable(xlWorkbook, xlWorkSheet, xlWorkMatrixSheet, CommonUtilities.dtRequirement);
                        BtnSync.Enabled = true;
                        BtnRefresh.Enabled = true;
                        LoadingRequirementSheet(CommonUtilities.dtRequirement);

                    }
                    else if (SwitchExcelFunctionality.Text == CommonUtilities.BPMNVisualizer)
                    {
                        for (int p = 1; p <= xlWorkbook?.Sheets?.Count; p++)
                        {
                            var sheet = (Worksheet)xlWorkbook.Sheets[p];
                            CredentialsSheet = xlWorkbook.Worksheets.OfType<Worksheet>().FirstOrDefault(ws => ws.Name == CommonUtilities.CredentialsSheet);
                            if (CredentialsSheet != null && !string.IsNullOrEmpty(CredentialsSheet.Cells[3, 3].Value))
                            { 
                            // Only sheets whose name ends in a diagram ID listed in C3 are loaded;
                            // for example, a sheet named Process_42 splits on underscores to the
                            // last segment 42, and if C3 contains 42 that sheet becomes
                            // xlBpmnWorksheet.
                            if (CredentialsSheet.Cells[3, 3].Value.Contains(System.Linq.Enumerable.LastOrDefault((sheet.Name.Split('_'))).ToString()))
                            {
                                Ischangerestrict = false;
                                Ischangeset = false;
                                xlBpmnWorksheet = sheet;
                                // Convert.ToInt32 throws when that last segment is not a whole
                                // number; the outer catch then logs it, skipping the remaining
                                // sheets and the final flag settings.
                                Session.diagram = Session.Repository.GetDiagramByID(Convert.ToInt32(System.Linq.Enumerable.LastOrDefault((sheet.Name.Split('_')))));

                                    CommonUtilities.LoadPredefinedBPMNExcelTable(xlBpmnWorksheet.Name);
                                CommonUtilities.BpmnTable(xlWorkbook, xlBpmnWorksheet, CommonUtilities.dtBPMN);
                                BtnSync.Enabled = true;
                                BtnRefresh.Enabled = true;
                                }
                            }
                        }
                        // After every matching diagram sheet is loaded, the BPMN sheet is reset to
                        // the sheet the user is viewing, and cell A1 is selected before that sheet
                        // is loaded.
                        xlBpmnWorksheet = (Worksheet)xlWorkbook.ActiveSheet;
                        
                        xlBpmnWorksheet.Cells[1,1].Select();
                        Event_unsubscribe();
                        LoadingBPMNSheet();
                    }

                }

                // Reached only when no step threw, so after a logged exception these flags stay
                // false and OpenRepositoryBtn stays enabled.
                Ischangerestrict = true;
                Ischangeset = true;
                OpenRepositoryBtn.Enabled = false;
                Iscolorset = true;
                
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }

                // Runs after both a normal finish and a logged exception, because the catch does
                // not rethrow.
                AlertMessages.Close();      
            }
        }
    }
}
#pragma warning restore 1591
