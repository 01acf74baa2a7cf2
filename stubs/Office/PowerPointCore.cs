// Stand-in for the Office shared library (Microsoft.Office.Core): the ribbon control size and the
// text orientation that PowerPoint's add-in and its stand-in name. Values as in the Office type library.
namespace Microsoft.Office.Core
{
    public enum RibbonControlSize
    {
        RibbonControlSizeRegular = 0,
        RibbonControlSizeLarge = 1
    }

    public enum MsoTextOrientation
    {
        msoTextOrientationHorizontal = 1
    }
}
