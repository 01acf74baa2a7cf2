/*
 * Exports the chosen package's elements into existing sheets of an Excel workbook. btnExport_Click
 * gathers the elements through ElementsToExport and builds one DataTable per target sheet, keyed
 * by sheet name. It fills the main table one element row at a time, while each included part
 * (attributes, operations, tests, rules) adds its own rows, and then builds the connector and
 * glossary tables from what was gathered. WriteSheets then opens the workbook and replaces each
 * named sheet's rows with its table. CreateWorkbook and ColumnLetters are standalone helpers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace EAWordImporter
{
    /// <summary>
    /// The export: the elements of the selected package (and of its packages below) that the
    /// choices keep, one row each on the main sheet, with their attributes, operations, tests and
    /// rules on the main sheet or on their own sheets, the properties of their connectors and the
    /// glossary, written into the chosen workbook's sheets with OpenXml.
    /// </summary>
    public partial class ExportEAtoExcelFormNew : Form
    {
        private void btnExport_Click(object sender, EventArgs e)
        {
            try
            {
                // The checks run in order, and each one stops the export before any element is
                // read. When isFileOpen returns true, the export ends here.
                if (FileNameTextBox.Text == "")
                {
                    MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_SELECT_EXCEL_DOCUMENT"), Session.ProductName);
                    return;
                }
                if (isFileOpen())
                    return;
                string mainSheet = SheetOf(ddlSheetName);
                if (mainSheet == "")
                {
                    MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_SELECT_SHEET"), Session.ProductName);
                    return;
                }
                // The wait cursor is reset on every exit below: a cancelled stereotype prompt (a
                // null list), success, and the catch block.
                Cursor.Current = Cursors.WaitCursor;
                List<EA.Element> elements = ElementsToExport();
                if (elements == null)
                {
                    Cursor.Current = Cursors.Default;
                    return;
                }
                // Each sheet name maps to one table. A later assignment to a name already present
                // replaces the earlier table, so only the last table set for a sheet is written.
                Dictionary<string, DataTable> sheets = new Dictionary<string, DataTable>();
                DataTable main = sheets[mainSheet] = NewTable(MainColumns());

                // A part on its own sheet gets all its rows there; a part in the main sheet gets,
                // per element, its values joined in columns named after the part.
                var parts = new List<(DataTable table, Action<EA.Element> fill, string prefix, bool inMain, string sheet)>();
                if (IncludeAttributeChkBox.Checked)
                {
                    DataTable attributes = NewTable(Checked(attributeColumnListchkBox));
                    parts.Add((attributes, element => exportAttributes(element, attributes), "Attribute ", chkExportAttributesInMainSheet.Checked, SheetOf(ddlAttributeSelectedSheet)));
                }
                // The operation and test fields are reset to fresh tables here, and the part keeps
                // those same tables. Their rows are read back after each call of exportOperation
                // or exportTestCases, which take only the element.
                if (IncludeOperationChkBox.Checked)
                    parts.Add((dtExcelClassOperationProperty = NewTable(Checked(operationColumnListchkBox)), (Action<EA.Element>)exportOperation, "Operation ", chkExportOperationInMainSheet.Checked, SheetOf(ddlOperationSelectedSheet)));
                if (IncludeTestScriptChkBox.Checked)
                    parts.Add((dtExcelClassTestCaseProperty = NewTable(Checked(testCaseColumnListCheckBox)), (Action<EA.Element>)exportTestCases, "Test ", chkExportTestCaseInMainSheet.Checked, SheetOf(ddltestCaseSelectedSheet)));
                if (IncldUsCsChkBox.Checked)
                {
                    // UsCsTreeViewToList runs before the rule columns are built, because
                    // RuleProperties keeps only nodes whose names are in ScnroCnstrtLst. Rule
                    // columns are named "<kind> <property>" and the part's prefix is empty, so the
                    // same names appear on the main sheet.
                    UsCsTreeViewToList();
                    DataTable rules = NewTable(new[] { "ELEMENT NAME" }.Concat(RuleProperties().Select(p => p.Parent.Text + " " + p.Text)));
                    parts.Add((rules, element => exportRules(element, rules), "", UsCsManiShtChkBox.Checked, SheetOf(UsCsShtCmbBox)));
                }
                foreach (var part in parts)
                {
                    // A part that is kept out of the main sheet and has no sheet chosen still
                    // fills its table, but that table is never written.
                    if (part.inMain)
                        foreach (DataColumn column in InMainSheet(part.table))
                            main.Columns.Add(part.prefix + column.ColumnName);
                    else if (part.sheet != "")
                        sheets[part.sheet] = part.table;
                }

                // Each connector ID is kept once, in the order first met, so a connector between
                // two exported elements gives a single row on the connector sheet.
                List<int> connectors = new List<int>();
                foreach (EA.Element element in elements)
                {
                    DataRow row = main.NewRow();
                    // The column prefix picks the reader: "tag_" columns read a tagged value,
                    // "Link :" columns go to dumpConnectors, and any other name is read as an
                    // element property.
                    foreach (string column in MainColumns())
                        row[column] = column.StartsWith("tag_") ? CommonUtilities.taggedValue(column, element)
                            : column.StartsWith("Link :") ? dumpConnectors(element, column)
                            : CommonUtilities.elementProperties(column, element);
                    foreach (var part in parts)
                    {
                        // The rows this call adds are those from index first onward. Example: an
                        // element with attributes "x" and "y" adds two rows, and its main-sheet
                        // cell "Attribute Name" becomes "x\ny"; an element with no attributes gets
                        // an empty string. Part tables keep growing across elements even when they
                        // are only joined into the main sheet.
                        int first = part.table.Rows.Count;
                        part.fill(element);
                        if (!part.inMain) continue;
                        foreach (DataColumn column in InMainSheet(part.table))
                            row[part.prefix + column.ColumnName] = string.Join("\n", part.table.Rows.Cast<DataRow>().Skip(first).Select(r => r[column].ToString()));
                    }
                    main.Rows.Add(row);
                    foreach (EA.Connector connector in element.Connectors)
                        if (!connectors.Contains(connector.ConnectorID))
                            connectors.Add(connector.ConnectorID);
                }
                // These tables are built after the loop, so they cover all gathered connectors and
                // the whole glossary rather than one element. An empty sheet choice skips each of
                // them.
                string connectorSheet = SheetOf(ddlConnectorPropertiesSelectedSheet);
                if (IncludeConnectorPropertiesChkBox.Checked && connectorSheet != "")
                    sheets[connectorSheet] = ConnectorTable(connectors);
                string glossarySheet = SheetOf(ddlGlossarySelectedSheet);
                if (IncludeGlossaryChkBox.Checked && glossarySheet != "")
                    sheets[glossarySheet] = GlossaryTable();

                // Every table is complete before WriteSheets opens the workbook for writing.
                WriteSheets(FileNameTextBox.Text, sheets, chkGenerateHeaders.Checked);
                ErrorLogs.ImportLog(Session.Package.Name + ": " + elements.Count + " elements exported to " + FileNameTextBox.Text);
                Cursor.Current = Cursors.Default;
                MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_EXPORT_COMPLETED"), Session.ProductName);
            }
            catch (Exception ex)
            {
                // Any exception ends here, where it is logged and its message shown; this includes
                // a sheet name that WriteSheets cannot find in the workbook.
                Cursor.Current = Cursors.Default;
                ErrorLogs.LogException(ex);
                MessageBox.Show(ex.Message, Session.ProductName);
            }
        }

        /// <summary>The checked element columns, and the GUID that synchronisation needs when asked for.</summary>
        private List<string> MainColumns()
        {
            // The GUID column is appended last when sync info is wanted and ea_guid is not already
            // checked, so a checked ea_guid keeps its place in the list. This method is called
            // once for the table and again for each element, and gives the same list as long as
            // the choices are unchanged.
            List<string> columns = Checked(selectedColumnCheckBoxList);
            if (chkIncludeSyncInfo.Checked && !columns.Contains("ea_guid"))
                columns.Add("ea_guid");
            return columns;
        }

        private static DataTable NewTable(IEnumerable<string> columns)
        {
            DataTable table = new DataTable();
            foreach (string column in columns)
                table.Columns.Add(column);
            return table;
        }

        /// <summary>
        /// The elements of the package and its packages below (with their child elements), and,
        /// when asked for, the elements shown on their diagrams of the chosen types; only those of
        /// a chosen type and stereotype, each once.
        /// </summary>
        private List<EA.Element> ElementsToExport()
        {
            List<string> types = Checked(elementTypeListChkBox);
            List<string> diagramTypes = Checked(diagramTypeColumnListChkBox);
            List<EA.Element> found = new List<EA.Element>();
            // add is declared as null first so that the lambda can call itself for child elements.
            // An element already found is skipped together with its children, which also stops a
            // second descent when a diagram shows an element already collected.
            Action<EA.Element> add = null;
            add = element =>
            {
                if (found.Any(f => f.ElementID == element.ElementID)) return;
                found.Add(element);
                foreach (EA.Element child in element.Elements) add(child);
            };
            // ReadPackage yields package IDs as strings, which are parsed here. Each package's own
            // elements come first, then, when diagram objects are included, the elements shown on
            // its diagrams of the checked types.
            foreach (string packageId in CommonUtilities.ReadPackage(Session.Package))
            {
                EA.Package package = Session.Repository.GetPackageByID(int.Parse(packageId));
                foreach (EA.Element element in package.Elements) add(element);
                if (includeDiagramObjectChkBox.Checked)
                    foreach (EA.Diagram diagram in package.Diagrams)
                        if (diagramTypes.Contains(diagram.Type))
                            foreach (string guid in ToGetEADiagramObjects(diagram.DiagramID))
                            {
                                // A GUID that resolves to no element is skipped.
                                EA.Element element = Session.Repository.GetElementByGuid(guid);
                                if (element != null) add(element);
                            }
            }
            // The type filter runs after collection, so a child whose type is checked is kept even
            // when its parent's type is not.
            found = found.Where(element => types.Contains(element.Type)).ToList();
            // The stereotype text is a comma-separated list with blanks dropped: " a, b,," gives
            // ["a", "b"].
            List<string> stereotypes = ElementStereotype.Text.Split(',').Select(s => s.Trim()).Where(s => s != "").ToList();
            List<string> prompted = new List<string>();
            // The prompt appears only when Prompt is chosen without All. lstElementStereotypes is
            // emptied before each found element's stereotype goes through StereotypeExists, and
            // PromptStereotypes then lists what the list holds. A cancelled prompt returns null,
            // and the caller treats that as a stop.
            if (ChkPromptStereo.Checked && !ChkAllStereo.Checked)
            {
                lstElementStereotypes = new List<string>();
                foreach (EA.Element element in found)
                    StereotypeExists(element.StereotypeEx, null, true);
                prompted = PromptStereotypes();
                if (prompted == null) return null;
            }
            // The filter modes are ORed: an element passes if any checked mode accepts it, and if
            // no mode is checked, no element passes. "Non-stereotyped" means an empty
            // StereotypeEx.
            return found.Where(element => ChkAllStereo.Checked
                || (ChkNonStereoOnly.Checked && element.StereotypeEx == "")
                || (ChkSpecifyStereo.Checked && StereotypeExists(element.StereotypeEx, stereotypes))
                || (ChkPromptStereo.Checked && StereotypeExists(element.StereotypeEx, prompted))).ToList();
        }

        /// <summary>Asks which of the stereotypes found (lstElementStereotypes) to export; null when the export is cancelled.</summary>
        private List<string> PromptStereotypes()
        {
            using (Form prompt = new Form { Text = GrpElementStereotypeFiltering.Text, ClientSize = new System.Drawing.Size(300, 260), FormBorderStyle = FormBorderStyle.FixedDialog, MinimizeBox = false, MaximizeBox = false, StartPosition = FormStartPosition.CenterParent })
            {
                CheckedListBox list = new CheckedListBox { Location = new System.Drawing.Point(12, 12), Size = new System.Drawing.Size(276, 200), CheckOnClick = true };
                // Names are trimmed, and repeated names are shown once.
                list.Items.AddRange(lstElementStereotypes.Select(s => s.Trim()).Distinct().ToArray());
                forCheckingAll(list);
                Button ok = new Button { Text = "&OK", DialogResult = DialogResult.OK, Location = new System.Drawing.Point(132, 224) };
                Button cancel = new Button { Text = "&Cancel", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(213, 224) };
                prompt.Controls.AddRange(new System.Windows.Forms.Control[] { list, ok, cancel });
                prompt.AcceptButton = ok;
                prompt.CancelButton = cancel;
                // The checked names are read before the using block disposes the dialog. Cancel,
                // or closing the window, gives null.
                return prompt.ShowDialog(this) == DialogResult.OK ? list.CheckedItems.Cast<string>().ToList() : null;
            }
        }

        /// <summary>In the main sheet, where each row is an element, a part's columns other than its element's name.</summary>
        private static IEnumerable<DataColumn> InMainSheet(DataTable part) =>
            part.Columns.Cast<DataColumn>().Where(c => c.ColumnName != "ELEMENT NAME");

        /// <summary>The checked properties of the rules trees, each under its kind of scenario or constraint.</summary>
        private List<TreeNode> RuleProperties() =>
            new[] { ScenarioTree, ConstraintTree }.SelectMany(t => t.Nodes.Cast<TreeNode>()).SelectMany(n => n.Nodes.Cast<TreeNode>()).Where(n => ScnroCnstrtLst.Contains(n.Name)).ToList();

        /// <summary>
        /// A row for the element when it has scenarios or constraints of the chosen kinds: per
        /// chosen property, the values of its rules of that kind (a scenario's steps one a line).
        /// </summary>
        public void exportRules(EA.Element element, DataTable table)
        {
            // Scenarios and constraints are merged into one list keyed by Type. A scenario offers
            // Name, Notes and Steps (its step names, one per line); a constraint offers Name,
            // Notes and Status.
            var rules = element.Scenarios.Cast<EA.Scenario>().Select(s => new { s.Type, Values = new Dictionary<string, string> { { "Name", s.Name }, { "Notes", s.Notes }, { "Steps", string.Join("\n", s.Steps.Cast<EA.ScenarioStep>().Select(step => step.Name)) } } })
                .Concat(element.Constraints.Cast<EA.Constraint>().Select(c => new { c.Type, Values = new Dictionary<string, string> { { "Name", c.Name }, { "Notes", c.Notes }, { "Status", c.Status } } })).ToList();
            List<TreeNode> properties = RuleProperties();
            // No row is added when the element has no rule of any chosen kind. A rules sheet
            // therefore lists only elements that have such rules, while on the main sheet such an
            // element gets empty rule cells.
            if (!rules.Any(r => properties.Any(p => p.Parent.Text == r.Type)))
                return;
            DataRow row = table.NewRow();
            row["ELEMENT NAME"] = element.Name;
            // Each cell joins the values of every rule of that kind: two scenarios of one kind
            // named "s1" and "s2" give "s1\ns2" under "<kind> Name".
            foreach (TreeNode property in properties)
                row[property.Parent.Text + " " + property.Text] = string.Join("\n", rules.Where(r => r.Type == property.Parent.Text).Select(r => r.Values[property.Text]));
            table.Rows.Add(row);
        }

        /// <summary>A row per term of the model's glossary, with the chosen columns.</summary>
        private DataTable GlossaryTable()
        {
            DataTable table = NewTable(Checked(glossaryColumnListChkBox));
            foreach (EA.Term term in Session.Repository.Terms)
            {
                DataRow row = table.NewRow();
                // Any column other than Term and Type takes the term's meaning.
                foreach (DataColumn column in table.Columns)
                    row[column] = column.ColumnName == "Term" ? term.Term : column.ColumnName == "Type" ? term.Type : term.Meaning;
                table.Rows.Add(row);
            }
            return table;
        }

        /// <summary>Each attribute of the element becomes a row, as exportOperation does for methods.</summary>
        public void exportAttributes(EA.Element element, DataTable table)
        {
            foreach (EA.Attribute attribute in element.Attributes)
            {
                DataRow row = table.NewRow();
                // When "ELEMENT NAME" is checked, each attribute row repeats the owning element's
                // name there. InMainSheet drops that column when the rows are joined into the main
                // sheet, where the row already stands for the element.
                foreach (DataColumn column in table.Columns)
                    row[column] = column.ColumnName == "ELEMENT NAME" ? element.Name
                        : column.ColumnName.StartsWith("tag_") ? CommonUtilities.AttributetaggedValue(column.ColumnName, attribute)
                        : CommonUtilities.attributeProperties(column.ColumnName, attribute);
                table.Rows.Add(row);
            }
        }

        /// <summary>A row per connector: its chosen properties and tagged values, then those of its source and target elements.</summary>
        private DataTable ConnectorTable(List<int> connectorIds)
        {
            // Source columns read the element at the connector's ClientID, and target columns the
            // element at its SupplierID. Both go through GetCachedElement, so an element at the
            // end of many connectors is fetched once. The "Source " and "Target " prefixes keep
            // these names apart from the connector's own properties.
            List<string> properties = Checked(ConnPropListchkBox), source = Checked(SrcPropListchkBox), target = Checked(TgtPropListchkBox);
            DataTable table = NewTable(properties.Concat(source.Select(c => "Source " + c)).Concat(target.Select(c => "Target " + c)));
            foreach (int id in connectorIds)
            {
                EA.Connector connector = Session.Repository.GetConnectorByID(id);
                DataRow row = table.NewRow();
                foreach (string property in properties)
                    row[property] = property.StartsWith("tag_") ? ConnectortaggedValue(property, connector) : CommonUtilities.RelationshipProperties(property, connector);
                foreach (string property in source)
                    row["Source " + property] = CommonUtilities.elementProperties(property, GetCachedElement(connector.ClientID));
                foreach (string property in target)
                    row["Target " + property] = CommonUtilities.elementProperties(property, GetCachedElement(connector.SupplierID));
                table.Rows.Add(row);
            }
            return table;
        }

        /// <summary>
        /// Replaces the content of each named sheet of the workbook by the table: a header row
        /// (when asked for) with the column names, a connector column under its own name, then a
        /// row per table row.
        /// </summary>
        public static void WriteSheets(string path, Dictionary<string, DataTable> sheets, bool headers)
        {
            using (SpreadsheetDocument doc = SpreadsheetDocument.Open(path, true))
            {
                WorkbookPart wbPart = doc.WorkbookPart;
                foreach (KeyValuePair<string, DataTable> sheet in sheets)
                {
                    // The sheet must already exist in the workbook; First throws
                    // InvalidOperationException for a name that is not there.
                    Sheet found = wbPart.Workbook.Sheets.Elements<Sheet>().First(s => s.Name == sheet.Key);
                    Worksheet worksheet = ((WorksheetPart)wbPart.GetPartById(found.Id)).Worksheet;
                    SheetData data = worksheet.GetFirstChild<SheetData>();
                    // All existing rows are removed first, so old content that lies beyond the new
                    // table's size does not remain.
                    data.RemoveAllChildren();
                    List<string[]> rows = sheet.Value.Rows.Cast<DataRow>().Select(r => r.ItemArray.Select(v => v.ToString()).ToArray()).ToList();
                    // The header row is inserted at index 0, which moves every data row down by
                    // one. A "Link :" column is headed by the text after its last '-': "Link :a-b"
                    // is headed "b".
                    if (headers)
                        rows.Insert(0, sheet.Value.Columns.Cast<DataColumn>().Select(c => c.ColumnName.StartsWith("Link :") ? c.ColumnName.Split('-').Last() : c.ColumnName).ToArray());
                    for (int r = 0; r < rows.Count; r++)
                    {
                        // Rows and cell references are 1-based. Every value is written as an
                        // inline string, so no shared string table is needed and numbers are
                        // stored as text; Space Preserve keeps leading and trailing spaces.
                        Row row = new Row { RowIndex = (uint)(r + 1) };
                        for (int c = 0; c < rows[r].Length; c++)
                            row.Append(new Cell
                            {
                                CellReference = ColumnLetters(c) + (r + 1),
                                DataType = CellValues.InlineString,
                                InlineString = new InlineString(new Text(rows[r][c]) { Space = DocumentFormat.OpenXml.SpaceProcessingModeValues.Preserve })
                            });
                        data.Append(row);
                    }
                    // Each worksheet is saved as soon as its rows have been replaced.
                    worksheet.Save();
                }
            }
        }

        /// <summary>Creates an empty workbook with one sheet.</summary>
        public static void CreateWorkbook(string path)
        {
            using (SpreadsheetDocument doc = SpreadsheetDocument.Create(path, DocumentFormat.OpenXml.SpreadsheetDocumentType.Workbook))
            {
                WorkbookPart wbPart = doc.AddWorkbookPart();
                // The workbook gets a single worksheet part, linked by the ID that GetIdOfPart
                // returns, and one sheet entry named Sheet1 with SheetId 1.
                wbPart.Workbook = new Workbook(new Sheets());
                WorksheetPart wsPart = wbPart.AddNewPart<WorksheetPart>();
                wsPart.Worksheet = new Worksheet(new SheetData());
                wbPart.Workbook.Sheets.Append(new Sheet { Name = "Sheet1", SheetId = 1, Id = wbPart.GetIdOfPart(wsPart) });
            }
        }

        /// <summary>The letters of a column from its index (0 = A, 25 = Z, 26 = AA).</summary>
        public static string ColumnLetters(int index)
        {
            string letters = "";
            // This is bijective base 26, with no zero digit: the index is made 1-based, and each
            // step takes (index - 1) % 26 as the next letter from the right. Example: 27 becomes
            // 28, which gives B, then (28 - 1) / 26 = 1 gives A, so the result is "AB".
            for (index++; index > 0; index = (index - 1) / 26)
                letters = (char)('A' + (index - 1) % 26) + letters;
            return letters;
        }
    }
}
