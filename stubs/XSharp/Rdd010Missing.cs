// Part of the X# runtime stand-in that the report library's part 010 needs and that the runtime
// did not have yet, added here for the coordinator to join with the runtime's own files:
// - Str called in the Clipper form with one array of arguments (010_ReportPro3/src/ReportPro3/
//   rpFldBrowseDlg.cs:30-31, "Str(new __Usual[] { nLength, 20, 0 })"): as Str(n, nLen, nDec).
namespace XSharp.RT
{
    public static partial class Functions
    {
        public static string Str(__Usual[] args) => Str(args.Length > 0 ? args[0] : __Usual._NIL, args.Length > 1 ? args[1] : __Usual._NIL, args.Length > 2 ? args[2] : __Usual._NIL);
    }
}
