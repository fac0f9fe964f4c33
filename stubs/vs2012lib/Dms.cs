// Stand-in for the COM library vs2012lib's document store (DMS), its login and database objects,
// its file helper, its e-form parser and its code generator. The store keeps each file with its
// metadata in the replacement's folder (see Portal.cs): dms/<id>/ holds the file and metadata.txt.
// The logins go nowhere: no server is ever called.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Linq;
using XSharp;

namespace vs2012lib
{
    /// <summary>The metadata of a stored file; the store sets id and SUBOR_FS.</summary>
    [ProgId("vs2012lib.fenrevia.dms.tabulky.dms_metadata")]
    public class dms_metadata
    {
        public object id_ext_app { get; set; }
        public object VZNIK { get; set; }
        public object DRUH { get; set; }
        public object TYP { get; set; }
        public object NAZOV { get; set; }
        public object POPIS { get; set; }
        public object DETAIL1 { get; set; }
        public object DETAIL2 { get; set; }
        public object EVC { get; set; }
        public object AUTOR_NAZ { get; set; }
        public object AUTOR_IDADR { get; set; }
        public object POZN { get; set; }
        public object ROK { get; set; }
        public object SUMA { get; set; }
        public object PRISTUP { get; set; }
        public object SUBOR_FS { get; set; }
        public int id { get; set; }
    }

    /// <summary>A stored file as VratSuborSMetadata returns it.</summary>
    public class Subor
    {
        public string Nazov { get; internal set; }
        public byte[] Obsah { get; internal set; }
    }

    /// <summary>The document store.</summary>
    [ProgId("vs2012lib.fenrevia.dms.dms")]
    public class dms
    {
        /// <summary>The files opened for the user, in order (unattended runs only record them).</summary>
        public static readonly List<string> Otvorene = new List<string>();

        /// <summary>The user the store works for (the post room code).</summary>
        public object Uzivatel { get; set; }

        /// <summary>Stores a file with its metadata under a new id, written back into the metadata.</summary>
        public Vysledok ZapisSuborSMetadata(object oMeta, string cSubor)
        {
            var m = (dms_metadata)(oMeta is OleAutoObject o ? o.Target : oMeta);
            cSubor = XSharp.RT.Functions.LocalPath(cSubor);
            if (!File.Exists(cSubor)) return Vysledok.Chyba(404, "Súbor " + cSubor + " neexistuje");
            Directory.CreateDirectory(Portal.Cesta("dms"));
            m.id = Directory.GetDirectories(Portal.Cesta("dms")).Select(d => int.TryParse(Path.GetFileName(d), out int n) ? n : 0).DefaultIfEmpty(0).Max() + 1;
            m.SUBOR_FS = Path.GetFileName(cSubor);
            string cPriecinok = Directory.CreateDirectory(Portal.Cesta("dms", m.id.ToString(CultureInfo.InvariantCulture))).FullName;
            File.Copy(cSubor, Path.Combine(cPriecinok, (string)m.SUBOR_FS));
            File.WriteAllLines(Path.Combine(cPriecinok, "metadata.txt"), typeof(dms_metadata).GetProperties()
                .Select(p => p.Name + "=" + Portal.Text(p.GetValue(m))).Concat(new[] { "Uzivatel=" + Portal.Text(Uzivatel) }));
            return new Vysledok { Result = m.id };
        }

        /// <summary>The stored file of an id, null when there is none.</summary>
        private static string Najdi(object id)
        {
            string cPriecinok = Portal.Cesta("dms", Portal.Text(id).Trim());
            return Directory.Exists(cPriecinok) ? Directory.GetFiles(cPriecinok).FirstOrDefault(c => Path.GetFileName(c) != "metadata.txt") : null;
        }

        /// <summary>Opens the stored file for the user.</summary>
        public Vysledok OtvorSuborSMetadata(object id)
        {
            string c = Najdi(id);
            if (c == null) return Vysledok.Chyba(404, "Dokument " + Portal.Text(id) + " neexistuje");
            Otvorene.Add(c);
            if (!VO.Unattended.On) Process.Start(new ProcessStartInfo(c) { UseShellExecute = true });
            return new Vysledok();
        }

        /// <summary>Saves the stored file into a folder under its own name.</summary>
        public Vysledok UlozSuborSMetadata(object id, string cPriecinok)
        {
            string c = Najdi(id);
            if (c == null) return Vysledok.Chyba(404, "Dokument " + Portal.Text(id) + " neexistuje");
            File.Copy(c, Path.Combine(XSharp.RT.Functions.LocalPath(cPriecinok), Path.GetFileName(c)), true);
            return new Vysledok();
        }

        /// <summary>The stored file itself.</summary>
        public Vysledok VratSuborSMetadata(object id)
        {
            string c = Najdi(id);
            return c == null ? Vysledok.Chyba(404, "Dokument " + Portal.Text(id) + " neexistuje") : new Vysledok { Result = new Subor { Nazov = Path.GetFileName(c), Obsah = File.ReadAllBytes(c) } };
        }
    }

    /// <summary>The databases a login may use, by alias; with no server to log in to, they go nowhere.</summary>
    [ProgId("vs2012lib.trimel.sql.databazy")]
    public class databazy
    {
        public void Pridaj(string cAlias, string cDatabaza) { }
    }
    [ProgId("vs2012lib.fenrevia.sql.databazy")] public class FenreviaDatabazy : databazy { }

    /// <summary>The library's SQL login; no server is called.</summary>
    [ProgId("vs2012lib.trimel.trimel")]
    public class trimel
    {
        public void NastavPrihlasovacieUdaje(string cServer, string cMeno, string cHeslo, object oDatabazy) { }
    }
    [ProgId("vs2012lib.fenrevia.fenrevia")] public partial class fenrevia : trimel { }

    /// <summary>The library's file helper.</summary>
    [ProgId("vs2012lib.General.tfile")]
    public class tfile
    {
        /// <summary>The text of an XML file ("" when there is none).</summary>
        public Vysledok XMLString_From_XMLFile(string cSubor)
        {
            cSubor = XSharp.RT.Functions.LocalPath(cSubor);
            return File.Exists(cSubor) ? new Vysledok { Result_String = File.ReadAllText(cSubor) } : Vysledok.Chyba(404, "Súbor " + cSubor + " neexistuje");
        }

        /// <summary>Writes the bytes of a service's answer into a file.</summary>
        public Vysledok create_file_from_response(string cSubor, object oData)
        {
            if (!(oData is byte[] b)) return Vysledok.Chyba(400, "Odpoveď nemá obsah");
            File.WriteAllBytes(XSharp.RT.Functions.LocalPath(cSubor), b);
            return new Vysledok();
        }
    }

    /// <summary>The e-form parser of the registry.</summary>
    [ProgId("vs2012lib.Fenrevia.Registratura.UPVS")]
    public class UPVS
    {
        /// <summary>The form as an object: each member is the child element of that name; null for text that is not XML.</summary>
        public object Parse_Eform_String(string cXml)
        {
            try { return new XmlUzol(XDocument.Parse(cXml).Root); }
            catch (XmlException) { return null; }
        }
    }

    /// <summary>
    /// An element of a parsed form. Reading a member gives the child element of that name (any
    /// case): an element with children as a node, else its text. The parser's classes call a
    /// value element "Code" pCode, so a name with a leading "p" also finds the element without it.
    /// </summary>
    public class XmlUzol : INoIVarGet
    {
        private readonly XElement _e;
        internal XmlUzol(XElement e) { _e = e; }

        public __Usual NoIVarGet(string cNazov)
        {
            XElement d = Dieta(cNazov) ?? (cNazov.StartsWith("p") ? Dieta(cNazov.Substring(1)) : null);
            if (d == null) throw new Error("Parse_Eform_String", "Formulár nemá prvok " + cNazov + " v " + _e.Name.LocalName);
            return d.HasElements ? new __Usual(new XmlUzol(d)) : new __Usual(d.Value.Trim());
        }

        private XElement Dieta(string cNazov) => _e.Elements().FirstOrDefault(x => string.Equals(x.Name.LocalName, cNazov, StringComparison.OrdinalIgnoreCase));
        public void NoIVarPut(string cNazov, __Usual value) => throw new Error("Parse_Eform_String", "Formulár sa nemení");
        public __Usual NoMethod(string cNazov, __Usual[] args) => throw new Error("Parse_Eform_String", "Formulár nemá metódu " + cNazov);
    }

    /// <summary>The library's bar-code generator; the program only creates it.</summary>
    [ProgId("vs2012lib.zxinglib.codegenerator")]
    public class codegenerator { }
}
