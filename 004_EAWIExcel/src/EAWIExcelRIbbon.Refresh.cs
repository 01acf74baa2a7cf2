/*
 * Handles the ribbon's refresh button by reloading the workbook sheets from the EA repository, in
 * either requirement-manager or BPMN-visualizer mode depending on SwitchExcelFunctionality's text.
 * While IsUpdated is false, it first looks for unsaved sheet edits and asks before discarding
 * them. In BPMN mode this check reloads every matching diagram sheet into fulldtCurrentBPMN and
 * diffs it against CommonUtilities.fulldtBPMN. A confirmed refresh clears and rebuilds the sheets
 * with the CommonUtilities table builders behind a loading dialog. It then marks the workbook
 * updated and resets TargetData and RemovedConnectorMap, and any exception is logged.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.IO;
using EAWordImporter;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Excel;
using System.Data;
using System.Linq;
using EA;
using Microsoft.Office.Core;
using Microsoft.Office.Tools.Ribbon;

namespace EAWIExcel
{
    public partial class EAWIExcelRIbbon
    {
        private void BtnRefresh_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                // Isrefresh starts true and only a No answer at the confirm dialog turns it off.
                Isrefresh = true;
                if (!IsUpdated)
                {
                    if (SwitchExcelFunctionality.Text == CommonUtilities.SysMLReqtManager)
                    {
                        // A null table compares unequal to zero here, so requirement data is
                        // reloaded only when the table exists and is empty.
                        if (dtUpdatedRequirements?.Rows.Count == 0)
                        {
                            LoadRequirementData(false);
                        }

                    }
                    else if (SwitchExcelFunctionality.Text == CommonUtilities.BPMNVisualizer)
                    {
                        fulldtCurrentBPMN = new DataTable();

                        // If the workbook or its sheets are null, the lifted comparison is false
                        // and the loop does not run.
                        for (int sheetIndex = 1; sheetIndex <= xlWorkbook?.Sheets?.Count; sheetIndex++)
                        {
                            Worksheet worksheet = xlWorkbook.Sheets[sheetIndex];
                            CredentialsSheet = xlWorkbook.Worksheets.OfType<Worksheet>().FirstOrDefault(ws => ws.Name == CommonUtilities.CredentialsSheet);

                            if (CredentialsSheet != null && !string.IsNullOrEmpty(CredentialsSheet.Cells[3, 3].Value))
                            {
                                string cellValue = CredentialsSheet.Cells[3, 3].Value;
                                // A sheet matches when the text after its last underscore occurs
                                // anywhere in credentials cell C3. For sheet "Flow_12" the part is
                                // "12", which matches C3 "12;30" and also "112". A name with no
                                // underscore uses the whole name.
                                string lastPart = worksheet.Name.Split('_').LastOrDefault();
                                if (cellValue.Contains(lastPart.ToString()))
                                {
                                    xlBpmnWorksheet = worksheet;
                                    LoadBPMNData(true);
                                }
                            }
                        }


                        // DataRowComparer compares rows by column values, so this keeps the
                        // distinct freshly read rows that have no equal row in the stored
                        // baseline.
                        var c = fulldtCurrentBPMN.AsEnumerable().Except(CommonUtilities.fulldtBPMN.AsEnumerable(), DataRowComparer.Default).ToList();
                        // CopyToDataTable throws on an empty sequence, so an empty difference gets
                        // a new blank table instead.
                        if (c.Count > 0)
                        {
                            dtUpdatedRequirements = c.CopyToDataTable();
                        }
                        else
                        {
                            dtUpdatedRequirements = new DataTable();
                        }
                    }

                    if (dtUpdatedRequirements?.Rows.Count > 0)
                    {
                        if (MessageBox.Show("Changes made in the Excel will lost When doing Syncing from EA?", "Confirm Sync", MessageBoxButtons.YesNo) == DialogResult.No)
                        {
                            Isrefresh = false;
                        }
                    }
                }
                if (Isrefresh == true)
                {
                    ErrorLogs.ImportLog("Refresh Process Started --> BtnRefresh_Click");
                    // These flags stay off while the sheets are rewritten and are set again only
                    // after the load ends, even when it fails, at which point the alert dialog is
                    // also closed.
                    Ischangerestrict = false;
                    Ischangeset = false;
                    Iscolorset = false;
                    AlertMessages alert = new AlertMessages(LanguageUtilities.GetStringValue("ALERT_MESSAGE_DIALOG_LABEL_LOADING"), null);
                    alert.Show();
                    try
                    {
                    try
                    {
                        // Only the exact lowercase ".feap" extension sets the flag; the catch
                        // covers Path.GetExtension throwing on characters invalid in a path.
                        if (Path.GetExtension(ModelNameTextBox.Text) == ".feap")
                        {
                            IsfeapBool = true;
                        }
                        else
                        {
                            IsfeapBool = false;
                        }
                    }
                    catch
                    {
                        IsfeapBool = false;
                    }
                    if (SwitchExcelFunctionality.Text == CommonUtilities.SysMLReqtManager)
                    {
                        // Both sheets are emptied before the predefined table is reloaded and
                        // written back, and PushfromRMatrix then runs on that same dtRequirement.
                        xlWorkSheet.Rows.Clear();
                        xlWorkMatrixSheet.Rows.Clear();
                        CommonUtilities.LoadPredefinedExcelTable(IsfeapBool);
                        CommonUtilities.RequirementTable(xlWorkbook, xlWorkSheet, xlWorkMatrixSheet, CommonUtilities.dtRequirement);

                        PushfromRMatrix(CommonUtilities.dtRequirement);

                    }
                    else if (SwitchExcelFunctionality.Text == CommonUtilities.BPMNVisualizer)
                    {
                        for (int sheetIndex = 1; sheetIndex <= xlWorkbook?.Sheets?.Count; sheetIndex++)
                        {
                            Worksheet worksheet = xlWorkbook.Sheets[sheetIndex];
                            CredentialsSheet = xlWorkbook.Worksheets.OfType<Worksheet>().FirstOrDefault(ws => ws.Name == CommonUtilities.CredentialsSheet);

                            if (CredentialsSheet != null && !string.IsNullOrEmpty(CredentialsSheet.Cells[3, 3].Value))
                            {
                                string cellValue = CredentialsSheet.Cells[3, 3].Value;
                                string lastPart = worksheet.Name.Split('_').LastOrDefault();
                                if (cellValue.Contains(lastPart.ToString()))
                                {
                                    xlBpmnWorksheet = worksheet;
                                    xlBpmnWorksheet.Rows.Clear();
                                    // The sheet suffix is parsed as the diagram ID. A non-numeric
                                    // suffix throws here; the finally block still runs, and the
                                    // outer catch logs the error with IsUpdated unchanged.
                                    Session.diagram = Session.Repository.GetDiagramByID(Convert.ToInt32(lastPart));
                                    CommonUtilities.LoadPredefinedBPMNExcelTable(xlBpmnWorksheet.Name);
                                    CommonUtilities.BpmnTable(xlWorkbook, xlBpmnWorksheet, CommonUtilities.dtBPMN);
                                }
                            }
                        }

                        // The BPMN sheet reference becomes whichever sheet is active, not
                        // necessarily the last one rebuilt.
                        xlBpmnWorksheet = xlWorkbook.ActiveSheet;
                        xlBpmnWorksheet.Cells[1, 1].Select();
                        Event_unsubscribe();
                        LoadingBPMNSheet();

                    }

                    }
                    finally
                    {
                        alert.Close();
                        Ischangerestrict = true;
                        Ischangeset = true;
                        Iscolorset = true;
                    }
                    // This is reached only when the reload did not throw; while IsUpdated stays
                    // true, later clicks skip the pending-change check.
                    IsUpdated = true;
                    TargetData = "";
                    RemovedConnectorMap = new List<CommonUtilities.RMatrixMapping>();
                    ErrorLogs.ImportLog("Refresh ended --> BtnRefresh_Click");
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }
    }
}
