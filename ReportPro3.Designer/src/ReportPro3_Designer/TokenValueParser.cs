/*
 * Reads the next token with TokenNext, which takes cString by reference, and returns Val of that
 * token as a float.
 */
using System;
using XSharp;
using static XSharp.RT.Functions;

namespace ReportPro3_Designer
{

    internal static class TokenValueParser
    {
        internal static __Usual TokenNextVal(ref String cString)
        {
            String cToken;

            cToken = ReportPro3_Rdd.Functions.TokenNext(ref cString);

            return (__Float)Val(cToken);
        }

    }
}
