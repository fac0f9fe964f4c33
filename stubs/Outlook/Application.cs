// Stand-in for Outlook.Application, the mail program the user composes e-mail in. Outlook is a
// host program that can't be had here: the items it is asked to display are only kept, in order,
// in Application.Zobrazene.
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Outlook
{
    [ProgId("Outlook.Application")]
    public class Application
    {
        /// <summary>The mail items displayed to the user, in order.</summary>
        public static readonly List<MailItem> Zobrazene = new List<MailItem>();

        /// <summary>A new item; 0 (olMailItem) is the only type the program asks for.</summary>
        public MailItem CreateItem(int nTyp) => new MailItem();
    }

    /// <summary>The same server under the ProgID of Outlook 2003.</summary>
    [ProgId("Outlook.Application.11")]
    public class Application11 : Application { }

    public class MailItem
    {
        public string To { get; set; } = "";
        public string CC { get; set; } = "";
        public string Subject { get; set; } = "";
        public string Body { get; set; } = "";
        public Attachments Attachments { get; } = new Attachments();
        /// <summary>Whether the item was sent; it never is until the user sends it.</summary>
        public bool Sent { get; private set; }

        /// <summary>Shows the item to the user, who completes and sends it.</summary>
        public void Display() => Application.Zobrazene.Add(this);
    }

    public class Attachments
    {
        public readonly List<string> Subory = new List<string>();
        public void Add(string cSubor) => Subory.Add(cSubor);
    }
}
