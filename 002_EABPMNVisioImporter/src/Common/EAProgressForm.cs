namespace EABPMNVisioImporter.Common
{
    /// <summary>
    /// The progress form of the Obdato importer (006), running this add-in's Importer: it starts
    /// once the form is shown (the importer writes to it through Session.Cpg1).
    /// </summary>
    public class EAProgressForm : EAObdatoVisioImporter.Model.EAProgressForm
    {
        public EAProgressForm(Globals gb)
        {
            StartImport = () => new Importer(gb, this).Worker;
        }
    }
}
