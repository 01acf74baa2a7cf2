namespace EAWIExcel.Properties
{
    /// <summary>The add-in's images: the icon strips of the construct picker, which the suite's library holds.</summary>
    internal static class Resources
    {
        internal static System.Drawing.Bitmap bmp00039_32 => EAWordImporter.Properties.Resources.bmp00039_32;

        internal static System.Drawing.Bitmap baseicons_32 => EAWordImporter.Properties.Resources.baseicons_32;
    }
}
