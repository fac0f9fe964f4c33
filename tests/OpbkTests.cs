/*
 * Tests the intake of filings from the government portal for a dog-fee setup: one format
 * (PES2024), filing type 016 and payment symbol 02. The constructor resets the tables and inserts
 * a taxpayer, a clerk code, a registry record, a CISPRISTUP row and two sub_pes2024 rows. It then
 * creates portal filings P1, P2 and the taken-over P-OLD through Podanie. Tests either call the
 * Opbk functions directly or open the intake window and read its two lists as pipe-joined rows.
 */
using System.IO;
using System.Linq;
using Xunit;
using XSharp;
using G = Global.Functions;
using O = Opbk.Functions;

/// <summary>
/// The intake of portal filings: a dog-fee office (format PES, form 016) with a taxpayer, a clerk,
/// a registry record, a received filing in the fee table and filings waiting on the portal.
/// </summary>
public class OpbkTests : UpvsZaklad
{
    public OpbkTests()
    {
        G.G_OPBK = "1";
        // Turns off the read-only mode, the hiding of the intake screen and the slash in birth
        // numbers.
        G.G_Bratislava = G.G_OPBK_NEZOBRAZOVAT = G.G_IbaCitanie = G.G_RC_LOMITKO = false;
        // Format with year, format without year, filing type and payment symbol are parallel
        // arrays. One test sets two entries in each, at matching positions.
        G.G_FORMAT = new __Array(new __Usual[] { "PES2024" });
        G.G_FORMAT_BEZ_ROK = new __Array(new __Usual[] { "PES" });
        G.G_TYP_WS = new __Array(new __Usual[] { "016" });
        G.G_INDKS = new __Array(new __Usual[] { "02" });
        G.G_KSYMBOL = "02";
        G.G_DBPES = "pes2024";
        // The same split value as the taxpayer's e_skratka2024 row.
        G.G_ROZDEL = 31;
        G.GCISPRISTUP = "cispristup";
        G.G_CCODE_podmienka = "kod='OPBK'";
        G.G_DAP_GDPR = "";
        Vycisti();
        Prostredie.Sql("insert into evidpopl (rodcis, priezvisko, rc, idgovis) values (90001, 'Nováková', '8001011234', 'rc://sk/8001011234_novakova_jana')",
            "insert into e_skratka2024 values (90001, '02', 31)",
            "insert into kody values ('OPBK', 'REF1', '', '')",
            "insert into r_adresy values ('ref1', 'Referent1')",
            "insert into r_zaznam (id_zaznam, rok_dennik, evc_zaznam_rok, id_ex_posta, evidovane_dna, evidovane_dna_cas, pridelene_komu) values ('Z1', 2024, 57, 'MSG-1', '2024-03-01', '10:20:30', 'Referent1, oddelenie')",
            "insert into cispristup values ('2024', 'PES', '016', '02', 'Priznanie k dani za psa')",
            "insert into sub_pes2024 (rodcis, rodcis1, priezvisko, id_upvs, typ_ws, popis_ws) values (90001, 5, 'Nováková', 'P-OLD', '016', 'Priznanie')",
            "insert into sub_pes2024 (rodcis, id_upvs, typ_ws, datumnotifikacie) values (90001, 'P2', '016', '05.03.2024')");
        // P1 comes from the taxpayer's birth-number mailbox and P2 from an ICO mailbox. Both carry
        // the same registry fields, the form XML and a PDF attachment.
        foreach (string c in new[] { "P1|rc://sk/8001011234_novakova_jana", "P2|ico://sk/99999999" })
            Podanie(c.Split('|')[0], new[] { "MessageType=esmao.eforms.form_1132", "SenderID=" + c.Split('|')[1], "Subject=Priznanie k dani za psa",
                "RegistryReferent=Referent1, oddelenie", "ReceiptDate=01.03.2024 10:20:30", "RegistryRecordNumber=57", "MessageClass=EGOV_APPLICATION", "MessageID=MSG-1" },
                "formular.xml", Formular, "priloha.pdf", "pdf");
        Podanie("P-OLD", new[] { "MessageType=esmao.eforms.form_1132" }, "formular.xml", Formular, "priloha.pdf", "pdf", "prevzate", "Prevzatie");
    }

    private static void Vycisti()
    {
        // Rolls back whatever a test left open on the connection before the deletes run.
        G.oSpojenie1.Rollback();
        // The LIKE pattern 'T_' matches T plus one character, which covers the fee rows T1–T4.
        Prostredie.Sql("delete from evidpopl where rodcis between 90001 and 90099", "delete from e_skratka2024 where rodcis between 90001 and 90099",
            "delete from kody where kod='OPBK'", "delete from r_adresy where id_zam='ref1'", "delete from r_zaznam where id_zaznam='Z1'",
            "delete from cispristup where typ_ws='016'", "delete from byt2024 where rodcis between 90001 and 90099", "delete from sub_pes2024 where id_upvs in ('P-OLD', 'P2')", "delete from spravpop_cisel2024 where tmst like 'T_'");
    }

    public override void Dispose()
    {
        // Ends the intake window and clears the global, so the next test's InfoUPVSInit starts
        // fresh and its null checks hold.
        G.oInfoUPVS?.EndWindow();
        G.oInfoUPVS = null;
        Vycisti();
        base.Dispose();
    }

    /// <summary>
    /// Reads the window's n-th ListView and joins columns S0–S10 of each item with "|". Empty
    /// columns are kept, so a row ending in "|" has an empty last column.
    /// </summary>
    private static string[] Riadky(int nZoznam) => G.oInfoUPVS.Controls.OfType<VO.ListView>().ElementAt(nZoznam).Items
        .Select(i => string.Join("|", Enumerable.Range(0, 11).Select(k => i.GetText("S" + k)))).ToArray();

    [Fact]
    public void IntakeScreenFromTheMenuListsTheReceivedFilings()
    {
        // In this mode the portal list (0) is empty. List 1 holds P-OLD with its second number 5,
        // type and description.
        G.oShellOkno.MenuItem("Podania ÚPVS").PerformClick();
        Assert.Empty(Riadky(0));
        Assert.Equal(new[] { "1|P-OLD|90001|5|Nováková|02|PES|016|Priznanie|2|" }, Riadky(1));
    }

    [Fact]
    public void PropertyTaxFilingsShowTheirAttachmentsInTheirColumn()
    {
        // Switches to the flat tax: format BYT, type 024 and split 2.
        G.G_FORMAT = new __Array(new __Usual[] { "BYT2024" });
        G.G_FORMAT_BEZ_ROK = new __Array(new __Usual[] { "BYT" });
        G.G_TYP_WS = new __Array(new __Usual[] { "024" });
        G.G_ROZDEL = 2;
        Prostredie.Sql("insert into byt2024 (rodcis, pov_rodcis, ks, id_upvs, priezvisko, typ_ws) values (90001, 7, '02', 'B1', 'Nováková', '024')");
        Podanie("B1", new[] { "MessageType=esmao.eforms.form_1132" }, "formular.xml", Formular, "priloha.pdf", "pdf");
        O.InfoUPVSInit(true);
        // The description column is empty. The 2 matches the two files the filing was created
        // with.
        Assert.Equal("1|B1|90001|7|Nováková|02|BYT|024||2|", Riadky(1).Single());
        G.G_FORMAT = new __Array(new __Usual[] { "BYT2024", "PES2024" });
        G.G_FORMAT_BEZ_ROK = new __Array(new __Usual[] { "BYT", "PES" });
        G.G_TYP_WS = new __Array(new __Usual[] { "024", "016" });
        // Split 0 with both formats lists both tables, numbered 1 and 2.
        G.G_ROZDEL = 0;
        O.InfoUPVSInit(true);
        Assert.Equal(new[] { "1|B1|90001|7|Nováková|02|BYT|024||2|", "2|P-OLD|90001|5|Nováková|02|PES|016|Priznanie|2|" }, Riadky(1));
    }

    [Fact]
    public void RbTeamIntakeListsTheFilingsWaitingOnThePortalWithTheirStatus()
    {
        // In this mode list 0 shows portal filings with their status. P2's ICO sender is not
        // registered, so its VS is 0, and sub_pes2024 already holds P2, hence "already exists".
        // The added P4 does not appear in the list.
        G.G_RB_TEAM = G.G_IRSP2 = true;
        Podanie("P4", new[] { "MessageType=esmao.eforms.form_1132", "SenderID=ico://sk/99999999", "ReceiptDate=01.12.2023 10:20:30", "MessageID=MSG-1" }, "formular.xml", Formular);
        O.InfoUPVSInit(true);
        Assert.Equal(new[] {
            "1|P1|90001|Priznanie k dani za psa|rc://sk/8001011234_novakova_jana|Nové podanie|016|02|ref1|N|01.03.2024",
            "2|P2|0|Priznanie k dani za psa|ico://sk/99999999|Podanie už existuje|016|02|ref1|E|01.03.2024" }, Riadky(0));
        Assert.True((bool)EmailDLL.Functions.WS_R5_RB_TEAM("P1"));
        G.G_IRSP2 = false;
        // With IRSP2 off and type 036, only P3 is listed.
        Podanie("P3", new[] { "MessageType=EISSAMO.Form.002", "SenderID=ico://sk/99999999", "MessageClass=EGOV_APPLICATION", "MessageID=MSG-1" }, "formular.xml", Formular);
        G.G_TYP_WS = new __Array(new __Usual[] { "036" });
        O.InfoUPVSInit(true);
        Assert.Equal("1|P3|0||ico://sk/99999999|Nové podanie|036|02|ref1|N|01.03.2024", Riadky(0).Single());
    }

    [Fact]
    public void IntakeScreenStaysClosedOutsideItsOfficesAndTellsWhenThereIsNothing()
    {
        // Two other versions are tried. After the second, with login "user", the window is not
        // created.
        G.G_VERSION = "Trnava";
        O.InfoUPVSInit(true);
        G.G_VERSION = "Cífer";
        G.SQL_KOD_LOGIN = "user";
        O.InfoUPVSInit(true);
        Assert.Null(G.oInfoUPVS);
        G.G_VERSION = "Senec";
        // With P-OLD's notification date changed, Senec has nothing to show and says so.
        Prostredie.Sql("update sub_pes2024 set datumnotifikacie='06.03.2024' where id_upvs='P-OLD'");
        O.InfoUPVSInit(true);
        Assert.Null(G.oInfoUPVS);
        Assert.True(Prostredie.Sprava("Žiadne podanie cez ÚPVS ani žiadne nespracované podanie"));
    }

    [Fact]
    public void FilingsHeaderAndDeliveryFormAreReadFromThePortal()
    {
        // aHeader rows 0, 1, 3, 6, 7 and 8 get the date, time, referent, sender, subject and
        // record number from the portal header.
        Assert.True((bool)O.Napln_aHeader("P1", "016"));
        Assert.Equal("01.03.2024|10:20:30|Referent1, oddelenie|rc://sk/8001011234_novakova_jana|Priznanie k dani za psa|57",
            string.Join("|", new[] { 0, 1, 3, 6, 7, 8 }.Select(i => (string)G.aHeader[i][1])));
        // Parsing the form adds the delivery way and the person kind. An unknown kind "XY" becomes
        // FO.
        Assert.True((bool)O.SpracujXmlHeader_Pars(EmailDLL.Functions.WS_R2("P1", true)));
        Assert.Equal("elektronicky|PO", (string)G.aHeader[2][1] + "|" + (string)G.aHeader[5][1]);
        Assert.True((bool)O.SpracujXmlHeader_Pars(Formular.Replace(">PO<", ">XY<")));
        Assert.Equal("FO", (string)G.aHeader[5][1]);
        // An unknown filing returns false.
        Assert.False((bool)O.Napln_aHeader("P9", "016"));
        G.G_RB_TEAM = true;
        // In RB team mode parsing fails and leaves aHeader[5] as it was.
        Assert.False((bool)O.SpracujXmlHeader_Pars(Formular));
        Assert.Equal("FO", (string)G.aHeader[5][1]);
    }

    [Fact]
    public void SenderIsMatchedToTheTaxpayerByMailboxOrBirthNumber()
    {
        // The array form returns a note in a[2], while the two-argument form has no slot for one.
        var a = new __Usual[] { "rc://sk/8001011234_novakova_jana", "P1", "" };
        Assert.Equal(90001, (int)O.HladajEvidpoplSender(a));
        Assert.Equal("", (string)a[2]);
        Prostredie.Sql("insert into evidpopl (rodcis, rc) values (90002, '7001011234')", "insert into evidpopl (rodcis, rc, idgovis) values (90003, '6001011234', 'rc://sk/6001011234_iny')");
        // A sender matched only by birth number gets the mailbox written into idgovis.
        Assert.Equal(90002, (int)O.HladajEvidpoplSender("rc://sk/7001011234_novy", "P1"));
        Assert.Equal("rc://sk/7001011234_novy", (string)Prostredie.Hodnota("select idgovis from evidpopl where rodcis=90002"));
        a = new __Usual[] { "rc://sk/6001011234_druhy", "P1", "" };
        // The birth number matches but the stored mailbox differs, so the match stands with a
        // note.
        Assert.Equal(90003, (int)O.HladajEvidpoplSender(a));
        Assert.StartsWith("Adresa Edesk v Evidpopl", (string)a[2]);
        Prostredie.Sql("update evidpopl set rc='111' where rodcis=90001");
        a = new __Usual[] { "rc://sk/8001011234_novakova_jana", "P1", "" };
        // The mailbox matches but the birth number differs, which also gives a note.
        Assert.Equal(90001, (int)O.HladajEvidpoplSender(a));
        Assert.StartsWith("RČ/IČO:111 Evidpopl", (string)a[2]);
        Prostredie.Sql("update evidpopl set idgovis='rc://sk/8001011234_novakova_jana' where rodcis=90002", "insert into e_skratka2024 values (90002, '02', 31)");
        // Two taxpayers with the same mailbox give 0 and a message.
        Assert.Equal(0, (int)O.HladajEvidpoplSender("rc://sk/8001011234_novakova_jana", "P1"));
        Assert.True(Prostredie.Sprava("viac adries elektronickej schránky"));
        // A mail address is no portal mailbox and gives 0.
        Assert.Equal(0, (int)O.HladajEvidpoplSender("mailto:jana@example.sk", "P1"));
    }

    [Fact]
    public void NewTaxpayerFromAFilingGetsTheNextFreeVs()
    {
        G.G_NEZNAMY_0 = 90099;
        O.Napln_aHeader("P1", "016");
        O.SpracujXmlHeader_Pars(EmailDLL.Functions.WS_R2("P1", true));
        ((IIndexer)O.aUserValues[3])[1] = "Firma s.r.o.";
        // With G_NEZNAMY_0 at 90099, the new taxpayer gets 90002, the next VS after the existing
        // 90001. It is written by "ÚPVS" as a legal person.
        Assert.Equal(90002, (int)O.VytvorEvidpopl("02"));
        Assert.Equal("Firma s.r.o.|ÚPVS|.T.", (string)Prostredie.Hodnota("select nazov || '|' || zapisal || '|' || prav from evidpopl where rodcis=90002"));
        O.PrepocetPoInsert("byt", "2024-03-01 10:20:30");
    }

    [Fact]
    public void FeeTypeRowIsAddedOnceWithTheCodeOfTheFilingsType()
    {
        var a = new __Usual[] { 90004, "02", "016" };
        // The first call inserts split 31. The second, with separate arguments, adds no second
        // row.
        Assert.True((bool)O.DoplnESkratkaAdresar(a));
        Assert.True((bool)O.DoplnESkratkaAdresar(90004, "02", "016"));
        Assert.Equal("31", Prostredie.Hodnota("select string_agg(rozdel::text, ',') from e_skratka2024 where rodcis=90004").ToString());
        // With payment symbol 05 and type 018, a[1] is rewritten to "05" and the new row gets
        // split 0.
        G.G_INDKS = new __Array(new __Usual[] { "05" });
        a = new __Usual[] { 90004, "02", "018" };
        Assert.True((bool)O.DoplnESkratkaAdresar(a));
        Assert.Equal("05", (string)a[1]);
        Assert.Equal(0, (int)Prostredie.Hodnota("select rozdel from e_skratka2024 where rodcis=90004 and ks='05'"));
        // Type 099 is unknown: the call returns false with a message, and the ks 02 row is
        // unchanged.
        Assert.False((bool)O.DoplnESkratkaAdresar(90005, "02", "099"));
        Assert.True(Prostredie.Sprava("Neexistujúci typ podania pre ks=02"));
        Assert.Equal("31", Prostredie.Hodnota("select string_agg(rozdel::text, ',') from e_skratka2024 where rodcis=90004 and ks='02'").ToString());
    }

    [Fact]
    public void FeeListOfAFeeAndOfADescription()
    {
        Prostredie.Sql("insert into spravpop_cisel2024 values ('T2', '02', 'Pes v byte', 12), ('T1', '02', 'Pes v dome', 12), ('T3', '02', 'Iný', 5), ('T4', 'VE1_2', 'Pes v byte', 12)");
        // Lists ks 02 descriptions with fee 12. T3 has another fee and T4 another symbol, so both
        // are left out.
        O.NaplnFillUsing_A_opbk(12);
        Assert.Equal("Pes v dome 12.00|Pes v byte 12.00", string.Join("|", G.A_FillUsing.Select(r => (string)r[0] + " " + (string)r[1])));
        var a = new __Usual[] { 0, __Usual._NIL, "Pes v byte" };
        // Given a description, a[0] gets its fee and a[1] its symbol, and the list keeps the two
        // fee-12 rows.
        O.NaplnFillUsing_A_opbk(a);
        Assert.Equal("12.00|02|2", (string)a[0] + "|" + (string)a[1] + "|" + G.A_FillUsing.Length);
    }

    [Fact]
    public void AttachmentIsOpenedAndAFormAsItsPdf()
    {
        string cXml = Path.Combine(cPortal, "podania", "P1", "formular.xml");
        // A form XML opens its visualization PDF in cVzor. Otvorene records the opened paths.
        O.OtvorPrilohuUpvs(cXml);
        string cPdf = Path.Combine(cVzor, "vizualizácia.PDF");
        Assert.Equal(cPdf, VOWin32APILibrary.Functions.Otvorene.Last());
        O.OtvorPrilohuUpvs(Path.Combine(cPortal, "podania", "P1", "priloha.pdf"));
        Assert.EndsWith("priloha.pdf", VOWin32APILibrary.Functions.Otvorene.Last());
        // With the PDF deleted, a missing XML creates no new one.
        File.Delete(cPdf);
        O.OtvorPrilohuUpvs(Path.Combine(cPortal, "chyba.xml"));
        Assert.False(File.Exists(cPdf));
    }

    [Fact]
    public void FilingTypesAreTranslatedToTheirFormatAndPaymentSymbol()
    {
        Assert.Equal("PES|02", (string)O.PrevodTypNaFormat("016") + "|" + (string)O.PrevodTypNaKS("016"));
        G.G_RB_TEAM = true;
        // In RB team mode, type 024 has no CISPRISTUP row and gives "" with a message.
        Assert.Equal("", (string)O.PrevodTypNaKS("024"));
        Assert.True(Prostredie.Sprava("Neexistujúce TYP_WS 001 v CISPRISTUP"));
    }

    [Fact]
    public void SendersMailboxGivesTheBirthNumberOrIco()
    {
        Assert.Equal("8001011234", (string)O.SenderNaRC("rc://sk/8001011234_jana"));
        G.G_RC_LOMITKO = true;
        // With the slash on, a birth number gets "/" after six digits. An ico mailbox gives the
        // number, mailto gives "mailto", and anything else "000000/0000".
        Assert.Equal("800101/1234|12345678|mailto|000000/0000", string.Join("|", new[] { "rc://sk/8001011234_jana", "ico://sk/12345678", "mailto:a@b.sk", "x" }.Select(c => (string)O.SenderNaRC(c))));
    }

    [Fact]
    public void FormValuesAreReadBetweenTheirTags()
    {
        // Text between a tag and its closing tag. A missing close gives "Chyba </ ", and a missing
        // tag gives "".
        Assert.Equal("5|Chyba </ |", (string)O.XmlData("<a>5</a>", "<a>") + "|" + (string)O.XmlData("<a>5", "<a>") + "|" + (string)O.XmlData("x", "<a>"));
        // The inner tag is looked for only after the outer tag, so the second <a> is read.
        Assert.Equal("2", (string)O.XmlData_lomtec("<x><a>1</a></x><y><a>2</a></y>", "<y>", "<a>"));
    }

    [Fact]
    public void AddressAndLegalRelationOfTheForm()
    {
        // Street and numbers are joined as "Hlavná 125/7". Without a street, only "125/7" is
        // returned.
        Assert.Equal("Hlavná 125/7|125/7", (string)O.UlicaACislo("Hlavná", "7", "125") + "|" + (string)O.UlicaACislo(__Usual._NIL, "7", "125"));
        // Four logical flags, of which "Nájomca" sets only the third.
        Assert.Equal(".F.|.F.|.T.|.F.", string.Join("|", ((__Array)O.SetLegalRelation("Nájomca")).Select(u => (string)u)));
    }

    [Fact]
    public void OfficeCodesOfTheClerkAndAnUnknownInsert()
    {
        Prostredie.Sql("update kody set podmienka='[OPBK,X]' where kod='OPBK'");
        // With podmienka '[OPBK,X]' the codes are ref1 and an empty one.
        Assert.Equal("ref1|", string.Join("|", ((__Array)O.Napln_aKod()).Select(u => (string)u)));
        // An unknown insert 999 returns false and tells the user.
        Assert.False((bool)O.Napln_A_OPBK_INSERT("999"));
        Assert.True(Prostredie.Sprava("999 nie je zaradený"));
    }
}
