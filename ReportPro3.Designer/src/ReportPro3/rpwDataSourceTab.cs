using Classmate;
using XSharp;
using XSharp.RT;
using ReportPro3_Rdd;
using Classmate_Function;
using VOWin32APILibrary;
using Classmate_Ole;
using System.Runtime.CompilerServices;
using ReportPro3_Compression;
namespace ReportPro3
{
	/// <summary>
	/// Lets the user pick the main data source and its child data sources, shown as a tree.
	/// </summary>
	public class rpwDataSourceTab : rpwBaseTab
	{
		protected cSpeedButton oCCSelectBtn;

		protected rpHierarchicalListBox oDCDSListBox;

		protected cTextControl oDCMessage;
		protected rpSectionCfgItem oItem;
		/// <summary>
		/// Options for the context menu raised by OnContextMenu and handled in Menu_Select.
		/// </summary>
		protected __Array aMenuOptions;

		// Adds a child to an existing node in the Hirearchical listbox: called when all child
		// data sources should be listed under their parents.
		// Utility methods to simplify programming
		public virtual void _AddKids(__Array aTarget, rpBaseDataSourceItem oParent, __Array aKids)
		{
		}

		// Builds a hierarchic array from a flat array.   Used for when we want to display the
		// hierarchy in the list box.
		public virtual __Array _BuildHierarchy()
		{
			return default(__Array);
		}

		// Looks for an object in an item array, returns pointer to it if true, nil otherwise.
		// Sets lAttribute to true when the object is an attribute (child of another child).
		public virtual rpSectionCfgItem _FindObject(__Array aArray, rpBaseDataSourceItem oObject, ref bool lAttribute)
		{
			return default(rpSectionCfgItem);
		}

		// Add child to the datasource object.
		// lAttribute is true when the child is an attribute - e.g., a child relation based on another child relation.
		public override bool AddChild(rpBaseDataSourceItem oParent, rpBaseDataSourceItem oChild, int nPosition, bool lAttribute)
		{
			return default(bool);
		}

		// Add data to the report specification array (aFlds)--add the data sources
		// We're going to rebuild all child data sources (relationships and subsets) each time
		// the report is built--just using plain ol' variable names for child data sources.
		// Helps avoid name conflicts.
		public override void BuildReport(rpDesigner oDesigner, rpReport oReport, rpSection oSection, __Array aFlds, uint nFlds, __Array aVars, uint nVars)
		{
		}
		/// <summary>
		/// lAttribute has the same meaning as in AddChild.
		/// </summary>
		public override bool DeleteChild(rpBaseDataSourceItem oParent, int nPosition, bool lAttribute)
		{
			return default(bool);
		}

		// Enable/Disable controls
		public override void EnableControls()
		{
		}
		/// <summary>
		/// Uses the runtime's untyped calling convention; the single argument is the menu event.
		/// </summary>
		[XSharp.Internal.ClipperCallingConventionAttribute(new string[] { "oMenuEvent" })]
		public virtual void Menu_Select(params __Usual[] aArgs)
		{
		}
		public override int OnContextMenu(cEvent oEvent)
		{
			return default(int);
		}
		public override cWindow PostInit(cWindow oParent, __Usual uExtra)
		{
			return default(cWindow);
		}
		public virtual void SelectBtn()
		{
		}
		/// <summary>
		/// Checks that a data source was chosen before the wizard moves on.
		/// </summary>
		public override bool Validate()
		{
			return default(bool);
		}
	}
}
