/*
 * Creates the variables tab's drag-and-drop list and then calls PostInit; like the parameters tab,
 * it takes its id from ExpBldrListTabIds.
 */
using XSharp;
using Classmate;
using Ids = ReportPro3_Rdd.ExpBldrListTabIds;

namespace ReportPro3
{
    public partial class rpExpBldrVariablesTab
    {
        /// <summary>The variables tab: the variable list.</summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oExpBldr" })]
        public rpExpBldrVariablesTab(params __Usual[] args) : base(args)
        {
            oDCVariableListBox = new cDragDropListBox(this, Ids.RPEXPBLDRVARIABLESTAB_VARIABLELISTBOX);
            PostInit(Parent, __Usual._NIL);
        }
    }
}
