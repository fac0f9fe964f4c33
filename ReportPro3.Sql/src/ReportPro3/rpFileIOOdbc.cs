namespace ReportPro3
{
    /// <summary>
    /// The fields of a report file that hold an ODBC login: passed through Encrypt and Decrypt with
    /// the SQL library's own key (ODBC_KEY), where Write and Read use the report file's.
    /// </summary>
    public static class rpFileIOOdbc
    {
        public static bool Write_Odbc(this rpFileIO oFileIO, string cText)
        {
            return oFileIO.WriteNoEncrypt(ReportPro3_Rdd.Functions.Encrypt(cText, ReportPro3_Sql.Functions.ODBC_KEY));
        }

        public static string Read_Odbc(this rpFileIO oFileIO, int nLen)
        {
            return ReportPro3_Rdd.Functions.Decrypt(oFileIO.ReadNoDecrypt(nLen), ReportPro3_Sql.Functions.ODBC_KEY);
        }
    }
}
