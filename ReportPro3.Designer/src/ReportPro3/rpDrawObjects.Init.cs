using XSharp;
using Classmate;

namespace ReportPro3
{
    public partial class rpRectangle
    {
        /// <summary>
        /// A draw object of a band: rpRectangle(oOwner, oOrigin, oSize), the origin and size in
        /// twips (NIL when it is read from a report file). A new object has no border, fill or
        /// shadow.
        /// </summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner", "oOrigin", "oSize" })]
        public rpRectangle(params __Usual[] args)
        {
            Owner = args != null && args.Length > 0 ? __Usual.ToObject(args[0]) as rpBand : null;
            if (args != null && args.Length > 1 && __Usual.ToObject(args[1]) is cPoint oOrigin)
            {
                Left = oOrigin.X;
                Top = oOrigin.Y;
            }
            if (args != null && args.Length > 2 && __Usual.ToObject(args[2]) is cDimension oSize)
            {
                Width = oSize.Width;
                Height = oSize.Height;
            }
            PrintWhenExp = "";
            PrintWhenBlk = __Usual._NIL;
            LeftStyle = -1;
            TopStyle = -1;
            RightStyle = -1;
            BottomStyle = -1;
            BackStyle = -2;
            ShadowBackStyle = -2;
        }
    }

    public partial class rpEllipse
    {
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner", "oOrigin", "oSize" })]
        public rpEllipse(params __Usual[] args) : base(args) { }
    }

    public partial class rpLine
    {
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner", "oOrigin", "oSize" })]
        public rpLine(params __Usual[] args) : base(args) { }
    }

    public partial class rpField
    {
        /// <summary>A field: its expression is printed in its font (the default until one is read).</summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner", "oOrigin", "oSize" })]
        public rpField(params __Usual[] args) : base(args)
        {
            Expression = "";
            Picture = "";
            cLastPrinted = "";
            ExpBlk = __Usual._NIL;
            nLastPrintedChar = -1;
            oFont = new cFont();
        }
    }

    public partial class rpEmbeddedSectionObj
    {
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner", "oOrigin", "oSize" })]
        public rpEmbeddedSectionObj(params __Usual[] args) : base(args) { }
    }

    public partial class rpColField
    {
        /// <summary>A cross-tab column heading: rpColField(oOwner, oOrigin, oSize, oDataSource).</summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner", "oOrigin", "oSize", "oDataSource" })]
        public rpColField(params __Usual[] args) : base(args)
        {
            oDataSource = args != null && args.Length > 3 ? __Usual.ToObject(args[3]) as rpDataSourceCT : null;
        }
    }
}
