using System;
using System.Drawing;
using System.Windows.Forms;

namespace EAWordImporter
{
    /// <summary>
    /// The wizard's designer part: the controls declared in WordEditProfileForm.cs, laid out one
    /// step above the other (only the current step's group is visible), the preview to the right
    /// (shown from step 2 on, when the form widens), and the handlers of the other parts wired.
    /// </summary>
    public partial class WordEditProfileForm
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.imageList1 = new ImageList(this.components);
            this.imageList2 = new ImageList(this.components) { ColorDepth = ColorDepth.Depth32Bit, ImageSize = new Size(16, 16) };
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();

            this.pictureBoxStatus = new PictureBox { Location = new Point(12, 12), Size = new Size(620, 50) };
            this.labelStepGuide = new Label { Location = new Point(12, 68), Size = new Size(620, 34) };

            // Step 1: the profile, the sample document, and how it holds properties and definitions.
            this.groupBoxStep1 = new GroupBox { Location = new Point(12, 105), Size = new Size(620, 115) };
            this.labelProfileName = new Label { Location = new Point(10, 22), Size = new Size(115, 20) };
            this.ProfileNameTextBox = new TextBox { Location = new Point(130, 20), Size = new Size(475, 20) };
            this.labelProfileDesc = new Label { Location = new Point(10, 50), Size = new Size(115, 20) };
            this.ProfileDescTextBox = new TextBox { Location = new Point(130, 48), Size = new Size(475, 20) };
            this.labelSampleDocument = new Label { Location = new Point(10, 78), Size = new Size(115, 20) };
            this.DocumentFilePathTextBox = new TextBox { Location = new Point(130, 76), Size = new Size(385, 20) };
            this.buttonBrowse = new Button { Location = new Point(520, 74), Size = new Size(85, 24) };
            this.groupBoxStep1.Controls.AddRange(new Control[] { labelProfileName, ProfileNameTextBox, labelProfileDesc, ProfileDescTextBox, labelSampleDocument, DocumentFilePathTextBox, buttonBrowse });

            // The radio buttons' Tags are the table types a profile stores (elementPropertiesTableType,
            // elementDefinitionsTableType): -1 none, 0 inline text, 1 same cell, 2 right cell, 3 row below;
            // headers in the first row 1, in the first column 2.
            this.groupBoxEP = new GroupBox { Location = new Point(12, 225), Size = new Size(330, 205) };
            this.radioButtonEPStructNone = new RadioButton { Location = new Point(10, 20), Size = new Size(310, 22), Tag = "-1", Checked = true };
            this.radioButtonEPStructInlineText = new RadioButton { Location = new Point(10, 45), Size = new Size(310, 22), Tag = "0" };
            this.radioButtonEPStructValueInSameCell = new RadioButton { Location = new Point(10, 70), Size = new Size(310, 22), Tag = "1" };
            this.radioButtonEPStructValueInSameRowRightCell = new RadioButton { Location = new Point(10, 95), Size = new Size(310, 22), Tag = "2" };
            this.radioButtonEPStructValueInBelowRowSameColumn = new RadioButton { Location = new Point(10, 120), Size = new Size(310, 22), Tag = "3" };
            this.labelDelimitedBy = new Label { Location = new Point(10, 160), Size = new Size(120, 20) };
            this.PropertyDelimiterTextBox = new TextBox { Location = new Point(135, 158), Size = new Size(40, 20), Text = ":" };
            this.groupBoxEP.Controls.AddRange(new Control[] { radioButtonEPStructNone, radioButtonEPStructInlineText, radioButtonEPStructValueInSameCell, radioButtonEPStructValueInSameRowRightCell, radioButtonEPStructValueInBelowRowSameColumn, labelDelimitedBy, PropertyDelimiterTextBox });

            this.groupBoxED = new GroupBox { Location = new Point(352, 225), Size = new Size(280, 205) };
            this.radioButtonEDStructNone = new RadioButton { Location = new Point(10, 20), Size = new Size(260, 22), Tag = "-1", Checked = true };
            this.radioButtonEDStructHeaderInRow = new RadioButton { Location = new Point(10, 45), Size = new Size(260, 22), Tag = "1" };
            this.radioButtonEDStructHeaderInColumn = new RadioButton { Location = new Point(10, 70), Size = new Size(260, 22), Tag = "2" };
            this.groupBoxED.Controls.AddRange(new Control[] { radioButtonEDStructNone, radioButtonEDStructHeaderInRow, radioButtonEDStructHeaderInColumn });

            // Steps 2 to 5: a grid each; steps 3 and 4 with their connector and copy buttons, step 5 with the hierarchy buttons.
            this.Step2GroupBox = new GroupBox { Location = new Point(12, 105), Size = new Size(620, 325) };
            this.stylesGridView = NewGrid(new Point(10, 20), new Size(600, 295));
            this.Step2GroupBox.Controls.Add(stylesGridView);

            this.Step3GroupBox = new GroupBox { Location = new Point(12, 105), Size = new Size(620, 325) };
            this.propertiesGridView = NewGrid(new Point(10, 20), new Size(600, 260));
            this.buttonConfigureDocCon = new Button { Location = new Point(10, 288), Size = new Size(180, 26), Enabled = false };
            this.CopyValuesToEmptyCell = new Button { Location = new Point(200, 288), Size = new Size(220, 26), Visible = false };
            this.Step3GroupBox.Controls.AddRange(new Control[] { propertiesGridView, buttonConfigureDocCon, CopyValuesToEmptyCell });

            this.Step4GroupBox = new GroupBox { Location = new Point(12, 105), Size = new Size(620, 325) };
            this.tableHeadersGridView = NewGrid(new Point(10, 20), new Size(600, 260));
            this.buttonConfigureCon = new Button { Location = new Point(10, 288), Size = new Size(180, 26), Enabled = false };
            this.ColumnValuesToBlankCell = new Button { Location = new Point(200, 288), Size = new Size(220, 26), Visible = false };
            this.Step4GroupBox.Controls.AddRange(new Control[] { tableHeadersGridView, buttonConfigureCon, ColumnValuesToBlankCell });

            this.Step5GroupBox = new GroupBox { Location = new Point(12, 105), Size = new Size(620, 325) };
            this.hierarchiesGridView = NewGrid(new Point(10, 20), new Size(600, 260));
            this.buttonResetHierarchy = new Button { Location = new Point(10, 288), Size = new Size(160, 26) };
            this.buttonApplyAutoHierarchy = new Button { Location = new Point(180, 288), Size = new Size(160, 26) };
            this.Step5GroupBox.Controls.AddRange(new Control[] { hierarchiesGridView, buttonResetHierarchy, buttonApplyAutoHierarchy });

            // Step 6: the review, three blocks (styles, properties, table headers) opened one at a time (SetBlockPosition).
            this.Step6GroupBox = new GroupBox { Location = new Point(12, 105), Size = new Size(620, 325) };
            this.pictureBox1 = new PictureBox { Location = new Point(10, 28), Size = new Size(16, 16), Cursor = Cursors.Hand };
            this.pictureBox2 = new PictureBox { Location = new Point(10, 53), Size = new Size(16, 16), Cursor = Cursors.Hand };
            this.pictureBox3 = new PictureBox { Location = new Point(10, 78), Size = new Size(16, 16), Cursor = Cursors.Hand };
            this.labelBlock1 = new Label { Location = new Point(30, 25), Size = new Size(580, 20), Cursor = Cursors.Hand };
            this.labelBlock2 = new Label { Location = new Point(30, 50), Size = new Size(580, 20), Cursor = Cursors.Hand };
            this.labelBlock3 = new Label { Location = new Point(30, 75), Size = new Size(580, 20), Cursor = Cursors.Hand };
            this.groupBox1 = new GroupBox { Location = new Point(10, 45), Size = new Size(600, 200) };
            this.dataGridView1 = NewGrid(new Point(5, 12), new Size(590, 180));
            this.groupBox1.Controls.Add(dataGridView1);
            this.Step6GroupBox.Controls.AddRange(new Control[] { pictureBox1, pictureBox2, pictureBox3, labelBlock1, labelBlock2, labelBlock3, groupBox1 });

            // Rules above the buttons: step 1's, and step 2's.
            this.groupBox2 = new GroupBox { Location = new Point(12, 433), Size = new Size(620, 2) };
            this.groupBox3 = new GroupBox { Location = new Point(12, 433), Size = new Size(620, 2), Visible = false };

            // The preview, beside the steps; the form widens to show it from step 2 on.
            this.groupBoxPreview = new GroupBox { Location = new Point(642, 12), Size = new Size(300, 423) };
            this.labelStepPreviewGuide = new Label { Location = new Point(10, 20), Size = new Size(280, 34) };
            this.treeView1 = new PreviewTreeView { Location = new Point(10, 58), Size = new Size(280, 355), ImageList = this.imageList2 };
            this.groupBoxPreview.Controls.AddRange(new Control[] { labelStepPreviewGuide, treeView1 });

            this.buttonHelp = new Button { Location = new Point(12, 443), Size = new Size(75, 25) };
            this.buttonPrevious = new Button { Location = new Point(314, 443), Size = new Size(75, 25) };
            this.buttonNext = new Button { Location = new Point(395, 443), Size = new Size(75, 25) };
            this.buttonCreate = new Button { Location = new Point(476, 443), Size = new Size(75, 25) };
            this.buttonClose = new Button { Location = new Point(557, 443), Size = new Size(75, 25) };

            this.buttonNext.Click += new EventHandler(this.NextButton_Click);
            this.buttonPrevious.Click += new EventHandler(this.PreviousButton_Click);
            this.buttonCreate.Click += new EventHandler(this.CreateButton_Click);
            this.buttonClose.Click += new EventHandler(this.CloseButton_Click);
            this.buttonBrowse.Click += new EventHandler(this.BrowseButton_Click);
            this.buttonConfigureDocCon.Click += new EventHandler(this.buttonConfigureDocCon_Click);
            this.buttonConfigureCon.Click += new EventHandler(this.buttonConfigureCon_Click);
            this.buttonHelp.Click += new EventHandler(this.buttonHelp_Click);
            this.buttonResetHierarchy.Click += new EventHandler(this.buttonResetHierarchy_Click);
            this.buttonApplyAutoHierarchy.Click += new EventHandler(this.buttonApplyAutoHierarchy_Click);
            this.labelBlock1.Click += new EventHandler(this.labelBlock1_Click);
            this.labelBlock2.Click += new EventHandler(this.labelBlock2_Click);
            this.labelBlock3.Click += new EventHandler(this.labelBlock3_Click);
            this.pictureBox1.Click += new EventHandler(this.pictureBox1_Click);
            this.pictureBox2.Click += new EventHandler(this.pictureBox2_Click);
            this.pictureBox3.Click += new EventHandler(this.pictureBox3_Click);
            this.propertiesGridView.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(this.propertiesGridView_EditingControlShowing);
            this.propertiesGridView.CellValueChanged += new DataGridViewCellEventHandler(this.propertiesGridView_CellValueChanged);
            this.propertiesGridView.CurrentCellDirtyStateChanged += new EventHandler(this.propertiesGridView_CurrentCellDirtyStateChanged);
            this.propertiesGridView.CellEndEdit += new DataGridViewCellEventHandler(this.propertiesGridView_CellEndEdit);
            this.propertiesGridView.CellContentClick += new DataGridViewCellEventHandler(this.propertiesGridView_CellContentClick);
            this.tableHeadersGridView.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(this.tableHeadersGridView_EditingControlShowing);
            this.tableHeadersGridView.CellFormatting += new DataGridViewCellFormattingEventHandler(this.tableHeadersGridView_CellFormatting);
            this.tableHeadersGridView.CellValueChanged += new DataGridViewCellEventHandler(this.tableHeadersGridView_CellValueChanged);
            this.tableHeadersGridView.CurrentCellDirtyStateChanged += new EventHandler(this.tableHeadersGridView_CurrentCellDirtyStateChanged);
            this.tableHeadersGridView.DataError += new DataGridViewDataErrorEventHandler(this.tableHeadersGridView_DataError);
            this.tableHeadersGridView.CellContentClick += new DataGridViewCellEventHandler(this.tableHeadersGridView_CellContentClick);
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            this.FormClosing += new FormClosingEventHandler(this.CreateProfileForm_FormClosing);

            this.Controls.AddRange(new Control[] { pictureBoxStatus, labelStepGuide, groupBoxStep1, groupBoxEP, groupBoxED, Step2GroupBox, Step3GroupBox, Step4GroupBox, Step5GroupBox, Step6GroupBox, groupBox2, groupBox3, groupBoxPreview, buttonHelp, buttonPrevious, buttonNext, buttonCreate, buttonClose });
            this.ClientSize = new Size(644, 480);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
        }

        private static DataGridView NewGrid(Point location, Size size)
        {
            return new DataGridView
            {
                Location = location, Size = size, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
                RowHeadersVisible = false, MultiSelect = false
            };
        }
    }
}
