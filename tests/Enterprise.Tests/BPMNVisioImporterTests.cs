using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EABPMNVisioImporter.Model;
using Xunit;

namespace Enterprise.Tests
{
    public class BPMNVisioImporterTests : IDisposable
    {
        readonly string file = Path.Combine(Path.GetTempPath(), "bpmn-" + Guid.NewGuid() + ".qea");
        readonly EA.Repository repository;
        readonly EABPMNVisioImporter.Addin addin = new EABPMNVisioImporter.Addin();
        readonly string profile = "Orders " + Guid.NewGuid().ToString("N").Substring(0, 8);

        const string Root = "-&BPMN Visualizer", ImportMenu = "-&Import Visio Document", ProfilesMenu = "-&Profile Manager";

        public BPMNVisioImporterTests()
        {
            repository = EAHost.Program.Open(file, "Processes");
            addin.EA_Connect(repository);
        }

        public void Dispose()
        {
            string profiles = EABPMNVisioImporter.Common.Session.VisioProfileDirPath.Replace('\\', '/');
            if (Directory.Exists(profiles))
                foreach (var f in Directory.GetFiles(profiles, "Orders*")) File.Delete(f);
            repository.CloseFile();
            File.Delete(file);
        }

        static T Get<T>(object o, string field)
        {
            for (Type t = o.GetType(); ; t = t.BaseType)
                if (t.GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance) is FieldInfo f) return (T)f.GetValue(o);
        }

        static void Call(object o, string method, params object[] args) =>
            o.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(o, args);

        /// <summary>
        /// Ticks "All" in the form's page selector (its drop-down of check boxes). The selector then
        /// sets the combo's text; a drop-down list under Mono keeps no text that is not an item, so
        /// the text change the form listens to is raised here.
        /// </summary>
        static void SelectAllPages(Form f)
        {
            var list = (CheckedListBox)EABPMNVisioImporter.Common.Globals.dropdownFormGlobal.Controls[0];
            list.SetItemChecked(0, true);
            for (int i = 0; i < 20; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
            Call(f, "MultiSelectCombo_TextChanged", Get<ComboBox>(f, "MultiSelectCombo"), EventArgs.Empty);
        }

        /// <summary>
        /// Answers the dialogs of a job: file dialogs get the drawing, Create Profile makes and
        /// saves a profile of all its pages, the progress form is closed when the import ends, and
        /// message boxes are read and closed. Other forms go to <paramref name="other"/>.
        /// </summary>
        List<string> Run(Action click, Func<Form, bool> other, string drawing = "bpmn.vsdx")
        {
            var messages = new List<string>();
            Ui.Run(click, f =>
            {
                if (f.Text == "Open Visio Document" && Ui.ChooseFiles(f, Ui.Data(drawing))) return true;
                if (f is EACreateProfile c && c.Text != "View Profile" && Get<Button>(c, "btnSave").Text == "&Save")
                {
                    Get<TextBox>(c, "txtProfileName").Text = profile;
                    Get<TextBox>(c, "profile_desc").Text = "Order handling";
                    Get<Button>(c, "btnBrowse").PerformClick();
                    SelectAllPages(c);
                    Get<Button>(c, "btnSave").PerformClick();
                    return true;
                }
                if (f is EABPMNVisioImporter.Common.EAProgressForm p)
                    return p.buttonClose.Enabled && Ui.Close(p);
                if (other != null && other(f)) return true;
                if (f is EAWordImporter.OpenSyncDocument) return Ui.Close(f);
                if (f is EAObdatoVisioImporter.Model.EAObdatoUnMappedObjects u) return Get<Button>(u, "btnClose").PerformClickAndTrue();
                if (f.GetType().Name == "MessageBoxForm") { messages.Add(Ui.Texts(f)); return Ui.Close(f); }
                return false;
            });
            return messages;
        }

        /// <summary>In the import dialog: makes a profile (Add New), picks the drawing, the profile and all pages, previews and imports.</summary>
        bool Import(Form f, string package, bool sync = false)
        {
            if (!(f is EAVisioImporter d)) return false;
            if (!File.Exists(EABPMNVisioImporter.Common.Session.VisioProfileDirPath.Replace('\\', '/') + profile + ".profile"))
                Get<Button>(d, "btnAddNew").PerformClick();
            Get<Button>(d, "btnBrowse").PerformClick();
            var profiles = Get<ComboBox>(d, "ddlProfile");
            Call(d, "profileLoad");
            profiles.SelectedItem = profile;
            SelectAllPages(d);
            Get<TextBox>(d, "txtPackName").Text = package;
            Get<CheckBox>(d, "chkEnableSync").Checked = sync;
            Get<Button>(d, "btnPreview").PerformClick();
            Get<Button>(d, "btnImport").PerformClick();
            return true;
        }

        EA.Package Imported(string package) =>
            ((EA.Package)((EA.Package)repository.GetTreeSelectedPackage()).Packages.GetByName(package))?.Packages.GetAt(0);

        [Fact]
        public void MenuShowsItsItemsAndTheRefusedLicenceLeavesOnlyHelpAndAbout()
        {
            Assert.Equal(Root, addin.EA_GetMenuItems(repository, "TreeView", ""));
            Assert.Equal(new[] { ImportMenu, ProfilesMenu, "BPMN to Excel", "Help", "About " }, (string[])addin.EA_GetMenuItems(repository, "TreeView", Root));
            var leaves = ((string[])addin.EA_GetMenuItems(repository, "TreeView", ImportMenu))
                .Concat((string[])addin.EA_GetMenuItems(repository, "TreeView", ProfilesMenu)).Concat(new[] { "BPMN to Excel", "Help", "About " });
            Assert.Equal(new[] { "Help", "About " }, leaves.Where(i => EAHost.Program.IsEnabled(addin, repository, Root, i)));
        }
    
        List<string> ImportDrawing(Func<Form, bool> other = null, bool sync = false, string drawing = "bpmn.vsdx") =>
            Run(() => addin.EA_MenuClick(repository, "TreeView", ImportMenu, "Import Microsoft Visio Document"), f => (other != null && other(f)) || Import(f, "Orders", sync), drawing);

        EA.Element Element(EA.Package page, string name) =>
            page.Elements.Cast<EA.Element>().SelectMany(e => new[] { e }.Concat(e.Elements.Cast<EA.Element>())).FirstOrDefault(e => e.Name == name);

        static string Tag(EA.Element e, string name) => ((EA.TaggedValue)e.TaggedValues.GetByName(name))?.Value;

        [Fact]
        public void ImportMakesAPackageAndABpmnDiagramPerPageWithAProfileMadeByCreateProfile()
        {
            var messages = ImportDrawing();

            Assert.Contains(messages, m => m.Contains("Import Completed!"));
            EA.Package drawing = Imported("Orders");
            Assert.Equal("bpmn", drawing.Name);
            Assert.Equal(new[] { "Order Process", "Returns" }, drawing.Packages.Cast<EA.Package>().Select(p => p.Name));
            foreach (EA.Package page in drawing.Packages)
                Assert.Equal("Analysis", ((EA.Diagram)page.Diagrams.GetByName(page.Name)).Type);
            EA.Package returns = drawing.Packages.GetByName("Returns");
            Assert.Equal(new[] { "Closed", "Refund", "Return received" }, returns.Elements.Cast<EA.Element>().Select(e => e.Name).OrderBy(n => n));
            Assert.Equal(3, ((EA.Diagram)returns.Diagrams.GetAt(0)).DiagramObjects.Count);
        }

        [Fact]
        public void ShapesTakeTheStereotypeOfTheirMasterAndLanesHoldTheirShapes()
        {
            List<string> previewed = null;
            ImportDrawing(f => f is EAVisioImporter d && Import(d, "Orders") && (previewed = Ui.Nodes(Get<TreeView>(d, "treeView1").Nodes)
                .Single(n => n.Text == "Check order").Nodes.Cast<TreeNode>().Single(n => n.Text == "Properties").Nodes.Cast<TreeNode>().Select(n => n.Text).ToList()) != null);
            // The preview lists the service task's type once.
            Assert.Single(previewed, "taskType: Service");

            EA.Package page = Imported("Orders").Packages.GetByName("Order Process");
            EA.Element lane = page.Elements.GetByName("Sales");
            Assert.Equal(("ActivityPartition", "BPMN2.0::Lane"), (lane.Type, lane.Stereotype));
            var inLane = lane.Elements.Cast<EA.Element>().ToDictionary(e => e.Name, e => e.Type + " " + e.Stereotype);
            Assert.Equal("Event BPMN2.0::StartEvent", inLane["Order received"]);
            Assert.Equal("Activity BPMN2.0::Activity", inLane["Check order"]);
            Assert.Equal("Decision BPMN2.0::Gateway", inLane["Valid?"]);
            Assert.Equal("Event BPMN2.0::EndEvent", inLane["Order done"]);
            Assert.Equal("Service", Tag(Element(page, "Check order"), "taskType"));
            Assert.Equal("Checks stock and credit", ((EA.TaggedValue)Element(page, "Check order").TaggedValues.GetByName("documentation")).Notes);
            Assert.Equal("Inclusive", Tag(Element(page, "Valid?"), "gatewayType"));
            Assert.Null(Element(page, "Ask the warehouse"));   // the unmapped shape, left unmapped
        }

        [Fact]
        public void FlowsJoinTheirEndsAndTakeTheirType()
        {
            ImportDrawing();

            EA.Package page = Imported("Orders").Packages.GetByName("Order Process");
            EA.Diagram diagram = page.Diagrams.GetByName("Order Process");
            var flows = diagram.DiagramLinks.Cast<EA.DiagramLink>().Select(l => repository.GetConnectorByID(l.ConnectorID))
                .ToDictionary(c => repository.GetElementByID(c.ClientID).Name + " -> " + repository.GetElementByID(c.SupplierID).Name);
            Assert.Equal(new[] { "Check order -> Valid?", "Order received -> Check order", "Ship order -> Order done", "Valid? -> Order done", "Valid? -> Ship order" }, flows.Keys.OrderBy(k => k));
            Assert.Equal(("ControlFlow", "BPMN2.0::SequenceFlow"), (flows["Valid? -> Ship order"].Type, flows["Valid? -> Ship order"].Stereotype));
            Assert.Equal("Expression", ((EA.ConnectorTag)flows["Valid? -> Ship order"].TaggedValues.GetByName("conditionType")).Value);
            Assert.Equal(("Dependency", "BPMN2.0::Association"), (flows["Valid? -> Order done"].Type, flows["Valid? -> Order done"].Stereotype));
        }

        [Fact]
        public void AnUnmappedShapeMappedInTheDialogIsImported()
        {
            ImportDrawing(f =>
            {
                if (!(f is EAObdatoVisioImporter.Model.EAObdatoUnMappedObjects u)) return false;
                Get<ComboBox>(u, "cmbBulkVisioShapeType").SelectedItem = "Sticky Note";
                Get<ComboBox>(u, "cmbBulkObjectType").SelectedItem = "DataObject";
                Get<Button>(u, "btnBulkApply").PerformClick();
                Get<Button>(u, "btnContinue").PerformClick();
                return true;
            });

            EA.Element note = Imported("Orders").Packages.GetByName("Order Process").Elements.GetByName("Ask the warehouse");
            Assert.Equal(("Artifact", "BPMN2.0::DataObject"), (note.Type, note.Stereotype));
        }

        [Fact]
        public void SyncWritesTheGuidsIntoACopyWhoseImportUpdatesTheSameElements()
        {
            string copy = Path.Combine(Path.GetTempPath(), "bpmn-sync-" + Guid.NewGuid() + ".vsdx");
            Func<Form, bool> savePath = f =>
            {
                if (!(f is EAWordImporter.SyncDocumentSavePath p)) return false;
                Get<TextBox>(p, "FileNameTextBox").Text = copy;
                Get<CheckBox>(p, "Syncchkbox").Checked = true;
                Get<Button>(p, "btnApply").PerformClick();
                return true;
            };
            ImportDrawing(savePath, sync: true);

            EA.Package page = Imported("Orders").Packages.GetByName("Returns");
            EA.Element refund = page.Elements.GetByName("Refund");
            var app = new Microsoft.Office.Interop.Visio.InvisibleApp();
            var doc = app.Documents.Open(copy);
            var pages = doc.Pages.Cast<Microsoft.Office.Interop.Visio.Page>().ToList();
            Assert.Contains(((EA.Diagram)page.Diagrams.GetAt(0)).DiagramGUID, pages[1].PageSheet["Prop.EAGUID"].FormulaU);
            Assert.Contains(refund.ElementGUID, pages[1].Shapes["Task"]["Prop.EAGUID"].FormulaU);
            doc.Close();

            const string counts = "SELECT (SELECT COUNT(*) FROM t_connector), (SELECT COUNT(*) FROM t_diagramobjects)";
            string before = repository.SQLQuery(counts);
            ImportDrawing(drawing: copy);
            Assert.Equal(before, repository.SQLQuery(counts));
            var refunds = repository.SQLQuery("SELECT ea_guid FROM t_object WHERE Name = 'Refund'");
            Assert.Equal(new[] { refund.ElementGUID }, System.Xml.Linq.XDocument.Parse(refunds).Descendants("ea_guid").Select(g => g.Value));
        }

        /// <summary>Picks a file in an open- or save-file dialog.</summary>
        static bool ChooseFile(Form f, string path)
        {
            var name = Ui.Find<ComboBox>(f, c => c.DropDownStyle != ComboBoxStyle.DropDownList);
            var ok = Ui.Find<Button>(f, b => b.Text == "Open" || b.Text == "Save");
            if (name == null || ok == null) return false;
            name.Text = path;
            ok.PerformClick();
            return true;
        }

        static List<string> Listed(Form manager) =>
            Get<DataGridView>(manager, "ProfileManagerGridView").Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value.ToString()).ToList();

        static void Select(Form manager, string name)
        {
            var grid = Get<DataGridView>(manager, "ProfileManagerGridView");
            grid.ClearSelection();
            grid.Rows.Cast<DataGridViewRow>().First(r => r.Cells[0].Value.ToString() == name).Selected = true;
        }

        [Fact]
        public void ProfileManagerCreatesEditsSavesAsDeletesExportsAndImportsProfiles()
        {
            string exported = Path.Combine(Path.GetTempPath(), profile.Replace(' ', '-') + ".profile");
            File.Delete(exported);
            var lists = new List<List<string>>();
            string copy = profile + " copy";
            int saveAsTries = 0;
            var messages = Run(() => addin.EA_MenuClick(repository, "TreeView", ProfilesMenu, "Microsoft Visio Profiles"), f =>
            {
                if (f is EACreateProfile edit && Get<Button>(edit, "btnSave").Text == "&Update")
                {
                    Get<TextBox>(edit, "profile_desc").Text = "Orders, edited";
                    return Get<Button>(edit, "btnSave").PerformClickAndTrue();
                }
                if (f is EAObdatoVisioImporter.Model.EAObdatoBPMNSaveAs saveAs)
                {
                    Get<TextBox>(saveAs, "txtName").Text = saveAsTries++ == 0 ? profile : copy;   // first over the existing one
                    return Get<Button>(saveAs, "btnAdd").PerformClickAndTrue() && saveAs.Result;
                }
                if (f.GetType().Name == "MessageBoxForm" && Ui.Texts(f).Contains("Do you want to delete"))
                    return Ui.Find<Button>(f, b => b.Text.Contains("Yes")).PerformClickAndTrue();
                if (ChooseFile(f, exported)) return true;
                if (!(f is EAProfileManager m)) return false;
                Get<Button>(m, "Create_profile").PerformClick();
                lists.Add(Listed(m));
                Select(m, profile);
                Get<Button>(m, "Edit_Profile").PerformClick();
                Select(m, profile);
                Get<Button>(m, "save_as").PerformClick();
                lists.Add(Listed(m));
                Select(m, copy);
                Get<Button>(m, "Delete_profile").PerformClick();
                Select(m, profile);
                Get<Button>(m, "Export_profile").PerformClick();
                Select(m, profile);
                Get<Button>(m, "Delete_profile").PerformClick();
                lists.Add(Listed(m));
                Get<Button>(m, "Import_profile").PerformClick();
                lists.Add(Listed(m));
                return Ui.Close(m);
            });

            Assert.Contains(profile, lists[0]);
            Assert.Contains(copy, lists[1]);
            Assert.DoesNotContain(copy, lists[2]);
            Assert.DoesNotContain(profile, lists[2]);
            Assert.Contains(Path.GetFileNameWithoutExtension(exported), lists[3]);
            string xml = EABPMNVisioImporter.Common.CommonUtilities.GetProfileMetaDeta(Path.GetFileNameWithoutExtension(exported));
            Assert.Contains("Orders, edited", xml);
            Assert.Contains(messages, m => m.Contains("exported") || m.Contains("Export"));
            Assert.Contains(messages, m => m.StartsWith("BPMN Visualizer\n") && m.Contains("'" + profile + "' already exists"));
            Assert.Contains(messages, m => m.StartsWith("BPMN Visualizer\n") && m.Contains("has been saved"));
        }

        [Fact]
        public void ObdatoItemsOpenTheObdatoImporterAndItsProfiles()
        {
            var shown = Ui.Run(() =>
            {
                addin.EA_MenuClick(repository, "TreeView", ImportMenu, "Import Obdato Visio Document");
                addin.EA_MenuClick(repository, "TreeView", ProfilesMenu, "Obdato Visio Profiles");
            }, Ui.Close);

            Assert.IsType<EAObdatoVisioImporter.Model.EAObdatoVisioImporterForm>(shown[0]);
            Assert.IsType<EAObdatoVisioImporter.Model.EAObdatoProfileManager>(shown[1]);
            Assert.Equal(repository.GetTreeSelectedPackage().PackageID, EAObdatoVisioImporter.Common.Session.RootPackage.PackageID);
        }

        [Fact]
        public void HelpOpensTheUserGuideAtItsTopicInTheBrowser()
        {
            Assert.Equal(Ui.GuideTopic("Visio_BPMN_Importer"), Ui.Opened(() => addin.EA_MenuClick(repository, "TreeView", Root, "Help")));
            Assert.Contains("id=\"Visio_BPMN_Importer\"", File.ReadAllText(Ui.GuidePage));
        }

        [Fact]
        public void AboutShowsTheRefusedLicence()
        {
            string text = null;
            Ui.Run(() => addin.EA_MenuClick(repository, "TreeView", Root, "About "), f => { text = Ui.Texts(f); return Ui.Close(f); });

            Assert.Contains("Invalid", text);
            Assert.StartsWith("About BPMN Visualizer\n", text);
        }
    }
}
