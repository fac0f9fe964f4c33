/*
 * Creates the functions tab's single drag-and-drop list from its resource id, then calls PostInit,
 * so the list exists before PostInit runs.
 */
using XSharp;
using Classmate;
using Ids = ReportPro3_Rdd.ExpBldrFunctionTabIds;

namespace ReportPro3
{
    public partial class rpExpBldrFunctionTab
    {
        /// <summary>The functions tab: the function list.</summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oExpBldr" })]
        public rpExpBldrFunctionTab(params __Usual[] args) : base(args)
        {
            oDCFunctionListBox = new cDragDropListBox(this, Ids.RPEXPBLDRFUNCTIONTAB_FUNCTIONLISTBOX);
            PostInit(Parent, __Usual._NIL);
        }
    }
}
