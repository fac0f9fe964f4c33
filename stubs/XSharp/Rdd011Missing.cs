// Part of the X# runtime stand-in that the report library's part 011 needs and that the runtime
// did not have yet:
// - AEval called with a code block typed ICodeblock (011_ReportPro3/src/ReportPro3/rpSQLQuery.cs:442),
//   as X#'s AEval(ARRAY, ICodeblock) takes it.

namespace XSharp.RT
{
    public static partial class Functions
    {
        public static __Array AEval(__Array aArray, ICodeblock cbBlock)
        {
            foreach (__Usual e in aArray.ToArray())
            {
                cbBlock.Eval(e);
            }
            return aArray;
        }
    }
}
