/*
 * Shows Visio shapes that still lack an object type in a modal dialog. The user picks a type for
 * each row, or for many rows at once, and confirms. The constructor copies the incoming DataTable
 * rows into gb.ShapesList and binds the grid to that list. Grid edits and the bulk Apply both
 * write into the same list. ValidateAllObjectTypesSelected enables Continue once every row has a
 * type. Continue rebuilds a new table from the bound shapes into Dtfinal and sets IsContinue. The
 * caller reads both after the dialog closes. Cancel leaves IsContinue false and Dtfinal as the
 * table that was passed in.
 */
namespace EAObdatoVisioImporter.Model
{
    using System;
    using System.Data;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Windows.Forms;
    using static EAObdatoVisioImporter.Common.EAVI;
    using EAObdatoVisioImporter.Common;
    using System.Collections.Generic;

    /// <summary>
    /// Dialog form whose public IsContinue and Dtfinal fields carry the result back to the code
    /// that opened it.
    /// </summary>
    public class EAObdatoUnMappedObjects : Form
    {
        /// <summary>
        /// Becomes true only when Continue builds the result table. Cancel sets it false, and Esc
        /// closes the form without changing it.
        /// </summary>
        public bool IsContinue = false;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.DataGridView defaultPropertiesGridView;
        private System.Windows.Forms.Button btnContinue;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Label lblBulkMapping;
        private System.Windows.Forms.ComboBox cmbBulkVisioShapeType;
        private System.Windows.Forms.ComboBox cmbBulkObjectType;
        private System.Windows.Forms.Button btnBulkApply;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Holds the shape list the grid is bound to, plus the strings used as both source column
        /// names and grid headers.
        /// </summary>
        Globals gb = new Globals();
        /// <summary>
        /// Holds the caller's table until Continue runs. After that it holds the rebuilt table.
        /// </summary>
        public System.Data.DataTable Dtfinal = new System.Data.DataTable();

        /// <summary>
        /// Loads the grid before the value-changed handlers are attached, so binding does not
        /// trigger validation. Continue is then disabled outright. It is enabled again only by a
        /// type edit or a bulk Apply that leaves no empty type.
        /// </summary>
        public EAObdatoUnMappedObjects(System.Data.DataTable dt)
        {
            InitializeComponent();
            gb.ShapesList = new List<Globals.VisioShape>();
            Dtfinal = dt;
            ToLoadValuesInDefaultPropertiesGridView();
            btnContinue.Enabled = false;
            defaultPropertiesGridView.CellValueChanged += DefaultPropertiesGridView_CellValueChanged;
            defaultPropertiesGridView.CurrentCellDirtyStateChanged += DefaultPropertiesGridView_CurrentCellDirtyStateChanged;
            this.KeyDown += HandleEsc;
        }

        /// <summary>
        /// Handles Esc at form level and closes the dialog as a cancel.
        /// </summary>
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.Close();
            }
        }
        #region  Methods 

        /// <summary>
        /// Rebuilds the grid from Dtfinal. Any exception is logged and leaves the grid partly
        /// built.
        /// </summary>
        public void ToLoadValuesInDefaultPropertiesGridView()
        {
            try
            {
                ObservableCollection<string> stereotypeValues;
                // Clears the old binding and columns so a repeated call does not stack duplicate
                // columns.
                defaultPropertiesGridView.DataSource = null;
                defaultPropertiesGridView.Columns.Clear();
                defaultPropertiesGridView.AutoGenerateColumns = false;
                defaultPropertiesGridView.AllowUserToAddRows = false;
                defaultPropertiesGridView.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                defaultPropertiesGridView.ColumnHeadersDefaultCellStyle.BackColor = System.Drawing.ColorTranslator.FromHtml("#095FAC");
                defaultPropertiesGridView.ColumnHeadersDefaultCellStyle.ForeColor = System.Drawing.Color.White;
                defaultPropertiesGridView.ColumnHeadersDefaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
                defaultPropertiesGridView.EnableHeadersVisualStyles = false;

                // === TextBox Column 1 ===
                DataGridViewTextBoxColumn visioShapeTypeColumn = new DataGridViewTextBoxColumn();
                // Other code finds the columns by index: 0 shape type, 1 text, 2 hidden name, 3
                // object type combo, 4 page. Adding or reordering columns here breaks the checks
                // on index 3 and the hiding of index 2.
                visioShapeTypeColumn.HeaderText = gb.VisioShapeType;
                visioShapeTypeColumn.DataPropertyName = "ShapeOriginalName";
                visioShapeTypeColumn.ReadOnly = true;
                visioShapeTypeColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                defaultPropertiesGridView.Columns.Add(visioShapeTypeColumn);

                // === TextBox Column 2 ===
                DataGridViewTextBoxColumn shapeNameColumn = new DataGridViewTextBoxColumn();
                shapeNameColumn.HeaderText = gb.ShapeName;
                shapeNameColumn.DataPropertyName = "ShapeText";
                shapeNameColumn.ReadOnly = true;
                shapeNameColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                defaultPropertiesGridView.Columns.Add(shapeNameColumn);

                DataGridViewTextBoxColumn shapeTextColumn = new DataGridViewTextBoxColumn();
                shapeTextColumn.HeaderText = gb.ShapeText;
                shapeTextColumn.DataPropertyName = "Name";
                shapeTextColumn.ReadOnly = true;
                shapeTextColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                defaultPropertiesGridView.Columns.Add(shapeTextColumn);

                // === ComboBox Column ===
                stereotypeValues = DataTableColumnToList(ToGetEAObjectType(), 0, true);
                DataGridViewComboBoxColumn objectTypeColumn = new DataGridViewComboBoxColumn();
                objectTypeColumn.HeaderText = gb.ObjectType;
                objectTypeColumn.DataPropertyName = "ShapeDefaultStereotype";
                objectTypeColumn.DataSource = stereotypeValues;
                objectTypeColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                defaultPropertiesGridView.Columns.Add(objectTypeColumn);

                // === TextBox Column 4 ===
                DataGridViewTextBoxColumn pageNameColumn = new DataGridViewTextBoxColumn();
                pageNameColumn.HeaderText = gb.PageName;
                pageNameColumn.DataPropertyName = "PageName";
                pageNameColumn.ReadOnly = true;
                pageNameColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                defaultPropertiesGridView.Columns.Add(pageNameColumn);

                // Each row of Dtfinal must have a column named by every gb string used here. A
                // missing one makes the indexer throw, which is caught below.
                gb.ShapesList.Clear();
                foreach (DataRow row in Dtfinal.Rows)
                {
                    gb.ShapesList.Add(new Globals.VisioShape()
                    {
                        ShapeText = row[gb.ShapeText].ToString(),
                        ShapeDefaultElementtype = row[gb.ObjectType].ToString(),
                        ShapeDefaultStereotype = row[gb.Stereotype].ToString(),
                        Name = row[gb.ShapeName].ToString(),
                        ShapeOriginalName = row[gb.OriginalShapeName].ToString(),
                        PageName = row[gb.PageName].ToString()
                    });
                }
                // The DataSource is still null here, so the grid has no rows and this call only
                // sets Continue enabled. The constructor then disables it.
                ValidateAllObjectTypesSelected();

                // Bind the list to the DataGridView
                defaultPropertiesGridView.DataSource = null;
                // Passing the list to BindingList wraps it rather than copying it. Grid edits and
                // ApplyBulkMapping therefore change the same VisioShape objects that Continue
                // reads back.
                defaultPropertiesGridView.DataSource = new BindingList<Globals.VisioShape>(gb.ShapesList);
                defaultPropertiesGridView.Columns[2].Visible = false;

                // Populate bulk mapping dropdowns from loaded shapes.
                // No Stereotype dropdown here.
                PopulateBulkMappingCombos(gb.ShapesList, cmbBulkVisioShapeType, cmbBulkObjectType, null);

                defaultPropertiesGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
                defaultPropertiesGridView.RowHeadersVisible = false;
            }
            catch (Exception ex)
            {
                EAObdatoVisioImporter.Common.ErrorLogs.LogException(ex);
            }
        }

        /// <summary>
        /// Commits a combo choice as soon as it is made. Without this, CellValueChanged would fire
        /// only after the user leaves the cell, and Continue would lag one step behind.
        /// </summary>
        private void DefaultPropertiesGridView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (defaultPropertiesGridView.IsCurrentCellDirty)
            {
                defaultPropertiesGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        // Called when any cell changes
        private void DefaultPropertiesGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == 3) // Index of Object Type combo column
            {
                ValidateAllObjectTypesSelected();
            }
        }
        /// <summary>
        /// Checks the object type cell of every row and stops at the first one that is null or
        /// blank. For example, three rows with one blank type leave Continue disabled. An empty
        /// grid counts as complete.
        /// </summary>
        private void ValidateAllObjectTypesSelected()
        {
            bool allSelected = true;

            foreach (DataGridViewRow row in defaultPropertiesGridView.Rows)
            {
                if (row.Cells[3].Value == null || string.IsNullOrWhiteSpace(row.Cells[3].Value.ToString()))
                {
                    allSelected = false;
                    break;
                }
            }

            btnContinue.Enabled = allSelected;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            IsContinue = false;
            this.Close();
        }

        /// <summary>
        /// Writes the result table and closes. If an exception occurs, it is logged and the dialog
        /// stays open with IsContinue unchanged.
        /// </summary>
        private void btnContinue_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // The columns are Stereotype, then one per grid header (the hidden column's too),
                // then OriginalShapeName. A header equal to either fixed name makes Add throw a
                // duplicate-name error.
                DataTable dt2 = new DataTable();
                dt2.Columns.Add("Stereotype");
                foreach (DataGridViewColumn column in defaultPropertiesGridView.Columns)
                {
                    dt2.Columns.Add(column.HeaderText);
                }
                dt2.Columns.Add("OriginalShapeName");


                foreach (DataGridViewRow viewRow in defaultPropertiesGridView.Rows)
                {
                    var shape = viewRow.DataBoundItem as Globals.VisioShape;
                    if (shape != null)
                    {
                        DataRow newRow = dt2.NewRow();

                        // These literal names must match the gb header strings exactly, or the
                        // indexer throws. The shape-type header column is left unset.
                        newRow["Object Type"] = shape.ShapeDefaultElementtype;
                        // The combo edited ShapeDefaultStereotype, and that value goes here with a
                        // prefix. For example, Task becomes BPMN2.0::Task. Object Type instead
                        // keeps the element type read from the source row.
                        newRow["Stereotype"] = $"BPMN2.0::{shape.ShapeDefaultStereotype}";
                        newRow["OriginalShapeName"] = shape.ShapeOriginalName;
                        newRow["Shape Name"] = shape.Name;
                        newRow["Shape Text"] = shape.ShapeText;
                        newRow["Page Name"] = shape.PageName;

                        dt2.Rows.Add(newRow);
                    }
                }
                Dtfinal = dt2;
                IsContinue = true;
                this.Close();
            }
            catch (Exception ex)
            {
                EAObdatoVisioImporter.Common.ErrorLogs.LogException(ex);
            }

        }

        private void defaultPropertiesGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            try
            {

                if (defaultPropertiesGridView.Columns[e.ColumnIndex].Name == "Col2")
                {
                    int rowIndex = e.RowIndex;
                    int cellIndex = e.ColumnIndex;
                    var desc = defaultPropertiesGridView.Rows[rowIndex].Cells[cellIndex].Value?.ToString();
                }
            }
            catch (Exception ex)
            {
                EAObdatoVisioImporter.Common.ErrorLogs.LogException(ex);
            }
        }

        /// <summary>
        /// Entering a combo cell starts editing at once. BeginInvoke opens the drop-down only after
        /// the editing control has been shown, so a single click shows the list.
        /// </summary>
        private void defaultPropertiesGridView_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (defaultPropertiesGridView.Columns[e.ColumnIndex] is DataGridViewComboBoxColumn)
            {
                defaultPropertiesGridView.BeginEdit(true);
                if (defaultPropertiesGridView.EditingControl is ComboBox combo)
                {
                    this.BeginInvoke((MethodInvoker)(() => combo.DroppedDown = true));
                }
            }
        }
        #endregion

        /// <summary>
        /// Opens the help topic for importing a Visio diagram.
        /// </summary>
        private void EAObdatoUnMappedObjects_HelpButtonClicked(object sender, EventArgs e)
        {
            CommonUtilities.DoHelp("index.html#Importing_Visio_Diagram");
        }

        // Bulk mapping apply.
        // Stereotype is not used here (this dialog has no Stereotype dropdown).
        private void btnBulkApply_Click(object sender, EventArgs e)
        {
            try
            {
                // Index 0 counts as no choice, just like -1, so both give an empty string. An
                // empty object type is still passed on, and the message shows it as a pair of
                // quotes.
                var selVisioShapeType = cmbBulkVisioShapeType.SelectedIndex > 0 ? cmbBulkVisioShapeType.SelectedItem.ToString() : string.Empty;
                var selObjType        = cmbBulkObjectType.SelectedIndex     > 0 ? cmbBulkObjectType.SelectedItem.ToString()     : string.Empty;

                if (string.IsNullOrEmpty(selVisioShapeType))
                {
                    MessageBox.Show(LanguageUtilities.GetStringValue("BULK_MAPPING_SELECT_VISIO_SHAPE_TYPE"),
                        LanguageUtilities.GetStringValue("BULK_MAPPING"),
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // gb.ShapesList is the source of truth for the grid.
                int matched = ApplyBulkMapping(gb.ShapesList, selVisioShapeType, selObjType);
                defaultPropertiesGridView.Refresh();
                ValidateAllObjectTypesSelected();

                string assignedLabel = string.IsNullOrWhiteSpace(selObjType) ? "\"\"" : selObjType;
                MessageBox.Show($"{matched} shapes mapped to '{assignedLabel}'.",
                    LanguageUtilities.GetStringValue("BULK_MAPPING"),
                    MessageBoxButtons.OK, MessageBoxIcon.Information);

                // Resets both pickers to their first entry. This assumes each combo holds at least
                // one item, otherwise setting index 0 throws.
                cmbBulkVisioShapeType.SelectedIndex = 0;
                cmbBulkObjectType.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                Common.ErrorLogs.LogException(ex);
            }
        }

        /// <summary>
        /// Disposes the designer component container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls and wires the button, CellEnter, CellEndEdit and help
        /// handlers. The value-change and dirty-state handlers are attached in the constructor
        /// instead.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EAObdatoUnMappedObjects));
            this.defaultPropertiesGridView = new System.Windows.Forms.DataGridView();
            this.btnContinue = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.lblBulkMapping = new System.Windows.Forms.Label();
            this.cmbBulkVisioShapeType = new System.Windows.Forms.ComboBox();
            this.cmbBulkObjectType = new System.Windows.Forms.ComboBox();
            this.btnBulkApply = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.defaultPropertiesGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // defaultPropertiesGridView
            // 
            this.defaultPropertiesGridView.AllowUserToResizeRows = false;
            this.defaultPropertiesGridView.BackgroundColor = System.Drawing.Color.White;
            this.defaultPropertiesGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.defaultPropertiesGridView.Location = new System.Drawing.Point(11, 50);
            this.defaultPropertiesGridView.Margin = new System.Windows.Forms.Padding(2);
            this.defaultPropertiesGridView.Name = "defaultPropertiesGridView";
            this.defaultPropertiesGridView.RowHeadersWidth = 51;
            this.defaultPropertiesGridView.RowTemplate.Height = 24;
            this.defaultPropertiesGridView.Size = new System.Drawing.Size(638, 240);
            this.defaultPropertiesGridView.TabIndex = 0;
            this.defaultPropertiesGridView.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.defaultPropertiesGridView_CellEndEdit);
            this.defaultPropertiesGridView.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.defaultPropertiesGridView_CellEnter);
            // 
            // btnContinue
            // 
            this.btnContinue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnContinue.Location = new System.Drawing.Point(474, 294);
            this.btnContinue.Margin = new System.Windows.Forms.Padding(2);
            this.btnContinue.Name = "btnContinue";
            this.btnContinue.Size = new System.Drawing.Size(76, 28);
            this.btnContinue.TabIndex = 1;
            this.btnContinue.Text = "&Continue";
            this.btnContinue.UseVisualStyleBackColor = true;
            this.btnContinue.Click += new System.EventHandler(this.btnContinue_Click);
            // 
            // btnClose
            // 
            this.btnClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnClose.Location = new System.Drawing.Point(579, 294);
            this.btnClose.Margin = new System.Windows.Forms.Padding(2);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(70, 28);
            this.btnClose.TabIndex = 2;
            this.btnClose.Text = "&Cancel";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // lblBulkMapping
            // 
            this.lblBulkMapping.AutoSize = true;
            this.lblBulkMapping.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBulkMapping.Location = new System.Drawing.Point(11, 19);
            this.lblBulkMapping.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblBulkMapping.Name = "lblBulkMapping";
            this.lblBulkMapping.Size = new System.Drawing.Size(97, 17);
            this.lblBulkMapping.TabIndex = 4;
            this.lblBulkMapping.Text = "Bulk Mapping:";
            // 
            // cmbBulkVisioShapeType
            // 
            this.cmbBulkVisioShapeType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBulkVisioShapeType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbBulkVisioShapeType.FormattingEnabled = true;
            this.cmbBulkVisioShapeType.Location = new System.Drawing.Point(112, 14);
            this.cmbBulkVisioShapeType.Margin = new System.Windows.Forms.Padding(2);
            this.cmbBulkVisioShapeType.Name = "cmbBulkVisioShapeType";
            this.cmbBulkVisioShapeType.Size = new System.Drawing.Size(200, 25);
            this.cmbBulkVisioShapeType.TabIndex = 5;
            // 
            // cmbBulkObjectType
            // 
            this.cmbBulkObjectType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBulkObjectType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbBulkObjectType.FormattingEnabled = true;
            this.cmbBulkObjectType.Location = new System.Drawing.Point(367, 14);
            this.cmbBulkObjectType.Margin = new System.Windows.Forms.Padding(2);
            this.cmbBulkObjectType.Name = "cmbBulkObjectType";
            this.cmbBulkObjectType.Size = new System.Drawing.Size(200, 25);
            this.cmbBulkObjectType.TabIndex = 6;
            // 
            // btnBulkApply
            // 
            this.btnBulkApply.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnBulkApply.Location = new System.Drawing.Point(579, 13);
            this.btnBulkApply.Margin = new System.Windows.Forms.Padding(2);
            this.btnBulkApply.Name = "btnBulkApply";
            this.btnBulkApply.Size = new System.Drawing.Size(69, 25);
            this.btnBulkApply.TabIndex = 7;
            this.btnBulkApply.Text = "Apply";
            this.btnBulkApply.UseVisualStyleBackColor = true;
            this.btnBulkApply.Click += new System.EventHandler(this.btnBulkApply_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.label1.Location = new System.Drawing.Point(324, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(32, 25);
            this.label1.TabIndex = 25;
            this.label1.Text = "→";
            // 
            // EAObdatoUnMappedObjects
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(659, 337);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnBulkApply);
            this.Controls.Add(this.cmbBulkObjectType);
            this.Controls.Add(this.cmbBulkVisioShapeType);
            this.Controls.Add(this.lblBulkMapping);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnContinue);
            this.Controls.Add(this.defaultPropertiesGridView);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.88F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EAObdatoUnMappedObjects";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "UnMapped Objects";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.EAObdatoUnMappedObjects_HelpButtonClicked);
            ((System.ComponentModel.ISupportInitialize)(this.defaultPropertiesGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
