internal static partial class ControlSymbols
{
    /// <summary>
    /// Each symbol is built once, when the class is first used. The runtime compares the text
    /// passed to the constructor, not the C# field name. Renaming a field changes nothing at run
    /// time, but editing its text gives a different symbol.
    /// </summary>
    internal static readonly XSharp.__Symbol Drs = new XSharp.__Symbol("DRS");
    internal static readonly XSharp.__Symbol Pkk = new XSharp.__Symbol("PKK");
    internal static readonly XSharp.__Symbol Drp = new XSharp.__Symbol("DRP");
    internal static readonly XSharp.__Symbol Drv = new XSharp.__Symbol("DRV");
    internal static readonly XSharp.__Symbol Number = new XSharp.__Symbol("CISLO");
    internal static readonly XSharp.__Symbol BirthNumber = new XSharp.__Symbol("RODCIS");
    internal static readonly XSharp.__Symbol SurnameNoAbc = new XSharp.__Symbol("PRIEZV_BEZ_ABC");
    internal static readonly XSharp.__Symbol FirstName = new XSharp.__Symbol("MENO");
    internal static readonly XSharp.__Symbol Street = new XSharp.__Symbol("ULICA");
    internal static readonly XSharp.__Symbol Clv = new XSharp.__Symbol("CLV");
    internal static readonly XSharp.__Symbol Cadastre = new XSharp.__Symbol("KATASTER");
    /// <summary>
    /// "ICO" is also the suffix of VYBERRODCIS_ICO (102) in SelectRodcisDialogIds.
    /// </summary>
    internal static readonly XSharp.__Symbol Ico = new XSharp.__Symbol("ICO");
    internal static readonly XSharp.__Symbol Rc = new XSharp.__Symbol("RC");
    internal static readonly XSharp.__Symbol Pcs = new XSharp.__Symbol("PCS");
    internal static readonly XSharp.__Symbol Crc = new XSharp.__Symbol("CRC");
    internal static readonly XSharp.__Symbol Crc1 = new XSharp.__Symbol("CRC1");
    internal static readonly XSharp.__Symbol Rci = new XSharp.__Symbol("RCI");
    internal static readonly XSharp.__Symbol Vla = new XSharp.__Symbol("VLA");
    internal static readonly XSharp.__Symbol Identifier = new XSharp.__Symbol("ID");
    internal static readonly XSharp.__Symbol Surname = new XSharp.__Symbol("PRIEZVISKO");
    internal static readonly XSharp.__Symbol PovIco = new XSharp.__Symbol("POV_ICO");
    internal static readonly XSharp.__Symbol Bnp = new XSharp.__Symbol("BNP");
    internal static readonly XSharp.__Symbol Cip = new XSharp.__Symbol("CIP");
    internal static readonly XSharp.__Symbol Cib = new XSharp.__Symbol("CIB");
    internal static readonly XSharp.__Symbol Civ = new XSharp.__Symbol("CIV");
    internal static readonly XSharp.__Symbol Pec = new XSharp.__Symbol("PEC");
    internal static readonly XSharp.__Symbol Vym = new XSharp.__Symbol("VYM");
    internal static readonly XSharp.__Symbol Cit = new XSharp.__Symbol("CIT");
    internal static readonly XSharp.__Symbol Men = new XSharp.__Symbol("MEN");
    internal static readonly XSharp.__Symbol Pvz = new XSharp.__Symbol("PVZ");
    internal static readonly XSharp.__Symbol Aaa = new XSharp.__Symbol("AAA");
    internal static readonly XSharp.__Symbol Cpa = new XSharp.__Symbol("CPA");
    internal static readonly XSharp.__Symbol Cel = new XSharp.__Symbol("CEL");
    internal static readonly XSharp.__Symbol Ump = new XSharp.__Symbol("UMP");
    internal static readonly XSharp.__Symbol Miv = new XSharp.__Symbol("MIV");
    internal static readonly XSharp.__Symbol Uzi = new XSharp.__Symbol("UZI");
    internal static readonly XSharp.__Symbol Sip = new XSharp.__Symbol("SIP");
    internal static readonly XSharp.__Symbol Sek = new XSharp.__Symbol("SEK");
    internal static readonly XSharp.__Symbol Pks = new XSharp.__Symbol("PKS");
    internal static readonly XSharp.__Symbol Rzp = new XSharp.__Symbol("RZP");
    internal static readonly XSharp.__Symbol Ppe = new XSharp.__Symbol("PPE");
    internal static readonly XSharp.__Symbol Kpv = new XSharp.__Symbol("KPV");
    internal static readonly XSharp.__Symbol Tvl = new XSharp.__Symbol("TVL");
    /// <summary>
    /// The control symbols from here on use the same text as the suffixes of the dialog ID
    /// constants below. For example, ButtonPrintChangeVl "BTNTLACZMIENVL" pairs with
    /// ChangeDialogButtonPrintChangeVl = 100.
    /// </summary>
    internal static readonly XSharp.__Symbol ButtonPrintChangeVl = new XSharp.__Symbol("BTNTLACZMIENVL");
    /// <summary>
    /// "BTNNAVRAT" is the back button in both dialogs, with ID 101 in each.
    /// </summary>
    internal static readonly XSharp.__Symbol ButtonBack = new XSharp.__Symbol("BTNNAVRAT");
    internal static readonly XSharp.__Symbol ButtonMarkChanges = new XSharp.__Symbol("BTNOZNACZMENY");
    internal static readonly XSharp.__Symbol GroupBox1 = new XSharp.__Symbol("GROUPBOX1");
    internal static readonly XSharp.__Symbol CheckVl = new XSharp.__Symbol("CHKVL");
    internal static readonly XSharp.__Symbol CheckPa = new XSharp.__Symbol("CHKPA");
    internal static readonly XSharp.__Symbol ButtonPrintChangePa = new XSharp.__Symbol("BTNTLACZMIENPA");
    internal static readonly XSharp.__Symbol CheckCs = new XSharp.__Symbol("CHKCS");
    internal static readonly XSharp.__Symbol CheckBp = new XSharp.__Symbol("CHKBP");
    internal static readonly XSharp.__Symbol CheckUz = new XSharp.__Symbol("CHKUZ");
    internal static readonly XSharp.__Symbol ButtonPrintChangeCs = new XSharp.__Symbol("BTNTLACZMIENCS");
    internal static readonly XSharp.__Symbol ButtonPrintChangeBp = new XSharp.__Symbol("BTNTLACZMIENBP");
    internal static readonly XSharp.__Symbol ButtonPrintChangeUz = new XSharp.__Symbol("BTNTLACZMIENUZ");
    internal static readonly XSharp.__Symbol ButtonOldTables = new XSharp.__Symbol("BTNOLDTABULKY");
    internal static readonly XSharp.__Symbol ButtonUnlock = new XSharp.__Symbol("BTNODBLOKUJ");
    internal static readonly XSharp.__Symbol ButtonNewCadastre = new XSharp.__Symbol("BTNNOVYKATASTER");
    internal static readonly XSharp.__Symbol ButtonCadastreIco = new XSharp.__Symbol("BTNKATASTERICO");
    internal static readonly XSharp.__Symbol ButtonCreateCodeLists = new XSharp.__Symbol("BTNCREATECISELNIKY");
    internal static readonly XSharp.__Symbol ButtonCheckCodeLists = new XSharp.__Symbol("BTNKONTROLACISELNIKOV");
    internal static readonly XSharp.__Symbol ButtonPrintChangeVlOld = new XSharp.__Symbol("BTNTLACZMIENVLOLD");
    internal static readonly XSharp.__Symbol ButtonPrintChangePaOld = new XSharp.__Symbol("BTNTLACZMIENPAOLD");
    internal static readonly XSharp.__Symbol ButtonPrintChangeCsOld = new XSharp.__Symbol("BTNTLACZMIENCSOLD");
    internal static readonly XSharp.__Symbol ButtonPrintChangeBpOld = new XSharp.__Symbol("BTNTLACZMIENBPOLD");
    internal static readonly XSharp.__Symbol ButtonPrintChangeUzOld = new XSharp.__Symbol("BTNTLACZMIENUZOLD");
    internal static readonly XSharp.__Symbol FixedText1 = new XSharp.__Symbol("FIXEDTEXT1");
    internal static readonly XSharp.__Symbol FixedText2 = new XSharp.__Symbol("FIXEDTEXT2");
    internal static readonly XSharp.__Symbol GroupBox2 = new XSharp.__Symbol("GROUPBOX2");
    internal static readonly XSharp.__Symbol ButtonPovIco = new XSharp.__Symbol("BTNPOVICO");
    internal static readonly XSharp.__Symbol ButtonInd = new XSharp.__Symbol("BTNIND");
    internal static readonly XSharp.__Symbol ButtonEvidPoplIco = new XSharp.__Symbol("BTNEVIDPOPLICO");
    internal static readonly XSharp.__Symbol ButtonBuildingVl = new XSharp.__Symbol("BTNBYTVL");
    internal static readonly XSharp.__Symbol ButtonDiacritics = new XSharp.__Symbol("BTNDIAKRITIKA");
    internal static readonly XSharp.__Symbol ButtonFillVlCrc = new XSharp.__Symbol("BTNNAPLNVLCRC");
    internal static readonly XSharp.__Symbol ButtonFillUzCrc = new XSharp.__Symbol("BTNNAPLNUZCRC");
    internal static readonly XSharp.__Symbol TextPovIco = new XSharp.__Symbol("TXTPOVICO");
    internal static readonly XSharp.__Symbol TextInd = new XSharp.__Symbol("TXTIND");
    internal static readonly XSharp.__Symbol ButtonManualFillVlCrc = new XSharp.__Symbol("BTNMANUALNENAPLNENIEVLCRC");
    internal static readonly XSharp.__Symbol ButtonManualFillVlCrc1 = new XSharp.__Symbol("BTNMANUALNENAPLNENIEVLCRC1");
    internal static readonly XSharp.__Symbol ButtonManualFillVlCrc2 = new XSharp.__Symbol("BTNMANUALNENAPLNENIEVLCRC2");
    internal static readonly XSharp.__Symbol ButtonAutomaticFillVlCrc = new XSharp.__Symbol("BTNAUTOMATICKENAPLNENIEVLCRC");
    internal static readonly XSharp.__Symbol ButtonManualFillVlCrc3 = new XSharp.__Symbol("BTNMANUALNENAPLNENIEVLCRC3");
    /// <summary>
    /// TXT1 to TXT5 pair with DLGZMENY_TXT1 to DLGZMENY_TXT5, which are 141 to 145.
    /// </summary>
    internal static readonly XSharp.__Symbol Text1 = new XSharp.__Symbol("TXT1");
    internal static readonly XSharp.__Symbol Text2 = new XSharp.__Symbol("TXT2");
    internal static readonly XSharp.__Symbol Text3 = new XSharp.__Symbol("TXT3");
    internal static readonly XSharp.__Symbol Text4 = new XSharp.__Symbol("TXT4");
    internal static readonly XSharp.__Symbol Text5 = new XSharp.__Symbol("TXT5");
    /// <summary>
    /// "SRDD" and "TXTRDD" pair with IDs 146 and 147 in ChangeDialogIds.
    /// </summary>
    internal static readonly XSharp.__Symbol ScrollRdd = new XSharp.__Symbol("SRDD");
    internal static readonly XSharp.__Symbol TextRdd = new XSharp.__Symbol("TXTRDD");
    internal static readonly XSharp.__Symbol CheckIcoBirthNumber = new XSharp.__Symbol("CHKICORODCIS");
    /// <summary>
    /// "DLGZMENY" is the dialog whose control IDs are listed in ChangeDialogIds.
    /// </summary>
    internal static readonly XSharp.__Symbol ChangeDialog = new XSharp.__Symbol("DLGZMENY");
    internal static readonly XSharp.__Symbol Count = new XSharp.__Symbol("POCET");
    /// <summary>
    /// "BTNOK" pairs with VYBERRODCIS_BTNOK = 100.
    /// </summary>
    internal static readonly XSharp.__Symbol ButtonOk = new XSharp.__Symbol("BTNOK");
    internal static readonly XSharp.__Symbol ListViewEvidPopl = new XSharp.__Symbol("LISTVIEWEVIDPOPL");
    internal static readonly XSharp.__Symbol ListViewVl = new XSharp.__Symbol("LISTVIEWVL");
    internal static readonly XSharp.__Symbol ButtonEnd = new XSharp.__Symbol("BTNKONIEC");
    /// <summary>
    /// "TXTPOCET" pairs with VYBERRODCIS_TXTPOCET = 107.
    /// </summary>
    internal static readonly XSharp.__Symbol TextCount = new XSharp.__Symbol("TXTPOCET");
    /// <summary>
    /// "VYBERRODCIS" is the dialog whose control IDs are listed in SelectRodcisDialogIds.
    /// </summary>
    internal static readonly XSharp.__Symbol SelectRodcis = new XSharp.__Symbol("VYBERRODCIS");
    internal static readonly XSharp.__Symbol Title = new XSharp.__Symbol("NAZOV");
    internal static readonly XSharp.__Symbol Owner = new XSharp.__Symbol("VLASTNIK");
    internal static readonly XSharp.__Symbol Parcel = new XSharp.__Symbol("PARCELA");
    internal static readonly XSharp.__Symbol Tmst = new XSharp.__Symbol("TMST");
    internal static readonly XSharp.__Symbol ApartmentNumber = new XSharp.__Symbol("CISBYTU");
    internal static readonly XSharp.__Symbol Register = new XSharp.__Symbol("SUPIS");
}

namespace KatasterInstall
{
    #region "Moduly"
    internal static class SelectRodcisDialogIds // Dialog VYBERRODCIS
    {
        /// <summary>
        /// The eight IDs fill 100 to 107 with no gaps or repeats. The entries are listed by name,
        /// not by value.
        /// </summary>
        internal const int VYBERRODCIS_BTNKONIEC = 106;
        internal const int VYBERRODCIS_BTNNAVRAT = 101;
        internal const int VYBERRODCIS_BTNOK = 100;
        internal const int VYBERRODCIS_FIXEDTEXT1 = 103;
        internal const int VYBERRODCIS_ICO = 102;
        internal const int VYBERRODCIS_LISTVIEWEVIDPOPL = 104;
        internal const int VYBERRODCIS_LISTVIEWVL = 105;
        internal const int VYBERRODCIS_TXTPOCET = 107;

    }

    /// <summary>
    /// The 49 IDs fill 100 to 148 with each value used once. They need only be unique within this
    /// dialog, so values such as 100 stand for different controls in SelectRodcisDialogIds. A new
    /// control should take an unused value, such as 149, to keep every ID distinct.
    /// </summary>
    internal static class ChangeDialogIds // Dialog DLGZMENY
    {
        /// <summary>
        /// 139 sits between the manual fill IDs 136 to 138 and 140, so the automatic and manual
        /// buttons form one block from 136 to 140.
        /// </summary>
        internal const int DLGZMENY_BTNAUTOMATICKENAPLNENIEVLCRC = 139;
        internal const int ChangeDialogButtonBuildingVl = 130;
        internal const int DLGZMENY_BTNCREATECISELNIKY = 117;
        internal const int DLGZMENY_BTNDIAKRITIKA = 131;
        internal const int DLGZMENY_BTNEVIDPOPLICO = 129;
        internal const int DLGZMENY_BTNIND = 128;
        internal const int DLGZMENY_BTNKATASTERICO = 116;
        internal const int DLGZMENY_BTNKONTROLACISELNIKOV = 118;
        /// <summary>
        /// Together with the three entries after it, these are 136, 137, 138 and 140.
        /// </summary>
        internal const int ChangeDialogButtonManualFillVlCrc = 136;
        internal const int ChangeDialogButtonManualFillVlCrc1 = 137;
        internal const int ChangeDialogButtonManualFillVlCrc2 = 138;
        internal const int ChangeDialogButtonManualFillVlCrc3 = 140;
        /// <summary>
        /// 132 and 133 come right after BTNDIAKRITIKA at 131, and the text fields TXTPOVICO and
        /// TXTIND follow at 134 and 135.
        /// </summary>
        internal const int ChangeDialogButtonFillUzCrc = 133;
        internal const int ChangeDialogButtonFillVlCrc = 132;
        internal const int ChangeDialogButtonBack = 101;
        internal const int DLGZMENY_BTNNOVYKATASTER = 115;
        internal const int ChangeDialogButtonUnlock = 114;
        internal const int DLGZMENY_BTNOLDTABULKY = 113;
        internal const int ChangeDialogButtonMarkChanges = 102;
        internal const int DLGZMENY_BTNPOVICO = 127;
        /// <summary>
        /// Each print button has an "Old" partner. The current ones are 100, 106, 110, 111 and 112,
        /// and the old ones are 119 to 123.
        /// </summary>
        internal const int ChangeDialogButtonPrintChangeBp = 111;
        internal const int ChangeDialogButtonPrintChangeBpOld = 122;
        internal const int ChangeDialogButtonPrintChangeCs = 110;
        internal const int ChangeDialogButtonPrintChangeCsOld = 121;
        internal const int ChangeDialogButtonPrintChangePa = 106;
        internal const int ChangeDialogButtonPrintChangePaOld = 120;
        internal const int ChangeDialogButtonPrintChangeUz = 112;
        internal const int ChangeDialogButtonPrintChangeUzOld = 123;
        internal const int ChangeDialogButtonPrintChangeVl = 100;
        internal const int ChangeDialogButtonPrintChangeVlOld = 119;
        internal const int DLGZMENY_FIXEDTEXT1 = 124;
        internal const int DLGZMENY_FIXEDTEXT2 = 125;
        internal const int DLGZMENY_GROUPBOX1 = 103;
        internal const int DLGZMENY_GROUPBOX2 = 126;
        /// <summary>
        /// The check boxes take 104, 105, 107, 108 and 109, with print button 106 between them.
        /// CHKICORODCIS is separate at 148.
        /// </summary>
        internal const int ChangeDialogCheckBp = 108;
        internal const int ChangeDialogCheckCs = 107;
        internal const int DLGZMENY_CHKICORODCIS = 148;
        internal const int DLGZMENY_CHKPA = 105;
        internal const int ChangeDialogCheckUz = 109;
        internal const int ChangeDialogCheckVl = 104;
        /// <summary>
        /// SRDD at 146 and TXTRDD at 147 are adjacent, right after the text fields at 141 to 145.
        /// </summary>
        internal const int ChangeDialogScrollRdd = 146;
        internal const int DLGZMENY_TXT1 = 141;
        internal const int DLGZMENY_TXT2 = 142;
        internal const int DLGZMENY_TXT3 = 143;
        internal const int DLGZMENY_TXT4 = 144;
        internal const int DLGZMENY_TXT5 = 145;
        internal const int DLGZMENY_TXTIND = 135;
        internal const int DLGZMENY_TXTPOVICO = 134;
        internal const int ChangeDialogTextRdd = 147;

    }

    #endregion
}
