/*
 * Sends an e-mail using global SMTP settings, or hands it to Outlook, and also holds two small
 * helpers. MyRozneEmail reads the Global.Functions e-mail settings and picks a path. With the
 * "OUTLOOK" status it forwards to OutlookEmail. With "SEND" or "TEST" it checks the recipient and
 * settings, creates a COM mailer object and calls its Mailer method. OutlookEmail fills an Outlook
 * mail item through OLE and displays it. ConvertToPDF_A1 only reports that it is blocked, and
 * TransformTypWS maps a fixed set of type codes in either direction.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using XSharp;
using XSharp.Internal;
using static XSharp.RT.Functions;
using static XSharp.Core.Functions;
using static UTILDZN.Functions;
using VO;

namespace EmailDLL
{
    public static partial class Functions
    {
        /// <summary>
        /// Arguments arrive as a Clipper-style array, and any missing trailing ones become NIL. The
        /// method returns NIL after an Outlook hand-off, true after a successful send, and false
        /// for every stop or failure.
        /// </summary>
        [ClipperCallingConvention(new string[] { "pSubject", "pEmailFrom", "pEmailTo", "pText", "aPrilohy", "pZobraz", "pBlokujOznamOK" })]
        public static __Usual MyRozneEmail(params __Usual[] q)
        {
            int count = q == null ? 0 : q.Length;
            __Usual pSubject = count < 1 ? __Usual._NIL : q[0];
            __Usual pEmailFrom = count < 2 ? __Usual._NIL : q[1];
            __Usual pEmailTo = count < 3 ? __Usual._NIL : q[2];
            __Usual pText = count < 4 ? __Usual._NIL : q[3];
            __Usual aPrilohy = count < 5 ? __Usual._NIL : q[4];
            __Usual pZobraz = count < 6 ? __Usual._NIL : q[5];
            __Usual pBlokujOznamOK = count < 7 ? __Usual._NIL : q[6];
            string gOdpoved = "";
            string cPrilohy = "";

            try
            {

                cPrilohy = "";

                // Only this status check is case-insensitive, so "outlook" also routes to Outlook.
                // The SEND and TEST checks below compare the status exactly as stored.
                if (__StringEquals(Upper(Global.Functions.GEmailStatus), "OUTLOOK"))
                {
                    // The sender and the preview and confirmation flags are not passed on, and no
                    // CC is given, so Outlook leaves the CC empty.
                    OutlookEmail(pEmailTo, __Usual._NIL, pSubject, pText, aPrilohy);
                    return __Usual._NIL;
                }
                if (!(__StringEquals(Global.Functions.GEmailStatus, "SEND") || __StringEquals(Global.Functions.GEmailStatus, "TEST")))
                {
                    return false;
                }
                // Empty is tested first so that a NIL recipient never reaches the string cast. At
                // returns 0 when the text has no "@", so "user.example" is rejected and "a@b"
                // passes.
                if (Empty(pEmailTo) || At("@", (string)pEmailTo) == 0)
                {
                    OZT(pEmailTo, "Nezadaná alebo neplatná emailová adresa prijímateľa");
                    return false;
                }
                // This block is entered only when at least one SMTP setting is filled. If all four
                // are empty, the send goes ahead with empty settings and no prompt.
                if (!(Empty(Global.Functions.GEmailSmtp + Global.Functions.GEmailName + Global.Functions.GEmailPassword) && Empty(Global.Functions.GEmailPort)))
                {
                    if (!Empty(Global.Functions.GEmailSmtp + Global.Functions.GEmailName + Global.Functions.GEmailPassword) || !Empty(Global.Functions.GEmailPort))
                    {
                        // This collects the name of each missing setting. For example, an empty
                        // port and password give " EmailPort  EmailPassword ", which the prompt
                        // then shows.
                        gOdpoved = "";
                        if (Empty(Global.Functions.GEmailSmtp))
                        {
                            gOdpoved += " EmailSmtp ";
                        }

                        if (Empty(Global.Functions.GEmailPort))
                        {
                            gOdpoved += " EmailPort ";
                        }

                        if (Empty(Global.Functions.GEmailName))
                        {
                            gOdpoved += " EmailName ";
                        }

                        if (Empty(Global.Functions.GEmailPassword))
                        {
                            gOdpoved += " EmailPassword ";
                        }

                        if (!Empty(gOdpoved))
                        {
                            // If the user declines, the send stops. If the user confirms, all four
                            // settings are overwritten with preset values, including the ones that
                            // were already set. The change stays in the globals for later calls.
                            if (!OznamOtazka("Chyba-chceš poslať email s prednastavenými hodnotami?", "Nezadané " + gOdpoved))
                            {
                                return false;
                            }

                            Global.Functions.GEmailSmtp = "smtp.mailhost.example";
                            Global.Functions.GEmailPort = 25;
                            Global.Functions.GEmailName = "sender@mailhost.example";
                            Global.Functions.GEmailPassword = "SMTP_PASSWORD_PLACEHOLDER";
                        }

                    }
                }
                // Every path from here on needs the COM object's fInit flag. If the object fails
                // to initialise, control falls through to the registration message below.
                object vs2008 = new XSharp.OleAutoObject("vs2008lib.vsclass");
                if (IVarGet(vs2008, "fInit"))
                {
                    // The preview window is shown only when the flag was passed and is true.
                    // Afterwards the recipient, subject and text are cleared, and the finally
                    // block hands those cleared values back to the caller.
                    if (pZobraz != __Usual._NIL && pZobraz)
                    {
                        (new EmailOkno(Global.Functions.oShellOkno)).Show();
                        pZobraz = false;
                        pEmailTo = "";
                        pSubject = "";
                        pText = "";
                    }

                    // In TEST mode the method stops here, after the COM check and the optional
                    // preview but before anything is sent.
                    if (__StringEquals(Global.Functions.GEmailStatus, "TEST"))
                    {
                        return false;
                    }

                    // The attachment array is joined into one semicolon-separated string. The loop
                    // index starts at 1 but the array is read from 0. For example,
                    // {"a.pdf","b.pdf"} becomes "a.pdf;b.pdf", with no trailing separator.
                    if (aPrilohy != __Usual._NIL)
                    {
                        for (uint i = 1; i <= Len(aPrilohy); i++)
                        {
                            cPrilohy += (string)((IIndexer)aPrilohy)[(int)i - 1];
                            if (i < Len(aPrilohy))
                            {
                                cPrilohy += ";";
                            }

                        }

                    }

                    // For this G_VERSION, and when the first G_FORMAT_BEZ_ROK entry is "VEREJ", a
                    // fixed PDF from the G_TlacVzor folder is added to any caller attachments. The
                    // caller's subject and text are replaced with preset wording.
                    if (__StringEquals(Global.Functions.G_VERSION, "Teltavik"))
                    {
                        if (Global.Functions.G_FORMAT_BEZ_ROK[0] == "VEREJ")
                        {
                            if (!Empty(cPrilohy))
                            {
                                cPrilohy += ";";
                            }

                            cPrilohy += Global.Functions.G_TlacVzor + @"\f-eo-predlzenie-2022.pdf";
                            pText = "Dobrý deň,\r\nv prílohe Vám zasielam rozhodnutie za vyhradené parkovacie miesto a žiadosť na predĺženie.\r\n\r\nPrajem pekný deň";
                            pText += "\r\n\r\nJana Nováková\r\nreferát daní a poplatkov\r\nOddelenie ekonomické";
                            pSubject = "Rozhodnutie - parkovanie";
                        }

                    }

                    // All connection settings come from the globals, and the recipient, sender,
                    // subject, text and joined attachments come from this call. A true result from
                    // the mailer counts as success.
                    if (Send(vs2008, "Mailer", Global.Functions.GEmailSmtp, Global.Functions.GEmailPort, Global.Functions.GEmailName, Global.Functions.GEmailPassword, Global.Functions.GEmailSSL, pEmailTo, pEmailFrom, pSubject, pText, cPrilohy, true))
                    {
                        // The success message is suppressed only when the flag was passed and is
                        // true. A NIL flag still shows it.
                        if (pBlokujOznamOK == __Usual._NIL || !pBlokujOznamOK)
                        {
                            OZT(pEmailTo + "/" + pSubject, "Email bol úspešne zaslaný");
                        }

                        return true;
                    }

                    return false;
                }

                OZT("Chyba", "Pravdepodobne neplatná registrácia");
                return false;
            }
            finally
            {
                if (count >= 1)
                {
                    // The finally block writes subject, recipient and text back into the caller's
                    // argument array, so after an Outlook, preview or Teltavik call the caller
                    // sees the cleared or preset values; sender, attachments and flags are not
                    // written back.
                    q[0] = pSubject;
                    if (count >= 3)
                    {
                        q[2] = pEmailTo;
                        if (count >= 4)
                        {
                            q[3] = pText;
                        }

                    }

                }

            }
        }

        /// <summary>
        /// This returns NIL on every path. Problems are reported only through a message or by
        /// returning early.
        /// </summary>
        [ClipperCallingConvention(new string[] { "pTO", "pCC", "pSubject", "pBody", "pAttachments" })]
        public static __Usual OutlookEmail(params __Usual[] q)
        {
            int count = q == null ? 0 : q.Length;
            __Usual cMailTo = count < 1 ? __Usual._NIL : q[0];
            __Usual cMailCC = count < 2 ? __Usual._NIL : q[1];
            __Usual cSubject = count < 3 ? __Usual._NIL : q[2];
            __Usual cBodyText = count < 4 ? __Usual._NIL : q[3];
            __Usual cFiles = count < 5 ? __Usual._NIL : q[4];
            object oOutlook, email;
            object attachments = null;
            string cOLEServer = "";
            // The OLE server name depends on G_VERSION. One version asks for the numbered
            // Outlook.Application.11 server, and all others use the unnumbered name.
            if (__StringEquals(Global.Functions.G_VERSION, "GarnoTec"))
            {
                cOLEServer = "Outlook.Application.11";
            }
            else
            {
                cOLEServer = "Outlook.Application";
            }

            oOutlook = new XSharp.OleAutoObject(cOLEServer);
            if (!IVarGet(oOutlook, "fInit"))
            {
                OZT("Chyba", "Chyba pri OLEAutoObject{" + cOLEServer);
                return __Usual._NIL;
            }

            email = __Usual.ToObject(Send(oOutlook, "CreateItem", 0));
            // A NIL recipient falls back to the GEmailTo global. NIL CC, subject and body are set
            // to empty strings.
            if (cMailTo == __Usual._NIL)
            {
                IVarPut(email, (string)MailItemNames._to, Global.Functions.GEmailTo);
            }
            else
            {
                IVarPut(email, (string)MailItemNames._to, cMailTo);
            }

            if (cMailCC == __Usual._NIL)
            {
                IVarPut(email, "cc", "");
            }
            else
            {
                IVarPut(email, "cc", cMailCC);
            }

            if (cSubject == __Usual._NIL)
            {
                IVarPut(email, "Subject", "");
            }
            else
            {
                IVarPut(email, "Subject", cSubject);
            }

            if (cBodyText == __Usual._NIL)
            {
                IVarPut(email, "Body", "");
            }
            else
            {
                IVarPut(email, "Body", cBodyText);
            }

            // This step is skipped when cFiles is NIL or has no elements.
            if (!(cFiles == __Usual._NIL || Len(cFiles) == 0))
            {
                attachments = __Usual.ToObject(IVarGet(email, "AttaChments"));
                for (uint i = 1; i <= Len(cFiles); i++)
                {
                    // Each path is checked with File before it is added. The first missing file
                    // ends the method, so the mail is never displayed. Any files already added
                    // stay attached to that undisplayed item.
                    if (File((string)((IIndexer)cFiles)[(int)i - 1]))
                    {
                        Send(attachments, "add", ((IIndexer)cFiles)[(int)i - 1]);
                    }
                    else
                    {
                        return __Usual._NIL;
                    }

                }

            }

            // The item is shown to the user, and then its "sent" member is sent.
            Send(email, "display");
            Send(email, "sent");
            return __Usual._NIL;
        }

        /// <summary>
        /// The argument is read but not used. Every call just shows the blocking message and
        /// returns NIL.
        /// </summary>
        [ClipperCallingConvention(new string[] { "lfilepath" })]
        public static __Usual ConvertToPDF_A1(params __Usual[] q)
        {
            int count = q == null ? 0 : q.Length;
            __Usual lfilepath = count < 1 ? __Usual._NIL : q[0];
            OZT("EmailDLL", "blokované - ConvertToPDF_A1 - správne má isť z UTILDZN");
            return __Usual._NIL;
        }

        /// <summary>
        /// The direction argument selects the mapping. When pSmer is 1, codes 001–005 and 007 map
        /// to 024, 036, 015, 014, 008 and 018. Any other pSmer value applies the reverse mapping,
        /// so 024 gives 001.
        /// </summary>
        [ClipperCallingConvention(new string[] { "pTyp", "pSmer" })]
        public static __Usual TransformTypWS(params __Usual[] q)
        {
            int count = q == null ? 0 : q.Length;
            __Usual pTyp = count < 1 ? __Usual._NIL : q[0];
            __Usual pSmer = count < 2 ? __Usual._NIL : q[1];
            string cTyp = "";
            if (pSmer == 1)
            {
                if (pTyp == "001")
                {
                    cTyp = "024";
                }
                else if (pTyp == "002")
                {
                    cTyp = "036";
                }
                else if (pTyp == "003")
                {
                    cTyp = "015";
                }
                else if (pTyp == "004")
                {
                    cTyp = "014";
                }
                else if (pTyp == "005")
                {
                    cTyp = "008";
                }
                else if (pTyp == "007")
                {
                    cTyp = "018";
                }
                else
                {
                    // An unknown code shows a warning and returns an empty string. For example,
                    // "006" has no entry in either direction.
                    OZT("Upozornenie", "Neznámy typ WS:" + pTyp);
                    cTyp = "";
                }

            }
            else
            {
                if (pTyp == "024")
                {
                    cTyp = "001";
                }
                else if (pTyp == "036")
                {
                    cTyp = "002";
                }
                else if (pTyp == "015")
                {
                    cTyp = "003";
                }
                else if (pTyp == "014")
                {
                    cTyp = "004";
                }
                else if (pTyp == "008")
                {
                    cTyp = "005";
                }
                else if (pTyp == "018")
                {
                    cTyp = "007";
                }
                else
                {
                    OZT("Upozornenie", "Neznámy typ WS:" + pTyp);
                    cTyp = "";
                }

            }

            // These three G_TLAC_MIESTO values only change the debug text, which says the input
            // code stays as the output. In both branches the method still returns the mapped cTyp.
            if (__StringEquals(Global.Functions.G_TLAC_MIESTO, "PrevodTypNaKS") || __StringEquals(Global.Functions.G_TLAC_MIESTO, "PrevodTypNaFormat") || __StringEquals(Global.Functions.G_TLAC_MIESTO, "PopisSluzieb"))
            {
                debugwrite(__Usual._NIL, "DEBUG_GET_FORMULAR", "TransformTypWS", "Call from " + Global.Functions.G_TLAC_MIESTO, "iba lokálne - Vstupný:" + pTyp + "  Výstupný:" + cTyp + " ako výstupný Zostáva  " + pTyp);
            }
            else
            {
                debugwrite(__Usual._NIL, "DEBUG_GET_FORMULAR", "TransformTypWS", "Call from " + Global.Functions.G_TLAC_MIESTO, "Vstupný typ:" + pTyp + "  Výstupný typ:" + cTyp);
            }

            return cTyp;
        }
    }
}
