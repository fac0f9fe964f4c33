/*
 * Compares rectangles by AbsLeft, and answers edit-action checks with false for every input.
 */
using System;
using XSharp;
using ReportPro3;

namespace ReportPro3_Designer
{

    internal static class RectangleHelpers
    {
        internal static Boolean _ObjAbsLeftSortFunc(rpRectangle oObj1, rpRectangle oObj2)
        {
            // This is a strict less-than, so two equal AbsLeft values give false.
            return oObj1.AbsLeft < oObj2.AbsLeft;
        }

        internal static Boolean CanPerformEditAction(__Array aObjects, UInt32 nAction, rpSection oSection)
        {
            return false;
        }

    }
}
