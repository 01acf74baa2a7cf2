using System.Windows.Forms;
using System;
using Microsoft.Office.Tools.Ribbon;
using Microsoft.Office.Tools;
using Excel = Microsoft.Office.Interop.Excel;
using EAWordImporter;

namespace EAWIExcel
{
    public partial class EAWIExcelRIbbon : RibbonBase
    {
        private static void borderLining(bool ExtraRow)
        {
            try
            {
                xlWorkSheet.EnableOutlining = true;
                int lastRowToStart = CommonUtilities.GetRowRange(xlWorkSheet);
                Excel.Range oRange = xlWorkSheet.Range["B" + lastRowToStart + ":M" + lastRowToStart];
                if (ExtraRow == true)
                {
                    int newLastRowToStart = lastRowToStart + 1;
                    // Column 5 is E; the list choices come from the XML values.
                    xlWorkSheet.Cells[newLastRowToStart, 5].Validation.Add(Excel.XlDVType.xlValidateList, Type.Missing, Excel.XlFormatConditionOperator.xlBetween, CommonUtilities.GetValuesFromXML());
                    xlWorkSheet.Range["I" + newLastRowToStart + ":M" + newLastRowToStart].Style = xlWorkbook.Styles[CommonUtilities.DGuidShadow];
                    recreateBorder = false;
                    oRange = xlWorkSheet.Range["B" + newLastRowToStart + ":M" + newLastRowToStart];
                }
                else if (ExtraRow == false)
                {
                    int? newLastRowToStart = CommonUtilities.GetRowRange(xlWorkSheet) + 1;
                    // newLastRowToStart - 1 is the last row counted by GetRowRange, so column C of
                    // that row decides BorderRow.
                    if (!string.IsNullOrEmpty(xlWorkSheet.Cells[newLastRowToStart - 1, 3].Value))
                    {
                        BorderRow = 2;
                    }
                    else
                    {
                        BorderRow = 1;
                    }
                    if (BorderRow==1)
                    {
                        // The target row is recomputed from GetRowRange after this deletion.
                        xlWorkSheet.Range["A" + newLastRowToStart + ":M" + newLastRowToStart].EntireRow.Delete(Excel.XlDeleteShiftDirection.xlShiftUp);
                        recreateBorder = true;
                        newLastRowToStart = CommonUtilities.GetRowRange(xlWorkSheet) + BorderRow;
                        xlWorkSheet.Range["I" + newLastRowToStart + ":M" + newLastRowToStart].Style = xlWorkbook.Styles[CommonUtilities.DGuidShadow];
                        oRange = xlWorkSheet.Range["A" + newLastRowToStart + ":M" + newLastRowToStart];
                    }
                    else
                    {
                        // oRange keeps its B:M range on lastRowToStart here, so that row is the
                        // one rebordered.
                        xlWorkSheet.Range["A" + (newLastRowToStart + 1) + ":M" + (newLastRowToStart + 1)].EntireRow.Delete(Excel.XlDeleteShiftDirection.xlShiftUp);
                        recreateBorder = true;
                    }                   

                }
                // Only addresses starting at A1 or A2 are moved to start at B2; for example
                // $A$2:$M$2 becomes $B$2:$M$2, while $A$7:$M$7 is left unchanged.
                string addressLocalCopy = oRange.get_AddressLocal(true, true, Excel.XlReferenceStyle.xlA1, Type.Missing, Type.Missing).Replace("$A$2:", "$B$2:").Replace("$A$1:", "$B$2:");
                Excel.Range borderRng = xlWorkSheet.Range[addressLocalCopy];
                borderRng.Borders.Color = System.Drawing.Color.Black;
                borderRng.Borders.LineStyle = Excel.XlLineStyle.xlContinuous;
                borderRng.Borders.Weight = Excel.XlBorderWeight.xlThin;
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so any sheet changes already made stay in
                // place.
                ErrorLogs.LogException(ex);
            }

        }

    }
}
