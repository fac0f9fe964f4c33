// Stand-in for VOWin32APILibrary (the Win32 API as VO declares it): the functions the program calls.
// ShellExecute opens a file with the program this machine associates with it; there are no Win32
// windows here, so FindWindow finds none.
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
            if (VO.Unattended.On) return (IntPtr)33;
            try { Process.Start(new ProcessStartInfo(cSubor) { UseShellExecute = true, Verb = lpOperation }); }
            catch (System.ComponentModel.Win32Exception) { return (IntPtr)31; }
            return (IntPtr)33;
        }

        /// <summary>The top-level window of a window class and title: none here (IntPtr.Zero).</summary>
        public static IntPtr FindWindow(__Psz lpClassName, __Psz lpWindowName) => IntPtr.Zero;

        /// <summary>Brings a window to the front; false, as there is no such window here.</summary>
        public static bool SetForegroundWindow(IntPtr hWnd) => hWnd != IntPtr.Zero;
    }
}
