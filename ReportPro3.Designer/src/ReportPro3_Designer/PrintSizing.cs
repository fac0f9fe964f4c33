/*
 * Gives the length of a byte buffer once its trailing spaces are cut off.
 */
using System;

namespace ReportPro3_Designer
{

    internal static class PrintSizing
    {
        internal const String AutoSizeTestString = "AaBbCcDdEeFfGgHhIiJjKkLlMmNnOoPpQqRrSsTtUuVvWwXxYyZz";

        internal static unsafe UInt32 CalcPrintSize(Byte* pBuffer, UInt32 nBufferSize)
        {
            // Scans backward from the end, and only byte 32 counts as a space: "AB  " with size 4
            // gives 2, and a buffer of only spaces gives 0.
            while (nBufferSize != 0)
            {
                if (pBuffer[nBufferSize - 1] != 32) // Space
                {
                    return nBufferSize;
                }
                nBufferSize--;
            }
            return 0;
        }
    }
}
