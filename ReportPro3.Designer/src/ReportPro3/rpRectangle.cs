/*
 * Models a rectangle report object that loads its position, per-edge borders, shadow, background
 * and corner rounding from a stored record, compiles an optional print condition and draws itself
 * on a printer. ImportCfg fills the public fields from a token stream. InitExpressions or
 * InitExpressionsEx turns PrintWhenExp into PrintWhenBlk, which Ok2Print then evaluates. PrintInit
 * must run before Print, because it computes the protected nPrintBdr* and nPrintClient*
 * coordinates that Print only offsets and draws. Most other virtual members here return fixed
 * defaults.
 */
using System;
using XSharp;
using static XSharp.RT.Functions;
using Classmate;
using static VOWin32APILibrary.Functions;
using static ReportPro3_Designer.Functions;
using static ReportPro3_Rdd.Functions;
namespace ReportPro3
{
    public partial class rpRectangle : cBoundingBox
    {
        public rpBand Owner;
        public bool Selected;
        public int RasterOperation;
        public bool Rounded;
        public int EllipseWidth;
        public int EllipseHeight;
        /// <summary>
        /// Each edge has its own thickness, style and color. Print draws an edge only when its
        /// style is above -1, so a style of -1 hides that edge.
        /// </summary>
        public int LeftThickness;
        public int LeftStyle;
        public uint LeftColor;
        public int TopThickness;
        public int TopStyle;
        public uint TopColor;
        public int RightThickness;
        public int RightStyle;
        public uint RightColor;
        public int BottomThickness;
        public int BottomStyle;
        public uint BottomColor;
        /// <summary>
        /// A style of -2 means no fill. In Print, a BackStyle of -2 is still painted when a shadow
        /// exists, so that the shadow is masked.
        /// </summary>
        public int BackStyle;
        public uint BackColor;
        public int ShadowX;
        public int ShadowY;
        public int ShadowBackStyle;
        public uint ShadowBackColor;
        public string PrintWhenExp;
        /// <summary>
        /// Holds NIL when no print condition has been compiled, and Ok2Print then always allows
        /// printing.
        /// </summary>
        public __Usual PrintWhenBlk;
        /// <summary>
        /// Border coordinates in printer logical units, snapped to device-pixel multiples by
        /// PrintInit and shifted by the offsets given to Print.
        /// </summary>
        protected int nPrintBdrLeft;
        protected int nPrintBdrTop;
        protected int nPrintBdrRight;
        protected int nPrintBdrBottom;
        /// <summary>
        /// Inner area inside the borders, inset by half of each edge's thickness plus one device
        /// pixel.
        /// </summary>
        protected int nPrintClientLeft;
        protected int nPrintClientTop;
        protected int nPrintClientRight;
        protected int nPrintClientBottom;
        public virtual XSharp.__Array Attributes => default(XSharp.__Array);

        /// <summary>
        /// The getter returns a new cBoundingBox holding a copy of the four edges, so changing the
        /// returned box does not move this rectangle. Assigning to the property copies the edges
        /// back.
        /// </summary>
        public virtual cBoundingBox BoundingBox
        {
            get
            {
                cBoundingBox oBB = new cBoundingBox();
                oBB.Left = Left;
                oBB.Top = Top;
                oBB.Right = Right;
                oBB.Bottom = Bottom;
                return oBB;
            }
            set
            {
                var oBB = value;
                this.Left = oBB.Left;
                this.Top = oBB.Top;
                this.Right = oBB.Right;
                this.Bottom = oBB.Bottom;
            }
        }
        public virtual cFont Font => default(cFont);

        public virtual uint FontColor=> default(uint);
        public virtual cBoundingBox FullBoundingBox => default(cBoundingBox);
        public virtual cBoundingBox HitTestBoundingBox => default(cBoundingBox);
        public virtual XSharp.__Array MenuOptions => default(XSharp.__Array);
        public virtual int ObjType => 5;
        public virtual uint TextAlignment => default(uint);
        public virtual unsafe bool AutoSize(void* hDC,int nMaxWidth,cFont oAltFont) { return false; }
        public virtual bool CanPerformEditAction(int nAction) { return true; }
        public override object Clone() { return default(object); }
        public virtual bool Destroy() { return true; }
        public virtual bool ExportCfg(rpFileIO oFileIO) { return false; }
        public virtual int HitStretchPoint(cPoint oPoint) { return default(int); }
        public virtual bool HitTest(cPoint oPoint) { return false; } 
        /// <summary>
        /// Every TokenNext call consumes one field, so the order of the reads below must match the
        /// stored record layout exactly. Reading one token too many or too few shifts every later
        /// field.
        /// </summary>
        public virtual bool ImportCfg(rpFileIO oFileIO,rpSection oSection,__Float nXScale,__Float nYScale,string cDfltPath,string cRptPath,string cDataDict,int nLoadState)
        {
            int nVersion;
            uint nObjLen;
            string cFileEntry ="";

            // A zero load state is replaced by 4125 before it is passed to SetReportProState.
            if (nLoadState == 0)
            {
                 nLoadState = 4125;
            }

            SetReportProState((uint)nLoadState);

            // The header has fixed widths: two characters for the version and five for the body
            // length. The body is then read in one piece.
            nVersion = (int)Val(oFileIO.Read(2));  // Version
            nObjLen = (uint)Val(oFileIO.Read(5));  // Object Length
            
            cFileEntry = oFileIO.Read((int)nObjLen);

            TokenInit(ref cFileEntry, "\u0001", false);

            // X values are scaled by nXScale and Y values by nYScale, rounded, and then mapped to
            // device pixels. For example, a stored Left of 100 with nXScale 1.5 becomes 150 before
            // mapping.
            Left = MapObjPixelX2DevicePixel((int)Integer(Round((__Float)Val(TokenNext(ref cFileEntry)) * nXScale, 0)));
            Top = MapObjPixelX2DevicePixel((int)Integer(Round((__Float)Val(TokenNext(ref cFileEntry)) * nYScale, 0)));
            Width = MapObjPixelX2DevicePixel((int)Integer(Round((__Float)Val(TokenNext(ref cFileEntry)) * nXScale, 0)));
            Height = MapObjPixelX2DevicePixel((int)Integer(Round((__Float)Val(TokenNext(ref cFileEntry)) * nYScale, 0)));

            // Border thicknesses are scaled and rounded but are not passed through
            // MapObjPixelX2DevicePixel.
            LeftThickness = (int)Integer(Round((__Float)Val(TokenNext(ref cFileEntry)) * nXScale, 0));
            LeftStyle = (int)Val(TokenNext(ref cFileEntry));

            // Version 1 records store a color as three separate tokens that RGB combines. In these
            // records, a zero thickness forces the style to -1 so the edge is skipped when
            // printing. Version 2 and later store one packed color token.
            if (nVersion < 2)
            {
                 LeftColor = Classmate_Gui.Functions.RGB((uint)Val(TokenNext(ref cFileEntry)), (uint)Val(TokenNext(ref cFileEntry)), (uint)Val(TokenNext(ref cFileEntry)));
                if (LeftThickness == 0)
					LeftStyle = -1;
            }
            else
            {
                LeftColor = (uint)Val(TokenNext(ref cFileEntry));
            }
            
            TopThickness = (int)Integer(Round((__Float)Val(TokenNext(ref cFileEntry)) * nYScale, 0));
            TopStyle = (int)Val(TokenNext(ref cFileEntry));
            
            if (nVersion < 2)
            {
                TopColor = Classmate_Gui.Functions.RGB((uint)Val(TokenNext(ref cFileEntry)),(uint) Val(TokenNext(ref cFileEntry)), (uint)Val(TokenNext(ref cFileEntry)));
                if (TopThickness == 0)
                    TopStyle = -1;
            }
            else
            {
                TopColor = (uint)Val(TokenNext(ref cFileEntry));
            }
            
            RightThickness = (int)Integer(Round((__Float)Val(TokenNext(ref cFileEntry)) * nXScale, 0));
            RightStyle = (int)Val(TokenNext(ref cFileEntry));
            
            if (nVersion < 2)
            {
                RightColor = Classmate_Gui.Functions.RGB((uint)Val(TokenNext(ref cFileEntry)), (uint)Val(TokenNext(ref cFileEntry)), (uint)Val(TokenNext(ref cFileEntry)));
                if (RightThickness == 0)
                    RightStyle = -1;
            }
            else
            {
                RightColor = (uint)Val(TokenNext(ref cFileEntry));
            }
            
            BottomThickness = (int)Integer(Round((__Float)Val(TokenNext(ref cFileEntry)) * nYScale, 0));
            BottomStyle = (int)Val(TokenNext(ref cFileEntry));
            
            if (nVersion < 2)
            {
                BottomColor = Classmate_Gui.Functions.RGB((uint)Val(TokenNext(ref cFileEntry)), (uint)Val(TokenNext(ref cFileEntry)), (uint)Val(TokenNext(ref cFileEntry)));
                if (BottomThickness == 0)
                    BottomStyle = -1;
            }
            else
            {
                BottomColor = (uint)Val(TokenNext(ref cFileEntry));
            }
            
            RasterOperation = (int)Val(TokenNext(ref cFileEntry));
            
            // The expression text is kept as raw text here. It is compiled later by
            // InitExpressions or InitExpressionsEx.
            PrintWhenExp = TokenNext(ref cFileEntry);
            
            if (nVersion < 2)
            {
                ShadowBackColor = Classmate_Gui.Functions.RGB((uint)Val(TokenNext(ref cFileEntry)), (uint)Val(TokenNext(ref cFileEntry)), (uint)Val(TokenNext(ref cFileEntry)));
            }
            else
            {
                ShadowBackColor = (uint)Val( TokenNext(ref cFileEntry));
            }
            
            ShadowBackStyle = (int)Val( TokenNext(ref cFileEntry));
            ShadowX = (int)Integer(Round((__Float)Val(TokenNext(ref cFileEntry)) * nXScale, 0));
            ShadowY = (int)Integer(Round((__Float)Val(TokenNext(ref cFileEntry)) * nYScale, 0));
            BackStyle = (int)Val( TokenNext(ref cFileEntry));
            
            if (nVersion < 2)
            {
                BackColor = Classmate_Gui.Functions.RGB((uint)Val(TokenNext(ref cFileEntry)), (uint)Val(TokenNext(ref cFileEntry)), (uint)Val(TokenNext(ref cFileEntry)));
            }
            else
            {
                BackColor = (uint)Val(TokenNext(ref cFileEntry));
            }
            
            // Rounded is set only when the token is exactly "Y". Any other value, including an
            // empty token, gives square corners.
            Rounded = (TokenNext(ref cFileEntry) == "Y");
            EllipseWidth = (int)Integer(Round((__Float)Val(TokenNext(ref cFileEntry)) * nXScale, 0));
            EllipseHeight = (int)Integer(Round((__Float)Val(TokenNext(ref cFileEntry)) * nYScale, 0));
            // The method returns true without checking whether the record held enough tokens.
            return true;
        }
        /// <summary>
        /// A zero state becomes 4138. An empty PrintWhenExp leaves PrintWhenBlk unchanged. If
        /// compiling fails and gives NIL, an error dialog shows message 4028 followed by the
        /// expression text, and the method returns false.
        /// </summary>
        public virtual bool InitExpressions(rpSection oSection,XSharp.__Array aFlds,uint nFlds,XSharp.__Array aVars,uint nVars,int nState)
        {
            if (nState == 0)
                nState = 4138;

            SetReportProState((uint)nState);
            if (!Empty( PrintWhenExp))
            {
                PrintWhenBlk = oSection.ExpBlk(aFlds, nFlds, aVars, nVars, PrintWhenExp);
                if (PrintWhenBlk == __Usual._NIL)
                {
                    var oError = new RpError();
                    oError.Description = rpLangString(4028u) + PrintWhenExp;
                    ShowErrorDlg(oError, true);
                    return false;
                }
            }
            return true; 
        }
        /// <summary>
        /// Does the same work as InitExpressions but takes an rpBaseSection for the ExpBlk call.
        /// </summary>
        public virtual bool InitExpressionsEx(rpBaseSection oSection,XSharp.__Array aFlds,uint nFlds,XSharp.__Array aVars,uint nVars,int nState)
        {
            if (nState == 0)
                nState = 4138;

            SetReportProState((uint)nState);
            if (!Empty( PrintWhenExp))
            {
                PrintWhenBlk = oSection.ExpBlk(aFlds, nFlds, aVars, nVars, PrintWhenExp);
                if (PrintWhenBlk == __Usual._NIL)
                {
                    var oError = new RpError();
                    oError.Description= rpLangString(4028u) + PrintWhenExp;
                    ShowErrorDlg(oError, true);
                    return false;
                }
            }
            return true; 
        }
        public virtual bool IntersectsHitTestArea(cBoundingBox oArea) { return false; }
        public virtual bool Ok2Print()
        {
            // The || short-circuits: with no compiled block the code block is never run, and
            // otherwise its result decides.
            return PrintWhenBlk == __Usual._NIL || (bool)ExecuteCodeBlock(PrintWhenBlk);
        } 
        public virtual bool Paint(DeviceContext oDC,int nYOffset,bool lFocused,bool lProof,bool lFakeBorder,string cReserved) { return false; }
        public virtual bool PaintSelected(DeviceContext oDC,int nYOffset,bool lFocused) { return false; }
        /// <summary>
        /// Draws up to three layers in order: shadow, then fill, then borders. When lRePrint is set
        /// it draws nothing and returns 0. Otherwise it returns nPrintBdrBottom, which does not
        /// include nYOffset.
        /// </summary>
        public virtual unsafe int Print(rpPrinter oDC,int nXOffset,int nYOffset,int nMaxPos,bool lRePrint,string cReserved)
        {
              if (lRePrint)
                  return 0;
              // Mode 2 is OPAQUE in Win32. The previous mode is saved here and restored before
              // returning.
              var nOldBkMode = SetBkMode(oDC.hDC, 2);
              int rl;
              int rt;
              int rr;
              int rb;

              // Draw shadow
              if (ShadowBackStyle != -2)
              {
                  // The shadow box is the border box widened by half of each edge's thickness, so
                  // it covers the outer half of the pens, and then shifted by ShadowX and ShadowY.
                  // For example, with LeftThickness 6 and ShadowX 10, rl is nPrintBdrLeft + 7 +
                  // nXOffset.
                  rl = nPrintBdrLeft - LeftThickness / 2 + ShadowX + nXOffset;
                  rt = nPrintBdrTop - TopThickness / 2 + ShadowY + nYOffset;
                  // One device pixel is added on the right and bottom because a rectangle filled
                  // with the null pen selected below is drawn one pixel short on those sides.
                  rr = nPrintBdrRight + RightThickness / 2 + ShadowX + nXOffset + oDC.nLogPixelPerDevPixelX;
                  rb = nPrintBdrBottom + BottomThickness / 2 + ShadowY + nYOffset + oDC.nLogPixelPerDevPixelY;
                  oDC._CreateBrush(ShadowBackStyle, ShadowBackColor);
                  // Stock object 8 is NULL_PEN, so the shape is filled without an outline.
                  oDC.SelectStockObject(8);
                  if (Rounded == true)
                      RoundRect(oDC.hDC, rl, rt, rr, rb, EllipseWidth, EllipseHeight);
                  else
                      Rectangle(oDC.hDC, rl, rt, rr, rb);
              }

              // Draw Window
              if (BackStyle != -2 || BackStyle == -2 && ShadowBackStyle != -2)
              {
                  if (BackStyle == -2)
                      oDC.SelectStockObject(0);
                  else
                      oDC._CreateBrush(BackStyle, BackColor);
                  oDC.SelectStockObject(8);
                  rl = nPrintBdrLeft + nXOffset;
                  rt = nPrintBdrTop + nYOffset;
                  rr = nPrintBdrRight + nXOffset + oDC.nLogPixelPerDevPixelX;
                  rb = nPrintBdrBottom + nYOffset + oDC.nLogPixelPerDevPixelY;
                  if (Rounded == true)
                      RoundRect(oDC.hDC, rl, rt, rr, rb, EllipseWidth, EllipseHeight);
                  else
                      Rectangle(oDC.hDC, rl, rt, rr, rb);
              }

              // Draw Border and take left and right borders into account during positioning
              rl = nPrintBdrLeft + nXOffset;
              rt = nPrintBdrTop + nYOffset;
              rr = nPrintBdrRight + nXOffset;
              rb = nPrintBdrBottom + nYOffset;
              if (Rounded == true)
              {
                  // A rounded outline is drawn as a single shape, so only the left edge's style,
                  // thickness and color are used. Stock object 5 (NULL_BRUSH) keeps the fill drawn
                  // earlier from being painted over.
                  if (LeftStyle > -1)
                  {
                      oDC._CreatePen(LeftStyle, LeftThickness, LeftColor);
                      oDC.SelectStockObject(5);
                      RoundRect(oDC.hDC, rl, rt, rr, rb, EllipseWidth, EllipseHeight);
                  }
              }
              else
              {
                  // The square border is traced from the top-left corner down, across the bottom,
                  // up the right side and back along the top, with a separate pen for each edge. A
                  // hidden edge is skipped with MoveToEx so that the current position still
                  // reaches the next corner.
                  MoveToEx(oDC.hDC, rl, rt, null);
                  if (LeftStyle > -1)
                  {
                      oDC._CreatePen(LeftStyle, LeftThickness, LeftColor);
                      LineTo(oDC.hDC, rl, rb);
                  }
                  else
                      MoveToEx(oDC.hDC, rl, rb, null);
                  if (BottomStyle > -1)
                  {
                      oDC._CreatePen(BottomStyle, BottomThickness, BottomColor);
                      LineTo(oDC.hDC, rr, rb);
                  }
                  else
                      MoveToEx(oDC.hDC, rr, rb, null);
                  if (RightStyle > -1)
                  {
                      oDC._CreatePen(RightStyle, RightThickness, RightColor);
                      LineTo(oDC.hDC, rr, rt);
                  }
                  else
                      MoveToEx(oDC.hDC, rr, rt, null);
                  // Because the top edge is the last one drawn, no move is needed when it is
                  // hidden.
                  if (TopStyle > -1)
                  {
                      oDC._CreatePen(TopStyle, TopThickness, TopColor);
                      LineTo(oDC.hDC, rl, rt);
                  }
              }
              SetBkMode(oDC.hDC, nOldBkMode);
              return nPrintBdrBottom;
        } 
        public virtual bool PrintEnd(rpPrinter oPrinter) { return true; }
        public virtual bool PrintInit(cPrinter oPrinter) 
        {
              // Absolute positions are converted with the printer's logical pixels per inch, X
              // values with the horizontal resolution and Y values with the vertical one.
              nPrintBdrLeft = ReportPro3_Designer.TwipConversion.TwipsAsMultipleOfDevicePixels(AbsLeft, oPrinter.LogicalPixelsPerInchX);
              nPrintBdrTop = ReportPro3_Designer.TwipConversion.TwipsAsMultipleOfDevicePixels(AbsTop, oPrinter.LogicalPixelsPerInchY);
              nPrintBdrRight = ReportPro3_Designer.TwipConversion.TwipsAsMultipleOfDevicePixels(AbsRight, oPrinter.LogicalPixelsPerInchX);
              nPrintBdrBottom = ReportPro3_Designer.TwipConversion.TwipsAsMultipleOfDevicePixels(AbsBottom, oPrinter.LogicalPixelsPerInchY);
              // The client edges start from the already converted border values. They are moved
              // inward by half of the edge thickness plus one device pixel, then passed through
              // the same conversion again.
              nPrintClientLeft = ReportPro3_Designer.TwipConversion.TwipsAsMultipleOfDevicePixels(nPrintBdrLeft + LeftThickness / 2 + oPrinter.nLogPixelPerDevPixelX, oPrinter.LogicalPixelsPerInchX);
              nPrintClientTop = ReportPro3_Designer.TwipConversion.TwipsAsMultipleOfDevicePixels(nPrintBdrTop + TopThickness / 2 + oPrinter.nLogPixelPerDevPixelY, oPrinter.LogicalPixelsPerInchY);
              nPrintClientRight = ReportPro3_Designer.TwipConversion.TwipsAsMultipleOfDevicePixels(nPrintBdrRight - RightThickness / 2 - oPrinter.nLogPixelPerDevPixelX, oPrinter.LogicalPixelsPerInchX);
              nPrintClientBottom = ReportPro3_Designer.TwipConversion.TwipsAsMultipleOfDevicePixels(nPrintBdrBottom - BottomThickness / 2 - oPrinter.nLogPixelPerDevPixelY, oPrinter.LogicalPixelsPerInchY);
              return true;
        }

        public virtual bool RequiresPainting (cBoundingBox oBB) { return false; }
        public virtual cBoundingBox Select(bool lValue,cBoundingBox oBB) { return default(cBoundingBox); }
        public virtual void SetBackground(__Usual nRGBBackColor,__Usual nBackStyle) { }
        public virtual void SetBorder(__Usual nLT,__Usual nLS,__Usual oLC,__Usual nTT,__Usual nTS,__Usual oTC,__Usual nRT,__Usual nRS,__Usual oRC,__Usual nBT,__Usual nBS,__Usual oBC,__Usual lRound,__Usual nEW,__Usual nEH) { return ; } 
        public virtual bool SetFont(cFont oFont,uint nColor) { return true; }
        public virtual void SetPosition(__Usual nLeft,__Usual nTop,__Usual nWidth,__Usual nHeight) { return ; }
        public virtual void SetShadow(__Usual nX,__Usual nY,__Usual ShadowColor,__Usual ShadowStyle) { return ; }
        public virtual void SetTextAlign(__Usual nAlignment) { return ; }
        /// <summary>
        /// Passes PrintWhenExp so that fields referenced by the print condition are tagged in
        /// aFlds.
        /// </summary>
        public virtual void TagUsedFields(__Array aFlds,uint nFlds) { ReportPro3_Rdd.Functions.TagUsedFields(aFlds, nFlds, PrintWhenExp); }
    }
}
