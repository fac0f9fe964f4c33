/*
 * Compares two list view items for sorting, returning -1, 0 or 1. It reads each item's value under
 * the key held in the global G_SORT_POLOZKA, and turns NIL into a space. If either value is a
 * string that looks like a date (at least ten characters, dots at positions 3 and 6), it compares
 * both values as dates. The global G_SORT_DESCEND chooses ascending or descending order.
 */
using System.Windows.Forms;
using System.Resources ;
using VO ;
using XSharp;
using XSharp.Internal;

public class LISTVIEW_external_class : VO.ListView
{
	[ClipperCallingConvention(new string[] { "oListViewItem1", "oListViewItem2" })]
	public virtual __Usual SortByPolozky(params __Usual[] x)
	{
		// When fewer than two items are passed, the missing items default to NIL.
		int argCount = x != null ? x.Length : 0;
		__Usual oListViewItem1 = argCount >= 1 ? x[0] : __Usual._NIL;
		__Usual oListViewItem2 = argCount >= 2 ? x[1] : __Usual._NIL;
		__Usual uValue1, uValue2;

		uValue1 = XSharp.RT.Functions.__InternalSend(oListViewItem1, "GetValue", new __Usual[] { Global.Functions.G_SORT_POLOZKA });
		uValue2 = XSharp.RT.Functions.__InternalSend(oListViewItem2, "GetValue", new __Usual[] { Global.Functions.G_SORT_POLOZKA });

		// A single space replaces NIL, so the comparisons below always see a value.
		if (uValue1.IsNil)
		{
			uValue1 = " ";
		}
		if (uValue2.IsNil)
		{
			uValue2 = " ";
		}

		// SubStr positions start at 1. For example, "05.03.2021" has length 10 and a dot at
		// positions 3 and 6, so both values are converted to dates.
		if (uValue1.IsString && XSharp.RT.Functions.Len(uValue1) >= 10 && XSharp.RT.Functions.SubStr(uValue1, 3, 1) == "." && XSharp.RT.Functions.SubStr(uValue1, 6, 1) == "." ||
			uValue2.IsString && XSharp.RT.Functions.Len(uValue2) >= 10 && XSharp.RT.Functions.SubStr(uValue2, 3, 1) == "." && XSharp.RT.Functions.SubStr(uValue2, 6, 1) == ".")
		{
			if (XSharp.RT.Functions.Len(uValue1) >= 10)
			{
				uValue1 = XSharp.RT.Functions.CToD(XSharp.RT.Functions.SubStr(uValue1, 1, 10));
			}
			else
			{
				// A value shorter than ten characters, such as the " " placeholder, becomes a null
				// date so that both sides compare as dates.
				uValue1 = __Date.NullDate();
			}
			if (XSharp.RT.Functions.Len(uValue2) >= 10)
			{
				uValue2 = XSharp.RT.Functions.CToD(XSharp.RT.Functions.SubStr(uValue2, 1, 10));
			}
			else
			{
				uValue2 = __Date.NullDate();
			}
		}

		if (!(Global.Functions.G_SORT_DESCEND))
		{
			// In ascending order, the smaller value sorts first.
			if (uValue1 < uValue2)
			{
				return -1;
			}
			else
			{
				if (uValue1 > uValue2)
				{
					return 1;
				}
				else
				{
					return 0;
				}
			}
		}
		else
		{
			if (Global.Functions.G_SORT_DESCEND)
			{
				// The comparisons are reversed so that the larger value sorts first.
				if (uValue1 > uValue2)
				{
					return -1;
				}
				else
				{
					if (uValue1 < uValue2)
					{
						return 1;
					}
					else
					{
						return 0;
					}
				}
			}
		}

		return 0;
	}

	/// <summary>
	/// The constructor passes its arguments unchanged to VO.ListView.
	/// </summary>
	[ClipperCallingConvention(new string[] { "oOwner", "xID", "oPoint", "oDimension", "kStyle" })]
	public LISTVIEW_external_class(params __Usual[] x) : base(x)
	{
	}
}
