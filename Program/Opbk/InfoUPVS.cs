using XSharp;
using VO;

namespace Opbk
{
    /// <summary>
    /// The intake screen of portal filings (ÚPVS): the filings waiting on the portal (auData1) and
    /// those received but not yet processed (auData2). InfoUPVSInit creates it once, modeless,
    /// and fills both lists again on every call.
    /// </summary>
    public class InfoUPVS : DialogWindow
    {
        protected GroupBox oDCGroupBox1;
        protected ListView oDCbBrowser1;
        protected GroupBox oDCGroupBox2;
        protected ListView oDCbBrowser2;
        protected PushButton oDCbtnNacitajPodanie;
        protected PushButton oDCbtnZobrazPodanie;
        protected PushButton oDCbtnPorovnajPodanie;
        protected PushButton oDCbtnOdmietniPodanie;
        protected CheckBox oDCchkBezPotvrdenia;
        protected CheckBox oDCchkNezobrazovat;

        public InfoUPVS(__Usual oOwner, object uExtra) : base(oOwner, new __Usual(uExtra), false)
        {
            Caption = "Podania ÚPVS";
            oDCGroupBox1 = new GroupBox(this, InfoWindowIds.INFOUPVS_GROUPBOX1, null, null, "Podania čakajúce na ÚPVS");
            oDCbBrowser1 = Zoznam(InfoWindowIds.INFOUPVS_BBROWSER1, "Por.", "ID podania", "VS", "Služba", "Odosielateľ", "Stav", "Typ", "KS", "Referent", "S", "Dátum");
            oDCGroupBox2 = new GroupBox(this, InfoWindowIds.INFOUPVS_GROUPBOX2, null, null, "Prevzaté nespracované podania");
            oDCbBrowser2 = Zoznam(InfoWindowIds.INFOUPVS_BBROWSER2, "Formát", "ID podania", "VS", "VS väzby", "Priezvisko", "KS", "Tabuľka", "Typ", "Predmet", "Prílohy");
            oDCbtnNacitajPodanie = new PushButton(this, InfoWindowIds.INFOUPVS_BTNNACITAJPODANIE) { HyperLabel = new HyperLabel("btnNacitajPodanie", "Načítaj podanie") };
            oDCbtnZobrazPodanie = new PushButton(this, InfoWindowIds.INFOUPVS_BTNZOBRAZPODANIE) { HyperLabel = new HyperLabel("btnZobrazPodanie", "Zobraz podanie") };
            oDCbtnPorovnajPodanie = new PushButton(this, InfoWindowIds.INFOUPVS_BTNPOROVNAJPODANIE) { HyperLabel = new HyperLabel("btnPorovnajPodanie", "Porovnaj podanie") };
            oDCbtnOdmietniPodanie = new PushButton(this, InfoWindowIds.INFOUPVS_BTNODMIETNIPODANIE) { HyperLabel = new HyperLabel("btnOdmietniPodanie", "Odmietni podanie") };
            oDCchkBezPotvrdenia = new CheckBox(this, InfoWindowIds.INFOUPVS_CHKBEZPOTVRDENIA, null, null, "Bez potvrdenia");
            oDCchkNezobrazovat = new CheckBox(this, InfoWindowIds.INFOUPVS_CHKNEZOBRAZOVAT, null, null, "Nezobrazovať");
            PostInit(oOwner, new __Usual(uExtra));
        }

        /// <summary>A list view with a column for each item of the list's rows (named by their position).</summary>
        private ListView Zoznam(int nID, params string[] aStlpce)
        {
            var oLV = new ListView(this, nID);
            for (int i = 0; i < aStlpce.Length; i++)
                oLV.AddColumn(new ListViewColumn(i == 4 ? 30 : 12, aStlpce[i]) { NameSym = "S" + i });
            return oLV;
        }

        private static __Usual Napln(ListView oLV, __Array aData)
        {
            oLV.DeleteAll();
            foreach (__Usual r in aData)
            {
                var oItem = new ListViewItem();
                int nPocet = ((__Array)r).Length;
                for (int i = 0; i < nPocet; i++)
                {
                    // The rows of the property tables have no subject: their last item, the
                    // attachments' count, still goes in the last column.
                    int nStlpec = i == nPocet - 1 ? oLV.ColumnCount - 1 : i;
                    oItem.SetValue(r[i], "S" + nStlpec);
                }
                oLV.AddItem(oItem);
            }
            return true;
        }

        /// <summary>Shows the filings waiting on the portal (auData1).</summary>
        public __Usual ZadefinujbBrowser1(params __Usual[] x) => Napln(oDCbBrowser1, Global.Functions.auData1);

        /// <summary>Shows the filings received but not processed (auData2).</summary>
        public __Usual ZadefinujbBrowser2(params __Usual[] x) => Napln(oDCbBrowser2, Global.Functions.auData2);

        /// <summary>Closed by the user: the next InfoUPVSInit opens a new screen.</summary>
        public override __Usual QueryClose(params __Usual[] x)
        {
            Global.Functions.oInfoUPVS = null;
            return true;
        }
    }
}
