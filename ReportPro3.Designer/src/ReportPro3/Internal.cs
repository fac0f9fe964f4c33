/*
 * Declares the memory layouts used for formatted-text drawing, RTF state, report and page export,
 * PDF output and enhanced-metafile records, along with the callback delegate types that go with
 * them. Each struct carries a VoStruct size and alignment, and its fields must add up to that
 * size. For example, DFTParaProp is 6 ints (24 bytes), an 80-byte tab buffer, 3 more ints (12
 * bytes) and a 4-byte pointer, which gives 120. Fixed-length arrays are nested structs:
 * StructLayout Size reserves the whole buffer, but only the first element, FixedElementField, is
 * declared, and the rest is reached through its address. Structs chain to each other through raw
 * void* pointers, and _winEMRUNION lays its record views over one another at offset zero.
 */
using Classmate;
using ReportPro3_Rdd;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using VO;
using XSharp;
using XSharp.Internal;

/// <summary>
/// Generic delegates with zero, one or two arguments and a result, shaped like Func&lt;TResult&gt;,
/// Func&lt;T1,TResult&gt; and Func&lt;T1,T2,TResult&gt;. They are distinct types, so a Func
/// instance must be wrapped to be assigned to them.
/// </summary>
internal delegate TResult ZeroArgFunc<TResult>();
internal delegate TResult OneArgFunc<T1, TResult>(T1 p0);
internal delegate TResult TwoArgFunc<T1, T2, TResult>(T1 p0, T2 p1);
namespace ReportPro3
{
	/// <summary>
	/// Three 4-byte fields fill the declared 12 bytes, and that size is also the element stride
	/// inside DrawFormattedTextStruct.BreakBuffer.
	/// </summary>
	[VoStruct(12, 4)]
	public struct DFTBreakInfo
	{
		public int nPos;
		
		public int nWidth;
		
		public __WinBool lWasSpace;
	}
	/// <summary>
	/// Ten 4-byte fields take 40 of the declared 44 bytes, and the last 4 hold ptrNextState, so the
	/// declared size counts the pointer as 4 bytes.
	/// </summary>
	[VoStruct(44, 4)]
	public struct DFTCharProp
	{
		public int nFont;
		
		public __WinBool lBold;
		
		public __WinBool lItalic;
		
		public __WinBool lUnderline;
		
		public __WinBool lStrikeOut;
		
		public int nSize;
		
		public int nTextColor;
		
		public int nStartChar;
		
		public int nEscapement;
		
		public int nOrientation;
		
		/// <summary>
		/// A raw pointer that the garbage collector does not track, so whatever it points at must
		/// stay unmanaged or pinned for as long as it is linked here.
		/// </summary>
		public unsafe void* ptrNextState;
	}
	/// <summary>
	/// The three colour bytes sit at offsets 0 to 2, and 4-byte alignment puts ptrNextColor at
	/// offset 4, which gives the declared 8 bytes.
	/// </summary>
	[VoStruct(8, 4)]
	public struct DFTColorTable
	{
		public byte nRed;
		
		public byte nGreen;
		
		public byte nBlue;
		
		public unsafe void* ptrNextColor;
	}
	[VoStruct(36, 4)]
	public struct DFTDocProp
	{
		public int xaPage;
		
		public int yaPage;
		
		public int xaLeft;
		
		public int yaTop;
		
		public int xaRight;
		
		public int yaBottom;
		
		public int pgnStart;
		
		public __WinBool fFacingp;
		
		public __WinBool fLandscape;
	}
	/// <summary>
	/// 16 bytes of ints, the 32-byte cName buffer and a 4-byte next pointer add up to the declared
	/// 52 bytes.
	/// </summary>
	[VoStruct(52, 4)]
	public struct DFTFontTable
	{
		public int nNumber;
		
		public int nFamily;
		
		public int nCharSet;
		
		public int nPitch;
		
		public FontNameBuffer cName;
		
		public unsafe void* ptrNextFont;
		
		/// <summary>
		/// Reserves 32 bytes of 8-bit characters for the name. Only the first byte is named, so the
		/// other 31 are reached through the address of FixedElementField.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Size = 32)]
		[UnsafeValueType]
		public struct FontNameBuffer
		{
			public byte FixedElementField;
		}
	}
	[VoStruct(4, 4)]
	public struct DFTLineBreakComment
	{
		public uint nID;
	}
	[VoStruct(120, 4)]
	public struct DFTParaProp
	{
		public int xaLeft;
		
		public int xaRight;
		
		public int xaFirst;
		
		public int just;
		
		public int nSpacing;
		
		public int nSpacingMult;
		
		public ParaTabBuffer aTabs;
		
		public int nTabs;
		
		public int nFirstChar;
		
		public int nLastChar;
		
		public unsafe void* ptrNextState;
		
		[StructLayout(LayoutKind.Sequential, Size = 80)]
		[UnsafeValueType]
		public struct ParaTabBuffer
		{
			public int FixedElementField;

			/// <summary>The tab stop nIndex (0-based) of the 20.</summary>
			public unsafe int this[int nIndex]
			{
				// Pins the first int and indexes from it, so the byte offset is nIndex*4; for
				// example, nIndex 3 reads bytes 12 to 15. The 80-byte buffer holds 20 ints and the
				// pointer access checks no bounds, so nIndex must stay within 0..19.
				get { fixed (int* p = &FixedElementField) return p[nIndex]; }
				set { fixed (int* p = &FixedElementField) p[nIndex] = value; }
			}
		}
	}
	[VoStruct(20, 4)]
	public struct DFTSectProp
	{
		public int cCols;
		
		public int sbk;
		
		public int xaPgn;
		
		public int yaPgn;
		
		public int pgnFormat;
	}
	/// <summary>
	/// Refers to the font, colour, paragraph and character tables only by pointer, so those tables
	/// must stay in place for as long as this struct is in use.
	/// </summary>
	[VoStruct(504, 12)]
	public struct DrawFormattedTextStruct
	{
		public unsafe byte* ptrText;
		
		public int nChars;
		
		public int nNextLine;
		
		public int nLeft;
		
		public int nTop;
		
		public int nRight;
		
		public int nBottom;
		
		public __WinBool lPrint;
		
		public __WinBool lClipText;
		
		public unsafe DFTFontTable* sFontTbl;
		
		public unsafe DFTColorTable* sColorTbl;
		
		public unsafe DFTParaProp* sParaProp;
		
		public unsafe DFTCharProp* sChrProp;
		
		public int nPixelsY;
		
		public int nPixelsX;
		
		public int nWidth;
		
		public int nHeight;
		
		public int nY;
		
		public int nX;
		
		public int nLineStart;
		
		public int nLineStop;
		
		public int nLineWidth;
		
		public int nLineHeight;
		
		public int nBreaks;
		
		public __WinBool lLineBroke;
		
		public int nBrkSmplCnt;
		
		public DrawTabBuffer aTabs;

		public int nAvgCharWid;
		
		public int nDescent;
		
		public int nExtLeading;

        /// <summary>
        /// The 300-byte BreakBuffer holds 25 DFTBreakInfo entries of 12 bytes each, and entries
        /// after the first are reached through the address of FixedElementField.
        /// </summary>
        public BreakBuffer aBreaks;
        /// <summary>
        /// 80 bytes, the same size as DFTParaProp.ParaTabBuffer (room for 20 ints), but with no
        /// indexer, so elements are reached by taking the field's address directly.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Size = 80)]
        [UnsafeValueType]
        public struct DrawTabBuffer
        {
            public int FixedElementField;
        }
        [StructLayout(LayoutKind.Sequential, Size = 300)]
        [UnsafeValueType]
        public struct BreakBuffer
        {
            public DFTBreakInfo FixedElementField;
        }
    }
	[VoStruct(12, 4)]
	public struct PropDef
	{
		public int nAttrib;
		
		public int nProp;
		
		public int nOffset;
	}
	/// <summary>
	/// Four doubles fill 32 bytes, and the doubles set the 8-byte alignment.
	/// </summary>
	[VoStruct(32, 8)]
	public struct QuadReal8
	{
		public double r8Value1;
		
		public double r8Value2;
		
		public double r8Value3;
		
		public double r8Value4;
	}
	/// <summary>
	/// Three uints (12 bytes) followed by the 512-byte Title buffer make up the declared 524 bytes.
	/// </summary>
	[VoStruct(524, 4)]
	public struct RPAExportInfo
	{
		public uint nVersion;
		
		public uint nCompression;
		
		public uint nLastPageNo;
		
		public ExportTitleBuffer Title;
		[UnsafeValueType]
		[StructLayout(LayoutKind.Sequential, Size = 512)]
		public struct ExportTitleBuffer
		{
			public byte FixedElementField;
		}
    }
	/// <summary>
	/// Has the same fields in the same order as RPPageExportData, plus hMetaFile at the end, which
	/// is why the declared sizes are 48 and 44. Because of the shared prefix, the common fields sit
	/// at the same offsets in both.
	/// </summary>
	[VoStruct(48, 4)]
	public struct RPAPageExportData
	{
		public uint nVersion;
		
		public unsafe void* hPrinterDC;
		
		public int nPaperSize;
		
		public int nPaperBin;
		
		public int nPaperWidth;
		
		public int nPaperLength;
		
		public __WinBool lLandscape;
		
		public int nLeftMargin;
		
		public int nTopMargin;
		
		public int nRightMargin;
		
		public int nBottomMargin;

		public unsafe void* hMetaFile;
    }
	[VoStruct(44, 4)]
	public struct RPPageExportData
	{
		public uint nVersion;
		
		public unsafe void* hPrinterDC;
		
		public int nPaperSize;
		
		public int nPaperBin;
		
		public int nPaperWidth;
		
		public int nPaperLength;
		
		public __WinBool lLandscape;
		
		public int nLeftMargin;
		
		public int nTopMargin;
		
		public int nRightMargin;
		
		public int nBottomMargin;
	}
	/// <summary>
	/// Embeds the character, paragraph, section and document properties by value (44 + 120 + 20 +
	/// 36 = 220 bytes), followed by four 4-byte fields, for 236 in all. Copying an RTFState copies
	/// all four property sets, but its pointers, including the nested ptrNextState fields, are
	/// copied as addresses only.
	/// </summary>
	[VoStruct(236, 4)]
	public struct RTFState
	{
		public DFTCharProp sChrProp;
		
		public DFTParaProp sParaProp;
		
		public DFTSectProp sSectProp;
		
		public DFTDocProp sDocProp;
		
		public int nRTFDestination;
		
		public int nRTFState;
		
		public uint nChrStamp;
		
		public unsafe void* ptrNextState;
	}
	[VoStruct(20, 4)]
	public struct RTFSym
	{
		public __Symbol sKeyword;
		
		public int nDefault;
		
		public __WinBool lPassDflt;
		
		public uint nAction;
		
		public uint nIDX;
	}
	public delegate void TWPDF_Callback(int PdfEnv, int number, string buffer, int bufsize);
	/// <summary>
	/// Fourteen ints (56 bytes), the 128-byte input file name, five pointers (20), the 8-byte
	/// buffer, OnGetText and Permission (8), two 20-byte password buffers, seven 256-byte text
	/// buffers (1792) and Reserved add up to 2056. Resizing or reordering any field shifts every
	/// field after it.
	/// </summary>
	[VoStruct(2056, 4)]
	public struct WPDFInfoRecord
	{
		public int SizeOfStruct;
		
		public int Encoding;
		
		public int Compression;
		
		public int BitCompression;
		
		public int ThumbNails;
		
		public int FontMode;
		
		public int PageMode;
		
		public int InputFileMode;
		
		public int JPEGCompress;
		
		public int EnhancedOptions;
		
		public int PDFXRes;
		
		public int PDFYRes;
		
		public int PDFWidth;
		
		public int PDFHeight;
		
		public InputFileBuffer InputPDFFile;
		
		/// <summary>
		/// The callback slots are raw pointers, so a managed delegate has to be converted to a
		/// function pointer and kept alive for as long as native code might call it.
		/// </summary>
		public unsafe void* OnStreamOpen;
		
		public unsafe void* OnStreamWrite;
		
		public unsafe void* OnStreamClose;
		
		public unsafe void* OnError;
		
		public unsafe void* OnMessage;
		
		public MailMergeBuffer MailMergeStart;
		
		public unsafe void* OnGetText;
		
		public int Permission;
		
		public UserPasswordBuffer UserPassword;

		public OwnerPasswordBuffer OwnerPassword;

		public DateBuffer Datee;

		public ModDateBuffer ModDate;

		public AuthorBuffer Author;

		public ProducerBuffer Producer;

		public InfoTitleBuffer Title;

		public SubjectBuffer Subject;

		public KeywordsBuffer Keywords;

		public int Reserved;
        [StructLayout(LayoutKind.Sequential, Size = 256)]
        [UnsafeValueType]
        public struct AuthorBuffer
        {
            public byte FixedElementField;
        }
        [StructLayout(LayoutKind.Sequential, Size = 256)]
        [UnsafeValueType]
        public struct DateBuffer
        {
            public byte FixedElementField;
        }
        [StructLayout(LayoutKind.Sequential, Size = 128)]
        [UnsafeValueType]
        public struct InputFileBuffer
        {
            public byte FixedElementField;
        }
        [StructLayout(LayoutKind.Sequential, Size = 256)]
        [UnsafeValueType]
        public struct KeywordsBuffer
        {
            public byte FixedElementField;
        }
        [StructLayout(LayoutKind.Sequential, Size = 8)]
        [UnsafeValueType]
        public struct MailMergeBuffer
        {
            public byte FixedElementField;
        }
        [StructLayout(LayoutKind.Sequential, Size = 256)]
        [UnsafeValueType]
        public struct ModDateBuffer
        {
            public byte FixedElementField;
        }
        [StructLayout(LayoutKind.Sequential, Size = 20)]
        [UnsafeValueType]
        public struct OwnerPasswordBuffer
        {
            public byte FixedElementField;
        }
        [StructLayout(LayoutKind.Sequential, Size = 256)]
        [UnsafeValueType]
        public struct ProducerBuffer
        {
            public byte FixedElementField;
        }
        [StructLayout(LayoutKind.Sequential, Size = 256)]
        [UnsafeValueType]
        public struct SubjectBuffer
        {
            public byte FixedElementField;
        }
        [StructLayout(LayoutKind.Sequential, Size = 256)]
        [UnsafeValueType]
        public struct InfoTitleBuffer
        {
            public byte FixedElementField;
        }
        [StructLayout(LayoutKind.Sequential, Size = 20)]
        [UnsafeValueType]
        public struct UserPasswordBuffer
        {
            public byte FixedElementField;
        }
    }
	/// <summary>
	/// A record header, a byte count, then an rpFieldStructGDI in the data area. 36 bytes minus the
	/// 4-byte cbData and the 24-byte field struct leaves 8 bytes for emr.
	/// </summary>
	[VoStruct(36, 4)]
	public struct _winEMRRPTEXTBOUNDRY
	{
		public _winEMR emr;
		
		public uint cbData;
		
		public rpFieldStructGDI rpFieldStruct;
	}
	/// <summary>
	/// Every view starts at offset 0, so one record buffer can be read as any of these types, and
	/// writing through one view changes the bytes all the others see. The sEMR header is common to
	/// all of them. The pairs sEMRMoveTo/sEMRLineTo, sEMRRectangle/sEMREllipse and sEMRArc/sEMRPie
	/// each share a struct type, so both names in a pair read the same layout.
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]
	[VoStruct(80, 8)]
	public struct _winEMRUNION
	{
		[FieldOffset(0)]
		public _winEMR sEMR;
		
		[FieldOffset(0)]
		public _winEMRGDICOMMENT sEMRGDI;

		[FieldOffset(0)]
		public _winEMREXTTEXTOUT sEMRExtTextOut;
		
		[FieldOffset(0)]
		public _winEMRLINETO sEMRMoveTo;
		
		[FieldOffset(0)]
		public _winEMRLINETO sEMRLineTo;
		
		[FieldOffset(0)]
		public _winEMRSETTEXTCOLOR sEMRSetTextColor;
		
		[FieldOffset(0)]
		public _winEMRSELECTOBJECT sEMRSelectObject;
		
		[FieldOffset(0)]
		public _winEMRROUNDRECT sEMRRoundRect;
		
		[FieldOffset(0)]
		public _winEMRELLIPSE sEMRRectangle;
		
		[FieldOffset(0)]
		public _winEMRELLIPSE sEMREllipse;
		
		[FieldOffset(0)]
		public _winEMRPOLYLINE sEMRPolygon;
		
		[FieldOffset(0)]
		public _winEMRPOLYLINE16 sEMRPolygon16;
		
		[FieldOffset(0)]
		public _winEMRSTRETCHDIBITS sEMRStretchDIBits;
		
		[FieldOffset(0)]
		public _winEMRRPTEXTBOUNDRY sRPTextBoundry;
		
		[FieldOffset(0)]
		public _winEMRARC sEMRArc;

		[FieldOffset(0)]
		public _winEMRARC sEMRPie;
	}
	public delegate short delLLBCallBackGoBottom(uint hGraph);
	public delegate short delLLBCallBackGoTop(uint hGraph);
	public delegate short delLLBCallBackSkipper(uint hGraph, short nSkip);
	public delegate __Psz delLLBCallBackXAxisLabel(uint hAxisX);
	public delegate __Psz delLLBCallBackYAxisFormat(uint hYAxis, double nValue);
	public unsafe delegate void* delLLBGetColumnValue(uint dwColumn);
	public delegate void delLLoCallBackError(uint dwLLError);
	/// <summary>
	/// These two enumerator delegates take the same parameters: a device context, a handle table,
	/// the current record seen through _winEMRUNION, a count and a SelfPtr pointer. This is the
	/// shape of an enhanced-metafile enumeration callback.
	/// </summary>
	public unsafe delegate int delrpExportMFEnumerator(void* hDC, _WINHANDLETABLE* sHTable, _winEMRUNION* sMFR, int nCount, Classmate.SelfPtr* sExportSelf);
	public unsafe delegate int rpAMFEnumeratorDelegate(void* hDC, _WINHANDLETABLE* sHTable, _winEMRUNION* sMFR, int nCount, SelfPtr* sExportSelf);
	/// <summary>
	/// Six 4-byte fields take 24 bytes and data is the byte at offset 24; the declared 28 rounds
	/// that up to the 4-byte alignment.
	/// </summary>
	[VoStruct(28, 4)]
	public struct rpEMFStructGDI
	{
		public uint nID;
		
		public int nX;
		
		public int nY;
		
		public int nWidth;
		
		public int nHeight;
		
		public uint nDataSize;
		
		public byte data;
	}
	/// <summary>
	/// Six 4-byte fields give exactly 24 bytes, the amount that _winEMRRPTEXTBOUNDRY's declared 36
	/// bytes leave room for.
	/// </summary>
	[VoStruct(24, 4)]
	public struct rpFieldStructGDI
	{
		public uint nID;
		
		public uint nAlignment;
		
		public int nX;
		
		public int nY;
		
		public int nWidth;
		
		public int nHeight;
	}
	/// <summary>
	/// nID plus a 4-byte buffer gives 8 bytes, and the buffer holds exactly one uint.
	/// </summary>
	[VoStruct(8, 4)]
	public struct rpMetaComment
	{
		public uint nID;
		
		public CommentDataBuffer Data;
		[UnsafeValueType]
		[StructLayout(LayoutKind.Sequential, Size = 4)]
		public struct CommentDataBuffer
		{
			public uint FixedElementField;
		}
	}
}
