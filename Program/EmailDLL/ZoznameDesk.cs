using XSharp;
using VO;

namespace EmailDLL
{
    /// <summary>
    /// The list of eDesk mailboxes (e-schránky) an identity lookup found, for the user to choose
    /// one: E_eDesk and E_Status then hold its URI and status ("" when none was chosen).
    /// </summary>
    public class ZoznameDesk : DialogWindow
    {
        protected ListView oDCZoznam;
        protected PushButton oDCVyber;
        public string E_eDesk = "";
        public string E_Status = "";

        [XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner", "cNazov" })]
        public ZoznameDesk(params __Usual[] x) : base(x.Length > 0 ? x[0] : __Usual._NIL)
        {
            Caption = "Zoznam " + (x.Length > 1 ? (string)x[1] : "");
            oDCZoznam = new ListView(this, 100);
            foreach (string c in new[] { "Názov", "URI", "Aktívna" })
                oDCZoznam.AddColumn(new ListViewColumn(30, c) { NameSym = c });
            oDCVyber = new PushButton(this, 101) { HyperLabel = new HyperLabel("Vyber", "Vybrať") };
            PostInit(x);
        }

        /// <summary>Lists the mailboxes: {name, URI, "Áno"|"Nie"} rows.</summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "aZoznam" })]
        public __Usual PridajListBoxyZoznamOkno(params __Usual[] x)
        {
            var oItem = new ListViewItem();
            foreach (__Usual r in (__Array)x[0])
            {
                oItem.SetValue(r[0], "Názov");
                oItem.SetValue(r[1], "URI");
                oItem.SetValue(r[2], "Aktívna");
                oDCZoznam.AddItem(oItem);
            }
            return __Usual._NIL;
        }

        /// <summary>Takes the selected mailbox and closes the window.</summary>
        public __Usual Vyber(params __Usual[] x)
        {
            if (__Usual.ToObject(oDCZoznam.GetSelectedItem()) is ListViewItem oItem)
            {
                E_eDesk = oItem.GetText("URI");
                E_Status = oItem.GetText("Aktívna");
                EndDialog(1);
            }
            return __Usual._NIL;
        }
    }
}
