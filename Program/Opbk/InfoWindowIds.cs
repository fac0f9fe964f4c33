/*
 * Named integer constants for four sets of controls, grouped by name prefix; each set starts at
 * 100 and repeats no value within itself.
 */
namespace  Opbk
{
	internal static class InfoWindowIds
	{
		/// <summary>
		/// INFODOKLADY_, INFOUPOMIENKY_ and INFOUPVS_ all use 100 for their first browser, so a
		/// value alone does not tell which set it belongs to.
		/// </summary>
		internal const int INFODOKLADY_BBROWSER1 = 100;
		internal const int INFOKATASTER_LISTVIEWCS = 102;
		internal const int INFOKATASTER_LISTVIEWPA = 101;
		internal const int INFOKATASTER_TXTCAPTION = 100;
		internal const int INFOUPOMIENKY_BBROWSER1 = 100;
		internal const int INFOUPOMIENKY_BTNNAVRAT = 102;
		internal const int INFOUPOMIENKY_BTNPOHLAD = 103;
		internal const int INFOUPOMIENKY_BTNTLAC = 101;
		internal const int INFOUPVS_BBROWSER1 = 100;
		internal const int INFOUPVS_BBROWSER2 = 101;
		internal const int INFOUPVS_BTNNACITAJPODANIE = 102;
		internal const int INFOUPVS_BTNODMIETNIPODANIE = 109;
		internal const int INFOUPVS_BTNPOROVNAJPODANIE = 108;
		internal const int INFOUPVS_BTNZOBRAZPODANIE = 107;
		internal const int INFOUPVS_GROUPBOX1 = 103;
		internal const int INFOUPVS_GROUPBOX2 = 104;
		internal const int INFOUPVS_CHKBEZPOTVRDENIA = 106;
		internal const int INFOUPVS_CHKNEZOBRAZOVAT = 105;
	}
}
