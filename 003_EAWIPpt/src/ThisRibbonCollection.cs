namespace EAWIPpt
{
    /// <summary>The add-in's ribbons as VSTO generates them (Globals.Ribbons).</summary>
    internal sealed partial class ThisRibbonCollection : Microsoft.Office.Tools.Ribbon.RibbonCollectionBase
    {
        internal PptRibbon PptRibbon
        {
            get { return this.GetRibbon<PptRibbon>(); }
        }

        internal ThisRibbonCollection(Microsoft.Office.Tools.Ribbon.RibbonFactory factory)
            : base(factory)
        {
        }
    }

    internal sealed partial class Globals
    {
        /// <summary>The ribbons of the running add-in (of the factory it was started with).</summary>
        internal static ThisRibbonCollection Ribbons
        {
            get { return new ThisRibbonCollection(Factory.GetRibbonFactory()); }
        }
    }
}
