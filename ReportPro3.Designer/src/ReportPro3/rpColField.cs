/*
 * Prints a field once for each column of a cross-tab data source. Each copy sits one field-width
 * further right and passes the column title to the inherited Print.
 */
using XSharp;
using XSharp.RT;

namespace ReportPro3 {
    public partial class rpColField : rpFixedField {
        protected rpDataSourceCT oDataSource;
        #region Constructor

        public override int ObjType { get {return 9; }  } 
        #endregion Constructor
        #region Instance methods
        public override bool Destroy() {
            oDataSource = null;
            return base.Destroy();
        }

        /// <summary>
        /// Rewinds to the first column and prints, then repeats for each further column. Example:
        /// borders at 100 and 400 give a width of 300, so the copies land at offsets x, x+300 and
        /// x+600. The return value comes from the last copy.
        /// </summary>
        public override int Print(rpPrinter oDC, int nXOffset, int nYOffset, int nMaxPos, bool lRePrint, 
        string cReserved) {
            int nRetVal;
            oDataSource.FirstColumn();
            int nColWidth = nPrintBdrRight - nPrintBdrLeft;
            cReserved = oDataSource.ColumnTitle;
            nRetVal = base.Print(oDC, nXOffset, nYOffset, nMaxPos, lRePrint, cReserved);
            while (oDataSource.NextColumn()) {
                cReserved = oDataSource.ColumnTitle;
                nXOffset += nColWidth;
                nRetVal = base.Print(oDC, nXOffset, nYOffset, nMaxPos, lRePrint, cReserved);
            }
            return nRetVal;
        }
        #endregion Instance methods
    }
}
