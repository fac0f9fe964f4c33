using System;

namespace ReportPro3_Compression
{
    /// <summary>
    /// LZSS compression of the report archive's pages. The compressed data is a flag byte for
    /// each group of up to eight items, bit set for a literal byte, bit clear for a copy of 3 to
    /// 18 bytes from up to 4096 bytes back, written in two bytes: the low eight bits of the
    /// distance - 1, then its high four bits and the length - 3.
    /// </summary>
    public static class Functions
    {
        private const int WINDOW = 4096;
        private const int MIN_MATCH = 3;
        private const int MAX_MATCH = 18;
        private const int HASH_SIZE = 4096;

        /// <summary>
        /// Compresses nSize bytes of pSource into pTarget, which holds nTargetSize bytes; returns
        /// the compressed size, or 0 when it does not fit.
        /// </summary>
        public static unsafe uint LZSSCompressBuffer(void* pSource, uint nSize, void* pTarget, uint nTargetSize)
        {
            byte* pIn = (byte*)pSource;
            byte* pOut = (byte*)pTarget;
            int[] aHead = new int[HASH_SIZE];
            int[] aPrev = new int[WINDOW];
            uint nOut = 0;
            uint nFlagPos = 0;
            int nItems = 8;
            int nPos = 0;
            for (int i = 0; i < HASH_SIZE; i++)
            {
                aHead[i] = -1;
            }
            while (nPos < nSize)
            {
                if (nItems == 8)
                {
                    if (nOut >= nTargetSize)
                    {
                        return 0;
                    }
                    nFlagPos = nOut;
                    pOut[nOut] = 0;
                    nOut = nOut + 1;
                    nItems = 0;
                }
                int nBestLength = 0;
                int nBestDistance = 0;
                if (nPos + MIN_MATCH <= nSize)
                {
                    int nCandidate = aHead[Hash(pIn + nPos)];
                    int nTries = 64;
                    while (nCandidate >= 0 && nPos - nCandidate < WINDOW && nTries > 0)
                    {
                        int nLength = 0;
                        while (nLength < MAX_MATCH && nPos + nLength < nSize && pIn[nCandidate + nLength] == pIn[nPos + nLength])
                        {
                            nLength = nLength + 1;
                        }
                        if (nLength > nBestLength)
                        {
                            nBestLength = nLength;
                            nBestDistance = nPos - nCandidate;
                        }
                        nCandidate = aPrev[nCandidate % WINDOW];
                        nTries = nTries - 1;
                    }
                }
                int nStep;
                if (nBestLength >= MIN_MATCH)
                {
                    if (nOut + 2 > nTargetSize)
                    {
                        return 0;
                    }
                    pOut[nOut] = (byte)((nBestDistance - 1) & 0xFF);
                    pOut[nOut + 1] = (byte)((((nBestDistance - 1) >> 8) << 4) | (nBestLength - MIN_MATCH));
                    nOut = nOut + 2;
                    nStep = nBestLength;
                }
                else
                {
                    if (nOut + 1 > nTargetSize)
                    {
                        return 0;
                    }
                    pOut[nFlagPos] |= (byte)(1 << nItems);
                    pOut[nOut] = pIn[nPos];
                    nOut = nOut + 1;
                    nStep = 1;
                }
                nItems = nItems + 1;
                // Every position passed is entered in the hash chains for later matches.
                for (int i = 0; i < nStep; i++)
                {
                    if (nPos + MIN_MATCH <= nSize)
                    {
                        int nHash = Hash(pIn + nPos);
                        aPrev[nPos % WINDOW] = aHead[nHash];
                        aHead[nHash] = nPos;
                    }
                    nPos = nPos + 1;
                }
            }
            return nOut;
        }

        /// <summary>Expands nSize compressed bytes of pSource into pTarget, at most nTargetSize bytes; returns the bytes written.</summary>
        public static unsafe uint LZSSExpandBuffer(void* pSource, uint nSize, void* pTarget, uint nTargetSize)
        {
            byte* pIn = (byte*)pSource;
            byte* pOut = (byte*)pTarget;
            uint nIn = 0;
            uint nOut = 0;
            while (nIn < nSize && nOut < nTargetSize)
            {
                byte nFlags = pIn[nIn];
                nIn = nIn + 1;
                for (int nItem = 0; nItem < 8 && nIn < nSize && nOut < nTargetSize; nItem++)
                {
                    if ((nFlags & (1 << nItem)) != 0)
                    {
                        pOut[nOut] = pIn[nIn];
                        nOut = nOut + 1;
                        nIn = nIn + 1;
                    }
                    else
                    {
                        if (nIn + 2 > nSize)
                        {
                            return nOut;
                        }
                        int nDistance = (pIn[nIn] | ((pIn[nIn + 1] >> 4) << 8)) + 1;
                        int nLength = (pIn[nIn + 1] & 0x0F) + MIN_MATCH;
                        nIn = nIn + 2;
                        if (nDistance > nOut)
                        {
                            return nOut;
                        }
                        for (int i = 0; i < nLength && nOut < nTargetSize; i++)
                        {
                            pOut[nOut] = pOut[nOut - nDistance];
                            nOut = nOut + 1;
                        }
                    }
                }
            }
            return nOut;
        }

        private static unsafe int Hash(byte* p)
        {
            return ((p[0] << 8) ^ (p[1] << 4) ^ p[2]) & (HASH_SIZE - 1);
        }
    }
}
