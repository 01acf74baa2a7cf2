using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace EAWordImporter
{
    /// <summary>
    /// Shown after a synchronised import: names the document the identifiers were written to
    /// (Session.BackUpPath) and offers to open it.
    /// </summary>
    public class OpenSyncDocument : Form
    {
        private Label labelMessage;
        private Button buttonOpen;
        private Button buttonClose;

        public OpenSyncDocument()
        {
            InitializeComponent();
            labelMessage.Text = "The synchronised document was saved as:" + Environment.NewLine + Session.BackUpPath;
        }

        private void buttonOpen_Click(object sender, EventArgs e)
        {
            try
            {
                // UseShellExecute opens the file with the program the shell associates with its
                // type. On .NET Core it defaults to false, and Process.Start would then try to run
                // the path as an executable.
                Process.Start(new ProcessStartInfo(Session.BackUpPath) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
                MessageBox.Show(ex.Message, Session.ProductName);
            }
            // The form closes whether or not opening worked. A failure is logged and shown first.
            this.Close();
        }

        private void InitializeComponent()
        {
            this.labelMessage = new Label { Location = new System.Drawing.Point(12, 12), Size = new System.Drawing.Size(400, 50) };
            this.buttonOpen = new Button { Location = new System.Drawing.Point(256, 70), Size = new System.Drawing.Size(75, 25), Text = "&Open" };
            this.buttonClose = new Button { Location = new System.Drawing.Point(337, 70), Size = new System.Drawing.Size(75, 25), Text = "&Close", DialogResult = DialogResult.Cancel };
            this.buttonOpen.Click += new EventHandler(this.buttonOpen_Click);
            this.Controls.AddRange(new Control[] { labelMessage, buttonOpen, buttonClose });
            this.CancelButton = buttonClose;
            this.ClientSize = new System.Drawing.Size(424, 106);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = Session.ProductName;
        }
    }
}
