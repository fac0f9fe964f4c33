/*
 * Holds the control IDs for the section-configuration dialog and a recursive helper that flattens
 * a section tree into a move list.
 */
using System;
using XSharp;
using XSharp.RT;
using ReportPro3;
using static XSharp.RT.Functions;
namespace ReportPro3_Designer
{
    internal static class SectionConfigHelpers {
        internal const Int32 RPSECTIONCFGDLG_CLOSEBTN = 102;
        internal const Int32 RPSECTIONCFGDLG_DSLISTBOX = 100;
        internal const Int32 RPSECTIONCFGDLG_STATUSTEXT = 101;
        /// <summary>
        /// Walks oSection's children depth first. For each child it appends a pair: the child and
        /// its 1-based position in aMainSection, or 0 when AScan does not find it. It then
        /// recurses, so each child's descendants follow it directly in the list.
        /// </summary>
        internal static void _BuildMoveList(__Array aMove, rpSection oSection, __Array aMainSection) {
            rpSection oChildSection;
            uint nSection;
            for (nSection = 1; nSection <= ALen(oSection.aSections); nSection++) {
                oChildSection = (rpSection)__Usual.ToObject(oSection.aSections[(int)nSection - 1]);
                AAdd(aMove, new __Array(new __Usual[] { oChildSection, AScan(aMainSection, new CodeBlock2(new OneArgFunc<__Usual, __Usual>(_e => _e == oChildSection), "{|x| x==oChildSection}"))}));
                _BuildMoveList(aMove, oChildSection, aMainSection);
            }
        }
    }
}
