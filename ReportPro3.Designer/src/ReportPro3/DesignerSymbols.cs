/*
 * Keeps each name the designer and preview refer to as a static readonly XSharp symbol. Each
 * symbol is created once, when the class is first used, and then shared, so callers use the ready
 * instance instead of building a symbol from its text on each use.
 */
namespace ReportPro3
{
    /// <summary>
    /// The symbols of the designer and preview: the label stock's field names (Labels300.Sys),
    /// the toolbar commands (the OnToolbar method each button runs), the preview toolbar's class,
    /// the alias member an RTF field's owner is asked for, and the SQL source class names.
    /// </summary>
    internal static class DesignerSymbols
    {
        /// <summary>
        /// The fields run in alphabetical order of their text, so label stock names, toolbar
        /// commands and class names are interleaved. The symbol text is written in upper case
        /// throughout.
        /// </summary>
        internal static readonly XSharp.__Symbol _alias = new XSharp.__Symbol("ALIAS");
        internal static readonly XSharp.__Symbol _botmargin = new XSharp.__Symbol("BOTMARGIN");
        internal static readonly XSharp.__Symbol _cols = new XSharp.__Symbol("COLS");
        internal static readonly XSharp.__Symbol _height = new XSharp.__Symbol("HEIGHT");
        internal static readonly XSharp.__Symbol _hgap = new XSharp.__Symbol("HGAP");
        internal static readonly XSharp.__Symbol _landscape = new XSharp.__Symbol("LANDSCAPE");
        internal static readonly XSharp.__Symbol _leftmargin = new XSharp.__Symbol("LEFTMARGIN");
        internal static readonly XSharp.__Symbol _name = new XSharp.__Symbol("NAME");
        /// <summary>
        /// Twelve toolbar command symbols follow, each the text ONTOOLBAR followed by the command's
        /// name.
        /// </summary>
        internal static readonly XSharp.__Symbol _ontoolbarclose = new XSharp.__Symbol("ONTOOLBARCLOSE");
        internal static readonly XSharp.__Symbol _ontoolbardoublepage = new XSharp.__Symbol("ONTOOLBARDOUBLEPAGE");
        internal static readonly XSharp.__Symbol _ontoolbarexport = new XSharp.__Symbol("ONTOOLBAREXPORT");
        internal static readonly XSharp.__Symbol _ontoolbarfirstpage = new XSharp.__Symbol("ONTOOLBARFIRSTPAGE");
        internal static readonly XSharp.__Symbol _ontoolbargotopage = new XSharp.__Symbol("ONTOOLBARGOTOPAGE");
        internal static readonly XSharp.__Symbol _ontoolbarlastpage = new XSharp.__Symbol("ONTOOLBARLASTPAGE");
        internal static readonly XSharp.__Symbol _ontoolbarnextpage = new XSharp.__Symbol("ONTOOLBARNEXTPAGE");
        internal static readonly XSharp.__Symbol _ontoolbaropen = new XSharp.__Symbol("ONTOOLBAROPEN");
        internal static readonly XSharp.__Symbol _ontoolbarprevpage = new XSharp.__Symbol("ONTOOLBARPREVPAGE");
        internal static readonly XSharp.__Symbol _ontoolbarprint = new XSharp.__Symbol("ONTOOLBARPRINT");
        internal static readonly XSharp.__Symbol _ontoolbarsinglepage = new XSharp.__Symbol("ONTOOLBARSINGLEPAGE");
        internal static readonly XSharp.__Symbol _ontoolbarsplitbarlock = new XSharp.__Symbol("ONTOOLBARSPLITBARLOCK");
        /// <summary>
        /// PAPERLENG, PAPERSIZE and PAPERWIDTH belong with the margins, gaps, COLS, HEIGHT, WIDTH
        /// and LANDSCAPE among the label stock's field names.
        /// </summary>
        internal static readonly XSharp.__Symbol _paperleng = new XSharp.__Symbol("PAPERLENG");
        internal static readonly XSharp.__Symbol _papersize = new XSharp.__Symbol("PAPERSIZE");
        internal static readonly XSharp.__Symbol _paperwidth = new XSharp.__Symbol("PAPERWIDTH");
        internal static readonly XSharp.__Symbol _rgtmargin = new XSharp.__Symbol("RGTMARGIN");
        /// <summary>
        /// These three are class names, not members: the preview toolbar class and the two SQL
        /// source classes.
        /// </summary>
        internal static readonly XSharp.__Symbol _rppreviewtoolbar = new XSharp.__Symbol("RPPREVIEWTOOLBAR");
        internal static readonly XSharp.__Symbol _rpsqlquery = new XSharp.__Symbol("RPSQLQUERY");
        internal static readonly XSharp.__Symbol _rpsqltable = new XSharp.__Symbol("RPSQLTABLE");
        internal static readonly XSharp.__Symbol _topmargin = new XSharp.__Symbol("TOPMARGIN");
        internal static readonly XSharp.__Symbol _vgap = new XSharp.__Symbol("VGAP");
        internal static readonly XSharp.__Symbol _width = new XSharp.__Symbol("WIDTH");
    }
}
