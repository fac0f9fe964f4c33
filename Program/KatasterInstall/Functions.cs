/*
 * Helpers that pull values out of the CRLF-separated text held in the local Obsah by a
 * case-insensitive name search, plus a comma splitter. GetParC returns the rest of one line after
 * the name. GetParA collects every following line until one starts with "[", an empty line, or the
 * end of the text. String2Array cuts a string into an X# array. Positions are 1-based, and a
 * search result of 0 means not found and ends each loop.
 */
namespace KatasterInstall
{
    public static class Functions
    {
        public static void DoNothingFirst()
        {
            return;
        }

        public static void DoNothingSecond()
        {
            return;
        }


        /// <summary>
        /// Returns an empty array when cName is not found. Example: with Obsah
        /// "[A]\r\nx=1\r\ny=2\r\n\r\n" and cName "[A]", the name starts at 1, reading starts at
        /// 1+3+2=6, and the result is {"x=1","y=2"}. The blank line at position 16 stops the loop.
        /// </summary>
        public static XSharp.__Usual GetParA(string cName)
        {
            XSharp.__Array aPole;
            uint nPos;
            uint nPos1 = default(uint);
            string cText = "";
            string Obsah;
            Obsah = "";
            aPole = new XSharp.__Array(new XSharp.__Usual[0]);
            nPos = XSharp.Core.Functions.AtC(cName, Obsah);
            if (nPos != 0u)
            {
                // Skips the name and the two characters after it, so reading starts on the next
                // line when the name ends a line.
                nPos = checked(nPos + (uint)(cName == null ? 0 : cName.Length) + 2u);
                nPos1 = XSharp.Core.Functions.At3("\r\n", Obsah, nPos);
                if (nPos1 != 0u)
                {
                    cText = (string)(XSharp.Core.Functions.SubStr3(Obsah, nPos, checked(nPos1 - nPos)));
                }
                else
                {
                    cText = (string)(XSharp.Core.Functions.SubStr2(Obsah, nPos));
                }
                XSharp.RT.Functions.AAdd(aPole, (XSharp.__Usual)cText);
                nPos = nPos1;
            }
            // At the top of each pass nPos equals nPos1, the CRLF ending the previous line, so
            // adding 2 moves to the next line's first character. A zero from At3 ends the loop
            // after the last line is added.
            while (nPos != 0u)
            {
                nPos = checked(nPos1 + 2u);
                if ((string)(XSharp.Core.Functions.SubStr3(Obsah, nPos, 1u)) == "[")
                {
                    break;
                }
                if ((string)(XSharp.Core.Functions.SubStr3(Obsah, nPos, 2u)) == "\r\n")
                {
                    break;
                }
                nPos1 = XSharp.Core.Functions.At3("\r\n", Obsah, nPos);
                if (nPos1 != 0u)
                {
                    cText = (string)(XSharp.Core.Functions.SubStr3(Obsah, nPos, checked(nPos1 - nPos)));
                }
                else
                {
                    cText = (string)(XSharp.Core.Functions.SubStr2(Obsah, nPos));
                }
                nPos = nPos1;
                XSharp.RT.Functions.AAdd(aPole, (XSharp.__Usual)cText);
            }
            return (XSharp.__Usual)aPole;
        }


        /// <summary>
        /// Returns "" when cName is not found, and only the first line after the name otherwise.
        /// </summary>
        public static XSharp.__Usual GetParC(string cName)
        {
            string cText = "";
            uint nPos;
            uint nPos1;
            string Obsah;
            Obsah = "";
            nPos = XSharp.Core.Functions.AtC(cName, Obsah);
            if (nPos != 0u)
            {
                nPos = checked(nPos + (uint)(cName == null ? 0 : cName.Length) + 2u);
                nPos1 = XSharp.Core.Functions.At3("\r\n", Obsah, nPos);
                if (nPos1 != 0u)
                {
                    cText = (string)(XSharp.Core.Functions.SubStr3(Obsah, nPos, checked(nPos1 - nPos)));
                }
                else
                {
                    cText = (string)(XSharp.Core.Functions.SubStr2(Obsah, nPos));
                }
            }
            return (XSharp.__Usual)cText;
        }


        /// <summary>
        /// nPos must be 0 or the 1-based position of the first separator, and later cuts search for
        /// commas. Example: "a,bb,c" with nPos 2 gives "a", then a cut at 5 gives "bb", then the
        /// tail gives "c". With nPos 0 the whole string is the only element, and a trailing comma
        /// adds an empty last element.
        /// </summary>
        public static XSharp.__Usual String2Array(string cText, uint nPos)
        {
            XSharp.__Array aPole;
            uint nPos1;
            string cText1 = "";
            aPole = new XSharp.__Array(new XSharp.__Usual[0]);
            nPos1 = 1u;
            while (nPos != 0u)
            {
                cText1 = (string)(XSharp.Core.Functions.SubStr3(cText, nPos1, checked(nPos - nPos1)));
                nPos1 = checked(nPos + 1u);
                XSharp.RT.Functions.AAdd(aPole, (XSharp.__Usual)cText1);
                // Passing nPos1 - 1 makes the search continue just past the comma that was just
                // used.
                nPos = XSharp.Core.Functions.At3(",", cText, checked(nPos1 - 1u));
            }
            // The text after the last cut is always added, even if it is empty.
            cText1 = (string)(XSharp.Core.Functions.SubStr2(cText, nPos1));
            XSharp.RT.Functions.AAdd(aPole, (XSharp.__Usual)cText1);
            return (XSharp.__Usual)aPole;
        }

    }
}
