/*
 * Decides, when a range on the active BPMN worksheet is edited, whether the edit should raise a
 * warning (true) or not (false), and records the cell's prior content in the shared TargetData
 * field. Column and row position pick the branch. Column 9 rebuilds a dropdown validation list.
 * Column 6 opens a checklist dialog that edits an action's next-action links: newly checked links
 * are written to the sheet, unchecked ones are cleared or their rows deleted, and the removed
 * connectors are kept in BPMNRemovedConnectorMap until they are checked again. The static flags
 * ISBPMNWarns, Iscolorset and isNxtActCheck are set around these sheet writes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using EAWordImporter;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Tools.Ribbon;
using Color = System.Drawing.Color;
using System.Windows.Forms;

namespace EAWIExcel
{
    /// <summary>
    ///     EAWIExcelRIbbon class
    /// </summary>
    public partial class EAWIExcelRIbbon : RibbonBase
    {
        /// <summary>
        ///     Warning on Changing the Target values of BPMN
        /// </summary>
        /// <param name="Target"></param>
        /// <returns>bool</returns>
        private static bool WarningCheckForBPMN(Range Target)
        {
            // Nothing is checked unless Ischangeset is set; otherwise the method returns false at
            // the end.
            if (Ischangeset)
            {
                xlBpmnWorksheet = xlWorkbook.ActiveSheet;
                var Icol = Target.Cells.Column;
                var TargetRowcount = Target.Cells.Row;
                // Find("*") searching by rows in the xlPrevious direction gives the last non-empty
                // row, and +1 admits one row past the data; data ending on row 20 gives 21.
                var lastUsedRow = xlBpmnWorksheet
                    .Cells.Find("*", Type.Missing, Type.Missing, Type.Missing, XlSearchOrder.xlByRows, XlSearchDirection.xlPrevious, false)
                    .Row + 1;
                // Cleared first so the early returns below leave it null rather than holding a
                // value from an earlier call.
                TargetData = null;

                // Columns 5 and 6 on any row but header row 3, within the used area, warn at once
                // when column 4 of that row is empty.
                if (Icol == 5 && TargetRowcount != 3 && TargetRowcount <= lastUsedRow &&
                    string.IsNullOrEmpty(xlBpmnWorksheet.Cells[TargetRowcount, 4].Text))
                    return true;

                if (Icol == 6 && TargetRowcount != 3 && TargetRowcount <= lastUsedRow &&
                    string.IsNullOrEmpty(xlBpmnWorksheet.Cells[TargetRowcount, 4].Text))
                    return true;

                // Columns 7 and 8 depend on column 6 instead of column 4.
                if (Icol == 7 && TargetRowcount != 3 && TargetRowcount <= lastUsedRow &&
                    string.IsNullOrEmpty(xlBpmnWorksheet.Cells[TargetRowcount, 6].Text))
                    return true;

                if (Icol == 8 && TargetRowcount != 3 && TargetRowcount <= lastUsedRow &&
                    string.IsNullOrEmpty(xlBpmnWorksheet.Cells[TargetRowcount, 6].Text))
                    return true;

                // Column 9 on a row whose column 3 holds an action ID gets a fresh dropdown and
                // never warns.
                if (Icol == 9 && TargetRowcount != 3 && TargetRowcount <= lastUsedRow &&
                    !string.IsNullOrEmpty(xlBpmnWorksheet.Cells[TargetRowcount, 3].Text))
                {
                    Target.Validation.Delete();
                    // The grid is cut down to rows whose TYPE is "sheet"; ToList copies the
                    // matches first so rows can be removed while looping.
                    var fullBPMNGridtbl = Import_to_BpmnGrid(xlBpmnWorksheet, false);
                    foreach (var deleterows in fullBPMNGridtbl.AsEnumerable().Where(x => x.Field<string>("TYPE") != "sheet").ToList())
                    {
                        fullBPMNGridtbl.Rows.Remove(deleterows);
                    }
                    // The list is "--" followed by the parentID result, so "--" is always the
                    // first choice.
                    Target.Validation.Add(XlDVType.xlValidateList, Type.Missing,
                        XlFormatConditionOperator.xlBetween,
                        "--," + CommonUtilities.parentID(fullBPMNGridtbl));
                    return false;
                }

                // A column 5 cell whose fill matches workbook style 15 keeps its current value and
                // warns; otherwise ISBPMNWarns is reset and checking continues.
                if (Icol == 5 && TargetRowcount <= lastUsedRow)
                {
                    var headerStyle = xlWorkbook.Styles[15];
                    Range targetCell = xlBpmnWorksheet.Cells[TargetRowcount, Icol];
                    if (targetCell.Interior.Color.ToString() == headerStyle.Interior.Color.ToString())
                    {
                        TargetData = xlBpmnWorksheet.Cells[TargetRowcount, 5].Value;
                        return true;
                    }

                    ISBPMNWarns = false;
                }

                // Unlike the earlier checks this uses a strict <, so the extra row past the data
                // does not open the dialog.
                if (Icol == 6 && TargetRowcount < lastUsedRow && TargetRowcount != 3)
                {
                    // The list is emptied just before the CheckListMenu is built, so any entries
                    // the loop below reads come from that construction.
                    CommonUtilities.lstNxtAction = new List<CommonUtilities.NxtAction>();
                    multiSelectForm = new CheckListMenu(Import_to_BpmnGrid(xlBpmnWorksheet, false));
                    var itemNo = 0;
                    // Links this row's action already has are pre-checked; IndexOf gives -1 for
                    // IDs missing from the list box, and those are skipped.
                    foreach (var eachitem in CommonUtilities.lstNxtAction.Where(x => x.ActionID == xlBpmnWorksheet.Cells[TargetRowcount, 3].Text))
                    {
                        itemNo = multiSelectForm.multiSelectedListBox.Items.Cast<string>().ToList()
                            .IndexOf(eachitem.NextActionID);
                        if (itemNo >= 0)
                            multiSelectForm.multiSelectedListBox.SetItemCheckState(itemNo, CheckState.Checked);
                    }
                    // Places the dialog at the cursor: with screen bounds and working area both at
                    // (0,0), a cursor at (300,200) gives location (300,200).
                    multiSelectForm.StartPosition = FormStartPosition.Manual;
                    var currentScreen = Screen.FromPoint(Cursor.Position);
                    var desktopLocation = currentScreen.Bounds.Location;
                    desktopLocation.Offset(Cursor.Position.X - currentScreen.WorkingArea.Left,
                        Cursor.Position.Y - currentScreen.WorkingArea.Top);
                    multiSelectForm.Location = desktopLocation;
                    multiSelectForm.ShowDialog();
                    if (multiSelectForm != null)
                    {
                        // rowActions is re-queried on each pass, so links added by an earlier pass
                        // count as already present.
                        for (var i = 0; i < multiSelectForm.multiSelectedListBox.CheckedItems.Count; ++i)
                        {
                            var rowActions = CommonUtilities.lstNxtAction.Where(x => x.ActionID == xlBpmnWorksheet.Cells[TargetRowcount, 3].Text);
                            var newCheckedItem = multiSelectForm.multiSelectedListBox.CheckedItems[i].ToString();
                            var isAlreadyPresent = rowActions.Any(x => x.NextActionID == newCheckedItem);
                            // The first new link is written into this row when column 8 is empty
                            // (next action in column 6, "SequenceFlow" in column 8, both given
                            // style 11); if column 8 is filled, or for any later new link,
                            // CommonmethodforNewrow is used instead.
                            if (i == 0)
                            {
                                if (!isAlreadyPresent)
                                {
                                    if (string.IsNullOrEmpty(
                                        xlBpmnWorksheet.Cells[TargetRowcount, 8].Value))
                                    {
                                        ISBPMNWarns = true;
                                        TargetData = multiSelectForm.multiSelectedListBox.CheckedItems[i].ToString();
                                        isNxtActCheck = true;
                                        xlBpmnWorksheet.Cells[TargetRowcount, 6].Value =
                                            multiSelectForm.multiSelectedListBox.CheckedItems[i].ToString();
                                        xlBpmnWorksheet.Cells[TargetRowcount, 6].Style = Globals.ThisAddIn.Application
                                            .ActiveWorkbook.Styles[11];
                                        isNxtActCheck = false;
                                        ISBPMNWarns = false;
                                        xlBpmnWorksheet.Cells[TargetRowcount, 8].Value = "SequenceFlow";
                                        xlBpmnWorksheet.Cells[TargetRowcount, 8].Style = Globals.ThisAddIn.Application
                                            .ActiveWorkbook.Styles[11];
                                    }
                                    else
                                    {
                                        CommonmethodforNewrow(TargetRowcount, i);
                                    }
                                }
                            }
                            else
                            {
                                if (!isAlreadyPresent) CommonmethodforNewrow(TargetRowcount, i);
                            }

                            try
                            {
                                // A link checked again is dropped from the removed-connector map.
                                // SingleOrDefault throws when more than one entry matches, and
                                // that case is only logged.
                                var matchingmap = BPMNRemovedConnectorMap.SingleOrDefault(MAP =>
                                    MAP.SheetName == xlBpmnWorksheet.Name &&
                                    MAP.ActionID == xlBpmnWorksheet.Cells[TargetRowcount, 3].Text &&
                                    MAP.NextActionID == multiSelectForm.multiSelectedListBox.CheckedItems[i].ToString());
                                if (matchingmap != null)
                                {
                                    BPMNRemovedConnectorMap.Remove(matchingmap);
                                }
                            }
                            catch (Exception ex)
                            {
                                ErrorLogs.LogException(ex);
                            }
                        }

                        // Second pass: each existing link of this action whose item is now
                        // unchecked is removed from the sheet.
                        string targetrowvalue = xlBpmnWorksheet.Cells[TargetRowcount, 3].Value;
                        foreach (var eachitem in CommonUtilities.lstNxtAction.Where(x => x.ActionID == targetrowvalue))
                        {
                            var itemIndex = multiSelectForm.multiSelectedListBox.Items.Cast<string>().ToList()
                                .IndexOf(eachitem.NextActionID);
                            if (itemIndex >= 0 && multiSelectForm.multiSelectedListBox.GetItemCheckState(itemIndex) == CheckState.Unchecked)
                            {
                                var usedRowCount = xlBpmnWorksheet.UsedRange.Rows.Count;
                                // Scans one row past the used range for rows pairing this action
                                // ID (column 3) with the unchecked next ID (column 6).
                                for (var row = 1; row <= usedRowCount + 1; row++)
                                {
                                    if (xlBpmnWorksheet.Cells[row, 6].Value == eachitem.NextActionID &&
                                        xlBpmnWorksheet.Cells[row, 3].Value == eachitem.ActionID)
                                    {
                                        // && binds tighter than ||, so this reads: same action in
                                        // the next row, or (same action in the previous row and it
                                        // equals the link's action). A row sharing its action with
                                        // a neighbour is an extra link row and is deleted whole.
                                        if (xlBpmnWorksheet.Cells[row, 3].Value == xlBpmnWorksheet.Cells[row + 1, 3].Value ||
                                            xlBpmnWorksheet.Cells[row, 3].Value == xlBpmnWorksheet.Cells[row - 1, 3].Value &&
                                            xlBpmnWorksheet.Cells[row, 3].Value == eachitem.ActionID)
                                        {
                                            ISBPMNWarns = false;
                                            Iscolorset = false;
                                            isNxtActCheck = true;
                                            ((Range) xlBpmnWorksheet.Rows[row]).Cells.EntireRow.Delete();
                                            isNxtActCheck = false;
                                            Iscolorset = true;
                                            // After a deletion TargetData takes the edited row's
                                            // current column 6 value.
                                            TargetData = xlBpmnWorksheet.Cells[TargetRowcount, 6].Value;
                                            continue;
                                        }

                                        // A row that is the action's only row is kept: its columns
                                        // 6 and 8 are blanked and whitened, and column 7 only when
                                        // it holds a value.
                                        ISBPMNWarns = false;
                                        Iscolorset = false;
                                        isNxtActCheck = true;
                                        TargetData = null;
                                        xlBpmnWorksheet.Cells[row, 6].Value = string.Empty;
                                        xlBpmnWorksheet.Cells[row, 6].Interior.Color = Color.White;
                                        if (!string.IsNullOrEmpty(xlBpmnWorksheet.Cells[row, 7].Value))
                                        {
                                            xlBpmnWorksheet.Cells[row, 7].Value = string.Empty;
                                            xlBpmnWorksheet.Cells[row, 7].Interior.Color = Color.White;
                                        }
                                        xlBpmnWorksheet.Cells[row, 8].Value = string.Empty;
                                        xlBpmnWorksheet.Cells[row, 8].Interior.Color = Color.White;
                                        Iscolorset = true;
                                        isNxtActCheck = false;
                                    }
                                }

                                try
                                {
                                    // Columns are renamed so the Select filter can name them
                                    // without spaces. They are renamed back after the try block,
                                    // so this happens even when the lookup fails.
                                    RenameColumnifExists(CommonUtilities.fulldtBPMN, "Action ID", "Action_ID");
                                    RenameColumnifExists(CommonUtilities.fulldtBPMN, "Next Action IDs", "Next_Action_IDs");
                                    // Finds the stored connector for this action, next action and
                                    // sheet; its source and target come from the BPguid and
                                    // BTarget columns, so checking the link again can restore it.
                                    var foundrow = CommonUtilities.fulldtBPMN.Select("Action_ID = '" + EscapeRowFilterValue(eachitem.ActionID) +
                                                                                     "' and Next_Action_IDs = '" + EscapeRowFilterValue(eachitem.NextActionID) +
                                                                                     "' and SheetName = '" + EscapeRowFilterValue(xlBpmnWorksheet.Name) + "'  ")
                                        .FirstOrDefault();
                                    if (foundrow != null)
                                    {
                                        BPMNRemovedConnectorMap.Add(new CommonUtilities.BpmnMapping
                                        {
                                            Source = foundrow[CommonUtilities.BPguid].ToString(),
                                            Target = foundrow[CommonUtilities.BTarget].ToString(),
                                            ActionID = eachitem.ActionID,
                                            NextActionID = eachitem.NextActionID,
                                            SheetName = xlBpmnWorksheet.Name
                                        });
                                    }
                                }
                                catch (Exception ex)
                                {
                                    ErrorLogs.LogException(ex);
                                }

                                RenameColumnifExists(CommonUtilities.fulldtBPMN, "Action_ID", "Action ID");
                                RenameColumnifExists(CommonUtilities.fulldtBPMN, "Next_Action_IDs", "Next Action IDs");
                            }
                        }
                    }
                }

                // Header rows 1 and 2 in columns 3, 4 and 6 store Value2 directly; the catch
                // retries the same read.
                if (Icol == 4 && TargetRowcount < 3 || Icol == 3 && TargetRowcount < 3 ||
                    Icol == 6 && TargetRowcount < 3)
                {
                    try
                    {
                        TargetData = Target.Value2;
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
                        // A multi-cell range returns object[,], giving null TargetData. An empty
                        // single cell casts as null and gives an empty string. A filled single
                        // cell fails the cast, so the catch stores its formula, or Value2 when the
                        // formula is empty.
                        if ((object[,]) Target.get_Value(XlRangeValueDataType.xlRangeValueDefault) == null)
                        {
                            TargetData = Convert.ToString(Target.get_Value(Type.Missing));
                        }
                        else
                        {
                            TargetData = null;
                        }
                    }
                    catch (Exception)
                    {
                        if (Target.Formula != "")
                            TargetData = Target.Formula;
                        else
                            TargetData = Target.Value2;
                    }
                }

                // For data rows from 4 up to the used limit, in columns 4 up to columnDGuidIndex,
                // a warning is raised only when the row above has a blank column 4; editing row 10
                // column 5 with row 9 column 4 blank returns true.
                if (TargetRowcount >= 4 && TargetRowcount <= lastUsedRow &&
                    Icol >= 4 &&
                    Icol < CommonUtilities.columnDGuidIndex)
                {
                    if (string.IsNullOrWhiteSpace(Convert.ToString(xlBpmnWorksheet.Cells[TargetRowcount - 1, 4].Value)))
                        return true;
                    return false;
                }

                // Every edit not settled above warns.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted DataTable.Select literal:
        /// O'Neil becomes O''Neil. Null stays null, which string concatenation turns into an empty
        /// literal.
        /// </summary>
        private static string EscapeRowFilterValue(string value)
        {
            return value?.Replace("'", "''");
        }
    }
}
