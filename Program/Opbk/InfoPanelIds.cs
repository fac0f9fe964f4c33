/*
 * Named integer constants for two sets of controls, told apart by the INFOPANEL_ and INFOPANEL2_
 * prefixes. Values repeat across the two sets, for example 100 and 101 appear in both, but within
 * INFOPANEL2_ each value from 100 to 129 is used exactly once.
 */
namespace  Opbk
{
	internal static class InfoPanelIds
	{
		internal const int INFOPANEL_BTNOK = 101;
		internal const int INFOPANEL_MULTILINEEDIT1 = 100;
		internal const int INFOPANEL2_BTNNAVRAT = 111;
		internal const int INFOPANEL2_BTNOK = 104;
		/// <summary>
		/// BTNOK1 has the same value, 101, as INFOPANEL_BTNOK in the other set.
		/// </summary>
		internal const int INFOPANEL2_BTNOK1 = 101;
		internal const int INFOPANEL2_BTNOK2 = 103;
		internal const int INFOPANEL2_GROUPBOX1 = 112;
		/// <summary>
		/// The numbers do not follow the name suffixes: GROUPBOX1 to 4 run from 112 to 115, while
		/// GROUPBOX5 is 123, GROUPBOX9 is 124 and GROUPBOX10 is 125.
		/// </summary>
		internal const int INFOPANEL2_GROUPBOX10 = 125;
		internal const int INFOPANEL2_GROUPBOX2 = 113;
		internal const int INFOPANEL2_GROUPBOX3 = 114;
		internal const int INFOPANEL2_GROUPBOX4 = 115;
		internal const int INFOPANEL2_GROUPBOX5 = 123;
		internal const int INFOPANEL2_GROUPBOX6 = 116;
		internal const int INFOPANEL2_GROUPBOX7 = 117;
		internal const int INFOPANEL2_GROUPBOX8 = 118;
		internal const int INFOPANEL2_GROUPBOX9 = 124;
		internal const int INFOPANEL2_MULTILINEEDIT1 = 100;
		internal const int INFOPANEL2_MULTILINEEDIT2 = 102;
		internal const int INFOPANEL2_MULTILINEEDIT3 = 105;
		internal const int INFOPANEL2_MULTILINEEDIT4 = 106;
		internal const int INFOPANEL2_MULTILINEEDIT5 = 107;
		internal const int INFOPANEL2_MULTILINEEDIT6 = 108;
		internal const int INFOPANEL2_MULTILINEEDIT7 = 109;
		internal const int INFOPANEL2_MULTILINEEDIT8 = 110;
		internal const int INFOPANEL2_TXTEDESK_EVIDPOPL = 119;
		internal const int INFOPANEL2_TXTEDESK_EVIDPOPL1 = 126;
		internal const int INFOPANEL2_TXTEDESK_EVIDPOPL2 = 127;
		internal const int INFOPANEL2_TXTEDESK_EVIDPOPL3 = 128;
		internal const int INFOPANEL2_TXTEDESK_EVIDPOPL4 = 129;
		internal const int INFOPANEL2_TXTEDESK_PODANIE = 122;
		internal const int INFOPANEL2_TXTRC_EVIDPOPL = 120;
		internal const int INFOPANEL2_TXTRC_PODANIE = 121;
	}
}
