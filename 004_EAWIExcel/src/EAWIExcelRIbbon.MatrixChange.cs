using System;
using System.Linq;
using EAWordImporter;

namespace EAWIExcel
{
    public partial class EAWIExcelRIbbon : Microsoft.Office.Tools.Ribbon.RibbonBase
    {

        /// <summary>
        /// Handles a change to a matrix cell. Events stay off while it writes to the sheet, and the
        /// finally block turns them back on on every path, even when they were never turned off.
        /// </summary>
        private static void Worksheet_MatrixChange(Microsoft.Office.Interop.Excel.Range Target)
        {
            try
            {
                if (Ischangeset)
                {
                    // The first block uses RequirementMatrixWarns and TargetRMData as stored by
                    // the previous call. They are recomputed only further down.
                    Globals.ThisAddIn.Application.EnableEvents = false;
                    if (RequirementMatrixWarns)
                    {
                        // A null stored value also resets the cell to the Normal style before the
                        // cell is cleared.
                        if (TargetRMData == null )
                        {
                            Target.Style = Globals.ThisAddIn.Application.ActiveWorkbook.Styles["Normal"];
                        }
                        Target.Cells.Value = TargetRMData;
                    }
                    else
                    {
                        // Without a warning, only "X" or an empty cell is kept. Any other entry is
                        // cleared.
                        if (Convert.ToString(Target.Value2) != "X" && Convert.ToString(Target.Value2) != "")
                        {
                            Target.Value2 = "";
                        }
                    }
                }

                // The warning state and the cell's value are stored after the first block has
                // rewritten the cell.
                if (MTarget == null && Ischangeset)
                {
                    RequirementMatrixWarns = WarningCheckForRequirementMatrix(Target);
                    TargetRMData = Target.Value;
                    if (!RequirementMatrixWarns)
                    {
                        if (Target?.Value == "X")
                        {
                            IsUpdated = false;
                            if (RequirementMatrixWarns == false)
                            {
                                Target.HorizontalAlignment = Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignCenter;
                                Target.VerticalAlignment = Microsoft.Office.Interop.Excel.XlVAlign.xlVAlignCenter;
                            }

                            CommonUtilities.RMatrixMapping m = new CommonUtilities.RMatrixMapping();
                            // Row 2 holds target names and column 2 holds source names. For
                            // example, the cell at row 5, column 7 links the source in (5, 2) to
                            // the target in (2, 7).
                            m.Target = xlWorkMatrixSheet.Cells[2, Target.Cells.Column].Value.ToString();
                            m.Source = xlWorkMatrixSheet.Cells[Target.Cells.Row, 2].Value.ToString();
                            if (!CommonUtilities.lstConnectedEnds.Contains(m))
                            {
                                CommonUtilities.lstConnectedEnds.Add(m);
                            }

                            // Marking a pair as connected takes it off RemovedConnectorMap. More
                            // than one matching entry makes SingleOrDefault throw, and the catch
                            // logs it.
                            var rm = RemovedConnectorMap.SingleOrDefault(x => x.Source == xlWorkMatrixSheet.Cells[Target.Cells.Row, 2].Value.ToString()
                             && x.Target == xlWorkMatrixSheet.Cells[2, Target.Cells.Column].Value.ToString());
                            if (rm != null)
                            {
                                RemovedConnectorMap.Remove(rm);
                            }
                        }
                        else
                        {
                            // Any value other than "X" disconnects the pair: it moves from
                            // lstConnectedEnds to RemovedConnectorMap.
                            IsUpdated = false;
                            string source = xlWorkMatrixSheet.Cells[Target.Cells.Row, 2].Value.ToString();
                            string target = xlWorkMatrixSheet.Cells[2, Target.Cells.Column].Value.ToString();
                            var m = CommonUtilities.lstConnectedEnds.SingleOrDefault(x => x.Source == source
                             && x.Target == target);
                            if (m != null)
                            {
                                if (!RemovedConnectorMap.Contains(m))
                                {
                                    RemovedConnectorMap.Add(m);
                                }
                                CommonUtilities.lstConnectedEnds.Remove(m);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown to Excel.
                ErrorLogs.LogException(ex);
            }
            finally
            {
               Globals.ThisAddIn.Application.EnableEvents = true;
            }
        }
    }
}
