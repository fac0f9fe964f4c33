/*
 * Sets tree-drawing values for the items of one array from their parent. nLevel counts depth from
 * 0 and lLastItem marks the final item. nDrawLevels is the parent's value plus the parent's own
 * bit, 2 to the power of its nLevel, unless the parent is last.
 */
using System;

namespace ReportPro3_Rdd
{
    internal static class HlbPaintCalculator
    {
        internal static void RecalcPaintVars(XSharp.__Array aArray, ReportPro3.rpHLB_Item oParent)
        {
            uint nCtr;
            uint nMax;
            ReportPro3.rpHLB_Item oThis;

            nMax = XSharp.RT.Functions.ALen(aArray);
            for (nCtr = 1; nCtr <= nMax; nCtr += 1)
            {
                oThis = (ReportPro3.rpHLB_Item)XSharp.__Usual.ToObject(aArray[checked((int)nCtr - 1)]);

                if (oParent == null)
                {
                    oThis.nLevel = 0;
                    oThis.nDrawLevels = 0;
                }
                else
                {
                    oThis.nLevel = oParent.nLevel + 1;
                    // Example: a parent at level 1 with nDrawLevels 1 that is not last gives its
                    // children level 2 and nDrawLevels 3.
                    oThis.nDrawLevels = checked((uint)(oParent.nDrawLevels + (oParent.lLastItem ? 0.0 : Math.Pow(2, oParent.nLevel))));
                }

                oThis.lLastItem = (nCtr == nMax);
            }
        }
    }
}
