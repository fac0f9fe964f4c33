// Stand-in for the Classmate standard dialogs and message boxes on System.Windows.Forms: the
// open-file dialog (its CDN_FILEOK notification reaches OnNotify, whose default runs the CBValid
// block on the file) and the text, info and error boxes.
using System;
using System.Linq;
using XSharp;
using WF = System.Windows.Forms;

namespace Classmate
{
    /// <summary>The open-file dialog; Show(1) is true when a file was chosen and accepted.</summary>
    public unsafe class cOpenFileDialog : cWindow
    {
        /// <summary>The block that accepts the chosen file (CBValid); NIL accepts every file.</summary>
        protected __Usual bValid;
        private __Array _filters;

        public cOpenFileDialog(params __Usual[] args) : base(args) { }

        public string InitialDirectory { get; set; } = "";

        /// <summary>The file chosen (or to start with).</summary>
        public string File { get; set; } = "";

        /// <summary>The filters as {{description, pattern}, ...}.</summary>
        public __Array Filters
        {
            set => _filters = value;
        }

        public __Usual CBValid
        {
            set => bValid = value;
        }

        public override __Usual Show(params __Usual[] args)
        {
            if (Unattended.On)
            {
                Unattended.Messages.Add(Caption + ": " + File);
                Unattended.Respond?.Invoke(this);
                return !string.IsNullOrEmpty(File) && FileOk(File);
            }
            using (var d = new WF.OpenFileDialog())
            {
                d.Title = Caption;
                d.InitialDirectory = XSharp.RT.Functions.LocalPath(InitialDirectory);
                d.FileName = File;
                d.Filter = FilterText();
                d.FileOk += (s, e) =>
                {
                    if (!FileOk(d.FileName)) e.Cancel = true;
                };
                if (d.ShowDialog() != WF.DialogResult.OK) return false;
                File = d.FileName;
                return true;
            }
        }

        protected string FilterText()
        {
            if (_filters == null) return "";
            var parts = _filters.Where(f => f.IsArray && !string.IsNullOrEmpty((string)f[1]))
                .Select(f => (string.IsNullOrEmpty((string)f[0]) ? (string)f[1] : (string)f[0]) + "|" + (string)f[1]);
            return string.Join("|", parts);
        }

        /// <summary>Sends CDN_FILEOK for the file to OnNotify; true when the file is accepted.</summary>
        private bool FileOk(string cFile)
        {
            VO._winOPENFILENAME ofn = default(VO._winOPENFILENAME);
            ofn.lpstrFile = new __Psz(cFile);
            VO._winOFNOTIFY notify = default(VO._winOFNOTIFY);
            notify.hdr._code = 0xFFFFFDA2u;
            notify.lpOFN = &ofn;
            notify.pszFile = ofn.lpstrFile;
            var oEvent = new cControlNotifyEvent((IntPtr)(&notify));
            oEvent.hWnd = (void*)hWnd;
            bool lAccepted = OnNotify(oEvent) == 0;
            System.Runtime.InteropServices.Marshal.FreeHGlobal(ofn.lpstrFile);
            if (lAccepted) File = cFile;
            return lAccepted;
        }

        /// <summary>CDN_FILEOK: the file is refused (1) when CBValid answers false.</summary>
        public override int OnNotify(cControlNotifyEvent oEvent)
        {
            var pNotify = (VO._winOFNOTIFY*)(void*)oEvent.lParam;
            if (pNotify->hdr._code == 0xFFFFFDA2u && !bValid.IsNil)
            {
                if (!(bool)XSharp.RT.Functions.Eval(bValid, (string)pNotify->lpOFN->lpstrFile)) return 1;
            }
            return _Default(oEvent);
        }
    }

    /// <summary>A message box: Show returns the button pressed (1 OK, 2 Cancel, 6 Yes, 7 No).</summary>
    public class cTextBox
    {
        public string Caption { get; set; }
        public string Message { get; set; }
        public int Type { get; set; }
        private readonly cWindow _owner;

        public cTextBox(__Usual oOwner, string cCaption, string cText, int nType)
        {
            _owner = __Usual.ToObject(oOwner) as cWindow;
            Caption = cCaption ?? "";
            Message = cText ?? "";
            Type = nType;
        }

        public int Show()
        {
            Unattended.Messages.Add(Caption + ": " + Message);
            int nButtons = Type & 0x0F;
            if (Unattended.On) return nButtons == 3 || nButtons == 4 ? Unattended.Reply : 1;
            var form = _owner?.oNative as WF.Form;
            return (int)WF.MessageBox.Show(form, Message, Caption, (WF.MessageBoxButtons)nButtons, (WF.MessageBoxIcon)(Type & 0xF0));
        }
    }

    public class cInfoBox : cTextBox
    {
        public cInfoBox(__Usual oOwner, string cCaption, string cText) : base(oOwner, cCaption, cText, (int)WF.MessageBoxIcon.Information) { }
    }

    public class cErrorBox : cTextBox
    {
        public cErrorBox(__Usual oOwner, string cCaption, string cText) : base(oOwner, cCaption, cText, (int)WF.MessageBoxIcon.Error) { }
    }
}
