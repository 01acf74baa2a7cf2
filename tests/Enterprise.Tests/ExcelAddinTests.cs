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

namespace Enterprise.Tests
{
    /// <summary>
    /// 004's ribbon as OfficeHost starts it: Excel's stand-in, ThisAddIn started, the ribbon loaded;
    /// the ribbon's events raised as the host raises them. Connecting starts behind the licence
    /// check, at ToOpenConnection.
    /// </summary>
    public class ExcelAddinTests : IDisposable
    {
        readonly string model = Path.Combine(Path.GetTempPath(), "exceladdin-" + Guid.NewGuid() + ".qea");
        readonly string workbook = Path.Combine(Path.GetTempPath(), "exceladdin-" + Guid.NewGuid() + ".xlsx");
        readonly OfficeHost.Host host;
        readonly EAWIExcelRIbbon ribbon;
        readonly string profile = "exceladdin-" + Guid.NewGuid().ToString("N").Substring(0, 8);

        public ExcelAddinTests()
        {
            // Excel starts the add-in with no package or diagram chosen.
            Session.Package = null;
            Session.diagram = null;
            EAHost.Program.Open(model, "Imports").CloseFile();
            File.Copy(Ui.Data("excelimport-elements.xlsx"), workbook);
            host = OfficeHost.Host.Start("EAWIExcel");
            ribbon = host.Ribbons.OfType<EAWIExcelRIbbon>().Single();
        }

        public void Dispose()
        {
            Session.Repository?.CloseFile();
            Session.Repository = null;
            // What the ribbon's jobs set in the suite's session goes back to its start values.
            Session.syncFilePath = Session.activeexcelSheetName = string.Empty;
            Session.writeGuidinBackupDocument = Session.enableSync = Session.LogFile = Globals.IsExcel = false;
            Session.AddDIagramForPackage = Session.preserveHierarchy = false;
            Session.currentImport = default(Globals.ImportType);
            CommonUtilities.CloudCredentialsEA = new CommonUtilities.CloudConnection();
            File.Delete(model);
            File.Delete(workbook);
            // The user's profile folder exists once the program has listed the kind's profiles (a test may not get that far).
            foreach (FileInfo f in Directory.CreateDirectory(Globals.UEProfileDirPath.Replace('\\', '/')).GetFiles(profile + "*")) f.Delete();
        }

        T Control<T>(string name) => (T)typeof(EAWIExcelRIbbon).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ribbon);

        object Call(string method, params object[] args) =>
            typeof(EAWIExcelRIbbon).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(ribbon, args);

        /// <summary>Raises the action and answers each form; returns the texts of the forms the answer did not take.</summary>
        static List<string> Shown(Action action, Func<Form, bool> answer = null)
        {
            var texts = new List<string>();
            Ui.Run(action, f =>
            {
                if (answer != null && answer(f)) return true;
                texts.Add(Ui.Texts(f));
                return Ui.Close(f);
            });
            return texts;
        }

        static string Text(string key) => LanguageUtilities.GetStringValue(key);

        void Mode(string mode) => Control<RibbonComboBox>("SwitchExcelFunctionality").PerformTextChanged(mode);

        [Fact]
        public void StartLabelsTheRibbonOffersTheModesAndKeepsImportOffUntilConnected()
        {
            Assert.Equal(Text("PREVIEW"), Control<RibbonButton>("btnPreview").Label);
            Assert.Equal(Text("RIBBON_SELECTION_GROUPBOX"), Control<RibbonGroup>("group1").Label);
            var modes = Control<RibbonComboBox>("SwitchExcelFunctionality");
            Assert.Equal(new[] { CommonUtilities.ExportToEA, CommonUtilities.SysMLReqtManager, CommonUtilities.BPMNVisualizer }, modes.Items.Select(i => i.Label));
            Assert.Equal(CommonUtilities.ExportToEA, modes.Text);
            Assert.Equal(Globals.ImportType.itExcel, Session.currentImport);
            Assert.False(Control<RibbonButton>("btnPreview").Enabled);
            Assert.False(Control<RibbonDropDown>("ProfileComboBox").Enabled);
            Assert.True(Control<RibbonButton>("btnCHooseModelPath").Enabled);
            Assert.True(Control<RibbonGroup>("group2").Visible);
            Assert.False(Control<RibbonButton>("BtnSync").Visible);
        }

        [Fact]
        public void ModeSwitchShowsTheModesControlsAndAnUnknownTextFallsBackToTheLastMode()
        {
            Mode(CommonUtilities.SysMLReqtManager);
            Assert.Equal(Globals.ImportType.itSysMLReqt, Session.currentImport);
            Assert.True(Control<RibbonButton>("BtnSync").Visible);
            Assert.False(Control<RibbonGroup>("group2").Visible);
            Assert.False(Control<RibbonButton>("selectDiag").Visible);

            Mode(CommonUtilities.BPMNVisualizer);
            Assert.Equal(Globals.ImportType.itBPMN, Session.currentImport);
            Assert.True(Control<RibbonButton>("selectDiag").Visible);
            Assert.False(Control<RibbonButton>("selectDiag").Enabled);

            Mode("no such mode");
            Assert.Equal(CommonUtilities.BPMNVisualizer, Control<RibbonComboBox>("SwitchExcelFunctionality").Text);
            Assert.Equal(Globals.ImportType.itBPMN, Session.currentImport);
        }

        [Fact]
        public void ConnectButtonsStopAtTheRefusedLicence()
        {
            host.Open(workbook);
            foreach (string button in new[] { "btnCHooseModelPath", "btnCOnnectToServe" })
                Assert.Contains(Text("NOTIFY_INVALID_LICENSE"), Assert.Single(Shown(Control<RibbonButton>(button).PerformClick)));
            Assert.Empty(Shown(Control<RibbonButton>("CloudConnection").PerformClick));
            Assert.Null(Session.Repository);
        }

        [Fact]
        public void ConnectingToAModelFileEnablesImportAndListsTheExcelProfiles()
        {
            host.Open(workbook);
            Call("ToOpenConnection", model);
            Assert.Equal(model, Session.Repository.ConnectionString);
            Assert.Equal(model, Control<RibbonEditBox>("ModelNameTextBox").Text);
            Assert.True(Control<RibbonButton>("btnPreview").Enabled);
            Assert.True(Control<RibbonDropDown>("ProfileComboBox").Enabled);
            Assert.True(Control<RibbonEditBox>("PackageNameTextBox").Enabled);
        }
    
        /// <summary>Connects, then Add Profile: a profile of the workbook's sheet (type column, name and parent columns) made in 001's form.</summary>
        void ConnectAndAddProfile()
        {
            host.Open(workbook);
            Call("ToOpenConnection", model);
            Shown(Control<RibbonButton>("btnAddProfile").PerformClick, f =>
            {
                if (Ui.ChooseFiles(f, workbook)) return true;
                if (!(f is ExcelCreateProfileForm c)) return false;
                Ui.Find<TextBox>(c, t => t.Name == "textBoxName").Text = profile;
                Ui.Find<Button>(c, b => b.Name == "buttonBrowse").PerformClick();
                var mappings = (DataTable)Ui.Find<DataGridView>(c).DataSource;
                mappings.Select("Column = 'Name'").Single()["Property"] = "Name";
                mappings.Select("Column = 'Parent'").Single()["Property"] = "ParentName";
                Ui.Find<CheckBox>(c, b => b.Name == "checkBoxTypeColumn").Checked = true;
                Ui.Find<ComboBox>(c, b => b.Name == "comboBoxTypeColumn").SelectedItem = "Type";
                Ui.Find<Button>(c, b => b.Name == "buttonCreate").PerformClick();
                return true;
            });
        }

        [Fact]
        public void AddProfileListsTheNewProfileAndPreviewImportsTheWorkbookIntoTheNamedPackage()
        {
            ConnectAndAddProfile();
            var profiles = Control<RibbonDropDown>("ProfileComboBox");
            RibbonDropDownItem item = profiles.Items.Single(i => i.Label == profile);
            Assert.True(profiles.Items.IndexOf(item) > profiles.Items.IndexOf(profiles.Items.Single(i => i.Label == "USER DEFINED OBJECT PROFILES")));

            profiles.PerformSelectionChanged(item);
            // The profile takes each row's parent from the sheet: no hierarchy to preserve.
            Assert.False(Control<RibbonCheckBox>("chkPreserveHierarchy").Enabled);
            Control<RibbonEditBox>("PackageNameTextBox").PerformTextChanged("Imported");
            DataTable rows = null;
            var messages = new List<string>();
            Ui.Run(Control<RibbonButton>("btnPreview").PerformClick, f =>
            {
                if (f is PreviewForm p)
                {
                    rows = (DataTable)Ui.Find<DataGridView>(p).DataSource;
                    return Ui.Find<Button>(p, b => b.Name == "buttonOk").PerformClickAndTrue();
                }
                // The progress form is closed once the import is done.
                Button close = Ui.Find<Button>(f, b => b.Text == Text("CLOSE"));
                if (f is ProgressForm) return close.Enabled && close.PerformClickAndTrue();
                messages.Add(Ui.Texts(f));
                return Ui.Close(f);
            });

            Assert.Empty(messages);
            Assert.Equal(new[] { "Login", "Password", "Lockout", "Reports", "Export" }, rows.Rows.Cast<DataRow>().Select(r => r["Name"].ToString()));
            var repository = new EA.Repository();
            repository.OpenFile(model);
            EA.Package model0 = repository.Models.GetAt(0);
            EA.Package imported = model0.Packages.GetByName("Imported");
            // The rows land in the package named in the ribbon, each under the row its Parent column names.
            Assert.Equal(new[] { "Login: Password, Lockout", "Reports: Export" },
                imported.Elements.Cast<EA.Element>().Select(e => e.Name + ": " + string.Join(", ", e.Elements.Cast<EA.Element>().Select(c => c.Name))));
            repository.CloseFile();
        }

        [Fact]
        public void ProfileManagerOpensOnTheExcelProfiles()
        {
            ConnectAndAddProfile();
            DataGridView grid = null;
            Shown(Control<RibbonButton>("btnProfileManager").PerformClick, f => f is ExcelProfileManagerForm m && (grid = Ui.Find<DataGridView>(m)) != null && Ui.Close(m));
            Assert.Contains(profile, ((DataTable)grid.DataSource).Rows.Cast<DataRow>().Select(r => r[0].ToString()));
        }

        [Fact]
        public void PreviewIsRefusedWithoutModelProfilePackageNameOrASavedWorkbook()
        {
            Func<List<string>> preview = () => Shown(Control<RibbonButton>("btnPreview").PerformClick);
            host.Open(workbook);
            Assert.Contains(Text("NOTIFY_TO_SELECT_MODEL"), Assert.Single(preview()));
            ConnectAndAddProfile();
            var profiles = Control<RibbonDropDown>("ProfileComboBox");
            profiles.PerformSelectionChanged(profiles.Items.First(i => i.Label == "USER DEFINED OBJECT PROFILES"));
            Assert.Contains(Text("NOTIFY_SELECT_PROFILE"), Assert.Single(preview()));
            profiles.PerformSelectionChanged(profiles.Items.Single(i => i.Label == profile));
            Assert.Contains(Text("NOTIFY_PACKAGE_NAME_EMPTY"), Assert.Single(preview()));
            Control<RibbonEditBox>("PackageNameTextBox").PerformTextChanged("Imported");
            dynamic sheet = ((dynamic)host.Application).ActiveWorkbook.ActiveSheet;
            sheet.Cells[2, 1].Value = "Sign-in";
            Assert.Contains(Text("NOTIFY_SAVE_EDITED_DOCUMENT"), Assert.Single(preview()));
            ((dynamic)host.Application).Workbooks.Add();
            Assert.Contains(Text("NOTIFY_SAVE_DOCUMENT"), Assert.Single(preview()));
        }

        [Fact]
        public void EnableSyncAsksForTheBackupWorkbookAndCancelUnticksIt()
        {
            host.Open(workbook);
            string backup = Path.ChangeExtension(workbook, null) + "-backup.xlsx", offered = null;
            var sync = Control<RibbonCheckBox>("chkEnableSync");
            string proposed = null;
            Ui.Run(sync.PerformClick, f =>
            {
                if (f is SyncDocumentSavePath d)
                {
                    // Browse first; the dialog comes back (false) to be applied.
                    if (proposed != null) return Ui.Find<Button>(d, b => b.Name == "btnApply").PerformClickAndTrue();
                    proposed = Ui.Find<TextBox>(d, t => t.Name == "FileNameTextBox").Text;
                    Ui.Find<Button>(d, b => b.Name == "buttonBrowse").PerformClick();
                    return false;
                }
                var name = Ui.Find<ComboBox>(f, c => c.DropDownStyle != ComboBoxStyle.DropDownList);
                if (name == null) return false;
                offered = Ui.Texts(f);
                name.Text = backup;
                return Ui.Find<Button>(f, b => b.Text == "Save").PerformClickAndTrue();
            });
            Assert.Equal(Path.ChangeExtension(workbook, null) + "(1).xlsx", proposed);
            // Browse offers workbooks for the backup of a workbook.
            Assert.Contains("*.xlsx", offered);
            Assert.Equal(backup, Session.syncFilePath);
            Assert.True(sync.Checked);

            sync.PerformClick();
            Shown(sync.PerformClick, f => f is SyncDocumentSavePath d && Ui.Find<Button>(d, b => b.Name == "btnClose").PerformClickAndTrue());
            Assert.False(sync.Checked);
        }

        [Fact]
        public void LogSwitchesSetTheSessionsLogFlag()
        {
            Control<RibbonCheckBox>("chkLogFile").PerformClick();
            Assert.True(Session.LogFile);
            Mode(CommonUtilities.SysMLReqtManager);
            Control<RibbonCheckBox>("chkImportLogFile").PerformClick();
            Control<RibbonCheckBox>("chkImportLogFile").PerformClick();
            Assert.False(Session.LogFile);
        }

        [Fact]
        public void AboutShowsTheRefusedLicence()
        {
            var shown = Shown(Control<RibbonButton>("btnAbout").PerformClick);
            Assert.Contains(AboutForm.LicenseText(0), Assert.Single(shown));
        }

        [Fact]
        public void HelpOpensTheUserGuideAtTheModesTopic()
        {
            Assert.Equal(Ui.GuideTopic("ExcelPluginControls"), Ui.Opened(Control<RibbonButton>("btnHelp").PerformClick));
            Mode(CommonUtilities.BPMNVisualizer);
            Assert.Equal(Ui.GuideTopic("Excel_BPMN_Visualizer"), Ui.Opened(Control<RibbonButton>("btnHelp").PerformClick));
        }

        [Fact]
        public void AServerConnectionFromTheDataLinkBoxIsOpenedByItsDatabaseType()
        {
            ADODB.Connection connection = null;
            Shown(() => connection = (ADODB.Connection)new MSDASC.DataLinks().PromptNew(), f =>
            {
                Ui.Find<TextBox>(f).Text = "Provider=SQLOLEDB.1;Data Source=dbserver;Initial Catalog=models";
                return f.AcceptButton is Button ok && ok.PerformClickAndTrue();
            });
            string connect = "";
            Assert.Equal(1, EAWI.ToIdentifyServerType(connection.ConnectionString, ref connect));
            Assert.Equal(connection.ConnectionString, connect);

            // No server is reached from here: the ribbon shows no model, as after a failed connection.
            Call("ToOpenConnection", "DBType=1;Connect=" + connect + ";LazyLoad=1;");
            Assert.Null(Session.Repository);
            Assert.Equal("", Control<RibbonEditBox>("ModelNameTextBox").Text);
        }

        [Theory]
        [InlineData("Provider=OraOLEDB.Oracle.1;Data Source=orcl", 3)]
        [InlineData("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=model.eap", 2)]
        [InlineData("Provider=MSDASQL.1;DSN=mysql models", 0)]
        [InlineData("Provider=SQLNCLI11;Server=db", 1)]
        [InlineData("Provider=SomethingElse;Server=db", -1)]
        public void ServerTypeFollowsTheProvider(string connection, int dbType)
        {
            string connect = "";
            Assert.Equal(dbType, EAWI.ToIdentifyServerType(connection, ref connect));
        }

        [Fact]
        public void CancellingTheCloudDialogLeavesNoCredentialsToConnectWith()
        {
            Shown(() => new CloudConnectionEA().ShowDialog(), f => f is CloudConnectionEA c && Ui.Close(c));
            Assert.Null(CommonUtilities.CloudCredentialsEA);
        }
    }
}
