/*
 * Tests whether a file name can be used by creating that file, then closing it and removing it
 * with cmDeleteFile; a failed create returns false.
 */
using System;
using static XSharp.Core.Functions;
namespace ReportPro3_Designer
{

    internal static class FileNameValidator
    {
        internal static Boolean ValidFileName(String cFileName)
        {
            IntPtr hFile = FCreate2(cFileName, 0x0);
            if (hFile == F_ERROR)
            {
                return false;
            }
            FClose(hFile);
            Classmate_Function.Functions.cmDeleteFile(cFileName);
            return true;
        }

    }
}
