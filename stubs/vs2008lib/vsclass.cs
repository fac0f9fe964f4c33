// Stand-in for the COM class vs2008lib.vsclass, the program's mailer: Mailer hands the message on
// to System.Net.Mail. When the SMTP server named is a folder of this machine, the message is
// written there as an .eml file instead (SMTP's pickup directory) and no server is called.
using System;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Runtime.InteropServices;

namespace vs2008lib
{
    [ProgId("vs2008lib.vsclass")]
    public class vsclass
    {
        /// <summary>
        /// Sends one plain-text message; cPrilohy lists the attached files separated by ";". Returns
        /// true when the server (or the pickup folder) took the message. The last flag (the program
        /// passes true) is not used here.
        /// </summary>
        public bool Mailer(string cSmtp, int nPort, string cMeno, string cHeslo, bool lSSL, string cKomu, string cOdkoho, string cPredmet, string cText, string cPrilohy, bool lPriznak)
        {
            try
            {
                using (var oSprava = new MailMessage(cOdkoho, cKomu.Replace(';', ','), cPredmet, cText))
                using (var oKlient = new SmtpClient())
                {
                    foreach (string cSubor in cPrilohy.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                        oSprava.Attachments.Add(new Attachment(XSharp.RT.Functions.LocalPath(cSubor)));
                    string cPriecinok = XSharp.RT.Functions.LocalPath(cSmtp);
                    if (cPriecinok.Length > 0 && Directory.Exists(cPriecinok))
                    {
                        oKlient.DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory;
                        oKlient.PickupDirectoryLocation = Path.GetFullPath(cPriecinok);
                    }
                    else
                    {
                        oKlient.Host = cSmtp;
                        oKlient.Port = nPort;
                        oKlient.EnableSsl = lSSL;
                        if (cMeno.Length > 0) oKlient.Credentials = new NetworkCredential(cMeno, cHeslo);
                    }
                    oKlient.Send(oSprava);
                }
                return true;
            }
            catch (Exception e) when (e is SmtpException || e is FormatException || e is ArgumentException || e is IOException || e is InvalidOperationException)
            {
                return false;
            }
        }
    }
}
