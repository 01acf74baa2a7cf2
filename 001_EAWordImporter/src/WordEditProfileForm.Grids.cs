/*
 * Builds and binds the grids behind a multi-step profile wizard, and assembles its final
 * review-and-save step. Steps 2, 3 and 4 each rebuild one grid from scratch through
 * SetGridViewDefaults. Those grids are bound straight to the shared style, document-property and
 * table-header tables, so user edits land in those tables directly. SetHierarchyGridView lets the
 * user pick a parent for each style that has an element type, and ActivateStep6 copies those
 * parents back into the style table before building trimmed copies of all three tables for review.
 * CreateButton_Click runs two confirmation checks and then saves the profile XML, closing the form
 * when the save succeeds.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace EAWordImporter
{
    public partial class WordEditProfileForm : Form
    {
        /// <summary>
        /// Moves the wizard to the final review step, but only when IsStep5Valid passes. On failure
        /// nothing changes: every panel, button and table stays as it was.
        /// </summary>
        private void ActivateStep6()
        {
            if (IsStep5Valid())
            {
                StepIndex = 6;
                labelStepGuide.Text = LanguageUtilities.GetStringValue("CREATE_PROFILE_STEP6_GUIDE");
                labelStepPreviewGuide.Text = LanguageUtilities.GetStringValue("CREATE_PROFILE_STEP6_PREVIEW_GUIDE");

                // Of the panels set here, only Step6GroupBox stays visible, so the review panel
                // replaces whatever step was showing.
                groupBoxStep1.Visible = false;
                groupBoxEP.Visible = false;
                groupBoxED.Visible = false;
                Step2GroupBox.Visible = false;
                Step3GroupBox.Visible = false;
                Step4GroupBox.Visible = false;
                Step5GroupBox.Visible = false;
                Step6GroupBox.Visible = true;
                groupBox2.Visible = false;
                groupBox3.Visible = false;

                // This is the last step, so Next is disabled and hidden while Create becomes
                // available. Previous stays enabled so the user can go back and change mappings.
                buttonPrevious.Enabled = true;
                buttonNext.Enabled = false;
                buttonNext.Visible = false;
                buttonCreate.Enabled = true;

                // Writes the parent picked in the hierarchy grid onto the style row with the same
                // id, taking the first match. Single quotes are doubled so an id containing an
                // apostrophe still forms a valid filter, e.g. Head'1 becomes Head''1 inside the
                // expression.
                foreach (DataRow row in dtHierarchies.Rows)
                {
                    DataRow[] rows = dtDocumentStyles.Select("DocumentStyleId='" + row["DocumentStyleId"].ToString().Replace("'", "''") + "'");
                    rows[0]["DocumentStyleParentId"] = row["DocumentStyleParentId"];
                }

                // Called only after the parent ids have been copied into the style table above.
                RefreshPreviewTree();

                #region Convert Style datatable into user readable datatable

                // Recreated on every visit. If the style table has no rows, the review table is
                // left with no columns at all, rather than keeping a copy from an earlier visit.
                dtDocumentStylesReview = new DataTable();

                if (dtDocumentStyles.Rows.Count > 0)
                {
                    // Clone copies only the schema. Rows are then imported selectively, keeping
                    // only styles that have both an id and an element type, so unmapped styles
                    // never reach the review.
                    dtDocumentStylesReview = dtDocumentStyles.Clone();
                    foreach (DataRow dr in dtDocumentStyles.Select("DocumentStyleId <> ''and EAElementType <> ''"))
                    {
                        dtDocumentStylesReview.ImportRow(dr);
                    }
                    // The parent column is removed from the review copy only; the source style
                    // table keeps it for saving.
                    dtDocumentStylesReview.Columns.Remove("DocumentStyleParentId");
                    // In the source table, styles with an id but no element type have their parent
                    // cleared, so no unmapped style keeps a parent id.
                    foreach (DataRow dr in dtDocumentStyles.Select("DocumentStyleId <> ''and EAElementType = ''"))
                    {
                        dr["DocumentStyleParentId"] = "";
                    }
                }

                #endregion

                #region Convert Document Properties datatable into user readable datatable

                // Recreated on every visit, with the same empty-table behaviour as the style
                // review above.
                dtDocumentPropertiesReview = new DataTable();

                if (dtDocumentProperties.Rows.Count > 0)
                {
                    dtDocumentPropertiesReview = dtDocumentProperties.Clone();
                    // Only rows with both a document property name and an element property are
                    // reviewed. Rows are built by hand rather than imported, so that the stored
                    // property value can be swapped for a readable one.
                    foreach (DataRow drOriginal in dtDocumentProperties.Select("DocumentPropertyName <> ''and EAElementProperty <> ''"))
                    {
                        DataRow drNew = dtDocumentPropertiesReview.NewRow();
                        drNew["DocumentPropertyName"] = drOriginal["DocumentPropertyName"];
                        // The property column holds the combo's PropertyId. Ids that are not
                        // tagged values are turned into their property name through Session, while
                        // tagged-value ids are shown as stored.
                        if (!Session.GetIsTaggedValueByPropertyId((drOriginal["EAElementProperty"].ToString())))
                        {
                            drNew["EAElementProperty"] = Session.GetPropertyNameByPropertyId(drOriginal["EAElementProperty"].ToString());
                        }
                        else
                        {
                            drNew["EAElementProperty"] = drOriginal["EAElementProperty"];
                        }
                        dtDocumentPropertiesReview.Rows.Add(drNew);
                    }
                    // Columns.Remove throws when a column is missing, so each of these columns
                    // must exist in the cloned schema. Removing them leaves the review with just
                    // the property name and the mapped property.
                    dtDocumentPropertiesReview.Columns.Remove("IsTaggedValue");
                    dtDocumentPropertiesReview.Columns.Remove("IsPropertyFromOthers");
                    dtDocumentPropertiesReview.Columns.Remove("connectorDirection");
                    dtDocumentPropertiesReview.Columns.Remove("connectorType");
                    dtDocumentPropertiesReview.Columns.Remove("TargetColumnType");
                    dtDocumentPropertiesReview.Columns.Remove("connectorIndex");
                    dtDocumentPropertiesReview.Columns.Remove("connectorStereotype");
                    dtDocumentPropertiesReview.Columns.Remove("connectorTagValue");
                    dtDocumentPropertiesReview.Columns.Remove("connectorDelimiter");
                }

                #endregion

                #region Convert Table Header Properties datatable into user readable datatable

                // Recreated on every visit; it stays column-less when the table-header table has
                // no rows.
                dtTableHeaderPropertiesReview = new DataTable();

                if (dtTableHeaderProperties.Rows.Count > 0)
                {
                    dtTableHeaderPropertiesReview = dtTableHeaderProperties.Clone();
                    // A header row is reviewed only when it has a document property name, an
                    // element type and an element property. Type and stereotype are copied as they
                    // are, and only the property goes through the id-to-name lookup.
                    foreach (DataRow drOriginal in dtTableHeaderProperties.Select("DocumentPropertyName <> ''and EAElementType <> '' and EAElementProperty <> ''"))
                    {
                        DataRow drNew = dtTableHeaderPropertiesReview.NewRow();
                        drNew["DocumentPropertyName"] = drOriginal["DocumentPropertyName"];
                        drNew["EAElementType"] = drOriginal["EAElementType"];
                        drNew["EAElementStereotype"] = drOriginal["EAElementStereotype"];
                        if (!Session.GetIsTaggedValueByPropertyId((drOriginal["EAElementProperty"].ToString())))
                        {
                            drNew["EAElementProperty"] = Session.GetPropertyNameByPropertyId(drOriginal["EAElementProperty"].ToString());
                        }
                        else
                        {
                            drNew["EAElementProperty"] = drOriginal["EAElementProperty"];
                        }
                        dtTableHeaderPropertiesReview.Rows.Add(drNew);
                    }
                    // TableStyleId is removed here as well, so the review hides the grouping id
                    // that the edit grid shows in its first column.
                    dtTableHeaderPropertiesReview.Columns.Remove("IsTaggedValue");
                    dtTableHeaderPropertiesReview.Columns.Remove("TableStyleId");
                    dtTableHeaderPropertiesReview.Columns.Remove("IsPropertyFromOthers");
                    dtTableHeaderPropertiesReview.Columns.Remove("connectorDirection");
                    dtTableHeaderPropertiesReview.Columns.Remove("connectorType");
                    dtTableHeaderPropertiesReview.Columns.Remove("TargetColumnType");
                    dtTableHeaderPropertiesReview.Columns.Remove("connectorIndex");
                    dtTableHeaderPropertiesReview.Columns.Remove("connectorStereotype");
                    // Drops the stereotype column when no review row has a stereotype. For
                    // example, three rows that are all empty or null lose the column, while a
                    // single non-empty value keeps it for every row. With zero rows, Any is false,
                    // so the column is dropped too.
                    if (!dtTableHeaderPropertiesReview.AsEnumerable().Any(row => row["EAElementStereotype"].ToString().ToUpper() != "") && dtTableHeaderPropertiesReview.Columns.Contains("EAElementStereotype"))
                    {
                        dtTableHeaderPropertiesReview.Columns.Remove("EAElementStereotype");
                    }
                    dtTableHeaderPropertiesReview.Columns.Remove("connectorTagValue");
                    dtTableHeaderPropertiesReview.Columns.Remove("connectorDelimiter");
                }

                #endregion

                // The status image is rescaled to the form's current image width and height each
                // time the step is entered.
                SetBlockPosition(1);
                pictureBoxStatus.Image = Session.resizeImage(Properties.Resources.Step6, new Size(this.newImageWidth, this.newImageHeight));
            }
        }

        /// <summary>
        /// Rebuilds the parent-selection grid. It starts from the table returned by
        /// EAWIProfile.DocumentStyles and imports every style row that has an element type, so only
        /// mapped styles can be arranged into a hierarchy.
        /// </summary>
        private void SetHierarchyGridView()
        {
            // Measured once, before binding, and split into thirds. For example, a grid 301 pixels
            // wide gives (301 - 1) / 3 = 100 pixels per column.
            int iColWidth = hierarchiesGridView.Width - 1;

            dtHierarchies = EAWIProfile.DocumentStyles();

            DataRow[] dr = dtDocumentStyles.Select("EAElementType <> ''");

            foreach (DataRow row in dr)
            {
                dtHierarchies.ImportRow(row);
            }

            // firstTime holds the row count left from the previous visit. Automatic hierarchy
            // assignment runs only when that count is 0 or 1. After a first visit with 5 mapped
            // styles it becomes 5, so later visits keep the parents the user picked, while a visit
            // with no rows resets it to 0 and re-enables assignment.
            if (firstTime == 0 || firstTime == 1)
                EAWI.WordSetAutoHierarchy(dtHierarchies);

            if (dtHierarchies.Rows.Count == 0)
                firstTime = 0;
            else
                firstTime = dtHierarchies.Rows.Count;

            // Unbinding and clearing first means the columns added below replace the previous set
            // instead of stacking up on each rebuild.
            hierarchiesGridView.DataSource = null;
            hierarchiesGridView.Columns.Clear();

            // With automatic generation off, only the three columns defined here appear, even if
            // the bound table carries more.
            hierarchiesGridView.AutoGenerateColumns = false;

            DataGridViewTextBoxColumn col1 = new DataGridViewTextBoxColumn();
            col1.Name = "DocumentStyleId";
            col1.DataPropertyName = "DocumentStyleId";
            col1.ReadOnly = true;

            DataGridViewTextBoxColumn col3 = new DataGridViewTextBoxColumn();
            col3.Name = "DocumentStyleName";
            col3.DataPropertyName = "DocumentStyleName";
            col3.ReadOnly = true;

            DataGridViewComboBoxColumn col2 = new DataGridViewComboBoxColumn();
            col2.Name = "DocumentStyleParentId";
            col2.DataPropertyName = "DocumentStyleParentId";
            col2.FlatStyle = FlatStyle.Flat;
            // The parent choices come from column 0 of dtHierarchies, the same table the grid is
            // bound to, so the list follows whichever styles are currently mapped.
            col2.DataSource = CommonUtilities.DataTableColumnToList(dtHierarchies, 0, true);

            hierarchiesGridView.Columns.Add(col1);
            hierarchiesGridView.Columns.Add(col2);
            hierarchiesGridView.Columns.Add(col3);

            // Bound after the columns are added, so each column attaches to its field through
            // DataPropertyName.
            hierarchiesGridView.DataSource = dtHierarchies;
            hierarchiesGridView.Refresh();

            hierarchiesGridView.Columns["DocumentStyleId"].Width = iColWidth / 3;
            hierarchiesGridView.Columns["DocumentStyleParentId"].Width = iColWidth / 3;
            hierarchiesGridView.Columns["DocumentStyleName"].Width = iColWidth / 3;

            hierarchiesGridView.Columns["DocumentStyleId"].SortMode = DataGridViewColumnSortMode.NotSortable;
            hierarchiesGridView.Columns["DocumentStyleParentId"].SortMode = DataGridViewColumnSortMode.NotSortable;
            hierarchiesGridView.Columns["DocumentStyleName"].SortMode = DataGridViewColumnSortMode.NotSortable;

            hierarchiesGridView.Columns["DocumentStyleId"].HeaderText = "Document Style Id";
            hierarchiesGridView.Columns["DocumentStyleParentId"].HeaderText = "Parent";
            hierarchiesGridView.Columns["DocumentStyleName"].HeaderText = "Document Style Name";

            // The display order puts the name between the id and the parent, while the Columns
            // collection keeps the order id, parent, name.
            hierarchiesGridView.Columns["DocumentStyleId"].DisplayIndex = 0;
            hierarchiesGridView.Columns["DocumentStyleParentId"].DisplayIndex = 2;
            hierarchiesGridView.Columns["DocumentStyleName"].DisplayIndex = 1;
        }

        /// <summary>
        /// Picks which grid to rebuild from StepIndex. Any step other than 2, 3 or 4 leaves every
        /// grid untouched.
        /// </summary>
        private void SetGridViewDefaults()
        {
            int iColWidth = 275;
            int iElemTypeWidth = 175;
            int iElemPropWidth = 175;

            switch (StepIndex)
            {
                case 2:
                    InitializeStylesPageGrid(iColWidth, iElemTypeWidth);
                    break;

                case 3:
                    InitializePropertiesPageGrid(iColWidth, iElemPropWidth);
                    break;

                case 4:
                    InitializeTableHeadersPageGrid(iElemTypeWidth, iElemPropWidth);
                    break;
            }
        }

        /// <summary>
        /// Binds the style grid straight to dtDocumentStyles. An element type picked in the combo
        /// is written into the shared table that the hierarchy and review steps read later.
        /// </summary>
        private void InitializeStylesPageGrid(int iColWidth, int iElemTypeWidth)
        {
            stylesGridView.DataSource = null;
            stylesGridView.Columns.Clear();

            stylesGridView.AutoGenerateColumns = false;

            DataGridViewTextBoxColumn col1 = new DataGridViewTextBoxColumn();
            col1.Name = "DocumentStyleId";
            col1.DataPropertyName = "DocumentStyleId";
            col1.ReadOnly = true;

            DataGridViewTextBoxColumn col3 = new DataGridViewTextBoxColumn();
            col3.Name = "DocumentStyleName";
            col3.DataPropertyName = "DocumentStyleName";
            col3.ReadOnly = true;

            DataGridViewComboBoxColumn col2 = new DataGridViewComboBoxColumn();
            col2.Name = "EAElementType";
            col2.DataPropertyName = "EAElementType";
            col2.FlatStyle = FlatStyle.Flat;
            // Uses the element-type list without the glossary entry, whereas the table-header grid
            // uses the full list.
            col2.DataSource = Globals.EA_ELEMENT_TYPES_WITHOUT_GLOSSARY();

            stylesGridView.Columns.Add(col1);
            stylesGridView.Columns.Add(col2);
            stylesGridView.Columns.Add(col3);

            stylesGridView.DataSource = dtDocumentStyles;
            stylesGridView.Refresh();

            // Each column gets a third of the width left after subtracting 17 pixels; for example,
            // a 317-pixel grid gives (317 - 17) / 3 = 100 per column.
            stylesGridView.Columns["DocumentStyleId"].Width = (stylesGridView.Width - 17) / 3;
            stylesGridView.Columns["EAElementType"].Width = (stylesGridView.Width - 17) / 3;
            stylesGridView.Columns["DocumentStyleName"].Width = (stylesGridView.Width - 17) / 3;

            stylesGridView.Columns["DocumentStyleId"].SortMode = DataGridViewColumnSortMode.NotSortable;
            stylesGridView.Columns["EAElementType"].SortMode = DataGridViewColumnSortMode.NotSortable;
            stylesGridView.Columns["DocumentStyleName"].SortMode = DataGridViewColumnSortMode.NotSortable;

            stylesGridView.Columns["DocumentStyleId"].HeaderText = "Document Style Id";
            stylesGridView.Columns["EAElementType"].HeaderText = "EA Element Type";
            stylesGridView.Columns["DocumentStyleName"].HeaderText = "Document Style Name";

            stylesGridView.Columns["DocumentStyleId"].DisplayIndex = 0;
            stylesGridView.Columns["EAElementType"].DisplayIndex = 2;
            stylesGridView.Columns["DocumentStyleName"].DisplayIndex = 1;
        }

        /// <summary>
        /// Rebuilds the document-property grid and sets the state of the connector configuration
        /// button. Any exception is logged and shown, which can leave the grid partly built.
        /// </summary>
        private void InitializePropertiesPageGrid(int iColWidth, int iElemPropWidth)
        {
            try
            {
                // The connector columns may be missing, and Select throws on unknown column names,
                // so the filter runs only when all three exist. Rows with full connector settings
                // but no property are given the Connector value.
                if (dtDocumentProperties.Columns.Contains("connectorDirection")
                    && dtDocumentProperties.Columns.Contains("connectorType")
                    && dtDocumentProperties.Columns.Contains("TargetColumnType"))
                {
                    DataRow[] drDocProperties =
                        dtDocumentProperties.Select("connectorDirection <> '' and connectorType <> '' and TargetColumnType <> ''");
                    foreach (DataRow dr in drDocProperties)
                    {
                        if (dr["EAElementProperty"].ToString() == "")
                            dr["EAElementProperty"] = "Connector";
                    }
                }

                // Enables the button when any row's property is Connector. The loop disables it on
                // each row before the first match and stops at that match, so the first Connector
                // row decides. For example, rows Name, Connector, Notes end enabled, while rows
                // Name, Notes end disabled; an empty table ends disabled.
                if (dtDocumentProperties.Rows.Count > 0)
                {
                    foreach (DataRow dr in dtDocumentProperties.Rows)
                    {
                        if (dr["EAElementProperty"].ToString() == "Connector")
                        {
                            buttonConfigureDocCon.Enabled = true;
                            break;
                        }
                        buttonConfigureDocCon.Enabled = false;
                    }
                }
                else
                    buttonConfigureDocCon.Enabled = false;
                // Commits the Connector defaults set above, so they count as original values
                // rather than pending row changes.
                dtDocumentProperties.AcceptChanges();
                propertiesGridView.DataSource = null;
                propertiesGridView.Columns.Clear();

                propertiesGridView.AutoGenerateColumns = false;

                DataGridViewTextBoxColumn col1 = new DataGridViewTextBoxColumn();
                col1.Name = "DocumentPropertyName";
                col1.DataPropertyName = "DocumentPropertyName";
                col1.ReadOnly = true;


                DataGridViewComboBoxColumn col2 = new DataGridViewComboBoxColumn();
                col2.Name = "EAElementProperty";
                col2.DataPropertyName = "EAElementProperty";
                col2.FlatStyle = FlatStyle.Flat;
                // The combo shows PropertyName but stores PropertyId in the table, which is why
                // the review step converts ids back into names.
                col2.DataSource = Session.EAElementProperties;
                col2.DisplayMember = "PropertyName";
                col2.ValueMember = "PropertyId";

                propertiesGridView.Columns.Add(col1);
                propertiesGridView.Columns.Add(col2);

                propertiesGridView.DataSource = dtDocumentProperties;
                propertiesGridView.Refresh();

                // Two equal halves; for example, a 401-pixel grid gives (401 - 1) / 2 = 200 per
                // column.
                propertiesGridView.Columns["DocumentPropertyName"].Width = (propertiesGridView.Width - 1) / 2;
                propertiesGridView.Columns["EAElementProperty"].Width = (propertiesGridView.Width - 1) / 2;

                propertiesGridView.Columns["DocumentPropertyName"].SortMode = DataGridViewColumnSortMode.NotSortable;
                propertiesGridView.Columns["EAElementProperty"].SortMode = DataGridViewColumnSortMode.NotSortable;

                propertiesGridView.Columns["DocumentPropertyName"].HeaderText = "Document Property Name";
                propertiesGridView.Columns["EAElementProperty"].HeaderText = "EA Element Property";

                propertiesGridView.Columns["DocumentPropertyName"].DisplayIndex = 0;
                propertiesGridView.Columns["EAElementProperty"].DisplayIndex = 1;
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
                System.Windows.Forms.MessageBox.Show(ex.Message, Session.ProductName);
            }
        }

        /// <summary>
        /// Rebuilds the table-header grid. It follows the same connector defaulting and button
        /// logic as the document-property grid, and also fills blank type and stereotype cells.
        /// </summary>
        private void InitializeTableHeadersPageGrid(int iElemTypeWidth, int iElemPropWidth)
        {
            try
            {
                if (dtTableHeaderProperties.Columns.Contains("connectorDirection")
                    && dtTableHeaderProperties.Columns.Contains("connectorType")
                    && dtTableHeaderProperties.Columns.Contains("TargetColumnType"))
                {
                    DataRow[] drTableHeaderPrpertires =
                        dtTableHeaderProperties.Select("connectorDirection <> '' and connectorType <> '' and TargetColumnType <> ''");
                    foreach (DataRow dr in drTableHeaderPrpertires)
                    {
                        if (dr["EAElementProperty"].ToString() == "")
                            dr["EAElementProperty"] = "Connector";
                    }
                }

                // The first Connector row leaves the table-header button enabled; an empty table,
                // or one with no Connector row, leaves it disabled.
                if (dtTableHeaderProperties.Rows.Count > 0)
                {
                    foreach (DataRow dr in dtTableHeaderProperties.Rows)
                    {
                        if (dr["EAElementProperty"].ToString() == "Connector")
                        {
                            buttonConfigureCon.Enabled = true;
                            break;
                        }
                        buttonConfigureCon.Enabled = false;
                    }
                }
                else
                    buttonConfigureCon.Enabled = false;
                // Commits the Connector defaults. The type and stereotype fills further down
                // happen after this, so they remain pending changes.
                dtTableHeaderProperties.AcceptChanges();

                tableHeadersGridView.DataSource = null;
                tableHeadersGridView.Columns.Clear();

                tableHeadersGridView.AutoGenerateColumns = false;

                DataGridViewTextBoxColumn colDocPropName = new DataGridViewTextBoxColumn();
                colDocPropName.Name = "DocumentPropertyName";
                colDocPropName.DataPropertyName = "DocumentPropertyName";
                colDocPropName.ReadOnly = true;

                DataGridViewComboBoxColumn colEATypes = new DataGridViewComboBoxColumn();
                colEATypes.Name = "EAElementType";
                colEATypes.DataPropertyName = "EAElementType";
                colEATypes.FlatStyle = FlatStyle.Flat;
                colEATypes.DataSource = Globals.EA_ELEMENT_TYPES();

                // Stereotype is read-only here, so it can only arrive through the data or through
                // the fill from the first row of the same table style.
                DataGridViewTextBoxColumn colEATypesSre = new DataGridViewTextBoxColumn();
                colEATypesSre.Name = "EAElementStereotype";
                colEATypesSre.DataPropertyName = "EAElementStereotype";
                colEATypesSre.ReadOnly = true;

                DataGridViewComboBoxColumn colEAProps = new DataGridViewComboBoxColumn();
                colEAProps.Name = "EAElementProperty";
                colEAProps.DataPropertyName = "EAElementProperty";
                colEAProps.FlatStyle = FlatStyle.Flat;
                colEAProps.DataSource = Session.EAElementProperties;
                colEAProps.DisplayMember = "PropertyName";
                colEAProps.ValueMember = "PropertyId";

                // A row with an empty element type or stereotype takes the value from the first
                // row in table order that shares its TableStyleId. For example, if style T1 has
                // rows typed Requirement and empty, the second becomes Requirement. If that first
                // row is itself empty, the value stays empty.
                foreach (DataRow dr in dtTableHeaderProperties.Rows)
                {
                    if (dr["EAElementType"].ToString() == "")
                    {
                        String tableStyleId = dr["TableStyleId"].ToString();
                        DataRow[] tableHeaderPropertiesDataRows = dtTableHeaderProperties.Select("TableStyleId = '" + tableStyleId + "'");
                        dr["EAElementType"] = tableHeaderPropertiesDataRows[0]["EAElementType"].ToString();
                    }

                    if (dr["EAElementStereotype"].ToString() == "")
                    {
                        String tableStyleId = dr["TableStyleId"].ToString();
                        DataRow[] tableHeaderPropertiesDataRows = dtTableHeaderProperties.Select("TableStyleId = '" + tableStyleId + "'");
                        dr["EAElementStereotype"] = tableHeaderPropertiesDataRows[0]["EAElementStereotype"].ToString();
                    }
                }

                // Added last but displayed first, as the Id column.
                DataGridViewTextBoxColumn colTableStyleId = new DataGridViewTextBoxColumn();
                colTableStyleId.Name = "TableStyleId";
                colTableStyleId.DataPropertyName = "TableStyleId";
                colTableStyleId.ReadOnly = true;

                tableHeadersGridView.Columns.Add(colDocPropName);
                tableHeadersGridView.Columns.Add(colEATypes);
                tableHeadersGridView.Columns.Add(colEATypesSre);
                tableHeadersGridView.Columns.Add(colEAProps);
                tableHeadersGridView.Columns.Add(colTableStyleId);

                tableHeadersGridView.DataSource = dtTableHeaderProperties;
                tableHeadersGridView.Refresh();

                // width is one twelfth of the grid. The id column takes that width, and the other
                // four share what remains after one and a half such widths. For example, a
                // 1201-pixel grid gives width 100 and four columns of (1201 - 100 - 50) / 4 = 262.
                var width = (tableHeadersGridView.Width - 1) / 12;

                tableHeadersGridView.Columns["DocumentPropertyName"].Width = (tableHeadersGridView.Width - width - (width / 2)) / 4;
                tableHeadersGridView.Columns["EAElementType"].Width = (tableHeadersGridView.Width - width - (width / 2)) / 4;
                tableHeadersGridView.Columns["EAElementStereotype"].Width = (tableHeadersGridView.Width - width - (width / 2)) / 4;
                tableHeadersGridView.Columns["EAElementProperty"].Width = (tableHeadersGridView.Width - width - (width / 2)) / 4;
                tableHeadersGridView.Columns["TableStyleId"].Width = width;

                // TableStyleId is not listed here, so it keeps the default sort mode of a text box
                // column.
                tableHeadersGridView.Columns["DocumentPropertyName"].SortMode = DataGridViewColumnSortMode.NotSortable;
                tableHeadersGridView.Columns["EAElementType"].SortMode = DataGridViewColumnSortMode.NotSortable;
                tableHeadersGridView.Columns["EAElementStereotype"].SortMode = DataGridViewColumnSortMode.NotSortable;
                tableHeadersGridView.Columns["EAElementProperty"].SortMode = DataGridViewColumnSortMode.NotSortable;

                tableHeadersGridView.Columns["DocumentPropertyName"].HeaderText = "Document Property Name";
                tableHeadersGridView.Columns["EAElementType"].HeaderText = "EA Element Type";
                tableHeadersGridView.Columns["EAElementStereotype"].HeaderText = "EA Element Stereotype";
                tableHeadersGridView.Columns["EAElementProperty"].HeaderText = "EA Element Property";
                tableHeadersGridView.Columns["TableStyleId"].HeaderText = "Id";

                // The display order puts the id first, ahead of the property, type, stereotype and
                // mapped property.
                tableHeadersGridView.Columns["TableStyleId"].DisplayIndex = 0;
                tableHeadersGridView.Columns["DocumentPropertyName"].DisplayIndex = 1;
                tableHeadersGridView.Columns["EAElementType"].DisplayIndex = 2;
                tableHeadersGridView.Columns["EAElementStereotype"].DisplayIndex = 3;
                tableHeadersGridView.Columns["EAElementProperty"].DisplayIndex = 4;
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
                System.Windows.Forms.MessageBox.Show(ex.Message, Session.ProductName);
            }
        }

        /// <summary>
        /// Offers only .docx files. Cancelling the dialog leaves the path box unchanged.
        /// </summary>
        private void BrowseButton_Click(object sender, EventArgs e)
        {
            OpenFileDialog od = new OpenFileDialog();
            od.Title = "Open Word Document";
            od.Filter = "Word Documents (.docx files)|*.docx";
            if (od.ShowDialog() == DialogResult.OK)
            {
                DocumentFilePathTextBox.Text = od.FileName.ToString();
            }
        }

        /// <summary>
        /// Returns true without asking when the table-header table has no columns or no rows.
        /// Otherwise it passes silently only when some header row's property equals Name and at
        /// least one style has an element type. If not, the user is asked, and only Yes returns
        /// true.
        /// </summary>
        public bool ElementTypeNameValidationTableProperties()
        {
            if (dtTableHeaderProperties.Columns.Count > 0 && dtTableHeaderProperties.Rows.Count > 0)
            {
                System.Data.DataRow[] dr_TableHeaderProperties = dtTableHeaderProperties.Select("EAElementProperty = 'Name'");
                System.Data.DataRow[] dr_DocumentStyles = dtDocumentStyles.Select("EAElementType <> ''");
                if (dr_TableHeaderProperties.Length > 0 && dr_DocumentStyles.Length > 0)
                    return true;
                DialogResult dia = MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_NAME_COLUMN_NOT_MAPPED_TABLEPROPERTY"), "Confirm !!", MessageBoxButtons.YesNo);
                if (dia == DialogResult.Yes)
                {
                    return true;
                }
            }
            else
                return true;
            return false;
        }

        /// <summary>
        /// Same pattern as the table-header check, but either condition is enough: a Name mapping
        /// or any style with an element type. It also confirms that the EAElementProperty column
        /// exists before filtering on it, since Select throws on unknown columns.
        /// </summary>
        public bool ElementTypeNameValidationDocumentProperties()
        {
            if (dtDocumentProperties.Columns.Count > 0 && dtDocumentProperties.Columns.Contains("EAElementProperty") && dtDocumentProperties.Rows.Count > 0)
            {
                System.Data.DataRow[] dr_DocumentProperties = dtDocumentProperties.Select("EAElementProperty = 'Name'");
                System.Data.DataRow[] dr_DocumentStyles = dtDocumentStyles.Select("EAElementType <> ''");
                if (dr_DocumentProperties.Length > 0 || dr_DocumentStyles.Length > 0)
                    return true;
                DialogResult dia = MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_NAME_COLUMN_NOT_MAPPED_DOCUMENTPROPERTY"), "Confirm !!", MessageBoxButtons.YesNo);
                if (dia == DialogResult.Yes)
                {
                    return true;
                }
            }
            else
                return true;
            return false;
        }

        /// <summary>
        /// Checks document properties first, then table headers, and a No at either prompt stops
        /// before anything is saved. isProfileCreated is set before the save is attempted. Only a
        /// true result from CreateProfile logs usage, shows the update message, sets
        /// ProcessComplete and closes the form.
        /// </summary>
        private void CreateButton_Click(object sender, EventArgs e)
        {
            if (ElementTypeNameValidationDocumentProperties())
            {
                if (ElementTypeNameValidationTableProperties())
                {
                    isProfileCreated = true;
                    if (CommonUtilities.CreateProfile(ProfileName, GetProfileXml()))
                    {
                        ErrorLogs.LogUsage("PROFILE_CREATE");
                        System.Windows.Forms.MessageBox.Show("Existing profile \"" + ProfileName + "\" has been updated!", Session.ProductName);
                        ProcessComplete = true;
                        this.Close();
                    }
                }
            }
        }
    }
}
