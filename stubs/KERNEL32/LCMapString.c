/*
 * Stand-in for KERNEL32's LCMapStringA, the one call of KERNEL32 the report library makes (the
 * sort keys of its index key parts _rpSKA/_rpSKD). KERNEL32 is not on this machine: this is
 * built as libKERNEL32.so beside the library, which Mono loads for DllImport("KERNEL32").
 * LCMAP_SORTKEY (0x400) maps the text to a key whose byte order is the order of the text's
 * ANSI bytes, ended by a zero byte; any other mapping copies the text. The result is the number
 * of bytes written (with the zero byte for a sort key), or the size needed when cchDest is 0.
 * Not the Windows function itself: it knows no locale's linguistic order.
 */
#include <string.h>

#define LCMAP_SORTKEY 0x400

int LCMapStringA(unsigned int Locale, unsigned int dwMapFlags, const char *lpSrcStr, int cchSrc,
                 char *lpDestStr, int cchDest)
{
    int nLen;
    int nNeeded;

    (void)Locale;
    if (lpSrcStr == 0)
        return 0;
    nLen = cchSrc < 0 ? (int)strlen(lpSrcStr) + 1 : cchSrc;
    nNeeded = (dwMapFlags & LCMAP_SORTKEY) ? nLen + 1 : nLen;
    if (cchDest == 0)
        return nNeeded;
    if (lpDestStr == 0 || cchDest < nNeeded)
        return 0;
    memcpy(lpDestStr, lpSrcStr, (size_t)nLen);
    if (dwMapFlags & LCMAP_SORTKEY)
        lpDestStr[nLen] = 0;
    return nNeeded;
}
