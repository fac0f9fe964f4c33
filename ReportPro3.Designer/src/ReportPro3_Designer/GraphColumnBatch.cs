/*
 * Applies one call to every graph column in an X# array: destroy, fetch, expression setup or zap.
 * Each method walks the array in order, casts each element to rpGraphColumn and calls the matching
 * member. An empty array makes no calls, and every element must be an rpGraphColumn for the cast
 * to succeed.
 */
using System;
using XSharp;
using static XSharp.RT.Functions;

namespace ReportPro3_Designer
{

    internal static class GraphColumnBatch
    {
        internal static void GCDestroy(__Array aCols)
        {
            UInt32 nCols;
            UInt32 i;
            ReportPro3.rpGraphColumn oGC;

            nCols = ALen(aCols);
            // The loop counts from 1 up to ALen, while the indexer is zero-based, hence i - 1.
            for (i = 1; i <= nCols; i++)
            {
                oGC = ((ReportPro3.rpGraphColumn)__Usual.ToObject(aCols[(int)i - 1]));
                oGC.Destroy();
            }

        }
        internal static void GCFetch(__Array aCols)
        {
            UInt32 nCols;
            UInt32 i;
            ReportPro3.rpGraphColumn oGC;

            nCols = ALen(aCols);
            for (i = 1; i <= nCols; i++)
            {
                oGC = ((ReportPro3.rpGraphColumn)__Usual.ToObject(aCols[(int)i - 1]));
                oGC.Fetch();
            }

        }
        internal static void GCInitExpressions(__Array aCols, ReportPro3.rpBaseSection oSection, __Array aFlds, UInt32 nFlds, __Array aVars, UInt32 nVars)
        {
            UInt32 nCols;
            UInt32 i;
            ReportPro3.rpGraphColumn oGC;

            nCols = ALen(aCols);
            for (i = 1; i <= nCols; i++)
            {
                oGC = ((ReportPro3.rpGraphColumn)__Usual.ToObject(aCols[(int)i - 1]));
                // Every column receives the same section, the same field and variable arrays, and
                // the same counts.
                oGC.InitExpressions(oSection, aFlds, nFlds, aVars, nVars);
            }

        }
        internal static void GCZap(__Array aCols)
        {
            UInt32 nCols;
            UInt32 i;
            ReportPro3.rpGraphColumn oGC;

            nCols = ALen(aCols);
            for (i = 1; i <= nCols; i++)
            {
                oGC = ((ReportPro3.rpGraphColumn)__Usual.ToObject(aCols[(int)i - 1]));
                oGC.Zap();
            }

        }
    }
}
