using EAObdatoVisioImporter.Common;
using System;
using System.Reflection;
using System.Windows.Forms;

namespace EAObdatoVisioImporter.Model
{
    /// <summary>
    /// Product, version and licence state. -1 marks a full licence, a positive number the trial
    /// days left; zero or any other negative value shows as an invalid licence.
    /// </summary>
    public class EAObdatoAboutForm : Form
    {
        private Label productName;
        private Label version;
        private Label license;
        private Button btnClose;

        public EAObdatoAboutForm(int nTrialDays)
        {
            InitializeComponent();
            var assembly = Assembly.GetExecutingAssembly();
            var product = (AssemblyProductAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyProductAttribute));
            productName.Text = product != null ? product.Product : "";
            version.Text = string.Format("Version {0}", assembly.GetName().Version);
            if (nTrialDays == -1)
            {
                license.Text = "Licensed User";
            }
            else if (nTrialDays > 0)
            {
                license.Text = string.Format("Trial Version: {0} days remaining", nTrialDays);
            }
            else
            {
                license.Text = "Invalid License";
            }
        }

        private void InitializeComponent()
        {
            this.productName = new Label { Location = new System.Drawing.Point(12, 12), Size = new System.Drawing.Size(300, 20) };
            this.version = new Label { Location = new System.Drawing.Point(12, 36), Size = new System.Drawing.Size(300, 20) };
            this.license = new Label { Location = new System.Drawing.Point(12, 60), Size = new System.Drawing.Size(300, 20) };
            this.btnClose = new Button { Text = "&Close", Location = new System.Drawing.Point(237, 90), Size = new System.Drawing.Size(75, 25), DialogResult = DialogResult.Cancel };
            this.Controls.AddRange(new Control[] { productName, version, license, btnClose });
            this.CancelButton = btnClose;
            this.ClientSize = new System.Drawing.Size(324, 127);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "About " + Session.ProductName;
        }
    }
}
