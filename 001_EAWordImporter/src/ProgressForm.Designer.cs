namespace EAWordImporter
{
    /// <summary>
    /// The progress form's designer part: the summary of the counts (in the document, processed,
    /// imported, failed), the progress bar, the log of the import and the Abort and Close buttons.
    /// The import runs on the background worker.
    /// </summary>
    public partial class ProgressForm
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lblElementinDocument = new System.Windows.Forms.Label();
            this.lblElementprocessed = new System.Windows.Forms.Label();
            this.lblElementimport = new System.Windows.Forms.Label();
            this.lblElementfailed = new System.Windows.Forms.Label();
            this.labelTotal = new System.Windows.Forms.Label();
            this.labelProcessed = new System.Windows.Forms.Label();
            this.labelSuccess = new System.Windows.Forms.Label();
            this.labelFail = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.buttonAbort = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();

            System.Windows.Forms.Label[] captions = { lblElementinDocument, lblElementprocessed, lblElementimport, lblElementfailed };
            System.Windows.Forms.Label[] counts = { labelTotal, labelProcessed, labelSuccess, labelFail };
            for (int i = 0; i < captions.Length; i++)
            {
                captions[i].AutoSize = true;
                captions[i].Location = new System.Drawing.Point(12, 22 + i * 22);
                counts[i].AutoSize = true;
                counts[i].Location = new System.Drawing.Point(300, 22 + i * 22);
                counts[i].Text = "0";
                this.groupBox1.Controls.Add(captions[i]);
                this.groupBox1.Controls.Add(counts[i]);
            }
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Size = new System.Drawing.Size(460, 115);

            this.progressBar1.Location = new System.Drawing.Point(12, 137);
            this.progressBar1.Size = new System.Drawing.Size(460, 20);

            this.richTextBox1.Location = new System.Drawing.Point(12, 167);
            this.richTextBox1.Size = new System.Drawing.Size(460, 180);
            this.richTextBox1.ReadOnly = true;

            this.buttonAbort.Location = new System.Drawing.Point(316, 357);
            this.buttonAbort.Size = new System.Drawing.Size(75, 25);
            this.buttonAbort.Enabled = false;
            this.buttonAbort.Click += new System.EventHandler(this.AbortButton_Click);

            this.buttonClose.Location = new System.Drawing.Point(397, 357);
            this.buttonClose.Size = new System.Drawing.Size(75, 25);
            this.buttonClose.Enabled = false;
            this.buttonClose.Click += new System.EventHandler(this.CloseButton_Click);

            this.backgroundWorker1.DoWork += (sender, e) => ExecuteImportProcess();
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);

            this.ClientSize = new System.Drawing.Size(484, 392);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.richTextBox1);
            this.Controls.Add(this.buttonAbort);
            this.Controls.Add(this.buttonClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.ProgressForm_Load);
            this.Shown += new System.EventHandler(this.ProgressForm_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ProgressForm_FormClosing);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
