using System.Linq;
using XSharp;
using Classmate;
using ReportPro3_Rdd;
using Classmate_Function;
using VOWin32APILibrary;
using Classmate_Util;
using Classmate_Gui;
using ReportPro3;
namespace ReportPro3
{
	// This file contains all the Classes for the Report Wizard tabs that are used to
	// gather information from the developer.
	// Base class - all tabs are derived from this class.
	// Very little here--mostly complexity avoidance.
	// Here we store pointers to commonly-used objects.
	public class rpwBaseTab : rpBaseSectionCFGDlg
	{
		public virtual rpBaseWizard BaseWizard => default(rpBaseWizard);
		public virtual rpDesigner Designer => default(rpDesigner);
		public virtual rpReport Report => default(rpReport);
		public virtual rpSection Section => default(rpSection);
		/// <summary>
		/// Each tab adds its own part to the shared field array aFlds and variable array aVars;
		/// nFlds and nVars are their counts.
		/// </summary>
		public virtual void BuildReport(rpDesigner oDesigner, rpReport oReport, rpSection oSection, __Array aFlds, uint nFlds, __Array aVars, uint nVars)
		{
		}

		// Enable control buttons based on status of various fields in this dialog.
		public virtual void EnableControls()
		{
		}

		// Return a pointer to a specific tab (anywhere in this wizard)
		public virtual cWindow GetTab(__Symbol symName)
		{
			return default(cWindow);
		}
		/// <summary>
		/// Called when the data source changes, so tabs that list fields can refresh.
		/// </summary>
		public virtual void OnDataSourceChanged(rpDataSource oDataSource)
		{
		}
		public virtual void OnTabSelected()
		{
		}
		public virtual void ShowSelf()
		{
			// Bring this tab to the front of the wizard
			rpBaseWizard oWizard = BaseWizard;
			// The tab is selected by its class name as a symbol, so the wizard must register each
			// tab under its class name.
			oWizard.SelectTab((__Symbol)XSharp.RT.Functions.ClassName(this));
		}
		/// <summary>
		/// Returns whether the tab's input is acceptable before the wizard moves on.
		/// </summary>
		public virtual bool Validate()
		{
			return default(bool);
		}
	}
}
