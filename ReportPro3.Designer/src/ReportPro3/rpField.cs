using System.Linq;
using XSharp;
using static XSharp.RT.Functions;
using static ReportPro3_Rdd.Functions;
using static ReportPro3_Designer.Functions;
using static Classmate_Gui.Functions;
namespace ReportPro3
{
    /// <summary>
    /// Field class <br/>
    /// Inherits from rpRectangle <br/><br/>
    /// IVars:<br/>
    /// Attributes<br/>
    /// Expression<br/>
    /// Font<br/>
    /// FontColor<br/>
    /// Picture<br/>
    /// PrintDups<br/>
    /// TextAlignment<br/>
    /// VertShrink<br/><br/>
    /// Methods:<br/>
    /// AutoSize(PTR, LONG, OBJECT)<br/>
    /// Clone()<br/>
    /// Destroy()<br/>
    /// ExportCfg(OF_OBJECT)<br/>
    /// GetExpression(OF_OBJECT,OF_OBJECT)<br/>
    /// ImportCfg(OF_OBJECT, OSECTION, FLOAT, FLOAT, ...)<br/>
    /// InitExpressions(OSECTION, ARRAY, DWORD, ARRAY, DWORD, LONG)<br/>
    /// Ok2Print()<br/>
    /// Paint(OHDC, LINT, LOGIC, LOGIC, LOGIC, STRING)<br/>
    /// PrintEnd(OPRINTER)<br/>
    /// PrintInit(OPRINTER)<br/>
    /// SetFieldSpecs(...)<br/>
    /// SetFont(OFONT, DWORD)<br/>
    /// SetTextAlign(USUAL)<br/>
    /// TagUsedFields(ARRAY, DWORD)<br/>
    /// </summary>
    public partial class rpField : ReportPro3.rpRectangle
    {
        /// <summary>
        /// The Expression field
        /// </summary>
        public string Expression;
        protected string cLastPrinted;
        protected Classmate.cFont oFont;
        protected uint nFontColor;
        /// <summary>
        /// The ExpBlk field
        /// </summary>
        public __Usual ExpBlk;
        /// <summary>
        /// The Picture field
        /// </summary>
        public string Picture;
        protected uint nTextAlignment;
        /// <summary>
        /// The PrintDups field
        /// </summary>
        public bool PrintDups;
        /// <summary>
        /// The VertShrink field
        /// </summary>
        public bool VertShrink;
        /// <summary>
        /// The RTFStream field
        /// </summary>
        public bool RTFStream;
        protected int nLastPrintedChar;
        public RTF oRTF;
        /// <summary>
        /// The Attributes property
        /// </summary>
        public override __Array Attributes
        {
            get
            {
                return null;
            }
        }	// Attributes

        /// <summary>
        /// The Font property
        /// </summary>
        public override Classmate.cFont Font
        {
            get
            {
                return null;
            }
        }	// Font
        /// <summary>
        /// The FontColor property
        /// </summary>
        public override uint FontColor
        {
            get
            {
                return 0;
            }
        }	// FontColor

        /// <summary>
        /// The MenuOptions property
        /// </summary>
        public override __Array MenuOptions
        {
            get
            {
                return null;
            }
        }	// MenuOptions
        /// <summary>
        /// The ObjType property
        /// </summary>
        public override int ObjType
        {
            get
            {
                return 2;
            }
        }	// ObjType

        /// <summary>
        /// The TextAlignment property
        /// </summary>
        public override uint TextAlignment
        {
            get
            {
                return nTextAlignment;
            }
        }	// TextAlignment


        /// <summary>
        /// The <code>AutoSize</code> method
        /// </summary>
        public override unsafe bool AutoSize(void* hDC, int nMaxWidth, Classmate.cFont oAltFont)
        {

            return false;
        }
        /// <summary>
        /// The <code>Clone</code> method
        /// </summary>
        public override object Clone()
        {
            return null;
        }
        /// <summary>
        /// The <code>Destroy</code> method
        /// </summary>
        public override bool Destroy()
        {

            // The font is destroyed before the base teardown. The reference is cleared so a second
            // Destroy call does not free it twice.
            if (oFont != null)
            {
                oFont.Destroy();
                oFont = null;
            }
            return base.Destroy();
        }
        /// <summary>
        /// The <code>ExportCfg</code> method
        /// </summary>
        public override bool ExportCfg(rpFileIO oFileIO)
        {

            return false;
        }
        /// <summary>
        /// The <code>GetExpression</code> method
        /// </summary>
        public virtual bool GetExpression(Classmate.cWindow oWindow, rpBaseSection oSection)
        {

            return false;

        }
        /// <summary>
        /// The <code>ImportCfg</code> method
        /// </summary>
        public override bool ImportCfg(rpFileIO oFileIO, rpSection oSection, __Float nXScale, __Float nYScale, string cDfltPath, string cRptPath, string cDataDict, int nLoadState)
        {
            int nVer;
            uint nChars;
            string cData="";

            // The base record is read first because the field's own record follows it in the
            // stream.
            base.ImportCfg(oFileIO, oSection, nXScale, nYScale, cDfltPath, cRptPath, cDataDict, 4120);
            nVer = (int)Val(oFileIO.Read(2));
            nChars = (uint)Val(oFileIO.Read(5));
            cData = oFileIO.Read((int)nChars);
            TokenInit(ref cData, "\u0001", false);
            // Versions above 2 store alignment and flags before the font, and the font is read by
            // FontImport. Versions 0 to 2 store the font as separate face, size, style and colour
            // tokens, so the token order differs and the branches cannot be merged.
            if (nVer > 2)
            {
                Expression = TokenNext(ref cData);
                Picture = TokenNext(ref cData);
                nTextAlignment = (uint)Val(TokenNext(ref cData));
                PrintDups = TokenNext(ref cData) == "Y" ;
                VertShrink = TokenNext(ref cData) == "Y" ;
                RTFStream = TokenNext(ref cData) == "Y" ;
                nFontColor = FontImport(oFont, ref cData);
            }
            else
            {
                Expression = TokenNext(ref cData);
                Picture = TokenNext(ref cData);
                oFont.FaceName = TokenNext(ref cData);
                // Older layouts store a positive size that is scaled by nYScale and rounded. It is
                // then negated so the font height is taken as a character height, e.g. size 10 at
                // scale 1.5 gives -15.
                oFont.Height = -(int)Round((__Float)Val(TokenNext(ref cData)) * nYScale, 0);
                oFont.Bold = TokenNext(ref cData) == "Y" ;
                oFont.Italic = TokenNext(ref cData) == "Y" ;
                oFont.Underline = TokenNext(ref cData) == "Y" ;
                oFont.CharSet = 1;
                // The three colour tokens are red, green and blue in that order. Each is read as
                // its own TokenNext call, and the arguments are evaluated left to right.
                nFontColor = RGB((uint)Val(TokenNext(ref cData)), (uint)Val(TokenNext(ref cData)), (uint)Val(TokenNext(ref cData)));
                nTextAlignment = (uint)Val(TokenNext(ref cData));
                PrintDups = TokenNext(ref cData) == "Y" ;
                VertShrink = TokenNext(ref cData) == "Y" ;

                // RTFStream exists only from version 1, and strikethrough only from version 2.
                // Reading them for older records would consume tokens that are not there.
                if (nVer > 0)
                {
                    RTFStream = TokenNext(ref cData) == "Y" ;
                }
                if (nVer > 1)
                {
                    oFont.Strikethru = TokenNext(ref cData) == "Y" ;
                }
            }
            return true;
        }
        /// <summary>
        /// The <code>InitExpressions</code> method
        /// </summary>
        public override bool InitExpressions(rpSection oSection, __Array aFlds, uint nFlds, __Array aVars, uint nVars, int nState)
        {

            // The base expressions are initialised before this field's block is compiled.
            base.InitExpressions(oSection, aFlds, nFlds, aVars, nVars, 4134);

            // An empty expression leaves ExpBlk untouched and raises no error.
            if (!Empty(Expression))
            {
                Error oErr;

                ExpBlk = oSection.ExpBlk(aFlds, nFlds, aVars, nVars, Expression);
                // A NIL result means the expression failed to compile. The user is shown the
                // message with the expression text appended, but loading still returns true and
                // the field is kept.
                if (ExpBlk == __Usual._NIL)
                {
                    oErr = new RpError();
                    oErr.Description = rpLangString(4025u) + Expression;
                    ShowErrorDlg(oErr, true);
                }
            }

            return true;
        }
        /// <summary>
        /// The <code>Ok2Print</code> method
        /// </summary>
        public override bool Ok2Print()
        {

            // A field prints unless its value equals the last printed value. It also prints when
            // PrintDups is set, when nLastPrintedChar is above -1, or when there is no compiled
            // block. Only when none of these hold is the block evaluated, so a field with no block
            // never evaluates it.
            return base.Ok2Print() && (PrintDups || nLastPrintedChar > -1 || ExpBlk == __Usual._NIL || cLastPrinted != ExecuteTransformCodeBlock(ExpBlk, Picture));
        }
        /// <summary>
        /// The <code>Paint</code> method
        /// </summary>
        public override bool Paint(DeviceContext oDC, int nYOffset, bool lFocused, bool lProof, bool lFakeBorder, string cReserved)
        {

            return false;
        }
        /// <summary>
        /// The <code>PrintEnd</code> method
        /// </summary>
        public override bool PrintEnd(rpPrinter oPrinter)
        {

            // The last printed value is cleared at the end of a run so it cannot suppress output
            // in the next run.
            cLastPrinted= "";
            // The rich-text object is destroyed and dropped here so it is not held between runs.
            if (oRTF != null)
            {
                oRTF.Destroy();
                oRTF = null;
            }
            return base.PrintEnd(oPrinter);
        }
        /// <summary>
        /// The <code>PrintInit</code> method
        /// </summary>
        public override bool PrintInit(Classmate.cPrinter oPrinter)
        {

            // Resetting the last printed value ensures the first record of a run always prints.
            cLastPrinted = "";
            // -1 marks that no partial character position is pending. Ok2Print relies on this
            // value to apply duplicate suppression.
            nLastPrintedChar = -1;
            // Any rich-text object left from an earlier run is released before a new run starts.
            if (oRTF != null)
            {
                oRTF.Destroy();
                oRTF = null;
            }
            return base.PrintInit(oPrinter);
        }
        /// <summary>
        /// The <code>SetFieldSpecs</code> method
        /// </summary>
        public virtual void SetFieldSpecs(__Usual cExp, __Usual bExpBlk, __Usual lRTFStream, __Usual Alignment, __Usual cPicture, __Usual lVerticalShrink, __Usual lPrintDups)
        {
             return;
        }
        /// <summary>
        /// The <code>SetFont</code> method
        /// </summary>
        public override bool SetFont(Classmate.cFont oFont, uint nColor)
        {

            return false;
        }
        /// <summary>
        /// The <code>SetTextAlign</code> method
        /// </summary>
        public override void SetTextAlign(__Usual nAlignment)
        {
             return;
        }
        /// <summary>
        /// The <code>TagUsedFields</code> method
        /// </summary>
        public override void TagUsedFields(__Array aFlds, uint nFlds)
        {
            // The expression's fields are tagged first, then the base class tags its own fields.
            ReportPro3_Rdd.Functions.TagUsedFields(aFlds, nFlds, Expression);
            base.TagUsedFields(aFlds, nFlds);
             return;
        }

    }

}
