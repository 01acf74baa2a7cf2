// Stand-in for the OLE DB data-link dialog (MSDASC.DataLinks): instead of Windows' dialog of
// providers and their properties, a plain box asks for the connection string itself.
using System.Drawing;
using System.Windows.Forms;

namespace MSDASC
{
    public class DataLinks
    {
        /// <summary>Asks for a new connection: an ADODB.Connection holding the string entered, or null when cancelled.</summary>
        public object PromptNew()
        {
            using (var form = new Form { Text = "Data Link Properties", ClientSize = new Size(460, 100), FormBorderStyle = FormBorderStyle.FixedDialog, MaximizeBox = false, MinimizeBox = false, StartPosition = FormStartPosition.CenterScreen })
            {
                var text = new TextBox { Location = new Point(12, 32), Size = new Size(436, 22) };
                var ok = new Button { Text = "OK", Location = new Point(292, 66), Size = new Size(75, 25), DialogResult = DialogResult.OK };
                var cancel = new Button { Text = "Cancel", Location = new Point(373, 66), Size = new Size(75, 25), DialogResult = DialogResult.Cancel };
                form.Controls.AddRange(new Control[] { new Label { Text = "Connection string:", Location = new Point(12, 10), AutoSize = true }, text, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                if (form.ShowDialog() != DialogResult.OK || text.Text.Trim() == "") return null;
                return new ADODB.Connection { ConnectionString = text.Text.Trim() };
            }
        }
    }
}
