// Stand-in for the COM library vs2012lib's console trace (vs2012lib.Konzola): the program marks
// where a function begins and ends; the lines go to this process's standard output.
using System;
using System.Globalization;

namespace vs2012lib
{
    public static class Konzola
    {
        /// <summary>The line that a function begins.</summary>
        public static void WriteBeginningLine(string cFunkcia) => Console.WriteLine(Cas() + " >> " + cFunkcia);

        /// <summary>The line that a function ends.</summary>
        public static void WriteEndLine(string cFunkcia) => Console.WriteLine(Cas() + " << " + cFunkcia);

        private static string Cas() => DateTime.Now.ToString("HH:mm:ss.fff", CultureInfo.InvariantCulture);
    }
}
