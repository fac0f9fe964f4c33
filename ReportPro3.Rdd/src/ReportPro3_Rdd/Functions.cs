/*
 * Holds shared constants, global state and helper functions for the report engine's data-source
 * layer, all as static members of one class. rpDataSourceDLLInit clears the globals, reads
 * RpWin.INI, loads the language library through SetRPLangDLL and builds the driver list.
 * rpDataSourceDLLUnInit frees those resources and clears the same globals again. Report objects
 * are stored in aRegisteredObjs and found again by 1-based ID, which lets generated macro text
 * such as RPDSGetField and rpVarValue reach live objects. Expression text is scanned byte by byte
 * with NextTokenPos and the ExpBlk_ search helpers, which append macro replacements for field,
 * variable and function names. Error routing rests on nErrorTrapCount: ExecuteCodeBlock,
 * ExecuteTransformCodeBlock and OpenRDDIndexValid raise it around risky calls, so rpErrorHandler
 * throws instead of passing the error to the saved handler.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using Classmate;
using ReportPro3;
using XSharp;
using XSharp.Internal;
using static Classmate_Function.Functions;
using static Classmate_Gui.Functions;
using static Classmate_Ole.Functions;
using static XSharp.Core.Functions;
using static XSharp.RT.Functions;
namespace ReportPro3_Rdd
{
    public static class Functions {
/// <summary>
/// The CT_FLD_ slot numbers run from CT_FLD_SYS = 1 to CT_FLD_DATEVALUE = 7. CT_FLD_COUNT = 8 is
/// one above the highest slot, so a new slot means raising the count as well.
/// </summary>
public const int CT_FLD_COL = 3 ;
public const int CT_FLD_COUNT = 8 ;
public const int CT_FLD_DATEVALUE = 7 ;
public const int CT_FLD_DISPLAY = 4 ;
public const int CT_FLD_NUMVALUE = 5 ;
public const int CT_FLD_ROW = 2 ;
public const int CT_FLD_STRVALUE = 6 ;
public const int CT_FLD_SYS = 1 ;
/// <summary>
/// These CT_FUNCTION_ codes use the same numbers as CT_AVERAGE, CT_COUNT, CT_MAXIMUM, CT_MINIMUM
/// and CT_SUM further down (1 to 5), so the two sets must change together.
/// </summary>
public const int CT_FUNCTION_AVERAGE = 1 ;
public const int CT_FUNCTION_COUNT = 2 ;
public const int CT_FUNCTION_MAXIMUM = 3 ;
public const int CT_FUNCTION_MINIMUM = 4 ;
public const int CT_FUNCTION_SUM = 5 ;
public const int CT_KEY_SIZE = 64 ;
/// <summary>
/// Holds the same character, code 1, that TokenInit writes over each separator
/// (TokenState.Separator = 1). Text split with TokenInit and TokenNext therefore ends up divided by
/// this character.
/// </summary>
public const string FILE_TOKENSEP = "\u0001";
public const int BAND_HEIGHT = 18 ;
public const int BAND_HEIGHT_PIXELS = 18 ;
/// <summary>
/// Band type codes. In ascending order they run: background -100, title -2, header -1, group header
/// 0, body 500, group footer 1000, footer 1001, summary 1002.
/// </summary>
public const int BAND_TYPE_BKGND = -100 ;
public const int BAND_TYPE_BODY = 500 ;
public const int BAND_TYPE_FOOTER = 1001 ;
public const int BAND_TYPE_GROUPFTR = 1000 ;
public const int BAND_TYPE_GROUPHDR = 0 ;
public const int BAND_TYPE_HEADER = -1 ;
public const int BAND_TYPE_SUMMARY = 1002 ;
public const int BAND_TYPE_TITLE = -2 ;
/// <summary>
/// The BANDS_ values are bit flags: header/footer 1, body 2, summary 4. So BANDS_BODY_SUMMARY = 2 |
/// 4 = 6 and BANDS_ALL = 1 | 2 | 4 = 7, and a test for one kind of band masks with its flag.
/// </summary>
public const int BANDS_ALL = 7 ;
public const int BANDS_BODY = 2 ;
public const int BANDS_BODY_SUMMARY = 6 ;
public const int BANDS_HDR_FTR = 1 ;
public const int BANDS_NONE = 0 ;
public const int BANDS_SUMMARY = 4 ;
public const string EXPORT_INFO_PAGENAME = "PAGE000" ;
public const int PM_EXPORT = 1000 ;
public const uint RP2_EMF = 0xfffffffd ;
public const uint RP2_ENDTEXT = 0xffffffff ;
public const uint RP2_STARTTEXT = 0xfffffffe ;
public const int RPA_CMP_LZSS = 1 ;
public const int RPA_CMP_NONE = 0 ;
public const string HELP_FILE_NAME = "rp300.HLP" ;
public const string HELP_FILE_NAME_DESIGN = "rp300.HLP" ;
/// <summary>
/// IDL_ numbers identify string resources in the language library. Calls such as
/// rpLangString(IDL_FILE_OPEN_ERROR) in this class load them by number, so changing a number here
/// without changing the resource gives the wrong or an empty text.
/// </summary>
public const int IDL_ALL_PRINT_FILES = 4000 ;
public const int IDL_AND = 4001 ;
public const int IDL_BTN_CANCEL = 4002 ;
public const int IDL_BTN_CLEAR = 4003 ;
public const int IDL_BTN_CLOSE = 4004 ;
public const int IDL_BTN_OK = 4005 ;
public const int IDL_BTN_TEST = 4006 ;
public const int IDL_COLS_STANDARD_REPORT = 4007 ;
public const int IDL_COLS_USERDEFINED_REPORT = 4008 ;
public const int IDL_CT_AVERAGE = 4009 ;
public const int IDL_CT_COUNT = 4010 ;
public const int IDL_CT_MAXIMUM = 4011 ;
public const int IDL_CT_MINIMUM = 4012 ;
public const int IDL_CT_SUM = 4013 ;
public const int IDL_DBF_CANNOT_OPEN = 4014 ;
public const int IDL_DBF_LOCATE = 4015 ;
public const int IDL_DBF_WILDCARD = 4016 ;
public const int IDL_DBFS = 4017 ;
public const int IDL_DO_ERROR_TEXT = 4018 ;
public const int IDL_DO_INI_FONT = 4019 ;
public const int IDL_ERRDLG_SUPPRESSMSG = 4020 ;
public const int IDL_ERROR_INVALID_COLEXP = 4021 ;
public const int IDL_ERROR_INVALID_DS = 4022 ;
public const int IDL_ERROR_INVALID_DS_FILTER = 4023 ;
public const int IDL_ERROR_INVALID_EWHEN = 4024 ;
public const int IDL_ERROR_INVALID_FLD = 4025 ;
public const int IDL_ERROR_INVALID_GROUP = 4026 ;
public const int IDL_ERROR_INVALID_PICT = 4027 ;
public const int IDL_ERROR_INVALID_PWHEN = 4028 ;
public const int IDL_ERROR_INVALID_RDD_SEEK = 4029 ;
public const int IDL_ERROR_INVALID_RDD_WHILE = 4030 ;
public const int IDL_ERROR_INVALID_REL = 4031 ;
public const int IDL_ERROR_INVALID_ROWEXP = 4032 ;
public const int IDL_ERROR_INVALID_SECTION_OBJ = 4033 ;
public const int IDL_ERROR_INVALID_SUMEXP = 4034 ;
public const int IDL_ERROR_INVALID_TABLE_OBJ = 4035 ;
public const int IDL_ERROR_INVALID_TRIGGER = 4036 ;
public const int IDL_ERROR_INVALID_VASN = 4037 ;
public const int IDL_ERROR_INVALID_VINI = 4038 ;
public const int IDL_ERROR_KNOWN_ERR = 4039 ;
public const int IDL_ERROR_ODBC_BUFFER = 4040 ;
public const int IDL_ERROR_UNKNOWN_ERR = 4041 ;
public const int IDL_EXPBLDR_ALLTABLES = 4042 ;
public const int IDL_EXPBLDR_CAPTION = 4043 ;
public const int IDL_EXPBLDR_ERROR = 4044 ;
public const int IDL_EXPBLDR_ERRORLOGICAL = 4045 ;
public const int IDL_EXPBLDR_ERRORWARNING = 4046 ;
public const int IDL_EXPBLDR_EXPRESSION = 4047 ;
public const int IDL_EXPBLDR_EXPVALID = 4048 ;
public const int IDL_EXPBLDR_FIELDS = 4049 ;
public const int IDL_EXPBLDR_FUNCTIONS = 4050 ;
public const int IDL_EXPBLDR_TABLE = 4051 ;
public const int IDL_EXPBLDR_VARIABLES = 4052 ;
public const int IDL_FILE_ALL = 4053 ;
public const int IDL_FILE_CANNOT_OPEN = 4054 ;
public const int IDL_FILE_ERROR = 4055 ;
public const int IDL_FILE_INVALID_FORMAT = 4056 ;
public const int IDL_FILE_INVALID_RPT = 4057 ;
public const int IDL_FILE_OPEN_ERROR = 4058 ;
public const int IDL_GROUP_FTR = 4059 ;
public const int IDL_GROUP_HDR = 4060 ;
public const int IDL_INVALID_OBJECT = 4061 ;
public const int IDL_LABEL_LIST_CAPTION = 4062 ;
public const int IDL_ODBC = 4063 ;
public const int IDL_ODBC_CONNECT_TO = 4064 ;
public const int IDL_ODBC_CONNECTION = 4065 ;
public const int IDL_ODBC_NOT_SUPPORTED = 4066 ;
public const int IDL_ODBC_SELECT_TABLE = 4067 ;
public const int IDL_ODBC_SET_LOGIN_TO = 4068 ;
public const int IDL_PASSWORD = 4069 ;
public const int IDL_PP_CLOSE_DESC = 4071 ;
public const int IDL_PP_PAGE = 4072 ;
public const int IDL_PP_PAGE_FIRST = 4073 ;
public const int IDL_PP_PAGE_FIRST_DESC = 4074 ;
public const int IDL_PP_PAGE_GOTO = 4075 ;
public const int IDL_PP_PAGE_GOTO_DESC = 4076 ;
public const int IDL_PP_PAGE_LAST = 4077 ;
public const int IDL_PP_PAGE_LAST_DESC = 4078 ;
public const int IDL_PP_PAGE_NEXT = 4079 ;
public const int IDL_PP_PAGE_NEXT_DESC = 4080 ;
public const int IDL_PP_PAGE_PREV = 4081 ;
public const int IDL_PP_PAGE_PREV_DESC = 4082 ;
public const int IDL_PP_PRINT_DESC = 4084 ;
public const int IDL_PP_ZOOM = 4090 ;
public const int IDL_PP_ZOOM_IN = 4091 ;
public const int IDL_PP_ZOOM_IN_DESC = 4092 ;
public const int IDL_PP_ZOOM_OUT = 4093 ;
public const int IDL_PP_ZOOM_OUT_DESC = 4094 ;
public const int IDL_PRINT_FILE_NAME = 4095 ;
public const int IDL_PRINT_FILES = 4096 ;
public const int IDL_PRINTER_CANT_INI = 4097 ;
public const int IDL_PTRDEV_GOTOPAGE = 4098 ;
public const int IDL_PTRDEV_PAGE = 4099 ;
public const int IDL_RDD_DRIVERS_CAPTION = 4100 ;
public const int IDL_REPORT_ERROR = 4101 ;
public const int IDL_RESET_AT_PAGE = 4102 ;
public const int IDL_RESET_AT_REPORT = 4103 ;
public const int IDL_RESET_AT_SECTION = 4104 ;
public const int IDL_SELECT_RDD = 4105 ;
public const int IDL_STATE_DS_CONNECT = 4106 ;
public const int IDL_STATE_DS_EXP_CFG = 4107 ;
public const int IDL_STATE_DS_GET_BM = 4108 ;
public const int IDL_STATE_DS_GETDATA = 4109 ;
public const int IDL_STATE_DS_GOTOP = 4110 ;
public const int IDL_STATE_DS_SET_BM = 4111 ;
public const int IDL_STATE_DS_SKIPNEXT = 4112 ;
public const int IDL_STATE_DS_SKIPPRIOR = 4113 ;
public const int IDL_STATE_EXE_EXP = 4114 ;
public const int IDL_STATE_SORTING = 4115 ;
public const int IDL_STATE_GENERIC = 4116 ;
public const int IDL_STATE_LD_BANDCFG = 4117 ;
public const int IDL_STATE_LD_DSCFG = 4118 ;
public const int IDL_STATE_LD_ELPSCFG = 4119 ;
public const int IDL_STATE_LD_FLDCFG = 4120 ;
public const int IDL_STATE_LD_GROUP = 4121 ;
public const int IDL_STATE_LD_LINECFG = 4122 ;
public const int IDL_STATE_LD_PICTCFG = 4123 ;
public const int IDL_STATE_LD_PRINTER = 4124 ;
public const int IDL_STATE_LD_RECTCFG = 4125 ;
public const int IDL_STATE_LD_RPTCFG = 4126 ;
public const int IDL_STATE_LD_SECTCFG = 4127 ;
public const int IDL_STATE_LD_SORT = 4128 ;
public const int IDL_STATE_LD_TEXTCFG = 4129 ;
public const int IDL_STATE_LD_VARS = 4130 ;
public const int IDL_STATE_VAL_BAND = 4131 ;
public const int IDL_STATE_VAL_DS = 4132 ;
public const int IDL_STATE_VAL_ELPS = 4133 ;
public const int IDL_STATE_VAL_FLD = 4134 ;
public const int IDL_STATE_VAL_GROUPS = 4135 ;
public const int IDL_STATE_VAL_LINE = 4136 ;
public const int IDL_STATE_VAL_PICT = 4137 ;
public const int IDL_STATE_VAL_RECT = 4138 ;
public const int IDL_STATE_VAL_SECTION = 4139 ;
public const int IDL_STATE_VAL_TEXT = 4140 ;
public const int IDL_STATE_VAL_VARS = 4141 ;
public const int IDL_USERID = 4142 ;
public const int IDL_WARNING = 4143 ;
public const int IDL_ERROR_INVALID_PPWINDOW = 4144 ;
public const int IDL_ERROR_INVALID_SORT = 4145 ;
public const int IDL_ERROR_INVALID_PRANGE = 4146 ;
public const int IDL_PTRDEV_PAGE_EX = 4147 ;
public const int IDL_ERROR_INVALID_XAXISLABEL = 4148 ;
public const int IDL_ERROR_INVALID_GRAPHCOL = 4149 ;
public const int IDL_STATE_VAL_GRAPH = 4150 ;
public const int IDL_EXPBLDR_ERRORNUMERIC = 4151 ;
public const int IDL_STATE_LOAD_LLB = 4152 ;
public const int IDL_STATE_IMAGING = 4153 ;
public const int IDL_STATE_GRAPHING = 4154 ;
public const int IDL_ERROR_LOAD_LLB = 4155 ;
public const int IDL_EXPBLDR_ERRORTYPE = 4156 ;
public const int IDL_EXPBLDR_ERROR_OR = 4157 ;
public const int IDL_EXPBLDR_ERRORVALUE = 4158 ;
public const int IDL_EXPBLDR_ERRORDATE = 4159 ;
public const int IDL_EXPBLDR_ERRORSTRING = 4160 ;
public const int IDL_STATE_INIT_GRAPH = 4161 ;
public const int IDL_ERROR_GRAPH_LIB_LOAD = 4162 ;
public const int IDL_ERROR_GRAPH_INIT = 4163 ;
public const int IDL_SQL_EXECUTE = 4164 ;
public const int IDL_SQL_CANCEL = 4165 ;
public const int IDL_STATE_INIT_REPORT = 4166 ;
public const int IDL_TYPE_NUMERIC = 4172 ;
public const int IDL_TYPE_STRING = 4173 ;
public const int IDL_TYPE_DATE = 4174 ;
public const int IDL_TYPE_LOGIC = 4175 ;
public const int IDL_TYPE_MEMO = 4176 ;
public const int IDL_TYPE_UNKNOWN = 4177 ;
public const int IDL_TYPE_LENGTH = 4178 ;
public const int IDL_TYPE_DECIMALS = 4179 ;
public const int IDL_EXP_CAPTION = 4180 ;
public const int IDL_BTN_ADVANCED = 4181 ;
public const int IDL_EXP_CHOOSE = 4182 ;
public const int IDL_EXP_WORD97 = 4185 ;
public const int IDL_EXP_HTML = 4186 ;
public const int IDL_PP_EXPORT_DESC = 4193 ;
public const int IDL_EXP_ASCII = 4194 ;
public const int IDL_EXP_OUTOFMEMORY = 4198 ;
public const int IDL_OUTOFMEMORY = 4199 ;
public const int IDL_PP_SINGLE_PAGE_DESC = 4199 ;
public const int IDL_PP_DOUBLE_PAGE_DESC = 4200 ;
public const int IDL_PP_AUTOSIZE_PANELS_DESC = 4201 ;
public const int IDL_PP_GOPAGE_CAPTION = 4202 ;
public const int IDL_ERROR = 4203 ;
public const int IDL_NOBROWSER_CAPTION = 4204 ;
public const int IDL_NOBROWSER_MSG = 4205 ;
public const int IDL_LOCAL_JASMINE_DB = 4206 ;
public const int IDL_NO_SESSION_HANDLE = 4207 ;
public const int IDL_ARGUMENT = 4208 ;
public const int IDL_ODQL_EXEC_ERROR = 4209 ;
public const int IDL_ODQL_PARAM_ERROR = 4210 ;
public const int IDL_ODQL_EDIT_QUERY = 4211 ;
public const int IDL_JCOLDLG_CAPTION = 4212 ;
public const int IDL_JCOLDLG_DELIM_CRLF = 4213 ;
public const int IDL_JCOLDLG_DELIM_COMMA = 4214 ;
public const int IDL_JCOLDLG_DELIM_SEMI = 4215 ;
public const int IDL_JCOLDLG_RTN_ELE = 4216 ;
public const int IDL_JCOLDLG_ELE_ERROR = 4217 ;
public const int IDL_JFLDCFG_CAPTION = 4218 ;
public const int IDL_JFLDCFG_EXP = 4219 ;
public const int IDL_JFLDCFG_NAME = 4220 ;
public const int IDL_JFLDCFG_FROM = 4221 ;
public const int IDL_JFLDCFG_TYPE = 4222 ;
public const int IDL_JFLDCFG_LENGTH = 4223 ;
public const int IDL_JFLDCFG_DECS = 4224 ;
public const int IDL_JFLDCFG_ISCOLLECTION = 4225 ;
public const int IDL_JFLDCFG_COLLECTIONOPTS = 4226 ;
public const int IDL_JFLDCFG_ODQLEXPBLANK = 4227 ;
public const int IDL_JFLDCFG_RPNAMEBLANK = 4228 ;
public const int IDL_JFLDCFG_RPNAMEUNIQUE = 4229 ;
public const int IDL_JFLDCFG_FROMBLANK = 4230 ;
public const int IDL_JCONDLG_CAPTION = 4231 ;
public const int IDL_JCONDLG_DB = 4232 ;
public const int IDL_JCONDLG_NAME = 4233 ;
public const int IDL_JCONDLG_PWD = 4234 ;
public const int IDL_JCONDLG_ENVFILE = 4235 ;
public const int IDL_JCONDLG_LOCENVFILE = 4236 ;
public const int IDL_JPROPIN_CAPTION = 4237 ;
public const int IDL_JPROPIN_SELECT = 4238 ;
public const int IDL_JPROPIN_WHERE = 4239 ;
public const int IDL_JPROPIN_CUSTOM_OPTS = 4240 ;
public const int IDL_JQB_CAPTION = 4241 ;
public const int IDL_JQB_SHOW_PROPINSP = 4242 ;
public const int IDL_JQB_TEST = 4243 ;
public const int IDL_JQB_QUERY_TAB_CAPION = 4244 ;
public const int IDL_JQB_PRE_TAB_CAPION = 4245 ;
public const int IDL_JQB_POST_TAB_CAPION = 4246 ;
public const int IDL_JQB_PARAM_TAB_CAPION = 4247 ;
public const int IDL_JQB_ODQL_TAB_CAPION = 4248 ;
public const int IDL_JQB_ERROR_ENCOUNTERED = 4249 ;
public const int IDL_JQB_ATTEMPTING_EXECUTE = 4250 ;
public const int IDL_JQB_PRE_FAILED = 4251 ;
public const int IDL_JQB_QUERY_FAILED = 4252 ;
public const int IDL_JQB_POST_FAILED = 4253 ;
public const int IDL_JQB_ODQL_TEST = 4254 ;
public const int IDL_JQB_ODQL_EXEC_OK = 4255 ;
public const int IDL_JQB_PTAB_PARAM_EXP = 4256 ;
public const int IDL_JQB_PTAB_PARAM_BLANK = 4257 ;
public const int IDL_JQB_PTAB_PARAM_UNIQUE = 4258 ;
public const int IDL_JQB_PTAB_PARAM_EXP_VALID = 4259 ;
public const int IDL_JQB_PTAB_COL_NAME = 4260 ;
public const int IDL_JQB_PTAB_COL_EXP = 4261 ;
public const int IDL_JQB_PTAB_ADD_TT = 4262 ;
public const int IDL_JQB_PTAB_DEL_TT = 4263 ;
public const int IDL_JQB_POSTTAB_STATEMENT = 4264 ;
public const int IDL_JQB_PRETAB_STATEMENT = 4265 ;
public const int IDL_JQB_QTAB_SELECT = 4266 ;
public const int IDL_JQB_QTAB_FROM = 4267 ;
public const int IDL_JQB_QTAB_WHERE = 4268 ;
public const int IDL_JQB_QTAB_FC_WARNING = 4269 ;
public const int IDL_JQB_QTAB_FC_WARNING_TEXT = 4270 ;
public const int IDL_JQB_QTABMENU_ADD = 4271 ;
public const int IDL_JQB_QTABMENU_EDIT = 4272 ;
public const int IDL_JQB_QTABMENU_DELETE = 4273 ;
public const int IDL_JQB_QTABMENU_DELETEALL = 4274 ;
public const int IDL_JPROPIN_COLLECTION_OF = 4275 ;
public const int IDL_JQUERY_CLASS_TITLE = 4276 ;
public const int IDL_JQUERY_SOURCE = 4277 ;
public const int IDL_EXPBLDR_PARAMETERS = 4278 ;
public const int IDL_ODBC_TABLES = 4279 ;
public const int IDL_JCOLDLG_COLL_TYPE = 4280 ;
public const int IDL_JCOLDLG_COLL_ELES = 4281 ;
public const int IDL_STATE_SORTING_REL = 4282 ;
public const int IDL_STATE_SORTING_MULT = 4283 ;
public const int IDL_AXCFG_CAPTION = 4285 ;
public const int IDL_AXCFG_RPT_TAB_CAPTION = 4286 ;
public const int IDL_AXCFG_PRINT_TAB_CAPTION = 4287 ;
public const int IDL_AXCFG_PREVIEW_TAB_CAPTION = 4288 ;
public const int IDL_AXCFG_EXPORT_TAB_CAPTION = 4289 ;
public const int IDL_AXCFG_RPT_FILE = 4290 ;
public const int IDL_AXCFG_RPT_TITLE = 4291 ;
public const int IDL_AXCFG_RPT_DESCRIPTION = 4292 ;
public const int IDL_AXCFG_RPT_OPENCAPTION = 4293 ;
public const int IDL_AXCFG_RPT_FILETYPE = 4294 ;
public const int IDL_AXCFG_RPT_FILEEXT = 4295 ;
public const int IDL_AXCFG_RPT_CE_CAPTION = 4296 ;
public const int IDL_AXCFG_RPT_CE_MESSAGE = 4297 ;
public const int IDL_AXCFG_RPT_OE_CAPTION = 4298 ;
public const int IDL_AXCFG_RPT_OE_MESSAGE = 4299 ;
public const int IDL_AXCFG_PRINT_JOB = 4300 ;
public const int IDL_AXCFG_PRINT_DLG_CAPTION = 4301 ;
public const int IDL_AXCFG_PRINT_DLG_MSG = 4302 ;
public const int IDL_AXCFG_PRINT_COPIES = 4303 ;
public const int IDL_AXCFG_PREVIEW_CAPTION = 4304 ;
public const int IDL_AXCFG_PREVIEW_ZOOMMODE = 4305 ;
public const int IDL_AXCFG_PREVIEW_DISABLEZOOM = 4306 ;
public const int IDL_AXCFG_PREVIEW_2PAGE = 4307 ;
public const int IDL_AXCFG_ZOOMMODE_ENTIRE = 4308 ;
public const int IDL_AXCFG_ZOOMMODE_WIDTH = 4309 ;
public const int IDL_AXCFG_ZOOMMODE_100 = 4310 ;
public const int IDL_AXCFG_EXP_FILE = 4311 ;
public const int IDL_AXCFG_EXP_CAPTION = 4312 ;
public const int IDL_AXCFG_EXP_MSG = 4313 ;
public const int IDL_PP_SINGLE_PAGE = 4314 ;
public const int IDL_PP_DOUBLE_PAGE = 4315 ;
public const int IDL_PP_AUTOSIZE_PANELS = 4316 ;
public const int IDL_PRINTER_INIT_ERROR = 4317 ;
public const int IDL_UPDATE_AT_CONSTANT = 4318 ;
public const int IDL_UPDATE_AT_BODYBAND = 4319 ;
public const int IDL_UPDATE_AT_PAGE = 4321 ;
public const int IDL_RPA_OPENCAPTION = 4323 ;
public const int IDL_RPA_FILETYPE = 4324 ;
public const int IDL_RPA_ARCHIVE = 4325 ;
public const int IDL_RPA_REPORTARCHIVE = 4326 ;
public const int IDL_RPA_CLOSECAPTION = 4327 ;
public const int IDL_PVTB_CALC_PAGE_COUNT = 4328 ;
public const int IDL_PVTB_PAGE = 4329 ;
public const int IDL_PVTB_PAGES = 4330 ;
public const int IDL_PVTB_SEPERATOR = 4331 ;
public const int IDL_BTN_COPY = 4332 ;
/// <summary>
/// Marker that repeats the highest IDL_ number. A new IDL_ entry takes the next free number, and
/// this marker moves with it.
/// </summary>
public const int IDL_ZZZZZ_LAST_USED = 4332 ;
/// <summary>
/// IDS_ numbers are a second block of string resource IDs, starting at 4500. They are loaded the
/// same way, for example rpLangString(IDS_ERROR) in OpenRDDIndexValid.
/// </summary>
public const int IDS_ASCEND_SYMBOL = 4500 ;
public const int IDS_BAND_BKGND = 4501 ;
public const int IDS_BAND_SUMMARY = 4502 ;
public const int IDS_BM_OPEN = 4503 ;
public const int IDS_BM_WILDCARD = 4504 ;
public const int IDS_BMPEXP = 4505 ;
public const int IDS_BMS = 4506 ;
public const int IDS_BOLD = 4507 ;
public const int IDS_BOTTOM = 4508 ;
public const int IDS_BPM_MENU1 = 4512 ;
public const int IDS_BPM_MENU1_DESC = 4513 ;
public const int IDS_BPM_MENU2 = 4514 ;
public const int IDS_BPM_MENU2_DESC = 4515 ;
public const int IDS_BPM_MENU3 = 4516 ;
public const int IDS_BPM_MENU3_DESC = 4517 ;
public const int IDS_BPM_MENU4 = 4518 ;
public const int IDS_BPM_MENU4_DESC = 4519 ;
public const int IDS_BPM_MENU5 = 4520 ;
public const int IDS_BPM_MENU5_DESC = 4521 ;
public const int IDS_BPM_MENU6 = 4522 ;
public const int IDS_BPM_MENU6_DESC = 4523 ;
public const int IDS_BPM_MENU7 = 4524 ;
public const int IDS_BPM_MENU7_DESC = 4525 ;
public const int IDS_BPM_MENU8 = 4526 ;
public const int IDS_BPM_MENU8_DESC = 4527 ;
public const int IDS_BS_ERROR_TEXT = 4530 ;
public const int IDS_BTN_ADD = 4532 ;
public const int IDS_BTN_APPLYALL = 4533 ;
public const int IDS_BTN_CHANGE = 4534 ;
public const int IDS_BTN_CLEAR = 4535 ;
public const int IDS_BTN_DELETE = 4536 ;
public const int IDS_BTN_FONT = 4537 ;
public const int IDS_BTN_HELP = 4538 ;
public const int IDS_BTN_SELECT = 4539 ;
public const int IDS_CANNOT_CREATE = 4540 ;
public const int IDS_CM = 4541 ;
public const int IDS_COLUMNS = 4542 ;
public const int IDS_CT_CAPTION = 4543 ;
public const int IDS_CT_COL = 4544 ;
public const int IDS_CT_COL_DATAEXP = 4545 ;
public const int IDS_CT_COL_INVALID = 4546 ;
public const int IDS_CT_COLUMNGROUP = 4547 ;
public const int IDS_CT_ROW = 4548 ;
public const int IDS_CT_ROW_DATAEXP = 4549 ;
public const int IDS_CT_ROW_INVALID = 4550 ;
public const int IDS_CT_ROWGROUP = 4551 ;
public const int IDS_CT_SUM = 4552 ;
public const int IDS_CT_SUM_EXPRESSION = 4553 ;
public const int IDS_CT_SUM_INVALID = 4554 ;
public const int IDS_CT_SUMMARYFUNCTION = 4555 ;
public const int IDS_CT_SUMMARYGROUP = 4556 ;
public const int IDS_CT_TAG = 4557 ;
public const int IDS_CT_TOTAL = 4558 ;
public const int IDS_CUSTOM_SIZE = 4559 ;
public const int IDS_DC_CAPTION = 4560 ;
public const int IDS_DC_TEXT1 = 4561 ;
public const int IDS_DC_TEXT2 = 4562 ;
public const int IDS_DC_TEXT3 = 4563 ;
public const int IDS_DEL_BAND_CAPTION = 4564 ;
public const int IDS_DEL_BAND_MSG = 4565 ;
public const int IDS_DEL_SECTION_CAPTION = 4566 ;
public const int IDS_DEL_SECTION_MSG = 4567 ;
public const int IDS_DESCEND_SYMBOL = 4568 ;
public const int IDS_DM_LINESTYLE = 4569 ;
public const int IDS_DM_LINESTYLE_DESC = 4570 ;
public const int IDS_DO_135DEGREE = 4571 ;
public const int IDS_DO_45DEGREE = 4572 ;
public const int IDS_DO_AUTOSIZE = 4573 ;
public const int IDS_DO_AUTOSIZE_DESC = 4574 ;
public const int IDS_DO_BACKGROUND = 4575 ;
public const int IDS_DO_BACKGROUND_DESC = 4576 ;
public const int IDS_DO_BLUE = 4577 ;
public const int IDS_DO_BORDER = 4578 ;
public const int IDS_DO_BORDER_STYLE = 4579 ;
public const int IDS_DO_BORDER_STYLE_DESC = 4580 ;
public const int IDS_DO_CENTER_ALIGN = 4581 ;
public const int IDS_DO_COLOR = 4583 ;
public const int IDS_DO_CROSSED = 4584 ;
public const int IDS_DO_CROSSTAB = 4585 ;
public const int IDS_DO_DASH_DOT_LINE = 4586 ;
public const int IDS_DO_DASHDOTDOT_LINE = 4587 ;
public const int IDS_DO_DASHED_LINE = 4588 ;
public const int IDS_DO_DOTTED_LINE = 4589 ;
public const int IDS_DO_EMBED_PICTURE = 4590 ;
public const int IDS_DO_EXPRESSION = 4591 ;
public const int IDS_DO_FIELD_DEF = 4592 ;
public const int IDS_DO_FIELD_STYLE = 4593 ;
public const int IDS_DO_FIELDSPECS_DESC = 4595 ;
public const int IDS_DO_FILL_STYLE = 4596 ;
public const int IDS_DO_FONT = 4597 ;
public const int IDS_DO_FONT_DESC = 4598 ;
public const int IDS_DO_FULL_JUSTIFY = 4599 ;
public const int IDS_DO_GREEN = 4600 ;
public const int IDS_DO_HIDE_SHADOW = 4601 ;
public const int IDS_DO_HORIZONTAL = 4602 ;
public const int IDS_DO_LEFT_ALIGN = 4603 ;
public const int IDS_DO_LINESTYLE = 4604 ;
public const int IDS_DO_PICTURE = 4605 ;
public const int IDS_DO_PICTURE_DEFINITION = 4606 ;
public const int IDS_DO_PICTURE_STYLE = 4607 ;
public const int IDS_DO_PRINT_DUPLICATES = 4608 ;
public const int IDS_DO_PSPEC_DESC = 4610 ;
public const int IDS_DO_RED = 4611 ;
public const int IDS_DO_RIGHT_ALIGN = 4612 ;
public const int IDS_DO_ROUNDED_CORNERS = 4613 ;
public const int IDS_DO_ROUNDED_ECLIPTIC = 4614 ;
public const int IDS_DO_RTF_STREAM = 4615 ;
public const int IDS_DO_SHADOWING = 4616 ;
public const int IDS_DO_SHADOWING_DESC = 4617 ;
public const int IDS_DO_SOLID = 4619 ;
public const int IDS_DO_SOLID_LINE = 4620 ;
public const int IDS_DO_STYLE = 4623 ;
public const int IDS_DO_TEXT_STYLE = 4624 ;
public const int IDS_DO_TEXTALIGN = 4625 ;
public const int IDS_DO_TEXTALIGN_DESC = 4626 ;
public const int IDS_DO_TRANSPARENT = 4627 ;
public const int IDS_DO_VERTICAL = 4628 ;
public const int IDS_DO_VERTICAL_SHRINK = 4629 ;
public const int IDS_DO_XED = 4630 ;
public const int IDS_DS_DEL_ITEM = 4631 ;
public const int IDS_DS_DEL_ITEM1 = 4632 ;
public const int IDS_DS_DEL_ITEM2 = 4633 ;
public const int IDS_DS_MENU1 = 4634 ;
public const int IDS_DS_MENU2 = 4635 ;
public const int IDS_DS_MENU3 = 4636 ;
public const int IDS_DS_MENU4 = 4637 ;
public const int IDS_DS_STATUS_FILTER = 4638 ;
public const int IDS_DS_STATUS_SORT = 4639 ;
public const int IDS_ERROR = 4640 ;
public const int IDS_EXPBLDR_FUNCTIONS = 4641 ;
public const int IDS_EXPBLDR_VARIABLES = 4642 ;
public const int IDS_FALSE = 4643 ;
public const int IDS_FIELD_EXPRESSION = 4644 ;
public const int IDS_FILE_REPORTS = 4645 ;
public const int IDS_FILE_RP_WILDCARD = 4646 ;
public const int IDS_FILENAME = 4647 ;
public const int IDS_FILENAMEEXP = 4648 ;
public const int IDS_FILES = 4649 ;
public const int IDS_FILTER_FILTER = 4650 ;
public const int IDS_FILTER_SEEK = 4651 ;
public const int IDS_FILTER_WHILE = 4652 ;
public const int IDS_FONTCOLOR = 4653 ;
public const int IDS_FONTHEIGHT = 4654 ;
public const int IDS_FONTNAME = 4655 ;
public const int IDS_FORCE_EJECT_WHEN = 4656 ;
public const int IDS_FW_BROWSE = 4657 ;
public const int IDS_FW_CAPTION = 4658 ;
public const int IDS_FW_TEXT1 = 4659 ;
public const int IDS_FW_TEXT2 = 4660 ;
public const int IDS_GRID_RESOLUTION = 4661 ;
public const int IDS_GROUP_CAPTION = 4662 ;
public const int IDS_GROUP_DEFINE = 4663 ;
public const int IDS_GROUP_DEFINE_GRP = 4664 ;
public const int IDS_GROUP_EDIT = 4665 ;
public const int IDS_GROUP_EXP_BLANK = 4666 ;
public const int IDS_GROUP_EXP_ERROR = 4667 ;
public const int IDS_GROUP_EXPRESSION = 4668 ;
public const int IDS_GROUP_GROUPS = 4669 ;
public const int IDS_GROUP_NAME = 4670 ;
public const int IDS_GROUP_NAME_BLANK = 4671 ;
public const int IDS_GROUP_NAME_EXISTS = 4672 ;
public const int IDS_HAS_BEEN_MOD = 4673 ;
public const int IDS_HEIGHT = 4674 ;
public const int IDS_HORIZONTIAL = 4675 ;
public const int IDS_HORZ_GAP = 4676 ;
public const int IDS_IC_CAPTION = 4677 ;
public const int IDS_IC_ERROR_INVALID_NTX = 4678 ;
public const int IDS_IC_INDEX_GROUP = 4679 ;
public const int IDS_IC_SELECT_NTX = 4680 ;
public const int IDS_IC_TAG_GROUP = 4681 ;
public const int IDS_INCHES = 4682 ;
public const int IDS_INIT_SAVECHANGES = 4683 ;
public const int IDS_ITALIC = 4684 ;
public const int IDS_JOIN_INNER = 4685 ;
public const int IDS_JOIN_LEFT_OUTER = 4686 ;
public const int IDS_JOIN_OUTER = 4687 ;
public const int IDS_JOIN_RIGHT_OUTER = 4688 ;
public const int IDS_LABELS_RECORDS = 4689 ;
public const int IDS_LEFT = 4690 ;
public const int IDS_LENGTH = 4694 ;
public const int IDS_LINE_COLOR = 4695 ;
public const int IDS_LINE_STYLE = 4696 ;
public const int IDS_LINE_THICK = 4697 ;
public const int IDS_MARGINS = 4698 ;
public const int IDS_MENU_CM = 4699 ;
public const int IDS_MENU_CM_DESC = 4700 ;
public const int IDS_MENU_INCHES = 4701 ;
public const int IDS_MENU_INCHES_DESC = 4702 ;
public const int IDS_NIL = 4703 ;
public const int IDS_OBJECT = 4704 ;
public const int IDS_OBJECTINSPECTOR = 4705 ;
public const int IDS_OPEN_REPORT = 4706 ;
public const int IDS_OPENDBFS = 4707 ;
public const int IDS_ORDER_ASCENDING = 4708 ;
public const int IDS_ORDER_CAPTION = 4709 ;
public const int IDS_ORDER_DESCENDING = 4710 ;
public const int IDS_ORDER_SORTEDBY = 4711 ;
public const int IDS_ORDER_UNIQUE = 4712 ;
public const int IDS_OVERWRITECHGS = 4713 ;
public const int IDS_PAGE_BODY = 4714 ;
public const int IDS_PAGE_FOOTER = 4715 ;
public const int IDS_PAGE_HEADER = 4716 ;
public const int IDS_PAGE_SIZE = 4717 ;
public const int IDS_PIC_1 = 4718 ;
public const int IDS_PIC_1_WILD = 4719 ;
public const int IDS_PIC_2 = 4720 ;
public const int IDS_PIC_2_WILD = 4721 ;
public const int IDS_PIC_3 = 4722 ;
public const int IDS_PIC_3_WILD = 4723 ;
public const int IDS_PIC_4 = 4724 ;
public const int IDS_PIC_4_WILD = 4725 ;
public const int IDS_PIC_5 = 4726 ;
public const int IDS_PIC_5_WILD = 4727 ;
public const int IDS_PIC_6 = 4728 ;
public const int IDS_PIC_6_WILD = 4729 ;
public const int IDS_PIC_7 = 4730 ;
public const int IDS_PIC_7_WILD = 4731 ;
public const int IDS_PICTTYPE_CAPTION = 4732 ;
public const int IDS_PICTTYPE_EXPBMP = 4733 ;
public const int IDS_PICTTYPE_EXPFILE = 4734 ;
public const int IDS_PICTTYPE_FILE = 4735 ;
public const int IDS_PICTTYPE_SELTEXT = 4736 ;
public const int IDS_PICTURE = 4737 ;
public const int IDS_PIXELS = 4738 ;
public const int IDS_PLEASE_WAIT = 4739 ;
public const int IDS_POSEDIT_HEIGHT = 4740 ;
public const int IDS_POSEDIT_LEFT = 4741 ;
public const int IDS_POSEDIT_OBJECT = 4742 ;
public const int IDS_POSEDIT_TOP = 4743 ;
public const int IDS_POSEDIT_WIDTH = 4744 ;
public const int IDS_POSITION_EDIT = 4745 ;
public const int IDS_PRINT = 4746 ;
public const int IDS_PRINT_LEFT_TO_RIGHT = 4747 ;
public const int IDS_PRINT_PREVIEW = 4748 ;
public const int IDS_PRINT_TO_FILE_NAME = 4749 ;
public const int IDS_PRINT_TOP_TO_BOTTOM = 4750 ;
public const int IDS_PRINT_WHEN = 4751 ;
public const int IDS_PRINT_WHEN_DESC = 4752 ;
public const int IDS_QF_OPENSFILE = 4753 ;
public const int IDS_RDD_CANT_OPEN_DBF = 4754 ;
public const int IDS_RDD_CLASS_TITLE = 4755 ;
public const int IDS_RDD_FATAL_CANT_REOPEN = 4756 ;
public const int IDS_RDD_REL_CAPTION = 4757 ;
public const int IDS_RDD_REL_CHILD_EXP = 4758 ;
public const int IDS_RDD_REL_INDEX_GROUP = 4759 ;
public const int IDS_RDD_REL_ONE_2_MANY = 4760 ;
public const int IDS_RDD_REL_ONE_2_ONE = 4761 ;
public const int IDS_RDD_REL_PARENT_EXP = 4762 ;
public const int IDS_RDD_REL_SELECT_NTX = 4763 ;
public const int IDS_RDD_REL_TAG_GROUP = 4764 ;
public const int IDS_RDD_REL_TYPE = 4765 ;
public const int IDS_RDD_STATUS_CHILD_EXP = 4766 ;
public const int IDS_RDD_STATUS_FILE = 4767 ;
public const int IDS_RDD_STATUS_PAR_EXP = 4768 ;
public const int IDS_RDD_STATUS_RDD = 4769 ;
public const int IDS_RDD_STATUS_RECS = 4770 ;
public const int IDS_RDD_TAG_CAPTION = 4771 ;
public const int IDS_RDD_TAG_RECORD_ORDER = 4772 ;
public const int IDS_RDDTABLE_MENU1 = 4773 ;
public const int IDS_RDDTABLE_MENU2 = 4774 ;
public const int IDS_RDDTABLE_MENU3 = 4775 ;
public const int IDS_RDDTABLE_MENU4 = 4776 ;
public const int IDS_RDDTABLE_MENU5 = 4777 ;
public const int IDS_RDDTABLE_MENU6 = 4778 ;
public const int IDS_RDDTABLE_MENU7 = 4779 ;
public const int IDS_REPORT_COMMENTS = 4780 ;
public const int IDS_REPORT_CONFIG = 4781 ;
public const int IDS_REPORT_TITLE = 4782 ;
public const int IDS_RIGHT = 4783 ;
public const int IDS_RP_NEW = 4787 ;
public const int IDS_RPC_CAPTION = 4788 ;
public const int IDS_RPC_COLLATION = 4789 ;
public const int IDS_RPC_EPOCH = 4790 ;
public const int IDS_RPC_METRIC = 4791 ;
public const int IDS_RPC_RDDGROUP = 4793 ;
public const int IDS_RPC_SETANSI = 4794 ;
public const int IDS_RPC_SETCENTURY = 4795 ;
public const int IDS_RPC_SETDELETED = 4796 ;
public const int IDS_RPC_TEXT1 = 4797 ;
public const int IDS_RPC_TEXT2 = 4798 ;
public const int IDS_RPC_TEXT3 = 4799 ;
public const int IDS_RPELLIPSE = 4800 ;
public const int IDS_RPEMBEDDEDSECTION = 4801 ;
public const int IDS_RPFIELD = 4802 ;
public const int IDS_RPLINE = 4803 ;
public const int IDS_RPPICTURE = 4804 ;
public const int IDS_RPRECTANGLE = 4805 ;
public const int IDS_RPTEXT = 4806 ;
public const int IDS_RW_BACK = 4809 ;
public const int IDS_RW_CROSSTAB = 4810 ;
public const int IDS_RW_FINISH = 4813 ;
public const int IDS_RW_FORMVIEW = 4814 ;
public const int IDS_RW_HEADING = 4817 ;
public const int IDS_RW_LABEL = 4820 ;
public const int IDS_RW_NEXT = 4822 ;
public const int IDS_RW_REPORT_TITLE = 4824 ;
public const int IDS_RW_SELMAINTABLE = 4825 ;
public const int IDS_RW_STANDARD = 4827 ;
public const int IDS_RW_TABTITLE = 4828 ;
public const int IDS_RW_TABDS = 4829 ;
public const int IDS_RW_TABFIELDS = 4830 ;
public const int IDS_RW_TABSORTING = 4831 ;
public const int IDS_RW_TABGROUPING = 4832 ;
public const int IDS_RW_TABFILTERING = 4833 ;
public const int IDS_RW_TABSTYLE = 4834 ;
public const int IDS_RW_TABLABEL = 4835 ;
public const int IDS_RW_TABCROSSTAB = 4836 ;
public const int IDS_RW_TABLEVIEW = 4837 ;
public const int IDS_RW_TITLEPAGE = 4838 ;
public const int IDS_SAVE_AS = 4840 ;
public const int IDS_SAVE_ERROR_TEXT = 4841 ;
public const int IDS_SAVE_REPORT = 4842 ;
public const int IDS_SAVE_RPT_ERROR = 4843 ;
public const int IDS_SECT_CFG_CAPTION = 4844 ;
public const int IDS_SECT_TYPE_CAPTION = 4845 ;
public const int IDS_SECT_TYPE_TRIGGERED = 4846 ;
public const int IDS_SECTION = 4847 ;
public const int IDS_SECTION_CROSSTAB = 4848 ;
public const int IDS_SECTION_EMBEDDED = 4849 ;
public const int IDS_SECTION_EMBEDDEDCT = 4850 ;
public const int IDS_SECTION_LABEL = 4851 ;
public const int IDS_SECTION_MENU1 = 4852 ;
public const int IDS_SECTION_MENU2 = 4853 ;
public const int IDS_SECTION_MENU3 = 4854 ;
public const int IDS_SECTION_MENU4 = 4855 ;
public const int IDS_SECTION_MENU5 = 4856 ;
public const int IDS_SECTION_MENU6 = 4857 ;
public const int IDS_SECTION_MENU7 = 4858 ;
public const int IDS_SECTION_STD = 4859 ;
public const int IDS_SECTION_SUMMARY = 4860 ;
public const int IDS_SECTION_TITLE = 4861 ;
public const int IDS_SECTION_TRIG = 4862 ;
public const int IDS_SECTION_TRIG_LABEL = 4863 ;
public const int IDS_SECTION_TRIGGER = 4864 ;
public const int IDS_SECTIONCFG_LAND = 4865 ;
public const int IDS_SECTIONCFG_PORT = 4866 ;
public const int IDS_SET_PAPER_SIZE = 4867 ;
public const int IDS_SET_PAPER_SIZE_MSG = 4868 ;
public const int IDS_SHADOW_STYLE = 4869 ;
public const int IDS_SHADOWX = 4870 ;
public const int IDS_SHADOWY = 4871 ;
public const int IDS_SQL_NULL_AS_DEFAULT = 4872 ;
public const int IDS_SQL_CAPTION = 4873 ;
public const int IDS_SQL_DELIMIT_WITH = 4874 ;
public const int IDS_SQL_DISTINCT = 4875 ;
public const int IDS_SQL_EXECOK = 4876 ;
public const int IDS_SQL_FILTER = 4877 ;
public const int IDS_SQL_FROM = 4878 ;
public const int IDS_SQL_FROMCHG = 4879 ;
public const int IDS_SQL_GROUPBY = 4880 ;
public const int IDS_SQL_HAVING = 4881 ;
public const int IDS_SQL_ORDERBY = 4882 ;
public const int IDS_SQL_REL_CAPTION = 4883 ;
public const int IDS_SQL_REL_CHILD = 4884 ;
public const int IDS_SQL_REL_JOIN_TYPE = 4885 ;
public const int IDS_SQL_REL_OPERATORS = 4886 ;
public const int IDS_SQL_REL_PARENT = 4887 ;
public const int IDS_SQL_SELECT = 4888 ;
public const int IDS_SQL_TEST_SQL = 4890 ;
public const int IDS_SQL_UNION = 4891 ;
public const int IDS_SQL_WHERE = 4892 ;
public const int IDS_SQL_WHERECHG = 4893 ;
public const int IDS_SQLQUERY_CLASS_TITLE = 4894 ;
public const int IDS_SQLQUERY_MENU1 = 4895 ;
public const int IDS_SQLQUERY_MENU2 = 4896 ;
public const int IDS_SQLQUERY_SOURCE = 4897 ;
public const int IDS_SQLTABLE_CLASS_TITLE = 4898 ;
public const int IDS_SQLTABLE_MENU1 = 4899 ;
public const int IDS_TEXT = 4900 ;
public const int IDS_THE_REPORT = 4901 ;
public const int IDS_TO = 4902 ;
public const int IDS_TOP = 4903 ;
public const int IDS_TRUE = 4907 ;
public const int IDS_UNDERLINE = 4908 ;
public const int IDS_VAR_ASSIGN_EMPTY = 4909 ;
public const int IDS_VAR_ASSIGN_ERROR = 4910 ;
public const int IDS_VAR_ASSIGNMENT = 4911 ;
public const int IDS_VAR_CAPTION = 4912 ;
public const int IDS_VAR_EXP = 4913 ;
public const int IDS_VAR_EXPRESSION = 4914 ;
public const int IDS_VAR_INIT_EMPTY = 4915 ;
public const int IDS_VAR_INIT_ERROR = 4916 ;
public const int IDS_VAR_INITIALIZATION = 4917 ;
public const int IDS_VAR_INITIALVALUE = 4918 ;
public const int IDS_VAR_NAME = 4919 ;
public const int IDS_VAR_NAME_EMPTY = 4920 ;
public const int IDS_VAR_NAME_EXISTS = 4921 ;
public const int IDS_VAR_NEW = 4922 ;
public const int IDS_VAR_POSITION = 4923 ;
public const int IDS_VAR_RESETLEVEL = 4924 ;
public const int IDS_VERT_GAP = 4925 ;
public const int IDS_VERTICAL = 4926 ;
public const int IDS_WIDTH = 4927 ;
public const int IDS_POSITION_EDIT_DESC = 4928 ;
public const int IDS_SUPPORT_1OFN = 4929 ;
public const int IDS_REPORT_LOGIN = 4930 ;
public const int IDS_REPORT_UNVERIFIED = 4932 ;
public const int IDS_DATASOURCE = 4933 ;
public const int IDS_DO_SYNCBORDER = 4934 ;
public const int IDS_DO_SYNCSHADOW = 4935 ;
public const int IDS_GW_GRAPHWIZARD = 4936 ;
public const int IDS_GW_GRAPHWIZARD_DESC = 4937 ;
public const int IDS_GW_GRAPH_DS = 4938 ;
public const int IDS_GW_USE_SECTION_DS = 4939 ;
public const int IDS_GW_DEFINE_DS = 4940 ;
public const int IDS_GW_BTN_PREV = 4941 ;
public const int IDS_GW_BTN_NEXT = 4942 ;
public const int IDS_GW_BTN_FINISH = 4943 ;
public const int IDS_GW_DATAPOINTS = 4945 ;
public const int IDS_GW_XAXISLABELS = 4946 ;
public const int IDS_GW_SHOW_FLDS = 4947 ;
public const int IDS_GW_TITLE = 4948 ;
public const int IDS_GW_FIELDS = 4949 ;
public const int IDS_GW_LEFTWALL = 4950 ;
public const int IDS_GW_BACKWALL = 4951 ;
public const int IDS_GW_FLOOR = 4952 ;
public const int IDS_GW_3D = 4953 ;
public const int IDS_GW_ROTATION = 4954 ;
public const int IDS_GW_FILLED = 4955 ;
public const int IDS_GW_ROTATE = 4956 ;
public const int IDS_GW_BKGNDCOLOR = 4957 ;
public const int IDS_GW_DISPLAYLEGEND = 4958 ;
public const int IDS_GW_POSITION = 4959 ;
public const int IDS_GW_LABELEVERY = 4960 ;
public const int IDS_GW_HEADER = 4961 ;
public const int IDS_GW_VALUE = 4962 ;
public const int IDS_GW_AUTOSCALE = 4963 ;
public const int IDS_GW_MIN = 4964 ;
public const int IDS_GW_MAX = 4965 ;
public const int IDS_GW_BASE = 4966 ;
public const int IDS_GW_FORMAT = 4967 ;
public const int IDS_GW_STEP = 4968 ;
public const int IDS_GW_AUTOSTEP = 4969 ;
public const int IDS_GW_MAJOR = 4970 ;
public const int IDS_GW_MINOR = 4971 ;
public const int IDS_GW_GRID = 4973 ;
public const int IDS_GW_COLUMNS = 4974 ;
public const int IDS_GW_GRAPHSTYLE = 4975 ;
public const int IDS_GW_XAXIS = 4976 ;
public const int IDS_GW_YAXIS = 4977 ;
public const int IDS_GW_LEGEND = 4978 ;
public const int IDS_GW_FRAME = 4979 ;
public const int IDS_PICTYPE_IMAGETYPE = 4981 ;
public const int IDS_PICTYPE_EXTTYPE = 4982 ;
public const int IDS_DATABASE_PICK = 4983 ;
public const int IDS_ALIGN = 4986 ;
public const int IDS_WARN_CAPTION = 4986 ;
public const int IDS_WARN_MESSAGE = 4987 ;
public const int IDS_RETYPEPASSWORD = 4989 ;
public const int IDS_NEWPASSWORD = 4990 ;
public const int IDS_BS_ENTER = 4991 ;
public const int IDS_RW_TABPAGELAYOUT = 4994 ;
public const int IDS_RW_PAPERSOURCE = 4995 ;
public const int IDS_RW_DATASOURCE_CFG = 4996 ;
public const int IDS_POINT = 4997 ;
public const int IDS_POINTS = 4998 ;
public const int IDS_NONE = 4999 ;
public const int IDS_HAIRLINE = 5000 ;
public const int IDS_RW_DATASOURCE_ERROR = 5001 ;
public const int IDS_RW_LEFTMARGINERROR = 5002 ;
public const int IDS_RW_TOPMARGINERROR = 5003 ;
public const int IDS_RW_MISCOPTIONS = 5004 ;
public const int IDS_RW_SUMMARYSECTION = 5006 ;
public const int IDS_RW_TITLEOBJECT = 5007 ;
public const int IDS_RW_DATEOBJECT = 5008 ;
public const int IDS_RW_PGNOOBJECT = 5009 ;
public const int IDS_RW_FONTS = 5010 ;
public const int IDS_RW_FONTSTITLE = 5011 ;
public const int IDS_RW_FONTSFIELD = 5012 ;
public const int IDS_RW_FONTSLABEL = 5013 ;
public const int IDS_RW_LOC_NONE = 5014 ;
public const int IDS_RW_LOC_TOPLEFT = 5015 ;
public const int IDS_RW_LOC_TOPRIGHT = 5016 ;
public const int IDS_RW_LOC_BOTTOMLEFT = 5017 ;
public const int IDS_RW_LOC_BOTTOMCENTER = 5018 ;
public const int IDS_RW_LOC_BOTTOMRIGHT = 5019 ;
public const int IDS_RPC_EPOCHERROR = 5020 ;
public const int IDS_RW_ADD_ITEM = 5021 ;
public const int IDS_RW_ADD_ALL = 5022 ;
public const int IDS_RW_REMOVE_ITEM = 5023 ;
public const int IDS_RW_REMOVE_ALL = 5024 ;
public const int IDS_RW_FILTER_GRID_FLD = 5025 ;
public const int IDS_RW_FILTER_GRID_OP = 5026 ;
public const int IDS_RW_FILTER_GRID_VALUE = 5027 ;
public const int IDS_RW_FILTER_ADD = 5028 ;
public const int IDS_RW_FILTER_DEL = 5029 ;
public const int IDS_RW_FILTER_ERROR = 5030 ;
public const int IDS_INVALID_RPT_PASSWORD = 5032 ;
public const int IDS_LEFT_BORDER = 5033 ;
public const int IDS_TOP_BORDER = 5034 ;
public const int IDS_RIGHT_BORDER = 5035 ;
public const int IDS_BOTTOM_BORDER = 5036 ;
public const int IDS_RETAIN_ASPECT = 5037 ;
public const int IDS_GW_XAXISLABEL_EXP = 5038 ;
public const int IDS_CT_DATA = 5039 ;
public const int IDS_CT_DISPLAY = 5040 ;
public const int IDS_CT_DISPLAY_PICT = 5041 ;
public const int IDS_CT_ROW_DSP_INVALID = 5042 ;
public const int IDS_CT_COL_DSP_INVALID = 5043 ;
public const int IDS_CT_SUM_TYPE_INVALID = 5045 ;
public const int IDS_CT_ROW_DISPLAYEXP = 5046 ;
public const int IDS_CT_COL_DISPLAYEXP = 5047 ;
public const int IDS_CT_SUM_TYPE_NUM = 5048 ;
public const int IDS_CT_PRINT_COL_SUM = 5049 ;
public const int IDS_CT_PRINT_ROW_SUM = 5050 ;
public const int IDS_REPORT_LOGIN_CAPTION = 5051 ;
public const int IDS_SQL_QUERY = 5052 ;
public const int IDS_SQL_PARAMETERS = 5053 ;
public const int IDS_SQL_GENSQL = 5054 ;
public const int IDS_SQL_PTAB_PARAM_EXP = 5055 ;
public const int IDS_SQL_PTAB_PARAM_BLANK = 5056 ;
public const int IDS_SQL_PTAB_PARAM_UNIQUE = 5057 ;
public const int IDS_SQL_PTAB_EXP_VALID = 5058 ;
public const int IDS_SQL_PTAB_COL_NAME = 5059 ;
public const int IDS_SQL_PTAB_COL_EXP = 5060 ;
public const int IDS_SQL_PTAB_ADD_TT = 5061 ;
public const int IDS_SQL_PTAB_DEL_TT = 5062 ;
public const int IDS_SQL_TEST = 5063 ;
public const int IDS_PAGE_SIZE_ERROR = 5064 ;
public const int IDS_RPC_WARNONEXIT = 5065 ;
public const int IDS_RPGRAPH = 5066 ;
public const int IDS_BPM_MENU9 = 5067 ;
public const int IDS_BPM_MENU9_DESC = 5068 ;
public const int IDS_BP_ERROR_TEXT = 5069 ;
public const int IDS_BP_ENTER = 5070 ;
public const int IDS_EXPORT = 5071 ;
public const int IDS_RDDTABLE_MENU8 = 5072 ;
public const int IDS_DD_ERROR = 5073 ;
public const int IDD_DD_CANT_LOCATE = 5074 ;
public const int IDS_VAR_UPDATEAT = 5075 ;
public const int IDS_CANT_UNDOCAPTION = 5076 ;
public const int IDS_CANT_UNDOMSG = 5077 ;
/// <summary>
/// Marker that repeats the highest IDS_ number in use (5077, the same as IDS_CANT_UNDOMSG).
/// </summary>
public const int IDS_ZZZZ_LAST_NUMBER = 5077 ;
/// <summary>
/// RPM_ numbers start at 5500 and name menu commands. Many of them are followed by a _DESC entry
/// one number higher that holds the command's description text.
/// </summary>
public const int RPM_CRITERIA_FILTER = 5500 ;
public const int RPM_CRITERIA_FILTER_DESC = 5501 ;
public const int RPM_EDIT = 5502 ;
public const int RPM_EDIT_BACK = 5503 ;
public const int RPM_EDIT_BACK_DESC = 5504 ;
public const int RPM_EDIT_CENTER = 5505 ;
public const int RPM_EDIT_CENTER_DESC = 5506 ;
public const int RPM_EDIT_COPY = 5507 ;
public const int RPM_EDIT_COPY_DESC = 5508 ;
public const int RPM_EDIT_CUT = 5509 ;
public const int RPM_EDIT_CUT_DESC = 5510 ;
public const int RPM_EDIT_DELETE = 5511 ;
public const int RPM_EDIT_DELETE_DESC = 5512 ;
public const int RPM_EDIT_FRONT = 5513 ;
public const int RPM_EDIT_FRONT_DESC = 5514 ;
public const int RPM_EDIT_PASTE = 5515 ;
public const int RPM_EDIT_PASTE_DESC = 5516 ;
public const int RPM_EDIT_SELECT = 5517 ;
public const int RPM_EDIT_SELECT_DESC = 5518 ;
public const int RPM_EDIT_SET_FONT = 5519 ;
public const int RPM_EDIT_SET_FONT_DESC = 5520 ;
public const int RPM_FILE = 5521 ;
public const int RPM_FILE_CLOSE = 5522 ;
public const int RPM_FILE_CLOSE_DESC = 5523 ;
public const int RPM_FILE_EXIT = 5524 ;
public const int RPM_FILE_EXIT_DESC = 5525 ;
public const int RPM_FILE_LAB_WIZ = 5526 ;
public const int RPM_FILE_LAB_WIZ_DESC = 5527 ;
public const int RPM_FILE_NEW = 5528 ;
public const int RPM_FILE_NEW_CT = 5529 ;
public const int RPM_FILE_NEW_CT_DESC = 5530 ;
public const int RPM_FILE_NEW_LABEL = 5531 ;
public const int RPM_FILE_NEW_LABEL_DESC = 5532 ;
public const int RPM_FILE_OPEN = 5533 ;
public const int RPM_FILE_OPEN_DESC = 5534 ;
public const int RPM_FILE_PRINT = 5535 ;
public const int RPM_FILE_PRINT_DESC = 5536 ;
public const int RPM_FILE_PRINT_PREVIEW = 5537 ;
public const int RPM_FILE_PRINT_PREVIEW_DESC = 5538 ;
public const int RPM_FILE_RPT_WIZ = 5539 ;
public const int RPM_FILE_RPT_WIZ_DESC = 5540 ;
public const int RPM_FILE_SAVE = 5541 ;
public const int RPM_FILE_SAVE_AS = 5542 ;
public const int RPM_FILE_SAVE_AS_DESC = 5543 ;
public const int RPM_FILE_SAVE_DESC = 5544 ;
public const int RPM_FILE_SETUP = 5545 ;
public const int RPM_FILE_SETUP_PRINTER = 5546 ;
public const int RPM_FILE_SETUP_PRINTER_DESC = 5547 ;
public const int RPM_FILE_SETUP_REPORT = 5548 ;
public const int RPM_FILE_SETUP_REPORT_DESC = 5549 ;
public const int RPM_FILE_SETUP_REPORTPRO = 5550 ;
public const int RPM_FILE_SETUP_REPORTPRO_DESC = 5551 ;
public const int RPM_FILE_SETUP_SECTION = 5552 ;
public const int RPM_FILE_SETUP_SECTION_DESC = 5553 ;
public const int RPM_FILE_STANDARD_REPORT = 5554 ;
public const int RPM_FILE_STANDARD_REPORT_DESC = 5555 ;
public const int RPM_FILE_XTAB_WIZ = 5556 ;
public const int RPM_FILE_XTAB_WIZ_DESC = 5557 ;
public const int RPM_GROUPING = 5558 ;
public const int RPM_GROUPING_DESC = 5559 ;
public const int RPM_HELP = 5560 ;
public const int RPM_HELP_ABOUT = 5561 ;
public const int RPM_HELP_ABOUT_DESC = 5562 ;
public const int RPM_HELP_INDEX = 5565 ;
public const int RPM_HELP_INDEX_DESC = 5566 ;
public const int RPM_HELP_USING = 5567 ;
public const int RPM_HELP_USING_DESC = 5568 ;
public const int RPM_MENU_ALIGN = 5569 ;
public const int RPM_MENU_ALIGN_B = 5570 ;
public const int RPM_MENU_ALIGN_BB = 5571 ;
public const int RPM_MENU_ALIGN_BT = 5572 ;
public const int RPM_MENU_ALIGN_HC = 5573 ;
public const int RPM_MENU_ALIGN_L = 5574 ;
public const int RPM_MENU_ALIGN_LM = 5575 ;
public const int RPM_MENU_ALIGN_R = 5576 ;
public const int RPM_MENU_ALIGN_RM = 5577 ;
public const int RPM_MENU_ALIGN_T = 5578 ;
public const int RPM_MENU_ALIGN_VC = 5579 ;
public const int RPM_MENU_CHM = 5580 ;
public const int RPM_MENU_CVM = 5581 ;
public const int RPM_MENU_EVENH = 5582 ;
public const int RPM_MENU_SAME_HORZ = 5583 ;
public const int RPM_MENU_SAME_SIZE = 5584 ;
public const int RPM_MENU_SAME_VERT = 5585 ;
public const int RPM_ORDER = 5586 ;
public const int RPM_ORDER_DESC = 5587 ;
public const int RPM_TOOLS = 5588 ;
public const int RPM_TOOLS_DT = 5589 ;
public const int RPM_TOOLS_ELLIPSE = 5590 ;
public const int RPM_TOOLS_ELLIPSE_DESC = 5591 ;
public const int RPM_TOOLS_EMBEDDED = 5592 ;
public const int RPM_TOOLS_EMBEDDED_DESC = 5593 ;
public const int RPM_TOOLS_FIELD = 5594 ;
public const int RPM_TOOLS_FIELD_DESC = 5595 ;
public const int RPM_TOOLS_FIELD_WIZARD = 5596 ;
public const int RPM_TOOLS_FIELD_WIZARD_DESC = 5597 ;
public const int RPM_TOOLS_GRID = 5598 ;
public const int RPM_TOOLS_GRID_DESC = 5599 ;
public const int RPM_TOOLS_LINE = 5600 ;
public const int RPM_TOOLS_LINE_DESC = 5601 ;
public const int RPM_TOOLS_OI = 5602 ;
public const int RPM_TOOLS_OI_DESC = 5603 ;
public const int RPM_TOOLS_PICTURE = 5604 ;
public const int RPM_TOOLS_PICTURE_DESC = 5605 ;
public const int RPM_TOOLS_POINTER = 5606 ;
public const int RPM_TOOLS_POINTER_DESC = 5607 ;
public const int RPM_TOOLS_PROOF = 5608 ;
public const int RPM_TOOLS_PROOF_DESC = 5609 ;
public const int RPM_TOOLS_RECTANGLE = 5610 ;
public const int RPM_TOOLS_RECTANGLE_DESC = 5611 ;
public const int RPM_TOOLS_SNAP = 5612 ;
public const int RPM_TOOLS_SNAP_DESC = 5613 ;
public const int RPM_TOOLS_TEXT = 5614 ;
public const int RPM_TOOLS_TEXT_DESC = 5615 ;
public const int RPM_VARIABLES = 5616 ;
public const int RPM_VARIABLES_DESC = 5617 ;
public const int RPM_WINDOW = 5618 ;
public const int RPM_WINDOW_CASCADE = 5619 ;
public const int RPM_WINDOW_CASCADE_DESC = 5620 ;
public const int RPM_WINDOW_TILE = 5621 ;
public const int RPM_WINDOW_TILE_DESC = 5622 ;
public const int RPM_TOOLS_GRAPH = 5623 ;
public const int RPM_TOOLS_GRAPH_DESC = 5624 ;
public const int RPM_FILE_RECENT_FILES = 5625 ;
public const int RPM_FILE_RECENT_FILES_DESC = 5626 ;
public const int RPM_FILE_PRINT_EXPORT = 5627 ;
public const int RPM_FILE_PRINT_EXPORT_DESC = 5628 ;
public const int RPM_FILE_RECENT_EMPTY = 5629 ;
public const int RPM_WINDOW_TILEH = 5630 ;
public const int RPM_WINDOW_TILEH_DESC = 5631 ;
public const int RPM_EDIT_UNDO = 5632 ;
public const int RPM_EDIT_UNDO_DESC = 5633 ;
public const int RPM_FILE_SETUP_DESC = 5634 ;
public const int ZZZ_LAST_RPM_NUMBER = 5636 ;
public const string RP_PASSWORD_KEY = "";
public const int RP_UNDO_BUFFER = 10 ;
/// <summary>
/// Delegate set through RpRegisterErrorHandler. While it is not null, ShowErrorDlg passes each
/// error to it and shows no dialog of its own.
/// </summary>
public static RpErrorHandlerDelegate oErrorHandler ;
/// <summary>
/// Read and written here only through GetYieldRate and SetYieldRate. rpDataSourceDLLInit sets it
/// back to 100 and rpDataSourceDLLUnInit sets it to 0.
/// </summary>
public static int nYieldRate = 100 ;
/// <summary>
/// Current state ID, swapped by SetReportProState. ShowErrorDlg hands it to rpErrorDlg.InitParams
/// along with the error.
/// </summary>
public static uint nReportProState = 0 ;
public const int RPREPORT_CROSSTAB = 3 ;
public const int RPREPORT_LABEL = 2 ;
public const int RPREPORT_NORMAL = 1 ;
/// <summary>
/// Connection kinds that SetConnection accepts. CONNECTION_ODBC loads the SQL assembly and
/// CONNECTION_JASMINE the other data-source assembly; any other value makes SetConnection return
/// false.
/// </summary>
public const int CONNECTION_JASMINE = 2 ;
public const int CONNECTION_ODBC = 1 ;
/// <summary>
/// Attribute codes are grouped by number range: table 1001-1012, SQL query 2000-2017, SQL table
/// 3000, this query kind 4000-4006, report 10000-10012, print 11000-11037, section 12000-12021,
/// variable 13001-13005. CLASSNAME 1011 and CHILD_TABLES 1012 are shared by every data-source kind.
/// </summary>
public const int RP_JASQUERY_ATTR_CHILD_TABLES = 1012 ;
public const int RP_JASQUERY_ATTR_CLASSNAME = 1011 ;
public const int RP_JASQUERY_ATTR_DATABASE = 4000 ;
public const int RP_JASQUERY_ATTR_ENV_FILE = 4001 ;
public const int RP_JASQUERY_ATTR_POSTQUERY_ODQL = 4002 ;
public const int RP_JASQUERY_ATTR_PREQUERY_ODQL = 4003 ;
public const int RP_JASQUERY_ATTR_PWD = 4004 ;
public const int RP_JASQUERY_ATTR_UID = 4005 ;
public const int RP_JASQUERY_ATTR_WHERE = 4006 ;
public const int RP_JASQUERY_ATTR_ZZZ_LAST_USED = 4006 ;
/// <summary>
/// The print attributes are not listed in numeric order; for example, EXPORT_TYPE is 11036 and the
/// window class names are 11034 and 11035. RP_PRINT_ATTR_ZZZ_LAST_USED repeats the highest of them,
/// 11037.
/// </summary>
public const int RP_PRINT_ATTR_ALLPAGES = 11000 ;
public const int RP_PRINT_ATTR_COLLATE_COPIES = 11001 ;
public const int RP_PRINT_ATTR_COPIES = 11002 ;
public const int RP_PRINT_ATTR_DEFAULT_PAPER_SOURCE = 11003 ;
public const int RP_PRINT_ATTR_DISABLE_PRINT2FILE = 11004 ;
public const int RP_PRINT_ATTR_DUPLEX = 11005 ;
public const int RP_PRINT_ATTR_EXPORT_CAPTION = 11006 ;
public const int RP_PRINT_ATTR_EXPORT_FILE_NAME = 11007 ;
public const int RP_PRINT_ATTR_EXPORT_MESSAGE = 11008 ;
public const int RP_PRINT_ATTR_EXPORT_TYPE = 11036 ;
public const int RP_PRINT_ATTR_FROM_PAGE = 11009 ;
public const int RP_PRINT_ATTR_HIDE_PRINT2FILE = 11010 ;
public const int RP_PRINT_ATTR_MAX_PAGE = 11011 ;
public const int RP_PRINT_ATTR_MIN_PAGE = 11012 ;
public const int RP_PRINT_ATTR_NO_PAGENUMS = 11013 ;
public const int RP_PRINT_ATTR_PAGE_NUMS = 11014 ;
public const int RP_PRINT_ATTR_PREVIEW_CAPTION = 11015 ;
public const int RP_PRINT_ATTR_PREVIEW_MODAL = 11016 ;
public const int RP_PRINT_ATTR_PREVIEW_NOZOOM = 11017 ;
public const int RP_PRINT_ATTR_PREVIEW_PAGECOUNT = 11018 ;
public const int RP_PRINT_ATTR_PREVIEW_SHOW_MODE = 11037 ;
public const int RP_PRINT_ATTR_PREVIEW_WINDOW_CLASSNAME = 11035 ;
public const int RP_PRINT_ATTR_PREVIEW_ZOOM_MODE = 11019 ;
public const int RP_PRINT_ATTR_PRINT_CAPTION = 11020 ;
public const int RP_PRINT_ATTR_PRINT_JOB_TITLE = 11021 ;
public const int RP_PRINT_ATTR_PRINT_MESSAGE1 = 11022 ;
public const int RP_PRINT_ATTR_PRINT_MESSAGE2 = 11023 ;
public const int RP_PRINT_ATTR_PRINT_WINDOW_CLASSNAME = 11034 ;
public const int RP_PRINT_ATTR_PRINT2FILE = 11024 ;
public const int RP_PRINT_ATTR_PRINT2FILE_NAME = 11025 ;
public const int RP_PRINT_ATTR_PRINTER_DRIVER = 11026 ;
public const int RP_PRINT_ATTR_PRINTER_NAME = 11027 ;
public const int RP_PRINT_ATTR_PRINTER_PORT = 11028 ;
public const int RP_PRINT_ATTR_PROMPT_FOR_FILE = 11029 ;
public const int RP_PRINT_ATTR_PROMPT_FOR_PRINTDLG = 11030 ;
public const int RP_PRINT_ATTR_TO_PAGE = 11031 ;
public const int RP_PRINT_ATTR_YIELDAFTER = 11032 ;
public const int RP_PRINT_ATTR_ZZZ_LAST_USED = 11037 ;
public const int RP_RPT_ATTR_ANSI = 10006 ;
public const int RP_RPT_ATTR_CENTURY = 10007 ;
public const int RP_RPT_ATTR_COLLATION = 10009 ;
public const int RP_RPT_ATTR_CONNECTED = 10000 ;
public const int RP_RPT_ATTR_DATA_DICTIONARY = 10012 ;
public const int RP_RPT_ATTR_DELETED = 10008 ;
public const int RP_RPT_ATTR_DFLT_DATA_PATH = 10011 ;
public const int RP_RPT_ATTR_EPOCH = 10010 ;
public const int RP_RPT_ATTR_REPORT_DESCRIPTION = 10001 ;
public const int RP_RPT_ATTR_REPORT_FILE = 10002 ;
public const int RP_RPT_ATTR_REPORT_TITLE = 10003 ;
public const int RP_RPT_ATTR_SECTION_COUNT = 10004 ;
public const int RP_RPT_ATTR_SUPPORT_1_OF_N = 10005 ;
public const int RP_RPT_ATTR_ZZZ_LAST_USED = 10012 ;
/// <summary>
/// The COL_ entries 12015-12021 are numbered after the margin and paper entries, and
/// RP_SECTION_ATTR_ZZZ_LAST_USED repeats 12021.
/// </summary>
public const int RP_SECTION_ATTR_BOTTOM_MARGIN = 12000 ;
public const int RP_SECTION_ATTR_COL_COUNT = 12015 ;
public const int RP_SECTION_ATTR_COL_HEIGHT = 12016 ;
public const int RP_SECTION_ATTR_COL_HGAP = 12018 ;
public const int RP_SECTION_ATTR_COL_PER_REC = 12020 ;
public const int RP_SECTION_ATTR_COL_PRINT_ACROSS = 12021 ;
public const int RP_SECTION_ATTR_COL_VGAP = 12019 ;
public const int RP_SECTION_ATTR_COL_WIDTH = 12017 ;
public const int RP_SECTION_ATTR_FILTER_EXP = 12001 ;
public const int RP_SECTION_ATTR_LANDSCAPE = 12002 ;
public const int RP_SECTION_ATTR_LEFT_MARGIN = 12003 ;
public const int RP_SECTION_ATTR_PAPER_BIN = 12004 ;
public const int RP_SECTION_ATTR_PAPER_LENGTH = 12005 ;
public const int RP_SECTION_ATTR_PAPER_SIZE = 12006 ;
public const int RP_SECTION_ATTR_PAPER_WIDTH = 12007 ;
public const int RP_SECTION_ATTR_PRIMARY_TABLE = 12014 ;
public const int RP_SECTION_ATTR_RIGHT_MARGIN = 12008 ;
public const int RP_SECTION_ATTR_SORT_ORDER_TEXT = 12009 ;
public const int RP_SECTION_ATTR_SORT_ORDER_UNIQUE = 12010 ;
public const int RP_SECTION_ATTR_TOP_MARGIN = 12011 ;
public const int RP_SECTION_ATTR_VARIABLE_COUNT = 12012 ;
public const int RP_SECTION_ATTR_ZZZ_LAST_USED = 12021 ;
public const int RP_SQLQUERY_ATTR_CHILD_SQLTABLES = 2014 ;
public const int RP_SQLQUERY_ATTR_CHILD_TABLES = 1012 ;
public const int RP_SQLQUERY_ATTR_CLASSNAME = 1011 ;
public const int RP_SQLQUERY_ATTR_NULL_AS_DEFAULT = 2009 ;
public const int RP_SQLQUERY_ATTR_ODBC_SOURCE = 2000 ;
public const int RP_SQLQUERY_ATTR_PWD = 2001 ;
public const int RP_SQLQUERY_ATTR_SQL_COL_DELIM = 2002 ;
public const int RP_SQLQUERY_ATTR_SQL_DISTINCT = 2003 ;
public const int RP_SQLQUERY_ATTR_SQL_FILTER_WHERE = 2004 ;
public const int RP_SQLQUERY_ATTR_SQL_FROM = 2005 ;
public const int RP_SQLQUERY_ATTR_SQL_GROUP_BY = 2006 ;
public const int RP_SQLQUERY_ATTR_SQL_HAVING = 2007 ;
public const int RP_SQLQUERY_ATTR_SQL_ORDERBY = 2008 ;
public const int RP_SQLQUERY_ATTR_SQL_SELECT = 2015 ;
public const int RP_SQLQUERY_ATTR_SQL_TABLE_WHERE = 2010 ;
public const int RP_SQLQUERY_ATTR_SQL_UNION = 2011 ;
public const int RP_SQLQUERY_ATTR_SQL_USER_COLS = 2012 ;
public const int RP_SQLQUERY_ATTR_SQL_PARAM_NAMES = 2016 ;
public const int RP_SQLQUERY_ATTR_SQL_PARAM_VALUES = 2017 ;
public const int RP_SQLQUERY_ATTR_UID = 2013 ;
public const int RP_SQLQUERY_ATTR_ZZZ_LAST_USED = 2015 ;
public const int RP_SQLTABLE_ATTR_CHILD_TABLES = 1012 ;
public const int RP_SQLTABLE_ATTR_CLASSNAME = 1011 ;
public const int RP_SQLTABLE_ATTR_TABLE = 3000 ;
public const int RP_TABLE_ATTR_CHILD_TABLES = 1012 ;
public const int RP_TABLE_ATTR_CLASSNAME = 1011 ;
public const int RP_TABLE_ATTR_DRIVER = 1001 ;
public const int RP_TABLE_ATTR_FILTER_EXPRESSION = 1002 ;
public const int RP_TABLE_ATTR_INDEX_FILE = 1003 ;
public const int RP_TABLE_ATTR_INDEX_TAG = 1004 ;
public const int RP_TABLE_ATTR_SEEK_EXPRESSION = 1005 ;
public const int RP_TABLE_ATTR_START_REC = 1006 ;
public const int RP_TABLE_ATTR_TABLE = 1007 ;
public const int RP_TABLE_ATTR_WHILE_EXPRESSION = 1008 ;
public const int RP_TABLE_ATTR_WORK_AREA = 1009 ;
public const int RP_TABLE_ATTR_ZZZ_LAST_USED = 1012 ;
public const int RP_VARIABLE_ATTR_INIT_EXPRESSION = 13001 ;
public const int RP_VARIABLE_ATTR_NAME = 13002 ;
public const int RP_VARIABLE_ATTR_RESET_LEVEL = 13003 ;
public const int RP_VARIABLE_ATTR_UPDATE_EXPRESSION = 13004 ;
public const int RP_VARIABLE_ATTR_UPDATE_LEVEL = 13005 ;
public const string APPLICATION_NAME = "ReportPro 3";
public const string DEMO_NAME = "ReportPro 3 Demo";
public const bool DEMO_VERSION = false;
public const string LANGDLL = "RPENG309.DLL";
public const bool REPORTPRO = true;
public const string RP_INI_FILE = "RPWIN.INI";
public const bool RP_TRAP_ERRORS = true;
public const string SPLASHDLL = "rpSpl309.DLL";
public const char VER_RP_PRODUCTNAME = (char) '"';
public const char VER_RP_COPYRIGHT = (char) '"';
public const char VER_RP_COMPANY = (char) '"';
public const int RP_DATASOURCE_VERSION = 309 ;
public const string RP_SQL_DLL = "rpSQL309.DLL";
public const string RP_JAS_DLL = "rpJAS309.DLL";
public const string RP_RDD_DLL = "rpRDD309.DLL";
public const string RP_RUN_DLL = "rpRT309.DLL";
public const string RP_SPL_DLL = "rpSPL309.DLL";
public const string RP_DSN_DLL = "rpDSN309.DLL";
public const string RP_EXE = "rp309.EXE";
public const char VER_RP_FILE_VERSION_STR = (char) '"';
public const char VER_RP_FILE_VERSION = ' ';
public const string RP_PROGID = "ReportPro.Runtime";
public const string RP_PROGID_VERSION = "ReportPro.Runtime.39";
public const string RP_VERSION = "3.93";
public const string RP_REGVERSION = "3.9";
public const string RP_CLASSID = "{7610B471-BE49-11D0-877E-00609726A5CE}";
public const string RP_CLSIDTYPELIB = "{7610B470-BE49-11D0-877E-00609726A5CE}";
public const string RP_CLSIDINTERFACE = "{7610B472-BE49-11D0-877E-00609726A5CE}";
public const bool DESIGNENV = false;
public const bool BETA_VERSION = false;
/// <summary>
/// Crosstab summary codes 1 to 5 match the CT_FUNCTION_ codes. The CT_FIELD_ codes for row, column,
/// sum, total and tag run from 8001 to 8005.
/// </summary>
public const int CT_AVERAGE = 1 ;
public const int CT_FIELD_COL = 8002 ;
public const int CT_FIELD_ROW = 8001 ;
public const int CT_FIELD_SUM = 8003 ;
public const int CT_FIELD_TAG = 8005 ;
public const int CT_FIELD_TOTAL = 8004 ;
/// <summary>
/// Relation types are kept as one-character strings, "0" and "1", not as numbers. Code that
/// compares them must therefore compare text.
/// </summary>
public const string RDDRT_ONE2MANY = "0";
public const string RDDRT_ONE2ONE = "1";
public const int SWAPALIAS = 6 ;
public const int SWAPDBF = 2 ;
public const int SWAPNAME = 1 ;
public const int SWAPNTX = 3 ;
public const int SWAPRDD = 5 ;
public const int SWAPTAG = 4 ;
/// <summary>
/// Mouse action codes: 0 none, 1 draw, 2 drag, 3 plain stretch, 4 to 11 a stretch from one side or
/// corner (B, L, LB, LT, R, RB, RT, T), and 12 lasso.
/// </summary>
public const int ACTION_DRAG = 2 ;
public const int ACTION_DRAW = 1 ;
public const int ACTION_LASSO = 12 ;
public const int ACTION_NONE = 0 ;
public const int ACTION_STRETCH = 3 ;
public const int ACTION_STRETCH_B = 4 ;
public const int ACTION_STRETCH_L = 5 ;
public const int ACTION_STRETCH_LB = 6 ;
public const int ACTION_STRETCH_LT = 7 ;
public const int ACTION_STRETCH_R = 8 ;
public const int ACTION_STRETCH_RB = 9 ;
public const int ACTION_STRETCH_RT = 10 ;
public const int ACTION_STRETCH_T = 11 ;
public const int CT_COUNT = 2 ;
public const int CT_MAXIMUM = 3 ;
public const int CT_MINIMUM = 4 ;
public const int CT_SUM = 5 ;
/// <summary>
/// Text alignment codes: left 0, center 1, right 2, full 4. The value 3 is not used.
/// </summary>
public const int DT_CENTER = 1 ;
public const int DT_FULL = 4 ;
public const int DT_LEFT = 0 ;
public const int DT_RIGHT = 2 ;
public const int EA_COPY = 4 ;
public const int EA_CUT = 1 ;
public const int EA_DELETE = 3 ;
public const int EA_PASTE = 2 ;
/// <summary>
/// The hatch values are negative (-1 solid, -2 hollow), so they stay apart from any zero-based
/// hatch style index.
/// </summary>
public const int HS_HOLLOW = -2 ;
public const int HS_SOLID = -1 ;
public const int QUICKFILES = 12 ;
public const int RP_PICTURE_CLIP = 3 ;
public const int RP_PICTURE_SIZETO = 1 ;
public const int RP_PICTURE_STRETCH = 2 ;
public const int RP2_OBJECT = -3 ;
/// <summary>
/// Type IDs for the report objects. They are numbered 1 to 14 except for the pointer tool, which is
/// 99.
/// </summary>
public const int RPColField_ID = 9 ;
public const int RPEllipse_ID = 1 ;
public const int RPEmbeddedSection_ID = 7 ;
public const int RPField_ID = 2 ;
public const int RPFixedField_ID = 8 ;
public const int RPGraph_ID = 14 ;
public const int RPLine_ID = 3 ;
public const int RPPicture_ID = 4 ;
public const int RPPointer_ID = 99 ;
public const int RPRectangle_ID = 5 ;
public const int RPRowField_ID = 11 ;
public const int RPSumField_ID = 10 ;
public const int RPTagField_ID = 13 ;
public const int RPText_ID = 6 ;
public const int RPTotalField_ID = 12 ;
public const int RPD_DESC = 2 ;
public const int RPD_DRIVER = 3 ;
public const int RPD_ODBC = 4 ;
public const int RPD_TABLE = 1 ;
/// <summary>
/// EB_ENFORCE_ values are bit flags (logic 1, numeric 2, date 4, string 8), so "numeric or date" is
/// 2 | 4 = 6 and EB_ENFORCE_NONE = 0 means no type is enforced.
/// </summary>
public const int EB_ENFORCE_DATE = 4 ;
public const int EB_ENFORCE_LOGIC = 1 ;
public const int EB_ENFORCE_NONE = 0 ;
public const int EB_ENFORCE_NUMERIC = 2 ;
public const int EB_ENFORCE_STRING = 8 ;
/// <summary>
/// Each row is [display name, driver name, class name]. InitDataSourceList builds it from fixed
/// entries, the DataDrivers section of RpWin.INI, and any optional assemblies it finds.
/// </summary>
public static __Array aDataSourceList;
public static __Array aDBS;
/// <summary>
/// Cache of data-source assemblies loaded by LoadDataSourceDLL. Each row is [upper-trimmed file
/// name, Assembly].
/// </summary>
public static __Array aDSDLLs;
public static __Array aEFLDLLs;
public static __Array aFunctions;
/// <summary>
/// Registration table. An object's ID is its 1-based position here. Unregistered slots hold NIL,
/// and trailing NIL slots are cut off by UnRegisterObject.
/// </summary>
public static __Array aRegisteredObjs;
/// <summary>
/// Code block that rpErrorHandler evaluates when nErrorTrapCount is zero, meaning no guarded call
/// is running.
/// </summary>
public static __Usual bOldErrorHandler;
/// <summary>
/// Shared "suppress further error messages" flag. SetReportProErrorSuppression and ShowErrorDlg
/// read and write it.
/// </summary>
public static bool lSuppressMsg = false;
public const int DS_MAXTOKENS = 4 ;
public const int TOKEN_LEFTSEPPOS = 2 ;
public const int TOKEN_RIGHTSEPPOS = 3 ;
public const int TOKEN_STR = 1 ;
/// <summary>
/// Characters that end a token in NextTokenPos. The set includes '.', so "ORDERS.TOTAL" stops at
/// the dot, which is what ExpBlk_Search4Field and TagUsedFields look for. '[' and ']' are listed
/// too, but NextTokenPos handles them as quote marks before it checks this list.
/// </summary>
public const string DS_DELIMITERS = "$!&*()-+=[]{}<>,./@ ";
/// <summary>
/// cExpBlkLastMacro and oExpBlkError are returned by ExpBlkGetLastMacro and ExpBlkGetLastError.
/// Init and UnInit reset both.
/// </summary>
public static string cExpBlkLastMacro = String.Empty ;
/// <summary>
/// Count of active guarded calls. While it is above zero, rpErrorHandler throws WrappedException
/// instead of evaluating bOldErrorHandler.
/// </summary>
public static int nErrorTrapCount;
public static Exception oExpBlkError ;
/// <summary>
/// Module handle of the language library, or null when none is loaded. rpLangDLLName holds the name
/// it was loaded under, so SetRPLangDLL can skip a reload of the same file.
/// </summary>
public static unsafe void * rpLangDLL;
public static string rpLangDLLName = String.Empty ;
/// <summary>
/// Level symbols passed to VariablesReset (VR_: page, report, section) and VariablesUpdate (VU_:
/// body band, constant, page).
/// </summary>
public static readonly __Symbol VR_PAGE = (__Symbol)"Page";
public static readonly __Symbol VR_REPORT = (__Symbol)"Report";
public static readonly __Symbol VR_SECTION = (__Symbol)"Section";
public static readonly __Symbol VU_BODYBAND = (__Symbol)"BodyBand";
public static readonly __Symbol VU_CONSTANT = (__Symbol)"Constant";
public static readonly __Symbol VU_PAGE = (__Symbol)"Page";

/// <summary>
/// Imports the ANSI entry point LCMapStringA, so source and destination are byte strings passed as
/// __Psz pointers. _rpSKA and _rpSKD call it with a 1024-byte buffer and read the count it returns.
/// </summary>
[DllImport("KERNEL32", EntryPoint="LCMapStringA", ExactSpelling=true, CharSet=CharSet.Auto, SetLastError=true), SuppressUnmanagedCodeSecurity]
public static extern int LCMapString(uint Locale, uint dwMapFlags, 
	[ActualType(typeof(__Psz))] IntPtr lpSrcStr, int cchSrc, [ActualType(typeof(__Psz))] IntPtr lpDestStr, 
	int cchDest);

/// <summary>
/// Walks aFlds in order and returns the first rpRDDField whose cAbsName equals the sort order's
/// cName. Both are upper-cased and trimmed before comparing, so " orders.total" matches
/// "ORDERS.TOTAL". Returns null when nothing matches.
/// </summary>
public static object FindSortField(rpSortOrder oSortOrder,__Array aFlds) {
    rpRDDField x;
    var nLen = ALen(aFlds);
    for (uint nPos=1; nPos <= nLen; nPos++)
        {
        x = (rpRDDField)__Usual.ToObject(aFlds[(int)nPos - 1]);
        if (UpperTrim(x.cAbsName) == UpperTrim(oSortOrder.cName))
            return x;
        }
    return null;
}
/// <summary>
/// Returns true as soon as any rpSortOrder in the array has lDescending set, and false for an empty
/// array.
/// </summary>
public static bool HasDescendingSort(__Array aSortOrder) {
    var nLen = ALen(aSortOrder);
    for (uint nPos=1; nPos <= nLen; nPos++)
        if (((rpSortOrder)__Usual.ToObject(aSortOrder[(int)nPos - 1])).lDescending)
            return true;
    return false;
}
/// <summary>
/// Target of generated macro text. The first argument is used as the registration ID of an
/// rpBaseSection, and nEle as a 1-based index into that section's aVars. For example, (3, 2)
/// returns uValue of the second variable of the object registered as 3. Both arguments must be in
/// range, because neither is checked.
/// </summary>
[ClipperCallingConvention(new string[] { "nVarID", "nEle" })]
public static __Usual rpVarValue(params __Usual[] args) {
     __Usual nVarID = args != null && args.Length >= 1 ? args[0] : __Usual._NIL;
     __Usual nEle = args != null && args.Length >= 2 ? args[1] : __Usual._NIL;
     rpBaseSection oSect;
     rpVariable oVar;
        oSect=(rpBaseSection)GetRegisteredObject((uint)nVarID);
        oVar=(rpVariable)__Usual.ToObject(oSect.aVars[(int)nEle - 1]);
        return oVar.uValue;
}
/// <summary>
/// Calls Reset on every rpVariable with the given level symbol, such as VR_PAGE. Each variable
/// decides for itself whether that level applies to it.
/// </summary>
public static void VariablesReset(__Array aVars,__Symbol symReset) {
    uint nLen;
    if ((nLen=ALen(aVars)) > 0)
        for (uint nPos=1; nPos <= nLen; nPos++)
            ((rpVariable)__Usual.ToObject(aVars[(int)nPos - 1])).Reset(symReset);
}
/// <summary>
/// Calls Update on each rpVariable in array order with the given level symbol, such as VU_BODYBAND.
/// Variables whose update expression reads an earlier variable therefore see its new value.
/// </summary>
public static void VariablesUpdate(__Array aVars,__Symbol symUpdate) {
    uint nLen;
    if ((nLen=ALen(aVars)) > 0)
        for (uint nPos=1; nPos <= nLen; nPos++)
            {
            rpVariable x = (rpVariable)__Usual.ToObject(aVars[(int)nPos - 1]);
            x.Update(symUpdate);
            }
}
/// <summary>
/// Looks up a field in the two-column list built by DDGetFieldList. It matches the trimmed cFld
/// against column 2 and, on a hit, puts column 1 into cName. Without lCaseSensitive the search text
/// is upper-cased, which matches how DDGetFieldList stores column 2, so both calls need the same
/// flag. Returns false and leaves cName untouched when there is no match.
/// </summary>
public static bool DDFindFieldName(string cFld,__Array aFlds,bool lCaseSensitive,ref string cName) {
    if (lCaseSensitive)
            cFld = AllTrim(cFld);
        else
            cFld = UpperTrim(cFld);
        uint nLen = ALen(aFlds);
        for (uint nPos=1; nPos <= nLen; nPos++)
            if (aFlds[(int)nPos - 1 , 1] == (__Usual)cFld)
                {
                cName = (string)aFlds[(int)nPos - 1 , 0];
                return true;
                }
        return false;
}
/// <summary>
/// Reads the "&lt;table&gt;:FIELDS" section of the INI file named by cDataDict. It splits each
/// value at the first comma into [first token, second token], overwriting the key/value pairs in
/// place. Returns null when the section is empty or missing.
/// </summary>
public static __Array DDGetFieldList(string cDataDict,string cTableName,bool lCaseSensitive) {
    cIniFile oDD;
    __Array aFields;
    string cSep = String.Empty;
    string x = String.Empty;
    uint nLen;
        oDD = new cIniFile(cDataDict);
        aFields = oDD.GetSection(cTableName + ":FIELDS");
        if ((nLen=ALen(aFields)) == 0)
            return null;
        cSep = ",";
        for (uint nPos=1; nPos <= nLen; nPos++)
            {
            x = (string)aFields[(int)nPos - 1 , 1];
            // For the value "CustName, CUST_NM", column 1 becomes "CustName" and column 2 becomes
            // "CUST_NM". Without lCaseSensitive, column 2 is upper-cased.
            aFields[(int)nPos - 1 , 0] = AllTrim(Token(ref x , ref cSep , 1));
            if (lCaseSensitive)
                aFields[(int)nPos - 1 , 1] = AllTrim(Token(ref x , ref cSep , 2));
            else
                aFields[(int)nPos - 1 , 1] = UpperTrim(Token(ref x , ref cSep , 2));
            }
        return aFields;
}
/// <summary>
/// Rebuilds aDataSourceList from scratch: fixed DBF driver entries first, then user entries from
/// RpWin.INI in the module path, then an entry for each optional data-source assembly found next to
/// the module. Any earlier contents are discarded.
/// </summary>
public static void InitDataSourceList() {
    cIniFile oRpWin;
    string cPath;
    string cLeft = String.Empty;
    string cValue = String.Empty;
    string cDriver = String.Empty;
    string cClass = String.Empty;
        cPath = FunctionLibraryManager.ModulePath();
        oRpWin = new cIniFile(cPath + "RpWin.INI");
        // Built-in rows for the XSharp DBF drivers and the ADS-family drivers. All of them use the
        // rpRDDTable class.
        aDataSourceList = new __Array(new __Usual[] {
		(__Usual)(new __Array(new __Usual[] {
		(__Usual)("Foxpro (CDX)"),
		(__Usual)("DBFCDX"),
		(__Usual)("rpRDDTable")
		})),
		(__Usual)(new __Array(new __Usual[] {
		(__Usual)("Clipper (NTX)"),
		(__Usual)("DBFNTX"),
		(__Usual)("rpRDDTable")
		})),
		(__Usual)(new __Array(new __Usual[] {
		(__Usual)("dBase\t(MDX)"),
		(__Usual)("DBFMDX"),
		(__Usual)("rpRDDTable")
		})),
		(__Usual)(new __Array(new __Usual[] {
		(__Usual)("Advantage (ADT)"),
		(__Usual)("ADSADT"),
		(__Usual)("rpRDDTable")
		})),
		(__Usual)(new __Array(new __Usual[] {
		(__Usual)("Advantage (CDX)"),
		(__Usual)("AXDBFCDX"),
		(__Usual)("rpRDDTable")
		})),
		(__Usual)(new __Array(new __Usual[] {
		(__Usual)("Advantage (NTX)"),
		(__Usual)("AXDBFNTX"),
		(__Usual)("rpRDDTable")
		})),
		(__Usual)(new __Array(new __Usual[] {
		(__Usual)("Advantage (VFP)"),
		(__Usual)("AXDBFVFP"),
		(__Usual)("rpRDDTable")
		}))
		});
        // Each entry in [DataDrivers] holds "display name,driver,class". An entry such as "My
        // Driver,MYRDD" has no class and gets rpRDDTable. Empty values are skipped.
        __Array aData = oRpWin.GetSection("DataDrivers");
        uint nLen = ALen(aData);
        for (uint nPos=1; nPos <= nLen; nPos++)
            {
            cValue = (string)aData[(int)nPos - 1 , 1];
            if (!Empty(cValue))
                {
                // TokenInit replaces each comma with the separator character, so the three
                // TokenNext calls return the fields in order. String quoting is not honoured here
                // (lIgnoreStrings is false), so a comma inside quotes still splits.
                TokenInit(ref cValue , "," , false);
                cLeft = TokenNext(ref cValue);
                cDriver = TokenNext(ref cValue);
                cClass = TokenNext(ref cValue);
                if (Empty(cClass))
                    cClass = "rpRDDTable";
                AAdd(aDataSourceList , (__Usual)new __Array(new __Usual[] {cLeft , cDriver , cClass}));
                }
            }
        // An optional source is offered only when its assembly file exists in the module path. Its
        // row has an empty driver name and names the query class that handles it.
        if (File(cPath + "ReportPro3.Jasmine.DLL"))
            AAdd(aDataSourceList , (__Usual)new __Array(new __Usual[] {"Jasmine Database" , "" , "rpJasQuery"}));
        if (File(cPath + "ReportPro3.Sql.DLL"))
            AAdd(aDataSourceList , (__Usual)new __Array(new __Usual[] {"SQL Data Source" , "" , "rpSQLQuery"}));
        if (File(cPath + "ReportPro3.Advantage.DLL"))
            AAdd(aDataSourceList , (__Usual)new __Array(new __Usual[] {"Advantage Data Source" , "" , "rpADSQuery"}));
        return ;
}
/// <summary>
/// Makes sure the assembly behind a data-source class is loaded. "RPSQLQUERY" maps to the SQL
/// assembly, and "RPJASQUERY" and "RPJASMINEQUERY" map to the other one. The name is trimmed and
/// upper-cased first, so "rpSqlQuery " matches.
/// </summary>
public static bool LoadDataSourceClassDLL(string cClassName) {
    string cDLL = String.Empty;
    cClassName = UpperTrim(cClassName);
    switch (cClassName)
        {
        case "RPSQLQUERY":
            cDLL = "ReportPro3.Sql.DLL";
            break;
        case "RPJASQUERY":
        case "RPJASMINEQUERY":
            cDLL = "ReportPro3.Jasmine.DLL";
            break;
        // Any other class, such as rpRDDTable, needs no extra assembly, so it counts as loaded.
        default:
            return true;
        }
    // False only when LoadDataSourceDLL returns null, which happens when the file is missing from
    // the module path.
    return LoadDataSourceDLL(cDLL)!=null;
}
/// <summary>
/// Loads a data-source assembly from the module path once and caches it. The name is upper-trimmed,
/// so "ReportPro3.Sql.DLL" and "REPORTPRO3.SQL.DLL" share one cache row. A first load calls the
/// assembly's static rpDataSourceDLLInit.
/// </summary>
public static Assembly LoadDataSourceDLL(string cDLL) {
    Assembly oDLL=default;
    if (aDSDLLs==null)
        aDSDLLs = new __Array(new __Usual[0]);
    cDLL = UpperTrim(cDLL);
    // Finds a cache row whose first column equals the upper-trimmed name. A result of 0 means the
    // assembly has not been cached yet.
    uint nPos=AScan(aDSDLLs ,new __Usual(new CodeBlock2(new UnaryFunction<__Usual, __Usual>(x => ((__Array)x)[0] == (__Usual)cDLL), "{|x| x[1]==cDLL}")));
    if (nPos>0)
        oDLL = (Assembly)__Usual.ToObject(aDSDLLs[(int)nPos - 1 , 1]);
    else
        if (System.IO.File.Exists(FunctionLibraryManager.ModulePath() + cDLL))
            {
            oDLL = Assembly.LoadFile(FunctionLibraryManager.ModulePath() + cDLL);
            if (oDLL!=null)
                {
                // A row is added to aDSDLLs only after the init method is found and invoked. An
                // assembly without that method is still returned, but it is not cached, so the
                // next call loads it again.
                var oInit = GetMethodFromAssembly(oDLL , "rpDataSourceDLLInit");
                if (oInit!=null)
                    {
                    oInit.Invoke(null , null);
                    AAdd(aDSDLLs ,(__Usual)new __Array(new __Usual[] {cDLL , new __Usual(oDLL)}));
                    }
                }
            }
    return oDLL;
}
/// <summary>
/// Resets every library global to its starting value, then reads settings and builds the lookup
/// tables: language library, driver list, expression function array, and the libraries started by
/// FunctionLibraryManager.InitEFLs. Returns true.
/// </summary>
public static unsafe bool rpDataSourceDLLInit() {
    string cPath;
    // Clear all Library Globals
    aDataSourceList = null;
    aDBS = null;
    aDSDLLs = null;
    aEFLDLLs = null;
    aFunctions = null;
    aRegisteredObjs = null;
    bOldErrorHandler = __Usual._NIL;
    lSuppressMsg = false;
    nErrorTrapCount = 0;
    nReportProState = 0;
    nYieldRate = 100;
    rpLangDLL = null;
    rpLangDLLName = "";
    oExpBlkError = null;
    cExpBlkLastMacro = "";
    if (bOldErrorHandler == __Usual._NIL)
        nErrorTrapCount = 0;
    // Read rpWin.ini
    cPath = FunctionLibraryManager.ModulePath();
    string cLangDLL;
    cIniFile oRpWin = null;
    // RpWin.INI is taken from the module path first, then from WorkDir(). If neither has one, a
    // cIniFile is still built on the bare name, so later GetString calls fall back to their
    // defaults.
    if (File(cPath + "RpWin.INI"))
        oRpWin = new cIniFile(cPath + "RpWin.INI");
    else
        if (File(WorkDir() + "RpWin.INI"))
            oRpWin = new cIniFile(WorkDir() + "RpWin.INI");
        else
            oRpWin = new cIniFile("RpWin.ini");
    // The [Environment] LanguageDLL key picks the language library. Without that key,
    // ReportPro3.Language.DLL in the module path is used.
    cLangDLL = oRpWin.GetString("Environment","LanguageDLL" , cPath + "ReportPro3.Language.DLL");
    SetRPLangDLL(cLangDLL);
    // DB Drivers
    InitDataSourceList();
    // User defined functions
    FunctionLibraryManager.InitExpFunctionArray();
    // EFLs
    FunctionLibraryManager.InitEFLs(oRpWin , cPath);
    // All done
    return true;
}
/// <summary>
/// Frees what rpDataSourceDLLInit set up and clears the globals. aDBS is left as an empty array
/// rather than null, and the yield rate as 0.
/// </summary>
public static unsafe void rpDataSourceDLLUnInit() {
    FunctionLibraryManager.FreeEFLs();
    FunctionLibraryManager.FreeRPDataSourceDLLs();
    // Free Language DLL Handle
    SetRPLangDLL("");
    // Clear all Library Globals
    aDataSourceList = null;
    aDBS = new __Array(new __Usual[0]);
    aDSDLLs = null;
    aEFLDLLs = null;
    aFunctions = null;
    aRegisteredObjs = null;
    bOldErrorHandler = __Usual._NIL;
    lSuppressMsg = false;
    nErrorTrapCount = 0;
    nReportProState = 0;
    nYieldRate = 0;
    rpLangDLL = null;
    rpLangDLLName = "";
    oExpBlkError = null;
    cExpBlkLastMacro = "";
    return ;
}
public static int rpDataSourceDLLVersion() {
    return 306;
}
/// <summary>
/// Loads the assembly for the connection type and calls that assembly's static SetConnection with
/// the same four arguments. Returns false when the type is unknown or the assembly cannot be
/// loaded.
/// </summary>
public static bool SetConnection(uint nType,string cName,IntPtr hHandle1,IntPtr hHandle2) {
    Assembly oDLL=default;
    if (nType == CONNECTION_ODBC)   // ODBC
        oDLL = LoadDataSourceDLL("ReportPro3.Sql.DLL");
    else
        if (nType == CONNECTION_JASMINE)// JASMINE
            oDLL = LoadDataSourceDLL("ReportPro3.Jasmine.DLL");
    MethodInfo oFunc;
    object oRetVal = null;
    if (oDLL == null)
        return false;
    oFunc = GetMethodFromAssembly(oDLL , "SetConnection");
    if (oFunc!=null)
        oRetVal = oFunc.Invoke(null ,new object[]  {nType , cName , hHandle1 , hHandle2});
    return (bool)oRetVal;
}
public static __Array GenFunctions() {
    return aFunctions;
}
/// <summary>
/// Searches the types of each module in the assembly for a public static method with the given
/// name, ignoring case. Returns null when no type has one.
/// </summary>
public static MethodInfo GetMethodFromAssembly(Assembly oAssembly,string sFunction) {
    System.Type[] t;
    System.Type oType;
    MethodInfo oMethod=null;
    var oModules = oAssembly.GetModules();
    for (int i = 1; i <= oModules.Length; i++)
        {
        t = oModules[i-1].GetTypes();
        for (int x = 1; x <= t.Length; x++)
            {
            oType = t[x-1];
            oMethod = oType.GetMethod(sFunction,BindingFlags.Static | BindingFlags.Public | BindingFlags.IgnoreCase);
            if (oMethod!=null)
                break;
            }
        }
    return oMethod;
}
/// <summary>
/// Reads the file into memory and loads the assembly from those bytes, so the file itself is not
/// kept open by the load.
/// </summary>
public static Assembly RPVulcanLoadLibrary(string cFileName) {
    Assembly loadAssembly;
    var readAllBytes = System.IO.File.ReadAllBytes(cFileName);
    loadAssembly = Assembly.Load(readAllBytes);
    // run the RunInitProcs method if it exists, to have the main script executed in declaration order
    Object[] customAttributes = loadAssembly.GetCustomAttributes(typeof(CompilerVersionAttribute), false);
    if (customAttributes.Length>0)
        {
        var modules = loadAssembly.GetModules();
        System.Reflection.Module oModule =  modules[0];
        var method = oModule.GetMethod("RunInitProcs");
        method.Invoke(null,null);
        }
    return loadAssembly;
}
/// <summary>
/// DecErrorTrapCount and IncErrorTrapCount must be used in pairs around a guarded call, as
/// OpenRDDIndexValid does. A missing decrement keeps rpErrorHandler in throwing mode.
/// </summary>
public static void DecErrorTrapCount() {
    nErrorTrapCount--;
}
public static void IncErrorTrapCount() {
    nErrorTrapCount++;
}
/// <summary>
/// Error-block entry point. With no guarded call running (nErrorTrapCount == 0), it returns
/// whatever the saved handler in bOldErrorHandler returns. Otherwise it throws WrappedException
/// carrying the error object, which the catch blocks of ExecuteCodeBlock, ExecuteTransformCodeBlock
/// and OpenRDDIndexValid then take.
/// </summary>
[ClipperCallingConvention(new string[] { "oError" })]
public static __Usual rpErrorHandler(params __Usual[] args) {
    __Usual oError = args != null && args.Length >= 1 ? args[0] : __Usual._NIL;
    if (nErrorTrapCount == 0)
        return Eval(bOldErrorHandler , oError);
    else
    	{
		throw new WrappedException(__Usual.ToObject(oError));
    	}
}
/// <summary>
/// Builds a multi-line text from an error, adding one "\r\n"-ended line for each part that is set.
/// For example, a Gencode, the description "Field not found" and the argument "NAME" give two
/// "Description:" lines followed by "Argument: NAME". Returns an empty string for a null error.
/// </summary>
public static string ErrorDescription(XSharp.Error oError) {
    var cRetVal = "";
    cRetVal = ""+"";
    if (oError == null)
        return cRetVal;
    if (oError.Gencode != 0)
        cRetVal += "Description: " + ErrString(oError.Gencode) + "\r\n";
    if (!Empty(oError.Description))
        cRetVal += "Description: " + oError.Description + "\r\n";
    if (!Empty(oError.SubCodeText))
        cRetVal += "Subsystem Error: " + oError.SubCodeText + "\r\n";
    if (!Empty(oError.Arg))
        cRetVal += "Argument: " + oError.Arg + "\r\n";
    return cRetVal;
}
/// <summary>
/// Sets the suppression flag and returns the old value, so a caller can restore it afterwards with
/// a second call.
/// </summary>
public static bool SetReportProErrorSuppression(bool lValue) {
    bool lOriginal;
    lOriginal = lSuppressMsg;
    lSuppressMsg = lValue;
    return lOriginal;
}
/// <summary>
/// Replaces the current state ID and returns the previous one, for the same save-and-restore
/// pattern as SetReportProErrorSuppression.
/// </summary>
public static uint SetReportProState(uint nID) {
    uint nOriginal;
    nOriginal = nReportProState;
    nReportProState = nID;
    return nOriginal;
}
/// <summary>
/// Installs a new error delegate and returns the old one. Passing null sends errors back to the
/// built-in rpErrorDlg.
/// </summary>
public static RpErrorHandlerDelegate RpRegisterErrorHandler(RpErrorHandlerDelegate oDelegate) {
    RpErrorHandlerDelegate oOriginal;
    oOriginal = oErrorHandler;
    oErrorHandler = oDelegate;
    return oOriginal;
}
/// <summary>
/// Shows or forwards an error. The shared suppression flag only takes part when lHonorSuppress is
/// true; otherwise the flag is neither read for the decision nor changed.
/// </summary>
public static unsafe void ShowErrorDlg(XSharp.Error oError,bool lHonorSuppress) {
    int res;
    if (oErrorHandler!= null )
        {
        // When suppression is honoured, the flag becomes true if it was already set or the
        // delegate returned non-zero. It ends up false only when it was false and the delegate
        // returned 0.
        res = oErrorHandler(oError, lHonorSuppress, lSuppressMsg);
        if (lHonorSuppress)
            if (lSuppressMsg || res != 0)
                lSuppressMsg = true;
            else
                lSuppressMsg = false;
        }
    else
        {
        bool lShowDlg;
        if (lHonorSuppress)
            lShowDlg = ! lSuppressMsg;
        else
            lShowDlg = true;
        if (lShowDlg)
            {
            cWindow oLastWindow;
            // Starts from the active window and climbs through Parent until it finds a visible
            // one, so the dialog gets a visible owner. If none is found, oLastWindow ends as null.
            var winHandle = VOWin32APILibrary.Functions.GetActiveWindow();
            oLastWindow = WindowObjectFromHandle((IntPtr)winHandle); 
            while (oLastWindow!= null  && !oLastWindow.IsVisible())
                oLastWindow = oLastWindow.Parent;
            rpErrorDlg oNewDlg = new rpErrorDlg(new __Usual(oLastWindow));
            oNewDlg.InitParams(nReportProState , oError , lHonorSuppress);
            if (lHonorSuppress)
                lSuppressMsg = oNewDlg.SuppressErrors;
            }
        }
}
/// <summary>
/// Loads string resource nID from the module handle into a 512-byte pinned buffer and converts the
/// nRes bytes that LoadString reports. It returns "" when LoadString reports fewer than 1
/// character, for example when the ID is not in the library.
/// </summary>
public static unsafe string LoadResString(string sDefault,uint nID,void* rpLangDLL) {
	Byte[] cBuffer = new Byte[512];
    fixed(Byte* pBuffer = &cBuffer[0])   {
    int nRes;
    string cRetVal = "";
    if ((nRes = VOWin32APILibrary.Functions.LoadString(rpLangDLL , nID , new __Psz((IntPtr)pBuffer) , 512))<1)
        return "";
    cRetVal = Mem2String((IntPtr)pBuffer , (uint)nRes);
    return cRetVal;
    }
}
public static unsafe void * rpLangDLLHandle() {
    return rpLangDLL;
}
/// <summary>
/// Returns "" while no language library is loaded, so captions and messages built from resource IDs
/// come out blank rather than failing.
/// </summary>
public static unsafe string rpLangString(uint nID) {
    if ((IntPtr)rpLangDLL!=IntPtr.Zero)
        return LoadResString("" , nID , rpLangDLL);
    else
        return "";
}
/// <summary>
/// Switches the language library. The same name in any case or padding returns true at once without
/// reloading. A different name frees the old handle first, and "" just unloads. If the load fails,
/// the handle and name stay cleared, a fixed English error box is shown (resource strings are
/// unavailable at that point), and the method returns false.
/// </summary>
public static unsafe bool SetRPLangDLL(string cDLL) {
    if (UpperTrim(rpLangDLLName) == UpperTrim(cDLL))
        return true;
    if ((IntPtr)rpLangDLL != IntPtr.Zero)
        VOWin32APILibrary.Functions.FreeLibrary(rpLangDLL);
    rpLangDLL = null;
    rpLangDLLName = "";
    if (cDLL == "")
        return true;
    rpLangDLL = cmLoadLibrary(cDLL);
    if ((IntPtr)rpLangDLL == IntPtr.Zero)
        {
        ErrorMsg(__Usual._NIL , "Error!" , "Cannot load language library: " + cDLL);
        return false;
        }
    else
        {
        rpLangDLLName = cDLL;
        return true;
        }
}
/// <summary>
/// Returns the 1-based ID of oObj in aRegisteredObjs. An object already present keeps its existing
/// ID; a new one is appended and gets the new length. NIL holes left by UnRegisterObject are not
/// filled, so IDs of objects still registered never change.
/// </summary>
public static uint RegisterObject(object oObj) {
    if (aRegisteredObjs==null)
        aRegisteredObjs = new __Array(new __Usual[0]);
    uint nPos = AScan(aRegisteredObjs , new __Usual( oObj));
    if (nPos == 0)
        {
        AAdd(aRegisteredObjs , new __Usual( oObj));
        nPos = ALen(aRegisteredObjs);
        }
    return nPos;
}
/// <summary>
/// Clears slot nID, then trims trailing NIL slots. For example, with IDs 1-3 registered: removing 2
/// leaves the length at 3; removing 3 then cuts both empty slots, so the length drops to 1 and the
/// next RegisterObject returns 2. IDs of 0 or past the end are ignored.
/// </summary>
public static void UnRegisterObject(uint nID) {
    if (nID > 0 && nID <= ALen(aRegisteredObjs))
        {
        aRegisteredObjs[(int)nID - 1] = __Usual._NIL;
        while (ALen(aRegisteredObjs) > 0 && ATail(aRegisteredObjs) == __Usual._NIL)
            ASize(aRegisteredObjs , ALen(aRegisteredObjs) - 1);
        }
}
/// <summary>
/// nID must be between 1 and the current length. Position nID - 1 is read without a check, and an
/// unregistered slot gives a null object.
/// </summary>
public static object GetRegisteredObject(uint nID) {
    object oRetVal;
    oRetVal = __Usual.ToObject(aRegisteredObjs[(int)nID - 1]);
    return oRetVal;
}
/// <summary>
/// Evaluates a code block as a guarded call. Raising nErrorTrapCount makes rpErrorHandler throw,
/// and the catch turns any failure into NIL. The finally block restores the count even when Eval
/// throws. A NIL block returns NIL without being evaluated.
/// </summary>
public static __Usual ExecuteCodeBlock(__Usual bBlk) {
    __Usual uRetVal;
    if (IsNil(bBlk))
        return __Usual._NIL;
    nErrorTrapCount += 1;
try{
uRetVal = Eval(bBlk);
}   catch { 
uRetVal = __Usual._NIL;
} finally 
{
        nErrorTrapCount -= 1;
}
    return uRetVal;
}
/// <summary>
/// Evaluates the block and formats the result: AsString when cPicture is empty, Transform
/// otherwise. Failures are turned into text instead of being thrown, and the trap count is restored
/// in finally.
/// </summary>
public static string ExecuteTransformCodeBlock(__Usual bBlk,string cPicture) {
    __Usual uRetVal = __Usual._NIL;
    string cRetVal = String.Empty;
    if (IsNil(bBlk))
        return "";
    nErrorTrapCount += 1;
try{
uRetVal = Eval(bBlk);
if (cPicture == "")
                cRetVal = AsString(uRetVal);
            else
                cRetVal = Transform(uRetVal , cPicture);
}   catch (OverflowException) {
                cRetVal = AsString(uRetVal);
}   catch (Exception  oErr) {
cRetVal = "Error: " + oErr.Message;
} finally 
{
        nErrorTrapCount -= 1;
}
return cRetVal;
    }
/// <summary>
/// Called from macro text that ExpBlk_Search4Function builds. nDS is used as the registration ID of
/// an rpRDDTable, and nFld is passed on to its FieldGet as an int, including the negative numbers
/// that function emits.
/// </summary>
[ClipperCallingConvention(new string[] { "nDS", "nFld" })]
public static __Usual RPDSGetField(params __Usual[] args) {
    __Usual nDS = args != null && args.Length >= 1 ? args[0] : __Usual._NIL;
    __Usual nFld = args != null && args.Length >= 2 ? args[1] : __Usual._NIL;
    rpRDDTable oSect=(rpRDDTable)__Usual.ToObject(aRegisteredObjs[(int)nDS - 1]);
    return oSect.FieldGet((int)nFld);
}
/// <summary>
/// Reads field nFld of work area nArea. __pushWorkarea selects the area and __popWorkarea selects
/// the previous one again, so the caller's selected area is left unchanged.
/// </summary>
[ClipperCallingConvention(new string[] { "nArea", "nFld" })]
public static __Usual rpFieldGet(params __Usual[] args) {
    __Usual nArea = args != null && args.Length >= 1 ? args[0] : __Usual._NIL;
    __Usual nFld = args != null && args.Length >= 2 ? args[1] : __Usual._NIL;
    __Usual uRetVal = __Usual._NIL;
    __pushWorkarea(nArea);
    VoDbFieldGet((uint)nFld , ref uRetVal);
    __popWorkarea();
    return uRetVal;
}
/// <summary>
/// Returns b when a converts to true and c otherwise. Unlike the IIF operator, both b and c have
/// already been evaluated by the time this function runs.
/// </summary>
[ClipperCallingConvention(new string[] { "a", "b", "c" })]
public static __Usual RPIIF(params __Usual[] args) {
    __Usual a = args != null && args.Length >= 1 ? args[0] : __Usual._NIL;
    __Usual b = args != null && args.Length >= 2 ? args[1] : __Usual._NIL;
    __Usual c = args != null && args.Length >= 3 ? args[2] : __Usual._NIL;
    return (bool)a? b : c;
}
/// <summary>
/// Thin wrappers over the GUI library's message boxes. Each builds the box with parent, caption and
/// text and shows it right away.
/// </summary>
public static void ErrorMsg(__Usual oParent,string cCaption,string cMessage) {
    cErrorBox oErrorBox = new cErrorBox(oParent ,cCaption ,cMessage);
    oErrorBox.Show();
}
public static void InfoMsg(__Usual oParent,string cCaption,string cMessage) {
    cInfoBox oInfoBox = new cInfoBox(oParent ,cCaption ,cMessage);
    oInfoBox.Show();
}
/// <summary>
/// Shows a question box with Yes and No buttons and returns true only for DialogResult.Yes. Closing
/// the box any other way counts as No.
/// </summary>
public static bool YesNo(__Usual oParent,string cCaption,string cMessage) {
    cTextBox oTextBox = new cTextBox(oParent,cCaption,cMessage,(int)System.Windows.Forms.MessageBoxIcon.Question | (int)System.Windows.Forms.MessageBoxButtons.YesNo);
    int uRetVal = oTextBox.Show();
    return uRetVal == (int)System.Windows.Forms.DialogResult.Yes;
}
/// <summary>
/// Returns the DialogResult as a raw number, so callers compare it against DialogResult.Yes, No or
/// Cancel.
/// </summary>
public static uint YesNoCancel(__Usual oParent,string cCaption,string cMessage) {
    cTextBox oTextBox = new cTextBox(oParent,cCaption,cMessage,(int)System.Windows.Forms.MessageBoxIcon.Question | (int)System.Windows.Forms.MessageBoxButtons.YesNoCancel);
    int nRetVal = oTextBox.Show();
    return (uint)nRetVal;
}
/// <summary>
/// Index key for memo fields, as emitted by xFld2String for type "M". The key is always 80
/// characters: NIL gives 80 spaces, shorter text is upper-cased and padded (for example "abc" gives
/// "ABC" plus 77 spaces), and longer text is cut to its first 80 characters.
/// </summary>
[ClipperCallingConvention(new string[] { "cValue" })]
public static __Usual _rpMemoNtxKey(params __Usual[] args) {
    __Usual cValue = args != null && args.Length >= 1 ? args[0] : __Usual._NIL;
        if (IsNil(cValue))
            return Space(80);
        cValue = Upper((string)cValue);
        if (SLen((string)cValue) < 80)
            return PadR(cValue , 80 , " ");
        else
            return Left((string)cValue , 80);
}
/// <summary>
/// Turns a value into the byte string that LCMapString writes, for use as an index key. Non-string
/// values go through AsString first. The last byte of the reported length is dropped, so for nLen =
/// 9 the key holds 8 bytes.
/// </summary>
[ClipperCallingConvention(new string[] { "xValue" })]
public static unsafe __Usual _rpSKA(params __Usual[] args) {
    __Usual xValue = args != null && args.Length >= 1 ? args[0] : __Usual._NIL;
    List<IntPtr> pszList = new List<IntPtr>();
    try
    {
        string cTemp = String.Empty;
        byte[] cString = new byte[1024];
        fixed(byte* pString = &cString[0]) {
        int nLen;
        if (IsString(xValue))
            cTemp = (string)xValue;
        else
            cTemp = AsString(xValue);
        // The destination size passed is 1023, one less than the buffer, so a full result never
        // reaches the last byte of cString.
        nLen = LCMapString(2048 , 1024 , CompilerServices.String2Psz(cTemp , pszList), (int)SLen(cTemp) , (IntPtr)pString , 1024-1);
        // The mapping fails with 0 for an empty value, which then has an empty key.
        if (nLen > 0)
            cTemp = Mem2String((IntPtr)pString , (uint)(nLen - 1));
        else
            cTemp = "";
        return cTemp;
        }
    }
    finally {
        CompilerServices.String2PszRelease(pszList);
    }
}
/// <summary>
/// Same key as _rpSKA, except every byte is inverted before conversion. An ascending index on this
/// key therefore runs in descending order of the original value.
/// </summary>
[ClipperCallingConvention(new string[] { "xValue" })]
public static unsafe __Usual _rpSKD(params __Usual[] args) {
    __Usual xValue = args != null && args.Length >= 1 ? args[0] : __Usual._NIL;
    List<IntPtr> pszList = new List<IntPtr>();
    try
    {
        string cTemp= String.Empty;
        byte[] cString = new byte[1024];
        fixed(byte* pString = &cString[0]) {
        int nLen;
        int nPos;
        if (IsString(xValue))
            cTemp = (string)xValue;
        else
            cTemp = AsString(xValue);
        nLen = LCMapString(2048 , 1024 , CompilerServices.String2Psz(cTemp , pszList), (int)SLen(cTemp) , (IntPtr)pString , 1024-1);
        // Each byte b becomes 255 - b, so 0x10 becomes 0xEF and 0xEF becomes 0x10. Smaller keys
        // compare as larger afterwards. The loop also inverts the last byte, which the conversion
        // below drops.
        for (nPos=1; nPos <= nLen; nPos++)
            {
            cString[nPos - 1] = (Byte)(255 - cString[nPos - 1]);
            }
        // The mapping fails with 0 for an empty value, which then has an empty key.
        if (nLen > 0)
            cTemp = Mem2String((IntPtr)pString , (uint)(nLen - 1));
        else
            cTemp = "";
        return cTemp;
        }
    }
    finally {
        CompilerServices.String2PszRelease(pszList);
    }
}
/// <summary>
/// Appends each element of aSource to the end of aDestination in order; aSource itself is not
/// changed.
/// </summary>
public static void AddArrayItems(__Array aSource,__Array aDestination) {
    uint nLen = ALen(aSource);
    for (uint nPos=1; nPos <= nLen; nPos++)
        AAdd(aDestination , aSource[(int)nPos - 1]);
}
/// <summary>
/// Turns cName into a unique identifier and records it in aNames. Characters other than letters,
/// digits, '.' and '_' become '_', and the result is upper-cased. A taken name gets the counter 1,
/// 2 and so on appended until it is free. The name is stored upper-case in aNames, but the Proper
/// form is returned.
/// </summary>
public static unsafe string AddEntityName(__Array aNames,string cName) {
    byte* cFix;
    byte* pPtr;
    uint nLen;
    uint nChar;
    string cRetVal = String.Empty;
    cName = AllTrim(cName);
    cFix = (byte* )StringAlloc(cName);
    pPtr = cFix;
    nLen = SLen(cName);
    nChar = 1;
// Works on an unmanaged copy of the trimmed name from StringAlloc, one byte per character, so
// "Order Total$" becomes "Order_Total_" before upper-casing. The copy is freed right after it is
// read back.
while (nChar <= nLen)
        {
        cRetVal = Chr((uint)*pPtr);
        if (!char.IsLetterOrDigit(cRetVal[0]) && cRetVal != "." && cRetVal != "_")
            *pPtr = (byte)Asc("_");
        pPtr++;
        nChar += 1;
}
cName = Upper(Psz2String(new __Psz((IntPtr)cFix)));
    MemFree((IntPtr)cFix);
    cRetVal = cName;
    int nCount = 0;
    // AScan compares against the upper-case entries, so "ORDER_TOTAL" already in aNames leads to
    // "ORDER_TOTAL" plus the counter 1. DeleteEntityName upper-cases its argument for the same
    // reason.
    while (AScan(aNames , ( __Usual) cRetVal) != 0)
        {
        cRetVal = cName + Int2Str(nCount += 1);
        }
    AAdd(aNames , ( __Usual) cRetVal);
    return Proper(cRetVal);
}
public static string Decrypt(string sData,string sKey) {
    return sData;
}
public static string Encrypt(string sData,string sKey) {
    return sData;
}
/// <summary>
/// Reverses the Encrypt(byte*) transform in place. For each byte it subtracts the carry from the
/// previous byte and the 1-based position, then subtracts each key byte, adding multiples of 256
/// whenever the result drops below zero and counting them as the next carry. Trace with key 100:
/// the encrypted byte 45 at position 1 gives 45 - 1 = 44, then 44 - 100 = -56, which becomes -56 +
/// 256 = 200 with a carry of 1.
/// </summary>
public static unsafe void Decrypt(byte* pDataBuffer,int nDataLen,byte* pKeyBuffer,int nKeyLen) {
    int nPos, nPos2;
    byte* pWork = (byte* )MemAlloc((uint)nDataLen);
    MemClear((IntPtr)pWork , (uint)nDataLen);
    int nExtraChars = 0;
    for (nPos=1; nPos <= nDataLen; nPos++)
        {
        int nResult;
        int nDiff;
        byte a = pDataBuffer[nPos-1];
        nResult = (int)(a - nExtraChars - nPos);
        nExtraChars = 0;
        for (nPos2=1; nPos2 <= nKeyLen; nPos2++)
            {
            a = pKeyBuffer[nPos2-1];
            nResult = nResult - a;
            if (nResult < 0)
                {
                nDiff = (int)(Math.Abs((Int64)nResult)) / 256 + 1;
                nResult = nResult + (nDiff * 256);
                nExtraChars = nExtraChars + nDiff;
                }
            }
        pWork[nPos-1] = (byte)nResult;
        }
    MemCopy((IntPtr)pDataBuffer , (IntPtr)pWork , (uint)nDataLen);
    MemFree((IntPtr)pWork);
}
/// <summary>
/// Transforms the buffer in place. Each byte gets its 1-based position, the carry from the previous
/// byte and every key byte added. Each time the total passes 255, it is reduced modulo 256 and the
/// excess count is carried into the next byte. Trace with key 100: byte 200 at position 1 gives 200
/// + 1 = 201, then 301, stored as 45 with a carry of 1. The same byte therefore encrypts
/// differently by position and by what came before it.
/// </summary>
public static unsafe void * Encrypt(byte* pDataBuffer,int nDataLen,byte* pKeyBuffer,int nKeyLen) {
    int nPos;
    int nPos2;
    byte* pWork = (byte* )MemAlloc((uint)nDataLen);
    MemClear((IntPtr)pWork , (uint)nDataLen);
    int nExtraChars = 0;
    for (nPos=1; nPos <= nDataLen; nPos++)
        {
        int nResult;
        int nDiff;
        byte a = pDataBuffer[nPos - 1];
        nResult = a + nExtraChars + nPos;
        nExtraChars = 0;
        for (nPos2=1; nPos2 <= nKeyLen; nPos2++)
            {
            a = pKeyBuffer[nPos2 - 1];
            nResult = nResult + a;
            if (nResult > 255)
                {
                nDiff = nResult / 256;
                nResult = nResult - (nDiff * 256);
                nExtraChars = nExtraChars + nDiff;
                }
            }
        pWork[nPos - 1] =(byte) nResult;
        }
    MemCopy((IntPtr)pDataBuffer , (IntPtr)pWork , (uint)nDataLen);
    MemFree((IntPtr)pWork);
    return pWork;
}
/// <summary>
/// Reads [Environment] DataPath from RpWin.INI in WorkDir(), defaulting to CurDir(), and makes sure
/// it ends in a backslash: "C:\Data" becomes "C:\Data\". This file is WorkDir's copy, not
/// necessarily the module-path copy that rpDataSourceDLLInit prefers.
/// </summary>
public static string DefaultDataPath() {
    cIniFile oRpWin;
    string cRetVal = String.Empty;
    oRpWin = new cIniFile(WorkDir() + "RpWin.INI");
    cRetVal = AllTrim(oRpWin.GetString("Environment" , "DataPath" , CurDir()));
    if (! (Right(cRetVal , 1) == "\\"))
        cRetVal = cRetVal + "\\";
    return cRetVal;
}
/// <summary>
/// Same as DefaultDataPath but for the [Environment] RptPath key, again with a trailing backslash
/// added when missing.
/// </summary>
public static string DefaultReportPath() {
    cIniFile oRpWin;
    string cRetVal = String.Empty;
    oRpWin = new cIniFile(WorkDir() + "RpWin.INI");
    cRetVal = AllTrim(oRpWin.GetString("Environment" , "RptPath" , CurDir()));
    if (! (Right(cRetVal , 1) == "\\"))
        cRetVal = cRetVal + "\\";
    return cRetVal;
}
/// <summary>
/// Removes one name registered by AddEntityName, matching on its upper-trimmed form so the
/// Proper-cased return value works as input. ADel leaves a NIL at the end, and ASize then drops it.
/// A null array or an unknown name does nothing.
/// </summary>
public static void DeleteEntityName(__Array aNames,string cName) {
    uint nPos;
    if (aNames == null)
        return ;
    cName = UpperTrim(cName);
    if ((nPos=AScan(aNames , ( __Usual) cName)) != 0)
        {
        ADel(aNames , nPos);
        ASize(aNames , ALen(aNames) - 1);
        }
}
/// <summary>
/// Same lookup as GetRegisteredObject: nID is a 1-based registration ID and is not range-checked.
/// </summary>
public static object GetDataSource(uint nID) {
    return __Usual.ToObject(aRegisteredObjs[(int)nID - 1]);
}
/// <summary>
/// Picks a default picture by value type. A date uses the date format with MM, YY and DD replaced
/// by 99, so "MM/DD/YYYY" becomes "99/99/9999". A float with SetDigit 10, SetDecimal 2 and '.' as
/// separator gives ten 9s, ".", "99". Long, logic and other types get fixed pictures or "".
/// </summary>
public static string GetDefaultPictureForUsual(__Usual xValue) {
    uint nType;
    string cPicture = String.Empty;
    nType = UsualType(xValue);
    if (nType == (uint)__UsualType.Date)
        {
        cPicture = GetDateFormat();
        cPicture = StrTran(( __Usual) cPicture , ( __Usual) "MM" , ( __Usual) "99");
        cPicture = StrTran(( __Usual) cPicture , ( __Usual) "YY" , ( __Usual) "99");
        cPicture = StrTran(( __Usual) cPicture , ( __Usual) "DD" , ( __Usual) "99");
        return cPicture;
        }
    else
        if (nType == (uint)__UsualType.Float)
            return Replicate("9" , (uint)Abs((__Usual)SetDigit())) + Chr(SetDecimalSep()) +
                Replicate("9" , (uint)Abs((__Usual)SetDecimal()));
        else
            if (nType == (uint)__UsualType.Long)
                return "999,999,999,999";
            else
                if (nType == (uint)__UsualType.Logic)
                    return "L";
    return "";
}
/// <summary>
/// Tries "_XY1", "_XY2" and so on until Select reports that no area uses the alias. Str pads the
/// number to five places, and AllTrim removes the padding.
/// </summary>
public static string RddGetUniqueAlias() {
    int nTry = 1;
    string cRetVal = "_XY" + AllTrim(Str(nTry , 5 , 0));
    while (Select(cRetVal) > 0)
        {
        nTry += 1;
        cRetVal = "_XY" + AllTrim(Str(nTry , 5 , 0));
        }
    return cRetVal;
}
/// <summary>
/// True only for DBFCDX or DBFMDX when the index extension matches the driver (.CDX or .MDX) and
/// the index and table share the same path and name without extension. For example, ORDERS.DBF with
/// ORDERS.CDX under DBFCDX returns true, while ORDERS.DBF with CUST.CDX returns false.
/// </summary>
public static bool IsProduction(string cRdd,string cTable,string cNtx) {
    string cExt = String.Empty;
    if (!Instr(cRdd , "DBFCDX,DBFMDX"))
        return false;
    cExt = cmParseExt(cNtx);
    if (cRdd == "DBFMDX" && ! (cExt == ".MDX"))
        return false;
    if (cRdd == "DBFCDX" && ! (cExt == ".CDX"))
        return false;
    if (! (cmParseAllWoExt(cTable) == cmParseAllWoExt(cNtx)))
        return false;
    return true;
}
/// <summary>
/// Checks that an index file works on the table in nArea. It opens the index, sets its first order,
/// evaluates the key at the last record, and seeks that key from the top. On any failure the area's
/// indexes are cleared, an error box is shown, and false is returned.
/// </summary>
public static bool OpenRDDIndexValid(string cFile,uint nArea) {
    bool lRetVal = true;
    __Usual uOld;
    IncErrorTrapCount();
try{
    // Each call runs in the table's area through __AreaEval, which selects the previous area
    // again when the call throws, as on a broken index file.
    __AreaEval<bool>(nArea , () => DbSetIndex(cFile));
    __AreaEval<bool>(nArea , () => DbSetOrder(1 , cFile));
    __AreaEval<bool>(nArea , () => VoDbGoBottom());
    // The order information DbOrderInfo returns is cast to a string and evaluated as a macro while
    // the table sits on its last record. The resulting value is what the seek below looks for.
    uOld = Evaluate((string)__AreaEval<__Usual>(nArea , () => DbOrderInfo(2 , cFile , 1)));
    __AreaEval<bool>(nArea , () => VoDbGoTop());
    __AreaEval<bool>(nArea , () => VoDbSeek(uOld , false));
} catch {
    // Runs outside __AreaEval, so it pushes the table's area itself before clearing the
    // half-opened index list.
    __pushWorkarea(nArea);
    DbClearIndex();
    __popWorkarea();
    lRetVal = false;
}
    DecErrorTrapCount();
    if (!(lRetVal))
        ErrorMsg(__Usual._NIL , rpLangString(IDS_ERROR) , rpLangString(IDS_IC_ERROR_INVALID_NTX));
    return lRetVal;
}
/// <summary>
/// Loads "&lt;cAssembly&gt;.dll" from the application module path, then looks up cType, ignoring
/// case and without throwing. A load failure or a missing type returns false; both exceptions are
/// swallowed. oRDDType is only usable when the result is true.
/// </summary>
public static bool OpenRDD(string cAssembly,string cType,ref Assembly oRDD,ref System.Type oRDDType) {
    bool res = false;
    if (!res)
        {
        try {
            oRDD = Assembly.LoadFile(AppPaths.ModulePath() + "\\" + cAssembly + ".dll");
            res = true;
        } catch {
        }   }
    if (res)
        {
        res = false;
        try {
            oRDDType = oRDD.GetType(cType , false , true);
            if (oRDDType != null)
                {
                res = true;
                }
        } catch {
        }   }
    return res;
}
/// <summary>
/// Opens cFile with the named driver and returns the new work area number, or 0 on failure. Only
/// lShowErrorIfFail controls the message when the driver is known but the open fails; an unknown
/// driver always shows one. The caller's selected area is restored in either case.
/// </summary>
public static uint OpenRDDTable(bool lNewArea,string cDriver,string cFile,string cAlias,bool lShared,bool lReadOnly,bool lShowErrorIfFail) {
    uint nSel;	uint RetVal = 0;
    Assembly oRDD=default;
    System.Type oRDDType=default;
    string cRDDInfo = "XSharp.RDD";
    string cADSRDD = "XSharp.ADS.";
    bool res = false;
    // RDD's and Drivers
    cDriver = UpperTrim(cDriver);
    switch (cDriver)
        {
        case "DBFCDX":
        	res = true;
        	break;
        case "DBFNTX":
        	res = true;
        	break;
        case "DBFMDX":
        	res = true;
        	break;
        case "ADSADT":
        	res = OpenRDD(cRDDInfo , cADSRDD + "ADSADT" , ref oRDD , ref oRDDType);
        	break;
        case "AXDBFCDX":
        	res = OpenRDD(cRDDInfo , cADSRDD + "AXDBFCDX" , ref oRDD , ref oRDDType);
        	break;
        case "AXDBFNTX":
        	res = OpenRDD(cRDDInfo , cADSRDD + "AXDBFNTX" , ref oRDD , ref oRDDType);
        	break;
        case "AXDBFVFP":
        	res = OpenRDD(cRDDInfo , cADSRDD + "AXDBFVFP" , ref oRDD , ref oRDDType);
        	break;
        // Any other name is read as "assembly;type", split at each ';' and trimmed. It is accepted
        // only with exactly two parts; for example, "MyRdds;MyRdds.CustomDbf" loads MyRdds.dll and
        // its type MyRdds.CustomDbf. After the split, cDriver holds only the last part.
        default :
            __Array aCombos = new __Array(new __Usual[0]);
            uint x;
            while ((x = At3(";" , cDriver , 0)) !=0 )
                {
                AAdd(aCombos , AllTrim(Left(cDriver , x - 1)));
                cDriver = AllTrim(Right(cDriver , SLen(cDriver) - x));
                }
            if (!Empty(cDriver))
                AAdd(aCombos , cDriver);
            if (ALen(aCombos) == 2)
                res = OpenRDD((string)aCombos[0] , (string)aCombos[1] , ref oRDD , ref oRDDType);
           	break;
        }
    if (res)
        {
        nSel = VoDbGetSelect();
        RetVal = 0;
        if (cAlias == "")
            cAlias = RddGetUniqueAlias();
        // The three built-in DBF drivers are opened by name. Every other driver, including the ADS
        // ones, is opened through the type that OpenRDD resolved.
        if (cDriver == "DBFCDX" || cDriver == "DBFNTX" || cDriver == "DBFMDX")
            res = VoDbUseArea(lNewArea , cDriver , cFile , cAlias , lShared , lReadOnly);
        else
            res = VoDbUseArea(lNewArea , oRDDType , cFile , cAlias , lShared , lReadOnly);
        if (res)
            RetVal = VoDbGetSelect();
        else
            if (lShowErrorIfFail)
                ErrorMsg(__Usual._NIL , rpLangString(IDL_FILE_OPEN_ERROR) , rpLangString(IDL_FILE_CANNOT_OPEN) + cFile);
        // Selects the area that was current before the open, so the new table does not stay
        // selected.
        VoDbSelect(nSel , out nSel);
        }
    else
        ErrorMsg(__Usual._NIL , rpLangString(IDL_FILE_OPEN_ERROR) , rpLangString(IDL_FILE_CANNOT_OPEN) + cFile);
    return RetVal;
}
/// <summary>
/// Probes whether cFile opens with cRDD, shared and read-only. On failure it asks whether to pick
/// another driver, and repeats until an open succeeds or the user says No or cancels. It returns
/// the driver that worked, or "" if none did.
/// </summary>
public static string OpenRDDTableValid(cWindow oParent,string cFile,string cRDD) {
    string cRetVal = cRDD;
    uint nSel;
    uint nNew;
    nSel = VoDbGetSelect();
    nNew = 0;
    while (nNew== 0)
        {
        if ((nNew=OpenRDDTable(true , cRetVal , cFile , "" , true , true , false)) == 0)
            {
            string cMsg;
            rpDBDriverDlg oDBDriverDlg;
            __Array aDrivers;
            cMsg = rpLangString(IDL_DBF_CANNOT_OPEN) + "\r";
            cMsg = cMsg + rpLangString(IDL_SELECT_RDD);
            if (! (YesNo(new __Usual(oParent) , rpLangString(IDL_FILE_OPEN_ERROR) , cMsg)))
                break;
            aDrivers = new __Array(new __Usual[] {
                    (__Usual)new __Array(new __Usual[] {"Foxpro\t(CDX)" , "DBFCDX" , ""}),
                    (__Usual)new __Array(new __Usual[] {"Clipper\t(NTX)" , "DBFNTX" , ""}),
                    (__Usual)new __Array(new __Usual[] {"dBase\t    (MDX)" , "DBFMDX" , ""}),
                    (__Usual)new __Array(new __Usual[] {"Advantage\t(ADT)" , "ADSADT" , ""}),
                    (__Usual)new __Array(new __Usual[] {"Advantage\t(CDX)" , "AXDBFCDX" , ""}),
                    (__Usual)new __Array(new __Usual[] {"Advantage\t(NTX)" , "AXDBFNTX" , ""}),
                    (__Usual)new __Array(new __Usual[] {"Advantage\t(VFP)" , "AXDBFVFP" , ""}) });
            oDBDriverDlg = new rpDBDriverDlg(new __Usual(oParent));
            if (!(oDBDriverDlg.InitParams(cRetVal , aDrivers)))
                break;
            cRetVal = oDBDriverDlg.Driver;
            }
        }
    // The probe area is closed again, so only the driver name is kept. The previously selected
    // area is then restored.
    if (nNew != 0)
        {
        __pushWorkarea(nNew);
        VoDbCloseArea();
        __popWorkarea();
        }
    VoDbSetSelect((int)nSel);
    if (nNew== 0)
        cRetVal = "";
    return cRetVal;
}
/// <summary>
/// Creates a temporary order named "TEMP" in file cNTXName on area nArea from the text expression
/// cExp. If cExp starts with _rpSKD( or _rpSKA(, collation is switched to BINARY and SetAnsi is
/// turned off while building, so the byte keys sort as raw bytes; the old settings are put back
/// afterwards. Returns whether that switch was made.
/// </summary>
public static bool rpCreateBinaryIndex(int nArea,string cNTXName,string cExp,bool lUnique) {
    bool lAnsi=default;
    uint nTemp;
    __Usual bCodeBlock;
    __Usual uTemp;
    __Symbol symCollation=default;
    bool lSpecialRDD;
    lSpecialRDD = (Left(cExp , 7) == "_rpSKD(" || Left(cExp , 7) == "_rpSKA(");
    if (lSpecialRDD)
        {
        symCollation = (__Symbol)SetCollation("BINARY");
        lAnsi = SetAnsi(false);
        }
    VoDbSelect((uint)nArea , out nTemp);
    // The expression is macro-compiled into a code block and evaluated once on the current record
    // to measure its result length. That result is cast to a string, so cExp must produce a
    // string.
    bCodeBlock = Evaluate("{||" + cExp + "}");
    uTemp = Eval(bCodeBlock);
    // A result longer than 255 characters makes the expression wrap itself in Left(...,256), and
    // the block is compiled again from the new text.
    if (SLen((string)uTemp) > 255)
        {
        cExp = "Left(" + cExp + ",256)";
        bCodeBlock = Evaluate("{||" + cExp + "}");
        }
    VoDbOrdCreate(cNTXName , "TEMP" , cExp , bCodeBlock , lUnique , null);
    VoDbSelect(nTemp , out nTemp);
    if (lSpecialRDD)
        {
        SetCollation((string)symCollation);
        SetAnsi(lAnsi);
        }
    return lSpecialRDD;
}
/// <summary>
/// GetTempFileName creates an empty file under a unique name. That file is deleted, and the same
/// name with the extension changed is returned; no file with the new extension is created.
/// </summary>
public static string TempFile(string cExt) {
    string cRetVal = String.Empty;
    cRetVal = System.IO.Path.GetTempFileName();
    System.IO.File.Delete(cRetVal);
    cRetVal = System.IO.Path.ChangeExtension(cRetVal , cExt);
    return cRetVal;
}
/// <summary>
/// True when both parts are non-empty and Directory with the "D" attribute finds at least one entry
/// under cDrive + cPath, so cPath needs its trailing backslash, as in "C:" with "\Data\".
/// </summary>
public static bool ValidDir(string cDrive,string cPath) {
    __Array aPaths = new __Array();
    if (!Empty(cDrive) && !Empty(cPath))
        {
        aPaths = Directory(cDrive + cPath + "*.*" , "D");
        if (Len(aPaths) > 0)
            return true;
        }
    return false;
}
/// <summary>
/// Spins until the tick count passes the start value plus nDelay seconds converted to milliseconds
/// (0.5 gives 500). The thread is busy for the whole wait.
/// </summary>
public static void WaitFor(__Float nDelay) {
    uint nMillSeconds = (uint)(double)(nDelay * 1000.0);
    uint nInit = GetTickCountLow();
    while (GetTickCountLow() < (nInit + nMillSeconds))
    {
    }
}
/// <summary>
/// Builds index key text for a field from its type. C gives "upper(NAME)", or
/// "upper(left(NAME,80))" when wider than 80. N with width 8 and 2 decimals gives "str(AMT,8,2)". D
/// uses dtos. L gives '1' for true and '2' for false. M calls _rpMemoNtxKey. Any other type gives
/// "".
/// </summary>
public static string xFld2String(string cFld,string cType,ushort nWid,ushort nDec) {
    string cRetVal = "";
    if (cType == "C")
        if (nWid > 80)
            cRetVal = "upper(left(" + cFld + ",80))";
        else
            cRetVal = "upper(" + cFld + ")";
    else
        if (cType == "N")
            cRetVal = "str(" + cFld + "," + Int2Str(nWid) + "," + Int2Str(nDec) + ")";
        else
            if (cType == "D")
                cRetVal = "dtos(" + cFld + ")";
            else
                if (cType == "L")
                    cRetVal = "iif(" + cFld + ",'1','2')";
                else
                    if (cType == "M")
                        cRetVal = "_rpMemoNtxKey(" + cFld + ")";
    return cRetVal;
}
/// <summary>
/// Converts a value to a key-like string that parallels xFld2String. Dates become DToS text, floats
/// Str at width 20 with 10 decimals, logics "1" or "2", and strings their first 40 characters
/// upper-cased. Other types give "".
/// </summary>
public static string xValue2String(__Usual xValue) {
    uint nType;
    nType = UsualType(xValue);
    switch (nType)
        {
        case (uint)__UsualType.Date:
            return DToS((__Date)xValue);
        case (uint)__UsualType.Float:
            return Str(xValue , 20 , 10);
        case (uint)__UsualType.Long:
            return Str(xValue);
        case (uint)__UsualType.Logic:
            return (bool)xValue ? "1" : "2";
        case (uint)__UsualType.String:
            return Upper(Left((string)xValue , 40));
        default :
            return "";
        }
}
/// <summary>
/// Asks the COM object for its IDataObject interface and releases the temporary IUnknown reference.
/// The returned pointer is whatever QueryInterface wrote, so a successful call leaves one reference
/// for the caller to release.
/// </summary>
public static IntPtr GetIDataObject(object oIDataObject) {
    Guid iid;
    IntPtr pIUnknown;
    IntPtr iDataObject;
    iid = cGuidToGuid(IID_IDataObject);
    pIUnknown = Marshal.GetIUnknownForObject(oIDataObject);
    Marshal.QueryInterface(pIUnknown , ref iid , out  iDataObject);
    Marshal.Release(pIUnknown);
    return iDataObject;
}
/// <summary>
/// Tries to match a "Table.Field" name that starts at nStart in the 1-based byte buffer. nStop must
/// point at the '.' that ended the first token. On a match it appends the field's MacroExpression
/// and the delimiter that followed, and moves nStart past that delimiter. On no match it returns
/// false and leaves nStart unchanged.
/// </summary>
public static unsafe bool ExpBlk_Search4Field(__Array aFlds,uint nFlds,byte* ptrWork,uint nLen,ref uint nStart,uint nStop,ref string cNew) {
    List<IntPtr> pszList = new List<IntPtr>();
    try
    {
        rpRDDField oFld;
        uint nLenTemp;
        uint nPos;
        uint nJunk;
        // Check for '.' delimiter at end of string
        if (Chr(ptrWork[nStop - 1]) != ".")
            return false;
        // Table.Field pattern -- used for joined tables...
        for (nJunk = 2; nJunk <= 4; nJunk++)
            {
            nStop = NextTokenPos(ptrWork , nStop + 1 , nLen , DS_DELIMITERS);
            nLenTemp = nStop - nStart;
            for (nPos = 1; nPos <= nFlds; nPos++)
                {
                oFld = (rpRDDField)__Usual.ToObject(aFlds[(int)nPos - 1]);
                uint nSLen = SLen(oFld.cAbsName);
                // The span from nStart is compared against cAbsName with CompareString, where a
                // result of 2 means equal. The length check comes first, so prefixes never match.
                if (nLenTemp == nSLen && VOWin32APILibrary.Functions.CompareString(0 , 1 , new __Psz(CompilerServices.String2Psz(oFld.cAbsName , pszList)), (int)nLenTemp , new __Psz((IntPtr)(ptrWork + nStart - 1)) , (int)nLenTemp) == 2)
                    {
                    cNew = cNew + oFld.MacroExpression + Chr(ptrWork[nStop - 1]);
                    nStart = nStop + 1;
                    return true;
                    }
                }
            // Stops once the token just read ended in something other than '.', because a longer
            // dotted name can no longer start here.
            if (Chr(ptrWork[nStop - 1]) != ".")
                return false;
            }
        return false;
    }
    finally {
        CompilerServices.String2PszRelease(pszList);
    }
}
/// <summary>
/// Rewrites RPSQLCOL(table, column) into an RPDSGetField call, but only when the section has a data
/// source with a primary table. Trace for "RPSQLCOL('ORDERS',3)": the text before the last comma,
/// with quotes removed, gives cToken "ORDERS", and the rest up to ')' gives cFunc "3". If
/// LocateSQLQuery returns 2, cNew gets "RPDSGetField(2,-3)" and nStart moves past ')'.
/// </summary>
public static unsafe bool ExpBlk_Search4Function(rpBaseSection oSection,byte* ptrWork,uint nLen,ref uint nStart,uint nStop,ref string cNew) {
    List<IntPtr> pszList = new List<IntPtr>();
    uint nNext;
    uint nTemp;
    uint nFound;
    string cToken;
    string cFunc;
    try
    {
    cToken = "";
    cFunc = "";
    // nStop points at the delimiter after the name, so nTemp is the name's length; only an
    // 8-character token can equal RPSQLCOL.
    nTemp = nStop - nStart;
    // RPSQLCOL(
    if (nTemp == 8 && VOWin32APILibrary.Functions.CompareString(0 , 1 , new __Psz(CompilerServices.String2Psz("RPSQLCOL" , pszList)), (int)nTemp , new __Psz((IntPtr)(ptrWork + nStart - 1)) , (int)nTemp) == 2)
        {
        if (oSection.oDataSource != null && oSection.oDataSource.oPrimary != null)
            {
            while (nStop < nLen && Chr(ptrWork[nStop - 1]) != "(")
                {
                nStop = NextTokenPos(ptrWork , nStop + 1 , nLen , DS_DELIMITERS);
                }
            if (nStop > nLen || Chr(ptrWork[nStop - 1]) != "(")
                return false;
            cToken = "";
            cFunc = "";
            nNext = nStop + 1;
            while (nStop < nLen && Chr(ptrWork[nStop - 1]) != ")")
                {
                if (Chr(ptrWork[nStop - 1]) == ",")
                    {
                    // Each comma overwrites cToken, so with several commas only the argument just
                    // before the last comma is used as the table name. The argument after the last
                    // comma becomes cFunc.
                    cToken = Upper(AllTrim(Mem2String((IntPtr)(ptrWork + nNext - 1) , nStop - nNext)));
                    cToken = StrTran(( __Usual) cToken , ( __Usual) "'" , ( __Usual) "");
                    cToken = StrTran(( __Usual) cToken , ( __Usual) "\"" , ( __Usual) "");
                    nNext = nStop + 1;
                    }
                nStop = NextTokenPos(ptrWork , nStop + 1 , nLen , DS_DELIMITERS);
                }
            if (nStop > nLen || Chr(ptrWork[nStop - 1]) != ")")
                return false;
            cFunc = AllTrim(Mem2String((IntPtr)(ptrWork + nNext - 1) , nStop - nNext));
            nFound = RddFieldSearch.LocateSQLQuery(new __Array(new __Usual[] {new __Usual(oSection.oDataSource.oPrimary)}) , cToken);
            if (nFound != 0)
                {
                cNew = cNew + "RPDSGetField(" + AllTrim(Str(nFound , 5 , 0)) + ",-" + cFunc + ")";
                nStart = nStop + 1;
                return true;
                }
            }
        }
}   finally {
    CompilerServices.String2PszRelease(pszList);
}
    return false;
}
/// <summary>
/// Matches the token from nStart to nStop - 1 against each variable's cName by length and
/// CompareString equality. The first match appends its MacroExpression and the delimiter at nStop,
/// and moves nStart past that delimiter. No match returns false with nStart unchanged.
/// </summary>
public static unsafe bool ExpBlk_Search4Variable(__Array aVars,uint nVars,byte* ptrWork,uint nLen,ref uint nStart,uint nStop,ref string cNew) {
    List<IntPtr> pszList = new List<IntPtr>();
    try
    {
        rpVariable oVar;
        uint nLenTemp;
        uint nPos;
        nLenTemp = nStop - nStart;
        for (nPos = 1; nPos <= nVars; nPos++)
            {
            oVar = (rpVariable)__Usual.ToObject(aVars[(int)nPos - 1]);
            uint nSLen = SLen(oVar.cName);
            if (nLenTemp == nSLen && VOWin32APILibrary.Functions.CompareString(0 , 1 , new __Psz(CompilerServices.String2Psz(oVar.cName , pszList)), (int)nLenTemp , new __Psz((IntPtr)(ptrWork + nStart - 1)) , (int)nLenTemp) == 2)
                {
                // Do replacement
                cNew = cNew + oVar.MacroExpression + Chr(ptrWork[nStop - 1]);
                nStart = nStop + 1;
                return true;
                }
            }
        return false;
    }
    finally {
        CompilerServices.String2PszRelease(pszList);
    }
}
/// <summary>
/// ExpBlkGetLastError and ExpBlkGetLastMacro only return the globals. Code outside these two
/// functions sets them, and Init and UnInit reset them.
/// </summary>
public static System.Exception ExpBlkGetLastError() {
    return oExpBlkError;
}
public static string ExpBlkGetLastMacro() {
    return cExpBlkLastMacro;
}
/// <summary>
/// Scans cExp token by token. For each token that ends in '.', RddFieldSearch.TagUsedField gets a
/// chance to consume a "Table.Field" name and move nPos. Any other token is skipped by moving past
/// its delimiter.
/// </summary>
public static unsafe void TagUsedFields(__Array aFields,uint nFields,string cExp) {
    uint nLen;
    uint nPos;
    uint nLastPos;
    byte* pWorkPSZ;
    nLen = SLen(cExp);
    nPos = 1;
    nLastPos = 0;
    pWorkPSZ = (byte* )MemAlloc(nLen + 10);
    if (pWorkPSZ == null)
        ThrowOutOfMemoryError("ReportPro");
    MemCopyString((IntPtr)pWorkPSZ , cExp , nLen);
    // Make sure the area after working area is clean
    pWorkPSZ[nLen + 1 - 1] =(byte) Asc(" ");
    while (nPos <= nLen)
        {
        nLastPos = NextTokenPos(pWorkPSZ , nPos , nLen , DS_DELIMITERS);
        if (Chr(pWorkPSZ[nLastPos - 1]) != "." || ! (RddFieldSearch.TagUsedField(aFields , nFields , pWorkPSZ , nLen , ref nPos , nLastPos)))
            nPos = nLastPos + 1;
        }
    MemFree((IntPtr)pWorkPSZ);
    return ;
}
/// <summary>
/// Returns the 1-based position of the first delimiter from cDelimiters at or after nPos that is
/// outside quotes, or nEnd + 1 when there is none. Quotes are '"', '\'' and the pair '[' ']'. A '['
/// inside quotes is ignored, and ']' only closes a '['. CR, LF and tab are rewritten to spaces in
/// the buffer itself. For 'A+"x y"' from position 3, the quoted space is skipped and the result is
/// nEnd + 1.
/// </summary>
public static unsafe uint NextTokenPos(byte* pWork,uint nPos,uint nEnd,string cDelimiters) {
    bool bInQuote=false;
    byte bQuote=(Byte)0;
    byte bThis;
    //Get Token
    while (nPos <= nEnd)
        {
        bThis = pWork[nPos-1];
        if (bThis == 10 || bThis == 13 || bThis == (Byte)Asc("\t"))
            {
            pWork[nPos-1] = (Byte)Asc(" ");
            bThis = (Byte)Asc(" ");
            }
        if (bThis ==(Byte)Asc("\"") || bThis ==(Byte)Asc("'"))
            {
            if (bInQuote)
                {
                if (bThis == bQuote)
                    {
                    bInQuote = false;
                    bQuote = (Byte)0;
                    }
                }
            else
                {
                bInQuote = true;
                bQuote = bThis;
                }
            }
        else
            if (bThis == (Byte)Asc("["))
                {
                if (!bInQuote)
                    {
                    bInQuote = true;
                    bQuote = bThis;
                    }
                }
            else
                if (bThis ==(Byte)Asc("]"))
                    {
                    if (bInQuote && bQuote ==(Byte)Asc("["))
                        {
                        bInQuote = false;
                        bQuote = (Byte)0;
                        }
                    }
                else
                    {
                    if (!bInQuote)
                        if (At3(Chr(bThis) , cDelimiters , 0) > 0)
                            break;
                    }
        nPos++;
        }
    return nPos;
}
/// <summary>
/// True once TokenNext has moved past the last token, that is, when the right position lies beyond
/// the string length.
/// </summary>
public static bool TokenEnd() {
    return (TokenState.nRightTokenPos > TokenState.nStringLen);
}
/// <summary>
/// Prepares cString for TokenNext by replacing every character found in cTokenSep with the
/// separator character (code 1), and resets the shared TokenState positions. With lIgnoreStrings,
/// separators inside quotes or brackets stay, so 'a,"b,c",d' splits into three tokens instead of
/// four. The state is static, so only one string can be split at a time. Always returns true.
/// </summary>
public static unsafe bool TokenInit(ref string cString,string cTokenSep,bool lIgnoreStrings) {
    string cChar;
    uint nPos;
    bool bInquote;
    string cQuotechar;
    TokenState.nLeftTokenPos = 0;
    TokenState.nRightTokenPos =0;
    TokenState.nStringLen = SLen(cString);
    TokenState.Separator = 1;
    bInquote = false;
    cQuotechar = "";
    byte* pWork = (byte* )StringAlloc(cString);
var allocPtr = pWork;
    for (nPos = 1; nPos <= TokenState.nStringLen; nPos++)
        {
        cChar = Chr((uint)(*pWork));
        if (lIgnoreStrings)
            {
            if (cChar == "\"" || cChar == "'")
                {
                if (bInquote)
                    {
                    if (cChar == cQuotechar)
                        {
                        bInquote = false;
                        cQuotechar = "";
                        }
                    }
                else
                    {
                    bInquote = true;
                    cQuotechar = cChar;
                    }
                }
            else
                if (cChar == "[")
                    {
                    if (! (bInquote))
                        {
                        bInquote = true;
                        cQuotechar = cChar;
                        }
                    }
                else
                    if (cChar == "]")
                        {
                        if (bInquote && cQuotechar == "[")
                            {
                            bInquote = false;
                            cQuotechar = "";
                            }
                        }
                    else
                        {
                        if (! (bInquote))
                            if (At3(cChar , cTokenSep , 0) > 0)
                                {
                                *pWork = TokenState.Separator;
                                }
                        }
            }
        else
            {
            if (At3(cChar , cTokenSep , 0) > 0)
                {
                *pWork = TokenState.Separator;
                }
            }
        pWork++;
        }
    // The changed bytes are copied back into cString through the ref parameter, and the unmanaged
    // copy is freed. The caller's variable now holds the separator characters.
    cString = Mem2String((IntPtr)allocPtr , TokenState.nStringLen);
    MemFree((IntPtr)allocPtr);
    return true;
}
/// <summary>
/// Returns the text between the last separator found and the next one, or the end of the string.
/// For "DBFX,MYRDD,MyTable" after TokenInit, the calls give "DBFX" (positions 1-4), "MYRDD" (6-10)
/// and "MyTable" (12-18). The right position then becomes 19, which makes TokenEnd true.
/// </summary>
public static string TokenNext(ref string cString) {
    uint nPos;
    string cRetVal = String.Empty;
    if (( nPos = At3(Chr(TokenState.Separator) , cString , TokenState.nRightTokenPos)) == 0)
        nPos = TokenState.nStringLen+1;
    cRetVal = SubStr3(cString , TokenState.nRightTokenPos + 1 , nPos - TokenState.nRightTokenPos - 1);
    TokenState.nLeftTokenPos = TokenState.nRightTokenPos;
    TokenState.nRightTokenPos = nPos;
    return cRetVal;
}
/// <summary>
/// The getter and setter only read and write nYieldRate, with no range check.
/// </summary>
public static int GetYieldRate() {
    return nYieldRate;
}
public static void SetYieldRate(int nValue) {
    nYieldRate = nValue;
}
public static void PlaceholderOne() {
   // do nothing
}
public static void PlaceholderTwo() {
   // do nothing
}
}}
