/*
 * Three static classes hold integer control identifiers for several dialog layouts, grouped by
 * name prefix. ZobrazOkno2015 declares protected edit, label and group-box fields named like the
 * ZOBRAZOKNO2015 identifiers, but no code here links a field to its number or runs any logic. Each
 * prefix set fills an unbroken run from 100 upward with no repeats inside the set, while separate
 * sets reuse the same numbers, so an identifier only has meaning together with its own dialog. The
 * members are const, so each use site has the number compiled in, and an edited value takes effect
 * only after those users are rebuilt.
 */
using VO;

namespace Obrazovky1024
{
	/// <summary>
	/// The 36 ZOBRAZDOKLAD identifiers take every value from 100 to 135 exactly once, so a new
	/// control that must not collide with them has to lie outside that range.
	/// </summary>
	internal static class DocumentControlIds
	{
		/// <summary>
		/// Members are ordered by name as text, not by value. That is why FIXEDTEXT9 follows
		/// FIXEDTEXT16 and the lowest value, 100, sits near the end, so look a control up by name
		/// rather than by scanning for its number.
		/// </summary>
		internal const int ZOBRAZDOKLAD_CISKON = 124;
		internal const int ZOBRAZDOKLAD_DATDOR = 105;
		internal const int ZOBRAZDOKLAD_DATPRAV = 103;
		internal const int ZOBRAZDOKLAD_DATPREDPIS = 123;
		internal const int ZOBRAZDOKLAD_DATROZH = 126;
		internal const int ZOBRAZDOKLAD_DATUM = 107;
		internal const int ZOBRAZDOKLAD_DRUHDOKL = 130;
		internal const int ZOBRAZDOKLAD_DRUHDOKL1 = 135;
		internal const int ZOBRAZDOKLAD_DRUHPREDPISU = 117;
		internal const int ZOBRAZDOKLAD_FIXEDTEXT11 = 111;
		internal const int ZOBRAZDOKLAD_FIXEDTEXT14 = 116;
		internal const int ZOBRAZDOKLAD_FIXEDTEXT15 = 131;
		internal const int ZOBRAZDOKLAD_FIXEDTEXT16 = 134;
		internal const int ZOBRAZDOKLAD_FIXEDTEXT9 = 115;
		internal const int ZOBRAZDOKLAD_OBALKA = 121;
		internal const int ZOBRAZDOKLAD_POPIS = 132;
		internal const int ZOBRAZDOKLAD_RODCIS = 112;
		internal const int ZOBRAZDOKLAD_RODCIS1 = 110;
		internal const int ZOBRAZDOKLAD_RODCIS2 = 119;
		internal const int ZOBRAZDOKLAD_ROZHODNUTIE = 128;
		internal const int ZOBRAZDOKLAD_SADZBA = 133;
		internal const int ZOBRAZDOKLAD_SC_DATDOR = 106;
		internal const int ZOBRAZDOKLAD_SC_DATDOR1 = 104;
		internal const int ZOBRAZDOKLAD_SC_DATUM = 108;
		internal const int ZOBRAZDOKLAD_SC_KS1 = 120;
		internal const int ZOBRAZDOKLAD_SC_RODCIS = 109;
		/// <summary>
		/// The three sum identifiers run backwards against their names: SUMAZOST is 100, SUMAUHR
		/// 101 and SUMADOKL 102. Their TXT partners keep the same order, with TXTSUMAZOST at 113
		/// and TXTSUMAUHR at 114.
		/// </summary>
		internal const int ZOBRAZDOKLAD_SUMADOKL = 102;
		internal const int ZOBRAZDOKLAD_SUMAUHR = 101;
		internal const int ZOBRAZDOKLAD_SUMAZOST = 100;
		internal const int ZOBRAZDOKLAD_TXTOBALKA = 122;
		internal const int ZOBRAZDOKLAD_TXTOBALKA1 = 125;
		internal const int ZOBRAZDOKLAD_TXTPREDPIS = 127;
		internal const int ZOBRAZDOKLAD_TXTPREDPIS2 = 118;
		internal const int ZOBRAZDOKLAD_TXTSUMAUHR = 114;
		internal const int ZOBRAZDOKLAD_TXTSUMAZOST = 113;
		internal const int ZOBRAZDOKLAD_TXTTYPGINIS = 129;
	}

	/// <summary>
	/// The 166 constants cover every value from 100 to 265 exactly once, so a further
	/// ZOBRAZOKNO2015 control that must stay unique needs 266 or higher.
	/// </summary>
	internal static class WindowControlIds
	{
		/// <summary>
		/// ErrorEdit29Id heads the list, although its value 232 falls among the Edit26 to Edit29
		/// identifiers (222 to 233). Declaration order in this class therefore follows neither name
		/// nor value.
		/// </summary>
		internal const int ErrorEdit29Id = 232;
		internal const int ZOBRAZOKNO2015_FIXEDTEXT1 = 101;
		internal const int ZOBRAZOKNO2015_FIXEDTEXT10 = 120;
		internal const int ZOBRAZOKNO2015_FIXEDTEXT11 = 122;
		internal const int ZOBRAZOKNO2015_FIXEDTEXT12 = 132;
		internal const int ZOBRAZOKNO2015_FIXEDTEXT13 = 133;
		internal const int ZOBRAZOKNO2015_FIXEDTEXT14 = 142;
		internal const int ZOBRAZOKNO2015_FIXEDTEXT15 = 143;
		internal const int ZOBRAZOKNO2015_FIXEDTEXT16 = 144;
		internal const int ZOBRAZOKNO2015_FIXEDTEXT17 = 145;
		internal const int ZOBRAZOKNO2015_FIXEDTEXT18 = 146;
		internal const int ZOBRAZOKNO2015_FIXEDTEXT19 = 147;
		internal const int ZOBRAZOKNO2015_FIXEDTEXT2 = 105;
		internal const int ZOBRAZOKNO2015_FIXEDTEXT20 = 148;
		internal const int ZOBRAZOKNO2015_FIXEDTEXT21 = 164;
		internal const int ZOBRAZOKNO2015_FIXEDTEXT22 = 165;
		internal const int ZOBRAZOKNO2015_FIXEDTEXT23 = 166;
		internal const int ZOBRAZOKNO2015_FIXEDTEXT24 = 167;
		internal const int ZOBRAZOKNO2015_FIXEDTEXT25 = 168;
		internal const int ZOBRAZOKNO2015_FIXEDTEXT26 = 169;
		internal const int ZOBRAZOKNO2015_FIXEDTEXT27 = 170;
		internal const int ZOBRAZOKNO2015_FIXEDTEXT28 = 186;
		internal const int ZOBRAZOKNO2015_FIXEDTEXT29 = 187;
		internal const int ZOBRAZOKNO2015_FIXEDTEXT3 = 106;
		internal const int ZOBRAZOKNO2015_FIXEDTEXT30 = 188;
		internal const int ZOBRAZOKNO2015_FIXEDTEXT31 = 189;
		internal const int ZOBRAZOKNO2015_FIXEDTEXT32 = 190;
		internal const int ZOBRAZOKNO2015_FIXEDTEXT33 = 191;
		internal const int ZOBRAZOKNO2015_FIXEDTEXT34 = 192;
		internal const int ZOBRAZOKNO2015_FIXEDTEXT35 = 208;
		internal const int ZOBRAZOKNO2015_FIXEDTEXT36 = 209;
		internal const int ZOBRAZOKNO2015_FIXEDTEXT37 = 210;
		internal const int ZOBRAZOKNO2015_FIXEDTEXT38 = 211;
		internal const int ZOBRAZOKNO2015_FIXEDTEXT39 = 212;
		internal const int ZOBRAZOKNO2015_FIXEDTEXT4 = 114;
		internal const int ZOBRAZOKNO2015_FIXEDTEXT40 = 213;
		internal const int ZOBRAZOKNO2015_FIXEDTEXT41 = 214;
		internal const int ZOBRAZOKNO2015_FIXEDTEXT42 = 223;
		internal const int ZOBRAZOKNO2015_FIXEDTEXT43 = 226;
		internal const int ZOBRAZOKNO2015_FIXEDTEXT44 = 227;
		internal const int ZOBRAZOKNO2015_FIXEDTEXT45 = 234;
		internal const int ZOBRAZOKNO2015_FIXEDTEXT46 = 237;
		internal const int ZOBRAZOKNO2015_FIXEDTEXT47 = 238;
		internal const int ZOBRAZOKNO2015_FIXEDTEXT48 = 247;
		internal const int ZOBRAZOKNO2015_FIXEDTEXT49 = 248;
		internal const int ZOBRAZOKNO2015_FIXEDTEXT5 = 115;
		internal const int ZOBRAZOKNO2015_FIXEDTEXT50 = 249;
		internal const int ZOBRAZOKNO2015_FIXEDTEXT51 = 250;
		internal const int ZOBRAZOKNO2015_FIXEDTEXT52 = 251;
		internal const int ZOBRAZOKNO2015_FIXEDTEXT53 = 252;
		internal const int ZOBRAZOKNO2015_FIXEDTEXT54 = 253;
		internal const int ZOBRAZOKNO2015_FIXEDTEXT55 = 254;
		internal const int ZOBRAZOKNO2015_FIXEDTEXT56 = 265;
		internal const int ZOBRAZOKNO2015_FIXEDTEXT6 = 116;
		internal const int ZOBRAZOKNO2015_FIXEDTEXT7 = 117;
		internal const int ZOBRAZOKNO2015_FIXEDTEXT8 = 118;
		internal const int ZOBRAZOKNO2015_FIXEDTEXT9 = 119;
		/// <summary>
		/// Group boxes 2 to 5 sit 22 apart (135, 157, 179, 201), each directly between the A and B
		/// edits of its row. For example, Edit22A is 134, group box 2 is 135 and Edit22B is 136.
		/// </summary>
		internal const int ZOBRAZOKNO2015_GROUPBOX1 = 107;
		internal const int ZOBRAZOKNO2015_GROUPBOX2 = 135;
		internal const int ZOBRAZOKNO2015_GROUPBOX3 = 157;
		internal const int ZOBRAZOKNO2015_GROUPBOX4 = 179;
		internal const int ZOBRAZOKNO2015_GROUPBOX5 = 201;
		/// <summary>
		/// Rows 22 to 25 repeat one layout with a stride of 22 across the A–G edits, their
		/// FIXEDTEXT runs and their TXT labels. Edit23C is Edit22C plus 22, that is 137 + 22 = 159,
		/// and Edit25C is 137 + 3 × 22 = 203. Row 18 breaks the stride, with Edit18A at 104 but
		/// Edit18B–G at 108–113.
		/// </summary>
		internal const int Edit15Id = 100;
		internal const int Edit16Id = 102;
		internal const int Edit17Id = 103;
		internal const int Edit18AId = 104;
		internal const int Edit18BId = 108;
		internal const int Edit18CId = 109;
		internal const int Edit18DId = 110;
		internal const int Edit18EId = 111;
		internal const int Edit18FId = 112;
		internal const int Edit18GId = 113;
		internal const int Edit18HId = 235;
		internal const int Edit18IId = 236;
		internal const int Edit19Id = 121;
		internal const int Edit20Id = 130;
		internal const int Edit21Id = 131;
		internal const int Edit22AId = 134;
		internal const int Edit22BId = 136;
		internal const int Edit22CId = 137;
		internal const int Edit22DId = 138;
		internal const int Edit22EId = 139;
		internal const int Edit22FId = 140;
		internal const int Edit22GId = 141;
		internal const int Edit22HId = 240;
		internal const int Edit22IId = 239;
		internal const int Edit23AId = 156;
		internal const int Edit23BId = 158;
		internal const int Edit23CId = 159;
		internal const int Edit23DId = 160;
		internal const int Edit23EId = 161;
		internal const int Edit23FId = 162;
		internal const int Edit23GId = 163;
		internal const int Edit23HId = 244;
		internal const int Edit23IId = 243;
		internal const int Edit24AId = 178;
		internal const int Edit24BId = 180;
		internal const int Edit24CId = 181;
		internal const int Edit24DId = 182;
		internal const int Edit24EId = 183;
		internal const int Edit24FId = 184;
		internal const int Edit24GId = 185;
		internal const int Edit24HId = 241;
		internal const int Edit24IId = 242;
		internal const int Edit25AId = 200;
		internal const int Edit25BId = 202;
		internal const int Edit25CId = 203;
		internal const int Edit25DId = 204;
		internal const int Edit25EId = 205;
		internal const int Edit25FId = 206;
		internal const int Edit25GId = 207;
		internal const int Edit25HId = 246;
		internal const int Edit25IId = 245;
		internal const int Edit26Id = 222;
		internal const int Edit27Id = 233;
		internal const int Edit28Id = 224;
		internal const int Edit29Id = 225;
		internal const int ZOBRAZOKNO2015_TXT18A = 123;
		internal const int ZOBRAZOKNO2015_TXT18B = 124;
		internal const int ZOBRAZOKNO2015_TXT18C = 125;
		internal const int ZOBRAZOKNO2015_TXT18D = 126;
		internal const int ZOBRAZOKNO2015_TXT18E = 127;
		internal const int ZOBRAZOKNO2015_TXT18F = 128;
		internal const int ZOBRAZOKNO2015_TXT18G = 129;
		internal const int ZOBRAZOKNO2015_TXT18H = 255;
		internal const int ZOBRAZOKNO2015_TXT18I = 256;
		internal const int ZOBRAZOKNO2015_TXT22A = 149;
		internal const int ZOBRAZOKNO2015_TXT22B = 150;
		internal const int ZOBRAZOKNO2015_TXT22C = 151;
		internal const int ZOBRAZOKNO2015_TXT22D = 152;
		internal const int ZOBRAZOKNO2015_TXT22E = 153;
		internal const int ZOBRAZOKNO2015_TXT22F = 154;
		internal const int ZOBRAZOKNO2015_TXT22G = 155;
		internal const int ZOBRAZOKNO2015_TXT22H = 257;
		internal const int ZOBRAZOKNO2015_TXT22I = 258;
		internal const int ZOBRAZOKNO2015_TXT23A = 171;
		internal const int ZOBRAZOKNO2015_TXT23B = 172;
		internal const int ZOBRAZOKNO2015_TXT23C = 173;
		internal const int ZOBRAZOKNO2015_TXT23D = 174;
		internal const int ZOBRAZOKNO2015_TXT23E = 175;
		internal const int ZOBRAZOKNO2015_TXT23F = 176;
		internal const int ZOBRAZOKNO2015_TXT23G = 177;
		internal const int ZOBRAZOKNO2015_TXT23H = 259;
		internal const int ZOBRAZOKNO2015_TXT23I = 260;
		internal const int ZOBRAZOKNO2015_TXT24A = 193;
		internal const int ZOBRAZOKNO2015_TXT24B = 194;
		internal const int ZOBRAZOKNO2015_TXT24C = 195;
		internal const int ZOBRAZOKNO2015_TXT24D = 196;
		internal const int ZOBRAZOKNO2015_TXT24E = 197;
		internal const int ZOBRAZOKNO2015_TXT24F = 198;
		internal const int ZOBRAZOKNO2015_TXT24G = 199;
		internal const int ZOBRAZOKNO2015_TXT24H = 261;
		internal const int ZOBRAZOKNO2015_TXT24I = 262;
		internal const int ZOBRAZOKNO2015_TXT25A = 215;
		internal const int ZOBRAZOKNO2015_TXT25B = 216;
		internal const int ZOBRAZOKNO2015_TXT25C = 217;
		internal const int ZOBRAZOKNO2015_TXT25D = 218;
		internal const int ZOBRAZOKNO2015_TXT25E = 219;
		internal const int ZOBRAZOKNO2015_TXT25F = 220;
		internal const int ZOBRAZOKNO2015_TXT25G = 221;
		internal const int ZOBRAZOKNO2015_TXT25H = 263;
		internal const int ZOBRAZOKNO2015_TXT25I = 264;
		internal const int ZOBRAZOKNO2015_TXTPARCELA = 231;
		/// <summary>
		/// The four txt identifiers fill 228 to 231 but are declared out of order. SurnameTextId
		/// takes 229 under a name that does not follow the ZOBRAZOKNO2015_ pattern.
		/// </summary>
		internal const int SurnameTextId = 229;
		internal const int ZOBRAZOKNO2015_TXTRODCIS = 228;
		internal const int ZOBRAZOKNO2015_TXTULICA = 230;
	}

	/// <summary>
	/// Two separate sets share this class. The ZOZNAMUPVSOKNO names, together with the Upvs members
	/// declared among them, fill 100–127. The ZURNALOKNO names, together with the Journal members,
	/// fill 100–135. Each set is unique within itself, but the two overlap on all of 100–127, so
	/// any lookup must know which dialog a number belongs to.
	/// </summary>
	internal static class ListAndJournalControlIds
	{
		internal const int ZOZNAMUPVSOKNO_CASPODANIA = 115;
		internal const int ZOZNAMUPVSOKNO_DATUMNOTIFIKACIE = 117;
		internal const int ZOZNAMUPVSOKNO_DATUMPODANIA = 114;
		internal const int ZOZNAMUPVSOKNO_DATUMPREVZATIA = 116;
		internal const int ZOZNAMUPVSOKNO_FIXEDTEXT19 = 119;
		internal const int ZOZNAMUPVSOKNO_FORMAT = 111;
		internal const int ZOZNAMUPVSOKNO_GROUPBOX1 = 120;
		internal const int ZOZNAMUPVSOKNO_GROUPBOX2 = 121;
		internal const int ZOZNAMUPVSOKNO_ID_EDESK = 110;
		internal const int UpvsIdId = 113;
		internal const int ZOZNAMUPVSOKNO_POPIS_WS = 118;
		internal const int ZOZNAMUPVSOKNO_PRAV = 109;
		internal const int ZOZNAMUPVSOKNO_PRIEZVISKO = 107;
		/// <summary>
		/// UpvsPersonalNumberId and JournalTimeId are both 108, one instance of that overlap. A
		/// single switch that listed constants from both sets as case labels would fail to compile
		/// on the duplicate value.
		/// </summary>
		internal const int UpvsPersonalNumberId = 108;
		internal const int ZOZNAMUPVSOKNO_RODCIS = 105;
		internal const int ZOZNAMUPVSOKNO_RODCIS1 = 106;
		internal const int ZOZNAMUPVSOKNO_SC_OBEC = 102;
		internal const int UpvsPersonalNumberScId = 104;
		internal const int UpvsPersonalNumberSc1Id = 122;
		internal const int UpvsPersonalNumberSc2Id = 123;
		internal const int UpvsPersonalNumberSc4Id = 125;
		internal const int UpvsPersonalNumberSc5Id = 126;
		internal const int ZOZNAMUPVSOKNO_SC_RODCIS = 100;
		internal const int ZOZNAMUPVSOKNO_SC_RODCIS1 = 124;
		internal const int ZOZNAMUPVSOKNO_SC_ULICA = 101;
		internal const int ZOZNAMUPVSOKNO_SC_ULICA1 = 127;
		internal const int ZOZNAMUPVSOKNO_TXTID_UPVS = 103;
		internal const int UpvsTypeId = 112;
		/// <summary>
		/// JournalPersonalNumberSc1Id to Sc3Id hold the top values 133–135, above the six
		/// ZURNALOKNO group boxes at 127–132, so the journal set ends at 135 while the UPVS set
		/// ends at 127.
		/// </summary>
		internal const int JournalTimeId = 108;
		internal const int ZURNALOKNO_DATUM = 107;
		internal const int JournalFaxId = 121;
		internal const int ZURNALOKNO_FIXEDTEXT19 = 126;
		internal const int ZURNALOKNO_FIXEDTEXT25 = 122;
		internal const int ZURNALOKNO_FIXEDTEXT26 = 123;
		internal const int ZURNALOKNO_FIXEDTEXT27 = 124;
		internal const int ZURNALOKNO_GROUPBOX1 = 127;
		internal const int ZURNALOKNO_GROUPBOX2 = 128;
		internal const int ZURNALOKNO_GROUPBOX3 = 129;
		internal const int ZURNALOKNO_GROUPBOX4 = 130;
		internal const int ZURNALOKNO_GROUPBOX5 = 131;
		internal const int ZURNALOKNO_GROUPBOX6 = 132;
		internal const int JournalCodeId = 109;
		internal const int ZURNALOKNO_MENO = 111;
		internal const int JournalTitleId = 117;
		internal const int ZURNALOKNO_OBEC = 118;
		internal const int JournalNoteId = 125;
		internal const int ZURNALOKNO_PRAV = 113;
		internal const int ZURNALOKNO_PRIEZVISKO = 110;
		internal const int JournalPostalCodeId = 116;
		internal const int JournalPersonalNumberId = 114;
		internal const int ZURNALOKNO_RODCIS = 106;
		internal const int ZURNALOKNO_SC_OBEC = 102;
		internal const int JournalPostalCodeScId = 103;
		internal const int JournalPersonalNumberScId = 105;
		internal const int JournalPersonalNumberSc1Id = 133;
		internal const int JournalPersonalNumberSc2Id = 134;
		internal const int JournalPersonalNumberSc3Id = 135;
		internal const int ZURNALOKNO_SC_RODCIS = 100;
		internal const int ZURNALOKNO_SC_TELEFON = 104;
		internal const int ZURNALOKNO_SC_ULICA = 101;
		internal const int ZURNALOKNO_STATT = 119;
		internal const int ZURNALOKNO_TELEFON = 120;
		internal const int ZURNALOKNO_TITUL = 112;
		internal const int ZURNALOKNO_ULICA = 115;
	}
}

/// <summary>
/// ZobrazOkno2015 derives from DialogWindow and only declares fields, 166 of them, the same count
/// as the WindowControlIds constants. As reference-type fields they start out null, so code that
/// reads one before it is assigned gets a NullReferenceException. They are protected, so derived
/// dialogs can reach the controls directly.
/// </summary>
public class ZobrazOkno2015 : DialogWindow
{
	/// <summary>
	/// Read against the similarly named WindowControlIds constants, these fields are declared in
	/// ascending identifier order. Edit15 (100), oDCFixedText1 (101), Edit16 (102) and Edit17 (103)
	/// run straight through to oDCFixedText56 (265), which makes a field's position a quick guide
	/// to its number.
	/// </summary>
	protected SingleLineEdit Edit15;
	protected FixedText oDCFixedText1;
	protected SingleLineEdit Edit16;
	protected SingleLineEdit Edit17;
	protected SingleLineEdit Edit18A;
	protected FixedText oDCFixedText2;
	protected FixedText oDCFixedText3;
	/// <summary>
	/// The group box follows the ascending order too: Edit18A is 104, oDCFixedText2 105,
	/// oDCFixedText3 106, oDCGroupBox1 107 and Edit18B 108. That is why the box is declared between
	/// the A and B edits of its row.
	/// </summary>
	protected GroupBox oDCGroupBox1;
	protected SingleLineEdit Edit18B;
	protected SingleLineEdit Edit18C;
	protected SingleLineEdit Edit18D;
	protected SingleLineEdit Edit18E;
	protected SingleLineEdit Edit18F;
	protected SingleLineEdit Edit18G;
	protected FixedText oDCFixedText4;
	protected FixedText oDCFixedText5;
	protected FixedText oDCFixedText6;
	protected FixedText oDCFixedText7;
	protected FixedText oDCFixedText8;
	protected FixedText oDCFixedText9;
	protected FixedText oDCFixedText10;
	protected SingleLineEdit Edit19;
	protected FixedText oDCFixedText11;
	/// <summary>
	/// TextLabel fields are FixedText like the oDCFixedText ones. Only their row number and letter,
	/// here 18 with A to G, tie them to the Edit18 fields.
	/// </summary>
	protected FixedText TextLabel18A;
	protected FixedText TextLabel18B;
	protected FixedText TextLabel18C;
	protected FixedText TextLabel18D;
	protected FixedText TextLabel18E;
	protected FixedText TextLabel18F;
	protected FixedText TextLabel18G;
	protected SingleLineEdit Edit20;
	protected SingleLineEdit Edit21;
	protected FixedText oDCFixedText12;
	protected FixedText oDCFixedText13;
	/// <summary>
	/// Rows 22 to 25 each declare the A edit, then the group box, then edits B to G, then seven
	/// oDCFixedText fields and seven TextLabel fields. This mirrors the 22-step identifier layout
	/// of those rows.
	/// </summary>
	protected SingleLineEdit Edit22A;
	protected GroupBox oDCGroupBox2;
	protected SingleLineEdit Edit22B;
	protected SingleLineEdit Edit22C;
	protected SingleLineEdit Edit22D;
	protected SingleLineEdit Edit22E;
	protected SingleLineEdit Edit22F;
	protected SingleLineEdit Edit22G;
	protected FixedText oDCFixedText14;
	protected FixedText oDCFixedText15;
	protected FixedText oDCFixedText16;
	protected FixedText oDCFixedText17;
	protected FixedText oDCFixedText18;
	protected FixedText oDCFixedText19;
	protected FixedText oDCFixedText20;
	protected FixedText TextLabel22A;
	protected FixedText TextLabel22B;
	protected FixedText TextLabel22C;
	protected FixedText TextLabel22D;
	protected FixedText TextLabel22E;
	protected FixedText TextLabel22F;
	protected FixedText TextLabel22G;
	protected SingleLineEdit Edit23A;
	protected GroupBox oDCGroupBox3;
	protected SingleLineEdit Edit23B;
	protected SingleLineEdit Edit23C;
	protected SingleLineEdit Edit23D;
	protected SingleLineEdit Edit23E;
	protected SingleLineEdit Edit23F;
	protected SingleLineEdit Edit23G;
	protected FixedText oDCFixedText21;
	protected FixedText oDCFixedText22;
	protected FixedText oDCFixedText23;
	protected FixedText oDCFixedText24;
	protected FixedText oDCFixedText25;
	protected FixedText oDCFixedText26;
	protected FixedText oDCFixedText27;
	protected FixedText TextLabel23A;
	protected FixedText TextLabel23B;
	protected FixedText TextLabel23C;
	protected FixedText TextLabel23D;
	protected FixedText TextLabel23E;
	protected FixedText TextLabel23F;
	protected FixedText TextLabel23G;
	protected SingleLineEdit Edit24A;
	protected GroupBox oDCGroupBox4;
	protected SingleLineEdit Edit24B;
	protected SingleLineEdit Edit24C;
	protected SingleLineEdit Edit24D;
	protected SingleLineEdit Edit24E;
	protected SingleLineEdit Edit24F;
	protected SingleLineEdit Edit24G;
	protected FixedText oDCFixedText28;
	protected FixedText oDCFixedText29;
	protected FixedText oDCFixedText30;
	protected FixedText oDCFixedText31;
	protected FixedText oDCFixedText32;
	protected FixedText oDCFixedText33;
	protected FixedText oDCFixedText34;
	protected FixedText TextLabel24A;
	protected FixedText TextLabel24B;
	protected FixedText TextLabel24C;
	protected FixedText TextLabel24D;
	protected FixedText TextLabel24E;
	protected FixedText TextLabel24F;
	protected FixedText TextLabel24G;
	protected SingleLineEdit Edit25A;
	protected GroupBox oDCGroupBox5;
	protected SingleLineEdit Edit25B;
	protected SingleLineEdit Edit25C;
	protected SingleLineEdit Edit25D;
	protected SingleLineEdit Edit25E;
	protected SingleLineEdit Edit25F;
	protected SingleLineEdit Edit25G;
	protected FixedText oDCFixedText35;
	protected FixedText oDCFixedText36;
	protected FixedText oDCFixedText37;
	protected FixedText oDCFixedText38;
	protected FixedText oDCFixedText39;
	protected FixedText oDCFixedText40;
	protected FixedText oDCFixedText41;
	protected FixedText TextLabel25A;
	protected FixedText TextLabel25B;
	protected FixedText TextLabel25C;
	protected FixedText TextLabel25D;
	protected FixedText TextLabel25E;
	protected FixedText TextLabel25F;
	protected FixedText TextLabel25G;
	/// <summary>
	/// Edit26, Edit28 and Edit29 come before Edit27 because their identifiers are 222, 224 and 225,
	/// while Edit27's is 233.
	/// </summary>
	protected SingleLineEdit Edit26;
	protected FixedText oDCFixedText42;
	protected SingleLineEdit Edit28;
	protected SingleLineEdit Edit29;
	protected FixedText oDCFixedText43;
	protected FixedText oDCFixedText44;
	/// <summary>
	/// The four oDCtxt labels follow the 228 to 231 identifiers in ascending order.
	/// oDCtxtPriezvisko therefore falls in the 229 slot, which WindowControlIds names
	/// SurnameTextId.
	/// </summary>
	protected FixedText oDCtxtRodcis;
	protected FixedText oDCtxtPriezvisko;
	protected FixedText oDCtxtUlica;
	protected FixedText oDCtxtParcela;
	/// <summary>
	/// ErrorEdit29 is an edit box, not a label. Its identifier 232 places it right after the oDCtxt
	/// labels and just before Edit27 (233).
	/// </summary>
	protected SingleLineEdit ErrorEdit29;
	protected SingleLineEdit Edit27;
	protected FixedText oDCFixedText45;
	protected SingleLineEdit Edit18H;
	protected SingleLineEdit Edit18I;
	protected FixedText oDCFixedText46;
	protected FixedText oDCFixedText47;
	protected SingleLineEdit Edit22I;
	protected SingleLineEdit Edit22H;
	protected SingleLineEdit Edit24H;
	protected SingleLineEdit Edit24I;
	protected SingleLineEdit Edit23I;
	protected SingleLineEdit Edit23H;
	protected SingleLineEdit Edit25I;
	protected SingleLineEdit Edit25H;
	protected FixedText oDCFixedText48;
	protected FixedText oDCFixedText49;
	protected FixedText oDCFixedText50;
	protected FixedText oDCFixedText51;
	protected FixedText oDCFixedText52;
	protected FixedText oDCFixedText53;
	protected FixedText oDCFixedText54;
	protected FixedText oDCFixedText55;
	protected FixedText TextLabel18H;
	protected FixedText TextLabel18I;
	protected FixedText TextLabel22H;
	protected FixedText TextLabel22I;
	protected FixedText TextLabel23H;
	protected FixedText TextLabel23I;
	protected FixedText TextLabel24H;
	protected FixedText TextLabel24I;
	protected FixedText TextLabel25H;
	protected FixedText TextLabel25I;
	protected FixedText oDCFixedText56;
}
