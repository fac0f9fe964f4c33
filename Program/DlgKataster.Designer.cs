using XSharp;
using VO;
using static XSharp.Core.Functions;
using static XSharp.RT.Functions;

public partial class DlgKataster : DialogWindow
{
	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public virtual __Usual Napln_CTRLT_BP(params __Usual[] x)
	{
		__Usual retval = null;
		string cTexVCBP;
		SQLSelect oSel;
		string cLV;
		ListViewItem aRow;
		int i;
		string cCisByt;
		string cCisVch;
		aRow = new ListViewItem();
		cCisByt = AllTrim(this.FlatNumberEdit.Value);
		cCisVch = "";
		cLV = AllTrim(this.LvEdit.Value);
		Kataster06.Functions.CisBytTable = new __Array(new __Usual[] {});
		Kataster06.Functions.aSupisByt = new __Array(new __Usual[] {});
		Kataster06.Functions.aVymeraByt = new __Array(new __Usual[] {});
		this.oDCkatviewBP.DeleteAll();
		if (Len(Kataster06.Functions.ClvTable) == (uint)0 && Len(cLV) == (uint)0 && Empty(cCisByt))
		{
			retval = false;
		}
		else
		{
			if (Len(Kataster06.Functions.ClvTable) != (uint)0)
			{
				for (i = 1; i <= Len(Kataster06.Functions.ClvTable); i += 1)
				{
					cTexVCBP = "select vym,cib,bnp,civ,pec,kataster from "+Global.Functions.G_IKNtext+"BP";
					cTexVCBP = cTexVCBP+" where clv="+Kataster06.Functions.ClvTable[i - 1];
					cTexVCBP = cTexVCBP+" and pcs="+Kataster06.Functions.PcsTable[i - 1];
					cTexVCBP = cTexVCBP+" and kataster="+Kataster06.Functions.aKataster[i - 1];
					if (Len(cLV) != (uint)0)
					{
						cTexVCBP = cTexVCBP+" and clv="+NTrim(Val(cLV));
					}
					if (!Empty(cCisByt))
					{
						cTexVCBP = cTexVCBP+" and cib="+NTrim(Val(cCisByt));
					}
					if (!Empty(cCisVch))
					{
						cTexVCBP = cTexVCBP+" and civ='"+cCisVch+"'";
					}
					cTexVCBP = cTexVCBP+" order by pcs";
					oSel = new SQLSelect(cTexVCBP,Global.Functions.oSpojenie1);
					oSel.Execute();
					if (Utilities.Functions.ShowSelError_xide(false, false, oSel) == false)
					{
						return false;
					}
					if (oSel.EoF == true && oSel.BoF == true)
					{
					}
					else
					{
						while (oSel.EoF == false)
						{
							aRow.SetValue(new __Usual[] {AllTrim(Str(oSel.FIELDGET(ControlSymbols._kataster))),ControlSymbols._kataster});
							aRow.SetValue(new __Usual[] {Kataster06.Functions.ClvTable[i - 1],ControlSymbols.LvSymbol});
							aRow.SetValue(new __Usual[] {Kataster06.Functions.RciTable[i - 1],ControlSymbols.RciSymbol});
							aRow.SetValue(new __Usual[] {Kataster06.Functions.aICO[i - 1],ControlSymbols._ico});
							aRow.SetValue(new __Usual[] {Kataster06.Functions.VlaTable[i - 1],ControlSymbols.VlastnikSymbol});
							AAdd(Kataster06.Functions.aVymeraByt, oSel.FIELDGET(ControlSymbols.VymSymbol));
							aRow.SetValue(new __Usual[] {AllTrim(Str(oSel.FIELDGET(ControlSymbols.VymSymbol))),ControlSymbols._vymera});
							aRow.SetValue(new __Usual[] {AllTrim(Str(oSel.FIELDGET(ControlSymbols.CibSymbol))),ControlSymbols.CibSymbol});
							AAdd(Kataster06.Functions.CisBytTable, oSel.FIELDGET(ControlSymbols.CibSymbol));
							aRow.SetValue(new __Usual[] {AllTrim(Str(oSel.FIELDGET(ControlSymbols.BnpSymbol))),ControlSymbols.BnpSymbol});
							aRow.SetValue(new __Usual[] {AllTrim(oSel.FIELDGET(ControlSymbols.CivSymbol)),ControlSymbols.CivSymbol});
							aRow.SetValue(new __Usual[] {AllTrim(Str(oSel.FIELDGET(ControlSymbols.PecSymbol))),ControlSymbols.PecSymbol});
							AAdd(Kataster06.Functions.aSupisByt, oSel.FIELDGET(ControlSymbols.PecSymbol));
							this.oDCkatviewBP.AddItem(aRow);
							oSel.Skip();
						}
					}
					oSel.Close();
				}
			}
			else
			{
				cTexVCBP = "select V.vla,B.vym,B.cib,B.bnp,B.civ,B.pec,V.ico,V.rci,V.clv,V.kataster ";
				cTexVCBP = cTexVCBP+" from "+Global.Functions.G_IKNtext+"bp B,"+Global.Functions.G_IKNtext+"vl V";
				cTexVCBP = cTexVCBP+" where B.clv=V.clv and B.pcs=V.pcs ";
				cTexVCBP = cTexVCBP+" and B.kataster=V.kataster ";
				if (Len(cLV) != (uint)0)
				{
					cTexVCBP = cTexVCBP+" and B.clv="+NTrim(Val(cLV));
				}
				if (!Empty(cCisByt))
				{
					cTexVCBP = cTexVCBP+" and B.cib="+NTrim(Val(cCisByt));
				}
				if (!Empty(cCisVch))
				{
					cTexVCBP = cTexVCBP+" and B.civ='"+cCisVch+"'";
				}
				cTexVCBP = cTexVCBP+" order by B.pcs";
				oSel = new SQLSelect(cTexVCBP,Global.Functions.oSpojenie1);
				oSel.Execute();
				if (Utilities.Functions.ShowSelError_xide(false, false, oSel) == false)
				{
					return false;
				}
				while (oSel.EoF==false)
				{
					aRow.SetValue(new __Usual[] {AllTrim(Str(oSel.FIELDGET(ControlSymbols._kataster))),ControlSymbols._kataster});
					aRow.SetValue(new __Usual[] {AllTrim(Str(oSel.FIELDGET(ControlSymbols.ClvSymbol))),ControlSymbols.LvSymbol});
					aRow.SetValue(new __Usual[] {AllTrim(Str(oSel.FIELDGET(ControlSymbols._ico))),ControlSymbols._ico});
					aRow.SetValue(new __Usual[] {AllTrim(Str(oSel.FIELDGET(ControlSymbols.RciSymbol))),ControlSymbols.RciSymbol});
					aRow.SetValue(new __Usual[] {AllTrim(oSel.FIELDGET(ControlSymbols.VlaSymbol)),ControlSymbols.VlastnikSymbol});
					AAdd(Kataster06.Functions.aVymeraByt, oSel.FIELDGET(ControlSymbols.VymSymbol));
					aRow.SetValue(new __Usual[] {AllTrim(Str(oSel.FIELDGET(ControlSymbols.VymSymbol))),ControlSymbols._vymera});
					aRow.SetValue(new __Usual[] {AllTrim(Str(oSel.FIELDGET(ControlSymbols.CibSymbol))),ControlSymbols.CibSymbol});
					AAdd(Kataster06.Functions.CisBytTable, oSel.FIELDGET(ControlSymbols.CibSymbol));
					aRow.SetValue(new __Usual[] {AllTrim(Str(oSel.FIELDGET(ControlSymbols.BnpSymbol))),ControlSymbols.BnpSymbol});
					aRow.SetValue(new __Usual[] {AllTrim(oSel.FIELDGET(ControlSymbols.CivSymbol)),ControlSymbols.CivSymbol});
					aRow.SetValue(new __Usual[] {AllTrim(Str(oSel.FIELDGET(ControlSymbols.PecSymbol))),ControlSymbols.PecSymbol});
					AAdd(Kataster06.Functions.aSupisByt, oSel.FIELDGET(ControlSymbols.PecSymbol));
					this.oDCkatviewBP.AddItem(aRow);
					oSel.Skip();
				}
				oSel.Close();
			}
			retval = true;
		}
		return retval;
	}
}
