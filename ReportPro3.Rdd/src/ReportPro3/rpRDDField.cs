using XSharp;
using XSharp.Internal;
using RT = XSharp.RT.Functions;
using Core = XSharp.Core.Functions;
using Rdd = ReportPro3_Rdd.Functions;
using static Classmate_Function.Functions;

namespace ReportPro3
{
    /// <summary>
    /// A field of a data-source table: its position in the table's work area, its own name
    /// (cName) and the name expressions give it (cAbsName, TABLE.Field).
    /// </summary>
    public class rpRDDField
    {
        public rpRDDTable oTable;
        public uint nPosition;
        public string cName;
        public string cAbsName;
        public bool lUsed;

        [ClipperCallingConvention(new string[] { "oTable", "nPosition", "cName", "cAbsName" })]
        public rpRDDField(params __Usual[] args)
        {
            int nArgs = args != null ? args.Length : 0;
            oTable = nArgs >= 1 ? (rpRDDTable)__Usual.ToObject(args[0]) : null;
            nPosition = nArgs >= 2 ? (uint)args[1] : 0u;
            cName = nArgs >= 3 ? Core.AllTrim((string)args[2]) : "";
            cAbsName = nArgs >= 4 ? (string)args[3] : "";
        }

        /// <summary>The name the field lists are sorted by: the name shown, TABLE.Field.</summary>
        public virtual string Name
        {
            get { return cAbsName; }
        }

        /// <summary>A browser of the field's values, for the field browse dialog.</summary>
        public virtual rpRDDFieldBrowser Browser
        {
            get { return new rpRDDFieldBrowser(this); }
        }

        /// <summary>The type letter: C, N, D, L or M.</summary>
        public virtual string FieldType
        {
            get { return (string)FieldInfo(2u); }
        }

        public virtual int FieldLength
        {
            get { return (int)FieldInfo(3u); }
        }

        public virtual int FieldDecimals
        {
            get { return (int)FieldInfo(4u); }
        }

        /// <summary>
        /// The text a TABLE.Field name becomes in a compiled expression: the field of the table
        /// registered under its id, for example "RPDSGetField(3,2)".
        /// </summary>
        public virtual string MacroExpression
        {
            get { return "RPDSGetField(" + Int2Str((int)oTable.nID) + "," + Int2Str((int)nPosition) + ")"; }
        }

        /// <summary>The field's value in the table's current record.</summary>
        public virtual __Usual Value
        {
            get { return oTable.FieldGet((int)nPosition); }
        }

        /// <summary>Marks the field as used by the report's expressions.</summary>
        public virtual void SetUsed()
        {
            lUsed = true;
        }

        /// <summary>The field's DBS_ information (2 type, 3 length, 4 decimals) in the table's work area.</summary>
        protected virtual __Usual FieldInfo(uint nInfo)
        {
            __Usual uRetVal = __Usual._NIL;
            RT.__pushWorkarea(oTable.nArea);
            RT.VoDbFieldInfo(nInfo, nPosition, ref uRetVal);
            RT.__popWorkarea();
            return uRetVal;
        }
    }
}
