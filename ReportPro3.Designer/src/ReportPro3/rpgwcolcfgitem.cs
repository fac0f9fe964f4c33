/*
 * Declares an rpHLB_Item subclass that carries an ID, an rpGraphColumn and a position. Its
 * constructor takes up to seven positional arguments in Clipper calling convention.
 */
using XSharp;
using XSharp.Internal;
using Classmate;
using ReportPro3_Rdd;

namespace ReportPro3
{
    public class rpGWColCfgItem : rpHLB_Item
    {
        public uint nID;
        public rpGraphColumn oCol;
        public uint nPos;

        /// <summary>
        /// The attribute lists the parameter names in order, which ties each name to the array
        /// position unpacked below.
        /// </summary>
        [ClipperCallingConvention(new string[] { "cText", "nBMRow", "lCanOpen", "lIsOpen", "nID", "oCol", "nPos" })]
        public rpGWColCfgItem(params __Usual[] x) : base(new __Usual[0])
        {
            // Missing trailing arguments become NIL. With three arguments, x[0] to x[2] fill
            // cText, nBMRow and lCanOpen, and the other four locals get NIL.
            int _x = x != null ? x.Length : 0;
            __Usual cText = _x >= 1 ? x[0] : __Usual._NIL;
            __Usual nBMRow = _x >= 2 ? x[1] : __Usual._NIL;
            __Usual lCanOpen = _x >= 3 ? x[2] : __Usual._NIL;
            __Usual lIsOpen = _x >= 4 ? x[3] : __Usual._NIL;
            __Usual nIDParam = _x >= 5 ? x[4] : __Usual._NIL;
            __Usual oColParam = _x >= 6 ? x[5] : __Usual._NIL;
            __Usual nPosParam = _x >= 7 ? x[6] : __Usual._NIL;
        }
    }
}
