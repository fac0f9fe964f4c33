// Part of the X# runtime stand-in that the report library's part 011 needs and that the runtime
// did not have yet:
// - AEval called with a code block typed ICodeblock (011_ReportPro3/src/ReportPro3/rpSQLQuery.cs:442),
//   as X#'s AEval(ARRAY, ICodeblock) takes it.
// - File finds a file whose name differs only in case, as on Windows: 010 lists the SQL data source
//   when File(<folder> + "ReportPro3.Sql.DLL") is true, and loads it as REPORTPRO3.SQL.DLL.
using System;
using System.IO;
using System.Linq;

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

namespace XSharp.Core
{
    public static partial class Functions
    {
        /// <summary>A file of the path's folder has the path's name, ignoring case.</summary>
        private static bool ExistsIgnoringCase(string cPath)
        {
            string cFolder = Path.GetDirectoryName(cPath);
            string cName = Path.GetFileName(cPath);
            if (string.IsNullOrEmpty(cName) || !Directory.Exists(string.IsNullOrEmpty(cFolder) ? "." : cFolder))
            {
                return false;
            }
            return Directory.GetFiles(string.IsNullOrEmpty(cFolder) ? "." : cFolder).Any(f => string.Equals(Path.GetFileName(f), cName, StringComparison.OrdinalIgnoreCase));
        }
    }
}
