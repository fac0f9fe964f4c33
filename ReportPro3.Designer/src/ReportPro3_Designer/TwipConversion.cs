/*
 * Truncates twips to whole device units and back using integer division: 1000 twips at 96 gives
 * 990.
 */
using System;

namespace ReportPro3_Designer
{

    internal static class TwipConversion
    {
        internal static Int32 TwipsAsMultipleOfDevicePixels(Int32 nTwips, Int32 nDevice)
        {
            nTwips = nTwips * nDevice / 1440;
            nTwips = nTwips * 1440 / nDevice;

            return nTwips;
        }
    }
}
