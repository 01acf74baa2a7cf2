/*
 * Responds to a worksheet edit in one of two ways: it writes the earlier value held in TargetData
 * back into the edited cell, or it marks the cell as changed with the change style and border.
 * Nothing happens unless the shared Ischangeset flag is set. The outcome also depends on the
 * shared IsRequirementWarns, warns, Iscolorset and recreateBorder flags. Excel events stay off
 * while the handler writes to cells. Any error is logged.
 */
using System;
using System.Drawing;
using Microsoft.Office.Tools.Ribbon;
using Excel = Microsoft.Office.Interop.Excel;
using Microsoft.Office.Interop.Excel;
using EAWordImporter;
using System.Windows.Forms;

namespace EAWIExcel
{
    public partial class EAWIExcelRIbbon : RibbonBase
    {
        public static void Worksheet_Change(Excel.Range Target)
        {
            try
            {
                if (Ischangeset == true)
                {
                    int col_num = Target.Cells.Column;
                    int row_no = Target.Cells.Row;
                    // Searching backwards by rows for any content gives the last non-empty row. On
                    // an empty sheet Find returns null, so reading Row throws and control goes to
                    // the outer catch.
                    int lastRow = xlWorkSheet.Cells.Find("*", Type.Missing, Type.Missing, Type.Missing, XlSearchOrder.xlByRows, XlSearchDirection.xlPrevious, false, Type.Missing, Type.Missing).Row;
                    // Without this, each assignment to Target below would raise this change event
                    // again.
                    Globals.ThisAddIn.Application.EnableEvents = false;
                    // An edit to A1 turns on warning mode, and nothing here turns it off.
                    if (col_num == 1 && row_no == 1)
                    {
                        IsRequirementWarns = true;
                    }
                    // In warning mode the edit is undone by writing TargetData back. Cells past
                    // column 13 also lose their highlighting.
                    if (IsRequirementWarns == true && warns == true)
                    {
                        Target.Value2 = TargetData;
                        if (col_num > 13)
                            {
                                xlWorkSheet.Cells[row_no, col_num].Interior.Color = System.Drawing.Color.White;
                                xlWorkSheet.Cells[row_no, col_num].Style = "Normal";
                            }
                        }
                    else
                    {
                        try
                        {
                            // A prior IF formula is always written back, so such formulas cannot
                            // be overwritten here.
                            if (!string.IsNullOrEmpty(TargetData) && TargetData.StartsWith("=IF"))
                            {
                                Target.Value2 = TargetData;
                            }
                            else
                            {
                                // An edit counts as a change only if the new text is non-blank and
                                // differs from TargetData with its leading apostrophe removed. For
                                // example, if TargetData is "'abc", typing "abc" counts as
                                // unchanged, while typing "abd" is a change and gets stored as
                                // "'abd".
                                if (Target?.Value2 != null && Convert.ToString(Target?.Value2).Trim() != "" && Convert.ToString(Target?.get_Value()).Trim() != TargetData?.TrimStart('\''))
                                {
                                    if (!IsRequirementWarns)
                                    {
                                        if (TargetData != null && TargetData.StartsWith("'"))
                                        {
                                            Target.Value2 = "'" + Target.Value2;
                                        }
                                        Excel.Style wsStyle = Globals.ThisAddIn.Application.ActiveWorkbook.Styles[CommonUtilities.CellChangeColor];
                                        if (Iscolorset)
                                        {
                                            IsUpdated = false;
                                            Target.Style = wsStyle;
                                        }
                                        // An edit in column C of the last used row adds the
                                        // border. Unless recreateBorder is set, column E of that
                                        // row also gets a drop-down list built from
                                        // CommonUtilities.GetValuesFromXML().
                                        if (col_num == 3 && row_no == lastRow)
                                           {
                                               borderLining(true);
                                               if (recreateBorder == false)
                                               {
                                                   xlWorkSheet.Cells[lastRow, 5].Validation.Add(XlDVType.xlValidateList, Type.Missing, XlFormatConditionOperator.xlBetween, CommonUtilities.GetValuesFromXML());
                                               }
                                           }
                                    }
                                }
                                else
                                {
                                    // A blank column C cell inside the used rows gets TargetData
                                    // back. Other blank cells whose prior value was also blank are
                                    // reset to the Normal style with the border removed.
                                    if (Target.Column == 3 && Target.Row <= xlWorkSheet.Cells.Find("*", Type.Missing, Type.Missing, Type.Missing, XlSearchOrder.xlByRows, XlSearchDirection.xlPrevious, false, Type.Missing, Type.Missing).Row && (Target?.Value2 == null || Convert.ToString(Target?.Value2).Trim() == ""))
                                    {
                                        Target.Value2 = TargetData;
                                    }
                                    else if (Target?.Value2 == null || (Convert.ToString(Target?.Value2).Trim() == "" && (TargetData == null || TargetData.Trim() == "")))
                                    {
                                        Target.Style = Globals.ThisAddIn.Application.ActiveWorkbook.Styles["Normal"];
                                        borderLining(false);
                                        if (Target.Column == 6)
                                        {
                                            Target.Value2 = "'";
                                        }
                                    }
                                }
                            }
                        }
                        catch
                        {
                            // This runs when any step of the inner try throws. The cell is marked
                            // as changed only if its value parses as a number; a null or
                            // non-numeric value throws again into the outer catch.
                            if (double.Parse(Target?.Value2.ToString()).ToString().Trim() != "" && !IsRequirementWarns)
                            {
                                Excel.Style wsStyle = Globals.ThisAddIn.Application.ActiveWorkbook.Styles[CommonUtilities.CellChangeColor];
                                if (Iscolorset)
                                {
                                    IsUpdated = false;
                                    Target.Style = wsStyle;
                                }
                                if (TargetData != null && TargetData.StartsWith("'"))
                                    Target.Value2 = "'" + Target.Value2;
                                borderLining(true);
                            }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
            finally
            {
                // This also runs when Ischangeset is false, so events are on after every call.
                Globals.ThisAddIn.Application.EnableEvents = true;
            }
        }
    }
}
