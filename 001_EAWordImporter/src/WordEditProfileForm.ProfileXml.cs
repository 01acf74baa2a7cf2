/*
 * Builds the profile string from the wizard's fields and three DataTables, and handles the grid,
 * dialog, review-panel and help events of the profile-creation form. GetProfileXml reads
 * dtDocumentStyles, dtDocumentProperties and dtTableHeaderProperties, checks each chosen property
 * against the shared Session.EAElementProperties table, and passes the resulting lists to
 * EAWIProfile.Create. The grid handlers keep those same tables current. Dirty-state handlers
 * commit each edit at once so CellValueChanged fires immediately, and GridCellChanged turns
 * special combo choices into new rows of Session.EAElementProperties or into the value EMPTY.
 * Closing the form deletes the temporary Word directory and clears Session.isProfileCreation.
 * SetBlockPosition drives a three-section review panel that binds one review table at a time to
 * dataGridView1.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace EAWordImporter
{
    public partial class WordEditProfileForm : Form
    {
        #region Private Methods

        /// <summary>
        /// Function for get the profile XML string
        /// </summary>
        private string GetProfileXml()
        {
            // The name loses only leading and trailing space characters, not tabs or other
            // whitespace. type, version, appVersion and profileType are fixed constants for every
            // profile this method writes.
            EAWIProfile profile = new EAWIProfile()
            {
                name = ProfileNameTextBox.Text.TrimStart(' ').TrimEnd(' '),
                description = ProfileDescTextBox.Text,
                type = "2",
                version = "1.0",
                appVersion = "1.0",
                profileType = "Word"
            };

            // Document-level settings come from form fields. hasConnectors falls back to the
            // string "False" when profileHavingConnectors was never set, and the flags are stored
            // as their ToString text.
            EAWIProfile.Document document = new EAWIProfile.Document()
            {
                sampleDocumentPath = FileName,
                hasConnectors = (profileHavingConnectors != null) ? profileHavingConnectors : "False",
                hasElementProperties = HasElementProperty.ToString(),
                elementPropertiesContainedIn = EPContainedIn,
                propertyDelimiter = PropertyDelimiter,
                elementPropertiesTableType = EPTableStructId,
                hasElementDefinitionsTable = HasElementDefinitionTable.ToString(),
                elementDefinitionsTableType = EDTableStructId
            };

            // One Style is added per row of dtDocumentStyles, in table order. Every cell is read
            // through ToString, so a DBNull cell becomes an empty string rather than null.
            List<EAWIProfile.Document.Style> styles = new List<EAWIProfile.Document.Style>();

            for (var i = 0; i < this.dtDocumentStyles.Rows.Count; i++)
            {
                styles.Add(new EAWIProfile.Document.Style()
                {
                    name = this.dtDocumentStyles.Rows[i]["DocumentStyleId"].ToString(),
                    elementType = this.dtDocumentStyles.Rows[i]["EAElementType"].ToString(),
                    parent = this.dtDocumentStyles.Rows[i]["DocumentStyleParentId"].ToString(),
                    styleName = this.dtDocumentStyles.Rows[i]["DocumentStyleName"].ToString()
                });
            }

            List<EAWIProfile.Document.Property> properties = new List<EAWIProfile.Document.Property>();

            // Each document property row is checked against the Session.EAElementProperties
            // catalog to decide whether it is written as a tagged value, and then gets its
            // connector fields.
            for (var i = 0; i < this.dtDocumentProperties.Rows.Count; i++)
            {
                string eaElementProperty = this.dtDocumentProperties.Rows[i]["EAElementProperty"].ToString();
                bool isPropertyFromOthers = false;
                bool isTaggedValue = false;

                // Single quotes are doubled so the id can sit inside the quoted literal of the
                // DataTable.Select filter. For example, an id it's becomes it''s in the filter.
                DataRow[] rows = Session.EAElementProperties.Select("PropertyId='" + eaElementProperty.Replace("'", "''") + "'");
                if (rows.Length != 0)
                {
                    // The id is taken back from the catalog row, so with the DataTable default of
                    // case-insensitive Select it comes out in the catalog's casing. rows[0] is
                    // used when several catalog rows share the id, which can happen because
                    // GridCellChanged inserts rows.
                    eaElementProperty = rows[0]["PropertyId"].ToString();
                    isTaggedValue = Convert.ToBoolean(rows[0]["IsTaggedValue"]);
                    isPropertyFromOthers = Convert.ToBoolean(rows[0]["IsPropertyFromOthers"]);
                }
                else 
                {
                    // A non-empty id with no catalog entry is written with both flags set to true,
                    // so an unknown name is carried as a tagged value. An empty id keeps both
                    // flags false.
                    if (!string.IsNullOrEmpty(eaElementProperty))
                    {
                        isTaggedValue = true;
                        isPropertyFromOthers = true;
                    }
                }

                // Connector fields start empty and the delimiter starts as a comma. Every
                // non-connector property is written with these values, and so is every connector
                // that is not fully configured.
                string _connectorDirection = "";
                string _connectorType = ""; 
                string _TargetColRowType = ""; 
                string _connectorIndex = ""; 
                string _connectorStereotype = ""; 
                string _patternString = ""; 
                string _connectorDelimiter=",";  

                // Connector details are copied only when the property is Connector and its
                // direction, type and target column type are all non-empty. If any of the three is
                // blank, every connector field keeps its default, even a stereotype, index, tag
                // value or delimiter that was filled in.
                if (eaElementProperty == "Connector" && dtDocumentProperties.Rows[i]["connectorDirection"].ToString() != "" && dtDocumentProperties.Rows[i]["connectorType"].ToString() != "" && dtDocumentProperties.Rows[i]["TargetColumnType"].ToString() != "")
                {
                    _connectorDirection = dtDocumentProperties.Rows[i]["connectorDirection"].ToString();
                    _connectorType = dtDocumentProperties.Rows[i]["connectorType"].ToString();
                    _TargetColRowType = dtDocumentProperties.Rows[i]["TargetColumnType"].ToString();
                    _connectorStereotype = dtDocumentProperties.Rows[i]["connectorStereotype"].ToString();
                    _connectorIndex = dtDocumentProperties.Rows[i]["connectorIndex"].ToString();
                    _patternString = dtDocumentProperties.Rows[i]["connectorTagvalue"].ToString();
                    // Once the gate is passed, the delimiter is taken exactly as stored, so an
                    // empty cell gives an empty delimiter instead of the comma default.
                    _connectorDelimiter = dtDocumentProperties.Rows[i]["connectorDelimiter"].ToString();
                }

                // One Property per row, in table order, named by DocumentPropertyName. The
                // connector values passed here are the defaults unless the gate above copied them.
                properties.Add(new EAWIProfile.Document.Property()
                {
                    name = dtDocumentProperties.Rows[i]["DocumentPropertyName"].ToString(),
                    elementProperty = eaElementProperty,
                    isTaggedValue = isTaggedValue,
                    connectorDirection = (_connectorDirection != null) ? _connectorDirection : "",
                    connectorType = (_connectorType != null) ? _connectorType : "",
                    TargetColumnType = (_TargetColRowType != null) ? _TargetColRowType : "",
                    connectorStereotype = (_connectorStereotype != null) ? _connectorStereotype : "",
                    connectorIndex = (_connectorIndex != null) ? _connectorIndex : "",
                    connectorTagValue = (_patternString != null) ? _patternString : "",
                    connectorDelimiter = (_connectorDelimiter != null) ? _connectorDelimiter : ",",


                });
                
            }

            List<EAWIProfile.Document.TableProperty> tableProperties = new List<EAWIProfile.Document.TableProperty>();

            // Table header rows follow the same catalog lookup and connector gate as document
            // properties. Each entry also records its TableStyleId, element type, stereotype and
            // isPropertyFromOthers, so rows belonging to one table can be regrouped later.
            for (var i = 0; i < this.dtTableHeaderProperties.Rows.Count; i++)
            {
                string eaElementProperty = this.dtTableHeaderProperties.Rows[i]["EAElementProperty"].ToString();
                bool isPropertyFromOthers = false;
                bool isTaggedValue = false;

                DataRow[] rows = Session.EAElementProperties.Select("PropertyId='" + eaElementProperty.Replace("'", "''") + "'");
                if (rows.Length != 0)
                {
                    eaElementProperty = rows[0]["PropertyId"].ToString();
                    isTaggedValue = Convert.ToBoolean(rows[0]["IsTaggedValue"]);
                    isPropertyFromOthers = Convert.ToBoolean(rows[0]["IsPropertyFromOthers"]);
                }
                else 
                {
                    if (!string.IsNullOrEmpty(eaElementProperty))
                    {
                        isTaggedValue = true;
                        isPropertyFromOthers = true;
                    }
                }

                string _connectorDirection = "";
                string _connectorType = "";
                string _TargetColRowType = "";
                string _connectorIndex = "";
                string _connectorStereotype = "";
                string _patternString = "";
                string _connectorDelimiter = ",";

                if (eaElementProperty == "Connector" &&  dtTableHeaderProperties.Rows[i]["connectorDirection"].ToString() !="" && dtTableHeaderProperties.Rows[i]["connectorType"].ToString() != "" && dtTableHeaderProperties.Rows[i]["TargetColumnType"].ToString() != "")
                {
                    _connectorDirection = dtTableHeaderProperties.Rows[i]["connectorDirection"].ToString();
                    _connectorType = dtTableHeaderProperties.Rows[i]["connectorType"].ToString();
                    _TargetColRowType = dtTableHeaderProperties.Rows[i]["TargetColumnType"].ToString();
                    _connectorStereotype = dtTableHeaderProperties.Rows[i]["connectorStereotype"].ToString();
                    _connectorIndex = dtTableHeaderProperties.Rows[i]["connectorIndex"].ToString();
                    _patternString = dtTableHeaderProperties.Rows[i]["connectorTagValue"].ToString();
                    _connectorDelimiter = dtTableHeaderProperties.Rows[i]["connectorDelimiter"].ToString();
                }

                tableProperties.Add(new EAWIProfile.Document.TableProperty()
                {
                    name = dtTableHeaderProperties.Rows[i]["DocumentPropertyName"].ToString(),
                    TableStyleId = dtTableHeaderProperties.Rows[i]["TableStyleId"].ToString(),
                    elementType = dtTableHeaderProperties.Rows[i]["EAElementType"].ToString(),
                    elementProperty = eaElementProperty,
                    isTaggedValue = isTaggedValue,
                    isPropertyFromOthers = isPropertyFromOthers,
                    connectorDirection = (_connectorDirection != null) ? _connectorDirection : "",
                    connectorType = (_connectorType != null) ? _connectorType : "",
                    TargetColumnType = (_TargetColRowType != null) ? _TargetColRowType : "",
                    connectorStereotype = (_connectorStereotype != null) ? _connectorStereotype : "",
                    connectorIndex = (_connectorIndex != null) ? _connectorIndex : "",
                    stereoType = (dtTableHeaderProperties.Rows[i]["EAElementStereotype"].ToString()!=null) ? dtTableHeaderProperties.Rows[i]["EAElementStereotype"].ToString() : "",
                    connectorTagValue = (_patternString != null) ? _patternString : "",
                    connectorDelimiter = (_connectorDelimiter != null) ? _connectorDelimiter : ","

                });

            }

            // Create receives the header data and all four lists in one call and produces the
            // returned string. Nothing is written to disk or to the session by this method itself.
            return profile.Create(document, styles, properties, tableProperties);
        }

        #endregion

        #region Events

        /// <summary>
        /// When ProcessComplete is false, the user is asked to confirm, and answering No sets
        /// e.Cancel so the form stays open. Both accepted paths delete the temporary Word
        /// directory, clear Session.isProfileCreation and set DialogResult to OK, so the caller
        /// sees OK even when the wizard was abandoned.
        /// </summary>
        private void CreateProfileForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (ProcessComplete == false)
            {
                // The prompt and caption text are looked up by key through LanguageUtilities, so
                // the dialog follows the current language.
                DialogResult result = MessageBox.Show(LanguageUtilities.GetStringValue("CONFIRM_CLOSE_PROFILE"), LanguageUtilities.GetStringValue("CONFIRM_ACTION"), MessageBoxButtons.YesNo);
                if (result == DialogResult.Yes)
                {
                    EAWI.WordDeleteTmpDir();
                    Session.isProfileCreation = false;
                    this.DialogResult = DialogResult.OK;
                }
                else
                {
                    e.Cancel = true;
                }
            }
            else
            {
                EAWI.WordDeleteTmpDir();
                Session.isProfileCreation = false;
                this.DialogResult = DialogResult.OK;
            }

        }

        private void buttonConfigureDocCon_Click(object sender, EventArgs e)
        {
            // The dialog receives the DataTable reference behind the document properties grid, not
            // a copy, so it works directly on the rows that GetProfileXml reads. The using block
            // disposes the modal form once it closes.
            using (ConfigureConnectorsForm frmConnectors = new ConfigureConnectorsForm(dtDocumentProperties))
                frmConnectors.ShowDialog(this);
        }

        private void buttonConfigureCon_Click(object sender, EventArgs e)
        {
            // Same as the document connector button, but bound to the table header properties
            // table.
            using (ConfigureConnectorsForm frmConnectors = new ConfigureConnectorsForm(dtTableHeaderProperties))
                frmConnectors.ShowDialog(this);
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void propertiesGridView_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            try
            {
                // When the property column's combo starts editing, it is switched to owner draw so
                // comboBox_DrawGridComboBoxItem paints group header entries differently from
                // selectable ones. If e.Control is not a ComboBox, the resulting exception is
                // logged and swallowed.
                if (propertiesGridView.Columns[propertiesGridView.CurrentCell.ColumnIndex].Name == "EAElementProperty")
                {
                    ComboBox combo = e.Control as ComboBox;
                    combo.DrawMode = DrawMode.OwnerDrawFixed;
                    combo.DrawItem += new DrawItemEventHandler(this.comboBox_DrawGridComboBoxItem);
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        private void tableHeadersGridView_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            try
            {
                // In the table header grid, both the element property and the element type combos
                // get the header painting.
                if (tableHeadersGridView.Columns[tableHeadersGridView.CurrentCell.ColumnIndex].Name == "EAElementProperty" || tableHeadersGridView.Columns[tableHeadersGridView.CurrentCell.ColumnIndex].Name == "EAElementType")
                {
                    ComboBox combo = e.Control as ComboBox;
                    combo.DrawMode = DrawMode.OwnerDrawFixed;
                    combo.DrawItem += new DrawItemEventHandler(this.comboBox_DrawGridComboBoxItem);
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        private void comboBox_DrawGridComboBoxItem(object sender, DrawItemEventArgs e)
        {
            // e.Index is -1 when there is no item to draw, and then nothing is painted.
            if (e.Index > -1)
            {
                ComboBox comboBox = sender as ComboBox;
                string itemString = comboBox.GetItemText(comboBox.Items[e.Index]);

                // for internal columns like EA Group Headers

                if ((itemString != "" && Session.sGroupHeaders.Contains("," + itemString + ",")) || (itemString != "" && (itemString == "FREQUENTLY USED" || itemString == "MORE OBJECTTYPES" || (Session.Repository.LibraryVersion >= 1600 && itemString == "COMMON ELEMENTS"))))
                {
                    // Group headers are matched as ",name," inside the comma-separated
                    // Session.sGroupHeaders, so one name cannot match inside another: ",Class,"
                    // does not hit ",ClassDiagram,". Three fixed captions also count as headers,
                    // COMMON ELEMENTS only when the repository LibraryVersion is at least 1600.
                    // Headers get a light gray fill with maroon text and no focus rectangle.
                    e.Graphics.FillRectangle(Brushes.LightGray, e.Bounds);
                    e.Graphics.DrawString(itemString, e.Font, Brushes.Maroon, e.Bounds.X, e.Bounds.Y);
                }
                else
                {
                    // Ordinary items use the system selection background and focus rectangle, with
                    // black text.
                    e.DrawBackground();
                    e.Graphics.DrawString(itemString, e.Font, Brushes.Black, e.Bounds.X, e.Bounds.Y);
                    e.DrawFocusRectangle();
                }
            }
        }

        private void propertiesGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Column 1 is the property column of this grid. RowIndex > -1 skips header-row
            // notifications. GridCellChanged runs first, because it may replace the chosen value
            // before the Connector scan reads the table.
            if (e.ColumnIndex == 1 && e.RowIndex > -1)
            {
                GridCellChanged(propertiesGridView, sender, e);
                if (dtDocumentProperties.Rows.Count > 0)
                {
                    // The end result is that the button is enabled exactly when some row has the
                    // property Connector. The break after the first match stops a later
                    // non-Connector row from disabling it again.
                    foreach (DataRow item in dtDocumentProperties.Rows)
                    {
                        if (item["EAElementProperty"].ToString() == "Connector")
                        {
                            buttonConfigureDocCon.Enabled = true;
                            break;
                        }
                        else
                        {
                            buttonConfigureDocCon.Enabled = false;
                        }
                    }
                }
                else
                    buttonConfigureDocCon.Enabled = false;

                // AcceptChanges marks every row as unchanged, so the row states no longer show
                // which edits came through the grid.
                dtDocumentProperties.AcceptChanges();
            }
        }

        /// <summary>
        /// Interprets special combo entries after a value is committed, and is shared by both
        /// grids. Any value containing OTHERS opens OthersForm, ADD_NEW_TAGGED_VALUE opens
        /// NewTaggedValue, and a value found in Session.sGroupHeaders followed by a comma becomes
        /// EMPTY. Other values are left as selected. sender must be the grid being edited, because
        /// the combo column is taken from its CurrentCell.
        /// </summary>
        public void GridCellChanged(DataGridView oGridView, object sender, DataGridViewCellEventArgs e)
        {

            if (oGridView == null) return;

            try
            {
                // A null cell value makes ToString throw. The catch at the end logs it, and the
                // cell keeps its value.
                string val = oGridView[e.ColumnIndex, e.RowIndex].Value.ToString();

                if (val.Contains("OTHERS"))
                {
                    // The text before the first colon selects the others type. For example, a
                    // value Type:OTHERS passes Type to OthersForm.
                    OthersType = val.Split(':').FirstOrDefault();
                    using (OthersForm frmOthers = new OthersForm(OthersType))
                    {
                        // The generated id fills the last column of any catalog row added below,
                        // with a fresh GUID for each call.
                        string GeneratedID = "PROPERTY_" + Guid.NewGuid().ToString();
                        DialogResult result = frmOthers.ShowDialog();
                        {
                            // The choice is read from curItem whatever the dialog returns. An
                            // empty curItem resets the cell to EMPTY.
                            string strTagValue = frmOthers.curItem;
                            OthersType = frmOthers.selectedItem.ToString();
                            if (!string.IsNullOrEmpty(strTagValue))
                            {
                                object[] rowItem = new object[] { };
                                bool isTaggedValue = false; ;
                                bool isPropertyFromOthers = true;
                                int iIndex = 0;

                                // for tagged values split * after every tagged values
                                string[] tagValues = strTagValue.Split('*');
                                // curItem holds a name and a kind separated by '*'. For example,
                                // Alias*Tag splits into Alias and Tag: the kind Tag makes a tagged
                                // value, and any other kind a built-in property mapped through
                                // ToGetSelectedMorePropertyBackEndName. For names other than New
                                // Tagged Value the '*' part must be present, because tagValues[1]
                                // is read.
                                strTagValue = tagValues[0];


                                if (strTagValue != "New Tagged Value")
                                {
                                    // The new catalog row goes right after the RECENTLY USED
                                    // header row, so it is listed under that heading in the combo.
                                    DataRow[] dr = Session.EAElementProperties.Select("PropertyId='RECENTLY USED'");
                                    iIndex = Session.EAElementProperties.Rows.IndexOf(dr[0]);

                                    if (tagValues[1].ToString() == "Tag")
                                    {
                                        isTaggedValue = true;
                                        isPropertyFromOthers = false;
                                        // The row holds the id, the display name, true, the
                                        // tagged-value flag, the from-others flag and the
                                        // generated id. A tag uses its own name as both id and
                                        // display name and is not marked as from-others.
                                        rowItem = new object[] { strTagValue, strTagValue, true, isTaggedValue, isPropertyFromOthers, GeneratedID };
                                    }
                                    else
                                        rowItem = new object[] { EAWI.ToGetSelectedMorePropertyBackEndName(strTagValue), strTagValue, true, isTaggedValue, isPropertyFromOthers, GeneratedID };


                                    DataRow row = Session.EAElementProperties.NewRow();
                                    row.ItemArray = rowItem;

                                    // The row is inserted only when no from-others row already has
                                    // the same back-end id, so choosing the same built-in entry
                                    // twice adds it once. The check always uses the back-end name,
                                    // even for tags.
                                    DataRow[] checkCondition = Session.EAElementProperties.Select("PropertyId ='" + EAWI.ToGetSelectedMorePropertyBackEndName(strTagValue).Replace("'", "''") + "' and IsPropertyFromOthers = '" + true.ToString() + "'");
                                    if (checkCondition.Length == 0)
                                    {
                                        Session.EAElementProperties.Rows.InsertAt(row, (iIndex + 1));
                                    }


                                    // DataSource, DisplayMember and ValueMember are assigned again
                                    // on the current column so its combo cells list the inserted
                                    // row. The cell value is then set to an id, and a combo cell
                                    // accepts only a value that appears in its list.
                                    DataGridViewComboBoxColumn cboColEAElementProperty = ((DataGridView)sender).CurrentCell.OwningColumn as DataGridViewComboBoxColumn;

                                    cboColEAElementProperty.DataSource = Session.EAElementProperties;
                                    cboColEAElementProperty.DisplayMember = "PropertyName";
                                    cboColEAElementProperty.ValueMember = "PropertyId";

                                    // The cell stores the ValueMember id: the tag name itself for
                                    // tags, and the back-end name otherwise, matching the row just
                                    // added.
                                    if (tagValues[1].ToString() == "Tag")
                                        oGridView[e.ColumnIndex, e.RowIndex].Value = strTagValue;
                                    else
                                        oGridView[e.ColumnIndex, e.RowIndex].Value = EAWI.ToGetSelectedMorePropertyBackEndName(strTagValue);
                                }
                                else
                                {
                                    // Choosing New Tagged Value in OthersForm opens
                                    // NewTaggedValue. NewTaggedValueCompenents.value is reached
                                    // through the type rather than the instance, so it is cleared
                                    // before each show to drop a value left by an earlier use.
                                    using (NewTaggedValue newTaggedValue = new NewTaggedValue(null))
                                    {
                                        NewTaggedValue.NewTaggedValueCompenents.value = "";
                                        DialogResult dialogResult = newTaggedValue.ShowDialog();

                                        strTagValue = newTaggedValue.TagName;
                                        if (!string.IsNullOrEmpty(strTagValue))
                                        {
                                            // User-created tags go right after the USER DEFINED
                                            // TAGS header, marked as tagged values and not as
                                            // from-others. A row is added on every call, even when
                                            // the name already exists.
                                            DataRow[] dr = Session.EAElementProperties.Select("PropertyId='USER DEFINED TAGS'");
                                            iIndex = Session.EAElementProperties.Rows.IndexOf(dr[0]);

                                            rowItem = new object[] { strTagValue, strTagValue, true, true, false, GeneratedID };

                                            DataRow row = Session.EAElementProperties.NewRow();
                                            row.ItemArray = rowItem;
                                            Session.EAElementProperties.Rows.InsertAt(row, (iIndex + 1));

                                            DataGridViewComboBoxColumn cboColEAElementProperty = ((DataGridView)sender).CurrentCell.OwningColumn as DataGridViewComboBoxColumn;

                                            cboColEAElementProperty.DataSource = Session.EAElementProperties;
                                            cboColEAElementProperty.DisplayMember = "PropertyName";
                                            cboColEAElementProperty.ValueMember = "PropertyId";

                                            oGridView[e.ColumnIndex, e.RowIndex].Value = strTagValue;
                                        }
                                        else
                                        {
                                            // A cancelled or empty tag name resets the cell to
                                            // EMPTY.
                                            oGridView[e.ColumnIndex, e.RowIndex].Value = "EMPTY";
                                        }
                                    }
                                }

                            }
                            else
                            {
                                oGridView[e.ColumnIndex, e.RowIndex].Value = "EMPTY";
                            }
                        }
                    }
                }
                else if (val == "ADD_NEW_TAGGED_VALUE")
                {
                    // The ADD_NEW_TAGGED_VALUE entry goes straight to NewTaggedValue. It then
                    // follows the same insert-after-header and rebind steps as the New Tagged
                    // Value path above.
                    using (NewTaggedValue newTaggedValue = new NewTaggedValue(null))
                    {
                        NewTaggedValue.NewTaggedValueCompenents.value = "";
                        DialogResult dialogResult = newTaggedValue.ShowDialog();

                        string strTagValue = newTaggedValue.TagName;
                        if (!string.IsNullOrEmpty(strTagValue))
                        {
                            string GeneratedTaggedValueID = Guid.NewGuid().ToString();
                            string GeneratedID = "PROPERTY_" + Guid.NewGuid().ToString();

                            DataRow[] dr = Session.EAElementProperties.Select("PropertyId='USER DEFINED TAGS'");
                            int iIndex = Session.EAElementProperties.Rows.IndexOf(dr[0]);

                            object[] rowItem = new object[] { strTagValue, strTagValue, true, true, false, GeneratedID };

                            DataRow row = Session.EAElementProperties.NewRow();
                            row.ItemArray = rowItem;
                            Session.EAElementProperties.Rows.InsertAt(row, (iIndex + 1));

                            DataGridViewComboBoxColumn cboColEAElementProperty = ((DataGridView)sender).CurrentCell.OwningColumn as DataGridViewComboBoxColumn;

                            cboColEAElementProperty.DataSource = Session.EAElementProperties;
                            cboColEAElementProperty.DisplayMember = "PropertyName";
                            cboColEAElementProperty.ValueMember = "PropertyId";

                            oGridView[e.ColumnIndex, e.RowIndex].Value = strTagValue;
                        }
                        else
                        {
                            oGridView[e.ColumnIndex, e.RowIndex].Value = "EMPTY";
                        }
                    }
                }
                else if (Session.sGroupHeaders.Contains(val + ","))
                    oGridView[e.ColumnIndex, e.RowIndex].Value = "EMPTY";

            }
            catch (Exception ex)
            {
                // Every failure in this method is logged and swallowed, including a missing header
                // row, a missing '*' part or a non-combo column. The cell keeps whatever value it
                // had reached by then.
                ErrorLogs.LogException(ex);
            }
        }

        private void tableHeadersGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            try
            {
                // Rows are shaded by table: an odd TableStyleId gives AliceBlue and an even one
                // gives BlanchedAlmond. For example, ids 1, 1, 2, 3 give blue, blue, almond, blue.
                // An id that does not parse as Int16 throws, is logged, and leaves the default
                // color.
                string tableStyleId = tableHeadersGridView.Rows[e.RowIndex].Cells["TableStyleId"].Value.ToString();

                if (Convert.ToInt16(tableStyleId) % 2 != 0)
                {
                    e.CellStyle.BackColor = Color.AliceBlue;
                }
                else
                {
                    e.CellStyle.BackColor = Color.BlanchedAlmond;
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        private void tableHeadersGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Column 1 is the element type, and it applies to a whole table. A change is
                // copied to every row that shares the edited row's TableStyleId, so all headers of
                // one table keep one type.
                if (e.ColumnIndex == 1 && e.RowIndex > -1)
                {
                    string tsIdSel = tableHeadersGridView.Rows[e.RowIndex].Cells["TableStyleId"].Value.ToString();
                    string styleSel = tableHeadersGridView.Rows[e.RowIndex].Cells["EAElementType"].Value.ToString();

                    // The group captions are not real element types, so choosing one clears the
                    // type to empty for the whole table.
                    if (styleSel == "FREQUENTLY USED" || styleSel == "MORE OBJECTTYPES" || (Session.Repository.LibraryVersion >= 1600 && styleSel == "COMMON ELEMENTS"))
                        styleSel = "";

                    for (int i = 0; i < tableHeadersGridView.Rows.Count; i++)
                    {
                        string tsIdCur = tableHeadersGridView.Rows[i].Cells["TableStyleId"].Value.ToString();

                        if (tsIdCur == tsIdSel)
                        {
                            tableHeadersGridView.Rows[i].Cells["EAElementType"].Value = styleSel;
                        }
                    }
                }

                // Column 2, the stereotype, is spread across all rows of the same TableStyleId in
                // the same way.
                if (e.ColumnIndex == 2 && e.RowIndex > -1)
                {
                    string tsIdSel = tableHeadersGridView.Rows[e.RowIndex].Cells["TableStyleId"].Value.ToString();
                    string StereoType = tableHeadersGridView.Rows[e.RowIndex].Cells["EAElementStereotype"].Value.ToString();

                    for (int i = 0; i < tableHeadersGridView.Rows.Count; i++)
                    {
                        string tsIdCur = tableHeadersGridView.Rows[i].Cells["TableStyleId"].Value.ToString();

                        if (tsIdCur == tsIdSel)
                        {
                            tableHeadersGridView.Rows[i].Cells["EAElementStereotype"].Value = StereoType;
                        }
                    }
                }

                // Column 3 is the property column. It goes through GridCellChanged and then
                // rescans the table to decide whether the connector button is enabled, as in the
                // document properties grid.
                if (e.ColumnIndex == 3 && e.RowIndex > -1)
                {
                    GridCellChanged(tableHeadersGridView, sender, e);
                    if (dtTableHeaderProperties.Rows.Count > 0)
                    {
                        foreach (DataRow item in dtTableHeaderProperties.Rows)
                        {
                            if (item["EAElementProperty"].ToString() == "Connector")
                            {
                                buttonConfigureCon.Enabled = true;
                                break;
                            }
                            else
                            {
                                buttonConfigureCon.Enabled = false;
                            }
                        }
                    }
                    else
                        buttonConfigureCon.Enabled = false;
                    dtTableHeaderProperties.AcceptChanges();
                }

            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        private void tableHeadersGridView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {

            // Committing on every dirty change makes combo selections raise CellValueChanged right
            // away instead of when the cell loses focus. EndCurrentEdit then pushes the value into
            // the bound DataTable row, which the Connector scan and GetProfileXml read.
            if (tableHeadersGridView.IsCurrentCellDirty)
            {
                tableHeadersGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
                tableHeadersGridView.BindingContext[tableHeadersGridView.DataSource].EndCurrentEdit();
            }

        }

        private void propertiesGridView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Same immediate commit for the document properties grid. Without it, the property
            // handlers above would see the value only after the cell loses focus.
            if (propertiesGridView.IsCurrentCellDirty)
            {
                propertiesGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
                propertiesGridView.BindingContext[propertiesGridView.DataSource].EndCurrentEdit();
            }
        }

        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            // DoWork runs on a worker thread, so the button changes are marshalled to the UI
            // thread through Invoke.
            this.Invoke((MethodInvoker)delegate
            {
                buttonPrevious.Enabled = false;
                buttonNext.Enabled = false;
            });
        }

        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // RunWorkerCompleted is raised through the worker's synchronization context, normally
            // the UI thread, so the controls are set directly. Both handlers leave Previous and
            // Next disabled.
            buttonPrevious.Enabled = false;
            buttonNext.Enabled = false;
        }

        private void propertiesGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {

        }

        private void buttonResetHierarchy_Click(object sender, EventArgs e)
        {
            // Both hierarchy buttons work on dtHierarchies in place through EAWI helpers.
            EAWI.WordClearHierarchy(dtHierarchies);
        }

        private void buttonApplyAutoHierarchy_Click(object sender, EventArgs e)
        {
            EAWI.WordSetAutoHierarchy(dtHierarchies);
        }

        private void tableHeadersGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Handling this event suppresses the grid's default error dialog for every data error.
            // Only the invalid combo value case, recognized by its exact message text, is written
            // to the error log and the import log.
            if (e.Exception.Message == "DataGridViewComboBoxCell value is not valid.")
            {
                ErrorLogs.LogException(e.Exception);
                ErrorLogs.ImportLog("Selected ElementType not available in the dropdown");
            }
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {

            // Screen 1 is the default, so a StepIndex outside 1 to 6 still opens the first help
            // page.
            string HelpFile = Globals.HELP_FILE_PROFILE_CREATION_SCREEN_1;

            switch (this.StepIndex)
            {
                case 1:
                    HelpFile = Globals.HELP_FILE_PROFILE_CREATION_SCREEN_1;
                    break;
                case 2:
                    HelpFile = Globals.HELP_FILE_PROFILE_CREATION_SCREEN_2;
                    break;
                case 3:
                    HelpFile = Globals.HELP_FILE_PROFILE_CREATION_SCREEN_3;
                    break;
                case 4:
                    HelpFile = Globals.HELP_FILE_PROFILE_CREATION_SCREEN_4;
                    break;
                case 5:
                    HelpFile = Globals.HELP_FILE_PROFILE_CREATION_SCREEN_5;
                    break;
                case 6:
                    HelpFile = Globals.HELP_FILE_PROFILE_CREATION_SCREEN_6;
                    break;
                default:
                    break;
            }
            try
            {
                EAWI.DoHelp(HelpFile);
            }
            catch (Exception ex)
            {
                // If opening help fails, the error is logged and a localized notice is shown
                // instead of passing the exception on.
                ErrorLogs.LogException(ex);
                MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_UNABLE_TO_OPEN_HELP"), Session.ProductName);
            }

        }

        private void labelBlock1_Click(object sender, EventArgs e)
        {
            // Each label and its arrow picture open the same review block by number.
            SetBlockPosition(1);
        }

        private void labelBlock2_Click(object sender, EventArgs e)
        {
            SetBlockPosition(2);
        }

        private void labelBlock3_Click(object sender, EventArgs e)
        {
            SetBlockPosition(3);
        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {
            SetBlockPosition(1);
        }

        private void pictureBox2_Click(object sender, EventArgs e)
        {
            SetBlockPosition(2);
        }

        private void pictureBox3_Click(object sender, EventArgs e)
        {
            SetBlockPosition(3);
        }

        /// <summary>
        /// Lays out a three-section accordion. The chosen section's label is followed by groupBox1,
        /// which overlaps it by 5 pixels, the later labels stack 5 pixels below, and the chosen
        /// arrow points down. Any other number changes only the grid settings.
        /// </summary>
        private void SetBlockPosition(int activeBlock)
        {
            int dist = 5;
            int distNeg = -5;
            int posHelper = 3;
            int myHeight = 180;

            dataGridView1.Height = myHeight;
            dataGridView1.ReadOnly = true;
            dataGridView1.RowHeadersVisible = false;
            dataGridView1.AllowDrop = false;
            dataGridView1.AllowUserToAddRows = false;
            dataGridView1.AllowUserToDeleteRows = false;
            // DataSource is cleared first, so an empty review table leaves the grid blank instead
            // of showing the previous section's rows.
            dataGridView1.DataSource = null;

            switch (activeBlock)
            {
                case 1:
                    labelBlock1.Top = 25;
                    // With labelBlock1 at Top 25 and a label 20 pixels high, the bottom is 45, so
                    // groupBox1 starts at 40 and labelBlock2 sits 5 pixels below the group box.
                    groupBox1.Top = labelBlock1.Bottom + distNeg;
                    labelBlock2.Top = groupBox1.Bottom + dist;
                    labelBlock3.Top = labelBlock2.Bottom + dist;
                    // posHelper places each arrow 3 pixels lower than its label.
                    pictureBox1.Top = labelBlock1.Top + posHelper;
                    pictureBox2.Top = labelBlock2.Top + posHelper;
                    pictureBox3.Top = labelBlock3.Top + posHelper;
                    pictureBox1.Image = Properties.Resources.arrowBottom;
                    pictureBox2.Image = Properties.Resources.arrowRight;
                    pictureBox3.Image = Properties.Resources.arrowRight;

                    if (dtDocumentStylesReview.Rows.Count > 0)
                    {
                        dataGridView1.DataSource = dtDocumentStylesReview;
                        // Each of the three columns gets one third of the width less one pixel, by
                        // integer division. For a 601-pixel grid, each column is 200 pixels.
                        dataGridView1.Columns[0].Width = (dataGridView1.Width - 1) / 3;
                        dataGridView1.Columns[1].Width = (dataGridView1.Width - 1) / 3;
                        dataGridView1.Columns[2].Width = (dataGridView1.Width - 1) / 3;
                        // Headers and display order are set by column name, so they hold whatever
                        // the column order of dtDocumentStylesReview is. The widths above are set
                        // by position.
                        dataGridView1.Columns["DocumentStyleId"].HeaderText = "Document Style Id";
                        dataGridView1.Columns["DocumentStyleName"].HeaderText = "Document Style Name";
                        dataGridView1.Columns["EAElementType"].HeaderText = "EA Element Type";
                        dataGridView1.Columns["DocumentStyleId"].DisplayIndex = 0;
                        dataGridView1.Columns["DocumentStyleName"].DisplayIndex = 1;
                        dataGridView1.Columns["EAElementType"].DisplayIndex = 2;
                    };
                    break;
                case 2:
                    labelBlock2.Top = labelBlock1.Bottom + dist;
                    groupBox1.Top = labelBlock2.Bottom + distNeg;
                    labelBlock3.Top = groupBox1.Bottom + dist;
                    pictureBox1.Top = labelBlock1.Top + posHelper;
                    pictureBox2.Top = labelBlock2.Top + posHelper;
                    pictureBox3.Top = labelBlock3.Top + posHelper;
                    pictureBox1.Image = Properties.Resources.arrowRight;
                    pictureBox2.Image = Properties.Resources.arrowBottom;
                    pictureBox3.Image = Properties.Resources.arrowRight;

                    if (dtDocumentPropertiesReview.Rows.Count > 0)
                    {
                        dataGridView1.DataSource = dtDocumentPropertiesReview;
                        dataGridView1.Columns[0].Width = (dataGridView1.Width - 1) / 3;
                        int tempWidth = (dataGridView1.Width - 1) / 3;
                        // The second column gets two thirds less an eighth of one third. For a
                        // 601-pixel grid, tempWidth is 200 and the column gets 200 + 200 - 25 =
                        // 375.
                        dataGridView1.Columns[1].Width = ((dataGridView1.Width - 1) / 3) + ((dataGridView1.Width - 1) / 3) - (tempWidth / 8);
                        dataGridView1.Columns[0].HeaderText = "Document Property Name";
                        dataGridView1.Columns[1].HeaderText = "EA Element Property";
                    }
                    break;
                case 3:
                    labelBlock2.Top = labelBlock1.Bottom + dist;
                    labelBlock3.Top = labelBlock2.Bottom + dist;
                    groupBox1.Top = labelBlock3.Bottom + distNeg;
                    pictureBox1.Top = labelBlock1.Top + posHelper;
                    pictureBox2.Top = labelBlock2.Top + posHelper;
                    pictureBox3.Top = labelBlock3.Top + posHelper;
                    pictureBox1.Image = Properties.Resources.arrowRight;
                    pictureBox2.Image = Properties.Resources.arrowRight;
                    pictureBox3.Image = Properties.Resources.arrowBottom;

                    if (dtTableHeaderPropertiesReview.Rows.Count > 0)
                    {
                        dataGridView1.DataSource = dtTableHeaderPropertiesReview;
                        dataGridView1.Columns[0].Width = (dataGridView1.Width - 1) / 4;
                        dataGridView1.Columns[1].Width = (dataGridView1.Width - 1) / 4;
                        int tempWidth = (dataGridView1.Width - 1) / 4;
                        // With four columns on a 401-pixel grid, tempWidth is 100 and the property
                        // column gets 100 + 100 - 16 = 184, since 100 / 6 is 16 in integer
                        // division.
                        dataGridView1.Columns[2].Width = ((dataGridView1.Width - 1) / 4) + ((dataGridView1.Width - 1) / 4) - (tempWidth / 6);
                        dataGridView1.Columns[0].HeaderText = "Document Property Name";
                        dataGridView1.Columns[1].HeaderText = "EA Element Type";
                        dataGridView1.Columns[2].HeaderText = "EA Element Property";
                        // When a stereotype column exists, the widths are recomputed on fifths,
                        // and display indexes 2 and 3 are swapped so the stereotype is shown
                        // before the property. For 501 pixels, the first, second and stereotype
                        // columns get 100 each and the property column gets 100 + 100 - 20 = 180.
                        if (dtTableHeaderPropertiesReview.Columns.Contains("EAElementStereotype"))
                        {
                            dataGridView1.Columns[0].Width = (dataGridView1.Width - 1) / 5;
                            dataGridView1.Columns[1].Width = (dataGridView1.Width - 1) / 5;
                            dataGridView1.Columns[3].Width = (dataGridView1.Width - 1) / 5;

                            tempWidth = (dataGridView1.Width - 1) / 5;
                            dataGridView1.Columns[2].Width = ((dataGridView1.Width - 1) / 5) + ((dataGridView1.Width - 1) / 5) - (tempWidth / 5);
                            dataGridView1.Columns[3].HeaderText = "EA Element Stereotype";

                            dataGridView1.Columns[0].DisplayIndex = 0;
                            dataGridView1.Columns[1].DisplayIndex = 1;
                            dataGridView1.Columns[2].DisplayIndex = 3;
                            dataGridView1.Columns[3].DisplayIndex = 2;
                        }
                        else
                        {
                            dataGridView1.Columns[0].DisplayIndex = 0;
                            dataGridView1.Columns[1].DisplayIndex = 1;
                            dataGridView1.Columns[2].DisplayIndex = 2;
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        private void propertiesGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Content clicks in the property column pass the grid and cell position to
                // EAWI.ToupdateUserAddedTaggedValueInGridView. Errors are only logged.
                if (e.ColumnIndex == 1)
                    EAWI.ToupdateUserAddedTaggedValueInGridView(propertiesGridView, e);
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        private void tableHeadersGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // In the table header grid the property column is column 3, so only clicks there
                // are passed on.
                if (e.ColumnIndex == 3)
                    EAWI.ToupdateUserAddedTaggedValueInGridView(tableHeadersGridView, e);
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }
        #endregion
    }
}
