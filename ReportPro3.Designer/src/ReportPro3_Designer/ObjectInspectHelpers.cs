/*
 * Holds the control IDs for the object-inspector dialog and a lookup that turns a numeric
 * draw-object type into its localized display name.
 */
using System;
using XSharp;
using XSharp.RT;
using static ReportPro3_Rdd.Functions;
namespace ReportPro3_Designer
{
    internal static class ObjectInspectHelpers {
        internal const Int32 RPOBJINSPECTDLG_CLOSEBTN = 101;
        internal const Int32 RPOBJINSPECTDLG_OBJLIST = 100;
        [XSharp.Internal.ClipperCallingConvention(new string[] { "nType" })] 
        internal static String ObjectType(params __Usual[] _params) {
            int nType = (int)(_params != null && _params.Length >= 1 ? _params[0] : __Usual._NIL);
            switch (nType) {
            case 5:
                return rpLangString(4805);
            case 1:
                return rpLangString(4800);
            case 2:
                return rpLangString(4802);
            case 6:
                return rpLangString(4806);
            case 3:
                return rpLangString(4803);
            case 4:
                return rpLangString(4804);
            case 7:
                return rpLangString(4801);
            case 9:
                return rpLangString(4544);
            case 10:
                return rpLangString(4552);
            case 11:
                return rpLangString(4548);
            case 12:
                return rpLangString(4558);
            case 13:
                return rpLangString(4557);
            case 14:
                return rpLangString(5066);
            }
            return "Internal Error!  Please report to AlnoVio";
        }
    }
}
