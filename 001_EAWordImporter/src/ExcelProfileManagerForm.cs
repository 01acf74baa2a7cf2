/*
 * Lists the saved profiles of the import kind in Session.currentImport in a read-only grid, where
 * the user can edit or delete one, or create one for the two Excel kinds. Each action opens a
 * modal form or a confirmation and then calls LoadProfiles, so the grid is rebuilt from the
 * profile list rather than patched. Edit and delete act on the grid's current row, taking the
 * profile name from the first cell and the profile type from the third.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace EAWordImporter
{
    /// <summary>
    /// The suite's profile manager: the system and user profiles of the current kind
    /// (Session.currentImport), the kind's edit form opened on the chosen one, the user's profile
    /// deleted, and for Excel profiles a new one made.
    /// </summary>
    public class ExcelProfileManagerForm : Form
    {
        private DataGridView profilesGridView;
        private Button buttonEdit;
        private Button buttonDelete;
        private Button buttonNew;
        private Button buttonClose;

        /// <summary>
        /// InitializeComponent must run before LoadProfiles, because LoadProfiles sets the
        /// DataSource of the grid that InitializeComponent creates.
        /// </summary>
        public ExcelProfileManagerForm()
        {
            InitializeComponent();
            this.Text = LanguageUtilities.GetStringValue("PROFILE_MANAGER");
            LoadProfiles();
        }

        /// <summary>The edit form of the current kind's profiles, opened on the named one; null for a kind without one.</summary>
        private static Form EditProfileForm(string profileName)
        {
            switch (Session.currentImport)
            {
                case Globals.ImportType.itWord:
                    return new WordEditProfileForm(true, profileName);
                case Globals.ImportType.itExcel:
                case Globals.ImportType.itExcelConnector:
                    return new ExcelCreateProfileForm(profileName);
                case Globals.ImportType.itExpexcel:
                    return new ExportEAtoExcelFormNew(profileName);
                default:
                    return null;
            }
        }

        /// <summary>Lists the kind's profiles: those of the system folder, then the user's.</summary>
        private void LoadProfiles()
        {
            DataTable profiles = CommonUtilities.GetProfilesList(false, true);
            DataTable dt = new DataTable();
            dt.Columns.Add("Profile Name");
            dt.Columns.Add("Profile Description");
            dt.Columns.Add("Profile Type");
            foreach (DataRow row in profiles.Rows)
            {
                // Source rows whose ProfileType is "1" or "3" are shown as system-defined, and any
                // other value as user-defined. The delete handler compares the third cell with the
                // same constant.
                string type = row["ProfileType"].ToString() == "1" || row["ProfileType"].ToString() == "3"
                    ? Globals.PROFILE_TYPE_SYSTEM_DEFINED : Globals.PROFILE_TYPE_USER_DEFINED;
                dt.Rows.Add(row["ProfileName"], row["ProfileDesc"], type);
            }
            profilesGridView.DataSource = dt;
        }

        private void buttonEdit_Click(object sender, EventArgs e)
        {
            try
            {
                if (profilesGridView.CurrentRow == null)
                {
                    MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_SELECT_PROFILE"), Session.ProductName);
                    return;
                }
                // The using block disposes the modal form after it closes. For a kind without an
                // edit form, the method returns inside the block and the list is not reloaded.
                using (Form editForm = EditProfileForm(profilesGridView.CurrentRow.Cells[0].Value.ToString()))
                {
                    if (editForm == null) return;
                    editForm.ShowDialog(this);
                }
                LoadProfiles();
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        private void buttonDelete_Click(object sender, EventArgs e)
        {
            try
            {
                if (profilesGridView.CurrentRow == null)
                {
                    MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_SELECT_PROFILE"), Session.ProductName);
                    return;
                }
                if (profilesGridView.CurrentRow.Cells[2].Value.ToString() == Globals.PROFILE_TYPE_SYSTEM_DEFINED)
                {
                    MessageBox.Show(LanguageUtilities.GetStringValue("SYSTEM_DEFINED_PROFILE_CANNOT_BE_DELETED"), Session.ProductName);
                    return;
                }
                // The folder follows the kind: the Word folder, the export folder, or the Excel
                // folder for both Excel kinds. The path is plain concatenation, so no separator is
                // added here.
                string folder = Session.currentImport == Globals.ImportType.itWord ? Globals.UWProfileDirPath
                    : Session.currentImport == Globals.ImportType.itExpexcel ? Globals.ExpexcelProfileDirPath : Globals.UEProfileDirPath;
                if (MessageBox.Show(LanguageUtilities.GetStringValue("DELETE_PROFILE_CONFIRMATION"), Session.ProductName, MessageBoxButtons.YesNo) == DialogResult.Yes)
                    File.Delete(folder + profilesGridView.CurrentRow.Cells[0].Value + Globals.ProfileFileExtension);
                // The list reloads even when the user answers No.
                LoadProfiles();
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        private void buttonNew_Click(object sender, EventArgs e)
        {
            // This is reached only for the two Excel kinds, because the button is hidden for the
            // others.
            using (ExcelCreateProfileForm createProfileForm = new ExcelCreateProfileForm())
                createProfileForm.ShowDialog(this);
            LoadProfiles();
        }

        /// <summary>
        /// The New button's visibility is fixed from the kind at the moment the form is built.
        /// Double-clicking a data row runs the edit handler, and the header row (index -1) is
        /// ignored.
        /// </summary>
        private void InitializeComponent()
        {
            this.profilesGridView = new DataGridView
            {
                Location = new System.Drawing.Point(12, 12), Size = new System.Drawing.Size(560, 260),
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
                ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false, MultiSelect = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                RowHeadersVisible = false
            };
            this.buttonEdit = new Button { Location = new System.Drawing.Point(416, 282), Size = new System.Drawing.Size(75, 25), Text = "&Edit", Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            this.buttonClose = new Button { Location = new System.Drawing.Point(497, 282), Size = new System.Drawing.Size(75, 25), Text = LanguageUtilities.GetStringValue("CLOSE"), DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            this.buttonDelete = new Button { Location = new System.Drawing.Point(335, 282), Size = new System.Drawing.Size(75, 25), Text = "&Delete", Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            this.buttonNew = new Button { Location = new System.Drawing.Point(254, 282), Size = new System.Drawing.Size(75, 25), Text = "&New", Anchor = AnchorStyles.Bottom | AnchorStyles.Right,
                Visible = Session.currentImport == Globals.ImportType.itExcel || Session.currentImport == Globals.ImportType.itExcelConnector };
            this.buttonEdit.Click += new EventHandler(this.buttonEdit_Click);
            this.buttonDelete.Click += new EventHandler(this.buttonDelete_Click);
            this.buttonNew.Click += new EventHandler(this.buttonNew_Click);
            this.profilesGridView.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) buttonEdit_Click(s, e); };
            // The size comes before the controls, whose anchors keep their distances to its edges.
            this.ClientSize = new System.Drawing.Size(584, 317);
            this.Controls.AddRange(new Control[] { profilesGridView, buttonNew, buttonDelete, buttonEdit, buttonClose });
            this.CancelButton = buttonClose;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
        }
    }
}
