/*
 * Saves report pages into a compound storage file, with one stream per page. StartDoc creates the
 * file and keeps its storage pointer in pIStorage. ExportMF then writes each page as a stream
 * named PAGE plus the page number. That stream holds the page header size, the RPPageExportData
 * header, the metafile's uncompressed size, its LZSS-compressed size and the compressed bytes. A
 * failing step is turned into an HRESULT and raised through ThrowError, and AbortDoc releases the
 * storage and deletes the file.
 */
using System;
using System.Runtime.InteropServices;
using XSharp;


using Classmate;
using static ReportPro3_Compression.Functions;
using static XSharp.RT.Functions;
using static Classmate_Function.Functions;
using static Classmate_Gui.Functions;
using static Classmate_Ole.Functions;
using static VOWin32APILibrary.Functions;
namespace ReportPro3
{
    public partial class rpExportRPA : rpExportBase
    {
        /// <summary>
        /// STGM flags for creating storages and streams; STGM_CREATE replaces an existing element
        /// of the same name.
        /// </summary>
        private const uint STGM_WRITE = 0x00000001;
        private const uint STGM_READWRITE = 0x00000002;
        private const uint STGM_SHARE_EXCLUSIVE = 0x00000010;
        private const uint STGM_CREATE = 0x00001000;
        /// <summary>
        /// Reported when an allocation or the stream name conversion fails.
        /// </summary>
        private const int E_OUTOFMEMORY = unchecked((int)0x8007000E);

        /// <summary>
        /// COM reference to the root storage, set only when StartDoc succeeds and released by
        /// AbortDoc.
        /// </summary>
        protected unsafe void * pIStorage;
        protected string cRptTitle;
        protected uint nLastPageNo;
        public override __Array FileExtensionFilter => new __Array(new __Usual[]
    {
        new __Array(new __Usual[] {"ReportPro Archive","*.RPA"})});
        public rpExportRPA() : base()
        {
            cRptTitle = cRptTitle ?? "";
        }

        public override unsafe bool AbortDoc()
        {
            // Clearing the pointer after release keeps a second call from releasing it again.
            if(pIStorage != null)
            {
                Marshal.Release((IntPtr)pIStorage);
                pIStorage = null;
            }
            cmDeleteFile(cFilename);
            Destroy();
            return true;
        }


        public override unsafe bool ExportMF(ReportPro3.RPPageExportData* sPED , void * hMetaFile , int nPageNo)
        {
            nLastPageNo = (uint)nPageNo;

            void * pName;
            xIStorage pIPict;
            void * pStream;
            void * pData;
            void * pComprData;
            uint nSize;
            uint nCmprSize;
            uint nHeaderSize;
            uint nWritten;
            int liResult = 0;
            // The stream name is PAGE followed by the page number as text; the BSTR is freed once
            // the stream work is done.
            if((pName = (void*)Marshal.StringToBSTR("PAGE" + Int2Str(nPageNo))) != null)
            {
                pIPict = (xIStorage)Marshal.GetTypedObjectForIUnknown((IntPtr)pIStorage , typeof(xIStorage));
                // Because of STGM_CREATE, writing the same page number twice replaces the earlier
                // stream.
                if(OLESuccess(liResult = pIPict.CreateStream(pName , STGM_WRITE | STGM_CREATE | STGM_SHARE_EXCLUSIVE , 0 , 0 , &pStream)))
                {
                    var pIStm = (xIStream)Marshal.GetTypedObjectForIUnknown((IntPtr)pStream , typeof(xIStream));
                    // The first call, with no buffer, returns the metafile size in bytes; the
                    // second call fills the buffer.
                    nSize = GetEnhMetaFileBits(hMetaFile , 0 , (byte*)null);
                    if((pData = (void*)MemAlloc(nSize + 4)) != null)
                    {
                        GetEnhMetaFileBits(hMetaFile , nSize , (byte*)pData);
                        // The output buffer is 1.5 times the input size, e.g. 1000 bytes allows
                        // 1500 bytes of output; a result of 0 skips every write and sets
                        // liResult to a failure.
                        nCmprSize = nSize + nSize / 2;
                        if((pComprData = (void*)MemAlloc(nCmprSize)) != null)
                        {
                            if((nCmprSize = LZSSCompressBuffer(pData , nSize , pComprData , nCmprSize)) != 0)
                            {
                                // Each write runs only if the previous one succeeded, so liResult
                                // keeps the first failing HRESULT; the header size comes first so
                                // a reader knows how many header bytes follow.
                                nHeaderSize = (uint)sizeof(RPPageExportData);
                                if(OLESuccess(liResult = pIStm.Write(& nHeaderSize , 4 , & nWritten)))
                                {
                                    if(OLESuccess(liResult = pIStm.Write(sPED , nHeaderSize , & nWritten)))
                                    {
                                        if(OLESuccess(liResult = pIStm.Write(& nSize , 4 , & nWritten)))
                                        {
                                            if(OLESuccess(liResult = pIStm.Write(& nCmprSize , 4 , & nWritten)))
                                            {
                                                liResult = pIStm.Write(pComprData , nCmprSize , & nWritten);
                                            }

                                        }

                                    }

                                }

                            }

                            else
                            {
                                liResult = E_OUTOFMEMORY;
                            }

                            // Both buffers and the stream reference are freed on every path that
                            // obtained them, before any error is raised.
                            MemFree((IntPtr)pComprData);
                        }

                        MemFree((IntPtr)pData);
                    }

                    else
                    {
                        liResult = E_OUTOFMEMORY;
                    }

                    Marshal.Release((IntPtr)pStream);

                }

                Marshal.FreeBSTR((IntPtr)pName);
            }

            else
            {
                liResult = E_OUTOFMEMORY;
            }

            // A failure raises an error; if ThrowError returns, false is returned.
            if(! OLESuccess(liResult))
            {
                ThrowError("ReportPro" , 0 , 0 , 0 , "Export" , EnumeratehResult(liResult));
            }

            return OLESuccess(liResult);
        }


        public override unsafe bool StartDoc(string cFile , string cTitle)
        {
            // The local pointer is copied to the field only after cmCreateDocFile succeeds, so a
            // failed start leaves the field unchanged.
            void * pIStorage;
            int liResult;
            if(OLEFailed(liResult = cmCreateDocFile(cFile , STGM_READWRITE | STGM_CREATE | STGM_SHARE_EXCLUSIVE , &pIStorage)))
            {
                ThrowError("ReportPro" , 0 , 0 , 0 , "Export" , EnumeratehResult(liResult));
                return false;
            }

            else
            {
                cFilename = cFile;
                cRptTitle = cTitle;
                if(Empty(cRptTitle))
                {
                    cRptTitle = cmParseWoExt(cFilename);
                }

                this.pIStorage = pIStorage;
                // Resets the page counter for the new file.
                nLastPageNo = 0;
                return true;
            }
        }
    }
}
