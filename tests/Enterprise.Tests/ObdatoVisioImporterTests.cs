/*
 * Tests the Obdato Visio importer end to end: importing a sample drawing into a temporary
 * repository and managing import profiles through its forms. The constructor sets the static
 * Session repository and root package as the menu does, copies the drawing into a per-test work
 * folder and empties the user profile folder, so user profiles from one test are gone before the
 * next. Import and Manage open a form and answer each dialog through Ui.Run, passing unknown
 * dialogs to an optional handler and saving message box texts in messages, which the tests then
 * search. WriteProfile creates profiles through the profile classes, and GetProfileMetaDeta with
 * Profile.Read reads them back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EAObdatoVisioImporter.Common;
using EAObdatoVisioImporter.Model;
using Xunit;
using ObdatoSession = EAObdatoVisioImporter.Common.Session;

namespace Enterprise.Tests
{
    /// <summary>
    /// 006's jobs, run from its forms as 002's menu opens them ("Import Obdato Visio Document",
    /// "Obdato Visio Profiles"), on a drawing made with the other stencil's masters.
    /// </summary>
    public class ObdatoVisioImporterTests : IDisposable
    {
        readonly string file = Path.Combine(Path.GetTempPath(), "obdato-" + Guid.NewGuid() + ".qea");
        readonly string work = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "obdato-" + Guid.NewGuid())).FullName;
        readonly EA.Repository repository;
        readonly string drawing;
        readonly List<string> messages = new List<string>();
        /// <summary>
        /// Static because WriteProfile is static; it becomes each profile's DocumentPath. The
        /// constructor resets it to empty, and only the tests that need the sample drawing, such as
        /// edit and view, set it to the copy first.
        /// </summary>
        static string sample = "";

        public ObdatoVisioImporterTests()
        {
            repository = EAHost.Program.Open(file, "Imports");
            // What 002's menu does before it opens the importer form.
            ObdatoSession.Repository = repository;
            ObdatoSession.RootPackage = repository.GetTreeSelectedPackage();
            drawing = Path.Combine(work, "obdato-bpmn.vsdx");
            // Working on a copy leaves the data file as it is; the sync test finds its backup
            // beside this copy.
            File.Copy(Ui.Data("obdato-bpmn.vsdx"), drawing);
            Directory.CreateDirectory(ObdatoSession.VisioProfileDirPath);
            // Ensures the folder exists and is empty, so listings and reads see only this test's
            // profiles.
            foreach (var p in Directory.GetFiles(ObdatoSession.VisioProfileDirPath)) File.Delete(p);
            sample = "";
        }

        public void Dispose()
        {
            repository.CloseFile();
            File.Delete(file);
            Directory.Delete(work, true);
        }

        /// <summary>
        /// Searches all nested controls; Single throws when the name matches none or several, so a
        /// renamed control fails the test at once.
        /// </summary>
        static T Named<T>(Control form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        /// <summary>Writes a profile that preselects the drawing's page, through 006's profile classes.</summary>
        static void WriteProfile(string name, string skipUnmapped, params Profile.ElementType[] types) =>
            CommonUtilities.CreateProfile(name, new Profile
            {
                Name = name, Description = "orders", DocumentPath = sample, Diagrams = "Order Process", Type = "2",
                SkipUnmappedObject = skipUnmapped, ShowUnmappedObject = "false"
            }.Create(types.ToList()));

        /// <summary>
        /// Opens the importer form and does what the user does: Browse, profile, Preview, Import; other
        /// dialogs go to <paramref name="other"/> (unmapped objects, sync path), the rest are read and closed.
        /// </summary>
        void Import(string path, string profile, string package, Action<EAObdatoVisioImporterForm> beforePreview = null, Func<Form, bool> other = null)
        {
            var form = new EAObdatoVisioImporterForm();
            Ui.Run(() => form.ShowDialog(), f =>
            {
                if (f == form)
                {
                    // Browse comes first and its file dialog is answered by Ui.ChooseFiles with
                    // path; profileLoad then fills the profile combo so the name can be selected,
                    // and Preview is pressed before Import as a user would.
                    Named<Button>(form, "browsebutton").PerformClick();
                    form.profileLoad();
                    Named<ComboBox>(form, "ddlProfile").SelectedItem = profile;
                    Named<TextBox>(form, "txtPackName").Text = package;
                    // The hook runs after profile and package are set and before Preview, which is
                    // where the sync and log check boxes are ticked.
                    beforePreview?.Invoke(form);
                    Named<Button>(form, "Previewbtn").PerformClick();
                    Named<Button>(form, "Imrtbtn").PerformClick();
                    return true;
                }
                if (Ui.ChooseFiles(f, path)) return true;
                if (other != null && other(f)) return true;
                // The progress form is closed only once its close button is enabled; until then
                // the handler returns false.
                if (f is EAProgressForm progress)
                    return progress.buttonClose.Enabled && progress.buttonClose.PerformClickAndTrue();
                // Any other form is treated as a message box: its text is recorded and it is
                // closed.
                messages.Add(Ui.Texts(f));
                return Ui.Close(f);
            });
        }

        /// <summary>
        /// The tree-selected package, under which each import creates the package named in the
        /// form.
        /// </summary>
        EA.Package Root => repository.GetTreeSelectedPackage();

        [Fact]
        public void ImportMakesPackagesADiagramAndTheTypedElementsInTheirPoolAndLanesWithTheFlows()
        {
            // "true" skips unmapped shapes, so the Timer shape is left out and no unmapped dialog
            // appears.
            WriteProfile("Orders", "true");
            Import(drawing, "Orders", "Processes");

            Assert.Contains(messages, m => m.Contains("Import Completed!"));
            // The import nests packages as typed name, drawing file name without extension, then
            // page name.
            EA.Package page = Root.Packages.GetByName("Processes").Packages.GetByName("obdato-bpmn").Packages.GetByName("Order Process");
            EA.Diagram diagram = page.Diagrams.GetByName("Order Process");
            Assert.NotNull(diagram);
            EA.Element pool = page.Elements.GetByName("Order Process");
            // The pool is an ActivityPartition with the Pool stereotype; lanes are nested in the
            // pool and shapes in the lane that holds them.
            Assert.Equal(("ActivityPartition", "BPMN2.0::Pool"), (pool.Type, pool.Stereotype));
            EA.Element sales = pool.Elements.GetByName("Sales");
            Assert.Equal("BPMN2.0::Lane", sales.Stereotype);
            EA.Element check = sales.Elements.GetByName("Check order");
            Assert.Equal(("Activity", "BPMN2.0::Activity"), (check.Type, check.Stereotype));
            Assert.Equal("User", ((EA.TaggedValue)check.TaggedValues.GetByName("taskType")).Value);
            // The gateway is stored with type Decision, matching BPMNElementTypes["Gateway"] in
            // the mapping test.
            Assert.Equal("Decision", ((EA.Element)sales.Elements.GetByName("In stock?")).Type);
            EA.Element warehouse = pool.Elements.GetByName("Warehouse");
            Assert.Equal("BPMN2.0::EndEvent", ((EA.Element)warehouse.Elements.GetByName("Order shipped")).Stereotype);
            EA.Element note = page.Elements.GetByName("Checked by sales staff");
            Assert.Equal("Note", note.Type);
            // Nine objects on the diagram, the Timer being skipped.
            Assert.Equal(9, diagram.DiagramObjects.Count);   // the unmapped Timer is skipped, as the profile says

            // SQLQuery returns the result as one text, so sequence flows are counted as matches of
            // their stereotype: four expected.
            var flows = repository.SQLQuery("SELECT Stereotype FROM t_connector");
            Assert.Equal(4, System.Text.RegularExpressions.Regex.Matches(flows, "BPMN2.0::SequenceFlow").Count);
            Assert.Contains("BPMN2.0::MessageFlow", flows);
            // The gateway's outgoing connector named "yes" must point at Ship order and carry
            // ConditionType Expression.
            EA.Connector conditional = ((IEnumerable<object>)((EA.Element)sales.Elements.GetByName("In stock?")).Connectors.Cast<object>())
                .Cast<EA.Connector>().Single(c => c.Name == "yes");
            Assert.Equal("Ship order", repository.GetElementByID(conditional.SupplierID).Name);
            Assert.Equal("Expression", ((EA.ConnectorTag)conditional.TaggedValues.GetByName("ConditionType")).Value);
        }

        /// <summary>
        /// The &amp; of a mnemonic is removed before comparing, so "&amp;Apply" matches "Apply";
        /// false when no button matches.
        /// </summary>
        static bool Click(Form f, string text) => Ui.Find<Button>(f, b => b.Text.Replace("&", "") == text)?.PerformClickAndTrue() ?? false;

        [Fact]
        public void SyncWritesTheRepositorysGuidsIntoABackupCopyAndASecondImportReusesThem()
        {
            WriteProfile("Orders", "true");
            // Sync is switched on before Preview, and the dialog asking where to save the synced
            // copy is answered with Apply.
            Import(drawing, "Orders", "Synced",
                form => Named<CheckBox>(form, "chkEnableSync").Checked = true,
                f => f is EAWordImporter.SyncDocumentSavePath && Click(f, "Apply"));

            // The synced copy is expected beside the drawing with "(1)" before the extension.
            string backup = Path.Combine(work, "obdato-bpmn(1).vsdx");
            var doc = new Microsoft.Office.Interop.Visio.InvisibleApp().Documents.Open(backup);
            var page = doc.Pages.Cast<Microsoft.Office.Interop.Visio.Page>().Single();
            // The shape's Prop.EAGUID formula holds the element GUID in braces; the first {...}
            // match is looked up in the repository.
            EA.Element check = repository.GetElementByGuid(System.Text.RegularExpressions.Regex.Match(
                page.Shapes["Task.5"].get_CellsU("Prop.EAGUID").FormulaU, "{[^}]+}").Value);
            Assert.Equal("Check order", check.Name);
            // The page sheet carries the diagram's GUID in the same property.
            Assert.Equal("Order Process", repository.GetDiagramByGuid(page.PageSheet.get_CellsU("Prop.EAGUID").FormulaU.Substring(7, 38)).Name);
            // The copy's path appears in a message, the dialog offering to open it.
            Assert.Contains(messages, m => m.Contains(backup));   // the dialog that offers to open it

            // Diagram, connector and diagram-object counts are taken before re-importing the
            // synced copy; equal counts afterwards and a single "Check order" element show the
            // GUIDs were reused instead of new items being made.
            const string counts = "SELECT (SELECT COUNT(*) FROM t_diagram), (SELECT COUNT(*) FROM t_connector), (SELECT COUNT(*) FROM t_diagramobjects)";
            string diagrams = repository.SQLQuery(counts);
            Import(backup, "Orders", "Again");
            Assert.Equal(diagrams, repository.SQLQuery(counts));
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(repository.SQLQuery("SELECT Name FROM t_object WHERE Name='Check order'"), "Check order"));
        }

        [Fact]
        public void UnmappedShapesOpenTheDialogAndTheChosenTypeReachesTheImport()
        {
            // "false" keeps unmapped shapes, so the unmapped-objects dialog opens and is answered
            // in the handler below.
            WriteProfile("Orders", "false");
            var dialogs = new List<string>();
            Import(drawing, "Orders", "Mapped", other: f =>
            {
                if (!(f is EAObdatoUnMappedObjects)) return false;
                var grid = Named<DataGridView>(f, "defaultPropertiesGridView");
                // Each grid row is recorded as shape text and shape ID, e.g. "Wait for
                // pickup/Timer.16".
                dialogs.AddRange(grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value + "/" + r.Cells[2].Value));
                // Bulk apply maps every Timer shape to IntermediateEvent before Continue is
                // pressed.
                Named<ComboBox>(f, "cmbBulkVisioShapeType").SelectedItem = "Timer";
                Named<ComboBox>(f, "cmbBulkObjectType").SelectedItem = "IntermediateEvent";
                Named<Button>(f, "btnBulkApply").PerformClick();
                return Named<Button>(f, "btnContinue").PerformClickAndTrue();
            });

            Assert.Equal(new[] { "Wait for pickup/Timer.16" }, dialogs);
            // The query result is text with each value between tags, hence the ">Event<" style
            // checks.
            string timer = repository.SQLQuery("SELECT Object_Type, Stereotype FROM t_object WHERE Name='Wait for pickup'");
            Assert.Contains(">Event<", timer);
            Assert.Contains(">BPMN2.0::IntermediateEvent<", timer);
        }

        /// <summary>
        /// Folder, name and extension are joined by plain concatenation.
        /// </summary>
        static string ProfileFile(string name) => ObdatoSession.VisioProfileDirPath + name + ObdatoSession.ProfileFileExtension;

        [Fact]
        public void WriteLogRecordsWhatThePreviewFound()
        {
            WriteProfile("Orders", "true");
            string log = ObdatoSession.ObdatoLogDirPath + "VisioImportLog.log";
            Directory.CreateDirectory(ObdatoSession.ObdatoLogDirPath);
            // The old log is deleted so the check reads only this run's entries.
            File.Delete(log);

            // Logging is switched on before Preview, and the log names each shape found with its
            // page.
            Import(drawing, "Orders", "Logged", form => Named<CheckBox>(form, "chkWriteLog").Checked = true);

            Assert.Contains("Element Found: Task.5 in Page: Order Process", File.ReadAllText(log));
        }

        [Fact]
        public void HelpOfTheImportDialogOpensItsUserGuideTopicInTheBrowser()
        {
            using (var form = new EAObdatoVisioImporterForm())
                Assert.Equal(Ui.GuideTopic("Visio BPMN Interface"), Ui.Opened(() => Ui.HelpButton(form)));
            Assert.Contains("id=\"Visio BPMN Interface\"", File.ReadAllText(Ui.GuidePage));
        }

        [Fact]
        public void MasterNamesMapToBpmnTypesWithPoolLaneAndActivityFamilies()
        {
            var gb = new Globals();
            string Map(string master)
            {
                string type = "", stereotype = "";
                // Type and stereotype come back through ref parameters; an unknown master leaves
                // both empty, giving "/".
                gb.GetVisioTypeSimilarEaPropMAp(master, ref type, ref stereotype);
                return type + "/" + stereotype;
            }

            // Masters are expected to map by family whatever their case or suffix: "Pool
            // (vertical)", "lane 2" and "activity with loop" map to pool, lane and activity.
            Assert.Equal("Pool/Pool", Map("Pool (vertical)"));
            Assert.Equal("Lane/Lane", Map("lane 2"));
            Assert.Equal("Activity/Activity", Map("activity with loop"));
            Assert.Equal("Event/EndEvent", Map("End Event"));
            Assert.Equal("/", Map("Timer"));
            Assert.Equal("Decision", Importer.BPMNElementTypes["Gateway"]);
        }

        [Fact]
        public void ProfileWrittenEncryptedReadsBackWithItsElementTypes()
        {
            // "A & B" checks that an ampersand survives the write and read.
            WriteProfile("Round", "true", new Profile.ElementType { PropertyName = "Task.5", ShapeName = "A & B", ElementType1 = "Activity", Streotype = "Activity", PageName = "Order Process" });

            // The file on disk is not plain profile XML; GetProfileMetaDeta returns the readable
            // XML that Profile.Read parses.
            Assert.DoesNotContain("<Profile", File.ReadAllText(ProfileFile("Round")));
            string xml = CommonUtilities.GetProfileMetaDeta("Round");
            var profile = new Profile().Read(xml).Single();
            Assert.Equal(("Round", "Order Process", "true"), (profile.Name, profile.Diagrams, profile.SkipUnmappedObject));
            var type = new Profile.ElementType().Read(xml).Single();
            Assert.Equal(("Task.5", "A & B", "Activity"), (type.PropertyName, type.ShapeName, type.Streotype));
        }

        /// <summary>
        /// Opens the profile manager as 002's "Obdato Visio Profiles" does and hands it to
        /// <paramref name="act"/>; other dialogs go to <paramref name="other"/>, the rest (message
        /// boxes) are read into <see cref="messages"/> and closed. Returns the names listed at the end.
        /// </summary>
        List<string> Manage(Action<EAObdatoProfileManager> act, Func<Form, bool> other = null)
        {
            var listed = new List<string>();
            Ui.Run(() => new EAObdatoProfileManager().ShowDialog(), f =>
            {
                if (f is EAObdatoProfileManager m)
                {
                    // act runs on the shown manager first, then grid rows are read as "name/kind",
                    // e.g. "Orders/User Defined Profile", and the manager is closed.
                    act(m);
                    listed.AddRange(Named<DataGridView>(m, "ProfileManagerGridView").Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value + "/" + r.Cells[2].Value));
                    return Ui.Close(m);
                }
                // Forms neither the manager nor the handler takes are treated as message boxes.
                if (other != null && other(f)) return true;
                messages.Add(Ui.Texts(f));
                return Ui.Close(f);
            });
            return listed;
        }

        static void Press(Form f, string button) => Named<Button>(f, button).PerformClick();

        /// <summary>Names the file in an open or save dialog; false when the form is no file dialog.</summary>
        static bool ChooseFile(Form f, string path)
        {
            // A file dialog is recognised by an editable combo for the name and an Open or Save
            // button; any other form gets false and is left untouched.
            var name = Ui.Find<ComboBox>(f, c => c.DropDownStyle != ComboBoxStyle.DropDownList);
            var ok = Ui.Find<Button>(f, b => b.Text == "Open" || b.Text == "Save");
            if (name == null || ok == null) return false;
            name.Text = path;
            return ok.PerformClickAndTrue();
        }

        [Fact]
        public void AddNewCreatesAProfileFromTheSampleDrawingsChosenPage()
        {
            // Pressing Create first asks for a sample drawing, answered with the copy; the same
            // ChooseFile answers the dialog btnBrowse opens.
            var listed = Manage(m => Press(m, "Create_profile"), f =>
            {
                if (ChooseFile(f, drawing)) return true;
                if (!(f is EAObdatoCreateProfile c)) return false;
                Named<TextBox>(c, "txtProfileName").Text = "Made";
                Named<TextBox>(c, "profile_desc").Text = "from the sample";
                Press(c, "btnBrowse");
                // The page picker is the combo's drop-down of check boxes; it sets the combo's
                // text a moment later. A drop-down list under Mono keeps no text that is not an
                // item, so the text change the form listens to is raised here.
                var pages = (CheckedListBox)Globals.dropdownFormGlobal.Controls[0];
                pages.SetItemChecked(pages.Items.IndexOf("Order Process"), true);
                // Pumps messages for about 400 ms (20 rounds of 20 ms) so the picker can set the
                // combo's text before the handler is raised.
                for (int i = 0; i < 20; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
                // The handler is private, so it is found and invoked by reflection with the combo
                // as sender.
                typeof(EAObdatoCreateProfile).GetMethod("MultiSelectCombo_TextChanged", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(c, new object[] { c.MultiSelectCombo, EventArgs.Empty });
                Press(c, "btnSave");
                return true;
            });

            // A created profile lists as user defined and keeps the drawing as DocumentPath and
            // the checked page as Diagrams.
            Assert.Contains("Made/User Defined Profile", listed);
            string xml = CommonUtilities.GetProfileMetaDeta("Made");
            var profile = new Profile().Read(xml).Single();
            Assert.Equal(("from the sample", drawing, "Order Process"), (profile.Description, profile.DocumentPath, profile.Diagrams));
            Assert.Contains(new Profile.ElementType().Read(xml), t => t.PropertyName == "Task.5" && t.Streotype == "Activity");
        }

        [Fact]
        public void EditUpdatesTheSelectedProfile()
        {
            // The edit form reads the page's shapes from the sample drawing, so the profile must
            // point at the copy.
            sample = drawing;
            WriteProfile("Orders", "true");
            Manage(m => Press(m, "Edit_Profile"), f =>
            {
                if (!(f is EAObdatoCreateProfile c)) return false;
                // In edit mode the save button reads "&Update".
                Assert.Equal("&Update", Named<Button>(c, "btnSave").Text);
                Named<TextBox>(c, "profile_desc").Text = "edited";
                Named<DataGridView>(c, "defaultPropertiesGridView").Rows.Cast<DataGridViewRow>()
                    .Single(r => (string)r.Cells[0].Value == "Timer").Cells[3].Value = "IntermediateEvent";
                Press(c, "btnSave");
                return true;
            });

            Assert.Contains(messages, m => m.Contains("Update Profile!"));
            string xml = CommonUtilities.GetProfileMetaDeta("Orders");
            Assert.Equal(("edited", "Order Process"), (new Profile().Read(xml).Single().Description, new Profile().Read(xml).Single().Diagrams));
            Assert.Contains(new Profile.ElementType().Read(xml), t => t.PropertyName == "Timer.16" && t.Streotype == "IntermediateEvent");
        }

        [Fact]
        public void ViewShowsTheProfileAndTheShapesOfItsPages()
        {
            sample = drawing;
            WriteProfile("Orders", "true", new Profile.ElementType { PropertyName = "Task.5", ShapeName = "Check order", ElementType1 = "Activity", Streotype = "Activity", PageName = "Order Process" });
            var shapes = new List<string>();
            string name = null;
            Manage(m => Press(m, "btnView"), f =>
            {
                if (!(f is EAObdatoCreateProfile c)) return false;
                name = Named<TextBox>(c, "txtProfileName").Text;
                // Rows are recorded as column 0 and column 3, e.g. "Task=Activity".
                shapes.AddRange(Named<DataGridView>(c, "defaultPropertiesGridView").Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value + "=" + r.Cells[3].Value));
                return Ui.Close(c);
            });

            Assert.Equal("Orders", name);
            Assert.Contains("Task=Activity", shapes);
        }

        [Fact]
        public void DeleteRemovesTheUserProfileOnceConfirmed()
        {
            WriteProfile("Orders", "true");
            var listed = Manage(m => Press(m, "Delete_profile"),
                f => Ui.Texts(f).Contains("Delete Profile") && Ui.Texts(f).Contains("Yes") && Click(f, "Yes"));

            Assert.False(File.Exists(ProfileFile("Orders")));
            Assert.Empty(listed);
            Assert.Contains(messages, m => m.Contains("has been deleted"));
        }

        [Fact]
        public void ImportCopiesAProfileFileIntoTheUserFolder()
        {
            WriteProfile("Shipped", "true");
            string file = Path.Combine(work, "Shipped.profile");
            // Moving the file out of the profile folder means the listing can only show it if the
            // import copied it back.
            File.Move(ProfileFile("Shipped"), file);

            var listed = Manage(m => Press(m, "Import_profile"), f => ChooseFile(f, file));

            Assert.Contains("Shipped/User Defined Profile", listed);
            Assert.Equal("Shipped", new Profile().Read(CommonUtilities.GetProfileMetaDeta("Shipped")).Single().Name);
        }

        [Fact]
        public void ExportCopiesTheSelectedProfileToTheChosenFile()
        {
            WriteProfile("Orders", "true");
            string target = Path.Combine(work, "exported.profile");

            // The export dialog is answered with the target; the exported file must match the
            // stored one character for character.
            Manage(m => Press(m, "Export_profile"), f => ChooseFile(f, target));

            Assert.Equal(File.ReadAllText(ProfileFile("Orders")), File.ReadAllText(target));
            Assert.Contains(messages, m => m.Contains("Export Profile!"));
        }

        [Fact]
        public void SaveAsCopiesTheProfileUnderTheNewName()
        {
            WriteProfile("Orders", "true");
            var listed = Manage(m => Press(m, "save_as"), f =>
            {
                if (!(f is EAObdatoBPMNSaveAs s)) return false;
                // The save-as form's single text box takes the new name.
                Ui.Find<TextBox>(s).Text = "Orders copy";
                return Click(s, "Save");
            });

            Assert.Contains("Orders copy/User Defined Profile", listed);
            Assert.Equal("Orders copy", new Profile().Read(CommonUtilities.GetProfileMetaDeta("Orders copy")).Single().Name);
        }

        [Fact]
        public void ListShowsUserProfilesAndTheMachineFoldersAsSystemDefined()
        {
            WriteProfile("Orders", "true");
            // Files in UVisioProfileDirPath list as system defined after the user ones; the
            // constructor does not clear that folder, so the copy is deleted in finally.
            Directory.CreateDirectory(ObdatoSession.UVisioProfileDirPath);
            string machine = ObdatoSession.UVisioProfileDirPath + "Shared" + ObdatoSession.ProfileFileExtension;
            File.Copy(ProfileFile("Orders"), machine, true);
            try
            {
                var listed = Manage(m => { });
                Assert.Equal(new[] { "Orders/User Defined Profile", "Shared/System Defined Profile" }, listed);
            }
            finally { File.Delete(machine); }
        }

        [Fact]
        public void ViewOfAProfileWhoseSampleDrawingIsGoneWarnsAndOpensNothing()
        {
            // The profile's DocumentPath is empty here.
            WriteProfile("Orders", "true");   // no sample drawing
            var shown = new List<Form>();
            // The handler only records forms and returns false, so every form goes to messages and
            // is closed.
            Manage(m => Press(m, "btnView"), f => { shown.Add(f); return false; });

            Assert.Contains(messages, m => m.Contains("View Profile!"));
            Assert.DoesNotContain(shown, f => f is EAObdatoCreateProfile);
        }
    }
}
