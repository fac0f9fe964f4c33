using XSharp;
using XSharp.Internal;
using RT = XSharp.RT.Functions;
using Core = XSharp.Core.Functions;
using Rdd = ReportPro3_Rdd.Functions;

namespace ReportPro3
{
    /// <summary>
    /// A parameter of a data source: a name ("%NAME%" in the expression builder) and the
    /// expression that gives its value, compiled into bBlk for the print.
    /// </summary>
    public class rpRDDParameter
    {
        public string cName;
        public string cExpression;
        public __Usual bBlk;

        [ClipperCallingConvention(new string[] { "cName", "cExpression" })]
        public rpRDDParameter(params __Usual[] args)
        {
            int nArgs = args != null ? args.Length : 0;
            cName = nArgs >= 1 && args[0].IsString ? (string)args[0] : "";
            cExpression = nArgs >= 2 && args[1].IsString ? (string)args[1] : "";
        }

        /// <summary>Writes "01", the length in 10 characters and "name^Aexpression^A", as rpVariable does.</summary>
        public virtual bool ExportCfg(rpFileIO oFileIO)
        {
            string cBuffer;
            cBuffer = cName + Rdd.FILE_TOKENSEP + cExpression + Rdd.FILE_TOKENSEP;
            oFileIO.Write("01");
            oFileIO.Write(RT.Str(Core.SLen(cBuffer), 10, 0));
            oFileIO.Write(cBuffer);
            return true;
        }

        public virtual bool ImportCfg(rpFileIO oFileIO)
        {
            uint nLen;
            string cBuffer;
            oFileIO.Read(2);
            nLen = (uint)RT.Val(oFileIO.Read(10));
            cBuffer = oFileIO.Read((int)nLen);
            Rdd.TokenInit(ref cBuffer, Rdd.FILE_TOKENSEP, false);
            cName = Rdd.TokenNext(ref cBuffer);
            cExpression = Rdd.TokenNext(ref cBuffer);
            return true;
        }

        /// <summary>Compiles the expression; one that does not compile is reported and leaves bBlk NIL.</summary>
        public virtual bool InitExpressions(rpBaseSection oSection, __Array aFlds, uint nFlds, __Array aVars, uint nVars)
        {
            bBlk = __Usual._NIL;
            if (!RT.Empty(cExpression))
            {
                bBlk = oSection.ExpBlk(aFlds, nFlds, aVars, nVars, cExpression);
                if (bBlk == __Usual._NIL)
                {
                    RpError oErr = new RpError();
                    oErr.Description = Rdd.rpLangString(4256u) + cExpression;
                    Rdd.ShowErrorDlg(oErr, true);
                }
            }
            return true;
        }

        public virtual void TagUsedFields(__Array aFlds, uint nFlds)
        {
            Rdd.TagUsedFields(aFlds, nFlds, cExpression);
        }
    }
}
