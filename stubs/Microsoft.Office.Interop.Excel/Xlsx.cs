// Stand-in for Excel (Microsoft.Office.Interop.Excel): reads and writes the in-memory workbooks as
// .xlsx files through ClosedXML (see Application.cs): sheet names and visibility, values,
// formulas, number formats, fonts, fills, alignment, borders, column widths, hidden rows and
// columns, merged cells, list validations, the filter buttons, sheet protection and pictures.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Save opens the workbook's own file again, when it exists, and overwrites each kept sheet's
    /// cells, formats, validations, merges, filter and pictures before saving under the given name.
    /// Load fills the workbook from a file. Load reads back less than Save writes: italic, font
    /// size and name, vertical alignment, text rotation and borders never appear in a loaded cell's
    /// formats, whereas Excel would report them.
    /// </summary>
    internal static class Xlsx
    {
        private const double PixelsPerPoint = 96.0 / 72.0;

        /// <summary>
        /// Writes the workbook. One read from a file is written over that file's contents, so what
        /// the stand-in does not keep (other styles, defined names, ...) stays where its sheets stay.
        /// </summary>
        internal static void Save(Workbook wb, string file)
        {
            using (var book = File.Exists(wb.FullName) ? new XLWorkbook(wb.FullName) : new XLWorkbook())
            {
                foreach (var gone in book.Worksheets.Where(w => !wb.Worksheets.List.Any(s => s.Name == w.Name)).ToList()) gone.Delete();
                foreach (Worksheet sheet in wb.Worksheets)
                {
                    var ws = book.Worksheets.TryGetWorksheet(sheet.Name, out IXLWorksheet found) ? found : book.Worksheets.Add(sheet.Name);
                    ws.Position = sheet.Index;
                    ws.Visibility = sheet.Visible == XlSheetVisibility.xlSheetVisible ? XLWorksheetVisibility.Visible
                        : sheet.Visible == XlSheetVisibility.xlSheetHidden ? XLWorksheetVisibility.Hidden : XLWorksheetVisibility.VeryHidden;
                    foreach (var cell in ws.CellsUsed().Where(c => !sheet.cells.ContainsKey((c.Address.RowNumber, c.Address.ColumnNumber))).ToList())
                        cell.Clear();
                    // Every validation in the file is removed here, and only list validations are
                    // written again below, so other kinds of validation read from the file are
                    // dropped, which Excel would keep.
                    ws.DataValidations.Delete(v => true);
                    ws.MergedRanges.RemoveAll(r => true, true);
                    foreach (var picture in ws.Pictures.ToList()) ws.Pictures.Delete(picture);
                    foreach (var column in sheet.columnFormat)
                    {
                        if (column.Value.TryGetValue("ColumnWidth", out object width)) ws.Column(column.Key).Width = (double)width;
                        if (column.Value.TryGetValue("Hidden", out object hidden)) { if ((bool)hidden) ws.Column(column.Key).Hide(); else ws.Column(column.Key).Unhide(); }
                        Format(ws.Column(column.Key).Style, column.Value);
                    }
                    foreach (var row in sheet.rowFormat)
                    {
                        if (row.Value.TryGetValue("Hidden", out object hidden)) { if ((bool)hidden) ws.Row(row.Key).Hide(); else ws.Row(row.Key).Unhide(); }
                        Format(ws.Row(row.Key).Style, row.Value);
                    }
                    foreach (var entry in sheet.cells)
                    {
                        var cell = ws.Cell(entry.Key.Row, entry.Key.Column);
                        Cell source = entry.Value;
                        var format = source.Format.TryGetValue("Style", out object style)
                            ? ((Style)style).Format.Concat(source.Format.Where(f => !((Style)style).Format.ContainsKey(f.Key))).ToDictionary(f => f.Key, f => f.Value)
                            : source.Format;
                        Format(cell.Style, format);
                        if (source.Formula != null) cell.FormulaA1 = source.Formula.Substring(1);
                        else if (source.Value is string text) { cell.SetValue(text); cell.DataType = XLDataType.Text; }
                        else if (source.Value != null) cell.Value = source.Value;
                        else cell.Clear(XLClearOptions.Contents);
                        if (format.TryGetValue("Validation.Type", out object type) && (XlDVType)type == XlDVType.xlValidateList)
                        {
                            // Formula1 is "a,b,c" for a list of its own, or "=$A$1:$A$5" for a list in cells.
                            string list = (string)format["Validation.Formula1"] ?? "";
                            cell.SetDataValidation().List(list.StartsWith("=") ? list.Substring(1) : "\"" + list + "\"", true);
                        }
                    }
                    foreach (var (top, left, bottom, right) in sheet.merged) ws.Range(top, left, bottom, right).Merge();
                    if (sheet.AutoFilterRange != null)
                        ws.Range(sheet.AutoFilterRange.top, sheet.AutoFilterRange.left, sheet.AutoFilterRange.bottom, sheet.AutoFilterRange.right).SetAutoFilter();
                    foreach (Shape shape in sheet.Shapes)
                        ws.AddPicture(new MemoryStream(shape.Image), shape.Name)
                            .MoveTo((int)(shape.Left * PixelsPerPoint), (int)(shape.Top * PixelsPerPoint))
                            .WithSize((int)(shape.Width * PixelsPerPoint), (int)(shape.Height * PixelsPerPoint));
                    // Protection is written without a password, and Load protects a sheet without
                    // one, whereas Excel saves a protected sheet's password with it.
                    if (sheet.ProtectContents) ws.Protect(); else ws.Unprotect();
                }
                book.SaveAs(file);
            }
        }

        private static void Format(IXLStyle style, Dictionary<string, object> format)
        {
            foreach (var f in format)
            {
                switch (f.Key)
                {
                    case "NumberFormat": style.NumberFormat.Format = Convert.ToString(f.Value); break;
                    case "Font.Bold": style.Font.Bold = Convert.ToBoolean(f.Value); break;
                    case "Font.Italic": style.Font.Italic = Convert.ToBoolean(f.Value); break;
                    case "Font.Size": style.Font.FontSize = Convert.ToDouble(f.Value); break;
                    case "Font.Name": style.Font.FontName = Convert.ToString(f.Value); break;
                    case "Font.Color": style.Font.FontColor = Color(f.Value); break;
                    case "Interior.Color": style.Fill.BackgroundColor = Color(f.Value); break;
                    case "WrapText": style.Alignment.WrapText = Convert.ToBoolean(f.Value); break;
                    case "Orientation": style.Alignment.TextRotation = Convert.ToInt32(f.Value); break;
                    case "HorizontalAlignment": style.Alignment.Horizontal = Horizontal.FirstOrDefault(h => h.Value == Convert.ToInt32(f.Value)).Key; break;
                    case "VerticalAlignment": style.Alignment.Vertical = Vertical.FirstOrDefault(v => v.Value == Convert.ToInt32(f.Value)).Key; break;
                    case "Borders.LineStyle":
                        style.Border.OutsideBorder = Convert.ToInt32(f.Value) == (int)XlLineStyle.xlLineStyleNone ? XLBorderStyleValues.None
                            : format.TryGetValue("Borders.Weight", out object w) && Convert.ToInt32(w) == (int)XlBorderWeight.xlMedium ? XLBorderStyleValues.Medium
                            : XLBorderStyleValues.Thin;
                        if (format.TryGetValue("Borders.Color", out object c)) style.Border.OutsideBorderColor = Color(c);
                        break;
                }
            }
        }

        private static readonly Dictionary<XLAlignmentHorizontalValues, int> Horizontal = new Dictionary<XLAlignmentHorizontalValues, int>
        {
            [XLAlignmentHorizontalValues.General] = (int)XlHAlign.xlHAlignGeneral, [XLAlignmentHorizontalValues.Left] = (int)XlHAlign.xlHAlignLeft,
            [XLAlignmentHorizontalValues.Center] = (int)XlHAlign.xlHAlignCenter, [XLAlignmentHorizontalValues.Right] = (int)XlHAlign.xlHAlignRight,
            [XLAlignmentHorizontalValues.Fill] = (int)XlHAlign.xlHAlignFill, [XLAlignmentHorizontalValues.Justify] = (int)XlHAlign.xlHAlignJustify,
            [XLAlignmentHorizontalValues.Distributed] = (int)XlHAlign.xlHAlignDistributed,
            [XLAlignmentHorizontalValues.CenterContinuous] = (int)XlHAlign.xlHAlignCenterAcrossSelection,
        };

        private static readonly Dictionary<XLAlignmentVerticalValues, int> Vertical = new Dictionary<XLAlignmentVerticalValues, int>
        {
            [XLAlignmentVerticalValues.Bottom] = (int)XlVAlign.xlVAlignBottom, [XLAlignmentVerticalValues.Center] = (int)XlVAlign.xlVAlignCenter,
            [XLAlignmentVerticalValues.Top] = (int)XlVAlign.xlVAlignTop, [XLAlignmentVerticalValues.Justify] = (int)XlVAlign.xlVAlignJustify,
            [XLAlignmentVerticalValues.Distributed] = (int)XlVAlign.xlVAlignDistributed,
        };

        private static XLColor Color(object excel)
        {
            int n = Convert.ToInt32(excel);
            return XLColor.FromArgb(n & 0xFF, (n >> 8) & 0xFF, (n >> 16) & 0xFF);
        }

        private static object Excel(XLColor color) =>
            color.ColorType == XLColorType.Color ? (object)(color.Color.R + color.Color.G * 256.0 + color.Color.B * 65536.0) : null;

        internal static void Load(Workbook wb, string file)
        {
            using (var book = new XLWorkbook(file))
            {
                foreach (var ws in book.Worksheets)
                {
                    Worksheet sheet = wb.Worksheets.Load(ws.Name);
                    sheet.Visible = ws.Visibility == XLWorksheetVisibility.Visible ? XlSheetVisibility.xlSheetVisible
                        : ws.Visibility == XLWorksheetVisibility.Hidden ? XlSheetVisibility.xlSheetHidden : XlSheetVisibility.xlSheetVeryHidden;
                    foreach (var column in ws.ColumnsUsed())
                    {
                        sheet.Format(sheet.columnFormat, column.ColumnNumber())["ColumnWidth"] = column.Width;
                        if (column.IsHidden) sheet.Format(sheet.columnFormat, column.ColumnNumber())["Hidden"] = true;
                    }
                    // Only hiding is read for rows; their heights are not, though Excel keeps a
                    // height for each row.
                    foreach (var row in ws.RowsUsed().Where(r => r.IsHidden))
                        sheet.Format(sheet.rowFormat, row.RowNumber())["Hidden"] = true;
                    foreach (var cell in ws.CellsUsed())
                    {
                        Cell target = sheet.Cell(cell.Address.RowNumber, cell.Address.ColumnNumber, true);
                        if (cell.HasFormula) target.Formula = "=" + cell.FormulaA1;
                        else if (cell.DataType == XLDataType.Number) target.Value = cell.GetDouble();
                        else if (cell.DataType == XLDataType.Boolean) target.Value = cell.GetBoolean();
                        else if (cell.DataType == XLDataType.DateTime) target.Value = cell.GetDateTime();
                        else target.Value = cell.GetString() == "" ? null : cell.GetString();
                        var style = cell.Style;
                        if (style.NumberFormat.Format != "") target.Format["NumberFormat"] = style.NumberFormat.Format;
                        if (style.Font.Bold) target.Format["Font.Bold"] = true;
                        if (Excel(style.Font.FontColor) is object fontColor) target.Format["Font.Color"] = fontColor;
                        if (style.Fill.PatternType != XLFillPatternValues.None && Excel(style.Fill.BackgroundColor) is object fill) target.Format["Interior.Color"] = fill;
                        if (style.Alignment.WrapText) target.Format["WrapText"] = true;
                        if (style.Alignment.Horizontal != XLAlignmentHorizontalValues.General) target.Format["HorizontalAlignment"] = (XlHAlign)Horizontal[style.Alignment.Horizontal];
                    }
                    foreach (var validation in ws.DataValidations.Where(v => v.AllowedValues == XLAllowedValues.List))
                        foreach (var range in validation.Ranges)
                            foreach (var cell in range.Cells())
                            {
                                var format = sheet.Cell(cell.Address.RowNumber, cell.Address.ColumnNumber, true).Format;
                                format["Validation.Type"] = XlDVType.xlValidateList;
                                format["Validation.Formula1"] = validation.Value.StartsWith("\"") ? validation.Value.Trim('"') : "=" + validation.Value;
                            }
                    foreach (var merged in ws.MergedRanges)
                        sheet.merged.Add((merged.FirstCell().Address.RowNumber, merged.FirstCell().Address.ColumnNumber,
                            merged.LastCell().Address.RowNumber, merged.LastCell().Address.ColumnNumber));
                    foreach (var picture in ws.Pictures)
                        sheet.Shapes.List.Add(new Shape(sheet.Shapes, picture.Name, picture.ImageStream.ToArray())
                        {
                            Left = (float)(picture.Left / PixelsPerPoint), Top = (float)(picture.Top / PixelsPerPoint),
                            Width = (float)(picture.Width / PixelsPerPoint), Height = (float)(picture.Height / PixelsPerPoint),
                        });
                    if (ws.IsProtected) sheet.Protect();
                }
            }
        }
    }
}
