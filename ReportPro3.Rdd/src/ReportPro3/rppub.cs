/*
 * Supports report definitions and their on-screen editing: sort keys, report variables, a
 * tree-style owner-drawn list box, and two small dialogs. A report variable keeps its initial and
 * update expressions as text and saves and loads them as one length-prefixed record. A section
 * compiles that text into code blocks, and the report then resets and updates the value when a
 * matching trigger symbol is passed in. The list box keeps a tree of rpHLB_Item nodes in
 * aHierarchy. SetHierarchy flattens that tree into aVisible, and drawing, mouse handling and
 * lookups all read aVisible by zero-based row.
 */
#pragma warning disable 1591

namespace ReportPro3
{
	using System;
	using XSharp;
	using static XSharp.RT.Functions;
	using static XSharp.Core.Functions;
	using static Classmate_Function.Functions;
#pragma warning disable 1591
	
	/// <summary>
	/// Sort key pairing a name with a descending flag; Clone gives a shallow member copy.
	/// </summary>
	public class rpSortOrder
	{

		public string cName; 
		public bool lDescending;

		/// <summary>
		/// Optional arguments are the name and the descending flag, and missing ones default to ""
		/// and false, so new rpSortOrder("NAME") sorts ascending on NAME.
		/// </summary>
		public rpSortOrder(params __Usual [] d) 
		{ 
			cName = "";

			__Usual _arg1 = d.Length > 0 ? d[0] : __Usual._NIL; 
			__Usual _arg2 = d.Length > 1 ? d[1] : __Usual._NIL; 
			try
			{
				// Universal Clipper: Set probably undefined parameters to default value
				Default(ref _arg1,"");
				Default(ref _arg2,false);
				cName = _arg1;
				lDescending = _arg2;
			}
			finally
			{
				// Defaulted values are written back into the caller's argument array, but only
				// into slots the caller actually passed.
				if (d.Length >= 1)
					d[0] = _arg1; 
				if (d.Length >= 2)
					d[1] = _arg2; 
			}
		}

		public virtual System.Object Clone()
		{object oClone;			oClone = this.MemberwiseClone();
			return(oClone);
		}
	}
	
	/// <summary>
	/// Report variable whose value is set by an initial expression and changed by an update
	/// expression, each tied to its own trigger symbol.
	/// </summary>
	public class rpVariable
	{
		/// <summary>
		/// Builds the macro text that reads this variable back, embedding nVarID and nIniPos as the
		/// two arguments of rpVarValue.
		/// </summary>
		public virtual string MacroExpression { get {return "rpVarValue("+Int2Str((int)nVarID)+","+Int2Str((int)nIniPos)+")"; } }

		public System.UInt32 nVarID; 
		public string cName; 
		public System.UInt32 nIniPos; 
		public XSharp.__Symbol symResetAt; 
		public string cIniExp; 
		public string cUpdateExp; 
		public XSharp.__Symbol symUpdateAt; 
		/// <summary>
		/// Current value; set by InitExpressions, Reset and Update.
		/// </summary>
		public XSharp.__Usual uValue; 
		/// <summary>
		/// Compiled form of cUpdateExp; stays NIL when the expression is empty or fails to compile,
		/// and Update then leaves uValue alone.
		/// </summary>
		public XSharp.__Usual bUpdateBlk; 
		/// <summary>
		/// Value restored by Reset when there is no InitBlock.
		/// </summary>
		public XSharp.__Usual uSetValue; 
		/// <summary>
		/// Compiled form of cIniExp; NIL means Reset falls back to uSetValue.
		/// </summary>
		public XSharp.__Usual InitBlock;

		/// <summary>
		/// The only argument is the variable id. Triggers start as section reset and body-band
		/// update until ImportCfg or a caller changes them.
		/// </summary>
		public rpVariable(params __Usual [] d) 
		{ 
			cName = "";
			cIniExp = "";
			cUpdateExp = "";

			__Usual _arg1 = d.Length > 0 ? d[0] : __Usual._NIL; 
			try
			{
				// A call with no arguments assigns NIL here.
				nVarID = _arg1;
				symResetAt = ReportPro3_Rdd.Functions.VR_SECTION;
				symUpdateAt = ReportPro3_Rdd.Functions.VU_BODYBAND;
			}
			finally
			{
				if (d.Length >= 1)
					d[0] = _arg1; 
			}
		}

		public virtual System.Object Clone()
		{object oClone;			oClone = this.MemberwiseClone();
			return(oClone);
		}


		
		//////////////////////////////////////////////////////
		public virtual bool ExportCfg(ReportPro3.rpFileIO oFileIO)
		
		 {

			// The record is six fields, each ending with character 1, in the same order that
			// ImportCfg reads them back.
			string cBuffer = "";

			cBuffer = cName+(char)1;
			cBuffer = cBuffer+Symbol2String(symResetAt)+(char)1;
			// The initial position is written as a 5-wide number, and ImportCfg reads it back with
			// Val.
			cBuffer = cBuffer+Str3((__Float)nIniPos,5,0)+(char)1;
			cBuffer = cBuffer+cIniExp+(char)1;
			cBuffer = cBuffer+cUpdateExp+(char)1;
			cBuffer = cBuffer+Symbol2String(symUpdateAt)+(char)1;


			// The version tag "01" tells ImportCfg that the update symbol field is present.
			oFileIO.Write("01");
			// The payload length is written as 10 characters so the reader can take exactly that
			// many characters next; a 42-character buffer gives "42" right-aligned in 10.
			oFileIO.Write(Str3((__Float)XSharp.Core.Functions.SLen(cBuffer),10,0));
			oFileIO.Write(cBuffer);

			 return true;
		}
		
		//////////////////////////////////////////////////////
		public virtual bool ImportCfg(ReportPro3.rpFileIO oFileIO)
		
		 {

			System.Int32 nVersion = 0;
			System.UInt32 nLen = 0;
			string cBuffer = "";
			string cVar = "";

			ReportPro3_Rdd.Functions.SetReportProState(4130);

			// Reads 2 characters of version, then 10 characters of length, then exactly that many
			// payload characters, matching the layout ExportCfg writes.
			nVersion = (int) Val(oFileIO.Read(2));
			nLen = (uint) Val(oFileIO.Read(10));
			cBuffer = oFileIO.Read((int)nLen);

			// Splits the payload on character 1, and each TokenNext returns the next field in
			// export order.
			ReportPro3_Rdd.Functions.TokenInit(ref cBuffer,"\u0001",false);
			cName = ReportPro3_Rdd.Functions.TokenNext(ref cBuffer);
			symResetAt = String2Symbol(ReportPro3_Rdd.Functions.TokenNext(ref cBuffer));
			nIniPos = (uint) Val(ReportPro3_Rdd.Functions.TokenNext(ref cBuffer));
			cIniExp = ReportPro3_Rdd.Functions.TokenNext(ref cBuffer);
			cUpdateExp = ReportPro3_Rdd.Functions.TokenNext(ref cBuffer);
			// Version 0 records have no update symbol, so those variables update on the body band.
			if (nVersion > 0) 
			{
				symUpdateAt = String2Symbol(ReportPro3_Rdd.Functions.TokenNext(ref cBuffer));
			}
			else 
			{
				symUpdateAt = ReportPro3_Rdd.Functions.VU_BODYBAND;
			}

			// Any reset symbol other than report, section or page is a named trigger and is stored
			// with a leading underscore; "GROUP1" becomes "_GROUP1", while "_GROUP1" stays as is.
			if (!(symResetAt == ReportPro3_Rdd.Functions.VR_REPORT) && !(symResetAt == ReportPro3_Rdd.Functions.VR_SECTION) && !(symResetAt == ReportPro3_Rdd.Functions.VR_PAGE)) 
			{
				cVar = Symbol2String(symResetAt);
				if (!(Left(cVar,1u) == "_")) 
				{
					symResetAt = String2Symbol("_"+cVar);
				}
			}

			// The same underscore rule applies to update symbols that are not constant, page or
			// body band.
			if (!(symUpdateAt == ReportPro3_Rdd.Functions.VU_CONSTANT) && !(symUpdateAt == ReportPro3_Rdd.Functions.VU_PAGE) && !(symUpdateAt == ReportPro3_Rdd.Functions.VU_BODYBAND)) 
			{
				cVar = Symbol2String(symUpdateAt);
				if (!(Left(cVar,1u) == "_")) 
				{
					symUpdateAt = String2Symbol("_"+cVar);
				}
			}

			 return true;
		}
		
		//////////////////////////////////////////////////////
		public virtual bool InitExpressions(ReportPro3.rpBaseSection oSection, XSharp.__Array aFlds, System.UInt32 nFlds, XSharp.__Array aVars, System.UInt32 nVars)
		
		 {

			RpError oErr;

			// Each non-empty expression is compiled against the section's field and variable
			// lists. An empty expression leaves its block untouched.
			ReportPro3_Rdd.Functions.SetReportProState(4141);

			if (!(Empty(cIniExp))) 
			{
				// A NIL result means compilation failed, and the error dialog shows the failing
				// expression text after the message.
				this.InitBlock = oSection.ExpBlk(aFlds,nFlds,aVars,nVars,cIniExp);
				if (this.InitBlock==__Usual._NIL) 
				{
					oErr = new ReportPro3.RpError();
					oErr.Description = ReportPro3_Rdd.Functions.rpLangString(4038)+cIniExp;
					ReportPro3_Rdd.Functions.ShowErrorDlg(oErr,true);
				}
				else 
				{
					// The initial expression is run once right away, so uValue is valid before the
					// first Reset.
					this.uValue = ReportPro3_Rdd.Functions.ExecuteCodeBlock(this.InitBlock);
				}
			}

			if (!(Empty(cUpdateExp))) 
			{
				// The update block is only compiled here; Update runs it later when its trigger
				// arrives.
				this.bUpdateBlk = oSection.ExpBlk(aFlds,nFlds,aVars,nVars,cUpdateExp);
				if (this.bUpdateBlk==__Usual._NIL) 
				{
					oErr = new ReportPro3.RpError();
					oErr.Description = ReportPro3_Rdd.Functions.rpLangString(4037)+cUpdateExp;
					ReportPro3_Rdd.Functions.ShowErrorDlg(oErr,true);
				}
			}

			 return true;
		}
		
		//////////////////////////////////////////////////////
		public virtual bool Reset(XSharp.__Symbol symReset)
		
		 {

			// A report-level reset reinitialises every variable whatever its own trigger is; any
			// other symbol resets only variables whose symResetAt matches it.
			if (symReset == ReportPro3_Rdd.Functions.VR_REPORT || this.symResetAt == symReset) 
			{
				if (this.InitBlock==__Usual._NIL)
				{
					this.uValue = this.uSetValue;
				}
				else
				{
					this.uValue = ReportPro3_Rdd.Functions.ExecuteCodeBlock(this.InitBlock);
				}
			}


			 return (true);
		}
		
		//////////////////////////////////////////////////////
		public virtual void TagUsedFields(XSharp.__Array aFlds, System.UInt32 nFlds)
		
		 {

			// Scans both expression texts so that the fields they reference are marked in aFlds.
			ReportPro3_Rdd.Functions.TagUsedFields(aFlds,nFlds,cIniExp);
			ReportPro3_Rdd.Functions.TagUsedFields(aFlds,nFlds,cUpdateExp);
		}
		
		//////////////////////////////////////////////////////
		public virtual bool Update(XSharp.__Symbol symUpdate)
		
		 {

			// Runs the update block only on an exact trigger match; there is no report-wide
			// catch-all here, unlike Reset.
			if (this.symUpdateAt == symUpdate) 
			{
				if (!(this.bUpdateBlk == __Usual._NIL)) 
				{
					this.uValue = ReportPro3_Rdd.Functions.ExecuteCodeBlock(this.bUpdateBlk);
				}
			}


			 return (true);
		}
		
	}
	
	public partial class rpHierarchicalListBox : Classmate.cDragDropListBox
	{

		/// <summary>
		/// aHierarchy holds the root nodes. aVisible holds the nodes currently shown, in display
		/// order, so list row n is aVisible[n].
		/// </summary>
		protected XSharp.__Array aHierarchy;
		protected XSharp.__Array aVisible;
		/// <summary>
		/// Bitmap cut into a grid of glyphs; nBMPWidth and nBMPHeight are the size of one cell.
		/// </summary>
		protected Classmate.cBitmap oBitmap;
		protected System.Int32 nBMPHeight;
		protected System.Int32 nBMPWidth;
		protected System.Int32 nTextHeight;
		protected System.Int32 nLineHeight;

		

		/// <summary>
		/// CurrentItemNo is zero-based, so it is shifted by one for the one-based bounds check. No
		/// selection, or a row past the list, gives null.
		/// </summary>
		public virtual ReportPro3.rpHLB_Item CurrentObject { get 

		 {
			rpHLB_Item currentObject = default(ReportPro3.rpHLB_Item);
			currentObject = null;
			if (this.CurrentItemNo+1 > 0 && this.CurrentItemNo+1 <= ALen(aVisible)) 
			{
				currentObject = (rpHLB_Item) __Usual.ToObject(aVisible[this.CurrentItemNo]);
			}
			return currentObject;
		}  }

		public virtual XSharp.__Array Hierarchy { get 

		 {
			XSharp.__Array hierarchy = __Array.__ArrayNew(new int[] {});
			hierarchy = this.aHierarchy;
			return hierarchy;
		}  }

		//////////////////////////////////////////////////////
		public virtual unsafe void _BuildVisibleList(XSharp.__Array aItems, XSharp.__Array aList, System.Int32 nLevel, System.Int32 nDrawLevels, bool lAttributes)
		
		 {

			// Walks the tree depth-first and appends each item, then its open attributes, then its
			// open kids. nDrawLevels is a bit mask where bit k asks for a vertical connector in
			// indent column k below this row.
			System.UInt32 nLen = 0;
			System.UInt32 x = 0;
			ReportPro3.rpHLB_Item oHLB = default(ReportPro3.rpHLB_Item);
			bool lKids = false;
			bool lAttribs = false;
			System.UInt32 nKidLevels = 0;

			nLen = ALen(aItems);
			for (x=1u; x<=nLen; x++)
			{
				oHLB = (ReportPro3.rpHLB_Item) __Usual.ToObject(aItems[(int) x - 1]);
				// Level, connector mask, text width and last-item flag are layout data recomputed
				// on every rebuild, so nodes need not keep them current.
				oHLB.nLevel = nLevel;
				oHLB.nDrawLevels = (uint)nDrawLevels;
				oHLB.nWidth = (int) Classmate_Gui.Functions.CalcTextWidth((void*)this.hWnd,oHLB.cText,this.Font);
				// The last sibling's connector stops at mid-row instead of running to the bottom.
				oHLB.lLastItem = x == nLen;
				oHLB.lAttrib = lAttributes;
				AAdd(aList,oHLB);
				lKids = ALen(oHLB.aKids) > 0u && oHLB.lKidsOpen;
				lAttribs = ALen(oHLB.aAttribs) > 0u && oHLB.lAttribsOpen;
				// Worked example: a root that is last and has open kids passes 0 - 0 (the 0.5 from
				// Pow(2,-1) truncates to 0) + 1 = 1, so its level-1 kids draw column 0. A level-1
				// kid that is not last and has open kids passes 1 + 2 = 3.
				nKidLevels = (uint) nDrawLevels;
				// The last item's own column bit is cleared so that its descendants do not draw a
				// line past it.
				if (oHLB.lLastItem)
				{
					nKidLevels = nKidLevels - checked((uint) (double) Pow(2,nLevel-1));
				}
				if (lKids)
				{
					nKidLevels = nKidLevels + checked((uint) (double) Pow(2,nLevel));
				}
				if (lAttribs)
				{
					// Attributes go two levels deeper than the item and carry an extra bit for the
					// item's attribute stub. They are listed before the kids.
					this._BuildVisibleList(oHLB.aAttribs,aList,nLevel+2,(int) (nKidLevels+checked((uint) (double) Pow(2,nLevel+1))),true);
				}
				if (lKids)
				{
					this._BuildVisibleList(oHLB.aKids,aList,nLevel+1,(int) nKidLevels,false);
				}
			}

			return;
		}
		
		//////////////////////////////////////////////////////
		public virtual unsafe void _CalcTextHeight()
		
		 {

			// Measures a sample string to get the font height, and the row height becomes the
			// larger of glyph and text height.
			nTextHeight = (int) Classmate_Gui.Functions.CalcTextHeight((void*)this.hWnd,"TEST",this.Font);
			nLineHeight = (int) Max(nBMPHeight,nTextHeight);
			// Sends the new row height to the control.
			SendMessage(416,0,nLineHeight);
		}
		
		//////////////////////////////////////////////////////
		public virtual unsafe void AddObject(ReportPro3.rpHLB_Item oParent, ReportPro3.rpHLB_Item oItem, System.Int32 nPosition, bool lAttribute)
		
		 {

			// The target list is the roots when oParent is null, otherwise the parent's attributes
			// or kids as lAttribute selects.
			XSharp.__Array aArray = __Array.__ArrayNew(new int[] {});


			if (oParent == null) 
			{
				aArray = this.aHierarchy;
			}
			else  if (lAttribute) 
			{
				aArray = oParent.aAttribs;
			}
			else 
			{
				aArray = oParent.aKids;
			}

			// nPosition is zero-based and the item goes before that element. With 3 elements, 1
			// inserts as the second, while -1 or 3 and above append as the fourth.
			nPosition++;
			if (nPosition < 1 || nPosition > ALen(aArray)) 
			{
				nPosition = (int) ALen(aArray)+1;
			}	   
			// Grows by one first so that AIns, which shifts elements up and drops the last slot,
			// only drops the new empty slot.
			ASize(aArray,(uint) (ALen(aArray)+1u));
			AIns(aArray,(uint)nPosition);
			aArray[nPosition - 1] = oItem;

			oItem.nWidth = (int) Classmate_Gui.Functions.CalcTextWidth((void*)this.hWnd,oItem.cText,this.Font);

			// Paint data for the changed list is recalculated, then the whole visible list is
			// rebuilt from the roots.
			ReportPro3_Rdd.HlbPaintCalculator.RecalcPaintVars(aArray,oParent);

			this.SetHierarchy(this.aHierarchy);

			return;
		}
		
		//////////////////////////////////////////////////////
		public virtual bool DeleteObject(ReportPro3.rpHLB_Item oParent, System.Int32 nPosition, bool lAttribute)
		
		 {

			// Chooses the list exactly as AddObject does; nPosition is zero-based.
			XSharp.__Array aArray = __Array.__ArrayNew(new int[] {});

			if (oParent == null) 
			{
				aArray = this.aHierarchy;
			}
			else if (lAttribute) 
			{
				aArray = oParent.aAttribs;
			}
			else 
			{
				aArray = oParent.aKids;
			}

			// A position outside the list returns false and leaves everything unchanged.
			nPosition++;
			if (nPosition < 1 || nPosition > ALen(aArray)) 
			{
				return false;
			}
			// ADel shifts the rest down and leaves an empty slot at the end, and ASize then trims
			// it.
			ADel(aArray,(uint)nPosition);
			ASize(aArray,(uint)checked(ALen(aArray)-1u));


			ReportPro3_Rdd.HlbPaintCalculator.RecalcPaintVars(aArray,oParent);

			this.SetHierarchy(this.aHierarchy);

			return true;
		}
		
		//////////////////////////////////////////////////////
		public virtual Classmate.cPoint GetItemTextOrigin(params __Usual[] d)
		
		 {

			// The optional argument is the zero-based row.
			__Usual dNErr = __Usual._NIL;
			ReportPro3.rpHLB_Item oHLB = default(ReportPro3.rpHLB_Item);
			Classmate.cBoundingBox oBBox = default(Classmate.cBoundingBox);
			Classmate.cPoint oPt = default(Classmate.cPoint);

			dNErr = (d.Length > 0 ? ((__Usual) d[0]) : __Usual._NIL);
			try
			{
				oHLB = this.GetObject((uint)dNErr);
				oBBox = this.GetItemBoundingBox((int)dNErr);
				oPt = oBBox.Origin;
				// Uses the same horizontal offset as the text rectangle in OnOwnerDraw_DrawItem:
				// half a cell, one cell per level, one cell for the glyph, then a full cell if the
				// item has attributes or a quarter cell if not. With 16-pixel cells, a level-2
				// item without attributes gives 8+32+16+4 = 60.
				oPt.X = oPt.X+this.nBMPWidth/2+oHLB.nLevel*this.nBMPWidth+this.nBMPWidth+(ALen(oHLB.aAttribs) != 0u ? this.nBMPWidth : this.nBMPWidth/4);

			}
			finally
			{
				if (d.Length >= 1)
					d[0] = dNErr; 
			}
			return oPt;
		}
		
		//////////////////////////////////////////////////////
		public virtual ReportPro3.rpHLB_Item GetObject(System.UInt32 nEle)
		
		 {

			// Takes a zero-based row and returns null when the row is outside aVisible.
			rpHLB_Item oResult = default(ReportPro3.rpHLB_Item);

			nEle++;
			if (nEle > 0u && nEle <= ALen(this.aVisible)) 
			{
				oResult = (rpHLB_Item) __Usual.ToObject(this.aVisible[(int) nEle - 1]);
				
			}

			 return oResult;
		}
		
		//////////////////////////////////////////////////////
		public override int OnMouseButtonDoubleClick(Classmate.cMouseEvent oEvent)
		
		 {

			// A double-click on the glyph area toggles kids, and one on the attribute box toggles
			// attributes; anything else goes to the base class.
			ReportPro3.rpHLB_Item oCO = default(ReportPro3.rpHLB_Item);
			System.Int32 nX = 0;
			System.Int32 nY = 0;

			if (oEvent.IsLeftButton) 
			{
				if (this.CurrentItemNo+1 > 0 && this.CurrentItemNo+1 <= ALen(this.aVisible)) 
				{
					oCO = (rpHLB_Item) __Usual.ToObject(this.aVisible[this.CurrentItemNo]);
					// nX is the left edge of the item's glyph; for 16-pixel cells at level 1 it is
					// 8+16 = 24.
					nX = (int) (this.nBMPWidth/2+oCO.nLevel*this.nBMPWidth);
					// nY takes the low word of lParam and is compared against horizontal offsets.
					nY = (int)(uint)LoWord((uint)oEvent.lParam);
					// Kids toggle unless the item has attributes and the click falls inside the
					// attribute zone. With nX 24 and 16-pixel cells that zone is 40..56, so a
					// click at 60 toggles kids and a click at 45 does not.
					if (ALen(oCO.aKids) > 0u && (!((ALen(oCO.aAttribs) != 0u) && nY >= nX+this.nBMPWidth) || nY > nX+2*this.nBMPWidth)) 
					{
						oCO.lKidsOpen = !oCO.lKidsOpen;
						this.SetHierarchy(this.aHierarchy);
						return 0;
					}
					// A click inside the attribute zone of an item with attributes opens or closes
					// its attribute list.
					if (nY >= nX+this.nBMPWidth && nY <= nX+2*this.nBMPWidth && ALen(oCO.aAttribs) != 0u) 
					{
						oCO.lAttribsOpen = !oCO.lAttribsOpen;
						this.SetHierarchy(this.aHierarchy);
						return 0;
					}
				}
			}
			return base.OnMouseButtonDoubleClick(oEvent);
		}

		//////////////////////////////////////////////////////
		public override int OnMouseButtonDown(Classmate.cMouseEvent oEvent)
		
		 {

			ReportPro3.rpHLB_Item oCO = default(ReportPro3.rpHLB_Item);
			System.Int32 nX = 0;
			System.Int32 nY = 0;

			if (oEvent.IsLeftButton) 
			{
				// The base handler runs first so that CurrentItemNo already points at the clicked
				// row.
				base.OnMouseButtonDown(oEvent);
				if (this.CurrentItemNo+1 > 0 && this.CurrentItemNo+1 <= ALen(this.aVisible)) 
				{
					oCO = (rpHLB_Item) __Usual.ToObject(this.aVisible[this.CurrentItemNo]);
					
					nX = (int) (this.nBMPWidth/2+oCO.nLevel*this.nBMPWidth);
					
					nY = (int)(uint)LoWord((uint)oEvent.lParam);
					
					// A single click only toggles attributes; kids need the double-click handler.
					if (nY >= nX+this.nBMPWidth && nY <= nX+2*this.nBMPWidth && ALen(oCO.aAttribs) != 0u) 
					{
						oCO.lAttribsOpen = !oCO.lAttribsOpen;
						this.SetHierarchy(this.aHierarchy);
						return 0;
					}
				}
				return 0;
			}
			else  if (oEvent.IsRightButton)
			{
				// For the right button, the event's wParam and lParam are sent to the control as
				// two further messages before the base handler runs.
				SendMessage(513,(int)oEvent.wParam,oEvent.lParam);
				SendMessage(514,(int)oEvent.wParam,oEvent.lParam);
			}
			return base.OnMouseButtonDown(oEvent);
		}

		//////////////////////////////////////////////////////
		public override unsafe int OnOwnerDraw_DrawItem(Classmate.cEvent oEvent)
		
		 {

			// Collects native strings made by String2Psz so that the finally block can release
			// them on every return path.
			System.Collections.Generic.List<IntPtr> _pointersToFree = new System.Collections.Generic.List<IntPtr>();
			try
			{
				VO._winDRAWITEMSTRUCT* lpDIS = default(VO._winDRAWITEMSTRUCT*);
				VO._winRECT rcText = default(VO._winRECT);
				System.Int32 nLeft = 0;
				ReportPro3.rpHLB_Item oHLBI = default(ReportPro3.rpHLB_Item);
				bool lAttrib = false;
				System.Int32 nSaveBkColor = 0;
				System.Int32 nSaveTextColor = 0;
				System.Int32 nFill = 0;
				System.Int32 nSourceX = 0;
				System.Int32 nSourceY = 0;
				System.Int32 nLevelFlags = 0;
				System.UInt32 nLevel = 0;
				System.Int32 nTop2 = 0;
				System.Int32 nLeft2 = 0;
				System.UInt32 nFlag = 0;
				void* hSaveBrush = null;


				lpDIS = (VO._winDRAWITEMSTRUCT*) oEvent.lParam;
				// Rows past the visible list are skipped and reported as handled.
				if ((*lpDIS).itemID > ALen(this.aVisible))
				{
					return 1;
				}
				// The native itemID is the zero-based row and indexes aVisible directly.
				oHLBI = (rpHLB_Item) __Usual.ToObject(this.aVisible[(int) (*lpDIS).itemID]);
				lAttrib = ALen(oHLBI.aAttribs) != 0u;
				// nLeft is the glyph column, and the text starts after the glyph plus either a
				// full cell or a quarter cell, the same layout GetItemTextOrigin uses.
				nLeft = (*lpDIS).rcItem.left+this.nBMPWidth/2+oHLBI.nLevel*this.nBMPWidth;
				rcText.left = nLeft+this.nBMPWidth+(lAttrib ? this.nBMPWidth : this.nBMPWidth/4);
				rcText.right = rcText.left+oHLBI.nWidth+1;
				// The text is centred vertically in the row; a 20-pixel row with 14-pixel text
				// starts 3 pixels down.
				rcText.top = (*lpDIS).rcItem.top+(this.nLineHeight-this.nTextHeight)/2;
				rcText.bottom = rcText.top+this.nTextHeight+1;
				// For this action value nothing is drawn at all.
				if ((*lpDIS).itemAction == 4u)
				{
					return 1;
				}
				// The previous colours and brush are saved here and restored before returning.
				nSaveBkColor = (int) VOWin32APILibrary.Functions.SetBkColor((*lpDIS).hdc,(uint) VOWin32APILibrary.Functions.GetSysColor(5));
				nSaveTextColor = (int) VOWin32APILibrary.Functions.SetTextColor((*lpDIS).hdc,(uint) VOWin32APILibrary.Functions.GetSysColor(8));
				hSaveBrush = (void*) VOWin32APILibrary.Functions.SelectObject((*lpDIS).hdc,(void*) VOWin32APILibrary.Functions.GetStockObject(7));
				// For every action except 2, the full row is drawn: glyph, connector lines and
				// attribute box. For action 2 only the text and highlight are redrawn.
				if ((*lpDIS).itemAction != 2u)
				{
					if (this.oBitmap != null)
					{
						// The glyph grid row comes from nBMRow (1-based), and the column is 1 when
						// kids are open and 0 otherwise. With 16-pixel cells, nBMRow 3 reads from
						// y 32.
						nFill = (int) (oHLBI.nBMRow-1)*this.nBMPHeight;
						nSourceY = nFill;
						nFill = (oHLBI.lKidsOpen==true ? 1 : 0)*this.nBMPWidth;
						nSourceX = nFill;
						nTop2 = (int)((*lpDIS).rcItem.top+(nLineHeight-nBMPHeight)/2);
						this.oBitmap.Draw((*lpDIS).hdc,nLeft,nTop2,(int) this.nBMPWidth,(int) this.nBMPHeight,nSourceX,nSourceY);
					}
					// For each ancestor column k up to nLevel-2 whose bit is set in nDrawLevels, a
					// full-height line is drawn at x = (k+1) cells.
					nLevelFlags = (int) oHLBI.nDrawLevels;
					nFill = (int) checked(this.nBMPWidth);
					for (nLevel=0u; nLevel<=oHLBI.nLevel-2; nLevel++)
					{
						nFlag = (uint) (int) Pow(2,nLevel);
						if ((long)((nLevelFlags & nFlag)) != 0u)
						{
							VOWin32APILibrary.Functions.MoveToEx((*lpDIS).hdc,nFill,(*lpDIS).rcItem.top,null);
							VOWin32APILibrary.Functions.LineTo((*lpDIS).hdc,nFill,(*lpDIS).rcItem.bottom);
						}
						nFill = (int) checked(nFill+this.nBMPWidth);
					}
					// The elbow drops half a cell left of the glyph, from the top to mid-row for
					// the last item or to the bottom otherwise, then turns right to the glyph.
					if (oHLBI.nLevel > 0)
					{
						nLeft2 = (int) checked(nLeft-this.nBMPWidth/2);
						if (oHLBI.lLastItem)
						{
							nTop2 = (int) checked((*lpDIS).rcItem.top+this.nLineHeight/2);
						}
						else
						{
							nTop2 = (int) checked((*lpDIS).rcItem.bottom);
						}
						VOWin32APILibrary.Functions.MoveToEx((*lpDIS).hdc,nLeft2,(*lpDIS).rcItem.top,null);
						VOWin32APILibrary.Functions.LineTo((*lpDIS).hdc,nLeft2,nTop2);
						nTop2 = (int) checked((*lpDIS).rcItem.top+this.nLineHeight/2);
						VOWin32APILibrary.Functions.MoveToEx((*lpDIS).hdc,nLeft2,nTop2,null);
						VOWin32APILibrary.Functions.LineTo((*lpDIS).hdc,nLeft,nTop2);
					}
					// Items with attributes get a short stub to the right of the glyph that ends
					// in a 9-pixel box. The line continues down while attributes are open.
					if (lAttrib)
					{
						nLeft2 = (int) checked(nLeft+this.nBMPWidth);
						nTop2 = (int) checked((*lpDIS).rcItem.top+this.nLineHeight/2);
						VOWin32APILibrary.Functions.MoveToEx((*lpDIS).hdc,nLeft2,nTop2,null);
						nLeft2 = (int) checked(nLeft2+this.nBMPWidth/2);
						VOWin32APILibrary.Functions.LineTo((*lpDIS).hdc,nLeft2,nTop2);
						if (oHLBI.lAttribsOpen)
						{
							VOWin32APILibrary.Functions.LineTo((*lpDIS).hdc,nLeft2,(*lpDIS).rcItem.bottom);
						}
						// The box shows a minus sign, and the vertical stroke added below makes it
						// a plus when attributes are closed.
						VOWin32APILibrary.Functions.Rectangle((*lpDIS).hdc,(int) checked(nLeft2-4),(int) checked(nTop2-4),(int) checked(nLeft2+5),(int) checked(nTop2+5));
						VOWin32APILibrary.Functions.MoveToEx((*lpDIS).hdc,(int) checked(nLeft2-2),nTop2,null);
						VOWin32APILibrary.Functions.LineTo((*lpDIS).hdc,(int) checked(nLeft2+3),nTop2);
						if (!oHLBI.lAttribsOpen)
						{
							VOWin32APILibrary.Functions.MoveToEx((*lpDIS).hdc,nLeft2,(int) checked(nTop2-2),null);
							VOWin32APILibrary.Functions.LineTo((*lpDIS).hdc,nLeft2,(int) checked(nTop2+3));
						}
					}
				}
				// Bit 1 of itemState switches to highlight colours before the text is drawn.
				if (((*lpDIS).itemState & 1u) != 0u)
				{
					VOWin32APILibrary.Functions.SetBkColor((*lpDIS).hdc,VOWin32APILibrary.Functions.GetSysColor(13));
					VOWin32APILibrary.Functions.SetTextColor((*lpDIS).hdc,VOWin32APILibrary.Functions.GetSysColor(14));
				}
				VOWin32APILibrary.Functions.ExtTextOut((*lpDIS).hdc,rcText.left,rcText.top,6u,&rcText,new XSharp.__Psz(XSharp.Internal.CompilerServices.String2Psz(oHLBI.cText, _pointersToFree)),(uint) oHLBI.cText.Length,null);
				// Bit 16 of itemState draws the focus frame, except during action 2.
				if (((*lpDIS).itemState & 16u) > 0u && (*lpDIS).itemAction != 2u)
				{
					VOWin32APILibrary.Functions.DrawFocusRect((*lpDIS).hdc,&rcText);
				}
				VOWin32APILibrary.Functions.SetBkColor((*lpDIS).hdc,(uint) nSaveBkColor);
				VOWin32APILibrary.Functions.SetTextColor((*lpDIS).hdc,(uint) nSaveTextColor);
				VOWin32APILibrary.Functions.SelectObject((*lpDIS).hdc, hSaveBrush);
				return 1;
			}
			finally
			{
				XSharp.Internal.CompilerServices.String2PszRelease(_pointersToFree);
			}
		}
		
		//////////////////////////////////////////////////////
		public virtual void SetBitmap(Classmate.cBitmap oBitmap, System.Int32 nRows, System.Int32 nColumns)
		
		 {

			// nRows and nColumns split the bitmap into equal cells; a 32x64 bitmap with 4 rows and
			// 2 columns gives 16x16 glyphs.
			Classmate.cDimension oDim = default(Classmate.cDimension);

			// Without a bitmap the cell size is 0, so all indent and glyph offsets collapse and
			// rows are only as tall as the text.
			if ((this.oBitmap = oBitmap) == null) 
			{
				nBMPHeight = 0;
				nBMPWidth = 0;
				this.nLineHeight = this.nTextHeight;
			}
			else 
			{
				oDim = oBitmap.Size;
				// When a bitmap is set, the row height gets 2 pixels of padding; the later
				// _CalcTextHeight call in SetHierarchy sets it without that padding.
				nBMPHeight = (int) oDim.Height/nRows;
				nBMPWidth = (int) oDim.Width/nColumns;
				this.nLineHeight = (int) Max(nBMPHeight,this.nTextHeight)+2;
			}
			this.SendMessage(416,0,this.nLineHeight);
		}
		
		//////////////////////////////////////////////////////
		public virtual void SetHierarchy(XSharp.__Array aHierarchy)
		
		 {

			// Rebuilds aVisible from the roots, then refills the control with one placeholder
			// entry per visible row; the drawing code reads the real items from aVisible.
			XSharp.__Array aRefresh = __Array.__ArrayNew(new int[] {});

			this.aHierarchy = aHierarchy;
			// aVisible is emptied first because _BuildVisibleList only appends.
			ASize(this.aVisible,0u);
			this._BuildVisibleList(aHierarchy,this.aVisible,0,0,false);
			this._CalcTextHeight();
			// The refill array only sets the row count; every entry is the same placeholder
			// string.
			ASize(aRefresh,ALen(this.aVisible));
			AFill(aRefresh,"1",__Usual._NIL,__Usual._NIL);
			this.SuspendRedraw(true);
			// The top row and selection are saved and restored around FillUsing so that expanding
			// or collapsing does not scroll or move the selection. Redraw stays suspended in
			// between.
			System.UInt32 nTPos = (uint) this.TopItemNo;
			System.UInt32 nCurrent = (uint) this.CurrentItemNo;
			this.FillUsing(aRefresh);
			this.TopItemNo = (int) nTPos;
			this.CurrentItemNo = (int) nCurrent;
			this.SuspendRedraw(false);
			this.Repaint();
			this.UpdateWindow();
		}
		
	}
	
	/// <summary>
	/// One tree node: text, glyph row, kid and attribute lists with open flags, plus layout fields
	/// that _BuildVisibleList rewrites.
	/// </summary>
	public class rpHLB_Item
	{

		public string cText; 
		public System.Int32 nBMRow; 
		public XSharp.__Array aKids; 
		public bool lKidsOpen; 
		public XSharp.__Array aAttribs; 
		public bool lAttribsOpen; 
		public System.Int32 nLevel; 
		public System.UInt32 nDrawLevels; 
		public System.Int32 nWidth; 
		public bool lLastItem; 
		public bool lAttrib;

		/// <summary>
		/// Arguments in order are text, bitmap row, kids-open and attributes-open; the kid and
		/// attribute lists always start empty.
		/// </summary>
		public rpHLB_Item(params __Usual [] d) 
		{ 
			cText = "";
			aKids = __Array.__ArrayNew(new int[] {});
			aAttribs = __Array.__ArrayNew(new int[] {});

			__Usual _arg1 = d.Length > 0 ? d[0] : __Usual._NIL; 
			__Usual _arg2 = d.Length > 1 ? d[1] : __Usual._NIL; 
			__Usual _arg3 = d.Length > 2 ? d[2] : __Usual._NIL; 
			__Usual _arg4 = d.Length > 3 ? d[3] : __Usual._NIL; 
			cText = _arg1;
			nBMRow = _arg2;
			lKidsOpen = _arg3;
			lAttribsOpen = _arg4;
		}
	}
	
	public partial class rpBaseSectionCFGDlg : ReportPro3.rpDialog
	{

		//////////////////////////////////////////////////////
		public virtual bool AddChild(ReportPro3.rpBaseDataSourceItem oParent, ReportPro3.rpBaseDataSourceItem oChild, System.Int32 nPosition, bool lAttribute)
		
		 {

			return false;
		}
		
		//////////////////////////////////////////////////////
		public virtual bool DeleteChild(ReportPro3.rpBaseDataSourceItem oParent, System.Int32 nPosition, bool lAttribute)
		
		 {

			return false;
		}
		
		//////////////////////////////////////////////////////
		public virtual void Refresh()
		
		 {
		}
		
	}
	
	public partial class rpDatePicker : ReportPro3.rpDialog
	{

		protected Classmate.cMonthCalendar oDCCalendar; 
		protected Classmate.cPushButton oCCOKBtn; 
		protected Classmate.cPushButton oCCCancelBtn;
		

		/// <summary>
		/// Reads the date currently selected in the calendar control.
		/// </summary>
		public virtual XSharp.__Date SelectedDate { get 

		{
		return oDCCalendar.SelectedDate;
	   }
		
	}

		//////////////////////////////////////////////////////
		public virtual bool InitParams(XSharp.__Date dDate)
		
		 {

			this.Caption = "";
			this.oCCOKBtn.Caption = ReportPro3_Rdd.Functions.rpLangString(4005);
			this.oCCCancelBtn.Caption = ReportPro3_Rdd.Functions.rpLangString(4002);
			// A null date leaves the calendar's own default selection in place.
			if (dDate != XSharp.__Date.NullDate())
			{
				this.oDCCalendar.SelectedDate = (XSharp.__Date) dDate;
			}
			this.Show(1);
			// True only when the dialog ended with result 1.
			return this.Result==1;
		}
		
	}
	
	public partial class rpDBDriverDlg : ReportPro3.rpDialog
	{

		protected Classmate.cListBox oDCRddListBox; 
		protected Classmate.cPushButton oCCOkBtn; 
		protected Classmate.cPushButton oCCCancelBtn;
		

		public virtual string ClassName { get 

		{
			XSharp.__Array aCurr = __Array.__ArrayNew(new int[] {});

			// Each list entry's value is a whole data-source row: display name, driver, then class
			// name. This property returns the third element, or "rpRDDTable" when the row is
			// shorter.
			aCurr = (XSharp.__Array) oDCRddListBox.CurrentItemValue;
			if (ALen(aCurr) > 2u)
			{
				return (string) aCurr[2];
			}
			else 
			{
				return "rpRDDTable";
			}

		}  }

		public virtual string Driver { get 

		{
			XSharp.__Array aCurr = __Array.__ArrayNew(new int[] {});

			aCurr = (XSharp.__Array) oDCRddListBox.CurrentItemValue;
			// Returns the second element of the current row, or "DBFCDX" when the row has only a
			// name.
			if (ALen(aCurr) > 1u)
			{
				return (string) aCurr[1];
			}
			else 
			{
				return "DBFCDX";
			}

		}  }

		/// <summary>
		/// Holds the selected driver for the AScan predicate; rows whose second element is NIL
		/// never match.
		/// </summary>
		private sealed class DriverMatcher
		{

			public System.String cSelDriver;
			public DriverMatcher()
			{}
			internal XSharp.__Usual MatchesSelectedDriver(XSharp.__Usual x)
			{
				bool temp;
				temp=!IsNil(((XSharp.IIndexer) x)[1]);
				return temp && ((XSharp.IIndexer) x)[1]==cSelDriver;
			}
		}
		//////////////////////////////////////////////////////
		public virtual bool InitParams(string cSelDriver, XSharp.__Array aDS)
		
		 {
			var oMatcher=new DriverMatcher();
			oMatcher.cSelDriver = cSelDriver;
			this.Caption = ReportPro3_Rdd.Functions.rpLangString(4100);
			this.oCCOkBtn.Caption = ReportPro3_Rdd.Functions.rpLangString(4005);
			this.oCCCancelBtn.Caption = ReportPro3_Rdd.Functions.rpLangString(4002);
			System.UInt32 nLen = 0;
			System.UInt32 x = 0;
			System.UInt32 nElem = 0;

			if (aDS == null) 
			{
				// A null list falls back to the shared data source list.
				aDS = ReportPro3_Rdd.Functions.aDataSourceList;
			}
			nLen = ALen(aDS);
			for (x=1u; x<=nLen; x++)
			{
				// The list shows the first column of each row and keeps the whole row as the item
				// value, which ClassName and Driver read back.
				this.oDCRddListBox.AddItem((string) aDS[(int) x - 1, 0],aDS[(int) x - 1]);
			}
			if (Empty(oMatcher.cSelDriver))
			{
				this.oDCRddListBox.CurrentItemNo = 0;
			}
			else 
			{
				// AScan returns a one-based index, and 0 means no row has that driver, so the
				// first entry is selected instead.
				nElem = AScan(aDS,new CodeBlock2(new UnaryFunction<XSharp.__Usual, XSharp.__Usual>(oMatcher.MatchesSelectedDriver), "{|x| !IsNil(x[2]) .AND. x[2]==cSelDriver}"));
				if (nElem != 0u) 
				{
					this.oDCRddListBox.CurrentItem = (string) aDS[(int) nElem - 1, 0];
				}
				else 
				{
					this.oDCRddListBox.CurrentItemNo = 0;
				}
			}
			this.Show(1);
			return this.Result==1;
		}
		
		//////////////////////////////////////////////////////
		public override int OnControlClick(Classmate.cControlClickEvent oEvent)
		
		 {

			// A left double-click ends the dialog with result 1, so InitParams returns true; the
			// base handler still runs afterwards.
			if (oEvent.IsDoubleClick && oEvent.IsLeftButton) 
			{
				this.EndDialog(1);
			}
			return base.OnControlClick(oEvent);
		}
		
	}
}

#pragma warning restore 1591
