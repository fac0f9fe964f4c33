using System;
using RT = XSharp.RT.Functions;
using Win32 = VOWin32APILibrary.Functions;

namespace ReportPro3
{
	public unsafe partial class RTF
	{
		// The text buffer grows in steps of this many bytes.
		private const uint TEXT_BLOCK = 1024;
		// The character-property stamp of the run recorded last; a new run starts when the
		// state's stamp differs.
		private uint nRecordedChrStamp;
		// A paragraph ended (CR): the next character starts a new paragraph record.
		private bool lNewParagraph;

		/// <summary>
		/// Adds a character of the text: the buffer grows as needed, a new character-property run
		/// is recorded when the formatting changed since the last one, and a new paragraph record
		/// when a paragraph ended or its formatting changed. Positions are 1-based.
		/// </summary>
		public virtual int AddTextChar(int nChar)
		{
			RTFState* ptrState;
			DFTCharProp* ptrChr;
			DFTParaProp* ptrPara;
			ptrState = (RTFState*)ptrRTFState;
			if (hTextBuffer == null)
			{
				hTextBuffer = Win32.GlobalAlloc(GLOBAL_ALLOC_FLAGS, TEXT_BLOCK);
				if (hTextBuffer == null)
				{
					return nError = NOMEMORY;
				}
				ptrTextStart = (byte*)Win32.GlobalLock(hTextBuffer);
				ptrTextChar = ptrTextStart;
				nTextChar = 0;
				nRecordedChrStamp = 0;
				lNewParagraph = true;
			}
			else if ((uint)(nTextChar + 1) >= Win32.GlobalSize(hTextBuffer))
			{
				void* hNewBuffer = Win32.GlobalAlloc(GLOBAL_ALLOC_FLAGS, Win32.GlobalSize(hTextBuffer) + TEXT_BLOCK);
				if (hNewBuffer == null)
				{
					return nError = NOMEMORY;
				}
				byte* ptrNew = (byte*)Win32.GlobalLock(hNewBuffer);
				Win32.RtlCopyMemory(ptrNew, ptrTextStart, (uint)nTextChar);
				Win32.GlobalUnlock(hTextBuffer);
				Win32.GlobalFree(hTextBuffer);
				hTextBuffer = hNewBuffer;
				ptrTextStart = ptrNew;
				ptrTextChar = ptrTextStart + nTextChar;
			}
			// A new character run: the state's character properties from this character on.
			if (ptrLastChrProp == null || nRecordedChrStamp != ptrState->nChrStamp)
			{
				if ((ptrChr = (DFTCharProp*)RT.MemAlloc((uint)CHAR_PROP_SIZE)) == null)
				{
					return nError = NOMEMORY;
				}
				*ptrChr = ptrState->sChrProp;
				ptrChr->nStartChar = nTextChar + 1;
				ptrChr->ptrNextState = null;
				if (ptrLastChrProp == null)
				{
					ptrFirstChrProp = ptrChr;
				}
				else
				{
					((DFTCharProp*)ptrLastChrProp)->ptrNextState = ptrChr;
				}
				ptrLastChrProp = ptrChr;
				nRecordedChrStamp = ptrState->nChrStamp;
			}
			// A new paragraph record after a paragraph end, or when the formatting changed within one.
			if (ptrLastParaProp == null || lNewParagraph || !SameParagraphFormat((DFTParaProp*)ptrLastParaProp, &ptrState->sParaProp))
			{
				if ((ptrPara = (DFTParaProp*)RT.MemAlloc((uint)PARA_PROP_SIZE)) == null)
				{
					return nError = NOMEMORY;
				}
				*ptrPara = ptrState->sParaProp;
				ptrPara->nFirstChar = nTextChar + 1;
				ptrPara->nLastChar = int.MaxValue;
				ptrPara->ptrNextState = null;
				if (ptrLastParaProp == null)
				{
					ptrFirstParaProp = ptrPara;
				}
				else
				{
					((DFTParaProp*)ptrLastParaProp)->nLastChar = nTextChar;
					((DFTParaProp*)ptrLastParaProp)->ptrNextState = ptrPara;
				}
				ptrLastParaProp = ptrPara;
				lNewParagraph = false;
			}
			*ptrTextChar = (byte)nChar;
			ptrTextChar++;
			nTextChar++;
			if (nChar == (int)CR)
			{
				lNewParagraph = true;
			}
			return OK;
		}

		/// <summary>True when two paragraph records have the same indents, alignment, spacing and tabs.</summary>
		private static bool SameParagraphFormat(DFTParaProp* ptrA, DFTParaProp* ptrB)
		{
			if (ptrA->xaLeft != ptrB->xaLeft || ptrA->xaRight != ptrB->xaRight || ptrA->xaFirst != ptrB->xaFirst || ptrA->just != ptrB->just
				|| ptrA->nSpacing != ptrB->nSpacing || ptrA->nSpacingMult != ptrB->nSpacingMult || ptrA->nTabs != ptrB->nTabs)
			{
				return false;
			}
			for (int i = 0; i < ptrA->nTabs; i++)
			{
				if (ptrA->aTabs[i] != ptrB->aTabs[i])
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Acts on a keyword: a property change (with the keyword's default when it has no
		/// parameter or always passes its default), a character, a new destination or a special
		/// keyword. An unknown keyword is ignored, or skips its destination after \*.
		/// </summary>
		public virtual int TranslateKeyword(string cKeyword, int nParam, bool lHasParam)
		{
			int nSym;
			bool lSkipUnknown;
			XSharp.__Symbol symKeyword = new XSharp.__Symbol(cKeyword, false);
			lSkipUnknown = lSkipDestIfUnk;
			lSkipDestIfUnk = false;
			for (nSym = 0; nSym <= ReportPro3_Designer.Functions.RTFKEYWORDS; nSym++)
			{
				if (ReportPro3_Designer.Functions.aRTFSym[nSym].sKeyword == symKeyword)
				{
					break;
				}
			}
			if (nSym > ReportPro3_Designer.Functions.RTFKEYWORDS)
			{
				if (lSkipUnknown)
				{
					return ChangeDest(0);
				}
				return OK;
			}
			RTFSym sSym = ReportPro3_Designer.Functions.aRTFSym[nSym];
			switch (sSym.nAction)
			{
				case RtfParseTables.ACTION_PROP:
					if (sSym.lPassDflt || !lHasParam)
					{
						nParam = sSym.nDefault;
					}
					return ApplyPropChange((int)sSym.nIDX, nParam);
				case RtfParseTables.ACTION_CHAR:
					return DispatchChar((int)sSym.nIDX);
				case RtfParseTables.ACTION_DEST:
					return ChangeDest((int)sSym.nIDX);
				case RtfParseTables.ACTION_SPEC:
					return ParseSpecialKeyword((int)sSym.nIDX, nParam);
			}
			return OK;
		}
	}
}
