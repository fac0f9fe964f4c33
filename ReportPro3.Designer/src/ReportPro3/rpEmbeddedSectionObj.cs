/*
 * Hosts an embedded report section inside a rectangle object and forwards most report work to it.
 * ImportCfg reads a two-character value, a five-character length and a section class name from the
 * config stream. It then creates that class by name under the ReportPro3 namespace, adds it to the
 * report's aSections and lets it import its own settings. InitExpressions, TagUsedFields and Print
 * pass the section's own arrays and print area to it. Destroy undoes the registration. Editing,
 * exporting, painting and GetSection all return false.
 */
using XSharp;
using XSharp.Internal;
using Classmate;
using static XSharp.RT.Functions;
using static ReportPro3_Rdd.Functions;

namespace ReportPro3
{
	public partial class rpEmbeddedSectionObj : rpRectangle
	{
		public rpEmbeddedSection oSection;

		public override int ObjType
		{
			get { return 7; }
		}

		public override bool CanPerformEditAction(int nAction)
		{
			return false;
		}

		public override bool Destroy()
		{
			if (oSection != null)
			{
				var oRpReport = oSection.oRpReport;

				// remove from aSections
				var aSections = oRpReport.aSections;

				// AScan gives a 1-based position, or 0 when the section is not in the list. ADel
				// shifts the later entries left and leaves a NIL at the end, which ASize then cuts
				// off.
				var nFound = AScan(aSections, oSection);
				if (nFound != 0)
				{
					ADel(aSections, nFound);
					ASize(aSections, ALen(aSections) - 1);
				}

				oSection.Destroy(oRpReport.aNames);

				// Clearing the reference makes a second Destroy call skip this block and go
				// straight to the base class.
				oSection = null;
			}

			return base.Destroy();
		}

		public override bool ExportCfg(rpFileIO oFileIO)
		{
			return false;
		}

		public virtual bool GetSection(cWindow oDsnr)
		{
			return false;
		}

		public override bool ImportCfg(rpFileIO oFileIO, rpSection oSection, __Float nXScale, __Float nYScale, string cDfltPath, string cRptPath,
			string cDataDict, int nLoadState)
		{
			int nPos;
			uint nLen;
			string cSectionClass;
			RpError oError;

			// The base part is imported with the fixed load state 4120, not the caller's
			// nLoadState.
			base.ImportCfg(oFileIO, oSection, nXScale, nYScale, cDfltPath, cRptPath, cDataDict, 4120);

			// The fields are read one after another from the stream, so this order must match the
			// file layout.
			nPos = (int)Val(oFileIO.Read(2));
			nLen = (uint)Val(oFileIO.Read(5));

			cSectionClass = oFileIO.Read((int)nLen);

			rpReport oRpReport = oSection.oRpReport;
			try
			{
				// Any failure while creating the class ends the import with an RpError whose text
				// is language string 4033 followed by the class name.
				this.oSection = (rpEmbeddedSection)CreateInstance(String2Symbol("ReportPro3" + "." + cSectionClass), oRpReport, 0, this, oSection);
			}
			catch
			{
				oError = new RpError();
				oError.Description = rpLangString(4033) + cSectionClass;
				throw new WrappedException(oError);
			}
			// The section is registered only after it was created successfully, and Destroy
			// removes it again.
			AAdd(oRpReport.aSections, this.oSection);

			// The section's own settings come directly after the header in the stream.
			this.oSection.ImportCfg(oFileIO, nXScale, nYScale, cDfltPath, cRptPath, cDataDict);

			return true;
		}

		public override bool InitExpressions(rpSection oSection, __Array aFlds, uint nFlds, __Array aVars, uint nVars, int nState)
		{
			base.InitExpressions(oSection, aFlds, nFlds, aVars, nVars, 0);

			if (this.oSection != null)
			{
				// The caller's field and variable arrays are replaced by the section's own, so the
				// embedded expressions resolve against the section and not the host.
				aFlds = this.oSection.Fields;
				nFlds = ALen(aFlds);
				aVars = this.oSection.Variables;
				nVars = ALen(aVars);
				this.oSection.InitExpressions(aFlds, nFlds, aVars, nVars);
			}

			return true;
		}

		public override bool Paint(DeviceContext oDC, int nYOffset, bool lFocused, bool lProof, bool lFakeBorder, string cReserved)
		{
			return false;
		}

		public override int Print(rpPrinter oDC, int nXOffset, int nYOffset, int nMaxPos, bool lRePrint, string cReserved)
		{
			int nResult = 0;
			// A reprint outputs nothing and returns 0.
			if (lRePrint)
			{
				return 0;
			}

			nResult = base.Print(oDC, nXOffset, nYOffset, nMaxPos, lRePrint, "");
			// The section's origin is the client area shifted by the offsets. For example, left
			// 100, right 1100 and nXOffset 50 give x 150 and width 1000.
			oSection.PrintInit(oDC, nPrintClientLeft + nXOffset, nPrintClientTop + nYOffset, nPrintClientRight - nPrintClientLeft, nPrintClientBottom - nPrintClientTop, true);
			oSection.PrintPageBody(oDC);

			return nResult;
		}

		public override void TagUsedFields(__Array aFlds, uint nFlds)
		{
			base.TagUsedFields(aFlds, nFlds);

			if (oSection != null)
			{
				aFlds = oSection.Fields;
				nFlds = ALen(aFlds);
				oSection.TagUsedFields(aFlds, nFlds);
			}
		}
	}
}
