/*
 * Base class for page exporters. It owns the output file, sends each page's enhanced metafile
 * through a native enumeration callback, and offers drawing hooks that do nothing and return true.
 * StartDoc creates the file and allocates an unmanaged block holding a GCHandle to this object.
 * ExportMF passes that block as the callback data with the function pointer made in the
 * constructor. EndDoc or AbortDoc closes the file and calls the virtual Destroy, which releases
 * the handle, the block, the memory DC and the bitmap. The expected order is StartDoc, ExportMF
 * for each page, and then EndDoc or AbortDoc.
 */
using System;
using System.Collections.Generic;
using XSharp;
using XSharp.Internal;
using VO;
using Classmate;
using static XSharp.Core.Functions;
using static XSharp.RT.Functions;
using static VOWin32APILibrary.Functions;
using static Classmate_Function.Functions;

namespace ReportPro3
{
	public unsafe class rpExportBase
	{
		/// <summary>
		/// This block is allocated once by StartDoc and freed by Destroy, and it is given to
		/// EnumEnhMetaFile as the callback data.
		/// </summary>
		public SelfPtr* sSelf;
		public string cFilename;
		public void* hFile;

		protected System.Runtime.InteropServices.GCHandle gch;

		/// <summary>
		/// This is the native entry point of the metafile enumerator, created once in the
		/// constructor.
		/// </summary>
		protected IntPtr pExport;

		protected void* _hMemDC;
		protected void* _hBM;

		public virtual __Array FileExtensionFilter
		{
			get { return null; }
		}

		public rpExportBase()
		{
			cFilename = cFilename ?? "";

			_hMemDC = (void*)IntPtr.Zero;
			_hBM = (void*)IntPtr.Zero;
			pExport = System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate((Delegate)ReportPro3_Designer.Functions.ptrrpExportMFEnumerator);
		}

		public virtual bool AbortDoc()
		{
			// The partly written file is closed and deleted, but only if one is open.
			if ((IntPtr)hFile != IntPtr.Zero)
			{
				FClose((IntPtr)hFile);
				cmDeleteFile(cFilename);
				hFile = (void*)IntPtr.Zero;
			}
			Destroy();
			return true;
		}

		public virtual bool HasAdvancedOptions
		{
			get { return false; }
		}

		public virtual bool AdvancedOptions(cWindow oParent)
		{
			return false;
		}

		public virtual bool Arc(int nLeft, int nTop, int nRight, int nBottom, int nStartX, int nStartY, int nEndX,
			int nEndY)
		{
			return true;
		}

		public virtual bool Destroy()
		{
			//! free resources

			if ((IntPtr)sSelf != IntPtr.Zero)
			{
				// The handle is freed before the memory, because it is read from that memory.
				System.Runtime.InteropServices.GCHandle.FromIntPtr(sSelf->pSelf).Free();
				MemFree((IntPtr)sSelf);
				sSelf = (SelfPtr*)IntPtr.Zero;
			}

			if ((IntPtr)_hMemDC != IntPtr.Zero)
			{
				DeleteDC(_hMemDC);
				_hMemDC = (void*)IntPtr.Zero;
			}

			if ((IntPtr)_hBM != IntPtr.Zero)
			{
				DeleteObject(_hBM);
				_hBM = (void*)IntPtr.Zero;
			}

			cFilename = "";

			return true;
		}

		public virtual bool Ellipse(int nLeft, int nTop, int nRight, int nBottom)
		{
			return true;
		}

		public virtual bool EndDoc()
		{
			bool lResult;

			lResult = true;

			FClose((IntPtr)hFile);
			hFile = (void*)IntPtr.Zero;

			// Destroy is virtual, so subclasses clear their own state here as well.
			Destroy();

			return lResult;
		}

		public virtual bool ExportEmbeddedEMF(rpEMFStructGDI* sEMF)
		{
			return true;
		}

		public virtual bool ExportMF(RPPageExportData* sPED, void* hMetaFile, int nPageNo)
		{
			// The memory DC is created on the first page and reused for later pages until Destroy.
			if ((IntPtr)_hMemDC == IntPtr.Zero)
			{
				_hMemDC = CreateCompatibleDC(sPED->hPrinterDC);
			}

			int nBkMode;
			_WINENHMETAHEADER lpENHMETAHEADER;
			bool lResult;
			// SaveDC returns a state id, and RestoreDC uses it to undo the objects that
			// enumeration selected into the DC.
			nBkMode = SaveDC(_hMemDC);

			if ((IntPtr)_hBM == IntPtr.Zero)
			{
				// A 10 by 10 bitmap compatible with the printer DC is selected into the memory DC.
				_hBM = CreateCompatibleBitmap(sPED->hPrinterDC, 10, 10);
			}

			SelectObject(_hMemDC, _hBM);

			// The bounds in the metafile header become the rectangle handed to the enumeration.
			GetEnhMetaFileHeader(hMetaFile, (uint)sizeof(_WINENHMETAHEADER), &lpENHMETAHEADER);

			if ((IntPtr)_hMemDC != IntPtr.Zero && (IntPtr)_hBM != IntPtr.Zero && (IntPtr)hMetaFile != IntPtr.Zero)
			{
				try
				{
					// An exception raised during enumeration is reported as a failed page and is
					// not passed on.
					lResult = EnumEnhMetaFile(_hMemDC, hMetaFile, (void*)pExport, sSelf, (_winRECT*)&lpENHMETAHEADER.rclBounds);
				}
				catch
				{
					lResult = false;
				}
			}
			else
			{
				lResult = false;
			}

			RestoreDC(_hMemDC, nBkMode);
			return lResult;
		}

		public virtual bool ExtTextOut(int nLeft, int nTop, int nRight, int nBottom, string cString)
		{
			return true;
		}

		public virtual bool LineTo(int nX, int nY)
		{
			return true;
		}

		public virtual bool MoveTo(int nX, int nY)
		{
			return true;
		}

		public virtual bool Pie(int nLeft, int nTop, int nRight, int nBottom, int nStartX, int nStartY, int nEndX,
			int nEndY)
		{
			return true;
		}

		public virtual bool Polygon(uint nCount, int* pPoints)
		{
			return true;
		}

		public virtual bool Polygon16(uint nCount, short* pPoints)
		{
			return true;
		}

		public virtual bool Rectangle(int nLeft, int nTop, int nRight, int nBottom)
		{
			return true;
		}

		public virtual bool RoundRect(int nLeft, int nTop, int nRight, int nBottom, int nEllipseWidth, int nEllipseHeight)
		{
			return true;
		}

		public virtual bool SetAlignment(int nAlignment)
		{
			return true;
		}

		public virtual bool SetBrush(void* hBrush)
		{
			return true;
		}

		public virtual bool SetFont(void* hFont)
		{
			return true;
		}

		public virtual bool SetPen(void* hPen)
		{
			return true;
		}

		public virtual bool SetTextColor(uint nRGB)
		{
			return true;
		}

		public virtual bool StartDoc(string cFile, string cTitle)
		{
			if ((IntPtr)sSelf == IntPtr.Zero)
			{
				sSelf = (SelfPtr*)MemAlloc((uint)sizeof(SelfPtr));
				if ((IntPtr)sSelf == IntPtr.Zero)
				{
					ThrowOutOfMemoryError("GUI");
				}
				// A normal GCHandle keeps this object from being collected until Destroy frees it.
				gch = System.Runtime.InteropServices.GCHandle.Alloc(this);
				sSelf->pSelf = System.Runtime.InteropServices.GCHandle.ToIntPtr(gch);
			}

			cFilename = cFile;
			hFile = (void*)FCreate2(cFile, 0);

			// If the file cannot be created, hFile is cleared and the document does not start.
			if ((IntPtr)hFile == F_ERROR)
			{
				hFile = (void*)IntPtr.Zero;
				return false;
			}
			return true;
		}

		public virtual bool StretchDIB(int nX, int nY, int nWidth, int nHeight, _WINBITMAPINFO* sBMI, uint nBMIByteCount, byte* pImageBits,
			uint nImageByteCount)
		{
			return true;
		}

		public virtual bool TextEnd()
		{
			return true;
		}

		public virtual bool TextLineBreak()
		{
			return true;
		}

		public virtual bool TextStart(int nLeft, int nTop, int nWidth, int nHeight)
		{
			return true;
		}

		public virtual bool WriteStream(string cStream)
		{
			var aHandles = new List<IntPtr>();
			try
			{
				uint dwBytesToWrite = SLen(cStream), nByteCount;
				// Success requires all SLen bytes to be written. The native strings recorded in
				// aHandles are released in the finally block.
				nByteCount = FWrite3((IntPtr)hFile, (IntPtr)new __Psz(CompilerServices.String2Psz(cStream, aHandles)), dwBytesToWrite);
				return nByteCount == dwBytesToWrite;
			}
			finally
			{
				CompilerServices.String2PszRelease(aHandles);
			}
		}

		/// <summary>
		/// Adapts a two-argument predicate to the Codeblock that ASort expects; the predicate
		/// returns true when the first item belongs before the second.
		/// </summary>
		protected sealed class SortBlock : Codeblock
		{
			private readonly Func<__Usual, __Usual, bool> compare;

			public SortBlock(Func<__Usual, __Usual, bool> compare) : base(2)
			{
				this.compare = compare;
			}

			public override __Usual Eval(params __Usual[] args)
			{
				return compare(args[0], args[1]);
			}
		}
	}
}
