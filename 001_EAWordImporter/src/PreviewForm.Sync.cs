using System.Data;
using System.Windows.Forms;

namespace EAWordImporter
{
    public partial class PreviewForm
    {
        /// <summary>
        /// The preview of a sync from the Excel add-in's sheets: the changed rows and the links to
        /// delete; OK lets the sync go on, and with nothing to sync the form says so and closes.
        /// </summary>
        public PreviewForm(DataTable updated, DataTable connectorDelete, string packageName)
        {
            InitializeComponent();
            this.Text += " - " + packageName;
            processed = updated.Copy();
            processed.Merge(connectorDelete);
            gridPreview.DataSource = processed;
            buttonOk.Click -= new System.EventHandler(this.buttonOk_Click);
            buttonOk.DialogResult = DialogResult.OK;
        }
    }
}
