/*
 * Groups integer control and item identifiers as internal constants in three static classes: one
 * for the background dialog, one for line settings and one for the sorting tab.
 */
namespace ReportPro3_Designer
{
    static class BackgroundDialogIds
    {
        /// <summary>
        /// The values cover 100 to 114, but two pairs share a value: COLORGROUPBOX and THEGROUPBOX3
        /// are both 102, and REDSLIDER and THEGROUPBOX4 are both 104. Code matching on the id
        /// cannot tell either pair apart, and one switch cannot have cases for both.
        /// </summary>
        internal const int
            RPDOBACKGROUNDDLG_APPLYALLBTN = 112,
            RPDOBACKGROUNDDLG_BLUEEDIT = 111,
            RPDOBACKGROUNDDLG_BLUESLIDER = 110,
            RPDOBACKGROUNDDLG_BLUETEXT = 109,
            RPDOBACKGROUNDDLG_CANCELBTN = 114,
            RPDOBACKGROUNDDLG_COLORGROUPBOX = 102,
            RPDOBACKGROUNDDLG_DOEXAMPLE = 100,
            RPDOBACKGROUNDDLG_FILLSTYLELISTBOX = 101,
            RPDOBACKGROUNDDLG_GREENEDIT = 108,
            RPDOBACKGROUNDDLG_GREENSLIDER = 107,
            RPDOBACKGROUNDDLG_GREENTEXT = 106,
            RPDOBACKGROUNDDLG_OKBTN = 113,
            RPDOBACKGROUNDDLG_REDEDIT = 105,
            RPDOBACKGROUNDDLG_REDSLIDER = 104,
            RPDOBACKGROUNDDLG_REDTEXT = 103,
            RPDOBACKGROUNDDLG_THEGROUPBOX3 = 102,
            RPDOBACKGROUNDDLG_THEGROUPBOX4 = 104;
    }
    static class LineIdentifiers
    {
        /// <summary>
        /// A small sequence starting at 1, with no gaps.
        /// </summary>
        internal const int
            LI_CAPTION = 1,
            LI_LINEWIDTH = 2,
            LI_PENSTYLE = 3;
    }
    static class SortingTabIds
    {
        /// <summary>
        /// The sorting tab ids cover 100 through 108 with no gaps and no repeats.
        /// </summary>
        internal const int
            RPWSORTINGTAB_ADDBTN = 102,
            RPWSORTINGTAB_DIRECTIONLIST = 107,
            RPWSORTINGTAB_FIELDLIST = 101,
            RPWSORTINGTAB_FIELDTEXT = 100,
            RPWSORTINGTAB_ORDERLIST = 105,
            RPWSORTINGTAB_ORDERTEXT = 104,
            RPWSORTINGTAB_REMOVEBTN = 103,
            RPWSORTINGTAB_TABLELIST = 106,
            RPWSORTINGTAB_UNIQUE = 108;
    }
}
