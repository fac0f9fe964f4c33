using System.Text;
using XSharp;
using VO;
using ReportPro3_Designer;
using static XSharp.RT.Functions;
using static VOWin32APILibrary.Functions;
using static Classmate_Function.Functions;

namespace ReportPro3
{
	/// <summary>
	/// Writes pages as an RTF document: each page a section of the paper's size and margins;
	/// each text block a frame at its place on the page (its lines broken where the page broke
	/// them) in its font, colour and alignment; rectangles and lines as drawing shapes, filled as
	/// their brush (hatches as the RP_FILL_ patterns).
	/// </summary>
	public class rpExportRTF : rpExportBase
	{
		protected StringBuilder oFonts;
		protected StringBuilder oColors;
		protected StringBuilder oBody;
		protected __Array aFontNames;
		protected __Array aColors;
		protected string cFontName;
		protected int nFontSize;
		protected bool lBold;
		protected bool lItalic;
		protected bool lUnderline;
		protected uint nTextColor;
		protected int nAlignment;
		protected bool lInTextBlock;
		protected string cTextBuffer;
		protected int nBlockLeft;
		protected int nBlockTop;
		protected int nBlockWidth;
		protected int nLeftMargin;
		protected int nTopMargin;
		protected int nMoveX;
		protected int nMoveY;
		protected uint nPenColor;
		protected int nPenWidth;
		protected int nBrushStyle;
		protected uint nBrushColor;
		protected int nBrushHatch;

		public override __Array FileExtensionFilter
		{
			get
			{
				return new __Array(new __Usual[] { new __Array(new __Usual[] { "RTF", "*.RTF" }) });
			}
		}

		public rpExportRTF()
		{
			cFontName = "Arial";
			cTextBuffer = "";
			nFontSize = 200;
			nBrushStyle = 1;
		}

		public override bool StartDoc(string cFile, string cTitle)
		{
			if (!base.StartDoc(cFile, cTitle))
			{
				return false;
			}
			oFonts = new StringBuilder();
			oColors = new StringBuilder();
			oBody = new StringBuilder();
			aFontNames = new __Array(new __Usual[0]);
			aColors = new __Array(new __Usual[0]);
			oBody.Append("{\\info{\\title " + RtfFormatter.rpProcessRTFString(cTitle) + "}}\r\n");
			return true;
		}

		/// <summary>The font and colour tables are known only now, so the document is written at its end.</summary>
		public override bool EndDoc()
		{
			WriteStream("{\\rtf1\\ansi\\ansicpg1250\\deff0\r\n");
			WriteStream("{\\fonttbl" + oFonts.ToString() + "}\r\n");
			WriteStream("{\\colortbl;" + oColors.ToString() + "}\r\n");
			WriteStream(oBody.ToString());
			WriteStream("}\r\n");
			return base.EndDoc();
		}

		public override bool Destroy()
		{
			oFonts = null;
			oColors = null;
			oBody = null;
			aFontNames = null;
			aColors = null;
			return base.Destroy();
		}

		/// <summary>A page: a new section (after the first) of the paper's size and margins, then its drawing.</summary>
		public override unsafe bool ExportMF(RPPageExportData* sPED, void* hMetaFile, int nPageNo)
		{
			if (nPageNo > 1)
			{
				oBody.Append("\\sect ");
			}
			nLeftMargin = sPED->nLeftMargin;
			nTopMargin = sPED->nTopMargin;
			oBody.Append("\\sectd\\pgwsxn" + Int2Str(sPED->nPaperWidth) + "\\pghsxn" + Int2Str(sPED->nPaperLength));
			oBody.Append("\\marglsxn" + Int2Str(sPED->nLeftMargin) + "\\margtsxn" + Int2Str(sPED->nTopMargin));
			oBody.Append("\\margrsxn" + Int2Str(sPED->nRightMargin) + "\\margbsxn" + Int2Str(sPED->nBottomMargin));
			if (sPED->lLandscape)
			{
				oBody.Append("\\lndscpsxn");
			}
			oBody.Append("\r\n");
			return base.ExportMF(sPED, hMetaFile, nPageNo);
		}

		public override bool ExtTextOut(int nLeft, int nTop, int nRight, int nBottom, string cString)
		{
			if (lInTextBlock)
			{
				cTextBuffer += cString;
			}
			else
			{
				WriteFrame(nLeft, nTop, nRight - nLeft, cString);
			}
			return true;
		}

		public override bool TextStart(int nLeft, int nTop, int nWidth, int nHeight)
		{
			nBlockLeft = nLeft;
			nBlockTop = nTop;
			nBlockWidth = nWidth;
			cTextBuffer = "";
			lInTextBlock = true;
			return true;
		}

		public override bool TextLineBreak()
		{
			cTextBuffer += "\n";
			return true;
		}

		public override bool TextEnd()
		{
			lInTextBlock = false;
			if (cTextBuffer.Length > 0)
			{
				WriteFrame(nBlockLeft, nBlockTop, nBlockWidth, cTextBuffer);
			}
			cTextBuffer = "";
			return true;
		}

		public override bool SetAlignment(int nAlignment)
		{
			this.nAlignment = nAlignment;
			return true;
		}

		public override unsafe bool SetFont(void* hFont)
		{
			_winLOGFONT sFont;
			if (GetObject(hFont, sizeof(_winLOGFONT), &sFont) == 0)
			{
				return true;
			}
			cFontName = Psz2String(new __Psz((System.IntPtr)sFont.lfFaceName));
			nFontSize = (int)Abs(sFont.lfHeight);
			lBold = sFont.lfWeight > FW_NORMAL;
			lItalic = sFont.lfItalic != 0;
			lUnderline = sFont.lfUnderline != 0;
			return true;
		}

		public override bool SetTextColor(uint nRGB)
		{
			nTextColor = nRGB;
			return true;
		}

		public override unsafe bool SetPen(void* hPen)
		{
			_winLOGPEN sPen;
			if (GetObject(hPen, sizeof(_winLOGPEN), &sPen) != 0)
			{
				nPenColor = sPen.lopnColor;
				nPenWidth = sPen.lopnStyle == 5 ? -1 : sPen.lopnWidth.x;
			}
			return true;
		}

		public override unsafe bool SetBrush(void* hBrush)
		{
			_winLOGBRUSH sBrush;
			if (GetObject(hBrush, sizeof(_winLOGBRUSH), &sBrush) != 0)
			{
				nBrushStyle = (int)sBrush.lbStyle;
				nBrushColor = sBrush.lbColor;
				nBrushHatch = (int)(long)sBrush.lbHatch;
			}
			return true;
		}

		public override bool MoveTo(int nX, int nY)
		{
			nMoveX = nX;
			nMoveY = nY;
			return true;
		}

		public override bool LineTo(int nX, int nY)
		{
			if (nPenWidth >= 0)
			{
				// A line runs from the shape's top-left corner to its bottom-right; one drawn the other way is flipped.
				string cFlip = "";
				if ((nX < nMoveX) != (nY < nMoveY))
				{
					cFlip = "{\\sp{\\sn fFlipH}{\\sv 1}}";
				}
				WriteShape(System.Math.Min(nMoveX, nX), System.Math.Min(nMoveY, nY), System.Math.Max(nMoveX, nX), System.Math.Max(nMoveY, nY), 20, cFlip + "{\\sp{\\sn fFilled}{\\sv 0}}");
			}
			nMoveX = nX;
			nMoveY = nY;
			return true;
		}

		public override bool Rectangle(int nLeft, int nTop, int nRight, int nBottom)
		{
			WriteShape(nLeft, nTop, nRight, nBottom, 1, FillProperties());
			return true;
		}

		public override bool RoundRect(int nLeft, int nTop, int nRight, int nBottom, int nEllipseWidth, int nEllipseHeight)
		{
			WriteShape(nLeft, nTop, nRight, nBottom, 2, FillProperties());
			return true;
		}

		public override bool Ellipse(int nLeft, int nTop, int nRight, int nBottom)
		{
			WriteShape(nLeft, nTop, nRight, nBottom, 3, FillProperties());
			return true;
		}

		/// <summary>The shape's fill: none, a solid colour, or the hatch's pattern in the brush's colour.</summary>
		protected virtual string FillProperties()
		{
			if (nBrushStyle == 1)
			{
				return "{\\sp{\\sn fFilled}{\\sv 0}}";
			}
			string cFill = "{\\sp{\\sn fillColor}{\\sv " + Int2Str((int)nBrushColor) + "}}";
			if (nBrushStyle == 2)
			{
				string[] aPatterns = { RtfFormatter.RP_FILL_HORIZONTAL, RtfFormatter.RP_FILL_VERTICAL, RtfFormatter.RP_FILL_FHATCHED, RtfFormatter.RP_FILL_BHATCHED, RtfFormatter.RP_FILL_CROSS, RtfFormatter.RP_FILL_DIAGCROSS };
				cFill += "{\\sp{\\sn fillType}{\\sv 1}}" + aPatterns[System.Math.Max(0, System.Math.Min(5, nBrushHatch))];
			}
			return cFill;
		}

		/// <summary>A drawing shape of the type at its place on the page, its outline the pen's.</summary>
		protected virtual void WriteShape(int nLeft, int nTop, int nRight, int nBottom, int nShapeType, string cProperties)
		{
			oBody.Append("{\\shp{\\*\\shpinst\\shpleft" + Int2Str(nLeftMargin + nLeft) + "\\shptop" + Int2Str(nTopMargin + nTop));
			oBody.Append("\\shpright" + Int2Str(nLeftMargin + nRight) + "\\shpbottom" + Int2Str(nTopMargin + nBottom));
			oBody.Append("\\shpbxpage\\shpbypage\\shpwr3\\shpfblwtxt1");
			oBody.Append("{\\sp{\\sn shapeType}{\\sv " + Int2Str(nShapeType) + "}}");
			if (nPenWidth < 0)
			{
				oBody.Append("{\\sp{\\sn fLine}{\\sv 0}}");
			}
			else
			{
				oBody.Append("{\\sp{\\sn lineColor}{\\sv " + Int2Str((int)nPenColor) + "}}{\\sp{\\sn lineWidth}{\\sv " + Int2Str(System.Math.Max(1, nPenWidth) * 635) + "}}");
			}
			oBody.Append(cProperties + "}}\r\n");
		}

		/// <summary>A text frame at its place on the page: each line of the text a paragraph in the current font, colour and alignment.</summary>
		protected virtual void WriteFrame(int nLeft, int nTop, int nWidth, string cText)
		{
			string[] aAlign = { "\\ql", "\\qc", "\\qr" };
			string cFormat = "\\f" + Int2Str(FontIndex(cFontName)) + "\\fs" + Int2Str(System.Math.Max(2, nFontSize / 10));
			cFormat += "\\cf" + Int2Str(ColorIndex(nTextColor));
			if (lBold)
			{
				cFormat += "\\b";
			}
			if (lItalic)
			{
				cFormat += "\\i";
			}
			if (lUnderline)
			{
				cFormat += "\\ul";
			}
			string[] aLines = cText.Split('\n');
			for (int n = 0; n < aLines.Length; n++)
			{
				oBody.Append("{\\pard\\pvpg\\phpg\\posx" + Int2Str(nLeftMargin + nLeft) + "\\posy" + Int2Str(nTopMargin + nTop) + "\\absw" + Int2Str(System.Math.Max(1, nWidth)));
				oBody.Append(nAlignment >= 0 && nAlignment <= 2 ? aAlign[nAlignment] : "\\qj");
				oBody.Append("\\plain" + cFormat + " " + RtfFormatter.rpProcessRTFString(aLines[n]) + "\\par}\r\n");
			}
		}

		/// <summary>The font's number in the font table, added when it is new.</summary>
		protected virtual int FontIndex(string cName)
		{
			uint nPos = AScan(aFontNames, cName);
			if (nPos == 0)
			{
				AAdd(aFontNames, cName);
				nPos = ALen(aFontNames);
				oFonts.Append("{\\f" + Int2Str((int)nPos - 1) + "\\fnil\\fcharset238 " + RtfFormatter.rpProcessRTFString(cName) + ";}");
			}
			return (int)nPos - 1;
		}

		/// <summary>The colour's number in the colour table (0 is the automatic colour), added when it is new.</summary>
		protected virtual int ColorIndex(uint nRGB)
		{
			uint nPos = AScan(aColors, nRGB);
			if (nPos == 0)
			{
				AAdd(aColors, nRGB);
				nPos = ALen(aColors);
				oColors.Append("\\red" + Int2Str((int)(nRGB & 255)) + "\\green" + Int2Str((int)((nRGB >> 8) & 255)) + "\\blue" + Int2Str((int)((nRGB >> 16) & 255)) + ";");
			}
			return (int)nPos;
		}
	}
}
