/*
 * Turns each metafile page into plain text lines. While base.ExportMF enumerates the page,
 * ExtTextOut stores every text run with its position and the current alignment in aText. The runs
 * are then sorted by top edge and grouped into rows whose top lies within half an average
 * character height of the row's first run. WriteRow turns horizontal positions into space padding
 * by dividing by the average character width. Large vertical gaps become blank lines.
 */
using System.Text;
using XSharp;
using Classmate;
using static XSharp.Core.Functions;
using static XSharp.RT.Functions;

namespace ReportPro3
{
	public class rpExportASCII : rpExportBase
	{
		protected int nAvgCharWidth;
		protected int nAvgCharHeight;
		protected int nAlignment;
		protected __Array aText;

		public override __Array FileExtensionFilter
		{
			get
			{
				return new __Array(new __Usual[] { new __Array(new __Usual[] { "TXT", "*.TXT" }) });
			}
		}

		public rpExportASCII()
		{
			// These are the average character cell in page coordinates, used to map positions to
			// columns and lines.
			nAvgCharWidth = 85;
			nAvgCharHeight = 230;
			nAlignment = 0;
		}

		public override bool Destroy()
		{
			aText = null;
			return base.Destroy();
		}

		public override unsafe bool ExportMF(RPPageExportData* sPED, void* hMetaFile, int nPageNo)
		{
			// Each page starts with an empty list, which ExtTextOut fills during the base
			// enumeration.
			aText = new __Array(new __Usual[0]);
			uint nLen;
			if (!base.ExportMF(sPED, hMetaFile, nPageNo))
			{
				return false;
			}
			nLen = ALen(aText);
			if (nLen == 0)
			{
				return true;
			}
			ASort(aText, __Usual._NIL, __Usual._NIL, new SortBlock((x, y) => ((__Array)x)[1] <= ((__Array)y)[1]));
			__Array aRow;
			aRow = new __Array(new __Usual[0]);
			int nThreshold;
			int nTop;
			int nAvgCharH2;
			nAvgCharH2 = nAvgCharHeight / 2;
			// The threshold is set from the first run of a row. For example, top 1000 with height
			// 230 gives 1115, so runs with top at or below 1115 share the row.
			nThreshold = (int)(aText[0, 1] + nAvgCharH2);
			uint nPos;
			for (nPos = 1; nPos <= nLen; nPos++)
			{
				nTop = (int)aText[(int)nPos - 1, 1];
				if (nTop > nThreshold)
				{
					WriteRow(aRow);
					// When more than one full line lies between rows, blank lines are added. For
					// example, threshold 1115 and top 1700 give 585 / 230 = 2 extra line breaks.
					if (nTop > nThreshold + nAvgCharHeight)
					{
						WriteStream(Replicate("\r\n", (uint)((nTop - nThreshold) / nAvgCharHeight)));
					}
					aRow = new __Array(new __Usual[0]);
					nThreshold = nTop + nAvgCharH2;
				}
				AAdd(aRow, aText[(int)nPos - 1]);
			}
			// This flushes the last row, and the two line breaks end the page.
			WriteRow(aRow);
			WriteStream("\r\n");
			WriteStream("\r\n");
			aText = null;

			// Returns true after writing the page.
			return true;
		}

		public override bool ExtTextOut(int nLeft, int nTop, int nRight, int nBottom, string cString)
		{
			// Each entry holds left, top, right, alignment and text, in that order.
			AAdd(aText, new __Array(new __Usual[] { nLeft, nTop, nRight, nAlignment, cString }));

			return true;
		}

		public override bool SetAlignment(int nAlignment)
		{
			this.nAlignment = nAlignment;

			return true;
		}

		public virtual bool WriteRow(__Array aRow)
		{
			uint nPos1;
			uint nLen;
			nLen = ALen(aRow);
			// An empty row still produces a blank line but returns false.
			if (nLen == 0)
			{
				WriteStream("\r\n");
				return false;
			}
			// Runs are sorted by left edge so the line is built from left to right.
			ASort(aRow, __Usual._NIL, __Usual._NIL, new SortBlock((x, y) => ((__Array)x)[0] <= ((__Array)y)[0]));
			StringBuilder oLine;
			oLine = new StringBuilder();
			for (nPos1 = 1; nPos1 <= nLen; nPos1++)
			{
				// padding: 2 = right, 1 = center, 0 = left
				int nPadding = (int)aRow[(int)nPos1 - 1, 3];
				int nLeftPadd;
				if (nPadding == 2)
				{
					// For right alignment, the text ends at the right edge's column. For example,
					// right 1700 gives column 20, and with 5 characters already on the line and 6
					// to add, the padding is 9 spaces.
					nLeftPadd = (int)((int)(aRow[(int)nPos1 - 1, 2] / nAvgCharWidth) - SLen(oLine.ToString()) - SLen((string)aRow[(int)nPos1 - 1, 4]));
				}
				else if (nPadding == 1)
				{
					// For centre alignment, half the text's length is placed before the right
					// edge's column.
					nLeftPadd = (int)((int)(aRow[(int)nPos1 - 1, 2] / nAvgCharWidth) - SLen(oLine.ToString()) - SLen((string)aRow[(int)nPos1 - 1, 4]) / 2);
				}
				else
				{
					nLeftPadd = (int)((int)(aRow[(int)nPos1 - 1, 0] / nAvgCharWidth) - SLen(oLine.ToString()));
				}
				// When runs overlap, the padding is zero or less, and the text is appended
				// directly.
				if (nLeftPadd > 0)
				{
					oLine.Append(Space((uint)nLeftPadd));
				}
				oLine.Append((string)aRow[(int)nPos1 - 1, 4]);
			}

			return WriteStream(oLine.ToString() + "\r\n");
		}
	}
}
