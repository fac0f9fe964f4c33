/*
 * Creates the fields tab's three controls from their resource ids and then calls PostInit once all
 * three exist.
 */
using XSharp;
using Classmate;
using Ids = ReportPro3_Rdd.ExpBldrFieldTabIds;

namespace ReportPro3
{
    public partial class rpExpBldrFieldTab
    {
        /// <summary>The fields tab: the field list, the Browse button and the table list.</summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oExpBldr" })]
        public rpExpBldrFieldTab(params __Usual[] args) : base(args)
        {
            oDCFieldListBox = new cDragDropListBox(this, Ids.RPEXPBLDRFIELDTAB_FIELDLISTBOX);
            // Only the Browse button gets a name symbol; the list box and the combo box are made
            // from their id alone.
            oCCBrowseBtn = new cSpeedButton(this, Ids.RPEXPBLDRFIELDTAB_BROWSEBTN, __Usual._NIL, __Usual._NIL, "Browse") { NameSym = "BrowseBtn" };
            oDCTableListBox = new cComboBox(this, Ids.RPEXPBLDRFIELDTAB_TABLELISTBOX);
            PostInit(Parent, __Usual._NIL);
        }
    }
}
