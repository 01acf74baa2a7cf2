/*
 * Partial class of the export form that fills its controls on load, lets the user pick a workbook
 * and one sheet per part of the export, and saves all choices as EAExportProfile XML that it can
 * read back. Loading goes SetDefaultChoices, then LoadTemplates, then optionally a named template
 * through ddlTemplate_SelectedIndexChanged and loadTemplate. loadTemplate also starts from
 * SetDefaultChoices, so anything a template lacks keeps its default. The loading flag is set while
 * code, not the user, changes controls, so that SetWorkbook, SheetChosen and InMainSheetChanged
 * neither mark changes nor check sheet clashes. ExportEAtoExcelFormCompenentsChanges (false means
 * changed) and changesMade are read by isunsavedTemplate and reset after a successful save or a
 * load.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace EAWordImporter
{
    /// <summary>
    /// The form's start and end, the handlers its designer wires that the other parts lack, and
    /// its templates: the choices of the form saved as an EAExportProfile and read back.
    /// </summary>
    public partial class ExportEAtoExcelFormNew : Form
    {
        #region Start and end

        /// <summary>
        /// Fills the form with loading set, so handlers raised by filling the controls count
        /// nothing as a user change; the finally block runs even after a logged failure, so the
        /// form always opens as unchanged.
        /// </summary>
        private void ExportEAtoExcelFormNew_Load(object sender, EventArgs e)
        {
            try
            {
                // Guards SetWorkbook, SheetChosen and InMainSheetChanged from clearing
                // ExportEAtoExcelFormCompenentsChanges while the controls are filled.
                loading = true;
                // With no package in the session the box shows "".
                txtObjectType.Text = Session.Package != null ? Session.Package.Name : "";
                chkLogFile.Checked = Session.LogFile;

                // The connector definition fields: element types with their group headings, and "All" for any type.
                List<string> types = Globals.EA_ELEMENT_TYPES_WITHOUT_GLOSSARY().Where(t => t != "EMPTY" && t != "ElementMetaData").ToList();
                // The "" entry comes first so a box can show no choice; the same two entries lead
                // the element and connector type boxes.
                ddlParentElementType.Items.AddRange(new object[] { "", "All" });
                ddlParentElementType.Items.AddRange(types.ToArray());
                ddlElement.Items.AddRange(new object[] { "", "All" });
                ddlElement.Items.AddRange(types.ToArray());
                ddlConnectorType.Items.AddRange(new object[] { "", "All" });
                // Connector types are the first column of each row of the table
                // EAWI.ToGetConnectorType returns.
                ddlConnectorType.Items.AddRange(EAWI.ToGetConnectorType().Rows.Cast<DataRow>().Select(r => r[0]).ToArray());
                ddlDirection.Items.AddRange(new object[] { "Outgoing", "Incoming" });
                ddlColumnValueAttribute.Items.AddRange(new object[] { "", "Name", "Alias" });
                clearConValues();
                ToAddGridViewHeader();
                // Save and delete start disabled and drpdwnChangesMade false, so the fields just
                // cleared count as unedited.
                btnSaveCon.Enabled = btnDelete.Enabled = drpdwnChangesMade = false;

                // The rules trees: a node per kind of scenario and constraint, a child per property.
                foreach (string[] kind in new[] { new[] { "Scenario_BasicPath", "Basic Path" }, new[] { "Scenario_Alternate", "Alternate" }, new[] { "Scenario_Exception", "Exception" } })
                    AddRuleNode(ScenarioTree, kind[0], kind[1], "Name", "Notes", "Steps");
                // Constraint kinds get "Status" where scenario kinds get "Steps"; the node keys
                // built here are the names loadTemplate matches against the saved rules.
                foreach (string[] kind in new[] { new[] { "Constraint_Precondition", "Pre-condition" }, new[] { "Constraint_Postcondition", "Post-condition" } })
                    AddRuleNode(ConstraintTree, kind[0], kind[1], "Name", "Notes", "Status");

                // Defaults are set before templates are listed, so the form has complete lists
                // even when no template is chosen.
                SetDefaultChoices();
                // The handler is detached while the list is refilled and set to the empty entry,
                // so that filling does not read any template into the form.
                ddlTemplate.SelectedIndexChanged -= ddlTemplate_SelectedIndexChanged;
                LoadTemplates();
                ddlTemplate.SelectedIndexChanged += ddlTemplate_SelectedIndexChanged;
                // Set after the handler is attached again, so choosing templateToLoad runs
                // ddlTemplate_SelectedIndexChanged and reads it.
                if (templateToLoad != null)
                    ddlTemplate.SelectedItem = templateToLoad;
            }
            catch (Exception ex)
            {
                // A failure is only logged; the form still opens with whatever was filled.
                ErrorLogs.LogException(ex);
            }
            finally
            {
                loading = false;
                // Together with changesMade false this makes isunsavedTemplate false until the
                // user changes something.
                ExportEAtoExcelFormCompenentsChanges = true;
                changesMade = false;
            }
        }

        /// <summary>
        /// Adds a node keyed by name and one child per property keyed name + "_" + property; for
        /// example ("Scenario_Alternate", "Alternate", "Steps") gives the child key
        /// "Scenario_Alternate_Steps".
        /// </summary>
        private static void AddRuleNode(TreeView tree, string name, string text, params string[] properties)
        {
            TreeNode node = tree.Nodes.Add(name, text);
            foreach (string property in properties)
                node.Nodes.Add(name + "_" + property, property);
        }

        /// <summary>The choices of a new export: every element type and column, attributes and operations in the main sheet, headers.</summary>
        private void SetDefaultChoices()
        {
            // The element types are the first column of each row, without the three group heading
            // rows.
            ListEAElementType = EAWI.ToGetEAObjectType().Rows.Cast<DataRow>().Select(r => r[0].ToString())
                .Where(t => t != "FREQUENTLY USED" && t != "COMMON ELEMENTS" && t != "MORE OBJECTTYPES").ToList();
            // Each list is a new copy, so the main, source and target lists, all built from
            // ElementColumns, can be reordered by RestoreList without touching one another or the
            // source sequences.
            lstColumnstoBeExported = ElementColumns.ToList();
            lstAttributesColumnstoBeExported = AttributeColumns.ToList();
            lstOperationColumnstoBeExported = OperationColumns.ToList();
            lstTestCaseColumnstoBeExported = TestCaseColumns.ToList();
            lstGLossaryColumnstoBeExported = GlossaryColumns.ToList();
            DiagramTypes = DiagramTypeNames.ToList();
            lstConnPropColumnstoBeExported = ConnectorColumns.ToList();
            lstSrcPropColumnstoBeExported = ElementColumns.ToList();
            lstTgtPropColumnstoBeExported = ElementColumns.ToList();
            // Every list box is refilled from its list, all its items are checked and its "select
            // all" box is checked.
            foreach (var list in Lists())
            {
                CheckedListBox box = list.box;
                List<string> items = list.items;
                // AddItemsToCheckedListBox takes both by ref, and fields of the read-only foreach
                // tuple cannot be passed that way, hence the locals.
                CommonUtilities.AddItemsToCheckedListBox(ref box, ref items);
                forCheckingAll(box);
                list.all.Checked = true;
            }
            // Connector definitions start empty: a new table and no grid binding.
            dtPreviousConnectorDefinition = new DataTable();
            dataGridView1.DataSource = null;
            chkGenerateHeaders.Checked = true;
            includeDiagramObjectChkBox.Checked = chkIncludeSyncInfo.Checked = false;
            ChkAllStereo.Checked = true;
            ChkNonStereoOnly.Checked = ChkSpecifyStereo.Checked = ChkPromptStereo.Checked = false;
            ElementStereotype.Text = "";
            IncludeAttributeChkBox.Checked = chkExportAttributesInMainSheet.Checked = true;
            IncludeOperationChkBox.Checked = chkExportOperationInMainSheet.Checked = true;
            IncludeTestScriptChkBox.Checked = IncludeGlossaryChkBox.Checked = IncldUsCsChkBox.Checked = IncludeConnectorPropertiesChkBox.Checked = false;
            chkExportTestCaseInMainSheet.Checked = UsCsManiShtChkBox.Checked = false;
            // Run after the include boxes are set, so each part's controls follow the new states.
            EnableSections();
            ChkAllStereo_CheckedChanged(this, EventArgs.Empty);
        }

        /// <summary>Enables each part's sheet controls as its "include" box says.</summary>
        private void EnableSections()
        {
            // A Checked setter raises CheckedChanged only when the value changes, so each handler
            // is called directly to bring its controls in line whatever the previous state was.
            IncludeAttributeChkBox_CheckedChanged(this, EventArgs.Empty);
            IncludeOperationChkBox_CheckedChanged(this, EventArgs.Empty);
            IncludeTestcaseChkBox_CheckedChanged(this, EventArgs.Empty);
            IncludeGlossaryChkBox_CheckedChanged(this, EventArgs.Empty);
            IncldUsCsChkBox_CheckedChanged(this, EventArgs.Empty);
            IncludeConnectorPropertiesChkBox_CheckedChanged_1(this, EventArgs.Empty);
        }

        /// <summary>Each column list with the list of names it shows and its "select all" box.</summary>
        private IEnumerable<(CheckedListBox box, List<string> items, CheckBox all)> Lists()
        {
            // Being an iterator, it reads the fields at each enumeration, so it yields the lists
            // that SetDefaultChoices last assigned; RestoreList finds a box's entry here.
            yield return (selectedColumnCheckBoxList, lstColumnstoBeExported, chkAll);
            yield return (elementTypeListChkBox, ListEAElementType, chkAllElementType);
            yield return (attributeColumnListchkBox, lstAttributesColumnstoBeExported, chkAllAttribute);
            yield return (operationColumnListchkBox, lstOperationColumnstoBeExported, chkAllOperation);
            yield return (testCaseColumnListCheckBox, lstTestCaseColumnstoBeExported, chkAllTestCase);
            yield return (glossaryColumnListChkBox, lstGLossaryColumnstoBeExported, chkAllGlossy);
            yield return (diagramTypeColumnListChkBox, DiagramTypes, chkAllDiagram);
            yield return (ConnPropListchkBox, lstConnPropColumnstoBeExported, chkAllConnectorProperties);
            yield return (SrcPropListchkBox, lstSrcPropColumnstoBeExported, chkAllConnectorPropertiesSource);
            yield return (TgtPropListchkBox, lstTgtPropColumnstoBeExported, chkAllConnectorPropertiesTarget);
        }

        /// <summary>The export templates of the machine and of the user, below an empty entry (no template).</summary>
        private void LoadTemplates()
        {
            // EAWI.LoadProfilesList fills the box, and the empty entry is then put first.
            EAWI.LoadProfilesList(ddlTemplate);
            ddlTemplate.Items.Insert(0, "");
            // lstSavedTemplates keeps every entry of the box except the empty one.
            lstSavedTemplates = ddlTemplate.Items.Cast<object>().Select(i => i.ToString()).Where(i => i != "").ToList();
            // Index 0 is the empty entry, which ddlTemplate_SelectedIndexChanged ignores.
            ddlTemplate.SelectedIndex = 0;
        }

        /// <summary>Before the form closes, offers to save the changed choices as the template choice does.</summary>
        private void ExportEAtoExcelFormNew_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // A failure while offering to save is logged, and the form still closes.
                ddlTemplate_Click(sender, e);
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            // Opens the help at the export topic.
            EAWI.DoHelp("index.html#Export_to_Excel");
        }

        private void tabControl1_KeyDown(object sender, KeyEventArgs e)
        {
            // Key presses in the tab control go to the form's own key handler.
            ExportEAtoExcelFormNew_KeyDown(sender, e);
        }

        #endregion

        #region Workbook and sheets

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            // Only an existing .xlsx file can be picked.
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = "Excel Workbook (*.xlsx)|*.xlsx", CheckFileExists = true })
            {
                // Cancelling keeps the current workbook.
                if (dialog.ShowDialog() != DialogResult.OK) return;
                SetWorkbook(dialog.FileName);
            }
        }

        /// <summary>Creates an empty workbook with one sheet and exports to it.</summary>
        private void btnAddNewWorkBook_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dialog = new SaveFileDialog { Filter = "Excel Workbook (*.xlsx)|*.xlsx", DefaultExt = "xlsx" })
            {
                if (dialog.ShowDialog() != DialogResult.OK) return;
                try
                {
                    // If creating the workbook fails, the exception skips SetWorkbook, so the form
                    // keeps its previous workbook; the user sees the exception's message.
                    CreateWorkbook(dialog.FileName);
                    SetWorkbook(dialog.FileName);
                }
                catch (Exception ex)
                {
                    ErrorLogs.LogException(ex);
                    MessageBox.Show(ex.Message, Session.ProductName);
                }
            }
        }

        /// <summary>Makes the file the workbook to export to and offers its sheets in every sheet box.</summary>
        private void SetWorkbook(string path)
        {
            FileNameTextBox.Text = path;
            // A workbook chosen by the user counts as a change; one set by loadTemplate does not.
            if (!loading)
                ExportEAtoExcelFormCompenentsChanges = false;
            try
            {
                // The sheet names are read from the workbook and offered in the sheet boxes; a
                // failure is logged and the NOTIFY_SELECTED_FILE_STATUS1 text shown, while the
                // path stays in the text box.
                loadSheetForAllDropdowns(loadSheetNames());
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
                MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_SELECTED_FILE_STATUS1"), Session.ProductName);
            }
        }

        /// <summary>
        /// True, after telling the user, when another program holds the chosen workbook, so that it
        /// can be neither read nor written. A workbook that does not exist yet is not open.
        /// </summary>
        public bool isFileOpen()
        {
            // A path with no file returns false without a message.
            if (!File.Exists(FileNameTextBox.Text))
                return false;
            try
            {
                // Opening with FileShare.None throws IOException while any other handle is open on
                // the file; the handle is closed at once.
                using (File.Open(FileNameTextBox.Text, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
                return false;
            }
            catch (IOException)
            {
                MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_SELECTED_FILE_STATUS1"), Session.ProductName);
                return true;
            }
        }

        private void btnConnectorPropertiesAddSheet_Click(object sender, EventArgs e)
        {
            // Adding a sheet from the connector properties page does the same as the main
            // add-sheet button.
            btnAddSheet_Click(sender, e);
        }

        /// <summary>"" when the box shows no sheet.</summary>
        private static string SheetOf(ComboBox box) => box.SelectedItem?.ToString() ?? "";

        /// <summary>A sheet chosen for one part of the export may not be taken by another part.</summary>
        private void SheetChosen(ComboBox box)
        {
            // While a template is read, the sheets are set as saved, with no clash check.
            if (loading) return;
            ExportEAtoExcelFormCompenentsChanges = false;
            string sheet = SheetOf(box);
            if (sheet == "") return;
            // The six sheet boxes checked and the key that names each in the message, e.g.
            // "NOTIFY_WORKSHEET_MAPPED_FOR_ATTRIBUTE" for the attribute box.
            var others = new (ComboBox box, string key)[] { (ddlSheetName, "MAINSHEET"), (ddlAttributeSelectedSheet, "ATTRIBUTE"), (ddlOperationSelectedSheet, "OPERATION"),
                (ddltestCaseSelectedSheet, "TESTSCRIPT"), (ddlGlossarySelectedSheet, "GLOSSARY"), (ddlConnectorPropertiesSelectedSheet, "ConnSheet") };
            foreach (var other in others)
            {
                // Example: with "Sheet1" in ddlSheetName, choosing "Sheet1" for attributes matches
                // the main box, shows the MAINSHEET message and clears the attribute box; the
                // first clash found ends the check and the other box keeps the sheet.
                if (other.box != box && SheetOf(other.box) == sheet)
                {
                    MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_WORKSHEET_MAPPED_FOR_" + other.key), Session.ProductName);
                    box.SelectedItem = "";
                    return;
                }
            }
        }

        private void ddlSheetName_SelectedIndexChanged(object sender, EventArgs e) => SheetChosen(ddlSheetName);
        private void ddlAttributeSelectedSheet_SelectedIndexChanged(object sender, EventArgs e) => SheetChosen(ddlAttributeSelectedSheet);
        private void ddlOperationSelectedSheet_SelectedIndexChanged(object sender, EventArgs e) => SheetChosen(ddlOperationSelectedSheet);
        private void ddltestCaseSelectedSheet_SelectedIndexChanged(object sender, EventArgs e) => SheetChosen(ddltestCaseSelectedSheet);
        private void ddlGlossarySelectedSheet_SelectedIndexChanged(object sender, EventArgs e) => SheetChosen(ddlGlossarySelectedSheet);
        private void ddlConnectorPropertiesSelectedSheet_SelectedIndexChanged(object sender, EventArgs e) => SheetChosen(ddlConnectorPropertiesSelectedSheet);

        /// <summary>Exporting a part in the main sheet leaves no sheet of its own to choose.</summary>
        private void InMainSheetChanged(CheckBox include, CheckBox inMainSheet, ComboBox sheet)
        {
            if (!loading)
                ExportEAtoExcelFormCompenentsChanges = false;
            // The sheet box is usable only for an included part exported to its own sheet: include
            // checked and in-main-sheet unchecked gives enabled, any other pair disabled.
            sheet.Enabled = include.Checked && !inMainSheet.Checked;
            // In the main sheet the part has no sheet of its own, so its sheet choice is cleared.
            if (inMainSheet.Checked)
                sheet.SelectedItem = "";
        }

        private void chkExportAttributesInMainSheet_CheckedChanged(object sender, EventArgs e) => InMainSheetChanged(IncludeAttributeChkBox, chkExportAttributesInMainSheet, ddlAttributeSelectedSheet);
        private void chkExportOperationInMainSheet_CheckedChanged(object sender, EventArgs e) => InMainSheetChanged(IncludeOperationChkBox, chkExportOperationInMainSheet, ddlOperationSelectedSheet);
        private void chkExportTestCaseInMainSheet_CheckedChanged(object sender, EventArgs e) => InMainSheetChanged(IncludeTestScriptChkBox, chkExportTestCaseInMainSheet, ddltestCaseSelectedSheet);
        private void UsCsManiShtChkBox_CheckedChanged(object sender, EventArgs e) => InMainSheetChanged(IncldUsCsChkBox, UsCsManiShtChkBox, UsCsShtCmbBox);

        /// <summary>
        /// The source and target property lists keep their "select all" boxes in step with their
        /// items.
        /// </summary>
        private void SrcPropListchkBox_SelectedIndexChanged(object sender, EventArgs e) => toChangeCheckStateOfSelectAllCheckBox(SrcPropListchkBox, chkAllConnectorPropertiesSource);
        private void TgtPropListchkBox_SelectedIndexChanged(object sender, EventArgs e) => toChangeCheckStateOfSelectAllCheckBox(TgtPropListchkBox, chkAllConnectorPropertiesTarget);

        /// <summary>The "select all" box of a rules tree is checked when every property node is.</summary>
        public void ScenarioConstraintTreeCheck(TreeView tree, CheckBox checkAll)
        {
            // Only child (property) nodes count, not the kind nodes; a tree without children gives
            // true, as All does on no items.
            checkAll.Checked = tree.Nodes.Cast<TreeNode>().SelectMany(n => n.Nodes.Cast<TreeNode>()).All(n => n.Checked);
        }

        #endregion

        #region Templates

        /// <summary>Opens the suite's profile manager on the export templates, then lists them again.</summary>
        private void btnProfileManager_Click(object sender, EventArgs e)
        {
            // The manager is modal, so the list is refreshed only after it closes.
            using (ExcelProfileManagerForm manager = new ExcelProfileManagerForm())
                manager.ShowDialog(this);
            // The chosen name is kept selected without reading the template back into the form.
            ReloadTemplates(ddlTemplate.SelectedItem?.ToString() ?? "");
        }

        /// <summary>A new template: the default choices under a new name.</summary>
        private void btnAddTemplate_Click(object sender, EventArgs e)
        {
            // "" opens the name dialog in its plain mode, while Save As passes "SaveAs".
            string name = AskTemplateName("");
            if (name == "") return;
            // Resetting to defaults under loading counts nothing as a change; the save that
            // follows records the choices as saved.
            loading = true;
            SetDefaultChoices();
            loading = false;
            SaveAndChoose(name);
        }

        private void btnSaveAs_Click(object sender, EventArgs e)
        {
            string name = AskTemplateName("SaveAs");
            if (name != "")
                SaveAndChoose(name);
        }

        private void btnSaveTemplate_Click(object sender, EventArgs e)
        {
            updateTemplate();
        }

        /// <summary>The name typed in the template name dialog, "" when cancelled.</summary>
        private static string AskTemplateName(string mode)
        {
            using (ExportExcelTemplateName dialog = new ExportExcelTemplateName())
            {
                // The mode goes through a static member, set before the dialog is shown.
                ExportExcelTemplateName.ExportExcelTemplateNameCompenents.value = mode;
                // Callers take "" as cancelled and save nothing.
                return dialog.ShowDialog() == DialogResult.OK ? dialog.templateName : "";
            }
        }

        /// <summary>Saves the choices under the name, lists the templates again and shows it chosen.</summary>
        private void SaveAndChoose(string name)
        {
            // saveTemplate logs its own failures, so the list is reloaded either way.
            saveTemplate(name);
            ReloadTemplates(name);
        }

        /// <summary>Lists the templates again and shows the named one chosen, without reading it.</summary>
        private void ReloadTemplates(string name)
        {
            // The handler is detached so that showing the name does not read back the template
            // just written.
            ddlTemplate.SelectedIndexChanged -= ddlTemplate_SelectedIndexChanged;
            LoadTemplates();
            ddlTemplate.SelectedItem = name;
            ddlTemplate.SelectedIndexChanged += ddlTemplate_SelectedIndexChanged;
        }

        /// <summary>True when the choices were changed and no template holds them.</summary>
        public bool isunsavedTemplate()
        {
            string template = ddlTemplate.SelectedItem?.ToString() ?? "";
            // Only with no template or a group heading chosen can choices be unsaved; for example
            // with "" chosen, picking a workbook sets ExportEAtoExcelFormCompenentsChanges false
            // and makes this true, while with a real template chosen it is false whatever changed.
            return (template == "" || template == Globals.PROFILE_TYPE_SYSTEM_DEFINED || template == Globals.PROFILE_TYPE_USER_DEFINED)
                && (changesMade || !ExportEAtoExcelFormCompenentsChanges);
        }

        /// <summary>
        /// Saves the choices into the chosen template; without one (or with a template of the
        /// machine, which the user does not overwrite) asks for a new name. False when nothing was saved.
        /// </summary>
        public bool updateTemplate()
        {
            string template = ddlTemplate.SelectedItem?.ToString() ?? "";
            // A name whose file exists under Globals.EEProfileDirPath is treated as a machine
            // template; e.g. choosing "Basic" when EEProfileDirPath + "Basic" +
            // ProfileFileExtension exists opens Save As instead of overwriting it.
            if (template == "" || template == Globals.PROFILE_TYPE_SYSTEM_DEFINED || template == Globals.PROFILE_TYPE_USER_DEFINED
                || File.Exists(Globals.EEProfileDirPath + template + Globals.ProfileFileExtension))
            {
                template = AskTemplateName("SaveAs");
                if (template == "") return false;
                SaveAndChoose(template);
                return true;
            }
            // True here means a save was attempted; saveTemplate only logs a failure.
            saveTemplate(template);
            return true;
        }

        /// <summary>Writes the form's choices as an export template (EAExportProfile) of the user.</summary>
        public void saveTemplate(string templateName)
        {
            try
            {
                // Runs before the XML is built, which reads ScnroCnstrtLst for the rule entries.
                UsCsTreeViewToList();
                // The main and connector sheet names are read once and written into many entries
                // below.
                string mainSheet = SheetOf(ddlSheetName);
                string connectorSheet = SheetOf(ddlConnectorPropertiesSelectedSheet);
                // type "2" and profileType "ExportToExcel" are written for every template, and
                // sampleDocumentPath holds the workbook that loadTemplate reopens to restore the
                // sheets.
                EAExportProfile profile = new EAExportProfile { name = templateName, description = "", type = "2", version = "1.0", appVersion = "1.0", sampleDocumentPath = FileNameTextBox.Text, profileType = "ExportToExcel" };
                EAExportProfile.Document document = new EAExportProfile.Document
                {
                    includeDiagramObjects = includeDiagramObjectChkBox.Checked,
                    GenerateHeaders = chkGenerateHeaders.Checked,
                    GenerateLogFile = chkLogFile.Checked,
                    includeSyncInformation = chkIncludeSyncInfo.Checked,
                    sheetName = mainSheet,
                    includeAttributes = IncludeAttributeChkBox.Checked,
                    addAttributeMainSheet = chkExportAttributesInMainSheet.Checked,
                    attributeSheetName = SheetOf(ddlAttributeSelectedSheet),
                    includeOperations = IncludeOperationChkBox.Checked,
                    addOperationMainSheet = chkExportOperationInMainSheet.Checked,
                    operationSheetName = SheetOf(ddlOperationSelectedSheet),
                    includeTestCase = IncludeTestScriptChkBox.Checked,
                    addTestCaseMainSheet = chkExportTestCaseInMainSheet.Checked,
                    testcaseSheetName = SheetOf(ddltestCaseSelectedSheet),
                    includeGlossary = IncludeGlossaryChkBox.Checked,
                    glossarySheetName = SheetOf(ddlGlossarySelectedSheet),
                    includeUsecase = IncldUsCsChkBox.Checked,
                    addUseCaseMainSheet = UsCsManiShtChkBox.Checked,
                    UseCaseSheetName = SheetOf(UsCsShtCmbBox),
                    includeConnectorProperties = IncludeConnectorPropertiesChkBox.Checked,
                    ConnectorSheetName = connectorSheet,
                    ExpAllStereo = ChkAllStereo.Checked,
                    ExpNonStereo = ChkNonStereoOnly.Checked,
                    ExpSpecificStereo = ChkSpecifyStereo.Checked,
                    ExpPromptStereo = ChkPromptStereo.Checked
                };
                // Each entry carries the sheet of its part; the list entries hold only checked
                // items, in the box's order. The stereotype filter is always a single entry, even
                // when empty. Connector definitions become one entry per table row, read by column
                // name, so the table must have all nine columns.
                string xml = profile.Create(document,
                    Checked(selectedColumnCheckBoxList).Select(c => new EAExportProfile.Document.selectedColumnProperty { sheetname = mainSheet, selectedColumn = c }).ToList(),
                    Checked(elementTypeListChkBox).Select(c => new EAExportProfile.Document.includeElementTypeProperty { sheetname = mainSheet, includeElementTypes = c }).ToList(),
                    new List<EAExportProfile.Document.includeElementStereotypeFiltering> { new EAExportProfile.Document.includeElementStereotypeFiltering { sheetname = mainSheet, includeElementStereotypes = ElementStereotype.Text } },
                    Checked(attributeColumnListchkBox).Select(c => new EAExportProfile.Document.includeAttributeProperty { attributeSheetName = document.attributeSheetName, includeAttributeProperties = c }).ToList(),
                    Checked(operationColumnListchkBox).Select(c => new EAExportProfile.Document.includeOperationProperty { operationSheetName = document.operationSheetName, includeOperationProperties = c }).ToList(),
                    Checked(diagramTypeColumnListChkBox).Select(c => new EAExportProfile.Document.includeDiagramTypeProperty { sheetname = mainSheet, includeDiagramTypes = c }).ToList(),
                    dtPreviousConnectorDefinition.Rows.Cast<DataRow>().Select(r => new EAExportProfile.Document.connectorDefinition
                    {
                        connectorParentelemetTypeName = r["ParentElementType"].ToString(),
                        connectorColumnName = r["ColumnName"].ToString(),
                        connectorConTypeName = r["ConnectorType"].ToString(),
                        connectorDirectionParentelemetTypeName = r["Direction"].ToString(),
                        connectorToelemetTypeName = r["ToElementType"].ToString(),
                        connectorColumnValueAttribute = r["ColumnValueAttribute"].ToString(),
                        connectorStereotype = r["ConnectorStereotype"].ToString(),
                        connectorToElementStereotype = r["ToElementStereotype"].ToString(),
                        connectorDelimiter = r["ConnectorDelimiter"].ToString()
                    }).ToList(),
                    Checked(glossaryColumnListChkBox).Select(c => new EAExportProfile.Document.includeGlossaryProperty { sheetname = document.glossarySheetName, includeGlossaryProp = c }).ToList(),
                    Checked(testCaseColumnListCheckBox).Select(c => new EAExportProfile.Document.includeTestCaseProperty { testcaseSheetName = document.testcaseSheetName, includeTestCaseProperties = c }).ToList(),
                    ScnroCnstrtLst.Select(c => new EAExportProfile.Document.includeScenarioProperty { UseCaseSheetName = document.UseCaseSheetName, includeScenarioProperties = c }).ToList(),
                    Checked(ConnPropListchkBox).Select(c => new EAExportProfile.Document.includeConnectorProperty { ConnectorSheetName = connectorSheet, includeConnectorProperties = c }).ToList(),
                    Checked(SrcPropListchkBox).Select(c => new EAExportProfile.Document.selectedConnectorSrcProperty { ConnectorSheetName = connectorSheet, selectedConnectorSrcProperties = c }).ToList(),
                    Checked(TgtPropListchkBox).Select(c => new EAExportProfile.Document.selectedConnectorTgtProperty { ConnectorSheetName = connectorSheet, selectedConnectorTgtProperties = c }).ToList());
                // The form counts as saved only when CreateProfile reports success.
                if (CommonUtilities.CreateProfile(templateName, xml))
                {
                    ExportEAtoExcelFormCompenentsChanges = true;
                    changesMade = false;
                }
            }
            catch (Exception ex)
            {
                // A failure is logged without a message, and the form stays unsaved.
                ErrorLogs.LogException(ex);
            }
        }

        /// <summary>The checked items of the list, in the list's order.</summary>
        private static List<string> Checked(CheckedListBox box) => box.CheckedItems.Cast<object>().Select(i => i.ToString()).ToList();

        /// <summary>Choosing a template gives the form the choices saved in it; a group heading chooses the first template below it.</summary>
        private void ddlTemplate_SelectedIndexChanged(object sender, EventArgs e)
        {
            string template = ddlTemplate.SelectedItem?.ToString() ?? "";
            // A group heading moves the choice one entry down, which raises this handler again for
            // the template below it.
            if (template == Globals.PROFILE_TYPE_SYSTEM_DEFINED || template == Globals.PROFILE_TYPE_USER_DEFINED)
                ddlTemplate.SelectedIndex++;
            else if (template != "")
                loadTemplate(template);
        }

        /// <summary>Sets the form's choices from the template.</summary>
        private void loadTemplate(string templateName)
        {
            try
            {
                // The same XML is parsed once per part, each Read returning that part's entries.
                string xml = CommonUtilities.GetProfileMetaDeta(templateName);
                EAExportProfile.Document document = new EAExportProfile.Document().Read(xml).FirstOrDefault();
                EAExportProfile profile = new EAExportProfile().Read(xml).FirstOrDefault();
                // With no document or profile entry the form is left as it was, but the finally
                // block still marks it unchanged.
                if (document == null || profile == null)
                {
                    MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_PROFILE_CORRUPTED"), Session.ProductName);
                    return;
                }
                loading = true;
                // Defaults first, so every list and box the template does not mention keeps its
                // default, and the connector table starts empty.
                SetDefaultChoices();
                foreach (EAExportProfile.Document.connectorDefinition d in new EAExportProfile.Document.connectorDefinition().Read(xml))
                    GetResultsTable(d.connectorParentelemetTypeName, d.connectorColumnName, d.connectorConTypeName, d.connectorDirectionParentelemetTypeName, d.connectorToelemetTypeName, d.connectorColumnValueAttribute, d.connectorStereotype, d.connectorToElementStereotype, d.connectorDelimiter);
                // Each saved definition goes to GetResultsTable; the grid is bound, and CreateNew
                // cleared, only when the table then has rows.
                if (dtPreviousConnectorDefinition.Rows.Count > 0)
                {
                    dataGridView1.DataSource = dtPreviousConnectorDefinition;
                    CreateNew = false;
                }
                // Each list shows its saved names first and checked; see RestoreList.
                RestoreList(selectedColumnCheckBoxList, new EAExportProfile.Document.selectedColumnProperty().Read(xml).Select(p => p.selectedColumn));
                RestoreList(elementTypeListChkBox, new EAExportProfile.Document.includeElementTypeProperty().Read(xml).Select(p => p.includeElementTypes));
                RestoreList(attributeColumnListchkBox, new EAExportProfile.Document.includeAttributeProperty().Read(xml).Select(p => p.includeAttributeProperties));
                RestoreList(operationColumnListchkBox, new EAExportProfile.Document.includeOperationProperty().Read(xml).Select(p => p.includeOperationProperties));
                RestoreList(diagramTypeColumnListChkBox, new EAExportProfile.Document.includeDiagramTypeProperty().Read(xml).Select(p => p.includeDiagramTypes));
                RestoreList(glossaryColumnListChkBox, new EAExportProfile.Document.includeGlossaryProperty().Read(xml).Select(p => p.includeGlossaryProp));
                RestoreList(testCaseColumnListCheckBox, new EAExportProfile.Document.includeTestCaseProperty().Read(xml).Select(p => p.includeTestCaseProperties));
                RestoreList(ConnPropListchkBox, new EAExportProfile.Document.includeConnectorProperty().Read(xml).Select(p => p.includeConnectorProperties));
                RestoreList(SrcPropListchkBox, new EAExportProfile.Document.selectedConnectorSrcProperty().Read(xml).Select(p => p.selectedConnectorSrcProperties));
                RestoreList(TgtPropListchkBox, new EAExportProfile.Document.selectedConnectorTgtProperty().Read(xml).Select(p => p.selectedConnectorTgtProperties));
                // One list holds the saved names of both rules trees, kind nodes and property
                // nodes alike.
                List<string> rules = new EAExportProfile.Document.includeScenarioProperty().Read(xml).Select(p => p.includeScenarioProperties).ToList();
                foreach (TreeView tree in new[] { ScenarioTree, ConstraintTree })
                    foreach (TreeNode node in tree.Nodes)
                    {
                        // Each node is checked only when its key was saved; e.g. with
                        // "Scenario_Alternate_Steps" saved but not "Scenario_Alternate", the kind
                        // node is unchecked and that child checked.
                        node.Checked = rules.Contains(node.Name);
                        foreach (TreeNode child in node.Nodes)
                            child.Checked = rules.Contains(child.Name);
                    }
                // The "select all" boxes are worked out again from the restored children.
                ScenarioConstraintTreeCheck(ScenarioTree, CheckAllScenerio);
                ScenarioConstraintTreeCheck(ConstraintTree, CheckAllConstraint);
                // The first saved stereotype filter is used; none gives "".
                ElementStereotype.Text = new EAExportProfile.Document.includeElementStereotypeFiltering().Read(xml).Select(p => p.includeElementStereotypes).FirstOrDefault() ?? "";

                // These setters may raise their handlers, but loading is still set, so nothing
                // counts as a user change.
                includeDiagramObjectChkBox.Checked = document.includeDiagramObjects;
                chkGenerateHeaders.Checked = document.GenerateHeaders;
                chkLogFile.Checked = document.GenerateLogFile;
                chkIncludeSyncInfo.Checked = document.includeSyncInformation;
                ChkAllStereo.Checked = document.ExpAllStereo;
                ChkNonStereoOnly.Checked = document.ExpNonStereo;
                ChkSpecifyStereo.Checked = document.ExpSpecificStereo;
                ChkPromptStereo.Checked = document.ExpPromptStereo;
                IncludeAttributeChkBox.Checked = document.includeAttributes;
                chkExportAttributesInMainSheet.Checked = document.addAttributeMainSheet;
                IncludeOperationChkBox.Checked = document.includeOperations;
                chkExportOperationInMainSheet.Checked = document.addOperationMainSheet;
                IncludeTestScriptChkBox.Checked = document.includeTestCase;
                chkExportTestCaseInMainSheet.Checked = document.addTestCaseMainSheet;
                IncludeGlossaryChkBox.Checked = document.includeGlossary;
                IncldUsCsChkBox.Checked = document.includeUsecase;
                UsCsManiShtChkBox.Checked = document.addUseCaseMainSheet;
                IncludeConnectorPropertiesChkBox.Checked = document.includeConnectorProperties;

                // The sheets are chosen when the template's workbook is at hand.
                if (profile.sampleDocumentPath != "" && File.Exists(profile.sampleDocumentPath))
                {
                    // SetWorkbook fills the sheet boxes; with loading set SheetChosen checks no
                    // clashes, so the saved sheets are restored as they stand.
                    SetWorkbook(profile.sampleDocumentPath);
                    ddlSheetName.SelectedItem = document.sheetName;
                    ddlAttributeSelectedSheet.SelectedItem = document.attributeSheetName;
                    ddlOperationSelectedSheet.SelectedItem = document.operationSheetName;
                    ddltestCaseSelectedSheet.SelectedItem = document.testcaseSheetName;
                    ddlGlossarySelectedSheet.SelectedItem = document.glossarySheetName;
                    UsCsShtCmbBox.SelectedItem = document.UseCaseSheetName;
                    ddlConnectorPropertiesSelectedSheet.SelectedItem = document.ConnectorSheetName;
                }
                // Run after every include box and sheet is set, so each part's controls match the
                // restored choices.
                EnableSections();
            }
            catch (Exception ex)
            {
                // A parse or control failure is logged and reported as a corrupted profile;
                // choices already set stay on the form.
                ErrorLogs.LogException(ex);
                MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_PROFILE_CORRUPTED"), Session.ProductName);
            }
            finally
            {
                loading = false;
                // Whatever happened, the form counts as unchanged after a load.
                ExportEAtoExcelFormCompenentsChanges = true;
                changesMade = false;
            }
        }

        /// <summary>Shows the saved names first, checked and in their saved order, then the list's other names unchecked.</summary>
        private void RestoreList(CheckedListBox box, IEnumerable<string> saved)
        {
            // A box with no entry in Lists() would make First throw; every caller passes one of
            // those boxes.
            var list = Lists().First(l => l.box == box);
            List<string> items = list.items, savedItems = saved.ToList();
            // Example: items [A, B, C, D] with saved [C, A] give [C, A, B, D], with C and A
            // checked; a saved name not in the list is also put in front.
            List<string> order = savedItems.Concat(items.Where(i => !savedItems.Contains(i))).ToList();
            // The list is refilled in place, so the form's field that Lists() reads holds the new
            // order too.
            items.Clear();
            items.AddRange(order);
            CommonUtilities.AddItemsToCheckedListBox(ref box, ref items);
            for (int i = 0; i < box.Items.Count; i++)
                box.SetItemChecked(i, savedItems.Contains(box.Items[i].ToString()));
            // The "select all" box follows the restored checks.
            toChangeCheckStateOfSelectAllCheckBox(box, list.all);
        }

        #endregion
    }
}
