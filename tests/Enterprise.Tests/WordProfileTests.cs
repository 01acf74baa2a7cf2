/*
 * Tests the add-in's menu, About, Help, Excel view and Word profile wizard, reaching the wizard's
 * private controls and fields by name through reflection. EditProfile opens Word Profiles from the
 * menu, and EditInManager picks a profile row and presses Edit. The wizard is then handed to the
 * test's callback, and each message box is answered Yes when it offers that. OnShippedProfile
 * instead opens the wizard directly on the shipped Requirements profile after setting the static
 * Session to the Word kind. Saved profiles are read back as XML through GetProfileMetaDeta and the
 * EAWIProfile readers, and Dispose deletes the profile this instance may have saved.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EAWordImporter;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>001's own add-in (menu, About, Help) and its Word profile job: the manager and the six-step wizard.</summary>
    public class WordProfileTests : IDisposable
    {
        readonly string file = Path.Combine(Path.GetTempPath(), "wordprofile-" + Guid.NewGuid() + ".qea");
        readonly EA.Repository repository;
        readonly Addin addin = new Addin();
        /// <summary>
        /// A random name under which the tests save their profile; only 8 of the GUID's 32 hex
        /// digits are kept.
        /// </summary>
        readonly string profile = "Mine " + Guid.NewGuid().ToString("N").Substring(0, 8);
        const string Office = CommonUtilities.MenuMicrosoftOffice, Profiles = CommonUtilities.ProfileManagers;

        public WordProfileTests()
        {
            repository = EAHost.Program.Open(file, "Requirements");
            addin.EA_Connect(repository);
        }

        public void Dispose()
        {
            // The profile file is deleted whether or not the test saved it, since File.Delete
            // ignores a missing file.
            File.Delete((Globals.UWProfileDirPath + profile + Globals.ProfileFileExtension).Replace('\\', '/'));
            Session.Repository = null;
            repository.CloseFile();
            File.Delete(file);
        }

        /// <summary>
        /// Reads an instance field, public or not, by name; GetField gives null for an unknown
        /// name, and the call then throws a NullReferenceException.
        /// </summary>
        static T Get<T>(object o, string field) =>
            (T)o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);

        /// <summary>
        /// Invokes an instance method, public or not, by name with the given arguments.
        /// </summary>
        static void Call(object o, string method, params object[] args) =>
            o.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(o, args);

        /// <summary>
        /// Moves the wizard one step forward through its private Next button; StepIndex counts
        /// steps from 1.
        /// </summary>
        static void Next(WordEditProfileForm w) => Get<Button>(w, "buttonNext").PerformClick();

        /// <summary>In the profile manager: edits the named profile, then closes the manager.</summary>
        static bool EditInManager(Form f, string name)
        {
            // The profile manager is an ExcelProfileManagerForm for Word profiles as well; any
            // other form is left to the caller's next check.
            if (!(f is ExcelProfileManagerForm m)) return false;
            var grid = Ui.Find<DataGridView>(m);
            // Single requires exactly one row whose first cell is the name; setting CurrentCell
            // selects that row for Edit.
            grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().Single(r => r.Cells[0].Value.ToString() == name).Cells[0];
            Ui.Find<Button>(m, b => b.Text == "&Edit").PerformClick();
            return Ui.Close(m);
        }

        /// <summary>Opens Word Profiles; the manager edits <paramref name="name"/> and <paramref name="wizard"/> answers the wizard; message boxes are read and closed.</summary>
        List<string> EditProfile(string name, Action<WordEditProfileForm> wizard)
        {
            var messages = new List<string>();
            Ui.Run(() => addin.EA_MenuClick(repository, "TreeView", Profiles, CommonUtilities.WordProfiles), f =>
            {
                // Forms are tried in order as manager, wizard, then message box; any other form is
                // not answered (false).
                if (EditInManager(f, name)) return true;
                // The callback drives the whole wizard, ending with Create or Close.
                if (f is WordEditProfileForm w) { wizard(w); return true; }
                // Message boxes are matched by their type's name.
                if (f.GetType().Name == "MessageBoxForm")
                {
                    messages.Add(Ui.Texts(f));
                    var yes = Ui.Find<Button>(f, b => b.Text.Contains("Yes"));
                    // Yes is pressed where the box offers it; otherwise the box is closed.
                    return yes != null ? yes.PerformClickAndTrue() : Ui.Close(f);
                }
                return false;
            });
            return messages;
        }

        static void SetCell(DataGridView grid, string rowName, string column, string value)
        {
            var row = grid.Rows.Cast<DataGridViewRow>().Single(r => r.Cells[0].Value.ToString() == rowName);
            // The cell is made current before its value is set, and EndEdit ends any edit in
            // progress so the grid holds the new value when the wizard reads it.
            grid.CurrentCell = row.Cells[column];
            row.Cells[column].Value = value;
            grid.EndEdit();
        }

        [Fact]
        public void MenuShowsItsItemsAndTheRefusedLicenceLeavesOnlyHelpAndAbout()
        {
            // At the root the add-in gives the Office submenu and the Excel requirements submenu.
            Assert.Equal(new[] { Office, "-SysML Requirements on Excel" }, (string[])addin.EA_GetMenuItems(repository, "TreeView", ""));
            Assert.Equal(new[] { "Import Word Document", "Import Excel Document", "Export to Excel", Profiles, "Help", "About" }, (string[])addin.EA_GetMenuItems(repository, "TreeView", Office));
            Assert.Equal(new[] { "Word Profiles", "Excel Profiles", "Export Excel Profiles" }, (string[])addin.EA_GetMenuItems(repository, "TreeView", Profiles));
            Assert.Equal(new[] { "Open in Excel" }, (string[])addin.EA_GetMenuItems(repository, "TreeView", "-SysML Requirements on Excel"));
            // All nine leaf items, including those of the Profiles and Excel submenus, are asked
            // under Office; only Help and About come back enabled.
            var leaves = new[] { "Import Word Document", "Import Excel Document", "Export to Excel", "Word Profiles", "Excel Profiles", "Export Excel Profiles", "Open in Excel", "Help", "About" };
            Assert.Equal(new[] { "Help", "About" }, leaves.Where(i => EAHost.Program.IsEnabled(addin, repository, Office, i)));
        }

        [Fact]
        public void AboutShowsTheRefusedLicence()
        {
            string text = null;
            Ui.Run(() => addin.EA_MenuClick(repository, "TreeView", Office, "About"), f => { text = Ui.Texts(f); return Ui.Close(f); });

            Assert.Contains("Invalid License", text);
        }

        [Fact]
        public void HelpOpensTheUserGuide()
        {
            // Any trailing "#" of GuideTopic("") is trimmed to match the opened path.
            Assert.Equal(Ui.GuideTopic("").TrimEnd('#'), Ui.Opened(() => addin.EA_MenuClick(repository, "TreeView", Office, "Help")));
        }

        [Fact]
        public void OpenInExcelShowsTheSelectedPackagesRequirementsWithTheHiddenCredentials()
        {
            EA.Package package = repository.GetTreeSelectedPackage();
            // A requirement with the lowercase stereotype, also stored as a t_xref stereotype
            // record naming SysML1.4::requirement.
            EA.Element login = package.Elements.AddNew("Login", "Requirement");
            login.Stereotype = "requirement";
            login.Notes = "The user logs in.";
            login.Update();
            // The t_xref row is written through SQL and tied to the element by its GUID in Client.
            repository.Execute("INSERT INTO t_xref (XrefID, Name, Type, Client, Description) VALUES ('{" + Guid.NewGuid() + "}', 'Stereotypes', 'element property', '" + login.ElementGUID + "', '@STEREO;Name=requirement;FQName=SysML1.4::requirement;@ENDSTEREO;')");
            // LastShown is taken before the click; a different value afterwards proves a new
            // workbook was shown.
            string before = Microsoft.Office.Interop.Excel.Application.LastShown;

            addin.EA_MenuClick(repository, "TreeView", "-SysML Requirements on Excel", "Open in Excel");

            Assert.NotEqual(before, Microsoft.Office.Interop.Excel.Application.LastShown);
            // The shown workbook is reopened by its path to read its sheets.
            var workbook = new Microsoft.Office.Interop.Excel.Application().Workbooks.Open(Microsoft.Office.Interop.Excel.Application.LastShown);
            // Sheet names are sorted, so their order in the workbook doesn't matter.
            Assert.Equal(new[] { CommonUtilities.CredentialsSheet, "Requirement Matrix", "Requirements" }, workbook.Worksheets.Cast<Microsoft.Office.Interop.Excel.Worksheet>().Select(w => w.Name).OrderBy(n => n));
            Microsoft.Office.Interop.Excel.Worksheet requirements = workbook.Worksheets["Requirements"];
            // Login is looked for in row 4, columns 1 to 10.
            Assert.Contains("Login", Enumerable.Range(1, 10).Select(c => Convert.ToString((object)requirements.Cells[4, c].Value)));
            // Login carries no id tag: the matrix still names it.
            Microsoft.Office.Interop.Excel.Worksheet matrix = workbook.Worksheets["Requirement Matrix"];
            // The first 5 rows and 5 columns of the matrix are searched.
            Assert.Contains("Login", Enumerable.Range(1, 5).SelectMany(r => Enumerable.Range(1, 5).Select(c => Convert.ToString((object)matrix.Cells[r, c].Value))));
            Microsoft.Office.Interop.Excel.Worksheet credentials = workbook.Worksheets[CommonUtilities.CredentialsSheet];
            Assert.Equal(Microsoft.Office.Interop.Excel.XlSheetVisibility.xlSheetHidden, credentials.Visible);
            // Cell B2 of the hidden sheet starts with "PackageGUID*".
            Assert.StartsWith("PackageGUID*", Convert.ToString((object)credentials.Cells[2, 2].Value));
        }

        [Fact]
        public void WordProfileIsSavedUnderANewNameThroughTheManagerAndEditedAgain()
        {
            // The wizard's StepIndex on its preview step, read before Create.
            int steps = 0;
            var messages = EditProfile("Requirements", w =>
            {
                // The shipped profile opens with its name and the value-in-the-right-cell table
                // layout.
                Assert.Equal("Requirements", Get<TextBox>(w, "ProfileNameTextBox").Text);
                Assert.True(Get<RadioButton>(w, "radioButtonEPStructValueInSameRowRightCell").Checked);
                // Renamed, so Create saves under this test's profile name.
                Get<TextBox>(w, "ProfileNameTextBox").Text = profile;
                Get<TextBox>(w, "DocumentFilePathTextBox").Text = Ui.Data("word-requirements.docx");
                Next(w);
                var styles = Get<DataGridView>(w, "stylesGridView");
                // Step 2 lists the document's styles: Heading1 as a Package and Heading2 as a
                // Requirement.
                Assert.Equal(new[] { "Heading1 Package", "Heading2 Requirement" }, styles.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["DocumentStyleId"].Value + " " + r.Cells["EAElementType"].Value));
                Next(w);
                // On step 3, Status is mapped to Phase.
                SetCell(Get<DataGridView>(w, "propertiesGridView"), "Status", "EAElementProperty", "Phase");
                // Steps 4 and 5 pass unchanged; the third Next reaches step 6, the preview.
                Next(w);
                Next(w);
                Next(w);
                var tree = Get<TreeView>(w, "treeView1");
                // The preview puts the two requirements under the package.
                Assert.Equal("Requirements (Package)", tree.Nodes[0].Nodes[0].Text);
                Assert.Equal(new[] { "Login (Requirement)", "Logout (Requirement)" }, tree.Nodes[0].Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
                steps = Get<int>(w, "StepIndex");
                Get<Button>(w, "buttonCreate").PerformClick();
            });

            Assert.Equal(6, steps);
            // A message box names the saved profile.
            Assert.Contains(messages, m => m.Contains(profile));
            string path = (Globals.UWProfileDirPath + profile + Globals.ProfileFileExtension).Replace('\\', '/');
            // The file's raw text does not hold the style name, though the metadata read below
            // does.
            Assert.DoesNotContain("Heading1", File.ReadAllText(path));
            // The static session is set to Word before the profile's XML is read.
            Session.currentImport = Globals.ImportType.itWord;
            string xml = CommonUtilities.GetProfileMetaDeta(profile);
            // Heading1 has no parent, hence the trailing space in "Heading1 Package "; Heading2
            // takes Heading1 as its parent.
            Assert.Equal(new[] { "Heading1 Package ", "Heading2 Requirement Heading1" }, new EAWIProfile.Document.Style().Read(xml).Select(s => s.name + " " + s.elementType + " " + s.parent));
            Assert.Equal(new[] { "Priority Priority", "Status Phase" }, new EAWIProfile.Document.Property().Read(xml).Select(p => p.name + " " + p.elementProperty));
            Assert.Equal("2", new EAWIProfile().Read(xml).Single().type);

            // The saved profile is opened again through the manager, now by its new name.
            EditProfile(profile, w =>
            {
                // Two Nexts reach step 3, the properties grid.
                Next(w);
                Next(w);
                SetCell(Get<DataGridView>(w, "propertiesGridView"), "Priority", "EAElementProperty", "Difficulty");
                Next(w);
                Next(w);
                Next(w);
                Get<Button>(w, "buttonCreate").PerformClick();
            });

            xml = CommonUtilities.GetProfileMetaDeta(profile);
            // Priority takes the new mapping, and Status keeps Phase from the first save.
            Assert.Equal(new[] { "Priority Difficulty", "Status Phase" }, new EAWIProfile.Document.Property().Read(xml).Select(p => p.name + " " + p.elementProperty));
        }

        [Fact]
        public void AnEmptyProfileNameIsRefusedAndTheWizardStaysOnItsFirstStep()
        {
            int step = 0;
            var messages = EditProfile("Requirements", w =>
            {
                Get<TextBox>(w, "ProfileNameTextBox").Text = "";
                Get<TextBox>(w, "DocumentFilePathTextBox").Text = Ui.Data("word-requirements.docx");
                Next(w);
                // Read after the refused Next; 1 means the wizard is still on its first step.
                step = Get<int>(w, "StepIndex");
                // Close leaves the wizard without saving.
                Get<Button>(w, "buttonClose").PerformClick();
            });

            Assert.Equal(1, step);
            Assert.Contains(messages, m => m.Contains(LanguageUtilities.GetStringValue("NOTIFY_PROFILE_NAME_EMPTY")));
            // No file named by the extension alone was written in the user folder.
            Assert.False(File.Exists((Globals.UWProfileDirPath + Globals.ProfileFileExtension).Replace('\\', '/')));
        }

        /// <summary>Opens the wizard on the shipped profile and lets <paramref name="wizard"/> answer it; message boxes are answered Yes or closed.</summary>
        static void OnShippedProfile(Action<WordEditProfileForm> wizard, Func<Form, bool> other = null)
        {
            Session.currentImport = Globals.ImportType.itWord;
            // As the manager does before it opens the wizard: listing the kind's profiles makes the user's folder.
            CommonUtilities.GetProfilesList();
            // The wizard is opened modally on the shipped profile and disposed once ShowDialog
            // returns.
            Ui.Run(() => { using (var w = new WordEditProfileForm(true, "Requirements")) w.ShowDialog(); }, f =>
            {
                // After the callback the wizard is closed, so the tests need not end it
                // themselves.
                if (f is WordEditProfileForm w) { wizard(w); return Ui.Close(w); }
                // The test's handler answers other dialogs, such as the connectors form, before
                // the Yes-or-close default.
                if (other != null && other(f)) return true;
                var yes = Ui.Find<Button>(f, b => b.Text.Contains("Yes"));
                return yes != null ? yes.PerformClickAndTrue() : Ui.Close(f);
            });
        }

        [Fact]
        public void TheTableTypeChosenInStepOneDecidesWhichPropertiesAreRead()
        {
            var found = new Dictionary<string, string>();
            OnShippedProfile(w =>
            {
                Get<TextBox>(w, "DocumentFilePathTextBox").Text = Ui.Data("word-property-shapes.docx");
                // Each layout is chosen on step 1, the wizard's private property table is read
                // after one Next, and Previous returns to step 1 for the next layout.
                foreach (var radio in new[] { "radioButtonEPStructInlineText", "radioButtonEPStructValueInSameCell", "radioButtonEPStructValueInSameRowRightCell", "radioButtonEPStructValueInBelowRowSameColumn" })
                {
                    Get<RadioButton>(w, radio).Checked = true;
                    Next(w);
                    found[radio] = string.Join(",", Get<DataTable>(w, "dtDocumentProperties").Rows.Cast<DataRow>().Select(r => r["DocumentPropertyName"]));
                    Get<Button>(w, "buttonPrevious").PerformClick();
                }
            });

            // Same document, four layouts: inline text finds only Author, and each table layout
            // finds a different set, the right-cell layout leaving out Status.
            Assert.Equal("Author", found["radioButtonEPStructInlineText"]);
            Assert.Equal("Priority,Status,Owner,Version", found["radioButtonEPStructValueInSameCell"]);
            Assert.Equal("Priority,Owner,Version", found["radioButtonEPStructValueInSameRowRightCell"]);
            Assert.Equal("Priority,Status,Owner", found["radioButtonEPStructValueInBelowRowSameColumn"]);
        }

        [Fact]
        public void TheHierarchyStepSetsTheLevelsThePreviewShows()
        {
            var levels = new List<string>();
            OnShippedProfile(w =>
            {
                Get<TextBox>(w, "DocumentFilePathTextBox").Text = Ui.Data("word-requirements.docx");
                // Four Nexts reach step 5, the hierarchy step.
                for (int i = 0; i < 4; i++) Next(w);
                // After Reset, the preview lists all three items side by side under its first
                // node.
                Get<Button>(w, "buttonResetHierarchy").PerformClick();
                Next(w);
                // Tree writes the preview below its first node as one string.
                levels.Add(Tree(Get<TreeView>(w, "treeView1").Nodes[0]));
                Get<Button>(w, "buttonPrevious").PerformClick();
                // Back on step 5, auto hierarchy nests the requirements under the package.
                Get<Button>(w, "buttonApplyAutoHierarchy").PerformClick();
                Next(w);
                levels.Add(Tree(Get<TreeView>(w, "treeView1").Nodes[0]));
            });

            // Flat gives three siblings; nested puts the requirements in brackets after
            // Requirements (Package).
            Assert.Equal(new[] { "Requirements (Package),Login (Requirement),Logout (Requirement)", "Requirements (Package)[Login (Requirement),Logout (Requirement)]" }, levels);
        }

        [Fact]
        public void ConnectorsConfiguredInTheWizardAreSavedWithTheProfile()
        {
            OnShippedProfile(w =>
            {
                Get<TextBox>(w, "ProfileNameTextBox").Text = profile;
                Get<TextBox>(w, "DocumentFilePathTextBox").Text = Ui.Data("word-requirements.docx");
                // Two Nexts reach step 3, the properties grid.
                Next(w);
                Next(w);
                // Status becomes a Connector property before its connectors are configured.
                SetCell(Get<DataGridView>(w, "propertiesGridView"), "Status", "EAElementProperty", "Connector");
                // Opens ConfigureConnectorsForm, which the handler below answers.
                Get<Button>(w, "buttonConfigureDocCon").PerformClick();
                Next(w);
                Next(w);
                Next(w);
                Get<Button>(w, "buttonCreate").PerformClick();
            }, f =>
            {
                if (!(f is ConfigureConnectorsForm c)) return false;
                var grid = Ui.Find<DataGridView>(c);
                // Type and stereotype are set on the Status row, then the form's OK button commits
                // them.
                SetCell(grid, "Status", "connectorType", "Dependency");
                SetCell(grid, "Status", "connectorStereotype", "trace");
                return Ui.Find<Button>(c, b => b.DialogResult == DialogResult.OK).PerformClickAndTrue();
            });

            string xml = CommonUtilities.GetProfileMetaDeta(profile);
            var status = new EAWIProfile.Document.Property().Read(xml).Single(p => p.name == "Status");
            // TargetColumnType comes out as Name, though the handler sets only type and
            // stereotype.
            Assert.Equal("Connector Dependency trace Name", status.elementProperty + " " + status.connectorType + " " + status.connectorStereotype + " " + status.TargetColumnType);
            // Mapping a property to connectors sets the document's hasConnectors to "True".
            Assert.Equal("True", new EAWIProfile.Document().Read(xml).Single().hasConnectors);
        }

        /// <summary>
        /// Joins siblings with "," and writes each node's children in brackets after it, recursing;
        /// a package with children A and B gives "P[A,B]".
        /// </summary>
        static string Tree(TreeNode n) =>
            string.Join(",", n.Nodes.Cast<TreeNode>().Select(c => c.Text + (c.Nodes.Count > 0 ? "[" + Tree(c) + "]" : "")));

        [Fact]
        public void HelpOfTheWizardOpensTheTopicOfItsStep()
        {
            var opened = new List<string>();
            OnShippedProfile(w =>
            {
                Get<TextBox>(w, "DocumentFilePathTextBox").Text = Ui.Data("word-requirements.docx");
                // Ui.Opened returns what the click opened; Help on step 1 and on step 2 each open
                // their own topic.
                opened.Add(Ui.Opened(() => Get<Button>(w, "buttonHelp").PerformClick()));
                Next(w);
                opened.Add(Ui.Opened(() => Get<Button>(w, "buttonHelp").PerformClick()));
            });

            Assert.Equal(new[] { Ui.GuideTopic("WordProfileStep1"), Ui.GuideTopic("WordProfileStep2") }, opened);
            // The guide page holds an anchor with the step 2 topic's id.
            Assert.Contains("id=\"WordProfileStep2\"", File.ReadAllText(Ui.GuidePage));
        }
    }
}
