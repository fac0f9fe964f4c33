using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using XSharp;
using VO;
using ReportPro3;
using static XSharp.RT.Functions;
using static ReportPro3_Rdd.Functions;
using static Classmate_Function.Functions;

namespace ReportPro3_Designer
{
	public static partial class Functions
	{
		/// <summary>
		/// The paragraph alignments of formatted text; any other value justifies.
		/// </summary>
		public const Int32 DFTLEFT = 0;
		public const Int32 DFTCENTER = 1;
		public const Int32 DFTRIGHT = 2;
		public const Int32 DFTJUSTIFY = 3;
		/// <summary>
		/// Ids of the GDI comments a printed page carries for the exporters: where a text block
		/// starts (with its box and alignment) and ends, and an embedded picture. DFTLINEBREAK marks
		/// a line break within a text block.
		/// </summary>
		public const UInt32 RP_TEXTBOUNDRY_START = 65533;
		public const UInt32 RP_TEXTBOUNDRY_END = 65534;
		public const UInt32 RP_EMBEDDEDEMF = 65532;

		/// <summary>
		/// The kind (1 pen, 2 brush, 3 font) of each object of the metafile the export enumerates,
		/// by its index in the handle table; filled from the create records.
		/// </summary>
		private static readonly Dictionary<uint, int> aExportObjectKinds = new Dictionary<uint, int>();

		/// <summary>
		/// The metafile walk of an export: hands each record of a page to the export filter that
		/// sExportSelf holds (text with its cell, lines, shapes, the objects selected, the text
		/// colour, pictures, and the library's text comments). Always goes on with the next record.
		/// </summary>
		public static unsafe int rpExportMFEnumerator(void* hDC, _WINHANDLETABLE* sHTable, _winEMRUNION* sMFR, int nCount, Classmate.SelfPtr* sExportSelf)
		{
			ReportPro3.rpExportBase oExport;
			uint nIndex;
			oExport = (ReportPro3.rpExportBase)GCHandle.FromIntPtr(sExportSelf->pSelf).Target;
			switch (sMFR->sEMR.iType)
			{
				case 1u:
					// EMR_HEADER: a new page, a new handle table.
					aExportObjectKinds.Clear();
					break;
				case 38u:
					aExportObjectKinds[((uint*)sMFR)[2]] = 1;
					break;
				case 39u:
					aExportObjectKinds[((uint*)sMFR)[2]] = 2;
					break;
				case 82u:
					aExportObjectKinds[((uint*)sMFR)[2]] = 3;
					break;
				case 37u:
					// EMR_SELECTOBJECT: a stock object has the high bit set (0-5 brushes, 6-8 pens, the rest fonts).
					nIndex = sMFR->sEMRSelectObject.ihObject;
					if ((nIndex & 0x80000000u) != 0)
					{
						uint nStock = nIndex & 0x7FFFFFFFu;
						void* hStock = VOWin32APILibrary.Functions.GetStockObject((int)nStock);
						if (nStock <= 5)
						{
							oExport.SetBrush(hStock);
						}
						else if (nStock <= 8)
						{
							oExport.SetPen(hStock);
						}
						else
						{
							oExport.SetFont(hStock);
						}
					}
					else if (nIndex < nCount && aExportObjectKinds.TryGetValue(nIndex, out int nKind))
					{
						void* hObject = ((void**)sHTable)[nIndex];
						if (nKind == 1)
						{
							oExport.SetPen(hObject);
						}
						else if (nKind == 2)
						{
							oExport.SetBrush(hObject);
						}
						else
						{
							oExport.SetFont(hObject);
						}
					}
					break;
				case 24u:
					oExport.SetTextColor(sMFR->sEMRSetTextColor.crColor);
					break;
				case 83u:
				case 84u:
					{
						// EMR_EXTTEXTOUTA/W: the text and the cell it was drawn in.
						_winEMREXTTEXTOUT* pText = &sMFR->sEMRExtTextOut;
						string cText;
						byte* pString = (byte*)sMFR + pText->emrtext.offString;
						if (sMFR->sEMR.iType == 84u)
						{
							cText = new string((char*)pString, 0, (int)pText->emrtext.nChars);
						}
						else
						{
							cText = XSharp.RT.Functions.AnsiEncoding.GetString(pString, (int)pText->emrtext.nChars);
						}
						oExport.ExtTextOut(pText->rclBounds.left, pText->rclBounds.top, pText->rclBounds.right, pText->rclBounds.bottom, cText);
					}
					break;
				case 27u:
					oExport.MoveTo(sMFR->sEMRMoveTo.ptl.x, sMFR->sEMRMoveTo.ptl.y);
					break;
				case 54u:
					oExport.LineTo(sMFR->sEMRLineTo.ptl.x, sMFR->sEMRLineTo.ptl.y);
					break;
				case 43u:
					oExport.Rectangle(sMFR->sEMRRectangle.rclBox.left, sMFR->sEMRRectangle.rclBox.top, sMFR->sEMRRectangle.rclBox.right, sMFR->sEMRRectangle.rclBox.bottom);
					break;
				case 42u:
					oExport.Ellipse(sMFR->sEMREllipse.rclBox.left, sMFR->sEMREllipse.rclBox.top, sMFR->sEMREllipse.rclBox.right, sMFR->sEMREllipse.rclBox.bottom);
					break;
				case 44u:
					oExport.RoundRect(sMFR->sEMRRoundRect.rclBox.left, sMFR->sEMRRoundRect.rclBox.top, sMFR->sEMRRoundRect.rclBox.right, sMFR->sEMRRoundRect.rclBox.bottom, sMFR->sEMRRoundRect.szlCorner.cx, sMFR->sEMRRoundRect.szlCorner.cy);
					break;
				case 45u:
					oExport.Arc(sMFR->sEMRArc.rclBox.left, sMFR->sEMRArc.rclBox.top, sMFR->sEMRArc.rclBox.right, sMFR->sEMRArc.rclBox.bottom, sMFR->sEMRArc.ptlStart.x, sMFR->sEMRArc.ptlStart.y, sMFR->sEMRArc.ptlEnd.x, sMFR->sEMRArc.ptlEnd.y);
					break;
				case 47u:
					oExport.Pie(sMFR->sEMRPie.rclBox.left, sMFR->sEMRPie.rclBox.top, sMFR->sEMRPie.rclBox.right, sMFR->sEMRPie.rclBox.bottom, sMFR->sEMRPie.ptlStart.x, sMFR->sEMRPie.ptlStart.y, sMFR->sEMRPie.ptlEnd.x, sMFR->sEMRPie.ptlEnd.y);
					break;
				case 3u:
					oExport.Polygon(sMFR->sEMRPolygon.cptl, sMFR->sEMRPolygon.aptl);
					break;
				case 86u:
					oExport.Polygon16(sMFR->sEMRPolygon16.cpts, sMFR->sEMRPolygon16.apts);
					break;
				case 81u:
					{
						_winEMRSTRETCHDIBITS* pBits = &sMFR->sEMRStretchDIBits;
						oExport.StretchDIB(pBits->xDest, pBits->yDest, pBits->cxDest, pBits->cyDest, (_WINBITMAPINFO*)((byte*)sMFR + pBits->offBmiSrc), pBits->cbBmiSrc, (byte*)sMFR + pBits->offBitsSrc, pBits->cbBitsSrc);
					}
					break;
				case 70u:
					{
						// EMR_GDICOMMENT: the library's own comments, known by the id they start with.
						if (sMFR->sEMRGDI.cbData >= 4)
						{
							byte* pData = (byte*)sMFR + 12;
							uint nID = *(uint*)pData;
							if (nID == DFTLINEBREAK)
							{
								oExport.TextLineBreak();
							}
							else if (nID == RP_TEXTBOUNDRY_START && sMFR->sEMRGDI.cbData >= (uint)sizeof(ReportPro3.rpFieldStructGDI))
							{
								ReportPro3.rpFieldStructGDI* pField = &sMFR->sRPTextBoundry.rpFieldStruct;
								oExport.SetAlignment((int)pField->nAlignment);
								oExport.TextStart(pField->nX, pField->nY, pField->nWidth, pField->nHeight);
							}
							else if (nID == RP_TEXTBOUNDRY_END)
							{
								oExport.TextEnd();
							}
							else if (nID == RP_EMBEDDEDEMF)
							{
								oExport.ExportEmbeddedEMF((ReportPro3.rpEMFStructGDI*)pData);
							}
						}
					}
					break;
			}
			return 1;
		}

		/// <summary>
		/// Loads the graph engine's object library LLO32.DLL once, creates the graph application
		/// object hLL and gives it the error callback. False (with a message) when it is not there.
		/// </summary>
		public unsafe static Boolean LLoRegister()
		{
			if ((IntPtr)ptrLLoDLL != IntPtr.Zero)
				return true;
			ptrLLoDLL = cmLoadLibrary("LLO32.DLL");
			if ((IntPtr)ptrLLoDLL == IntPtr.Zero)
			{
				Error oErr;
				oErr = new Error();
				oErr.Description = rpLangString(4155u) + "LLO32.DLL";
				ShowErrorDlg(oErr, false);
				return false;
			}
			hLL = oNew((UInt32)LLB_CLASS_APPLICATION, 0u, 0, 0u, (UInt32)LLO_VOID_PARAM);
			oAssign(hLL, (UInt32)LLO_ABSTRACT_ON_ERROR, (UInt32)(long)Marshal.GetFunctionPointerForDelegate(ptrLLBCallBackError));
			return true;
		}
	}
}
