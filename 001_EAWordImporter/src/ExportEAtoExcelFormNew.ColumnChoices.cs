/*
 * Backs the column-selection part of the export form. Its event handlers keep each CheckedListBox
 * of export columns in step with its "select all" box and with the List<string> that backs it.
 * They reorder columns, add "tag_" columns through a dialog and merge "Link :" connector columns
 * from dtPreviousConnectorDefinition. They also build the connector grid's columns and enable or
 * disable the sheet dropdowns. Rebinding a list box loses its check states, so most rebuilds first
 * save the checked item texts, change the backing list, refill the box and then re-check the items
 * by matching text. Nearly every user-facing handler clears ExportEAtoExcelFormCompenentsChanges,
 * but only when loading is not set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Linq;
using System.Web;
using System.Windows.Forms;
using EA;


namespace EAWordImporter
{
    public partial class ExportEAtoExcelFormNew : Form
    {
        #region Button Click

        /// <summary>
        /// Reads sheet names through addSheets and binds that one list to all seven sheet
        /// dropdowns. When addSheets returns no names, the method returns before touching any
        /// dropdown, so earlier bindings and selections stay as they were.
        /// </summary>
        private void btnGlossyAddSheet_Click(object sender, EventArgs e)
        {
            try
            {
                List<string> sheets = new List<string>();
                // The empty list created on the line above is replaced here, so every dropdown
                // ends up sharing the instance returned by addSheets.
                sheets = addSheets();
                if (sheets.Count == 0)
                    return;
                // Setting DataSource to null first forces the combo box to rebind its items, even
                // when the same list instance is assigned again.
                ddlGlossarySelectedSheet.DataSource = null;
                ddlGlossarySelectedSheet.DataSource = sheets;
                // Combo boxes bound to one list in one BindingContext share a single
                // CurrencyManager, so picking a sheet in one would move the selection in all of
                // them. Each dropdown after the glossary one gets its own context to keep its
                // selection independent, while the glossary dropdown stays on the form's context.
                ddlSheetName.BindingContext = new BindingContext();
                ddlSheetName.DataSource = null;
                ddlSheetName.DataSource = sheets;
                ddlAttributeSelectedSheet.BindingContext = new BindingContext();
                ddlAttributeSelectedSheet.DataSource = null;
                ddlAttributeSelectedSheet.DataSource = sheets;
                ddlOperationSelectedSheet.BindingContext = new BindingContext();
                ddlOperationSelectedSheet.DataSource = null;
                ddlOperationSelectedSheet.DataSource = sheets;
                ddltestCaseSelectedSheet.BindingContext = new BindingContext();
                ddltestCaseSelectedSheet.DataSource = null;
                ddltestCaseSelectedSheet.DataSource = sheets;
                UsCsShtCmbBox.BindingContext = new BindingContext();
                UsCsShtCmbBox.DataSource = null;
                UsCsShtCmbBox.DataSource = sheets;
                ddlConnectorPropertiesSelectedSheet.BindingContext = new BindingContext();
                ddlConnectorPropertiesSelectedSheet.DataSource = null;
                ddlConnectorPropertiesSelectedSheet.DataSource = sheets;
                // The glossary dropdown is enabled only when binding actually produced items.
                if (ddlGlossarySelectedSheet.Items.Count > 0)
                    ddlGlossarySelectedSheet.Enabled = true;
                else
                    ddlGlossarySelectedSheet.Enabled = false;
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so dropdowns bound before a failure keep
                // their new list and later ones keep their old one.
                ErrorLogs.LogException(ex);
            }
        }

        #endregion

        #region Element Tab

        #region To change the change of the checkbox according to the user click for tree view

        /// <summary>
        /// Copies the checked state of chkBox onto every item of listBox, so one click checks or
        /// clears the whole list. An empty list is left untouched because both loops run zero
        /// times.
        /// </summary>
        public void selectAllCheckChangeState(CheckedListBox listBox, CheckBox chkBox)
        {
            try
            {
                // Any user action here counts as a change to the form, unless loading is set.
                if (!loading)
                    ExportEAtoExcelFormCompenentsChanges = false;
                if (chkBox.Checked)
                {
                    for (int i = 0; i <= listBox.Items.Count - 1; i++)
                        listBox.SetItemCheckState(i, CheckState.Checked);
                }
                else
                {
                    for (int i = 0; i <= listBox.Items.Count - 1; i++)
                        listBox.SetItemCheckState(i, CheckState.Unchecked);
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        /// <summary>
        /// The select-all boxes are wired to Click rather than CheckedChanged. Setting Checked from
        /// code, as toChangeCheckStateOfSelectAllCheckBox does, does not raise Click, so syncing a
        /// box after an item click never pushes its state back onto the whole list.
        /// </summary>
        private void chkAll_Click(object sender, EventArgs e)
        {
            selectAllCheckChangeState(this.selectedColumnCheckBoxList, this.chkAll);
        }

        private void chkAllElementType_Click(object sender, EventArgs e)
        {
            selectAllCheckChangeState(this.elementTypeListChkBox, this.chkAllElementType);
        }

        private void chkAllAttribute_Click(object sender, EventArgs e)
        {
            selectAllCheckChangeState(this.attributeColumnListchkBox, this.chkAllAttribute);
        }

        private void chkAllOperation_Click(object sender, EventArgs e)
        {
            selectAllCheckChangeState(this.operationColumnListchkBox, this.chkAllOperation);
        }

        private void chkAllTestCase_Click(object sender, EventArgs e)
        {
            selectAllCheckChangeState(this.testCaseColumnListCheckBox, this.chkAllTestCase);
        }

        private void chkAllGlossy_Click(object sender, EventArgs e)
        {
            selectAllCheckChangeState(this.glossaryColumnListChkBox, this.chkAllGlossy);
        }

        private void chkAllDiagram_Click(object sender, EventArgs e)
        {
            selectAllCheckChangeState(this.diagramTypeColumnListChkBox, this.chkAllDiagram);
        }

        private void chkAllConnectorProperties_Click(object sender, EventArgs e)

        {
            selectAllCheckChangeState(this.ConnPropListchkBox, this.chkAllConnectorProperties);
        }


        private void chkAllConnectorPropertiesSource_Click(object sender, EventArgs e)
        {
            selectAllCheckChangeState(this.SrcPropListchkBox, this.chkAllConnectorPropertiesSource);
        }
        private void chkAllConnectorPropertiesTarget_Click(object sender, EventArgs e)
        {
            selectAllCheckChangeState(this.TgtPropListchkBox, this.chkAllConnectorPropertiesTarget);
        }

        /// <summary>
        /// Each list's SelectedIndexChanged handler passes the list and its own select-all box to
        /// toChangeCheckStateOfSelectAllCheckBox, so the box follows the user's item clicks.
        /// </summary>
        private void diagramTypeColumnListChkBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            toChangeCheckStateOfSelectAllCheckBox(diagramTypeColumnListChkBox, chkAllDiagram);
        }

        private void glossaryColumnListChkBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            toChangeCheckStateOfSelectAllCheckBox(glossaryColumnListChkBox, chkAllGlossy);
        }

        private void testCaseCOlumnListCheckBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            toChangeCheckStateOfSelectAllCheckBox(testCaseColumnListCheckBox, chkAllTestCase);
        }

        private void operationColumnListchkBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            toChangeCheckStateOfSelectAllCheckBox(operationColumnListchkBox, chkAllOperation);
        }

        private void attributeColumnListchkBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            toChangeCheckStateOfSelectAllCheckBox(attributeColumnListchkBox, chkAllAttribute);
        }

        private void selectedColumnCheckBoxList_SelectedIndexChanged(object sender, EventArgs e)
        {
            toChangeCheckStateOfSelectAllCheckBox(selectedColumnCheckBoxList, chkAll);
        }

        private void elementTypeListChkBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            toChangeCheckStateOfSelectAllCheckBox(elementTypeListChkBox, chkAllElementType);
        }


        private void ConnPropListchkBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            toChangeCheckStateOfSelectAllCheckBox(ConnPropListchkBox, chkAllConnectorProperties);
        }

        /// <summary>
        /// Derives the select-all state by comparing the item count with the checked-item count.
        /// </summary>
        public void toChangeCheckStateOfSelectAllCheckBox(CheckedListBox chkListBox, CheckBox chkBox)
        {
            try
            {
                if (!loading)
                    ExportEAtoExcelFormCompenentsChanges = false;
                // Five items with four checked leaves the box unchecked, and five of five checks
                // it. An empty list also checks it, because 0 equals 0.
                if (chkListBox.Items.Count == chkListBox.CheckedItems.Count)
                    chkBox.Checked = true;
                else
                    chkBox.Checked = false;
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        #endregion

        #endregion

        #region To Add Grid view header

        /// <summary>
        /// Rebuilds dataGridView1 from nothing with nine read-only text columns. Their
        /// DataPropertyName values must match the column names of whatever table is bound later, or
        /// those cells stay empty.
        /// </summary>
        public void ToAddGridViewHeader()
        {
            try
            {
                dataGridView1.DataSource = null;
                dataGridView1.Columns.Clear();
                // With AutoGenerateColumns off, binding a table later adds no columns of its own,
                // so only these nine appear and extra table columns are hidden.
                dataGridView1.AutoGenerateColumns = false;


                DataGridViewTextBoxColumn ParentElementType = new DataGridViewTextBoxColumn();
                ParentElementType.Name = "ParentElementType";
                ParentElementType.DataPropertyName = "ParentElementType";
                ParentElementType.ReadOnly = true;

                DataGridViewTextBoxColumn ColumnName = new DataGridViewTextBoxColumn();
                ColumnName.Name = "ColumnName";
                ColumnName.DataPropertyName = "ColumnName";
                ColumnName.ReadOnly = true;

                DataGridViewTextBoxColumn ConnectorType = new DataGridViewTextBoxColumn();
                ConnectorType.Name = "ConnectorType";
                ConnectorType.DataPropertyName = "ConnectorType";
                ConnectorType.ReadOnly = true;

                DataGridViewTextBoxColumn Direction = new DataGridViewTextBoxColumn();
                Direction.Name = "Direction";
                Direction.DataPropertyName = "Direction";
                Direction.ReadOnly = true;

                DataGridViewTextBoxColumn OtherEndElementType = new DataGridViewTextBoxColumn();
                // This column is named and bound as "ToElementType", and every later lookup by
                // name must use that string rather than the variable name.
                OtherEndElementType.Name = "ToElementType";
                OtherEndElementType.DataPropertyName = "ToElementType";
                OtherEndElementType.ReadOnly = true;

                DataGridViewTextBoxColumn ColumnValueAttribute = new DataGridViewTextBoxColumn();
                ColumnValueAttribute.Name = "ColumnValueAttribute";
                ColumnValueAttribute.DataPropertyName = "ColumnValueAttribute";
                ColumnValueAttribute.ReadOnly = true;

                DataGridViewTextBoxColumn ConnectorStereotype = new DataGridViewTextBoxColumn();
                ConnectorStereotype.Name = "ConnectorStereotype";
                ConnectorStereotype.DataPropertyName = "ConnectorStereotype";
                ConnectorStereotype.ReadOnly = true;

                DataGridViewTextBoxColumn ToElementStereotype = new DataGridViewTextBoxColumn();
                ToElementStereotype.Name = "ToElementStereotype";
                ToElementStereotype.DataPropertyName = "ToElementStereotype";
                ToElementStereotype.ReadOnly = true;

                DataGridViewTextBoxColumn ConnectorDelimiter = new DataGridViewTextBoxColumn();
                ConnectorDelimiter.Name = "ConnectorDelimiter";
                ConnectorDelimiter.DataPropertyName = "ConnectorDelimiter";
                ConnectorDelimiter.ReadOnly = true;

                dataGridView1.Columns.Add(ParentElementType);
                dataGridView1.Columns.Add(ColumnName);
                dataGridView1.Columns.Add(ConnectorType);
                dataGridView1.Columns.Add(Direction);
                dataGridView1.Columns.Add(OtherEndElementType);
                dataGridView1.Columns.Add(ColumnValueAttribute);
                dataGridView1.Columns.Add(ConnectorStereotype);
                dataGridView1.Columns.Add(ToElementStereotype);
                dataGridView1.Columns.Add(ConnectorDelimiter);

                // Only columns 0, 1, 4 and 5 are sized, each to a quarter of the grid's current
                // width, for example 200 pixels each in an 800-pixel grid. Integer division drops
                // the remainder, so an 803-pixel grid also gives 200. The other five columns keep
                // their default width.
                dataGridView1.Columns[0].Width = dataGridView1.Width / 4;
                dataGridView1.Columns[1].Width = dataGridView1.Width / 4;
                dataGridView1.Columns[4].Width = dataGridView1.Width / 4;
                dataGridView1.Columns[5].Width = dataGridView1.Width / 4;

                // Header clicks cannot reorder rows in the first six columns. The last three
                // columns keep the default sort mode.
                dataGridView1.Columns[0].SortMode = DataGridViewColumnSortMode.NotSortable;
                dataGridView1.Columns[1].SortMode = DataGridViewColumnSortMode.NotSortable;
                dataGridView1.Columns[2].SortMode = DataGridViewColumnSortMode.NotSortable;
                dataGridView1.Columns[3].SortMode = DataGridViewColumnSortMode.NotSortable;
                dataGridView1.Columns[4].SortMode = DataGridViewColumnSortMode.NotSortable;
                dataGridView1.Columns[5].SortMode = DataGridViewColumnSortMode.NotSortable;

                // Three headers come from LanguageUtilities string keys, while the ToElementType
                // header is the fixed text "Other End".
                dataGridView1.Columns["ParentElementType"].HeaderText = LanguageUtilities.GetStringValue("LBL_ELEMENT_TYPE");
                dataGridView1.Columns["ColumnName"].HeaderText = LanguageUtilities.GetStringValue("LBL_COLUMN_NAME");
                dataGridView1.Columns["ToElementType"].HeaderText = "Other End";
                dataGridView1.Columns["ColumnValueAttribute"].HeaderText = LanguageUtilities.GetStringValue("LBL_COLUMN_VALUE_ATTRIBUTE");

                // Setting these display indexes in this order shifts the others to the right.
                // ToElementType moving to 2 pushes ConnectorType and Direction to 3 and 4, and
                // ColumnValueAttribute moving to 3 pushes them again to 4 and 5. The final order
                // is ParentElementType, ColumnName, ToElementType, ColumnValueAttribute,
                // ConnectorType, Direction, ConnectorStereotype, ToElementStereotype,
                // ConnectorDelimiter.
                dataGridView1.Columns["ParentElementType"].DisplayIndex = 0;
                dataGridView1.Columns["ColumnName"].DisplayIndex = 1;
                dataGridView1.Columns["ToElementType"].DisplayIndex = 2;
                dataGridView1.Columns["ColumnValueAttribute"].DisplayIndex = 3;
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }



        #endregion
        #region Get Excel Sheet Names

        /// <summary>
        /// The attribute sheet dropdown is usable only when attributes are included and are not
        /// exported into the main sheet. Clearing the include box disables all three related
        /// controls and assigns an empty string as the selected sheet.
        /// </summary>
        private void IncludeAttributeChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (!loading)
                this.ExportEAtoExcelFormCompenentsChanges = false;
            if (!IncludeAttributeChkBox.Checked)
            {
                ddlAttributeSelectedSheet.Enabled = false;
                chkExportAttributesInMainSheet.Enabled = false;
                btnAttriAddSheet.Enabled = false;
                this.ddlAttributeSelectedSheet.SelectedItem = "";
            }
            else
            {
                chkExportAttributesInMainSheet.Enabled = true;

                // When attributes are re-included, the dropdown state is read back from the
                // main-sheet box, so a prior main-sheet choice keeps the dropdown disabled.
                if (chkExportAttributesInMainSheet.Checked)
                    this.ddlAttributeSelectedSheet.Enabled = false;
                else
                    this.ddlAttributeSelectedSheet.Enabled = true;
                btnAttriAddSheet.Enabled = true;
            }
        }

        /// <summary>
        /// Applies the same rules as the attribute handler to the operation controls.
        /// </summary>
        private void IncludeOperationChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (!loading)
                this.ExportEAtoExcelFormCompenentsChanges = false;
            if (!IncludeOperationChkBox.Checked)
            {
                ddlOperationSelectedSheet.Enabled = false;
                chkExportOperationInMainSheet.Enabled = false;
                btnOperAddSHeet.Enabled = false;
                this.ddlOperationSelectedSheet.SelectedItem = "";
            }
            else
            {
                chkExportOperationInMainSheet.Enabled = true;
                if (chkExportOperationInMainSheet.Checked)
                    this.ddlOperationSelectedSheet.Enabled = false;
                else
                    this.ddlOperationSelectedSheet.Enabled = true;
                btnOperAddSHeet.Enabled = true;
            }
        }

        /// <summary>
        /// Applies the attribute pattern to the test case controls, driven by the checked state of
        /// IncludeTestScriptChkBox.
        /// </summary>
        private void IncludeTestcaseChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (!loading)
                this.ExportEAtoExcelFormCompenentsChanges = false;
            if (!IncludeTestScriptChkBox.Checked)
            {
                ddltestCaseSelectedSheet.Enabled = false;
                chkExportTestCaseInMainSheet.Enabled = false;
                btnTestAddSheet.Enabled = false;
                this.ddltestCaseSelectedSheet.SelectedItem = "";
            }
            else
            {
                chkExportTestCaseInMainSheet.Enabled = true;
                if (chkExportTestCaseInMainSheet.Checked)
                    this.ddltestCaseSelectedSheet.Enabled = false;
                else
                    this.ddltestCaseSelectedSheet.Enabled = true;
                btnTestAddSheet.Enabled = true;
            }
        }

        /// <summary>
        /// The glossary has no main-sheet option, so its dropdown and add-sheet button simply
        /// follow the include box.
        /// </summary>
        private void IncludeGlossaryChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (!loading)
                this.ExportEAtoExcelFormCompenentsChanges = false;
            if (!IncludeGlossaryChkBox.Checked)
            {
                ddlGlossarySelectedSheet.Enabled = false;
                btnGlossyAddSheet.Enabled = false;
                this.ddlGlossarySelectedSheet.SelectedItem = "";
            }
            else
            {
                this.ddlGlossarySelectedSheet.Enabled = true;
                btnGlossyAddSheet.Enabled = true;
            }
        }

        /// <summary>
        /// UsCsShtCmbBox is enabled only while IncldUsCsChkBox is checked and UsCsManiShtChkBox is
        /// not. Clearing IncldUsCsChkBox disables UsCsShtCmbBox, UsCsManiShtChkBox and UsCsAddSht.
        /// </summary>
        private void IncldUsCsChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (!loading)
                this.ExportEAtoExcelFormCompenentsChanges = false;
            if (!IncldUsCsChkBox.Checked)
            {
                this.UsCsShtCmbBox.Enabled = false;
                this.UsCsManiShtChkBox.Enabled = false;
                this.UsCsAddSht.Enabled = false;
                this.UsCsShtCmbBox.SelectedItem = "";
            }
            else
            {
                this.UsCsManiShtChkBox.Enabled = true;
                if (UsCsManiShtChkBox.Checked)
                    this.UsCsShtCmbBox.Enabled = false;
                else
                    this.UsCsShtCmbBox.Enabled = true;
                this.UsCsAddSht.Enabled = true;
            }
        }

        #endregion

        #region To support select all option in combo box

        /// <summary>
        /// Checks every item directly, without the change-flag update or the exception handling
        /// that selectAllCheckChangeState adds.
        /// </summary>
        public void forCheckingAll(CheckedListBox LstchkBox)
        {

            for (int j = 0; j < LstchkBox.Items.Count; j++)
            {

                LstchkBox.SetItemCheckState(j, CheckState.Checked);
            }
        }

        /// <summary>
        /// Clears every item the same way, again without touching the change flag.
        /// </summary>
        public void forUnCheckingAll(CheckedListBox LstchkBox)
        {

            for (int j = 0; j < LstchkBox.Items.Count; j++)
            {

                LstchkBox.SetItemCheckState(j, CheckState.Unchecked);
            }
        }

        #endregion

        #region To Support Move Up and Down Options in chkbox
        /// <summary>
        /// Each Up and Down button passes a CheckedListBox together with the list that backs it, so
        /// the displayed order and the stored order move together.
        /// </summary>
        private void btnUp_Click(object sender, EventArgs e)
        {
            buttonUp(selectedColumnCheckBoxList, lstColumnstoBeExported);
        }

        private void btnDown_Click(object sender, EventArgs e)
        {
            buttonDown(selectedColumnCheckBoxList, lstColumnstoBeExported);
        }

        private void btnEleTypeUp_Click(object sender, EventArgs e)
        {
            buttonUp(elementTypeListChkBox, ListEAElementType);
        }

        private void btnEleTypeDown_Click(object sender, EventArgs e)
        {
            buttonDown(elementTypeListChkBox, ListEAElementType);
        }

        private void btnGloUp_Click(object sender, EventArgs e)
        {
            buttonUp(glossaryColumnListChkBox, lstGLossaryColumnstoBeExported);
        }

        private void btnGloDown_Click(object sender, EventArgs e)
        {
            buttonDown(glossaryColumnListChkBox, lstGLossaryColumnstoBeExported);
        }
        private void btnTcDown_Click(object sender, EventArgs e)
        {
            buttonDown(testCaseColumnListCheckBox, lstTestCaseColumnstoBeExported);
        }

        private void btnTcUp_Click(object sender, EventArgs e)
        {
            buttonUp(testCaseColumnListCheckBox, lstTestCaseColumnstoBeExported);
        }
        private void btnOpDown_Click(object sender, EventArgs e)
        {
            buttonDown(operationColumnListchkBox, lstOperationColumnstoBeExported);
        }

        private void btnOpUp_Click(object sender, EventArgs e)
        {
            buttonUp(operationColumnListchkBox, lstOperationColumnstoBeExported);
        }

        private void btnAttDown_Click(object sender, EventArgs e)
        {
            buttonDown(attributeColumnListchkBox, lstAttributesColumnstoBeExported);
        }

        private void btnAttUp_Click(object sender, EventArgs e)
        {
            buttonUp(attributeColumnListchkBox, lstAttributesColumnstoBeExported);
        }
        private void BtnConUp_Click(object sender, EventArgs e)
        {
            buttonUp(ConnPropListchkBox, lstConnPropColumnstoBeExported);
        }
        private void BtnConDown_Click(object sender, EventArgs e)
        {
            buttonDown(ConnPropListchkBox, lstConnPropColumnstoBeExported);
        }
        private void BtnSrcUp_Click(object sender, EventArgs e)
        {
            buttonUp(SrcPropListchkBox, lstSrcPropColumnstoBeExported);
        }
        private void BtnSrcDown_Click(object sender, EventArgs e)
        {
            buttonDown(SrcPropListchkBox, lstSrcPropColumnstoBeExported);
        }
        private void BtnTgtUp_Click(object sender, EventArgs e)
        {
            buttonUp(TgtPropListchkBox, lstTgtPropColumnstoBeExported);
        }
        private void BtnTgtDown_Click(object sender, EventArgs e)
        {
            buttonDown(TgtPropListchkBox, lstTgtPropColumnstoBeExported);
        }

        /// <summary>
        /// Moves the selected item one place up or down in lstColumns and then rebinds the list box
        /// to lstColumns. The list box's SelectedIndex is used as a position in lstColumns, so both
        /// must hold the same items in the same order, which the rebind below keeps true. For
        /// example, with [A, B, C] and B selected at index 1, moving up removes B to give [A, C]
        /// and inserts it at index 0 to give [B, A, C].
        /// </summary>
        public void MoveItem(bool moveup, CheckedListBox chkListBox, List<string> lstColumns)
        {
            // Check states belong to the list box, not to lstColumns, and resetting DataSource
            // drops them. The texts of checked items are saved here so they can be re-applied
            // after the rebind.
            List<string> tempList = new List<string>();
            if (chkListBox.CheckedItems.Count > 0)
            {
                for (int i = 0; i <= chkListBox.CheckedItems.Count - 1; i++)
                {
                    tempList.Add(chkListBox.CheckedItems[i].ToString());
                }
            }
            int index = chkListBox.SelectedIndex;
            string value = chkListBox.SelectedItem.ToString();
            // Remove drops the first element equal to value, so when two items share a text, the
            // first copy is the one that moves.
            lstColumns.Remove(value);
            if (moveup)
            {
                index--;
            }
            else
            {
                index++;
            }
            lstColumns.Insert(index, value);
            chkListBox.DataSource = null;
            chkListBox.DataSource = lstColumns;
            // Re-checks items by text, so every item matching a saved text is checked, including
            // duplicates.
            foreach (string item in tempList)
            {
                for (int i = 0; i <= chkListBox.Items.Count - 1; i++)
                {
                    if (chkListBox.Items[i].ToString() == item)
                    {
                        chkListBox.SetItemCheckState(i, CheckState.Checked);
                    }
                }
            }
            // Restoring the selection keeps the moved item selected, so repeated clicks keep
            // moving that same item.
            chkListBox.SelectedItem = value;
        }

        /// <summary>
        /// Moving up needs an index above 0, so this rejects both the first item and no selection
        /// (-1).
        /// </summary>
        public void buttonUp(CheckedListBox chkListBox, List<string> lstColumns)
        {
            try
            {
                List<string> templist = new List<string>();
                if (!loading)
                    this.ExportEAtoExcelFormCompenentsChanges = false;
                if (chkListBox.SelectedIndex > 0)
                {
                    MoveItem(true, chkListBox, lstColumns);
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        /// <summary>
        /// Moving down requires the selection to be above the last index.
        /// </summary>
        public void buttonDown(CheckedListBox chkListBox, List<string> lstColumns)
        {
            try
            {
                List<string> templist = new List<string>();
                if (!loading)
                    this.ExportEAtoExcelFormCompenentsChanges = false;
                // With no selection (-1) this test passes on a non-empty list, and MoveItem's
                // SelectedItem.ToString() then throws, which the catch below logs.
                if (chkListBox.SelectedIndex < (chkListBox.Items.Count - 1))
                {
                    MoveItem(false, chkListBox, lstColumns);
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }

        }
        #endregion


        #region To Support special tag option in chkbox
        /// <summary>
        /// Each Add Custom Tag button passes its list box and backing list to forAddingTags.
        /// </summary>
        private void btnAddCustomTag_Click(object sender, EventArgs e)
        {
            forAddingTags(selectedColumnCheckBoxList, lstColumnstoBeExported);
        }

        private void btnAddCustomTest_Click(object sender, EventArgs e)
        {
            forAddingTags(testCaseColumnListCheckBox, lstTestCaseColumnstoBeExported);
        }

        private void btnAddCustomTagOper_Click(object sender, EventArgs e)
        {
            forAddingTags(operationColumnListchkBox, lstOperationColumnstoBeExported);
        }

        private void btnAddCustomTagAtt_Click(object sender, EventArgs e)
        {
            forAddingTags(attributeColumnListchkBox, lstAttributesColumnstoBeExported);
        }
        private void BtnAddCustomTagConn_Click(object sender, EventArgs e)
        {
            forAddingTags(ConnPropListchkBox, lstConnPropColumnstoBeExported);
        }
        /// <summary>
        /// Asks for a tag name in the NewTaggedValue dialog and appends it to selectedColumns as a
        /// checked "tag_" column. It then refills chkListBox from selectedColumns and restores the
        /// earlier checks by text.
        /// </summary>
        public void forAddingTags(CheckedListBox chkListBox, List<string> selectedColumns)
        {
            try
            {
                // The wait cursor covers the check scan and the dialog's opening, and it is reset
                // to Default as soon as ShowDialog returns.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                // The checked texts are captured here so they can be re-applied after
                // AddItemsToCheckedListBox refills the list below.
                List<string> checkedColumns = new List<string>();
                if (chkListBox.Items.Count > 0)
                {
                    for (int j = 0; j <= chkListBox.Items.Count - 1; j++)
                    {
                        if (chkListBox.GetItemCheckState(j) == CheckState.Checked)
                        {
                            checkedColumns.Add(chkListBox.Items[j].ToString());
                        }
                    }
                }
                string tagName = "";

                using (var form = new NewTaggedValue(null))
                {
                    // The dialog's inputs pass through static fields on
                    // NewTaggedValue.NewTaggedValueCompenents. The value field is reset to empty
                    // and lst is given the current columns before the dialog opens.
                    NewTaggedValue.NewTaggedValueCompenents.value = "";
                    NewTaggedValue.NewTaggedValueCompenents.lst = selectedColumns;
                    DialogResult dr = form.ShowDialog();
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                    tagName = form.TagName;

                    if (form.DialogResult == DialogResult.OK)
                    {
                        if (tagName != "")
                        {
                            if (!loading)
                                this.ExportEAtoExcelFormCompenentsChanges = false;
                            // Stored names carry the "tag_" prefix, so the tag "Priority" is held
                            // and shown as "tag_Priority". A name already present shows the
                            // NOTIFY_VALUE_EXISTS message and leaves the list unchanged, while a
                            // new one is also marked checked.
                            if (!selectedColumns.Contains("tag_" + tagName))
                            {
                                selectedColumns.Add("tag_" + tagName);
                                if (!checkedColumns.Contains("tag_" + tagName))
                                    checkedColumns.Add("tag_" + tagName);
                            }
                            else
                                MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_VALUE_EXISTS"), Session.ProductName);
                        }
                    }
                    else
                        loading = true;
                }

                // This runs on every path, including a cancelled dialog or an empty name, so the
                // list box is always refilled and its earlier checks restored.
                CommonUtilities.AddItemsToCheckedListBox(ref chkListBox, ref selectedColumns);

                for (int i = 0; i <= checkedColumns.Count - 1; i++)
                {
                    for (int j = 0; j <= chkListBox.Items.Count - 1; j++)
                    {
                        if (chkListBox.Items[j].ToString() == checkedColumns[i])
                        {
                            chkListBox.SetItemCheckState(j, CheckState.Checked);
                        }
                    }
                }

                if (chkListBox.Items.Count == chkListBox.CheckedItems.Count)
                    chkAll.Checked = true;
                else
                    chkAll.Checked = false;
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }
        #endregion

        #region special tag
        /// <summary>
        /// Makes the "Link :" entries in the element column list match the rows of
        /// dtPreviousConnectorDefinition. It keeps the checked ordinary columns, adds or checks one
        /// link column per row, and drops link columns whose row is gone.
        /// </summary>
        public void toAddConnectorValueInListBox()
        {
            try
            {
                List<string> checkedColumns = new List<string>();
                if (selectedColumnCheckBoxList.Items.Count > 0)
                {
                    // Only checked items without the "Link :" prefix are carried over. Link
                    // entries are rebuilt from the table below, so any whose row has been removed
                    // do not reappear in this set.
                    for (int i = 0; i <= selectedColumnCheckBoxList.Items.Count - 1; i++)
                    {
                        if (!selectedColumnCheckBoxList.Items[i].ToString().StartsWith("Link :"))
                            if (selectedColumnCheckBoxList.GetItemCheckState(i) == CheckState.Checked)
                            {
                                checkedColumns.Add(selectedColumnCheckBoxList.Items[i].ToString());
                            }
                    }
                }
                foreach (DataRow dr in dtPreviousConnectorDefinition.Rows)
                {
                    // The entry text joins five row fields. A row of Class, Association, Actor,
                    // Name and Owner gives "Link :Class/Association/Actor/Name/-Owner". An empty
                    // cell holds DBNull, whose ToString is empty, so a blank ColumnValueAttribute
                    // yields "Link :Class/Association/Actor//-Owner".
                    string tableData = "Link :" + dr["ParentElementType"]?.ToString()
                        + "/" + dr["ConnectorType"]?.ToString()
                        + "/" + dr["ToElementType"]?.ToString()
                        + "/" + dr["ColumnValueAttribute"]?.ToString()
                        + "/-" + dr["ColumnName"]?.ToString();

                    // Rows that build the same text produce a single entry.
                    if (!checkedColumns.Contains(tableData))
                        checkedColumns.Add(tableData);
                }

                // for adding connector value into the list object again this for loop is processed.
                foreach (string item in checkedColumns)
                {
                    // New entries are appended after the existing columns, so the user's order of
                    // earlier columns is kept.
                    if (!lstColumnstoBeExported.Contains(item))
                        lstColumnstoBeExported.Add(item);
                }

                // Removes link entries that are no longer in checkedColumns, while unchecked
                // ordinary columns stay. After a removal the next element shifts into index i, so
                // i is stepped back to test it. With [Name, Link :A, Link :B] and Link :A stale,
                // Link :A is removed at i = 1, i returns to 0 and then to 1, where Link :B is
                // tested.
                for (int i = 0; i < lstColumnstoBeExported.Count; i++)
                {
                    if (!checkedColumns.Contains(lstColumnstoBeExported[i].ToString()))
                    {
                        if (lstColumnstoBeExported[i].ToString().StartsWith("Link :"))
                        {
                            lstColumnstoBeExported.Remove(lstColumnstoBeExported[i].ToString());
                            i--;
                        }
                    }
                }

                // Refills the list box from the pruned list, and the loop below then checks every
                // carried-over item and every link entry.
                CommonUtilities.AddItemsToCheckedListBox(ref selectedColumnCheckBoxList, ref lstColumnstoBeExported);

                // for setting the check state in connector to true this for loop is processed
                foreach (string item in checkedColumns)
                {
                    for (int i = 0; i <= selectedColumnCheckBoxList.Items.Count - 1; i++)
                    {
                        if (selectedColumnCheckBoxList.Items[i].ToString() == item)
                        {
                            selectedColumnCheckBoxList.SetItemCheckState(i, CheckState.Checked);
                        }
                    }
                }

                // chkAll ends up checked only when every element column, links included, is
                // checked after the rebuild.
                if (selectedColumnCheckBoxList.Items.Count == selectedColumnCheckBoxList.CheckedItems.Count)
                    chkAll.Checked = true;
                else
                    chkAll.Checked = false;
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }


        #endregion

        #region Changes for change the combobox color based on value

        /// <summary>
        /// Draws combo items by hand. The entries "FREQUENTLY USED", "MORE OBJECTTYPES" and, in
        /// some cases, "COMMON ELEMENTS" get maroon text on light gray with no focus rectangle,
        /// while all other items get the standard background, black text and focus rectangle.
        /// </summary>
        private void ddlParentElementType_DrawItem(object sender, DrawItemEventArgs e)
        {
            // DrawItem can arrive with Index -1 when there is no item to draw, and Items[-1] would
            // throw.
            if (e.Index > -1)
            {
                // "COMMON ELEMENTS" is styled only when Session.Repository.LibraryVersion is at
                // least 1600, and below that it is drawn as an ordinary item.
                string itemState = ((ComboBox)sender).Items[e.Index].ToString();

                if (itemState == "FREQUENTLY USED"
                    || itemState == "MORE OBJECTTYPES"
                    || ((Session.Repository.LibraryVersion >= 1600) && (itemState == "COMMON ELEMENTS")))
                {
                    // color of string "Maroon"       
                    e.Graphics.FillRectangle(Brushes.LightGray, e.Bounds);
                    e.Graphics.DrawString(itemState, e.Font, Brushes.Maroon, e.Bounds.X, e.Bounds.Y);
                }
                else
                {
                    e.DrawBackground();
                    // color of string "Black"        
                    e.Graphics.DrawString(itemState, e.Font, Brushes.Black, e.Bounds.X, e.Bounds.Y);
                    e.DrawFocusRectangle();
                }
            }
        }

        #endregion

        #region Changes for swap frequently used obj using arrow keys

        /// <summary>
        /// Selecting one of the styled entries jumps the combo back to index 0, so such an entry
        /// never stays selected. That assignment raises SelectedIndexChanged again, and the second
        /// pass sees the item at index 0. Any selection disables btnDelete, sets drpdwnChangesMade
        /// and enables btnSaveCon.
        /// </summary>
        private void ddlParentElementType_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (ddlParentElementType.SelectedItem != null)
                {
                    if ((ddlParentElementType.SelectedItem.ToString() == "FREQUENTLY USED")
                        || (ddlParentElementType.SelectedItem.ToString() == "MORE OBJECTTYPES")
                        || ((Session.Repository.LibraryVersion >= 1600) && (ddlParentElementType.SelectedItem.ToString() == "COMMON ELEMENTS")))
                    {
                        ddlParentElementType.SelectedIndex = 0;
                    }

                }
                btnDelete.Enabled = false;
                drpdwnChangesMade = true;
                btnSaveCon.Enabled = true;
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        /// <summary>
        /// Applies the same entry check and index reset as the parent element type handler, and
        /// updates the same three pieces of save and delete state.
        /// </summary>
        private void ddlElement_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (ddlElement.SelectedItem != null)
                {
                    if ((ddlElement.SelectedItem.ToString() == "FREQUENTLY USED")
                        || (ddlElement.SelectedItem.ToString() == "MORE OBJECTTYPES")
                        || ((Session.Repository.LibraryVersion >= 1600) && (ddlElement.SelectedItem.ToString() == "COMMON ELEMENTS")))
                    {
                        ddlElement.SelectedIndex = 0;
                    }

                }
                drpdwnChangesMade = true;
                btnSaveCon.Enabled = true;
                btnDelete.Enabled = false;

            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        /// <summary>
        /// Releases obj's COM reference when it is a COM object and leaves other objects alone. A
        /// failed release is logged and shown in a message box with the exception text.
        /// </summary>
        private void releaseObject(object obj)
        {
            try
            {
                try
                {
                    // The COM reference count is decremented here (only a COM object has one).
                    // Setting obj to null only changes the local copy, not the caller's variable.
                    if (System.Runtime.InteropServices.Marshal.IsComObject(obj))
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(obj);
                    obj = null;
                }
                catch (Exception ex)
                {
                    ErrorLogs.LogException(ex);
                    obj = null;
                    MessageBox.Show("Unable to release the Object " + ex.ToString(), Session.ProductName);
                }
            }
            finally
            {
                // Runs on every path, including after a failed release, so a full garbage
                // collection always follows the call.
                GC.Collect();
            }
        }
        #endregion

        #region To Handle Is Changed Event
        /// <summary>
        /// These handlers only record a user change to the form, and they skip it while loading is
        /// set.
        /// </summary>
        private void chkExcelHasHeaders_CheckedChanged(object sender, EventArgs e)
        {
            if (!loading)
                this.ExportEAtoExcelFormCompenentsChanges = false;
        }

        private void chkIncludeSyncInfo_CheckedChanged(object sender, EventArgs e)
        {
            if (!loading)
                this.ExportEAtoExcelFormCompenentsChanges = false;
        }
        private void includeDiagramObjectChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (!loading)
                this.ExportEAtoExcelFormCompenentsChanges = false;
        }
        #endregion


        #region filter for element
        /// <summary>
        /// Editing the stereotype filter text counts as a form change, unless loading is set.
        /// </summary>
        private void ElementStereotype_TextChanged(object sender, EventArgs e)
        {
            if (!loading)
                this.ExportEAtoExcelFormCompenentsChanges = false;
        }

        /// <summary>
        /// Choosing all stereotypes disables the two narrower filter options. Clearing it
        /// re-enables both, and the ElementStereotype box becomes editable only if ChkSpecifyStereo
        /// is already checked.
        /// </summary>
        private void ChkAllStereo_CheckedChanged(object sender, EventArgs e)
        {
            if (!loading)
                this.ExportEAtoExcelFormCompenentsChanges = false;
            if (ChkAllStereo.Checked)
            {
                ChkNonStereoOnly.Enabled = false;
                ChkSpecifyStereo.Enabled = false;

            }
            else
            {
                ChkNonStereoOnly.Enabled = true;
                ChkSpecifyStereo.Enabled = true;
                if (ChkSpecifyStereo.Checked)
                    ElementStereotype.Enabled = true;
                else
                    ElementStereotype.Enabled = false;
            }
        }

        private void ChkNonStereoOnly_CheckedChanged(object sender, EventArgs e)
        {
            if (!loading)
                this.ExportEAtoExcelFormCompenentsChanges = false;
        }

        /// <summary>
        /// The ElementStereotype box is editable exactly while ChkSpecifyStereo is checked.
        /// </summary>
        private void ChkSpecifyStereo_CheckedChanged(object sender, EventArgs e)
        {
            if (!loading)
                this.ExportEAtoExcelFormCompenentsChanges = false;
            if (ChkSpecifyStereo.Checked)
                ElementStereotype.Enabled = true;
            else
                ElementStereotype.Enabled = false;
        }

        /// <summary>
        /// Toggling the stereotype prompt option only counts as a form change, unless loading is
        /// set.
        /// </summary>
        private void ChkPromptStereo_CheckedChanged(object sender, EventArgs e)
        {
            if (!loading)
                this.ExportEAtoExcelFormCompenentsChanges = false;
        }
        #endregion
    }

}
