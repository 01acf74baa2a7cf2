/*
 * Keeps values in the BPMN worksheet consistent, sharing the static xlBpmnWorksheet, TargetData
 * and Iscolorset with the rest of the ribbon class. preventExistingValue writes TargetData back
 * into a blanked cell within the data rows. UpdateCellValue copies an edited cell to rows with the
 * same column-3 key and restyles them according to Iscolorset.
 */
using Microsoft.Office.Tools.Ribbon;
using System;
using Excel = Microsoft.Office.Interop.Excel;
using System.Windows.Forms;


using System.Drawing.Imaging;
using EAWordImporter;

namespace EAWIExcel
{
    public partial class EAWIExcelRIbbon : RibbonBase
    {
        public static void preventExistingValue(Excel.Range Target)
        {
            // Searching backwards by rows for any value yields the last row holding data, so only
            // cells at or above it are refilled.
            int rowCount = xlBpmnWorksheet.Cells.Find("*", System.Type.Missing,
                 Type.Missing, Type.Missing, Excel.XlSearchOrder.xlByRows,
                 Excel.XlSearchDirection.xlPrevious, false, Type.Missing,
                 Type.Missing).Row;

            if (Target.Row <= rowCount && (Target?.Value2 == null || Convert.ToString(Target?.Value2).Trim() == ""))
            {
                Target.Value2 = TargetData;
                // Clearing the flag means a later UpdateCellValue call skips applying the indexed
                // style.
                Iscolorset = false;
            }
        }

        private static void UpdateCellValue(int targetColumnCount, int targetRowcount)
        {
            int NoOfRows = xlBpmnWorksheet.UsedRange.Rows.Count;
            // The bound runs one past the used row count, so 10 used rows scan rows 1 to 11.
            for (int iCount = 1; iCount <= NoOfRows+1; iCount++)
            {
                // Every row with the same column-3 value gets the edited value, including the
                // edited row itself. A blank key matches only the edited row.
                if ((iCount == targetRowcount || !String.IsNullOrEmpty(Convert.ToString(xlBpmnWorksheet.Cells[targetRowcount, 3].Value)))
                    && xlBpmnWorksheet.Cells[targetRowcount, 3].Value == xlBpmnWorksheet.Cells[iCount, 3].Value)
                {
                    xlBpmnWorksheet.Cells[iCount, targetColumnCount].Value = xlBpmnWorksheet.Cells[targetRowcount, targetColumnCount].Value;
                    if (Iscolorset)
                    {
                        xlBpmnWorksheet.Cells[iCount, targetColumnCount].Style = Globals.ThisAddIn.Application.ActiveWorkbook.Styles[11];
                    }

                    // Cells left empty after the copy fall back to the Normal style, overriding
                    // any style just applied.
                    if (String.IsNullOrEmpty(Convert.ToString(xlBpmnWorksheet.Cells[iCount, targetColumnCount].Value)))
                    {
                        xlBpmnWorksheet.Cells[iCount, targetColumnCount].Style = Globals.ThisAddIn.Application.ActiveWorkbook.Styles["Normal"];
                    }
                }
            }
        }
    }
}
