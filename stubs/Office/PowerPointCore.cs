// Stand-in for the Office shared library (Microsoft.Office.Core): the text orientation that
// PowerPoint's stand-in takes when a text box is added. Value as in the Office type library.
namespace Microsoft.Office.Core
{
    public enum MsoTextOrientation
    {
        msoTextOrientationHorizontal = 1
    }
}
