/*
 * Sets the starting state of a tab page and wraps a dialog. After initialization, the tab page
 * ticks the four KPV check boxes and the radio button, and empties both filter fields. The dialog
 * subclass only passes its constructor arguments to its base.
 */
using System.Windows.Forms;
using System.Resources ;
using VO ;
using XSharp;
using XSharp.Internal;

public partial class ZalozkaKAT_external_class : ZalozkaKat
{
	[ClipperCallingConvention(new string[] { "oParent", "uExtra" })]
	public override __Usual PostInit(params __Usual[] x)
	{
		oDCchkKPV1.Value = true;
		oDCchkKPV2.Value = true;
		oDCchkKPV3.Value = true;
		oDCchkKPV0.Value = true;

		oCCradIcoKNNOExist.Value = true;

		// Both filters start empty.
		oDCfilterVlastnik.Value = "";
		oDCfilterLV.Value = "";

		return __Usual._NIL;
	}

	[ClipperCallingConvention(new string[] { "oParent", "uExtra" })]
	public ZalozkaKAT_external_class(params __Usual[] x) : base(x)
	{
	}
}

public class DlgKataster_external_class : DlgKataster
{
	[ClipperCallingConvention(new string[] { "oParent", "uExtra" })]
	public DlgKataster_external_class(params __Usual[] x) : base(x)
	{
	}
}
