/*
 * Tests drive the Excel add-in's ribbon inside an OfficeHost Excel process against a temporary EA
 * model file, then reopen the model to check what was written. The constructor builds the model,
 * closes it, resets the ribbon's static state, starts the host and opens an empty workbook. Each
 * test connects in one mode through FillSysML or PickDiagram, edits cells with Type or by
 * selecting them, and presses buttons through Run, which answers every dialog that appears on the
 * way. Assertions read the sheets, the ribbon's private controls and a fresh repository from
 * Reopen. Dispose closes the shared Session repository and deletes the files.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EAWIExcel;
using EAWordImporter;
using Microsoft.Office.Tools.Ribbon;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace Enterprise.Tests
{
    /// <summary>
    /// 004's sheet jobs as OfficeHost runs them: the ribbon's buttons, and the sheet events the
    /// stand-in Excel raises when a cell is selected or set. The model holds three SysML
    /// requirements (Login derives Password) and a BPMN diagram; connecting starts behind the
    /// licence check, at ToOpenConnection.
    /// </summary>
    public class ExcelSheetTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own model and workbook path, because xUnit constructs the
        /// class again for every test.
        /// </summary>
        readonly string model = Path.Combine(Path.GetTempPath(), "excelsheets-" + Guid.NewGuid() + ".qea");
        readonly string workbook = Path.Combine(Path.GetTempPath(), "excelsheets-" + Guid.NewGuid() + ".xlsx");
        readonly OfficeHost.Host host;
        readonly EAWIExcelRIbbon ribbon;
        /// <summary>
        /// Maps element names to GUIDs, filled by Requirement and Shape, so tests can find the same
        /// elements in the repository object that Reopen returns.
        /// </summary>
        readonly Dictionary<string, string> guids = new Dictionary<string, string>();
        /// <summary>
        /// Kept after the model is closed because DiagramSheet and the diagram lookups in later
        /// tests need it.
        /// </summary>
        readonly int diagramId;

        public ExcelSheetTests()
        {
            // The requirements go into the package the opened repository reports as tree-selected;
            // the SysML tests later pick that package by the path Model, Requirements.
            EA.Repository repository = EAHost.Program.Open(model, "Requirements");
            EA.Package requirements = repository.GetTreeSelectedPackage();
            EA.Element login = Requirement(repository, requirements, "Login", "R1", "Users sign in with a password");
            EA.Element password = Requirement(repository, requirements, "Password", "R2", "Passwords have 8 characters");
            Requirement(repository, requirements, "Lockout", "R3", "Three failures lock the account");
            // Login is the client and Password the supplier of the deriveReqt link, which the
            // matrix shows as an X in Login's row and Password's column.
            Connect(login, password, "Abstraction", "deriveReqt");

            // Orders sits under the first model root, giving the picker path Model, Orders, Order
            // Process.
            EA.Package orders = ((EA.Package)repository.Models.GetAt(0)).Packages.AddNew("Orders", "");
            orders.Update();
            EA.Diagram diagram = orders.Diagrams.AddNew("Order Process", "BPMN2.0::Business Process");
            diagram.Update();
            diagramId = diagram.DiagramID;
            // Positions 0, 1 and 2 place the shapes left to right, one after another.
            EA.Element received = Shape(orders, diagram, "Order received", "Event", "StartEvent", 0);
            EA.Element check = Shape(orders, diagram, "Check order", "Activity", "Activity", 1);
            Shape(orders, diagram, "Order done", "Event", "EndEvent", 2);
            Connect(received, check, "ControlFlow", "BPMN2.0::SequenceFlow");
            // The file is closed so that only the add-in holds it open while a test runs.
            repository.CloseFile();

            // The ribbon's static state starts as in a new Excel process.
            typeof(EAWIExcelRIbbon).TypeInitializer.Invoke(null, null);
            host = OfficeHost.Host.Start("EAWIExcel");
            ribbon = host.Ribbons.OfType<EAWIExcelRIbbon>().Single();
            // An empty workbook, opened as the user opens a file: the ribbon takes it as its workbook.
            dynamic book = App.Workbooks.Add();
            // The workbook is saved and closed first so that host.Open goes through the same open
            // path a user's file open does.
            book.SaveAs(workbook);
            book.Close();
            host.Open(workbook);
        }

        public void Dispose()
        {
            // A test that stops Excel has already cleared Session.Repository, so the close is
            // skipped when it is null; resetting it keeps the static session from carrying into
            // the next test.
            Session.Repository?.CloseFile();
            Session.Repository = null;
            File.Delete(model);
            File.Delete(workbook);
            // The copies the stand-in writes when Excel is made visible.
            foreach (string shown in Directory.GetFiles(Path.GetTempPath(), Path.GetFileName(workbook) + "-*")) File.Delete(shown);
        }

        /// <summary>
        /// Creates a Proposed version 1.0 requirement with id and text tagged values, adds a t_xref
        /// row that records the stereotype's qualified name SysML1.4::requirement for this element,
        /// and registers its GUID by name.
        /// </summary>
        EA.Element Requirement(EA.Repository repository, EA.Package package, string name, string id, string text)
        {
            EA.Element e = package.Elements.AddNew(name, "Requirement");
            e.Stereotype = "requirement";
            e.Status = "Proposed";
            e.Version = "1.0";
            e.Update();
            ((EA.TaggedValue)e.TaggedValues.AddNew("id", id)).Update();
            ((EA.TaggedValue)e.TaggedValues.AddNew("text", text)).Update();
            // The row's XrefID is a new brace-formatted GUID and its Client is the element's GUID,
            // which ties the stereotype entry to this element.
            repository.Execute("INSERT INTO t_xref (XrefID, Name, Type, Client, Description) VALUES ('" + Guid.NewGuid().ToString("B")
                + "', 'Stereotypes', 'element property', '" + e.ElementGUID + "', '@STEREO;Name=requirement;FQName=SysML1.4::requirement;@ENDSTEREO;')");
            guids[name] = e.ElementGUID;
            return e;
        }

        /// <summary>
        /// Creates a BPMN element and places it on the diagram: position n gives left 100 + 150n
        /// and right 100 more, so position 2 spans 400 to 500, with every shape between top -100
        /// and bottom -160.
        /// </summary>
        EA.Element Shape(EA.Package package, EA.Diagram diagram, string name, string type, string stereotype, int position)
        {
            EA.Element e = package.Elements.AddNew(name, type);
            e.Stereotype = "BPMN2.0::" + stereotype;
            e.Update();
            EA.DiagramObject o = diagram.DiagramObjects.AddNew("", "");
            o.ElementID = e.ElementID;
            o.left = 100 + 150 * position;
            o.right = o.left + 100;
            o.top = -100;
            o.bottom = -160;
            o.Update();
            guids[name] = e.ElementGUID;
            return e;
        }

        /// <summary>
        /// The source element becomes the connector's client and the target its supplier.
        /// </summary>
        static void Connect(EA.Element source, EA.Element target, string type, string stereotype)
        {
            EA.Connector c = source.Connectors.AddNew("", type);
            c.Stereotype = stereotype;
            c.SupplierID = target.ElementID;
            c.Update();
        }

        dynamic App => host.Application;

        /// <summary>
        /// Reads a private instance field of the ribbon by name; an unknown name makes GetField
        /// return null, so the call fails with a NullReferenceException.
        /// </summary>
        T Control<T>(string name) => (T)typeof(EAWIExcelRIbbon).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ribbon);

        /// <summary>
        /// Invokes a ribbon instance method of any visibility; an exception thrown inside it
        /// arrives wrapped in a TargetInvocationException.
        /// </summary>
        object Call(string method, params object[] args) =>
            typeof(EAWIExcelRIbbon).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(ribbon, args);

        /// <summary>
        /// Assertions compare against the add-in's own localized strings rather than fixed English
        /// text.
        /// </summary>
        static string Text(string key) => LanguageUtilities.GetStringValue(key);

        /// <summary>Switches the mode and connects to the model, as the model-file button does after the licence check.</summary>
        void Connect(string mode)
        {
            // Raising TextChanged runs the combo box's handler as a user's choice of mode would,
            // before the connection is opened.
            Control<RibbonComboBox>("SwitchExcelFunctionality").PerformTextChanged(mode);
            Call("ToOpenConnection", model);
        }

        /// <summary>In the construct picker: opens the tree down to the named node, selects it and clicks OK.</summary>
        static bool Pick(Form f, params string[] path)
        {
            // Any other form returns false, so Run's handler goes on to its next case.
            if (!(f is CustomConstructPicker picker)) return false;
            TreeNodeCollection nodes = picker.treeView1.Nodes;
            TreeNode node = null;
            foreach (string name in path)
            {
                // Single fails the test when a level has no node with that text or more than one.
                node = nodes.Cast<TreeNode>().Single(n => n.Text == name);
                node.Expand();
                nodes = node.Nodes;
            }
            picker.treeView1.SelectedNode = node;
            return Ui.Find<Button>(picker, b => b.Name == "btnOK").PerformClickAndTrue();
        }

        /// <summary>Runs the action; the picker is answered, the preview is read and accepted, message boxes are read, answered and closed.</summary>
        List<string> Run(Action action, string[] pick = null, DialogResult answer = DialogResult.Yes, List<DataTable> previews = null, Func<Form, bool> other = null)
        {
            var messages = new List<string>();
            // Each form the action shows is offered to this handler in turn: the picker first,
            // then the caller's own check, then the preview, then message boxes; false leaves the
            // form unhandled.
            Ui.Run(action, f =>
            {
                if (pick != null && Pick(f, pick)) return true;
                if (other != null && other(f)) return true;
                if (f is PreviewForm p)
                {
                    // The grid's table is captured before OK is clicked, so tests can check the
                    // previewed rows afterwards.
                    previews?.Add((DataTable)Ui.Find<DataGridView>(p).DataSource);
                    return Ui.Find<Button>(p, b => b.Name == "buttonOk").PerformClickAndTrue();
                }
                // Message boxes are recognised only by the type name MessageBoxForm.
                if (f.GetType().Name != "MessageBoxForm") return false;
                messages.Add(Ui.Texts(f));
                // The button carrying the requested answer is preferred; a box without one, such
                // as an OK-only box, gets its first button.
                Button button = Ui.Find<Button>(f, b => b.DialogResult == answer) ?? Ui.Find<Button>(f);
                return button.PerformClickAndTrue();
            });
            return messages;
        }

        void FillSysML()
        {
            // Connects in requirement-manager mode, then selects the Requirements package in the
            // picker, which fills the sheets.
            Connect(CommonUtilities.SysMLReqtManager);
            Run(Control<RibbonButton>("SelectPackage").PerformClick, new[] { "Model", "Requirements" });
        }

        /// <summary>
        /// Single fails the test when the active workbook has no sheet with that name.
        /// </summary>
        Excel.Worksheet Sheet(string name) => ((Excel.Workbook)App.ActiveWorkbook).Worksheets.OfType<Excel.Worksheet>().Single(s => s.Name == name);

        /// <summary>A user's edit: selects the cell, then types the value.</summary>
        static void Type(Excel.Worksheet sheet, int row, int column, string value)
        {
            // Selecting before writing makes the sheet raise its selection event and then its
            // change event, in the order a user's edit does.
            sheet.Cells[row, column].Select();
            sheet.Cells[row, column].Value = value;
        }

        /// <summary>
        /// A separate repository object reads what the add-in wrote to the file; each caller closes
        /// it at the end.
        /// </summary>
        EA.Repository Reopen()
        {
            var repository = new EA.Repository();
            repository.OpenFile(model);
            return repository;
        }

        [Fact]
        public void SelectPackageFillsTheRequirementAndMatrixSheetsAndKeepsTheConnectionInTheWorkbook()
        {
            FillSysML();

            Excel.Worksheet requirements = Sheet(CommonUtilities.RequirementSheet), matrix = Sheet(CommonUtilities.RequirementMatrixSheet);
            // Data rows start at row 4, so rows 4 to 6 hold the three requirements in the order
            // they were created.
            Assert.Equal(new[] { "Login", "Password", "Lockout" }, Enumerable.Range(4, 3).Select(r => (string)requirements.Cells[r, 3].Value));
            Assert.Equal("Passwords have 8 characters", requirements.Cells[5, 8].Value);
            Assert.Equal("Password", requirements.Cells[4, 10].Value);
            // Row 4 is Login and column 5 Password, the derive link made in the constructor.
            Assert.Equal("X", matrix.Cells[4, 5].Value);
            Assert.Equal("Requirements", Control<RibbonEditBox>("SelectEAPackage").Text);
            Excel.Worksheet credentials = Sheet(CommonUtilities.CredentialsSheet);
            Assert.Equal(Excel.XlSheetVisibility.xlSheetHidden, credentials.Visible);
            // The hidden credentials cell holds text split on '*', whose second part decrypts to
            // the model path.
            Assert.Equal(model, CommonUtilities.DecryptCipherTextToPlainText(((string)credentials.Cells[1, 2].Value).Split('*')[1]));
            Assert.True(Control<RibbonButton>("BtnSync").Enabled);
        }

        [Fact]
        public void SyncWritesAnEditedRequirementAndAMatrixLinkAfterThePreview()
        {
            FillSysML();
            Excel.Worksheet requirements = Sheet(CommonUtilities.RequirementSheet), matrix = Sheet(CommonUtilities.RequirementMatrixSheet);
            // Editing the text cell gives it the change-colour style, which marks it for sync.
            Type(requirements, 5, 8, "Passwords have 12 characters");
            Assert.Equal(App.ActiveWorkbook.Styles[CommonUtilities.CellChangeColor], requirements.Cells[5, 8].Style);
            matrix.Activate();
            // Selecting a matrix cell toggles its mark: Password to Lockout was empty and now
            // shows X.
            matrix.Cells[5, 6].Select();
            Assert.Equal("X", matrix.Cells[5, 6].Value);
            // Selecting the existing Login to Password mark toggles it off, which the preview
            // lists as Removed.
            matrix.Cells[4, 5].Select();

            var previews = new List<DataTable>();
            var messages = Run(Control<RibbonButton>("BtnSync").PerformClick, previews: previews);

            Assert.Contains(Text("NOTIFY_SYNCHRONIZATION"), Assert.Single(messages));
            DataRow[] rows = Assert.Single(previews).Rows.Cast<DataRow>().ToArray();
            Assert.Equal(new[] { "Password", "Passwords have 12 characters" }, new[] { rows[0][CommonUtilities.CName], rows[0][CommonUtilities.CText] });
            Assert.Equal(new[] { "Login", "Password", "Removed" }, new[] { rows[1][CommonUtilities.CName], rows[1][CommonUtilities.CDName], rows[1][CommonUtilities.CDNote] });
            EA.Repository repository = Reopen();
            EA.Element password = repository.GetElementByGuid(guids["Password"]);
            // No connector names Password as supplier any more, so the derive link from Login is
            // gone.
            Assert.DoesNotContain(password.Connectors.Cast<EA.Connector>(), c => c.SupplierID == password.ElementID);
            Assert.Equal("Passwords have 12 characters", ((EA.TaggedValue)password.TaggedValues.GetByName("text")).Value);
            Assert.Equal(new[] { "Lockout" }, password.Connectors.Cast<EA.Connector>().Where(c => c.Stereotype == "deriveReqt" && c.ClientID == password.ElementID)
                .Select(c => repository.GetElementByID(c.SupplierID).Name));
            repository.CloseFile();
        }

        [Fact]
        public void ATextTooLongForATagIsSyncedIntoItsNotes()
        {
            FillSysML();
            Excel.Worksheet requirements = Sheet(CommonUtilities.RequirementSheet);
            // 300 characters, which the repository then holds as a memo tag.
            Type(requirements, 5, 8, new string('a', 300));

            Run(Control<RibbonButton>("BtnSync").PerformClick);

            EA.Repository repository = Reopen();
            var text = (EA.TaggedValue)repository.GetElementByGuid(guids["Password"]).TaggedValues.GetByName("text");
            // The tag's value becomes the marker "<memo>" and the full text moves into its notes.
            Assert.Equal(("<memo>", new string('a', 300)), (text.Value, text.Notes));
            repository.CloseFile();
        }

        [Fact]
        public void RefreshDiscardsAnUnsyncedEditAfterTheQuestionAndAClearedNameIsRefused()
        {
            FillSysML();
            Excel.Worksheet requirements = Sheet(CommonUtilities.RequirementSheet);
            // Clearing a requirement name is refused and the old name comes back.
            Type(requirements, 5, 3, "");
            Assert.Equal("Password", requirements.Cells[5, 3].Value);
            Type(requirements, 6, 8, "Five failures lock the account");

            // Run answers Yes by default, which discards the edit before the sheet is refilled.
            var messages = Run(Control<RibbonButton>("BtnRefresh").PerformClick);

            Assert.Contains("Changes made in the Excel will lost", Assert.Single(messages));
            requirements = Sheet(CommonUtilities.RequirementSheet);
            // The sheet shows the model's text again, not the unsynced edit.
            Assert.Equal("Three failures lock the account", requirements.Cells[6, 8].Value);
        }

        [Fact]
        public void AMatrixLinkTypedAfterItsSelectionIsListedOnceSoThatUnselectingItRemovesIt()
        {
            FillSysML();
            Excel.Worksheet matrix = Sheet(CommonUtilities.RequirementMatrixSheet);
            matrix.Activate();
            // Typing X into the Lockout row's Login column, then selecting the cell, toggles the
            // mark off again; the link must be listed once so that the second toggle cancels it.
            Type(matrix, 6, 4, "X");
            matrix.Cells[6, 4].Select();
            Assert.Null(matrix.Cells[6, 4].Value);

            Run(Control<RibbonButton>("BtnSync").PerformClick);

            EA.Repository repository = Reopen();
            EA.Element lockout = repository.GetElementByGuid(guids["Lockout"]);
            // Lockout is the client of no connector, so nothing was created on sync.
            Assert.DoesNotContain(lockout.Connectors.Cast<EA.Connector>(), c => c.ClientID == lockout.ElementID);
            repository.CloseFile();
        }

        [Fact]
        public void ClosingExcelWithAnUnsyncedEditAsksAndYesSyncsIt()
        {
            FillSysML();
            Type(Sheet(CommonUtilities.RequirementSheet), 4, 8, "Users sign in with a passkey");

            // Stopping the host with an unsynced edit asks once, and the default Yes syncs before
            // closing.
            var messages = Run(host.Stop);

            Assert.Contains(Text("SYNC_AND_CLOSE_CHANGES"), Assert.Single(messages));
            // Closing Excel clears the shared session.
            Assert.Null(Session.Repository);
            EA.Repository repository = Reopen();
            Assert.Equal("Users sign in with a passkey", ((EA.TaggedValue)repository.GetElementByGuid(guids["Login"]).TaggedValues.GetByName("text")).Value);
            repository.CloseFile();
        }

        string DiagramSheet => "Order Proc..._" + diagramId;

        void PickDiagram()
        {
            Connect(CommonUtilities.BPMNVisualizer);
            Run(Control<RibbonButton>("selectDiag").PerformClick, new[] { "Model", "Orders", "Order Process" });
        }

        /// <summary>
        /// Reads the given number of rows of one column from row 4 downwards, converting each value
        /// to text.
        /// </summary>
        static string[] Column(Excel.Worksheet sheet, int column, int rows) => Enumerable.Range(4, rows).Select(r => (string)Convert.ToString(sheet.Cells[r, column].Value)).ToArray();

        [Fact]
        public void PickingADiagramMakesItsSheetAndKeepsItsPackageInTheCredentials()
        {
            PickDiagram();

            Excel.Worksheet sheet = Sheet(DiagramSheet);
            Assert.Equal(new[] { "Order received", "Check order", "Order done" }, Column(sheet, 4, 3));
            // Only the start event's next-action cell is filled, from the single sequence flow.
            Assert.Equal(new[] { "E101", null, null }, Column(sheet, 6, 3));
            Assert.Equal("Order Process", Control<RibbonEditBox>("SelectEAPackage").Text);
            Excel.Worksheet credentials = Sheet(CommonUtilities.CredentialsSheet);
            // The credentials sheet records the diagram sheet's name.
            Assert.Contains(DiagramSheet, (string)credentials.Cells[3, 3].Value);
            EA.Repository repository = Reopen();
            // The second part of the credentials cell decrypts to the GUID of the package that
            // owns the diagram.
            Assert.Equal(((EA.Package)repository.GetPackageByID(repository.GetDiagramByID(diagramId).PackageID)).PackageGUID,
                CommonUtilities.DecryptCipherTextToPlainText(((string)credentials.Cells[2, 2].Value).Split('*')[1]));
            repository.CloseFile();
        }

        [Fact]
        public void ANewRowAndANextActionCheckedInTheListSyncIntoTheDiagram()
        {
            PickDiagram();
            Excel.Worksheet sheet = Sheet(DiagramSheet);
            sheet.Activate();
            // A name typed into the empty row after the three shapes makes a new activity row,
            // with its action ID and type filled in.
            Type(sheet, 7, 4, "Ship order");
            Assert.Equal(new[] { "E103", "Activity" }, new[] { (string)sheet.Cells[7, 3].Value, (string)sheet.Cells[7, 5].Value });
            List<string> listed = null;
            // Selecting the next-action cell opens the check list; the handler copies its items,
            // which is always non-null and so falls through to checking the new action.
            Run(() => sheet.Cells[5, 6].Select(), other: f => f is CheckListMenu c && (listed = c.multiSelectedListBox.Items.Cast<string>().ToList()) != null && Check(c, "E103"));
            Assert.Equal(new[] { "E100", "E101", "E102", "E103" }, listed);
            Assert.Equal(new[] { "E103", "SequenceFlow" }, new[] { (string)sheet.Cells[5, 6].Value, (string)sheet.Cells[5, 8].Value });

            var previews = new List<DataTable>();
            var messages = Run(Control<RibbonButton>("BtnSync").PerformClick, previews: previews);

            Assert.Contains(Text("NOTIFY_SYNCHRONIZATION"), Assert.Single(messages));
            // The preview lists the changed action and the new one.
            Assert.Equal(new[] { "Check order", "Ship order" }, Assert.Single(previews).Rows.Cast<DataRow>().Select(r => r[CommonUtilities.BAction_Name].ToString()));
            EA.Repository repository = Reopen();
            EA.Element check = repository.GetElementByGuid(guids["Check order"]);
            EA.Element ship = repository.GetDiagramByID(diagramId).DiagramObjects.Cast<EA.DiagramObject>()
                .Select(o => repository.GetElementByID(o.ElementID)).Single(e => e.Name == "Ship order");
            Assert.Equal("BPMN2.0::Activity", ship.Stereotype);
            // The new sequence flow runs from Check order to Ship order with the BPMN stereotype.
            Assert.Contains(check.Connectors.Cast<EA.Connector>(), c => c.ClientID == check.ElementID && c.SupplierID == ship.ElementID && c.Stereotype == "BPMN2.0::SequenceFlow");
            repository.CloseFile();
        }

        [Fact]
        public void AnEventMovedIntoAnActivityBecomesItsBoundaryEventWithTheBpmnStereotype()
        {
            PickDiagram();
            Excel.Worksheet sheet = Sheet(DiagramSheet);
            sheet.Activate();
            // From the event's name to its parent, which it gets by the parent's action ID.
            sheet.Cells[6, 4].Select();
            Type(sheet, 6, 9, "E101");

            Run(Control<RibbonButton>("BtnSync").PerformClick);

            EA.Repository repository = Reopen();
            EA.Element done = repository.GetElementByGuid(guids["Order done"]);
            // The end event becomes an ObjectNode that keeps its EndEvent stereotype and has Check
            // order as its parent.
            Assert.Equal(("ObjectNode", "BPMN2.0::EndEvent", repository.GetElementByGuid(guids["Check order"]).ElementID), (done.Type, done.Stereotype, done.ParentID));
            repository.CloseFile();
        }

        [Fact]
        public void ATypedNextActionIsUndoneAndAClearedActionNameIsRestored()
        {
            PickDiagram();
            Excel.Worksheet sheet = Sheet(DiagramSheet);
            sheet.Activate();
            // Typing into a next-action cell opens the check list; closing it without OK leaves
            // the cell empty.
            Run(() => Type(sheet, 6, 6, "E100"), other: f => f is CheckListMenu c && Ui.Close(c));
            Assert.Null(sheet.Cells[6, 6].Value);
            // A cleared action name is refused in this mode too.
            Type(sheet, 5, 4, "");
            Assert.Equal("Check order", sheet.Cells[5, 4].Value);
        }

        [Fact]
        public void ReopeningTheSavedWorkbookStopsAtTheLicenceAndBehindItRefillsTheDiagramSheet()
        {
            PickDiagram();
            App.ActiveWorkbook.Save();
            App.ActiveWorkbook.Close();
            // Closing the session repository makes the reopened workbook run as not connected.
            Session.Repository.CloseFile();
            Session.Repository = null;

            // Not connected, the workbook's connection stops at the refused licence.
            Assert.Contains(Text("NOTIFY_INVALID_LICENSE"), Assert.Single(Run(() => host.Open(workbook))));
            Assert.Null(Session.Repository);
            // The workbook opened during the refused attempt is closed before it is opened again.
            App.ActiveWorkbook.Close();

            // Behind the check (connected as the model-file button connects), reopening reads the
            // package from the credentials and refills the sheet.
            Call("ToOpenConnection", model);
            host.Open(workbook);

            // The connection, model name, mode and sync button are all restored from the workbook.
            Assert.Equal(model, Session.Repository.ConnectionString);
            Assert.Equal(model, Control<RibbonEditBox>("ModelNameTextBox").Text);
            Assert.Equal(CommonUtilities.BPMNVisualizer, Control<RibbonComboBox>("SwitchExcelFunctionality").Text);
            Assert.True(Control<RibbonButton>("BtnSync").Visible && Control<RibbonButton>("BtnSync").Enabled);
            Excel.Worksheet sheet = Sheet(DiagramSheet);
            Assert.Equal(new[] { "Order received", "Check order", "Order done" }, Column(sheet, 4, 3));
            sheet.Activate();
            // The refilled sheet refuses a cleared action name just as the first fill did.
            Type(sheet, 5, 4, "");
            Assert.Equal("Check order", sheet.Cells[5, 4].Value);
        }

        [Fact]
        public void ClosingExcelWithAnUnsyncedNewRowSyncsItIntoTheDiagram()
        {
            PickDiagram();
            Excel.Worksheet sheet = Sheet(DiagramSheet);
            sheet.Activate();
            // A new row and a checked flow are left unsynced for the close to pick up.
            Type(sheet, 7, 4, "Ship order");
            Run(() => sheet.Cells[5, 6].Select(), other: f => f is CheckListMenu c && Check(c, "E103"));

            var messages = Run(host.Stop);

            Assert.Contains(Text("SYNC_AND_CLOSE_CHANGES"), Assert.Single(messages));
            EA.Repository repository = Reopen();
            EA.Element check = repository.GetElementByGuid(guids["Check order"]);
            EA.Element ship = repository.GetDiagramByID(diagramId).DiagramObjects.Cast<EA.DiagramObject>()
                .Select(o => repository.GetElementByID(o.ElementID)).Single(e => e.Name == "Ship order");
            Assert.Contains(check.Connectors.Cast<EA.Connector>(), c => c.ClientID == check.ElementID && c.SupplierID == ship.ElementID);
            repository.CloseFile();
        }

        [Fact]
        public void ANextActionUncheckedInTheListRemovesItsFlowOnSync()
        {
            PickDiagram();
            Excel.Worksheet sheet = Sheet(DiagramSheet);
            sheet.Activate();
            // Unchecking the one next action empties the cell.
            Run(() => sheet.Cells[4, 6].Select(), other: f => f is CheckListMenu c && Check(c, "E101", false));
            Assert.Null(sheet.Cells[4, 6].Value);

            var previews = new List<DataTable>();
            Run(Control<RibbonButton>("BtnSync").PerformClick, previews: previews);

            // The preview shows the removed flow with Removed as its target.
            Assert.Contains("Removed", Assert.Single(previews).Rows.Cast<DataRow>().Select(r => r[CommonUtilities.BTarget].ToString()));
            EA.Repository repository = Reopen();
            EA.Element received = repository.GetElementByGuid(guids["Order received"]);
            // The start event's only connector, its flow to Check order, is deleted.
            Assert.Empty(received.Connectors);
            repository.CloseFile();
        }

        /// <summary>
        /// Sets one item's check state and clicks OK; an item not in the list gives index -1, and
        /// SetItemChecked then throws ArgumentOutOfRangeException.
        /// </summary>
        static bool Check(CheckListMenu menu, string item, bool check = true)
        {
            menu.multiSelectedListBox.SetItemChecked(menu.multiSelectedListBox.Items.IndexOf(item), check);
            return Ui.Find<Button>(menu, b => b.Name == "btnOK").PerformClickAndTrue();
        }
    }
}
