/*
 * Builds, on first use, the two lookup tables the RTF reader consults for every control word.
 * aPropDef is indexed by property number minus one and records, for each property, its structure,
 * its member kind and its byte offset. aRTFSym lists each keyword with its default, whether that
 * default overrides the parameter, its action and the action's index. RTF.TranslateKeyword
 * searches aRTFSym in order for the keyword's symbol and dispatches on the action, so a keyword
 * missing here is ignored, or its group skipped after \*. Offsets are measured on real instances
 * of the structures, so they follow the structures' actual layout.
 */
using XSharp;
using static ReportPro3_Designer.Functions;

namespace ReportPro3
{
    public unsafe partial class RTF
    {
        /// <summary>
        /// The RTF reader's tables: the properties a keyword changes (aPropDef: which structure,
        /// the member's kind and its offset) and the keywords it knows (aRTFSym: the keyword, its
        /// default value, whether the default always applies, the action and the action's index).
        /// </summary>
        internal static unsafe class RtfParseTables
        {
            // Actions of a keyword: a character of the text, a new destination, a property or a
            // special keyword.
            internal const uint ACTION_CHAR = 1;
            /// <summary>
            /// TranslateKeyword switches on these four values. For CHAR, nIDX is a character code;
            /// for DEST, a destination; for PROP, a property number passed to ApplyPropChange; for
            /// SPEC, a number passed to ParseSpecialKeyword.
            /// </summary>
            internal const uint ACTION_DEST = 2;
            internal const uint ACTION_PROP = 3;
            internal const uint ACTION_SPEC = 4;

            // Property indexes (1-based, PROP_ZMAX of them); 9 and 18 to 22 are the special ones
            // RTF.ParseSpecialProperty handles.
            internal const int IPROP_BOLD = 1;
            internal const int IPROP_ITALIC = 2;
            internal const int IPROP_UNDERLINE = 3;
            internal const int IPROP_STRIKE = 4;
            internal const int IPROP_FONT = 5;
            internal const int IPROP_COLOR = 6;
            internal const int IPROP_FONTFAMILY = 7;
            internal const int IPROP_FONTCHARSET = 8;
            /// <summary>
            /// Font size sits among the ordinary properties but is registered through Special, so
            /// no byte offset is recorded for it.
            /// </summary>
            internal const int IPROP_FONTSIZE = 9;
            internal const int IPROP_FONTPITCH = 10;
            internal const int IPROP_LEFTIND = 11;
            internal const int IPROP_RIGHTIND = 12;
            internal const int IPROP_FIRSTIND = 13;
            internal const int IPROP_JUST = 14;
            internal const int IPROP_TAB = 15;
            internal const int IPROP_SPACING = 16;
            internal const int IPROP_SPACINGMULT = 17;
            /// <summary>
            /// Numbers 18 to 22 (PARD, PLAIN, both quotes, SECTD) are the special ones. From 23 on,
            /// the properties are document values with offsets into DFTDocProp.
            /// </summary>
            internal const int IPROP_PARD = 18;
            internal const int IPROP_PLAIN = 19;
            internal const int IPROP_LDBLQUOTE = 20;
            internal const int IPROP_RDBLQUOTE = 21;
            internal const int IPROP_SECTD = 22;
            internal const int IPROP_XAPAGE = 23;
            internal const int IPROP_YAPAGE = 24;
            internal const int IPROP_XALEFT = 25;
            internal const int IPROP_YATOP = 26;
            internal const int IPROP_XARIGHT = 27;
            internal const int IPROP_YABOTTOM = 28;
            internal const int IPROP_PGNSTART = 29;
            internal const int IPROP_FACINGP = 30;
            /// <summary>
            /// 31 is the highest number used, and Prop writes slot nProperty - 1, so aPropDef needs
            /// at least 31 entries.
            /// </summary>
            internal const int IPROP_LANDSCAPE = 31;

            // The destination of the keywords the reader skips: ChangeDest turns it, as any
            // destination it does not read, into DEST_HDR_WHITELIST.
            private const int DEST_SKIP = 0;

            /// <summary>Fills aPropDef and aRTFSym once.</summary>
            internal static void InitializeRTFParseData()
            {
                // A filled table has a keyword in its first slot, while an untouched slot holds
                // the default symbol. A second call therefore returns at once and never rebuilds
                // the tables.
                if (aRTFSym[0].sKeyword != default(__Symbol))
                {
                    return;
                }
                // These zeroed instances serve only as rulers. Each offset is a member's address
                // minus its instance's address, so a member at the very start gives 0.
                DFTCharProp sChr = default(DFTCharProp);
                DFTParaProp sPara = default(DFTParaProp);
                DFTDocProp sDoc = default(DFTDocProp);
                DFTFontTable sFont = default(DFTFontTable);
                byte* pChr = (byte*)&sChr;
                byte* pPara = (byte*)&sPara;
                byte* pDoc = (byte*)&sDoc;
                byte* pFont = (byte*)&sFont;
                Prop(IPROP_BOLD, PROP_CHR, (byte*)&sChr.lBold - pChr);
                Prop(IPROP_ITALIC, PROP_CHR, (byte*)&sChr.lItalic - pChr);
                Prop(IPROP_UNDERLINE, PROP_CHR, (byte*)&sChr.lUnderline - pChr);
                Prop(IPROP_STRIKE, PROP_CHR, (byte*)&sChr.lStrikeOut - pChr);
                Prop(IPROP_FONT, PROP_CHR, (byte*)&sChr.nFont - pChr);
                Prop(IPROP_COLOR, PROP_CHR, (byte*)&sChr.nTextColor - pChr);
                // Family, character set and pitch are measured in DFTFontTable, not the character
                // structure, and PROP_FONTNAME names that structure.
                Prop(IPROP_FONTFAMILY, PROP_FONTNAME, (byte*)&sFont.nFamily - pFont);
                Prop(IPROP_FONTCHARSET, PROP_FONTNAME, (byte*)&sFont.nCharSet - pFont);
                Special(IPROP_FONTSIZE, PROP_CHR);
                Prop(IPROP_FONTPITCH, PROP_FONTNAME, (byte*)&sFont.nPitch - pFont);
                Prop(IPROP_LEFTIND, PROP_PARA, (byte*)&sPara.xaLeft - pPara);
                Prop(IPROP_RIGHTIND, PROP_PARA, (byte*)&sPara.xaRight - pPara);
                Prop(IPROP_FIRSTIND, PROP_PARA, (byte*)&sPara.xaFirst - pPara);
                Prop(IPROP_JUST, PROP_PARA, (byte*)&sPara.just - pPara);
                // Tab stops get PROP_TAB with the offset of the whole aTabs array rather than of a
                // single member.
                Prop(IPROP_TAB, PROP_TAB, (byte*)&sPara.aTabs - pPara);
                Prop(IPROP_SPACING, PROP_PARA, (byte*)&sPara.nSpacing - pPara);
                Prop(IPROP_SPACINGMULT, PROP_PARA, (byte*)&sPara.nSpacingMult - pPara);
                // PARD and PLAIN are tagged PROP_CHR, the two quotes structure 0, and SECTD
                // PROP_SEC; Special records offset 0 for every one of them.
                Special(IPROP_PARD, PROP_CHR);
                Special(IPROP_PLAIN, PROP_CHR);
                Special(IPROP_LDBLQUOTE, 0);
                Special(IPROP_RDBLQUOTE, 0);
                Special(IPROP_SECTD, PROP_SEC);
                // Page size, margins, first page number, facing pages and orientation are measured
                // in DFTDocProp.
                Prop(IPROP_XAPAGE, PROP_DOC, (byte*)&sDoc.xaPage - pDoc);
                Prop(IPROP_YAPAGE, PROP_DOC, (byte*)&sDoc.yaPage - pDoc);
                Prop(IPROP_XALEFT, PROP_DOC, (byte*)&sDoc.xaLeft - pDoc);
                Prop(IPROP_YATOP, PROP_DOC, (byte*)&sDoc.yaTop - pDoc);
                Prop(IPROP_XARIGHT, PROP_DOC, (byte*)&sDoc.xaRight - pDoc);
                Prop(IPROP_YABOTTOM, PROP_DOC, (byte*)&sDoc.yaBottom - pDoc);
                Prop(IPROP_PGNSTART, PROP_DOC, (byte*)&sDoc.pgnStart - pDoc);
                Prop(IPROP_FACINGP, PROP_DOC, (byte*)&sDoc.fFacingp - pDoc);
                Prop(IPROP_LANDSCAPE, PROP_DOC, (byte*)&sDoc.fLandscape - pDoc);

                // n counts the filled slots. Each Sym writes aRTFSym[n] and advances n, so table
                // order is call order and the final n equals the number of keywords.
                int n = 0;
                // Character formatting: on by default, \b0 turns it off.
                Sym(ref n, "b", 1, false, ACTION_PROP, IPROP_BOLD);
                Sym(ref n, "i", 1, false, ACTION_PROP, IPROP_ITALIC);
                Sym(ref n, "ul", 1, false, ACTION_PROP, IPROP_UNDERLINE);
                Sym(ref n, "ulnone", 0, true, ACTION_PROP, IPROP_UNDERLINE);
                Sym(ref n, "strike", 1, false, ACTION_PROP, IPROP_STRIKE);
                Sym(ref n, "f", 0, false, ACTION_PROP, IPROP_FONT);
                Sym(ref n, "cf", 0, false, ACTION_PROP, IPROP_COLOR);
                // A bare \fs passes 24, while \fs20 passes its own 20, because the default
                // replaces only a missing parameter here.
                Sym(ref n, "fs", 24, false, ACTION_PROP, IPROP_FONTSIZE);
                Sym(ref n, "plain", 0, false, ACTION_PROP, IPROP_PLAIN);
                // Font table: the family (the order of the keywords), the character set and pitch.
                Sym(ref n, "fnil", 0, true, ACTION_PROP, IPROP_FONTFAMILY);
                Sym(ref n, "froman", 1, true, ACTION_PROP, IPROP_FONTFAMILY);
                Sym(ref n, "fswiss", 2, true, ACTION_PROP, IPROP_FONTFAMILY);
                Sym(ref n, "fmodern", 3, true, ACTION_PROP, IPROP_FONTFAMILY);
                Sym(ref n, "fscript", 4, true, ACTION_PROP, IPROP_FONTFAMILY);
                Sym(ref n, "fdecor", 5, true, ACTION_PROP, IPROP_FONTFAMILY);
                Sym(ref n, "ftech", 6, true, ACTION_PROP, IPROP_FONTFAMILY);
                Sym(ref n, "fbidi", 7, true, ACTION_PROP, IPROP_FONTFAMILY);
                // Character set and pitch take the keyword's parameter and fall back to 0 without
                // one.
                Sym(ref n, "fcharset", 0, false, ACTION_PROP, IPROP_FONTCHARSET);
                Sym(ref n, "fprq", 0, false, ACTION_PROP, IPROP_FONTPITCH);
                // Paragraph formatting.
                Sym(ref n, "pard", 0, false, ACTION_PROP, IPROP_PARD);
                Sym(ref n, "li", 0, false, ACTION_PROP, IPROP_LEFTIND);
                Sym(ref n, "ri", 0, false, ACTION_PROP, IPROP_RIGHTIND);
                Sym(ref n, "fi", 0, false, ACTION_PROP, IPROP_FIRSTIND);
                // The four justification keywords always pass their DFT constant, so any parameter
                // after \qc is discarded.
                Sym(ref n, "ql", DFTLEFT, true, ACTION_PROP, IPROP_JUST);
                Sym(ref n, "qc", DFTCENTER, true, ACTION_PROP, IPROP_JUST);
                Sym(ref n, "qr", DFTRIGHT, true, ACTION_PROP, IPROP_JUST);
                Sym(ref n, "qj", DFTJUSTIFY, true, ACTION_PROP, IPROP_JUST);
                Sym(ref n, "tx", 0, false, ACTION_PROP, IPROP_TAB);
                Sym(ref n, "sl", 0, false, ACTION_PROP, IPROP_SPACING);
                Sym(ref n, "slmult", 0, false, ACTION_PROP, IPROP_SPACINGMULT);
                // The double quotes are registered as properties, not characters, so they reach
                // ApplyPropChange with property numbers 20 and 21.
                Sym(ref n, "ldblquote", 0, false, ACTION_PROP, IPROP_LDBLQUOTE);
                Sym(ref n, "rdblquote", 0, false, ACTION_PROP, IPROP_RDBLQUOTE);
                // Section and document formatting.
                Sym(ref n, "sectd", 0, false, ACTION_PROP, IPROP_SECTD);
                // These defaults apply only to a bare keyword: \paperw alone gives 12240 and
                // \margl alone 1800, while \paperw11906 keeps 11906.
                Sym(ref n, "paperw", 12240, false, ACTION_PROP, IPROP_XAPAGE);
                Sym(ref n, "paperh", 15480, false, ACTION_PROP, IPROP_YAPAGE);
                Sym(ref n, "margl", 1800, false, ACTION_PROP, IPROP_XALEFT);
                Sym(ref n, "margt", 1440, false, ACTION_PROP, IPROP_YATOP);
                Sym(ref n, "margr", 1800, false, ACTION_PROP, IPROP_XARIGHT);
                Sym(ref n, "margb", 1440, false, ACTION_PROP, IPROP_YABOTTOM);
                // Page number start, facing pages and landscape always pass 1, ignoring any
                // parameter.
                Sym(ref n, "pgnstart", 1, true, ACTION_PROP, IPROP_PGNSTART);
                Sym(ref n, "facingp", 1, true, ACTION_PROP, IPROP_FACINGP);
                Sym(ref n, "landscape", 1, true, ACTION_PROP, IPROP_LANDSCAPE);
                // Characters of the text.
                Sym(ref n, "par", 0, false, ACTION_CHAR, 13);
                Sym(ref n, "line", 0, false, ACTION_CHAR, 10);
                Sym(ref n, "tab", 0, false, ACTION_CHAR, 9);
                Sym(ref n, "\r", 0, false, ACTION_CHAR, 13);
                Sym(ref n, "\n", 0, false, ACTION_CHAR, 13);
                // Escaped braces and backslash add themselves as text, and \~ adds a plain space.
                Sym(ref n, "{", 0, false, ACTION_CHAR, '{');
                Sym(ref n, "}", 0, false, ACTION_CHAR, '}');
                Sym(ref n, "\\", 0, false, ACTION_CHAR, '\\');
                Sym(ref n, "~", 0, false, ACTION_CHAR, ' ');
                // The bullet, dash and single quote keywords add the fixed codes shown;
                // AddTextChar keeps only the low byte of the code.
                Sym(ref n, "bullet", 0, false, ACTION_CHAR, 149);
                Sym(ref n, "endash", 0, false, ACTION_CHAR, 150);
                Sym(ref n, "emdash", 0, false, ACTION_CHAR, 151);
                Sym(ref n, "lquote", 0, false, ACTION_CHAR, 145);
                Sym(ref n, "rquote", 0, false, ACTION_CHAR, 146);
                // Destinations: the font and colour tables are read, the others skipped.
                Sym(ref n, "fonttbl", 0, false, ACTION_DEST, DEST_FONTTBL);
                Sym(ref n, "colortbl", 0, false, ACTION_DEST, DEST_COLORTBL);
                Sym(ref n, "stylesheet", 0, false, ACTION_DEST, DEST_SKIP);
                Sym(ref n, "info", 0, false, ACTION_DEST, DEST_SKIP);
                Sym(ref n, "pict", 0, false, ACTION_DEST, DEST_SKIP);
                Sym(ref n, "object", 0, false, ACTION_DEST, DEST_SKIP);
                Sym(ref n, "header", 0, false, ACTION_DEST, DEST_SKIP);
                Sym(ref n, "footer", 0, false, ACTION_DEST, DEST_SKIP);
                Sym(ref n, "footnote", 0, false, ACTION_DEST, DEST_SKIP);
                Sym(ref n, "field", 0, false, ACTION_DEST, DEST_SKIP);
                Sym(ref n, "listtable", 0, false, ACTION_DEST, DEST_SKIP);
                Sym(ref n, "rsidtbl", 0, false, ACTION_DEST, DEST_SKIP);
                // Special keywords.
                Sym(ref n, "bin", 0, false, ACTION_SPEC, KN_BIN);
                Sym(ref n, "red", 0, false, ACTION_SPEC, KN_Red);
                Sym(ref n, "green", 0, false, ACTION_SPEC, KN_Green);
                Sym(ref n, "blue", 0, false, ACTION_SPEC, KN_Blue);
                Sym(ref n, "deff", 0, false, ACTION_SPEC, KN_DefF);
                Sym(ref n, "deftab", 720, false, ACTION_SPEC, KN_DefTab);
                Sym(ref n, "'", 0, false, ACTION_SPEC, KN_Unicode);
                // TranslateKeyword reads and clears lSkipDestIfUnk on every keyword. While it is
                // set, an unknown keyword skips its destination through ChangeDest(0).
                Sym(ref n, "*", 0, false, ACTION_SPEC, KN_SkipDestIfUnk);
            }

            /// <summary>
            /// Records an ordinary property as MEMBER_INT with its structure code and byte offset
            /// narrowed to int. Slots are 0-based, so IPROP_BOLD (1) lands in aPropDef[0].
            /// </summary>
            private static void Prop(int nProperty, int nStructure, long nOffset)
            {
                aPropDef[nProperty - 1].nAttrib = MEMBER_INT;
                aPropDef[nProperty - 1].nProp = nStructure;
                aPropDef[nProperty - 1].nOffset = (int)nOffset;
            }

            /// <summary>A property RTF.ParseSpecialProperty sets; a change of the character properties starts a new run.</summary>
            private static void Special(int nProperty, int nStructure)
            {
                // MEMBER_STRING with offset 0 marks the slot as special rather than pointing at a
                // member.
                aPropDef[nProperty - 1].nAttrib = MEMBER_STRING;
                aPropDef[nProperty - 1].nProp = nStructure;
                aPropDef[nProperty - 1].nOffset = 0;
            }

            private static void Sym(ref int n, string cKeyword, int nDefault, bool lPassDefault, uint nAction, uint nIndex)
            {
                // The symbol is built the same way TranslateKeyword builds its lookup symbol, so
                // the two can match.
                aRTFSym[n].sKeyword = new __Symbol(cKeyword, false);
                aRTFSym[n].nDefault = nDefault;
                aRTFSym[n].lPassDflt = lPassDefault;
                aRTFSym[n].nAction = nAction;
                aRTFSym[n].nIDX = nIndex;
                n = n + 1;
            }
        }
    }
}
