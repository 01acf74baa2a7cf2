using System.Data;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace EABPMNVisioImporter
{
    /// <summary>
    /// The "BPMN Spreadsheet" tab of the modelling tool: one page per diagram listed in
    /// Common.Globals.dtDiag, each with a grid of that diagram's BPMN sheet as the shared library's
    /// LoadPredefinedBPMNExcelTable gives it.
    /// </summary>
    [ComVisible(true)]
    [ProgId("EABPMNVisioImporter.ExcelBPMNSpreadsheet")]
    public class ExcelBPMNSpreadsheet : UserControl
    {
        public ExcelBPMNSpreadsheet()
        {
            var pages = new TabControl { Dock = DockStyle.Fill };
            EAWordImporter.Session.Repository = Common.Session.Repository;
            foreach (DataRow row in Common.Globals.dtDiag.Rows)
            {
                EA.Diagram diagram = Common.Session.Repository.GetDiagramByGuid(row["ea_guid"].ToString());
                if (diagram == null) continue;
                EAWordImporter.Session.diagram = diagram;
                var page = new TabPage(diagram.Name);
                page.Controls.Add(new DataGridView
                {
                    Dock = DockStyle.Fill,
                    ReadOnly = true,
                    DataSource = EAWordImporter.CommonUtilities.LoadPredefinedBPMNExcelTable(diagram.Name + "_" + diagram.DiagramID),
                });
                pages.TabPages.Add(page);
            }
            Controls.Add(pages);
        }
    }
}
