using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using DocumentFormat.OpenXml.Wordprocessing;
using Run = DocumentFormat.OpenXml.Wordprocessing.Run;
using RunProperties = DocumentFormat.OpenXml.Wordprocessing.RunProperties;
using Table = DocumentFormat.OpenXml.Wordprocessing.Table;
using Style = DocumentFormat.OpenXml.Wordprocessing.Style;


namespace EAWordImporter

{


    /// <summary>
    /// Static helpers with no instance data; the only state kept between calls is in the two public
    /// static fields at the end and in the Session members the methods read and write.
    /// </summary>
    public static class OpenXmlUtilities
    {   

        /// <summary>
        /// This method gets p_Stylesheet
        /// </summary>
        /// <param name="p"></param>
        /// <returns>l_Stylesheet</returns>
        public static string GetParagraphStyleId(Paragraph p)
        {
            // Walks pPr, then pStyle, then its val attribute, stopping at the first missing link;
            // an empty result means the paragraph has no style id, and every caller tests for
            // empty rather than null.
            string l_Stylesheet = string.Empty;
            if (p.ParagraphProperties != null)
            {
                if (p.ParagraphProperties.ParagraphStyleId != null)
                {
                    if (p.ParagraphProperties.ParagraphStyleId.Val != null)
                        l_Stylesheet = p.ParagraphProperties.ParagraphStyleId.Val.Value;
                }
            }
            return l_Stylesheet;
        }
        /// <summary>
        /// This method Gets p_Style
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="StyleId"></param>
        /// <returns>l_Style</returns>
        public static string GetStyleNameByStyleId(WordprocessingDocument doc, string StyleId)
        {

            // Scans every style definition and keeps the name of the last style whose id matches
            // exactly (case-sensitive); an id that matches nothing yields an empty string. The
            // document must have a style definitions part, and a matching style must carry a name
            // element.
            string l_Style = "";

            foreach (Style s in doc.MainDocumentPart.StyleDefinitionsPart.Styles.Elements<Style>())
            {
                if (s.StyleId == StyleId)
                {

                    l_Style = s.StyleName.Val;

                }
            }

            return l_Style;
        }
        /// <summary>
        /// This method gets Paragraph Style
        /// </summary>
        /// <param name="Paras"></param>
        /// <param name="hyperlinks"></param>
        /// <returns></returns>
        public static string GetStyleFromPara(Paragraph Paras, IEnumerable<HyperlinkRelationship> hyperlinks)
        {
            // Builds the text of one paragraph with inline markup: each run is wrapped in tags for
            // lists, bold, italic, underline, colour, superscript or subscript and hyperlinks, and
            // every opening and closing tag written is recorded in Session.lstStyle so later steps
            // can strip the same tags from text again.
            string para = "";
            string listpara = "";
            string listTag = "";
            // Every numPr element inside the paragraph is visited in document order, and each one
            // may overwrite the list opening chosen by the one before it.
            IEnumerable<OpenXmlElement> numbering = Paras.Descendants<NumberingProperties>();
            List<string> hyperlinkList = new List<string>();

            if (numbering != null)
            {
                foreach (NumberingProperties prop in numbering)
                {
                    // Odd numbering ids count as bulleted lists and even ones as numbered lists.
                    // Example: numId 3 on an empty state gives "<ul><li>", numId 4 gives
                    // "<ol><li>", and a second even id right after an even one gives only "<li>".
                    if ((int)prop.NumberingId.Val % 2 == 1)
                    {
                        if (listpara == "")
                            listpara = "<ul><li>";
                        else if (listpara.StartsWith("<ol>"))
                            listpara = "<ul><li>";
                        else if (listpara == "<li>")
                            listpara = "<ul><li>";
                    }
                    else if ((int)prop.NumberingId.Val % 2 == 0)
                    {
                        if (listpara == "")
                            listpara = "<ol><li>";
                        else if (listpara.StartsWith("<ul>"))
                            listpara = "<ol><li>";
                        else
                            listpara = "<li>";
                    }
                    // listTag mirrors the chosen opening so the list prefix is written once per
                    // paragraph; it is cleared after the first run that receives any formatting.
                    listTag = listpara;
                }
            }
            else
            {
                listpara = "";
                listTag = "";
            }

            int i = 0;
            // For each hyperlink relationship of the main part, the paragraph's w:hyperlink
            // elements are searched for one with the same relationship id. Each matching URI is
            // collected once, in the order the relationships are listed.
            foreach (HyperlinkRelationship HyperlnkRltn in hyperlinks)
            {

                IEnumerable<DocumentFormat.OpenXml.Wordprocessing.Hyperlink> Hyprlnk = Paras.Descendants<DocumentFormat.OpenXml.Wordprocessing.Hyperlink>();
                foreach (DocumentFormat.OpenXml.Wordprocessing.Hyperlink Hprlnk in Hyprlnk)
                {

                    if (Hprlnk.Id == HyperlnkRltn.Id)
                    {
                        if (!hyperlinkList.Contains(HyperlnkRltn.Uri.ToString()))
                            hyperlinkList.Add(HyperlnkRltn.Uri.ToString());
                    }

                }
            }

            // i starts at the number of distinct hyperlink URIs found in this paragraph. Each run
            // styled "Hyperlink" takes hyperlinkList[i - 1], while any is left, and then counts i
            // down, so the URIs are used from the end of the list toward the front.
            i = hyperlinkList.Count;

            // Runs are visited depth-first in document order, including runs nested inside
            // hyperlink elements. A run's text is appended once for each RunProperties descendant
            // it has, or once without tags when it has none.
            foreach (Run run in Paras.Descendants<Run>())
            {
                // The opening tags for this run are gathered here in the order they are written;
                // the closing tags are later derived from this same string, so the two always
                // match.
                string formatting = "";

                IEnumerable<RunProperties> runProperties =
            run.Descendants<RunProperties>();

                foreach (RunProperties runProperty in runProperties)
                {
                    // The list opening is prefixed only while listTag is still set, which holds
                    // only for the first run in the paragraph that has a RunProperties element.
                    if (listpara != "" && listTag != "")
                        formatting += listpara;

                    if (runProperty.Bold != null)
                        formatting += "<b>";

                    if (runProperty.Italic != null)
                        formatting += "<i>";

                    if (runProperty.Underline != null)
                        formatting += "<u>";

                    // The colour value is written as stored, inside single quotes. For example, a
                    // val of FF0000 yields <font color='FF0000'>, and that exact tag text is what
                    // gets recorded for stripping.
                    if (runProperty.Color != null)
                        formatting += "<font color='" + runProperty.Color.Val + "'>";


                    if (runProperty.VerticalTextAlignment != null)
                    {

                        // Only the superscript and subscript positions add a tag; a baseline value
                        // leaves the run untouched.
                        if (runProperty.VerticalTextAlignment.Val == "superscript")
                            formatting += "<sup>";
                        else if (runProperty.VerticalTextAlignment.Val == "subscript")
                            formatting += "<sub>";
                    }

                    // Anchors are only considered for runs that have a run style and visible text,
                    // so a whitespace-only run styled as a hyperlink gets no anchor.
                    if (runProperty.RunStyle != null && !string.IsNullOrEmpty(run.InnerText.Trim()))
                    {
                        if (runProperty.RunStyle.Val == "Hyperlink")
                        {
                            // The collected URIs are used from the end of the list. With two URIs,
                            // the first hyperlink-styled run gets hyperlinkList[1], the second
                            // gets hyperlinkList[0], and a third finds i at 0 and falls through to
                            // the field-code branch.
                            if (hyperlinkList.Count >= i && i > 0)
                            {
                                formatting += "<a href=\"" + hyperlinkList[i - 1] + "\">";
                                i--;
                            }
                            else if (para.Contains("HYPERLINK"))
                            {
                                // When no relationship URI is left, the text built so far is
                                // searched for a HYPERLINK field instruction. Everything from the
                                // keyword to the last double quote is cut out of para and reused
                                // without the keyword as the href. Example: para ending in
                                // HYPERLINK "target" gives an anchor opening <a href= "target">.
                                // This relies on a double quote following the keyword.
                                int fieldIndex = para.IndexOf("HYPERLINK");
                                int index = para.LastIndexOf("\"");
                                string hyperlnkval = para.Substring(fieldIndex, index - fieldIndex + 1);
                                string str = para.Replace(hyperlnkval, "");
                                hyperlnkval = hyperlnkval.Replace("HYPERLINK", "");
                                para = str.Trim();
                                formatting += "<a href=" + hyperlnkval + ">";
                            }
                        }
                    }

                    // The run text goes after its opening tags. The closing tags follow in reverse
                    // order so nesting stays balanced, for example "<b><i>" closes as "</i></b>".
                    para += formatting + run.InnerText;

                    if (formatting != "")
                    {
                        // Splitting on '<' gives pieces such as "", "ul>", "li>", "b>" for
                        // "<ul><li><b>". Walking from the end closes b and then li, while the ul
                        // piece and the leading empty piece write nothing.
                        string[] splitValue = formatting.Split('<');
                        for (int count = splitValue.Count() - 1; count > -1; count--)
                        {
                            string s = splitValue[count].ToString();
                            // Each opening piece is stored once with its '<' restored, so later
                            // plain Replace calls can remove it from text. A coloured tag is
                            // stored with its full colour attribute, so each distinct colour is
                            // its own entry.
                            if (!Session.lstStyle.Contains("<" + s) && s != "")
                                Session.lstStyle.Add("<" + s);

                            // Opening tags that carry attributes are reduced to their bare element
                            // name before closing, so the font tag closes as "</font>" and any
                            // anchor closes as "</a>".
                            if (s.StartsWith("font color"))
                                s = "font>";

                            // List containers are not closed here; only the li item opened with
                            // them gets its closing tag.
                            if (s.StartsWith("ul") || s.StartsWith("ol"))
                                s = "";

                            if (s.StartsWith("a"))
                                s = "a>";

                            // Closing forms are recorded too, so stripping removes both halves of
                            // every tag this method writes.
                            if (!Session.lstStyle.Contains("</" + s) && s != "")
                                Session.lstStyle.Add("</" + s);

                            if (s != "")
                                para += "</" + s;
                        }
                        // Clearing listTag keeps later runs of the same paragraph from repeating
                        // the list opening.
                        listTag = "";
                    }
                }

                // A run without RunProperties contributes its raw text with no tags at all.
                if (runProperties.Count() == 0)
                    para += run.InnerText;
            }   

            return para;
        }

        /// <summary>
        /// This Method gets Styles From the XmlDocument
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static DataTable GetStylesFromDocument(WordprocessingDocument doc)

        {
            // Collects the distinct paragraph style ids used at the top level of the body and in
            // block content controls, each paired with its style name from the styles part.
            // Paragraphs inside tables are not visited, because only direct body children are
            // enumerated.
            DataTable dtStyles = EAWIProfile.DocumentStyles();
            // Get all Styles from Parapraphs
            foreach (Paragraph p in doc.MainDocumentPart.Document.Body.Elements<Paragraph>())
            {
                string ParaStylesheet = GetParagraphStyleId(p);
                if (!string.IsNullOrEmpty(ParaStylesheet))
                {
                    string StyleName = GetStyleNameByStyleId(doc, ParaStylesheet);

                    // Duplicates are filtered with a DataTable expression; single quotes in the id
                    // are doubled so an id containing a quote still forms a valid filter.
                    if (dtStyles.Select("DocumentStyleId = '" + ParaStylesheet.Replace("'", "''") + "'").Length == 0)
                    {
                        // The values go in column order: the style id first, two empty values, and
                        // the style name last.
                        dtStyles.Rows.Add(ParaStylesheet, "", "", StyleName);
                    }
                }
            }

            // Get all Styles from SDT
            string styleid_sts = "";
            string sdt = "";

            foreach (SdtBlock sts in doc.MainDocumentPart.Document.Body.Elements<SdtBlock>())
            {
                sdt = sts.InnerText;
                IEnumerable<Paragraph> Parapraphs = sts.Descendants<Paragraph>();
                // Only the style of the content control's last paragraph is kept, since each
                // iteration overwrites the previous id.
                foreach (Paragraph p in Parapraphs)
                    styleid_sts = GetParagraphStyleId(p);

                if (!string.IsNullOrEmpty(styleid_sts))
                {
                    string StyleName = GetStyleNameByStyleId(doc, styleid_sts);

                    if (dtStyles.Select("DocumentStyleId = '" + styleid_sts.Replace("'", "''") + "'").Length == 0)
                    {
                        dtStyles.Rows.Add(styleid_sts, "", "", StyleName);
                    }
                }
            }
            return dtStyles;
        }

        /// <summary>
        ///  This Method checks whether a XElement Contains Property delimiter
        /// </summary>
        /// <param name="table"></param>
        /// <param name="delimiter"></param>
        /// <param name="HasElementProperty"></param>
        /// <returns></returns>
        public static bool IsPropertyTable(XElement table, string delimiter, bool HasElementProperty)
        {
            // A table counts as a property table only when element properties are enabled and the
            // first cell of its first row contains the first character of the delimiter. For
            // example, with delimiter ":" a first cell reading "Owner: Team" qualifies, while
            // "Owner" does not.
            try
            {
                if (HasElementProperty)
                {
                    // First() throws on a table without rows or a row without cells, and an empty
                    // delimiter makes delimiter[0] throw; either case is logged below and reported
                    // as not a property table.
                    var firstRow = table.Elements("tr").First();
                    var firstCell = firstRow.Elements("td").First();

                    if (firstCell.Value.Contains(delimiter[0]))
                        return true;
                    else
                        return false;
                }
                else
                    return false;
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
                return false;
            }
        }

        /// <summary>
        ///  This Method Reads the XmlSheet into a DataTable
        /// </summary>
        /// <param name="doc"></param>
        public static DataTable ExcelDocumentToDataTable(SpreadsheetDocument doc, List<string> styles, bool fromImporter)   
        {
            // Resets the static GUID state that the sheet conversion helpers read later, so each
            // read starts with no recorded GUID columns and with the assumption that the GUID
            // column comes from the sheet.
            ExcelGuids = new List<string>();
            InternalGUID = false;
            // With no sheet chosen, the relationship id "rId1" is used as the default worksheet
            // part.
            if(Session.selectedSheet == "")
            {
                Session.selectedSheet = "rId1";
            }
            DataTable dt = new DataTable("App_DocumentElements");
            WorkbookPart wbPart = doc.WorkbookPart;
            IEnumerable<Sheet> sheets = doc.WorkbookPart.Workbook.GetFirstChild<Sheets>().Elements<Sheet>();

            // When a sheet name is active, the matching sheet's relationship id replaces the
            // selection; if no sheet has that name, the earlier selection stays in Session.
            if (Session.activeexcelSheetName!= "")
            {
                foreach (var sheet in sheets)
                {
                    string sheetId = sheet.Id;
                    string sheetName = sheet.Name;
                    if(Session.activeexcelSheetName == sheetName)
                    {
                        Session.selectedSheet = sheetId;
                        break;
                    }                
                }

            }

            string relationshipId = Session.selectedSheet;
            // The selection is a relationship id resolved against the workbook part. This line
            // runs before the try block, so an unknown id makes GetPartById throw straight to the
            // caller.
            WorksheetPart worksheetPart = (WorksheetPart)doc.WorkbookPart.GetPartById(relationshipId);
            Worksheet wbSheet = worksheetPart.Worksheet;
            DocumentFormat.OpenXml.Spreadsheet.SheetData sheetData = wbSheet.GetFirstChild<DocumentFormat.OpenXml.Spreadsheet.SheetData>();
            // Rows come in stored order. Only the row whose RowIndex is 1 creates columns, so
            // values in other rows that fall beyond the header's last column are dropped.
            IEnumerable<Row> rows = sheetData.Descendants<Row>();
            // Makes the duplicate-header prompt appear at most once per read.
            bool isduplicate = false;
            List<DataColumn> lstDeletedcolumns = new List<DataColumn>();

            try
            {
                int index = 0;
                // Outside profile creation an INSERTSTATUS column is created first, so it sits at
                // index 0 while reading and the sheet columns start at index 1.
                if (!Session.isProfileCreation)
                {
                    if (!dt.Columns.Contains("INSERTSTATUS"))
                        dt.Columns.Add("INSERTSTATUS");
                }

                foreach (Row r in rows)
                {
                    DataRow tempRow = dt.NewRow();               
                    int columnIndex = 0;
                    // Starting at 1 when INSERTSTATUS exists lines indexes up with the one-based
                    // column numbers from GetColumnNumber: column A goes to index 1. Without it,
                    // index 0 becomes a placeholder filled by the gap loop below.
                    if (dt.Columns.Contains("INSERTSTATUS"))                   
                        columnIndex++;

                    foreach (Cell c in r.Descendants<Cell>())
                    {
                        // The letters are taken from the cell reference and turned into a column
                        // number. For example, "AB12" gives "AB", which is 28, and that is the
                        // index the value must land in.
                        string colName = GetColumnName(c.CellReference).Trim();
                        int colNo = GetColumnNumber(colName);
                        // Cells that are absent from the sheet XML are skipped by the reader. The
                        // gap is filled with empty values so later cells keep their positions. On
                        // the header row, placeholder "dummySoltavex" columns are created so the
                        // indexes exist.
                        if (columnIndex < colNo)
                        {
                            // Worked example: cells A1 and C1 with B1 absent. After A, columnIndex
                            // is 2; C has number 3, so the loop adds "dummySoltavex2" at index 2
                            // and fills it with an empty value, and C's header lands at index 3.
                            while (columnIndex < colNo)
                            {
                                if (r.RowIndex == 1)
                                {                                   
                                    dt.Columns.Add("dummySoltavex" + columnIndex.ToString());
                                }
                                // On data rows no columns are created, so the gap is filled only
                                // up to the existing column count.
                                if (columnIndex < dt.Columns.Count)
                                    tempRow[columnIndex] = "";
                                columnIndex++;
                            }
                        }
                        
                        if(r.RowIndex == 1)
                        {
                            // Header cells become column names. An empty header gets a placeholder
                            // name so its position still exists, and the placeholder is removed
                            // after reading.
                            string colValue = GetCellValue(doc, c).Trim();
                            if (colValue == "")
                                dt.Columns.Add("dummySoltavex" + columnIndex.ToString());
                            else
                            {
                                // A repeated header name prompts the user once, and only when not
                                // called from the importer; the importer path accepts duplicates
                                // silently.
                                if (dt.Columns.Contains(colValue) && !isduplicate && !fromImporter)
                                {
                                    // Answering No abandons the read and returns null to the
                                    // caller.
                                    DialogResult dr = MessageBox.Show("Selected Excel Sheet contains duplicate columns.Do you want to continue ?select 'Yes', to neglact duplicate columns and proceed", "Confirm !!", MessageBoxButtons.YesNo);
                                    isduplicate = true;
                                    if (dr == DialogResult.No)
                                    {
                                        dt = new DataTable();
                                        return null;

                                    }
                                }
                                // Whether or not the user was asked, a repeated name becomes a
                                // placeholder column, so only the first column with that name
                                // survives cleanup.
                                if (dt.Columns.Contains(colValue))
                                    dt.Columns.Add("dummySoltavex" + columnIndex.ToString());
                                else
                                if (!dt.Columns.Contains(colValue))
                                    dt.Columns.Add(colValue);
                            }
                        }

                        // The bound check drops values lying beyond the columns the header row
                        // created. Values lose leading and trailing spaces and newlines only, so
                        // tabs and carriage returns are kept.
                        if (columnIndex < dt.Columns.Count)
                            tempRow[columnIndex] = GetCellValue(doc, c).TrimStart(new char[] { ' ', '\n'}).TrimEnd(new char[] { ' ', '\n' });

                        columnIndex++;
                    }
                    // The status cell holds "INSERTSTATUS" in the header row and the running data
                    // row number (1, 2, 3 and so on) in later rows, so row 0 of the result repeats
                    // the headers in every column.
                    if (dt.Columns.Contains("INSERTSTATUS"))
                    {
                        if (index == 0)
                            tempRow["INSERTSTATUS"] = "INSERTSTATUS";
                        else
                            tempRow["INSERTSTATUS"] =index;

                        index++;   
                    }    
                    
                    dt.Rows.Add(tempRow);
                }

                // bring the INSERTSTATUS column to last index
                if (dt.Columns.Contains("INSERTSTATUS"))
                    dt.Columns["INSERTSTATUS"].SetOrdinal(dt.Columns.Count - 1);

                // Placeholder columns are removed after reading. lstDeletedcolumns keeps every
                // column in its order before removal, and its index is what the sync step stores.
                // With INSERTSTATUS moved to the end and no gaps, that index is the zero-based
                // sheet column, so column C gives 2.
                List<DataColumn> columnToBeRemoved = new List<DataColumn>();
                lstDeletedcolumns = new List<DataColumn>();
                foreach (DataColumn dc in dt.Columns)
                {
                    if (dc.ColumnName.Contains("dummySoltavex"))
                        columnToBeRemoved.Add(dc);

                    if (!lstDeletedcolumns.Contains(dc))
                        lstDeletedcolumns.Add(dc);
                }

                foreach (DataColumn dc in columnToBeRemoved)
                    dt.Columns.Remove(dc);

            }
            catch (Exception e)
            {
                // The catch runs the same placeholder cleanup, so a table read only in part still
                // has no placeholder columns when it is logged or returned.
                List<DataColumn> columnToBeRemoved = new List<DataColumn>();
                lstDeletedcolumns = new List<DataColumn>();
                foreach (DataColumn dc in dt.Columns)
                {
                    if (dc.ColumnName.Contains("dummySoltavex"))
                        columnToBeRemoved.Add(dc);

                    if (!lstDeletedcolumns.Contains(dc))
                        lstDeletedcolumns.Add(dc);
                }

                foreach (DataColumn dc in columnToBeRemoved)
                    dt.Columns.Remove(dc);

                ErrorLogs.LogException(e);
                // A sheet read only in part is not imported.
                if (fromImporter)
                    return null;
            }

            // With sync on, each column name of the form "label:code" is checked. Only the group
            // lengths of the code are tested (five '-' separated parts of 9, 4, 4, 4 and 13
            // characters, the shape of a GUID with surrounding braces), not the characters
            // themselves.
            if (Session.enableSync)
            {
                foreach (DataColumn dc in dt.Columns)
                {
                    // duplicateCount numbers the "GUID Value" names: it starts at 1 and rises
                    // until a free name is found.
                    int duplicateCount = 1;
                    int givenIndex = lstDeletedcolumns.IndexOf(dc);

                    // A name with more than one colon falls into the else branch below, and only
                    // the text before its first colon is kept as the name.
                    string[] temp = dc.ColumnName.Split(':');
                    temp[0] = temp[0].Trim();
                    string Guidcoloumn = "";
                    if (temp.Length == 2)
                    {
                        string[] code = temp[1].ToString().Split('-');
                        if (code.Length == 5 && code[0].Length == 9 && code[1].Length == 4 && code[2].Length == 4 && code[3].Length == 4 && code[4].Length == 13)
                        {
                            // This is the GUID column
                            Session.syncDocument = true;
                            // A GUID column that is not the first listed column is renamed "GUID
                            // Value1", or "GUID Value2" and so on if that name is taken. Any other
                            // label that clashes with an existing column is renamed the same way.
                            if (temp[0].ToString() == "GUID" && lstDeletedcolumns.IndexOf(dc) != 0)
                                temp[0] = "GUID Value" + duplicateCount.ToString();

                            while (dt.Columns.Contains(temp[0].ToString()))
                            {
                                duplicateCount++;
                                temp[0] = "GUID Value" + duplicateCount.ToString();
                            }

                            // Renaming the column also changes the key used on the next line, so
                            // the header row's cell is rewritten under the new name. AcceptChanges
                            // then commits that edit.
                            dt.Columns[dc.ColumnName].ColumnName = temp[0].ToString();
                            dt.Rows[0][dc.ColumnName] = temp[0].ToString();
                            dt.AcceptChanges();
                        }
                        // A label with nothing after the colon keeps the colon, so "Status:" and
                        // "Status" stay distinct entries.
                        if (String.IsNullOrEmpty(temp[1]))
                            temp[0] = temp[0] + ":";
                        // Entries take the form "label*index*code" when the name was split. For
                        // example, column "GUID:{…}" at index 2 becomes "GUID*2*{…}"; the
                        // conversion helpers split on '*' to read it back.
                        Guidcoloumn = temp[0] + "*" + givenIndex.ToString() + "*" + temp[1];
                        if (!ExcelGuids.Contains(Guidcoloumn))
                            ExcelGuids.Add(Guidcoloumn);

                    }
                    else
                    {
                        // Names without a colon are recorded as "label*index", so every remaining
                        // column leaves an entry and its position can still be looked up.
                        Guidcoloumn = temp[0] + "*" + givenIndex.ToString();
                        if (!ExcelGuids.Contains(Guidcoloumn))
                            ExcelGuids.Add(Guidcoloumn);

                    }

                }
            }

            return dt;
        }

        /// <summary>
        /// This method gets ColumnName
        /// </summary>
        /// <param name="cellReference"></param>
        /// <returns></returns>
        public static string GetColumnName(string cellReference)

        {
            // Create a regular expression to match the column name portion of the cell name.
            Regex regex = new Regex("[A-Za-z]+");
            // Returns the first run of letters, so "BC17" gives "BC". A reference with no letters
            // gives an empty string.
            Match match = regex.Match(cellReference);
            return match.Value;
        }

        /// <summary>
        /// This method gets Column Number 
        /// </summary>
        /// <param name="columnName"></param>
        /// <returns></returns>
        public static int GetColumnNumber(string columnName)

        {
            // Letters count from A = 1, so there is no zero digit in this base-26 scheme. Only
            // uppercase letters fit the arithmetic, and an empty name gives 0.
            int columnNumber = 0;
            int multipler = 1;

            // Working from the end of the letter name making its way to the front, find the number value of each
            // character and add them together with the appropriate multipler.  So for XFC we would get:
            // C = 3 * 1 = 3
            // F = 6 * 26 = 156
            // X = 24 * 676 = 16224
            // 16224 + 156 + 3 = 16383
            for (int i = columnName.Length - 1; i >= 0; i--)
            {
                // Subtracting 64 maps 'A' (65) to 1 and 'Z' (90) to 26.
                columnNumber += ((int)columnName[i] - 64) * multipler;
                multipler = multipler * 26;
            }

            return columnNumber;
        }

        /// <summary>
        /// Each letter's position in this list is its zero-based value, A = 0 through Z = 25, and
        /// the trailing space sits at 26.
        /// </summary>
        static List<char> Letters = new List<char>() { 'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'I', 'J', 'K', 'L', 'M', 'N', 'O', 'P', 'Q', 'R', 'S', 'T', 'U', 'V', 'W', 'X', 'Y', 'Z', ' ' };
        /// <summary>
        /// This method Gets ColumnIndex
        /// </summary>
        /// <param name="columnName"></param>
        /// <returns></returns>
        public static int? GetColumnIndexFromName(string columnName)
        {
            int? columnIndex = null;

            // The capturing group keeps the letter groups in the split result, so "AB12" splits
            // into "", "AB" and "12", and the empty piece is removed on the next line.
            string[] colLetters = System.Text.RegularExpressions.Regex.Split(columnName, "([A-Z]+)");

            colLetters = colLetters.Where(s => !string.IsNullOrEmpty(s)).ToArray();

            // References that split into more than two non-empty groups return null.
            if (colLetters.Count() <= 2)
            {
                int count = 0;
                foreach (string col in colLetters)
                {
                    //Get col value
                    List<char> colCharset = colLetters.ElementAt(count).ToCharArray().ToList();

                    int index = Letters.IndexOf(colCharset.ElementAt(count));
                    if (index != -1)
                    {
                        // A two-letter first group adds (index + 1) * 26 for its first letter. For
                        // example, "AB" on its own gives (0 + 1) * 26 = 26.
                        if (count == 0 && colCharset.Count() == 2)
                        {
                            int toIndexVall = GetColumnNumber(columnName);
                            columnIndex = ((columnIndex != null ? columnIndex : 0) + ((index + 1) * 26));
                        }
                        else
                        {
                            // Any other group adds the zero-based list index of the character
                            // looked up, so "B" alone gives 1.
                            columnIndex = ((columnIndex != null ? columnIndex : 0) + index);

                        }
                    }

                    count = count + 1;
                }
            }
            // Stays null when the reference is rejected or when no looked-up character is found in
            // the list.
            return columnIndex;
        }


        /// <summary>
        /// This method Gets Value Within a Cell
        /// </summary>
        /// <param name="document"></param>
        /// <param name="cell"></param>
        /// <returns></returns>
        public static string GetCellValue(SpreadsheetDocument document, Cell cell)
        {
            // Resolves what a cell shows. Shared strings are looked up by index, date-formatted
            // numbers become short date strings, formula strings are unescaped, and other numbers
            // are reparsed in the invariant culture. A cell without a CellValue, such as an empty
            // cell, returns an empty string.
            SharedStringTablePart stringTablePart = document.WorkbookPart.SharedStringTablePart;

            string value = "";

            if (cell.CellValue != null)
            {
                string cellReference = cell.CellReference;
                value = cell.CellValue.InnerXml;

                // For a shared string the stored value is an index into the shared string table,
                // so "3" selects the fourth entry. Any "_x000D_" escape in the text is turned back
                // into a carriage return.
                if (cell.DataType != null && cell.DataType.Value == CellValues.SharedString)
                {
                    string cellVal = stringTablePart.SharedStringTable.ChildElements[int.Parse(value)].InnerText.Replace("_x000D_", "\r");
                    // Any shared string shaped like "label:code" (the same length test used for
                    // headers) turns sync on and clears the sync file path. Because this happens
                    // while the header row is read, the sync block at the end of
                    // ExcelDocumentToDataTable already sees the flag.
                    if(!Session.enableSync)
                    {
                        string[] temp = cellVal.Split(':');
                        if (temp.Length == 2)
                        {
                            string[] code = temp[1].ToString().Split('-');
                            if (code.Length == 5 && code[0].Length == 9 && code[1].Length == 4 && code[2].Length == 4 && code[3].Length == 4 && code[4].Length == 13)
                            {
                                Session.enableSync = true;
                                Session.syncFilePath = "";
                                
                            }

                        }
                    }
                    return cellVal;
                }
                else if (cell.StyleIndex != null)
                {
                    // assume StyleIndex always index of celformat's children
                    CellFormat NumFormat = document.WorkbookPart.WorkbookStylesPart.Stylesheet.CellFormats.ChildElements[int.Parse(cell.StyleIndex.InnerText)] as CellFormat;

                    // A cell with a style index is handled here even when it is not a date. Such a
                    // cell keeps its raw stored text, and the string branch below is never reached
                    // for it.
                    if (NumFormat != null)
                    {
                        // A non-empty pattern from CommonUtilities.DateFormatDictionary marks the
                        // number format as a date; only whether the result is empty matters here.
                        String dateFormat = GetDateTimeFormat((uint)NumFormat.NumberFormatId);

                        if(dateFormat != "")
                        {
                            // The stored number is an OLE Automation date serial. It is converted
                            // with DateTime.FromOADate and shown in the current culture's short
                            // date form, so the time of day is dropped.
                            value = DateTime.FromOADate(double.Parse(value)).ToShortDateString();
                        }

                    }
                }
                else if (cell.DataType != null && cell.DataType.Value == CellValues.String)
                {                   
                    // Cells typed as String hold formula text results, stored in XML-escaped form
                    // and unescaped here.
                    value = CommonUtilities.UnEscapeXmlSpecialCharacters(value);
                }
                else
                {
                    // Plain numbers are parsed invariantly and written back with the current
                    // culture, so "1E3" becomes "1000" and "2.50" becomes "2.5".
                    value = Double.Parse(value, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, CultureInfo.InvariantCulture).ToString(); ;
                }




            }

            //Return to get Value            
            return value;
        }

        /// <summary>
        /// get datetime format from date number format id.
        /// </summary>
        /// <param name="numberFormatId"></param>
        /// <returns></returns>
        private static string GetDateTimeFormat(uint numberFormatId)
        {
            // Returns the mapped pattern or an empty string; the caller only tests for empty.
            return CommonUtilities.DateFormatDictionary.ContainsKey(numberFormatId) ? CommonUtilities.DateFormatDictionary[numberFormatId] : string.Empty;
        }


        /// <summary>
        ///  This Method Reads the OpenXmlDocument into a DataTable
        /// </summary>
        /// <param name="doc"></param>
        public static DataTable WordDocumentToDataTable(WordprocessingDocument doc, List<string> styles)
        {

            // Walks the top-level body elements in order and adds a row of position, style id and
            // content for each element type listed in styles, using full type names. The position
            // counts every body element, selected or not, so ids keep document order and may have
            // gaps.
            DataTable dt = EAWIProfile.DocumentElements();
            int index = 1;
            IEnumerable<HyperlinkRelationship> hyperlinks = doc.MainDocumentPart.HyperlinkRelationships;
            // The caller's list is extended on every call, so content controls are always read; a
            // repeated entry does not change the Contains test below.
            styles.Add("DocumentFormat.OpenXml.Wordprocessing.SdtBlock");
            // ToList takes a snapshot of the body children before any rows are built.
            foreach (OpenXmlElement element in doc.MainDocumentPart.Document.Body.Elements().ToList())
            {
                // GetType().ToString() gives the full type name, such as
                // "DocumentFormat.OpenXml.Wordprocessing.Paragraph", which the case labels match
                // exactly.
                string _type = element.GetType().ToString();
                if (styles.Contains(_type))
                {
                    string sdtStyleId = "";
                    string sdtText = "";
                    switch (_type)
                    {
                        case "DocumentFormat.OpenXml.Wordprocessing.SdtBlock":
                            // A content control contributes its plain inner text, without run
                            // tags, styled with its last paragraph's style. The row itself is
                            // added after the switch, and only when that text is not empty.
                            SdtBlock baseSDT = (SdtBlock)element;
                            sdtText = baseSDT.InnerText;
                            IEnumerable<Paragraph> Parapraphs = baseSDT.Descendants<Paragraph>();
                            foreach (Paragraph p in Parapraphs)
                            {
                                sdtStyleId = GetParagraphStyleId(p);
                            }
                            break;
                        case "DocumentFormat.OpenXml.Wordprocessing.Paragraph":
                            Paragraph baseParapraph = (Paragraph)element;
                            // A paragraph with no text adds no row, but it still uses up a
                            // position number.
                            string value = baseParapraph.InnerText;
                            if (!string.IsNullOrEmpty(value))
                            {                               
                                    // The stored text is the tagged rendering from
                                    // GetStyleFromPara, not plain text; the style column holds the
                                    // raw pStyle id, or empty for unstyled paragraphs.
                                    value = GetStyleFromPara(baseParapraph, hyperlinks);
                                    dt.Rows.Add(index.ToString(), GetParagraphStyleId(baseParapraph), value);                                

                            }
                            break;
                        case "DocumentFormat.OpenXml.Wordprocessing.Table":
                            Table table = (Table)element;
                            // A table becomes markup of the form
                            // <table><tr><td>…</td></tr></table>, which later steps parse with
                            // XElement; cell text is escaped for that reason. Descendants also
                            // pulls in rows and cells of nested tables.
                            StringBuilder tableInnerHtml = new StringBuilder();
                            tableInnerHtml.Append("<table>");
                            foreach (TableRow tablerow in table.Descendants<TableRow>())
                            {
                                tableInnerHtml.Append("<tr>");
                                foreach (TableCell cell in tablerow.Descendants<TableCell>())
                                {
                                    string cellValue = "";
                                    IEnumerable<Paragraph> Paragraphs = cell.Descendants<Paragraph>();
                                    // The renderings of all paragraphs in a cell are joined, and
                                    // every CRLF pair is removed after each step. A cell with
                                    // paragraphs "A" and "B" therefore stores "AB" on one line.
                                    foreach (Paragraph p in cell.Descendants<Paragraph>())
                                    {
                                        cellValue += GetStyleFromPara(p,hyperlinks);
                                        if (cellValue != "")
                                            cellValue += "\r\n";

                                        if(cellValue.Contains("\r\n"))
                                            cellValue = cellValue.Replace("\r\n", "");
                                    }
                                    tableInnerHtml.Append("<td>" + CommonUtilities.EscapeXmlSpecialCharacters(cellValue) + "</td>");

                                }
                                tableInnerHtml.Append("</tr>");

                            }
                            tableInnerHtml.Append("</table>");
                            // Table rows are tagged with Globals.AppDocumentStyleIdForTable in
                            // place of a paragraph style, which is how later steps tell tables
                            // from text.
                            dt.Rows.Add(index.ToString(), Globals.AppDocumentStyleIdForTable, tableInnerHtml.ToString());
                            break;
                    }

                    if (!string.IsNullOrEmpty(sdtText))
                    {

                        dt.Rows.Add(index.ToString(), sdtStyleId, sdtText);
                    }
                }
                // The position advances for every body element, including ones whose type was not
                // selected.
                index++;
            }
            return dt;
        }





        /// <summary>
        /// This method gets TextInDatatable
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="delimiter"></param>
        /// <returns></returns>
        public static DataTable GetPropertiesFromText(DataTable dt, string delimiter)
        {
            // Collects distinct property names from text rows, skipping tables. After the recorded
            // tags are removed, a line containing the delimiter's first character gives the
            // trimmed text before it. For example, "<b>Owner</b>: team" with ":" yields "Owner".
            DataTable dtProp = EAWIProfile.DocumentProperties();
            for (int i = 0; i < dt.Rows.Count; i++)
            {

                string styleId = dt.Rows[i]["DocumentStyleId"].ToString();
                string value = dt.Rows[i]["DocumentElementText"].ToString();
                // Tag removal depends on Session.lstStyle having been filled by GetStyleFromPara
                // while the document was read.
                foreach (string s in Session.lstStyle)
                    value = value.Replace(s, "");
                if (styleId != Globals.AppDocumentStyleIdForTable)
                {
                    if (value.Contains(delimiter[0]))
                    {
                        string[] propName = value.Split(delimiter[0]);

                        // The name is trimmed and quote-escaped for the lookup; a name already
                        // listed is not added twice.
                        if (dtProp.Select("DocumentPropertyName = '" + propName[0].TrimStart().TrimEnd().Replace("'", "''") + "'").Length == 0)
                        {
                            dtProp.Rows.Add(propName[0].TrimStart().TrimEnd(), "");
                        }
                    }
                }
            }
            return dtProp;
        }


        /// <summary>
        ///  This Method gets "UI" compliant Table Headers of a Word document
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="delimiter"></param>
        /// <param name="HasElementProperty"></param>
        /// <returns></returns>
        public static DataTable GetHeadersFromTable(DataTable dt, string StructId, string delimiter, bool HasElementProperty)
        {
            // For each table row that is not a property table, collects its header names and
            // assigns each table a group id in TableStyleId. StructId "1" reads names across the
            // first row, "2" reads them down the first column, and any other value returns the
            // empty layout.
            DataTable dtTableElements = EAWIProfile.DocumentTableProperties();

            // Only rows produced from Word tables are considered, picked out by their table style
            // marker.
            DataRow[] dr = dt.Select("DocumentStyleId='" + Globals.AppDocumentStyleIdForTable.Replace("'", "''") + "'");

            if (StructId == "1")
            {
                int count = 0;
                foreach (DataRow r in dr)
                {
                    List<string> colList = new List<string>();
                    bool isupdate = false;
                    string tempTableStyleId = "";
                    string value = r["DocumentElementText"].ToString();
                    // Cell text still carries the recorded formatting tags, which are removed
                    // through Session.lstStyle before names are compared.
                    XElement table = XElement.Parse(value);
                    if (!IsPropertyTable(table, delimiter, HasElementProperty))
                    {
                        XElement tableHeaderRow = table.Elements("tr").First();
                        foreach (XElement tableHeaderCell in tableHeaderRow.Elements("td"))
                        {
                            string w = tableHeaderCell.Value.ToString();
                            foreach (string s in Session.lstStyle)
                                w = w.Replace(s, "");

                            // Duplicate names are detected on the untrimmed text within one table.
                            // The first duplicate in a session prompts the user,
                            // Session.removeDuplicates stays true afterwards, and later duplicates
                            // are dropped silently.
                            if (!colList.Contains(w))
                                colList.Add(w);
                            else
                            {
                                // Answering No returns null, and the caller must treat null as a
                                // cancelled import.
                                if (!Session.removeDuplicates)
                                {
                                    DialogResult dr1 = MessageBox.Show("Selected Word Document(Table) contains duplicate columns.Do you want to continue ?select 'Yes', to neglact duplicate columns and proceed", "Confirm !!", MessageBoxButtons.YesNo);
                                    Session.removeDuplicates = true;
                                    if (dr1 == DialogResult.No)
                                    {
                                        dtTableElements = new DataTable();
                                        return null;
                                    }
                                }
                            }
                        }
                        // A table joins an earlier group when any of its names is already known,
                        // and then all its new names take that group's id. Example: table one has
                        // A and B and gets group "1"; table two has B and C, so C joins group "1";
                        // table three has only D and gets group "2".
                        foreach (string Cell in colList)
                        {
                            DataRow[] tableProperty = dtTableElements.Select("DocumentPropertyName = '" + Cell.Replace("'", "''").TrimStart().TrimEnd() + "'");
                            if (tableProperty.Length != 0)
                            {
                                isupdate = true;
                                tempTableStyleId = tableProperty[0]["TableStyleId"].ToString();
                                break;

                            }
                        }

                        // A new group number is used only for tables that share no name with
                        // earlier ones.
                        if (!isupdate)
                        {
                            count = count + 1;
                        }
                        foreach (string Cell in colList)
                        {
                            if (dtTableElements.Select("DocumentPropertyName = '" + Cell.Replace("'", "''").TrimStart().TrimEnd() + "'").Length == 0)
                            {
                                if (isupdate)
                                {

                                    // Each row holds the trimmed name first, two empty values, and
                                    // the group id last.
                                    dtTableElements.Rows.Add(Cell.TrimStart().TrimEnd(), "", "", tempTableStyleId.ToString());
                                }
                                else
                                {


                                    dtTableElements.Rows.Add(Cell.TrimStart().TrimEnd(), "", "", count.ToString());
                                }
                            }
                        }
                    }
                }
            }
            else if (StructId == "2")
            {
                // Same grouping as above, but the names are taken from the first cell of every
                // row, for tables whose headers run down the first column.
                int count = 0;
                foreach (DataRow r in dr)
                {
                    List<string> colList = new List<string>();
                    bool isupdate = false;
                    string tempTableStyleId = "";
                    string value = r["DocumentElementText"].ToString();
                    XElement table = XElement.Parse(value);

                    if (!IsPropertyTable(table, delimiter, HasElementProperty))
                    {
                        var rows = table.Elements("tr");

                        foreach (XElement tableHeaderRow in rows)
                        {


                            // Only the first cell of each row is read as a header in this layout,
                            // and the rest of the row is ignored.
                            XElement tableHeaderColumn = tableHeaderRow.Elements("td").First();
                            string w = tableHeaderColumn.Value.ToString();
                            foreach (string s in Session.lstStyle)
                                w = w.Replace(s, "");

                            if (!colList.Contains(w))
                                colList.Add(w);
                            else
                            {
                                if (!Session.removeDuplicates)
                                {
                                    DialogResult dr1 = MessageBox.Show("Selected Word Document(Table) contains duplicate rows.Do you want to continue ?select 'Yes', to neglact duplicate columns and proceed", "Confirm !!", MessageBoxButtons.YesNo);
                                    Session.removeDuplicates = true;
                                    if (dr1 == DialogResult.No)
                                    {
                                        dtTableElements = new DataTable();
                                        return null;
                                    }
                                }
                            }
                        }
                        foreach (string Cell in colList)
                        {
                            DataRow[] tableProperty = dtTableElements.Select("DocumentPropertyName = '" + Cell.Replace("'", "''").TrimStart().TrimEnd() + "'");
                            if (tableProperty.Length != 0)
                            {
                                isupdate = true;
                                tempTableStyleId = tableProperty[0]["TableStyleId"].ToString();
                                break;

                            }
                        }

                        if (!isupdate)
                        {
                            count = count + 1;
                        }
                        foreach (string Cell in colList)
                        {
                            if (dtTableElements.Select("DocumentPropertyName = '" + Cell.Replace("'", "''").TrimStart().TrimEnd() + "'").Length == 0)
                            {
                                if (isupdate)
                                {

                                    dtTableElements.Rows.Add(Cell.TrimStart().TrimEnd(), "", "", tempTableStyleId.ToString());
                                }
                                else
                                {


                                    dtTableElements.Rows.Add(Cell.TrimStart().TrimEnd(), "", "", count.ToString());
                                }
                            }
                        }
                    }
                }
            }
            return dtTableElements;
        }

        /// <summary>
        /// This method gets TableDatatable
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="StructId"></param>
        /// <param name="delimiter"></param>
        /// <returns></returns>
        public static DataTable GetExcelHeadersFromTable(DataTable dt, string StructId, string delimiter)
        {
            // Collects every column name of a sheet table as a header row for the connector or
            // element import profile, whichever import is current. Only StructId "1" is handled,
            // and any other value returns the empty layout.
            DataTable dtTableElements = null;
                            

            if (Session.currentImport == Globals.ImportType.itExcelConnector)
                dtTableElements = EAXIConnectorProfile.DocumentTableProperties();
            else
                dtTableElements = EAXIProfile.DocumentTableProperties();

            if (StructId == "1")
            {
                int count = 0;
                List<string> colList = new List<string>();
                List<string> tableColumnNames = new List<string>();

                bool ischecktableProperty = false;
                string tempTableStyleId = "";                

                foreach (DataColumn col in dt.Columns)
                {
                    string value = col.ColumnName.ToString();
                    tableColumnNames.Add(value);
                }

                // If any column name is already listed, all new names join that name's group id.
                foreach (string Cell in tableColumnNames)
                {
                    DataRow[] tableProperty = dtTableElements.Select("DocumentPropertyName = '" + Cell.Replace("'", "''").TrimStart().TrimEnd() + "'");
                    if (tableProperty.Length != 0)
                    {
                        ischecktableProperty = true;
                        tempTableStyleId = tableProperty[0]["TableStyleId"].ToString();
                        break;

                    }
                }

                // Otherwise the names get group "1", since count starts at 0 and is raised once.
                if (!ischecktableProperty)
                    count++;
            
                foreach (string colName in tableColumnNames)
                {
                    if (dtTableElements.Select("DocumentPropertyName = '" + colName.Replace("'", "''").TrimStart().TrimEnd() + "'").Length == 0)
                    {
                        if (ischecktableProperty)
                        {

                            dtTableElements.Rows.Add(colName.TrimStart().TrimEnd(), "", "", tempTableStyleId.ToString());
                        }
                        else
                        {
                            dtTableElements.Rows.Add(colName.TrimStart().TrimEnd(), "", "", count.ToString());
                        }
                    }
                }


            }

            return dtTableElements;
        }
        /// <summary>
        /// This method gets TableProperties Datatable
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="StructId"></param>
        /// <param name="delimiter"></param>
        /// <param name="HasElementProperty"></param>
        /// <returns></returns>
        public static DataTable GetPropertiesFromTable(DataTable dt, string StructId, string delimiter, bool HasElementProperty)
        {
            // Collects distinct property names from property tables only, the opposite filter to
            // GetHeadersFromTable. StructId "1" reads every cell containing the delimiter, "2"
            // reads the first cell of each row, and "3" reads every cell of the first row. A name
            // is the trimmed text before the delimiter's first character, with recorded tags
            // removed.
            DataTable dtProp = EAWIProfile.DocumentProperties();

            // Only rows produced from Word tables are considered, picked out by their table style
            // marker.
            DataRow[] dr = dt.Select("DocumentStyleId='" + Globals.AppDocumentStyleIdForTable.Replace("'", "''") + "'");

            List<string> colList = new List<string>();




            if (StructId == "1")
            {
                try
                {
                    foreach (DataRow r in dr)
                    {
                        string value = r["DocumentElementText"].ToString();
                        XElement table = XElement.Parse(value);
                        if (IsPropertyTable(table, delimiter, HasElementProperty))
                        {
                            IEnumerable<XElement> rows = table.Elements("tr");
                            int ind = 1;
                            int noOfCol = 0;
                            foreach (XElement row in rows)
                            {
                                // In this layout the duplicate scope is a single row, so the same
                                // name in two different rows is not reported.
                                colList = new List<string>();

                                foreach (XElement cell in row.Elements("td"))
                                {
                                    string value1 = cell.Value.ToString();
                                    string propName = string.Empty;
                                    string propValue = string.Empty;

                                    // Cells without the delimiter are ignored in this layout.
                                    if (value1.Contains(delimiter[0]))
                                    {
                                        propName = value1.Split(delimiter[0])[0].TrimStart().TrimEnd();
                                        foreach (string s in Session.lstStyle)
                                            propName = propName.ToString().Replace(s, "");

                                        // A new name is added to the result and remembered in the
                                        // current scope.
                                        if (dtProp.Select("DocumentPropertyName = '" + propName.Replace("'", "''") + "'").Length == 0)
                                        {
                                            dtProp.Rows.Add(propName, "");
                                            colList.Add(propName);

                                        }
                                        else
                                        {
                                            // A name already in the result is reported as a
                                            // duplicate only when it repeats within the current
                                            // scope. The prompt appears once per session, and
                                            // answering No returns null.
                                            if (!colList.Contains(propName))
                                                colList.Add(propName);
                                            else
                                                if (colList.Contains(propName) && !Session.removeDuplicates)
                                            {
                                                DialogResult dr1 = MessageBox.Show("Selected Word Document(Table) contains duplicate columns.Do you want to continue ?select 'Yes', to neglact duplicate columns and proceed", "Confirm !!", MessageBoxButtons.YesNo);
                                                Session.removeDuplicates = true;
                                                if (dr1 == DialogResult.No)
                                                {
                                                    dtProp = new DataTable();
                                                    return null;
                                                }
                                            }
                                        }


                                        noOfCol++;
                                    }
                                }
                                ind++;
                            }
                        }
                    }
                }
                catch (Exception e6)
                {
                    // An exception, for example while parsing the markup, stops processing at that
                    // table; it is logged and the names gathered so far are returned.
                    ErrorLogs.LogException(e6);
                }

            }
            else if (StructId == "2")
            {
                try
                {
                    foreach (DataRow r in dr)
                    {
                        string value = r["DocumentElementText"].ToString();
                        XElement table = XElement.Parse(value);
                        if (IsPropertyTable(table, delimiter, HasElementProperty))
                        {
                            // In this layout the duplicate scope is one whole table.
                            colList = new List<string>();

                            IEnumerable<XElement> tableHeaderRow_ = table.Elements("tr");

                            // Only the first cell of each row is read, for tables whose labels run
                            // down the first column.
                            foreach (XElement tableHeaderRow in tableHeaderRow_)
                            {
                                XElement tableHeaderCell = tableHeaderRow.Elements("td").First();
                                string value1 = tableHeaderCell.Value.ToString();
                                string propName = string.Empty;
                                string propValue = string.Empty;

                                if (value1.Contains(delimiter[0]))
                                {

                                    propName = value1.Split(delimiter[0])[0].TrimStart().TrimEnd();

                                    foreach (string s in Session.lstStyle)
                                        propName = propName.ToString().Replace(s, "");

                                    if (dtProp.Select("DocumentPropertyName = '" + propName.Replace("'", "''") + "'").Length == 0)
                                    {
                                        dtProp.Rows.Add(propName, "");
                                        colList.Add(propName);
                                    }
                                    else
                                    {
                                        if (!colList.Contains(propName))
                                            colList.Add(propName);
                                        else
                                            if (colList.Contains(propName) && !Session.removeDuplicates)
                                        {
                                            DialogResult dr1 = MessageBox.Show("Selected Word Document(Table) contains duplicate columns.Do you want to continue ?select 'Yes', to neglact duplicate columns and proceed", "Confirm !!", MessageBoxButtons.YesNo);
                                            Session.removeDuplicates = true;
                                            if (dr1 == DialogResult.No)
                                            {
                                                dtProp = new DataTable();
                                                return null;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception e6)
                {
                    ErrorLogs.LogException(e6);
                }
            }
            else if (StructId == "3")
            {
                try
                {
                    foreach (DataRow r in dr)
                    {
                        string value = r["DocumentElementText"].ToString();
                        XElement table = XElement.Parse(value);
                        // In this layout the duplicate scope is also one whole table; only the
                        // first row's cells are read.
                        colList = new List<string>();
                        if (IsPropertyTable(table, delimiter, HasElementProperty))
                        {
                            XElement tableHeaderRow = table.Elements("tr").First();
                            foreach (XElement tableHeaderCell in tableHeaderRow.Elements("td"))
                            {
                                string value1 = tableHeaderCell.Value.ToString();
                                string propName = string.Empty;
                                string propValue = string.Empty;

                                if (value1.Contains(delimiter[0]))
                                {
                                    propName = value1.Split(delimiter[0])[0].TrimStart().TrimEnd();

                                    foreach (string s in Session.lstStyle)
                                        propName = propName.ToString().Replace(s, "");

                                    if (dtProp.Select("DocumentPropertyName = '" + propName.Replace("'", "''") + "'").Length == 0)
                                    {
                                        dtProp.Rows.Add(propName, "");
                                        colList.Add(propName);

                                    }
                                    else
                                    {
                                        if (!colList.Contains(propName))
                                            colList.Add(propName);
                                        else
                                            if (colList.Contains(propName) && !Session.removeDuplicates)
                                        {
                                            DialogResult dr1 = MessageBox.Show("Selected Word Document(Table) contains duplicate columns.Do you want to continue ?select 'Yes', to neglact duplicate columns and proceed", "Confirm !!", MessageBoxButtons.YesNo);
                                            Session.removeDuplicates = true;
                                            if (dr1 == DialogResult.No)
                                            {
                                                dtProp = new DataTable();
                                                return null;
                                            }
                                        }
                                    }

                                }
                            }
                        }
                    }
                }
                catch (Exception e6)
                {
                    ErrorLogs.LogException(e6);
                }
            }

            return dtProp;
        }

        /// <summary>
        /// This method return propertyName
        /// </summary>
        /// <returns></returns>
        public static string GetEAElementPropertyFromDocumentPropertyName(DataTable dtProperties, string DocumentPropertyName)
        {
            // Matches the document label against the mapping's name column and returns the first
            // non-empty elementProperty, or an empty string when the label has no mapping.
            DataRow[] dr = dtProperties.Select("name = '" + DocumentPropertyName.Replace("'", "''") + "' AND elementProperty <> ''");
            if (dr.Count() > 0)
            {

                return dr[0]["elementProperty"].ToString();
            }
            return string.Empty;
        }

        /// <summary>
        /// This method process the ExcelDocument
        /// </summary>
        /// <param name="dtDocumentElements"></param>
        /// <param name="ProfileName"></param>
        /// <param name="ProfileDefinition"></param>
        /// <returns>ReturnDataTable</returns>
        public static DataTable ProcessExcelDocument(DataTable dtDocumentElements, string ProfileName, string ProfileDefinition = "")
        {

            // Maps a sheet table from ExcelDocumentToDataTable onto element rows defined by a
            // profile. It reads the profile settings into Session, builds the result table with
            // Bootstrap.EAElements, removes unmapped columns and blank rows, and converts the
            // sheet through GetDataTableFromExcelXmlTable. Finally it sets parent types and a
            // default stereotype; any exception is logged and the table built so far is returned.
            DataTable dt = new DataTable();
            try
            {
                // The profile XML is also kept in Session, where later steps can read it.
                string ProfileXml = CommonUtilities.GetProfileMetaDeta(ProfileName, ProfileDefinition);
                Session.currentSelectedProfileXml = ProfileXml;

                EAXIProfile.Document Profile = new EAXIProfile.Document();
                // Only the first document section of the profile is used.
                EAXIProfile.Document doc = Profile.Read(ProfileXml).Select(dt1 => dt1).FirstOrDefault();
                EAXIProfile.Document.Style sty = new EAXIProfile.Document.Style();
                EAXIProfile.Document.Property pro = new EAXIProfile.Document.Property();
                EAXIProfile.Document.TableProperty ta = new EAXIProfile.Document.TableProperty();
                // The delimiter setting must be exactly one character, because
                // Convert.ToChar(string) throws otherwise and the catch then returns the empty
                // result.
                char delimiter = Convert.ToChar(doc.propertyDelimiter);
                bool HasProp = Convert.ToBoolean(doc.hasElementProperties);
                bool hasElementDefinitionsTable = Convert.ToBoolean(doc.hasElementDefinitionsTable);
                string elementPropertiesContainedIn = "1"; string elementDefinitionsTableType = doc.elementDefinitionsTableType;
                bool hasDynamicElementProperties = ((HasProp && elementPropertiesContainedIn == "2") || hasElementDefinitionsTable);

                // These Session values decide below whether the sheet must contain an element-type
                // column and what that column is called.
                Session.IsExcelCOntainElementType = Convert.ToBoolean(doc.hasExcelContainsElementType);
                Session.ElementTypeColumnName = doc.ElementTypeColumnNameInExcel.TrimStart().TrimEnd();
                Session.isCreateParentPackage = Convert.ToBoolean(doc.createParentpackage);

                //create tables for three profile sections
                DataTable Style = EAWIProfile.ConvertToDataTable(sty.Read(ProfileXml));
                DataTable Property = EAWIProfile.ConvertToDataTable(pro.Read(ProfileXml));
                DataTable TableProperty = EAWIProfile.ConvertToDataTable(ta.Read(ProfileXml));

                // The copy is taken before the extra rows below are added, so
                // Session.dtsingleParent holds only the profile's own mapping rows.
                Session.dtsingleParent = TableProperty.Copy();

                // The mapping must cover the INSERTSTATUS column and a GUID column. When the
                // profile maps no GUID, a GUID row is added and InternalGUID is set, which stops
                // the sheet helper from falling back to Session.GUID. When it does map one, that
                // row's fifth value is set to true, like the last value of the rows added here.
                DataRow dataRow = TableProperty.Select("elementProperty='GUID'").FirstOrDefault();
                TableProperty.Rows.Add("INSERTSTATUS", "", "INSERTSTATUS", false, true);
                if (dataRow == null)
                {
                    TableProperty.Rows.Add("GUID", "", "GUID", false, true);
                    InternalGUID = true;
                }


                else
                    dataRow[4] = true;

                Bootstrap b = new Bootstrap();
                // Rows are later filled by column name, so the result must contain EAElementId,
                // EAElementParentId and every property column the sheet conversion produces.
                dt = b.EAElements(Property, TableProperty);

                // If the profile maps ParentName but has no rows whose elementProperty starts with
                // "Parent Name ", parent package creation is switched off for this import.
                DataRow[] drSrc = TableProperty.Select("elementProperty = 'ParentName'");
                if (drSrc.Length != 0)
                {
                    var tempDataRow = TableProperty.AsEnumerable().Where(myRow => myRow.Field<string>("elementProperty").StartsWith("Parent Name "));

                    if(tempDataRow.Count() == 0)
                        Session.isCreateParentPackage = false;
                }

                // A mapping to lowercase "connector" flagged as a tagged value is rewritten as an
                // association connector: source-to-target direction, target matched by Name, and
                // no longer a tagged value. Only the first such row is rewritten, and "Source to
                // Desti" is the exact text stored.
                DataRow[] dr = TableProperty.Select("elementProperty = '" + "Connector".ToLowerInvariant() + "' and isTaggedValue = '" + true.ToString() + "'");

                if (dr.Length != 0)
                {
                    dr[0]["elementProperty"] = "Connector";
                    dr[0]["isTaggedValue"] = "False";
                    dr[0]["isPropertyFromOthers"] = "True";
                    dr[0]["connectorDirection"] = "Source to Desti";
                    dr[0]["connectorType"] = "Association";
                    dr[0]["TargetColumnType"] = "Name";
                }

                // Complete connector rows set the session connector flag. Their elementProperty is
                // then blanked, so they take the same form as connector-only rows, which the next
                // query also counts.
                DataRow[] drConnector = TableProperty.Select("elementProperty = 'Connector' and connectorDirection <>'' and connectorType <> '' and TargetColumnType <> ''");
                if (drConnector.Length != 0)
                    Session.isContainconnectors = true;

                foreach (DataRow drConnectorCategory1 in drConnector)
                    drConnectorCategory1["elementProperty"] = "";


                DataRow[] drConnector1 = TableProperty.Select("elementProperty = '' and connectorDirection <>'' and connectorType <> '' and TargetColumnType <> ''");
                if (drConnector1.Length != 0)
                    Session.isContainconnectors = true;

                List<string> lstCols = new List<string>();
                // When the profile requires an element-type column, a sheet without a column of
                // exactly that trimmed name stops the import with an empty result.
                if (Session.IsExcelCOntainElementType)
                {
                    foreach (DataColumn dc in dtDocumentElements?.Columns)
                        lstCols.Add(dc.ColumnName.Trim());

                    var selectedcols = lstCols.Where(cols => cols.Equals(Session.ElementTypeColumnName)).ToList();

                    // if the excel sheet doesn't contain the element type column, nothing is imported
                    if (selectedcols.Count == 0)
                    {
                        dt = new DataTable();
                        return dt;
                    }
                }
                // Without an element-type column, sheet columns whose header matches no mapping
                // name are removed. INSERTSTATUS stays because a mapping row for it was added
                // above, and the header row remains in place, since its values are names.
                if (!Session.IsExcelCOntainElementType)
                {
                    List<DataColumn> columnToBeRemoved = new List<DataColumn>();

                    foreach (DataColumn docColumns in dtDocumentElements?.Columns)
                    {
                        try
                        {
                            // The header name is quote-escaped before it goes into the filter
                            // expression.
                            string columnNameAsPropertyValue = docColumns.ColumnName.Replace("'", "''");
                            DataRow[] propertyAssociated = TableProperty.Select("name = '" + columnNameAsPropertyValue + "'");
                            if (propertyAssociated.Length == 0)
                                columnToBeRemoved.Add(docColumns);
                        }
                        catch (Exception ex)
                        {
                            ErrorLogs.LogException(ex);
                        }
                    }

                    foreach (DataColumn dc in columnToBeRemoved)
                        dtDocumentElements.Columns.Remove(dc);

                    dtDocumentElements.AcceptChanges();
                }

                #region  remove the completely empty  or partially blank rows
                // A row counts as blank when every cell except INSERTSTATUS is empty; INSERTSTATUS
                // always counts as empty because it holds a row number. With four columns,
                // including INSERTSTATUS, and three empty cells, the count reaches 4 and the row
                // goes. One log line is written for each removed row.
                int countEmptyColumns = 0;
                int totalNoOfColumns = dtDocumentElements?.Columns.Count ?? 0;
                List<DataRow> rowsTobeRemoved = new List<DataRow>();
                int rowIndex = 0;
                for (rowIndex = 0; rowIndex <= (dtDocumentElements?.Rows.Count ?? 0) - 1; rowIndex++)
                {
                    countEmptyColumns = 0;
                    for (int index = 0; index <= (dtDocumentElements?.Columns.Count ?? 0) - 1; index++)
                    {
                        if (dtDocumentElements.Columns[index].ColumnName != "INSERTSTATUS")
                        {
                            // A cell counts as empty when it is an empty string or DBNull.
                            if ((dtDocumentElements.Rows[rowIndex][index].ToString() == "") || (object)dtDocumentElements.Rows[rowIndex][index].ToString() == null || dtDocumentElements.Rows[rowIndex][index] == DBNull.Value)
                                countEmptyColumns = countEmptyColumns + 1;
                        }
                        else
                            countEmptyColumns = countEmptyColumns + 1;
                    }
                    if (countEmptyColumns == totalNoOfColumns) // remove the completely empty row
                        rowsTobeRemoved.Add(dtDocumentElements.Rows[rowIndex]);
                }

                foreach (DataRow blankRow in rowsTobeRemoved)
                {
                    ErrorLogs.ImportLog(LanguageUtilities.GetStringValue("NOTIFY_EMPTY_ROWS_DELETED"));
                    blankRow.Delete();
                }

                dtDocumentElements.AcceptChanges();





                // remove the element type column empty or partially blank row
                rowsTobeRemoved.Clear();
                if (Session.IsExcelCOntainElementType)
                {
                    // The column name is bracketed in the filter because names can contain spaces.
                    // Rows with a null or empty element type are removed.
                    DataRow[] drToBeRemoveElementType = dtDocumentElements.Select("[" + Session.ElementTypeColumnName + "] is null or [" + Session.ElementTypeColumnName + "]=''");
                    rowsTobeRemoved.AddRange(drToBeRemoveElementType);
                }

                foreach (DataRow blankRow in rowsTobeRemoved)
                {
                    ErrorLogs.ImportLog(LanguageUtilities.GetStringValue("NOTIFY_EMPTY_ELEMENTTYPE_ROWS_DELETED"));
                    blankRow.Delete();
                }

                dtDocumentElements.AcceptChanges();

                #endregion



                // Two working columns are added for the hierarchy; in this path both start empty,
                // and the sheet helper removes them again.
                dtDocumentElements.Columns.Add("DocumentElementParentId");
                dtDocumentElements.Columns.Add("EAElementType");



                for (int j = dtDocumentElements.Rows.Count - 1; j >= 0; j--)
                {
                    DataRow dr1 = dtDocumentElements.Rows[j];
                    // below condition is for remove order number with 0
                    if (dr1["DocumentElementParentId"].ToString() == "-1")
                    {
                        dr1.Delete();
                    }
                }
                var defaultNameProperty = Session.GetPropertyTempIdById("Name");
                var defaultNoteProperty = Session.GetPropertyTempIdById("Notes");
                // The conversion covers the whole sheet, so the break after the first row ends the
                // loop. When hasElementDefinitionsTable is false, no element rows are produced.
                for (int j = 0; j < dtDocumentElements.Rows.Count; j++)
                {
                    string parentid = dtDocumentElements.Rows[j]["DocumentElementParentId"].ToString();
                    string EAType = dtDocumentElements.Rows[j]["EAElementType"].ToString();
                    if (hasElementDefinitionsTable)
                    {
                        DataTable dttmp = new DataTable();
                        if (elementDefinitionsTableType == "1")
                        {
                            // Only definition table type "1" is converted; any other type leaves
                            // dttmp empty. The helper changes dtDocumentElements itself: it drops
                            // the working columns and the header row, and it renames mapped
                            // columns.
                            dttmp = GetDataTableFromExcelXmlTable(TableProperty, dtDocumentElements, elementDefinitionsTableType);
                        }
                        try
                        {
                           
                            for (int l = 0; l < dttmp.Rows.Count; l++)
                            {
                                DataRow tempRow = dt.NewRow();
                                // Element ids are the one-based positions in the converted table,
                                // so the third data row gets id 3. Every row takes the same parent
                                // value, read from the first row's empty working column.
                                tempRow["EAElementId"] = (l + 1);
                                tempRow["EAElementParentId"] = parentid;
                                for (int i = 0; i < dttmp.Columns.Count; i++)
                                {                                       
                                        // Each value loses leading and trailing spaces, newlines
                                        // and asterisks before it is stored under its property
                                        // column.
                                        tempRow[dttmp.Columns[i].ColumnName] = dttmp.Rows[l][i].ToString().TrimStart(new char[] { ' ', '\n', '*' }).TrimEnd(new char[] { ' ', '\n', '*' });
                                }
                                dt.Rows.Add(tempRow);
                            }
                        }
                        catch (Exception e1)
                        {
                            ErrorLogs.LogException(e1);
                        }
                        break;
                    }
                }

                //maintain Parentelement type.
                if (!dt.Columns.Contains("EAElementParentType"))
                    dt.Columns.Add("EAElementParentType");
                // For each distinct parent id, the parent's type is taken from the element row
                // with that id; an id with no such row is treated as a package. Here every row
                // shares the empty parent, so all of them get "Package".
                DataTable dtTemp = dt.DefaultView.ToTable(true, "EAElementParentId");

                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    string parentType = "";
                    string parentElementId = dtTemp.Rows[i]["EAElementParentId"].ToString();
                    DataRow[] EAParent = dt.Select("EAElementId='" + parentElementId.Replace("'", "''") + "'");
                    if (EAParent.Length != 0)
                    {
                        parentType = EAParent[0]["EAElementType"].ToString();
                    }
                    else {
                        parentType = "Package";
                    }
                    DataRow[] EachRow = dt.Select("EAElementParentId='" + parentElementId.Replace("'", "''") + "'");
                    foreach (DataRow dr1 in EachRow)
                    {
                        dr1["EAElementParentType"] = parentType;
                    }
                }

                // When no produced row has a stereotype, the stereoType of the first mapping row
                // is copied into every row.
                var propName = Session.GetPropertyTempIdById("Stereotype");
                var dtSterotypecheck = dt.Select().ToList().Exists(row => row[propName].ToString() != "");
                var stereotype = "";
                if (!dtSterotypecheck)
                {
                    foreach (DataRow item in TableProperty.Rows)
                    {
                        if (item["stereoType"] != null || item["stereoType"] != "")
                        {
                            stereotype = item["stereoType"].ToString();
                            break;
                        }
                    }

                    foreach (DataRow item in dt.Rows)
                    {
                        item[propName] = stereotype;
                    }
                }
                // A profile with any style rows marks the session as hierarchical.
                if (Style.Rows.Count > 0)
                    Session.profileHierarchy = true;
                return dt;
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
                return dt;
            }
        }

        /// <summary>
        /// This method process the ExcelConnectorDocument
        /// </summary>
        /// <param name="dtDocumentElements"></param>
        /// <param name="ProfileName"></param>
        /// <param name="ProfileDefinition"></param>
        /// <returns>dt</returns>
        public static DataTable ProcessExcelConnectorDocument(DataTable dtDocumentElements, string ProfileName, string ProfileDefinition = "")
        {

            // Same flow as ProcessExcelDocument, applied to connector sheets. It uses the
            // connector profile types, keeps the type in EAConnectorType, converts through
            // GetDataTableFromExcelConnectorXmlTable, and leaves the parent-package flag and the
            // connector mapping rows untouched.
            DataTable dt = new DataTable();
            try
            {
                string ProfileXml = CommonUtilities.GetProfileMetaDeta(ProfileName, ProfileDefinition);
                Session.currentSelectedProfileXml = ProfileXml;

                EAXIConnectorProfile.Document Profile = new EAXIConnectorProfile.Document();
                EAXIConnectorProfile.Document doc = Profile.Read(ProfileXml).Select(dt1 => dt1).FirstOrDefault();
                EAXIConnectorProfile.Document.Style sty = new EAXIConnectorProfile.Document.Style();
                EAXIConnectorProfile.Document.Property pro = new EAXIConnectorProfile.Document.Property();
                EAXIConnectorProfile.Document.TableProperty ta = new EAXIConnectorProfile.Document.TableProperty();
                char delimiter = Convert.ToChar(doc.propertyDelimiter);
                bool HasProp = Convert.ToBoolean(doc.hasElementProperties);
                bool hasElementDefinitionsTable = Convert.ToBoolean(doc.hasElementDefinitionsTable);
                string elementPropertiesContainedIn = "1";
                string elementDefinitionsTableType = doc.elementDefinitionsTableType;
                bool hasDynamicElementProperties = ((HasProp && elementPropertiesContainedIn == "2") || hasElementDefinitionsTable);
                Session.IsExcelCOntainElementType = Convert.ToBoolean(doc.hasExcelContainsElementType);
                Session.ElementTypeColumnName = doc.ElementTypeColumnNameInExcel.TrimStart().TrimEnd();


                //create tables for three profile sections
                DataTable Style = EAWIProfile.ConvertToDataTable(sty.Read(ProfileXml));
                DataTable Property = EAWIProfile.ConvertToDataTable(pro.Read(ProfileXml));
                DataTable TableProperty = EAWIProfile.ConvertToDataTable(ta.Read(ProfileXml));

                Session.dtsingleParent = TableProperty.Copy();

                // As in the element path, INSERTSTATUS and GUID mapping rows are ensured, and
                // InternalGUID records whether the GUID row was added here.
                DataRow dataRow = TableProperty.Select("elementProperty='GUID'").FirstOrDefault();
                TableProperty.Rows.Add("INSERTSTATUS", "", "INSERTSTATUS", false, true);
                if (dataRow == null)
                {
                    TableProperty.Rows.Add("GUID", "", "GUID", false, true);
                    InternalGUID = true;
                }
                else
                    dataRow[4] = true;
                Bootstrap b = new Bootstrap();
                // The result's columns must include EAElementId, EAElementParentId,
                // EAConnectorType and each property column the connector conversion produces.
                dt = b.EAElements(Property, TableProperty);

                List<string> lstCols = new List<string>();
                if (Session.IsExcelCOntainElementType)
                {
                    foreach (DataColumn dc in dtDocumentElements.Columns)
                        lstCols.Add(dc.ColumnName.Trim());

                    var selectedcols = lstCols.Where(cols => cols.Equals(Session.ElementTypeColumnName)).ToList();

                    // if the excel sheet doesn't contain the element type column, nothing is imported
                    if (selectedcols.Count == 0)
                    {
                        dt = new DataTable();
                        return dt;
                    }
                }

                // Without a type column, sheet columns whose header matches no mapping name are
                // removed before blank rows are counted.
                if (!Session.IsExcelCOntainElementType)
                {
                    List<DataColumn> columnToBeRemoved = new List<DataColumn>();
                    foreach (DataColumn docColumns in dtDocumentElements.Columns)
                    {
                        try
                        {
                            string columnNameAsPropertyValue = docColumns.ColumnName.Replace("'", "''");
                            DataRow[] propertyAssociated = TableProperty.Select("name = '" + columnNameAsPropertyValue + "'");
                            if (propertyAssociated.Length == 0)
                                columnToBeRemoved.Add(docColumns);
                        }
                        catch (Exception ex)
                        {
                            ErrorLogs.LogException(ex);
                        }
                    }

                    foreach (DataColumn dc in columnToBeRemoved)
                        dtDocumentElements.Columns.Remove(dc);

                    dtDocumentElements.AcceptChanges();
                }

                #region  remove the completely empty  or partially blank rows
                // Blank-row removal works as in the element path: INSERTSTATUS always counts as
                // empty, and a row goes only when every column is empty.
                int countEmptyColumns = 0;
                int totalNoOfColumns = dtDocumentElements?.Columns.Count ?? 0;
                List<DataRow> rowsTobeRemoved = new List<DataRow>();
                int rowIndex = 0;
                for (rowIndex = 0; rowIndex <= (dtDocumentElements?.Rows.Count ?? 0) - 1; rowIndex++)
                {
                    countEmptyColumns = 0;
                    for (int index = 0; index <= (dtDocumentElements?.Columns.Count ?? 0) - 1; index++)
                    {
                        if (dtDocumentElements.Columns[index].ColumnName != "INSERTSTATUS")
                        {
                            if ((dtDocumentElements.Rows[rowIndex][index].ToString() == "") || (object)dtDocumentElements.Rows[rowIndex][index].ToString() == null || dtDocumentElements.Rows[rowIndex][index] == DBNull.Value)
                                countEmptyColumns = countEmptyColumns + 1;
                        }
                        else
                            countEmptyColumns = countEmptyColumns + 1;
                    }
                    if (countEmptyColumns == totalNoOfColumns) // remove the completely empty row
                        rowsTobeRemoved.Add(dtDocumentElements.Rows[rowIndex]);
                }

                foreach (DataRow blankRow in rowsTobeRemoved)
                {
                    ErrorLogs.ImportLog(LanguageUtilities.GetStringValue("NOTIFY_EMPTY_ROWS_DELETED"));
                    blankRow.Delete();
                }

                dtDocumentElements.AcceptChanges();
                rowsTobeRemoved.Clear();
                if (Session.IsExcelCOntainElementType)
                {
                    DataRow[] drToBeRemoveElementType = dtDocumentElements.Select("[" + Session.ElementTypeColumnName + "] is null or [" + Session.ElementTypeColumnName + "]=''");
                    rowsTobeRemoved.AddRange(drToBeRemoveElementType);
                }

                foreach (DataRow blankRow in rowsTobeRemoved)
                {
                    ErrorLogs.ImportLog(LanguageUtilities.GetStringValue("NOTIFY_EMPTY_ELEMENTTYPE_ROWS_DELETED"));
                    blankRow.Delete();
                }

                dtDocumentElements.AcceptChanges();

                #endregion





                // The working columns are added so the helper can remove them by name.
                dtDocumentElements.Columns.Add("DocumentElementParentId");
                dtDocumentElements.Columns.Add("EAConnectorType");

                for (int j = dtDocumentElements.Rows.Count - 1; j >= 0; j--)
                {
                    DataRow dr1 = dtDocumentElements.Rows[j];
                    // below condition is for remove order number with 0
                    if (dr1["DocumentElementParentId"].ToString() == "-1")
                    {
                        dr1.Delete();
                    }
                }
                var defaultNameProperty = Session.GetPropertyTempIdById("Name");
                var defaultNoteProperty = Session.GetPropertyTempIdById("Notes");
                for (int j = 0; j < dtDocumentElements.Rows.Count; j++)
                {
                    string parentid = dtDocumentElements.Rows[j]["DocumentElementParentId"].ToString();
                    string EAType = dtDocumentElements.Rows[j]["EAConnectorType"].ToString();
                    // As in the element path, one conversion covers the whole sheet and the loop
                    // then breaks.
                    if (hasElementDefinitionsTable)
                    {
                        DataTable dttmp = new DataTable();
                        if (elementDefinitionsTableType == "1")
                        {
                            dttmp = GetDataTableFromExcelConnectorXmlTable(TableProperty, dtDocumentElements, elementDefinitionsTableType);
                        }
                        try
                        {
                            for (int l = 0; l < dttmp.Rows.Count; l++)
                            {
                                DataRow tempRow = dt.NewRow();
                                tempRow["EAElementId"] = (l + 1);
                                tempRow["EAElementParentId"] = parentid;
                                for (int i = 0; i < dttmp.Columns.Count; i++)
                                {
                                    // Multiplicity values keep their asterisks, so "0..*"
                                    // survives, while other values also lose surrounding
                                    // asterisks.
                                    if (Session.GetPropertyIdByTempId(dttmp.Columns[i].ColumnName) == "Connector_Source_Multiplicity" || Session.GetPropertyIdByTempId(dttmp.Columns[i].ColumnName) == "Connector_Target_Multiplicity")
                                        tempRow[dttmp.Columns[i].ColumnName] = dttmp.Rows[l][i].ToString().TrimStart(new char[] { ' ', '\n' }).TrimEnd(new char[] { ' ', '\n' });
                                    else
                                        tempRow[dttmp.Columns[i].ColumnName] = dttmp.Rows[l][i].ToString().TrimStart(new char[] { ' ', '\n', '*' }).TrimEnd(new char[] { ' ', '\n', '*' });
                                }
                                dt.Rows.Add(tempRow);
                            }
                        }
                        catch (Exception e1)
                        {
                            ErrorLogs.LogException(e1);
                        }
                        break;
                    }
                }


                //maintain Parentelement type.
                if (!dt.Columns.Contains("EAElementParentType"))
                    dt.Columns.Add("EAElementParentType");
                // Parent types are set as in the element path, but the parent's type here is read
                // from its EAConnectorType column.
                DataTable dtTemp = dt.DefaultView.ToTable(true, "EAElementParentId");

                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    string parentType = "";
                    string parentElementId = dtTemp.Rows[i]["EAElementParentId"].ToString();
                    DataRow[] EAParent = dt.Select("EAElementId='" + parentElementId.Replace("'", "''") + "'");
                    if (EAParent.Length != 0)
                    {
                        parentType = EAParent[0]["EAConnectorType"].ToString();
                    }
                    else {
                        parentType = "Package";
                    }
                    DataRow[] EachRow = dt.Select("EAElementParentId='" + parentElementId.Replace("'", "''") + "'");
                    foreach (DataRow dr1 in EachRow)
                    {
                        dr1["EAElementParentType"] = parentType;
                    }
                }

                // When no row has a stereotype, the first mapping row's stereoType is copied into
                // every row.
                var propName = Session.GetPropertyTempIdById("Stereotype");
                var dtSterotypecheck = dt.Select().ToList().Exists(row => row[propName].ToString() != "");
                var stereotype = "";
                if (!dtSterotypecheck)
                {
                    foreach (DataRow item in TableProperty.Rows)
                    {
                        if (item["stereoType"] != null || item["stereoType"] != "")
                        {
                            stereotype = item["stereoType"].ToString();
                            break;
                        }
                    }

                    foreach (DataRow item in dt.Rows)
                    {
                        item[propName] = stereotype;
                    }
                }

                // A profile with style rows marks the session as hierarchical, as in the element
                // path.
                if (Style.Rows.Count > 0)
                    Session.profileHierarchy = true;
                return dt;
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
                return dt;
            }
        }

        /// <summary>
        /// This method process the WordDocument
        /// </summary>
        /// <param name="dtDocumentElements"></param>
        /// <param name="ProfileName"></param>
        /// <param name="ProfileDefinition"></param>
        /// <returns>dt</returns>
        public static DataTable ProcessWordDocument(DataTable dtDocumentElements, string ProfileName, string ProfileDefinition = "")
        {
            // Turns the Word row table into element rows in several passes. It maps each row's
            // style to an element type and parent style, drops rows of styles with neither, and
            // replaces parent style names with the id of the latest row of that style. It then
            // builds elements from styled rows, fills properties from text lines and property
            // tables, expands definition tables into child rows, and gathers connector definitions
            // into Session.dtconnectorDefnition.
            DataTable dt = new DataTable();
            try
            {
                // The header list is rebuilt for each document; GetDataTableFromXmlTable adds a
                // name to it for each definition table row.
                Session.lstTableHeader = new List<Session.tableHeaderList>();
                DataTable dtConnectorDefnition = new DataTable();
                string ProfileXml = CommonUtilities.GetProfileMetaDeta(ProfileName, ProfileDefinition);
                EAWIProfile.Document Profile = new EAWIProfile.Document();
                EAWIProfile.Document doc = Profile.Read(ProfileXml).Select(dt1 => dt1).FirstOrDefault();
                EAWIProfile.Document.Style sty = new EAWIProfile.Document.Style();
                EAWIProfile.Document.Property pro = new EAWIProfile.Document.Property();
                EAWIProfile.Document.TableProperty ta = new EAWIProfile.Document.TableProperty();
                Session.currentSelectedProfileXml = ProfileXml;

                // The delimiter setting must be exactly one character, or Convert.ToChar throws
                // and the catch returns the empty result.
                bool IshasConnector = Convert.ToBoolean(doc.hasConnectors);
                char delimiter = Convert.ToChar(doc.propertyDelimiter);
                bool HasProp = Convert.ToBoolean(doc.hasElementProperties);
                bool hasElementDefinitionsTable = Convert.ToBoolean(doc.hasElementDefinitionsTable);
                string elementPropertiesContainedIn = doc.elementPropertiesContainedIn;
                string elementPropertiesTableType = doc.elementPropertiesTableType;
                string elementDefinitionsTableType = doc.elementDefinitionsTableType;
                bool hasDynamicElementProperties = ((HasProp && elementPropertiesContainedIn == "2") || hasElementDefinitionsTable);

                DataTable Style = EAWIProfile.ConvertToDataTable(sty.Read(ProfileXml));
                DataTable Property = EAWIProfile.ConvertToDataTable(pro.Read(ProfileXml));
                DataTable TableProperty = EAWIProfile.ConvertToDataTable(ta.Read(ProfileXml));

                // A GUID mapping row is added so lines starting with "GUID:" can be matched to a
                // property.
                Property.Rows.Add("GUID", "GUID", false, true);

                Bootstrap b = new Bootstrap();
                dt = b.EAElements(Property, TableProperty);

                // A mapping to lowercase "connector" flagged as a tagged value becomes an
                // association connector matched by Name. This is done for both the table and the
                // text-line mappings; only the first such row of each is rewritten.
                DataRow[] dr = TableProperty.Select("elementProperty = '" + "Connector".ToLowerInvariant() + "' and isTaggedValue = '" + true.ToString() + "'");

                if (dr.Length != 0)
                {
                    dr[0]["elementProperty"] = "Connector";
                    dr[0]["isTaggedValue"] = "False";
                    dr[0]["isPropertyFromOthers"] = "True";
                    dr[0]["connectorDirection"] = "Source to Desti";
                    dr[0]["connectorType"] = "Association";
                    dr[0]["TargetColumnType"] = "Name";
                }
                // Any complete connector mapping, in either form, sets the session connector flag;
                // without it, no connector definitions are built below.
                DataRow[] drConnector = TableProperty.Select("elementProperty = 'Connector' and connectorDirection <>'' and connectorType <> '' and TargetColumnType <> ''");
                if (drConnector.Length != 0)
                    Session.isContainconnectors = true;

                DataRow[] drConnectorCategory = TableProperty.Select("elementProperty = '' and connectorDirection <>'' and connectorType <> '' and TargetColumnType <> ''");
                if (drConnectorCategory.Length != 0)
                    Session.isContainconnectors = true;

                DataRow[] dr1 = Property.Select("elementProperty = '" + "Connector".ToLowerInvariant() + "' and isTaggedValue = '" + true.ToString() + "'");
                if (dr1.Length != 0)
                {
                    dr1[0]["elementProperty"] = "Connector";
                    dr1[0]["isTaggedValue"] = "False";
                    dr1[0]["isPropertyFromOthers"] = "True";
                    dr1[0]["connectorDirection"] = "Source to Desti";
                    dr1[0]["connectorType"] = "Association";
                    dr1[0]["TargetColumnType"] = "Name";
                }
                DataRow[] drConnector1 = Property.Select("elementProperty = 'Connector' and connectorDirection <>'' and connectorType <> '' and TargetColumnType <> ''");
                if (drConnector1.Length != 0)
                    Session.isContainconnectors = true;

                DataRow[] drConnectorCategory1 = Property.Select("elementProperty = '' and connectorDirection <>'' and connectorType <> '' and TargetColumnType <> ''");
                if (drConnectorCategory1.Length != 0)
                    Session.isContainconnectors = true;

                // CurrentPointer holds, for each style, the id of the most recent row seen with
                // that style, so child styles can find their parent row.
                Style.Columns.Add("CurrentPointer");
                dtDocumentElements.Columns.Add("DocumentElementParentId");

                dtDocumentElements.Columns.Add("EAElementType");

                // If the profile lists ListParagraph without an element type, rows in that style
                // are cleared to unstyled and read as body lines of the element above.
                DataRow[] drliststyle = Style.Select("name = 'ListParagraph'");
                if (drliststyle.Length != 0)
                {
                    if (string.IsNullOrEmpty(drliststyle[0]["elementType"].ToString()))
                    {
                        DataRow[] drd = dtDocumentElements.Select("DocumentStyleId = 'ListParagraph'");
                        foreach (DataRow dr1d in drd)
                        {
                            dr1d["DocumentStyleId"] = string.Empty;
                        }
                    }
                }


                // Styles typed ElementMetaData are cleared the same way, so their rows are read as
                // property or note lines.
                DataRow[] drMeta = Style.Select("elementType = 'ElementMetaData'");
                foreach (DataRow row in drMeta)
                {
                    DataRow[] drStyled = dtDocumentElements.Select("DocumentStyleId = '" + row["name"].ToString().Replace("'", "''") + "'");
                    foreach (DataRow drStyledRow in drStyled)
                    {
                        drStyledRow["DocumentStyleId"] = string.Empty;
                    }
                }
                // For each profile style, matching rows take its element type. With no type and no
                // parent they are marked -1 and dropped; with a type but no parent they get "0"
                // (top level); otherwise the parent style name is stored for now and swapped for a
                // row id in the next pass.
                for (int k = 0; k < Style.Rows.Count; k++)
                {
                    DataRow[] drdocument = dtDocumentElements.Select("DocumentStyleId='" + Style.Rows[k]["name"].ToString().Replace("'", "''") + "'");
                    foreach (DataRow drdocument1 in drdocument)
                    {
                        string eaType = Style.Rows[k]["elementType"].ToString();
                        string parent = Style.Rows[k]["parent"].ToString();
                        drdocument1["EAElementType"] = eaType;

                        if (string.IsNullOrEmpty(eaType) && string.IsNullOrEmpty(parent))
                        {
                            drdocument1["DocumentElementParentId"] = "-1";
                        }
                        else if (!string.IsNullOrEmpty(eaType) && string.IsNullOrEmpty(parent))
                        {
                            drdocument1["DocumentElementParentId"] = "0";
                        }
                        else
                        {
                            drdocument1["DocumentElementParentId"] = parent;
                        }
                    }

                }

                for (int j = dtDocumentElements.Rows.Count - 1; j >= 0; j--)
                {
                    DataRow docRow = dtDocumentElements.Rows[j];
                    // below condition is for remove order number with 0
                    if (docRow["DocumentElementParentId"].ToString() == "-1")
                    {
                        docRow.Delete();
                    }
                }

                // AcceptChanges removes the deleted rows, so the indexes below refer only to kept
                // rows.
                dtDocumentElements.AcceptChanges();
                // iSaveParent holds the id of the latest row whose style is in the profile, and
                // unstyled rows and tables are attached to it. Example: id 3 in a mapped heading
                // style, then id 4 as plain text and id 5 as a table, gives 4 and 5 the parent 3.
                // Before any mapped row, the parent is 0.
                int iSaveParent = 0;
                for (int j = 0; j < dtDocumentElements.Rows.Count; j++)
                {
                    string tempValue = string.Empty;
                    string currentid = dtDocumentElements.Rows[j]["DocumentElementId"].ToString();
                    string tempStyle = dtDocumentElements.Rows[j]["DocumentStyleId"].ToString();
                    string tempParent = dtDocumentElements.Rows[j]["DocumentElementParentId"].ToString();
                    string EAType = dtDocumentElements.Rows[j]["EAElementType"].ToString();
                    // Styled rows whose style is not in the profile end up with an empty parent
                    // and are skipped when elements are built.
                    if (!string.IsNullOrEmpty(tempStyle) && tempStyle != Globals.AppDocumentStyleIdForTable)
                    {
                        DataRow[] drStyle = Style.Select("name='" + tempStyle.Replace("'", "''") + "'");
                        //below will update the parent pointer
                        DataRow[] drw = Style.Select("name = '" + tempStyle.Replace("'", "''") + "'");
                        // Only the first style row of that name is updated, and this happens
                        // before the parent lookup, so the row becomes the latest of its own
                        // style.
                        foreach (DataRow drw1 in drw)
                        {
                            drw1["CurrentPointer"] = currentid;
                            break;
                        }
                        // A child style takes its parent style's CurrentPointer, meaning the
                        // nearest earlier row in the parent style. If no row of the parent style
                        // came before, the pointer is empty and the row is skipped later.
                        if (tempParent != "0" && tempParent != "-1")
                        {
                            string tempparent = string.Empty;
                            DataRow[] drwc = Style.Select("name = '" + tempParent.Replace("'", "''") + "'");
                            foreach (DataRow drwc1 in drwc)
                            {
                                tempparent = drwc1["CurrentPointer"].ToString();
                                break;
                            }

                            dtDocumentElements.Rows[j]["DocumentElementParentId"] = tempparent;
                        }

                        // Any row whose style is in the profile becomes the attach point for the
                        // unstyled rows that follow.
                        if (drStyle.Length != 0)
                        {
                            if (currentid != "")
                                iSaveParent = Convert.ToInt32(currentid);
                        }
                    }
                    else
                    {
                        //assigh hierarchy.
                        dtDocumentElements.Rows[j]["DocumentElementParentId"] = iSaveParent;
                    }
                }

                // Builds a lookup keyed by element name: for each typed row, its child lines
                // containing the delimiter become columns. For example, element "Order" with child
                // line "Status: Open" gives a row where Name is Order and Status is Open. It
                // supplies connector tag values below.
                DataTable dtTemp = new DataTable();

                if (!dtTemp.Columns.Contains("Name"))
                    dtTemp.Columns.Add("Name");

                DataRow[] edatatype3 = dtDocumentElements.Select("EAElementtype <> ''");

                foreach (DataRow r in edatatype3)
                {
                    string eId = r["DocumentElementId"].ToString();
                    string ename = r["DocumentElementText"].ToString();

                    // Child rows are found by parent id; ids are numeric, so no quote escaping is
                    // needed.
                    DataRow[] ereldetails = dtDocumentElements.Select("DocumentElementParentId = '" + eId + "'");

                    DataRow r1 = dtTemp.NewRow();
                    foreach (DataRow r2 in ereldetails)
                    {
                        string str = r2["DocumentElementText"].ToString();
                        // Only the text before the first delimiter and the text between the first
                        // and second delimiter are used.
                        if (str.Contains(delimiter))
                        {
                            string[] value = str.Split(delimiter);
                            foreach (string s in Session.lstStyle)
                            {
                                value[0] = value[0].ToString().Replace(s, "");
                                value[1] = value[1].ToString().Replace(s, "");
                                ename = ename.Replace(s, "");
                            }
                            // Tags are stripped from the element name as well, so lookups by
                            // cleaned names match.
                            r1["Name"] = ename;
                            if (value[0].Trim(new char[] { ' ', '\n' }) != "")
                            {
                                if (!dtTemp.Columns.Contains(value[0]))
                                    dtTemp.Columns.Add(value[0]);
                                r1[value[0]] = value[1];
                            }
                        }
                    }
                    dtTemp.Rows.Add(r1);

                    // An element with no delimited child line never gets a Name, and its row is
                    // removed.
                    if (r1["Name"].ToString() == "")
                        dtTemp.Rows.Remove(r1);
                }
                var defaultNameProperty = Session.GetPropertyTempIdById("Name");
                var defaultNoteProperty = Session.GetPropertyTempIdById("Notes");
                // previousEATtype remembers the property last filled from a text line, so
                // following plain lines can extend a multi-line property; it resets at each row
                // that has an element type.
                string previousEATtype = "";
                for (int j = 0; j < dtDocumentElements.Rows.Count; j++)
                {
                    string style_ = dtDocumentElements.Rows[j]["DocumentStyleId"].ToString();
                    string currenteleid = dtDocumentElements.Rows[j]["DocumentElementId"].ToString();
                    string parentid = dtDocumentElements.Rows[j]["DocumentElementParentId"].ToString();
                    string EAType = dtDocumentElements.Rows[j]["EAElementType"].ToString();
                    if (EAType != "")
                        previousEATtype = "";
                    string calcVal = dtDocumentElements.Rows[j]["DocumentElementText"].ToString();
                    // Styled rows build elements or tables; unstyled rows are text lines for the
                    // element given in their parent id.
                    if (!string.IsNullOrEmpty(style_))
                    {
                        // Styled rows need a resolved parent; a row whose parent style had no
                        // earlier row is skipped.
                        if (!string.IsNullOrEmpty(parentid) && parentid != "-1") // parent is required.
                        {
                            if (style_ != Globals.AppDocumentStyleIdForTable)
                            {
                                // A styled text row becomes an element with its row id, type and
                                // parent. Its cleaned text becomes the Name, with surrounding
                                // spaces, newlines and asterisks removed.
                                DataRow tempRow = dt.NewRow();
                                tempRow["EAElementId"] = currenteleid;
                                tempRow["EAElementType"] = EAType;
                                tempRow["EAElementParentId"] = parentid;
                                tempRow[defaultNameProperty] = calcVal.TrimStart(new char[] { ' ', '\n', '*' }).TrimEnd(new char[] { ' ', '\n', '*' });
                                dt.Rows.Add(tempRow);
                            }
                            else
                            {
                                // The table markup is loaded with the resolver set to null, so no
                                // external entities are fetched while parsing.
                                XmlTextReader reader = new XmlTextReader(new System.IO.StringReader(calcVal));
                                reader.XmlResolver = null;
                                XElement table = XElement.Load(reader);
                                // Property tables fill the parent element's properties only when
                                // the profile keeps properties in tables
                                // (elementPropertiesContainedIn "2"). The parent row's text is
                                // passed along as the element name for connector building.
                                if (IsPropertyTable(table, delimiter.ToString(), HasProp))
                                {
                                    //parse property row here.
                                    if (HasProp && elementPropertiesContainedIn == "2")
                                    {
                                        DataRow drProp = dtDocumentElements.Select("DocumentElementId = '" + parentid.Replace("'", "''") + "'").FirstOrDefault();
                                        string calcValProp = drProp != null ? drProp["DocumentElementText"].ToString() : "";
                                        DataTable dtPropValue = GetPropertyAndValueFromTable(calcValProp, Property, table, elementPropertiesTableType, delimiter.ToString());
                                        DataRow[] dtrw = dt.Select("EAElementId = '" + parentid.Replace("'", "''") + "'");

                                        if (dtrw != null && dtrw.Length != 0)
                                        {
                                            for (int i = 0; i < dtPropValue.Rows.Count; i++)
                                            {
                                                string propName = dtPropValue.Rows[i]["EAElementProperty"].ToString();
                                                string propValue = dtPropValue.Rows[i]["EAElementPropertyValue"].ToString();
                                                // Notes from the table are appended after any
                                                // existing notes on a new line; other properties are
                                                // overwritten.
                                                if (propName == "Notes")
                                                {
                                                    string defValue = dtrw[0][defaultNoteProperty].ToString();
                                                    if (!string.IsNullOrEmpty(defValue))
                                                        propValue = defValue + Environment.NewLine + propValue;
                                                }
                                                // Labels mapped to "EMPTY" or to nothing are
                                                // skipped, and each value is trimmed of spaces,
                                                // newlines and asterisks.
                                                if (propName != "EMPTY" && !string.IsNullOrEmpty(propName))
                                                    dtrw[0][Session.GetPropertyTempIdById(propName)] = propValue.TrimStart(new char[] { ' ', '\n', '*' }).TrimEnd(new char[] { ' ', '\n', '*' });

                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // A table that is not a property table is read as an element
                                    // definition table when the profile has one: each data row
                                    // becomes a child element under the table's parent.
                                    if (hasElementDefinitionsTable)
                                    {
                                        DataTable dttmp = new DataTable();
                                        // Types "1" and "2" call the same helper, which pivots
                                        // type "2" so the headers move from the first column to
                                        // the first row.
                                        if (elementDefinitionsTableType == "1")
                                        {
                                            dttmp = GetDataTableFromXmlTable(TableProperty, table, elementDefinitionsTableType);
                                        }
                                        else if (elementDefinitionsTableType == "2")
                                        {
                                            dttmp = GetDataTableFromXmlTable(TableProperty, table, elementDefinitionsTableType);
                                        }

                                        for (int l = 0; l < dttmp.Rows.Count; l++)
                                        {
                                            DataRow tempRow = dt.NewRow();
                                            // Child ids combine the table row id and the one-based
                                            // data row number, so the second data row of table row
                                            // 12 gets "12.2".
                                            tempRow["EAElementId"] = (currenteleid + "." + (l + 1));
                                            tempRow["EAElementParentId"] = parentid;
                                            for (int i = 0; i < dttmp.Columns.Count; i++)
                                            {
                                                tempRow[dttmp.Columns[i].ColumnName] = dttmp.Rows[l][i].ToString().TrimStart(new char[] { ' ', '\n', '*' }).TrimEnd(new char[] { ' ', '\n', '*' });
                                               
                                                // With sync on, the Name cell of each row is
                                                // compared with Session.lstTableGUID entries. A
                                                // match stores that entry's value, minus "GUID:", as
                                                // the row's GUID.
                                                if (Session.enableSync == true)
                                                {
                                                    string name = Session.GetPropertyTempIdById("Name").ToString();
                                                    string _Guid = Session.GetPropertyTempIdById("GUID").ToString();
                                                    var columnValue = "";
                                                    if (dttmp.Rows[l][i].ToString() != null)
                                                        columnValue = dttmp.Rows[l][i].ToString();
                                                    foreach (string s in Session.lstStyle)
                                                        columnValue = columnValue.ToString().Replace(s, "");

                                                    // Both sides are normalised the same way before
                                                    // comparison: tags removed, whitespace and bell
                                                    // characters stripped, and lowercased, so "Order
                                                    // Item" and "order item" both become "orderitem".
                                                    columnValue = columnValue.Replace(" ", "").Replace("\t", "").Replace("\n", "").Replace("\r", "").Replace("\a", "").ToLower();

                                                    var  tableFirstHeader = Session.lstTableGUID.Where(ct => ct.name.Trim(new Char[] {' ', '\t', '\n', '\r', '\a' }).ToLower().Replace(" ","").Equals(columnValue)).FirstOrDefault();

                                                    if (tableFirstHeader != null)
                                                    {
                                                        if (name == dttmp.Columns[i].ColumnName)
                                                            tempRow[_Guid] = tableFirstHeader.value.Replace("GUID:", "").TrimStart(new char[] { ' ', '\n', '*' }).TrimEnd(new char[] { ' ', '\n', '*' });
                                                    }
                                                }

                                            }
                                            dt.Rows.Add(tempRow);
                                        }
                                    }
                                }
                            }
                        }

                    }
                    else
                    {
                        // An unstyled row is a text line belonging to the element in its parent
                        // id. A line like "Owner: Team A" fills the property mapped to Owner,
                        // while a line without the delimiter is added to Notes, or to the
                        // multi-line property filled just before.
                        string type = "";
                        string definedType = "";
                        string currentValue = calcVal;
                        string connectorDirection = "";
                        string connectorType = "";
                        string TargetColumnType = "";
                        // A line containing the delimiter is skipped when the text before its
                        // first colon is blank, such as ": x".
                        if (calcVal.Split(':')[0].Trim(new char[] { ' ' }) != "" || !calcVal.Contains(delimiter))
                        {
                            // A line containing "GUID:" is matched by its text before the first
                            // colon, and when mapped, the rest of the line becomes the value. It
                            // also switches on line properties for the rest of the loop and, while
                            // this line is handled, reads container type "2" as "1" so the parsing
                            // below runs; the saved value is restored afterwards.
                            if (calcVal.Contains("GUID:"))
                            {
                                HasProp = true;
                                type = elementPropertiesContainedIn;
                                string tempParsingValue = calcVal.Split(':')[0];
                                foreach (string s in Session.lstStyle)
                                    tempParsingValue = tempParsingValue.Replace(s, "");
                                DataRow[] drtrow = Property.Select("name='" + tempParsingValue.Replace("'", "''") + "' AND elementProperty <> ''");
                                if (drtrow.Length != 0)
                                {
                                    definedType = drtrow[0]["elementProperty"].ToString();
                                    previousEATtype = definedType;
                                    currentValue = calcVal.Replace(tempParsingValue + ":", string.Empty);
                                }
                                if (elementPropertiesContainedIn == "2")
                                    elementPropertiesContainedIn = "1";
                            }



                            // With properties held in text lines, the label before the delimiter
                            // is looked up: first as a connector-only mapping (empty
                            // elementProperty), then as a "Connector" mapping. Either one supplies
                            // the direction, type and target column.
                            if (HasProp && elementPropertiesContainedIn == "1")
                            {
                                if (calcVal.Contains(delimiter))
                                {
                                    string tempParsingValue = calcVal.Split(delimiter)[0];
                                    foreach (string s in Session.lstStyle)
                                        tempParsingValue = tempParsingValue.Replace(s, "");
                                    DataRow[] drtrow = Property.Select("name='" + tempParsingValue.Replace("'", "''") + "' AND elementProperty = '' AND connectorDirection <> '' AND connectorType <> '' AND TargetColumnType <> ''");
                                    if (drtrow.Length != 0)
                                    {
                                        connectorDirection = drtrow[0]["connectorDirection"].ToString();
                                        connectorType = drtrow[0]["connectorType"].ToString();
                                        TargetColumnType = drtrow[0]["TargetColumnType"].ToString();
                                    }
                                    else
                                    {
                                        drtrow = Property.Select("name='" + tempParsingValue.Replace("'", "''") + "' AND elementProperty = 'Connector' AND connectorDirection <> '' AND connectorType <> '' AND TargetColumnType <> ''");
                                        if (drtrow.Length != 0)
                                        {
                                            connectorDirection = drtrow[0]["connectorDirection"].ToString();
                                            connectorType = drtrow[0]["connectorType"].ToString();
                                            TargetColumnType = drtrow[0]["TargetColumnType"].ToString();
                                        }
                                    }

                                    // Separately, a label mapped to an element property sets
                                    // definedType, and the value becomes the rest of the line. For
                                    // example, "Owner: Team" gives the value " Team", which is
                                    // trimmed when stored.
                                    DataRow[] drist = Property.Select("name='" + tempParsingValue.Replace("'", "''") + "' AND elementProperty <> ''");
                                    if (drist.Length != 0)
                                    {
                                        definedType = drist[0]["elementProperty"].ToString();
                                        previousEATtype = definedType;
                                        // Every occurrence of the label plus delimiter is removed,
                                        // and then the recorded tags, leaving only the value text.
                                        currentValue = calcVal.Replace(calcVal.Split(delimiter)[0] + delimiter.ToString(), string.Empty);
                                        foreach (string s in Session.lstStyle)
                                            currentValue = currentValue.Replace(s, "");
                                    }
                                    // A label mapped to nothing ends the current multi-line
                                    // property, so following plain lines go to Notes.
                                    DataRow[] drist1 = Property.Select("name='" + tempParsingValue.Replace("'", "''") + "'" + "AND elementproperty = '' AND connectorDirection = '' AND connectorType = '' AND TargetColumnType = ''");
                                    if (drist1.Length != 0)
                                        previousEATtype = "";
                                }
                                // Restores the container type saved by the GUID branch.
                                if (type != "")
                                    elementPropertiesContainedIn = type;
                            }
                            // A plain line with no mapping and no connector goes to Notes, unless
                            // the previous line filled a property listed in
                            // Session.sMultiLineProps. That list is matched as ";name;"
                            // substrings.
                            if (definedType == "" && !calcVal.Contains(delimiter) && !Session.sMultiLineProps.Contains(";" + previousEATtype + ";") && connectorDirection == "" && connectorType == "" && TargetColumnType == "")
                            {
                                previousEATtype = definedType = "Notes";
                            }

                            // The parent must already exist as an element row in the result; lines
                            // under any other parent are dropped.
                            DataRow[] drow = dt.Select("EAElementId = '" + parentid.Replace("'", "''") + "'");

                            if (drow != null && drow.Length != 0)
                            {
                                // Notes accumulate, with each line joined to the existing notes on
                                // a new line.
                                if (definedType == "Notes")
                                {
                                    string defValue = drow[0][defaultNoteProperty].ToString();
                                    if (!string.IsNullOrEmpty(defValue))
                                    {
                                        currentValue = defValue + Environment.NewLine + currentValue;
                                    }

                                }
                                else if (definedType == "" && Session.sMultiLineProps.Contains(";" + previousEATtype + ";"))
                                {

                                    // A plain line after a multi-line property continues that
                                    // property on a new line.
                                    definedType = previousEATtype;
                                    string defValue = drow[0][Session.GetPropertyTempIdById(definedType)].ToString();
                                    if (!string.IsNullOrEmpty(defValue))
                                        currentValue = defValue + Environment.NewLine + currentValue;

                                }
                                else if (Session.sMultiLineProps.Contains(";" + definedType + ";"))
                                {
                                    // A new labelled line for a multi-line property is joined to
                                    // the existing value with "*" and a new line.
                                    string defValue = drow[0][Session.GetPropertyTempIdById(definedType)].ToString();
                                    if (!string.IsNullOrEmpty(defValue))
                                        currentValue = defValue + "*" + Environment.NewLine + currentValue;
                                }
                                // A label named in the first connector mapping's connectorTagValue
                                // list (comma-separated "column:tag" pairs with a non-empty tag)
                                // is not stored as a property, because it feeds connector tag
                                // values instead.
                                if (definedType != "GUID")
                                {

                                    DataRow[] propsofAdded = Property.Select("connectorDirection <> '' AND connectorType <> '' AND TargetColumnType <> ''");
                                    if (propsofAdded != null && propsofAdded.Length != 0)
                                    {
                                        string propertyName = calcVal.Split(delimiter)[0];
                                        string connectorTagValue = propsofAdded[0]["connectorTagValue"].ToString();
                                        if (connectorTagValue != "")
                                        {
                                            string[] connnectorSplitValues = connectorTagValue.Split(',');
                                            foreach (string s in connnectorSplitValues)
                                            {
                                                if (s != null && s != "")
                                                {
                                                    string[] connsubSplitValues = s.Split(':');
                                                    if (connsubSplitValues[1].ToString() != "")
                                                    {
                                                        if (propertyName == connsubSplitValues[0].ToString())
                                                        {
                                                            definedType = "";

                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                if (definedType != "")
                                {
                                    // When a property already has a value and the new value is
                                    // empty, the old value gets a trailing "*". A non-empty new
                                    // value replaces the old one, which for notes and multi-line
                                    // properties already includes it, and an empty property simply
                                    // takes the new value.
                                    if (drow[0][Session.GetPropertyTempIdById(definedType)].ToString() != "" && currentValue == "")
                                    {
                                        string tempNotes = drow[0][Session.GetPropertyTempIdById(definedType)].ToString();
                                        drow[0][Session.GetPropertyTempIdById(definedType)] = tempNotes + "*";
                                    }
                                    if (drow[0][Session.GetPropertyTempIdById(definedType)].ToString() != "" && currentValue != "")
                                        drow[0][Session.GetPropertyTempIdById(definedType)] = currentValue.TrimStart(new char[] { ' ', '\n', '*' }).TrimEnd(new char[] { ' ', '\n', '*' });
                                    else if (drow[0][Session.GetPropertyTempIdById(definedType)].ToString() == "")
                                        drow[0][Session.GetPropertyTempIdById(definedType)] = currentValue.TrimStart(new char[] { ' ', '\n', '*' }).TrimEnd(new char[] { ' ', '\n', '*' });
                                }

                                // For connector labels, outside profile creation and with
                                // connectors enabled, one connector definition row is built per
                                // matching mapping. Name is the parent element's name and Link is
                                // the text after the delimiter; direction, type, link type,
                                // stereotype, tag values and delimiter come from the mapping.
                                if (connectorDirection != "" && connectorType != "" && TargetColumnType != "")
                                {
                                    if (!Session.isProfileCreation)
                                    {
                                        if (Session.isContainconnectors == true)
                                        {
                                            #region



                                            // The same two lookups as above are repeated:
                                            // connector-only mappings first, then "Connector"
                                            // mappings only when none of those match.
                                            string tempParsingValue = calcVal.Split(delimiter)[0];
                                            foreach (string s in Session.lstStyle)
                                                tempParsingValue = tempParsingValue.Replace(s, "");
                                            DataRow[] dts1 = Property.Select("name='" + tempParsingValue.Replace("'", "''") + "' and elementProperty = '' and connectorDirection  <> '' and connectorType <> '' and TargetColumnType <> '' ");
                                            if (dts1.Length == 0)
                                                dts1 = Property.Select("name='" + tempParsingValue.Replace("'", "''") + "' and elementProperty = 'Connector' and connectorDirection  <> '' and connectorType <> '' and TargetColumnType <> '' ");

                                            List<string> columnList = new List<string>();
                                            List<string> multipleColumnList = new List<string>();


                                            foreach (DataRow dtr in dts1)
                                            {
                                                string direction = "";
                                                string _type = "";
                                                string _targettype = "";
                                                string _stereotype = "";
                                                // The connector's source is the parent element's
                                                // Name value.
                                                string value = drow[0][Session.GetPropertyTempIdById("Name")].ToString();
                                                // The target is the text between the first and
                                                // second delimiter of this line.
                                                string link = calcVal.Split(delimiter)[1];
                                                string conntagvalue = "";
                                                string connectorDiloimeter = ",";
                                                bool ischecktableProperty = false;
                                                direction = dtr["connectorDirection"].ToString();
                                                _type = dtr["connectorType"].ToString();
                                                _targettype = dtr["TargetColumnType"].ToString();
                                                _stereotype = dtr["ConnectorStereotype"].ToString();
                                                conntagvalue = dtr["connectorTagValue"].ToString();
                                                string[] linkCategory = conntagvalue.Split(',');
                                                connectorDiloimeter = dtr["connectorDelimiter"].ToString();

                                                // A target type of "Guid" is looked up as Name and
                                                // recorded as "Guid" in LinkType.
                                                if (_targettype == "Guid")
                                                {
                                                    _targettype = "Name";
                                                    ischecktableProperty = true;
                                                }

                                                // The definition columns are created on first use,
                                                // so the table has no columns until a connector line
                                                // is met.
                                                if (!dtConnectorDefnition.Columns.Contains("Name"))
                                                    dtConnectorDefnition.Columns.Add("Name");
                                                if (!dtConnectorDefnition.Columns.Contains("Link"))
                                                    dtConnectorDefnition.Columns.Add("Link");
                                                if (!dtConnectorDefnition.Columns.Contains("Direction"))
                                                    dtConnectorDefnition.Columns.Add("Direction");
                                                if (!dtConnectorDefnition.Columns.Contains("ConnectorType"))
                                                    dtConnectorDefnition.Columns.Add("ConnectorType");
                                                if (!dtConnectorDefnition.Columns.Contains("LinkType"))
                                                    dtConnectorDefnition.Columns.Add("LinkType");
                                                if (!dtConnectorDefnition.Columns.Contains("ConnectorStereotype"))
                                                    dtConnectorDefnition.Columns.Add("ConnectorStereotype");
                                                if (!dtConnectorDefnition.Columns.Contains("connector Tag Value"))
                                                    dtConnectorDefnition.Columns.Add("connector Tag Value");
                                                if (!dtConnectorDefnition.Columns.Contains("ConnectorDelimiter"))
                                                    dtConnectorDefnition.Columns.Add("ConnectorDelimiter");

                                                // The row is added empty before it is filled, so
                                                // each "if empty" check below always assigns.
                                                DataRow newRow = dtConnectorDefnition.NewRow();

                                                dtConnectorDefnition.Rows.Add(newRow);

                                                // Alias is only needed while building; the column is
                                                // removed again before the definitions are stored.
                                                if (_targettype == "Alias")
                                                {
                                                    if (!dtConnectorDefnition.Columns.Contains("Alias"))
                                                        dtConnectorDefnition.Columns.Add("Alias");
                                                    if (newRow["Alias"].ToString() == "")
                                                        newRow["Alias"] = drow[0][Session.GetPropertyTempIdById("Alias")].ToString();
                                                }

                                                if (newRow["Name"].ToString() == "")
                                                    newRow["Name"] = value;
                                                if (newRow["Link"].ToString() == "")
                                                    newRow["Link"] = link;
                                                if (newRow["Direction"].ToString() == "")
                                                    newRow["Direction"] = direction;
                                                if (newRow["ConnectorType"].ToString() == "")
                                                    newRow["ConnectorType"] = _type;
                                                if (newRow["LinkType"].ToString() == "")
                                                    newRow["LinkType"] = _targettype;
                                                if (ischecktableProperty)
                                                    newRow["LinkType"] = "Guid";
                                                if (newRow["ConnectorStereotype"].ToString() == "")
                                                    newRow["ConnectorStereotype"] = _stereotype;
                                                // Tag values come from the mapping's "column:tag"
                                                // pairs. For each pair whose column is in the name
                                                // lookup built above, the source element's value is
                                                // used. For example, pair "Status:state" and element
                                                // Order with Status Open give "state:Open", and all
                                                // entries are joined with commas.
                                                if (newRow["connector Tag Value"].ToString() == "")
                                                {
                                                    string[] conntadValueColumns = new string[linkCategory.Length];
                                                    int ind = 0;
                                                    foreach (string s in linkCategory)
                                                    {
                                                        if (s != null && s != "")
                                                        {
                                                            string[] connsubSplitValues = s.Split(':');
                                                            if (connsubSplitValues[1].ToString() != "")
                                                            {
                                                                if (dtTemp.Columns.Contains(connsubSplitValues[0].ToString()))
                                                                {
                                                                    foreach (string s1 in Session.lstStyle)
                                                                    {
                                                                        value = value.Replace(s1, "");
                                                                    }
                                                                    DataRow[] dtconn = dtTemp.Select("Name = '" + value.Replace("'", "''") + "'");
                                                                    if (dtconn.Length != 0)
                                                                    {
                                                                        conntadValueColumns[ind] = connsubSplitValues[1].ToString() + ":" + dtconn[0][connsubSplitValues[0]].ToString();
                                                                        ind++;
                                                                    }

                                                                }
                                                            }
                                                        }
                                                    }



                                                    // Empty slots left by pairs that matched nothing are
                                                    // dropped before joining.
                                                    conntadValueColumns = conntadValueColumns.Where(s => !string.IsNullOrEmpty(s)).ToArray();


                                                    newRow["Connector Tag Value"] = string.Join(",", conntadValueColumns);
                                                }

                                                // The mapping's own connector delimiter is stored
                                                // with each row.
                                                if (newRow["ConnectorDelimiter"].ToString() == "")
                                                    newRow["ConnectorDelimiter"] = connectorDiloimeter;
                                                dtConnectorDefnition.AcceptChanges();
                                            }
                                            #endregion

                                        }
                                    }

                                }
                            }

                        }

                    }
                }

                // Finishing the definitions: Name and Link move to the first two positions. Rows
                // with an empty Link, or an empty Alias or Name for their link type, are deleted,
                // and the Alias column is dropped.
                if (Session.isContainconnectors == true)
                {
                    if (dtConnectorDefnition.Columns.Count > 0)
                    {
                        dtConnectorDefnition.Columns["Name"].SetOrdinal(0);
                        dtConnectorDefnition.Columns["Link"].SetOrdinal(1);
                        dtConnectorDefnition.AcceptChanges();

                        // Delete only marks rows here; the AcceptChanges that follows removes
                        // them.
                        foreach (DataRow blmRow in dtConnectorDefnition.Rows)
                        {
                            if (blmRow["Link"].ToString() == "")
                                blmRow.Delete();

                            else if (dtConnectorDefnition.Columns.Contains("Alias") && blmRow["LinkType"].ToString() == "Alias" && blmRow["Alias"].ToString() == "")
                                blmRow.Delete();
                            else if (dtConnectorDefnition.Columns.Contains("Name") && blmRow["LinkType"].ToString() == "Name" && blmRow["Name"].ToString() == "")
                                blmRow.Delete();
                        }

                        if (dtConnectorDefnition.Columns.Contains("Alias"))
                            dtConnectorDefnition.Columns.Remove("Alias");
                        dtConnectorDefnition.AcceptChanges();
                        // For Word imports, new rows are appended to the session definitions so
                        // several documents or tables add up; other import types replace them.
                        if (Session.currentImport == Globals.ImportType.itWord)
                        {
                            if (Session.dtconnectorDefnition == null)
                                Session.dtconnectorDefnition = dtConnectorDefnition;
                            else
                                if (Session.dtconnectorDefnition.Rows.Count == 0)
                                Session.dtconnectorDefnition = dtConnectorDefnition;
                            else
                            {
                                int ind = Session.dtconnectorDefnition.Rows.Count;
                                for (int i = 0; i < dtConnectorDefnition.Rows.Count; i++)
                                {
                                    // Values are copied by column position, so both tables must
                                    // keep the same column order, with Name and Link first. Each
                                    // value is trimmed of spaces and newlines.
                                    Session.dtconnectorDefnition.Rows.Add("");
                                    for (int r = 0; r < dtConnectorDefnition.Columns.Count; r++)
                                    {
                                        Session.dtconnectorDefnition.Rows[ind][r] = dtConnectorDefnition.Rows[i][r].ToString().TrimStart(new char[] { ' ', '\n' }).TrimEnd(new char[] { ' ', '\n' });
                                    }
                                    ind++;
                                }
                            }
                        }
                        else
                            Session.dtconnectorDefnition = dtConnectorDefnition;

                        Session.dtconnectorDefnition.AcceptChanges();

                    }
                }

                //maintain Parentelement type.
                dt.Columns.Add("EAElementParentType");
                // For each distinct parent id, the parent element's type is copied to its
                // children. Ids without an element row, such as "0" for top-level elements, become
                // "Package".
                DataTable dtTemp1 = dt.DefaultView.ToTable(true, "EAElementParentId");

                for (int i = 0; i < dtTemp1.Rows.Count; i++)
                {
                    string parentType = "";
                    string parentElementId = dtTemp1.Rows[i]["EAElementParentId"].ToString();
                    DataRow[] EAParent = dt.Select("EAElementId='" + parentElementId.Replace("'", "''") + "'");
                    if (EAParent.Length != 0)
                    {
                        parentType = EAParent[0]["EAElementType"].ToString();
                    }
                    else {
                        parentType = "Package";
                    }
                    DataRow[] EachRow = dt.Select("EAElementParentId='" + parentElementId.Replace("'", "''") + "'");
                    foreach (DataRow dr111 in EachRow)
                    {
                        dr111["EAElementParentType"] = parentType;
                    }
                }
                return dt;
            }
            catch (Exception e)
            {
                ErrorLogs.LogException(e);
                return dt;
            }
        }




        /// <summary>
        /// This Method calculates  Properties of a single Element. This Data will be inserted as Notes
        /// </summary>
        /// <param name="Name"></param>
        /// <param name="dtProperties"></param>
        /// <param name="table"></param>
        /// <param name="StructId"></param>
        /// <param name="delimiter"></param>
        /// <returns></returns>

        public static DataTable GetPropertyAndValueFromTable(string Name, DataTable dtProperties, XElement table, string StructId, string delimiter)
        {
            // Reads a property table into rows of mapped property, value and label. Layout "1"
            // takes every cell as "label<delimiter>value", layout "2" takes the label from the
            // first cell and the value from the second, and layout "3" takes labels across the
            // first row and values from the second. A table that is not a property table gives an
            // empty result.
            DataTable dtTemp = new DataTable();

            try
            {
                DataTable ProTableDef = new DataTable();
                string tempalias = "";
                dtTemp.Columns.Add("EAElementProperty");
                dtTemp.Columns.Add("EAElementPropertyValue");
                dtTemp.Columns.Add("PropertyName");
                // The property-table test runs with properties enabled regardless of the profile
                // flag.
                if (!IsPropertyTable(table, delimiter, true))
                {
                    return dtTemp;
                }
                switch (StructId)
                {
                    case "1":
                        foreach (XElement tableRow in table.Elements("tr"))
                        {
                            foreach (XElement cell in tableRow.Elements("td"))
                            {
                                string value = cell.Value.ToString();
                                string propName = String.Empty;
                                string propVal = String.Empty;
                                // In layout "1", the value is the cell text with every
                                // "label<delimiter>" occurrence removed. For example, "Owner: Team
                                // A" gives the label "Owner" and the value " Team A"; tags are
                                // removed from the label only.
                                if (value.Contains(delimiter[0]) && (value.Split(delimiter[0]).Length > 1))
                                {
                                    propName = value.Split(delimiter[0])[0];
                                    propVal = value.Replace(propName + delimiter, string.Empty);
                                    foreach (string s in Session.lstStyle)
                                        propName = propName.ToString().Replace(s, "");
                                    string ActionName = GetEAElementPropertyFromDocumentPropertyName(dtProperties, propName);
                                    // Each pair of mapped property and label is kept once, so the
                                    // first value wins.
                                    if (dtTemp.Select("EAElementProperty = '" + ActionName.Replace("'", "''") + "' and PropertyName = '" + propName.Replace("'", "''") + "'").Length == 0)
                                        dtTemp.Rows.Add(ActionName, propVal, propName);
                                    // The Alias value is kept for connector building.
                                    if (ActionName == "Alias")
                                        tempalias = propVal;

                                }

                            }

                        }
                        break;
                    case "2":
                        foreach (XElement tableRow in table.Elements("tr"))
                        {
                            // Rows with a single cell are ignored in layout "2".
                            if (tableRow.Elements("td").Count() > 1)
                            {
                                string value = tableRow.Elements("td").First().Value.ToString();
                                string value1 = tableRow.Elements("td").First().ElementsAfterSelf().First().Value.ToString();

                                if (value.Contains(delimiter[0]))
                                {
                                    // The delimiter is removed from the label cell, so "Owner:"
                                    // becomes "Owner", and the value is taken from the next cell.
                                    value = value.Replace(delimiter, string.Empty);
                                    foreach (string s in Session.lstStyle)
                                        value = value.ToString().Replace(s, "");
                                    string ActionName = GetEAElementPropertyFromDocumentPropertyName(dtProperties, value);
                                    if (dtTemp.Select("EAElementProperty = '" + ActionName.Replace("'", "''") + "'and PropertyName = '" + value.Replace("'", "''") + "'").Length == 0)
                                        dtTemp.Rows.Add(ActionName, value1, value);

                                    if (ActionName == "Alias")
                                        tempalias = value1;
                                }
                            }
                        }
                        break;
                    case "3":
                        // Layout "3" needs at least two rows; only the first two are read.
                        if (table.Elements("tr").Count() > 1)
                        {
                            XElement headerRow = table.Elements("tr").ToList()[0];
                            XElement rowValues = table.Elements("tr").ToList()[1];
                            int indx = 0;
                            foreach (XElement cell in headerRow.Elements("td"))
                            {
                                string value = cell.Value.ToString();
                                // Values are matched to labels by cell position in the second row.
                                string value1 = rowValues.Elements("td").ToList()[indx].Value.ToString();
                                if (value.Contains(delimiter[0]))
                                {
                                    value = value.Replace(delimiter, string.Empty);
                                    foreach (string s in Session.lstStyle)
                                        value = value.ToString().Replace(s, "");
                                    string ActionName = GetEAElementPropertyFromDocumentPropertyName(dtProperties, value);
                                    if (dtTemp.Select("EAElementProperty = '" + ActionName.Replace("'", "''") + "'and PropertyName = '" + value.Replace("'", "''") + "'").Length == 0)
                                        dtTemp.Rows.Add(ActionName, value1, value);

                                    if (ActionName == "Alias")
                                        tempalias = value1;
                                }
                                indx++;
                            }
                        }
                        break;
                }
                // Builds a one-row pivot for connector building: a column for each label and one
                // row of values. For example, labels Owner and Status with values A and B give
                // columns Owner and Status with a single row of A and B.
                for (int i = 2; i > -1; i--)
                {
                    if (i == 2)
                    {
                        for (int rw = 0; rw < dtTemp.Rows.Count; rw++)
                        {
                            ProTableDef.Columns.Add(dtTemp.Rows[rw][i].ToString());
                        }
                    }
                    if (i == 1)
                    {
                        DataRow dr1 = ProTableDef.NewRow();
                        for (int rw1 = 0; rw1 < dtTemp.Rows.Count; rw1++)
                        {
                            dr1[rw1] = dtTemp.Rows[rw1][i].ToString();
                        }
                        ProTableDef.Rows.Add(dr1);
                    }
                }

                // The label column is dropped, so the returned table holds only property and
                // value.
                dtTemp.Columns.RemoveAt(dtTemp.Columns.Count - 1);
                dtTemp.AcceptChanges();

                foreach (DataColumn dc in dtTemp.Columns)
                {
                    if (String.IsNullOrEmpty(dc.ColumnName.ToString()))
                        dtTemp.Columns.RemoveAt(dtTemp.Columns.IndexOf(dc.ColumnName));

                }

                // Connector definitions are built only outside profile creation and when the
                // profile has connectors; they receive the element name and the Alias found in the
                // table.
                if (!Session.isProfileCreation && Session.isContainconnectors == true)
                    GetWordConnectorDefinition(dtProperties, ProTableDef, new List<string>(), new List<string>(), Name, tempalias);

                return dtTemp;
            }
            catch (Exception e)
            {
                ErrorLogs.LogException(e);
                return dtTemp;
            }
        }

        /// <summary>
        /// This Method builds the connector definitions of a table and merges them into the session connector definitions
        /// </summary>
        /// <param name="dtTableProperties"></param>
        /// <param name="dtConnector"></param>
        /// <param name="namelist"></param>
        /// <param name="aliaslist"></param>
        /// <param name="Name"></param>
        /// <param name="Alias"></param>
        public static void GetWordConnectorDefinition(DataTable dtTableProperties, DataTable dtConnector, List<string> namelist, List<string> aliaslist, string Name = null, string Alias = null)
        {
            try
            {
                // For each mapping with full connector settings, the input table is copied and cut
                // down to that mapping's own column (renamed Link), the Name column and the tag
                // source columns. Connector setting columns are added and filled, and the rows are
                // merged into Session.dtconnectorDefnition.
                DataRow[] dr = dtTableProperties.Select("connectorDirection  <> '' and connectorType <> '' and TargetColumnType <> '' ");

                List<string> tableColumnnames = new List<string>();
                foreach (DataRow dr1 in dr)
                {
                    DataTable dtPropConTempColumnNames = new DataTable();
                    DataTable dtTemp = new DataTable();
                    tableColumnnames = new List<string>();
                    string direction = "";
                    string _type = "";
                    string _targettype = "";
                    // The mapping's name is the header text of the column whose cells hold link
                    // targets.
                    string Name_ = dr1["name"].ToString();
                    string _stereotype = "";
                    string conntagvalue = "";
                    string connectorDelimiter = ",";
                    bool ischecktableProperty = false;
                    connectorDelimiter = dr1["connectorDelimiter"].ToString();
                    direction = dr1["connectorDirection"].ToString();
                    _type = dr1["connectorType"].ToString();
                    _targettype = dr1["TargetColumnType"].ToString();
                    // A target type of "Guid" is looked up as Name and recorded as "Guid" in
                    // LinkType.
                    if (_targettype == "Guid")
                    {
                        _targettype = "Name";
                        ischecktableProperty = true;
                    }

                    _stereotype = dr1["connectorStereotype"].ToString();
                    conntagvalue = dr1["connectorTagValue"].ToString();
                    // Each mapping works on its own copy, so column removal never touches the
                    // caller's table.
                    dtTemp = dtConnector.Copy();
                    dtTemp.AcceptChanges();
                    string[] linkCategory = conntagvalue.Split(',');

                    // Every column except the mapping's own is first marked for removal; the tag
                    // source columns and the Name column are then spared.
                    foreach (DataColumn dc in dtTemp.Columns)
                    {
                        if (Name_ != dc.ColumnName)
                            tableColumnnames.Add(dc.ColumnName);
                    }

                    // Pairs are "column:tag"; only the column part is needed here.
                    foreach (string s in linkCategory)
                    {
                        string[] col = s.Split(':');
                        tableColumnnames.Remove(col[0].ToString());
                    }

                    tableColumnnames.Remove(Session.GetPropertyTempIdById("Name"));
                    foreach (string s in tableColumnnames)
                        dtTemp.Columns.Remove(s);

                    if (dtTemp.Columns.Contains(Session.GetPropertyTempIdById("Name")))
                        dtTemp.Columns[Session.GetPropertyTempIdById("Name")].ColumnName = "Name";
                    if (_targettype == "Alias")
                    {
                        if (dtTemp.Columns.Contains(Session.GetPropertyTempIdById("Alias")))
                            dtTemp.Columns[Session.GetPropertyTempIdById("Alias")].ColumnName = "Alias";
                    }
                    // A mapping whose column is not in the table produces no definitions.
                    if (dtTemp.Columns.Contains(Name_))
                    {
                        dtTemp.Columns[Name_].ColumnName = "Link";
                        dtPropConTempColumnNames = dtTemp.Copy();

                        // newlyAddedColumns lists the columns kept in the result. It always
                        // includes Link, and Name or Alias only when they are created here; every
                        // other column is removed after tag values are built.
                        List<string> newlyAddedColumns = new List<string>();
                        if (!dtPropConTempColumnNames.Columns.Contains("Name"))
                        {
                            dtPropConTempColumnNames.Columns.Add("Name");
                            newlyAddedColumns.Add("Name");
                        }

                        if (!dtPropConTempColumnNames.Columns.Contains("Alias"))
                        {
                            dtPropConTempColumnNames.Columns.Add("Alias");
                            newlyAddedColumns.Add("Alias");
                        }

                        if (!newlyAddedColumns.Contains("Link"))
                            newlyAddedColumns.Add("Link");

                        if (!dtPropConTempColumnNames.Columns.Contains("Direction"))
                        {
                            dtPropConTempColumnNames.Columns.Add("Direction");
                            newlyAddedColumns.Add("Direction");
                        }

                        if (!dtPropConTempColumnNames.Columns.Contains("ConnectorType"))
                        {
                            dtPropConTempColumnNames.Columns.Add("ConnectorType");
                            newlyAddedColumns.Add("ConnectorType");
                        }

                        if (!dtPropConTempColumnNames.Columns.Contains("LinkType"))
                        {
                            dtPropConTempColumnNames.Columns.Add("LinkType");
                            newlyAddedColumns.Add("LinkType");
                        }

                        if (!dtPropConTempColumnNames.Columns.Contains("ConnectorStereotype"))
                        {
                            dtPropConTempColumnNames.Columns.Add("ConnectorStereotype");
                            newlyAddedColumns.Add("ConnectorStereotype");
                        }

                        if (!dtPropConTempColumnNames.Columns.Contains("Connector Tag Value"))
                        {
                            dtPropConTempColumnNames.Columns.Add("Connector Tag Value");
                            newlyAddedColumns.Add("Connector Tag Value");
                        }

                        if (!dtPropConTempColumnNames.Columns.Contains("ConnectorDelimiter"))
                        {
                            dtPropConTempColumnNames.Columns.Add("ConnectorDelimiter");
                            newlyAddedColumns.Add("ConnectorDelimiter");
                        }

                        // The element name and Alias given by the caller are appended once to the
                        // position lists.
                        if (!string.IsNullOrEmpty(Name) && !namelist.Contains(Name))
                            namelist.Add(Name);

                        if (!string.IsNullOrEmpty(Alias) && !aliaslist.Contains(Alias))
                            aliaslist.Add(Alias);

                        // to handle this by recursion or handle at invoking method. suppose name="aaa" and next link= "bbb". So if we give priority
                        // to the new value singular "aaa" will be insert into name column and "bbb" to link.This is not expected.expectation is
                        // aaa should be next cell of name and bbb next to link
                        for (int i = 0; i < namelist.Count; i++)
                        {
                            // Names and aliases are written by row position, so row 0 gets the
                            // first name in the list.
                            dtPropConTempColumnNames.Rows[i]["Name"] = namelist[i];
                        }

                        for (int i = 0; i < aliaslist.Count; i++)
                        {
                            dtPropConTempColumnNames.Rows[i]["Alias"] = aliaslist[i];

                        }

                        // Empty setting cells take the mapping's values, and "Guid" overrides
                        // LinkType when the target type was Guid.
                        foreach (DataRow newRow in dtPropConTempColumnNames.Rows)
                        {
                            if (newRow["Direction"].ToString() == "")
                                newRow["Direction"] = direction;
                            if (newRow["ConnectorType"].ToString() == "")
                                newRow["ConnectorType"] = _type;
                            if (newRow["LinkType"].ToString() == "")
                                newRow["LinkType"] = _targettype;
                            if (ischecktableProperty)
                                newRow["LinkType"] = "Guid";
                            if (newRow["ConnectorStereotype"].ToString() == "")
                                newRow["ConnectorStereotype"] = _stereotype;
                            if (newRow["Connector Tag Value"].ToString() == "")
                            {
                                // Tag values are built from each row's own cells: pair
                                // "Status:state" with Status "Open" in that row gives
                                // "state:Open", and entries are joined with commas.
                                string[] conntadValueColumns = new string[linkCategory.Length];
                                int ind = 0;
                                foreach (string s in linkCategory)
                                {
                                    if (s != null && s != "")
                                    {
                                        string[] connsubSplitValues = s.Split(':');
                                        if (dtPropConTempColumnNames.Columns.Contains(connsubSplitValues[0]))
                                        {
                                            if (connsubSplitValues[1].ToString() != "")
                                            {
                                                conntadValueColumns[ind] = connsubSplitValues[1].ToString() + ":" + newRow[connsubSplitValues[0]].ToString();
                                                ind++;
                                            }
                                        }
                                    }
                                }

                                conntadValueColumns = conntadValueColumns.Where(s => !string.IsNullOrEmpty(s)).ToArray();

                                newRow["Connector Tag Value"] = string.Join(",", conntadValueColumns);
                            }
                            if (newRow["ConnectorDelimiter"].ToString() == "")
                                newRow["ConnectorDelimiter"] = connectorDelimiter;
                        }

                        //Removeing unwanted columns in connectorChecks
                        for (int i = dtPropConTempColumnNames.Columns.Count - 1; i > -1; i--)
                        {
                            // The tag source columns are removed here, after their values were
                            // copied into the tag string.
                            string columnName = dtPropConTempColumnNames.Columns[i].ColumnName;

                            if (!newlyAddedColumns.Contains(columnName))
                            {
                                dtPropConTempColumnNames.Columns.RemoveAt(i);
                                dtPropConTempColumnNames.AcceptChanges();
                            }
                        }

                        dtPropConTempColumnNames.AcceptChanges();

                        // re arranging columns
                        dtPropConTempColumnNames.Columns["Name"].SetOrdinal(0);
                        // Link moves to the second position, after Name.
                        dtPropConTempColumnNames.Columns["Link"].SetOrdinal(1);

                        // Rows with an empty Link are marked deleted and removed by the
                        // AcceptChanges that follows.
                        foreach (DataRow blmRow in dtPropConTempColumnNames.Rows)
                        {
                            if (blmRow["Link"].ToString() == "")
                                blmRow.Delete();
                            else
                                if (!dtPropConTempColumnNames.Columns.Contains("Name"))
                                dtPropConTempColumnNames = new DataTable();
                        }

                        // Alias is only needed for the row checks and is dropped before merging.
                        if (dtPropConTempColumnNames.Columns.Contains("Alias"))
                            dtPropConTempColumnNames.Columns.Remove("Alias");

                        dtPropConTempColumnNames.AcceptChanges();
                        // For Word imports the rows are appended to the existing session
                        // definitions by column position; other imports replace them.
                        if (Session.currentImport == Globals.ImportType.itWord)
                        {
                            if (Session.dtconnectorDefnition == null || Session.dtconnectorDefnition.Rows.Count == 0)
                                Session.dtconnectorDefnition = dtPropConTempColumnNames;
                            else
                            {

                                int ind = Session.dtconnectorDefnition.Rows.Count;
                                for (int i = 0; i < dtPropConTempColumnNames.Rows.Count; i++)
                                {
                                    Session.dtconnectorDefnition.Rows.Add("");
                                    for (int r = 0; r < dtPropConTempColumnNames.Columns.Count; r++)
                                    {
                                        Session.dtconnectorDefnition.Rows[ind][r] = dtPropConTempColumnNames.Rows[i][r].ToString().TrimStart(new char[] { ' ', '\n' }).TrimEnd(new char[] { ' ', '\n' });
                                    }
                                    ind++;
                                }
                            }
                        }
                        else
                            Session.dtconnectorDefnition = dtPropConTempColumnNames;

                        Session.dtconnectorDefnition.AcceptChanges();
                    }
                }

            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        /// <summary>
        /// This Method Converts an XML Table to a Pivoted Table.If the Table does not specify structure it also indentifies the structure.
        /// </summary>
        /// <param name="table"></param>
        /// <param name="EDTableStructId"></param>
        /// <returns></returns>
        private static DataTable GetDataTableFromXmlTable(DataTable dtTableProperties, XElement table, string EDTableStructId)
        {
            // Converts table markup into element rows. Cells are copied into COLUMN_n_ columns,
            // pivoted for layout "2", and the first row is used as headers that map columns to
            // property ids. Unmapped columns and the header row are then removed, and each row
            // gets the element type and default stereotype of the first mapped header.
            DataTable originalTable = new DataTable();
            DataTable pivotedTable = new DataTable();
            DataTable table1 = new DataTable();
            List<string> tableHeaderList = new List<string>();
            List<string> aliaslist = new List<string>();
            try
            {
                int col = 0;
                int row = 0;
                string styleId = string.Empty;
                string tempStyle = string.Empty;
                foreach (XElement tr in table.Elements("tr"))
                {
                    // The column count is fixed by the first row; a longer row's extra cells make
                    // the copy below throw, and that row simply stops there.
                    int noOfColums = tr.Elements("td").Count();

                    if (row == 0)
                    {
                        for (int gl = 0; gl < noOfColums; gl++)
                        {
                            originalTable.Columns.Add("COLUMN_" + gl.ToString() + "_");
                        }
                    }
                    col = 0;

                    // A new row is started for each table row; its cells are set by position in
                    // the loop below.
                    originalTable.Rows.Add("");


                    foreach (XElement tc in tr.Elements("td"))
                    {
                        try
                        {
                            originalTable.Rows[row][col] = tc.Value.ToString();
                            col++;
                        }
                        catch (Exception)
                        {
                            break;
                        }
                    }
                    row++;
                }






                //The Code Below converts table to Pivoted view sent in as part of profile configuration for pivoted table structure       
                if (EDTableStructId == "2")
                {
                    // Session.headerInColumn records whether headers were read from the first
                    // column.
                    Session.headerInColumn = true;
                    for (int i = 0; i < originalTable.Rows.Count; i++)
                    {
                        pivotedTable.Columns.Add("COLUMN_" + i.ToString() + "_");
                    }

                    // Pivoting moves cell [row j, column i] to [row i, column j], so a table of 3
                    // rows and 2 columns becomes 2 rows and 3 columns, and the first column's
                    // labels become the first row.
                    for (int i = 0; i < originalTable.Columns.Count; i++)
                    {

                        pivotedTable.Rows.Add("");
                        for (int j = 0; j < originalTable.Rows.Count; j++)
                        {
                            pivotedTable.Rows[i][j] = originalTable.Rows[j][i];
                        }
                    }
                    // The original is replaced by its pivot, so every later step reads headers
                    // from row 0 whatever the layout.
                    originalTable.Clear();
                    originalTable = pivotedTable;
                }
                else
                    Session.headerInColumn = false;
                //swap column naem
                for (int i = 0; i < originalTable.Rows.Count; i++)
                {

                    // table1 keeps the cleaned header texts as column names plus all data rows,
                    // because connector mappings are named by header text.
                    if (i == 0)
                    {
                        for (int j = 0; j < originalTable.Columns.Count; j++)
                        {
                            //removed the Style from the Header Name to Match with profile
                            foreach (string s in Session.lstStyle)
                                originalTable.Rows[i][j] = originalTable.Rows[i][j].ToString().Replace(s, "");
                            // A repeated header is renamed COLUMN_j_ in both tables, so it matches
                            // no mapping and is removed with the unmapped columns.
                            if (!table1.Columns.Contains(originalTable.Rows[i][j].ToString()))
                                table1.Columns.Add(originalTable.Rows[i][j].ToString());
                            else
                            {
                                originalTable.Rows[i][j] = "COLUMN_" + j.ToString() + "_";

                                table1.Columns.Add("COLUMN_" + j.ToString() + "_");
                            }
                        }
                    }
                    else
                    {
                        DataRow dr1 = table1.NewRow();
                        DataRow dr2 = originalTable.Rows[i];
                        dr1.ItemArray = dr2.ItemArray;
                        table1.Rows.Add(dr1);
                    }
                }
                table1.AcceptChanges();
                originalTable.AcceptChanges();

                //create the tableProprty Object from Profile Xml
                for (int i = 0; i < originalTable.Columns.Count; i++)
                {
                    // Mapping names are matched against the header texts in row 0.
                    string value = originalTable.Rows[0][i].ToString();
                    // Header line breaks become spaces before matching, so "Element" and "Name" on
                    // two lines match "Element Name".
                    if (value.Contains(Environment.NewLine))
                        value = value.Replace(Environment.NewLine, " ");

                    string propertyName = string.Empty;
                    DataRow[] properties = dtTableProperties.Select("name='" + value.Replace("'", "''").TrimStart().TrimEnd() + "'");
                    if (properties.Length != 0)
                    {
                        // The element type and stereotype come from the first header that matches
                        // a mapping.
                        if (String.IsNullOrEmpty(styleId))
                        {
                            styleId = properties[0]["elementType"].ToString();
                            tempStyle = properties[0]["stereoType"].ToString();
                        }
                        // The mapped elementProperty is turned into the property id used as the
                        // column name.
                        propertyName = Session.GetPropertyTempIdById(properties[0]["elementProperty"].ToString());
                        if (!string.IsNullOrEmpty(propertyName))
                        {
                            // If that property id is already a column, this column keeps its
                            // COLUMN_ name and is removed below, so the first matching header
                            // wins.
                            if(!originalTable.Columns.Contains(propertyName))
                                originalTable.Columns[i].ColumnName = propertyName;
                        }
                    }

                }

                // remove system identified column
                for (int i = originalTable.Columns.Count - 1; i > -1; i--)
                {
                    string ColumnName = originalTable.Columns[i].ColumnName;
                    // Columns that kept a generated COLUMN_n_ name, or that have an empty name,
                    // are removed, leaving only mapped property columns.
                    if (ColumnName.StartsWith("COLUMN_") && ColumnName.EndsWith("_"))
                        originalTable.Columns.RemoveAt(i);
                    if (String.IsNullOrEmpty(ColumnName))
                        originalTable.Columns.RemoveAt(i);
                }

                // The header row is removed, leaving only data rows.
                originalTable.Rows.RemoveAt(0);

                // A table with no mapped column gives no elements.
                if (originalTable.Columns.Count == 0)
                {
                    return new DataTable();
                }

                // add element type to table and value to the each row
                originalTable.Columns.Add("EAElementType");
                var propName = Session.GetPropertyTempIdById("Stereotype");
                // When no header maps to the stereotype property, the column is added and filled
                // with the first mapped header's stereotype.
                if (!originalTable.Columns.Contains(propName))
                {
                    originalTable.Columns.Add(propName);
                    foreach (DataRow dr in originalTable.Rows)
                    {
                        dr[propName] = tempStyle;
                    }
                }
                originalTable.AcceptChanges();
                tableHeaderList = new List<string>();
                for (int i = 0; i < originalTable.Rows.Count; i++)
                {
                    // Every row takes the element type of the first mapped header.
                    originalTable.Rows[i]["EAElementType"] = styleId;

                    string val = originalTable.Rows[i][0].ToString();
                    // Except for Glossary tables, each row's Name is recorded in
                    // Session.lstTableHeader and in the local list that labels connector rows. A
                    // Name column must therefore be mapped; otherwise the catch returns the partly
                    // built table.
                    if (styleId != "Glossary")
                    {
                        Session.tableHeaderList ms1 = new Session.tableHeaderList();
                        ms1.name = originalTable.Rows[i][Session.GetPropertyTempIdById("Name")].ToString();
                        Session.lstTableHeader.Add(ms1);
                        tableHeaderList.Add(ms1.name.ToString());
                    }

                    // Aliases are gathered by row, in the same order as the names.
                    if (originalTable.Columns.Contains(Session.GetPropertyTempIdById("Alias")))
                        aliaslist.Add(originalTable.Rows[i][Session.GetPropertyTempIdById("Alias")].ToString());

                }

                // Connector building receives the header-named copy, so mapping names match its
                // columns.
                if (!Session.isProfileCreation && Session.isContainconnectors == true)
                {
                    GetWordConnectorDefinition(dtTableProperties, table1, tableHeaderList, aliaslist);
                }
            }
            catch (Exception e)
            {
                ErrorLogs.LogException(e);
            }

            return originalTable;

        }


        /// <summary>
        /// This method Converts an Excel Table to a Pivoted Table.Entire Profile Structure will be defined at Profile Layer
        /// </summary>
        /// <param name="dtTableProperties"></param>
        /// <param name="table"></param>
        /// <param name="EDTableStructId"></param>
        /// <returns></returns>
        private static DataTable GetDataTableFromExcelXmlTable(DataTable dtTableProperties, DataTable table, string EDTableStructId)
        {
            // Works in place on the sheet table. It drops the working columns, reads the GUID
            // column details from ExcelGuids into Session, maps row 0's header texts to property
            // ids and removes unmapped columns and the header row. It then sets or reads element
            // types, drops members without an owner, builds connector definitions, and keeps only
            // property columns and EAElementType.
            DataTable dtTableToProcess = new DataTable();
            DataTable ConnectorDefnition = new DataTable();
            string styleId = String.Empty;

            // These removals change the caller's table and run before the try block, so a missing
            // column makes the exception go straight to the caller.
            table.Columns.Remove("DocumentElementParentId");
            table.Columns.Remove("EAElementType");
            try
            {
                if (dtTableProperties.Rows.Count > 0 && table.Rows.Count > 0)
                {
                    // The profile's GUID mapping name is compared with the label part of each
                    // ExcelGuids entry. A match takes the code part, when present, as
                    // Session.excelParentGuid and the index plus one as Session.AvailableGuidCol,
                    // so "GUID*2*{…}" gives column 3.
                    DataRow drParentGuid = dtTableProperties.Select("elementProperty='GUID'").FirstOrDefault();
                    if (drParentGuid != null)
                    {
                        string parentGuid = drParentGuid["name"].ToString();
                        foreach (string s in ExcelGuids)
                        {
                            string[] code = s.Split('*');
                            if (code[0] == parentGuid)
                            {
                                if (code.Length == 3)
                                    Session.excelParentGuid = code[2].ToString();

                                Session.AvailableGuidCol = Convert.ToInt32(code[1]) + 1;
                                break;
                            }
                        }
                        // When no GUID code came from the header and the GUID column was mapped by
                        // the profile itself, the session GUID is used.
                        if (Session.excelParentGuid == "" && !InternalGUID)
                            Session.excelParentGuid = Session.GUID;
                    }

                }

                dtTableToProcess = table;
                //Convert the inital table 
                for (int i = 0; i < dtTableToProcess.Columns.Count; i++)
                {
                    // Row 0 repeats the header names, so its cells give the texts to match;
                    // newlines become spaces first.
                    string value = dtTableToProcess.Rows[0][i].ToString();
                    string propertyName = String.Empty;
                    if (value.Contains("\n"))
                        value = value.Replace("\n", " ");
                    string propertyValue = string.Empty;
                    DataRow[] dataRow = dtTableProperties.Select("name='" + value.Replace("'", "''") + "'");
                    if (dataRow.Length != 0)
                    {
                        if (String.IsNullOrEmpty(styleId))
                        {
                            styleId = dataRow[0]["elementType"].ToString();
                        }

                        propertyValue = Session.GetPropertyTempIdById(dataRow[0]["elementProperty"].ToString());
                        if (!string.IsNullOrEmpty(propertyValue))
                        {
                            // Mapped columns take the property id as their name; unmapped columns
                            // keep their header text and are removed at the end.
                            dtTableToProcess.Columns[i].ColumnName = propertyValue;
                        }
                    }
                }

                for (int i = dtTableToProcess.Columns.Count - 1; i > -1; i--)
                {
                    string ColumnName = dtTableToProcess.Columns[i].ColumnName;
                    if (ColumnName.StartsWith("COLUMN_") && ColumnName.EndsWith("_"))
                    {
                        dtTableToProcess.Columns.RemoveAt(i);
                    }
                }

                // The header row is removed, leaving only data rows.
                dtTableToProcess.Rows.RemoveAt(0);

                // A sheet with no columns left gives no elements.
                if (dtTableToProcess.Columns.Count == 0)
                {
                    return new DataTable();
                }

                // The sheet's type column becomes EAElementType. Attribute, Method, Operation and
                // TestScript rows without a Classifier value, and MethodParameter rows without a
                // MethodName value, are deleted.
                if (Session.IsExcelCOntainElementType)
                {
                    if (Session.ElementTypeColumnName != "")
                    {
                        foreach (DataColumn col1 in dtTableToProcess.Columns)
                        {
                            if (col1.ColumnName.Trim() == Session.ElementTypeColumnName)
                            {
                                col1.ColumnName = "EAElementType";
                                dtTableToProcess.AcceptChanges();
                            }
                        }
                    }


                    DataRow[] dr1 = dtTableToProcess.Select("EAElementType ='Attribute' or EAElementType ='Method' or EAElementType ='Operation' or EAElementType = 'TestScript'");
                    foreach (DataRow dr2 in dr1)
                    {
                        string className = "";
                        if (dtTableToProcess.Columns.Contains(Session.GetPropertyTempIdById("Classifier")))
                            className = dr2[Session.GetPropertyTempIdById("Classifier")].ToString();
                        if (className == "")
                            dr2.Delete();
                    }

                    DataRow[] dr3 = dtTableToProcess.Select("EAElementType ='MethodParameter'");
                    foreach (DataRow dr2 in dr3)
                    {
                        string methodName = "";
                        if (dtTableToProcess.Columns.Contains(Session.GetPropertyTempIdById("MethodName")))
                            methodName = dr2[Session.GetPropertyTempIdById("MethodName")].ToString();
                        if (methodName == "")
                            dr2.Delete();
                    }

                    dtTableToProcess.AcceptChanges();
                }
                else
                {
                    // Without a type column, every row takes the element type of the first mapped
                    // header.
                    dtTableToProcess.Columns.Add("EAElementType");
                    for (int j = 0; j < dtTableToProcess.Rows.Count; j++)
                    {
                        dtTableToProcess.Rows[j]["EAElementType"] = styleId;
                    }
                }


                // supports connectors.
                if (!Session.isProfileCreation && Session.isContainconnectors == true)
                {
                    // Connector definitions are built per mapping with full connector settings, in
                    // the same way as GetWordConnectorDefinition, but from the property-named
                    // sheet columns.
                    DataRow[] dtr = dtTableProperties.Select("connectorDirection  <> '' and connectorType <> '' and TargetColumnType <> '' ");
                    List<string> tableColumnnames = new List<string>();

                    foreach (DataRow dr in dtr)
                    {
                        DataTable dtPropConTempColumnNames = new DataTable();
                        DataTable dtTemp = new DataTable();
                        tableColumnnames = new List<string>();
                        string direction = "";
                        string _type = "";
                        string _targettype = "";
                        string name = dr["name"].ToString();
                        string _stereotype = "";
                        string conntagvalue = "";
                        string connectorDelimiter = ",";
                        bool ischecktableProperty = false;
                        connectorDelimiter = dr["connectorDelimiter"].ToString();
                        direction = dr["connectorDirection"].ToString();
                        _type = dr["connectorType"].ToString();
                        _targettype = dr["TargetColumnType"].ToString();
                        if (_targettype == "Guid")
                        {
                            _targettype = "Name";
                            ischecktableProperty = true;
                        }

                        _stereotype = dr["ConnectorStereotype"].ToString();
                        // The mapping's tag list is read only when some mapping row has a
                        // non-empty connectorTagValue.
                        DataRow[] drTagValue = dtTableProperties.Select("connectorTagValue  <> ''");
                        if (drTagValue.Length != 0)
                            conntagvalue = dr["connectorTagValue"].ToString();

                        // Each mapping works on its own copy, so the element rows are not changed.
                        dtTemp = dtTableToProcess.Copy();
                        dtTemp.AcceptChanges();
                        string[] linkCategory = conntagvalue.Split(',');


                        // Attribute, Method and Operation rows are left out of connector building.
                        DataRow[] dtnoc = dtTemp.Select("EAElementType ='Attribute' or EAElementType ='Method' or EAElementType = 'Operation'");
                        foreach (DataRow dr1 in dtnoc)
                        {
                            dr1.Delete();
                        }
                        dtTemp.AcceptChanges();


                        // Every column except the mapping's own is first marked for removal; tag
                        // source columns, Name and, for Alias targets, Alias are then spared.
                        foreach (DataColumn dc in dtTemp.Columns)
                        {
                            if (name != dc.ColumnName)
                                tableColumnnames.Add(dc.ColumnName);
                        }

                        foreach (string s in linkCategory)
                        {
                            string[] col = s.Split(':');
                            tableColumnnames.Remove(col[0].ToString());
                        }

                        tableColumnnames.Remove(Session.GetPropertyTempIdById("Name"));



                        if (_targettype == "Alias")
                        {
                            if (tableColumnnames.Contains(Session.GetPropertyTempIdById("Alias")))
                                tableColumnnames.Remove(Session.GetPropertyTempIdById("Alias"));

                            if (dtTemp.Columns.Contains(Session.GetPropertyTempIdById("Alias")))
                                dtTemp.Columns[Session.GetPropertyTempIdById("Alias")].ColumnName = "Alias";
                        }
                        foreach (string s in tableColumnnames)
                            dtTemp.Columns.Remove(s);

                        if (dtTemp.Columns.Contains(Session.GetPropertyTempIdById("Name")))
                            dtTemp.Columns[Session.GetPropertyTempIdById("Name")].ColumnName = "Name";


                        // A mapping whose column the sheet lacks builds no rows.
                        if (dtTemp.Columns.Contains(name))
                        {
                            dtTemp.Columns[name].ColumnName = "Link";


                            dtPropConTempColumnNames = dtTemp.Copy();
                            List<string> newlyAddedColumns = new List<string>();

                            // Unlike the Word version, Name, Alias and Link are always kept.
                            if (!newlyAddedColumns.Contains("Name"))
                                newlyAddedColumns.Add("Name");

                            if (!newlyAddedColumns.Contains("Alias"))
                                newlyAddedColumns.Add("Alias");

                            if (!newlyAddedColumns.Contains("Link"))
                                newlyAddedColumns.Add("Link");

                            if (!dtPropConTempColumnNames.Columns.Contains("Direction"))
                            {
                                dtPropConTempColumnNames.Columns.Add("Direction");
                                newlyAddedColumns.Add("Direction");
                            }

                            if (!dtPropConTempColumnNames.Columns.Contains("ConnectorType"))
                            {
                                dtPropConTempColumnNames.Columns.Add("ConnectorType");
                                newlyAddedColumns.Add("ConnectorType");
                            }

                            if (!dtPropConTempColumnNames.Columns.Contains("LinkType"))
                            {
                                dtPropConTempColumnNames.Columns.Add("LinkType");
                                newlyAddedColumns.Add("LinkType");
                            }

                            if (!dtPropConTempColumnNames.Columns.Contains("ConnectorStereotype"))
                            {
                                dtPropConTempColumnNames.Columns.Add("ConnectorStereotype");
                                newlyAddedColumns.Add("ConnectorStereotype");
                            }

                            if (!dtPropConTempColumnNames.Columns.Contains("Connector Tag Value"))
                            {
                                dtPropConTempColumnNames.Columns.Add("Connector Tag Value");
                                newlyAddedColumns.Add("Connector Tag Value");
                            }

                            if (!dtPropConTempColumnNames.Columns.Contains("ConnectorDelimiter"))
                            {
                                dtPropConTempColumnNames.Columns.Add("ConnectorDelimiter");
                                newlyAddedColumns.Add("ConnectorDelimiter");
                            }

                            // Empty setting cells take the mapping's values, and "Guid" overrides
                            // LinkType when the target type was Guid.
                            foreach (DataRow newRow in dtPropConTempColumnNames.Rows)
                            {
                                if (newRow["Direction"].ToString() == "")
                                    newRow["Direction"] = direction;
                                if (newRow["ConnectorType"].ToString() == "")
                                    newRow["ConnectorType"] = _type;
                                if (newRow["LinkType"].ToString() == "")
                                    newRow["LinkType"] = _targettype;
                                if (ischecktableProperty)
                                    newRow["LinkType"] = "Guid";
                                if (newRow["ConnectorStereotype"].ToString() == "")
                                    newRow["ConnectorStereotype"] = _stereotype;


                                // Tag values are built from each row's own cells, as "tag:value"
                                // entries joined with commas.
                                if (newRow["Connector Tag Value"].ToString() == "")
                                {
                                    string[] conntadValueColumns = new string[linkCategory.Length];
                                    int ind = 0;
                                    foreach (string s in linkCategory)
                                    {
                                        if (s != null && s != "")
                                        {
                                            string[] connsubSplitValues = s.Split(':');
                                            if (dtPropConTempColumnNames.Columns.Contains(connsubSplitValues[0]))
                                            {
                                                if (connsubSplitValues[1].ToString() != "")
                                                {
                                                    conntadValueColumns[ind] = connsubSplitValues[1].ToString() + ":" + newRow[connsubSplitValues[0]].ToString();
                                                    ind++;
                                                }
                                            }
                                        }
                                    }

                                    conntadValueColumns = conntadValueColumns.Where(s => !string.IsNullOrEmpty(s)).ToArray();

                                    newRow["Connector Tag Value"] = string.Join(",", conntadValueColumns);
                                }

                                if (newRow["ConnectorDelimiter"].ToString() == "")
                                    newRow["ConnectorDelimiter"] = connectorDelimiter;
                            }

                            // Columns not listed as kept, including the tag source columns, are
                            // removed once tag values are built.
                            for (int i = dtPropConTempColumnNames.Columns.Count - 1; i > -1; i--)
                            {
                                string columnName = dtPropConTempColumnNames.Columns[i].ColumnName;
                                if (!newlyAddedColumns.Contains(columnName))
                                {
                                    dtPropConTempColumnNames.Columns.RemoveAt(i);
                                    dtPropConTempColumnNames.AcceptChanges();
                                }
                            }

                            dtPropConTempColumnNames.AcceptChanges();
                        }

                        // Rows with an empty Link, or an empty Alias or Name for their link type,
                        // are marked deleted and removed by the AcceptChanges that follows.
                        foreach (DataRow blmRow in dtPropConTempColumnNames.Rows)
                        {
                            if (blmRow["Link"].ToString() == "")
                                blmRow.Delete();
                            else
                                if (blmRow["LinkType"].ToString() == "Alias" && dtPropConTempColumnNames.Columns.Contains("Alias") && blmRow["Alias"].ToString() == "")
                                blmRow.Delete();
                            else if (dtPropConTempColumnNames.Columns.Contains("Name") && _targettype == "Name" && blmRow["Name"].ToString() == "")
                                blmRow.Delete();
                            else if (!dtPropConTempColumnNames.Columns.Contains("Name"))
                                dtPropConTempColumnNames = new DataTable();

                        }

                        if (dtPropConTempColumnNames.Columns.Contains("Alias"))
                            dtPropConTempColumnNames.Columns.Remove("Alias");

                        dtPropConTempColumnNames.AcceptChanges();

                        // A rule whose column the sheet does not have gives no connector table.
                        if (!dtPropConTempColumnNames.Columns.Contains("Name"))
                            continue;

                        // re arranging columns
                        dtPropConTempColumnNames.Columns["Name"].SetOrdinal(0);
                        dtPropConTempColumnNames.Columns["Link"].SetOrdinal(1);

                        // The rows are appended to the session definitions by column position, or
                        // replace them when there are none yet.
                        if (Session.dtconnectorDefnition == null || Session.dtconnectorDefnition.Rows.Count == 0)
                            Session.dtconnectorDefnition = dtPropConTempColumnNames;
                        else
                        {
                            int cnt = Session.dtconnectorDefnition.Rows.Count;
                            for (int i = 0; i < dtPropConTempColumnNames.Rows.Count; i++)
                            {
                                Session.dtconnectorDefnition.Rows.Add("");
                                for (int j = 0; j < dtPropConTempColumnNames.Columns.Count; j++)
                                {
                                    Session.dtconnectorDefnition.Rows[cnt][j] = dtPropConTempColumnNames.Rows[i][j].ToString().TrimStart(new char[] { ' ', '\n' }).TrimEnd(new char[] { ' ', '\n' });
                                }
                                cnt++;
                            }
                        }
                    }
                }

                //remove unwanted columns in TableProperty
                for (int i = dtTableToProcess.Columns.Count - 1; i > -1; i--)
                {
                    string columnName = dtTableToProcess.Columns[i].ColumnName;
                    if (!columnName.StartsWith("PROPERTY_") && !columnName.Contains("EAElementType"))
                    {
                        dtTableToProcess.Columns.RemoveAt(i);
                    }
                }
            }
            catch (Exception e)
            {
                ErrorLogs.LogException(e);
            }
            return dtTableToProcess;
        }



        /// <summary>
        /// Connector-sheet counterpart of GetDataTableFromExcelXmlTable. It does the same GUID
        /// lookup, header mapping and cleanup, but keeps the type in EAConnectorType and takes
        /// connector definitions directly from the Source, Target and ConnectorType columns rather
        /// than from tag mappings.
        /// </summary>
        private static DataTable GetDataTableFromExcelConnectorXmlTable(DataTable dtTableProperties, DataTable table, string EDTableStructId)
        {
            DataTable dtTableToProcess = new DataTable();
            DataTable ConnectorDefnition = new DataTable();
            string styleId = String.Empty;

            // These removals change the caller's table and run before the try block.
            table.Columns.Remove("DocumentElementParentId");
            table.Columns.Remove("EAConnectorType");
            try
            {
                // GUID details are taken from ExcelGuids exactly as in the element helper.
                if (dtTableProperties.Rows.Count > 0 && table.Rows.Count > 0)
                {
                    DataRow drParentGuid = dtTableProperties.Select("elementProperty='GUID'").FirstOrDefault();
                    if (drParentGuid != null)
                    {
                        string parentGuid = drParentGuid["name"].ToString();
                        foreach (string s in ExcelGuids)
                        {
                            string[] code = s.Split('*');
                            if (code[0] == parentGuid)
                            {
                                if (code.Length == 3)
                                    Session.excelParentGuid = code[2].ToString();

                                Session.AvailableGuidCol = Convert.ToInt32(code[1]) + 1;
                                break;
                            }
                        }
                        if (Session.excelParentGuid == "" && !InternalGUID)
                            Session.excelParentGuid = Session.GUID;
                    }
                }

                // Headers are in row 0; mapped columns are renamed to property ids, and the first
                // mapped header gives the default connector type.
                dtTableToProcess = table;
                //Convert the inital table 
                for (int i = 0; i < dtTableToProcess.Columns.Count; i++)
                {
                    string value = dtTableToProcess.Rows[0][i].ToString();
                    string propertyName = String.Empty;
                    if (value.Contains("\n"))
                        value = value.Replace("\n", " ");
                    string propertyValue = string.Empty;
                    DataRow[] dataRow = dtTableProperties.Select("name='" + value.Replace("'", "''") + "'");
                    if (dataRow.Length != 0)
                    {
                        if (String.IsNullOrEmpty(styleId))
                        {
                            styleId = dataRow[0]["elementType"].ToString();
                        }

                        propertyValue = Session.GetPropertyTempIdById(dataRow[0]["elementProperty"].ToString());
                        if (!string.IsNullOrEmpty(propertyValue))
                        {
                            dtTableToProcess.Columns[i].ColumnName = propertyValue;
                        }
                    }
                }

                for (int i = dtTableToProcess.Columns.Count - 1; i > -1; i--)
                {
                    string ColumnName = dtTableToProcess.Columns[i].ColumnName;
                    if (ColumnName.StartsWith("COLUMN_") && ColumnName.EndsWith("_"))
                    {
                        dtTableToProcess.Columns.RemoveAt(i);
                    }
                }

                dtTableToProcess.Rows.RemoveAt(0);

                if (dtTableToProcess.Columns.Count == 0)
                {
                    return new DataTable();
                }

                // A type column named in the profile is renamed EAConnectorType; otherwise every
                // row takes the default type from the first mapped header.
                if (Session.IsExcelCOntainElementType)
                {
                    if (Session.ElementTypeColumnName != "")
                    {
                        foreach (DataColumn col1 in dtTableToProcess.Columns)
                        {
                            if (col1.ColumnName.Trim() == Session.ElementTypeColumnName)
                            {
                                col1.ColumnName = "EAConnectorType";
                                dtTableToProcess.AcceptChanges();
                            }
                        }
                    }
                    dtTableToProcess.AcceptChanges();
                }
                else
                {
                    dtTableToProcess.Columns.Add("EAConnectorType");
                    for (int j = 0; j < dtTableToProcess.Rows.Count; j++)
                    {
                        dtTableToProcess.Rows[j]["EAConnectorType"] = styleId;
                    }
                }

                // supports connectors.
                if (!Session.isProfileCreation)
                {
                    // The connector definitions come from a copy, so the rows returned to the
                    // caller keep their property columns.
                    DataTable dtTemp = new DataTable();

                    dtTemp = dtTableToProcess.Copy();
                    DataColumn direction = new DataColumn();
                    direction.DefaultValue = "Source to Desti";
                    direction.ColumnName = "Direction";
                    // A DataColumn with a DefaultValue fills the existing rows, so every copied
                    // row gets the direction "Source to Desti".
                    dtTemp.Columns.Add(direction);
                    List<string> tableColumnnames = new List<string>();
                    // Rows with neither a source nor a target identifier are dropped from the
                    // connector copy, when the sheet has those columns. The column names are
                    // bracketed because property names can contain spaces.
                    DataRow[] dr2a = !dtTemp.Columns.Contains(Session.GetPropertyTempIdById("SourceGUID")) || !dtTemp.Columns.Contains(Session.GetPropertyTempIdById("TargetGUID")) ? new DataRow[0]
                        : dtTemp.Select("[" + Session.GetPropertyTempIdById("SourceGUID") + "] = '' and [" + Session.GetPropertyTempIdById("TargetGUID") + "] = ''"); // rows without source and target GUID

                    // Rows are removed one at a time, and each removal is committed right away.
                    foreach (DataRow dr1 in dr2a)
                    {
                        dtTemp.Rows.Remove(dr1);
                        dtTemp.AcceptChanges();
                    }
                    // The Source column becomes Name, Target becomes Link and the connector type
                    // column becomes ConnectorType; all other columns except Direction are removed
                    // below.
                    if (dtTemp.Columns.Contains(Session.GetPropertyTempIdById("Source")))
                        dtTemp.Columns[Session.GetPropertyTempIdById("Source")].ColumnName = "Name";
                    if (dtTemp.Columns.Contains(Session.GetPropertyTempIdById("Target")))
                        dtTemp.Columns[Session.GetPropertyTempIdById("Target")].ColumnName = "Link";
                    if (dtTemp.Columns.Contains(Session.GetPropertyTempIdById("ConnectorType")))
                        dtTemp.Columns[Session.GetPropertyTempIdById("ConnectorType")].ColumnName = "ConnectorType";

                    for (int i = dtTemp.Columns.Count - 1; i >= 0; i--)
                    {
                        string columnName = dtTemp.Columns[i].ColumnName.ToString();
                        if (columnName != "Name" && columnName != "Link" && columnName != "ConnectorType" && columnName != "Direction")
                            dtTemp.Columns.Remove(dtTemp.Columns[i].ColumnName);



                    }
                    // A sheet without a type column gets "Association" for every row through the
                    // column default.
                    if (!dtTemp.Columns.Contains("ConnectorType"))
                    {
                        DataColumn connectorType = new DataColumn();
                        connectorType.DefaultValue = "Association";
                        connectorType.ColumnName = "ConnectorType";
                        dtTemp.Columns.Add(connectorType);
                    }

                    // The rows are appended by column position, or replace the session definitions
                    // when there are none yet.
                    if (Session.dtconnectorDefnition == null || Session.dtconnectorDefnition.Rows.Count == 0)
                        Session.dtconnectorDefnition = dtTemp;
                    else
                    {
                        int cnt = Session.dtconnectorDefnition.Rows.Count;
                        for (int i = 0; i < dtTemp.Rows.Count; i++)
                        {
                            Session.dtconnectorDefnition.Rows.Add("");
                            for (int j = 0; j < dtTemp.Columns.Count; j++)
                            {
                                Session.dtconnectorDefnition.Rows[cnt][j] = dtTemp.Rows[i][j].ToString().TrimStart(new char[] { ' ', '\n' }).TrimEnd(new char[] { ' ', '\n' });
                            }
                            cnt++;
                        }
                    }
                }

                //remove unwanted columns in TableProperty
                for (int i = dtTableToProcess.Columns.Count - 1; i > -1; i--)
                {
                    // Only columns whose names start with "PROPERTY_" and EAConnectorType are kept
                    // in the returned table.
                    string columnName = dtTableToProcess.Columns[i].ColumnName;
                    if (!columnName.StartsWith("PROPERTY_") && !columnName.Contains("EAConnectorType"))
                    {
                        dtTableToProcess.Columns.RemoveAt(i);
                    }
                }
            }
            catch (Exception e)
            {
                ErrorLogs.LogException(e);
            }
            return dtTableToProcess;
        }

        static readonly Regex _columnNameRegex = new Regex("[A-Za-z]+", RegexOptions.Compiled);

        /// <summary>
        /// Holds "label*index" or "label*index*code" entries written by ExcelDocumentToDataTable
        /// when sync is on, and read by the two sheet conversion helpers. It is static, so one list
        /// is shared by all callers and is replaced at each sheet read.
        /// </summary>
        public static List<string> ExcelGuids = new List<string>();
        /// <summary>
        /// Set when the profile maps no GUID column and one is added during processing; it stops
        /// the sheet helpers from using Session.GUID and is cleared at each sheet read.
        /// </summary>
        public static bool InternalGUID = false;
    }
}
