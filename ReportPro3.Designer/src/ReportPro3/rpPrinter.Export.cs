using System;
using XSharp;
using Classmate;
using static XSharp.RT.Functions;
using static VOWin32APILibrary.Functions;

namespace ReportPro3
{
	public partial class rpPrinter
	{
		/// <summary>
		/// Exports the job's pages: each page is drawn into a metafile on the printer's DC and
		/// handed to the export filter with the paper and margins, between its StartDoc and
		/// EndDoc; the progress window shows the page. A cancel (or the print server's break)
		/// aborts the filter, which deletes its file. An error of the filter is shown.
		/// </summary>
		public virtual unsafe bool _ExportDoc()
		{
			RPPageExportData sPED;
			VO._winRECT sFrame;
			int nPage = 0;
			int nResult = -1;
			bool lOK;
			nBusy = nBusy + 1;
			_InitPageExportDataStructure(&sPED);
			// The metafile's frame is the paper, in hundredths of a millimetre.
			sFrame.left = 0;
			sFrame.top = 0;
			sFrame.right = sPED.nPaperWidth * 2540 / 1440;
			sFrame.bottom = sPED.nPaperLength * 2540 / 1440;
			Exception oError = null;
			try
			{
				lOK = ExportFilter.StartDoc(ExportFileName, ReportTitle);
				while (lOK && nResult == -1 && !Quit)
				{
					nPage = nPage + 1;
					if (PrintServer.PrintSetPage(nPage) == -3)
					{
						break;
					}
					hDC = CreateEnhMetaFile(hPrinterDC, default(__Psz), &sFrame, default(__Psz));
					nResult = PrintServer.PrintPageBody();
					void* hMetaFile = CloseEnhMetaFile(hDC);
					hDC = hPrinterDC;
					ExportFilter.ExportMF(&sPED, hMetaFile, nPage);
					DeleteEnhMetaFile(hMetaFile);
					if (oPrintWin is rpExportDlg oExportDlg)
					{
						oExportDlg.SetPageNo(nPage);
					}
					ReportPro3_Designer.Functions.ApplicationExecWhileBusy();
				}
				if (lOK && !Quit)
				{
					lOK = ExportFilter.EndDoc();
				}
			}
			catch (XSharp.Internal.WrappedException)
			{
				// The print server's break: the user cancelled.
				Quit = true;
				lOK = false;
			}
			catch (Exception oException)
			{
				oError = oException;
				lOK = false;
			}
			finally
			{
				hDC = hPrinterDC;
				nBusy = nBusy - 1;
			}
			if (!lOK || Quit)
			{
				try
				{
					ExportFilter.AbortDoc();
				}
				catch (Exception oException)
				{
					oError = oError ?? oException;
				}
				lOK = false;
			}
			if (oError != null)
			{
				ReportPro3_Rdd.Functions.ShowErrorDlg(XSharp.Error.WrapRawException(oError), true);
			}
			return lOK;
		}

		/// <summary>
		/// Copies the settings a report keeps of its printer (orientation, paper and its size,
		/// scale, copies, tray, quality, colour, duplex, collation) to the printer selected now,
		/// each only where the saved DEVMODE says it holds it.
		/// </summary>
		protected virtual unsafe void _CopyCriticalDmMembers(VO._WINDEVMODE* pSource, VO._WINDEVMODE* pTarget)
		{
			uint nFields = pSource->dmFields;
			if ((nFields & 0x1u) != 0)
			{
				pTarget->dmOrientation = pSource->dmOrientation;
			}
			if ((nFields & 0x2u) != 0)
			{
				pTarget->dmPaperSize = pSource->dmPaperSize;
			}
			if ((nFields & 0x4u) != 0)
			{
				pTarget->dmPaperLength = pSource->dmPaperLength;
			}
			if ((nFields & 0x8u) != 0)
			{
				pTarget->dmPaperWidth = pSource->dmPaperWidth;
			}
			if ((nFields & 0x10u) != 0)
			{
				pTarget->dmScale = pSource->dmScale;
			}
			if ((nFields & 0x100u) != 0)
			{
				pTarget->dmCopies = pSource->dmCopies;
			}
			if ((nFields & 0x200u) != 0)
			{
				pTarget->dmDefaultSource = pSource->dmDefaultSource;
			}
			if ((nFields & 0x400u) != 0)
			{
				pTarget->dmPrintQuality = pSource->dmPrintQuality;
			}
			if ((nFields & 0x800u) != 0)
			{
				pTarget->dmColor = pSource->dmColor;
			}
			if ((nFields & 0x1000u) != 0)
			{
				pTarget->dmDuplex = pSource->dmDuplex;
			}
			if ((nFields & 0x8000u) != 0)
			{
				pTarget->dmCollate = pSource->dmCollate;
			}
			pTarget->dmFields = pTarget->dmFields | (nFields & 0x9F1Fu);
		}
	}
}
