/*
 * Control id constants, one internal static class per dialog or tab, passed when the controls are
 * created. Each class numbers from 100 up, so the same value recurs across classes and an id
 * identifies a control only within its own dialog.
 */
namespace ReportPro3_Rdd
{
    // Control ids of the dialogs whose resources are not in the library, numbered in the order
    // the dialogs declare their controls.

    internal static class ErrorDlgIds
    {
        /// <summary>
        /// The error dialog uses 100 to 104: icon, message, the button that suppresses the message,
        /// Close and Copy.
        /// </summary>
        internal const int RPERRORDLG_WARNINGICON = 100;
        internal const int RPERRORDLG_ERRORMSGTEXT = 101;
        internal const int RPERRORDLG_SUPPRESSMSGBTN = 102;
        internal const int RPERRORDLG_CLOSEBTN = 103;
        internal const int RPERRORDLG_COPYBTN = 104;
    }

    /// <summary>
    /// Field browser: an info text, the data list and Close.
    /// </summary>
    internal static class FldBrowseDlgIds
    {
        internal const int RPFLDBROWSEDLG_INFO = 100;
        internal const int RPFLDBROWSEDLG_DATALISTBOX = 101;
        internal const int RPFLDBROWSEDLG_CLOSEBTN = 102;
    }

    /// <summary>
    /// The index dialog pairs a group box, a button and an edit for the index name, repeats the
    /// same three for the tag, and ends with OK and Cancel.
    /// </summary>
    internal static class IndexChangeDlgIds
    {
        internal const int RPINDEXCHANGEDLG_INDEXGROUPBOX = 100;
        internal const int RPINDEXCHANGEDLG_INDEXNAMEBTN = 101;
        internal const int RPINDEXCHANGEDLG_INDEXNAMEEDIT = 102;
        internal const int RPINDEXCHANGEDLG_TAGGROUPBOX = 103;
        internal const int RPINDEXCHANGEDLG_TAGNAMEBTN = 104;
        internal const int RPINDEXCHANGEDLG_TAGNAMEEDIT = 105;
        internal const int RPINDEXCHANGEDLG_OKBTN = 106;
        internal const int RPINDEXCHANGEDLG_CANCELBTN = 107;
    }

    internal static class DDSelectDlgIds
    {
        internal const int RPDDSELECTDLG_LIST = 100;
        internal const int RPDDSELECTDLG_OKBTN = 101;
        internal const int RPDDSELECTDLG_CANCELBTN = 102;
    }

    /// <summary>
    /// The sort-order dialog uses 100 to 110: a field label and list, Add and Remove, an order
    /// label and list, a table list, a direction list, a Unique control, then OK and Cancel.
    /// </summary>
    internal static class SortOrderDlgIds
    {
        internal const int RPSORTORDERDLG_FIELDTEXT = 100;
        internal const int RPSORTORDERDLG_FIELDLISTBOX = 101;
        internal const int RPSORTORDERDLG_ADDBTN = 102;
        internal const int RPSORTORDERDLG_REMOVEBTN = 103;
        internal const int RPSORTORDERDLG_ORDERTEXT = 104;
        internal const int RPSORTORDERDLG_ORDERLISTBOX = 105;
        internal const int RPSORTORDERDLG_TABLELIST = 106;
        internal const int RPSORTORDERDLG_DIRECTIONLIST = 107;
        internal const int RPSORTORDERDLG_UNIQUE = 108;
        internal const int RPSORTORDERDLG_OKBTN = 109;
        internal const int RPSORTORDERDLG_CANCELBTN = 110;
    }

    /// <summary>
    /// Used by the rpDatePicker constructor for its calendar, OK and Cancel.
    /// </summary>
    internal static class DatePickerIds
    {
        internal const int RPDATEPICKER_CALENDAR = 100;
        internal const int RPDATEPICKER_OKBTN = 101;
        internal const int RPDATEPICKER_CANCELBTN = 102;
    }

    /// <summary>
    /// Both constants are 100: one is the list box id for the variables tab and the other for the
    /// parameters tab.
    /// </summary>
    internal static class ExpBldrListTabIds
    {
        internal const int RPEXPBLDRVARIABLESTAB_VARIABLELISTBOX = 100;
        internal const int RPEXPBLDRPARAMSTAB_PARAMLISTBOX = 100;
    }

    /// <summary>
    /// Tag picker: the tag list, OK and Cancel.
    /// </summary>
    internal static class RDDTagDlgIds
    {
        internal const int RPRDDTAGDLG_TAGLIST = 100;
        internal const int RPRDDTAGDLG_OKBTN = 101;
        internal const int RPRDDTAGDLG_CANCELBTN = 102;
    }

    /// <summary>
    /// The relationship dialog uses 100 to 114. The parent and child expressions each get a label,
    /// an edit and a button. There are index and tag group boxes with a tag button but no index
    /// button, then a type list, OK and Cancel.
    /// </summary>
    internal static class RDDRelationshipDlgIds
    {
        internal const int RPRDDRELATIONSHIPDLG_PARENTEXPTEXT = 100;
        internal const int RPRDDRELATIONSHIPDLG_PARENTEXPEDIT = 101;
        internal const int RPRDDRELATIONSHIPDLG_PARENTEXPBTN = 102;
        internal const int RPRDDRELATIONSHIPDLG_CHILDEXPTEXT = 103;
        internal const int RPRDDRELATIONSHIPDLG_CHILDEXPEDIT = 104;
        internal const int RPRDDRELATIONSHIPDLG_CHILDEXPBTN = 105;
        internal const int RPRDDRELATIONSHIPDLG_INDEXGROUPBOX = 106;
        internal const int RPRDDRELATIONSHIPDLG_INDEXNAMEEDIT = 107;
        internal const int RPRDDRELATIONSHIPDLG_TAGGROUPBOX = 108;
        internal const int RPRDDRELATIONSHIPDLG_TAGNAMEEDIT = 109;
        internal const int RPRDDRELATIONSHIPDLG_TAGNAMEBTN = 110;
        internal const int RPRDDRELATIONSHIPDLG_TYPETEXT = 111;
        internal const int RPRDDRELATIONSHIPDLG_TYPELIST = 112;
        internal const int RPRDDRELATIONSHIPDLG_OKBTN = 113;
        internal const int RPRDDRELATIONSHIPDLG_CANCELBTN = 114;
    }
}
