/*
 * Tests run the program's e-mail and portal functions (EmailDLL.Functions) through the settings in
 * Global.Functions. UpvsZaklad starts the environment and aims the database settings at the
 * connected database. It also makes two fresh temporary folders for each test instance: one the
 * portal service reads filings, mailboxes, notifications and stored documents from, and one used
 * at once as the template, temporary-text and print folder. Each test writes filings or mailbox
 * lines into the portal folder, calls a function or clicks a shell-window menu item, and then
 * checks the files written, the values returned or the messages recorded by Prostredie.Sprava.
 * Dispose rolls back the connection and deletes both folders.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;
using XSharp;
using G = Global.Functions;
using E = EmailDLL.Functions;

/// <summary>
/// The settings and data of the portal's and e-mail's tests: the program's database under its own
/// name, a fresh portal folder (the replacement's), print-template and temporary folders.
/// </summary>
public abstract class UpvsZaklad : IDisposable
{
    /// <summary>A filing's form: its delivery form and the applicant's kind of person.</summary>
    protected const string Formular = "<E-form><Body><Dorucenie><FormaDoruceniaRozhodnutia><TypSposobuDorucenia>elektronicky</TypSposobuDorucenia></FormaDoruceniaRozhodnutia></Dorucenie><Ziadatel><TypOsoby><Code>PO</Code></TypOsoby></Ziadatel></Body></E-form>";
    /// <summary>
    /// cPortal is where Portal.Cesta resolves paths, such as podania/&lt;id&gt;/hlavicka.txt,
    /// schranky.txt and notifikacie/. cVzor holds the sample forms (formulare/), the mail folder
    /// and printed copies.
    /// </summary>
    protected readonly string cPortal, cVzor;

    protected UpvsZaklad()
    {
        Prostredie.Spusti();
        // All three database settings get the connected database's own name.
        // TestModeListsTheFilingOfItsSampleForm later replaces SQL_DATABAZA with "dane_test" to
        // get a different answer from WS_R1.
        G.SQL_DATABAZA = G.SQL_UCTZDROJ = G.G_POSTA_DATABAZA = (string)Prostredie.Hodnota("select current_database()");
        cPortal = Priecinok("upvs");
        cVzor = Priecinok("vzor");
        Directory.CreateDirectory(Path.Combine(cVzor, "formulare"));
        // Portal caches only the FieldInfo of GUpvsPriecinok, not its value, so the folder set
        // here for each test takes effect on the next portal call.
        G.GUpvsPriecinok = cPortal;
        G.G_TlacVzor = G.G_TEMP_TXT = G.G_TEMP_TLAC = cVzor;
        G.GHttp_OPBK = "https://localhost/upvs";
        G.G_IR_Work = true;
        // These flags start off, and single tests turn on the one they exercise (G_THINK,
        // G_RB_TEAM, GBlokujPotvrdeniePrevzatiaPodania).
        G.G_THINK = G.G_RB_TEAM = G.G_IRSP2 = G.GBlokujPotvrdeniePrevzatiaPodania = false;
        G.G_ROK = "2024";
        G.G_VERSION = "Senec";
        G.G_RODCIS = 0;
        G.G_PRIEZV = "";
        // Clearing the recorded messages lets Prostredie.Sprava checks see only this test's
        // messages. Reply is the answer given to questions, and tests that need the other answer
        // set 7.
        VO.Unattended.Messages.Clear();
        VO.Unattended.Reply = 6;
    }

    /// <summary>
    /// Each call makes a new folder such as dane_upvs_ followed by 32 hex digits of a new GUID, so
    /// test instances never share files.
    /// </summary>
    private static string Priecinok(string c) => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "dane_" + c + "_" + Guid.NewGuid().ToString("N"))).FullName;

    /// <summary>A filing in the portal folder: its header lines and files (name, content).</summary>
    protected void Podanie(string cId, string[] hlavicka, params string[] subory)
    {
        // The header lines are the name=value lines Podanie reads, so MessageType decides which
        // form the filing is listed under.
        string c = Directory.CreateDirectory(Path.Combine(cPortal, "podania", cId)).FullName;
        File.WriteAllLines(Path.Combine(c, "hlavicka.txt"), hlavicka);
        // The files come as name, content pairs, and an unpaired last name is skipped because the
        // loop needs i + 1 inside the array. The first .xml name in ordinal order becomes the
        // filing's form.
        for (int i = 0; i + 1 < subory.Length; i += 2) File.WriteAllText(Path.Combine(c, subory[i]), subory[i + 1]);
    }

    public virtual void Dispose()
    {
        // The rollback runs before the folders are deleted, undoing database work the test left on
        // oSpojenie1.
        G.oSpojenie1.Rollback();
        foreach (string c in new[] { cPortal, cVzor }) Directory.Delete(c, true);
    }
}

public class EmailDllTests : UpvsZaklad
{
    /// <summary>A form with a namespace prefix inside an envelope, as the portal may give it.</summary>
    private const string Obalka = "<obalka><E-form:E-form xmlns:E-form=\"urn:eform\"><Body/></E-form:E-form></obalka>";

    public EmailDllTests()
    {
        // GEmailSmtp names a folder under cVzor, and each sent message shows up there as one file,
        // which Posta lists.
        G.GEmailStatus = "SEND";
        G.GEmailSmtp = Directory.CreateDirectory(Path.Combine(cVzor, "posta")).FullName;
        G.GEmailPort = 25;
        G.GEmailName = "dane";
        G.GEmailPassword = "heslo";
        G.GEmail = "dane@obec.example";
        G.GEmailTo = "obcan@obec.example";
        G.G_FORMAT_BEZ_ROK = new __Array(new __Usual[] { "PES" });
    }

    private string[] Posta => Directory.GetFiles(Path.Combine(cVzor, "posta"));

    [Fact]
    public void TestMailFromTheMenuGoesOutOverSmtp()
    {
        G.oShellOkno.MenuItem("Skúšobný e-mail").PerformClick();
        // Single fails unless exactly one message file was written.
        string cMail = File.ReadAllText(Posta.Single());
        Assert.Contains("To: obcan@obec.example", cMail);
        Assert.Contains("From: dane@obec.example", cMail);
        Assert.True(Prostredie.Sprava("Email bol úspešne zaslaný"));
    }

    [Fact]
    public void MailRefusesABadRecipientAndTestModeSendsNothing()
    {
        // A recipient without @ is refused with a message. The TEST and NIE statuses below also
        // return false, and none of the three writes a file.
        Assert.False((bool)E.MyRozneEmail("Predmet", G.GEmail, "obcan.obec.example", "Text"));
        Assert.True(Prostredie.Sprava("Nezadaná alebo neplatná emailová adresa prijímateľa"));
        G.GEmailStatus = "TEST";
        Assert.False((bool)E.MyRozneEmail("Predmet", G.GEmail, G.GEmailTo, "Text"));
        G.GEmailStatus = "NIE";
        Assert.False((bool)E.MyRozneEmail("Predmet", G.GEmail, G.GEmailTo, "Text"));
        Assert.Empty(Posta);
    }

    [Fact]
    public void IncompleteSmtpSettingsAreRefusedWhenTheUserDeclinesTheDefaults()
    {
        G.GEmailPassword = "";
        // With the password empty and the defaults declined, sending fails and GEmailSmtp keeps
        // the folder set in the constructor.
        VO.Unattended.Reply = 7;
        Assert.False((bool)E.MyRozneEmail("Predmet", G.GEmail, G.GEmailTo, "Text"));
        Assert.True(Prostredie.Sprava("Nezadané  EmailPassword"));
        Assert.EndsWith("posta", G.GEmailSmtp);
        Assert.Empty(Posta);
    }

    [Fact]
    public void TeltavikParkingMailGetsItsFormAttachedAndItsOwnText()
    {
        // For version Teltavik with VEREJ, the args array is passed whole, so MyRozneEmail can
        // change its items. The subject comes back rewritten, and the form
        // f-eo-predlzenie-2022.pdf from cVzor is attached beside the given file.
        G.G_VERSION = "Teltavik";
        G.G_FORMAT_BEZ_ROK = new __Array(new __Usual[] { "VEREJ" });
        File.WriteAllText(Path.Combine(cVzor, "f-eo-predlzenie-2022.pdf"), "ziadost");
        File.WriteAllText(Path.Combine(cVzor, "rozhodnutie.pdf"), "rozhodnutie");
        var args = new __Usual[] { "Predmet", G.GEmail, G.GEmailTo, "Text", new __Array(new __Usual[] { Path.Combine(cVzor, "rozhodnutie.pdf") }) };
        Assert.True((bool)E.MyRozneEmail(args));
        Assert.Equal("Rozhodnutie - parkovanie", (string)args[0]);
        string cMail = File.ReadAllText(Posta.Single());
        Assert.Contains("rozhodnutie.pdf", cMail);
        Assert.Contains("f-eo-predlzenie-2022.pdf", cMail);
    }

    [Fact]
    public void OutlookMailFromTheMenuIsShownToTheDefaultRecipient()
    {
        // Zobrazene counts the Outlook messages shown. The second call lists a missing attachment,
        // chyba.pdf, so the count stays at n + 1.
        int n = Outlook.Application.Zobrazene.Count;
        G.oShellOkno.MenuItem("E-mail v Outlooku").PerformClick();
        Assert.Equal("obcan@obec.example", Outlook.Application.Zobrazene.Last().To);
        Assert.Equal(n + 1, Outlook.Application.Zobrazene.Count);
        G.GEmailStatus = "outlook";
        File.WriteAllText(Path.Combine(cVzor, "a.pdf"), "a");
        E.MyRozneEmail("Predmet", G.GEmail, "iny@obec.example", "Text", new __Array(new __Usual[] { Path.Combine(cVzor, "a.pdf"), Path.Combine(cVzor, "chyba.pdf") }));
        Assert.Equal(n + 1, Outlook.Application.Zobrazene.Count);
    }

    [Fact]
    public void NotificationFromTheMenuGoesToTheTaxpayersMailbox()
    {
        // The taxpayer's idgovis is the address, and OdosliNotifikaciu writes one file in
        // notifikacie/ that starts with "Komu: " and that address.
        Prostredie.Sql("insert into evidpopl (rodcis, priezvisko, idgovis) values (90101, 'Malá', 'ico://sk/12345678')");
        try
        {
            G.G_RODCIS = 90101;
            G.oShellOkno.MenuItem("Notifikácia poplatníkovi").PerformClick();
            Assert.StartsWith("Komu: ico://sk/12345678", File.ReadAllText(Directory.GetFiles(Path.Combine(cPortal, "notifikacie")).Single()));
            Assert.True((bool)E.WS_Notifikacia("123", "Predmet", "Text", false));
            G.GEmail = "";
            VO.Unattended.Reply = 7;
            // With GEmail empty and the question declined, the call fails and no second
            // notification file appears.
            Assert.False((bool)E.WS_Notifikacia("1234", "Predmet", "Text", true));
            Assert.Single(Directory.GetFiles(Path.Combine(cPortal, "notifikacie")));
            // Taxpayer 90199 has no row, so the address is empty and the portal's refusal text is
            // shown.
            G.G_RODCIS = 90199;
            Assert.False((bool)E.WS_Notifikacia("1234", "Predmet", "Text", false));
            Assert.True(Prostredie.Sprava("Chýba adresa notifikácie"));
        }
        finally { Prostredie.Sql("delete from evidpopl where rodcis=90101"); }
    }

    [Fact]
    public void MailboxOfTheTaxpayerFromTheMenu()
    {
        // The fields are URI;FO|PO;given name;family name;name;rc;ico;status;street;number. Eva's
        // line has status 3 (active), which the menu reports as "Ano", and the address Hlavná 12.
        File.WriteAllLines(Path.Combine(cPortal, "schranky.txt"), new[] { "rc://sk/7001011111_mala_anna;FO;Anna;Malá;;7001011111;;3;;", "rc://sk/8001011234_mala_eva;FO;Eva;Malá;;8001011234;;3;Hlavná;12" });
        Prostredie.Sql("insert into evidpopl (rodcis, priezvisko, meno, rc) values (90103, 'Malá', 'Eva', '8001011234')");
        try
        {
            ((VO.SingleLineEdit)G.oShellOkno.GetControl("VS")).Type("90103");
            G.oShellOkno.MenuItem("E-schránka poplatníka").PerformClick();
            Assert.True(Prostredie.Sprava("E-schránka Malá: rc://sk/8001011234_mala_eva Ano"));
        }
        finally { Prostredie.Sql("delete from evidpopl where rodcis=90103"); }
        // VratIdentitu writes into the array it is given: item 7 gets family and given names
        // joined, "MaláEva", and item 8 gets street and number.
        var args = new __Usual[] { "rc://sk/8001011234_mala_eva", "", "", "", "", 1, false, "", "" };
        E.VratIdentitu(args);
        Assert.Equal("MaláEva", (string)args[7]);
        Assert.Equal("Hlavná 12", (string)args[8]);
        // An unknown URI makes the portal answer error 100, and the function returns an array with
        // "XXX" at [1][1] and logs OZT_GETIDENTITY to debug.log in cVzor.
        var a = (__Array)E.VratIdentitu("rc://sk/0000000000_nikto", "", "", "", "", 1);
        Assert.Equal("XXX", (string)a[1][1]);
        Assert.Contains("OZT_GETIDENTITY", File.ReadAllText(Path.Combine(cVzor, "debug.log")));
    }

    [Fact]
    public void RbTeamLookupWithSeveralMailboxesLetsTheUserChoose()
    {
        // The second PO mailbox has status 1, reported as "Nie". A search for "Firma" matches
        // both, because the name test looks for the text in family name plus company name.
        File.WriteAllLines(Path.Combine(cPortal, "schranky.txt"), new[] { "ico://sk/11111111;PO;;;Firma A;;11111111;3;;", "ico://sk/22222222;PO;;;Firma B;;22222222;1;;" });
        G.G_RB_TEAM = true;
        var a = (__Array)E.VratIdentitu("ico://sk/22222222", "", "", "", "", 1);
        Assert.Equal("ico://sk/22222222 Nie", (string)a[0][1] + " " + (string)a[1][1]);
        a = (__Array)E.VratIdentitu("", "", "Firma", "", "", 1);
        Assert.Equal("XXX", (string)a[1][1]);
        // Several matches open the "Zoznam eDesk" window for the user to choose, and the test
        // closes it.
        System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Last(f => f.Text == "Zoznam eDesk").Close();
    }

    [Fact]
    public void FilingIsFetchedAsItsFormOrItsHeaderAndItsReceiptConfirmed()
    {
        // The form sits inside an envelope. With true, WS_R2 returns only the E-form element,
        // prefix kept, and with false it returns the header object.
        Podanie("P1", new[] { "MessageType=esmao.eforms.bratislava.obec_016", "SenderID=ico://sk/12345678" }, "formular.xml", Obalka, "priloha.pdf", "pdf");
        Assert.StartsWith("<E-form:E-form", (string)E.WS_R2("P1", true));
        Assert.EndsWith("</E-form:E-form>", (string)E.WS_R2("P1", true));
        Assert.Equal("ico://sk/12345678", (string)XSharp.RT.Functions.IVarGet(__Usual.ToObject(E.WS_R2("P1", false)), "SenderID"));
        Assert.True(E.WS_R2("P2", false).IsNil);
        Assert.True((bool)E.ConfirmSubmissionReceipt("P1"));
        Assert.Equal("Prevzatie", File.ReadAllText(Path.Combine(cPortal, "podania", "P1", "prevzate")));
        Assert.False((bool)E.ConfirmSubmissionReceipt("P2"));
        // While confirming is blocked, WS_R5_IRSP2 returns true even for the missing filing P2.
        G.GBlokujPotvrdeniePrevzatiaPodania = true;
        Assert.True((bool)E.WS_R5_IRSP2("P2", 3));
        G.GBlokujPotvrdeniePrevzatiaPodania = false;
        Podanie("P3", new[] { "MessageType=x" }, "priloha.pdf", "pdf");
        // Kind 3 is not 2, so PotvrdPrevzatieSpravy writes "Odmietnutie". P3 has no .xml file, so
        // the form request gives "".
        Assert.True((bool)E.WS_R5_IRSP2("P3", 3));
        Assert.Equal("Odmietnutie", File.ReadAllText(Path.Combine(cPortal, "podania", "P3", "prevzate")));
        Assert.Equal("", (string)E.WS_R2("P3", true));
    }

    [Fact]
    public void TestModeListsTheFilingOfItsSampleForm()
    {
        File.WriteAllText(Path.Combine(cVzor, "formulare", "esmao_016.txt"), "<x><EformUuid>uuid-0042</EformUuid>" + Obalka + "</x>");
        // Under the connected database's real name WS_R1 gives NIL. Under "dane_test" it lists one
        // item read from the sample file of type 016.
        Assert.True(E.WS_R1("016").IsNil);
        G.SQL_DATABAZA = "dane_test";
        Assert.Equal("042", (string)((__Array)E.WS_R1("016"))[0]);
        Assert.True(E.WS_R1("024").IsNil);
    }

    [Fact]
    public void TestModeReadsTheSampleFormOfAType()
    {
        File.WriteAllText(Path.Combine(cVzor, "formulare", "esmao_016.txt"), "<x>" + Obalka + "</x>");
        // WS_R2Test returns the E-form part of the sample, or the whole file when its second
        // argument is true. A missing type gives "" and a message.
        Assert.StartsWith("<E-form:E-form", (string)E.WS_R2Test("016"));
        Assert.StartsWith("<x>", (string)E.WS_R2Test("016", true));
        Assert.Equal("", (string)E.WS_R2Test("024"));
        Assert.True(Prostredie.Sprava("Testovací súbor neexistuje"));
        File.WriteAllText(Path.Combine(cVzor, "formulare", "esmao_003.txt"), "<a/>");
        // For type 015 the RB_TEAM variant reads the sample of type 003.
        Assert.Equal("<a/>", (string)E.WS_R2Test_RB_TEAM("015"));
    }

    [Fact]
    public void PortalTypesAndAgendaNamesAreTranslated()
    {
        Assert.Equal("024", (string)E.TransformTypWS("001", 1));
        Assert.Equal("", (string)E.TransformTypWS("099", 2));
        Assert.Equal("Všeobecná agenda do vlastných rúk - pečatené", (string)E.TypVseobecnejAgendy("vrKSC"));
    }

    [Fact]
    public void FilesAreStoredInTheDocumentStoreAndOpenedFromIt()
    {
        Prostredie.Sql("insert into doklady values (2024, 'T1', 'Rozhodnutie', 90102)",
            "insert into r_zaznam (id_zaznam, rok_dennik, evc_zaznam_rok, smer_posty, vec, pridelene_komu, pridelene_popis, interna) values ('Z1', 2024, 57, 'O', 'Vec', '77', 'Referent', 'N')");
        try
        {
            G.G_ROK_LAST = "2024";
            G.G_THINK = true;
            string cSubor = Path.Combine(cVzor, "rozhodnutie.pdf");
            File.WriteAllText(cSubor, "pdf");
            // With G_THINK on, the attachment is stored under dms/<id>/metadata.txt with EVC from
            // evc_zaznam_rok and AUTOR_IDADR from pridelene_komu of record Z1.
            string cId = (string)E.PripojPrilohu_IRSP("Z1", cSubor);
            string[] meta = File.ReadAllLines(Path.Combine(cPortal, "dms", cId, "metadata.txt"));
            Assert.Contains("EVC=57", meta);
            Assert.Contains("AUTOR_IDADR=77", meta);
            G.G_THINK = false;
            // NAZOV comes from the doklady row T1, and the returned int names the store folder.
            int nId = (int)E.WS_ZapisDoDMS("iba DMS", "D1", __Usual._NIL, "P", cSubor, "T1");
            Assert.Contains("NAZOV=Rozhodnutie", File.ReadAllLines(Path.Combine(cPortal, "dms", nId.ToString(), "metadata.txt")));
            Assert.True((bool)E.WS_OtvorDMS(nId));
            Assert.Equal(Path.Combine(cPortal, "dms", nId.ToString(), "rozhodnutie.pdf"), vs2012lib.dms.Otvorene.Last());
            Assert.True(new VO.SQLStatement("insert into dms_metadata values (?, 'rozhodnutie.pdf', '')", G.oSpojenie1).Execute(nId));
            Directory.CreateDirectory(Path.Combine(cVzor, "tlac"));
            G.G_TEMP_TLAC = Path.Combine(cVzor, "tlac");
            // With dms_metadata giving the file name, WS_OtvorDMS returns that name and copies the
            // file into G_TEMP_TLAC.
            Assert.Equal("rozhodnutie.pdf", (string)E.WS_OtvorDMS(nId, true, true, false, true));
            Assert.Equal("rozhodnutie.pdf", (string)E.WS_OtvorDMS(nId, true, true));
            Assert.True(File.Exists(Path.Combine(cVzor, "tlac", "rozhodnutie.pdf")));
            Assert.False((bool)E.WS_OtvorDMS(nId, false, false, true));
            // With G_THINK off, the attachment goes through PripojPrilohuKZaznamu, which puts the
            // record id in id_ext_app.
            string cIrsp = (string)E.PripojPrilohu_IRSP("Z1", cSubor);
            Assert.Contains("id_ext_app=Z1", File.ReadAllLines(Path.Combine(cPortal, "dms", cIrsp, "metadata.txt")));
            G.G_IR_Work = false;
            // With G_IR_Work off, the function is asserted to return this fixed string.
            Assert.Equal("200983", (string)E.PripojPrilohu_IRSP("Z1", cSubor));
        }
        finally { Prostredie.Sql("delete from doklady where tmst='T1'", "delete from r_zaznam where id_zaznam='Z1'", "delete from dms_metadata where subor_fs='rozhodnutie.pdf'"); }
    }
}
