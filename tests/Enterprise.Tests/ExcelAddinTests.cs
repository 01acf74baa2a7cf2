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
            EAHost.Program.Open(model, "Imports").CloseFile();
            File.Copy(Ui.Data("excelimport-elements.xlsx"), workbook);
            host = OfficeHost.Host.Start("EAWIExcel");
            ribbon = host.Ribbons.OfType<EAWIExcelRIbbon>().Single();
        }

        public void Dispose()
        {
            Session.Repository?.CloseFile();
            Session.Repository = null;
            File.Delete(model);
            File.Delete(workbook);
            foreach (string f in Directory.GetFiles(Globals.UEProfileDirPath.Replace('\\', '/'), profile + "*")) File.Delete(f);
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
    
        [Fact]
        public void AddProfileListsTheNewProfileAndPreviewShowsTheWorkbookThroughIt()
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
            var profiles = Control<RibbonDropDown>("ProfileComboBox");
            RibbonDropDownItem item = profiles.Items.Single(i => i.Label == profile);
            Assert.Equal("USER DEFINED OBJECT PROFILES", profiles.Items[profiles.Items.IndexOf(item) - 1].Label);

            profiles.PerformSelectionChanged(item);
            // The profile takes each row's parent from the sheet: no hierarchy to preserve.
            Assert.False(Control<RibbonCheckBox>("chkPreserveHierarchy").Enabled);
            Control<RibbonEditBox>("PackageNameTextBox").PerformTextChanged("Imported");
            DataTable rows = null;
            var messages = Shown(Control<RibbonButton>("btnPreview").PerformClick, f =>
            {
                if (!(f is PreviewForm p)) return false;
                rows = (DataTable)Ui.Find<DataGridView>(p).DataSource;
                return Ui.Close(p);
            });

            Assert.Empty(messages);
            Assert.Equal(new[] { "Login", "Password", "Lockout", "Reports", "Export" }, rows.Rows.Cast<DataRow>().Select(r => r["Name"].ToString()));
        }
    }
}
