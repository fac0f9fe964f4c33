/*
 * Escapes report text for RTF and holds RTF fragments for patterned fills. rpProcessRTFString
 * encodes the text with AnsiEncoding and walks it byte by byte through ByteAt. It escapes RTF
 * control characters and writes every byte above 127 as a hex escape, so the output uses only
 * 7-bit characters. The fill constants are complete shape-property groups that set fillBlip to an
 * embedded Windows metafile picture. They share every control word and differ only in the hex
 * picture data.
 */
using System;
using System.Text;
using XSharp;
using static XSharp.RT.Functions;
using static XSharp.Core.Functions;

namespace ReportPro3_Designer
{

    internal static class RtfFormatter
    {
        /// <summary>
        /// Backslashes here are C# escapes, so each doubled backslash in the source is one
        /// backslash in the string, and the group's braces balance as written.
        /// </summary>
        internal const String RP_FILL_BHATCHED ="{\\sp{\\sn fillBlip}{\\sv {\\pict\\picscalex-1\\picscaley-1\\piccropl0\\piccropr0\\piccropt0\\piccropb0\\picw0\\pich0\\picwgoal0\\pichgoal0\\wmetafile8\\blipupi75 0100090000035800000000003600000000000400000003010800050000000b0200000000050000000c0208000800040000000701040036000000430f2000cc00000008000800000000000800080000000000280000000800000008000000010001000000000020000000890b0000890b00000200000002000000ffffff00000000003e0000001f0000008f000000c7000000e3000000f1000000f80000007c0000000400000007010100030000000000}}}";
        internal const String RP_FILL_CROSS = "{\\sp{\\sn fillBlip}{\\sv {\\pict\\picscalex-1\\picscaley-1\\piccropl0\\piccropr0\\piccropt0\\piccropb0\\picw0\\pich0\\picwgoal0\\pichgoal0\\wmetafile8\\blipupi75 0100090000035800000000003600000000000400000003010800050000000b0200000000050000000c0208000800040000000701040036000000430f2000cc00000008000800000000000800080000000000280000000800000008000000010001000000000020000000890b0000890b00000200000002000000ffffff00000000007f0000007f0000007f0000007f0000007f0000007f0000007f000000000000000400000007010100030000000000}}}";
        internal const String RP_FILL_DIAGCROSS = "{\\sp{\\sn fillBlip}{\\sv {\\pict\\picscalex-1\\picscaley-1\\piccropl0\\piccropr0\\piccropt0\\piccropb0\\picw0\\pich0\\picwgoal0\\pichgoal0\\wmetafile8\\blipupi75 0100090000035800000000003600000000000400000003010800050000000b0200000000050000000c0208000800040000000701040036000000430f2000cc00000008000800000000000800080000000000280000000800000008000000010001000000000020000000890b0000890b00000200000002000000ffffff0000000000fe0000007d000000bb000000d7000000ef000000d7000000bb0000007d0000000400000007010100030000000000}}}";
        internal const String RP_FILL_FHATCHED = "{\\sp{\\sn fillBlip}{\\sv {\\pict\\picscalex-1\\picscaley-1\\piccropl0\\piccropr0\\piccropt0\\piccropb0\\picw0\\pich0\\picwgoal0\\pichgoal0\\wmetafile8\\blipupi75 0100090000035800000000003600000000000400000003010800050000000b0200000000050000000c0208000800040000000701040036000000430f2000cc00000008000800000000000800080000000000280000000800000008000000010001000000000020000000890b0000890b00000200000002000000ffffff00000000007c000000f8000000f1000000e3000000c70000008f0000001f0000003e0000000400000007010100030000000000}}}";
        internal const String RP_FILL_HORIZONTAL = "{\\sp{\\sn fillBlip}{\\sv {\\pict\\picscalex-1\\picscaley-1\\piccropl0\\piccropr0\\piccropt0\\piccropb0\\picw0\\pich0\\picwgoal0\\pichgoal0\\wmetafile8\\blipupi75 0100090000035800000000003600000000000400000003010800050000000b0200000000050000000c0208000800040000000701040036000000430f2000cc00000008000800000000000800080000000000280000000800000008000000010001000000000020000000890b0000890b00000200000002000000ffffff0000000000ff000000ff0000000000000000000000ff000000ff00000000000000000000000400000007010100030000000000}}}";
        internal const String RP_FILL_VERTICAL = "{\\sp{\\sn fillBlip}{\\sv {\\pict\\picscalex-1\\picscaley-1\\piccropl0\\piccropr0\\piccropt0\\piccropb0\\picw0\\pich0\\picwgoal0\\pichgoal0\\wmetafile8\\blipupi75 0100090000035800000000003600000000000400000003010800050000000b0200000000050000000c0208000800040000000701040036000000430f2000cc00000008000800000000000800080000000000280000000800000008000000010001000000000020000000890b0000890b00000200000002000000ffffff000000000033000000330000003300000033000000330000003300000033000000330000000400000007010100030000000000}}}";

        /// <summary>
        /// A 1-based lookup that matches the loop; any position out of range reads as 0.
        /// </summary>
        private static Byte ByteAt(Byte[] aBytes, UInt32 nPos)
        {
            if (nPos >= 1 && nPos <= aBytes.Length)
            {
                return aBytes[nPos - 1];
            }
            return 0;
        }

        internal static String rpProcessRTFString(String cString)
        {
            UInt32 nSLen;
            UInt32 i;
            String cOut;
            String cChar;
            Byte nChar;
            Byte[] aBytes;

            // Empty input returns at once, before any encoding is done.
            if ((nSLen = SLen(cString)) == 0)
            {
                return "";
            }

            cOut = "";
            aBytes = XSharp.RT.Functions.AnsiEncoding.GetBytes(cString ?? "");

            for (i = 1; i <= nSLen; i++)
            {
                nChar = ByteAt(aBytes, i);
                // cChar is the byte as a one-character string, used only for the ASCII comparisons
                // below.
                cChar = Chr((UInt32)nChar);

                if (nChar > 127)
                {
                    // A byte above 127 becomes \' followed by the last two characters of
                    // AsHexString's result, so byte 128 gives \'80.
                    cOut += "\\'" + Right(AsHexString((__Usual)nChar), 2u);
                }
                else
                {
                    // Backslash and both braces are RTF control characters, so each gets a leading
                    // backslash. Every other byte up to 127, line breaks included, is copied as
                    // is.
                    if (cChar == "\\")
                    {
                        cOut += "\\\\";
                    }
                    else
                    {
                        if (cChar == "{")
                        {
                            cOut += "\\{";
                        }
                        else
                        {
                            if (cChar == "}")
                            {
                                cOut += "\\}";
                            }
                            else
                            {
                                cOut += cChar;
                            }
                        }
                    }
                }
            }

            return cOut;
        }
    }
}
