using System;
using XSharp;
using Classmate;

namespace ReportPro3
{
	/// <summary>
	/// Open-file dialog that passes the chosen file and the current driver to bValid and keeps the
	/// returned driver.
	/// </summary>
	public partial class rpOpenTableDlg : cOpenFileDialog
	{
		protected string cDriver;

		public virtual string Driver
		{
			get { return cDriver; }
			set { cDriver = value; }
		}


		/// <exclude />
		public override unsafe int OnNotify(cControlNotifyEvent oEvent)
		{
			VO._winOFNOTIFY* pHeader;
			string cFile;

			pHeader = (VO._winOFNOTIFY*)(void*)oEvent.lParam;
			// Check if it is a CDN_INITDONE notification
			if (pHeader->hdr._code == 0xFFFFFDA7u)
			{
				// The following  line prevents a flash of the #OpenFileDialog in the top lef corner of the screen
				Classmate_Gui.Functions.CenterWindow(VOWin32APILibrary.Functions.GetParent(oEvent.hWnd), null);
				return 0;
			}

			if (pHeader->hdr._code == 0xFFFFFDA2u)	// CDN_FILEOK
			{
				// bValid returns the driver to use. An empty result rejects the file.
				if (!XSharp.RT.Functions.IsNil(bValid))
				{
					cFile = XSharp.RT.Functions.Psz2String(pHeader->lpOFN->lpstrFile);
					// cDriver is overwritten even when the result is empty, so Driver is empty
					// after a rejection.
					cDriver = (string)XSharp.RT.Functions.Eval(bValid, new __Usual[] { cFile, cDriver });
					if (XSharp.RT.Functions.Empty(cDriver))
					{
						// Setting the window result to nonzero and returning 1 makes the common
						// dialog refuse the file and stay open.
						VOWin32APILibrary.Functions.SetWindowLong((void*)(IntPtr)hWnd, 0, 1);
						return 1;
					}
				}
			}

			return this._Default(oEvent);
		}
	}
}
