/*
 * Fills the preview toolbar with grouped buttons for open, close, print, export, page navigation,
 * go to page, single and double page view and split-bar lock, and ends by creating a page text
 * control. A single cToolBarItem is filled in and passed to AddItem again and again. Each button
 * sets only some properties, so the rest keep whatever the earlier buttons left. Each button ties
 * together an image index, a menu id and a command symbol, and its tooltip is looked up through
 * rpLangString by numeric id.
 */
using Classmate;
using XSharp;
using static ReportPro3_Rdd.Functions;

namespace ReportPro3
{
    public partial class rpAViewerToolBar : cPreviewToolBar
    {
        public override void AddToolbarItems()
        {
            cToolBarItem cTB = new cToolBarItem();

            cTB.ImageIndex = 1;
            cTB.MenuID = 5002;
            cTB.ButtonStyle = 0;
            cTB.ButtonState = 4;
            cTB.symCommand = DesignerSymbols._ontoolbaropen;
            cTB.ToolTip = rpLangString(4323);
            AddItem(cTB);

            cTB.ImageIndex = 2;
            cTB.MenuID = 10000;
            cTB.ButtonStyle = 0;
            cTB.ButtonState = 4;
            cTB.symCommand = DesignerSymbols._ontoolbarclose;
            cTB.ToolTip = rpLangString(4327);
            AddItem(cTB);

            // separator
            cTB.ButtonStyle = 1;
            // Only ButtonStyle changes here, so the item still carries the close button's image,
            // menu id, command and tooltip.
            AddItem(cTB);

            cTB.ImageIndex = 5;
            cTB.MenuID = 10001;
            cTB.ButtonStyle = 0;
            cTB.ButtonState = 4;
            cTB.symCommand = DesignerSymbols._ontoolbarprint;
            cTB.ToolTip = rpLangString(4084);
            AddItem(cTB);

            cTB.ImageIndex = 4;
            cTB.MenuID = 5000;
            cTB.ButtonStyle = 0;
            cTB.ButtonState = 4;
            cTB.symCommand = DesignerSymbols._ontoolbarexport;
            cTB.ToolTip = rpLangString(4193);
            AddItem(cTB);

            // separator
            cTB.ButtonStyle = 1;
            AddItem(cTB);

            // ButtonState is not set for the four page-navigation buttons, so each one keeps the
            // value 4 set for the export button.
            cTB.ImageIndex = 32;
            cTB.MenuID = 10002;
            cTB.ButtonStyle = 0;
            cTB.symCommand = DesignerSymbols._ontoolbarfirstpage;
            cTB.ToolTip = rpLangString(4074);
            AddItem(cTB);

            cTB.ImageIndex = 33;
            cTB.MenuID = 10003;
            cTB.ButtonStyle = 0;
            cTB.symCommand = DesignerSymbols._ontoolbarprevpage;
            cTB.ToolTip = rpLangString(4082);
            AddItem(cTB);

            cTB.ImageIndex = 34;
            cTB.MenuID = 10004;
            cTB.ButtonStyle = 0;
            cTB.symCommand = DesignerSymbols._ontoolbarnextpage;
            cTB.ToolTip = rpLangString(4080);
            AddItem(cTB);

            cTB.ImageIndex = 35;
            cTB.MenuID = 10005;
            cTB.ButtonStyle = 0;
            cTB.symCommand = DesignerSymbols._ontoolbarlastpage;
            cTB.ToolTip = rpLangString(4078);
            AddItem(cTB);

            // separator
            cTB.ButtonStyle = 1;
            AddItem(cTB);

            // Go to page also leaves ButtonState alone and so keeps 4 from the export button.
            cTB.ImageIndex = 74;
            cTB.MenuID = 10006;
            cTB.ButtonStyle = 0;
            cTB.symCommand = DesignerSymbols._ontoolbargotopage;
            cTB.ToolTip = rpLangString(4076);
            AddItem(cTB);

            // separator
            cTB.ButtonStyle = 1;
            AddItem(cTB);

            // Single page and double page share ButtonStyle 6 but start with different ButtonState
            // values, 5 and 4; 5 appears nowhere else in this method.
            cTB.ImageIndex = 60;
            cTB.MenuID = 10007;
            cTB.ButtonStyle = 6;
            cTB.ButtonState = 5;
            cTB.symCommand = DesignerSymbols._ontoolbarsinglepage;
            cTB.ToolTip = rpLangString(4199);
            AddItem(cTB);

            cTB.ImageIndex = 61;
            cTB.MenuID = 10008;
            cTB.ButtonStyle = 6;
            cTB.ButtonState = 4;
            cTB.symCommand = DesignerSymbols._ontoolbardoublepage;
            cTB.ToolTip = rpLangString(4200);
            AddItem(cTB);

            // separator
            cTB.ButtonStyle = 1;
            AddItem(cTB);

            // ButtonStyle 2 and ButtonState 1 are used only for this button. Setting ToolTip
            // before symCommand makes no difference, because AddItem runs after both.
            cTB.ImageIndex = 73;
            cTB.MenuID = 10009;
            cTB.ButtonStyle = 2;
            cTB.ButtonState = 1;
            cTB.ToolTip = rpLangString(4201);
            cTB.symCommand = DesignerSymbols._ontoolbarsplitbarlock;
            AddItem(cTB);

            cTB.ButtonStyle = 1;
            // This last separator keeps ButtonState 1 and every other value from the split-bar
            // lock button.
            AddItem(cTB);

            // Runs after all the buttons. The control is created with this toolbar as owner, id
            // 100, NIL for the next three arguments and the two numeric values as given, and its
            // font is then replaced with new cFont(12).
            oPgText = new cTextControl(this, 100, __Usual._NIL,
                                       __Usual._NIL,
                                       __Usual._NIL,
                                       1409286412,
                                       131072);
            oPgText.Font = new cFont(12);
        }


    }
}
