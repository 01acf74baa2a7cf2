using System.Windows.Forms;

namespace EAWordImporter
{
    /// <summary>
    /// A small modeless window that tells the user to wait while a long step runs (opening a
    /// model, loading, refreshing). The caller shows it, does the work and closes it.
    /// </summary>
    public class AlertMessages : Form
    {
        private Label labelMessage;

        public AlertMessages() : this(string.Empty, null)
        {
        }

        /// <param name="message">the text shown</param>
        /// <param name="owner">the window it stays above, or null</param>
        public AlertMessages(string message, object owner)
        {
            InitializeComponent();
            labelMessage.Text = message;
            if (owner is Form form)
                this.Owner = form;
        }

        private void InitializeComponent()
        {
            this.labelMessage = new Label { Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter };
            this.Controls.Add(labelMessage);
            this.ClientSize = new System.Drawing.Size(320, 80);
            this.ControlBox = false;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = Session.ProductName;
            this.TopMost = true;
        }
    }
}
