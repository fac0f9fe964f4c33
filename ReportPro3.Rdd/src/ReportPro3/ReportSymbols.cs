/*
 * Defines static readonly XSharp symbols. Each is built once from an uppercase name when the class
 * is first initialized. After that, every reader of a field gets that same symbol instance and
 * does not create a new one from a string.
 */
namespace ReportPro3
{
    /// <summary>
    /// The symbols of the data-source menu items (the Menu_ method each one runs) and the class
    /// names the library tests objects against.
    /// </summary>
    internal static class ReportSymbols
    {
        /// <summary>
        /// The ten MENU_ symbols run from here through MENU_SETWHILE, each named by the menu method
        /// it stands for.
        /// </summary>
        internal static readonly XSharp.__Symbol _menu_addtable = new XSharp.__Symbol("MENU_ADDTABLE");
        internal static readonly XSharp.__Symbol _menu_delete = new XSharp.__Symbol("MENU_DELETE");
        internal static readonly XSharp.__Symbol _menu_setfilter = new XSharp.__Symbol("MENU_SETFILTER");
        internal static readonly XSharp.__Symbol _menu_setprimaryindex = new XSharp.__Symbol("MENU_SETPRIMARYINDEX");
        internal static readonly XSharp.__Symbol _menu_setrdd = new XSharp.__Symbol("MENU_SETRDD");
        internal static readonly XSharp.__Symbol _menu_setrelationship = new XSharp.__Symbol("MENU_SETRELATIONSHIP");
        internal static readonly XSharp.__Symbol _menu_setseek = new XSharp.__Symbol("MENU_SETSEEK");
        internal static readonly XSharp.__Symbol _menu_setsortorder = new XSharp.__Symbol("MENU_SETSORTORDER");
        internal static readonly XSharp.__Symbol _menu_settable = new XSharp.__Symbol("MENU_SETTABLE");
        internal static readonly XSharp.__Symbol _menu_setwhile = new XSharp.__Symbol("MENU_SETWHILE");
        /// <summary>
        /// These last two name classes rather than menu methods, which sets them apart from the
        /// group above.
        /// </summary>
        internal static readonly XSharp.__Symbol _rpbasesectioncfgdlg = new XSharp.__Symbol("RPBASESECTIONCFGDLG");
        internal static readonly XSharp.__Symbol _rpsqlquery = new XSharp.__Symbol("RPSQLQUERY");
    }
}
