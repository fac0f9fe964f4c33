using System;
using System.Collections.Generic;
using XSharp;
using ReportPro3;
using VO;
using static VOWin32APILibrary.Functions;

namespace ReportPro3_Designer
{
    internal static partial class TextPrintHelpers
    {
        private const byte CR = 13;
        private const byte LF = 10;
        private const byte TAB = 9;
        private const byte SPACE = 32;
        /// <summary>A tab with no stop set goes to the next multiple of half an inch.</summary>
        private const int DEFAULT_TAB = 720;
        private const int MAX_TABS = 20;

        /// <summary>The font DrawFormattedText selected last; it is deleted when the next one is made.</summary>
        private static unsafe void* hLastFont;

        /// <summary>Puts the paragraph's tab stops (twips from its left indent) into the drawing structure in device units; the unused slots are 0.</summary>
        unsafe internal static void _DFTXlateTabs(DrawFormattedTextStruct* sDFT, DFTParaProp* sPara)
        {
            int* pTabs = &sDFT->aTabs.FixedElementField;
            int* pParaTabs = &sPara->aTabs.FixedElementField;
            int nTabs = Math.Min(sPara->nTabs, MAX_TABS);
            for (int i = 0; i < MAX_TABS; i++)
            {
                pTabs[i] = i < nTabs ? pParaTabs[i] * sDFT->nPixelsX / 1440 : 0;
            }
        }

        /// <summary>
        /// Selects the font of a character run: its face and character set from the font table
        /// (by the run's font number), its size from half points, the styles; and the run's
        /// colour from the colour table.
        /// </summary>
        unsafe internal static void _DFTCreateFont(DeviceContext oDC, DrawFormattedTextStruct* sDFT, DFTCharProp* sChrProp)
        {
            _winLOGFONT sFont = default(_winLOGFONT);
            DFTFontTable* pFont = sDFT->sFontTbl;
            while (pFont != null && pFont->nNumber != sChrProp->nFont)
            {
                pFont = (DFTFontTable*)pFont->ptrNextFont;
            }
            if (pFont == null)
            {
                pFont = sDFT->sFontTbl;
            }
            if (pFont != null)
            {
                byte* pName = &pFont->cName.FixedElementField;
                for (int i = 0; i < 31 && pName[i] != 0; i++)
                {
                    sFont.lfFaceName[i] = pName[i];
                }
                sFont.lfCharSet = (byte)pFont->nCharSet;
                sFont.lfPitchAndFamily = (byte)(pFont->nPitch | (pFont->nFamily << 4));
            }
            sFont.lfHeight = -(sChrProp->nSize * sDFT->nPixelsY / 144);
            sFont.lfWeight = sChrProp->lBold ? 700 : 400;
            sFont.lfItalic = (byte)(sChrProp->lItalic ? 1 : 0);
            sFont.lfUnderline = (byte)(sChrProp->lUnderline ? 1 : 0);
            sFont.lfStrikeOut = (byte)(sChrProp->lStrikeOut ? 1 : 0);
            sFont.lfEscapement = sChrProp->nEscapement;
            sFont.lfOrientation = sChrProp->nOrientation;
            void* hFont = CreateFontIndirect(&sFont);
            SelectObject(oDC.hDC, hFont);
            if (hLastFont != null)
            {
                DeleteObject(hLastFont);
            }
            hLastFont = hFont;
            DFTColorTable* pColor = sDFT->sColorTbl;
            for (int i = 0; i < sChrProp->nTextColor && pColor != null; i++)
            {
                pColor = (DFTColorTable*)pColor->ptrNextColor;
            }
            SetTextColor(oDC.hDC, pColor == null ? 0u : Classmate_Gui.Functions.RGB(pColor->nRed, pColor->nGreen, pColor->nBlue));
        }

        /// <summary>
        /// Writes the characters nStart to nStop (1-based) at the current position, which moves on
        /// (TA_UPDATECP); a tab moves it to the next tab stop past it, counted from the line's left
        /// edge nX.
        /// </summary>
        unsafe internal static void _DFTTabbedTextOut(DeviceContext oDC, DrawFormattedTextStruct* sDFT, int nStart, int nStop)
        {
            int nPos = nStart;
            while (nPos <= nStop)
            {
                int nEnd = nPos;
                while (nEnd <= nStop && sDFT->ptrText[nEnd - 1] != TAB)
                {
                    nEnd++;
                }
                if (nEnd > nPos)
                {
                    MyExtTextOut(oDC.hDC, 0, 0, 0u, null, sDFT->ptrText + nPos - 1, nEnd - nPos, null);
                }
                if (nEnd <= nStop)
                {
                    // A tab: the position moves to the next stop.
                    _winPOINT sPoint;
                    MoveToEx(oDC.hDC, 0, 0, &sPoint);
                    int nX = NextTabStop(sDFT, sPoint.x - sDFT->nX);
                    MoveToEx(oDC.hDC, sDFT->nX + nX, sPoint.y, null);
                }
                nPos = nEnd + 1;
            }
        }

        /// <summary>The next tab stop after nX (device units from the line's left edge).</summary>
        unsafe private static int NextTabStop(DrawFormattedTextStruct* sDFT, int nX)
        {
            int* pTabs = &sDFT->aTabs.FixedElementField;
            for (int i = 0; i < MAX_TABS && pTabs[i] > 0; i++)
            {
                if (pTabs[i] > nX)
                {
                    return pTabs[i];
                }
            }
            int nStep = Math.Max(1, DEFAULT_TAB * sDFT->nPixelsX / 1440);
            return (nX / nStep + 1) * nStep;
        }

        /// <summary>
        /// Lays out the next line from nNextLine: as many characters as fit nWidth with the fonts
        /// of their runs, broken after the last space that fits (within a word when none does),
        /// or at a line or paragraph end (then lLineBroke is set). Sets nLineStart, nLineStop
        /// (without the trailing spaces), nNextLine, nLineWidth, nBreaks (the spaces in the line),
        /// nLineHeight, nDescent and nExtLeading. False when no line is left or it would pass nBottom.
        /// </summary>
        unsafe internal static bool _DFTGetNextLine(DeviceContext oDC, DrawFormattedTextStruct* sDFT)
        {
            if (sDFT->nNextLine > sDFT->nChars)
            {
                return false;
            }
            sDFT->nLineStart = sDFT->nNextLine;
            int nPos = sDFT->nLineStart;
            int nWidth = 0;
            int nLastBreak = -1;
            int nBreakWidth = 0;
            int nAscent = 0;
            int nDescent = 0;
            int nLeading = 0;
            bool lHardBreak = false;
            DFTCharProp* sRun = RunOf(sDFT, nPos);
            DFTCharProp* sMeasured = null;
            _winTEXTMETRIC sMetrics;
            while (nPos <= sDFT->nChars)
            {
                byte nChar = sDFT->ptrText[nPos - 1];
                if (nChar == CR || nChar == LF)
                {
                    lHardBreak = true;
                    break;
                }
                sRun = RunOf(sDFT, nPos);
                if (sRun != sMeasured)
                {
                    _DFTCreateFont(oDC, sDFT, sRun);
                    GetTextMetrics(oDC.hDC, &sMetrics);
                    nAscent = Math.Max(nAscent, sMetrics.tmAscent);
                    nDescent = Math.Max(nDescent, sMetrics.tmDescent);
                    nLeading = Math.Max(nLeading, sMetrics.tmExternalLeading);
                    sMeasured = sRun;
                }
                int nAdvance;
                if (nChar == TAB)
                {
                    nAdvance = NextTabStop(sDFT, nWidth) - nWidth;
                }
                else
                {
                    _winSIZE sSize;
                    GetTextExtentPoint32(oDC.hDC, new __Psz((IntPtr)(sDFT->ptrText + nPos - 1)), 1, &sSize);
                    nAdvance = sSize.cx;
                }
                if (nChar == SPACE)
                {
                    nLastBreak = nPos;
                    nBreakWidth = nWidth;
                }
                else if (nWidth + nAdvance > sDFT->nWidth && nPos > sDFT->nLineStart)
                {
                    break;
                }
                nWidth += nAdvance;
                nPos++;
            }
            if (nAscent == 0)
            {
                // An empty line has the height of the font at its place.
                _DFTCreateFont(oDC, sDFT, sRun);
                GetTextMetrics(oDC.hDC, &sMetrics);
                nAscent = sMetrics.tmAscent;
                nDescent = sMetrics.tmDescent;
                nLeading = sMetrics.tmExternalLeading;
            }
            if (lHardBreak || nPos > sDFT->nChars)
            {
                sDFT->nLineStop = nPos - 1;
                sDFT->nNextLine = nPos + 1;
                if (lHardBreak && sDFT->ptrText[nPos - 1] == CR && nPos < sDFT->nChars && sDFT->ptrText[nPos] == LF)
                {
                    sDFT->nNextLine = nPos + 2;
                }
            }
            else if (nLastBreak > sDFT->nLineStart)
            {
                sDFT->nLineStop = nLastBreak - 1;
                sDFT->nNextLine = nLastBreak + 1;
                nWidth = nBreakWidth;
            }
            else
            {
                sDFT->nLineStop = nPos - 1;
                sDFT->nNextLine = nPos;
            }
            // The spaces that end the line are not printed; the next line starts after them.
            while (sDFT->nLineStop >= sDFT->nLineStart && sDFT->ptrText[sDFT->nLineStop - 1] == SPACE)
            {
                sDFT->nLineStop--;
            }
            while (!lHardBreak && sDFT->nNextLine <= sDFT->nChars && sDFT->ptrText[sDFT->nNextLine - 1] == SPACE)
            {
                sDFT->nNextLine++;
            }
            sDFT->lLineBroke = lHardBreak;
            sDFT->nLineWidth = LineWidth(oDC, sDFT);
            sDFT->nBreaks = 0;
            for (int i = sDFT->nLineStart; i <= sDFT->nLineStop; i++)
            {
                if (sDFT->ptrText[i - 1] == SPACE)
                {
                    sDFT->nBreaks++;
                }
            }
            sDFT->nLineHeight = nAscent + nDescent;
            sDFT->nDescent = nDescent;
            sDFT->nExtLeading = nLeading;
            // The first line is always drawn; a later one only when it ends above the bottom.
            if (sDFT->nY > sDFT->nTop && sDFT->nY + nLeading + sDFT->nLineHeight > sDFT->nBottom)
            {
                return false;
            }
            return true;
        }

        /// <summary>The run (character properties) of the character nPos.</summary>
        unsafe private static DFTCharProp* RunOf(DrawFormattedTextStruct* sDFT, int nPos)
        {
            DFTCharProp* sRun = sDFT->sChrProp;
            while (sRun->ptrNextState != null && ((DFTCharProp*)sRun->ptrNextState)->nStartChar <= nPos)
            {
                sRun = (DFTCharProp*)sRun->ptrNextState;
            }
            return sRun;
        }

        /// <summary>The width of the characters nLineStart to nLineStop, run by run, with the tab stops.</summary>
        unsafe private static int LineWidth(DeviceContext oDC, DrawFormattedTextStruct* sDFT)
        {
            int nWidth = 0;
            DFTCharProp* sMeasured = null;
            for (int nPos = sDFT->nLineStart; nPos <= sDFT->nLineStop; nPos++)
            {
                DFTCharProp* sRun = RunOf(sDFT, nPos);
                if (sRun != sMeasured)
                {
                    _DFTCreateFont(oDC, sDFT, sRun);
                    sMeasured = sRun;
                }
                if (sDFT->ptrText[nPos - 1] == TAB)
                {
                    nWidth = NextTabStop(sDFT, nWidth);
                }
                else
                {
                    _winSIZE sSize;
                    GetTextExtentPoint32(oDC.hDC, new __Psz((IntPtr)(sDFT->ptrText + nPos - 1)), 1, &sSize);
                    nWidth += sSize.cx;
                }
            }
            return nWidth;
        }

        /// <summary>
        /// Draws a text object's text in the box: RTF when lRTF is set and it parses (the RTF object
        /// is kept in oRTF), else plain text in the object's font, colour and alignment (0 left,
        /// 1 centre, 2 right, else justified), over what is behind it. A comment before and after
        /// marks the text block for the exporters. Returns the bottom of the last line drawn.
        /// </summary>
        unsafe internal static int DrawText(DeviceContext oDC, string cText, bool lRTF, ref RTF oRTF, Classmate.cFont oFont, uint nColor, uint nAlignment, int nLeft, int nTop, int nRight, int nBottom)
        {
            DrawFormattedTextStruct sDFT = default(DrawFormattedTextStruct);
            DFTFontTable sFont = default(DFTFontTable);
            DFTColorTable sColor = default(DFTColorTable);
            DFTParaProp sPara = default(DFTParaProp);
            DFTCharProp sChr = default(DFTCharProp);
            byte[] aText = null;
            void* hRTFText = null;
            if (lRTF)
            {
                if (oRTF == null)
                {
                    oRTF = new RTF();
                }
                if (!oRTF.LoadRTFFromDynaString(cText) || oRTF.TextBufferLength <= 0)
                {
                    lRTF = false;
                }
            }
            if (lRTF)
            {
                hRTFText = oRTF.TextBufferHandle;
                sDFT.ptrText = (byte*)GlobalLock(hRTFText);
                sDFT.nChars = oRTF.TextBufferLength;
                sDFT.sFontTbl = (DFTFontTable*)oRTF.FontTable;
                sDFT.sColorTbl = (DFTColorTable*)oRTF.ColorTable;
                sDFT.sParaProp = (DFTParaProp*)oRTF.ParaProp;
                sDFT.sChrProp = (DFTCharProp*)oRTF.ChrProp;
            }
            else
            {
                aText = XSharp.RT.Functions.AnsiEncoding.GetBytes(cText ?? "");
                byte[] aFace = XSharp.RT.Functions.AnsiEncoding.GetBytes(oFont.FaceName ?? "");
                byte* pName = &sFont.cName.FixedElementField;
                for (int i = 0; i < aFace.Length && i < 31; i++)
                {
                    pName[i] = aFace[i];
                }
                sFont.nCharSet = oFont.CharSet;
                sColor.nRed = (byte)Classmate_Gui.Functions.RGBRed(nColor);
                sColor.nGreen = (byte)Classmate_Gui.Functions.RGBGreen(nColor);
                sColor.nBlue = (byte)Classmate_Gui.Functions.RGBBlue(nColor);
                sChr.lBold = oFont.Bold;
                sChr.lItalic = oFont.Italic;
                sChr.lUnderline = oFont.Underline;
                sChr.lStrikeOut = oFont.Strikethru;
                // The object's font height is in twips (negative); the run's size is in half points.
                sChr.nSize = Math.Abs(oFont.Height) / 10;
                sChr.nStartChar = 1;
                sPara.just = (int)(nAlignment == 4u ? (uint)Functions.DFTJUSTIFY : nAlignment);
                sPara.nFirstChar = 1;
                sPara.nLastChar = int.MaxValue;
                sDFT.nChars = aText.Length;
                sDFT.sFontTbl = &sFont;
                sDFT.sColorTbl = &sColor;
                sDFT.sParaProp = &sPara;
                sDFT.sChrProp = &sChr;
            }
            int nY;
            fixed (byte* pText = aText)
            {
                if (!lRTF)
                {
                    sDFT.ptrText = pText;
                }
                sDFT.nNextLine = 1;
                sDFT.nLeft = nLeft;
                sDFT.nTop = nTop;
                sDFT.nRight = nRight;
                sDFT.nBottom = nBottom;
                sDFT.nY = nTop;
                sDFT.lPrint = true;
                sDFT.nPixelsX = oDC.LogicalPixelsPerInchX;
                sDFT.nPixelsY = oDC.LogicalPixelsPerInchY;
                rpFieldStructGDI sField;
                sField.nID = Functions.RP_TEXTBOUNDRY_START;
                sField.nAlignment = nAlignment;
                sField.nX = nLeft;
                sField.nY = nTop;
                sField.nWidth = nRight - nLeft;
                sField.nHeight = nBottom - nTop;
                GdiComment(oDC.hDC, (uint)sizeof(rpFieldStructGDI), (byte*)&sField);
                // The text is drawn over what is behind it (TRANSPARENT), and the mode put back after.
                int nOldBkMode = SetBkMode(oDC.hDC, 1);
                if (sDFT.nChars > 0)
                {
                    Functions.DrawFormattedText(oDC, &sDFT);
                }
                SetBkMode(oDC.hDC, nOldBkMode);
                uint nEndID = Functions.RP_TEXTBOUNDRY_END;
                GdiComment(oDC.hDC, 4u, (byte*)&nEndID);
                nY = sDFT.nY;
            }
            if (hRTFText != null)
            {
                GlobalUnlock(hRTFText);
            }
            if (hLastFont != null)
            {
                SelectObject(oDC.hDC, GetStockObject(13));
                DeleteObject(hLastFont);
                hLastFont = null;
            }
            return nY;
        }
    }
}
