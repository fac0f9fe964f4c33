/*
 * Base MDI shell for the designer, built on cMDIShell. It declares the report actions (new, open,
 * wizards, configuration) as virtual members that return false or do nothing here. The quick-file
 * menu handler unpacks its event and passes it to _OpenQuickFile. The help commands show the
 * splash dialog, open a help file in the working directory, or open the Windows help-on-help
 * topic.
 */
using XSharp;
using XSharp.RT;
using Classmate;
using static VOWin32APILibrary.Functions;

namespace ReportPro3 {
    public class rpBaseMDIShell : cMDIShell {
        protected int nQFMenuPos;              //QuickFile menu location
        /// <summary>
        /// Write-only; the value is kept in nQFMenuPos.
        /// </summary>
        public virtual int QuickFileMenuPos {
            set {
                nQFMenuPos = value;
            }
        }

        public string DefaultDataDict;

        #region Overrides of cMDIShell
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oEvent" })]
        public virtual void _Menu_OpenQuickFile(params __Usual[] _params) {
            // The event is the first positional argument, or NIL if none is passed, and it is cast
            // to cEvent before being passed on.
            __Usual oEvent = (_params.Length >= 1 ? _params[0] : __Usual._NIL);
            _OpenQuickFile((cEvent)__Usual.ToObject(oEvent));
        }

        public virtual bool _OpenQuickFile(cEvent oEvent) { return false; }
        public virtual bool ConfigureReportPro() {
            return false;
        }
        public virtual bool CrossTabReportWizard(string cDataDict) { return false; }
        public virtual void HelpAbout() {
            new rpSplash(this, true);
        }
        public virtual void HelpIndex() {
            Classmate_Gui.Functions.HelpShowTopic(this, XSharp.Core.Functions.WorkDir() + "rp300.HLP", "");
        }

        public virtual unsafe void HelpUsingHelp() {
            // Calls the Win32 WinHelp API with HELP_HELPONHELP and a null file name, owned by this
            // window's handle.
            WinHelp((void*)this.hWnd, default(__Psz), HELP_HELPONHELP, 0);
        }
        public virtual bool LabelReportWizard(string cDataDict) { return false; }
        public virtual bool NewCrossTabReport(string cDataDict) { return false; }
        public virtual bool NewLabelReport(string cDataDict) { return false; }
        public virtual bool NewReport(string cDataDict) { return false; }

        /// <summary>
        /// These window event overrides return 0 without calling the base handlers.
        /// </summary>
        public override int OnClose(cEvent oEvent) { return 0; }

        public override int OnDropFiles(cFileDropEvent oEvent) { return 0; }

        public override int OnEraseBackground(cEvent oEvent) { return 0; }

        public override int OnMenuSelect(cMenuSelectEvent oEvent) { return 0; }

        public virtual void OnQuickFileSelect(string cFile) { return; }
        public virtual void OnReportSave(string cFile) {
            return;
        }
        public virtual bool OpenReport(string cDataDict) { return false; }

        public virtual bool OpenReportArchive(string cFile) { return false; }

        public virtual bool OpenReportFile(string cFile, string cDataDict) { return false; }
        public virtual bool StandardReportWizard(string cDataDict) { return false; }
        #endregion Overrides of cMDIShell
    }
}
