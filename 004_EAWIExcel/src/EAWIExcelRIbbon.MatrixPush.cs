/*
 * Applies connector changes to the requirement sheet, editing the Excel worksheet and the
 * DataTable it was read from together. DataTable row r sits on sheet row r + 4, and DataTable
 * column c sits on sheet column c + 2. A requirement can span several rows that share one source
 * GUID. On each row, the columns from columnDGuidIndex - 2 onward hold one connected target.
 * Removed connectors from RemovedConnectorMap are handled first. Then each pair in
 * CommonUtilities.lstConnectedEnds is either added or has its formulas rewritten, and its target
 * columns point at the target requirement's own row.
 */
using Excel = Microsoft.Office.Interop.Excel;
using Microsoft.Office.Tools.Ribbon;
using System;
using System.Windows.Forms;
using System.Drawing;
using EAWordImporter;
using System.Data;
using Microsoft.SqlServer.Server;
using System.Linq;
using System.Drawing.Text;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Messaging;
using EAWIExcel.Properties;
using System.Collections.Concurrent;
using static EAWordImporter.CommonUtilities;

namespace EAWIExcel
{
    public partial class EAWIExcelRIbbon : Microsoft.Office.Tools.Ribbon.RibbonBase
    {
        /// <summary>
        /// Every sheet edit is matched by the same edit on dtRequirements, so that later IndexOf
        /// lookups still give the right sheet row. If one mapping throws, it is logged and the loop
        /// goes on to the next mapping. Any edits already made for that mapping stay in place.
        /// </summary>
        private void PushfromRMatrix(DataTable dtRequirements)
        {
            ErrorLogs.ImportLog("Connector establishment in Requirement sheet Started --> PushfromRMatrix");
            try
            {
                foreach (RMatrixMapping data in RemovedConnectorMap)
                {
                    try
                    {
                        // Finds the row that links this removed connector's source to its target.
                        // If no such row exists, the connector is already absent and nothing
                        // changes for this mapping.
                        DataRow drList = dtRequirements.Select($"{CommonUtilities.CRGuid} = '{data.Source}' and {CommonUtilities.CDGuid} = '{data.Target}' ").FirstOrDefault();
                        if (drList != null)
                        {
                            DataRow[] connectionSourceRow = dtRequirements.Select($"{CommonUtilities.CRGuid} = '{data.Source}'");
                            DataRow[] drListArray = dtRequirements.AsEnumerable()
                                                 .Where(x => x[CommonUtilities.CRGuid].ToString() == data.Source)
                                                 .ToArray();
                            // matchIndex is the matched row, firstIndex is the first row of the same source.
                            // The source's own data lives only on its first row, so a later row
                            // can be dropped whole without losing it.
                            int matchIndex = dtRequirements.Rows.IndexOf(drList);
                            // drListArray is never empty here, because drList itself matches the
                            // source.
                            int firstIndex = dtRequirements.Rows.IndexOf(drListArray[0]);
                            // more than 1 from row mapped to that to
                            if (drListArray.Count() > 1 && matchIndex > firstIndex)
                            {
                                // Sheet row is DataTable index + 4; the sheet row goes first while
                                // matchIndex still points at the right row, then the DataRow is deleted
                                // and committed so later IndexOf calls agree with the sheet.
                                xlWorkSheet.Rows[matchIndex + 4, Type.Missing].EntireRow.Delete(Excel.XlDeleteShiftDirection.xlShiftUp);
                                drList.Delete();
                                dtRequirements.AcceptChanges();
                            }
                            // To Row has only that row
                            else if (drListArray.Count() == 1)
                            {
                                // This is the source's only row, so the row itself stays. Only its
                                // target columns are blanked in both sheet and table: DataTable
                                // column columnDGuidIndex - 2 onward, which is sheet column
                                // columnDGuidIndex onward.
                                int tdInt = dtRequirements.Rows.IndexOf(drList);
                                for (int j = CommonUtilities.columnDGuidIndex - 2; j < dtRequirements.Columns.Count; j++)
                                {
                                    Excel.Range clearedCell = xlWorkSheet.Cells[tdInt + 4, j + 2];
                                    xlWorkSheet.Cells[tdInt + 4, j + 2].Value = "";
                                    drList[j] = "";
                                }
                                dtRequirements.AcceptChanges();
                            }
                            // To row has more row
                            else if (drListArray.Count() > 1)
                            {
                                // Here the match is the first of several rows for the source. The
                                // next row's target columns are copied up into it, and that next
                                // row is deleted instead.
                                int tdInt = dtRequirements.Rows.IndexOf(drList);
                                for (int i = CommonUtilities.columnDGuidIndex - 2; i < dtRequirements.Columns.Count; i++)
                                {
                                    // Copies the value held in the cell one sheet row below, which
                                    // is DataTable row tdInt + 1, into the matched row.
                                    xlWorkSheet.Cells[tdInt + 4, i + 2] = xlWorkSheet.Cells[tdInt+5, i + 2].Value;
                                    drList[i] = dtRequirements.Rows[tdInt+1][i];
                                }
                                dtRequirements.AcceptChanges();
                                // Sheet row tdInt + 5 and DataTable row tdInt + 1 are the same
                                // row. Both are removed and the change is committed, so the +4
                                // offset still holds.
                                xlWorkSheet.Rows[tdInt+5].EntireRow.Delete(Excel.XlDeleteShiftDirection.xlShiftUp);
                                dtRequirements.Rows[tdInt+1].Delete();
                                dtRequirements.AcceptChanges();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ErrorLogs.LogException(ex);
                    }
                }
                // Second pass. Each connected end either adds its target to the source's rows or
                // rewrites the formulas of a pair that is already listed.
                foreach (RMatrixMapping data in CommonUtilities.lstConnectedEnds)
                {
                    try
                    {
                        DataRow[] connectionSourceRow = dtRequirements.AsEnumerable()
                                                 .Where(x => x[CommonUtilities.CRGuid].ToString() == data.Source)
                                                 .ToArray();
                        DataRow connectDelRow = dtRequirements.Select($"{CommonUtilities.CRGuid} = '{data.Source}' and {CommonUtilities.CDGuid} = '{data.Target}' ").FirstOrDefault();
                        // A null result means this source and target pair has no row yet.
                        if (connectDelRow == null)
                        {
                            // A source with no rows in the table is skipped, so targets are added
                            // only for requirements already on the sheet.
                            if (connectionSourceRow.Length != 0)
                            {
                                // A new target goes after the source's last row.
                                // connectedEndDataRow is the first row of the target requirement,
                                // and its leading columns feed the target columns. If the target
                                // is not listed, the target columns are left unwritten.
                                int insertRowindex = dtRequirements.Rows.IndexOf(connectionSourceRow[connectionSourceRow.Length - 1]);
                                DataRow connectedEndDataRow = dtRequirements.Select($"{CommonUtilities.CRGuid} = '{data.Target}'").FirstOrDefault();
                                // New Row insertion
                                if (connectionSourceRow[connectionSourceRow.Length - 1][CommonUtilities.CDGuid].ToString() != "")
                                {
                                    // The last row already holds a target, so a new row is opened
                                    // below it. The sheet row goes in at insertRowindex + 5 and
                                    // the DataTable row at index insertRowindex + 1, which keeps
                                    // the +4 offset.
                                    xlWorkSheet.Rows[insertRowindex + 5, Type.Missing].Insert(Excel.XlDirection.xlDown);
                                    DataRow tdDataRow = dtRequirements.NewRow();
                                    dtRequirements.Rows.InsertAt(tdDataRow, insertRowindex + 1);
                                    for (int i = 0; i < dtRequirements.Columns.Count; i++)
                                    {
                                        Excel.Range cell = xlWorkSheet.Cells[insertRowindex + 4, i + 2];
                                        // warns is set false before each cell is written and set
                                        // back to true afterwards.
                                        warns = false;
                                        if (i < CommonUtilities.columnDGuidIndex - 2)
                                        {
                                            if (dtRequirements.Columns[i].ColumnName == CommonUtilities.CStatus)
                                            {
                                                // The new row's Status cell has its data validation
                                                // removed before a formula is written into it.
                                                xlWorkSheet.Cells[insertRowindex + 5, i + 2].Validation.Delete();
                                            }
                                            xlWorkSheet.Cells[insertRowindex + 5, i + 2].Font.Color = Color.Gray;
                                            // Source columns mirror the row above through an
                                            // absolute reference. The IF test shows a blank
                                            // instead of the 0 that Excel gives for an empty
                                            // referenced cell.
                                            xlWorkSheet.Cells[insertRowindex + 5, i + 2] = @"=IF(" + cell.Address[true, true, Excel.XlReferenceStyle.xlA1, Type.Missing, Type.Missing] + @"<>""""," + cell.Address[true, true, Excel.XlReferenceStyle.xlA1, Type.Missing, Type.Missing] + @","""")";
                                            // The DataRow takes the same source values directly
                                            // from the last source row.
                                            tdDataRow[i] = connectionSourceRow[connectionSourceRow.Length - 1][i];
                                        }
                                        else
                                        {
                                            if (connectedEndDataRow != null)
                                            {
                                                int connectedEndIndex = dtRequirements.Rows.IndexOf(connectedEndDataRow);
                                                // Target column i reads sheet column i -
                                                // columnDGuidIndex + 4 on the target's row, which is
                                                // DataTable column i - columnDGuidIndex + 2. For
                                                // example, if columnDGuidIndex were 10, DataTable
                                                // column 8 (sheet column 10) would read sheet column
                                                // 2, the target's first data column. The <>0 test
                                                // blanks values that are empty or zero.
                                                Excel.Range formulaCell = xlWorkSheet.Cells[connectedEndIndex + 4, i - CommonUtilities.columnDGuidIndex + 4];
                                                xlWorkSheet.Cells[insertRowindex + 5, i + 2].Value = @"=IF(" + formulaCell.Address[true, true, Excel.XlReferenceStyle.xlA1, Type.Missing, Type.Missing] + @"<>0," + formulaCell.Address[true, true, Excel.XlReferenceStyle.xlA1, Type.Missing, Type.Missing] + @","""")";
                                                // Target cells take the workbook style named by
                                                // CommonUtilities.DGuidShadow, and are set to gray
                                                // in the added row.
                                                xlWorkSheet.Cells[insertRowindex + 5, i + 2].Style = Globals.ThisAddIn.Application.ActiveWorkbook.Styles[ CommonUtilities.DGuidShadow];
                                                xlWorkSheet.Cells[insertRowindex + 5, i + 2].Font.Color = Color.Gray;
                                                tdDataRow[i] = connectedEndDataRow[i - CommonUtilities.columnDGuidIndex + 2];
                                            }
                                        }
                                        warns = true;
                                    }
                                }
                                else
                                {
                                    // The last row has no target yet, so its target columns are
                                    // filled in place on sheet row insertRowindex + 4, and no row
                                    // is inserted. These cells are black rather than gray, and the
                                    // DataRow takes the target's values.
                                    for (int i = 0; i < dtRequirements.Columns.Count; i++)
                                    {
                                        Excel.Range connectData = xlWorkSheet.Cells[insertRowindex + 4, i + 2];
                                        warns = false;
                                        if (i >= CommonUtilities.columnDGuidIndex - 2)
                                        {
                                            if (connectedEndDataRow != null)
                                            {
                                                int connectedEndIndex = dtRequirements.Rows.IndexOf(connectedEndDataRow);
                                                Excel.Range connectedEndDataCell = xlWorkSheet.Cells[connectedEndIndex + 4, i - CommonUtilities.columnDGuidIndex + 4];
                                                xlWorkSheet.Cells[insertRowindex + 4, i + 2].Value = @"=IF(" + connectedEndDataCell.Address[true, true, Excel.XlReferenceStyle.xlA1, Type.Missing, Type.Missing] + @"<>0," + connectedEndDataCell.Address[true, true, Excel.XlReferenceStyle.xlA1, Type.Missing, Type.Missing] + @","""")";
                                                xlWorkSheet.Cells[insertRowindex + 4, i + 2].Style = Globals.ThisAddIn.Application.ActiveWorkbook.Styles[ CommonUtilities.DGuidShadow];
                                                xlWorkSheet.Cells[insertRowindex + 4, i + 2].Font.Color = Color.Black;
                                                // Writes through connectionSourceRow, whose elements
                                                // are rows of dtRequirements.
                                                connectionSourceRow[connectionSourceRow.Length - 1][i] = connectedEndDataRow[i - CommonUtilities.columnDGuidIndex + 2];
                                            }
                                        }
                                        warns = true;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // The pair already exists. connectionSourceRow[0] is the source's
                            // first row, and the array cannot be empty, because connectDelRow
                            // shares the same source.
                            DataRow connectionSourceSameAsDestSourceRow = connectionSourceRow[0];
                            int intconnectionSourceSameAsDestSourceRow = dtRequirements.Rows.IndexOf(connectionSourceSameAsDestSourceRow);
                            int pairIndex = dtRequirements.Rows.IndexOf(connectDelRow);
                            DataRow connectedEndDataRow = dtRequirements.Select($"{CommonUtilities.CRGuid} = '{data.Target}'").FirstOrDefault();
                            // A pair that sits on a later row is rebuilt whole. Its source columns
                            // get gray formulas pointing at the first row, and its target columns
                            // get gray formulas pointing at the target's row. Nothing is written
                            // when the target requirement is not listed.
                            if (connectionSourceRow.Length > 1 && intconnectionSourceSameAsDestSourceRow != pairIndex)
                            {
                                if (connectedEndDataRow != null)
                                {
                                    for (int i = 0; i < dtRequirements.Columns.Count; i++)
                                    {
                                        Excel.Range cell = xlWorkSheet.Cells[intconnectionSourceSameAsDestSourceRow + 4, i + 2];
                                        warns = false;
                                        if (i < CommonUtilities.columnDGuidIndex - 2)
                                        {
                                            if (dtRequirements.Columns[i].ColumnName == CommonUtilities.CStatus)
                                            {
                                                // This clears validation on the row below the first
                                                // row, not on pairIndex; when pairIndex is a later row,
                                                // the two are the same only if pairIndex is the second
                                                // row.
                                                xlWorkSheet.Cells[intconnectionSourceSameAsDestSourceRow + 5, i + 2].Validation.Delete();
                                            }
                                            xlWorkSheet.Cells[pairIndex + 4, i + 2].Font.Color = Color.Gray;
                                            // Same blank-if-empty mirror formula as for an
                                            // inserted row, but this one references the source's
                                            // first row rather than the row directly above.
                                            xlWorkSheet.Cells[pairIndex + 4, i + 2] = @"=IF(" + cell.Address[true, true, Excel.XlReferenceStyle.xlA1, Type.Missing, Type.Missing] + @"<>""""," + cell.Address[true, true, Excel.XlReferenceStyle.xlA1, Type.Missing, Type.Missing] + @","""")";
                                            connectDelRow[i] = connectionSourceSameAsDestSourceRow[i];
                                        }
                                        else
                                        {
                                            int connectedEndIndex = dtRequirements.Rows.IndexOf(connectedEndDataRow);
                                            Excel.Range formulaCell = xlWorkSheet.Cells[connectedEndIndex + 4, i - CommonUtilities.columnDGuidIndex + 4];
                                            // Same column mapping as for an inserted row:
                                            // DataTable column i reads sheet column i -
                                            // columnDGuidIndex + 4 on the target's row.
                                            xlWorkSheet.Cells[pairIndex + 4, i + 2].Value = @"=IF(" + formulaCell.Address[true, true, Excel.XlReferenceStyle.xlA1, Type.Missing, Type.Missing] + @"<>0," + formulaCell.Address[true, true, Excel.XlReferenceStyle.xlA1, Type.Missing, Type.Missing] + @","""")";
                                            xlWorkSheet.Cells[pairIndex + 4, i + 2].Style = Globals.ThisAddIn.Application.ActiveWorkbook.Styles[ CommonUtilities.DGuidShadow];
                                            xlWorkSheet.Cells[pairIndex + 4, i + 2].Font.Color = Color.Gray;
                                            connectDelRow[i] = connectedEndDataRow[i - CommonUtilities.columnDGuidIndex + 2];
                                        }
                                        warns = true;
                                    }
                                }
                            }
                            else
                            {
                                // This pair is on the source's first row, so only its target
                                // columns are refreshed, in black. Here i counts sheet columns, so
                                // the DataTable column is i - 2 and the target cell read is sheet
                                // column i - columnDGuidIndex + 2. At i = columnDGuidIndex this
                                // means sheet column 2 of the target row and DataTable column
                                // columnDGuidIndex - 2. The bound Columns.Count + 2 stops at the
                                // last DataTable column.
                                for (int i = CommonUtilities.columnDGuidIndex; i < dtRequirements.Columns.Count + 2; i++)
                                {
                                    if (connectedEndDataRow != null)
                                    {
                                        int connectedEndIndex = dtRequirements.Rows.IndexOf(connectedEndDataRow);
                                        Excel.Range connectData = xlWorkSheet.Cells[intconnectionSourceSameAsDestSourceRow + 4, i];
                                        warns = false;
                                        Excel.Range connectedEndDataCell = xlWorkSheet.Cells[connectedEndIndex + 4, i - CommonUtilities.columnDGuidIndex + 2];
                                        connectData.Value = @"=IF(" + connectedEndDataCell.Address[true, true, Excel.XlReferenceStyle.xlA1, Type.Missing, Type.Missing] + @"<>0," + connectedEndDataCell.Address[true, true, Excel.XlReferenceStyle.xlA1, Type.Missing, Type.Missing] + @","""")";
                                        connectData.Style = Globals.ThisAddIn.Application.ActiveWorkbook.Styles[ CommonUtilities.DGuidShadow];
                                        connectData.Font.Color = Color.Black;
                                        // connectedEndDataRow[i - columnDGuidIndex] is the
                                        // DataTable twin of sheet column i - columnDGuidIndex + 2
                                        // on the target row.
                                        connectionSourceSameAsDestSourceRow[i - 2] = connectedEndDataRow[i - CommonUtilities.columnDGuidIndex];
                                        warns = true;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // The failure is logged and the loop moves on to the next connected end.
                        // Edits already made for this pair stay in place.
                        ErrorLogs.LogException(ex);
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches anything thrown outside the per-mapping handlers, such as while
                // enumerating either list, and stops both passes.
                ErrorLogs.LogException(ex);
            }
            // Runs whether or not the outer catch fired, so every start entry in the log has a
            // matching end entry.
            ErrorLogs.ImportLog("Connector establishment in Requirement sheet ended --> PushfromRMatrix");
        }
    }
}
