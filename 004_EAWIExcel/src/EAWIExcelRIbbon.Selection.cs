/*
 * Tracks worksheet selections for the ribbon by checking whether each selection should raise a
 * warning and recording the selected cell's content. The selection handlers store each check's
 * result in shared static flags and log any exception rather than letting it escape the event. The
 * requirement check reads the static worksheet and change-set flag, writes the captured content to
 * TargetData, and judges the position against the last used row and a GUID column index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Tools.Ribbon;
using Worksheet = Microsoft.Office.Interop.Excel.Worksheet;

namespace EAWIExcel
{
    public partial class EAWIExcelRIbbon : RibbonBase
    {
        /// <summary>
        /// If the check throws, the flag keeps its previous value because the assignment never
        /// runs.
        /// </summary>
        private static void Worksheet_RequirementSelection(Microsoft.Office.Interop.Excel.Range Target)
        {
                try
                {
                    IsRequirementWarns = WarningCheckForRequirement(Target);
                }
                catch (Exception e)
                {
                    EAWordImporter.ErrorLogs.LogException(e);
                }
        }
        private static void Worksheet_BPMNSelection(Microsoft.Office.Interop.Excel.Range Target)
        {
                try
                {
                    ISBPMNWarns = WarningCheckForBPMN(Target);
                }
                catch (Exception e)
                {
                    EAWordImporter.ErrorLogs.LogException(e);
                }
        }
        private static bool WarningCheckForRequirement(Microsoft.Office.Interop.Excel.Range Target)
        {
            // Outside change-set mode there is never a warning, and TargetData is left unchanged.
            if (Ischangeset)
            {
                // For a multi-cell selection these are the top-left cell's column and row.
                int currentColumn = Target.Cells.Column;
                int currentRow = Target.Cells.Row;

                // Searching backwards by rows finds the last row with any content; adding one
                // keeps the row just below the data in range.
                int LastRow = xlWorkSheet.Cells.Find("*", Type.Missing, Type.Missing, Type.Missing,
                    XlSearchOrder.xlByRows, XlSearchDirection.xlPrevious, false, Type.Missing, Type.Missing).Row + 1;

                if ((currentColumn == 3 && currentRow <= 2) || (currentColumn == 9 && currentRow >= 2))
                {
                    try
                    {
                        // A multi-cell selection yields a 1-based 2-D array, so [1,1] is its
                        // top-left value; a single cell is not an array, so the cast throws and
                        // Value2 is used.
                        TargetData = ((object[,])Target.Value[XlRangeValueDataType.xlRangeValueDefault])[1, 1]?.ToString();
                    }
                    catch
                    {
                        TargetData = Target.Value2;
                    }
                }
                else
                {
                    try
                    {
                        // An empty single cell casts to null and its value is converted; a
                        // multi-cell array clears TargetData; a filled single cell fails the cast.
                        object myData = (object[,])Target.Value[XlRangeValueDataType.xlRangeValueDefault];
                        if (myData == null)
                        {
                            TargetData = Convert.ToString(Target.Value);
                        }
                        else
                        {
                            TargetData = null;
                        }
                    }
                    catch (Exception)
                    {
                        if (Target.Formula != "")
                        {
                            TargetData = Target.Formula;
                        }
                        else
                        {
                            TargetData = Target.Value2;
                        }
                    }
                    // An apostrophe, Excel's text prefix, is added when column 2 is empty or
                    // differs from the row above.
                    if (currentColumn == 6
                        && (xlWorkSheet.Cells[currentRow, 2].Value != xlWorkSheet.Cells[currentRow - 1, 2].Value
                        || xlWorkSheet.Cells[currentRow, 2].Value == null))
                    {
                        TargetData = TargetData == null ? "'" : "'" + TargetData;
                    }
                }
                // Example: row 5, column 4 with column 3 of row 4 blank returns true; a cell
                // outside rows 4..LastRow or columns 3 to below columnDGuidIndex always returns
                // true.
                if (currentRow >= 4 && currentRow <= LastRow &&
                    currentColumn >= 3 && currentColumn < EAWordImporter.CommonUtilities.columnDGuidIndex)
                {

                    if (string.IsNullOrWhiteSpace(Convert.ToString(xlWorkSheet.Cells[currentRow - 1, 3].Value)))
                    {
                        return true;
                    }
                    else return false;
                }
                else return true;
            }
            else return false;
        }

        /// <summary>
        /// Collects the column's values that start with "E"; empty cells become "" and are dropped,
        /// and columnIndex counts from the range's first column.
        /// </summary>
        private static List<string> GetColumnValuesWithConditions(Microsoft.Office.Interop.Excel.Range usedRange, int columnIndex)
        {
            var values = usedRange.Value as object[,];

            return Enumerable.Range(1, usedRange.Rows.Count)
                .Select(row => Convert.ToString(values[row, columnIndex]))
                .Where(value => !string.IsNullOrEmpty(value) && value.StartsWith("E"))
                .ToList();
        }
    }
}
