/*
 * Handles an edit on the BPMN worksheet when change tracking (Ischangeset) is on. An edit in
 * column 6 while isNxtActCheck is false, or in cell A1, is reverted to the value held in
 * TargetData. Otherwise the edited cell is restyled, missing "SL"/"E" IDs are filled into column
 * 3, and the border, sequence-flow and cell-update helpers run for the relevant columns. Excel
 * events stay off while the handler writes to the sheet and are turned back on in the finally
 * block.
 */
using EAWordImporter;
using Microsoft.Office.Tools.Excel;
using System;
using System.Drawing;
using Excel = Microsoft.Office.Interop.Excel;
using MessageBox = System.Windows.Forms.MessageBox;

namespace EAWIExcel
{
    public partial class EAWIExcelRIbbon : Microsoft.Office.Tools.Ribbon.RibbonBase
    {
        //workbook service for getting the changes in Excel 
        public static void BPMNWorksheet_Change(Excel.Range Target)
        {

            try
            {
                // Nothing happens unless the shared Ischangeset flag is set.
                if (Ischangeset)
                {

                    // Only the first cell of a multi-cell Target sets the column and row used
                    // below.
                    Int32 iCell = Target.Cells.Column;
                    Int32 iRow = Target.Cells.Row;
                    // Searching for "*" by rows, backwards from the start, finds the bottom-most
                    // row holding any content.
                    int LastUsedRow = xlBpmnWorksheet.Cells.Find("*", System.Type.Missing,
                                                 System.Type.Missing, System.Type.Missing,
                                                 Excel.XlSearchOrder.xlByRows, Excel.XlSearchDirection.xlPrevious,
                                                 false, System.Type.Missing, System.Type.Missing).Row;
                    // Turned off so the handler's own writes don't raise this change event again;
                    // the finally block turns it back on.
                    Globals.ThisAddIn.Application.EnableEvents = false;
                    // Both shared flags are only set here, never cleared, so once they are true
                    // every later edit is reverted.
                    if ((iCell == 6 && isNxtActCheck == false) || (iCell == 1 && iRow == 1))
                    {
                        ISBPMNWarns = true;
                        warns = true;
                    }
                    if (ISBPMNWarns == true && warns == true)
                    {
                        // Writes TargetData back over the edit; for columns past 9 the fill and
                        // style are reset as well.
                        Target.Value2 = TargetData;

                        if (iCell > 9)
                        {
                            xlBpmnWorksheet.Cells[iRow, iCell].Interior.Color = System.Drawing.Color.White;
                            xlBpmnWorksheet.Cells[iRow, iCell].Style = "Normal";
                        }
                    }
                    else
                    {
                        try
                        {
                            if (ISBPMNWarns == false)
                            {
                                // Style index 11 of the active workbook's Styles collection marks
                                // edited cells.
                                Excel.Style styleedit = Globals.ThisAddIn.Application.ActiveWorkbook.Styles[11];

                                if (Iscolorset == true)
                                {
                                    IsUpdated = false;
                                    Target.Style = styleedit;
                                }

                                // Puts back the leading apostrophe when TargetData started with
                                // one.
                                if (TargetData != null && TargetData.StartsWith("'"))
                                {
                                    Target.Value2 = "'" + Target.Value2;
                                }
                                // A type chosen in column 5 gives the row an ID in column 3, but
                                // only if column 3 already holds a value.
                                if (iCell == 5 && xlBpmnWorksheet.Cells[iRow, 3].Value != null)
                                {
                                    Int32 usedRowCount = xlBpmnWorksheet.UsedRange.Rows.Count;
                                    if (xlBpmnWorksheet.Cells[iRow, 5].Value == "Pool" || xlBpmnWorksheet.Cells[iRow, 5].Value == "Lane")
                                    {
                                        Int32 sublane = 0;
                                        // Counts runs of equal "SL" IDs from row 4 down, so the
                                        // next ID goes past the existing ones. For example, SL100,
                                        // SL100, SL101 gives 2, so a new lane gets SL102.
                                        // Convert.ToString turns empty cells into "", so they are
                                        // never counted.
                                        for (Int32 i = 4; i <= usedRowCount + 1; i++)
                                        {
                                            if (Convert.ToString(xlBpmnWorksheet.Cells[i, 3].Value).StartsWith("SL"))
                                            {
                                                if (xlBpmnWorksheet.Cells[i, 3].Value != xlBpmnWorksheet.Cells[i - 1, 3].Value)
                                                {
                                                    sublane = sublane + 1;
                                                }
                                            }
                                        }
                                        // A row that already has an "SL" ID keeps it.
                                        if (Convert.ToString(xlBpmnWorksheet.Cells[iRow, 3].Value).StartsWith("SL"))
                                        { }
                                        else
                                        {
                                            xlBpmnWorksheet.Cells[iRow, 3].Value = "SL" + (100 + sublane);
                                        }
                                    }
                                    else
                                    {
                                        // Same count as for lanes, but over IDs starting with "E".
                                        Int32 elc = 0;
                                        for (Int32 i = 4; i <= usedRowCount + 1; i++)
                                        {
                                            if (Convert.ToString(xlBpmnWorksheet.Cells[i, 3].Value).StartsWith("E"))
                                            {
                                                if (xlBpmnWorksheet.Cells[i, 3].Value != xlBpmnWorksheet.Cells[i - 1, 3].Value)
                                                {
                                                    elc = elc + 1;
                                                }
                                            }
                                        }
                                        if (Convert.ToString(xlBpmnWorksheet.Cells[iRow, 3].Value).StartsWith("E"))
                                        {
                                        }
                                        else
                                        {
                                            // For example, E100, E101 gives elc 2 and the new ID
                                            // E102.
                                            xlBpmnWorksheet.Cells[iRow, 3].Value = "E" + (100 + elc);
                                        }
                                    }
                                }
                                // Editing column 4 on the last filled row redraws the borders for
                                // the new row.
                                if (iCell == 4 && iRow == LastUsedRow)
                                {
                                    BPMNborderLining(true);
                                }
                                if (iCell == 6 && iRow == LastUsedRow)
                                {
                                    // The last row's column 8 defaults to "SequenceFlow" once
                                    // column 6 is filled.
                                    xlBpmnWorksheet.Cells[iRow, 8].Value = "SequenceFlow";
                                    xlBpmnWorksheet.Cells[iRow, 8].Style = Globals.ThisAddIn.Application.ActiveWorkbook.Styles[11];
                                }
                                if ((iCell == 4 || iCell == 9 || iCell == 5) && iRow <= LastUsedRow)
                                {
                                    UpdateCellValue(iCell, iRow);
                                }
                            }

                            // Columns 4, 6 and 8 go to preventExistingValue even when ISBPMNWarns
                            // is true.
                            if (Target.Column == 4 || Target.Column == 6 || Target.Column == 8)
                            {
                                preventExistingValue(Target);
                            }
                            else
                            {
                                // && binds tighter than ||, so this is true for a null value, or
                                // for a blank value when TargetData is also blank.
                                if (Target?.Value2 == null || Convert.ToString(Target?.Value2).Trim() == "" && (TargetData == null || TargetData.Trim() == ""))
                                {
                                    Target.Style = Globals.ThisAddIn.Application.ActiveWorkbook.Styles["Normal"];
                                    BPMNborderLining(false);
                                }
                            }
                        }
                        catch
                        {
                            // Runs when anything in the try above throws. If the cell value does
                            // not parse as a double, Parse throws again and the outer catch logs
                            // it.
                            if (double.Parse(Target?.Value2.ToString()).ToString().Trim() != "" && ISBPMNWarns == false)
                            {
                                Excel.Style styleedit = Globals.ThisAddIn.Application.ActiveWorkbook.Styles[11];

                                if (Iscolorset == true)
                                {
                                    IsUpdated = false;
                                    Target.Style = styleedit;
                                }

                                if (TargetData != null && TargetData.StartsWith("'"))
                                {
                                    Target.Value2 = "'" + Target.Value2;
                                }
                                BPMNborderLining(true);
                            }
                        }

                        // Runs after both the normal and the catch path. It refits the columns and
                        // keeps column B hidden; the range row picks a cell, but EntireColumn
                        // hides the whole column.
                        xlBpmnWorksheet.Columns.AutoFit();

                        (xlBpmnWorksheet.Range["B" + LastUsedRow + ":B" + LastUsedRow]).EntireColumn.Hidden = true;
                    }
                }
                return;
            }
            catch (Exception ex)
            {
                // Errors are logged, not shown, and the finally block still turns events back on.
                ErrorLogs.LogException(ex);
                return;
            }
            finally
            {
                // Runs on every exit path, including the early return when Ischangeset is false.
                Globals.ThisAddIn.Application.EnableEvents = true;
            }
        }
    }
}
