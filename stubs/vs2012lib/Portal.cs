// Stand-in for the COM library vs2012lib's portal services: the e-government portal ÚPVS
// (slovensko.sk) under the ProgIDs the program creates (irsp, IRSP2, tucs, vsclass). The portal is
// a server that can't be had; this replacement keeps the filings and the mailboxes in a folder of
// this machine, named by the program's setting GUpvsPriecinok, and answers from them:
//   podania/<id>/hlavicka.txt  a filing, name=value lines: MessageType (the form it is listed
//                              under), SenderID, Subject, RegistryReferent, ReceiptDate
//                              (dd.mm.yyyy hh:mm:ss), RegistryRecordNumber, MessageClass, MessageID;
//                              the folder's other files are its attachments, an .xml one is the
//                              form; the file "prevzate" marks a confirmed (or refused) receipt
//   schranky.txt               the eDesk mailboxes, one a line:
//                              URI;FO|PO;given name;family name;name;rc;ico;status;street;number
//   notifikacie/               the notifications sent, one file each
// The address and login the program gives go nowhere: no server is ever called.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using XSharp;

namespace vs2012lib
{
    /// <summary>The replacement's folder.</summary>
    internal static class Portal
    {
        private static System.Reflection.FieldInfo _nastavenie;

        /// <summary>A path in the folder named by the program's setting Global.Functions.GUpvsPriecinok.</summary>
        internal static string Cesta(params string[] casti)
        {
            if (_nastavenie == null) _nastavenie = Late.FindClass("Global.Functions")?.GetField("GUpvsPriecinok");
            string c = XSharp.RT.Functions.LocalPath(_nastavenie?.GetValue(null) as string ?? "");
            return Path.Combine(new[] { c }.Concat(casti).ToArray());
        }

        internal static string Text(object o) => o is __Usual u ? (u.IsNil ? "" : XSharp.RT.Functions.AsString(u)) : Convert.ToString(o, CultureInfo.InvariantCulture) ?? "";
    }

    /// <summary>The answer of every call: an error code (0 = success) with its message, and the result.</summary>
    public class Vysledok
    {
        public int ErrorCode { get; set; }
        public string ErrorMessage { get; set; } = "";
        public object Result { get; set; }
        public string Result_String { get; set; } = "";
        internal static Vysledok Chyba(int nKod, string cSprava) => new Vysledok { ErrorCode = nKod, ErrorMessage = cSprava };
    }

    /// <summary>A list the portal returns.</summary>
    public class Zoznam
    {
        private readonly List<object> _polozky;
        internal Zoznam(IEnumerable<object> polozky) { _polozky = polozky.ToList(); }
        public int Count => _polozky.Count;
        public object Get(int i) => _polozky[i];
    }

    /// <summary>A date and time as the portal gives it.</summary>
    public class Datum
    {
        private readonly string _text;
        internal Datum(string cText) { _text = cText; }
        public string AsString() => _text;
    }

    /// <summary>One filing (podanie) of the folder podania/.</summary>
    public class Podanie
    {
        internal readonly string Id, Priecinok;
        private readonly Dictionary<string, string> _hlavicka = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        private Podanie(string cId, string cPriecinok)
        {
            Id = cId;
            Priecinok = cPriecinok;
            foreach (string r in File.ReadAllLines(Path.Combine(cPriecinok, "hlavicka.txt")))
                if (r.IndexOf('=') > 0) _hlavicka[r.Substring(0, r.IndexOf('=')).Trim()] = r.Substring(r.IndexOf('=') + 1).Trim();
        }

        /// <summary>The filing of that id, null when there is none.</summary>
        internal static Podanie Nacitaj(object id)
        {
            string cId = Portal.Text(id).Trim();
            string cPriecinok = Portal.Cesta("podania", cId);
            return cId.Length > 0 && File.Exists(Path.Combine(cPriecinok, "hlavicka.txt")) ? new Podanie(cId, cPriecinok) : null;
        }

        /// <summary>The filings not yet received listed under a form (MessageType), by id.</summary>
        internal static IEnumerable<object> Cakajuce(object typ)
        {
            string cPodania = Portal.Cesta("podania");
            if (!Directory.Exists(cPodania)) return new object[0];
            return Directory.GetDirectories(cPodania).Select(d => Nacitaj(Path.GetFileName(d))).Where(p => p != null && !p.Prevzate
                && string.Equals(p.MessageType, Portal.Text(typ), StringComparison.OrdinalIgnoreCase)).OrderBy(p => p.Id, StringComparer.Ordinal).Select(p => (object)p.Id);
        }

        private string H(string cNazov) => _hlavicka.TryGetValue(cNazov, out string c) ? c : "";
        public string MessageType => H("MessageType");
        public string SenderID => H("SenderID");
        public string Subject => H("Subject");
        public string MessageSubject => Subject;
        public string RegistryReferent => H("RegistryReferent");
        public Datum ReceiptDate => new Datum(H("ReceiptDate"));
        public string RegistryRecordNumber => H("RegistryRecordNumber");
        public string MessageClass => H("MessageClass");
        public string MessageID => H("MessageID").Length > 0 ? H("MessageID") : Id;

        // The message view of the filing (PrevezmiSpravu): its header (HEADER.messageinfo) and its
        // body's container (body.MessageContainer) are the filing itself, holding one message, the form.
        public Podanie HEADER => this;
        public Podanie messageinfo => this;
        public Podanie body => this;
        public Podanie MessageContainer => this;
        public int Count => 1;
        public Podanie Get(int i) => this;
        public Vysledok VratXMLData()
        {
            string cForm = Prilohy.FirstOrDefault(c => c.EndsWith(".xml", StringComparison.OrdinalIgnoreCase));
            return cForm == null ? Vysledok.Chyba(404, "Správa " + Id + " nemá formulár") : new Vysledok { Result_String = File.ReadAllText(Path.Combine(Priecinok, cForm)) };
        }

        internal bool Prevzate => File.Exists(Path.Combine(Priecinok, "prevzate"));
        /// <summary>The attachments' names, in order.</summary>
        internal IEnumerable<string> Prilohy => Directory.GetFiles(Priecinok).Select(Path.GetFileName)
            .Where(c => c != "hlavicka.txt" && c != "prevzate").OrderBy(c => c, StringComparer.Ordinal);
    }

    /// <summary>An attachment of a filing.</summary>
    public class Priloha
    {
        public string Nazov { get; internal set; }
        public string Cesta { get; internal set; }
        /// <summary>The form of the filing (its XML).</summary>
        public bool IsForm => Nazov.EndsWith(".xml", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>An eDesk mailbox (e-schránka) of schranky.txt, in the shapes the portal's identity and list answers take.</summary>
    public class Schranka
    {
        private readonly string[] _p;
        internal Schranka(string cRiadok) { _p = (cRiadok + ";;;;;;;;;").Split(';').Select(c => c.Trim()).ToArray(); }

        internal static IEnumerable<Schranka> Vsetky()
        {
            string c = Portal.Cesta("schranky.txt");
            return File.Exists(c) ? File.ReadAllLines(c).Where(r => r.Trim().Length > 0).Select(r => new Schranka(r)).ToList() : new List<Schranka>();
        }

        internal string Typ => _p[1];
        /// <summary>Every criterion given holds: the same URI, rc or ico; a name (family or company name) that contains the one asked for.</summary>
        internal bool Zodpoveda(string cUri, string cMeno, string cPriezvisko, string cRc, string cIco) =>
            (cUri.Length == 0 || string.Equals(cUri, URI, StringComparison.OrdinalIgnoreCase)) && Obsahuje(_p[2], cMeno) && Obsahuje(_p[3] + " " + _p[4], cPriezvisko)
            && (cRc.Length == 0 || cRc == _p[5]) && (cIco.Length == 0 || cIco == _p[6]);

        private static bool Obsahuje(string c, string cHladane) => c.IndexOf(cHladane, StringComparison.CurrentCultureIgnoreCase) >= 0;

        public string URI => _p[0];
        public string URIFIELD => URI;
        public string FormattedNameField => Typ == "PO" ? _p[4] : (_p[2] + " " + _p[3]).Trim();
        /// <summary>3 = the mailbox is active for delivery.</summary>
        public int EdeskStatus => int.TryParse(_p[7], out int n) ? n : 0;
        public int EdeskStatusField => EdeskStatus;
        public string CorporateBodyFullName => _p[4];
        public string FamilyNames(int i) => _p[3];
        public string GivenNames(int i) => _p[2];
        public int PhysicalAddresses_count() => _p[8].Length > 0 ? 1 : 0;
        public Schranka PhysicalAddresses(int i) => this;
        public string StreetName => _p[8];
        public string BuildingNumber => _p[9];
        public Schranka GeneralData => this;
        public Schranka GeneralDataField => this;
        public Schranka UPVSAttributes => this;
        public Schranka UPVSAttributesField => this;
        public Schranka CorporateBody => this;
        public Schranka PhysicalPerson => this;
        public Schranka PersonName => this;
    }

    /// <summary>The portal's service: filings, mailboxes, notifications and the form's visualisation.</summary>
    public class Sluzba
    {
        public Vysledok VytvorKlienta(string cAdresa) => new Vysledok();
        public Vysledok NastavPrihlasovacieUdaje(string cMeno, string cHeslo) => new Vysledok();

        /// <summary>The ids of the filings waiting under a form.</summary>
        public virtual object ZistiSpravy(object typ) => new Vysledok { Result = new Zoznam(Podanie.Cakajuce(typ)) };
        public Vysledok ZistiPodania(object typ) => new Vysledok { Result = new Zoznam(Podanie.Cakajuce(typ)) };

        public Vysledok PrevezmiPodanie(object id) => Podanie.Nacitaj(id) is Podanie p ? new Vysledok { Result = p } : Vysledok.Chyba(404, "Podanie " + Portal.Text(id) + " neexistuje");
        public Vysledok PrevezmiSpravu(object id) => PrevezmiPodanie(id);

        /// <summary>The names of a filing's attachments (an array).</summary>
        public Vysledok ZistiPrilohyKPodaniu(object id) => Podanie.Nacitaj(id) is Podanie p
            ? new Vysledok { Result = new __Array(p.Prilohy.Select(c => (__Usual)c)) } : Vysledok.Chyba(404, "Podanie " + Portal.Text(id) + " neexistuje");

        public Vysledok PrevezmiPrilohu(object nazov, object id)
        {
            Podanie p = Podanie.Nacitaj(id);
            string c = Portal.Text(nazov);
            return p != null && p.Prilohy.Contains(c) ? new Vysledok { Result = new Priloha { Nazov = c, Cesta = Path.Combine(p.Priecinok, c) } } : Vysledok.Chyba(404, "Príloha " + c + " neexistuje");
        }

        public Vysledok Get_Attachment_Content_As_String(Priloha oPriloha) => new Vysledok { Result_String = File.ReadAllText(oPriloha.Cesta) };

        /// <summary>Confirms (or, with a kind other than 2, refuses) the receipt; the filing is no longer listed.</summary>
        public Vysledok PotvrdPrevzatieSpravy(params __Usual[] a)
        {
            Podanie p = Podanie.Nacitaj(a.Length > 0 ? a[0] : __Usual._NIL);
            if (p == null) return Vysledok.Chyba(404, "Podanie " + Portal.Text(a.Length > 0 ? a[0] : __Usual._NIL) + " neexistuje");
            File.WriteAllText(Path.Combine(p.Priecinok, "prevzate"), a.Length > 1 && !a[1].IsNil && (int)a[1] != 2 ? "Odmietnutie" : "Prevzatie");
            return new Vysledok();
        }
        public Vysledok PotvrdPrevzatiePodania(object id, object cDovod) => PotvrdPrevzatieSpravy(new __Usual(id));

        /// <summary>The mailbox found by its URI, rc, ico or name, in that order.</summary>
        public Vysledok VratIdentitu(object eDeskID, object givenName, object familyName, object personalID, object corporateBodyID)
        {
            var a = new[] { eDeskID, personalID, corporateBodyID }.Select(Portal.Text).ToArray();
            var schranky = Schranka.Vsetky();
            Schranka s = a[0].Length > 0 ? schranky.FirstOrDefault(x => x.Zodpoveda(a[0], "", "", "", ""))
                : a[1].Length > 0 ? schranky.FirstOrDefault(x => x.Zodpoveda("", "", "", a[1], ""))
                : a[2].Length > 0 ? schranky.FirstOrDefault(x => x.Zodpoveda("", "", "", "", a[2]))
                : schranky.FirstOrDefault(x => x.Zodpoveda("", Portal.Text(givenName), Portal.Text(familyName), "", ""));
            return s != null ? new Vysledok { Result = s } : Vysledok.Chyba(100, "Identita sa nenašla");
        }
        public Schranka preloz_identitydata(Schranka s) => s;

        /// <summary>
        /// The mailboxes of a kind (FO/PO) that meet every criterion given: (kind, URI, "", rc,
        /// [""], given name, family name, ico, ""); newer library versions have the second "".
        /// </summary>
        public Vysledok VratZoznamEDesk(params __Usual[] a)
        {
            int n = a.Length;
            string[] c = a.Select(u => Portal.Text(u).Trim()).ToArray();
            return new Vysledok { Result = new Zoznam(Schranka.Vsetky().Where(s => s.Typ == c[0] && s.Zodpoveda(c[1], c[n - 4], c[n - 3], c[3], c[n - 2]))) };
        }

        /// <summary>Sends a notification e-mail; it is kept in notifikacie/.</summary>
        public Vysledok OdosliNotifikaciu(string cKomu, string cPredmet, string cText)
        {
            if (cKomu.Trim().Length == 0) return Vysledok.Chyba(400, "Chýba adresa notifikácie");
            Directory.CreateDirectory(Portal.Cesta("notifikacie"));
            string cSubor = Portal.Cesta("notifikacie", DateTime.Now.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture) + ".txt");
            File.WriteAllText(cSubor, "Komu: " + cKomu + "\nPredmet: " + cPredmet + "\n\n" + cText);
            return new Vysledok();
        }

        /// <summary>The form as a PDF (one page listing the form's values); the result's item 0 holds its bytes.</summary>
        public Vysledok VizualizaciaFormulara(string cSubor)
        {
            cSubor = XSharp.RT.Functions.LocalPath(cSubor);
            if (!File.Exists(cSubor)) return Vysledok.Chyba(404, "Súbor " + cSubor + " neexistuje");
            string cXml = File.ReadAllText(cSubor);
            IEnumerable<string> riadky;
            try { riadky = XDocument.Parse(cXml).Descendants().Where(e => !e.HasElements && e.Value.Trim().Length > 0).Select(e => e.Name.LocalName + ": " + e.Value.Trim()); }
            catch (XmlException) { riadky = cXml.Split('\n'); }
            return new Vysledok { Result = new Zoznam(new object[] { Pdf(riadky) }) };
        }

        /// <summary>Attaches a file to a register record (r_zaznam): it is stored in the document store; the result is its id.</summary>
        public Vysledok PripojPrilohuKZaznamu(object idZaznam, string cSubor, object metaName, object metaVersion, object naOdoslanie)
        {
            var m = new dms_metadata { id_ext_app = Portal.Text(idZaznam), DRUH = "Pošta", NAZOV = Portal.Text(metaName), POZN = Portal.Text(metaVersion) };
            Vysledok v = new dms().ZapisSuborSMetadata(m, cSubor);
            if (v.ErrorCode == 0) v.Result = m.id.ToString(CultureInfo.InvariantCulture);
            return v;
        }

        /// <summary>A one-page PDF of text lines (Helvetica, without diacritics).</summary>
        private static byte[] Pdf(IEnumerable<string> riadky)
        {
            var t = new StringBuilder("BT /F1 10 Tf 40 800 Td 13 TL\n");
            foreach (string r in riadky.Take(58))
            {
                string c = new string(r.Normalize(NormalizationForm.FormD).Where(ch => ch < 128 && ch >= 32).ToArray());
                t.Append("(" + c.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)") + ") '\n");
            }
            t.Append("ET");
            string[] objekty = {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>",
                "<< /Length " + t.Length + " >>\nstream\n" + t + "\nendstream" };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var odsadenia = new List<int>();
            for (int i = 0; i < objekty.Length; i++)
            {
                odsadenia.Add(pdf.Length);
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objekty[i]).Append("\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append("xref\n0 ").Append(objekty.Length + 1).Append("\n0000000000 65535 f \n");
            foreach (int o in odsadenia) pdf.Append(o.ToString("D10", CultureInfo.InvariantCulture)).Append(" 00000 n \n");
            pdf.Append("trailer\n<< /Size ").Append(objekty.Length + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            return Encoding.ASCII.GetBytes(pdf.ToString());
        }
    }

    [ProgId("vs2012lib.trimel.irsp.irsp")] public class TrimelIrsp : Sluzba { }
    [ProgId("vs2012lib.fenrevia.irsp.irsp")] public class FenreviaIrsp : Sluzba { }
    [ProgId("vs2012lib.trimel.IRSP.IRSP2")] public class TrimelIrsp2 : Sluzba { }
    [ProgId("vs2012lib.Fenrevia.IRSP.IRSP2")] public class FenreviaIrsp2 : Sluzba { }
    [ProgId("vs2012lib.trimel.tucs.tucs")] public class TrimelTucs : Sluzba { }
    [ProgId("vs2012lib.Fenrevia.TUCS.TUCS")] public class FenreviaTucs : Sluzba { }

    /// <summary>The library's own class (the IRSP2 portal of 2023): its ZistiSpravy gives the ids themselves.</summary>
    [ProgId("vs2012lib.vsclass")]
    public class vsclass : Sluzba
    {
        public override object ZistiSpravy(object typ) => new __Array(Podanie.Cakajuce(typ).Select(id => new __Usual(id)));
    }
}
