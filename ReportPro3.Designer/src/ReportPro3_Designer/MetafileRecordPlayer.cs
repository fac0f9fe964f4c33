/*
 * Callback for enumerating an enhanced metafile; it replays each record onto hDC and returns 1 so
 * that enumeration continues.
 */
using XSharp;
using XSharp.RT;
using ReportPro3;
using VO;
using static VOWin32APILibrary.Functions;
namespace ReportPro3_Designer
{
    internal static class MetafileRecordPlayer {
        unsafe internal static int rpAMFEnumerator(void* hDC, _WINHANDLETABLE* sHTable, 
        _winEMRUNION* sMFR, int nCount, Classmate.SelfPtr* sExportSelf) {
            // Stretch-DIB records are drawn by calling StretchDIBits with the record's own fields.
            // The pixel bits and BITMAPINFO sit inside the record, at byte offsets offBitsSrc and
            // offBmiSrc from its start. All other records go through PlayEnhMetaFileRecord.
            if ((*sMFR).sEMR.iType == 81) {     // EMR_STRETCHDIBITS
                StretchDIBits(hDC, (*sMFR).sEMRStretchDIBits.xDest, (*sMFR).sEMRStretchDIBits.yDest, 
                (*sMFR).sEMRStretchDIBits.cxDest, (*sMFR).sEMRStretchDIBits.cyDest, 
                (*sMFR).sEMRStretchDIBits.xSrc, (*sMFR).sEMRStretchDIBits.ySrc, 
                (*sMFR).sEMRStretchDIBits.cxSrc, (*sMFR).sEMRStretchDIBits.cySrc, 
                (byte*)sMFR + (*sMFR).sEMRStretchDIBits.offBitsSrc, 
                (_WINBITMAPINFO*)((byte*)sMFR + (*sMFR).sEMRStretchDIBits.offBmiSrc), 
                (*sMFR).sEMRStretchDIBits.iUsageSrc, (*sMFR).sEMRStretchDIBits.dwRop);
            }
            else {
                PlayEnhMetaFileRecord(hDC, sHTable, (_WINENHMETARECORD*)sMFR, (uint)nCount);
            }
            return 1;
        }
    }
}
