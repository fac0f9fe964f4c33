/*
 * Collects the integer control IDs of five dialog windows as compile-time constants, each name
 * prefixed by its window: DLGKATASTER_, DLGVYBERVLASTNIK_, DLGZOSTAVY_, ZALOZKADZN_ and
 * ZALOZKAKAT_. The class holds no state and has no methods, and callers read a constant to address
 * one control of the matching window. Many names echo a control field of that window's class, such
 * as DLGVYBERVLASTNIK_LISTVLASTNIK for oDClistVlastnik. Every group starts at 100 and numbers
 * repeat across groups, so a value identifies a control only together with its prefix.
 */
namespace Kataster06
{
/// <summary>
/// Being static with only const members, the class is never instantiated; C# copies each const
/// value into the code that uses it at compile time, so a changed value takes effect only after
/// that code is rebuilt.
/// </summary>
internal static class KatasterDialogIds
{
    /// <summary>
    /// The 28 DLGKATASTER_ IDs use each value from 100 to 127 exactly once, KATVIEWPA at 100 up to
    /// FIXEDTEXT10 at 127, so a further control here needs a value outside that range to avoid a
    /// clash.
    /// </summary>
    public const int DLGKATASTER_BTNHLADAJ = 109;
    public const int DLGKATASTER_BTNNAVRAT = 110;
    public const int DLGKATASTER_BTNTLACDZN = 122;
    public const int DLGKATASTER_BTNTLACKN = 121;
    public const int DLGKATASTER_BTNVLASTNIK = 123;
    public const int DLGKATASTER_CISBYTU = 102;
    public const int DLGKATASTER_EL = 106;
    public const int DLGKATASTER_FIXEDTEXT1 = 107;
    public const int DLGKATASTER_FIXEDTEXT10 = 127;
    public const int DLGKATASTER_FIXEDTEXT2 = 108;
    public const int DLGKATASTER_FIXEDTEXT4 = 118;
    public const int DLGKATASTER_FIXEDTEXT5 = 120;
    public const int DLGKATASTER_FIXEDTEXT6 = 124;
    public const int DLGKATASTER_FIXEDTEXT7 = 117;
    public const int DLGKATASTER_FIXEDTEXT8 = 125;
    public const int DLGKATASTER_FIXEDTEXT9 = 126;
    public const int DLGKATASTER_GROUPBOX1 = 114;
    public const int DLGKATASTER_GROUPBOX2 = 115;
    public const int DLGKATASTER_GROUPBOX3 = 116;
    public const int DLGKATASTER_ICO1 = 104;
    public const int DLGKATASTER_KATVIEW_BYTY = 113;
    public const int DLGKATASTER_KATVIEW_DZN = 112;
    public const int DLGKATASTER_KATVIEWBP = 111;
    public const int DLGKATASTER_KATVIEWCS = 119;
    public const int DLGKATASTER_KATVIEWPA = 100;
    public const int DLGKATASTER_LV = 105;
    public const int DLGKATASTER_PARCELA = 101;
    public const int DLGKATASTER_RODCIS = 103;
    /// <summary>
    /// The 27 DLGVYBERVLASTNIK_ IDs fill 100 through 126 once each, and DlgVyberVlastnik declares
    /// its fields in that numeric order, so ID n is field number n - 100 counting from zero.
    /// </summary>
    public const int DLGVYBERVLASTNIK_BTNHLADAJ = 108;
    public const int DLGVYBERVLASTNIK_BTNHLADAJVS = 126;
    public const int DLGVYBERVLASTNIK_BTNNAVRAT = 102;
    public const int DLGVYBERVLASTNIK_BTNOKZAPIS = 103;
    public const int DLGVYBERVLASTNIK_BTNOSLOBOD = 117;
    public const int DLGVYBERVLASTNIK_BTNPOHLAD = 101;
    public const int DLGVYBERVLASTNIK_BTNZAPISRODCIS = 123;
    public const int DLGVYBERVLASTNIK_BTNZAPISRODCIS1 = 125;
    public const int DLGVYBERVLASTNIK_CLEARALL = 113;
    public const int DLGVYBERVLASTNIK_FIXEDTEXT1 = 107;
    public const int DLGVYBERVLASTNIK_FIXEDTEXT2 = 118;
    public const int DLGVYBERVLASTNIK_FIXEDTEXT3 = 119;
    public const int DLGVYBERVLASTNIK_FIXEDTEXT4 = 120;
    public const int DLGVYBERVLASTNIK_FIXEDTEXT5 = 121;
    public const int DLGVYBERVLASTNIK_FIXEDTEXT6 = 124;
    public const int DLGVYBERVLASTNIK_GROUPBOX1 = 111;
    public const int DLGVYBERVLASTNIK_GROUPBOX2 = 112;
    public const int DLGVYBERVLASTNIK_ICO = 109;
    public const int DLGVYBERVLASTNIK_ICO_RC = 115;
    public const int DLGVYBERVLASTNIK_LISTUZIVATEL = 114;
    public const int DLGVYBERVLASTNIK_LISTVLASTNIK = 100;
    public const int DLGVYBERVLASTNIK_LV = 116;
    public const int DLGVYBERVLASTNIK_MENO = 105;
    public const int DLGVYBERVLASTNIK_PRIEZVISKO = 104;
    public const int DLGVYBERVLASTNIK_TXTZAPIS = 110;
    public const int DLGVYBERVLASTNIK_ULICA = 106;
    public const int DLGVYBERVLASTNIK_VS = 122;
    /// <summary>
    /// The nine DLGZOSTAVY_ IDs fill 100 through 108 once each; ZALOZKYZOST at 107 is the tab
    /// control that holds the two page dialogs.
    /// </summary>
    public const int DLGZOSTAVY_BTNBYTVL = 103;
    public const int DLGZOSTAVY_BTNDIAKRITIKA = 105;
    public const int DLGZOSTAVY_BTNNAPLNICO = 101;
    public const int DLGZOSTAVY_BTNNAPLNUZ = 108;
    public const int DLGZOSTAVY_BTNNAPLNVL = 106;
    public const int DLGZOSTAVY_BTNNAVRAT = 100;
    public const int DLGZOSTAVY_BTNODBLOKUJ = 104;
    public const int DLGZOSTAVY_BTNSNAPLNVL = 102;
    public const int DLGZOSTAVY_ZALOZKYZOST = 107;
    /// <summary>
    /// The 24 ZALOZKADZN_ IDs fill 100 through 123 once each, and ZalozkaDzN declares its fields in
    /// ascending ID order.
    /// </summary>
    public const int ZALOZKADZN_BTNOKDZN = 100;
    public const int ZALOZKADZN_FIXEDTEXT5 = 107;
    public const int ZALOZKADZN_FIXEDTEXT6 = 121;
    public const int ZALOZKADZN_FIXEDTEXT7 = 122;
    public const int ZALOZKADZN_GROUPBOX1 = 120;
    public const int ZALOZKADZN_GROUPBOX5 = 105;
    /// <summary>
    /// Names are not listed in numeric order: CHKALL is 119 while CHKBYT is 103, so find a value by
    /// its name, not by its place in the list.
    /// </summary>
    public const int ZALOZKADZN_CHKALL = 119;
    public const int ZALOZKADZN_CHKBYT = 103;
    public const int ZALOZKADZN_CHKFYZ = 102;
    public const int ZALOZKADZN_CHKPODLOMENIE = 123;
    public const int ZALOZKADZN_CHKPOZEMKY = 106;
    public const int ZALOZKADZN_CHKPRAV = 101;
    public const int ZALOZKADZN_CHKSTAVBY = 104;
    public const int ZALOZKADZN_RADBYTYDZNBPNOEXIST = 113;
    public const int ZALOZKADZN_RADBYTYDZNEXIST = 112;
    public const int ZALOZKADZN_RADBYTYDZNNOEXIST = 114;
    public const int ZALOZKADZN_RADICODZNEXIST = 117;
    public const int ZALOZKADZN_RADICODZNNOEXIST = 118;
    public const int ZALOZKADZN_RADIOBUTTONGROUP1 = 108;
    public const int ZALOZKADZN_RADNEBYTYDZNBPNOEXIST = 110;
    public const int ZALOZKADZN_RADNEBYTYDZNEXIST = 109;
    public const int ZALOZKADZN_RADNEBYTYDZNNOEXIST = 111;
    public const int ZALOZKADZN_RADPARCELYDZNEXIST = 115;
    public const int ZALOZKADZN_RADPARCELYDZNNOEXIST = 116;
    /// <summary>
    /// ZALOZKAKAT_ values run from 100 (FIXEDTEXT6) to 135 (FIXEDTEXT9).
    /// </summary>
    public const int ZALOZKAKAT_BTNOKKN = 102;
    public const int ZALOZKAKAT_FILTERKU = 134;
    public const int ZALOZKAKAT_FILTERLV = 131;
    public const int ZALOZKAKAT_FILTERVLASTNIK = 101;
    public const int ZALOZKAKAT_FIXEDTEXT3 = 107;
    public const int ZALOZKAKAT_FIXEDTEXT4 = 108;
    public const int ZALOZKAKAT_FIXEDTEXT5 = 132;
    public const int ZALOZKAKAT_FIXEDTEXT6 = 100;
    public const int ZALOZKAKAT_FIXEDTEXT7 = 111;
    public const int ZALOZKAKAT_FIXEDTEXT8 = 112;
    public const int ZALOZKAKAT_FIXEDTEXT9 = 135;
    public const int ZALOZKAKAT_GROUPBOX1 = 126;
    public const int ZALOZKAKAT_CHKBEZOSLOBODENYCH = 128;
    public const int ZALOZKAKAT_CHKBEZPLATICOV = 129;
    public const int ZALOZKAKAT_CHKBEZSPOLUVL = 130;
    public const int ZALOZKAKAT_CHKIBAZMENY = 133;
    public const int ZALOZKAKAT_CHKKPV0 = 127;
    public const int ZALOZKAKAT_CHKKPV1 = 103;
    public const int ZALOZKAKAT_CHKKPV2 = 104;
    public const int ZALOZKAKAT_CHKKPV3 = 105;
    public const int ZALOZKAKAT_CHKPARC = 106;
    public const int ZALOZKAKAT_CHKPODLOMENIE = 131;
    public const int ZALOZKAKAT_CHKSTAVBY = 110;
    public const int ZALOZKAKAT_CHKVLASTNIK = 109;
    public const int ZALOZKAKAT_RADBYTYKNBPNOEXIST = 114;
    public const int ZALOZKAKAT_RADBYTYKNEXIST = 118;
    public const int ZALOZKAKAT_RADBYTYKNNOEXIST = 119;
    public const int ZALOZKAKAT_RADICOKNEXIST = 124;
    public const int ZALOZKAKAT_RADICOKNNOEXIST = 125;
    /// <summary>
    /// As in ZALOZKADZN_, the radio button group is numbered just below its buttons: 113 here, with
    /// the buttons at 114 through 125.
    /// </summary>
    public const int ZALOZKAKAT_RADIOBUTTONGROUP2 = 113;
    public const int ZALOZKAKAT_RADNEBYTYKNBPNOEXIST = 115;
    public const int ZALOZKAKAT_RADNEBYTYKNEXIST = 116;
    public const int ZALOZKAKAT_RADNEBYTYKNNOEXIST = 117;
    public const int ZALOZKAKAT_RADPARCELYKNEXIST = 122;
    public const int ZALOZKAKAT_RADPARCELYKNNOEXIST = 123;
    public const int ZALOZKAKAT_RADSTAVBYKNEXIST = 120;
    public const int ZALOZKAKAT_RADSTAVBYKNNOEXIST = 121;
}
}
