/*
 * Two routines that read and write year-suffixed tables through UTILDZN helpers and shared Global
 * state such as G_ROK. DoplnESkratkaAdresar makes sure an e_skratka row exists for a rodcis and ks
 * pair. When the row is missing, it inserts one with a numeric code chosen from the ks, the
 * submission type and global settings. It may also replace the caller's ks and write it back.
 * Napln_aKod turns the condition stored in the kody table into an array of lower-cased kod_posta
 * values. SqlText escapes every string both routines splice into SQL.
 */
#pragma warning disable 1591
using System;

namespace Opbk
{
    public static partial class Functions
    {
        public const string DEF_Adresa = "<Adresa>";
        public const string DEF_DruhOsoby = "<DruhOsoby>";
        public const string DEF_DruhPriznania_dodatocne = "dodatočné priznanie";
        public const string DEF_DruhPriznania_opravne = "opravné priznanie";
        public const string DEF_DruhPriznania_riadne = "priznanie";
        public const string DEF_IdentifikacneUdaje = "<IdentifikacneUdaje>";
        public const string DEF_KontaktneUdaje = "<KontaktneUdaje>";
        public const int DEF_IXVILIX_ZENMENEX = 2;
        public const string DEF_Osoba = "<Osoba>";
        public const int DEF_ZENMENEX_IXVILIX = 1;
        public const string DEF_Zastupca = "<Zastupca>";
        public static XSharp.__Array aPrilohy;
        public static void PlaceholderL(
        )
        {
        return;
        }

        public static void PlaceholderM(
        )
        {
        return;
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a single-quoted SQL literal, for
        /// example O'Neil becomes O''Neil. A null value is returned unchanged.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        [XSharp.Internal.ClipperCallingConvention(new string[] { "prodcis", "pKs", "ptyppodania" })]
        public static XSharp.__Usual DoplnESkratkaAdresar(params XSharp.__Usual[] x)
        {
          // Under the Clipper convention, arguments arrive in one array, so a null or short array
          // leaves the missing parameters as NIL instead of failing.
          int pCount = x == null ? 0 : x.Length;
          XSharp.__Usual prodcis = pCount < 1 ? XSharp.__Usual._NIL : x[0];
          XSharp.__Usual pKs = pCount < 2 ? XSharp.__Usual._NIL : x[1];
          XSharp.__Usual ptyppodania = pCount < 3 ? XSharp.__Usual._NIL : x[2];
          string cSQL;
          try {
            cSQL = "";
            // Types 018 and 032 take the same path as type 135: the ks passed in is discarded and
            // replaced by G_INDKS[0].
            if (XSharp.__Usual.__InexactEquals(ptyppodania, "018") || XSharp.__Usual.__InexactEquals(ptyppodania, "032"))
            {
              pKs = Global.Functions.G_INDKS[0];
            }
            else if (XSharp.__Usual.__InexactEquals(ptyppodania, "135"))
            {
              pKs = Global.Functions.G_INDKS[0];
            }
            // Counts rows matching this ks and rodcis, and builds an insert only when the count is
            // zero. If the pair already exists, the method skips straight to returning true.
            // rodcis is formatted with Str and trimmed, so it goes in unquoted as a number.
            if (XSharp.__Usual.__InexactEquals(UTILDZN.Functions.SelectPocet("e_skratka" + Global.Functions.G_ROK, "ks='" + SqlText(pKs.ToString()) + "' and rodcis=" + XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(prodcis))), 0))
            {
              // Values are given in column order: rodcis, then the quoted ks, then the numeric
              // code.
              cSQL = "insert into e_skratka" + Global.Functions.G_ROK + " values(";
              // For ks 02 the type decides the code: 016 or 036 gives 31, 014 gives 24, 015 gives
              // 23 and 024 gives 2.
              if (XSharp.__Usual.__InexactEquals(pKs, "02"))
              {
                if (XSharp.__Usual.__InexactEquals(ptyppodania, "016") || XSharp.__Usual.__InexactEquals(ptyppodania, "036"))
                {
                  cSQL = cSQL + XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(prodcis)) + ",'" + SqlText(pKs.ToString()) + "',31)";
                }
                else
                {
                  if (XSharp.__Usual.__InexactEquals(ptyppodania, "014"))
                  {
                    cSQL = cSQL + XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(prodcis)) + ",'" + SqlText(pKs.ToString()) + "',24)";
                  }
                  else
                  {
                    if (XSharp.__Usual.__InexactEquals(ptyppodania, "015"))
                    {
                      cSQL = cSQL + XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(prodcis)) + ",'" + SqlText(pKs.ToString()) + "',23)";
                    }
                    else
                    {
                      if (XSharp.__Usual.__InexactEquals(ptyppodania, "024"))
                      {
                        cSQL = cSQL + XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(prodcis)) + ",'" + SqlText(pKs.ToString()) + "',2)";
                      }
                      else
                      {
                        // Any other type under ks 02 is reported through OZT with the type in the
                        // text. The method then returns false without running any SQL.
                        UTILDZN.Functions.OZT("Typ:" + ptyppodania.ToString(), "Neexistujúci typ podania pre ks=02");
                        return false;
                      }
                    }
                  }
                }
              }
              else
              {
                // Outside ks 02, a nonzero code is chosen only for type 008 in the Velrifen
                // version with an ODPADY format. There the upper-cased CCODE selects 3, 1 or 2.
                // Every other case stores 0.
                if (XSharp.__Usual.__InexactEquals(ptyppodania, "008") && XSharp.RT.Functions.__StringEquals(Global.Functions.G_VERSION, "Velrifen"))
                {
                  // CCODE is upper-cased before comparing, so a lower-case value still matches.
                  if (XSharp.__Usual.__InexactEquals(Global.Functions.G_FORMAT_BEZ_ROK[0], "ODPADY") && XSharp.RT.Functions.__StringEquals(XSharp.Core.Functions.Upper(Global.Functions.CCODE), "ODPADY"))
                  {
                    cSQL = cSQL + XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(prodcis)) + ",'" + SqlText(pKs.ToString()) + "',3)";
                  }
                  else
                  {
                    if (XSharp.__Usual.__InexactEquals(Global.Functions.G_FORMAT_BEZ_ROK[0], "ODPADY") && XSharp.RT.Functions.__StringEquals(XSharp.Core.Functions.Upper(Global.Functions.CCODE), "SPRAVCA"))
                    {
                      cSQL = cSQL + XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(prodcis)) + ",'" + SqlText(pKs.ToString()) + "',1)";
                    }
                    else
                    {
                      if (XSharp.__Usual.__InexactEquals(Global.Functions.G_FORMAT_BEZ_ROK[0], "ODPADY") && XSharp.RT.Functions.__StringEquals(XSharp.Core.Functions.Upper(Global.Functions.CCODE), "CHATARI"))
                      {
                        cSQL = cSQL + XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(prodcis)) + ",'" + SqlText(pKs.ToString()) + "',2)";
                      }
                      else
                      {
                        cSQL = cSQL + XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(prodcis)) + ",'" + SqlText(pKs.ToString()) + "',0)";
                      }
                    }
                  }
                }
                else
                {
                  cSQL = cSQL + XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(prodcis)) + ",'" + SqlText(pKs.ToString()) + "',0)";
                }
              }
              // StmtExec is sent to the shell window by name at run time, and its result is cast
              // to bool. A false result rolls back and returns false.
              if (!(bool)XSharp.RT.Functions.__InternalSend(Global.Functions.oShellOkno, "StmtExec", new XSharp.__Usual[] { cSQL }))
              {
                XSharp.RT.Functions.__InternalSend(Global.Functions.oShellOkno, "Rollback", new XSharp.__Usual[0]);
                return false;
              }
            }
            // Reached both after a successful insert and when the row already existed.
            return true;
          }
          finally {
            // Runs on every exit, so a ks replaced from G_INDKS[0] is written back into the
            // argument array where the caller can see it. The pCount check keeps a call with fewer
            // than two arguments from indexing past the array.
            if (pCount >= 2)
            {
              x[1] = pKs;
            }
          }
        }

        [XSharp.Internal.ClipperCallingConvention(new string[] { })]
        public static XSharp.__Usual Napln_aKod(params XSharp.__Usual[] x)
        {
          string cKod;
          string cKod2;
          string cKod3;
          string cAnd1;
          string cAnd2;
          // Keeps kody rows whose rozne is empty or contains either the current G_ROK or the text
          // 2013.
          cAnd1 = " and (len(rozne)=0 or rozne like '%" + Global.Functions.G_ROK + "%' or rozne like '%2013%')";
          // Used as the single result only when the condition column turns out empty.
          cKod = XSharp.Core.Functions.AllTrim((string)UTILDZN.Functions.SelectValueString("kody", "kod_posta", Global.Functions.G_CCODE_podmienka));
          cKod2 = XSharp.Core.Functions.AllTrim((string)UTILDZN.Functions.SelectValueString("kody", "podmienka", Global.Functions.G_CCODE_podmienka));
          // Strips the brackets, so a stored condition like [A,B] becomes A,B before splitting.
          cKod2 = XSharp.RT.Functions.StrTran(cKod2, "[", "");
          cKod2 = XSharp.RT.Functions.StrTran(cKod2, "]", "");
          XSharp.__Array aKod = new XSharp.__Array(new XSharp.__Usual[0]);
          if (XSharp.RT.Functions.Len(cKod2) != 0)
          {
            // Splits at commas, looks up kod_posta for each piece under the cAnd1 filter, and
            // appends it lower-cased. For A,B, the first pass finds the comma at 2, takes A and
            // leaves B. The second pass finds no comma, adds B and stops, giving two elements.
            // Pieces are not trimmed, so A, B yields a piece with a leading space.
            while (true)
            {
              uint nKod1 = XSharp.Core.Functions.At(",", cKod2);
              if (nKod1 == 0)
              {
                cAnd2 = "kod='" + SqlText(cKod2) + "'";
                cKod3 = XSharp.Core.Functions.AllTrim((string)UTILDZN.Functions.SelectValueString("kody", "kod_posta", cAnd2 + cAnd1));
                XSharp.RT.Functions.AAdd(aKod, XSharp.Core.Functions.Lower(cKod3));
                break;
              }
              cKod3 = XSharp.RT.Functions.SubStr(cKod2, 1, nKod1 - 1);
              cAnd2 = "kod='" + SqlText(cKod3) + "'";
              cKod3 = XSharp.Core.Functions.AllTrim((string)UTILDZN.Functions.SelectValueString("kody", "kod_posta", cAnd2 + cAnd1));
              XSharp.RT.Functions.AAdd(aKod, XSharp.Core.Functions.Lower(cKod3));
              cKod2 = XSharp.RT.Functions.SubStr(cKod2, nKod1 + 1);
            }
          }
          else
          {
            // With no condition text, the array holds just the lower-cased kod_posta from the
            // G_CCODE_podmienka row.
            XSharp.RT.Functions.AAdd(aKod, XSharp.Core.Functions.Lower(cKod));
          }
          return aKod;
        }
    }
}

#pragma warning restore 1591
