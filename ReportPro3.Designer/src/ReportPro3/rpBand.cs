/*
 * Holds one report band: its layout settings, the draw objects placed in it and the eject and
 * print conditions that control it while printing. ImportCfg reads the band's properties and
 * objects from a report file. InitExpressions then compiles the condition strings into code blocks
 * and checks that they yield logical values. PrintInit resets the per-run state before printing,
 * and OK2Print consults the print condition. Most operations loop over aObjList and pass the call
 * to each rpRectangle, so the band acts as a container that fans calls out to its objects, while
 * many virtual members here just return fixed defaults.
 */
using System;
using XSharp;
using XSharp.RT;
using Classmate;
using static XSharp.RT.Functions;
using static ReportPro3_Rdd.Functions;
using static ReportPro3_Designer.Functions;

namespace ReportPro3 {
    public class rpBand {
        public rpSection oSection;
        public String cCaption;
        public int nBandType;
        public int nBandHeight;                     // Designer time, nBandHeight is in Device unit
        public int nBandPadding;                    // Extra whitespace to add after band
        /// <summary>
        /// Draw objects in the band; every loop here unwraps each one as an rpRectangle. ImportCfg
        /// appends to it, and the position, print and field-tagging methods walk it in order.
        /// </summary>
        public __Array aObjList;
        public cWindow oControl;
        public int nDevicePosition;
        public int nDeviceHeight;
        public bool lFixedSize;
        public bool lForceEject;
        /// <summary>
        /// Source text of the eject condition. InitExpressions compiles it into bEjectWhenBlk, and
        /// an empty string leaves that block NIL.
        /// </summary>
        protected string cEjectWhen;
        public __Usual bEjectWhenBlk;
        /// <summary>
        /// Source text of the print condition, compiled into bPrintWhenBlk by InitExpressions.
        /// OK2Print treats a NIL block as always printable.
        /// </summary>
        protected string cPrintWhen;
        public __Usual bPrintWhenBlk;
        public bool lSkipIfEmpty;
        public bool lPrintEveryPage;
        /// <summary>
        /// lBackedUp, lPrintPending, nPrintedOnRec and lRePrint are all reset by PrintInit, so they
        /// only carry meaning within a single print run.
        /// </summary>
        public bool lBackedUp;
        public bool lPrintPending;
        public int nPrintedOnRec;
        public bool lRePrint;
        /// <summary>
        /// Spare vertical space below the lowest object, computed by PrintInit.
        /// </summary>
        public int nWhiteSpace;
        public virtual String AbstractName {  get { return "";  }  }
        public virtual bool IsGroupHeaderType {  get {return false;  }   }
        /// <summary>
        /// Takes the largest AbsBottom over aObjList. An empty band gives 0, and because the
        /// running value starts at 0 the result is never negative.
        /// </summary>
        public virtual int MaxObjectPositionY {
            get {
                int nHighRange = 0;
                for (uint nObj = 1; nObj <= ALen(aObjList); nObj++) {
                    rpRectangle oDrawObj = (rpRectangle)__Usual.ToObject(aObjList[(int)nObj - 1]);
                    nHighRange = (int)Max(nHighRange, oDrawObj.AbsBottom);
                }
                return nHighRange;
            }
        }

        
        public virtual __Array SelectedObjectList {
            get {
                return null;
            }
        }

        #region Constructor
        /// <summary>
        /// Arguments are positional (section, band type, caption, height), and any argument not
        /// passed arrives as NIL. Every field then gets a fixed start value, with an empty object
        /// list and no control window.
        /// </summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oSection", "nBandType", "cCaption", "nHeight" })]
        public rpBand(params __Usual[] _params) {
            this.cCaption = this.cCaption ?? "";
            this.cEjectWhen = this.cEjectWhen ?? "";
            this.cPrintWhen = this.cPrintWhen ?? "";
            __Usual uSection = (_params.Length >= 1 ? _params[0] : __Usual._NIL), uBandType = (_params.Length >= 2 ? _params[1] : __Usual._NIL), uCaption = (_params.Length >= 3 ? _params[2] : __Usual._NIL), uHeight = (_params.Length >= 4 ? _params[3] : __Usual._NIL);
            this.oSection = (rpSection)__Usual.ToObject(uSection);
            this.cCaption = (string)uCaption;
            this.nBandType = (int)uBandType;
            this.nBandHeight = (int)uHeight;
            this.aObjList = new __Array(new __Usual[0]);
            this.oControl = null;
            this.nDevicePosition = 0;
            this.nDeviceHeight = 0;
            this.lFixedSize = false;
            this.lForceEject = false;
            this.cEjectWhen = "";
            this.bEjectWhenBlk = __Usual._NIL;
            this.cPrintWhen = "";
            this.bPrintWhenBlk = __Usual._NIL;
            this.lSkipIfEmpty = false;
            this.lPrintEveryPage = false;
            this.lBackedUp = false;
            this.lPrintPending = false;
            this.nPrintedOnRec = 0;
            this.lRePrint = false;
            this.nWhiteSpace = 0;
        }
        #endregion Constructor
        #region Instance methods
        /// <summary>
        /// The base version stores nothing and just reports true.
        /// </summary>
        public virtual bool AddDrawObject(rpRectangle oObj) {
            return true;
        }

        /// <summary>
        /// Moves all four edges of every object by the same deltas, so each object keeps its width
        /// and height. ImportCfg calls this with a negative Y delta to pull objects up by the
        /// height offset.
        /// </summary>
        public virtual bool AdjustObjectPos(int nDeltaX, int nDeltaY) {
            for (uint nObj = 1; nObj <= ALen(aObjList); nObj++) {
                rpRectangle oDrawObj = (rpRectangle)__Usual.ToObject(aObjList[(int)nObj - 1]);
                oDrawObj.Left += nDeltaX;
                oDrawObj.Right += nDeltaX;
                oDrawObj.Top += nDeltaY;
                oDrawObj.Bottom += nDeltaY;
            }
            return true;
        }

        public virtual cBoundingBox DeleteSelectedObjects(int nAction, __Array aSelected) {
            return null;
        }

        /// <summary>
        /// Destroys each object, then closes the control window and clears the reference, so a
        /// second call skips the window.
        /// </summary>
        public virtual bool Destroy() {
            for (uint nObj = 1; nObj <= ALen(aObjList); nObj++) {
                rpRectangle oDrawObj = (rpRectangle)__Usual.ToObject(aObjList[(int)nObj - 1]);
                oDrawObj.Destroy();
            }
            if ((Object)oControl != null) {
                oControl.EndWindow();
                oControl = null;
            }
            return true;
        }

        public virtual void DisplayMenu(cPopupMenu oMenu) { }
        public virtual bool ExportCfg(rpFileIO oFileIO) {
            return true;
        }

        public virtual bool HitTestObject(cPoint oPoint, ref Object oObj) {
            return false;
        }

        /// <summary>
        /// Reads the band from the file stream in a fixed order. First comes a 2-character value
        /// that decides which optional properties are present, then a 5-character length and a
        /// property string of that length split on Chr(1). Last come a 5-character object count and
        /// each object's data. TokenNext consumes tokens in sequence, so the order of the reads
        /// below must match the file layout exactly; moving one shifts every later property.
        /// </summary>
        public virtual bool ImportCfg(rpFileIO oFileIO, rpSection oSection, __Float nXScale, 
        __Float nYScale, string cDfltPath, string cRptPath, string cDataDict) {
            int nCharsRead, nHeightOffset;
            uint nPropertyCount, nObj, nObjectType;
            string cPropertyList = "";

            SetReportProState(4117);
            nCharsRead = (int)Val(oFileIO.Read(2));
            nPropertyCount = (uint)Val(oFileIO.Read(5));
            cPropertyList = oFileIO.Read((int)nPropertyCount);
            TokenInit(ref cPropertyList, XSharp.Core.Functions.Chr(1), false);
            nBandType = (int)Val(TokenNext(ref cPropertyList));
            rpRectangle oDrawObj;
            Error oErr;

            // Values above 3 store the height directly. Lower values store a height that is scaled
            // by nYScale and rounded, skip one token, and carry an offset that is later subtracted
            // from every object's Y. Example: a stored 2 takes the scaled height, then reads
            // force-eject, the eject condition, skip-if-empty and the print condition (above 0)
            // and print-every-page (above 2), and sets padding to 0 (not above 4).
            if (nCharsRead > 3) {
                nBandHeight = MapObjPixelX2DevicePixel((int)Val(TokenNext(ref cPropertyList)));
                nHeightOffset = 0;
            }
            else {
                nBandHeight = MapObjPixelX2DevicePixel((int)Integer(Round((__Float)Val(TokenNext(ref cPropertyList)) * nYScale, 0)));
                TokenNext(ref cPropertyList);
                nHeightOffset = DeviceY2TWIPS((int)Val(TokenNext(ref cPropertyList)));
            }

            lFixedSize = (TokenNext(ref cPropertyList) == "Y");
            cCaption = TokenNext(ref cPropertyList);

            if (nCharsRead > 0) {
                lForceEject = (TokenNext(ref cPropertyList) == "Y");
                cEjectWhen = TokenNext(ref cPropertyList);

                lSkipIfEmpty = (TokenNext(ref cPropertyList) == "Y");
                cPrintWhen = TokenNext(ref cPropertyList);
            }

            if (nCharsRead > 2) {
                lPrintEveryPage = (TokenNext(ref cPropertyList) == "Y");
            }

            if (nCharsRead > 4) {
                nBandPadding = (int)Val(TokenNext(ref cPropertyList));
            }
            else {
                nBandPadding = 0;
            }

            // Bands of these fixed types take their caption from the language strings, replacing
            // whatever caption the file held.
            if (nBandType == -1) {
                cCaption = rpLangString(4716);
            }
            else if (nBandType == 500) {
                cCaption = rpLangString(4714);
            }
            else if (nBandType == 1001) {
                cCaption = rpLangString(4715);
            }
            else if (nBandType == 1002) {
                cCaption = rpLangString(4502);
            }
            else if (nBandType == -100) {
                cCaption = rpLangString(4501);
            }

            nObjectType = (uint)Val(oFileIO.Read(5));

            // Each object's leading 5-character value is passed to CreateRpDrawObject. A null
            // result aborts the import with an RpError, and an object whose own ImportCfg returns
            // false is dropped rather than added.
            for (nObj = 1; nObj <= nObjectType; nObj++) {
                nPropertyCount = (uint)Val(oFileIO.Read(5));
                oDrawObj = (rpRectangle)CreateRpDrawObject((int)nPropertyCount, this, __Usual._NIL, __Usual._NIL, 
                    this.oSection.oDataSource);
                if (oDrawObj == null) {
                    oErr = new RpError();
                    oErr.Description = rpLangString(4061);
                    throw oErr;
                }

                // need a return value here so that if the object was not imported, it is not stored
                if (oDrawObj.ImportCfg(oFileIO, oSection, nXScale, nYScale, cDfltPath, cRptPath, cDataDict, 
                0)) {
                    AAdd(aObjList, oDrawObj);
                }

                SetReportProState(4117);
            }

            // This runs only after all objects are loaded, so every imported object moves up by
            // the same offset.
            if (nHeightOffset > 0) {
                AdjustObjectPos(0, -nHeightOffset);
            }
            return true;
        }

        /// <summary>
        /// Compiles each non-empty condition string through the section's ExpBlk and runs the block
        /// once to check that it returns a logical. If compilation yields NIL or the result is not
        /// logical, the block is cleared and an error dialog names the expression, so that
        /// condition is ignored from then on. Every object then compiles its own expressions with
        /// the same field and variable tables.
        /// </summary>
        public virtual bool InitExpressions(rpSection oSection, __Array aFlds, uint nFlds, __Array aVars, 
        uint nVars) {
            SetReportProState(4131);
            Error oErr;
            {
                __Usual bEval;
                if (!(Empty(cEjectWhen))) {
                    bEjectWhenBlk = bEval = oSection.ExpBlk(aFlds, nFlds, aVars, nVars, cEjectWhen);
                    if ((bEval == __Usual._NIL) || (UsualType(ExecuteCodeBlock(bEjectWhenBlk)) != (uint)__UsualType.Logic)) {
                        bEjectWhenBlk = __Usual._NIL;
                        oErr = new RpError();
                        oErr.Description = rpLangString(4024) + 
                        cEjectWhen;
                        ReportPro3_Rdd.Functions.ShowErrorDlg(oErr, true);
                    }
                }
                if (!(Empty(cPrintWhen))) {
                    bPrintWhenBlk = bEval = oSection.ExpBlk(aFlds, nFlds, aVars, nVars, cPrintWhen);
                    if ((bEval == __Usual._NIL) || (UsualType(ExecuteCodeBlock(bPrintWhenBlk)) != (uint)__UsualType.Logic)) {
                        bPrintWhenBlk = __Usual._NIL;
                        oErr = new RpError();
                        oErr.Description = rpLangString(4028) + 
                        cPrintWhen;
                        ReportPro3_Rdd.Functions.ShowErrorDlg(oErr, true);
                    }
                }

                for (uint i = 1; i <= ALen(aObjList); i++) {
                    rpRectangle oObj = (rpRectangle)__Usual.ToObject(aObjList[(int)i - 1]);
                    oObj.InitExpressions(oSection, aFlds, nFlds, aVars, nVars, 0);
                }
            }
            return true;
        }
        // Menu Actions
        public virtual __Usual Menu_FixedSize() { return __Usual._NIL; }
        public virtual __Usual Menu_ForceEjectWhen() { return __Usual._NIL; }
        public virtual __Usual Menu_ForcePageEject() { return __Usual._NIL; }
        public virtual __Usual Menu_PrintOnEveryPage() { return __Usual._NIL; }
        public virtual __Usual Menu_PrintWhen() { return __Usual._NIL; }
        public virtual __Usual Menu_SelectAll() { return __Usual._NIL; }
        public virtual __Usual Menu_SetPadding() { return __Usual._NIL; }
        public virtual __Usual Menu_SetSize() { return __Usual._NIL; }
        public virtual __Usual Menu_SkipBandifEmpty() { return __Usual._NIL; }
        /// <summary>
        /// A band with no print-condition block always prints. Otherwise the block runs and its
        /// result is cast to bool, which InitExpressions has already checked is a logical.
        /// </summary>
        public virtual bool OK2Print() {
            return ((bPrintWhenBlk == __Usual._NIL) || (bool)ExecuteCodeBlock(bPrintWhenBlk));
        }
        
        public virtual bool PrintEnd(rpPrinter oPrinter) {
            for (uint nObj = 1; nObj <= ALen(aObjList); nObj++) {
                rpRectangle oDrawObj;
                oDrawObj = (rpRectangle)__Usual.ToObject(aObjList[(int)nObj - 1]);
                oDrawObj.PrintEnd(oPrinter);
            }
            return true;
        }

        /// <summary>
        /// Resets the print-run state and measures spare space before any object prints. Example: a
        /// band 300 units high whose lowest object bottom is 250 gets nWhiteSpace 50; if the
        /// objects reach 320, Max clamps the value to 0. Each object then runs its own PrintInit.
        /// </summary>
        public virtual bool PrintInit(cPrinter oPrinter) {
            this.nPrintedOnRec = 0;
            lPrintPending = false;
            lBackedUp = false;
            lRePrint = false;
            this.nWhiteSpace = (int)Max(0, this.nBandHeight - this.MaxObjectPositionY);
            for (uint nObj = 1; nObj <= ALen(aObjList); nObj++) {
                rpRectangle oDrawObj = (rpRectangle)__Usual.ToObject(aObjList[(int)nObj - 1]);
                oDrawObj.PrintInit(oPrinter);
            }
            return true;
        }

        public virtual cBoundingBox SelectAll(__Array aSelected) {
            return null;
        }

        public virtual cBoundingBox SelectObjectsFromObjectArea(cBoundingBox oArea, __Array aObjs) {
            return null;
        }

        public virtual cBoundingBox Send2Back() {
            return null;
        }

        public virtual cBoundingBox Send2Front() {
            return null;
        }

        /// <summary>
        /// Marks the fields used by the eject and print condition strings, then lets each object
        /// mark its own.
        /// </summary>
        public virtual void TagUsedFields(__Array aFlds, uint nFlds) {
            ReportPro3_Rdd.Functions.TagUsedFields(aFlds, nFlds, this.cEjectWhen);
            ReportPro3_Rdd.Functions.TagUsedFields(aFlds, nFlds, this.cPrintWhen);
            for (uint nObj = 1; nObj <= ALen(aObjList); nObj++) {
                rpRectangle oObj = (rpRectangle)__Usual.ToObject(aObjList[(int)nObj - 1]);
                oObj.TagUsedFields(aFlds, nFlds);
            }
        }

        public virtual bool TransferDrawObject(rpRectangle oObj, rpBand oDestinationBand) {
            return false;
        }
        #endregion Instance methods
    }
}
