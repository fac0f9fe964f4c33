#pragma warning disable 108

internal static partial class ControlSymbols

{

	/// <summary>
	/// IcoSymbol at the bottom is set from this field, so both names hold the very same object;
	/// changing this string changes what IcoSymbol carries as well. ICO1, ICOU and ICO_RC further
	/// down are separate symbols with their own text.
	/// </summary>
	internal static readonly XSharp.__Symbol _ico = new XSharp.__Symbol("ICO");



	/// <summary>
	/// In the Symbol-suffix style the string is the field name without the suffix, in upper case:
	/// VlastnikSymbol holds "VLASTNIK". Renaming a field is harmless, but the string is what the
	/// symbol carries, so edit it only together with whatever expects that exact text.
	/// </summary>
	internal static readonly XSharp.__Symbol VlastnikSymbol = new XSharp.__Symbol("VLASTNIK");



	internal static readonly XSharp.__Symbol LvSymbol = new XSharp.__Symbol("LV");



	/// <summary>
	/// UzivatelSymbol at the bottom aliases this instance, while UziSymbol further down is built
	/// from the shorter text "UZI" and is a different symbol.
	/// </summary>
	internal static readonly XSharp.__Symbol _uzivatel = new XSharp.__Symbol("UZIVATEL");



	internal static readonly XSharp.__Symbol ElSymbol = new XSharp.__Symbol("EL");



	internal static readonly XSharp.__Symbol IndSymbol = new XSharp.__Symbol("IND");



	internal static readonly XSharp.__Symbol IdSymbol = new XSharp.__Symbol("ID");



	/// <summary>
	/// CRC, RCI, RC and CRC1 are four separate instances with similar text. This class does no
	/// prefix or partial matching, so taking a neighbouring field yields a different symbol.
	/// </summary>
	internal static readonly XSharp.__Symbol CrcSymbol = new XSharp.__Symbol("CRC");



	internal static readonly XSharp.__Symbol RciSymbol = new XSharp.__Symbol("RCI");



	internal static readonly XSharp.__Symbol RcSymbol = new XSharp.__Symbol("RC");



	internal static readonly XSharp.__Symbol Crc1Symbol = new XSharp.__Symbol("CRC1");



	/// <summary>
	/// SortByPolozkySymbol is assigned from this field, so the mixed-case alias and this underscore
	/// name give one instance, not two.
	/// </summary>
	internal static readonly XSharp.__Symbol _sortbypolozky = new XSharp.__Symbol("SORTBYPOLOZKY");



	internal static readonly XSharp.__Symbol CelSymbol = new XSharp.__Symbol("CEL");



	internal static readonly XSharp.__Symbol UziSymbol = new XSharp.__Symbol("UZI");



	internal static readonly XSharp.__Symbol ClvSymbol = new XSharp.__Symbol("CLV");



	internal static readonly XSharp.__Symbol VlaSymbol = new XSharp.__Symbol("VLA");



	/// <summary>
	/// The RodcisSymbol alias reads this field. Because it is declared near the end of the class,
	/// it sees the instance already created here.
	/// </summary>
	internal static readonly XSharp.__Symbol _rodcis = new XSharp.__Symbol("RODCIS");



	internal static readonly XSharp.__Symbol PriezvSymbol = new XSharp.__Symbol("PRIEZV");



	internal static readonly XSharp.__Symbol CisbytuSymbol = new XSharp.__Symbol("CISBYTU");



	internal static readonly XSharp.__Symbol _supis = new XSharp.__Symbol("SUPIS");



	/// <summary>
	/// Aliased as ParcelaSymbol. The PARCC symbol further down is a distinct instance whose text
	/// only shares a prefix with this one.
	/// </summary>
	internal static readonly XSharp.__Symbol _parcela = new XSharp.__Symbol("PARCELA");



	internal static readonly XSharp.__Symbol AaaSymbol = new XSharp.__Symbol("AAA");



	internal static readonly XSharp.__Symbol _priezvisko = new XSharp.__Symbol("PRIEZVISKO");



	internal static readonly XSharp.__Symbol _ulica = new XSharp.__Symbol("ULICA");



	internal static readonly XSharp.__Symbol PscSymbol = new XSharp.__Symbol("PSC");



	internal static readonly XSharp.__Symbol NazovSymbol = new XSharp.__Symbol("NAZOV");



	internal static readonly XSharp.__Symbol CpaSymbol = new XSharp.__Symbol("CPA");



	/// <summary>
	/// ParccSymbol at the bottom points here. This is unrelated to PARCELA despite the similar
	/// spelling.
	/// </summary>
	internal static readonly XSharp.__Symbol _parcc = new XSharp.__Symbol("PARCC");



	internal static readonly XSharp.__Symbol BnpSymbol = new XSharp.__Symbol("BNP");



	internal static readonly XSharp.__Symbol CibSymbol = new XSharp.__Symbol("CIB");



	internal static readonly XSharp.__Symbol CivSymbol = new XSharp.__Symbol("CIV");



	internal static readonly XSharp.__Symbol PecSymbol = new XSharp.__Symbol("PEC");



	internal static readonly XSharp.__Symbol VymSymbol = new XSharp.__Symbol("VYM");



	internal static readonly XSharp.__Symbol PkkSymbol = new XSharp.__Symbol("PKK");



	internal static readonly XSharp.__Symbol PcsSymbol = new XSharp.__Symbol("PCS");



	/// <summary>
	/// Aliased as KatasterSymbol. KATVIEWPA, KATVIEWBP and the other KATVIEW names further down are
	/// separate symbols, not derived from this one.
	/// </summary>
	internal static readonly XSharp.__Symbol _kataster = new XSharp.__Symbol("KATASTER");



	internal static readonly XSharp.__Symbol _prav = new XSharp.__Symbol("PRAV");



	internal static readonly XSharp.__Symbol TmstSymbol = new XSharp.__Symbol("TMST");



	internal static readonly XSharp.__Symbol DrpSymbol = new XSharp.__Symbol("DRP");



	internal static readonly XSharp.__Symbol _popis = new XSharp.__Symbol("POPIS");



	internal static readonly XSharp.__Symbol KodSymbol = new XSharp.__Symbol("KOD");



	internal static readonly XSharp.__Symbol _meno = new XSharp.__Symbol("MENO");



	internal static readonly XSharp.__Symbol _titul = new XSharp.__Symbol("TITUL");



	internal static readonly XSharp.__Symbol _icou = new XSharp.__Symbol("ICOU");



	internal static readonly XSharp.__Symbol DruhSymbol = new XSharp.__Symbol("DRUH");



	internal static readonly XSharp.__Symbol _katviewpa = new XSharp.__Symbol("KATVIEWPA");



	/// <summary>
	/// The ICO1 text differs from ICO above, so the two are unequal instances even though both come
	/// from the same stem.
	/// </summary>
	internal static readonly XSharp.__Symbol _ico1 = new XSharp.__Symbol("ICO1");



	/// <summary>
	/// The FIXEDTEXT fields appear out of numeric order (1, 2, 7, 4, 5, 6, 8, 9, 10, 3). Field
	/// order matters here only for the alias line at the bottom, so new numbers can go anywhere
	/// above it.
	/// </summary>
	internal static readonly XSharp.__Symbol _fixedtext1 = new XSharp.__Symbol("FIXEDTEXT1");



	internal static readonly XSharp.__Symbol _fixedtext2 = new XSharp.__Symbol("FIXEDTEXT2");



	internal static readonly XSharp.__Symbol BtnhladajSymbol = new XSharp.__Symbol("BTNHLADAJ");



	internal static readonly XSharp.__Symbol BtnnavratSymbol = new XSharp.__Symbol("BTNNAVRAT");



	internal static readonly XSharp.__Symbol KatviewbpSymbol = new XSharp.__Symbol("KATVIEWBP");



	/// <summary>
	/// Here the underscore sits inside the name and is kept in the text: _katview_dzn holds
	/// "KATVIEW_DZN", and _katview_byty likewise.
	/// </summary>
	internal static readonly XSharp.__Symbol _katview_dzn = new XSharp.__Symbol("KATVIEW_DZN");



	internal static readonly XSharp.__Symbol _katview_byty = new XSharp.__Symbol("KATVIEW_BYTY");



	internal static readonly XSharp.__Symbol _groupbox1 = new XSharp.__Symbol("GROUPBOX1");



	internal static readonly XSharp.__Symbol _groupbox2 = new XSharp.__Symbol("GROUPBOX2");



	internal static readonly XSharp.__Symbol _groupbox3 = new XSharp.__Symbol("GROUPBOX3");



	internal static readonly XSharp.__Symbol _fixedtext7 = new XSharp.__Symbol("FIXEDTEXT7");



	internal static readonly XSharp.__Symbol _fixedtext4 = new XSharp.__Symbol("FIXEDTEXT4");



	internal static readonly XSharp.__Symbol KatviewcsSymbol = new XSharp.__Symbol("KATVIEWCS");



	internal static readonly XSharp.__Symbol _fixedtext5 = new XSharp.__Symbol("FIXEDTEXT5");



	internal static readonly XSharp.__Symbol _btntlackn = new XSharp.__Symbol("BTNTLACKN");



	internal static readonly XSharp.__Symbol BtntlacdznSymbol = new XSharp.__Symbol("BTNTLACDZN");



	/// <summary>
	/// The text equals the field name minus the suffix, so BtnvlastnikSymbol carries "BTNVLASTNIK"
	/// and not "VLASTNIK". The two are different symbols.
	/// </summary>
	internal static readonly XSharp.__Symbol BtnvlastnikSymbol = new XSharp.__Symbol("BTNVLASTNIK");



	internal static readonly XSharp.__Symbol _fixedtext6 = new XSharp.__Symbol("FIXEDTEXT6");



	internal static readonly XSharp.__Symbol _fixedtext8 = new XSharp.__Symbol("FIXEDTEXT8");



	internal static readonly XSharp.__Symbol _fixedtext9 = new XSharp.__Symbol("FIXEDTEXT9");



	internal static readonly XSharp.__Symbol _fixedtext10 = new XSharp.__Symbol("FIXEDTEXT10");



	internal static readonly XSharp.__Symbol _dlgkataster = new XSharp.__Symbol("DLGKATASTER");



	internal static readonly XSharp.__Symbol SkratkaSymbol = new XSharp.__Symbol("SKRATKA");



	/// <summary>
	/// VymeraSymbol aliases this field. The VYMERA1 field below it is its own instance, and so is
	/// VYM above.
	/// </summary>
	internal static readonly XSharp.__Symbol _vymera = new XSharp.__Symbol("VYMERA");



	internal static readonly XSharp.__Symbol _vymera1 = new XSharp.__Symbol("VYMERA1");



	internal static readonly XSharp.__Symbol _poplatnik = new XSharp.__Symbol("POPLATNIK");



	internal static readonly XSharp.__Symbol KuSymbol = new XSharp.__Symbol("KU");



	internal static readonly XSharp.__Symbol DrsSymbol = new XSharp.__Symbol("DRS");



	internal static readonly XSharp.__Symbol R13Symbol = new XSharp.__Symbol("R13");



	/// <summary>
	/// R15 and R15A are separate. The lower-case a in R15aSymbol becomes upper case in the text
	/// "R15A", so search by the string rather than the field name.
	/// </summary>
	internal static readonly XSharp.__Symbol R15Symbol = new XSharp.__Symbol("R15");



	internal static readonly XSharp.__Symbol R15aSymbol = new XSharp.__Symbol("R15A");



	internal static readonly XSharp.__Symbol _cisku = new XSharp.__Symbol("CISKU");



	internal static readonly XSharp.__Symbol VsSymbol = new XSharp.__Symbol("VS");



	/// <summary>
	/// The field name drops the underscore that the text keeps: PDanSymbol holds "P_DAN". The
	/// string therefore can't be rebuilt from the field name alone, and DanSymbol just below holds
	/// plain "DAN".
	/// </summary>
	internal static readonly XSharp.__Symbol PDanSymbol = new XSharp.__Symbol("P_DAN");



	internal static readonly XSharp.__Symbol DanSymbol = new XSharp.__Symbol("DAN");



	internal static readonly XSharp.__Symbol R19Symbol = new XSharp.__Symbol("R19");



	internal static readonly XSharp.__Symbol _listvlastnik = new XSharp.__Symbol("LISTVLASTNIK");



	internal static readonly XSharp.__Symbol BtnpohladSymbol = new XSharp.__Symbol("BTNPOHLAD");



	internal static readonly XSharp.__Symbol BtnokzapisSymbol = new XSharp.__Symbol("BTNOKZAPIS");



	internal static readonly XSharp.__Symbol _txtzapis = new XSharp.__Symbol("TXTZAPIS");



	internal static readonly XSharp.__Symbol _clearall = new XSharp.__Symbol("CLEARALL");



	internal static readonly XSharp.__Symbol _listuzivatel = new XSharp.__Symbol("LISTUZIVATEL");



	/// <summary>
	/// The underscore stays in the text, so this is "ICO_RC", a fourth symbol next to ICO, ICO1 and
	/// ICOU.
	/// </summary>
	internal static readonly XSharp.__Symbol _ico_rc = new XSharp.__Symbol("ICO_RC");



	internal static readonly XSharp.__Symbol _btnoslobod = new XSharp.__Symbol("BTNOSLOBOD");



	internal static readonly XSharp.__Symbol _fixedtext3 = new XSharp.__Symbol("FIXEDTEXT3");



	internal static readonly XSharp.__Symbol BtnzapisrodcisSymbol = new XSharp.__Symbol("BTNZAPISRODCIS");



	/// <summary>
	/// Btnzapisrodcis1Symbol differs from BtnzapisrodcisSymbol only by the trailing 1 in its text,
	/// which makes them two separate instances.
	/// </summary>
	internal static readonly XSharp.__Symbol Btnzapisrodcis1Symbol = new XSharp.__Symbol("BTNZAPISRODCIS1");



	internal static readonly XSharp.__Symbol BtnhladajvsSymbol = new XSharp.__Symbol("BTNHLADAJVS");



	internal static readonly XSharp.__Symbol DlgvybervlastnikSymbol = new XSharp.__Symbol("DLGVYBERVLASTNIK");



	internal static readonly XSharp.__Symbol ZalozkyzostSymbol = new XSharp.__Symbol("ZALOZKYZOST");



	internal static readonly XSharp.__Symbol DlgzostavySymbol = new XSharp.__Symbol("DLGZOSTAVY");



	internal static readonly XSharp.__Symbol _zalozkakat = new XSharp.__Symbol("ZALOZKAKAT");



	internal static readonly XSharp.__Symbol ZalozkadznSymbol = new XSharp.__Symbol("ZALOZKADZN");



	internal static readonly XSharp.__Symbol BtnokdznSymbol = new XSharp.__Symbol("BTNOKDZN");



	internal static readonly XSharp.__Symbol _chkprav = new XSharp.__Symbol("CHKPRAV");



	internal static readonly XSharp.__Symbol ChkfyzSymbol = new XSharp.__Symbol("CHKFYZ");



	internal static readonly XSharp.__Symbol _chkbyt = new XSharp.__Symbol("CHKBYT");



	internal static readonly XSharp.__Symbol _chkstavby = new XSharp.__Symbol("CHKSTAVBY");



	internal static readonly XSharp.__Symbol _groupbox5 = new XSharp.__Symbol("GROUPBOX5");



	internal static readonly XSharp.__Symbol ChkpozemkySymbol = new XSharp.__Symbol("CHKPOZEMKY");



	/// <summary>
	/// This RAD...DZN... run has ten fields: six that combine BYTY/NEBYTY with EXIST, BPNOEXIST or
	/// NOEXIST, then two PARCELY and two ICO variants, each ending in EXIST or NOEXIST. Unlike the
	/// KN run below it, it has no STAVBY pair.
	/// </summary>
	internal static readonly XSharp.__Symbol RadnebytydznexistSymbol = new XSharp.__Symbol("RADNEBYTYDZNEXIST");



	internal static readonly XSharp.__Symbol RadnebytydznbpnoexistSymbol = new XSharp.__Symbol("RADNEBYTYDZNBPNOEXIST");



	internal static readonly XSharp.__Symbol RadnebytydznnoexistSymbol = new XSharp.__Symbol("RADNEBYTYDZNNOEXIST");



	internal static readonly XSharp.__Symbol RadbytydznexistSymbol = new XSharp.__Symbol("RADBYTYDZNEXIST");



	internal static readonly XSharp.__Symbol RadbytydznbpnoexistSymbol = new XSharp.__Symbol("RADBYTYDZNBPNOEXIST");



	internal static readonly XSharp.__Symbol RadbytydznnoexistSymbol = new XSharp.__Symbol("RADBYTYDZNNOEXIST");



	internal static readonly XSharp.__Symbol _radparcelydznexist = new XSharp.__Symbol("RADPARCELYDZNEXIST");



	internal static readonly XSharp.__Symbol _radparcelydznnoexist = new XSharp.__Symbol("RADPARCELYDZNNOEXIST");



	internal static readonly XSharp.__Symbol _radicodznexist = new XSharp.__Symbol("RADICODZNEXIST");



	internal static readonly XSharp.__Symbol _radicodznnoexist = new XSharp.__Symbol("RADICODZNNOEXIST");



	internal static readonly XSharp.__Symbol _chkall = new XSharp.__Symbol("CHKALL");



	internal static readonly XSharp.__Symbol _radiobuttongroup1 = new XSharp.__Symbol("RADIOBUTTONGROUP1");



	internal static readonly XSharp.__Symbol _filtervlastnik = new XSharp.__Symbol("FILTERVLASTNIK");



	internal static readonly XSharp.__Symbol BtnokknSymbol = new XSharp.__Symbol("BTNOKKN");



	/// <summary>
	/// CHKKPV1 to CHKKPV3 are declared here and CHKKPV0 much further down. Their order carries no
	/// meaning, because each is reached through its own field.
	/// </summary>
	internal static readonly XSharp.__Symbol Chkkpv1Symbol = new XSharp.__Symbol("CHKKPV1");



	internal static readonly XSharp.__Symbol Chkkpv2Symbol = new XSharp.__Symbol("CHKKPV2");



	internal static readonly XSharp.__Symbol Chkkpv3Symbol = new XSharp.__Symbol("CHKKPV3");



	internal static readonly XSharp.__Symbol _chkparc = new XSharp.__Symbol("CHKPARC");



	internal static readonly XSharp.__Symbol ChkvlastnikSymbol = new XSharp.__Symbol("CHKVLASTNIK");



	/// <summary>
	/// The KN counterpart of the DZN run has twelve fields. It holds the same six BYTY/NEBYTY
	/// combinations in a different order, plus EXIST/NOEXIST pairs for STAVBY, PARCELY and ICO.
	/// </summary>
	internal static readonly XSharp.__Symbol RadbytyknbpnoexistSymbol = new XSharp.__Symbol("RADBYTYKNBPNOEXIST");



	internal static readonly XSharp.__Symbol RadnebytyknbpnoexistSymbol = new XSharp.__Symbol("RADNEBYTYKNBPNOEXIST");



	internal static readonly XSharp.__Symbol _radnebytyknexist = new XSharp.__Symbol("RADNEBYTYKNEXIST");



	internal static readonly XSharp.__Symbol RadnebytyknnoexistSymbol = new XSharp.__Symbol("RADNEBYTYKNNOEXIST");



	internal static readonly XSharp.__Symbol _radbytyknexist = new XSharp.__Symbol("RADBYTYKNEXIST");



	internal static readonly XSharp.__Symbol RadbytyknnoexistSymbol = new XSharp.__Symbol("RADBYTYKNNOEXIST");



	internal static readonly XSharp.__Symbol _radstavbyknexist = new XSharp.__Symbol("RADSTAVBYKNEXIST");



	internal static readonly XSharp.__Symbol _radstavbyknnoexist = new XSharp.__Symbol("RADSTAVBYKNNOEXIST");



	internal static readonly XSharp.__Symbol _radparcelyknexist = new XSharp.__Symbol("RADPARCELYKNEXIST");



	internal static readonly XSharp.__Symbol _radparcelyknnoexist = new XSharp.__Symbol("RADPARCELYKNNOEXIST");



	internal static readonly XSharp.__Symbol _radicoknexist = new XSharp.__Symbol("RADICOKNEXIST");



	internal static readonly XSharp.__Symbol _radicoknnoexist = new XSharp.__Symbol("RADICOKNNOEXIST");



	/// <summary>
	/// It sits apart from CHKKPV1 to CHKKPV3 above but follows the same pattern, with the text
	/// "CHKKPV0".
	/// </summary>
	internal static readonly XSharp.__Symbol Chkkpv0Symbol = new XSharp.__Symbol("CHKKPV0");



	internal static readonly XSharp.__Symbol _chkbezoslobodenych = new XSharp.__Symbol("CHKBEZOSLOBODENYCH");



	internal static readonly XSharp.__Symbol _chkbezplaticov = new XSharp.__Symbol("CHKBEZPLATICOV");



	internal static readonly XSharp.__Symbol ChkbezspoluvlSymbol = new XSharp.__Symbol("CHKBEZSPOLUVL");



	internal static readonly XSharp.__Symbol _filterlv = new XSharp.__Symbol("FILTERLV");



	internal static readonly XSharp.__Symbol _chkibazmeny = new XSharp.__Symbol("CHKIBAZMENY");



	/// <summary>
	/// FILTERKU, FILTERLV and FILTERVLASTNIK share the FILTER prefix but are three independent
	/// instances.
	/// </summary>
	internal static readonly XSharp.__Symbol _filterku = new XSharp.__Symbol("FILTERKU");



	/// <summary>
	/// This is the last field built from a string. The alias declaration after it copies references
	/// from fields above, which are already set when it runs. Any initializer in another part of
	/// this partial class must not read these fields, because C# leaves the order between files
	/// unspecified.
	/// </summary>
	internal static readonly XSharp.__Symbol _radiobuttongroup2 = new XSharp.__Symbol("RADIOBUTTONGROUP2");

	/// <summary>
	/// The same symbols under the names some files use for them (IcoSymbol for _ico ...).
	/// </summary>
	internal static readonly XSharp.__Symbol IcoSymbol = _ico, KatasterSymbol = _kataster, ParcelaSymbol = _parcela, VymeraSymbol = _vymera,
		ParccSymbol = _parcc, RodcisSymbol = _rodcis, SortByPolozkySymbol = _sortbypolozky, UzivatelSymbol = _uzivatel;
}
#pragma warning restore 108
