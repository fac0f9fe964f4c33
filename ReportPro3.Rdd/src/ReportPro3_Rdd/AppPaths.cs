/*
 * Returns the folder holding the executing assembly with a directory separator appended, so
 * callers can add a file name directly without inserting a separator themselves.
 */
namespace ReportPro3_Rdd
{
    internal static class AppPaths
    {
        internal static string ModulePath()
        {
            System.Reflection.Assembly oAssembly;
            string cPath;
            string cDelim;


            oAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            cPath = System.IO.Path.GetDirectoryName(oAssembly.Location);
            cDelim = System.IO.Path.DirectorySeparatorChar.ToString();

            return cPath + cDelim;
        }
    }
}
