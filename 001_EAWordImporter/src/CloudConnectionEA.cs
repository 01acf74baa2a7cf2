using System;
using System.Windows.Forms;

namespace EAWordImporter
{
    /// <summary>
    /// Asks for a cloud repository (connection name, protocol, server, port, model). OK fills
    /// CommonUtilities.CloudCredentialsEA; Cancel sets it to null, so the caller connects to nothing.
    /// </summary>
    public class CloudConnectionEA : Form
    {
        private TextBox textBoxConnectionName;
        private ComboBox comboBoxProtocol;
        private TextBox textBoxServer;
        private TextBox textBoxPort;
        private TextBox textBoxModel;
        private Button buttonOk;
        private Button buttonCancel;

        public CloudConnectionEA()
        {
            InitializeComponent();
            // Because the value is reset here, closing the window by any route other than OK
            // leaves it null.
            CommonUtilities.CloudCredentialsEA = null;
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // Whitespace-only input counts as blank. The connection name may be empty.
            if (textBoxServer.Text.Trim() == "" || textBoxPort.Text.Trim() == "" || textBoxModel.Text.Trim() == "")
            {
                MessageBox.Show("Enter the server, the port and the model.", Session.ProductName);
                return;
            }
            CommonUtilities.CloudCredentialsEA = new CommonUtilities.CloudConnection
            {
                ConnectionName = textBoxConnectionName.Text.Trim(),
                Protocol = comboBoxProtocol.Text,
                ServerAddress = textBoxServer.Text.Trim(),
                Port = textBoxPort.Text.Trim(),
                ModelName = textBoxModel.Text.Trim()
            };
            // The OK button carries no DialogResult of its own, so it is set here. Esc goes
            // through buttonCancel_Click because that button is the CancelButton.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            CommonUtilities.CloudCredentialsEA = null;
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void InitializeComponent()
        {
            string[] captions = { "Connection name:", "Protocol:", "Server:", "Port:", "Model:" };
            for (int i = 0; i < captions.Length; i++)
                this.Controls.Add(new Label { Location = new System.Drawing.Point(12, 15 + 30 * i), Size = new System.Drawing.Size(110, 20), Text = captions[i] });
            this.textBoxConnectionName = new TextBox { Location = new System.Drawing.Point(125, 12), Size = new System.Drawing.Size(220, 22) };
            this.comboBoxProtocol = new ComboBox { Location = new System.Drawing.Point(125, 42), Size = new System.Drawing.Size(220, 22), DropDownStyle = ComboBoxStyle.DropDownList };
            this.comboBoxProtocol.Items.AddRange(new object[] { "https://", "http://" });
            this.comboBoxProtocol.SelectedIndex = 0;
            this.textBoxServer = new TextBox { Location = new System.Drawing.Point(125, 72), Size = new System.Drawing.Size(220, 22) };
            this.textBoxPort = new TextBox { Location = new System.Drawing.Point(125, 102), Size = new System.Drawing.Size(220, 22) };
            this.textBoxModel = new TextBox { Location = new System.Drawing.Point(125, 132), Size = new System.Drawing.Size(220, 22) };
            this.buttonOk = new Button { Location = new System.Drawing.Point(189, 168), Size = new System.Drawing.Size(75, 25), Text = "&OK" };
            this.buttonCancel = new Button { Location = new System.Drawing.Point(270, 168), Size = new System.Drawing.Size(75, 25), Text = "&Cancel" };
            this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            this.Controls.AddRange(new Control[] { textBoxConnectionName, comboBoxProtocol, textBoxServer, textBoxPort, textBoxModel, buttonOk, buttonCancel });
            this.AcceptButton = buttonOk;
            this.CancelButton = buttonCancel;
            this.ClientSize = new System.Drawing.Size(360, 205);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Cloud Connection";
        }
    }
}
