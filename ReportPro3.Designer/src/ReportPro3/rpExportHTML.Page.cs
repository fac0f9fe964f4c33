using XSharp;
using static XSharp.RT.Functions;

namespace ReportPro3
{
	public partial class rpExportHTML
	{
		/// <summary>
		/// Writes a page: its text blocks are collected while the page is walked, then written as
		/// rows (blocks within half a character height of the row's first top), top to bottom,
		/// each row a table; a rule ends the page.
		/// </summary>
		public override unsafe bool ExportMF(RPPageExportData* sPED, void* hMetaFile, int nPageNo)
		{
			aText = new __Array(new __Usual[0]);
			nLogPaperWidth = sPED->nPaperWidth * 96 / 1440;
			nLogLeftMargin = sPED->nLeftMargin * 96 / 1440;
			if (!base.ExportMF(sPED, hMetaFile, nPageNo))
			{
				return false;
			}
			uint nLen = ALen(aText);
			if (nLen > 0)
			{
				ASort(aText, __Usual._NIL, __Usual._NIL, new SortBlock((x, y) => ((__Array)x)[1] <= ((__Array)y)[1]));
				__Array aRow = new __Array(new __Usual[0]);
				int nThreshold = (int)(aText[0, 1] + nAvgCharHeight / 2);
				for (uint nPos = 1; nPos <= nLen; nPos++)
				{
					int nTop = (int)aText[(int)nPos - 1, 1];
					if (nTop > nThreshold)
					{
						WriteRow(aRow);
						aRow = new __Array(new __Usual[0]);
						nThreshold = nTop + nAvgCharHeight / 2;
					}
					AAdd(aRow, aText[(int)nPos - 1]);
				}
				WriteRow(aRow);
			}
			WriteStream("<hr>\r\n");
			aText = null;
			return true;
		}
	}
}
