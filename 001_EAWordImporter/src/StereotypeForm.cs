/*
 * A modal question whose three buttons all close the form through Answer, which stores the choice
 * and the checkbox state in CommonUtilities statics and sets DialogResult.
 */
using System;
using System.Windows.Forms;

namespace EAWordImporter
{
    /// <summary>
    /// Asked during an import when an existing object already has another stereotype: Replace
    /// sets CommonUtilities.Ok (the old stereotypes are cleared), Keep leaves them, Abort answers
    /// DialogResult.Abort. "Do not ask again" sets CommonUtilities.StereotypeCheckBox for the rest
    /// of the import.
    /// </summary>
    public class StereotypeForm : Form
    {
        private Label labelQuestion;
        private CheckBox checkBoxDoNotAsk;
        private Button buttonReplace;
        private Button buttonKeep;
        private Button buttonAbort;

        public StereotypeForm(EA.Element element, string newStereotype, string kind)
        {
            InitializeComponent();
            labelQuestion.Text = string.Format("The {0} \"{1}\" already has the stereotype \"{2}\". Replace it with \"{3}\"?",
                kind, element.Name, element.Stereotype, newStereotype);
        }

        /// <summary>
        /// Keep and Abort both set Ok to false, so only the DialogResult tells them apart.
        /// </summary>
        private void Answer(bool replace, DialogResult result)
        {
            CommonUtilities.Ok = replace;
            // Saved on every answer, Abort included, so the checkbox takes effect whichever button
            // is pressed.
            CommonUtilities.StereotypeCheckBox = checkBoxDoNotAsk.Checked;
            this.DialogResult = result;
            this.Close();
        }

        /// <summary>
        /// ControlBox is off, leaving no title-bar close button, so the dialog is meant to be
        /// closed through the buttons and Answer.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelQuestion = new Label { Location = new System.Drawing.Point(12, 12), Size = new System.Drawing.Size(400, 50) };
            this.checkBoxDoNotAsk = new CheckBox { Location = new System.Drawing.Point(12, 66), Size = new System.Drawing.Size(400, 22), Text = "Do not ask again during this import" };
            this.buttonReplace = new Button { Location = new System.Drawing.Point(175, 96), Size = new System.Drawing.Size(75, 25), Text = "&Replace" };
            this.buttonKeep = new Button { Location = new System.Drawing.Point(256, 96), Size = new System.Drawing.Size(75, 25), Text = "&Keep" };
            this.buttonAbort = new Button { Location = new System.Drawing.Point(337, 96), Size = new System.Drawing.Size(75, 25), Text = "&Abort" };
            this.buttonReplace.Click += (s, e) => Answer(true, DialogResult.OK);
            this.buttonKeep.Click += (s, e) => Answer(false, DialogResult.OK);
            this.buttonAbort.Click += (s, e) => Answer(false, DialogResult.Abort);
            this.Controls.AddRange(new Control[] { labelQuestion, checkBoxDoNotAsk, buttonReplace, buttonKeep, buttonAbort });
            this.ClientSize = new System.Drawing.Size(424, 132);
            this.ControlBox = false;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = Session.ProductName;
        }
    }
}
