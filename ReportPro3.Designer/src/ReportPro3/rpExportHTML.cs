/*
 * Writes the page text as HTML. StartDoc writes the document head and EndDoc closes the body
 * before the base class closes the file. Text between TextStart and TextEnd builds up in
 * cTextBuffer with its bounding box. TextEnd wraps the converted text in style and font tags,
 * using the state kept by SetFont and SetTextColor. It then stores left, top, width, markup,
 * alignment and font size in aText. A call to ExtTextOut outside a text block sets the box itself
 * and ends the entry at once. WriteRow writes one row of entries as a one-row table.
 */
using XSharp;
using VO;
using Classmate;
using ReportPro3_Designer;
using static XSharp.Core.Functions;
using static XSharp.RT.Functions;
using static VOWin32APILibrary.Functions;
using static Classmate_Function.Functions;

namespace ReportPro3
{
	public partial class rpExportHTML : rpExportBase
	{
		protected int nAvgCharWidth;
		protected int nAvgCharHeight;
		protected cFont oRefFont;
		protected __Array aText;

		protected int nLogPaperWidth;
		protected int nLogLeftMargin;

		protected string cFontName;
		protected int nFontSize;
		protected int nAlignment;
		protected bool lBold;
		protected bool lItalic;
		protected bool lUnderline;
		protected uint nFontColor;
		protected string cTextBuffer;
		protected bool lInTextBlock;
		protected cBoundingBox oBB;

		public override __Array FileExtensionFilter
		{
			get
			{
				return new __Array(new __Usual[] { new __Array(new __Usual[] { "HTM", "*.HTM" }) });
			}
		}

		public rpExportHTML()
		{
			cFontName = cFontName ?? "";
			cTextBuffer = cTextBuffer ?? "";
			// This average character width decides in WriteRow whether a gap gets its own spacer
			// cell.
			nAvgCharWidth = 128;
			nAvgCharHeight = 230;

			oBB = new cBoundingBox();

			cTextBuffer = "";
			lInTextBlock = false;
		}

		public override bool AdvancedOptions(cWindow oParent)
		{
			return false;
		}

		public override bool Destroy()
		{
			oRefFont = null;
			aText = null;
			oBB = null;
			cTextBuffer = "";
			lInTextBlock = false;

			return base.Destroy();
		}

		public override bool EndDoc()
		{
			WriteStream("</body>\r\n");
			WriteStream("</html>\r\n");
			return base.EndDoc();
		}

		public override bool ExtTextOut(int nLeft, int nTop, int nRight, int nBottom, string cString)
		{
			cTextBuffer += cString;
			// Outside a text block, every call becomes a separate entry.
			if (!lInTextBlock)
			{
				oBB.Left = nLeft;
				oBB.Top = nTop;
				oBB.Right = nRight;
				oBB.Bottom = nBottom;
				TextEnd();
			}

			return true;
		}

		public override bool SetAlignment(int nAlignment)
		{
			this.nAlignment = nAlignment;

			return true;
		}

		public override unsafe bool SetFont(void* hFont)
		{
			_winLOGFONT lpLOGFONT;
			GetObject(hFont, sizeof(_winLOGFONT), &lpLOGFONT);
			cFontName = Psz2String(new __Psz((System.IntPtr)lpLOGFONT.lfFaceName));
			// The LOGFONT height can be negative, so only its size is kept.
			nFontSize = (int)Abs(lpLOGFONT.lfHeight);
			lBold = lpLOGFONT.lfWeight > FW_NORMAL;
			lItalic = lpLOGFONT.lfItalic != 0;
			lUnderline = lpLOGFONT.lfUnderline != 0;

			return true;
		}

		public override bool SetTextColor(uint nBGR)
		{
			uint nRGB;
			// swap colours
			//RGB - value or COLORREF. 0x00bbggrr.
			nRGB = nBGR & 255;
			nRGB = nRGB << 16;
			nRGB += nBGR & 65280;
			nBGR = nBGR >> 16;
			nRGB += nBGR & 255;
			nFontColor = nRGB;

			return true;
		}

		public override bool StartDoc(string cFile, string cTitle)
		{
			if (!base.StartDoc(cFile, cTitle))
			{
				return false;
			}
			WriteStream("<html>\r\n");
			WriteStream("<head>\r\n");
			WriteStream("<title>" + cTitle + "</title>\r\n");
			WriteStream("</head>\r\n");
			WriteStream("<body bgcolor=\"#FFFFFF\">\r\n");
			WriteStream("<div align=\"left\">\r\n");

			return true;
		}

		public override bool TextEnd()
		{
			string cText = "";
			string cFontSize = "";
			string cFontColor = "";
			cText = HtmlConverter.rpProcessHTMLString(cTextBuffer);
			if (lBold)
			{
				cText = "<strong>" + cText + "</strong>";
			}
			if (lItalic)
			{
				cText = "<em>" + cText + "</em>";
			}
			if (lUnderline)
			{
				cText = "<u>" + cText + "</u>";
			}
			// The font size divided by 20 is mapped to an HTML size by rpHTMLFontSize.
			cFontSize = HtmlConverter.rpHTMLFontSize(nFontSize / 20);
			// Only the last six hex digits are kept for the colour attribute.
			cFontColor = "#" + Right(AsHexString(nFontColor), 6);
			cText = "<font face=\"" + cFontName + "\" size=\"" + cFontSize + "\" color=\"" + cFontColor + "\">" + cText + "</font>";
			AAdd(aText, new __Array(new __Usual[] { oBB.Left, oBB.Top, oBB.Width, cText, nAlignment, nFontSize }));
			lInTextBlock = false;
			// The buffer and block state are reset, so the next text starts a new entry.
			cTextBuffer = "";

			return true;
		}

		public override bool TextLineBreak()
		{
			cTextBuffer += "\n";
			return true;
		}

		public override bool TextStart(int nLeft, int nTop, int nWidth, int nHeight)
		{
			oBB.Left = nLeft;
			oBB.Top = nTop;
			oBB.Width = nWidth;
			oBB.Height = nHeight;

			lInTextBlock = true;

			// Starting a block throws away any text still in the buffer.
			cTextBuffer = "";

			return true;
		}

		public virtual bool WriteRow(__Array aRow)
		{
			uint nPos;
			uint nLen;
			nLen = ALen(aRow);
			if (nLen == 0)
			{
				// An empty row is written as an empty paragraph.
				WriteStream("<p></p>\r\n");
				return true;
			}
			ASort(aRow, __Usual._NIL, __Usual._NIL, new SortBlock((x, y) => ((__Array)x)[0] <= ((__Array)y)[0]));
			WriteStream("<table border=\"0\" cellpadding=\"0\" cellspacing=\"0\">\r\n");
			WriteStream("<tr valign=top>\r\n");
			int nXPos;
			// Positions are scaled by 96/1440. For example, left 2880 gives a leading cell of 192
			// plus nLogLeftMargin.
			nXPos = (int)(aRow[0, 0] * 96 / 1440);
			WriteStream("<td width=\"" + Int2Str(nLogLeftMargin + nXPos) + "\">" + "</td>" + "\r\n");
			int nXOffset;
			for (nPos = 1; nPos <= nLen; nPos++)
			{
				nXPos = (int)aRow[(int)nPos - 1, 2];
				nXOffset = 0;
				if (nPos < nLen)
				{
					// The gap to the next entry is that entry's left minus this entry's left and
					// width, and never less than 0.
					nXOffset = (int)Max(0, aRow[(int)nPos, 0] - aRow[(int)nPos - 1, 0] - nXPos);
					// A gap wider than one average character is split in half between this cell
					// and a spacer cell. For example, left 1000, width 500 and next left 2000 give
					// a gap of 500, so the cell is 750 and the spacer 250, written as 50 and 16. A
					// smaller gap is added whole to the cell.
					if (nXOffset > nAvgCharWidth)
					{
						nXPos = nXPos + (nXOffset / 2);
						nXOffset = nXOffset / 2;
					}
					else
					{
						nXPos = nXPos + nXOffset;
						nXOffset = 0;
					}
				}
				WriteStream("<td width=\"" + Int2Str((nXPos * 96) / 1440) + "\" align=\"" + HtmlConverter.rpHTMLCalcAlignment((int)aRow[(int)nPos - 1, 4]) + "\">" + (string)aRow[(int)nPos - 1, 3] + "</td>" + "\r\n");
				if (nXOffset > 0)
				{
					WriteStream("<td width=\"" + Int2Str((nXOffset * 96) / 1440) + "\">" + "</td>" + "\r\n");
				}
			}
			WriteStream("</tr>\r\n");
			WriteStream("</table>\r\n");
			return true;
		}
	}
}
