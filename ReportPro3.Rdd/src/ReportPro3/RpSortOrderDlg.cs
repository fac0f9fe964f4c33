/*
 * Dialog for editing a data source's sort order. InitParams fills a field list, which a table
 * combo can filter, and an order list of rpSortOrder items, then shows the dialog and reports
 * whether Result came back as 1. Fields move into the order list by the Add button, by
 * double-click or by drag, and EnableControls keeps Add disabled for a field already listed. The
 * direction combo mirrors the selected order, and changing it rewrites that order's entry. OnClose
 * copies the order list into aOrders, which Order then exposes; Unique reads the checkbox.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using XSharp;

using Classmate;
using static ReportPro3_Rdd.Functions;

namespace ReportPro3
{
    public partial class rpSortOrderDlg : rpDialog
    {

        protected Classmate.cTextControl oDCFieldText;

        protected Classmate.cDragDropListBox oDCFieldListBox;

        protected Classmate.cSpeedButton oCCAddBtn;

        protected Classmate.cSpeedButton oCCRemoveBtn;

        protected Classmate.cTextControl oDCOrderText;

        protected Classmate.cDragDropListBox oDCOrderListBox;

        /// <summary>
        /// The first entry carries a NIL value, which LoadFieldList reads as "all tables"; each
        /// other entry carries the upper-trimmed table name.
        /// </summary>
        protected Classmate.cComboBox oDCTableList;

        /// <summary>
        /// Index 1 means descending and index 0 ascending; AddField, OnListBoxSelect and RemoveBtn
        /// all rely on this mapping.
        /// </summary>
        protected Classmate.cComboBox oDCDirectionList;

        protected Classmate.cCheckBox oDCUnique;

        protected Classmate.cPushButton oCCOkBtn;

        protected Classmate.cPushButton oCCCancelBtn;

        /// <summary>
        /// Holds the data source's fields as passed to InitParams; LoadFieldList sorts a clone, so
        /// this array keeps its original order.
        /// </summary>
        protected __Array aFlds ;

        /// <summary>
        /// Filled only by OnClose, which appends every order list value in display order.
        /// </summary>
        protected __Array aOrders ;

	    public virtual __Array Order
	    {
            get {
			    return aOrders ;
            }
        }

	    /// <summary>
	    /// Reads the checkbox live, so it reflects the state at the moment it is read.
	    /// </summary>
	    public virtual bool Unique
	    {
            get {
			    return oDCUnique.Checked ;
            }
        }

        /// <summary>
        /// Adds the selected field, then moves the selection to the next field unless the last one
        /// was added, so repeated clicks add consecutive fields.
        /// </summary>
        public virtual void AddBtn()
        {
            int nPos ;
            if ( ( nPos = oDCFieldListBox.CurrentItemNo ) >= 0 )
            {
                AddField( (rpRDDField) __Usual.ToObject(oDCFieldListBox.CurrentItemValue));
                if ( nPos < oDCFieldListBox.ItemCount - 1 )
                {
                    oDCFieldListBox.CurrentItemNo = nPos + 1 ;
                }
                EnableControls();
            }
            return ;
        }

        /// <summary>
        /// Builds an rpSortOrder from the field's cAbsName and the current direction, shows it as
        /// "&lt;direction label&gt; &lt;name&gt;", and selects the new entry at the end of the
        /// list.
        /// </summary>
        public virtual void AddField(rpRDDField oFld)
        {
            rpSortOrder oOrder ;
            string cText = "" ;
            oOrder = new rpSortOrder ((string) oFld.cAbsName,(bool) (oDCDirectionList.CurrentItemNo ==1));
            if ( oOrder.lDescending )
            {
                cText = ((string) rpLangString(4568u));
            }
            else
            {
                cText = ((string) rpLangString(4500u));
            }
            cText = cText + " " + oOrder.cName ;
            oDCOrderListBox.AddItem(cText, (object)oOrder);
            oDCOrderListBox.CurrentItemNo = oDCOrderListBox.ItemCount - 1 ;
            oDCDirectionList.CurrentItemNo = (int) ((oOrder.lDescending ?1:0));
            return ;
        }

        /// <summary>
        /// Add needs a selected field not yet in the order list; Remove and the direction combo
        /// need a selected order, because both act on the current order entry.
        /// </summary>
        public virtual void EnableControls()
        {
            oCCAddBtn.Enabled = oDCFieldListBox.CurrentItemNo >= 0 && ! IsAlreadyAdded((string) oDCFieldListBox.CurrentItem) ;
            if ( oDCOrderListBox.CurrentItemNo < 0 )
            {
                oCCRemoveBtn.Enabled = false ;
                oDCDirectionList.Enabled = false ;
            }
            else
            {
                oCCRemoveBtn.Enabled = true ;
                oDCDirectionList.Enabled = true ;
            }
            return ;
        }

        /// <summary>
        /// Must run before the dialog is used, since it fills every list and registers the drag
        /// format; it returns true only when Result is 1 after Show.
        /// </summary>
        public virtual bool InitParams(rpDataSource oDataSource)
        {
            __Array aTables ;
            uint i, nLen ;
            rpSortOrder oOrder ;
            string cText = "" ;
            this.cHelpTopic = "Sort Order" ;
            this.Caption = ((string) rpLangString(4709u));
            oDCFieldText.Caption = ((string) rpLangString(4659u));
            oDCOrderText.Caption = ((string) rpLangString(4711u));
            oDCUnique.Caption = ((string) rpLangString(4712u));
            oCCOkBtn.Caption = ((string) rpLangString(4005u));
            oCCCancelBtn.Caption = ((string) rpLangString(4002u));
            // This NIL-valued entry is index 0, and selecting it below makes the first field list
            // show every field.
            oDCTableList.AddItem(((string) rpLangString(4042u)), __Usual._NIL);
            aTables = ((__Array) oDataSource.TableNames);
            nLen = XSharp.RT.Functions.ALen(aTables);
            for (i = 1; i <= nLen; i += 1)

            {
                oDCTableList.AddItem(((string) aTables[ (int) i - 1 ]), Classmate_Function.Functions.UpperTrim((string) aTables[ (int) i - 1 ]));
            }
            oDCTableList.CurrentItemNo = 0;
            // The table combo must be filled and selected before LoadFieldList runs, because the
            // filter comes from its current value.
            aFlds = ((__Array) oDataSource.Fields);
            LoadFieldList();
            aTables = ((__Array) oDataSource.aSortOrder);
            nLen = XSharp.RT.Functions.ALen(aTables);
            for (i = 1; i <= nLen; i += 1)

            {
                oOrder = (rpSortOrder) __Usual.ToObject(aTables[ (int) i - 1 ]);
                if ( oOrder.lDescending )
                {
                    cText = ((string) rpLangString(4568u));
                }
                else
                {
                    cText = ((string) rpLangString(4500u));
                }
                cText = cText + " " + oOrder.cName ;
                // Stores clones of the data source's orders rather than the objects themselves.
                oDCOrderListBox.AddItem(cText, (object)(oOrder.Clone()));
            }
            oDCOrderListBox.CurrentItemNo = 0 ;
            // These two entries are added in order, so the second becomes index 1, which is read
            // as descending.
            oDCDirectionList.AddItem(((string) rpLangString(4708u)), __Usual._NIL);
            oDCDirectionList.AddItem(((string) rpLangString(4710u)), __Usual._NIL);
            if ( oDCOrderListBox.ItemCount > 0 )
            {
                oOrder = (rpSortOrder) __Usual.ToObject(oDCOrderListBox.CurrentItemValue);
                oDCDirectionList.CurrentItemNo = (int) ((oOrder.lDescending ?1:0));
            }
            else
            {
                oDCDirectionList.CurrentItemNo = 0 ;
            }
            oDCUnique.Checked = oDataSource.lUniqueSort ;
            EnableControls();
            // The registered format id is stored in nCBFormat and tags the drag data built in
            // OnControlItemDrag and read in OnIDropTarget_DragOver.
            nCBFormat = (int) Classmate_Function.Functions.cmRegisterClipboardFormat((string) "RPSORTORDERDLGFORMAT");
            EnableDragDrop((bool) true);
            Show(1) ;
            return this.Result == 1 ;
        }

        /// <summary>
        /// Compares trimmed, upper-cased names, so " cust.name" and "CUST.NAME" count as the same
        /// field.
        /// </summary>
        public virtual bool IsAlreadyAdded(string cFldName)
        {
            uint i ;
            rpSortOrder oOrder ;
            cFldName = XSharp.Core.Functions.Upper(XSharp.Core.Functions.AllTrim(cFldName)) ;
            for (i = 0; i <= oDCOrderListBox.ItemCount - 1; i += 1)

            {
                oOrder = (rpSortOrder) __Usual.ToObject(oDCOrderListBox.GetItemValue((uint)i));
                if ( XSharp.Core.Functions.Upper(XSharp.Core.Functions.AllTrim(oOrder.cName)) == cFldName )
                {
                    return true ;
                }
            }
            return false ;
        }

        /// <summary>
        /// Rebuilds the field list from a sorted clone of aFlds, keeping only fields whose cAbsName
        /// starts with the selected table's prefix, or all fields when no table is chosen.
        /// </summary>
        public virtual void LoadFieldList()
        {
            uint nLen = 0, i, nLen1 ;
            bool lAll ;
            rpRDDField oFld ;
            string cFilter = "" ;
            __Array aFields ;
            oDCFieldListBox.Clear();
            nLen1 = XSharp.RT.Functions.ALen(aFlds);
            aFields = XSharp.RT.Functions.AClone(aFlds);
            // Sorts by Name through FieldNameComparer, while the list shows cAbsName.
            XSharp.RT.Functions.ASort(aFields, 1, nLen1, FieldNameComparer.Instance);
            lAll = XSharp.RT.Functions.IsNil(oDCTableList.CurrentItemValue);
            if ( ! lAll )
            {
                // For a table "Orders" the filter is "ORDERS." with nLen 7, so "orders.Total"
                // passes because Left gives "orders." and UpperTrim turns it into "ORDERS.".
                cFilter = Classmate_Function.Functions.UpperTrim(oDCTableList.CurrentItem) + ".";
                nLen = XSharp.Core.Functions.SLen(cFilter);
            }
            for (i = 1; i <= nLen1; i += 1)

            {
                oFld = (rpRDDField) __Usual.ToObject(aFields[ (int) i - 1 ]);
                if ( lAll || Classmate_Function.Functions.UpperTrim(XSharp.Core.Functions.Left(oFld.cAbsName, nLen)) == cFilter )
                {
                    oDCFieldListBox.AddItem(oFld.cAbsName, (object)oFld);
                }
            }
            oDCFieldListBox.CurrentItemNo = 0 ;
            return ;
        }

        /// <summary>
        /// Appends each entry's rpSortOrder to aOrders before the base close handling.
        /// </summary>
        public override int OnClose(Classmate.cEvent oEvent)
        {
            uint i ;
            for (i = 0; i <= oDCOrderListBox.ItemCount - 1; i += 1)

            {
                XSharp.RT.Functions.AAdd(aOrders, oDCOrderListBox.GetItemValue((uint)i));
            }
            return base.OnClose(oEvent);
        }

        /// <summary>
        /// A left double-click on the field list adds the current field; on the order list it
        /// removes the current order.
        /// </summary>
        public override int OnControlClick(Classmate.cControlClickEvent oEvent)
        {
            if ( oEvent.IsLeftButton && oEvent.IsDoubleClick )
            {
                if ( (object) oEvent.Control == (object) oDCFieldListBox )
                {
                    AddBtn();
                }
                else if ( (object) oEvent.Control == (object) oDCOrderListBox )
                {
                    RemoveBtn();
                }
            }
            return base.OnControlClick(oEvent);
        }

        /// <summary>
        /// Packs the dragged item into a clipboard data object and starts a drag; only the two list
        /// boxes take part, and 0 is returned in every case.
        /// </summary>
        public override int OnControlItemDrag(Classmate.cControlItemDragEvent oEvent)
        {
            unsafe {
            List<IntPtr> aPszList = new List<IntPtr>();
            try{

            STDDragStructure oDrag ;
            IntPtr ip ;
            cDragDropListBox oCtrl ;
            cCBDataObject oCBObj ;
            int i ;
            cBoundingBox oBox ;
            cPoint pOrg, pPos ;
            string cText = "" ;
            oCtrl = (cDragDropListBox) (object) oEvent.Control ;
            if ( oCtrl != oDCFieldListBox && oCtrl != oDCOrderListBox )
            {
                return 0 ;
            }
            i = (int)oEvent.Item;
            oBox = oCtrl.GetItemBoundingBox(i);
            pOrg = oBox.Origin;
            cText = oCtrl.GetItemText(i);
            pPos = oEvent.Position;
            // The structure carries the module handle, this class's name, the control id, the
            // item's origin, the mouse position, its text and its index.
            Classmate_Gui.Functions.FillSTDDragStructure(&oDrag, VOWin32APILibrary.Functions.GetModuleHandle(new __Psz(IntPtr.Zero)), (int) new __Psz(XSharp.Internal.CompilerServices.String2Psz(XSharp.RT.Functions.ClassName((object) this), aPszList)), oCtrl.ControlID, pOrg, pPos, cText, i);
            if ( ( oCBObj = Classmate_Ole.Functions.CreateCBDataObjectFromMem((void*) &(oDrag), (uint)(sizeof(STDDragStructure)), (uint) this.nCBFormat, 1u, -1)) == null )
            {
                return 0 ;
            }
            // The IDataObject pointer is passed to StartDrag and released once StartDrag returns.
            ip = (IntPtr) ( GetIDataObject( oCBObj ) ) ;
            if ( oCtrl == (cDragDropListBox) this.oDCFieldListBox )
            {
                // Source code 1 marks a drag from the field list and 2 a drag from the order list.
                this.StartDrag ((void*) ip, 1u);
            }
            else
            {
                this.StartDrag ((void*) ip, 2u);
            }
            System.Runtime.InteropServices.Marshal.Release(ip);
            EnableControls();
            }
            finally{
            // Frees the unmanaged strings String2Psz created, even when the method returns early.
            XSharp.Internal.CompilerServices.String2PszRelease(aPszList);
            }
            }

            return 0;
        }

        /// <summary>
        /// Erases the insert arrow, with -1 meaning none, when the drag had been accepted.
        /// </summary>
        public override int OnIDropTarget_DragLeave()
        {
            if ( lGoodDrag )
            {
                oDCOrderListBox.DrawInsertArrow((int)-1);
            }
            return 0 ;
        }

        /// <summary>
        /// Accepts the drag only over the order list and only for a field not already there; the
        /// drag image is hidden while the arrow is redrawn, then shown again.
        /// </summary>
        public override int OnIDropTarget_DragOver(Classmate.cDropTargetEvent oEvent)
        {
            unsafe {
            STDDragStructure oDrag ;
            cPoint pTemp ;
            int nPos ;
            if ( this.lGoodDrag && oEvent.GetBinData( (ushort) this.nCBFormat, (void*)&(oDrag), (uint) sizeof( STDDragStructure ) ) )
            {
                oIDropTarget.DragImage.DragShow(false);
                if ( (object) oEvent.WindowUnderMouse == (object) oDCOrderListBox && ! IsAlreadyAdded (Classmate_Gui.Functions.StringFromSTDDragStructure(&oDrag)) )
                {
                    pTemp = oDCOrderListBox.Screen2Client(Client2Screen(oEvent.Position));
                    // Adding half a row makes a point in the lower half of a row resolve to the
                    // next row; with 16-pixel rows starting at the top, y=10 becomes 18 and picks
                    // row 1.
                    pTemp.Y += oDCOrderListBox.GetItemHeight() / 2;
                    nPos = oDCOrderListBox.GetItemFromPoint(pTemp);
                    oDCOrderListBox.DrawInsertArrow((int)nPos);
                    oEvent.Effect = 3;
                }
                else
                {
                    oDCOrderListBox.DrawInsertArrow((int)-1);
                    // The arrow is cleared and the list is scrolled toward the pointer, with
                    // Effect 0 refusing the drop.
                    DragScrollListBox(this.oDCOrderListBox, oEvent.Position);
                    oEvent.Effect = 0;
                }
                oIDropTarget.DragImage.DragShow(true);
            }
            else
            {
                oEvent.Effect= 0;
            }
            }

            return 0 ;
        }

        /// <summary>
        /// Keeps the controls in step with the selection; a table change reloads the field list,
        /// and a direction change rewrites the selected order.
        /// </summary>
        public override int OnListBoxSelect(Classmate.cControlEvent oEvent)
        {
            cControl oCtrl ;
            rpSortOrder oOrder ;
            int nPos ;
            string cText = "" ;
            oCtrl = (cControl) (object) oEvent.Control ;
            if ( oCtrl == oDCFieldListBox )
            {
                EnableControls();
            }
            else if ( oCtrl == oDCOrderListBox )
            {
                EnableControls();
                if ( oDCOrderListBox.CurrentItemNo >= 0 )
                {
                    oOrder = (rpSortOrder) __Usual.ToObject(oDCOrderListBox.CurrentItemValue);
                    oDCDirectionList.CurrentItemNo = (int) ((oOrder.lDescending ?1:0));
                }
            }
            else if ( oCtrl == oDCDirectionList )
            {
                if ( ( nPos = oDCOrderListBox.CurrentItemNo ) >= 0 )
                {
                    oOrder = (rpSortOrder) __Usual.ToObject(oDCOrderListBox.CurrentItemValue);
                    // The same rpSortOrder object is changed in place and reinserted, so only its
                    // label needs rebuilding.
                    oOrder.lDescending = (bool) (oDCDirectionList.CurrentItemNo == 1);
                    if ( oOrder.lDescending )
                    {
                        cText = ((string) rpLangString(4568u));
                    }
                    else
                    {
                        cText = ((string) rpLangString(4500u));
                    }
                    cText = cText + " " + oOrder.cName ;
                    // Deleting and reinserting at nPos refreshes the text without changing the
                    // order's position.
                    oDCOrderListBox.DeleteItem((uint)nPos);
                    oDCOrderListBox.InsertItem(cText, nPos, (object)oOrder);
                    oDCOrderListBox.CurrentItemNo = nPos ;
                }
            }
            else if ( oCtrl == oDCTableList )
            {
                LoadFieldList();
            }
            return base.OnListBoxSelect(oEvent);
        }

        /// <summary>
        /// After a delete, selects the same index, or the new last entry when the last one was
        /// removed, and syncs the direction combo to it.
        /// </summary>
        public virtual void RemoveBtn()
        {
            int nPos ;
            rpSortOrder oOrder ;
            if ( ( nPos = oDCOrderListBox.CurrentItemNo ) >= 0 )
            {
                oDCOrderListBox.DeleteItem((uint)nPos);
                if ( oDCOrderListBox.ItemCount > 0 )
                {
                    // With three entries and index 2 removed, two remain and Min(2, 1) selects
                    // index 1.
                    oDCOrderListBox.CurrentItemNo = (int) XSharp.RT.Functions.Min(nPos, oDCOrderListBox.ItemCount - 1);
                    oOrder = (rpSortOrder) __Usual.ToObject(oDCOrderListBox.CurrentItemValue);
                    oDCDirectionList.CurrentItemNo = (int) (oOrder.lDescending ? 1 : 0);
                }
                EnableControls();
            }
            return ;
        }

        /// <summary>
        /// Two-argument codeblock for ASort that returns true when the first field's Name sorts
        /// before the second's, by string.Compare.
        /// </summary>
        private sealed class FieldNameComparer : Codeblock
        {
            public static readonly FieldNameComparer Instance = new FieldNameComparer();

            public FieldNameComparer() : base(2)
            {
            }

            public override __Usual Eval(params __Usual[] args)
            {
                return CompareNames(args[0], args[1]);
            }

            internal __Usual CompareNames(__Usual x, __Usual y)
            {
                // string.Compare here is culture-sensitive and case-aware, so this ordering can
                // differ from an ordinal one.
                return string.Compare(((rpRDDField) __Usual.ToObject(x)).Name, ((rpRDDField) __Usual.ToObject(y)).Name) < 0;
            }
        }

    }

}
