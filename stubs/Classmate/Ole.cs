// Stand-in for the Classmate OLE helpers the report library's archive export and viewer use: the
// structured storage (compound file) interfaces IStorage and IStream as COM wrappers, creating a
// compound file through ole32, the HRESULT tests, and the pointer block that carries an object to
// a native callback. Structured storage is ole32's (Windows); on this machine ole32 is not there,
// so creating the file answers with an HRESULT failure (see README).
using System;
using System.Runtime.InteropServices;
using XSharp;

namespace Classmate
{
    /// <summary>A block holding a GCHandle (as IntPtr) of an object that a native callback gets back.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct SelfPtr
    {
        public IntPtr pSelf;
    }

    /// <summary>IStorage: the streams of a compound file (the first two methods of its table).</summary>
    [ComImport, Guid("0000000b-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public unsafe interface xIStorage
    {
        [PreserveSig]
        int CreateStream(void* pwcsName, uint grfMode, uint reserved1, uint reserved2, void** ppstm);

        [PreserveSig]
        int OpenStream(void* pwcsName, void* reserved1, uint grfMode, uint reserved2, void** ppstm);
    }

    /// <summary>IStream: reading and writing a stream (ISequentialStream's methods).</summary>
    [ComImport, Guid("0000000c-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public unsafe interface xIStream
    {
        [PreserveSig]
        int Read(void* pv, uint cb, uint* pcbRead);

        [PreserveSig]
        int Write(void* pv, uint cb, uint* pcbWritten);
    }
}

namespace Classmate_Function
{
    public static partial class Functions
    {
        public const int STG_E_INSUFFICIENTMEMORY = unchecked((int)0x800300E8);
        /// <summary>The HRESULT when a library (ole32) is not on this machine.</summary>
        public const int E_NOTIMPL = unchecked((int)0x80004001);

        public static bool OLESuccess(int hResult) => hResult >= 0;

        public static bool OLEFailed(int hResult) => hResult < 0;

        /// <summary>The HRESULT as text for an error message.</summary>
        public static string EnumeratehResult(int hResult)
        {
            switch (hResult)
            {
                case E_NOTIMPL:
                    return "E_NOTIMPL: structured storage (ole32) is not available";
                case STG_E_INSUFFICIENTMEMORY:
                    return "STG_E_INSUFFICIENTMEMORY";
                default:
                    return "HRESULT 0x" + hResult.ToString("X8");
            }
        }

        [DllImport("ole32.dll", CharSet = CharSet.Unicode)]
        private static extern int StgCreateDocfile(string pwcsName, uint grfMode, uint reserved, out IntPtr ppstgOpen);

        /// <summary>Creates a compound file and gives its IStorage; E_NOTIMPL where ole32 is not there.</summary>
        public static unsafe int cmCreateDocFile(string cFile, uint nMode, void** ppStorage)
        {
            *ppStorage = null;
            try
            {
                int hResult = StgCreateDocfile(XSharp.RT.Functions.LocalPath(cFile), nMode, 0, out IntPtr pStorage);
                *ppStorage = (void*)pStorage;
                return hResult;
            }
            catch (DllNotFoundException)
            {
                return E_NOTIMPL;
            }
            catch (EntryPointNotFoundException)
            {
                return E_NOTIMPL;
            }
        }

        /// <summary>Raises the library's error with its subsystem, codes, function and description.</summary>
        public static void ThrowError(string cSubSystem, uint nGenCode, uint nSubCode, uint nOSCode, string cFuncSym, string cDescription)
        {
            var oError = new Classmate.CmError();
            oError.SubSystem = cSubSystem;
            oError.Gencode = nGenCode;
            oError.SubCode = nSubCode;
            oError.OSCode = nOSCode;
            oError.Description = cDescription;
            throw oError;
        }
    }
}

namespace Classmate_Function
{
    public static partial class Functions
    {
        [DllImport("ole32.dll", CharSet = CharSet.Unicode)]
        private static extern int StgOpenStorage(string pwcsName, IntPtr pstgPriority, uint grfMode, IntPtr snbExclude, uint reserved, out IntPtr ppstgOpen);

        /// <summary>Opens a compound file and gives its IStorage; E_NOTIMPL where ole32 is not there.</summary>
        public static unsafe int cmOpenDocFile(string cFile, uint nMode, void** ppStorage)
        {
            *ppStorage = null;
            try
            {
                int hResult = StgOpenStorage(XSharp.RT.Functions.LocalPath(cFile), IntPtr.Zero, nMode, IntPtr.Zero, 0, out IntPtr pStorage);
                *ppStorage = (void*)pStorage;
                return hResult;
            }
            catch (DllNotFoundException)
            {
                return E_NOTIMPL;
            }
            catch (EntryPointNotFoundException)
            {
                return E_NOTIMPL;
            }
        }
    }
}
