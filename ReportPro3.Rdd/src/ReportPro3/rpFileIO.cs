using System.IO;
using System.Text;
using Rdd = ReportPro3_Rdd.Functions;

namespace ReportPro3
{
    /// <summary>
    /// The report file's reader and writer: the objects' ExportCfg and ImportCfg write and read
    /// its fields in order, each of a width the reader knows or a length written before it.
    /// FileOpen reads the whole file (mode 0) or starts a new one (a write mode) after the file's
    /// signature; FileClose writes a new file out. Read and Write pass the text through Decrypt
    /// and Encrypt with the library's key, ReadNoDecrypt and WriteNoEncrypt take it as it is.
    /// </summary>
    public class rpFileIO
    {
        /// <summary>The text a report file starts with.</summary>
        protected const string FILE_SIGNATURE = "RPW" + Rdd.RP_VERSION + Rdd.FILE_TOKENSEP;

        protected string cFileName = "";
        protected string cData = "";
        protected int nPos;
        protected StringBuilder oOutput;
        protected bool lValidFormat;

        /// <summary>True when the file opened for reading starts with the report file's signature.</summary>
        public virtual bool IsValidFormat
        {
            get { return lValidFormat; }
        }

        /// <summary>Opens the file: mode 0 (FO_READ) reads it, FO_WRITE (1) or FO_READWRITE (2) writes a new one.</summary>
        public virtual bool FileOpen(string cFile, uint nMode)
        {
            cFileName = XSharp.RT.Functions.LocalPath(cFile);
            nPos = 0;
            lValidFormat = false;
            if (nMode == 0)
            {
                oOutput = null;
                if (!File.Exists(cFileName))
                {
                    return false;
                }
                try
                {
                    cData = File.ReadAllText(cFileName, XSharp.RT.Functions.AnsiEncoding);
                }
                catch (IOException)
                {
                    return false;
                }
                if (cData.StartsWith(FILE_SIGNATURE))
                {
                    lValidFormat = true;
                    nPos = FILE_SIGNATURE.Length;
                }
                return true;
            }
            cData = "";
            oOutput = new StringBuilder(FILE_SIGNATURE);
            lValidFormat = true;
            return true;
        }

        /// <summary>Ends the file; a file opened for writing is written out now.</summary>
        public virtual bool FileClose()
        {
            bool lRetVal = true;
            if (oOutput != null)
            {
                try
                {
                    File.WriteAllText(cFileName, oOutput.ToString(), XSharp.RT.Functions.AnsiEncoding);
                }
                catch (IOException)
                {
                    lRetVal = false;
                }
                oOutput = null;
            }
            cData = "";
            nPos = 0;
            return lRetVal;
        }

        /// <summary>The next nLen characters (fewer at the end of the file).</summary>
        public virtual string ReadNoDecrypt(int nLen)
        {
            string cRetVal;
            if (nLen <= 0 || nPos >= cData.Length)
            {
                return "";
            }
            if (nPos + nLen > cData.Length)
            {
                nLen = cData.Length - nPos;
            }
            cRetVal = cData.Substring(nPos, nLen);
            nPos += nLen;
            return cRetVal;
        }

        public virtual string Read(int nLen)
        {
            return Rdd.Decrypt(ReadNoDecrypt(nLen), Rdd.RP_PASSWORD_KEY);
        }

        public virtual bool WriteNoEncrypt(string cText)
        {
            if (oOutput == null)
            {
                return false;
            }
            oOutput.Append(cText);
            return true;
        }

        public virtual bool Write(string cText)
        {
            return WriteNoEncrypt(Rdd.Encrypt(cText, Rdd.RP_PASSWORD_KEY));
        }
    }
}
