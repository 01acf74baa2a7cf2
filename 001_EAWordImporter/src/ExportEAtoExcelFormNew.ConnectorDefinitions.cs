/*
 * Lets the user add and edit connector column definitions through a set of fields and a grid bound
 * to dtPreviousConnectorDefinition, and handles other parts of the export form: sheet lists,
 * scenario and constraint trees, the log and connector-property check boxes, and function-key
 * shortcuts. The connector handlers share several pieces of state. selectedConColumn holds the
 * column name of the row being edited, CreateNew chooses between adding and updating, and
 * drpdwnChangesMade together with btnSaveCon being enabled marks unsaved edits. Field change
 * handlers mark edits through Handlechanges, and the save, new and row-enter handlers validate
 * through ConnectorsValidation, load or clear the fields, and then reset those flags, because
 * filling the fields by code raises the same change handlers. The tree handlers keep parent and
 * child check marks in step, move child nodes up or down, and turn the checked nodes into lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using System.IO;
using DocumentFormat.OpenXml;


namespace EAWordImporter
{
    public partial class ExportEAtoExcelFormNew : Form

    {
        /// <summary>
        /// Returns true only when the entered connector definition may be saved. Required fields
        /// are checked in a fixed order, and only the first empty one is reported. After that, the
        /// column name is checked against the columns already selected and then against the rows of
        /// dtPreviousConnectorDefinition. Every failure shows a message before returning false, so
        /// callers only test the result.
        /// </summary>
        private bool ConnectorsValidation()
        {
            string ParentElementType = ddlParentElementType.GetItemText(this.ddlParentElementType.SelectedItem);
            string ColumnName = this.txtColumnName.Text.TrimStart(' ').TrimEnd(' ');
            string ConnectorType = ddlConnectorType.GetItemText(this.ddlConnectorType.SelectedItem);
            string Direction = ddlDirection.GetItemText(this.ddlDirection.SelectedItem);
            string ToElementType = ddlElement.GetItemText(this.ddlElement.SelectedItem);
            string ColumnValueAttribute = ddlColumnValueAttribute.GetItemText(this.ddlColumnValueAttribute.SelectedItem);
            string ConnectorStereotype = txtConStereo.Text.TrimStart(' ').TrimEnd(' ');
            string ToElementStereotype = txtToEleStereo.Text.TrimStart(' ').TrimEnd(' ');
            // Only leading spaces are removed here, so a delimiter made only of spaces counts as
            // empty and fails below, while trailing spaces stay; for example " ; " becomes "; ".
            // The other text fields are trimmed of spaces at both ends, but not of tabs.
            string ConnectorDelimiter = txtDelimiter.Text.TrimStart(' ');

            // A column name made only of spaces trims to empty and fails this first check.
            if (ColumnName == null || ColumnName == "")
            {
                MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_TO_CHOOSE_COLUMNNAME"), Session.ProductName);
                return false;
            }
            else if (ConnectorDelimiter == null || ConnectorDelimiter == "")
            {
                MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_DELIMITER_EMPTY"), Session.ProductName);
                return false;
            }
            else if (ParentElementType == null || ParentElementType == "")
            {
                MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_TO_CHOOSE_PARENT_ELEMENT_TYPE"), Session.ProductName);
                return false;
            }
            else if (ToElementType == null || ToElementType == "")
            {
                MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_TO_CHOOSE_TOELEMENTTYPE"), Session.ProductName);
                return false;
            }
            else if (ColumnValueAttribute == null || ColumnValueAttribute == "")
            {
                MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_TO_CHOOSE_COLUMN_VALUE_ATTRIBUTE"), Session.ProductName);
                return false;
            }
            else if (Direction == null || Direction == "")
            {
                MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_TO_CHOOSE_DIRECTION"), Session.ProductName);
                return false;
            }
            else if (ConnectorType == null || ConnectorType == "")
            {
                MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_TO_CHOOSE_CONNECTOR_TYPE"), Session.ProductName);
                return false;
            }


            // Single quotes are doubled so the name can sit inside a quoted DataTable.Select
            // filter. For example, O'Brien becomes O''Brien. The other values put into the filter
            // below are not escaped.
            string ColName = ColumnName.Replace("'", "''");
            // The && binds before the ||, so the check runs when no row is being edited, or when
            // the name typed differs from the edited row's name. For example, while editing the
            // row Owner, keeping the name Owner skips the check so the row does not clash with
            // itself, while renaming it to Owner2 runs it.
            if (selectedConColumn != this.txtColumnName.Text && selectedConColumn != "" || selectedConColumn == "")
            {

                for (int j = 0; j < selectedColumnCheckBoxList.Items.Count; j++)
                {
                    // The match ignores case and also catches a selected column carrying a tag_
                    // prefix, so Owner clashes with an item owner or TAG_OWNER.
                    if (selectedColumnCheckBoxList.Items[j].ToString().ToLower() == ColName.ToLower() || selectedColumnCheckBoxList.Items[j].ToString().ToLower() == "tag_" + ColName.ToLower())
                    {

                        MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_COLUMN_EXISTS"), Session.ProductName);
                        return false;
                    }
                }
            }

            // The same condition guards the table lookups, so an edited row kept under its own
            // name is not reported as a duplicate.
            if (selectedConColumn != this.txtColumnName.Text && selectedConColumn != "" || selectedConColumn == "")
            {

                // An empty table has nothing to clash with, so both lookups are skipped.
                if (dtPreviousConnectorDefinition.Rows.Count > 0)
                {
                    // A row matching all six values is reported first as a duplicate definition. A
                    // row matching only the column name is reported next as a column clash. The
                    // filter compares strings the way the DataTable does, which ignores case
                    // unless its CaseSensitive property is set.
                    DataRow[] Tempresults = dtPreviousConnectorDefinition.Select("parentElementType = '" + ParentElementType + "' and ColumnName = '"
                        + ColName + "' and ConnectorType = '" + ConnectorType + "' and Direction = '"
                        + Direction + "' and ToElementType = '" + ToElementType + "' and ColumnValueAttribute = '"
                        + ColumnValueAttribute + "'");
                    if (Tempresults.Length > 0)
                    {
                        MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_VALUE_EXISTS"), Session.ProductName);
                        return false;
                    }
                    Tempresults = dtPreviousConnectorDefinition.Select("ColumnName = '" + ColName + "'");
                    if (Tempresults.Length > 0)
                    {
                        MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_COLUMN_EXISTS"), Session.ProductName);
                        return false;
                    }

                }

            }

            return true;
        }

        /// <summary>
        /// Empties the connector fields for a new definition. Each assignment can raise that
        /// control's change handler, which marks edits as pending, so callers turn btnSaveCon off
        /// again afterwards.
        /// </summary>
        public void clearConValues()
        {

            ddlParentElementType.SelectedItem = "";
            txtColumnName.Text = "";
            ddlDirection.SelectedItem = "";
            ddlConnectorType.SelectedItem = "";
            ddlParentElementType.SelectedItem = "";
            ddlColumnValueAttribute.SelectedItem = "";
            ddlElement.SelectedItem = "";
            txtConStereo.Text = "";
            txtToEleStereo.Text = "";
            // The delimiter goes back to a comma rather than to empty, because
            // ConnectorsValidation rejects an empty delimiter.
            txtDelimiter.Text = ",";
        }

        /// <summary>
        /// Switches the fields to entering a new definition. If edits are pending and any field has
        /// a value, the user is first asked whether to save. A save that fails validation returns
        /// at once and leaves the edits on screen.
        /// </summary>
        private void btnNew_Click(object sender, EventArgs e)
        {
            try
            {
                // An enabled btnSaveCon is how pending edits are detected, since Handlechanges
                // enables it on every field change.
                if (btnSaveCon.Enabled)
                {

                    if (!string.IsNullOrEmpty(txtColumnName.Text.TrimStart(' ')) || !string.IsNullOrEmpty(ddlParentElementType.SelectedItem.ToString())
                       || !string.IsNullOrEmpty(ddlConnectorType.SelectedItem.ToString()) || !string.IsNullOrEmpty(ddlDirection.SelectedItem.ToString()) || !string.IsNullOrEmpty(ddlElement.SelectedItem.ToString()) ||
                       !string.IsNullOrEmpty(ddlColumnValueAttribute.SelectedItem.ToString()))
                    {
                        if (MessageBox.Show("Do you wish to save these changes?", "Confirm Save", MessageBoxButtons.YesNo) == DialogResult.Yes)
                        {
                            btnSaveCon_Click(this, new EventArgs());
                            // btnSaveCon_Click disables the button only when a save succeeds, so a
                            // button that is still enabled means validation failed.
                            if (btnSaveCon.Enabled)
                            {
                                return;
                            }
                            // After a Yes save, the fields keep showing the saved row in edit mode
                            // instead of being cleared.
                            CreateNew = false;

                        }
                        else
                        {
                            // The edits are dropped and the form switches to create mode, as
                            // it does with nothing pending.
                            selectedConColumn = "";
                            CreateNew = true;
                            clearConValues();
                            btnSaveCon.Enabled = false;
                            btnDelete.Enabled = true;
                        }
                    }
                }
                else
                {
                    // With nothing pending, the fields are cleared and create mode starts; an
                    // empty selectedConColumn means no row is being edited.
                    selectedConColumn = "";
                    CreateNew = true;
                    clearConValues();
                }
                // Clearing the fields raised the change handlers, which enabled save, so it is
                // disabled again until the user types.
                btnSaveCon.Enabled = false;
                // With no rows there is nothing to edit or delete, so create mode is forced and
                // delete is turned off.
                if (dataGridView1.Rows.Count == 0)
                {
                    CreateNew = true;
                    btnDelete.Enabled = false;
                }
                else
                {
                    btnDelete.Enabled = true;
                }
            }
            catch (Exception ef)
            {
                // Any exception is logged and not rethrown, leaving the controls in whatever state
                // the handler had reached.
                ErrorLogs.LogException(ef);
            }

        }


        /// <summary>
        /// Saves the entered definition in one of two ways. In create mode it passes the values to
        /// GetResultsTable and rebinds the grid. When fields have changed, it overwrites the rows
        /// found under selectedConColumn. Both ways validate first and disable btnSaveCon on
        /// success, which btnNew_Click and dataGridView1_RowEnter read to tell that the save
        /// worked.
        /// </summary>
        private void btnSaveCon_Click(object sender, EventArgs e)
        {
            try
            {

                if (CreateNew)
                {
                    if (ConnectorsValidation())
                    {

                        // The text box values are passed untrimmed, while validation looked at
                        // trimmed copies, so " Owner " is validated as Owner but passed on with
                        // its spaces.
                        GetResultsTable(ddlParentElementType.SelectedItem.ToString(), txtColumnName.Text, ddlConnectorType.SelectedItem.ToString(), ddlDirection.SelectedItem.ToString(), ddlElement.SelectedItem.ToString(), ddlColumnValueAttribute.SelectedItem.ToString(), txtConStereo.Text, txtToEleStereo.Text, txtDelimiter.Text);
                        selectedConColumn = "";
                        // Clearing DataSource first makes the grid bind again and rebuild its
                        // columns even though the same table is assigned.
                        dataGridView1.DataSource = null;
                        dataGridView1.DataSource = dtPreviousConnectorDefinition;
                        // Hides these five fields from the grid; dataGridView1_RowEnter still
                        // loads them into the fields when a row is entered.
                        dataGridView1.Columns["ConnectorStereotype"].Visible = false;
                        dataGridView1.Columns["ToElementStereotype"].Visible = false;
                        dataGridView1.Columns["ConnectorDelimiter"].Visible = false;
                        dataGridView1.Columns["ConnectorType"].Visible = false;
                        dataGridView1.Columns["Direction"].Visible = false;

                        if (dtPreviousConnectorDefinition.Rows.Count > 0)
                        {

                            // Save is disabled before the direct call below, so
                            // dataGridView1_RowEnter skips its save prompt. Because
                            // selectedConColumn was emptied above, its lookup passes and it loads
                            // the last row into the fields.
                            btnSaveCon.Enabled = false;
                            dataGridView1.Rows[dtPreviousConnectorDefinition.Rows.Count - 1].Selected = true;
                            dataGridView1_RowEnter(this, new DataGridViewCellEventArgs(0, dtPreviousConnectorDefinition.Rows.Count - 1));
                            btnDelete.Enabled = true;
                            CreateNew = false;
                        }
                        else
                        {
                            CreateNew = true;
                            btnDelete.Enabled = false;
                        }
                        // Loading the row into the fields raised the change handlers again, so the
                        // pending flags are cleared after it.
                        btnSaveCon.Enabled = false;
                        drpdwnChangesMade = false;
                        // CreateNew ends up false here whichever branch ran above. When the table
                        // is empty, the check after this block sets it back to true.
                        CreateNew = false;
                        // changesMade is set after every successful save, in both the create path
                        // and the edit path.
                        changesMade = true;
                    }
                }
                else if (drpdwnChangesMade)
                {
                    // Edit path: reached only when fields changed since a row was loaded, and only
                    // when rows exist to update.
                    if (dtPreviousConnectorDefinition.Rows.Count > 0)
                    {
                        if (ConnectorsValidation())
                        {

                            try
                            {
                                // Rows are found by the name the edited row had when it was
                                // loaded, not by the name now typed. Renaming Owner to Owner2
                                // updates the Owner row, and selectedConColumn then becomes Owner2
                                // so later lookups find the renamed row.
                                DataRow[] Tempresults = dtPreviousConnectorDefinition.Select("ColumnName = '" + selectedConColumn.Replace("'", "''") + "'");
                                foreach (DataRow row in Tempresults)
                                {
                                    row["ParentElementType"] = ddlParentElementType.SelectedItem.ToString();
                                    row["ColumnName"] = txtColumnName.Text;
                                    row["ConnectorType"] = ddlConnectorType.SelectedItem.ToString();
                                    row["Direction"] = ddlDirection.SelectedItem.ToString();
                                    row["ToElementType"] = ddlElement.SelectedItem.ToString();
                                    row["ColumnValueAttribute"] = ddlColumnValueAttribute.SelectedItem.ToString();
                                    row["connectorStereotype"] = txtConStereo.Text;
                                    row["ToElementStereotype"] = txtToEleStereo.Text;
                                    row["ConnectorDelimiter"] = txtDelimiter.Text;
                                }
                                selectedConColumn = txtColumnName.Text;
                                btnSaveCon.Enabled = false;
                                btnDelete.Enabled = true;
                                drpdwnChangesMade = false;
                                changesMade = true;
                            }
                            catch (Exception et)
                            {
                                ErrorLogs.LogException(et);
                            }
                        }
                    }
                }

                // The final state follows the table: an empty table means create mode with delete
                // turned off. This also runs when validation failed or when nothing was pending.
                if (dtPreviousConnectorDefinition.Rows.Count == 0)
                {
                    CreateNew = true;
                    btnDelete.Enabled = false;
                }
                else
                {
                    btnDelete.Enabled = true;
                }

                // Reached after every save attempt that does not throw, whether or not anything
                // was saved.
                toAddConnectorValueInListBox();
            }
            catch (Exception eg)
            {
                ErrorLogs.LogException(eg);
            }
        }


        /// <summary>
        /// This handler is also called directly after a save. It assumes the entered row belongs
        /// to dtPreviousConnectorDefinition.
        /// </summary>
        private void dataGridView1_RowEnter(object sender, DataGridViewCellEventArgs e)
        {

            // With edits pending and a value in any field, the user is asked to save before moving
            // to another row. Answering No drops the edits, because the new row's values overwrite
            // the fields below.
            if (btnSaveCon.Enabled)
            {

                if (!string.IsNullOrEmpty(txtColumnName.Text.TrimStart(' ')) || !string.IsNullOrEmpty(ddlParentElementType.SelectedItem.ToString())
                   || !string.IsNullOrEmpty(ddlConnectorType.SelectedItem.ToString()) || !string.IsNullOrEmpty(ddlDirection.SelectedItem.ToString()) || !string.IsNullOrEmpty(ddlElement.SelectedItem.ToString()) ||
                   !string.IsNullOrEmpty(ddlColumnValueAttribute.SelectedItem.ToString()))
                {

                    if (MessageBox.Show("Do you wish to save these changes?", "Confirm Save", MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        btnSaveCon_Click(this, new EventArgs());
                        // After saving, the row switch goes ahead only if the save succeeded. If
                        // btnSaveCon is still enabled, the method returns and leaves the current
                        // edit on screen.
                        if (btnSaveCon.Enabled)
                        {
                            return;
                        }

                    }
                }
            }

            // The index comes from the event, or from the last row when called after a save. An
            // index out of range skips the load, but the flags below are still reset.
            if (e.RowIndex >= 0 && e.RowIndex < dataGridView1.Rows.Count)
            {

                // The fields are loaded only if the edited row still exists under
                // selectedConColumn, or if no row is being edited. Otherwise the grid selection
                // moves but the fields keep their current values.
                DataRow[] Tempresults = dtPreviousConnectorDefinition.Select("ColumnName = '" + selectedConColumn.Replace("'", "''") + "'");
                if (Tempresults.Length > 0 || selectedConColumn == "")
                {
                    try
                    {
                        // Each cell value goes through ToString, so a DBNull cell becomes an empty
                        // string. The row's column name becomes selectedConColumn, which later
                        // saves use to find this row.
                        selectedConColumn = dataGridView1.Rows[e.RowIndex].Cells["ColumnName"].Value.ToString();
                        ddlParentElementType.SelectedItem = dataGridView1.Rows[e.RowIndex].Cells["ParentElementType"].Value.ToString();
                        txtColumnName.Text = dataGridView1.Rows[e.RowIndex].Cells["ColumnName"].Value.ToString();
                        ddlConnectorType.SelectedItem = dataGridView1.Rows[e.RowIndex].Cells["ConnectorType"].Value.ToString();
                        ddlDirection.SelectedItem = dataGridView1.Rows[e.RowIndex].Cells["Direction"].Value.ToString();
                        ddlElement.SelectedItem = dataGridView1.Rows[e.RowIndex].Cells["ToElementType"].Value.ToString();
                        ddlColumnValueAttribute.SelectedItem = dataGridView1.Rows[e.RowIndex].Cells["ColumnValueAttribute"].Value.ToString();
                        txtConStereo.Text = dataGridView1.Rows[e.RowIndex].Cells["connectorStereotype"].Value.ToString();
                        txtToEleStereo.Text = dataGridView1.Rows[e.RowIndex].Cells["ToElementStereotype"].Value.ToString();
                        txtDelimiter.Text = dataGridView1.Rows[e.RowIndex].Cells["ConnectorDelimiter"].Value.ToString();
                        // With CreateNew false, a later save updates this row instead of adding a
                        // new one.
                        CreateNew = false;
                    }
                    catch (Exception ex)
                    {
                        ErrorLogs.LogException(ex);
                    }
                }
            }
            // Filling the fields above raised their change handlers, which set drpdwnChangesMade
            // and enabled save. Both are reset here so a freshly loaded row does not count as
            // edited.
            drpdwnChangesMade = false;
            btnSaveCon.Enabled = false;

            // An empty grid leaves nothing to edit or delete, so create mode is forced.
            if (dataGridView1.Rows.Count == 0)
            {

                CreateNew = true;
                btnDelete.Enabled = false;
            }
            else
            {

                btnDelete.Enabled = true;
            }

        }

        /// <summary>
        /// These text and selection handlers all pass through Handlechanges, so any change to these
        /// fields marks an edit as pending.
        /// </summary>
        private void txtColumnName_TextChanged(object sender, EventArgs e)
        {
            Handlechanges();

        }

        private void txtDelimiter_TextChanged(object sender, EventArgs e)
        {
            Handlechanges();
        }

        private void txtToEleStereo_TextChanged(object sender, EventArgs e)
        {
            Handlechanges();
        }

        private void ddlColumnValueAttribute_SelectedIndexChanged(object sender, EventArgs e)
        {
            Handlechanges();
        }

        private void ddlDirection_SelectedIndexChanged(object sender, EventArgs e)
        {
            Handlechanges();
        }

        private void txtConStereo_TextChanged(object sender, EventArgs e)
        {
            Handlechanges();
        }

        private void ddlConnectorType_SelectedIndexChanged(object sender, EventArgs e)
        {
            Handlechanges();
        }

        /// <summary>
        /// Marks the connector fields as edited. It enables save, which the other handlers read as
        /// edits pending, and disables delete until the edit is saved or dropped. It also runs for
        /// assignments made by code, so the code that loads or clears fields resets these states
        /// afterwards.
        /// </summary>
        private void Handlechanges()
        {
            drpdwnChangesMade = true;
            btnSaveCon.Enabled = true;
            btnDelete.Enabled = false;
        }

        /// <summary>
        /// ExportEAtoExcelFormCompenentsChanges is cleared only when loading is false, so settings
        /// applied during loading leave it alone. Session.LogFile follows the box in both cases.
        /// </summary>
        private void chkLogFile_CheckedChanged(object sender, EventArgs e)
        {
            if (!loading)
                ExportEAtoExcelFormCompenentsChanges = false;
            Session.LogFile = chkLogFile.Checked;
        }

        /// <summary>
        /// Gets a sheet list from addSheets and offers the same list in each sheet combo box filled
        /// here. When the list is empty, all of the boxes keep their current contents.
        /// </summary>
        private void UsCsAddSht_Click(object sender, EventArgs e)
        {
            try
            {
                List<string> listdata = new List<string>();
                listdata = addSheets();

                if (listdata.Count == 0)
                    return;
                UsCsShtCmbBox.DataSource = null;
                UsCsShtCmbBox.DataSource = listdata;

                // Each box gets its own BindingContext so it does not share one current position
                // over the shared list. Without it, choosing a sheet in one box would select the
                // same sheet in every box bound to that list.
                ddlAttributeSelectedSheet.BindingContext = new BindingContext();
                ddlAttributeSelectedSheet.DataSource = null;
                ddlAttributeSelectedSheet.DataSource = listdata;

                ddlSheetName.BindingContext = new BindingContext();
                ddlSheetName.DataSource = null;
                ddlSheetName.DataSource = listdata;


                ddlOperationSelectedSheet.BindingContext = new BindingContext();
                ddlOperationSelectedSheet.DataSource = null;
                ddlOperationSelectedSheet.DataSource = listdata;

                ddltestCaseSelectedSheet.BindingContext = new BindingContext();
                ddltestCaseSelectedSheet.DataSource = null;
                ddltestCaseSelectedSheet.DataSource = listdata;

                ddlGlossarySelectedSheet.BindingContext = new BindingContext();
                ddlGlossarySelectedSheet.DataSource = null;
                ddlGlossarySelectedSheet.DataSource = listdata;

                if (UsCsShtCmbBox.Items.Count > 0)
                    UsCsShtCmbBox.Enabled = true;
                else
                    UsCsShtCmbBox.Enabled = false;
            }
            catch (Exception Ex)
            {
                ErrorLogs.LogException(Ex);
            }
        }

        /// <summary>
        /// Rejects a use-case sheet that is already chosen for another purpose, but only while
        /// IncldUsCsChkBox is checked. Each box with no selection is read as an empty string, and
        /// an empty use-case choice is never checked.
        /// </summary>
        private void UsCsShtCmbBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (!loading)
                    ExportEAtoExcelFormCompenentsChanges = false;
                string AtrSheet = ddlAttributeSelectedSheet.SelectedItem != null ? ddlAttributeSelectedSheet.SelectedItem.ToString() : "";
                string OprSheet = ddlOperationSelectedSheet.SelectedItem != null ? ddlOperationSelectedSheet.SelectedItem.ToString() : "";
                string glsSheet = ddlGlossarySelectedSheet.SelectedItem != null ? ddlGlossarySelectedSheet.SelectedItem.ToString() : "";
                string mainSheet = ddlSheetName.SelectedItem != null ? ddlSheetName.SelectedItem.ToString() : "";
                string tstSheet = ddltestCaseSelectedSheet.SelectedItem != null ? ddltestCaseSelectedSheet.SelectedItem.ToString() : "";
                string txtUsCsSheet = UsCsShtCmbBox.SelectedItem != null ? UsCsShtCmbBox.SelectedItem.ToString() : "";
                string connSheet = ddlConnectorPropertiesSelectedSheet.SelectedItem != null ? ddlConnectorPropertiesSelectedSheet.SelectedItem.ToString() : "";

                // The comparisons run in a fixed order and the first match decides the message.
                // For example, a sheet chosen for both attributes and operations shows the
                // attribute message. After a match, the use-case choice is reset and the handler
                // returns.
                if (txtUsCsSheet != "" && IncldUsCsChkBox.Checked)
                {
                    if (txtUsCsSheet == AtrSheet)
                    {
                        MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_WORKSHEET_MAPPED_FOR_ATTRIBUTE"), Session.ProductName);
                        UsCsShtCmbBox.SelectedItem = "";
                        return;
                    }
                    else if (txtUsCsSheet == OprSheet)
                    {
                        MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_WORKSHEET_MAPPED_FOR_OPERATION"), Session.ProductName);
                        UsCsShtCmbBox.SelectedItem = "";
                        return;
                    }
                    else if (txtUsCsSheet == glsSheet)
                    {
                        MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_WORKSHEET_MAPPED_FOR_GLOSSARY"), Session.ProductName);
                        UsCsShtCmbBox.SelectedItem = "";
                        return;
                    }
                    else if (txtUsCsSheet == tstSheet)
                    {
                        MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_WORKSHEET_MAPPED_FOR_TESTSCRIPT"), Session.ProductName);
                        UsCsShtCmbBox.SelectedItem = "";
                        return;
                    }
                    else if (txtUsCsSheet == mainSheet)
                    {
                        MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_WORKSHEET_MAPPED_FOR_MAINSHEET"), Session.ProductName);
                        UsCsShtCmbBox.SelectedItem = "";
                        return;
                    }
                    else if (txtUsCsSheet == connSheet)
                    {
                        MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_WORKSHEET_MAPPED_FOR_ConnSheet"), Session.ProductName);
                        UsCsShtCmbBox.SelectedItem = "";
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        /// <summary>
        /// Keeps the check marks of a two-level tree in step. Checking a parent checks all its
        /// children, and checking a child checks its parent. Unchecking a parent unchecks its
        /// children, while unchecking a child unchecks the parent only when no sibling is still
        /// checked. A node without children is handled as a child, so its Parent is used.
        /// </summary>
        private void ConstraintTree_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (!loading)
                ExportEAtoExcelFormCompenentsChanges = false;
            if (e.Node.Checked == true)
            {
                if (e.Node.Nodes.Count > 0)
                {
                    foreach (TreeNode node in e.Node.Nodes)
                    {
                        // The handler is detached around each change made here, so those changes
                        // do not re-enter it and spread further. For example, checking one child
                        // checks only its parent, not the parent's other children.
                        ConstraintTree.AfterCheck -= new TreeViewEventHandler(ConstraintTree_AfterCheck);
                        node.Checked = true;
                        ConstraintTree.AfterCheck += new TreeViewEventHandler(ConstraintTree_AfterCheck);
                    }
                }
                else
                {
                    TreeNode ParentNode = new TreeNode();
                    ParentNode = e.Node.Parent;
                    ConstraintTree.AfterCheck -= new TreeViewEventHandler(ConstraintTree_AfterCheck);
                    ParentNode.Checked = true;
                    ConstraintTree.AfterCheck += new TreeViewEventHandler(ConstraintTree_AfterCheck);
                }
            }
            if (e.Node.Checked == false)
            {
                if (e.Node.Nodes.Count > 0)
                {
                    foreach (TreeNode node in e.Node.Nodes)
                    {
                        ConstraintTree.AfterCheck -= new TreeViewEventHandler(ConstraintTree_AfterCheck);
                        node.Checked = false;
                        ConstraintTree.AfterCheck += new TreeViewEventHandler(ConstraintTree_AfterCheck);
                    }
                }
                else
                {
                    TreeNode ParentNode = new TreeNode();
                    ParentNode = e.Node.Parent;
                    Boolean FlagToCheck = false;
                    // Example: with children A and B both checked, unchecking A leaves the parent
                    // checked because B is still checked; unchecking B afterwards unchecks the
                    // parent.
                    foreach (TreeNode node in ParentNode.Nodes)
                    {
                        if (node.Checked)
                        {
                            FlagToCheck = true;
                            break;
                        }
                    }
                    if (FlagToCheck)
                    {
                        ConstraintTree.AfterCheck -= new TreeViewEventHandler(ConstraintTree_AfterCheck);
                        ParentNode.Checked = true;
                        ConstraintTree.AfterCheck += new TreeViewEventHandler(ConstraintTree_AfterCheck);
                    }
                    else
                    {
                        ConstraintTree.AfterCheck -= new TreeViewEventHandler(ConstraintTree_AfterCheck);
                        ParentNode.Checked = false;
                        ConstraintTree.AfterCheck += new TreeViewEventHandler(ConstraintTree_AfterCheck);
                    }
                }
            }
          // Called after every check change that reaches this handler, passing the tree and its
          // check-all box.
          ScenarioConstraintTreeCheck(ConstraintTree, CheckAllConstraint);
        }

        /// <summary>
        /// Applies to the scenario tree the same check rules as ConstraintTree_AfterCheck, and logs
        /// any exception instead of letting it leave the event.
        /// </summary>
        private void ScenarioTree_AfterCheck(object sender, TreeViewEventArgs e)
        {
            try
            {
                if (!loading)
                    ExportEAtoExcelFormCompenentsChanges = false;
                if (e.Node.Checked == true)
                {
                    if (e.Node.Nodes.Count > 0)
                    {
                        foreach (TreeNode node in e.Node.Nodes)
                        {
                            ScenarioTree.AfterCheck -= new TreeViewEventHandler(ScenarioTree_AfterCheck);
                            node.Checked = true;
                            ScenarioTree.AfterCheck += new TreeViewEventHandler(ScenarioTree_AfterCheck);
                        }
                    }
                    else
                    {
                        TreeNode ParentNode = new TreeNode();
                        ParentNode = e.Node.Parent;
                        ScenarioTree.AfterCheck -= new TreeViewEventHandler(ScenarioTree_AfterCheck);
                        ParentNode.Checked = true;
                        ScenarioTree.AfterCheck += new TreeViewEventHandler(ScenarioTree_AfterCheck);
                    }
                }
                if (e.Node.Checked == false)
                {
                    if (e.Node.Nodes.Count > 0)
                    {
                        foreach (TreeNode node in e.Node.Nodes)
                        {
                            ScenarioTree.AfterCheck -= new TreeViewEventHandler(ScenarioTree_AfterCheck);
                            node.Checked = false;
                            ScenarioTree.AfterCheck += new TreeViewEventHandler(ScenarioTree_AfterCheck);
                        }
                    }
                    else
                    {
                        TreeNode ParentNode = new TreeNode();
                        ParentNode = e.Node.Parent;
                        Boolean FlagToCheck = false;
                        foreach (TreeNode node in ParentNode.Nodes)
                        {
                            if (node.Checked)
                            {
                                FlagToCheck = true;
                                break;
                            }
                        }
                        if (FlagToCheck)
                        {
                            ScenarioTree.AfterCheck -= new TreeViewEventHandler(ScenarioTree_AfterCheck);
                            ParentNode.Checked = true;
                            ScenarioTree.AfterCheck += new TreeViewEventHandler(ScenarioTree_AfterCheck);
                        }
                        else
                        {
                            ScenarioTree.AfterCheck -= new TreeViewEventHandler(ScenarioTree_AfterCheck);
                            ParentNode.Checked = false;
                            ScenarioTree.AfterCheck += new TreeViewEventHandler(ScenarioTree_AfterCheck);
                        }
                    }
                }
                 ScenarioConstraintTreeCheck(ScenarioTree, CheckAllScenerio);
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }

        }

        /// <summary>
        /// Moves the selected child up one place under its parent by removing it and inserting it
        /// again with the same name, text and check state. The node is found by its text, so
        /// duplicate texts would move the first match. The first child cannot move higher and
        /// stays in place.
        /// </summary>
        public void UpdateTreenode(TreeView CommontreeNode)
        {
            CommontreeNode.BeginUpdate();

            string SelectedText = CommontreeNode.SelectedNode.Text;
            // The parent's index is kept so the moved node can be selected again at the end. The
            // selected node must therefore be a child; the calling buttons skip the top-level
            // titles by their text.
            int parindex = CommontreeNode.SelectedNode.Parent.Index;
            int index = 0;
            foreach (TreeNode node in CommontreeNode.Nodes)
            {
                foreach (TreeNode childnode in node.Nodes)
                {

                    if (childnode.Text == SelectedText)
                    {
                        index = childnode.Index;
                        String nodeName = childnode.Name;
                        bool CheckNode = childnode.Checked;
                        node.Nodes.RemoveAt(index);
                        // Example: a child at index 2 is removed and inserted at 1, while a child
                        // at index 0 is inserted again at 0. Insert sets both the Name and the
                        // Text, and the saved check state is applied again because the new node
                        // starts unchecked.
                        node.Nodes.Insert(Math.Max(--index, 0), nodeName, SelectedText).Checked = CheckNode;
                        CommontreeNode.EndUpdate();
                        CommontreeNode.Refresh();
                        break;
                    }
                }
            }
            // Moving the first child leaves index at -1 after the decrement, so it is raised to 0
            // before the node is selected again.
            if (index <=0)
                index = 0;
            CommontreeNode.SelectedNode = CommontreeNode.Nodes[parindex].Nodes[index];
            CommontreeNode.Focus();
        }

        /// <summary>
        /// Moves the selected scenario step up. Nodes with the texts of the three top-level titles
        /// are skipped because UpdateTreenode needs a parent node.
        /// </summary>
        private void btnUP_scnro(object sender, EventArgs e)
        {
            if (ScenarioTree.SelectedNode != null)
            {

                if (ScenarioTree.SelectedNode.Text != "Basic Path" && ScenarioTree.SelectedNode.Text != "Alternate" && ScenarioTree.SelectedNode.Text != "Exception")
                {
                    UpdateTreenode(ScenarioTree);
                }
            }
        }

        /// <summary>
        /// Moves the selected constraint up. The Pre-condition and Post-condition titles are
        /// skipped because UpdateTreenode needs a parent node.
        /// </summary>
        private void btnUpCnstrnt_Click(object sender, EventArgs e)
        {
            if (ConstraintTree.SelectedNode != null)
            {
                if (ConstraintTree.SelectedNode.Text != "Pre-condition" && ConstraintTree.SelectedNode.Text != "Post-condition")
                {
                    UpdateTreenode(ConstraintTree);
                }
            }
        }

        /// <summary>
        /// Moves the selected scenario step down, skipping the top-level titles for the same reason
        /// as the up button.
        /// </summary>
        private void btnDwnScnro_Click(object sender, EventArgs e)
        {
            if (ScenarioTree.SelectedNode != null)
            {
                if (ScenarioTree.SelectedNode.Text != "Basic Path" && ScenarioTree.SelectedNode.Text != "Alternate" && ScenarioTree.SelectedNode.Text != "Exception")
                {
                    UpdatedowntreeNode(ScenarioTree);
                }
            }
        }

        /// <summary>
        /// Moves the selected constraint down, skipping the two top-level titles.
        /// </summary>
        private void btnDwnCnstrnt_Click(object sender, EventArgs e)
        {
            if (ConstraintTree.SelectedNode != null)
            {
                if (ConstraintTree.SelectedNode.Text != "Pre-condition" && ConstraintTree.SelectedNode.Text != "Post-condition")
                {

                    UpdatedowntreeNode( ConstraintTree);
                }
            }
        }

        /// <summary>
        /// Moves the selected child down one place under its parent. It is the counterpart of
        /// UpdateTreenode: it finds the node by its text in the same way and inserts it again with
        /// the same name, text and check state.
        /// </summary>
        public void UpdatedowntreeNode(TreeView CommonDwnNode)
        {
            CommonDwnNode.BeginUpdate();

            string SelectedText = CommonDwnNode.SelectedNode.Text;
            int parindex = CommonDwnNode.SelectedNode.Parent.Index;
            int index = 0;
            foreach (TreeNode node in CommonDwnNode.Nodes)
            {
                foreach (TreeNode childnode in node.Nodes)
                {

                    if (childnode.Text == SelectedText)
                    {
                        index = childnode.Index;
                        String nodeName = childnode.Name;
                        bool CheckNode = childnode.Checked;
                        node.Nodes.RemoveAt(index);
                        // The removal shortens the list by one. With children A, B, C, moving B
                        // from index 1 leaves A, C, and B goes in at Min(2, 2) = 2, giving A, C,
                        // B. Moving C from index 2 leaves A, B, and C goes in at Min(3, 2) = 2, so
                        // it stays last while index becomes 3.
                        node.Nodes.Insert(Math.Min(++index, node.Nodes.Count), nodeName, SelectedText).Checked = CheckNode;
                        CommonDwnNode.EndUpdate();
                        CommonDwnNode.Refresh();
                        break;
                    }
                }
            }
            // Caps the index at the parent's last child for reselection, since the last child
            // stays in place when moved down.
            if (index >= CommonDwnNode.Nodes[parindex].Nodes.Count)
                index = CommonDwnNode.Nodes[parindex].Nodes.Count - 1;
            CommonDwnNode.SelectedNode = CommonDwnNode.Nodes[parindex].Nodes[index];
            CommonDwnNode.Focus();
        }
        /// <summary>
        /// Appends to both lists without clearing them. The Name of every checked node, top-level
        /// or child, goes into ScnroLst, and the Text of each checked child goes into ScnroLstPrpty
        /// once. Only two levels are read, in tree order, so moving nodes up or down changes the
        /// order of the lists.
        /// </summary>
        public void Addchecknodes(TreeView Commontree, List<string> ScnroLst, List<string> ScnroLstPrpty)
        {
            foreach (TreeNode node in Commontree.Nodes)
            {
                if (node.Checked)
                    ScnroLst.Add(node.Name);
                if (node.Nodes.Count > 0)
                {
                    foreach (TreeNode Childnode in node.Nodes)
                        if (Childnode.Checked)
                        {
                            ScnroLst.Add(Childnode.Name);
                            if (!ScnroLstPrpty.Contains(Childnode.Text))
                                ScnroLstPrpty.Add(Childnode.Text);
                        }
                }
            }
        }

        /// <summary>
        /// Rebuilds ScnroCnstrtLst and ScnroCnstrtLstPrpty from the checked nodes, scenario nodes
        /// first and then constraint nodes. New lists are created rather than cleared, so a list
        /// taken earlier keeps its old contents.
        /// </summary>
        public void UsCsTreeViewToList()
        {

            ScnroCnstrtLst = new List<string>();
            ScnroCnstrtLstPrpty = new List<string>();

            Addchecknodes(ScenarioTree, ScnroCnstrtLst, ScnroCnstrtLstPrpty);
            Addchecknodes(ConstraintTree, ScnroCnstrtLst, ScnroCnstrtLstPrpty);

        }

        /// <summary>
        /// Maps F1, F2, F3 and F5 to button clicks, and F4 and other keys do nothing. PerformClick
        /// raises no click while the button is disabled.
        /// </summary>
        private void ExportEAtoExcelFormNew_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F1)
                btnAddTemplate.PerformClick();
            else if (e.KeyCode == Keys.F2)
                btnSaveAs.PerformClick();
            else if (e.KeyCode == Keys.F3)
                buttonBrowse.PerformClick();
            else if (e.KeyCode == Keys.F5)
                btnAddNewWorkBook.PerformClick();
        }

        /// <summary>
        /// Sets every child node to NodeCheck; top-level nodes are not set directly. For the
        /// scenario and constraint trees, each assignment raises AfterCheck, so the handlers above
        /// update the parents and run ScenarioConstraintTreeCheck once per child. BeginUpdate holds
        /// back redrawing until all children are set.
        /// </summary>
        private void NodeCheckChange(TreeView RulesTree, bool NodeCheck)
        {
            try
            {
                RulesTree.BeginUpdate();
                foreach (TreeNode node in RulesTree.Nodes)
                {
                    foreach (TreeNode childNode in node.Nodes)
                        childNode.Checked = NodeCheck;
                }
                RulesTree.EndUpdate();
                RulesTree.Refresh();
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }
        /// <summary>
        /// Gives every scenario child the check-all box's new state, and the parents follow through
        /// ScenarioTree_AfterCheck.
        /// </summary>
        private void CheckAllScenerio_Click(object sender, EventArgs e)
        {
            try
            {
                if (CheckAllScenerio.Checked)
                {
                    NodeCheckChange(ScenarioTree, true);
                }
                else
                {
                    NodeCheckChange(ScenarioTree, false);
                }
            }
            catch (Exception ex)
            {

                ErrorLogs.LogException(ex);
            }
        }

        /// <summary>
        /// Gives every constraint child the check-all box's new state, and the parents follow
        /// through ConstraintTree_AfterCheck.
        /// </summary>
        private void CheckAllConstraint_Click(object sender, EventArgs e)
        {
            try
            {

                if (CheckAllConstraint.Checked)
                {
                    NodeCheckChange(ConstraintTree, true);
                }
                else
                {
                    NodeCheckChange(ConstraintTree, false);
                }
            }
            catch (Exception ex)
            {

                ErrorLogs.LogException(ex);
            }
        }

        /// <summary>
        /// The connector-property sheet box and its add-sheet button are usable only while the box
        /// is checked. Unchecking it also resets the sheet choice.
        /// </summary>
        private void IncludeConnectorPropertiesChkBox_CheckedChanged_1(object sender, EventArgs e)
        {
            if (!loading)
                ExportEAtoExcelFormCompenentsChanges = false;
            if (!IncludeConnectorPropertiesChkBox.Checked)
            {
                ddlConnectorPropertiesSelectedSheet.Enabled = false;
                btnConnectorPropertiesAddSheet.Enabled = false;
                ddlConnectorPropertiesSelectedSheet.SelectedItem = "";
            }
            else
            {
                ddlConnectorPropertiesSelectedSheet.Enabled = true;
                btnConnectorPropertiesAddSheet.Enabled = true;
            }
        }
    }
}
