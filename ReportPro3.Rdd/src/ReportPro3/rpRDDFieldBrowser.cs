using XSharp;
using RT = XSharp.RT.Functions;
using Rdd = ReportPro3_Rdd.Functions;

namespace ReportPro3
{
    /// <summary>
    /// Walks a field's values from the first record of its table for the field browse dialog;
    /// Close puts the table back on the record it was on.
    /// </summary>
    public class rpRDDFieldBrowser
    {
        protected rpRDDField oField;
        protected uint nSavedRecNo;

        public rpRDDFieldBrowser(rpRDDField oField)
        {
            this.oField = oField;
            RT.__pushWorkarea(oField.oTable.nArea);
            nSavedRecNo = RT.VoDbRecno();
            RT.VoDbGoTop();
            RT.__popWorkarea();
        }

        /// <summary>The name of the field's type, from the language strings.</summary>
        public virtual string Type
        {
            get
            {
                switch (oField.FieldType)
                {
                    case "N":
                        return Rdd.rpLangString(4172u);
                    case "C":
                        return Rdd.rpLangString(4173u);
                    case "D":
                        return Rdd.rpLangString(4174u);
                    case "L":
                        return Rdd.rpLangString(4175u);
                    case "M":
                        return Rdd.rpLangString(4176u);
                    default:
                        return Rdd.rpLangString(4177u);
                }
            }
        }

        public virtual int Length
        {
            get { return oField.FieldLength; }
        }

        public virtual int Decimals
        {
            get { return oField.FieldDecimals; }
        }

        public virtual bool EOF
        {
            get { return RT.__AreaEval<bool>(oField.oTable.nArea, () => RT.VoDbEof()); }
        }

        /// <summary>The field's value in the current record as text.</summary>
        public virtual string GetData()
        {
            return RT.AsString(oField.oTable.FieldGet((int)oField.nPosition));
        }

        public virtual bool Skip()
        {
            RT.__pushWorkarea(oField.oTable.nArea);
            bool lRetVal = RT.VoDbSkip(1);
            RT.__popWorkarea();
            return lRetVal;
        }

        public virtual bool Close()
        {
            RT.__pushWorkarea(oField.oTable.nArea);
            bool lRetVal = RT.VoDbGoto(nSavedRecNo);
            RT.__popWorkarea();
            return lRetVal;
        }
    }
}
