using System;
using XSharp;
using Classmate;
using static XSharp.RT.Functions;
using ReportPro3_Designer;

namespace ReportPro3
{
	public partial class rpPrinter : Classmate.cPrinter
	{
		public  string   	ReportTitle; 
		public  __Symbol				ExportFilterClass; 
		public  rpExportBase		ExportFilter;           // export filter object 
		public  __Symbol				ExportWindowClass; 
		public  string				ExportCaption; 
		public  string				ExportMessage; 
		public  string				ExportFileName;

		/// <summary>
		/// Runs one export job: validate the mode, prompt for a target file if needed, open a
		/// printer context, export, then terminate. Returns false with nError set when any step
		/// refuses.
		/// </summary>
		public virtual bool _ExportStart() {
			bool go;
			// Only modes 0 and -1 may export; -1 is the mode set when switching from preview into
			// export.
			if (nMode != 0 && nMode != -1)
				go = false;
			else
				go = true;

			if (! go) {
				nError = 536870920u;
				return false;
			}

			// make sure only one print event is initiated at any given time 

			if (nBusy > 0) {
				nError = 536870915u;
				return false;
			}

			// if no export filename present, prompt 

			if (! (Empty(ExportFileName))  && ! (PromptForFile))
				go = ! (FileNameValidator.ValidFileName(ExportFileName));
			else
				go = true;

			if (go) {

				// The filter's extension list feeds the dialog, and its first entry becomes the
				// default extension; an empty list leaves no default.
				var aFilter = ExportFilter.FileExtensionFilter;

				cSaveFileDialog oSave = new cSaveFileDialog(oPrintWin);
				oSave.File = ExportFileName;
				oSave.Filters = aFilter;
				if (ALen(aFilter) != 0)
					oSave.DefaultExtension = (string) aFilter[0, 0];

				if (oSave.Show(1)) {
					// A confirmed dialog with an empty file name counts as a cancel.
					if (Empty(oSave.File))
						go = false;
					else
						go = true;
				} else
					go = false;

				if (go) {
					ExportFileName = oSave.File;
				} else {
					// Cancelling still terminates the job, so the export filter is destroyed and
					// the caller sees false.
					_Terminate(true);
					return false;
				}
			}

			// initialize a printer context 

			if (! _PrintInit(1000, nMode == 0)) 
				return false;

			// export the document for the current job 

			_ExportDoc();

			// final cleanup 

			_Terminate(true);

			return true;

		}

		/// <summary>
		/// Fills the export header from the current printer settings. The unit of measure is forced
		/// to 5 while the sizes and margins are read, so they all come out in one unit, and it is
		/// restored afterwards.
		/// </summary>
		public virtual unsafe void _InitPageExportDataStructure(RPPageExportData* sPED) {

		
			sPED->nVersion = 1u;
			sPED->hPrinterDC = hPrinterDC;

			sPED->nPaperSize = PaperSize;
			sPED->nPaperBin = DefaultPaperSource;

			sPED->lLandscape = LandScape;
			var nResRestore = nUnitofMeasure;
			nUnitofMeasure = 5;
			// Fractional parts are truncated, not rounded, by the int casts.
			sPED->nPaperLength = (int)(double)PaperLength;
			sPED->nPaperWidth = (int)(double)PaperWidth;

			sPED->nLeftMargin = (int)(double)LeftMargin;
			sPED->nTopMargin = (int)(double)TopMargin;
			sPED->nRightMargin = (int)(double)RightMargin;
			sPED->nBottomMargin = (int)(double)BottomMargin;

			// restore unit of measure 

			nUnitofMeasure = nResRestore;
			return;
		}

		/// <summary>
		/// Leaves preview for another mode: 0 exits, 1000 exports, 2 restarts the preview, 1 prints
		/// with an optional print dialog. Any other value sets nError and returns false.
		/// </summary>
		public override unsafe bool _PreviewEnd(int nNewMode) {
			rpReport oReport;

			if (nNewMode == 0) {
				// EXIT MODE 
				return Terminate();
			} else {
			// cannot start another report inside of this report 

				if (nBusy > 0) {
					nError = 536870915u;
					return false;
				}

				// check for valid parameter 

				if (nNewMode == 1000) {
					// EXPORT MODE 
					if (! _Terminate(false))		// terminate preview first 
						return false;

					// Set before the filter and window are created, so that _ExportStart, once
					// reached, accepts the mode.
					nMode = -1;

					if (ExportFilterClass == default(__Symbol)) {
						// show export setup dialog 
						if (! ShowExportDlg()) {
							// Cancelling the export type dialog ends the whole job, not just the
							// export.
							return _Terminate(true);
						}
					} else {
						ExportFilter = (rpExportBase) CreateInstance( ExportFilterClass, this);
					}

					// show progress print window 


					if (ExportWindowClass == default(__Symbol)) {
						oPrintWin = new rpExportDlg(WindowOwner, this);
					} else {
						oPrintWin = (cWindow) CreateInstance(ExportWindowClass, WindowOwner, this);
					}

					oPrintWin.Show(1);

					return true;
				} else if (nNewMode == 2) {
					// restart the preview 
					nBusy = nBusy + 1;
					if (PrintServer.PrintEnd() != -1)
						nError = 536870923u;
					nBusy = nBusy - 1;

					// The metafile cache and printer DC belong to the old pass; dropping them
					// makes _PreviewStart build fresh ones.
					_DeleteMFCache();
					if (hPrinterDC != null) {
						VOWin32APILibrary.Functions.DeleteDC(hPrinterDC);
						hPrinterDC = null;
					}
					hDC = null;

					nMode = 0;
					return _PreviewStart();
				} else {
			    // PRINT SETUP MODE 
					// printers can be re-initialized 

					if (nNewMode == 1) {

						if (! _Terminate(false))		// terminate preview first 
							return false;

						if (PromptForPrintDlg) {
							// When the server is a report, its own print dialog is used so that
							// report-level options are offered too.
							if (PrintServer is rpReport) {
								oReport = (rpReport) PrintServer;
								if (! oReport.ShowPrintDlg(2)) {
									return _Terminate(true);
								}
							} else if (! ShowPrintDlg()) {
								return _Terminate(true);
							}
						}

						nMode = -1;
						if (PrintWindowClass == default(__Symbol)) {
							oPrintWin = new cPrintMsgDialog(WindowOwner, this);
						} else {
							oPrintWin = (cWindow) CreateInstance(PrintWindowClass, WindowOwner, this);
						}

						oPrintWin.Show(1);
						return true;
					}
				}
			}

			nError = 536870920u;
			return false;
		}

		/// <summary>
		/// The filter is destroyed only when the base termination succeeds; on failure it is kept
		/// for a retry.
		/// </summary>
		public override bool _Terminate(bool lCallPrintEnd) {

			if (base._Terminate(lCallPrintEnd)) {
				// destroy filter object 

				if (ExportFilter != null)
					ExportFilter.Destroy();

				ExportFilter = null;

				return true;
			}

			return false;
		}

		/// <summary>
		/// Writes, in order: a 2-character version "00", then a 5-character DEVMODE length plus its
		/// bytes, then a 5-character DEVNAMES length plus its bytes, then four 10.3 margin fields.
		/// A length of 0 ends the entry early, and ImportCfg reads nothing past it.
		/// </summary>
		public virtual unsafe bool ExportCfg(rpFileIO oFileIO) {
			void* ptrDevModeLocked;            // visible pointer to DEVMODE struct 
			void* ptrDevMemLocked;             // visible pointer to DEVNAMES struct 
			uint dwBlock;
			string pszDevMode = "";
			oFileIO.WriteNoEncrypt("00"  );				// format version 

			// without valid printer information, write an empty entry into the output stream 

			if (IsValid == false || sPD == null) {                 // just default entry 
				// No printer at all is a normal case and returns true; missing handles or lock
				// failures write the same empty entry but return false.
				oFileIO.WriteNoEncrypt( Str(0, 5, 0) );                // length in bytes 
				return true;
			} else if (sPD->hDevMode == null || sPD->hDevNames == null) {    // coded entry 
				oFileIO.WriteNoEncrypt( Str(0, 5, 0) );                // length in bytes 
				return false;
			}

			ptrDevModeLocked = VOWin32APILibrary.Functions.GlobalLock( sPD->hDevMode );
			if ( ptrDevModeLocked == null ) {
				oFileIO.WriteNoEncrypt( Str(0, 5, 0) );                // length in bytes 
				return false;
			}

			ptrDevMemLocked = VOWin32APILibrary.Functions.GlobalLock( sPD->hDevNames );   // should not fail 

			if ( ptrDevMemLocked == null ) {
				// The DEVMODE lock already taken is released before bailing out.
				VOWin32APILibrary.Functions.GlobalUnlock( sPD->hDevMode );
				oFileIO.WriteNoEncrypt( Str(0, 5, 0) );                // length in bytes 
				return false;
			}

			// place the dev-mode structure 

			dwBlock = VOWin32APILibrary.Functions.GlobalSize( sPD->hDevMode );
			// Lengths are formatted 5 wide, so blocks over 99999 bytes do not fit the field.
			oFileIO.WriteNoEncrypt( Str(dwBlock, 5, 0) );          // stream in length 
			pszDevMode = Mem2String((IntPtr) ptrDevModeLocked, dwBlock);
			oFileIO.WriteNoEncrypt(pszDevMode);        // and contents

			// and after this, write the device name struct 

			dwBlock = VOWin32APILibrary.Functions.GlobalSize( sPD->hDevNames );
			oFileIO.WriteNoEncrypt( Str(dwBlock, 5, 0) );          // stream in length 
			pszDevMode = Mem2String((IntPtr) ptrDevMemLocked, dwBlock);
			oFileIO.WriteNoEncrypt(pszDevMode);        // and contents

			// Margins are written in the order 1, 0, 3, 2; ImportCfg reads them back in the same
			// order.
			oFileIO.WriteNoEncrypt( Str(aMargins[1], 10, 3) );
			oFileIO.WriteNoEncrypt( Str(aMargins[0], 10, 3) );
			oFileIO.WriteNoEncrypt( Str(aMargins[3], 10, 3) );
			oFileIO.WriteNoEncrypt( Str(aMargins[2], 10, 3) );

			VOWin32APILibrary.Functions.GlobalUnlock( sPD->hDevMode );
			VOWin32APILibrary.Functions.GlobalUnlock( sPD->hDevNames );

			return true;
		}

		/// <summary>
		/// Reads what ExportCfg writes. A short or truncated packet is skipped rather than copied,
		/// and the device name then falls back to the default printer.
		/// </summary>
		public virtual unsafe bool ImportCfg(rpFileIO oFileIO) {
			int nVersion;                       // format version 
			uint dwPacketLength;                // length of data record 
			string pszPacket = "";                       // the packet data 
			string pszDeviceName = "";
			ReportPro3_Rdd.Functions.SetReportProState(4124u);

			nVersion = (int) Val(oFileIO.ReadNoDecrypt(2));          
			dwPacketLength = _PacketLength(oFileIO.ReadNoDecrypt(5));

			// no printer config information in the stream 

			if (dwPacketLength == 0) {
				return true;
			}

			// here is where the packet lives 

			pszPacket = oFileIO.ReadNoDecrypt((int) dwPacketLength);          
			VO._WINDEVMODE* pDevModeSource = null;
			// Copying happens only when the packet is at least a full DEVMODE and the string holds
			// all the declared bytes.
			if (dwPacketLength >= (uint) sizeof(VO._WINDEVMODE) && pszPacket != null && pszPacket.Length >= dwPacketLength)
				pDevModeSource = (VO._WINDEVMODE*) (void*)MemAlloc(dwPacketLength);    

			if ( pDevModeSource != null) {
				MemCopyString((IntPtr) pDevModeSource, pszPacket, dwPacketLength );
			}

			// read the device names packet 

			dwPacketLength = _PacketLength( oFileIO.ReadNoDecrypt(5) );
			pszPacket      = oFileIO.ReadNoDecrypt((int) dwPacketLength);          
			VO._winDEVNAMES* pDevNamesSource = null;
			if (dwPacketLength >= (uint) sizeof(VO._winDEVNAMES) && pszPacket != null && pszPacket.Length >= dwPacketLength)
				pDevNamesSource = (VO._winDEVNAMES*) (void*)MemAlloc(dwPacketLength + 1u);  

			if ( pDevNamesSource != null) {
				MemCopyString((IntPtr) pDevNamesSource, pszPacket, dwPacketLength );
				((byte*) pDevNamesSource)[dwPacketLength] = 0;
				// An offset beyond the packet would point outside the buffer, so it yields an
				// empty name.
				if (pDevNamesSource->wDeviceOffset < dwPacketLength)
					pszDeviceName = Psz2String(new __Psz((IntPtr)((byte*) pDevNamesSource + pDevNamesSource->wDeviceOffset)));
				else
					pszDeviceName = "";
				MemFree((IntPtr) pDevNamesSource);
			} else {
				pszDeviceName = "";
			}

			// Commas are turned into points so that margins written under a decimal-comma locale
			// still parse; e.g. "12,500" becomes 12.
			aMargins[1] = (int) Val( StrTran( oFileIO.ReadNoDecrypt(10), ",", "." ) );
			aMargins[0] = (int) Val( StrTran( oFileIO.ReadNoDecrypt(10), ",", "." ) );
			aMargins[3] = (int) Val( StrTran( oFileIO.ReadNoDecrypt(10), ",", "." ) );
			aMargins[2] = (int) Val( StrTran( oFileIO.ReadNoDecrypt(10), ",", "." ) );

			// fall back to the default printer if the device cannot be selected 

			if (Empty(pszDeviceName) || ! ( SetPrinterByName( pszDeviceName, "" ) ) )  {
				SetPrinter2Default();
				}

			// taking over the values found in our dev-mode holder 

			if ( pDevModeSource != null) {
				// Only selected DEVMODE members are copied onto the newly selected printer's
				// DEVMODE; the saved block belongs to a driver that may differ.
				VO._WINDEVMODE* pDevModeTarget = (VO._WINDEVMODE*) Classmate_Gui.Functions.LockDevMode(sPD);

				if (pDevModeTarget != null) {
					_CopyCriticalDmMembers(pDevModeSource, pDevModeTarget);
					Classmate_Gui.Functions.UnLockDevMode(sPD);     // accounted for 
				}

				MemFree((IntPtr) pDevModeSource);         // deallocate packet 
			}

			return true;
		}

		/// <summary>
		/// Negative or unparsable lengths become 0, meaning no packet.
		/// </summary>
		private static uint _PacketLength(string cLength) {
			int nLength = (int) Val(cLength);
			return nLength > 0 ? (uint) nLength : 0u;
		}

		/// <summary>
		/// Starts an export from idle mode 0 without a preview; the progress window then drives the
		/// job.
		/// </summary>
		public virtual bool PrintExport() {

			if (lIsValid == false) {
				nError = 536870919u;
				return false;
			}

			if (nMode != 0) {
				nError = 536870920u;
				return false;
			}

			if (ExportFilterClass == default(__Symbol)) {
				// show export setup dialog 
				if (! ShowExportDlg()) {
					return false;
				}
			} else {
				ExportFilter = (rpExportBase) CreateInstance( ExportFilterClass, this);
			}

			// show progress print window 


			if (ExportWindowClass == default(__Symbol)) {
				oPrintWin = new rpExportDlg( WindowOwner, this );
			} else {
				oPrintWin = (cWindow) CreateInstance( ExportWindowClass,  WindowOwner, this );
			}

			oPrintWin.Show( 1 );

			return true;
		}

		public virtual bool ShowExportDlg() {
			// show the export setup dialog 
			rpExportTypeDlg oExportTypeDlg = new rpExportTypeDlg(WindowOwner, __Usual._NIL);

			if (oExportTypeDlg.InitParams()) {
				ExportFilter = oExportTypeDlg.ExportObject;
				return true;
			} else {
				return false;
			}
		}
	}
}
