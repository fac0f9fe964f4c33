/*
 * Holds dialog control IDs and two helpers. One reads a field value by name from a given work area
 * and then restores the previous area; the other builds a fresh 13-element array of column-info
 * defaults.
 */
using System;
using XSharp;
using XSharp.RT;
using static XSharp.RT.Functions;
namespace ReportPro3_Designer
{
    internal static class FieldHelpers {
        internal const Int32 RPLABELLISTDLG_CANCELBTN = 102;
        internal const Int32 RPLABELLISTDLG_LABELLISTBOX = 100;
        internal const Int32 RPLABELLISTDLG_OKBTN = 101;
        /// <summary>
        /// Switches to nArea, finds the field position by symbol in that area, reads the value,
        /// then pops back to the previous work area.
        /// </summary>
        internal static __Usual GetFieldValue(uint nArea, __Symbol syField) {
            __pushWorkarea(nArea);
            __Usual xValue = __Usual._NIL;
            VoDbFieldGet(__AreaEval<uint>(nArea,(()  => FieldPosSym(syField))), ref xValue);
            __popWorkarea();
            return xValue;
        }
        
        internal static __Usual InitializedColInfo() {
            return new __Array(new __Usual[] {1, 1, 1, 1, 6.5, 1, 0, 0, 1, 0, 0, 1, false});
        }
    }
}
