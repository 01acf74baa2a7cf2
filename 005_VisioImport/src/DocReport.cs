/*
 * Collects the converted shapes of each imported Visio page and groups them by the pair of Visio
 * shape type and EA type, then writes those groups as an HTML report. AddEntry always writes into
 * the drawing most recently added and indexes the drawing array directly, so AddDrawing must come
 * first. Each group keeps its shape names as lines of HTML text. WriteHTMLReport renders each
 * drawing as a heading, each group as a subheading and its lines in a two-column table, with
 * m_FileName shown in the header.
 */
using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Office.Interop.Visio;

namespace VisioImport
{
    class DocReport
    {
        public string m_FileName;
        private class Category
        {
            public string VisioType;
            public string EAType;
            public string[] Lines;
        }
        /// <summary>
        /// Compared with the highest used index, so a drawing can fill indices 0 to 1000, which is
        /// 1001 categories, before any further new category is dropped.
        /// </summary>
        private const int MAX_CATEGORIES = 1000;

        public enum ReportEntryType
        {
            rtElement = 0,
            rtConnector = 1,
            rtFailure = 2
        };

        private class Drawing
        {
            public string Name;
            public Category[] m_Categories;
            /// <summary>
            /// Index of the last category, kept one below the length of m_Categories; -1 means the
            /// drawing has no categories yet.
            /// </summary>
            public int m_LastUsedCategory;

            public Drawing()
            {
                // Array.Resize on a null reference allocates a new array, so m_Categories starts
                // with length 0 instead of null.
                Array.Resize(ref m_Categories, 0);
            }
        }

        private Drawing[] m_Drawings;
        private int m_iCurrentDrawing;
        private StreamWriter m_hHTMLFile;

        public DocReport()
        {
            m_Drawings = new Drawing[0];
        }

        public void AddDrawing(string DrawingName)
        {
            // The old length becomes the new index: with 2 drawings, the third goes to index 2 and
            // the array grows to 3.
            m_iCurrentDrawing = m_Drawings.Length;
            Array.Resize(ref m_Drawings, m_iCurrentDrawing + 1);
            m_Drawings[m_iCurrentDrawing] = new Drawing();
            m_Drawings[m_iCurrentDrawing].Name = DrawingName;
            m_Drawings[m_iCurrentDrawing].m_LastUsedCategory = -1;
        }

        public void AddEntry(Shape shape, string EAType, string VisioName, ReportEntryType EntryType, string FailureText)
        {
            // A null shape is ignored; EAType and VisioName must not be null, since both are
            // trimmed.
            if (shape == null) return;

            // find existing category for Visio Type and EA Type
            string VisioType = GlobalUtils.GetVisioShapeType(shape);

            if (VisioType == "") {
                VisioType = "Generic Shape";
            }
            if (EAType.Trim() == "") {
                // These placeholders carry HTML markup because the report writes all text without
                // escaping.
                EAType = "<i>No Type</i>";
            }
            if (VisioName.Trim() == "") {
                VisioName = "<i>No name</i>";
            }

            var iCategory = -1;
            // Linear search: a category matches only when both types are equal, so one Visio type
            // mapped to two EA types makes two categories.
            for (var i = 0; i <= m_Drawings[m_iCurrentDrawing].m_LastUsedCategory; i++) {
                if (m_Drawings[m_iCurrentDrawing].m_Categories[i].VisioType == VisioType &&
                m_Drawings[m_iCurrentDrawing].m_Categories[i].EAType == EAType) {
                    iCategory = i;
                    break;
                }
            }

            // if one not found, create new category.
            if (iCategory == -1) {
                // At the limit the entry is dropped without notice.
                if (m_Drawings[m_iCurrentDrawing].m_LastUsedCategory == MAX_CATEGORIES) {
                    return;
                }
                m_Drawings[m_iCurrentDrawing].m_LastUsedCategory++; ;
                iCategory = m_Drawings[m_iCurrentDrawing].m_LastUsedCategory;
                Array.Resize(ref m_Drawings[m_iCurrentDrawing].m_Categories, m_Drawings[m_iCurrentDrawing].m_LastUsedCategory + 1);
                m_Drawings[m_iCurrentDrawing].m_Categories[iCategory] = new Category();
                m_Drawings[m_iCurrentDrawing].m_Categories[iCategory].VisioType = VisioType;
                m_Drawings[m_iCurrentDrawing].m_Categories[iCategory].EAType = EAType;
            }

            var nItems = 0;
            try {
                // Lines is null in a new category, so it counts as zero items; each entry then
                // grows the array by one.
                if (m_Drawings[m_iCurrentDrawing].m_Categories[iCategory].Lines != null) nItems = m_Drawings[m_iCurrentDrawing].m_Categories[iCategory].Lines.Length;
                Array.Resize(ref m_Drawings[m_iCurrentDrawing].m_Categories[iCategory].Lines, nItems + 1);
                // Failure lines read "name: No conversion." or, when a reason is given, "name: No
                // conversion (reason)"; elements and connectors list just the name.
                if (EntryType == ReportEntryType.rtFailure) {
                    if (FailureText == "") {
                        m_Drawings[m_iCurrentDrawing].m_Categories[iCategory].Lines[nItems] = NormaliseName(VisioName) + ": No conversion.";
                    }
                    else {
                        m_Drawings[m_iCurrentDrawing].m_Categories[iCategory].Lines[nItems] = NormaliseName(VisioName) + ": No conversion (" + FailureText + ")";
                    }
                }
                else {
                    m_Drawings[m_iCurrentDrawing].m_Categories[iCategory].Lines[nItems] = NormaliseName(VisioName);
                }
            }
            catch (Exception ex) {
                // Errors go only to debug output; the entry is lost and the caller continues.
                Debug.Print(ex.Message);
            }

            switch (EntryType) {
                case ReportEntryType.rtElement:
                    {
                        break;
                    }
                case ReportEntryType.rtConnector:
                    {
                        break;
                    }
                case ReportEntryType.rtFailure:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Report only head
        /// </summary>
        private string NormaliseName(string n)
        {
            string tmp;
            // Names longer than 100 characters keep their first 100 plus "...", 103 characters in
            // all; leading tabs are then removed, so "\t\tStart" becomes "Start".
            if (n.Length > 100) {
                n.Trim();
                tmp = n.Substring(0, 100) + "...";
            }
            else {
                tmp = n;
            }

            while (tmp.Length > 0 && tmp.Substring(0, 1) == "\t") {
                tmp = tmp.Substring(1);
            }

            return tmp;
        }

        private void HWrite(String sLine)
        {
            m_hHTMLFile.WriteLine(sLine);
        }

        public void WriteHTMLReport(string FilePath)
        {
            try {
                // A writer left open by an earlier failed report is closed before the file is
                // created again or overwritten.
                if (m_hHTMLFile != null) m_hHTMLFile.Close();
                m_hHTMLFile = new StreamWriter(FilePath);

                HWrite("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\"\r\n" +
                  "  \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">");
                HWrite("<html xmlns=\"http://www.w3.org/1999/xhtml\" >");
                HWrite("<head>");
                HWrite("<title>Import Report</title>");
                HWrite("<style type=\"text/css\"><!--");
                HWrite("body { font-family: Arial; }");
                HWrite("H2 { border-top: black thin solid; }");
                HWrite("-->  </style>");
                HWrite("</head>");
                HWrite("<body>");
                HWrite("<h1>Visio to EA Import Report</h1>");
                HWrite("<p>Date: </p>");
                HWrite("<p>File: " + m_FileName + "</p>");
                HWrite("<p><em>This report represents the import of the file: " + m_FileName + "<br />");
                HWrite("The report is divided into major headings representing individual Visio pages.  " +
                    "Within that, there are headings representing types of Visio shapes and how they have been translated to EA objects.<br />");
                HWrite("eg. Process >> Action implies that one or more Visio Process shapes have been translated to EA Action objects.<br />");
                HWrite("Under the translation headings appear the text that appears in the Visio shapes (sometimes shortened)</em></p>");

                // Drawings and categories appear in the order they were first added.
                for (var iDrawing = 0; iDrawing < m_Drawings.Length; iDrawing++) {
                    HWrite("<h2>" + m_Drawings[iDrawing].Name + "</h2>");
                    for (var iCategory = 0; iCategory <= m_Drawings[iDrawing].m_LastUsedCategory; iCategory++) {
                        HWrite("<h3>" + m_Drawings[iDrawing].m_Categories[iCategory].VisioType + " >> " + m_Drawings[iDrawing].m_Categories[iCategory].EAType + "</h3>");
                        var nLines = m_Drawings[iDrawing].m_Categories[iCategory].Lines.Length;
                        if (nLines > 0) {
                            HWrite("<table border=\"0\" width=\"100%\">");
                            int nCols = 0;
                            for (var iLine = 0; iLine < nLines; iLine++) {
                                if (nCols == 0) {
                                    HWrite("<tr><td width=\"4%\">");
                                }
                                HWrite("<td width=\"32%\" align=\"left\" valign=\"top\">" + m_Drawings[iDrawing].m_Categories[iCategory].Lines[iLine] + "</td>");
                                if (nCols == 1) {
                                    HWrite("</tr>");
                                    nCols = 0;
                                }
                                else
                                    nCols++;
                            }
                            if (nCols != 0) {
                                for (var iLine = nCols; iLine < 1; iLine++) {
                                    HWrite("<td></td>");
                                }
                            }
                            HWrite("</tr>");
                        }
                        HWrite("</table>");
                    }
                }
                HWrite("<hr />");
                HWrite("</body>");
                HWrite("</html>");

                m_hHTMLFile.Close();
            }
            catch (Exception ex) {
                // Errors go only to debug output, and the writer may stay open until the next call
                // closes it.
                Debug.Print(ex.Message);
            }
        }
    }
}
