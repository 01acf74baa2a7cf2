using System.Data;
using System.Windows.Forms;
using Microsoft.Office.Tools.Ribbon;

namespace EAWIExcel
{
    // Declared here only so that the ribbon builds: the sheet jobs (their issue) give these their
    // work — reconnecting from the credentials sheet, attaching and detaching the sheet events,
    // and the checklist dialog of next actions.
    public partial class EAWIExcelRIbbon : RibbonBase
    {
        void FileRead() { }
        void LoadingRequirementSheet(DataTable dtRequirement) { }
        void LoadingRequirementMatrixSheet() { }
        void LoadingBPMNSheet() { }
        static void Event_unsubscribe() { }
    }

    public class MultiselectForm : Form
    {
        public CheckedListBox multiSelectedListBox = new CheckedListBox();
    }

    public class CheckListMenu : MultiselectForm
    {
        public CheckListMenu(DataTable bpmnGrid) { }
    }
}
