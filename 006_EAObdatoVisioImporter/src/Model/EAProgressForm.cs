using EAObdatoVisioImporter.Common;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace EAObdatoVisioImporter.Model
{
    /// <summary>
    /// Runs an import and shows its progress: totals, a progress bar and the summary lines the
    /// importer writes. The importer starts once the form is shown (the caller has stored the form
    /// in Session by then). Abort asks first, then cancels the importer's worker; Close is enabled by
    /// the importer when it has finished. 002's importer uses the same form through a sub-class
    /// whose constructor sets StartImport to start its own importer.
    /// </summary>
    public class EAProgressForm : Form
    {
        public ProgressBar progressBar1;
        public RichTextBox RtxtSummary;
        public Label labelTotal;
        public Label labelProcessed;
        public Label labelSuccess;
        public Label labelFail;
        public Label labelSkip;
        public Button buttonAbort;
        public Button buttonClose;

        /// <summary>Starts the import and returns the worker that runs it.</summary>
        protected Func<BackgroundWorker> StartImport;
        private BackgroundWorker worker;

        public EAProgressForm(Globals gb) : this()
        {
            StartImport = () => new Importer(gb, this).Worker;
        }

        protected EAProgressForm()
        {
            InitializeComponent();
            this.Shown += (s, e) => worker = StartImport?.Invoke();
        }

        private void buttonAbort_Click(object sender, EventArgs e)
        {
            if (worker == null || !worker.IsBusy)
                return;
            if (MessageBox.Show(LanguageUtilities.GetStringValue("CONFIRM_ABORT_IMPORT"), Session.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // The importer reads the cancellation flag as its abort signal.
                worker.WorkerSupportsCancellation = true;
                worker.CancelAsync();
                buttonAbort.Enabled = false;
            }
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void InitializeComponent()
        {
            this.progressBar1 = new ProgressBar { Location = new System.Drawing.Point(12, 100), Size = new System.Drawing.Size(460, 20), Maximum = 100 };
            this.RtxtSummary = new RichTextBox { Location = new System.Drawing.Point(12, 130), Size = new System.Drawing.Size(460, 180), ReadOnly = true };
            this.labelTotal = new Label { Text = "0" };
            this.labelProcessed = new Label { Text = "0" };
            this.labelSuccess = new Label { Text = "0" };
            this.labelFail = new Label { Text = "0" };
            this.labelSkip = new Label { Text = "0" };
            var captions = new[] { "Total:", "Processed:", "Success:", "Failed:", "Skipped:" };
            var values = new[] { labelTotal, labelProcessed, labelSuccess, labelFail, labelSkip };
            for (int i = 0; i < values.Length; i++)
            {
                var caption = new Label { Text = captions[i], Location = new System.Drawing.Point(12 + 92 * i, 20), Size = new System.Drawing.Size(88, 20) };
                values[i].Location = new System.Drawing.Point(12 + 92 * i, 45);
                values[i].Size = new System.Drawing.Size(88, 20);
                this.Controls.Add(caption);
                this.Controls.Add(values[i]);
            }
            this.buttonAbort = new Button { Text = "&Abort", Location = new System.Drawing.Point(316, 320), Size = new System.Drawing.Size(75, 25) };
            this.buttonClose = new Button { Text = "&Close", Location = new System.Drawing.Point(397, 320), Size = new System.Drawing.Size(75, 25), Enabled = false };
            this.buttonAbort.Click += new EventHandler(this.buttonAbort_Click);
            this.buttonClose.Click += new EventHandler(this.buttonClose_Click);
            this.Controls.AddRange(new Control[] { progressBar1, RtxtSummary, buttonAbort, buttonClose });
            this.ClientSize = new System.Drawing.Size(484, 357);
            this.ControlBox = false;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Import Progress";
        }
    }
}
