/*
 * Refreshes the workbook against the model in one of two modes, chosen by the text of the ribbon's
 * functionality switch. In requirement mode it reloads the requirement data, resets cell colouring
 * on the main sheet and exports the requirements. In BPMN mode it diffs the current BPMN table
 * against the stored one and records a connection entry for each changed row that names a target.
 * Then, for each sheet whose name ends in an id found on the credentials sheet, it resets
 * formatting, selects that diagram and exports it. Any failure is logged and the cursor is
 * restored.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using EA;
using EAWordImporter;
using EAWordImporter.Properties;
using Excel = Microsoft.Office.Interop.Excel;
using Microsoft.Office.Core;
using Microsoft.Office.Tools.Ribbon;
using Styles = EAWordImporter.CommonUtilities;

namespace EAWIExcel
{
    public partial class EAWIExcelRIbbon
    {    

        public void Sync()
        {
            try
            {
                SetCursorToWaiting();
                string activeSheetName = xlWorkbook.ActiveSheet.Name;
                if (SwitchExcelFunctionality.Text == CommonUtilities.SysMLReqtManager)
                {
                    try
                    {
                        //auto toggle to Matrix Sheet
                        if (activeSheetName == CommonUtilities.RequirementMatrixSheet)
                        {
                            // Moves the work onto the main requirement sheet so the reload and
                            // recolouring below act on it. A failure here is only logged, and the
                            // sync still goes on.
                            xlWorkSheet.Activate();
                        }
                    } catch(Exception ex)
                    {
                        ErrorLogs.LogException(ex);
                    }


                    LoadRequirementData(true);
                    // The counts are read after the reload. The Cells indices below are relative
                    // to the used range's top-left cell, not to A1.
                    int rowCount = xlWorkSheet.UsedRange.Rows.Count;
                    int colCount = xlWorkSheet.UsedRange.Columns.Count;

                    // Data starts at row 3 and column 2. Cells left of the GUID column are set to
                    // white, and the GUID column and everything to its right get the shadow style.
                    for (int i = 3; i <= rowCount; i++)
                    {
                        for (int j = 2; j <= colCount; j++)
                        {
                            Excel.Range cell = xlWorkSheet.UsedRange.Cells[i, j];
                            if (j < CommonUtilities.columnDGuidIndex)
                            {
                                cell.Interior.Color = Color.White;
                            }
                            else
                            {
                                cell.Style = Globals.ThisAddIn.Application.ActiveWorkbook.Styles[CommonUtilities.DGuidShadow];
                            }
                        }
                    }
                    ExportRequirement();
                    SetCursorToDefault();
                    // Starting a new list after the export means the next sync begins with no
                    // removed connectors recorded.
                    RemovedConnectorMap = new List<CommonUtilities.RMatrixMapping>();
                } else if (SwitchExcelFunctionality.Text == CommonUtilities.BPMNVisualizer)
                {
                    Chkcredentialsheet();

                    // DataRowComparer.Default compares rows by field values, and Except returns
                    // distinct current rows that are absent from the stored table. For example, a
                    // row whose target changed appears here, while an unchanged row does not.
                    List<DataRow> q = fulldtCurrentBPMN.AsEnumerable().Except(CommonUtilities.fulldtBPMN.AsEnumerable(), DataRowComparer.Default).ToList();
                    // CopyToDataTable throws on an empty sequence, so an empty table is built in
                    // that case instead.
                    if (q.Count > 0)
                    {
                        dtUpdatedRequirements = q.CopyToDataTable();
                    } else
                    {
                        dtUpdatedRequirements = new DataTable();
                    }
                    // The export looks its rows up among the links to delete by GUID; this path deletes none.
                    dtConnectorDelete = CommonUtilities.fulldtBPMN.Clone();
                    foreach (DataRow dr in dtUpdatedRequirements.Rows)
                    {
                        // A row without a target makes no connection entry.
                        if (dr[CommonUtilities.BTarget].ToString() != string.Empty)
                        {

                            Element source = Session.Repository.GetElementByGuid(dr[CommonUtilities.BPguid].ToString());
                            Element target = Session.Repository.GetElementByGuid(dr[CommonUtilities.BTarget].ToString());
                            string connectorGuid = string.Empty;
                            if (source != null && target != null)
                            {

                                // Scans the source's connectors for one whose supplier is the
                                // target element. There is no break, so the last match wins. The
                                // GUID stays empty when nothing matches or when either GUID lookup
                                // returned null.
                                for (short i = 0; i < source.Connectors.Count; i++)
                                {
                                    Connector con = source.Connectors.GetAt(i);
                                    if (con.SupplierID == target.ElementID)
                                    {
                                        connectorGuid = con.ConnectorGUID;
                                    }
                                }

                            }

                            CommonUtilities.lstBPMNConnectedEnds.Add(new CommonUtilities.BpmnMapping
                            {
                                Source = dr[CommonUtilities.BPguid].ToString(),
                                Target = dr[CommonUtilities.BTarget].ToString(),
                                ConName = dr[CommonUtilities.BConnector_Names].ToString(),
                                ConStero = dr[CommonUtilities.BConnector_Types].ToString(),
                                ConnGuid = connectorGuid,
                                SheetName = dr[CommonUtilities.BSheetName].ToString()
                            });
                        }
                    }

                    //check credential sheet exist in workbook and set the diagram
                    for (int sheetIndex = 1; sheetIndex <= xlWorkbook?.Sheets?.Count; sheetIndex++)
                    {
                        // Excel sheet indexes are 1-based. The credentials sheet is looked up
                        // again on every pass.
                        Excel.Worksheet sheet = xlWorkbook?.Sheets[sheetIndex];
                        CredentialsSheet = xlWorkbook.Worksheets.OfType<Excel.Worksheet>().FirstOrDefault(ws => ws.Name == CommonUtilities.CredentialsSheet);

                        if (CredentialsSheet != null && !string.IsNullOrEmpty(CredentialsSheet.Cells[3, 3].Value))
                        {
                            string credentials = CredentialsSheet.Cells[3, 3].Value;
                            // The diagram id is the text after the last underscore, so a sheet
                            // named Process_42 gives 42. A name with no underscore gives the whole
                            // name. Contains is a substring test over the credentials cell text.
                            string diagramId = sheet.Name.Split('_').LastOrDefault();
                            if (credentials.Contains(diagramId.ToString()))
                            {
                                xlBpmnWorksheet = sheet;

                                int rowCount = xlBpmnWorksheet.UsedRange.Rows.Count;
                                int colCount = xlBpmnWorksheet.UsedRange.Columns.Count;
                                // Row 1 and column 1 are skipped. Column 2 keeps its format, and
                                // column 4 gets workbook style 15 only while it lies left of the
                                // GUID column. Other columns left of the GUID column go white.
                                for (int i = 2; i <= rowCount; i++)
                                {
                                    for (int j = 2; j <= colCount; j++)
                                    {
                                        Excel.Range cell = xlBpmnWorksheet.UsedRange.Cells[i, j];
                                        if (j == 2 || j == 4)
                                        {
                                            if (j == 4 && j < CommonUtilities.columnDGuidIndex)
                                            {
                                                cell.Style = xlWorkbook.Styles[15];
                                            }
                                        } 
                                        else if (j < CommonUtilities.columnDGuidIndex)
                                        {
                                            cell.Interior.Color = Color.White;
                                        }
                                    }
                                }

                                // Convert.ToInt32 throws on a non-numeric id; the outer catch then
                                // takes over and the loop ends. Otherwise each matching sheet
                                // selects its diagram and exports in turn.
                                Session.diagram = Session.Repository.GetDiagramByID(Convert.ToInt32(diagramId));
                                ExportBPMN();
                                SetCursorToDefault();
                            }
                        }
                    }


                }
            }
            catch (Exception ex)
            {
                // Restoring the cursor here keeps a failed sync from leaving it in the waiting
                // state.
                ErrorLogs.LogException(ex);
                SetCursorToDefault();
            }
        }
    }
}
