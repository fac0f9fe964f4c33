/*
 * Creates the parameters tab's drag-and-drop list and then calls PostInit; its id comes from the
 * id set it shares with the variables tab.
 */
using XSharp;
using Classmate;
using Ids = ReportPro3_Rdd.ExpBldrListTabIds;

namespace ReportPro3
{
    public partial class rpExpBldrParamsTab
    {
        /// <summary>The parameters tab: the parameter list.</summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oExpBldr" })]
        public rpExpBldrParamsTab(params __Usual[] args) : base(args)
        {
            oDCParamListBox = new cDragDropListBox(this, Ids.RPEXPBLDRPARAMSTAB_PARAMLISTBOX);
            PostInit(Parent, __Usual._NIL);
        }
    }
}
