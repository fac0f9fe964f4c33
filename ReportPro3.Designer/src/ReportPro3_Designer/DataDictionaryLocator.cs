/*
 * Finds a data dictionary file by looking in the default data folder first and then in the report
 * folder; if neither has the file, the caller's value is returned unchanged.
 */
using System;
using XSharp;
using static XSharp.RT.Functions;
using static XSharp.Core.Functions;

namespace ReportPro3_Designer
{

    internal static class DataDictionaryLocator
    {
        internal static String FindDD(String cDataDict, String cDefaultDataPath, String cRptPath)
        {
            String cName;

            if (Empty(cDataDict))
            {
                return "";
            }

            cName = Classmate_Function.Functions.cmParseName(cDataDict);
            // Paths are joined by plain concatenation, so each folder must already end with its
            // separator.
            if (!Empty(cDefaultDataPath) && File(cDefaultDataPath + cName))
            {
                cDataDict = cDefaultDataPath + cName;
            }
            else if (!Empty(cRptPath) && File(cRptPath + cName))
            {
                cDataDict = cRptPath + cName;
            }

            return cDataDict;
        }

    }
}
