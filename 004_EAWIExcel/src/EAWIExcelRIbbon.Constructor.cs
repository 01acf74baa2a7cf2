/*
 * Builds the ribbon from the add-in's ribbon factory, then runs its designer-generated setup.
 */
using Microsoft.Office.Tools.Ribbon;

namespace EAWIExcel
{
    public partial class EAWIExcelRIbbon : RibbonBase

    {
        #region Ribbon Init

        public EAWIExcelRIbbon()
            : base(Globals.Factory.GetRibbonFactory())
        {
            InitializeComponent();


        }
        #endregion
    }
}
