/*
 * Toggles a link mark in a requirement matrix sheet when the user selects a cell, and keeps two
 * shared lists in step with the mark. Selecting an empty or unmarked cell writes "X", records the
 * row/column pair in CommonUtilities.lstConnectedEnds and drops it from RemovedConnectorMap.
 * Selecting a marked cell clears it and moves the pair from the connected list into
 * RemovedConnectorMap. The pair is read from the matrix headers: column 2 of the cell's row gives
 * the source and row 2 of its column gives the target.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using EAWordImporter;
using Microsoft.Office.Tools.Ribbon;
using Excel = Microsoft.Office.Interop.Excel;
using Xl = Microsoft.Office.Interop.Excel;
using Microsoft.Win32;
using Microsoft.Office.Core;

namespace EAWIExcel
{
    public partial class EAWIExcelRIbbon : RibbonBase
    {
        /// <summary>
        /// Runs on each selection change; nothing happens to the cell when
        /// WarningCheckForRequirementMatrix reports a warning.
        /// </summary>
        private static void Worksheet_SelectionChange(Excel.Range Target)
        {
            try
            {
                RequirementMatrixWarns = WarningCheckForRequirementMatrix(Target);
                // Keeps the cell's value from before the toggle, since the branches below
                // overwrite it.
                TargetRMData = Target.Value;

                if (!RequirementMatrixWarns)
                {
                    // Any value other than "X", including an empty cell, counts as unlinked and is
                    // marked.
                    if (Target?.Value != "X")
                    {
                        // MTarget refers to the cell only while its value is being written, then
                        // is cleared.
                        MTarget = Target;
                        Target.Value = "X";
                        MTarget = null;
                        IsUpdated = false;

                        if (!RequirementMatrixWarns)
                        {
                            Target.HorizontalAlignment = XlHAlign.xlHAlignCenter;
                            Target.VerticalAlignment = XlVAlign.xlVAlignCenter;
                        }

                        CommonUtilities.RMatrixMapping RMatrixMapper = new CommonUtilities.RMatrixMapping();
                        // For a selected cell at row 5, column 4, Target comes from D2 and Source
                        // from B5.
                        RMatrixMapper.Target = xlWorkMatrixSheet.Cells[2, Target.Cells.Column].Value.ToString();
                        RMatrixMapper.Source = xlWorkMatrixSheet.Cells[Target.Cells.Row, 2].Value.ToString();
                        // Keeps the pair from being listed twice, since the SingleOrDefault lookup
                        // when unlinking would throw on a duplicate.
                        if (!CommonUtilities.lstConnectedEnds.Contains(RMatrixMapper))
                        {
                            CommonUtilities.lstConnectedEnds.Add(RMatrixMapper);
                        }

                        // Re-linking a pair that was removed earlier cancels the pending removal.
                        // SingleOrDefault throws if the list holds the pair twice, which the
                        // Contains check in the else branch is there to prevent.
                        CommonUtilities.RMatrixMapping connector = RemovedConnectorMap.SingleOrDefault(x => x.Source == xlWorkMatrixSheet.Cells[Target.Cells.Row, 2].Value.ToString() && x.Target == xlWorkMatrixSheet.Cells[2, Target.Cells.Column].Value.ToString());
                        if (connector != null)
                        {
                            RemovedConnectorMap.Remove(connector);
                        }
                    }
                    else
                    {
                        MTarget = Target;
                        Target.Value = "";
                        MTarget = null;
                        IsUpdated = false;
                        xlWorkMatrixSheet.Cells[Target.Cells.Row, 2].Value.ToString();
                        xlWorkMatrixSheet.Cells[2, Target.Cells.Column].Value.ToString();

                        // Finds the listed pair for this cell so it can be moved into the removed
                        // list.
                        CommonUtilities.RMatrixMapping connector = CommonUtilities.lstConnectedEnds.SingleOrDefault(x => x.Source == xlWorkMatrixSheet.Cells[Target.Cells.Row, 2].Value.ToString() && x.Target == xlWorkMatrixSheet.Cells[2, Target.Cells.Column].Value.ToString());
                        if (connector != null)
                        {
                            if (!RemovedConnectorMap.Contains(connector))
                            {
                                RemovedConnectorMap.Add(connector);
                            }
                            CommonUtilities.lstConnectedEnds.Remove(connector);
                        }
                        // Unlike the marking branch, MTarget is left pointing at the cleared cell.
                        MTarget = Target;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so steps completed before the failure stay
                // applied.
                ErrorLogs.LogException(ex);
            }
        }
    }
}
