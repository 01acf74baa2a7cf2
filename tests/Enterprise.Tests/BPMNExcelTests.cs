/*
 * Tests the add-in's "BPMN to Excel" command, both as a workbook and as a repository tab, against
 * a fresh temporary repository file. The constructor opens that file, connects the add-in and
 * builds two diagrams through NewDiagram, Add and Flow. Dispose removes the tab, closes the
 * repository and deletes the file, so each test works on its own file. Click drives the menu
 * through the confirmation dialog and gathers message box texts, while Shown, SheetName and Rows
 * read back the workbook whose path Excel.Application.LastShown holds. The last test skips the UI
 * and builds the table directly from the static Session fields.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace Enterprise.Tests
{
    /// <summary>002's "BPMN to Excel": the workbook with a sheet per BPMN diagram, and the BPMN Spreadsheet tab.</summary>
    public class BPMNExcelTests : IDisposable
    {
        /// <summary>
        /// A new GUID per instance, and xUnit makes one instance per test, so no two tests share a
        /// repository file.
        /// </summary>
        readonly string file = Path.Combine(Path.GetTempPath(), "bpmn-excel-" + Guid.NewGuid() + ".qea");
        readonly EA.Repository repository;
        readonly EABPMNVisioImporter.Addin addin = new EABPMNVisioImporter.Addin();
        readonly EA.Package package;
        readonly EA.Diagram orders, returns;

        /// <summary>
        /// Root and Menu are the location and item passed to EA_MenuClick; Tab is the title that
        /// Dispose removes, that the tab test looks up among open forms, and that IsTabOpen is
        /// asked about.
        /// </summary>
        const string Root = "-&BPMN Visualizer", Menu = "BPMN to Excel", Tab = "BPMN Spreadsheet";

        /// <summary>A package holding two BPMN diagrams: an order flow with a lane and a branch, and a returns flow.</summary>
        public BPMNExcelTests()
        {
            repository = EAHost.Program.Open(file, "Processes");
            addin.EA_Connect(repository);
            package = repository.GetTreeSelectedPackage();
            orders = NewDiagram("Order handling");
            // Only the start event, the check and the gateway get the lane as parent, which is why
            // the gateway rows expect SL100 in Parent and the table test finds the lane's ID as
            // the check's Parent.
            var lane = Add(orders, "Sales", "Lane");
            var received = Add(orders, "Order received", "StartEvent", lane);
            var check = Add(orders, "Check order", "Activity", lane);
            var valid = Add(orders, "Valid?", "Gateway", lane);
            var ship = Add(orders, "Ship order", "Activity");
            var done = Add(orders, "Order done", "EndEvent");
            Flow(received, check, "");
            Flow(check, valid, "");
            // The gateway's two outgoing flows carry the names "yes" and "no"; both the sheet and
            // the table list the gateway once per outgoing flow, so the table test counts seven
            // rows for the six elements.
            Flow(valid, ship, "yes");
            Flow(valid, done, "no");
            Flow(ship, done, "");
            returns = NewDiagram("Returns");
            // The returns diagram shares the package, so with only the package selected both
            // diagrams are exported.
            Flow(Add(returns, "Return received", "StartEvent"), Add(returns, "Refund", "Activity"), "");
        }

        public void Dispose()
        {
            repository.RemoveTab(Tab);
            // The repository is closed before File.Delete so it no longer holds the file when it
            // is removed.
            repository.CloseFile();
            File.Delete(file);
        }

        EA.Diagram NewDiagram(string name)
        {
            EA.Diagram d = package.Diagrams.AddNew(name, "Analysis");
            d.Update();
            return d;
        }

        EA.Element Add(EA.Diagram diagram, string name, string stereotype, EA.Element parent = null)
        {
            // Every node is created as an Activity element and gets its BPMN kind only from the
            // stereotype, e.g. "Gateway" becomes "BPMN2.0::Gateway"; ParentID is 0 when no parent
            // is given.
            EA.Element e = package.Elements.AddNew(name, "Activity");
            e.Stereotype = "BPMN2.0::" + stereotype;
            e.ParentID = parent?.ElementID ?? 0;
            e.Update();
            // The element belongs to the package; this diagram object is what places it on the
            // given diagram.
            EA.DiagramObject o = diagram.DiagramObjects.AddNew("", "");
            o.ElementID = e.ElementID;
            o.Update();
            return e;
        }

        static void Flow(EA.Element from, EA.Element to, string name)
        {
            // The connector is owned by the source element and points at the target through
            // SupplierID; its name is what the sheet shows under Connector Names.
            EA.Connector c = from.Connectors.AddNew(name, "ControlFlow");
            c.SupplierID = to.ElementID;
            c.Stereotype = "BPMN2.0::SequenceFlow";
            c.Update();
        }

        /// <summary>
        /// Reads a private instance field by reflection; GetField returns null for an unknown name,
        /// so a renamed field ends in a NullReferenceException rather than a quiet pass.
        /// </summary>
        static T Get<T>(object o, string field) =>
            (T)o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

        /// <summary>Clicks "BPMN to Excel", chooses the output in the dialog and presses OK; returns the messages shown.</summary>
        List<string> Click(bool tab)
        {
            var messages = new List<string>();
            // Ui.Run is handed the menu click and a handler called with each form that appears;
            // the handler returns false for forms it leaves alone.
            Ui.Run(() => addin.EA_MenuClick(repository, "TreeView", Root, Menu), f =>
            {
                if (f is EABPMNVisioImporter.Model.ConfirmAction c)
                {
                    // The radio button decides the output: rdoSpreadsheet for the tab, rdoWorkbook
                    // for the workbook.
                    Get<RadioButton>(c, tab ? "rdoSpreadsheet" : "rdoWorkbook").Checked = true;
                    return Get<Button>(c, "btnOK").PerformClickAndTrue();
                }
                // Message boxes are recognised by type name; their text is kept for the caller
                // before the box is closed.
                if (f.GetType().Name == "MessageBoxForm") { messages.Add(Ui.Texts(f)); return Ui.Close(f); }
                return false;
            });
            return messages;
        }

        /// <summary>The workbook the Excel stand-in wrote when the job made Excel visible (read, then the file goes).</summary>
        static Excel.Workbook Shown(string before)
        {
            // A LastShown unchanged from the value taken before the click means no workbook was
            // shown, and the test fails here rather than reading an older file.
            Assert.NotEqual(before, Excel.Application.LastShown);
            var wb = new Excel.Application().Workbooks.Open(Excel.Application.LastShown);
            File.Delete(Excel.Application.LastShown);
            return wb;
        }

        /// <summary>
        /// Names over ten characters are cut to ten plus "...", then "_" and the diagram ID are
        /// added: "Order handling" (14 characters) becomes "Order hand..._" followed by its ID,
        /// while "Returns" stays whole.
        /// </summary>
        static string SheetName(EA.Diagram d) => (d.Name.Length > 10 ? d.Name.Substring(0, 10) + "..." : d.Name) + "_" + d.DiagramID;

        /// <summary>The sheet's rows under the header row 3, columns B to I, as text.</summary>
        static List<string[]> Rows(Excel.Worksheet sheet)
        {
            var rows = new List<string[]>();
            // Data starts at row 4 and stops at the first row with an empty column C (Action ID).
            // Columns 2 to 9 map to indices 0 GUID, 1 Action ID, 2 Action Name, 3 Action Type, 4
            // Next Action IDs, 5 Connector Names, 6 Connector Types, 7 Parent; empty cells become
            // "" through Convert.ToString.
            for (int r = 4; (object)sheet.Cells[r, 3].Value != null; r++)
                rows.Add(Enumerable.Range(2, 8).Select(c => Convert.ToString((object)sheet.Cells[r, c].Value)).ToArray());
            return rows;
        }

        [Fact]
        public void WorkbookHasASheetPerDiagramWithItsFlowsListsPictureAndTheHiddenCredentials()
        {
            string before = Excel.Application.LastShown;
            Click(tab: false);

            var wb = Shown(before);
            var names = wb.Worksheets.Cast<Excel.Worksheet>().Select(s => s.Name).ToList();
            // Both lists are sorted before comparing, so sheet order is not tested, only one sheet
            // per diagram plus the credentials sheet.
            Assert.Equal(new[] { SheetName(orders), SheetName(returns), EAWordImporter.CommonUtilities.CredentialsSheet }.OrderBy(n => n), names.OrderBy(n => n));

            Excel.Worksheet sheet = wb.Worksheets[SheetName(orders)];
            Assert.Equal(new[] { "GUID", "Action ID", "Action Name", "Action Type", "Next Action IDs", "Connector Names", "Connector Types", "Parent" },
                Enumerable.Range(2, 8).Select(c => (string)sheet.Cells[3, c].Value).ToArray());
            var rows = Rows(sheet);
            // The gateway has a row per outgoing flow, so rows are grouped by name and the first
            // row's Action ID is taken.
            var ids = rows.GroupBy(r => r[2]).ToDictionary(g => g.Key, g => g.First()[1]);
            Assert.Equal("SL100", ids["Sales"]);
            // Joins the sorted Next Action IDs over all rows of an element, so the gateway's two
            // rows give both targets, comma-separated.
            string Next(string name) => string.Join(",", rows.Where(r => r[2] == name).Select(r => r[4]).OrderBy(n => n));
            Assert.Equal(ids["Check order"], Next("Order received"));
            Assert.Equal(string.Join(",", new[] { ids["Ship order"], ids["Order done"] }.OrderBy(n => n)), Next("Valid?"));
            Assert.Equal(new[] { "no", "yes" }, rows.Where(r => r[2] == "Valid?").Select(r => r[5]).OrderBy(n => n));
            Assert.All(rows.Where(r => r[2] == "Valid?"), r => Assert.Equal(("Gateway", "SequenceFlow", "SL100"), (r[3], r[6], r[7])));
            Excel.Worksheet returnsSheet = wb.Worksheets[SheetName(returns)];
            Assert.Equal(((EA.Element)package.Elements.GetByName("Refund")).ElementGUID, Rows(returnsSheet).Single(r => r[2] == "Refund")[0]);
            Excel.Range type = sheet.Cells[4, 5];
            // E4 is the Action Type cell of the first data row; its list validation takes the
            // element list joined with commas.
            Assert.Equal(string.Join(",", EAWordImporter.CommonUtilities.elementLists), type.Validation.Formula1);
            Assert.Equal("DIAGRAM", sheet.Shapes.Item(1).Name);
            // The diagram picture is named by the diagram GUID plus ".jpg" under
            // ExcelBPMNdiagPath, with backslashes turned into slashes; it must be gone once
            // embedded.
            Assert.False(File.Exists(EAWordImporter.Globals.ExcelBPMNdiagPath.Replace('\\', '/') + orders.DiagramGUID + ".jpg"));   // embedded, then deleted

            Excel.Worksheet credentials = wb.Worksheets[EAWordImporter.CommonUtilities.CredentialsSheet];
            Assert.Equal(Excel.XlSheetVisibility.xlSheetHidden, credentials.Visible);
            string connection = credentials.Cells[1, 2].Value;
            // Each credentials value holds text, an asterisk and the ciphertext; the part after
            // the first asterisk decrypts to the connection string here and to the package GUID in
            // the next row.
            Assert.Equal(repository.ConnectionString, EAWordImporter.CommonUtilities.DecryptCipherTextToPlainText(connection.Split('*')[1]));
            string packageGuid = credentials.Cells[2, 2].Value;
            Assert.Equal(package.PackageGUID, EAWordImporter.CommonUtilities.DecryptCipherTextToPlainText(packageGuid.Split('*')[1]));
            string listed = credentials.Cells[3, 3].Value;
            Assert.Contains(SheetName(orders), listed);
            Assert.Contains(SheetName(returns), listed);
        }

        [Fact]
        public void WithADiagramSelectedTheWorkbookHoldsThatDiagramsSheet()
        {
            // With a diagram selected in the tree, only that diagram is exported, next to the
            // credentials sheet.
            repository.TreeSelectedDiagramID = returns.DiagramID;
            string before = Excel.Application.LastShown;
            Click(tab: false);

            var wb = Shown(before);
            Assert.Equal(new[] { SheetName(returns), EAWordImporter.CommonUtilities.CredentialsSheet }.OrderBy(n => n),
                wb.Worksheets.Cast<Excel.Worksheet>().Select(s => s.Name).OrderBy(n => n));
            Excel.Worksheet sheet = wb.Worksheets[SheetName(returns)];
            Assert.Equal(new[] { "Refund", "Return received" }, Rows(sheet).Select(r => r[2]).OrderBy(n => n));
        }

        [Fact]
        public void TabShowsAPagePerDiagramSaysItIsOpenWhenClickedAgainAndOpensAgainOnceClosed()
        {
            Click(tab: true);

            // The first click opens one window titled Tab, whose pages are named by diagram name,
            // not by SheetName.
            Form window = Application.OpenForms.Cast<Form>().Single(f => f.Text == Tab);
            var pages = Ui.Find<TabControl>(window).TabPages.Cast<TabPage>().ToList();
            Assert.Equal(new[] { "Order handling", "Returns" }, pages.Select(p => p.Text).OrderBy(n => n));
            var grid = (DataTable)Ui.Find<DataGridView>(pages.Single(p => p.Text == "Returns")).DataSource;
            Assert.Contains(grid.Rows.Cast<DataRow>(), r => r["Action Name"].ToString() == "Refund");

            // A second click while the window is open shows the message that the tab is active.
            var messages = Click(tab: true);
            Assert.Contains(messages, m => m.Contains(EABPMNVisioImporter.Common.LanguageUtilities.GetStringValue("BPMN_SPREADSHEET_TAB_IS_ACTIVE")));

            // After closing, a further click shows no messages and leaves exactly one visible
            // window with that title.
            window.Close();
            Assert.Empty(Click(tab: true));
            Assert.Single(Application.OpenForms.Cast<Form>(), f => f.Text == Tab && f.Visible);
        }

        [Fact]
        public void APackageWithoutBpmnDiagramsSaysSoForTheTabAndTheWorkbook()
        {
            // A subpackage with no diagrams is selected, so both outputs stop at the no-diagrams
            // message and no tab is opened.
            EA.Package empty = package.Packages.AddNew("Empty", "");
            empty.Update();
            repository.TreeSelectedPackageID = empty.PackageID;
            string message = EABPMNVisioImporter.Common.LanguageUtilities.GetStringValue("ALERT_MESSAGE_NO_BPMN_DIAGRAMS");

            Assert.Contains(Click(tab: true), m => m.Contains(message));
            Assert.Contains(Click(tab: false), m => m.Contains(message));
            Assert.Equal(0, repository.IsTabOpen(Tab));
        }

        [Fact]
        public void TheBpmnTableHasARowPerElementAndFlowWithNextActionsAndParents()
        {
            // LoadPredefinedBPMNExcelTable takes only a sheet name, so the repository and diagram
            // are handed over through the static Session fields first.
            EAWordImporter.Session.Repository = repository;
            EAWordImporter.Session.diagram = orders;
            DataTable table = EAWordImporter.CommonUtilities.LoadPredefinedBPMNExcelTable("Orders_1");

            // Rows with an empty Action Name are left out before counting.
            var rows = table.Rows.Cast<DataRow>().Where(r => r["Action Name"].ToString() != "").ToList();
            Assert.Equal(7, rows.Count);   // six elements, the gateway once per outgoing flow
            var id = rows.GroupBy(r => r["Action Name"].ToString()).ToDictionary(g => g.Key, g => g.First()["Action ID"].ToString());
            Assert.Equal("SL100", id["Sales"]);
            // The lane takes SL100; every other element's ID starts with E1.
            Assert.True(rows.Where(r => r["Action Type"].ToString() != "Lane").All(r => r["Action ID"].ToString().StartsWith("E1")));
            Assert.Equal(id["Valid?"], rows.Single(r => r["Action Name"].ToString() == "Check order")["Next Action IDs"]);
            Assert.Equal(id["Sales"], rows.First(r => r["Action Name"].ToString() == "Check order")["Parent"]);
            // The end event has no outgoing flow, so its Next Action IDs cell is DBNull.
            Assert.Equal(DBNull.Value, rows.Single(r => r["Action Name"].ToString() == "Order done")["Next Action IDs"]);
            // The sheet name passed in ends up in the SheetName column of the table's last row.
            Assert.Equal("Orders_1", table.Rows[table.Rows.Count - 1]["SheetName"]);
        }
    }
}
