// Stand-in for the COM library vs2012lib's PAY by square generator (ProgID
// vs2012lib.PayBySquare.Generator), which the library's login object creates by CreateObject. It
// builds the payment QR string from the values it is given by the published PAY by square rules
// (version 1.0.0): the payment's fields joined by tabs, its CRC32 in front, the whole compressed by
// raw LZMA (the SharpCompress package), a 4-byte header in front, written in base32hex.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using SharpCompress.Compressors.LZMA;
using XSharp;

namespace vs2012lib
{
    public partial class fenrevia
    {
        /// <summary>An object of the library, by its ProgID.</summary>
        public object CreateObject(string cProgId)
        {
            Type t = Late.FindClass(cProgId) ?? throw new Error("CreateObject", "Trieda " + cProgId + " neexistuje");
            return Activator.CreateInstance(t);
        }
    }
}

namespace vs2012lib.PayBySquare
{
    [ProgId("vs2012lib.PayBySquare.Generator")]
    public class Generator
    {
        private const string Abeceda = "0123456789ABCDEFGHIJKLMNOPQRSTUV";

        /// <summary>
        /// The PAY by square string of one payment order (in euro) to the account IBAN/BIC:
        /// Result_String; an IBAN that fails its check digits gives errorCode 1 and no string.
        /// The amount, due date (yyyymmdd) and the texts may be empty.
        /// </summary>
        public Vysledok Generate(string cIban, string cBic, string cVS, string cKS, string cSS, double nSuma,
            string cDatumSplatnosti, string cReferencia, string cPoznamka)
        {
            cIban = (cIban ?? "").Replace(" ", "").ToUpperInvariant();
            if (!PlatnyIban(cIban))
                return Vysledok.Chyba(1, "Neplatný IBAN " + cIban);
            string[] aPolia =
            {
                "",                                                                     // InvoiceID
                "1",                                                                    // the number of payments
                "1",                                                                    // a payment order
                nSuma > 0 ? nSuma.ToString("0.##", CultureInfo.InvariantCulture) : "",
                "EUR",
                cDatumSplatnosti ?? "",
                (cVS ?? "").Trim(), (cKS ?? "").Trim(), (cSS ?? "").Trim(),
                cReferencia ?? "", cPoznamka ?? "",
                "1", cIban, (cBic ?? "").Trim(),                                        // one bank account
                "0", "0"                                                                // no standing order, no direct debit
            };
            byte[] aText = Encoding.UTF8.GetBytes(string.Join("\t", aPolia));
            byte[] aData = BitConverter.GetBytes(Crc32(aText)).Concat(aText).ToArray();
            var oVystup = new MemoryStream();
            using (var oLzma = new LzmaStream(new LzmaEncoderProperties(true, 1 << 17), false, oVystup))
                oLzma.Write(aData, 0, aData.Length);
            // Header: by square type, version, document type (PAY) and reserved, 4 bits each, all 0;
            // then the length of the data before compression, 2 bytes little-endian.
            byte[] aVsetko = new byte[] { 0, 0, (byte)aData.Length, (byte)(aData.Length >> 8) }.Concat(oVystup.ToArray()).ToArray();
            var sb = new StringBuilder();
            for (int nBit = 0; nBit < aVsetko.Length * 8; nBit += 5)
            {
                int n = 0;
                for (int k = nBit; k < nBit + 5; k++)
                    n = (n << 1) | (k < aVsetko.Length * 8 ? (aVsetko[k / 8] >> (7 - k % 8)) & 1 : 0);
                sb.Append(Abeceda[n]);
            }
            return new Vysledok { Result_String = sb.ToString() };
        }

        /// <summary>The IBAN's check digits (ISO 13616, modulo 97).</summary>
        private static bool PlatnyIban(string cIban)
        {
            if (cIban.Length < 15 || cIban.Length > 34 || !cIban.All(char.IsLetterOrDigit))
                return false;
            int nZvysok = 0;
            foreach (char c in cIban.Substring(4) + cIban.Substring(0, 4))
            {
                string cCislo = char.IsDigit(c) ? c.ToString() : (c - 'A' + 10).ToString(CultureInfo.InvariantCulture);
                foreach (char d in cCislo)
                    nZvysok = (nZvysok * 10 + (d - '0')) % 97;
            }
            return nZvysok == 1;
        }

        private static uint Crc32(byte[] aData)
        {
            uint nCrc = 0xFFFFFFFF;
            foreach (byte b in aData)
            {
                nCrc ^= b;
                for (int k = 0; k < 8; k++)
                    nCrc = (nCrc & 1) != 0 ? (nCrc >> 1) ^ 0xEDB88320 : nCrc >> 1;
            }
            return ~nCrc;
        }
    }
}
