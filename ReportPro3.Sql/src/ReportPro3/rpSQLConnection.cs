/*
 * Wraps one ODBC connection: it owns or borrows an environment handle and a connection handle,
 * opens them through a DSN login or a driver connection string, and passes option, info and
 * transaction calls through to the ODBC API. The constructor picks the mode: given a name and two
 * handles it adopts an already-open connection, and every method that allocates, connects or frees
 * then leaves those handles alone. Otherwise Connect or DriverConnect allocates both handles
 * through _AllocEnv, connects, and records the data source, user ID, password and connect string.
 * Close disconnects, frees what this object allocated and resets the state so the object can
 * connect again.
 */
namespace ReportPro3 {
	using System;
	using XSharp;
	using Classmate;
	using Core = XSharp.Core.Functions;
	using RT = XSharp.RT.Functions;
	using Api = VOWin32APILibrary.Functions;
	using SqlFunctions = ReportPro3_Sql.Functions;
	using ClassmateFunctions = Classmate_Function.Functions;

	/// <summary>Class for ReportPro SQL connection object.</summary>
	public unsafe class rpSQLConnection {

		private const ushort SQL_IDENTIFIER_QUOTE_CHAR = 29;
		private const ushort SQL_QUALIFIER_NAME_SEPARATOR = 41;
		private const ushort SQL_AUTOCOMMIT = 102;
		private const int SQL_AUTOCOMMIT_OFF = 0;
		private const int SQL_AUTOCOMMIT_ON = 1;
		private const ushort SQL_COMMIT = 0;
		private const ushort SQL_ROLLBACK = 1;
		private const short SQL_NO_DATA = 100;
		private const ushort SQL_QE_HLIB_LICENSE = 1041;
		private const ushort SQL_QE_HLIB_KEY = 1042;

		/// <summary>
		/// Null means not yet allocated; set either by _AllocEnv or from the handles passed to the
		/// constructor, and reset to null by Close.
		/// </summary>
		protected void* hEnv;
		protected void* connectionHandle;
		protected string cDataSource = "";
		protected string cUserID = "";
		protected string cPassword = "";
		/// <summary>
		/// Filled only after a successful Connect or DriverConnect; stays empty for a connection
		/// adopted in the constructor.
		/// </summary>
		protected string cConnectString = "";
		protected bool lConnected;
		/// <summary>
		/// True when the handles came from the caller; _AllocEnv, _CheckQE, Connect, DriverConnect
		/// and Close then leave the handles untouched, so the caller keeps ownership.
		/// </summary>
		protected bool lUserConnection;

		public virtual bool Connected {
			get { return lConnected; }
		}


		public virtual string ConnectString {
			get { return cConnectString; }
		}


		public virtual string DataSource {
			get { return cDataSource; }
		}


		/// <summary>
		/// Builds the error from the environment and connection handles, passing null for the
		/// statement, so it reports the last connection-level diagnostic.
		/// </summary>
		public virtual XSharp.Error Error {
			get { return SqlFunctions.GetSQLError(hEnv, connectionHandle, null); }
		}


		public virtual void* HConnection {
			get { return connectionHandle; }
		}


		public virtual void* HEnvironment {
			get { return hEnv; }
		}


		public virtual string IdentifierQuoteChar {
			get {
				void* pData;
				short nLength;
				string cRetVal;
				// A 10-byte scratch buffer receives the driver's answer as a zero-terminated
				// string; the property returns "" when the driver call fails, and the buffer is
				// freed on both paths.
				if ((pData = (void*)RT.MemAlloc(10u)) == null) {
					ClassmateFunctions.ThrowOutOfMemoryError("GUI");
				}
				if (SqlFunctions.SQLSuccess(GetInfo(SQL_IDENTIFIER_QUOTE_CHAR, pData, 10, &nLength))) {
					cRetVal = RT.Psz2String(new __Psz((IntPtr)pData));
				} else {
					cRetVal = "";
				}
				RT.MemFree((IntPtr)pData);
				return cRetVal;
			}
		}


		public virtual string Password {
			get { return cPassword; }
		}


		public virtual string QualifierSeparator {
			get {
				void* pData;
				short nLength;
				string cRetVal;
				if ((pData = (void*)RT.MemAlloc(10u)) == null) {
					ClassmateFunctions.ThrowOutOfMemoryError("GUI");
				}
				// Same pattern as IdentifierQuoteChar, asking the driver for the character that
				// separates a qualifier from a table name.
				if (SqlFunctions.SQLSuccess(GetInfo(SQL_QUALIFIER_NAME_SEPARATOR, pData, 10, &nLength))) {
					cRetVal = RT.Psz2String(new __Psz((IntPtr)pData));
				} else {
					cRetVal = "";
				}
				RT.MemFree((IntPtr)pData);
				return cRetVal;
			}
		}


		public virtual string UserID {
			get { return cUserID; }
		}


		/// <summary>New method for rpSQLConnection class.</summary>
		[XSharp.Internal.ClipperCallingConvention(new string[] { "cName", "hHandle1", "hHandle2" })]
		public rpSQLConnection(params __Usual[] args) {
			int nPCount;
			__Usual uParam1, uParam2, uParam3;
			nPCount = args != null ? args.Length : 0;
			uParam1 = nPCount >= 1 ? args[0] : __Usual._NIL;
			uParam2 = nPCount >= 2 ? args[1] : __Usual._NIL;
			uParam3 = nPCount >= 3 ? args[2] : __Usual._NIL;

			// Only the exact combination of a string followed by two pointers adopts an external
			// connection, which counts as connected at once; any other argument list, including
			// none, gives an empty, unconnected object.
			if (RT.IsString(uParam1) && RT.IsPtr(uParam2) && RT.IsPtr(uParam3)) {
				cDataSource = (string)uParam1;
				hEnv = (void*)uParam2;
				connectionHandle = (void*)uParam3;
				lConnected = true;
				lUserConnection = true;
			} else {
				cDataSource = "";
				hEnv = null;
				connectionHandle = null;
				lConnected = false;
				lUserConnection = false;
			}
		}


		/// <summary>New method for rpSQLConnection class.</summary>
		public virtual bool _AllocEnv() {
			// An adopted connection already has both handles, so nothing is allocated.
			if (lUserConnection) {
				return true;
			}

			void* hTemp;

			// Each handle is allocated only while still null, so repeated calls reuse existing
			// handles; the result goes through a temporary so a failed call leaves the field null.
			if (hEnv == null) {
				hTemp = null;
				if (!SqlFunctions.SQLSuccess(Api.SQLAllocEnv((void*)&hTemp))) {
					return false;
				}
				hEnv = hTemp;
			}
			if (connectionHandle == null) {
				hTemp = null;
				// The connection handle is allocated from hEnv, so the environment must exist
				// first; this order is why both steps share one method.
				if (!SqlFunctions.SQLSuccess(Api.SQLAllocConnect(hEnv, (void*)&hTemp))) {
					return false;
				}
				connectionHandle = hTemp;
			}
			return true;
		}


		/// <summary>New method for rpSQLConnection class.</summary>
		public virtual void _CheckQE() {
			// Adopted connections are skipped so their options are not changed.
			if (lUserConnection) {
				return;
			}

			ushort nOption;
			void* pOption;

			// Check for Quick Event object SQL
			nOption = SQL_QE_HLIB_LICENSE;
			// Each option string is copied to native memory, passed to SetConnectOption, and freed
			// right after the call; the return value of SetConnectOption is not checked.
			if ((pOption = (void*)RT.StringAlloc("QECA.LIC")) == null) {
				ClassmateFunctions.ThrowOutOfMemoryError("GUI");
			}
			SetConnectOption(nOption, pOption);
			RT.MemFree((IntPtr)pOption);
			nOption = SQL_QE_HLIB_KEY;
			if ((pOption = (void*)RT.StringAlloc("YOUR_QE_LICENSE_KEY")) == null) {
				ClassmateFunctions.ThrowOutOfMemoryError("GUI");
			}
			SetConnectOption(nOption, pOption);
			RT.MemFree((IntPtr)pOption);
		}


		/// <summary>New method for rpSQLConnection class.</summary>
		public virtual bool BeginTransaction() {
			// Turning autocommit off makes later statements accumulate until Commit or Rollback;
			// EndTransaction switches it back on.
			return SqlFunctions.SQLSuccess(SetConnectOption(SQL_AUTOCOMMIT, (void*)SQL_AUTOCOMMIT_OFF));
		}


		/// <summary>New method for rpSQLConnection class.</summary>
		public virtual bool Close() {
			if (!lUserConnection) {
				if (lConnected) {
					// If the disconnect fails, the method returns false with handles and flags
					// unchanged, so Close can be retried.
					if (!SqlFunctions.SQLSuccess(Api.SQLDisconnect(connectionHandle))) {
						return false;
					}
				}
				if (!(connectionHandle == null)) {
					Api.SQLFreeConnect(connectionHandle);
				}
				if (!(hEnv == null)) {
					Api.SQLFreeEnv(hEnv);
				}
			}
			// Reached for adopted connections as well: the handles are forgotten without being
			// freed, leaving them to their owner.
			connectionHandle = null;
			hEnv = null;
			lConnected = false;
			lUserConnection = false;
			return true;
		}


		/// <summary>New method for rpSQLConnection class.</summary>
		public virtual bool Commit() {
			// The null environment handle together with the connection handle makes ODBC commit
			// only this connection.
			return SqlFunctions.SQLSuccess(Api.SQLTransact(null, connectionHandle, SQL_COMMIT));
		}


		/// <summary>New method for rpSQLConnection class.</summary>
		public virtual bool Connect(string cDataSource, string cUserID, string cPassword) {
			// An existing or adopted connection counts as success without connecting again, even
			// if the arguments name another data source.
			if (lConnected || lUserConnection) {
				return true;
			}

			void* pDSN, pUID, pPwd;
			bool lSuccess;

			if (!this._AllocEnv()) {
				return false;
			}

			// The three strings are copied to native memory for the call and freed straight after
			// it, whether or not it succeeded.
			pDSN = (void*)RT.StringAlloc(cDataSource);
			pUID = (void*)RT.StringAlloc(cUserID);
			pPwd = (void*)RT.StringAlloc(cPassword);
			lSuccess = SqlFunctions.SQLSuccess(Api.SQLConnect(connectionHandle, new __Psz((IntPtr)pDSN), (short)Core.SLen(cDataSource),
				new __Psz((IntPtr)pUID), (short)Core.SLen(cUserID), new __Psz((IntPtr)pPwd), (short)Core.SLen(cPassword)));
			RT.MemFree((IntPtr)pDSN);
			RT.MemFree((IntPtr)pUID);
			RT.MemFree((IntPtr)pPwd);
			if (!lSuccess) {
				return false;
			}

			// State is recorded only on success, so a failed attempt leaves the previous values.
			this.cDataSource = cDataSource;
			this.cUserID = cUserID;
			this.cPassword = cPassword;
			lConnected = true;
			// Empty parts are omitted; for example Connect("Sales", "", "") gives "DSN=Sales",
			// while a user ID "admin" gives "DSN=Sales;UID=admin".
			cConnectString = "DSN=" + this.cDataSource;
			if (Core.SLen(cUserID) > 0u) {
				cConnectString += ";UID=" + this.cUserID;
			}
			if (Core.SLen(cPassword) > 0u) {
				cConnectString += ";PWD=" + this.cPassword;
			}

			this._CheckQE();
			return true;
		}


		/// <summary>New method for rpSQLConnection class.</summary>
		public virtual int DriverConnect(cWindow oWindow, string cConnStr, int nFlags) {
			// Returns 0 for success, 1 when the driver reports SQL_NO_DATA and 2 for any other
			// failure, including handle allocation; an existing or adopted connection returns 0 at
			// once.
			if (lConnected || lUserConnection) {
				return 0;
			}
			if (!this._AllocEnv()) {
				return 2;
			}

			void* hWindow;
			if (oWindow == null) {
				// Without a window object the active window is used as parent for any dialog the
				// driver shows.
				hWindow = Api.GetActiveWindow();
			} else {
				hWindow = ((cBaseWindow)oWindow).Handle(0u);
			}

			void* cBuffer;
			// One byte more than the 512 passed to the driver, leaving room for the terminating
			// zero of the completed connect string.
			if ((cBuffer = (void*)RT.MemAlloc(512u + 1u)) == null) {
				ClassmateFunctions.ThrowOutOfMemoryError("GUI");
			}
			void* cInCStr = (void*)RT.StringAlloc(cConnStr);
			int uPos, uPos2;
			short nRetVal, nOutCStrLen;
			if (SqlFunctions.SQLSuccess(nRetVal = Api.SQLDriverConnect(connectionHandle, hWindow, new __Psz((IntPtr)cInCStr),
				(short)Core.SLen(cConnStr), new __Psz((IntPtr)cBuffer), (short)512, &nOutCStrLen, (ushort)nFlags))) {
				lConnected = true;
				cConnectString = RT.Psz2String(new __Psz((IntPtr)cBuffer));
				// DSN, UID and PWD are taken from the completed string; At2 gives a 1-based
				// position or 0, and a value ends at the next ";" or at the end of the string. For
				// "DSN=Sales;UID=admin" (length 19): DSN= is at 1, ";" at 10, so SubStr(5,
				// 10-1-4=5) gives "Sales"; UID= is at 11 with no later ";", so SubStr(15,
				// 19-11-3=5) gives "admin".
				uPos = (int)Core.At2("DSN=", cConnectString);
				uPos2 = (int)Core.At3(";", cConnectString, (uint)uPos);
				if (uPos != 0) {
					if (uPos2 != 0) {
						cDataSource = RT.SubStr(cConnectString, uPos + 4, uPos2 - uPos - 4);
					} else {
						cDataSource = RT.SubStr(cConnectString, uPos + 4, nOutCStrLen - uPos - 3);
					}
				}
				uPos = (int)Core.At2("UID=", cConnectString);
				uPos2 = (int)Core.At3(";", cConnectString, (uint)uPos);
				if (uPos != 0) {
					if (uPos2 != 0) {
						cUserID = RT.SubStr(cConnectString, uPos + 4, uPos2 - uPos - 4);
					} else {
						cUserID = RT.SubStr(cConnectString, uPos + 4, nOutCStrLen - uPos - 3);
					}
				}
				uPos = (int)Core.At2("PWD=", cConnectString);
				uPos2 = (int)Core.At3(";", cConnectString, (uint)uPos);
				if (uPos != 0) {
					if (uPos2 != 0) {
						cPassword = RT.SubStr(cConnectString, uPos + 4, uPos2 - uPos - 4);
					} else {
						cPassword = RT.SubStr(cConnectString, uPos + 4, nOutCStrLen - uPos - 3);
					}
				}
				this._CheckQE();
			}

			RT.MemFree((IntPtr)cBuffer);
			RT.MemFree((IntPtr)cInCStr);

			// nRetVal is tested after the buffers are freed so both are released on every path.
			if (SqlFunctions.SQLSuccess(nRetVal)) {
				return 0;
			} else if (nRetVal == SQL_NO_DATA) {
				return 1;
			} else {
				return 2;
			}
		}


		/// <summary>New method for rpSQLConnection class.</summary>
		public virtual bool EndTransaction() {
			// Switching autocommit back on is what ends the transaction mode begun by
			// BeginTransaction.
			return SqlFunctions.SQLSuccess(SetConnectOption(SQL_AUTOCOMMIT, (void*)SQL_AUTOCOMMIT_ON));
		}


		/// <summary>New method for rpSQLConnection class.</summary>
		public virtual short GetConnectOption(ushort nOption, void* pData) {
			return Api.SQLGetConnectOption(connectionHandle, nOption, pData);
		}


		/// <summary>New method for rpSQLConnection class.</summary>
		public virtual short GetInfo(ushort nInfo, void* pData, short nBufferSize, short* pBytesUsed) {
			return Api.SQLGetInfo(connectionHandle, nInfo, pData, nBufferSize, pBytesUsed);
		}


		/// <summary>New method for rpSQLConnection class.</summary>
		public virtual bool IsFunction(ushort nFunction) {
			ushort nIsFunction;
			// Returns false both when the driver reports the function missing and when the query
			// itself fails.
			if (SqlFunctions.SQLSuccess(Api.SQLGetFunctions(connectionHandle, nFunction, &nIsFunction))) {
				return nIsFunction > 0;
			}
			return false;
		}


		/// <summary>New method for rpSQLConnection class.</summary>
		public virtual bool Rollback() {
			return SqlFunctions.SQLSuccess(Api.SQLTransact(null, connectionHandle, SQL_ROLLBACK));
		}


		/// <summary>New method for rpSQLConnection class.</summary>
		public virtual short SetConnectOption(ushort nOption, void* pValue) {
			// Passed straight to the driver; callers such as BeginTransaction and _CheckQE rely on
			// it acting on connectionHandle, which must already exist.
			return Api.SQLSetConnectOption(connectionHandle, nOption, pValue);
		}

	}
}
