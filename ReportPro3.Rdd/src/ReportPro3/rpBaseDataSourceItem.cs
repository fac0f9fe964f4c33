/*
 * Supplies default answers for a data source item: each virtual property returns an empty string
 * or null, so a subclass overrides only what it provides and callers must allow for null arrays.
 */
namespace ReportPro3
{
    public class rpBaseDataSourceItem
    {
        public virtual string AbstractName
        {
            get { return ""; }
        }

        public virtual XSharp.__Array Attributes
        {
            get { return null; }
        }

        public virtual XSharp.__Array Children
        {
            get { return null; }
        }

        public virtual XSharp.__Array MenuOptions
        {
            get { return null; }
        }

        public virtual string StatusInfo
        {
            get { return ""; }
        }
    }
}
