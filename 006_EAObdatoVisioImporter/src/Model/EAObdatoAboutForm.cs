namespace EAObdatoVisioImporter.Model
{
    /// <summary>
    /// Product, version and licence state: the suite's one about box (EAWordImporter.AboutForm).
    /// -1 marks a full licence, a positive number the trial days left; zero or any other negative
    /// value shows as an invalid licence.
    /// </summary>
    public class EAObdatoAboutForm : EAWordImporter.AboutForm
    {
        public EAObdatoAboutForm(int nTrialDays, System.Reflection.Assembly assembly) : base(nTrialDays, assembly)
        {
        }
    }
}
