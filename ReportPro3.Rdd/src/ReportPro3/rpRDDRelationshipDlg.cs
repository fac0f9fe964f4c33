/*
 * Edits how a child table is joined to its parent. The dialog loads the parent's key expression,
 * the child's key expression, the join type and the child's index file and tag from the child
 * table, then shows itself; on OK the caller reads the trimmed results back through its
 * properties. InitParams must run before any button handler, since it stores the section and both
 * tables that BuildExpression and TagNameBtn use. The two expression buttons open the expression
 * builder over one table's fields, and the tag button opens the tag dialog on the child's work
 * area.
 */
using XSharp;
using Classmate;
using RT = XSharp.RT.Functions;
using Core = XSharp.Core.Functions;
using Rdd = ReportPro3_Rdd.Functions;
using Ids = ReportPro3_Rdd.RDDRelationshipDlgIds;

namespace ReportPro3
{
    /// <summary>
    /// Sets how a child table follows its parent: the parent's and the child's key expressions,
    /// the join type ("0" one parent to many children, "1" one to one) and, for tables with index
    /// files (lIndexes), the child's index file and tag.
    /// </summary>
    public class rpRDDRelationshipDlg : rpDialog
    {
        protected cTextControl oDCParentExpText;
        protected cSingleLineEdit oDCParentExpEdit;
        protected cSpeedButton oCCParentExpBtn;
        protected cTextControl oDCChildExpText;
        protected cSingleLineEdit oDCChildExpEdit;
        protected cSpeedButton oCCChildExpBtn;
        protected cGroupBox oDCIndexGroupBox;
        protected cSingleLineEdit oDCIndexNameEdit;
        protected cGroupBox oDCTagGroupBox;
        protected cSingleLineEdit oDCTagNameEdit;
        protected cSpeedButton oCCTagNameBtn;
        protected cTextControl oDCTypeText;
        protected cComboBox oDCTypeList;
        protected cPushButton oCCOkBtn;
        protected cPushButton oCCCancelBtn;
        /// <summary>
        /// oSection, oParentTable and oChildTable stay null until InitParams sets them; the button
        /// handlers read them, so they need InitParams to have run first.
        /// </summary>
        protected rpBaseSection oSection;
        protected rpRDDTable oParentTable;
        protected rpRDDTable oChildTable;

        /// <summary>
        /// The relationship dialog and its controls. Given the section, the parent, the child and
        /// lIndexes as well, it runs InitParams with them at once.
        /// </summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner", "oSection", "oParent", "oChild", "lIndexes" })]
        public rpRDDRelationshipDlg(params __Usual[] args) : base(args)
        {
            oDCParentExpText = new cTextControl(this, Ids.RPRDDRELATIONSHIPDLG_PARENTEXPTEXT, __Usual._NIL, __Usual._NIL, "ParentExpression");
            oDCParentExpEdit = new cSingleLineEdit(this, Ids.RPRDDRELATIONSHIPDLG_PARENTEXPEDIT);
            oCCParentExpBtn = new cSpeedButton(this, Ids.RPRDDRELATIONSHIPDLG_PARENTEXPBTN, __Usual._NIL, __Usual._NIL, "...") { NameSym = "ParentExpBtn" };
            oDCChildExpText = new cTextControl(this, Ids.RPRDDRELATIONSHIPDLG_CHILDEXPTEXT, __Usual._NIL, __Usual._NIL, "ChildExpression");
            oDCChildExpEdit = new cSingleLineEdit(this, Ids.RPRDDRELATIONSHIPDLG_CHILDEXPEDIT);
            oCCChildExpBtn = new cSpeedButton(this, Ids.RPRDDRELATIONSHIPDLG_CHILDEXPBTN, __Usual._NIL, __Usual._NIL, "...") { NameSym = "ChildExpBtn" };
            oDCIndexGroupBox = new cGroupBox(this, Ids.RPRDDRELATIONSHIPDLG_INDEXGROUPBOX, __Usual._NIL, __Usual._NIL, "Index");
            oDCIndexNameEdit = new cSingleLineEdit(this, Ids.RPRDDRELATIONSHIPDLG_INDEXNAMEEDIT);
            oDCTagGroupBox = new cGroupBox(this, Ids.RPRDDRELATIONSHIPDLG_TAGGROUPBOX, __Usual._NIL, __Usual._NIL, "Tag");
            oDCTagNameEdit = new cSingleLineEdit(this, Ids.RPRDDRELATIONSHIPDLG_TAGNAMEEDIT);
            oCCTagNameBtn = new cSpeedButton(this, Ids.RPRDDRELATIONSHIPDLG_TAGNAMEBTN, __Usual._NIL, __Usual._NIL, "...") { NameSym = "TagNameBtn" };
            oDCTypeText = new cTextControl(this, Ids.RPRDDRELATIONSHIPDLG_TYPETEXT, __Usual._NIL, __Usual._NIL, "RelationType");
            oDCTypeList = new cComboBox(this, Ids.RPRDDRELATIONSHIPDLG_TYPELIST);
            oCCOkBtn = new cPushButton(this, Ids.RPRDDRELATIONSHIPDLG_OKBTN, __Usual._NIL, __Usual._NIL, "OK") { NameSym = "OkBtn" };
            oCCCancelBtn = new cPushButton(this, Ids.RPRDDRELATIONSHIPDLG_CANCELBTN, __Usual._NIL, __Usual._NIL, "Cancel") { NameSym = "CancelBtn" };
            PostInit(Parent, __Usual._NIL);
            // The dialog is set up and shown only when the section, parent and child are passed
            // along with the owner; a missing fifth argument counts as lIndexes true.
            if (args != null && args.Length >= 4)
            {
                this.InitParams((rpBaseSection)__Usual.ToObject(args[1]), (rpRDDTable)__Usual.ToObject(args[2]), (rpRDDTable)__Usual.ToObject(args[3]), args.Length < 5 || (bool)args[4]);
            }
        }

        public virtual string ChildRelationExpression
        {
            // Returns the edit text trimmed at both ends; the same holds for Index,
            // ParentRelationExpression and Tag.
            get { return Core.AllTrim(oDCChildExpEdit.TextValue); }
        }

        public virtual string Index
        {
            get { return Core.AllTrim(oDCIndexNameEdit.TextValue); }
        }

        public virtual string ParentRelationExpression
        {
            get { return Core.AllTrim(oDCParentExpEdit.TextValue); }
        }

        /// <summary>"1" for one to one, else "0" for one parent to many children.</summary>
        public virtual string RelationType
        {
            // Item 1 is the one-to-one entry because InitParams adds the one-to-many entry first;
            // any other position, including no selection, maps to one to many.
            get { return oDCTypeList.CurrentItemNo == 1 ? Rdd.RDDRT_ONE2ONE : Rdd.RDDRT_ONE2MANY; }
        }

        public virtual string Tag
        {
            get { return Core.AllTrim(oDCTagNameEdit.TextValue); }
        }

        /// <summary>The child's key expression, built from the child's fields.</summary>
        public virtual void ChildExpBtn()
        {
            // The builder starts from the text already in the edit, and the edit keeps that text
            // when the builder is cancelled.
            oDCChildExpEdit.TextValue = this.BuildExpression(Rdd.rpLangString(4758u), oChildTable, oDCChildExpEdit.TextValue);
        }

        /// <summary>Runs the expression builder over one table's fields; returns its expression, or cExp when cancelled.</summary>
        protected virtual string BuildExpression(string cTitle, rpRDDTable oTable, string cExp)
        {
            rpExpBuilderDlg oDlg;
            // Only the given table's fields are gathered, and the same table is passed on its own
            // in a one-element array.
            __Array aFields = new __Array();
            oTable.AddFields2List(aFields);
            oDlg = new rpExpBuilderDlg(this);
            // cExp is handed in as the builder's starting expression, and it is replaced only when
            // InitParams returns true.
            if (oDlg.InitParams(cTitle, oSection, cExp, true, false, 0, true, new __Array(new __Usual[] { new __Usual(oTable) }), aFields, Rdd.GenFunctions(), null, null, true))
            {
                return oDlg.Expression;
            }
            return cExp;
        }

        /// <summary>
        /// Fills the dialog from the child's relation and shows it; true when it ends with OK.
        /// Without lIndexes the index and tag are not offered.
        /// </summary>
        public virtual bool InitParams(rpBaseSection oSection, rpRDDTable oParent, rpRDDTable oChild, bool lIndexes)
        {
            cHelpTopic = "Relationship";
            this.oSection = oSection;
            this.oParentTable = oParent;
            this.oChildTable = oChild;
            this.Caption = Rdd.rpLangString(4757u);
            oDCParentExpText.Caption = Rdd.rpLangString(4762u);
            oDCChildExpText.Caption = Rdd.rpLangString(4758u);
            oDCIndexGroupBox.Caption = Rdd.rpLangString(4759u);
            oDCTagGroupBox.Caption = Rdd.rpLangString(4764u);
            oDCTypeText.Caption = Rdd.rpLangString(4765u);
            oCCOkBtn.Caption = Rdd.rpLangString(4005u);
            oCCCancelBtn.Caption = Rdd.rpLangString(4002u);
            // The relation is stored on the child: even the parent's key expression comes from
            // oChild.cParentExp.
            oDCParentExpEdit.TextValue = oChild.cParentExp;
            oDCChildExpEdit.TextValue = oChild.cRelationExp;
            oDCIndexNameEdit.TextValue = oChild.cNtx;
            oDCTagNameEdit.TextValue = oChild.cNtxTag;
            // RelationType and the selection below both rely on the order of these two items:
            // index 0 is one to many, index 1 is one to one.
            oDCTypeList.AddItem(Rdd.rpLangString(4760u), Rdd.RDDRT_ONE2MANY);
            oDCTypeList.AddItem(Rdd.rpLangString(4761u), Rdd.RDDRT_ONE2ONE);
            // Any join type other than one to one, for example an empty string, selects the
            // one-to-many item.
            oDCTypeList.CurrentItemNo = oChild.cJoinType == Rdd.RDDRT_ONE2ONE ? 1 : 0;
            // The index and tag edits are filled above before they are hidden, so Index and Tag
            // still return the child's stored values when lIndexes is false.
            if (!lIndexes)
            {
                oDCIndexGroupBox.Hide();
                oDCIndexNameEdit.Hide();
                oDCTagGroupBox.Hide();
                oDCTagNameEdit.Hide();
                oCCTagNameBtn.Hide();
            }
            this.Show(1);
            // Returns true only when the dialog's Result is 1; the caller then reads the
            // properties.
            return this.Result == 1;
        }

        /// <summary>The parent's key expression, built from the parent's fields.</summary>
        public virtual void ParentExpBtn()
        {
            oDCParentExpEdit.TextValue = this.BuildExpression(Rdd.rpLangString(4762u), oParentTable, oDCParentExpEdit.TextValue);
        }

        /// <summary>Picks a tag of the child's index file.</summary>
        public virtual void TagNameBtn()
        {
            rpRDDTagDlg oDlg;
            // With a blank index file name there are no tags to list, so the tag dialog is not
            // opened.
            if (RT.Empty(oDCIndexNameEdit.TextValue))
            {
                return;
            }
            oDlg = new rpRDDTagDlg(this);
            // The index name is passed as typed, without trimming, and lRecordOrder is true, so
            // the list starts with the record-order entry.
            if (oDlg.InitParams(oChildTable.nArea, oDCIndexNameEdit.TextValue, oDCTagNameEdit.TextValue, true))
            {
                // Proper recapitalises the tag, so CUSTNO is shown as Custno; choosing the record
                // order yields an empty tag and clears the edit.
                oDCTagNameEdit.TextValue = Core.Proper(oDlg.Tag);
            }
        }
    }
}
