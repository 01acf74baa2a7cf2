/*
 * Reacts to worksheet activation by reloading the requirement sheet, the requirement matrix sheet
 * or a diagram sheet, and keeps the matrix sheet in step with the updated requirement list. The
 * activation handler picks a branch from the sheet name, caches that sheet in a shared field,
 * loads its content and then sets the Iscolorset and Ischangeset flags. RelationShipMatrixSync
 * writes a header for each requirement GUID at matching column and row positions offset by 4. It
 * also keeps CommonUtilities.dtReqMatrix, whose columns are those GUIDs and whose row 0 holds
 * their labels, aligned with the sheet.
 */
using System;
using System.Data;
using System.Linq;
using EAWordImporter;
using Excel = Microsoft.Office.Interop.Excel;

namespace EAWIExcel
{
    public partial class EAWIExcelRIbbon : Microsoft.Office.Tools.Ribbon.RibbonBase
    {
        public void AppEvents_SheetActivateEvent(Object Sh)
        {
            Excel.Worksheet Sheet = (Excel.Worksheet)Sh;
            // diaContains is recomputed only when the list has entries; otherwise it keeps its
            // earlier value, which the diagram branch clears after use.
            if (CommonUtilities.diagList != null && CommonUtilities.diagList.Count > 0)
            {
                diaContains = CommonUtilities.diagList.Any(p => p.diagName == Sheet.Name);
            }

            // Default-named sheets such as "Sheet1" and the credentials sheet return early, before
            // the flags are reset.
            if (Sheet.Name.StartsWith("Sheet") || Sheet.Name == CommonUtilities.CredentialsSheet)
            {
                return;
            }

            try
            {
                // Both flags are cleared on each activation; a branch sets Iscolorset after
                // loading its sheet, and sets Ischangeset only when Ischangerestrict is on.
                Ischangeset = false;
                Iscolorset = false;
                if (Sheet.Name == CommonUtilities.RequirementSheet)
                {
                    // The first activation caches the sheet; later activations keep the cached
                    // reference.
                    if (xlWorkSheet == null)
                    {
                        xlWorkSheet = Sheet;
                    }
                    // FileRead runs before loading whenever IsFileRead is still false.
                    if (!IsFileRead)
                    {
                        FileRead();
                    }
                    LoadingRequirementSheet(dtCurrentRequirements);
                    Iscolorset = true;
                    if (Ischangerestrict)
                    {
                        Ischangeset = true;
                    }
                }
                else if (Sheet.Name == CommonUtilities.RequirementMatrixSheet)
                {
                    if (xlWorkMatrixSheet == null)
                    {
                        xlWorkMatrixSheet = Sheet;
                    }
                    LoadingRequirementMatrixSheet();
                    Iscolorset = true;
                    if (Ischangerestrict)
                    {
                        Ischangeset = true;
                    }
                    // Selects column A just below the used range; a used range starting at row 1
                    // with 10 rows gives A11.
                    int usedRows = xlWorkMatrixSheet.UsedRange.Rows.Count + 1;
                    xlWorkMatrixSheet.Cells[usedRows, 1].Select();
                }
                else if (diaContains)
                {
                    xlBpmnWorksheet = null;
                    xlBpmnWorksheet = (Excel.Worksheet)Sh;
                    if (!IsFileRead)
                    {
                        FileRead();
                    }
                    // The diagram ID is the text after the last underscore in the sheet name, so
                    // "Process_42" gives 42; a non-numeric tail makes Convert.ToInt32 throw, which
                    // the catch logs.
                    int diagID = Convert.ToInt32(xlBpmnWorksheet.Name.Split('_').LastOrDefault());
                    Session.diagram = Session.Repository.GetDiagramByID(diagID);
                    Event_unsubscribe();
                    LoadingBPMNSheet();
                    Iscolorset = true;
                    if (Ischangerestrict)
                    {
                        Ischangeset = true;
                    }
                    SelectEAPackage.Text = Session.diagram.Name;
                    // Cleared so a later activation does not reuse this match when diagList is
                    // empty and diaContains is not recomputed.
                    diaContains = false;
                    xlBpmnWorksheet.Cells[1, 1].Select();
                }
            }
            catch (Exception ex)
            {
                // Errors are logged, not rethrown, so nothing escapes the handler from inside the
                // try.
                ErrorLogs.LogException(ex);
            }
        }

        private void RelationShipMatrixSync()
        {
            try
            {
                // Requirement data is reloaded only when the requirement sheet has been cached.
                if (xlWorkSheet != null)
                {
                    LoadRequirementData(false);
                }
                // Both range helpers run on the matrix sheet before dtReqMatrix is consulted
                // below.
                CommonUtilities.GetRowRange(xlWorkMatrixSheet);
                CommonUtilities.GetColumnRange(xlWorkMatrixSheet);
                foreach (DataRow dr in dtUpdatedRequirements.Rows)
                {
                    // Rows whose name is empty are skipped entirely.
                    if (!string.IsNullOrEmpty(dr[CommonUtilities.CName].ToString()))
                    {
                        // A GUID with no dtReqMatrix column gets new headers; a known GUID only
                        // has its labels refreshed.
                        if (!CommonUtilities.dtReqMatrix.Columns.Contains(dr[CommonUtilities.CRGuid].ToString()))
                        {
                            // The new position is the current column count plus 4, so with 5
                            // columns already present the GUID goes to column 9 in rows 2 and 3,
                            // and to row 9 in columns 2 and 3. Row 2 holds the GUID, row 3 the
                            // label.
                            Microsoft.Office.Interop.Excel.Range rangeObj = xlWorkMatrixSheet.Cells[2, CommonUtilities.dtReqMatrix.Columns.Count + 4];
                            rangeObj.Style = Globals.ThisAddIn.Application.ActiveWorkbook.Styles[CommonUtilities.ColumnsColor];
                            rangeObj.Orientation = 90;
                            rangeObj.Value = dr[CommonUtilities.CRGuid].ToString();
                            rangeObj = xlWorkMatrixSheet.Cells[3, CommonUtilities.dtReqMatrix.Columns.Count + 4];
                            if (!string.IsNullOrEmpty(dr[CommonUtilities.CId].ToString()))
                            {
                                // The label is "(ID) Name", or just the name when the ID is empty.
                                rangeObj.Value = "(" + dr[CommonUtilities.CId].ToString() + ") " + dr[CommonUtilities.CName].ToString();
                            }
                            else
                            {
                                rangeObj.Value = dr[CommonUtilities.CName].ToString();
                            }
                            rangeObj.Style = Globals.ThisAddIn.Application.ActiveWorkbook.Styles[CommonUtilities.ColumnsColor];
                            rangeObj.Orientation = 90;
                            rangeObj.EntireColumn.AutoFit();
                            // The column count has not yet grown, so this row index equals the
                            // column index used above, keeping the matrix square.
                            rangeObj = xlWorkMatrixSheet.Cells[CommonUtilities.dtReqMatrix.Columns.Count + 4, 2];
                            rangeObj.Value = dr[CommonUtilities.CRGuid].ToString();
                            rangeObj.Style = Globals.ThisAddIn.Application.ActiveWorkbook.Styles[CommonUtilities.ColumnsColor];
                            rangeObj = xlWorkMatrixSheet.Cells[CommonUtilities.dtReqMatrix.Columns.Count + 4, 3];
                            if (!string.IsNullOrEmpty(dr[CommonUtilities.CId].ToString()))
                            {
                                rangeObj.Value = "(" + dr[CommonUtilities.CId].ToString() + ") " + dr[CommonUtilities.CName].ToString();
                            }
                            else
                            {
                                rangeObj.Value = dr[CommonUtilities.CName].ToString();
                            }
                            rangeObj.HorizontalAlignment = Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignLeft;
                            // The column is added only after all cells are written, so every +4
                            // offset above used the old count.
                            CommonUtilities.dtReqMatrix.Columns.Add(dr[CommonUtilities.CRGuid].ToString());
                            if (CommonUtilities.dtReqMatrix.Rows.Count == 0)
                            {
                                // Row 0 holds the labels and is created on first use.
                                CommonUtilities.dtReqMatrix.Rows.Add();
                            }
                            // rangeObj is now the row-side label cell, so its label is what row 0
                            // stores.
                            CommonUtilities.dtReqMatrix.Rows[0][dr[CommonUtilities.CRGuid].ToString()] = rangeObj.Value;
                            rangeObj.Style = Globals.ThisAddIn.Application.ActiveWorkbook.Styles[CommonUtilities.ColumnsColor];
                        }
                        else
                        {
                            // The existing column's ordinal plus 4 locates both the header column
                            // and the header row; the GUID cells are left untouched.
                            int index = CommonUtilities.dtReqMatrix.Columns[dr[CommonUtilities.CRGuid].ToString()].Ordinal;
                            Microsoft.Office.Interop.Excel.Range rangeObj = xlWorkMatrixSheet.Cells[3, index + 4];
                            if (!string.IsNullOrEmpty(dr[CommonUtilities.CId].ToString()))
                            {
                                rangeObj.Value = "(" + dr[CommonUtilities.CId].ToString() + ") " + dr[CommonUtilities.CName].ToString();
                            }
                            else
                            {
                                rangeObj.Value = dr[CommonUtilities.CName].ToString();
                            }
                            rangeObj = xlWorkMatrixSheet.Cells[index + 4, 3];
                            if (!string.IsNullOrEmpty(dr[CommonUtilities.CId].ToString()))
                            {
                                rangeObj.Value = "(" + dr[CommonUtilities.CId].ToString() + ") " + dr[CommonUtilities.CName].ToString();
                            }
                            else
                            {
                                rangeObj.Value = dr[CommonUtilities.CName].ToString();
                            }
                            if (CommonUtilities.dtReqMatrix.Rows.Count == 0)
                            {
                                CommonUtilities.dtReqMatrix.Rows.Add();
                            }
                            // The stored label comes from the row-side cell, matching the
                            // new-column path.
                            CommonUtilities.dtReqMatrix.Rows[0][dr[CommonUtilities.CRGuid].ToString()] = rangeObj.Value;
                        }
                    }
                }
                // Borders are redrawn over the whole used range after the loop so that newly
                // written headers get the same thin black grid.
                xlWorkMatrixSheet.EnableOutlining = true;
                xlWorkMatrixSheet.UsedRange.Borders.Color = System.Drawing.Color.Black;
                xlWorkMatrixSheet.UsedRange.Borders.LineStyle = Microsoft.Office.Interop.Excel.XlLineStyle.xlContinuous;
                xlWorkMatrixSheet.UsedRange.Borders.Weight = Microsoft.Office.Interop.Excel.XlBorderWeight.xlThin;
            }
            catch (Exception ex)
            {
                // Failures are logged and the sync stops at the failing row; the border step is
                // skipped.
                ErrorLogs.LogException(ex);
            }
        }
    }
}
