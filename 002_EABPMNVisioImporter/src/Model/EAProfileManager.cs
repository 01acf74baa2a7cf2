using System.Windows.Forms;
using EABPMNVisioImporter.Common;

namespace EABPMNVisioImporter.Model
{
    /// <summary>
    /// The Obdato importer's profile manager (006), on this add-in's profile folders and with its
    /// create-profile form.
    /// </summary>
    public class EAProfileManager : EAObdatoVisioImporter.Model.EAObdatoProfileManager
    {
        protected override string VisioProfileDirPath => Session.VisioProfileDirPath;
        protected override string UVisioProfileDirPath => Session.UVisioProfileDirPath;
        protected override Form CreateProfileForm(DataGridView dataGrid, string mode) =>
            dataGrid == null ? new EACreateProfile() : new EACreateProfile(dataGrid, mode);
    }
}
