// Stand-in for Microsoft Word's object model (Microsoft.Office.Interop.Word), the members the
// printing part calls. Word is a host program that can't be had here: an application keeps the
// documents it is asked to open, and each one's file and whether it was opened read-only, in
// ApplicationClass.Otvorene; its window's view settings are only kept.
using System.Collections.Generic;
using XSharp;

namespace Microsoft.Office.Interop.Word
{
    public interface _Application
    {
        string Version { get; }
        Documents Documents { get; }
        bool Visible { get; set; }
        Window ActiveWindow { get; }
    }

    /// <summary>A running Word (word.application).</summary>
    public class ApplicationClass : _Application
    {
        /// <summary>The documents every Word opened, in order.</summary>
        public static readonly List<Document> Otvorene = new List<Document>();

        public ApplicationClass()
        {
            Documents = new Documents();
        }

        /// <summary>The version of Word 2016 and later.</summary>
        public string Version => "16.0";
        public Documents Documents { get; }
        public bool Visible { get; set; }
        public Window ActiveWindow { get; } = new Window();

        public static implicit operator __Usual(ApplicationClass a) => new __Usual(a);
    }

    public class Documents
    {
        /// <summary>Opens a file as a document; only FileName and ReadOnly are read.</summary>
        public Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly, ref object AddToRecentFiles,
            ref object PasswordDocument, ref object PasswordTemplate, ref object Revert, ref object WritePasswordDocument,
            ref object WritePasswordTemplate, ref object Format, ref object Encoding, ref object Visible, ref object OpenAndRepair,
            ref object DocumentDirection, ref object NoEncodingDialog, ref object XMLTransform)
        {
            var oDoc = new Document { FullName = (string)FileName, ReadOnly = ReadOnly is bool b && b };
            ApplicationClass.Otvorene.Add(oDoc);
            return oDoc;
        }
    }

    public class Document
    {
        public string FullName { get; internal set; }
        public bool ReadOnly { get; internal set; }
    }

    public class Window
    {
        public Pane ActivePane { get; } = new Pane();
        public View View { get; } = new View();
    }

    public class Pane
    {
        public View View { get; } = new View();
    }

    public class View
    {
        public WdSeekView SeekView { get; set; }
        public bool ShowHiddenText { get; set; }
        public bool ShowParagraphs { get; set; }
    }

    public enum WdSeekView
    {
        wdSeekMainDocument = 0
    }
}
