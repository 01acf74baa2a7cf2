/*
 * Copies a worksheet's used range into a DataTable, taking column headers from row 2 and one data
 * row from each row from 3 down. While copying, any column-1 cell that is empty beside a non-empty
 * column-2 cell gets a new braced, upper-case GUID written back into the sheet. Afterwards it sets
 * wrapping or autofit on columns D, K and H, depending on whether any Note or Text value is
 * non-empty. When syncing, it also aligns columns, draws thin black borders on xlWorkSheet and
 * autofits xlWorkMatrixSheet columns. A failed sheet write sets the shared isEditing and Isrefresh
 * flags and stops the copy, and any other exception is logged and yields an empty table.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using EAWordImporter;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Tools.Ribbon;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using Microsoft.Win32;
using static EAWordImporter.LanguageUtilities;
using DataTable = System.Data.DataTable;
using Range = Microsoft.Office.Interop.Excel.Range;

namespace EAWIExcel
{
    public partial class EAWIExcelRIbbon : RibbonBase
    {
        /// <summary>
        ///     Worksheet and DataTable
        /// </summary>
        /// <param name="worksheet"></param>
        /// <param name="IsSyncing"></param>
        /// <returns></returns>
        private static DataTable Import_To_Grid(Worksheet worksheet, bool IsSyncing = false)
        {
            ErrorLogs.ImportLog("Data Collection To Grid Started --> Import_To_Grid");
            try
            {
                //create a datatable - we will copy the range of information into this table
                //then after, we will use the datatable to populate the grid view
                var dt = new DataTable();

                //sets each column in the datatable from the second row of the sheet
                if (worksheet != null)
                {
                    // The used range is read once as a 1-based array whose indices are relative to
                    // the range's top-left cell, so values[2, x] is sheet row 2 only when the used
                    // range starts at row 1.
                    var values = (object[,])worksheet?.UsedRange?.Value[XlRangeValueDataType.xlRangeValueDefault];
                    // A blank header gets the DataTable's default column name, and a repeated
                    // header is added again with a "D" prefix.
                    for (var x = 1; x <= worksheet.UsedRange?.Columns.Count; x++)
                        if (values != null)
                            if (string.IsNullOrEmpty(values[2, x]?.ToString()))
                                dt.Columns.Add();
                            else if (!dt.Columns.Contains(values[2, x]?.ToString()))
                                dt.Columns.Add(values[2, x]?.ToString());
                            else
                                dt.Columns.Add("D" + values[2, x]?.ToString());
                    //sets the beginning of the range
                    var startColumn = 1;

                    // Clearing the shared flag stops an earlier failed write from ending this pass
                    // at the check after the column loop.
                    isEditing = false;
                    //sets the end of the range and increments the row number
                    for (var i = 3; i <= worksheet.UsedRange.Rows.Count; i++)
                    {
                        //here we add a new row to the datatable for each iteration
                        dt.Rows.Add();

                        //this increments the column
                        for (var j = startColumn; j <= worksheet.UsedRange.Columns.Count; j++)
                        {
                            // Cells on UsedRange is indexed relative to the used range, which
                            // keeps it aligned with the header array above.
                            Range s = worksheet.UsedRange.Cells[i, j];
                            if (s != null)
                            {
                                // Only the first column of a row whose second column holds a value
                                // gets a generated identifier.
                                if (j == 1 && string.IsNullOrEmpty(s.get_Value(Type.Missing)?.ToString()) &&
                                    !string.IsNullOrEmpty(worksheet.UsedRange.Cells[i, 2].Value?.ToString()))
                                {
                                    //need to show the server guid here - .net is generating the guid
                                    warns = false;
                                    // warns is cleared during the write and restored only if the
                                    // write succeeds.
                                    try
                                    {
                                        s.Value2 = "{" + Guid.NewGuid().ToString().ToUpper() + "}";
                                        isEditing = false;
                                    }
                                    catch (Exception ex)
                                    {
                                        MessageBox.Show(GetStringValue("NOTIFY_EDITING_CONTINUE"),
                                            Session.ProductName);
                                        ErrorLogs.LogException(ex);
                                        isEditing = true;
                                        Isrefresh = false;
                                        // This break leaves only the column loop, and the
                                        // isEditing check below then ends the row loop.
                                        break;
                                    }

                                    warns = true;
                                }

                                // Sheet row 3 maps to table row 0, so i = 5 and j = 2 fill
                                // Rows[2][1]. Empty cells are stored as "".
                                dt.Rows[i - 3][j - startColumn] = s.get_Value(Type.Missing) == null ? "" : s.get_Value(Type.Missing);
                            }

                            // Formatting runs only on the pass for the last row, so each column is
                            // formatted once. Column 1 and the column just before columnDGuidIndex
                            // keep their widths.
                            if (i == worksheet.UsedRange.Rows.Count && IsSyncing)
                                try
                                {
                                    if (j != 1 && j != CommonUtilities.columnDGuidIndex - 1)
                                        s.EntireColumn.AutoFit();
                                    s.EntireColumn.VerticalAlignment = XlVAlign.xlVAlignTop;

                                    s.EntireColumn.HorizontalAlignment = XlHAlign.xlHAlignLeft;
                                }
                                catch (Exception ex)
                                {
                                    MessageBox.Show(GetStringValue("NOTIFY_EDITING_CONTINUE"),
                                        Session.ProductName);
                                    ErrorLogs.LogException(ex);
                                    isEditing = true;
                                    Isrefresh = false;
                                    break;
                                }
                        }

                        if (isEditing)
                            break;
                    }




                    // Both checks need columns headed Note and Text. Without them the lookup
                    // throws, and the outer catch returns an empty table.
                    var hasNote =dt.Select().ToList().Exists(row => row["Note"].ToString().ToUpper() != "");
                    var hasText = dt.Select().ToList().Exists(row => row["Text"].ToString().ToUpper() != "");

                    // Columns D and K are sized together by the Note check: they wrap at width 30
                    // when any note exists and are autofitted otherwise.
                    Range m = worksheet.Cells[3, 4];
                    Range t = worksheet.Cells[3, 11];
                    if (hasNote)
                    {
                        m.EntireColumn.WrapText = true;
                        m.ColumnWidth = 30;
                        t.EntireColumn.WrapText = true;
                        t.ColumnWidth = 30;
                    }
                    else
                    {
                        m.EntireColumn.AutoFit();
                        t.EntireColumn.AutoFit();
                    }

                    // Column H follows the same wrap-or-autofit rule, driven by the Text check.
                    m = worksheet.Cells[3, 8];
                    if (hasText)
                    {
                        m.EntireColumn.WrapText = true;
                        m.ColumnWidth = 30;
                    }
                    else
                    {
                        m.EntireColumn.AutoFit();
                    }

                    if (IsSyncing)
                    {
                        xlWorkSheet.EnableOutlining = true;
                        // The used-range address has its $A$1 or $A$2 corner moved to $B$2, so
                        // "$A$1:$L$40" becomes "$B$2:$L$40" and column A stays unbordered.
                        var borderAddress =
                            xlWorkSheet.UsedRange.get_Address(true, true, XlReferenceStyle.xlA1,
                                    Type.Missing, Type.Missing)
                                .Replace("$A$2", "$B$2").Replace("$A$1", "$B$2");
                        // The border is drawn on the shared xlWorkSheet field, not on the
                        // worksheet parameter.
                        Range r = xlWorkSheet.Range[borderAddress, Type.Missing];
                        r.Borders.Color = Color.Black;
                        r.Borders.LineStyle = XlLineStyle.xlContinuous;
                        r.Borders.Weight = XlBorderWeight.xlThin;
                    }

                    if (dt.Columns.Contains("Guid"))
                    {
                        // The first column, not a column found by name, is renamed to
                        // CommonUtilities.CRGuid whenever a Guid header exists.
                        dt.Columns[0].ColumnName = CommonUtilities.CRGuid;
                        dt.AcceptChanges();
                    }


                    //---> Autofit all columns
                    if (IsSyncing)
                        //get the column range from where the grid populated
                        for (var j = 3; j < CommonUtilities.GetColumnRange(xlWorkMatrixSheet); j++)
                            xlWorkMatrixSheet.Columns[j, Type.Missing].EntireColumn.AutoFit();
                }

                // The row count includes any row added before an edit failure stopped the loop.
                ErrorLogs.ImportLog(
                    "Datatable Created with rows - " + dt.Rows.Count + " and columns - " + dt.Columns.Count +
                    ".\n\t\t\tData Collection To Grid ended --> Import_To_Grid");
                return dt;
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
                // Callers receive an empty table rather than null on any failure.
                return new DataTable();
            }
        }
    }
}
