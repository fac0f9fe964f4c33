/*
 * Declares the dialog that hosts rpGWDlg's seven tab pages in one cTabControl: data source,
 * columns, graph style, X axis, Y axis, legend and frame. Previous and next speed buttons and OK
 * and Cancel sit beside them. Its public fields hold the rpDesigner, the sample rpGraph, the
 * current and defined sections, and the flags lUseCurrent and lWasDefined. InitParams takes the
 * designer and graph, NextBtn and PrevBtn return __Usual, and tab switches reach
 * OnTabControlSelectionChange.
 */
using static XSharp.RT.Functions;
using Classmate;
using XSharp;
using ReportPro3_Rdd;

namespace ReportPro3
{
    public class rpGWDlg : rpDialog
    {
        protected cTabControl oDCTabControl;
        protected rpGWDatasourceDlg oTPRPGWDATASOURCEDLG;
        protected rpGWColsDlg oTPRPGWCOLSDLG;
        protected rpGWGraphStyleDlg oTPRPGWGRAPHSTYLEDLG;
        protected rpGWXAxisDlg oTPRPGWXAXISDLG;
        protected rpGWYAxisDlg oTPRPGWYAXISDLG;
        protected rpGWLegendDlg oTPRPGWLEGENDDLG;
        protected rpGWFrameDlg oTPRPGWFRAMEDLG;
        protected cSpeedButton oCCPrevBtn;
        protected cSpeedButton oCCNextBtn;
        protected cPushButton oCCOKBtn;
        protected cPushButton oCCCancelBtn;
        public rpDesigner oDesigner;
        public rpGraph oSample;
        public rpBaseSection oCurrentSection;
        public rpBaseSection oDefinedSection;
        public bool lUseCurrent;
        public bool lWasDefined;
        public virtual rpSection ActiveSection { get; } = null;
        public virtual rpBaseSection Section { get; } = null;

        public override void CancelBtn()
        {
        }
        public virtual bool InitParams(rpDesigner oDesigner, rpGraph oGraph)
        {
            return false;
        }
        public virtual __Usual NextBtn()
        {
            return default(__Usual);
        }
        public override void OkBtn()
        {
        }
        public override int OnClose(cEvent oEvent)
        {
            return 0;
        }
        public override int OnSysCommand(cEvent oEvent)
        {
            return 0;
        }
        public override int OnTabControlSelectionChange(cTabControlSelectionChangeEvent oEvent)
        {
            return 0;
        }
        public override cWindow PostInit(cWindow oParent, __Usual uExtra)
        {
            return null;
        }
        public virtual __Usual PrevBtn()
        {
            return default(__Usual);
        }
    }
}
