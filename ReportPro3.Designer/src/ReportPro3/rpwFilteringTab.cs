/*
 * Wizard tab that gathers filter conditions in a grid, with add and delete buttons. It overrides
 * the shared tab hooks and the list-view change, select and key-down events. EmptyFieldValue
 * supplies a blank value that matches a field's type, using the section's expression compiler.
 */
using Classmate;
using XSharp;
using ReportPro3_Rdd;
using Classmate_Function;
using System.Runtime.CompilerServices;
using ReportPro3_Compression;
using Classmate_Gui;
using VOWin32APILibrary;
namespace ReportPro3
{
	public class rpwFilteringTab : rpwBaseTab
	{
		protected cGrid oDCFilterGrid;

		protected cSpeedButton oCCAddBtn;

		protected cSpeedButton oCCDeleteBtn;

		protected __Array aFld;
		public virtual string FilterExpression => "";

		public virtual void AddBtn()
		{
		}
		public override void BuildReport(rpDesigner oDesigner, rpReport oReport, rpSection oSection, __Array aFlds, uint nFlds, __Array aVars, uint nVars)
		{
		}
		public virtual void DeleteBtn()
		{
		}

		/// <summary>
		/// Compiles cFld through Section.ExpBlk, runs the block once and returns the empty value of
		/// the type it produced. For example, a numeric field yields 0, a character field an empty
		/// string and a logical false. The record's actual value is discarded. The expression must
		/// compile and evaluate for this to succeed.
		/// </summary>
		public virtual __Usual EmptyFieldValue(string cFld)
		{
			rpSection oSection;
			__Usual cb, uVal;
			uint nType;
			oSection = Section;
			cb = oSection.ExpBlk(null, 0, null, 0, cFld);
			uVal = ReportPro3_Rdd.Functions.ExecuteCodeBlock(cb);
			nType = XSharp.RT.Functions.UsualType(uVal);
			return XSharp.RT.Functions.EmptyUsual(nType);
		}

		// Handle control states.  Called from both 'nState' and a virtual method.
		// Must be overridden to do specific stuff in subclasses
		public override void EnableControls()
		{
		}
		public override void OnDataSourceChanged(rpDataSource oDataSource)
		{
		}
		public override int OnListViewItemChange(cListViewItemChangeEvent oEvent)
		{
			return default(int);
		}
		public override int OnListViewItemSelect(cListViewItemSelectEvent oEvent)
		{
			return default(int);
		}
		public override int OnListViewKeyDown(cListViewKeyEvent oEvent)
		{
			return default(int);
		}
		public override void OnTabSelected()
		{
		}
		public override cWindow PostInit(cWindow oParent, __Usual uExtra)
		{
			return default(cWindow);
		}

		public virtual string UsualAsString(__Usual xValue)
		{
			return "";
		}
		public override bool Validate()
		{
			return default(bool);
		}
	}
}
