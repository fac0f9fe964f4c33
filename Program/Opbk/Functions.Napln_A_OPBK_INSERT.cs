/*
 * Classifies a submission by its three-character type code ptyp and returns a logic value. ptyp is
 * tested in one if/else-if chain against fixed codes. Some branches split further on the global
 * flags G_RB_TEAM and G_IRSP2 or on the G_VERSION string, and some read a value from pxml through
 * XmlData_lomtec. Each listed branch either sets lnNeporiesit to false or returns false when its
 * link string is empty, and the final test turns a false flag into a false result. An unlisted
 * code shows a notice before returning false. The nested IdFilter pairs a target id with a mapper
 * delegate and matches indexed items by their first element.
 */
using System;
using System.Linq;
using XSharp;
namespace Opbk
{
	/// <summary>
	/// The Opbk.Functions class.
	/// </summary>
	public static partial class Functions 
	{
		/// <summary>
		/// Marks the method as Clipper-style with the five parameter names in order; the arguments
		/// themselves arrive through the params array.
		/// </summary>
		[XSharp.Internal.ClipperCallingConvention(new string[] { "ptyp", "pxml", "prodcis", "pid", "pdruhpodania" })]
		public static __Usual Napln_A_OPBK_INSERT(params __Usual[] args )
		{
			// A null array counts as zero arguments, and each missing position becomes NIL: for
			// example, two arguments set ptyp and pxml and leave prodcis, pid and pdruhpodania
			// NIL.
			int nArgs = args != null ? args.Length : 0;
			var ptyp = nArgs >= 1?args[0]:__Usual._NIL;
			var pxml = nArgs >= 2?args[1]:__Usual._NIL;
			var prodcis = nArgs >= 3?args[2]:__Usual._NIL;
			var pid = nArgs >= 4?args[3]:__Usual._NIL;
			var pdruhpodania = nArgs >= 5?args[4]:__Usual._NIL;
			// cLink and cDruh start empty; several branches below set cLink to empty again before
			// testing it.
			String cLink = "";
			string cDruh = "";
			// Logs the call under DEBUG_GET_FORMULAR with the caller place held in G_TLAC_MIESTO
			// and the incoming type code, before any branching.
			UTILDZN.Functions.debugwrite( __Usual._NIL ,"DEBUG_GET_FORMULAR" ,"Napln_A_OPBK_INSERT" , "Call from " + Global.Functions.G_TLAC_MIESTO, (__Usual)"Typ=" + ptyp );
			// Starts false, and every branch below leaves it false; the test after the chain turns
			// that into the returned value.
			bool lnNeporiesit = false;
			// Comparisons use the runtime's inexact equality rather than ==, and since the chain
			// is ordered, only the first matching branch runs.
			if (__Usual.__InexactEquals(ptyp, "036"))
			{
				if (Global.Functions.G_RB_TEAM)
				{
					// For type 036 under G_RB_TEAM, G_IRSP2 decides whether the Druh value is read
					// from the DanZaPsa section before the link check.
					if (Global.Functions.G_IRSP2)
					{
						cLink = "";
						// Empty on the just-cleared link is true, so this branch returns false at
						// once and the assignment after it is not reached.
						if (XSharp.RT.Functions.Empty(cLink))
						{
							return false;
						}
						lnNeporiesit = false;
					}
					else
					{
						// Reads the Druh value under DanZaPsa via XmlData_lomtec, casts it to
						// string and lower-cases it.
						cDruh = XSharp.Core.Functions.Lower( (string)XmlData_lomtec( pxml, "<DanZaPsa>", "<Druh>" ) );
						cLink = "";
						if (XSharp.RT.Functions.Empty(cLink))
						{
							return false;
						}
						lnNeporiesit = false;
					}
				}
				else
				{
					cLink = "";
					if (XSharp.RT.Functions.Empty(cLink))
					{
						return false;
					}
					lnNeporiesit = false;
				}
			}
			else if (__Usual.__InexactEquals(ptyp, "014") || __Usual.__InexactEquals(ptyp, "015"))
			{
				// 032 Priznanie k daniam za nevyhradené automatické predajné zariadenia a za hracie automaty
				if (Global.Functions.G_RB_TEAM)
				{
					// Which XML section is read depends on the matched code:
					// DanZaNevyhernePristroje for 014, DanZaPredajneAutomaty for 015.
					if (__Usual.__InexactEquals(ptyp, "014"))
					{
						cDruh = (string)XmlData_lomtec( pxml, "<DanZaNevyhernePristroje>", "<DruhPriznania>" );
					}
					else if (__Usual.__InexactEquals(ptyp, "015"))
					{
						cDruh = (string)XmlData_lomtec( pxml, "<DanZaPredajneAutomaty>", "<DruhPriznania>" );
					}
					cLink = "";
					if (XSharp.RT.Functions.Empty(cLink))
					{
						return false;
					}
					lnNeporiesit = false;
				}
				else
				{
					cLink = "";
					if (XSharp.RT.Functions.Empty(cLink))
					{
						return false;
					}
					lnNeporiesit = false;
				}
			}
			else if (XSharp.RT.Functions.__StringEquals( XSharp.Core.Functions.Left( (string)ptyp, 3), "027"))
			{
				// Reached by an exact compare of the first three characters of ptyp, so any longer
				// code starting with 027 also lands here.
				lnNeporiesit = false;
			}
			else if (__Usual.__InexactEquals(ptyp, "025") || __Usual.__InexactEquals(ptyp, "089"))
			{
				lnNeporiesit = false;
			}
			else if (__Usual.__InexactEquals(ptyp, "028") || __Usual.__InexactEquals(ptyp, "029"))
			{
				lnNeporiesit = false;
			}
			else if (__Usual.__InexactEquals(ptyp, "097"))
			{
				lnNeporiesit = false;
			}
			else if (__Usual.__InexactEquals(ptyp, "130"))
			{
				lnNeporiesit = false;
			}
			else if (__Usual.__InexactEquals(ptyp, "080"))
			{
				lnNeporiesit = false;
			}
			// Male stavby
			else if (__Usual.__InexactEquals(ptyp, "034") || __Usual.__InexactEquals(ptyp, "112") || __Usual.__InexactEquals(ptyp, "114") || __Usual.__InexactEquals(ptyp, "115") || __Usual.__InexactEquals(ptyp, "117") || __Usual.__InexactEquals(ptyp, "118"))
			{
				// G_VERSION is compared exactly here; both outcomes set the same flag.
				if (XSharp.RT.Functions.__StringEquals(Global.Functions.G_VERSION, "Dralatix") && __Usual.__InexactEquals(ptyp, "117"))
				{
					lnNeporiesit = false;
				}
				else
				{
					lnNeporiesit = false;
				}
			}
			else if (__Usual.__InexactEquals(ptyp, "123") || __Usual.__InexactEquals(ptyp, "124") || __Usual.__InexactEquals(ptyp, "126") || __Usual.__InexactEquals(ptyp, "037") || __Usual.__InexactEquals(ptyp, "043"))
			{
				lnNeporiesit = false;
			}
			else if (__Usual.__InexactEquals(ptyp, "026") || __Usual.__InexactEquals(ptyp, "101") || __Usual.__InexactEquals(ptyp, "105") || __Usual.__InexactEquals(ptyp, "107") || __Usual.__InexactEquals(ptyp, "132"))
			{
				lnNeporiesit = false;
			}
			else if (__Usual.__InexactEquals(ptyp, "009") || __Usual.__InexactEquals(ptyp, "011"))
			{
				lnNeporiesit = false;
			}
			else if (__Usual.__InexactEquals(ptyp, "078") || __Usual.__InexactEquals(ptyp, "079"))
			{
				lnNeporiesit = false;
			}
			else if (__Usual.__InexactEquals(ptyp, "016"))
			{
				cLink = "";
				lnNeporiesit = false;
			}
			else if (__Usual.__InexactEquals(ptyp, "018"))
			{
				if (Global.Functions.G_RB_TEAM)
				{
					lnNeporiesit = false;
				}
				else
				{
					lnNeporiesit = false;
				}
			}
			else if (__Usual.__InexactEquals(ptyp, "008"))
			{
				// For 008 the version check is tested before G_RB_TEAM; when neither holds,
				// lnNeporiesit keeps its starting value.
				if (XSharp.RT.Functions.__StringEquals(Global.Functions.G_VERSION, "Velrifen"))
				{
					lnNeporiesit = false;
				}
				else if (Global.Functions.G_RB_TEAM)
				{
					// Odpady
					cDruh = XSharp.Core.Functions.Lower( (string)XmlData_lomtec( pxml, "<DanZaOdpady>", "<DruhPriznania>" ) );
					lnNeporiesit = false;
				}
			}
			else if (__Usual.__InexactEquals(ptyp, "024") || (XSharp.RT.Functions.Len( pid) == 3 && __Usual.__InexactEquals(ptyp, "012")))
			{
				// Code 012 joins this branch only when pid has length 3; with any other length,
				// 012 matches no branch and reaches the final notice.
				if (Global.Functions.G_RB_TEAM)
				{
					cDruh = XSharp.Core.Functions.Lower( (string)XmlData_lomtec( pxml, "<DanZNehnutelnosti>", "<DruhPriznania>" ) );
					// At returns 0 when the tag is absent; the four tag checks are separate ifs,
					// so several of them can match in one document.
					if (XSharp.Core.Functions.At( "<ZoznamBytov>", (string)pxml ) != 0)
					{
						lnNeporiesit = false;
					}
					if (XSharp.Core.Functions.At( "<ZoznamStaviebJedenUcel>", (string)pxml ) != 0)
					{
						lnNeporiesit = false;
					}
					if (XSharp.Core.Functions.At( "<ZoznamStaviebViacUcelov>", (string)pxml ) != 0)
					{
						lnNeporiesit = false;
					}
					if (XSharp.Core.Functions.At( "<ZoznamPozemkov>", (string)pxml ) != 0)
					{
						lnNeporiesit = false;
					}
				}
				else
				{
					// Without G_RB_TEAM the checks look for section tags such as DanZPozemkov
					// instead of the Zoznam list tags.
					if (XSharp.Core.Functions.At( "<DanZBytovANebytovychPriestorov>", (string)pxml ) != 0)
					{
						lnNeporiesit = false;
					}
					if (XSharp.Core.Functions.At( "<DanZoStaviebJedenUcel>", (string)pxml ) != 0)
					{
						lnNeporiesit = false;
					}
					if (XSharp.Core.Functions.At( "<DanZoStaviebViacereUcely>", (string)pxml ) != 0)
					{
						lnNeporiesit = false;
					}
					if (XSharp.Core.Functions.At( "<DanZPozemkov>", (string)pxml ) != 0)
					{
						lnNeporiesit = false;
					}
				}
			}
			else if (__Usual.__InexactEquals(ptyp, "032") || __Usual.__InexactEquals(ptyp, "102") || __Usual.__InexactEquals(ptyp, "106") || __Usual.__InexactEquals(ptyp, "135"))
			{
				if (XSharp.RT.Functions.__StringEquals(Global.Functions.G_VERSION, "ElmeTia") && __Usual.__InexactEquals(ptyp, "106"))
				{
					lnNeporiesit = false;
				}
				else
				{
					lnNeporiesit = false;
				}
			}
			else if (__Usual.__InexactEquals(ptyp, "133"))
			{
				lnNeporiesit = false;
			}
			else if (__Usual.__InexactEquals(ptyp, "010") || __Usual.__InexactEquals(ptyp, "030") || __Usual.__InexactEquals(ptyp, "031") || __Usual.__InexactEquals(ptyp, "086"))
			{
				lnNeporiesit = false;
			}
			else if (__Usual.__InexactEquals(ptyp, "019") || __Usual.__InexactEquals(ptyp, "033"))
			{
				lnNeporiesit = false;
			}
			else if (__Usual.__InexactEquals(ptyp, "039"))
			{
				lnNeporiesit = false;
			}
			else
			{
				// Any code not listed above is reported through OZT as a notice naming the code,
				// and the method then returns false.
				UTILDZN.Functions.OZT( "Oznam" ,ptyp + (__Usual)" nie je zaradený" );
				return false;
			}
			// Reached only by branches that did not return early; a false flag gives false, and
			// only a true flag gives true.
			if (!lnNeporiesit)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Holds a target id and a mapper delegate; MatchesTargetId tests an indexed item's first
		/// element against TargetId.
		/// </summary>
		private sealed class IdFilter
		{
			public string TargetId;
			public ItemMapper<__Usual, __Usual> Selector;

			public IdFilter()
			{
			}

			/// <summary>
			/// Casts the item to IIndexer and compares its element 0 inexactly with TargetId,
			/// returning the result as a usual value.
			/// </summary>
			internal __Usual MatchesTargetId(__Usual item) => __Usual.__InexactEquals(((IIndexer)item)[0], TargetId);
		}
	}
}
