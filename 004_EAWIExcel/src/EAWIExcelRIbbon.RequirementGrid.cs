/*
 * Builds a DataTable from an Excel worksheet whose second row holds the column headers and whose
 * rows from the third on hold records. While reading, it writes a new identifier into column 1 for
 * any record that lacks one. On every call it sets widths for the note and text columns. When
 * called for a sync it also aligns and fits columns, borders the used area and fits the matrix
 * sheet's columns. A failed cell write sets the shared isEditing and Isrefresh flags and stops the
 * scan, and any other failure is logged and yields an empty table.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using EAWordImporter;
using __Excel=Microsoft.Office.Interop.Excel;
using Exception = System.Exception;

namespace EAWIExcel
{
    public partial class EAWIExcelRIbbon
    {
        /// <summary>
        /// Returns one table row per sheet row from row 3 to the used range's last row. The arrays
        /// from get_Value are 1-based, so data[2, col] is the header cell of sheet column col
        /// within the used range.
        /// </summary>
        private static DataTable Import_To_Grid(__Excel.Worksheet worksheet, bool IsSyncing=false)
        {
            ErrorLogs.ImportLog("Data Collection To Grid Started --> Import_To_Grid");
            
            try
            {
                var dataset = new DataTable();
               
                if (worksheet != null)
                {
                    
                    __Excel.Range usedRange = worksheet?.UsedRange;
                    var data = (object[,])usedRange?.get_Value(__Excel.XlRangeValueDataType.xlRangeValueDefault);
                    int lastColumn = worksheet.UsedRange.Columns.Count;
                    for (int col = 1; col <= lastColumn; col++)
                    {
                        // Header cells that are null or empty add no column.
                        if (data != null && data[2, col] != null)
                        {
                            if (data[2, col]?.ToString() != "")
                            {
                                // A repeated header gets a "D" prefix, so a second "Name" becomes
                                // "DName". A third "Name" would collide with "DName", making Add
                                // throw and ending in the outer catch.
                                if (dataset.Columns.Contains(data[2, col]?.ToString()))
                                {
                                    dataset.Columns.Add("D" + data[2, col]?.ToString());
                                }
                                else
                                {
                                    dataset.Columns.Add(data[2, col]?.ToString());
                                }
                            }
                        }
                    }
                    // ur is the first sheet column read, and subtracting it turns a sheet column
                    // into a table column index, so sheet column 1 goes to table column 0.
                    int ur = 1;
                    isEditing = false;
                    int lastRow = worksheet.UsedRange.Rows.Count;
                    int lastCol = worksheet.UsedRange.Columns.Count;
                    for (int currentRow = 3; currentRow <= lastRow; currentRow++)
                    {
                        // The added row sits at index currentRow - 3, so sheet row 3 becomes table
                        // row 0.
                        dataset.Rows.Add();
                        for (int currentColumn = ur; currentColumn <= lastCol; currentColumn++)
                        {
                            // The bounds check yields null instead of throwing when the array is
                            // smaller than the row or column counts.
                            object cell = data != null && currentRow <= data.GetLength(0) && currentColumn <= data.GetLength(1) ? data[currentRow, currentColumn] : null;

                            if (cell != null || currentColumn <= lastCol)
                            {
                                if (currentColumn == 1)
                                {
                                    // A record with an empty column 1 but a value in column 2 gets
                                    // a braced, uppercase GUID written back to the sheet and used
                                    // as its cell value.
                                    if (string.IsNullOrEmpty(cell?.ToString()))
                                    {
                                        if (!string.IsNullOrEmpty(data?[currentRow, 2]?.ToString()))
                                        {
                                            // warns is cleared around the write and set again only
                                            // when the write succeeds.
                                            warns = false;
                                            try
                                            {
                                                string guid = "{" + Guid.NewGuid().ToString().ToUpper() + "}";
                                                __Excel.Range range = worksheet.UsedRange.Cells[currentRow, currentColumn];
                                                range.Value2 = guid;
                                                cell = guid;
                                                isEditing = false;
                                            }
                                            catch (Exception ex)
                                            {
                                                // If the write throws, the user is told, Isrefresh
                                                // is cleared and isEditing is set so the outer loop
                                                // also stops after this row; later rows are not
                                                // read.
                                                MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_EDITING_CONTINUE"), Session.ProductName);
                                                ErrorLogs.LogException(ex);
                                                isEditing = true;
                                                Isrefresh = false;
                                                break;
                                            }
                                            warns = true;
                                        }
                                    }
                                }
                                // Sheet columns beyond the table's column count are dropped, and
                                // null cells are stored as "".
                                if (currentColumn - ur < dataset.Columns.Count)
                                    dataset.Rows[currentRow - 3][currentColumn - ur] = cell ?? "";
                            }

                            // During a sync, formatting runs only on the last row, so each column
                            // is formatted once. Column 1 and the column just before
                            // CommonUtilities.columnDGuidIndex are aligned but not auto-fitted.
                            if (currentRow == lastRow & IsSyncing)
                            {
                                try
                                {
                                    __Excel.Range range = worksheet.UsedRange.Cells[currentRow, currentColumn];
                                    if (currentColumn != 1 && currentColumn != CommonUtilities.columnDGuidIndex - 1)
                                        range.EntireColumn.AutoFit();
                                    range.EntireColumn.VerticalAlignment = __Excel.XlVAlign.xlVAlignTop;
                                    range.EntireColumn.HorizontalAlignment = __Excel.XlHAlign.xlHAlignLeft;
                                }
                                catch (Exception ex)
                                {
                                    MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_EDITING_CONTINUE"), Session.ProductName);
                                    ErrorLogs.LogException(ex);
                                    isEditing = true;
                                    Isrefresh = false;
                                    break;
                                }
                            }
                        }
                        if (isEditing)
                            break;
                    }
                    // These name lookups throw if row 2 has no "Note" or "Text" header, which
                    // leads to the outer catch and an empty table. ToUpper does not change
                    // emptiness, so each test is true when any value is non-empty.
                    var hasNote = dataset.AsEnumerable().Any(row => (row["Note"].ToString()).ToUpper() != "");
                    var hasText = dataset.AsEnumerable().Any(row => (row["Text"].ToString()).ToUpper() != "");

                    // These are absolute sheet cells. Any non-empty note wraps columns 4 and 11 at
                    // width 30, and otherwise those columns fit their content; column 8 follows
                    // the text values in the same way.
                    __Excel.Range range4 = worksheet.Cells[3, 4];
                    __Excel.Range range11 = worksheet.Cells[3, 11];
                    if (hasNote)
                    {
                        range4.EntireColumn.WrapText = true;
                        range4.ColumnWidth = 30;
                        range11.EntireColumn.WrapText = true;
                        range11.ColumnWidth = 30;
                    }
                    else
                    {
                        range4.EntireColumn.AutoFit();
                        range11.EntireColumn.AutoFit();
                    } 

                    __Excel.Range range8 = worksheet.Cells[3, 8];
                    if (hasText)
                    {
                        range8.EntireColumn.WrapText = true;
                        range8.ColumnWidth = 30;
                    }
                    else
                        range8.EntireColumn.AutoFit();

                    if (IsSyncing)
                    {
                        // Works on the xlWorkSheet field, not the worksheet parameter. The address
                        // rewrite moves a start at A1 or A2 to B2, so "$A$1:$L$40" becomes
                        // "$B$2:$L$40" and column A and row 1 get no border.
                        xlWorkSheet.EnableOutlining = true;
                        string address = xlWorkSheet.UsedRange.Address[true, true, __Excel.XlReferenceStyle.xlA1, Type.Missing, Type.Missing].Replace("$A$2", "$B$2").Replace("$A$1", "$B$2");
                        __Excel.Range Rangetoborder = xlWorkSheet.Range[address];

                        Rangetoborder.Borders.Color = System.Drawing.Color.Black;
                        Rangetoborder.Borders.LineStyle = __Excel.XlLineStyle.xlContinuous;
                        Rangetoborder.Borders.Weight = __Excel.XlBorderWeight.xlThin;

                    }

                    if (dataset.Columns.Contains("Guid"))
                    {
                        // This renames column 0 whatever its header, so it relies on the "Guid"
                        // header being first.
                        dataset.Columns[0].ColumnName = CommonUtilities.CRGuid;
                        dataset.AcceptChanges();
                    }

                    if (IsSyncing)
                    {
                        // Fits matrix sheet columns from 3 up to, but not including, the value
                        // GetColumnRange returns.
                        for (int i = 3; i < CommonUtilities.GetColumnRange(xlWorkMatrixSheet); i++)
                        {
                            __Excel.Range matrixColumn = xlWorkMatrixSheet.Columns[i, Type.Missing];
                            matrixColumn.EntireColumn.AutoFit();
                        }
                    }
                }

                ErrorLogs.ImportLog("Datatable Created with rows - " + dataset.Rows.Count + " and columns - " + dataset.Columns.Count + ".\n" + "\t\t\tData Collection To Grid ended --> Import_To_Grid");
                return dataset;

            }
            catch (Exception ex)
            {
                // Any exception, including failures from the Excel calls, is logged and turned
                // into an empty table, so callers never receive it.
                ErrorLogs.LogException(ex);
                return new DataTable();
            }
        }
    }
}
