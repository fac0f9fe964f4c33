/*
 * Turns report settings and text into HTML fragments. An alignment code becomes an align word, a
 * point size becomes a font size from 1 to 7, and text is escaped byte by byte.
 * rpProcessHTMLString encodes the text with AnsiEncoding and reads it through ByteAt, which
 * returns a zero byte for any position out of range, so looking ahead past the end needs no
 * separate bounds check.
 */
using System;
using System.Text;
using XSharp;
using static XSharp.RT.Functions;
using static XSharp.Core.Functions;

namespace ReportPro3_Designer
{

    internal static class HtmlConverter
    {
        /// <summary>
        /// An empty paragraph followed by CR LF.
        /// </summary>
        internal const String HTML_CRLF = "<p></p>\r\n";

        /// <summary>
        /// 0, 1 and 2 give left, center and right; any other value, including negatives, gives
        /// left.
        /// </summary>
        internal static String rpHTMLCalcAlignment(Int32 nAlignment)
        {
            if (nAlignment == 0)
            {
                return "left";
            }
            else if (nAlignment == 1)
            {
                return "center";
            }
            else if (nAlignment == 2)
            {
                return "right";
            }
            else
            {
                return "left";
            }
        }

        /// <summary>
        /// The first upper bound the size falls under decides the result. For example, 12 points is
        /// below 13 and gives "3", anything below 9 gives "1", and 25 or more gives "7".
        /// </summary>
        internal static String rpHTMLFontSize(Int32 nPoint)
        {
            if (nPoint < 9)
            {
                return "1";
            }
            else if (nPoint < 11)
            {
                return "2";
            }
            else if (nPoint < 13)
            {
                return "3";
            }
            else if (nPoint < 15)
            {
                return "4";
            }
            else if (nPoint < 19)
            {
                return "5";
            }
            else if (nPoint < 25)
            {
                return "6";
            }
            else
            {
                return "7";
            }
        }

        /// <summary>
        /// Positions are 1-based, like the loop that calls this; 0 or any position past the end
        /// gives 0.
        /// </summary>
        private static Byte ByteAt(Byte[] aBytes, UInt32 nPos)
        {
            if (nPos >= 1 && nPos <= aBytes.Length)
            {
                return aBytes[nPos - 1];
            }
            return 0;
        }

        /// <summary>
        /// Walks the text as bytes in the runtime's ANSI code page (1250); each byte above 127
        /// becomes the numeric entity of the character it stands for in that code page, e.g.
        /// byte 232 (č) gives "&amp;#269;".
        /// </summary>
        internal static String rpProcessHTMLString(String cString)
        {
            UInt32 nSLen;
            UInt32 i;
            String cOut;
            Byte nChar;
            Byte[] aBytes;
            Char cChar;

            nSLen = SLen(cString);
            aBytes = AnsiEncoding.GetBytes(cString ?? "");

            cOut = "";

            for (i = 1; i <= nSLen; i++)
            {
                nChar = ByteAt(aBytes, i);

                // A line feed becomes a line break; a carriage return is not matched and passes
                // through as is.
                if (nChar == 10)
                {
                    cOut += "<br>";
                }
                else if (nChar == 62)    // >
                {
                    cOut += "&gt;";
                }
                else if (nChar == 60)    // <
                {
                    cOut += "&lt;";
                }
                else if (nChar == 38)    // &
                {
                    cOut += "&amp;";
                }
                else if (nChar == 34)    // Quote
                {
                    cOut += "&quot;";
                }
                else if (nChar == 92)    // Backslash
                {
                    // A backslash before >, < or a double quote emits that character raw instead
                    // of its entity, and i++ skips the escaped byte. Before anything else,
                    // including the zero past the end, it emits a single backslash and the next
                    // byte is handled normally.
                    nChar = ByteAt(aBytes, i + 1);
                    if (nChar == 62)     // >
                    {
                        cOut += ">";
                        i++;
                    }
                    else if (nChar == 60)    // <
                    {
                        cOut += "<";
                        i++;
                    }
                    else if (nChar == 34)    // "
                    {
                        cOut += "\"";
                        i++;
                    }
                    else
                    {
                        cOut += "\\";
                    }
                }
                else if (nChar > 127)
                {
                    // The single byte is decoded back with the same encoding, and its character
                    // code is written as a decimal entity; LTrim drops the leading spaces from
                    // Str's output.
                    cChar = AnsiEncoding.GetChars(aBytes, (Int32)i - 1, 1)[0];
                    cOut += "&#" + LTrim(Str((__Usual)(Int32)cChar)) + ";";
                }
                else
                {
                    cOut += Chr((UInt32)nChar);
                }
            }

            return cOut;
        }
    }
}
