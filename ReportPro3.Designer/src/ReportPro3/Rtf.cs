/*
 * Parses an RTF byte stream, loaded from a string, a database field or a file, into a linked list
 * of font tables, a linked list of color tables and a text buffer. Each loader copies the input
 * into locked global memory, calls Destroy, then calls Parse. ParseBegin sets up a root state
 * block. The main loop sends braces to PushState and PopState, backslashes to ParseKeyword, and
 * other bytes to DispatchChar, decoding hex pairs inline. ParseEnd then frees the state stack.
 * Every state block holds character, paragraph, section and document properties back to back, and
 * the four prop pointers must be recomputed whenever ptrRTFState changes.
 */
using System;
using Core = XSharp.Core.Functions;
using RT = XSharp.RT.Functions;
using Win32 = VOWin32APILibrary.Functions;

namespace ReportPro3
{
	public unsafe partial class RTF
	{
		#region DEFINES
		/// <summary>
		/// ApplyPropChange stops incrementing sParaProp.nTabs once it reaches this count.
		/// </summary>
		private const int MAX_TAB_COUNT = 19;

		/// <summary>
		/// These byte sizes serve the MemAlloc, MemClear and MemCopy calls and the pointer
		/// arithmetic that carves each state block into its property sections.
		/// </summary>
		private static readonly uint RTF_STATE_SIZE = (uint)sizeof(RTFState);
		private static readonly int CHAR_PROP_SIZE = sizeof(DFTCharProp);
		private static readonly int PARA_PROP_SIZE = sizeof(DFTParaProp);
		private static readonly int SECT_PROP_SIZE = sizeof(DFTSectProp);
		/// <summary>
		/// Byte stride between tab slots in ApplyPropChange's PROP_TAB case: tab n lands n * 4
		/// bytes past ptrParaProp before the member offset is added.
		/// </summary>
		private const int TAB_SIZE = 4;
		private static readonly uint FONT_TABLE_SIZE = (uint)sizeof(DFTFontTable);
		private static readonly uint COLOR_TABLE_SIZE = (uint)sizeof(DFTColorTable);
		/// <summary>
		/// Byte offset inside a DFTFontTable where DispatchChar reads and extends the
		/// NUL-terminated font name.
		/// </summary>
		private const int FONT_NAME_OFFSET = 16;

		// GMEM_MOVEABLE | GMEM_NODISCARD
		private const uint GLOBAL_ALLOC_FLAGS = 0x0022;
		/// <summary>
		/// Origin argument for FSeek that measures from the end of the file, so the returned
		/// position is the file size.
		/// </summary>
		private const int FS_END = 2;

		/// <summary>
		/// Error codes kept in nError. NOMEMORY shares 2 with STACK_OVERFLOW and KEYWORD_NOT_FOUND
		/// shares 5 with PROP_NOT_FOUND, so the number alone does not say which step failed.
		/// </summary>
		private const int OK = 0;
		private const int STACK_UNDERFLOW = 1;
		private const int STACK_OVERFLOW = 2;
		private const int NOMEMORY = 2;
		private const int BRACE_MISMATCH = 3;
		private const int INVALID_HEX_CHAR = 4;
		private const int PROP_NOT_FOUND = 5;
		private const int KEYWORD_NOT_FOUND = 5;
		private const int NOT_HEX_MODE = 6;
		private const int RTF_ENDED_PREMATURELY = 7;
		private const int STATE_ALLOC_FAILED = 8;

		/// <summary>
		/// Values of RTFState.nRTFDestination. Under DEST_HDR_WHITELIST most handlers return 0 at
		/// once. PushState copies the destination, so nested groups stay ignored as well.
		/// </summary>
		private const int DEST_STDTEXT = 1;
		private const int DEST_HDR_WHITELIST = 3;
		private const int DEST_FONTTBL = 4;
		private const int DEST_COLORTBL = 5;

		/// <summary>
		/// Values of RTFState.nRTFState; they decide how Parse treats the next byte that is not a
		/// brace or backslash.
		/// </summary>
		private const int RTF_TEXT = 1;
		private const int RTF_BINARY = 2;
		private const int RTF_HEX = 3;

		/// <summary>
		/// Values of aPropDef[].nProp; ApplyPropChange uses them to pick which structure a property
		/// is written into.
		/// </summary>
		private const int PROP_CHR = 1;
		private const int PROP_DOC = 2;
		private const int PROP_PARA = 3;
		private const int PROP_SEC = 4;
		private const int PROP_FONTNAME = 5;
		private const int PROP_TAB = 6;

		/// <summary>
		/// Values of aPropDef[].nAttrib; they set the write width, or route to ParseSpecialProperty
		/// for MEMBER_STRING.
		/// </summary>
		private const int MEMBER_BYTE = 1;
		private const int MEMBER_STRING = 2;
		private const int MEMBER_INT = 3;

		/// <summary>
		/// Index values that ParseSpecialKeyword switches on.
		/// </summary>
		private const int KN_BIN = 1;
		private const int KN_Red = 2;
		private const int KN_Green = 3;
		private const int KN_Blue = 4;
		private const int KN_DefF = 5;
		private const int KN_DefTab = 6;
		private const int KN_Unicode = 7;
		private const int KN_SkipDestIfUnk = 8;

		/// <summary>
		/// ParseSpecialProperty compares these against the property index itself, not against a
		/// table field.
		/// </summary>
		private const int SPEC_FS = 9;
		private const int SPEC_PARA = 18;
		private const int SPEC_PLAIN = 19;
		private const int PROP_LDBLQUOTE = 20;
		private const int PROP_RDBLQUOTE = 21;
		private const int SPEC_SEC = 22;

		private const string GRP_BEGIN = "{";
		private const string GRP_END = "}";
		private const string BACKSLASH = "\\";

		/// <summary>
		/// Byte values compared by SkipEOLWhiteSpace against the text buffer.
		/// </summary>
		private const uint CR = 13;
		private const uint LF = 10;
		private const uint SPACE = 32;
		private const uint TAB = 9;
		#endregion

		/// <summary>
		/// Parse returns this, and failing steps set it; a later step can overwrite it, as ParseEnd
		/// does for brace counts.
		/// </summary>
		protected int nError;
		/// <summary>
		/// Input cursor. nRTFChar is 1-based, so when it equals nRTFSize, ptrRTFChar is on the last
		/// byte and cannot advance.
		/// </summary>
		protected byte* ptrRTFStart;
		protected byte* ptrRTFChar;
		protected int nRTFSize;
		protected int nRTFChar;
		/// <summary>
		/// Current brace depth: PushState raises it and PopState lowers it. ParseEnd treats nonzero
		/// as an error.
		/// </summary>
		protected int nGroup;
		protected bool lSkipDestIfUnk;
		/// <summary>
		/// Count of binary bytes left after a KN_BIN keyword; DispatchChar lowers it by one per
		/// byte.
		/// </summary>
		protected int cbBin;
		/// <summary>
		/// Top of the group state stack. Each block's ptrNextState points to the enclosing group's
		/// block, ending at the root from ParseBegin.
		/// </summary>
		protected void* ptrRTFState;
		protected void* ptrCharProp;
		/// <summary>
		/// Counter bumped on every character property change and copied into the state, so states
		/// can be told apart by when their char props last changed.
		/// </summary>
		protected uint nChrStamp;
		protected void* ptrParaProp;
		protected void* ptrSectProp;
		protected void* ptrDocProp;
		/// <summary>
		/// Global memory handle for the extracted text. ParseEnd unlocks it but keeps it; Destroy
		/// frees it.
		/// </summary>
		protected void* hTextBuffer;
		protected byte* ptrTextStart;
		protected byte* ptrTextChar;
		protected int nTextSize;
		protected int nTextChar;
		/// <summary>
		/// Head and tail of the font table list. New entries are appended after ptrCrntFontTbl.
		/// </summary>
		protected void* ptrFirstFontTbl;
		protected void* ptrCrntFontTbl;
		/// <summary>
		/// Head and current entry of the color table list. Red, green and blue keywords write into
		/// the current entry.
		/// </summary>
		protected void* ptrFirstColorTbl;
		protected void* ptrCrntColorTbl;
		protected void* ptrFirstParaProp;
		protected void* ptrLastParaProp;
		protected void* ptrFirstChrProp;
		protected void* ptrLastChrProp;
		/// <summary>
		/// Defaults that ParseBegin resets each parse. SPEC_PARA and SPEC_PLAIN copy them back into
		/// the state.
		/// </summary>
		protected int nDefTab;
		protected int nDefFont;
		protected int nDefFontSize;
		protected int nDefTextColor;
		protected int nLastPrintedChar;
		protected int nLastPrintedRow;
		protected bool lIsValid = false;

		public virtual void* ChrProp
		{
			get { return ptrFirstChrProp; }
		}

		public virtual void* ColorTable
		{
			get { return ptrFirstColorTbl; }
		}

		public virtual int Error
		{
			get { return nError; }
		}

		public virtual void* FontTable
		{
			get { return ptrFirstFontTbl; }
		}

		public virtual bool IsValid
		{
			get { return lIsValid; }
		}

		/// <summary>
		/// Returns -1 unless the last load parsed without error; LastPrintedRow, TextBufferHandle
		/// and TextBufferLength guard the same way.
		/// </summary>
		public virtual int LastPrintedChar
		{
			get { return lIsValid ? nLastPrintedChar : -1; }
		}

		public virtual int LastPrintedRow
		{
			get { return lIsValid ? nLastPrintedRow : -1; }
		}

		/// <summary>
		/// Moves the cursor first and then reads the byte. If the cursor is already on the last
		/// byte, it sets RTF_ENDED_PREMATURELY and returns -1 without moving.
		/// </summary>
		public virtual int NextChar
		{
			get
			{
				if (nRTFChar == nRTFSize)
				{
					nError = RTF_ENDED_PREMATURELY;
					return -1;
				}
				ptrRTFChar++;
				nRTFChar++;
				return *ptrRTFChar;
			}
		}

		public virtual void* ParaProp
		{
			get { return ptrFirstParaProp; }
		}

		public virtual void* TextBufferHandle
		{
			get { return lIsValid ? hTextBuffer : null; }
		}

		public virtual int TextBufferLength
		{
			get { return lIsValid ? nTextSize : -1; }
		}

		public RTF()
		{
			// Runs on every construction, before any parsing that reads the shared aPropDef table.
			RtfParseTables.InitializeRTFParseData();
			lIsValid = false;
		}

		~RTF()
		{
			// Frees the unmanaged state blocks, lists and text buffer if Destroy has not already
			// cleared them. Destroy nulls its pointers, so calling it twice is harmless.
			Destroy();
		}

		/// <summary>
		/// nProperty is a 1-based index into aPropDef. The entry's nProp picks the target
		/// structure, its nOffset gives the byte position, and its nAttrib gives the write width.
		/// Returns OK, a PROP_NOT_FOUND or NOMEMORY code, or ParseSpecialProperty's result.
		/// </summary>
		public virtual int ApplyPropChange(int nProperty, int nValue)
		{
			void* ptrFirstStruct = null;
			byte* ptrStructMember;
			void* pfnt;
			DFTFontTable* pfnt_list;
			DFTFontTable* pfnt_state;
			RTFState* ptrState;
			ptrState = (RTFState*)ptrRTFState;
			// Property changes inside an ignored group are dropped with success so parsing goes
			// on.
			if (ptrState->nRTFDestination == DEST_HDR_WHITELIST)
			{
				return 0;
			}
			switch (ReportPro3_Designer.Functions.aPropDef[nProperty - 1].nProp)
			{
				case PROP_DOC:
					ptrFirstStruct = ptrDocProp;
					break;
				case PROP_SEC:
					ptrFirstStruct = ptrSectProp;
					break;
				case PROP_PARA:
					ptrFirstStruct = ptrParaProp;
					break;
				case PROP_TAB:
					// Example: with nTabs 2, the base is ptrParaProp + 8, so this tab's member
					// lands 8 bytes past the first tab's. The count grows only while it is below
					// MAX_TAB_COUNT.
					ptrFirstStruct = (byte*)ptrParaProp + ptrState->sParaProp.nTabs * TAB_SIZE;
					if (ptrState->sParaProp.nTabs < MAX_TAB_COUNT)
					{
						ptrState->sParaProp.nTabs++;
					}
					break;
				case PROP_CHR:
					ptrFirstStruct = ptrCharProp;
					// Wraps to 0 instead of overflowing after uint.MaxValue.
					if (nChrStamp < uint.MaxValue)
					{
						nChrStamp++;
					}
					else
					{
						nChrStamp = 0;
					}
					ptrState->nChrStamp = nChrStamp;
					break;
				case PROP_FONTNAME:
					// Writes go into the font table entry whose number matches the state's current
					// font. If there is none, a zeroed entry with that number is created and
					// appended.
					if ((pfnt = GetCurrentFontTable()) == null)
					{
						if ((pfnt = (void*)RT.MemAlloc(FONT_TABLE_SIZE)) == null)
						{
							nError = NOMEMORY;
							return nError;
						}
						RT.MemClear((IntPtr)pfnt, FONT_TABLE_SIZE);
						pfnt_list = (DFTFontTable*)pfnt;
						pfnt_list->nNumber = ptrState->sChrProp.nFont;
						if (ptrFirstFontTbl == null)
						{
							ptrFirstFontTbl = pfnt;
						}
						if (ptrCrntFontTbl != null)
						{
							pfnt_state = (DFTFontTable*)ptrCrntFontTbl;
							pfnt_state->ptrNextFont = pfnt;
						}
						ptrCrntFontTbl = pfnt;
					}
					ptrFirstStruct = pfnt;
					break;
				default:
					// Unknown nProp values fail unless the property is MEMBER_STRING, which needs
					// no target structure.
					if (!(ReportPro3_Designer.Functions.aPropDef[nProperty - 1].nAttrib == MEMBER_STRING))
					{
						nError = PROP_NOT_FOUND;
						return nError;
					}
					break;
			}
			switch (ReportPro3_Designer.Functions.aPropDef[nProperty - 1].nAttrib)
			{
				case MEMBER_BYTE:
					// Byte members keep only the low 8 bits: a value of 300 is stored as 44.
					ptrStructMember = (byte*)ptrFirstStruct + (int)ReportPro3_Designer.Functions.aPropDef[nProperty - 1].nOffset;
					*ptrStructMember = (byte)nValue;
					break;
				case MEMBER_INT:
					ptrStructMember = (byte*)ptrFirstStruct + (int)ReportPro3_Designer.Functions.aPropDef[nProperty - 1].nOffset;
					*(int*)ptrStructMember = nValue;
					break;
				case MEMBER_STRING:
					// String-type properties are handled by index in ParseSpecialProperty, not by
					// offset.
					return ParseSpecialProperty(nProperty, nValue);
				default:
					return PROP_NOT_FOUND;
			}
			return OK;
		}

		/// <summary>
		/// Switches the current group's destination. Only font and color tables are kept; every
		/// other destination makes the group ignored.
		/// </summary>
		public virtual int ChangeDest(int nNewDestination)
		{
			RTFState* ptrState;
			ptrState = (RTFState*)ptrRTFState;
			// An ignored group stays ignored, even if it holds a font or color table.
			if (ptrState->nRTFDestination == DEST_HDR_WHITELIST)
			{
				return 0;
			}
			switch (nNewDestination)
			{
				case DEST_FONTTBL:
					ptrState->nRTFDestination = nNewDestination;
					break;
				case DEST_COLORTBL:
					ptrState->nRTFDestination = nNewDestination;
					// Starting a color table allocates a zeroed head entry and makes it current,
					// so red, green and blue values that come before the first ';' fill it.
					if ((ptrFirstColorTbl = (void*)RT.MemAlloc(COLOR_TABLE_SIZE)) == null)
					{
						return nError = NOMEMORY;
					}
					RT.MemClear((IntPtr)ptrFirstColorTbl, COLOR_TABLE_SIZE);
					ptrCrntColorTbl = ptrFirstColorTbl;
					break;
				default:
					ptrState->nRTFDestination = DEST_HDR_WHITELIST;
					break;
			}
			return OK;
		}

		/// <summary>
		/// Frees every unmanaged block this object owns, then nulls all owning pointers and clears
		/// lIsValid, so a repeat call or the finalizer finds nothing to free. Always returns true.
		/// </summary>
		public virtual bool Destroy()
		{
			RTFState* ptrState;
			RTFState* ptrStateNext;
			DFTFontTable* ptrFont;
			DFTFontTable* ptrFontNext;
			DFTColorTable* ptrColor;
			DFTColorTable* ptrColorNext;
			DFTParaProp* ptrParaProp;
			DFTParaProp* ptrParaPropNext;
			DFTCharProp* ptrCharProp;
			ptrState = (RTFState*)ptrRTFState;
			while (ptrState != null)
			{
				ptrStateNext = (RTFState*)ptrState->ptrNextState;
				RT.MemFree((IntPtr)ptrState);
				ptrState = ptrStateNext;
			}
			if (hTextBuffer != null)
			{
				Win32.GlobalFree(hTextBuffer);
			}
			ptrFont = (DFTFontTable*)ptrFirstFontTbl;
			while (ptrFont != null)
			{
				ptrFontNext = (DFTFontTable*)ptrFont->ptrNextFont;
				RT.MemFree((IntPtr)ptrFont);
				ptrFont = ptrFontNext;
			}
			ptrColor = (DFTColorTable*)ptrFirstColorTbl;
			while (ptrColor != null)
			{
				ptrColorNext = (DFTColorTable*)ptrColor->ptrNextColor;
				RT.MemFree((IntPtr)ptrColor);
				ptrColor = ptrColorNext;
			}
			ptrParaProp = (DFTParaProp*)ptrFirstParaProp;
			while (ptrParaProp != null)
			{
				ptrParaPropNext = (DFTParaProp*)ptrParaProp->ptrNextState;
				RT.MemFree((IntPtr)ptrParaProp);
				ptrParaProp = ptrParaPropNext;
			}
			ptrCharProp = (DFTCharProp*)ptrFirstChrProp;
			// The next pointer is saved before freeing, because the freed block cannot be read
			// afterwards.
			while (ptrCharProp != null)
			{
				DFTCharProp* ptrCharPropDel;
				ptrCharPropDel = ptrCharProp;
				ptrCharProp = (DFTCharProp*)ptrCharProp->ptrNextState;
				RT.MemFree((IntPtr)ptrCharPropDel);
			}
			hTextBuffer = null;
			ptrRTFState = null;
			ptrFirstFontTbl = null;
			ptrCrntFontTbl = null;
			ptrFirstColorTbl = null;
			ptrCrntColorTbl = null;
			ptrFirstParaProp = null;
			ptrLastParaProp = null;
			ptrFirstChrProp = null;
			ptrLastChrProp = null;
			lIsValid = false;
			return true;
		}

		/// <summary>
		/// Routes one decoded byte by the current destination: font names get the character, color
		/// tables split on ';', standard text goes to AddTextChar, and ignored groups drop it.
		/// Bytes in binary mode arrive here too.
		/// </summary>
		public virtual int DispatchChar(int nChar)
		{
			RTFState* ptrState;
			byte* ptrFontName;
			string cChar;
			string cString;
			ptrState = (RTFState*)ptrRTFState;
			// Counts down binary bytes. Example: after \bin3, the third byte brings cbBin to 0 and
			// the state goes back to text mode.
			if (ptrState->nRTFState == RTF_BINARY)
			{
				if (--cbBin <= 0)
				{
					ptrState->nRTFState = RTF_TEXT;
				}
			}
			switch (ptrState->nRTFDestination)
			{
				case DEST_HDR_WHITELIST:
					return 0;
				case DEST_FONTTBL:
					// Every character except ';' is appended to the current font's name. The ';'
					// ends the name, and a byte is dropped when no font table matches the current
					// font number.
					if ((cChar = Core.Chr((uint)nChar)) != ";")
					{
						void* ptrFontTbl;
						ptrFontTbl = GetCurrentFontTable();
						ptrFontName = (byte*)ptrFontTbl;
						if (ptrFontTbl != null)
						{
							ptrFontName += FONT_NAME_OFFSET;
							cString = RT.Psz2String(new XSharp.__Psz((IntPtr)ptrFontName));
							cString += cChar;
							// Keeps at most the name buffer length minus one characters, then adds
							// a terminating NUL before copying the bytes back.
							cString = cString.Substring(0, Math.Min(cString.Length, sizeof(DFTFontTable.FontNameBuffer) - 1)) + "\0";
							RT.MemCopyString((IntPtr)ptrFontName, cString, (uint)cString.Length);
						}
					}
					break;
				case DEST_COLORTBL:
					// Each ';' ends the current color and appends a fresh zeroed entry, so the
					// list always ends with one entry after the last ';'. It relies on ChangeDest
					// having set ptrCrntColorTbl.
					if (Core.Chr((uint)nChar) == ";")
					{
						void* ptrColorTbl;
						DFTColorTable* ptrCurColorTbl;
						if ((ptrColorTbl = (void*)RT.MemAlloc(COLOR_TABLE_SIZE)) == null)
						{
							return nError = NOMEMORY;
						}
						RT.MemClear((IntPtr)ptrColorTbl, COLOR_TABLE_SIZE);
						ptrCurColorTbl = (DFTColorTable*)ptrCrntColorTbl;
						ptrCurColorTbl->ptrNextColor = ptrColorTbl;
						ptrCrntColorTbl = ptrColorTbl;
					}
					break;
				case DEST_STDTEXT:
					return AddTextChar(nChar);
			}
			return OK;
		}

		public virtual bool DrawText(DeviceContext oDC, int nY = 0, int nX = 0, int nHeight = 0, int nWidth = 0, int nStartChar = 1, bool lPrint = true)
		{
			// Reports success without drawing. Being virtual, it can be given real rendering in a
			// derived class.
			return true;
		}

		public virtual int EndGroupAction(int nRTFDestination)
		{
			// PopState calls this when a group's destination differs from its parent's. A nonzero
			// return aborts the pop and becomes nError.
			return OK;
		}

		/// <summary>
		/// Linear search of the font list for the entry numbered like the current state's font.
		/// Returns null if none matches or the list is empty.
		/// </summary>
		public virtual void* GetCurrentFontTable()
		{
			RTFState* ptrState;
			DFTFontTable* ptrFont;
			int nFontNumber;
			ptrState = (RTFState*)ptrRTFState;
			nFontNumber = ptrState->sChrProp.nFont;
			ptrFont = (DFTFontTable*)ptrFirstFontTbl;
			while (ptrFont != null)
			{
				if (ptrFont->nNumber == nFontNumber)
				{
					break;
				}
				ptrFont = (DFTFontTable*)ptrFont->ptrNextFont;
			}
			return ptrFont;
		}

		public virtual bool LoadRTFFromDynaString(string cString)
		{
			bool lOK = false;
			uint nRTFSize;
			void* ptrGlobal;
			void* ptrRTF;
			// Needs a non-empty string that starts with "{\rtf"; anything else returns false
			// without touching the previous results.
			if ((nRTFSize = Core.SLen(cString)) > 0 && Core.Left(cString, 5) == "{\\rtf")
			{
				// Allocates 4 bytes more than the text length. The ANSI encoding gives one byte
				// per character, so nRTFSize bytes cover the whole string.
				ptrGlobal = Win32.GlobalAlloc(GLOBAL_ALLOC_FLAGS, nRTFSize + 4);
				if (ptrGlobal != null)
				{
					ptrRTF = Win32.GlobalLock(ptrGlobal);
					byte[] aSource = RT.AnsiEncoding.GetBytes(cString);
					fixed (byte* ptrSource = aSource)
					{
						Win32.RtlCopyMemory(ptrRTF, ptrSource, nRTFSize);
					}
					// Destroy runs only after allocation succeeds, so a failed allocation leaves
					// the earlier parse results in place.
					Destroy();
					this.ptrRTFStart = (byte*)ptrRTF;
					this.nRTFSize = (int)nRTFSize;
					if (Parse() == 0)
					{
						this.lIsValid = true;
						lOK = true;
					}
					Win32.GlobalUnlock(ptrGlobal);
					// The source memory is released right after parsing. ptrRTFStart then points
					// at freed memory and must not be used after the load returns.
					Win32.GlobalFree(ptrGlobal);
				}
			}
			return lOK;
		}

		public virtual bool LoadRTFFromField(XSharp.__Usual xField, XSharp.__Usual xAlias)
		{
			bool lOK = false;
			// A NIL alias means the current work area. A string is resolved by name and an object
			// by its alias property, each through Select, to a work area number.
			xAlias = xAlias == XSharp.__Usual._NIL ? RT.Select(new XSharp.__Usual[0]) : xAlias;
			if (RT.ValType(xAlias) == "C")
			{
				xAlias = RT.Select(new XSharp.__Usual[] { xAlias });
			}
			else if (RT.ValType(xAlias) == "O")
			{
				xAlias = RT.Select(new XSharp.__Usual[] { RT.IVarGet(XSharp.__Usual.ToObject(xAlias), (string)DesignerSymbols._alias) });
			}
			if (RT.ValType(xField) == "C")
			{
				// A field name becomes its position within that area; 0 means not found and stops
				// the load.
				xField = RT.__AreaEval<uint>(xAlias, () => RT.FieldPos((string)xField));
			}
			if (xAlias > 0 && xField > 0)
			{
				// Reads the field's value in the chosen area and parses it as an RTF string.
				lOK = LoadRTFFromDynaString((string)RT.__AreaEval<XSharp.__Usual>(xAlias, () => RT.FieldGet(new XSharp.__Usual[] { xField })));
			}
			return lOK;
		}

		public virtual bool LoadRTFFromFile(string cFile)
		{
			bool lOK = false;
			if (Core.File(cFile))
			{
				IntPtr hFile;
				uint nRTFSize;
				void* ptrGlobal;
				void* ptrRTF;
				uint nBytesRead = 0;
				if ((hFile = Core.FOpen(cFile)) != Core.F_ERROR)
				{
					// The size comes from seeking to the end; the file is then rewound before
					// reading.
					nRTFSize = (uint)RT.FSeek(new XSharp.__Usual[] { hFile, 0, FS_END });
					RT.FSeek(new XSharp.__Usual[] { hFile, 0 });
					ptrGlobal = Win32.GlobalAlloc(GLOBAL_ALLOC_FLAGS, nRTFSize + 4);
					if (ptrGlobal != null)
					{
						ptrRTF = Win32.GlobalLock(ptrGlobal);
						Win32.ReadFile(hFile.ToPointer(), ptrRTF, nRTFSize, &nBytesRead, null);
						// The code only checks that at least one byte was read. The parse still
						// uses nRTFSize from the seek.
						if (nBytesRead > 0)
						{
							Destroy();
							this.ptrRTFStart = (byte*)ptrRTF;
							this.nRTFSize = (int)nRTFSize;
							if (Parse() == 0)
							{
								this.lIsValid = true;
								lOK = true;
							}
						}
						Win32.GlobalUnlock(ptrGlobal);
						Win32.GlobalFree(ptrGlobal);
					}
					Core.FClose(hFile);
				}
			}
			return lOK;
		}

		/// <summary>
		/// Walks the input byte by byte with a 1-based counter. Each handler leaves the cursor on
		/// the last byte it used, and the step at the loop's end moves past it. Any handler error
		/// stops the loop, but ParseEnd always runs so the state stack is freed.
		/// </summary>
		public virtual int Parse()
		{
			RTFState* ptrState;
			string ch;
			// State for decoding a hex pair: nDenominator counts the digits still needed and
			// nNumerator collects the value.
			short nDenominator = 2;
			short nNumerator = 0;
			short chZero = (short)Core.Asc("0");
			short chCapA = (short)Core.Asc("A");
			if (ParseBegin() != 0)
			{
				return nError;
			}
			while (this.nRTFChar <= this.nRTFSize)
			{
				short usCh;
				bool lStop = false;
				usCh = *ptrRTFChar;
				ptrState = (RTFState*)ptrRTFState;
				// In binary mode, braces and backslashes are not interpreted; every byte goes
				// straight to DispatchChar.
				if (ptrState->nRTFState == RTF_BINARY)
				{
					if (DispatchChar(usCh) != 0)
					{
						break;
					}
				}
				else
				{
					ch = Core.Chr((uint)(ushort)usCh);
					switch (ch)
					{
						case GRP_BEGIN:
							if (PushState() != 0)
							{
								lStop = true;
							}
							break;
						case GRP_END:
							if (PopState() != 0)
							{
								lStop = true;
							}
							break;
						case BACKSLASH:
							if (ParseKeyword() != 0)
							{
								lStop = true;
							}
							break;
						// Raw CR and LF in the source are not content and are skipped.
						case "\r":
						case "\n":
							break;
						default:
							ptrState = (RTFState*)ptrRTFState;
							if (ptrState->nRTFState == RTF_TEXT)
							{
								if (DispatchChar(usCh) != 0)
								{
									lStop = true;
								}
							}
							else
							{
								if (ptrState->nRTFState != RTF_HEX)
								{
									nError = NOT_HEX_MODE;
									lStop = true;
								}
								// Upper-casing lets lowercase hex digits decode the same way as
								// capitals.
								ch = Core.Upper(ch);
								if (!Core.IsXDigit(ch))
								{
									nError = INVALID_HEX_CHAR;
									lStop = true;
								}
								else
								{
									usCh = (short)Core.Asc(ch);
									// Digits come before 'A' in ASCII, so this picks 0–9 against
									// A–F. Example: "E9" gives 14, shifted to 224, plus 9, which
									// makes 233 to dispatch.
									if (usCh < chCapA)
									{
										nNumerator += (short)(usCh - chZero);
									}
									else
									{
										nNumerator += (short)(usCh - chCapA + 10);
									}
								}
								if (!lStop)
								{
									nDenominator--;
									if (nDenominator == 0)
									{
										if (DispatchChar(nNumerator) != 0)
										{
											lStop = true;
										}
										nDenominator = 2;
										nNumerator = 0;
										// After one full pair, hex mode ends and the state goes
										// back to text.
										ptrState->nRTFState = RTF_TEXT;
									}
									else
									{
										nNumerator <<= 4;
									}
								}
							}
							break;
					}
					if (lStop)
					{
						break;
					}
				}
				ptrRTFChar++;
				this.nRTFChar++;
			}
			return ParseEnd();
		}

		/// <summary>
		/// Resets the cursor to the first byte and allocates a zeroed root state with a
		/// standard-text destination in text mode. It nulls the list heads without freeing them, so
		/// the loaders call Destroy first.
		/// </summary>
		public virtual int ParseBegin()
		{
			RTFState* ptrState;
			nError = OK;
			lIsValid = false;
			ptrRTFChar = this.ptrRTFStart;
			nRTFChar = 1;
			if ((ptrRTFState = (void*)RT.MemAlloc(RTF_STATE_SIZE)) == null)
			{
				nError = STATE_ALLOC_FAILED;
				return nError;
			}
			// Carves one state block: char props at the start, then paragraph, section and
			// document props in order. PushState and PopState repeat this layout.
			ptrCharProp = ptrRTFState;
			ptrParaProp = (byte*)ptrCharProp + CHAR_PROP_SIZE;
			ptrSectProp = (byte*)ptrParaProp + PARA_PROP_SIZE;
			ptrDocProp = (byte*)ptrSectProp + SECT_PROP_SIZE;
			nChrStamp = 0;
			ptrState = (RTFState*)ptrRTFState;
			RT.MemClear((IntPtr)ptrState, RTF_STATE_SIZE);
			ptrState->nRTFDestination = DEST_STDTEXT;
			ptrState->nRTFState = RTF_TEXT;
			nGroup = 0;
			lSkipDestIfUnk = false;
			cbBin = 0;
			hTextBuffer = null;
			ptrTextStart = null;
			ptrTextChar = null;
			nTextChar = 0;
			nTextSize = 0;
			ptrFirstFontTbl = null;
			ptrCrntFontTbl = null;
			ptrFirstColorTbl = null;
			ptrCrntColorTbl = null;
			ptrFirstParaProp = null;
			ptrLastParaProp = null;
			ptrFirstChrProp = null;
			ptrLastChrProp = null;
			// Defaults for each parse. \deftab-style and font keywords can change them later.
			nDefTab = 720;
			nDefFont = 0;
			nDefFontSize = 22;
			nDefTextColor = 0;
			return nError;
		}

		/// <summary>
		/// Frees every remaining state block, including the root, and clears the carved pointers. A
		/// nonzero group depth overrides any earlier error code. Returns the final nError.
		/// </summary>
		public virtual int ParseEnd()
		{
			RTFState* ptrState;
			RTFState* ptrStateNext;
			ptrState = (RTFState*)ptrRTFState;
			while (ptrState != null)
			{
				ptrStateNext = (RTFState*)ptrState->ptrNextState;
				RT.MemFree((IntPtr)ptrState);
				ptrState = ptrStateNext;
			}
			ptrRTFState = null;
			ptrCharProp = null;
			ptrParaProp = null;
			ptrSectProp = null;
			ptrDocProp = null;
			if (nGroup < 0)
			{
				nError = STACK_UNDERFLOW;
			}
			if (nGroup > 0)
			{
				nError = BRACE_MISMATCH;
			}
			// The text buffer is unlocked but kept, with its length saved in nTextSize, so
			// TextBufferHandle and TextBufferLength stay usable until Destroy.
			if (hTextBuffer != null)
			{
				nTextSize = nTextChar;
				Win32.GlobalUnlock(hTextBuffer);
				ptrTextStart = null;
				ptrTextChar = null;
				nTextChar = 0;
			}
			return nError;
		}

		/// <summary>
		/// Entered with the cursor on a backslash. It reads either a single non-letter control
		/// symbol or a word of letters with an optional signed number. It then calls
		/// TranslateKeyword. Each advance first checks for the last byte and fails with
		/// RTF_ENDED_PREMATURELY.
		/// </summary>
		public virtual int ParseKeyword()
		{
			string cTemp = "";
			string cParam = "";
			string cChar = "";
			int nParam = 0;
			bool lNegative = false;
			bool lHasParam = false;
			uint ch;
			cTemp = "";
			cParam = "";
			if (nRTFChar == nRTFSize)
			{
				nError = RTF_ENDED_PREMATURELY;
				return nError;
			}
			ptrRTFChar++;
			nRTFChar++;
			ch = *ptrRTFChar;
			cChar = Core.Chr(ch);
			if (!Core.IsAlpha(cChar))
			{
				cTemp = cChar;
				return TranslateKeyword(cTemp, 0, lHasParam);
			}
			while (Core.IsAlpha(cChar))
			{
				cTemp += cChar;
				if (nRTFChar == nRTFSize)
				{
					nError = RTF_ENDED_PREMATURELY;
					return nError;
				}
				ptrRTFChar++;
				nRTFChar++;
				ch = *ptrRTFChar;
				cChar = Core.Chr(ch);
			}
			if (cChar == "-")
			{
				lNegative = true;
				if (nRTFChar == nRTFSize)
				{
					nError = RTF_ENDED_PREMATURELY;
					return nError;
				}
				ptrRTFChar++;
				nRTFChar++;
				ch = *ptrRTFChar;
				cChar = Core.Chr(ch);
			}
			if (Core.IsDigit(cChar))
			{
				lHasParam = true;
				while (Core.IsDigit(cChar))
				{
					cParam += cChar;
					if (nRTFChar == nRTFSize)
					{
						nError = RTF_ENDED_PREMATURELY;
						return nError;
					}
					ptrRTFChar++;
					nRTFChar++;
					ch = *ptrRTFChar;
					cChar = Core.Chr(ch);
				}
				nParam = (int)RT.Val(cParam);
				if (lNegative)
				{
					nParam = -nParam;
				}
			}
			// A space delimiter is consumed by leaving the cursor on it. Any other delimiter is
			// stepped back onto so Parse reads it next. Example: in "\fs24 x", Parse lands on 'x',
			// and in "\b\i" it lands on the second backslash.
			if (cChar != " ")
			{
				ptrRTFChar--;
				nRTFChar--;
			}
			return TranslateKeyword(cTemp, nParam, lHasParam);
		}

		/// <summary>
		/// Handles keywords that change parser state or tables instead of formatting. Returns
		/// KEYWORD_NOT_FOUND for any other index.
		/// </summary>
		public virtual int ParseSpecialKeyword(int nIndex, int nParam)
		{
			RTFState* ptrState;
			DFTColorTable* ptrColorTable;
			ptrState = (RTFState*)ptrRTFState;
			// KN_BIN is still honored in ignored groups so their binary bytes are counted off
			// instead of being parsed as RTF.
			if (ptrState->nRTFDestination == DEST_HDR_WHITELIST && nIndex != KN_BIN)
			{
				return 0;
			}
			switch (nIndex)
			{
				case KN_BIN:
					ptrState->nRTFState = RTF_BINARY;
					cbBin = nParam;
					break;
				case KN_SkipDestIfUnk:
					lSkipDestIfUnk = true;
					break;
				case KN_Unicode:
					// Hex mode makes Parse decode the next two hex digits into one character.
					ptrState->nRTFState = RTF_HEX;
					break;
				case KN_DefTab:
					this.nDefTab = nParam;
					break;
				case KN_DefF:
					this.nDefFont = nParam;
					break;
				case KN_Red:
					ptrColorTable = (DFTColorTable*)ptrCrntColorTbl;
					if (ptrColorTable != null)
					{
						// Color parts keep only the low 8 bits and are written only once a color
						// table entry exists.
						ptrColorTable->nRed = (byte)nParam;
					}
					break;
				case KN_Green:
					ptrColorTable = (DFTColorTable*)ptrCrntColorTbl;
					if (ptrColorTable != null)
					{
						ptrColorTable->nGreen = (byte)nParam;
					}
					break;
				case KN_Blue:
					ptrColorTable = (DFTColorTable*)ptrCrntColorTbl;
					if (ptrColorTable != null)
					{
						ptrColorTable->nBlue = (byte)nParam;
					}
					break;
				default:
					return KEYWORD_NOT_FOUND;
			}
			return OK;
		}

		/// <summary>
		/// Applies the string-type properties by index. SPEC_PARA resets paragraph and character
		/// formatting, and SPEC_PLAIN resets only character formatting. The quote properties and
		/// unknown indexes return PROP_NOT_FOUND.
		/// </summary>
		public virtual int ParseSpecialProperty(int nProperty, int nVal)
		{
			RTFState* ptrState;
			ptrState = (RTFState*)ptrRTFState;
			switch (nProperty)
			{
				case SPEC_PARA:
					ptrState->sParaProp.xaLeft = 0;
					ptrState->sParaProp.xaRight = 0;
					ptrState->sParaProp.xaFirst = 0;
					ptrState->sParaProp.just = 0;
					ptrState->sParaProp.nSpacing = 0;
					ptrState->sParaProp.nSpacingMult = 0;
					ptrState->sParaProp.nTabs = 1;
					// Records the 1-based text position where this paragraph's next character will
					// go. The default tab becomes the only tab stop.
					ptrState->sParaProp.nFirstChar = nTextChar + 1;
					ptrState->sParaProp.aTabs[0] = nDefTab;
					ptrState->sChrProp.nFont = nDefFont;
					ptrState->sChrProp.lBold = false;
					ptrState->sChrProp.lItalic = false;
					ptrState->sChrProp.lUnderline = false;
					ptrState->sChrProp.nSize = nDefFontSize;
					ptrState->sChrProp.nTextColor = nDefTextColor;
					return OK;
				case SPEC_PLAIN:
					ptrState->sChrProp.nFont = nDefFont;
					ptrState->sChrProp.lBold = false;
					ptrState->sChrProp.lItalic = false;
					ptrState->sChrProp.lUnderline = false;
					ptrState->sChrProp.nSize = nDefFontSize;
					ptrState->sChrProp.nTextColor = nDefTextColor;
					return OK;
				case SPEC_SEC:
					RT.MemSet((IntPtr)ptrSectProp, 0, (uint)SECT_PROP_SIZE);
					return OK;
				case SPEC_FS:
					ptrState->sChrProp.nSize = nVal;
					// Also updates the default size, so later paragraph and plain resets restore
					// this size.
					nDefFontSize = nVal;
					return OK;
				case PROP_LDBLQUOTE:
				case PROP_RDBLQUOTE:
					break;
			}
			return PROP_NOT_FOUND;
		}

		/// <summary>
		/// Discards the innermost group's state and goes back to the enclosing one. It fails with
		/// STACK_UNDERFLOW when the root is on top, which happens when there are more closing
		/// braces than opening ones.
		/// </summary>
		public virtual int PopState()
		{
			RTFState* ptrState;
			RTFState* ptrNextState;
			void* ptrNext;
			ptrState = (RTFState*)ptrRTFState;
			ptrNext = ptrState->ptrNextState;
			ptrNextState = (RTFState*)ptrNext;
			if (ptrNext == null)
			{
				nError = STACK_UNDERFLOW;
				return nError;
			}
			if (ptrState->nRTFDestination != ptrNextState->nRTFDestination)
			{
				int nRetCode;
				if ((nRetCode = EndGroupAction(ptrState->nRTFDestination)) != 0)
				{
					nError = nRetCode;
					return nError;
				}
			}
			RT.MemFree((IntPtr)ptrState);
			ptrRTFState = ptrNext;
			// The carved property pointers must follow the new top block, or later property writes
			// would go to freed memory.
			ptrCharProp = ptrNext;
			ptrParaProp = (byte*)ptrCharProp + CHAR_PROP_SIZE;
			ptrSectProp = (byte*)ptrParaProp + PARA_PROP_SIZE;
			ptrDocProp = (byte*)ptrSectProp + SECT_PROP_SIZE;
			nGroup--;
			if (nGroup < 0)
			{
				nError = STACK_UNDERFLOW;
				return nError;
			}
			return OK;
		}

		/// <summary>
		/// Opens a nested group by copying the whole current state, so properties and destination
		/// carry into it. Binary or hex mode is reset to text. A failed allocation is reported as
		/// STACK_OVERFLOW.
		/// </summary>
		public virtual int PushState()
		{
			void* ptrOldState;
			RTFState* ptrNewState;
			ptrOldState = ptrRTFState;
			ptrNewState = (RTFState*)RT.MemAlloc(RTF_STATE_SIZE);
			if (ptrNewState == null)
			{
				nError = STACK_OVERFLOW;
				return nError;
			}
			RT.MemCopy((IntPtr)ptrNewState, (IntPtr)ptrOldState, RTF_STATE_SIZE);
			ptrNewState->ptrNextState = ptrOldState;
			ptrNewState->nRTFState = RTF_TEXT;
			ptrRTFState = ptrNewState;
			ptrCharProp = ptrNewState;
			ptrParaProp = (byte*)ptrCharProp + CHAR_PROP_SIZE;
			ptrSectProp = (byte*)ptrParaProp + PARA_PROP_SIZE;
			ptrDocProp = (byte*)ptrSectProp + SECT_PROP_SIZE;
			nGroup++;
			return OK;
		}

		/// <summary>
		/// Moves the text buffer cursor past one CR, with an optional LF after it, or past a run of
		/// spaces and tabs that begins with a space. A leading tab is not skipped. ptrTextChar and
		/// nTextChar must describe the same position.
		/// </summary>
		public virtual void SkipEOLWhiteSpace()
		{
			uint ch;
			if (nTextChar < nTextSize)
			{
				if ((ch = *ptrTextChar) == CR)
				{
					ptrTextChar++;
					nTextChar++;
					if (nTextChar < nTextSize && *ptrTextChar == LF)
					{
						ptrTextChar++;
						nTextChar++;
					}
				}
				else if (ch == SPACE)
				{
					while (nTextChar < nTextSize && (*ptrTextChar == SPACE || *ptrTextChar == TAB))
					{
						ptrTextChar++;
						nTextChar++;
					}
				}
			}
		}
	}
}
