/*
 * Draws formatted text line segments through a device context. _DFTPrintText walks a linked chain
 * of character-property runs, so each stretch of the current line prints with its own run's font.
 * MyExtTextOut wraps the ExtTextOut call so that an exception from it does not escape.
 */
using System;
using XSharp;
using XSharp.RT;
using Classmate;
using ReportPro3;
using VO;
using static VOWin32APILibrary.Functions;
namespace ReportPro3_Designer
{
    internal static partial class TextPrintHelpers {
        unsafe internal static void _DFTPrintText(DeviceContext oDC, DrawFormattedTextStruct* sDFT) {
            DFTCharProp* sChrProp = (*sDFT).sChrProp;
            MoveToEx(oDC.hDC, (*sDFT).nX, (*sDFT).nY- (*sDFT).nDescent, (_winPOINT*)0);
            DFTCharProp* sNextProp = null;
            while (true) {
                int nLineStop;
                if ((IntPtr)(*sChrProp).ptrNextState == IntPtr.Zero) {
                    nLineStop = (*sDFT).nLineStop;
                }
                else {
                    sNextProp = (DFTCharProp*)(*sChrProp).ptrNextState;
                    if ((*sNextProp).nStartChar <= (*sDFT).nLineStart) {
                        sChrProp = sNextProp;
                        continue;
                    }
                    if ((*sNextProp).nStartChar <= (*sDFT).nLineStop) { 
                        nLineStop = (*sNextProp).nStartChar - 1;
                    }
                    else {
                        nLineStop = (*sDFT).nLineStop;
                    }
                }
                if (nLineStop >= (*sDFT).nLineStart) {
                    if ((Boolean)(*sDFT).lPrint) {
                        _DFTCreateFont(oDC, sDFT, sChrProp);
                        _DFTTabbedTextOut(oDC, sDFT, (*sDFT).nLineStart, nLineStop);
                    }
                    (*sDFT).nLineStart =  nLineStop + 1;
                }
                if ((IntPtr)sNextProp!= IntPtr.Zero && (*sNextProp).nStartChar <= (*sDFT).nLineStop) {
                    sChrProp = sNextProp;
                }
                if ((*sDFT).nLineStart > (*sDFT).nLineStop) {
                    break;
                }
            }
            (*sDFT).sChrProp = sChrProp;
            return ;
        }
        
        unsafe internal static void MyExtTextOut(void* hDC, int nX, int nY, uint  fOptions, _winRECT* lprc, void* lpString, int nCount, 
        int* lpDx) {
            // Any exception from the call is caught and discarded, so the caller gets no sign of
            // failure.
            try {
                Functions.ExtTextOut(hDC, nX, nY, fOptions, (void*)lprc, lpString, (uint ) nCount, lpDx);
            }
            catch (Exception) {
            }
        }
    }
}
