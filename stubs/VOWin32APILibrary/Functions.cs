// Stand-in for VOWin32APILibrary (the Win32 API as VO declares it): ShellExecute, the one function
// the program calls. It opens a file with the program this machine associates with it.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using XSharp;

namespace VOWin32APILibrary
{
    public static partial class Functions
    {
        /// <summary>The files opened, in order (unattended runs only record them).</summary>
        public static readonly List<string> Otvorene = new List<string>();

        /// <summary>
        /// Opens lpFile for the verb lpOperation ("open"). Returns a value above 32 on success and 2
        /// (ERROR_FILE_NOT_FOUND) when the file is missing, as Win32 does.
        /// </summary>
        public static unsafe IntPtr ShellExecute(void* hwnd, __Psz lpOperation, __Psz lpFile, IntPtr lpParameters, IntPtr lpDirectory, int nShowCmd)
        {
            string cSubor = XSharp.RT.Functions.LocalPath(lpFile);
            if (!File.Exists(cSubor)) return (IntPtr)2;
            Otvorene.Add(cSubor);
            if (!VO.Unattended.On) Process.Start(new ProcessStartInfo(cSubor) { UseShellExecute = true, Verb = lpOperation });
            return (IntPtr)33;
        }
    }
}
