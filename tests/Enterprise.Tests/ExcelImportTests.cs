/*
 * Opens a fresh repository and builds import profiles by filling in Create Profile from sample
 * workbooks, which Ui.Data locates. Workbooks are then imported through the "Import Excel
 * Document" menu item. CreateProfile and Import each pass one handler to Ui.Run: file dialogs get
 * the workbook, the profile chooser gets the profile name, and the preview goes to a callback. The
 * progress form is closed once its Close button is enabled, and every other form's text is
 * collected as a message. Imported elements are compared as Describe strings that flatten each
 * element and its children. Dispose deletes the edited workbook copy, every profile file that
 * starts with the test's profile name (including its "-links" profile), and the repository.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EAWordImporter;
using Xunit;
using Xl = DocumentFormat.OpenXml.Spreadsheet;

namespace Enterprise.Tests
{
    /// <summary>001's Excel profiles and the import of a sheet, entered where the menu and the Excel ribbon enter.</summary>
    public class ExcelImportTests : IDisposable
    {
        readonly string file = Path.Combine(Path.GetTempPath(), "excelimport-" + Guid.NewGuid() + ".qea");
        readonly EA.Repository repository;
        readonly EAWordImporter.Addin addin = new EAWordImporter.Addin();
        /// <summary>
        /// Eight hex digits from a Guid keep the profile name unique per test instance. Dispose
        /// deletes files by this prefix.
        /// </summary>
        readonly string profile = "excelimport-" + Guid.NewGuid().ToString("N").Substring(0, 8);
        readonly string copy = Path.Combine(Path.GetTempPath(), "excelimport-" + Guid.NewGuid() + ".xlsx");

        /// <summary>The sample's columns: type column, name, notes, status, parent, a tag.</summary>
        static readonly string[] ElementMappings = { "Name=Name", "Notes=Notes", "Status=Status", "Parent=ParentName", "Risk=#" };

        public ExcelImportTests()
        {
            repository = EAHost.Program.Open(file, "Requirements");
            addin.EA_Connect(repository);
        }

        public void Dispose()
        {
            File.Delete(copy);
            foreach (string f in Directory.GetFiles(Globals.UEProfileDirPath.Replace('\\', '/'), profile + "*")) File.Delete(f);
            repository.CloseFile();
            File.Delete(file);
        }

        static T Named<T>(Control c, string name) where T : Control => Ui.Find<T>(c, x => x.Name == name);

        /// <summary>
        /// Fills Create Profile as the user does (name, kind, the sample through Browse, the type
        /// column or a fixed type, "Column=Property" mappings, "Column=#" for a tagged value) and
        /// presses Create; returns the messages shown. A profile left unsaved closes its form.
        /// </summary>
        List<string> CreateProfile(string name, string workbook, bool connector, string typeColumn, string fixedType, params string[] mappings)
        {
            var messages = new List<string>();
            // Only one form class is recognised by its type. The file dialog it opens through
            // Browse is answered first, and anything else is treated as a message.
            Ui.Run(() => { using (var f = new ExcelCreateProfileForm()) f.ShowDialog(); }, f =>
            {
                if (Ui.ChooseFiles(f, Ui.Data(workbook))) return true;
                if (f is ExcelCreateProfileForm c)
                {
                    Named<TextBox>(c, "textBoxName").Text = name;
                    Named<CheckBox>(c, "checkBoxConnector").Checked = connector;
                    // Browse loads the sample, which fills the mappings grid with one row per
                    // sample column.
                    Named<Button>(c, "buttonBrowse").PerformClick();
                    var rows = (DataTable)Named<DataGridView>(c, "gridMappings").DataSource;
                    foreach (string[] m in mappings.Select(m => m.Split('=')))
                        rows.Select("Column = '" + m[0] + "'").Single()[m[1] == "#" ? "IsTaggedValue" : "Property"] = m[1] == "#" ? (object)true : m[1];
                    Named<CheckBox>(c, "checkBoxTypeColumn").Checked = typeColumn != null;
                    // With no type column, the checkbox is cleared and the fixed type is chosen
                    // instead.
                    if (typeColumn != null) Named<ComboBox>(c, "comboBoxTypeColumn").SelectedItem = typeColumn;
                    else Named<ComboBox>(c, "comboBoxType").SelectedItem = fixedType;
                    Named<Button>(c, "buttonCreate").PerformClick();
                    // A dialog result other than OK means the profile was not saved, for example
                    // when the confirmation was closed. The form is closed here so that Ui.Run can
                    // finish.
                    if (c.DialogResult != DialogResult.OK) c.Close();
                    return true;
                }
                messages.Add(Ui.Texts(f));
                // Closing a question box counts as not answering yes, which is how the
                // missing-Name test declines to save.
                return Ui.Close(f);
            });
            return messages;
        }

        /// <summary>
        /// Clicks "Import Excel Document": the file dialog gets the workbook, the profile dialog the
        /// profile, the preview goes to <paramref name="preview"/>; returns the messages shown.
        /// </summary>
        List<string> Import(string workbook, string profileName, Func<PreviewForm, bool> preview)
        {
            var messages = new List<string>();
            Ui.Run(() => addin.EA_MenuClick(repository, "", CommonUtilities.MenuMicrosoftOffice, CommonUtilities.ImportExcelDocument), f =>
            {
                if (Ui.ChooseFiles(f, Ui.Data(workbook))) return true;
                // The profile chooser has no distinct type of its own here, so it is recognised by
                // its localised title.
                if (f.Text == LanguageUtilities.GetStringValue("NOTIFY_SELECT_PROFILE"))
                {
                    Ui.Find<ComboBox>(f).SelectedItem = profileName;
                    f.AcceptButton.PerformClick();
                    return true;
                }
                if (f is PreviewForm p) return preview(p);
                if (f is ProgressForm)
                {
                    Button close = Ui.Find<Button>(f, b => b.Text == LanguageUtilities.GetStringValue("CLOSE"));
                    // While Close is disabled the import is still running, so the form is left
                    // alone.
                    if (!close.Enabled) return false;
                    // The progress log is recorded once the import has finished.
                    messages.Add(Ui.Find<RichTextBox>(f).Text);
                    return close.PerformClickAndTrue();
                }
                messages.Add(Ui.Texts(f));
                return Ui.Close(f);
            });
            return messages;
        }

        static DataTable Rows(PreviewForm p) => (DataTable)Ui.Find<DataGridView>(p).DataSource;

        static bool Cancel(PreviewForm p) => Named<Button>(p, "buttonCancel").PerformClickAndTrue();

        static bool Ok(PreviewForm p) => Named<Button>(p, "buttonOk").PerformClickAndTrue();

        /// <summary>
        /// Gives null when the tag is missing. A duplicate tag name makes SingleOrDefault throw.
        /// </summary>
        static string Tag(EA.Element e, string name) => e.TaggedValues.Cast<EA.TaggedValue>().Where(t => t.Name == name).Select(t => t.Value).SingleOrDefault();

        /// <summary>
        /// Recurses into child elements. For example, Login with one child Password gives
        /// "Login|Requirement|...|High[Password|Requirement|...|Medium[]]".
        /// </summary>
        static string Describe(EA.Element e) => e.Name + "|" + e.Type + "|" + e.Notes + "|" + e.Status + "|" + Tag(e, "Risk") + "[" + string.Join(",", e.Elements.Cast<EA.Element>().Select(Describe)) + "]";

        /// <summary>
        /// Looked up again on each use, so every assertion sees the elements as they are after the
        /// import.
        /// </summary>
        EA.Package Package => repository.GetTreeSelectedPackage();

        [Fact]
        public void CreateProfileWritesTheMappingsAndEditReadsThemBack()
        {
            var messages = CreateProfile(profile, "excelimport-elements.xlsx", false, "Type", null, ElementMappings);

            Assert.Contains(LanguageUtilities.GetStringValue("PROFILE_SAVED"), string.Join("\n", messages));
            Session.currentImport = Globals.ImportType.itExcel;
            // The metadata is read with the current import set to the Excel kind.
            string xml = CommonUtilities.GetProfileMetaDeta(profile);
            var document = new EAXIProfile.Document().Read(xml).Single();
            // The sheet name is taken from the sample workbook, and the chosen type column is
            // stored by name.
            Assert.Equal(new[] { "Requirements", "True", "Type" }, new[] { document.sheetName, document.hasExcelContainsElementType, document.ElementTypeColumnNameInExcel });
            // A tagged-value mapping is stored with its column name as the property, so Risk reads
            // back as "Risk|Risk|True".
            Assert.Equal(new[] { "Name|Name|False", "Notes|Notes|False", "Status|Status|False", "Parent|ParentName|False", "Risk|Risk|True" },
                new EAXIProfile.Document.TableProperty().Read(xml).Select(t => t.name + "|" + t.elementProperty + "|" + t.isTaggedValue));
            Assert.Contains(profile, EAWI.LoadProfilesList().Rows.Cast<DataRow>().Select(r => r[0].ToString()));

            // "Excel Profiles": the manager's Edit opens the profile in Create Profile.
            DataTable edited = null;
            object typeColumn = null;
            Ui.Run(() => addin.EA_MenuClick(repository, "", CommonUtilities.ProfileManagers, CommonUtilities.ExcelProfiles), f =>
            {
                if (f is ExcelProfileManagerForm m)
                {
                    var grid = Ui.Find<DataGridView>(m);
                    grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().Single(r => r.Cells[0].Value.ToString() == profile).Cells[0];
                    Ui.Find<Button>(m, b => b.Text == "&Edit").PerformClick();
                    return Ui.Close(m);
                }
                edited = (DataTable)Named<DataGridView>(f, "gridMappings").DataSource;
                typeColumn = Named<ComboBox>(f, "comboBoxTypeColumn").SelectedItem;
                return Ui.Close(f);
            });
            // Edit shows every sample column in sheet order. That includes Type, which is unmapped
            // because it is the type column, and Risk, whose property is blank but which stays a
            // tagged value.
            Assert.Equal(new[] { "Name|Name|False", "Type||False", "Notes|Notes|False", "Status|Status|False", "Parent|ParentName|False", "Risk||True" },
                edited.Rows.Cast<DataRow>().Select(r => r["Column"] + "|" + r["Property"] + "|" + r["IsTaggedValue"]));
            Assert.Equal("Type", typeColumn);
        }

        static List<string> Listed(Form manager) => Ui.Find<DataGridView>(manager).Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value.ToString()).ToList();

        /// <summary>Chooses the profile in the manager and presses Delete.</summary>
        static void Delete(Form manager, string name)
        {
            var grid = Ui.Find<DataGridView>(manager);
            // Single throws unless exactly one row is named `name`.
            grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().Single(r => r.Cells[0].Value.ToString() == name).Cells[0];
            Ui.Find<Button>(manager, b => b.Text == "&Delete").PerformClick();
        }

        [Fact]
        public void TheManagersNewOpensCreateProfileEmptyAndDeleteRemovesOnlyTheUsersProfile()
        {
            CreateProfile(profile, "excelimport-elements.xlsx", false, "Type", null, ElementMappings);
            var shown = new List<string>();
            List<string> before = null, after = null, word = null;
            // Starts as true, so the final assertion fails unless the manager really reports New
            // as hidden.
            bool newForWord = true;
            Ui.Run(() => addin.EA_MenuClick(repository, "", CommonUtilities.ProfileManagers, CommonUtilities.ExcelProfiles), f =>
            {
                if (f is ExcelProfileManagerForm m)
                {
                    // New opens an empty Create Profile. It has no Yes button, so the handler
                    // closes it and it is recorded as shown[0].
                    Ui.Find<Button>(m, b => b.Text == "&New").PerformClick();
                    before = Listed(m);
                    // The delete confirmation is answered Yes by the handler's Yes search and
                    // recorded as shown[1].
                    Delete(m, profile);
                    after = Listed(m);
                    return Ui.Close(m);
                }
                shown.Add(f.GetType().Name + ":" + (f is ExcelCreateProfileForm c ? Named<TextBox>(c, "textBoxName").Text : Ui.Texts(f)));
                // Ui.Find returns null when no button matches, which is why a form without Yes is
                // closed instead.
                var yes = Ui.Find<Button>(f, b => b.Text.Contains("Yes"));
                return yes != null ? yes.PerformClickAndTrue() : Ui.Close(f);
            });
            // A system profile stays; Word profiles have no New.
            Ui.Run(() => addin.EA_MenuClick(repository, "", CommonUtilities.ProfileManagers, CommonUtilities.WordProfiles), f =>
            {
                if (f is ExcelProfileManagerForm m)
                {
                    // The system profile cannot be deleted. Its message becomes shown[2] and the
                    // profile stays listed.
                    Delete(m, "Requirements");
                    word = Listed(m);
                    newForWord = Ui.Find<Button>(m, b => b.Text == "&New").Visible;
                    return Ui.Close(m);
                }
                shown.Add(Ui.Texts(f));
                return Ui.Close(f);
            });

            Assert.Equal("ExcelCreateProfileForm:", shown[0]);
            Assert.Contains(LanguageUtilities.GetStringValue("DELETE_PROFILE_CONFIRMATION"), shown[1]);
            Assert.Contains(profile, before);
            Assert.DoesNotContain(profile, after);
            // Deleting also removes the profile's file, whose path is built from the profile
            // directory, the name and the profile extension.
            Assert.False(File.Exists((Globals.UEProfileDirPath + profile + Globals.ProfileFileExtension).Replace('\\', '/')));
            Assert.Contains(LanguageUtilities.GetStringValue("SYSTEM_DEFINED_PROFILE_CANNOT_BE_DELETED"), shown[2]);
            Assert.Contains("Requirements", word);
            Assert.False(newForWord);
        }

        [Fact]
        public void ImportCreatesTheElementsWithTheirPropertiesTagsAndHierarchy()
        {
            CreateProfile(profile, "excelimport-elements.xlsx", false, "Type", null, ElementMappings);

            var messages = Import("excelimport-elements.xlsx", profile, Ok);

            // The Parent column maps to ParentName, so Password and Lockout are nested under Login
            // and Export under Reports. Only Login and Reports are direct package elements.
            Assert.Equal(new[] { "Login|Requirement|Users sign in|Approved|High[Password|Requirement|Password rules|Proposed|Medium[],Lockout|Requirement|Lock after three failures|Proposed|Low[]]",
                                 "Reports|Feature|Monthly reports|Approved|Medium[Export|UseCase|Export a report|Mandatory|High[]]" },
                Package.Elements.Cast<EA.Element>().Select(Describe));
        }

        [Fact]
        public void PreviewShowsTheRowsFirstAndCancelImportsNothing()
        {
            CreateProfile(profile, "excelimport-elements.xlsx", false, "Type", null, ElementMappings);
            DataTable shown = null;

            Import("excelimport-elements.xlsx", profile, p => { shown = Rows(p); return Cancel(p); });

            // The preview's EAElementType column is filled from the sheet's Type column. The rows
            // appear flat, in sheet order, before any hierarchy is built.
            Assert.Equal(new[] { "Login|Requirement|Users sign in|Approved|High", "Password|Requirement|Password rules|Proposed|Medium",
                                 "Lockout|Requirement|Lock after three failures|Proposed|Low", "Reports|Feature|Monthly reports|Approved|Medium", "Export|UseCase|Export a report|Mandatory|High" },
                shown.Rows.Cast<DataRow>().Select(r => string.Join("|", new[] { "Name", "EAElementType", "Notes", "Status", "Risk" }.Select(c => r[c]))));
            // Cancel leaves the package empty.
            Assert.Equal(0, Package.Elements.Count);
        }

        [Fact]
        public void AConnectorSheetJoinsTheImportedElements()
        {
            CreateProfile(profile, "excelimport-elements.xlsx", false, "Type", null, ElementMappings);
            // This is a connector profile: "Link Type" gives each row's connector type, "Label"
            // maps to the connector's name and "Via" becomes a connector tag.
            CreateProfile(profile + "-links", "excelimport-links.xlsx", true, "Link Type", null, "Source=Source", "Target=Target", "Label=Name", "Via=#");
            // The connector sheet names elements that must already exist, so the elements are
            // imported first.
            Import("excelimport-elements.xlsx", profile, Ok);
            DataTable shown = null;

            Import("excelimport-links.xlsx", profile + "-links", p => { shown = Rows(p); return Ok(p); });

            Assert.Equal(new[] { "Password|Login|Dependency|refines", "Lockout|Login|Dependency|extends", "Export|Reports|Realisation|realises" },
                shown.Rows.Cast<DataRow>().Select(r => string.Join("|", new[] { "Source", "Target", "EAConnectorType", "Name" }.Select(c => r[c]))));
            // Both top-level and nested elements are searched, because the link ends lie at either
            // level. Each connector is reachable from both of its ends, so it is de-duplicated
            // here and again as text before ordering.
            var connectors = Package.Elements.Cast<EA.Element>().SelectMany(e => e.Elements.Cast<EA.Element>().Prepend(e)).SelectMany(e => e.Connectors.Cast<EA.Connector>()).Distinct()
                .Select(c => repository.GetElementByID(c.ClientID).Name + "|" + repository.GetElementByID(c.SupplierID).Name + "|" + c.Type + "|" + c.Name);
            Assert.Equal(new[] { "Export|Reports|Realisation|realises", "Lockout|Login|Dependency|extends", "Password|Login|Dependency|refines" }, connectors.Distinct().OrderBy(c => c));
            // A tagged value keeps its commas.
            EA.Connector refines = Package.Elements.Cast<EA.Element>().SelectMany(e => e.Elements.Cast<EA.Element>().Prepend(e)).Single(e => e.Name == "Password").Connectors.GetAt(0);
            Assert.Equal("web, mail, phone", ((EA.ConnectorTag)refines.TaggedValues.GetByName("Via")).Value);
        }

        [Fact]
        public void AFixedTypeGivesEveryRowThatType()
        {
            // With no type column, the fixed type Issue applies to all five rows.
            CreateProfile(profile, "excelimport-elements.xlsx", false, null, "Issue", "Name=Name", "Notes=Notes");
            DataTable shown = null;

            Import("excelimport-elements.xlsx", profile, p => { shown = Rows(p); return Cancel(p); });

            Assert.Equal(Enumerable.Repeat("Issue", 5), shown.Rows.Cast<DataRow>().Select(r => r["EAElementType"].ToString()));
            // Columns the profile does not map are not read.
            Assert.False(shown.Columns.Contains("Status"));
        }

        [Fact]
        public void AProfileWithoutTheNameColumnIsNotSavedWhenTheUserSaysNo()
        {
            // Only Notes is mapped, so the missing-Name warning appears. The handler closes it,
            // which declines saving, and no profile file is written.
            var messages = CreateProfile(profile, "excelimport-elements.xlsx", false, "Type", null, "Notes=Notes");

            Assert.Contains(LanguageUtilities.GetStringValue("NOTIFY_NAME_COLUMN_NOT_MAPPED_TABLEPROPERTY"), string.Join("\n", messages));
            Assert.Empty(Directory.GetFiles(Globals.UEProfileDirPath.Replace('\\', '/'), profile + "*"));
        }

        [Fact]
        public void AWorkbookWithoutTheProfilesSheetImportsNothing()
        {
            CreateProfile(profile, "excelimport-elements.xlsx", false, "Type", null, ElementMappings);

            // The links workbook lacks the profile's Requirements sheet, so there is no preview
            // and the callback is never called.
            var messages = Import("excelimport-links.xlsx", profile, p => false);

            Assert.Contains(LanguageUtilities.GetStringValue("NOTIFY_NO_ELEMENTS_FOR_IMPORTING"), string.Join("\n", messages));
            Assert.Equal(0, Package.Elements.Count);
        }

        /// <summary>A copy of the sample whose cell takes the change; returns its path.</summary>
        string Changed(string workbook, string reference, Action<Xl.Cell> change)
        {
            // Overwrites the shared copy path. Single throws unless the sample has exactly one
            // worksheet and exactly one cell with that reference, and disposing the document saves
            // the change.
            File.Copy(Ui.Data(workbook), copy, true);
            using (var doc = DocumentFormat.OpenXml.Packaging.SpreadsheetDocument.Open(copy, true))
                change(doc.WorkbookPart.WorksheetParts.Single().Worksheet.Descendants<Xl.Cell>().Single(c => c.CellReference == reference));
            return copy;
        }

        [Fact]
        public void ASheetThatCannotBeReadWholeImportsNothing()
        {
            CreateProfile(profile, "excelimport-elements.xlsx", false, "Type", null, ElementMappings);
            // One error cell in the data (#N/A in F4) makes the whole sheet unreadable, so nothing
            // is imported.
            string book = Changed("excelimport-elements.xlsx", "F4", c => { c.DataType = Xl.CellValues.Error; c.CellValue = new Xl.CellValue("#N/A"); });

            var messages = Import(book, profile, Ok);

            Assert.Contains(LanguageUtilities.GetStringValue("NOTIFY_NO_ELEMENTS_FOR_IMPORTING"), string.Join("\n", messages));
            Assert.Equal(0, Package.Elements.Count);
        }

        [Fact]
        public void AConnectorColumnTheWorkbookLacksLeavesItsElementsToImport()
        {
            // The renamed E1 header exists only in the copy, which serves as the profile's sample.
            // The import then reads the original sample, which has no "Connector" column.
            string book = Changed("excelimport-elements.xlsx", "E1", c => { c.DataType = Xl.CellValues.String; c.CellValue = new Xl.CellValue("Connector"); });
            CreateProfile(profile, book, false, "Type", null, "Name=Name", "Connector=#");

            Import("excelimport-elements.xlsx", profile, Ok);

            // No Parent mapping exists, so all five elements land directly in the package in sheet
            // order.
            Assert.Equal(new[] { "Login", "Password", "Lockout", "Reports", "Export" }, Package.Elements.Cast<EA.Element>().Select(e => e.Name));
        }

        [Fact]
        public void ProfilesRoundTrip()
        {
            // The profile XML is read with the current import set to the Excel kind.
            Session.currentImport = Globals.ImportType.itExcel;
            var connector = new EAXIConnectorProfile { name = profile, description = "", type = "4", version = "1", appVersion = "1", profileType = "ExcelConnector" };
            var document = new EAXIConnectorProfile.Document { sampleDocumentPath = "links.xlsx", sheetName = "Links", hasElementProperties = "False", hasElementDefinitionsTable = "True", propertyDelimiter = ",", elementDefinitionsTableType = "1", hasExcelContainsElementType = "True", hasExcelContainsHeaders = "True", LimitParentAsPackage = "False", ElementTypeColumnNameInExcel = "Link Type" };
            var columns = new List<EAXIConnectorProfile.Document.TableProperty> { new EAXIConnectorProfile.Document.TableProperty { name = "Source", elementType = "", elementProperty = "Source", TableStyleId = "1", stereoType = "" } };
            string xml = connector.Create(document, new List<EAXIConnectorProfile.Document.Style>(), new List<EAXIConnectorProfile.Document.Property>(), columns);

            Assert.Equal("Link Type", new EAXIConnectorProfile.Document().Read(xml).Single().ElementTypeColumnNameInExcel);
            Assert.Equal("Source|Source", new EAXIConnectorProfile.Document.TableProperty().Read(xml).Select(t => t.name + "|" + t.elementProperty).Single());

            // The connector mappings are read where they are written.
            var links = new List<EAXIConnectorProfile.Document.ConnectorProperty> { new EAXIConnectorProfile.Document.ConnectorProperty { elename = "Source", linkValue = "Target", connectorType = "Dependency", direction = "Source to Desti" } };
            // The mapping section is wrapped in Profile and Document elements, the structure the
            // full profile is read from, before it is read back.
            string section = "<Profile><Document>" + new EAXIConnectorProfile.Document.ConnectorProperty().Create(links) + "</Document></Profile>";
            Assert.Equal("Source|Target|Dependency", new EAXIConnectorProfile.Document.ConnectorProperty().Read(section).Select(c => c.elename + "|" + c.linkValue + "|" + c.connectorType).Single());
            var objectLinks = new List<EAXIProfile.Document.ConnectorProperty> { new EAXIProfile.Document.ConnectorProperty { elename = "Parent", linkValue = "Name", connectorType = "Association", direction = "Source to Desti" } };
            section = "<Profile><Document>" + new EAXIProfile.Document.ConnectorProperty().Create(objectLinks) + "</Document></Profile>";
            Assert.Equal("Parent|Name|Association", new EAXIProfile.Document.ConnectorProperty().Read(section).Select(c => c.elename + "|" + c.linkValue + "|" + c.connectorType).Single());

            // hasConnectors may be absent from an object profile.
            string older = "<Profile><Document sampleDocumentPath=\"\" hasElementProperties=\"False\" hasElementDefinitionsTable=\"True\" elementPropertiesContainedIn=\"1\" propertyDelimiter=\",\" elementPropertiesTableType=\"-1\" elementDefinitionsTableType=\"1\" hasExcelContainsElementType=\"False\" hasExcelContainsHeaders=\"True\" LimitParentAsPackage=\"False\" ElementTypeColumnNameInExcel=\"\"/></Profile>";
            // A profile without the hasConnectors attribute reads it as an empty string rather
            // than failing.
            Assert.Equal("", new EAXIProfile.Document().Read(older).Single().hasConnectors);
        }
    }
}
