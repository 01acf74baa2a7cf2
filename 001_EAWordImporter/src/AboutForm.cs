/*
 * Shows a fixed-size about dialog for whichever assembly the caller passes: its product, company
 * and description attributes, its version, and a licence line worked out from a day count. The
 * constructor builds the controls before filling them, and the window title reuses the product
 * text.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace EAWordImporter
{
    /// <summary>
    /// The about box of the suite's add-ins: product, version, company and description of the
    /// add-in's assembly, and the licence state from EAWI.CheckLicense.
    /// </summary>
    public class AboutForm : Form
    {
        private Label labelProduct;
        private Label labelVersion;
        private Label labelCompany;
        private Label labelLicense;
        private TextBox textBoxDescription;
        private Button buttonClose;

        /// <param name="nTrialDays">-1 licensed, above 0 the trial days left, otherwise no valid licence</param>
        /// <param name="assembly">the add-in's assembly</param>
        public AboutForm(int nTrialDays, Assembly assembly)
        {
            InitializeComponent();
            // Attribute returns null when the assembly lacks the attribute, so the label falls
            // back to empty instead of throwing, and the title then reads just "About ".
            labelProduct.Text = Attribute<AssemblyProductAttribute>(assembly)?.Product ?? "";
            labelVersion.Text = string.Format("Version {0}", assembly.GetName().Version);
            labelCompany.Text = Attribute<AssemblyCompanyAttribute>(assembly)?.Company ?? "";
            textBoxDescription.Text = Attribute<AssemblyDescriptionAttribute>(assembly)?.Description ?? "";
            labelLicense.Text = LicenseText(nTrialDays);
            this.Text = "About " + labelProduct.Text;
        }

        /// <summary>The licence line of the box: "Licensed User", the trial days left, or "Invalid License".</summary>
        public static string LicenseText(int nTrialDays)
        {
            // For example, -1 gives "Licensed User" and 12 gives "Trial Version: 12 days
            // remaining", while 0 or any other negative value, such as -2, gives "Invalid
            // License".
            if (nTrialDays == -1)
                return "Licensed User";
            else if (nTrialDays > 0)
                return string.Format("Trial Version: {0} days remaining", nTrialDays);
            else
                return "Invalid License";
        }

        private static T Attribute<T>(Assembly assembly) where T : System.Attribute
        {
            // The first match declared on the assembly is taken.
            object[] attributes = assembly.GetCustomAttributes(typeof(T), false);
            return attributes.Length == 0 ? null : (T)attributes[0];
        }

        private void InitializeComponent()
        {
            this.labelProduct = new Label { Location = new System.Drawing.Point(12, 12), Size = new System.Drawing.Size(360, 20), Font = new System.Drawing.Font(Control.DefaultFont, System.Drawing.FontStyle.Bold) };
            this.labelVersion = new Label { Location = new System.Drawing.Point(12, 36), Size = new System.Drawing.Size(360, 20) };
            this.labelCompany = new Label { Location = new System.Drawing.Point(12, 60), Size = new System.Drawing.Size(360, 20) };
            this.labelLicense = new Label { Location = new System.Drawing.Point(12, 84), Size = new System.Drawing.Size(360, 20) };
            this.textBoxDescription = new TextBox { Location = new System.Drawing.Point(12, 110), Size = new System.Drawing.Size(360, 60), Multiline = true, ReadOnly = true };
            this.buttonClose = new Button { Location = new System.Drawing.Point(297, 180), Size = new System.Drawing.Size(75, 25), Text = "&Close", DialogResult = DialogResult.Cancel };
            this.Controls.AddRange(new Control[] { labelProduct, labelVersion, labelCompany, labelLicense, textBoxDescription, buttonClose });
            this.CancelButton = buttonClose;
            this.ClientSize = new System.Drawing.Size(384, 215);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
        }
    }
}
