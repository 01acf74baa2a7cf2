using System.Data;

namespace EAWordImporter
{
    public partial class PreviewForm
    {
        // Declared only so that the Excel add-in builds: the issue on 004's sheet jobs gives the
        // sync preview (the updated rows and the links to delete) its work.
        public PreviewForm(DataTable updated, DataTable connectorDelete, string packageName)
        {
        }
    }
}
