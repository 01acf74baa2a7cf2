/*
 * Builds a repository whose selected package holds Customer, Order and a requirement, and an empty
 * workbook with four sheets. Each test then drives the export form that the menu opens. Export and
 * Run pass one handler to Ui.Run, and that handler answers every form that appears. File dialogs
 * get the workbook path, name dialogs get a name, and message texts are recorded in `messages` in
 * the order they are shown. Form controls are reached by their private field names through
 * reflection, so renaming a field on a form breaks these tests. Results are read back from the
 * sheets with OpenXml and looked up by header.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using EAWordImporter;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>001's "Export to Excel": the form as the menu opens it, exporting a package into a workbook, and its templates.</summary>
    public class ExcelExportTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own repository file, workbook and template name from fresh
        /// Guids, so runs never share files. The template name starts with "Export test", which is
        /// the pattern Dispose deletes by, and that pattern also covers the " copy" made by Save
        /// As.
        /// </summary>
        readonly string file = Path.Combine(Path.GetTempPath(), "export-" + Guid.NewGuid() + ".qea");
        readonly string book = Path.Combine(Path.GetTempPath(), "export-" + Guid.NewGuid() + ".xlsx");
        readonly string template = "Export test " + Guid.NewGuid().ToString("N").Substring(0, 8);
        readonly EA.Repository repository;
        readonly Addin addin = new Addin();
        /// <summary>
        /// Tests read entries by position (messages[0], messages[1]), so the order in which the
        /// form shows its messages is part of what they check.
        /// </summary>
        readonly List<string> messages = new List<string>();

        public ExcelExportTests()
        {
            // Every test exports the package that is selected in the tree after opening, and setup
            // fills that same package.
            repository = EAHost.Program.Open(file, "Sales");
            EA.Package package = repository.GetTreeSelectedPackage();
            EA.Element customer = package.Elements.AddNew("Customer", "Class");
            // The "entity" stereotype is what the stereotype test filters on. Order and the
            // requirement have no stereotype.
            customer.Stereotype = "entity";
            customer.Update();
            // Exported as the column tag_Owner with "Sales team" when the tag is added as a custom
            // column.
            EA.TaggedValue owner = customer.TaggedValues.AddNew("Owner", "Sales team");
            owner.Update();
            // The attributes are added in this order, which is why the export joins them as
            // "name\nid" and "string\nint".
            foreach (string[] a in new[] { new[] { "name", "string" }, new[] { "id", "int" } })
            {
                EA.Attribute attribute = customer.Attributes.AddNew(a[0], a[1]);
                attribute.Update();
            }
            EA.Method rename = customer.Methods.AddNew("rename", "void");
            rename.Update();
            EA.Scenario scenario = customer.Scenarios.AddNew("Find customer", "Basic Path");
            // The steps are added before scenario.Update, and the rules test expects them joined
            // in this order as "Enter name\nSearch".
            foreach (string step in new[] { "Enter name", "Search" })
            {
                EA.ScenarioStep added = scenario.Steps.AddNew(step, "0");
                added.Update();
            }
            scenario.Update();
            // The "Pre-condition" type is the source of the "Pre-condition Name" header that the
            // rules test checks.
            EA.Constraint constraint = customer.Constraints.AddNew("Has id", "Pre-condition");
            constraint.Update();
            // The term belongs to the repository, not to an element, and the glossary export puts
            // it on its own sheet.
            EA.Term term = repository.Terms.AddNew("Customer", "Business");
            term.Meaning = "One who buys";
            term.Update();
            EA.Test test = customer.Tests.AddNew("Customer is found", "Standard");
            // The first test expects this class to be written as "Acceptance" in the Test Class
            // Type column.
            test.Class = 4;
            test.Update();
            EA.Element order = package.Elements.AddNew("Order", "Class");
            order.Update();
            EA.Element requirement = package.Elements.AddNew("Fast checkout", "Requirement");
            requirement.Update();
            // The connector is added on Order with Customer as supplier. For Order it is therefore
            // an outgoing association, giving "Customer" in the Customers column. For Customer it
            // is incoming, so the connector-properties sheet shows Order as source and Customer as
            // target.
            EA.Connector places = order.Connectors.AddNew("places", "Association");
            places.SupplierID = customer.ElementID;
            places.Update();

            // Creates the target workbook with four empty sheets. Tests choose these sheets by
            // name, and a sheet added later through the form becomes the fifth one, "Sheet5".
            using (SpreadsheetDocument doc = SpreadsheetDocument.Create(book, DocumentFormat.OpenXml.SpreadsheetDocumentType.Workbook))
            {
                WorkbookPart wb = doc.AddWorkbookPart();
                wb.Workbook = new Workbook(new Sheets());
                uint id = 1;
                foreach (string name in new[] { "Elements", "Attributes", "Rules", "Glossary" })
                {
                    WorksheetPart ws = wb.AddNewPart<WorksheetPart>();
                    ws.Worksheet = new Worksheet(new SheetData());
                    // SheetId counts from 1 in creation order. Id is the relationship id that ties
                    // the sheet entry to its part; without it the sheet cannot be opened.
                    wb.Workbook.Sheets.Append(new Sheet { Name = name, SheetId = id++, Id = wb.GetIdOfPart(ws) });
                }
            }
            // Connected only after setup, so the add-in sees the finished model.
            addin.EA_Connect(repository);
        }

        public void Dispose()
        {
            // The repository is closed before its file is deleted.
            repository.CloseFile();
            File.Delete(file);
            File.Delete(book);
            // Removes every template file whose name starts with "Export test", including the Save
            // As copies. The directory path has its backslashes turned into forward slashes before
            // the search.
            foreach (string f in Directory.GetFiles(Globals.ExpexcelProfileDirPath.Replace('\\', '/'), "Export test*"))
                File.Delete(f);
        }

        /// <summary>
        /// Reads a private instance field by name. A misspelt name makes GetField return null and
        /// GetValue then throws, while a field of a different type fails the cast.
        /// </summary>
        static T Get<T>(object o, string field) =>
            (T)o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

        /// <summary>Clicks the button on its tab, which is shown first (a button on a hidden tab does not click).</summary>
        static void Click(Form f, string button)
        {
            Button b = Get<Button>(f, button);
            // Walks from the button up to the form and selects every TabPage it passes in that
            // page's TabControl, so a button on a nested tab becomes visible at each level.
            for (System.Windows.Forms.Control c = b; c != null; c = c.Parent)
                if (c is TabPage page) ((TabControl)page.Parent).SelectedTab = page;
            b.PerformClick();
        }

        /// <summary>Opens the form from the menu and hands it to the steps; file dialogs get the workbook, the name dialogs (template, tag) the name, messages are read and closed.</summary>
        void Export(Action<Form> steps, string name = null) =>
            Run(() => addin.EA_MenuClick(repository, "TreeView", CommonUtilities.MenuMicrosoftOffice, CommonUtilities.ExporttoExcel), steps, name);

        /// <summary>As Export, from another menu item; the profile manager edits the test's template.</summary>
        void Run(Action click, Action<Form> steps, string name = null)
        {
            // Each branch handles one kind of form and returns its result, and a form that matches
            // no branch gets false. The branches are tried in order, so the profile manager and
            // the export form are recognised before the generic file-dialog and message-box
            // checks.
            Ui.Run(click, f =>
            {
                if (f is ExcelProfileManagerForm m)
                {
                    var grid = Ui.Find<DataGridView>(m);
                    // Single throws unless exactly one row's first cell equals this test's
                    // template, so the template must have been saved first.
                    grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().Single(r => r.Cells[0].Value.ToString() == template).Cells[0];
                    Ui.Find<Button>(m, b => b.Text == "&Edit").PerformClick();
                    return Ui.Close(m);
                }
                if (f is ExportEAtoExcelFormNew)
                {
                    // The steps run while the export form is open, and the form is closed
                    // afterwards. Closing with choices that no template holds produces the "save
                    // the template?" message, which is then recorded like any other.
                    steps(f);
                    return Ui.Close(f);
                }
                if (f is ExportExcelTemplateName || f is NewTaggedValue)
                {
                    // Template-name and tagged-value-name dialogs share the one name argument, and
                    // it is null when a test passes none.
                    Ui.Find<TextBox>(f).Text = name;
                    return Ui.Find<Button>(f, b => b.Text == "&OK").PerformClickAndTrue();
                }
                if (f.Text == "Stereotypes To Export")
                {
                    var list = Ui.Find<CheckedListBox>(f);
                    // The offered stereotypes are recorded as one comma-joined message. All items
                    // are then unchecked, so every stereotype offered is left out of the export.
                    messages.Add(string.Join(",", list.Items.Cast<string>()));
                    for (int i = 0; i < list.Items.Count; i++) list.SetItemChecked(i, false);
                    return Ui.Find<Button>(f, b => b.Text == "&OK").PerformClickAndTrue();
                }
                // Any file dialog is answered with the workbook path.
                if (Ui.ChooseFiles(f, book)) return true;
                // Message boxes are recognised by type name only, and their text is recorded
                // before they are closed.
                if (f.GetType().Name == "MessageBoxForm") { messages.Add(Ui.Texts(f)); return Ui.Close(f); }
                return false;
            });
        }

        static void Choose(Form f, string box, string sheet) => Get<ComboBox>(f, box).SelectedItem = sheet;

        static void CheckOnly(Form f, string list, params string[] items)
        {
            // Checks exactly the named items and unchecks every other one, comparing each item's
            // ToString. Names not in the list are ignored.
            var box = Get<CheckedListBox>(f, list);
            for (int i = 0; i < box.Items.Count; i++) box.SetItemChecked(i, items.Contains(box.Items[i].ToString()));
        }

        /// <summary>The sheet's rows, each the texts of its cells placed by their references.</summary>
        List<string[]> Read(string sheet)
        {
            // Opens the workbook read-only. First throws if no sheet has the given name.
            using (SpreadsheetDocument doc = SpreadsheetDocument.Open(book, false))
            {
                WorkbookPart wb = doc.WorkbookPart;
                var ws = (WorksheetPart)wb.GetPartById(wb.Workbook.Sheets.Elements<Sheet>().First(s => s.Name == sheet).Id);
                return ws.Worksheet.Descendants<Row>().Select(r =>
                {
                    var cells = r.Elements<Cell>().ToList();
                    // The row array is as long as the column number of the row's last cell, so a
                    // value sits at its column's index and skipped columns stay null. For example,
                    // cells A1 and C1 give a length of 3 with index 1 null. A row without cells
                    // gives an empty array.
                    var row = new string[cells.Count == 0 ? 0 : OpenXmlUtilities.GetColumnNumber(OpenXmlUtilities.GetColumnName(cells.Last().CellReference))];
                    foreach (Cell c in cells) row[OpenXmlUtilities.GetColumnNumber(OpenXmlUtilities.GetColumnName(c.CellReference)) - 1] = c.InnerText;
                    return row;
                }).ToList();
            }
        }

        /// <summary>
        /// Both columns are found by their header text in row 0. The row is the first whose Name
        /// column equals `row`, and First throws if there is none. A missing header gives index -1,
        /// and indexing with it throws.
        /// </summary>
        static string Cell(List<string[]> rows, string row, string column) =>
            rows.First(r => r[Array.IndexOf(rows[0], "Name")] == row)[Array.IndexOf(rows[0], column)];

        [Fact]
        public void PackageIsExportedWithItsAttributesOperationsAndTestsInTheMainSheet()
        {
            Export(f =>
            {
                Click(f, "buttonBrowse");
                Choose(f, "ddlSheetName", "Elements");
                // Test cases are included and written into the main sheet, so their columns appear
                // beside the element's own columns.
                Get<CheckBox>(f, "IncludeTestScriptChkBox").Checked = true;
                Get<CheckBox>(f, "chkExportTestCaseInMainSheet").Checked = true;
                Click(f, "btnExport");
            });

            var rows = Read("Elements");
            // Skip(1) drops the header. The elements keep the order in which setup added them.
            Assert.Equal(new[] { "Customer", "Order", "Fast checkout" }, rows.Skip(1).Select(r => r[0]));
            Assert.Equal("Requirement", Cell(rows, "Fast checkout", "ObjectType"));
            Assert.Equal("name\nid", Cell(rows, "Customer", "Attribute Name"));
            Assert.Equal("string\nint", Cell(rows, "Customer", "Attribute Type"));
            Assert.Equal("rename", Cell(rows, "Customer", "Operation Name"));
            Assert.Equal("Customer is found", Cell(rows, "Customer", "Test Name"));
            Assert.Equal("Acceptance", Cell(rows, "Customer", "Test Class Type"));
            // The operation columns lie beyond Z.
            Assert.True(rows[0].Length > 26);
            // Order has no attributes, so its cell holds an empty string rather than being absent.
            Assert.Equal("", Cell(rows, "Order", "Attribute Name"));
            // messages[0] comes from the export itself. messages[1] is raised when Run closes the
            // form.
            Assert.Contains("The export is complete.", messages[0]);
            // Leaving with choices that no template holds offers to save them.
            Assert.Contains("Do you want to save the template?", messages[1]);
        }

        [Fact]
        public void AttributesGoToTheirOwnSheetAndConnectorsGetTheChosenColumns()
        {
            Export(f =>
            {
                Click(f, "buttonBrowse");
                Get<CheckBox>(f, "IncludeConnectorPropertiesChkBox").Checked = true;
                // The connector properties go to a sheet added through Excel.
                Click(f, "btnConnectorPropertiesAddSheet");
                Choose(f, "ddlSheetName", "Elements");
                Get<CheckBox>(f, "chkExportAttributesInMainSheet").Checked = false;
                Choose(f, "ddlAttributeSelectedSheet", "Attributes");
                Get<CheckBox>(f, "IncludeOperationChkBox").Checked = false;
                Choose(f, "ddlConnectorPropertiesSelectedSheet", "Sheet5");
                CheckOnly(f, "ConnPropListchkBox", "Name", "Relationship");
                CheckOnly(f, "SrcPropListchkBox", "Name");
                CheckOnly(f, "TgtPropListchkBox", "Name");
                Click(f, "btnExport");
            });

            var elements = Read("Elements");
            // With attributes sent to their own sheet and operations off, no header in the main
            // sheet starts with "Attribute " or "Operation ".
            Assert.DoesNotContain(elements[0], c => c.StartsWith("Attribute ") || c.StartsWith("Operation "));
            var attributes = Read("Attributes");
            Assert.Equal(new[] { "ELEMENT NAME", "Name", "Type" }, attributes[0].Take(3));
            // Each attribute gets its own row, prefixed with its owning element's name, in the
            // order setup added them.
            Assert.Equal(new[] { "Customer|name|string", "Customer|id|int" }, attributes.Skip(1).Select(r => string.Join("|", r.Take(3))));
            // Only the checked connector, source and target properties become columns, and source
            // and target names get their prefixes. The single association runs from Order to
            // Customer.
            Assert.Equal(new[] { new[] { "Name", "Relationship", "Source Name", "Target Name" }, new[] { "places", "Association", "Order", "Customer" } }, Read("Sheet5"));
            Assert.Contains("The sheet was added.", messages[0]);
            Assert.Contains("The export is complete.", messages[1]);
        }

        [Fact]
        public void ChosenColumnsGiveTheHeadersWithTaggedValuesAndConnectorColumns()
        {
            // Captured inside the steps, because the form and its table are gone once Export
            // returns.
            List<string> definitions = null;
            Export(f =>
            {
                Click(f, "buttonBrowse");
                Choose(f, "ddlSheetName", "Elements");
                // Attributes and operations are off, so the header holds only the checked columns.
                Get<CheckBox>(f, "IncludeAttributeChkBox").Checked = false;
                Get<CheckBox>(f, "IncludeOperationChkBox").Checked = false;
                // A connector column: the names of the customers an order points at.
                Click(f, "btnNew");
                ConnectorColumn(f, "Customers", "Outgoing");
                // An edit left unsaved when New is answered No is dropped, and the next definition is added beside it.
                Get<TextBox>(f, "txtColumnName").Text = "Buyers";
                Click(f, "btnNew");
                ConnectorColumn(f, "Orders", "Incoming");
                // Holds only Customers and Orders: the unsaved rename to Buyers added no row.
                definitions = Get<System.Data.DataTable>(f, "dtPreviousConnectorDefinition").Rows.Cast<System.Data.DataRow>().Select(r => r["ColumnName"].ToString()).ToList();
                // Opens the tagged-value name dialog, which Run answers with "Owner", the name
                // given below. That adds the tag_Owner column.
                Click(f, "btnAddCustomTag");
                // The link item lists the saved definition's parent type, connector type, element,
                // value attribute and column name. Orders is left unchecked, so only Customers is
                // exported.
                CheckOnly(f, "selectedColumnCheckBoxList", "Name", "tag_Owner", "Link :Class/Association/All/Name/-Customers");
                Click(f, "btnExport");
            }, "Owner");

            Assert.Equal(new[] { "Customers", "Orders" }, definitions);
            var rows = Read("Elements");
            Assert.Equal(new[] { "Name", "Customers", "tag_Owner" }, rows[0]);
            // Customer has no outgoing association, so its Customers cell is empty. Order has no
            // Owner tag, so its tag cell is empty.
            Assert.Equal(new[] { "Customer", "", "Sales team" }, rows[1]);
            Assert.Equal(new[] { "Order", "Customer", "" }, rows[2]);
        }

        /// <summary>Fills in and saves a connector column of classes: the names of the elements at the other end of their associations.</summary>
        static void ConnectorColumn(Form f, string name, string direction)
        {
            // Every field of the definition is set before Save stores it in the form's definition
            // table.
            Choose(f, "ddlParentElementType", "Class");
            Get<TextBox>(f, "txtColumnName").Text = name;
            Choose(f, "ddlConnectorType", "Association");
            Choose(f, "ddlDirection", direction);
            Choose(f, "ddlElement", "All");
            Choose(f, "ddlColumnValueAttribute", "Name");
            Click(f, "btnSaveCon");
        }

        /// <summary>Saves the test's template: columns Name and Alias, attributes on their sheet, no operations.</summary>
        void SaveTemplate() =>
            Export(f =>
            {
                Click(f, "buttonBrowse");
                Choose(f, "ddlSheetName", "Elements");
                // The names are checked in the order Alias, Name, but the template gives them back
                // in the list's own order, Name then Alias, as the template tests show.
                CheckOnly(f, "selectedColumnCheckBoxList", "Alias", "Name");
                Get<CheckBox>(f, "chkExportAttributesInMainSheet").Checked = false;
                Choose(f, "ddlAttributeSelectedSheet", "Attributes");
                Get<CheckBox>(f, "IncludeOperationChkBox").Checked = false;
                // Saving prompts for a name, and Run's name handler supplies the test's template
                // name.
                Click(f, "btnSaveTemplate");
            }, template);

        [Fact]
        public void RulesGoToTheirSheetOrTheMainSheetAndTheGlossaryToItsSheet()
        {
            List<string[]> rules = null;
            Export(f =>
            {
                Click(f, "buttonBrowse");
                Choose(f, "ddlSheetName", "Elements");
                Get<CheckBox>(f, "IncldUsCsChkBox").Checked = true;
                // Scenario and constraint tree nodes are looked up by key, and a missing key
                // yields null.
                TreeNode basicPath = Get<TreeView>(f, "ScenarioTree").Nodes["Scenario_BasicPath"];
                basicPath.Nodes["Scenario_BasicPath_Name"].Checked = basicPath.Nodes["Scenario_BasicPath_Steps"].Checked = true;
                // The last child moved down and the first moved up stay where they are.
                basicPath.TreeView.SelectedNode = basicPath.Nodes["Scenario_BasicPath_Steps"];
                // This selects the last child and moves it down, then selects the first and moves
                // it up (button1). Both moves are expected to change nothing, so the Rules header
                // keeps Name before Steps.
                Click(f, "btnDwnScnro");
                basicPath.TreeView.SelectedNode = basicPath.Nodes["Scenario_BasicPath_Name"];
                Click(f, "button1");
                Get<TreeView>(f, "ConstraintTree").Nodes["Constraint_Precondition"].Nodes["Constraint_Precondition_Name"].Checked = true;
                Choose(f, "UsCsShtCmbBox", "Rules");
                Get<CheckBox>(f, "IncludeGlossaryChkBox").Checked = true;
                Choose(f, "ddlGlossarySelectedSheet", "Glossary");
                Click(f, "btnExport");
                // Read between the two exports, before the second export writes to the main sheet.
                rules = Read("Rules");
                // The second export, with use cases sent to the main sheet, must write the same
                // step text into the Customer row.
                Get<CheckBox>(f, "UsCsManiShtChkBox").Checked = true;
                Click(f, "btnExport");
            });

            Assert.Equal(new[] { new[] { "ELEMENT NAME", "Basic Path Name", "Basic Path Steps", "Pre-condition Name" }, new[] { "Customer", "Find customer", "Enter name\nSearch", "Has id" } }, rules);
            var main = Read("Elements");
            Assert.Equal("Enter name\nSearch", Cell(main, "Customer", "Basic Path Steps"));
            // Order has no constraint, so its constraint cell is empty.
            Assert.Equal("", Cell(main, "Order", "Pre-condition Name"));
            // The glossary sheet gets its own Term/Type/Meaning header and one row per term.
            Assert.Equal(new[] { new[] { "Term", "Type", "Meaning" }, new[] { "Customer", "Business", "One who buys" } }, Read("Glossary"));
        }

        [Fact]
        public void StereotypeChoicesKeepTheElementsToExport()
        {
            // "specify" exports only the elements whose stereotype is in the text, which here is
            // Customer. "prompt" turns on both the non-stereotyped-only and the prompt options.
            // Run then unchecks every offered stereotype, which leaves Order and the requirement.
            Action<Form, string> export = (f, choice) =>
            {
                Get<CheckBox>(f, "ChkAllStereo").Checked = false;
                Get<CheckBox>(f, "ChkSpecifyStereo").Checked = choice == "specify";
                Get<TextBox>(f, "ElementStereotype").Text = "control, entity";
                Get<CheckBox>(f, "ChkNonStereoOnly").Checked = Get<CheckBox>(f, "ChkPromptStereo").Checked = choice == "prompt";
                Click(f, "btnExport");
            };
            List<string> specified = null;
            Export(f =>
            {
                Click(f, "buttonBrowse");
                Choose(f, "ddlSheetName", "Elements");
                export(f, "specify");
                // Captured before the second export overwrites the sheet.
                specified = Read("Elements").Skip(1).Select(r => r[0]).ToList();
                // Prompted, the stereotype found is offered and left out.
                export(f, "prompt");
            });

            Assert.Equal(new[] { "Customer" }, specified);
            Assert.Equal(new[] { "Order", "Fast checkout" }, Read("Elements").Skip(1).Select(r => r[0]));
            // messages[0] is the first export's completion message, and messages[1] is the
            // stereotype list offered by the prompt.
            Assert.Equal("entity", messages[1]);
        }

        [Fact]
        public void ElementsShownOnTheDiagramsOfTheChosenTypesAreExportedToo()
        {
            EA.Package package = repository.GetTreeSelectedPackage();
            // Invoice lives in a new package under the first model. It can reach the export only
            // because it is shown on a diagram in the exported package.
            EA.Package other = ((EA.Package)repository.Models.GetAt(0)).Packages.AddNew("Billing", "");
            other.Update();
            EA.Element invoice = other.Elements.AddNew("Invoice", "Class");
            invoice.Update();
            EA.Diagram diagram = package.Diagrams.AddNew("Sales", "Logical");
            diagram.Update();
            // The diagram object is added empty and then pointed at Invoice through its ElementID.
            EA.DiagramObject shown = diagram.DiagramObjects.AddNew("", "");
            shown.ElementID = invoice.ElementID;
            shown.Update();
            var exported = new List<string[]>();
            Export(f =>
            {
                Click(f, "buttonBrowse");
                Choose(f, "ddlSheetName", "Elements");
                Get<CheckBox>(f, "includeDiagramObjectChkBox").Checked = true;
                // No "Use Case" diagram exists, so the first export holds only the package's own
                // elements.
                CheckOnly(f, "diagramTypeColumnListChkBox", "Use Case");
                Click(f, "btnExport");
                exported.Add(Read("Elements").Skip(1).Select(r => r[0]).ToArray());
                CheckOnly(f, "diagramTypeColumnListChkBox", "Logical");
                Click(f, "btnExport");
                exported.Add(Read("Elements").Skip(1).Select(r => r[0]).ToArray());
            });

            Assert.Equal(new[] { "Customer", "Order", "Fast checkout" }, exported[0]);
            // The "Logical" diagram brings Invoice in after the package's own elements.
            Assert.Equal(new[] { "Customer", "Order", "Fast checkout", "Invoice" }, exported[1]);
        }

        [Fact]
        public void SavedTemplateGivesBackItsChoicesAndSaveAsAddsAnother()
        {
            // A template must exist before it can be selected in the form.
            SaveTemplate();
            List<string> listed = null;
            Export(f =>
            {
                var templates = Get<ComboBox>(f, "ddlTemplate");
                // A freshly opened form has no sheet chosen. Everything checked after this comes
                // from selecting the template.
                Assert.Equal("", Get<ComboBox>(f, "ddlSheetName").SelectedItem ?? "");
                templates.SelectedItem = template;
                Assert.Equal(new[] { "Name", "Alias" }, Get<CheckedListBox>(f, "selectedColumnCheckBoxList").CheckedItems.Cast<string>());
                Assert.False(Get<CheckBox>(f, "IncludeOperationChkBox").Checked);
                Assert.False(Get<CheckBox>(f, "chkExportAttributesInMainSheet").Checked);
                // The template also restores the workbook path it was saved with.
                Assert.Equal(book, Get<TextBox>(f, "FileNameTextBox").Text);
                Assert.Equal("Elements", Get<ComboBox>(f, "ddlSheetName").SelectedItem);
                Assert.Equal("Attributes", Get<ComboBox>(f, "ddlAttributeSelectedSheet").SelectedItem);
                // Save As asks for a name, and Run answers with the template name plus " copy".
                Click(f, "btnSaveAs");
                listed = templates.Items.Cast<string>().ToList();
            }, template + " copy");

            // The list begins with an empty entry and the user-defined heading, followed by the
            // templates.
            Assert.Equal(new[] { "", Globals.PROFILE_TYPE_USER_DEFINED }, listed.Take(2));
            Assert.Contains(template, listed);
            Assert.Contains(template + " copy", listed);
        }

        [Fact]
        public void ProfileManagerEditsATemplateInTheExportForm()
        {
            SaveTemplate();
            List<string> columns = null;
            // The profile manager's Edit opens the export form with the template loaded. The steps
            // only read the checked columns back.
            Run(() => addin.EA_MenuClick(repository, "TreeView", CommonUtilities.ProfileManagers, CommonUtilities.ExportExcelProfiles),
                f => columns = Get<CheckedListBox>(f, "selectedColumnCheckBoxList").CheckedItems.Cast<string>().ToList());
            Assert.Equal(new[] { "Name", "Alias" }, columns);
        }

        [Fact]
        public void ExportProfileReadsBackWhatItWrote()
        {
            // The sheet name holds an ampersand, quotes and angle brackets, and the path and the
            // connector column hold an ampersand and an apostrophe. Reading them back unchanged
            // shows the written XML escapes each of them.
            const string sheet = "Q&A \"1\" <x>";
            var d = new EAExportProfile.Document { sheetName = sheet, attributeSheetName = "A", operationSheetName = "O", UseCaseSheetName = "R", glossarySheetName = "G", testcaseSheetName = "T", ConnectorSheetName = "C",
                GenerateHeaders = true, includeAttributes = true, includeUsecase = true, addOperationMainSheet = true, includeTestCase = false, ExpSpecificStereo = true, includeConnectorProperties = true };
            string xml = new EAExportProfile { name = "n", description = "d", type = "2", version = "1.0", appVersion = "1.0", sampleDocumentPath = "/tmp/a&b.xlsx", profileType = "ExportToExcel" }.Create(d,
                new List<EAExportProfile.Document.selectedColumnProperty> { new EAExportProfile.Document.selectedColumnProperty { sheetname = sheet, selectedColumn = "Link :Class/Association/All/Name/-Buyer's" } },
                new List<EAExportProfile.Document.includeElementTypeProperty> { new EAExportProfile.Document.includeElementTypeProperty { sheetname = sheet, includeElementTypes = "Class" } },
                new List<EAExportProfile.Document.includeElementStereotypeFiltering> { new EAExportProfile.Document.includeElementStereotypeFiltering { sheetname = sheet, includeElementStereotypes = "a, b" } },
                new List<EAExportProfile.Document.includeAttributeProperty> { new EAExportProfile.Document.includeAttributeProperty { attributeSheetName = "A", includeAttributeProperties = "Type" } },
                new List<EAExportProfile.Document.includeOperationProperty> { new EAExportProfile.Document.includeOperationProperty { operationSheetName = "O", includeOperationProperties = "Parameter" } },
                new List<EAExportProfile.Document.includeDiagramTypeProperty> { new EAExportProfile.Document.includeDiagramTypeProperty { sheetname = sheet, includeDiagramTypes = "Use Case" } },
                new List<EAExportProfile.Document.connectorDefinition> { new EAExportProfile.Document.connectorDefinition { connectorColumnName = "Buyer's", connectorParentelemetTypeName = "Class", connectorConTypeName = "Association", connectorDirectionParentelemetTypeName = "Outgoing", connectorToelemetTypeName = "All", connectorColumnValueAttribute = "Name", connectorStereotype = "", connectorToElementStereotype = "x", connectorDelimiter = ";" } },
                new List<EAExportProfile.Document.includeGlossaryProperty> { new EAExportProfile.Document.includeGlossaryProperty { sheetname = "G", includeGlossaryProp = "Meaning" } },
                new List<EAExportProfile.Document.includeTestCaseProperty> { new EAExportProfile.Document.includeTestCaseProperty { testcaseSheetName = "T", includeTestCaseProperties = "Run By" } },
                new List<EAExportProfile.Document.includeScenarioProperty> { new EAExportProfile.Document.includeScenarioProperty { UseCaseSheetName = "R", includeScenarioProperties = "Scenario_BasicPath_Steps" } },
                new List<EAExportProfile.Document.includeConnectorProperty> { new EAExportProfile.Document.includeConnectorProperty { ConnectorSheetName = "C", includeConnectorProperties = "tag_Weight" } },
                new List<EAExportProfile.Document.selectedConnectorSrcProperty> { new EAExportProfile.Document.selectedConnectorSrcProperty { ConnectorSheetName = "C", selectedConnectorSrcProperties = "Alias" } },
                new List<EAExportProfile.Document.selectedConnectorTgtProperty> { new EAExportProfile.Document.selectedConnectorTgtProperty { ConnectorSheetName = "C", selectedConnectorTgtProperties = "Status" } });

            Assert.Equal("/tmp/a&b.xlsx|ExportToExcel", string.Join("|", new EAExportProfile().Read(xml).Select(p => p.sampleDocumentPath + "|" + p.profileType)));
            var read = new EAExportProfile.Document().Read(xml).Single();
            // ExpAllStereo was never set and reads back as false. includeTestCase was set to false
            // and stays false, while every other flag reads back true.
            Assert.Equal(new object[] { sheet, "R", "G", "T", "C", true, true, true, true, false, true, true, false },
                new object[] { read.sheetName, read.UseCaseSheetName, read.glossarySheetName, read.testcaseSheetName, read.ConnectorSheetName, read.GenerateHeaders, read.includeAttributes, read.includeUsecase, read.addOperationMainSheet, read.includeTestCase, read.ExpSpecificStereo, read.includeConnectorProperties, read.ExpAllStereo });
            Assert.Equal("Link :Class/Association/All/Name/-Buyer's", new EAExportProfile.Document.selectedColumnProperty().Read(xml).Single().selectedColumn);
            // The connector definition keeps its direction, target stereotype and delimiter, not
            // only its name.
            Assert.Equal("Buyer's|Outgoing|x|;", string.Join("|", new EAExportProfile.Document.connectorDefinition().Read(xml).Select(c => c.connectorColumnName + "|" + c.connectorDirectionParentelemetTypeName + "|" + c.connectorToElementStereotype + "|" + c.connectorDelimiter)));
            Assert.Equal(new[] { "Class", "a, b", "Type", "Parameter", "Use Case", "Meaning", "Run By", "Scenario_BasicPath_Steps", "tag_Weight", "Alias", "Status" }, new[]
            {
                new EAExportProfile.Document.includeElementTypeProperty().Read(xml).Single().includeElementTypes,
                new EAExportProfile.Document.includeElementStereotypeFiltering().Read(xml).Single().includeElementStereotypes,
                new EAExportProfile.Document.includeAttributeProperty().Read(xml).Single().includeAttributeProperties,
                new EAExportProfile.Document.includeOperationProperty().Read(xml).Single().includeOperationProperties,
                new EAExportProfile.Document.includeDiagramTypeProperty().Read(xml).Single().includeDiagramTypes,
                new EAExportProfile.Document.includeGlossaryProperty().Read(xml).Single().includeGlossaryProp,
                new EAExportProfile.Document.includeTestCaseProperty().Read(xml).Single().includeTestCaseProperties,
                new EAExportProfile.Document.includeScenarioProperty().Read(xml).Single().includeScenarioProperties,
                new EAExportProfile.Document.includeConnectorProperty().Read(xml).Single().includeConnectorProperties,
                new EAExportProfile.Document.selectedConnectorSrcProperty().Read(xml).Single().selectedConnectorSrcProperties,
                new EAExportProfile.Document.selectedConnectorTgtProperty().Read(xml).Single().selectedConnectorTgtProperties
            });
        }

        [Fact]
        public void ExportWithoutWorkbookOrToAnOpenWorkbookSaysSoAndWritesNothing()
        {
            // Snapshot of the workbook. The final assertion requires both failed exports to leave
            // it byte for byte unchanged.
            byte[] before = File.ReadAllBytes(book);
            Export(f =>
            {
                // Export is pressed before any workbook is browsed, which gives the first message.
                Click(f, "btnExport");
                Click(f, "buttonBrowse");
                Choose(f, "ddlSheetName", "Elements");
                // FileShare.None locks the workbook for the length of the click, so the export
                // finds it in use.
                using (File.Open(book, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                    Click(f, "btnExport");
            });

            Assert.Contains("Select the workbook to export to.", messages[0]);
            Assert.Contains("The selected workbook is open in another program.", messages[1]);
            Assert.Equal(before, File.ReadAllBytes(book));
        }
    }
}
