/*
 * Drives the Visio importer add-in through its menu inside a hosted repository and checks what
 * each import leaves in the model. xUnit builds a new instance for every test, so each test gets a
 * fresh repository in its own temporary file, and the add-in is connected to it before any menu
 * call. RunImport clicks Import and answers each form the click raises: first the file chooser,
 * then an optional handler from the test. It reads and closes any other window as a message.
 * Imported then finds the new package by the drawing's file name under the package selected in the
 * tree.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Enterprise.Tests
{
    public class VisioImportTests : IDisposable
    {
        /// <summary>
        /// The GUID keeps each test's repository file apart from any other run's.
        /// </summary>
        readonly string file = Path.Combine(Path.GetTempPath(), "visio-" + Guid.NewGuid() + ".qea");
        readonly EA.Repository repository;
        readonly VisioImport.Addin addin = new VisioImport.Addin();

        public VisioImportTests()
        {
            repository = EAHost.Program.Open(file, "Imports");
            // Connects the add-in once the repository is open, so the menu calls of every test
            // reach it with this repository.
            addin.EA_Connect(repository);
        }

        public void Dispose()
        {
            repository.CloseFile();
            // Keeps a copy of the repository at a fixed temp path, overwritten by each test,
            // before the per-test file is removed.
            File.Copy(file, "/tmp/last.qea", true); File.Delete(file);
        }

        [Fact]
        public void MenuShowsItsItemsAndTheRefusedLicenceLeavesOnlyHelpAndAbout()
        {
            // With an empty parent the add-in returns only its top-level item as a string; asking
            // again with that item returns the submenu as an array.
            string root = (string)addin.EA_GetMenuItems(repository, "TreeView", "");
            var items = (string[])addin.EA_GetMenuItems(repository, "TreeView", root);

            // A leading "-" marks the item as a submenu in EA's add-in menu convention.
            Assert.StartsWith("-", root);
            // The first entry is skipped; the rest must be a separator, Help and About in that
            // order.
            Assert.Equal(new[] { "-", "&Help", "&About" }, items.Skip(1));
            // Separators are dropped before the host is asked which items it enables; with the
            // licence refused, only Help and About remain.
            var enabled = items.Where(i => i != "-").Where(i => EAHost.Program.IsEnabled(addin, repository, root, i));
            Assert.Equal(new[] { "&Help", "&About" }, enabled);
        }

        /// <summary>
        /// The menu path that RunImport and the About test click; Root carries the same leading "-"
        /// as the item the menu returns.
        /// </summary>
        const string Root = "-&Visio Importer", Import = "&Import Visio Drawing(s)...";

        /// <summary>Clicks Import (behind the licence check), picks the drawings and answers the dialogs; returns the texts of the message boxes.</summary>
        List<string> RunImport(Func<Form, bool> other, params string[] drawings)
        {
            // Set once the file chooser has taken the drawings, so later forms are not offered the
            // files again.
            bool chosen = false;
            var messages = new List<string>();
            Ui.Run(() => addin.EA_MenuClick(repository, "TreeView", Root, Import), f =>
            {
                // The assignment evaluates to true, so the handler reports the chooser answered
                // and flips the flag in the same step.
                if (!chosen && Ui.ChooseFiles(f, drawings.Select(Ui.Data).ToArray())) return chosen = true;
                // Until the drawings are chosen, the import dialog is not answered.
                if (f is VisioImport.ImportDlg && !chosen) return false;
                // The test's own handler sees each remaining form first; when it returns true, the
                // defaults below are skipped for that form.
                if (other != null && other(f)) return true;
                // The import dialog is closed without being recorded, so messages holds only the
                // other windows' texts.
                if (f is VisioImport.ImportDlg) return Ui.Close(f);
                // Any other window, such as a message box, is recorded by its texts and closed; an
                // empty list means the import raised none.
                messages.Add(Ui.Texts(f));
                return Ui.Close(f);
            });
            return messages;
        }

        /// <summary>
        /// Looks in the tree-selected package by name; CancellingTheConversionSkipsTheDrawing
        /// relies on it giving null when no such package was made.
        /// </summary>
        EA.Package Imported(string name) => ((EA.Package)repository.GetTreeSelectedPackage()).Packages.GetByName(name);

        [Fact]
        public void ImportMakesAPackageWithTheDrawingsPageElementsAndConnectors()
        {
            var messages = RunImport(null, "flowchart.vsdx");

            Assert.Empty(messages);
            EA.Package package = Imported("flowchart.vsdx");
            EA.Diagram diagram = package.Diagrams.GetByName("Page-1");
            Assert.Equal("Activity", diagram.Type);
            var elements = package.Elements.Cast<EA.Element>().ToDictionary(e => e.Name, e => e.Type);
            Assert.Equal("StateNode", elements["Start"]);
            Assert.Equal("Action", elements["Process order"]);
            Assert.Equal("Decision", elements["Valid?"]);
            // The page carries four placed objects; only three of them are checked by name.
            Assert.Equal(4, diagram.DiagramObjects.Count);
            EA.Element start = package.Elements.GetByName("Start");
            Assert.Equal("Start/End", ((EA.TaggedValue)start.TaggedValues.GetByName("visio_master")).Value);
            var placed = diagram.DiagramObjects.Cast<EA.DiagramObject>().Single(o => o.ElementID == start.ElementID);
            // The box is 120 wide (450 to 570) and 45 high (-97 down to -142), with top above
            // bottom as the values show.
            Assert.Equal(new[] { 450, -97, 570, -142 }, new[] { placed.left, placed.top, placed.right, placed.bottom });
            // Each link on the page is resolved to its connector and written as client ->
            // supplier; links of any type other than ControlFlow are dropped.
            var flows = diagram.DiagramLinks.Cast<EA.DiagramLink>().Select(l => repository.GetConnectorByID(l.ConnectorID))
                .Where(c => c.Type == "ControlFlow").Select(c => repository.GetElementByID(c.ClientID).Name + " -> " + repository.GetElementByID(c.SupplierID).Name);
            // Ordering by length makes the comparison stable: "Start -> Process order" has 22
            // characters and "Process order -> Valid?" has 23.
            Assert.Equal(new[] { "Start -> Process order", "Process order -> Valid?" }, flows.OrderBy(x => x.Length));
        }

        [Fact]
        public void ElementsOfEarlierDiagramsAreReusedAndTheirNewFlowIsHiddenThereOnce()
        {
            // The drawing's Start and Process shapes were imported before, onto the diagram Overview.
            EA.Package earlier = ((EA.Package)repository.GetTreeSelectedPackage()).Packages.AddNew("Earlier", "");
            earlier.Update();
            EA.Diagram overview = earlier.Diagrams.AddNew("Overview", "Activity");
            overview.Update();
            // Each element gets a fixed GUID, and the checks below fetch Start and Process order
            // by it.
            foreach (var (name, guid) in new[] { ("Start", "{6F1B4C2A-0D3E-4C5B-9A7E-1F2D3C4B5A01}"), ("Process order", "{6F1B4C2A-0D3E-4C5B-9A7E-1F2D3C4B5A02}") })
            {
                EA.Element e = earlier.Elements.AddNew(name, "Action");
                e.Update();
                // After Update the element has a row in t_object under its ElementID, so its
                // ea_guid column can be overwritten there.
                repository.Execute("UPDATE t_object SET ea_guid = '" + guid + "' WHERE Object_ID = " + e.ElementID);
                // Places each element on Overview, so the import meets it on an earlier diagram.
                EA.DiagramObject o = overview.DiagramObjects.AddNew("", "");
                o.ElementID = e.ElementID;
                o.Update();
            }

            RunImport(null, "flowchart.vsdx");

            EA.Element start = repository.GetElementByGuid("{6F1B4C2A-0D3E-4C5B-9A7E-1F2D3C4B5A01}");
            // Single proves Start has exactly one outgoing connector, the flow the import added,
            // and no second copy.
            EA.Connector flow = start.Connectors.Cast<EA.Connector>().Single(c => c.ClientID == start.ElementID);
            Assert.Equal("{6F1B4C2A-0D3E-4C5B-9A7E-1F2D3C4B5A02}", repository.GetElementByID(flow.SupplierID).ElementGUID);
            // The diagram is read again by ID to see the links the import added; Single shows the
            // flow appears there once.
            EA.DiagramLink hidden = Assert.Single(repository.GetDiagramByID(overview.DiagramID).DiagramLinks.Cast<EA.DiagramLink>(), l => l.ConnectorID == flow.ConnectorID);
            Assert.True(hidden.IsHidden);
        }

        [Fact]
        public void UnknownTemplateTakesTheConversionChosenInTheDialog()
        {
            var messages = RunImport(f =>
            {
                if (!(f is VisioImport.DefaultDiagramsDlg d)) return false;
                d.List1.SelectedIndex = 3; // Class
                d.cmdOK.PerformClick();
                return true;
            }, "unknown.vsdx");

            Assert.Empty(messages);
            EA.Package package = Imported("unknown.vsdx");
            // The first diagram and the elements take the type chosen in the dialog rather than
            // one from the drawing's template.
            Assert.Equal("Class", ((EA.Diagram)package.Diagrams.GetAt(0)).Type);
            Assert.Equal("Class", ((EA.Element)package.Elements.GetByName("Customer")).Type);
            // The connector is found by its name in Customer's collection and must end at Order.
            EA.Connector places = ((EA.Element)package.Elements.GetByName("Customer")).Connectors.GetByName("places");
            Assert.Equal("Association", places.Type);
            Assert.Equal("Order", repository.GetElementByID(places.SupplierID).Name);
        }

        [Fact]
        public void CancellingTheConversionSkipsTheDrawing()
        {
            // Cancel is clicked in the conversion dialog, and the handler reports the form
            // answered.
            RunImport(f => f is VisioImport.DefaultDiagramsDlg d && d.cmdCancel.PerformClickAndTrue(), "unknown.vsdx");

            Assert.Null(Imported("unknown.vsdx"));
        }

        [Fact]
        public void ReportOfTheSecondDrawingListsItsShapes()
        {
            // Deleted first, so a report left by an earlier run cannot satisfy the checks.
            string report = Path.GetTempPath() + "Import.htm";
            File.Delete(report);
            // Three drawings: the first imports, the second is cancelled, and the third is the one
            // whose entry is selected for the report.
            RunImport(f =>
            {
                if (f is VisioImport.DefaultDiagramsDlg d) return d.cmdCancel.PerformClickAndTrue();   // the drawing between is cancelled
                if (!(f is VisioImport.ImportDlg)) return false;
                var list = Ui.Find<ListBox>(f);
                // FindLastIndex picks the last "Importing " line, the one for dangling.vsdx, so
                // the report covers that drawing and not flowchart's "Process order".
                list.SelectedIndex = list.Items.Cast<string>().ToList().FindLastIndex(s => s.StartsWith("Importing "));
                ((VisioImport.ImportDlg)f).cmdReport.PerformClick();
                return Ui.Close(f);
            }, "flowchart.vsdx", "unknown.vsdx", "dangling.vsdx");

            string html = File.ReadAllText(report);
            Assert.Contains("dangling.vsdx", html);
            Assert.Contains("Dangling connector", html);
            Assert.DoesNotContain("Process order", html);
        }

        [Fact]
        public void ShowErrorOpensTheWarningsDrawingAndNamesTheShape()
        {
            var messages = RunImport(f =>
            {
                if (!(f is VisioImport.ImportDlg)) return false;
                var list = Ui.Find<ListBox>(f);
                // The dangling drawing's warning line is selected before Show is pressed.
                list.SelectedIndex = list.Items.Cast<string>().ToList().FindIndex(s => s.Contains("Warning: Dangling connector"));
                ((VisioImport.ImportDlg)f).cmdShow.PerformClick();
                return Ui.Close(f);
            }, "dangling.vsdx");

            // The shown error names shape ID 1, and the drawing's package ends up with no
            // elements.
            Assert.Contains(messages, m => m.Contains("Shape with ID: = 1 can't be correctly imported"));
            Assert.Empty(Imported("dangling.vsdx").Elements.Cast<EA.Element>());
        }

        [Fact]
        public void HelpFromTheMenuAndTheDialogReachesTheDesktopsOpener()
        {
            // The expected path uses forward slashes, the form in which the opened path is
            // compared.
            string chm = (EAWordImporter.Globals.AppFolderPath + EAWordImporter.Globals.UserAppDataSuiteVisio).Replace('\\', '/') + "/VisioImport.chm";
            Assert.Equal(chm, Ui.Opened(() => addin.EA_MenuClick(repository, "TreeView", Root, "&Help")));
            // The same file opens from the import dialog's Help button, pressed once the drawing
            // has been chosen.
            Assert.Equal(chm, Ui.Opened(() => RunImport(f => f is VisioImport.ImportDlg d && d.cmdHelp.PerformClickAndTrue(), "flowchart.vsdx")));
        }

        [Fact]
        public void AboutShowsTheAssemblysCompanyAndVersion()
        {
            string text = null;
            // About is clicked through the same root item; the window it shows is read and closed.
            Ui.Run(() => addin.EA_MenuClick(repository, "TreeView", "-&Visio Importer", "&About"),
                f => { text = Ui.Texts(f); return Ui.Close(f); });

            Assert.Contains("Enterprise applications", text);
            Assert.Contains("1.0.0.0", text);
        }
    }
}
