using System;
using EAWordImporter;
using Microsoft.Office.Tools.Ribbon;
using Excel = Microsoft.Office.Interop.Excel;
namespace EAWIExcel
{
    public partial class EAWIExcelRIbbon : RibbonBase
    {
        private static void BPMNborderLining(bool ExtraRow)
        {
            try
            {
                xlBpmnWorksheet.EnableOutlining = true;
                int Ystart = CommonUtilities.GetRowRange(xlBpmnWorksheet);
                int Xstart = CommonUtilities.GetColumnRange(xlBpmnWorksheet);
                Excel.Range rng = xlBpmnWorksheet.Range["B" + Ystart.ToString() + ":I" + Ystart.ToString()];
                string borderAddress;

                if (ExtraRow)
                {
                    int ystartshort = Ystart + 1;
                    xlBpmnWorksheet.Cells[ystartshort, 5].Validation.Add(Excel.XlDVType.xlValidateList, Type.Missing, Excel.XlFormatConditionOperator.xlBetween, string.Join(",", CommonUtilities.elementLists));
                    xlBpmnWorksheet.Cells[ystartshort, 8].Validation.Add(Excel.XlDVType.xlValidateList, Type.Missing, Excel.XlFormatConditionOperator.xlBetween, string.Join(",", CommonUtilities.connectorList));
                    int bpmnlastrow = xlBpmnWorksheet.UsedRange.Rows.Count;
                    int increment = 0;
                    for (int i = 4; i <= bpmnlastrow + 1; i++)
                    {
                        if (Convert.ToString((object)xlBpmnWorksheet.Cells[i, 3].Value).StartsWith("E"))
                        {
                            if (Convert.ToString((object)xlBpmnWorksheet.Cells[i, 3].Value) != Convert.ToString((object)xlBpmnWorksheet.Cells[i - 1, 3].Value))
                            {
                                increment += 1;
                            }
                        }
                    }
                    xlBpmnWorksheet.Cells[Ystart, 3].Value = "E" + (100 + increment).ToString();
                    xlBpmnWorksheet.Cells[Ystart, 3].Font.Bold = true;
                    xlBpmnWorksheet.Cells[Ystart, 3].Font.Color = System.Drawing.Color.Gray;
                    if (string.IsNullOrEmpty(xlBpmnWorksheet.Cells[Ystart, 5].Value))
                    {
                        xlBpmnWorksheet.Cells[Ystart, 5].Value = "Activity";
                        xlBpmnWorksheet.Cells[Ystart, 5].Style = Globals.ThisAddIn.Application.ActiveWorkbook.Styles[11];
                    }

                    xlBpmnWorksheet.Cells[Ystart, 2].Value = "{" + System.Guid.NewGuid().ToString().ToUpper() + "}";

                    xlBpmnWorksheet.Range["C" + ystartshort.ToString() + ":C" + ystartshort.ToString()].Style = xlWorkbook.Styles[CommonUtilities.DGuidShadow];
                    rng = xlBpmnWorksheet.Range["B" + ystartshort.ToString() + ":I" + ystartshort.ToString()];

                    System.Data.DataTable dtBPMN = Import_to_BpmnGrid(xlBpmnWorksheet, false);
                    bpmnlastrow = xlBpmnWorksheet.UsedRange.Rows.Count;
                    for (int i = 4; i <= bpmnlastrow + 1; i++)
                    {
                        xlBpmnWorksheet.Cells[i, 9].Validation.Delete();
                        xlBpmnWorksheet.Cells[i, 9].Validation.Add(Excel.XlDVType.xlValidateList, Type.Missing, Excel.XlFormatConditionOperator.xlBetween, "--," + CommonUtilities.parentID(dtBPMN));
                    }
                }
                else if (ExtraRow == false)
                {
                    Ystart = CommonUtilities.GetRowRange(xlBpmnWorksheet) + 1;
                    if (!string.IsNullOrEmpty(xlBpmnWorksheet.Cells[Ystart - 1, 4].Value))
                    {
                        BorderRow = 2;
                    }
                    else
                    {
                        BorderRow = 1;
                    }

                    if (BorderRow == 1)
                    {
                        rng = xlBpmnWorksheet.Range["B" + Ystart.ToString() + ":I" + Ystart.ToString()];
                    }
                    else
                    {
                        xlBpmnWorksheet.Range["B" + (Ystart + 1).ToString() + ":I" + (Ystart + 1).ToString()].EntireRow.Delete(Excel.XlDeleteShiftDirection.xlShiftUp);
                        recreateBorder = true;
                    }

                }
                borderAddress = rng.Address[true, true, Excel.XlReferenceStyle.xlA1].Replace("$A$2", "$B$2").Replace("$A$1", "$B$2");
                Excel.Range targetRange = xlBpmnWorksheet.Range[borderAddress];
                targetRange.Borders.Color = System.Drawing.Color.Black;
                targetRange.Borders.LineStyle = Excel.XlLineStyle.xlContinuous;
                targetRange.Borders.Weight = Excel.XlBorderWeight.xlThin;
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }
    }
}
