/*
 * Holds the report designer's shared state and free functions in one static partial class: ids for
 * the LLB32 and LLO32 native libraries used by graphs and for the wPDFControl library, designer
 * menu ids, native imports, and helpers used across the designer. ReportProInit and
 * ReportProUnInit reference-count startup and shutdown. The first init builds the global arrays,
 * callback delegates and native buffers in rpRTGlobalsInit; the last uninit destroys the
 * clipboard, unregisters the graph library and frees those buffers. Unit conversion rests on twips
 * (1440 per inch) and on statics that SetUnitOfMeasure recomputes. Settings are read from and
 * written to RpWin.INI in WorkDir. The remaining ClipperCallingConvention functions are date,
 * string and math helpers that take a params __Usual array.
 */
using XSharp;
using System;
using System.Linq;
using System.Text;
using ReportPro3;
using System.Windows.Forms;
using System.Drawing;
using XSharp.RDD.Enums;
using static XSharp.RT.Functions;
using static XSharp.Core.Functions;
using static ReportPro3_Rdd.Functions;
using static Classmate_Gui.Functions;
using static Classmate_Function.Functions;
using static VOWin32APILibrary.Functions;
using static ReportPro3_Designer.Functions;
using System.Runtime.InteropServices;
namespace ReportPro3_Designer
{
	public static partial class Functions
	{
		#region Constants and Statics
		public const Int32 RP_PICTURE_STRETCH_RETAIN         = 4;
		public const Int32 IDM_cPPTBMENU_EXPORT_ID           = 5000;
		/// <summary>
		/// DRAGHANDLE_HALF is exactly half of DRAGHANDLE_WIDTH, so keep the two in step if either
		/// changes.
		/// </summary>
		public const Int32 DRAGHANDLE_HALF                   = 45;
		public const Int32 DRAGHANDLE_WIDTH                  = 90;
		public const Int32 UPDATE_PAPERINFO_ALWAYS           = 1;
		public const Int32 UPDATE_PAPERINFO_NEVER            = 0;
		public const Int32 UPDATE_PAPERINFO_PROMPTUSER       = 2;
		public const Int32 COLORVERYLTGRAY                   = 16119285;
		/// <summary>
		/// Status values for RTF reading; RTF_OK is the only zero, and each error condition has its
		/// own value from 1 upward.
		/// </summary>
		public const Int32 RTF_BOUNDRY                       = 9;
		public const Int32 RTF_ERRORASSERTION                = 6;
		public const Int32 RTF_ERRORBADTABLE                 = 5;
		public const Int32 RTF_ERROREOF                      = 7;
		public const Int32 RTF_ERRORINVALIDHEX               = 4;
		public const Int32 RTF_ERRORSTACKOVERFLOW            = 2;
		public const Int32 RTF_ERRORSTACKUNDERFLOW           = 1;
		public const Int32 RTF_ERRORUNMATCHBRACE             = 3;
		public const Int32 RTF_INVALID                       = 8;
		public const Int32 RTF_OK                            = 0;
		/// <summary>
		/// RTFKEYWORDS also sizes aRTFSym, which is allocated with one extra slot, RTFKEYWORDS + 1
		/// entries in all.
		/// </summary>
		public const Int32 RTFKEYWORDS                       = 75;
		/// <summary>
		/// PROP_ZMAX is the element count of aPropDef, so valid indexes into that array run from 0
		/// to PROP_ZMAX - 1.
		/// </summary>
		public const Int32 PROP_ZMAX                         = 31;
		public const Int32 RPBANDBAR_WIDTH                   = 18;
		public const Int32 RPRULERBAR_HEIGHT                 = 18;
		public const Int32 RPBB_DISABLE                      = 3;
		public const Int32 RPBB_DOWN                         = 2;
		public const Int32 RPBB_UP                           = 1;
		public const Int32 RPTABBAR_HEIGHT                   = 18;
		public const Int32 GWSAMPLE_BOTTOM                   = 210;
		public const Int32 GWSAMPLE_LEFT                     = 10;
		public const Int32 GWSAMPLE_RIGHT                    = 210;
		public const Int32 GWSAMPLE_TOP                      = 10;
		public const Int32 RPGWCOL_COL                       = 0;
		public const Int32 RPGWCOL_COLTITLE                  = 5;
		public const Int32 RPGWCOL_COLVALUE1                 = 1;
		public const Int32 RPGWCOL_COLVALUE2                 = 2;
		public const Int32 RPGWCOL_COLVALUE3                 = 3;
		public const Int32 RPGWCOL_COLVALUE4                 = 4;
		public const Int32 RPGWCOL_GRAPH                     = 999999;
		/// <summary>
		/// COLS_* are 1-based column numbers within one label configuration row. LoadLabelList
		/// subtracts one from each to index the zero-based __Array, and the highest number it
		/// writes is COLS_LANDSCAPE (13).
		/// </summary>
		public const Int32 COLS_TOPMARG                      = 1;
		public const Int32 COLS_BOTMARG                      = 3;
		public const Int32 COLS_HEIGHT                       = 6;
		public const Int32 COLS_HGAP                         = 7;
		public const Int32 COLS_LANDSCAPE                    = 13;
		public const Int32 COLS_LEFTMARG                     = 2;
		public const Int32 COLS_PAPERLENGTH                  = 11;
		public const Int32 COLS_PAPERSIZE                    = 12;
		public const Int32 COLS_PAPERWIDTH                   = 10;
		public const Int32 COLS_PERPG                        = 9;
		public const Int32 COLS_RGTMARG                      = 4;
		public const Int32 COLS_VGAP                         = 8;
		public const Int32 COLS_WIDTH                        = 5;
		public const string DOUBLE_QUOTE                      = "\"";	// eg. "
		public const Int32 FC_CLOSEPAREN                     = 5;
		public const Int32 FC_FIELD                          = 2;
		public const Int32 FC_OP                             = 3;
		public const Int32 FC_OPENPAREN                      = 1;
		public const Int32 FC_REL                            = 0;
		public const Int32 FC_VALUE                          = 4;
		public const string SINGLE_QUOTE                      = "'";	// eg. '
		/// <summary>
		/// Font heights here are held in twips, so a 10-point size becomes 200 twips;
		/// InitDesignerEnvironment stores it negated as -200, and DOFontAttributes divides the
		/// absolute height back down to points.
		/// </summary>
		public const Int32 TWIPS_PER_POINT                   = 20;
		/// <summary>
		/// nUnitOfMeasure holds one of these. UnitOfMeasureFactor returns 2.54 for UM_CM and 1.0
		/// for any other value, so anything but UM_CM behaves as inches.
		/// </summary>
		public const Int32 UM_CM                             = 1;
		public const Int32 UM_INCHES                         = 0;
		/// <summary>
		/// ID placed in the GDI comment that DrawFormattedText writes after a broken line when text
		/// remains.
		/// </summary>
		public const Int32 DFTLINEBREAK                      = 65535;
		public const Int32 LLB_ABSTRACT_CARGO_O_VO_OBJECT    = 0;
		/// <summary>
		/// LLBRegister assigns the runtime license string to hLL under this property id.
		/// </summary>
		public const Int32 LLB_APPLICATION_RUNTIME_SERIALIZATION = 33589384;
		/// <summary>
		/// Some LLB ids are written as shift expressions and the rest as decimal literals; all are
		/// passed unchanged to the native calls, so each value must match what the library expects.
		/// </summary>
		public const Int32 LLB_CLASS_APPLICATION             = 8 << 22;
		public const Int32 LLB_CLASS_COLUMN                  = 8 << 22 | 1 << 17;
		public const Int32 LLB_CLASS_FONT                    = 33947648;
		public const Int32 LLB_CLASS_GANTT_AXIS              = 34013184;
		public const Int32 LLB_CLASS_GANTT_STRIP             = 8 << 22 | 4 << 17;
		public const Int32 LLB_CLASS_GRAPH                   = 33619968;
		public const Int32 LLB_CLASS_LEGEND                  = 33882112;
		public const Int32 LLB_CLASS_X_AXIS                  = 33751040;
		public const Int32 LLB_CLASS_Y_AXIS                  = 33816576;
		public const Int32 LLB_COLUMN_ATTACHED_TO_Y_AXIS_LEFT = 33685604;
		public const Int32 LLB_COLUMN_COLOR                  = 33685704;
		public const Int32 LLB_COLUMN_COLOR_AUTO_SHADOW      = 33685726;
		public const Int32 LLB_COLUMN_COLORFILL              = 33685714;
		/// <summary>
		/// LLB_COLUMN_COLORFILL and LLB_COLUMN_COLORFILL_1 have the same value, so either name
		/// yields the same property id.
		/// </summary>
		public const Int32 LLB_COLUMN_COLORFILL_1            = 33685714;
		public const Int32 LLB_COLUMN_COLORFILL_2            = 33685715;
		public const Int32 LLB_COLUMN_COLORFILL_3            = 33685716;
		public const Int32 LLB_COLUMN_COLORFILL_4            = 33685717;
		public const Int32 LLB_COLUMN_COLORFILL_SHADOW       = 33685724;
		public const Int32 LLB_COLUMN_DATA_SOURCE            = 33685524;
		public const Int32 LLB_COLUMN_FREEZE                 = 33686104;
		public const Int32 LLB_COLUMN_MULTIPLE               = 33686105;
		public const Int32 LLB_COLUMN_ON_MOUSE               = 33685514;
		public const Int32 LLB_COLUMN_PEN_WIDTH              = 33686014;
		public const Int32 LLB_COLUMN_POS_IN_GRAPH           = 33686010;
		public const Int32 LLB_COLUMN_SYMBOL                 = 33686226;
		public const Int32 LLB_COLUMN_TITLE                  = 33685904;
		public const Int32 LLB_COLUMN_TITLE_FONT             = 33685924;
		public const Int32 LLB_COLUMN_TYPE                   = 33686204;
		public const Int32 LLB_COLUMN_TYPE_PARAM1            = 33686214;
		public const Int32 LLB_COLUMN_TYPE_PARAM2            = 33686224;
		public const Int32 LLB_COLUMN_X_OFFSET               = 33685814;
		public const Int32 LLB_COLUMN_X_WIDTH                = 33685804;
		public const Int32 LLB_COLUMN_Z_OFFSET               = 33685834;
		public const Int32 LLB_COLUMN_Z_WIDTH                = 33685824;
		public const double LLB_DATA_NIL                      = 1.7976931348623158E308;	// float 8byte IEEE, NIL=1.7976931348623158e+308
		public const Int32 LLB_ERROR                         = 33554452;
		public const Int32 LLB_ERROR_COLUMN_ALREADY_FROZEN   = 33554742;
		public const Int32 LLB_ERROR_COLUMN_NOT_FROZEN       = 33554752;
		public const Int32 LLB_ERROR_COLUMN_NOT_IN_GRAPH     = 33554772;
		public const Int32 LLB_ERROR_COLUMN_NOT_IN_VIEW      = 33554762;
		public const Int32 LLB_ERROR_DEVICE_UNDEFINED        = 33555042;
		public const Int32 LLB_ERROR_FREE                    = 33554442;
		public const Int32 LLB_ERROR_FUNCTION_GET_DATA_UNDEFINED = 33554862;
		public const Int32 LLB_ERROR_FUNCTION_GO_BOTTOM_UNDEFINED = 33554842;
		public const Int32 LLB_ERROR_FUNCTION_GO_TOP_UNDEFINED = 33554832;
		public const Int32 LLB_ERROR_FUNCTION_SKIPPER_UNDEFINED = 33554852;
		public const Int32 LLB_ERROR_INVALID_DEFINE          = 33554642;
		public const Int32 LLB_ERROR_INVALID_DISPLAY_AREA    = 33555032;
		public const Int32 LLB_ERROR_INVALID_PARAMETERS      = 33554632;
		public const Int32 LLB_ERROR_INVALID_PERCENTAGE      = 33554662;
		public const Int32 LLB_ERROR_INVALID_VALUE           = 33554652;
		public const Int32 LLB_ERROR_INVALID_WINDOW_HANDLE   = 33555052;
		public const Int32 LLB_ERROR_INVALID_Y_AXIS_STEP_MAJOR = 33554942;
		public const Int32 LLB_ERROR_INVALID_Y_AXIS_STEP_MINOR = 33554952;
		public const Int32 LLB_ERROR_INVALID_Y_AXIS_VALUE    = 33554932;
		public const Int32 LLB_ERROR_NO_COLUMN_IN_GRAPH      = 33554732;
		public const Int32 LLB_ERROR_NOT_ENOUGH_MEMORY       = 33554552;
		public const Int32 LLB_ERROR_NULL_OBJECT_POINTER     = 33554542;
		public const Int32 LLB_ERROR_UNKNOWN_OBJECT          = 33554532;
		public const Int32 LLB_FONT_BOLD                     = 33947678;
		public const Int32 LLB_FONT_COLOR                    = 33947698;
		public const Int32 LLB_FONT_ITALIC                   = 33947668;
		public const Int32 LLB_FONT_NAME                     = 33947658;
		public const Int32 LLB_FONT_UNDERLINE                = 33947688;
		public const Int32 LLB_GRAPH_COLOR_BK                = 33621671;
		public const Int32 LLB_GRAPH_COLOR_OUTLINE           = 33621670;
		public const Int32 LLB_GRAPH_COLOR_WHEEL             = 33621668;
		public const Int32 LLB_GRAPH_COLUMN_COLOR_FREEZE     = 33621669;
		public const Int32 LLB_GRAPH_COORD_BOTTOM            = 33620798;
		public const Int32 LLB_GRAPH_COORD_HEIGHT            = 33620858;
		public const Int32 LLB_GRAPH_COORD_LEFT              = 33620768;
		public const Int32 LLB_GRAPH_COORD_MAXIMIZE          = 33620863;
		public const Int32 LLB_GRAPH_COORD_RIGHT             = 33620788;
		public const Int32 LLB_GRAPH_COORD_TOP               = 33620778;
		public const Int32 LLB_GRAPH_COORD_WIDTH             = 33620848;
		public const Int32 LLB_GRAPH_DAY_WHEEL               = 33621761;
		public const Int32 LLB_GRAPH_DEVICE_CONTEXT          = 33620678;
		public const Int32 LLB_GRAPH_DISPLAY_VALUES          = 33620589;
		public const Int32 LLB_GRAPH_EFFECT_3D               = 33621178;
		public const Int32 LLB_GRAPH_ERASE_TEXT              = 33621568;
		public const Int32 LLB_GRAPH_FIRST_COLUMN_IN_VIEW    = 33621368;
		public const Int32 LLB_GRAPH_GANTT_AXIS              = 33620496;
		public const Int32 LLB_GRAPH_GO_BOTTOM               = 33620088;
		public const Int32 LLB_GRAPH_GO_TOP                  = 33620078;
		public const Int32 LLB_GRAPH_INVALIDATE_DATA         = 33620168;
		public const Int32 LLB_GRAPH_IS_STABLE               = 33620278;
		public const Int32 LLB_GRAPH_LAST_ERROR              = 33619988;
		public const Int32 LLB_GRAPH_LEGEND                  = 33620368;
		public const Int32 LLB_GRAPH_MARGIN_BOTTOM           = 33620838;
		public const Int32 LLB_GRAPH_MARGIN_LEFT             = 33620808;
		public const Int32 LLB_GRAPH_MARGIN_RIGHT            = 33620828;
		public const Int32 LLB_GRAPH_MARGIN_TOP              = 33620818;
		public const Int32 LLB_GRAPH_MONTH_WHEEL             = 33621760;
		public const Int32 LLB_GRAPH_NUM_2_COLUMN_IN_GRAPH   = 33621268;
		public const Int32 LLB_GRAPH_NUM_2_COLUMN_IN_VIEW    = 33621278;
		public const Int32 LLB_GRAPH_NUM_COL_IN_GRAPH        = 33620268;
		public const Int32 LLB_GRAPH_NUM_COL_IN_VIEW         = 33620288;
		public const Int32 LLB_GRAPH_NUM_ROW_IN_VIEW         = 33620298;
		public const Int32 LLB_GRAPH_ON_MOUSE                = 33619998;
		public const Int32 LLB_GRAPH_SIDE_XY_3D_EFFECT       = 33620878;
		public const Int32 LLB_GRAPH_SIDE_XY_COLORFILL       = 33620868;
		public const Int32 LLB_GRAPH_SIDE_XY_GRID            = 33620888;
		public const Int32 LLB_GRAPH_SIDE_XY_TRANSPARENT     = 33620898;
		public const Int32 LLB_GRAPH_SIDE_ZX_3D_EFFECT       = 33621088;
		public const Int32 LLB_GRAPH_SIDE_ZX_COLORFILL       = 33621078;
		public const Int32 LLB_GRAPH_SIDE_ZX_GRID            = 33621098;
		public const Int32 LLB_GRAPH_SIDE_ZX_TRANSPARENT     = 33621108;
		public const Int32 LLB_GRAPH_SIDE_ZY_3D_EFFECT       = 33620978;
		public const Int32 LLB_GRAPH_SIDE_ZY_COLORFILL       = 33620968;
		public const Int32 LLB_GRAPH_SIDE_ZY_GRID            = 33620988;
		public const Int32 LLB_GRAPH_SIDE_ZY_TRANSPARENT     = 33620998;
		public const Int32 LLB_GRAPH_SKIPPER                 = 33620068;
		public const Int32 LLB_GRAPH_SKIPPER_ROTATE          = 33619972;
		public const Int32 LLB_GRAPH_STATE_BUILD             = 2;
		public const Int32 LLB_GRAPH_STATE_DISPLAY           = 1;
		public const Int32 LLB_GRAPH_STATE_INVALID           = 4;
		public const Int32 LLB_GRAPH_STATE_REFRESH_DATA      = 3;
		public const Int32 LLB_GRAPH_STATE_STABLE            = 0;
		public const Int32 LLB_GRAPH_TITLE                   = 33621468;
		public const Int32 LLB_GRAPH_TITLE_FONT              = 33621478;
		public const Int32 LLB_GRAPH_TYPE                    = 33621168;
		public const Int32 LLB_GRAPH_TYPE_PARAM1             = 33621178;
		public const Int32 LLB_GRAPH_TYPE_PARAM2             = 33621188;
		public const Int32 LLB_GRAPH_WINDOW_BK_COLOR         = 33621578;
		public const Int32 LLB_GRAPH_WINDOW_HANDLE           = 33620668;
		public const Int32 LLB_GRAPH_X_AXIS                  = 33620468;
		public const Int32 LLB_GRAPH_Y_AXIS_LEFT             = 33620478;
		public const Int32 LLB_GRAPH_Y_AXIS_RIGHT            = 33620488;
		public const Int32 LLB_GRAPH_Y_TO_X_RATIO            = 33620568;
		public const Int32 LLB_GRAPH_Y_TO_X_RATIO_AUTO       = 33620569;
		public const Int32 LLB_GRAPH_Z_TO_X_ANGLE            = 33620578;
		public const Int32 LLB_GRAPH_Z_TO_X_RATIO            = 33620588;
		public const Int32 LLB_LEGEND_COLOR_BK               = 33882145;
		public const Int32 LLB_LEGEND_COLOR_OUTLINE          = 33882144;
		/// <summary>
		/// Legend placement codes run from 1 (left) to 5; unlike the neighbouring LLB_LEGEND_*
		/// property ids they are small values.
		/// </summary>
		public const Int32 LLB_LEGEND_ON_BEST                = 5;
		public const Int32 LLB_LEGEND_ON_BOTTOM              = 4;
		public const Int32 LLB_LEGEND_ON_LEFT                = 1;
		public const Int32 LLB_LEGEND_ON_MOUSE               = 33882122;
		public const Int32 LLB_LEGEND_ON_RIGHT               = 3;
		public const Int32 LLB_LEGEND_ON_TOP                 = 2;
		public const Int32 LLB_LEGEND_POSITION               = 33882142;
		public const Int32 LLB_LEGEND_VISIBLE                = 33882132;
		public const Int32 LLB_LIBRARY_BUSINESS              = 8 << 22;
		/// <summary>
		/// Mouse hit-test codes are written as a multiple of 20 plus an offset. LLB_MOUSE_ON_COLUMN
		/// evaluates to 60, and MinutesBetween reuses it as minutes per hour and 24 times it as
		/// minutes per day.
		/// </summary>
		public const Int32 LLB_MOUSE_ON_COLUMN               = 3 * 20;
		/// <summary>
		/// LLB_MOUSE_ON_COLUMN_DATA equals LLB_MOUSE_ON_COLUMN_DATA_1 (70), and data 2 to 4 count
		/// downward from there to 67.
		/// </summary>
		public const Int32 LLB_MOUSE_ON_COLUMN_DATA          = 70;
		public const Int32 LLB_MOUSE_ON_COLUMN_DATA_1        = 70;
		public const Int32 LLB_MOUSE_ON_COLUMN_DATA_2        = 69;
		public const Int32 LLB_MOUSE_ON_COLUMN_DATA_3        = 68;
		public const Int32 LLB_MOUSE_ON_COLUMN_DATA_4        = 67;
		public const Int32 LLB_MOUSE_ON_COLUMN_DATA_INTERVAL = 74;
		public const Int32 LLB_MOUSE_ON_COLUMN_DATA_PERCENT  = 72;
		public const Int32 LLB_MOUSE_ON_COLUMN_DATA_TOTAL    = 75;
		public const Int32 LLB_MOUSE_ON_COLUMN_TITLE         = 4 * 20;
		public const Int32 LLB_MOUSE_ON_GANTT_AXIS_STRIP_DAY = 7 * 20 + 13;
		public const Int32 LLB_MOUSE_ON_GANTT_AXIS_STRIP_HOUR = 7 * 20 + 14;
		public const Int32 LLB_MOUSE_ON_GANTT_AXIS_STRIP_MINUTE = 7 * 20 + 15;
		public const Int32 LLB_MOUSE_ON_GANTT_AXIS_STRIP_MONTH = 7 * 20 + 11;
		public const Int32 LLB_MOUSE_ON_GANTT_AXIS_STRIP_SECOND = 7 * 20 + 16;
		public const Int32 LLB_MOUSE_ON_GANTT_AXIS_STRIP_WEEK = 7 * 20 + 12;
		public const Int32 LLB_MOUSE_ON_GANTT_AXIS_STRIP_YEAR = 7 * 20 + 10;
		public const Int32 LLB_MOUSE_ON_GRAPH_LEGEND         = 2 * 20 + 10;
		public const Int32 LLB_MOUSE_ON_GRAPH_SIDE_XY        = 1 * 20;
		public const Int32 LLB_MOUSE_ON_GRAPH_SIDE_ZX        = 2 * 20;
		public const Int32 LLB_MOUSE_ON_GRAPH_SIDE_ZY        = 1 * 20 + 10;
		public const Int32 LLB_MOUSE_ON_GRAPH_TITLE          = 10;
		public const Int32 LLB_MOUSE_ON_X_AXIS               = 4 * 20 + 8;
		public const Int32 LLB_MOUSE_ON_X_AXIS_HEADER        = 5 * 20 + 10;
		public const Int32 LLB_MOUSE_ON_X_AXIS_LABEL         = 4 * 20 + 10;
		public const Int32 LLB_MOUSE_ON_X_AXIS_TITLE         = 5 * 20;
		public const Int32 LLB_MOUSE_ON_Y_AXIS               = 118;
		public const Int32 LLB_MOUSE_ON_Y_AXIS_HEADER        = 7 * 20;
		public const Int32 LLB_MOUSE_ON_Y_AXIS_LABEL         = 6 * 20;
		public const Int32 LLB_MOUSE_ON_Y_AXIS_TITLE         = 6 * 20 + 10;
		public const Int32 LLB_MOVE_GO_TOP                   = 10;
		/// <summary>
		/// Line step styles numbered 0 to 4 from solid to dash-dot-dot.
		/// </summary>
		public const Int32 LLB_STEP_TYPE_DASH                = 1;
		public const Int32 LLB_STEP_TYPE_DASHDOT             = 3;
		public const Int32 LLB_STEP_TYPE_DASHDOTDOT          = 4;
		public const Int32 LLB_STEP_TYPE_DOT                 = 2;
		public const Int32 LLB_STEP_TYPE_SOLID               = 0;
		/// <summary>
		/// Marker symbols come in pairs where the filled variant is one below its outlined
		/// counterpart: 1/2, 3/4, 5/6, 7/8 and 9/10; crosses and star have no filled form.
		/// </summary>
		public const Int32 LLB_SYMBOL_CIRCLE                 = 4;
		public const Int32 LLB_SYMBOL_CIRCLE_FILLED          = 3;
		public const Int32 LLB_SYMBOL_CROSS_1                = 11;
		public const Int32 LLB_SYMBOL_CROSS_2                = 12;
		public const Int32 LLB_SYMBOL_DIAMOND                = 10;
		public const Int32 LLB_SYMBOL_DIAMOND_FILLED         = 9;
		public const Int32 LLB_SYMBOL_SQUARE                 = 2;
		public const Int32 LLB_SYMBOL_SQUARE_FILLED          = 1;
		public const Int32 LLB_SYMBOL_STAR                   = 13;
		public const Int32 LLB_SYMBOL_TRIANGLE_B             = 6;
		public const Int32 LLB_SYMBOL_TRIANGLE_B_FILLED      = 5;
		public const Int32 LLB_SYMBOL_TRIANGLE_T             = 8;
		public const Int32 LLB_SYMBOL_TRIANGLE_T_FILLED      = 7;
		public const Int32 LLB_TYPE_BAR_GRAPH                = 10;
		public const Int32 LLB_TYPE_BAR_GRAPH_HORIZONTAL     = 100;
		public const Int32 LLB_TYPE_BAR_GRAPH_STOCK          = 12;
		public const Int32 LLB_TYPE_BAR_GRAPH_STOCK_HORIZONTAL = 102;
		public const Int32 LLB_TYPE_GANTT_GRAPH              = 110;
		public const Int32 LLB_TYPE_LINE_GRAPH               = 20;
		public const Int32 LLB_TYPE_PIE_GRAPH                = 40;
		public const Int32 LLB_TYPE_RESET_ALL                = 400;
		public const Int32 LLB_TYPE_STACKED_GRAPH            = 30;
		public const Int32 LLB_TYPE_STACKED_GRAPH_PERCENT    = 32;
		/// <summary>
		/// Zero placeholders passed where a native call takes a parameter or value that is not
		/// used.
		/// </summary>
		public const Int32 LLB_VOID_PARAM                    = 0;
		public const Int32 LLB_VOID_VALUE                    = 0;
		public const Int32 LLB_X_AXIS_COLOR                  = 33751140;
		public const Int32 LLB_X_AXIS_DATA_SOURCE            = 33751050;
		public const Int32 LLB_X_AXIS_HEADER                 = 33751240;
		public const Int32 LLB_X_AXIS_HEADER_FONT            = 33751250;
		public const Int32 LLB_X_AXIS_LABEL_EVERY            = 33751552;
		public const Int32 LLB_X_AXIS_LABEL_FONT             = 33751440;
		public const Int32 LLB_X_AXIS_ON_MOUSE               = 33751060;
		public const Int32 LLB_X_AXIS_TITLE                  = 33751340;
		public const Int32 LLB_X_AXIS_TITLE_FONT             = 33751350;
		public const Int32 LLB_Y_AXIS_AUTOSIZE               = 33816876;
		public const Int32 LLB_Y_AXIS_AUTOSIZE_STEP          = 33816976;
		public const Int32 LLB_Y_AXIS_BASE                   = 33816906;
		public const Int32 LLB_Y_AXIS_COLOR                  = 33816776;
		public const Int32 LLB_Y_AXIS_HEADER                 = 33817076;
		public const Int32 LLB_Y_AXIS_HEADER_FONT            = 33817086;
		public const Int32 LLB_Y_AXIS_LABEL_FONT             = 33817276;
		public const Int32 LLB_Y_AXIS_MAX                    = 33816896;
		public const Int32 LLB_Y_AXIS_MIN                    = 33816886;
		public const Int32 LLB_Y_AXIS_ON_LEFT                = 33816586;
		public const Int32 LLB_Y_AXIS_ON_MOUSE               = 33816596;
		public const Int32 LLB_Y_AXIS_STEP_MAJOR             = 33816986;
		public const Int32 LLB_Y_AXIS_STEP_MAJOR_COLOR       = 33817006;
		public const Int32 LLB_Y_AXIS_STEP_MAJOR_TYPE        = 33816996;
		public const Int32 LLB_Y_AXIS_STEP_MINOR             = 33817016;
		public const Int32 LLB_Y_AXIS_STEP_MINOR_COLOR       = 33817036;
		public const Int32 LLB_Y_AXIS_STEP_MINOR_TYPE        = 33817026;
		public const Int32 LLB_Y_AXIS_TITLE                  = 33817176;
		public const Int32 LLB_Y_AXIS_TITLE_FONT             = 33817186;
		public const Int32 LLB_Y_AXIS_VALUE_TO_SCALE         = 33816676;
		public const Int32 LLB_Y_AXIS_VALUE_TO_STRING        = 33816686;
		/// <summary>
		/// The graph callbacks read this property through oAccess to get the GCHandle stored as a
		/// native object's cargo, and cast its Target back to the managed graph object.
		/// </summary>
		public const Int32 LLO_ABSTRACT_CARGO                = 66561;
		public const Int32 LLO_ABSTRACT_CARGO_COUNT          = 66562;
		public const Int32 LLO_ABSTRACT_CARGO_O_VO_OBJECT    = 0;
		public const Int32 LLO_ABSTRACT_CARGO_POINTER        = 66563;
		public const Int32 LLO_ABSTRACT_ON_ERROR             = 66305;
		public const Int32 LLO_BLOB_SIZE                     = 262176;
		public const Int32 LLO_BLOB_STRIP_COUNT              = 262192;
		public const Int32 LLO_BLOB_STRIP_DATA               = 262240;
		public const Int32 LLO_BLOB_STRIP_SIZE               = 262160;
		public const Int32 LLO_BLOB_STRIP_SIZE_USED          = 262224;
		public const Int32 LLO_CLASS_APPLICATION             = 196608;
		public const Int32 LLO_CLASS_BLOB                    = 262144;
		public const Int32 LLO_CLASS_CONTEXT                 = 0;
		public const Int32 LLO_CLASS_ERROR                   = 2 << 16;
		public const Int32 LLO_CLASS_PARAM                   = 327680;
		public const Int32 LLO_COPY_BLOB                     = 10;
		public const Int32 LLO_COPY_FROM_HANDLE              = 50;
		public const Int32 LLO_COPY_UNBLOB                   = 11;
		/// <summary>
		/// LLoCallBackError reads LLO_ERROR_OBJECT to find the native object that raised the error
		/// and LLO_ERROR_MESSAGE to get its text.
		/// </summary>
		public const Int32 LLO_ERROR_MESSAGE                 = 131078;
		public const Int32 LLO_ERROR_OBJECT                  = 131073;
		public const Int32 LLO_FORMAT_DIB                    = 4;
		public const Int32 LLO_GENERIC_COMPRESSION_SIZE      = 196608;
		public const Int32 LLO_LIBRARY_BUSINESS              = 8 << 22;
		public const Int32 LLO_LIBRARY_IMAGE                 = 1 << 24;
		public const Int32 LLO_LIBRARY_OBJECT                = 0;
		public const Int32 LLO_SPECIFIC_COMPRESSION_NONE     = 1;
		/// <summary>
		/// LLO_VOID_PARAM is the extra parameter supplied by the two-argument overloads of oAccess
		/// and oAssign.
		/// </summary>
		public const Int32 LLO_VOID_PARAM                    = 0;
		public const Int32 LLO_VOID_VALUE                    = 0;
		/// <summary>
		/// 1-based slots of the three-element array built by SaveDbfEnv and read by RestDbfEnv:
		/// record number, index order, relation list.
		/// </summary>
		public const Int32 DBF_ENV_NTX                       = 2;
		public const Int32 DBF_ENV_REC                       = 1;
		public const Int32 DBF_ENV_REL                       = 3;
		public const Int32 SWAPALIAS                         = 6;
		public const Int32 SWAPDBF                           = 2;
		public const Int32 SWAPNAME                          = 1;
		public const Int32 SWAPNTX                           = 3;
		public const Int32 SWAPRDD                           = 5;
		public const Int32 SWAPTAG                           = 4;
		/// <summary>
		/// Ids in the WPPDF, WPCOM, WPMSG and WPERR groups overlap (several groups start at 1), so
		/// a value only has meaning together with the call it is passed to.
		/// </summary>
		public const Int32 WPPDF_Author                      = 1;
		public const Int32 WPPDF_Date                        = 2;
		public const Int32 WPPDF_ModDate                     = 3;
		public const Int32 WPPDF_Producer                    = 4;
		public const Int32 WPPDF_Title                       = 5;
		public const Int32 WPPDF_Subject                     = 6;
		public const Int32 WPPDF_Keywords                    = 7;
		public const Int32 WPPDF_Creator                     = 8;
		public const Int32 WPPDF_IncludedFonts               = 9;
		public const Int32 WPPDF_ExcludedFonts               = 10;
		public const Int32 WPPDF_OwnerPassword               = 11;
		public const Int32 WPPDF_UserPassword                = 12;
		public const Int32 WPPDF_InputFile                   = 13;
		public const Int32 WPPDF_MergeStart                  = 14;
		public const Int32 WPPDF_MergeFieldContents          = 15;
		public const Int32 WPPDF_DebugPath                   = 16;
		public const Int32 WPPDF_BackgroundImage             = 17;
		public const Int32 WPPDF_XMPInfoExtension            = 18;
		public const Int32 WPPDF_XMPInfoSchemaExtension      = 19;
		public const Int32 WPPDF_LICName                     = 1000;
		public const Int32 WPPDF_LICCode                     = 1001;
		public const Int32 WPPDF_ENCODE                      = 1;
		public const Int32 WPPDF_COMPRESSION                 = 2;
		public const Int32 WPPDF_PAGEMODE                    = 3;
		public const Int32 WPPDF_USEFONTMODE                 = 4;
		public const Int32 WPPDF_Encryption                  = 5;
		public const Int32 WPPDF_InputFileMode               = 6;
		public const Int32 WPPDF_MonochromeThumbnail         = 7;
		public const Int32 WPPDF_JPEGCompress                = 8;
		public const Int32 WPPDF_EnhancedOptions             = 9;
		public const Int32 WPPDF_DevModes                    = 10;
		public const Int32 WPPDF_PDFOptions                  = 11;
		public const Int32 WPPDF_Thumbnails                  = 12;
		public const Int32 WPPDF_Security                    = 13;
		public const Int32 WPPDF_OutlineCharset              = 14;
		public const Int32 WPPDF_LICNumber                   = 15;
		public const Int32 WPPDF_UseForAllSubsequent         = 20;
		public const Int32 WPPDF_MetaIsDOTNETEMF             = 21;
		public const Int32 WPPDF_CIDFONTMODE                 = 22;
		public const Int32 WPPDF_PDFAMODE                    = 23;
		public const Int32 WPPDF_MEMLEAKTEST                 = 24;
		public const Int32 WPPDF_ABORTTASK                   = 25;
		public const Int32 WPPDF_ReferenceDC                 = 26;
		public const Int32 WPPDF_UsePrinterDC                = 27;
		public const Int32 WPPDF_ZoomLevelDefault            = 28;
		public const Int32 WPPDF_CJK_PRESELECT               = 29;
		public const Int32 WPPDF_USE_GLYPHS                  = 30;
		public const Int32 WPPDF_GlobalBrightness            = 31;
		public const Int32 WPPDF_NoOffsetEMF                 = 32;
		/// <summary>
		/// Callback kinds, numbered 1 to 6, which reuse the same small values as the string
		/// property ids above.
		/// </summary>
		public const Int32 WPPDF_OnStreamOpen                = 1;
		public const Int32 WPPDF_OnStreamWrite               = 2;
		public const Int32 WPPDF_OnStreamClose               = 3;
		public const Int32 WPPDF_OnError                     = 4;
		public const Int32 WPPDF_OnMessage                   = 5;
		public const Int32 WPPDF_OnGetText                   = 6;
		public const Int32 WPERR_Bookmark                    = 1;
		public const Int32 WPERR_Bitmap                      = 2;
		public const Int32 WPERR_FileOpen                    = 3;
		public const Int32 WPERR_Meta                        = 4;
		public const Int32 WPERR_Font                        = 5;
		public const Int32 WPERR_InputPDF                    = 6;
		public const Int32 WPERR_BeginDocRequired            = 10;
		public const Int32 WPERR_StartPageRequired           = 11;
		public const Int32 WPERR_StreamMissing               = 12;
		public const Int32 WPERR_ErrLoadLinkBitmap           = 13;
		public const Int32 WPERR_ErrCannotDrawLinkBitmap     = 14;
		public const Int32 WPERR_UnknownFormat               = 15;
		/// <summary>
		/// WPDf_CallBackMessage switches on these message numbers; the later four jump to 24-27
		/// rather than continuing from 4.
		/// </summary>
		public const Int32 WPMSG_BeforeBeginDoc              = 1;
		public const Int32 WPMSG_AfterEndDoc                 = 2;
		public const Int32 WPMSG_EmbedFont                   = 3;
		public const Int32 WPMSG_InputPDFFile                = 4;
		public const Int32 WPMSG_AfterBeginDoc               = 24;
		public const Int32 WPMSG_BeforeEndDoc                = 25;
		public const Int32 WPMSG_AfterStartPage              = 26;
		public const Int32 WPMSG_BeforeEndPage               = 27;
		public const Int32 WPCOM_xxxx                        = 0;
		public const Int32 WPCOM_Version                     = 1;
		public const Int32 WPCOM_AUTOLINK                    = 2;
		public const Int32 WPCOM_FIELD                       = 5;
		public const Int32 WPCOM_OUTLINE                     = 6;
		public const Int32 WPPDF_AddAction                   = 7;
		public const Int32 WPPDF_UseAction                   = 8;
		public const Int32 WPPDF_PrintRichEdit               = 9;
		public const Int32 WPPDF_GetInputFilePageCount       = 10;
		public const Int32 WPPDF_GetInputFilePageSize        = 11;
		public const Int32 WPPDF_PrintRichEditColumns        = 12;
		public const Int32 WPPDF_PrintEMFData                = 13;
		public const Int32 WPPDF_PrintEMFDataHGlobal         = 14;
		public const Int32 WPPDF_InitDC                      = 15;
		public const Int32 WPPDF_CloseDC                     = 16;
		public const Int32 WPPDF_ExportMetaAsBMP             = 17;
		public const Int32 WPPDF_GENERATE_EMF_PROTOKOLL      = 18;
		public const Int32 WPSYS_SETOCXEVENTS                = 20;
		public const Int32 WPSYS_GETResultBufferLen          = 21;
		public const Int32 WPSYS_GETResultBuffer             = 22;
		public const Int32 WPSYS_ResultBufferClear           = 23;
		public const Int32 WPPDF_EmbedData                   = 24;
		/// <summary>
		/// RTF-related command ids start at 1000, clear of the smaller command ids above.
		/// </summary>
		public const Int32 WPCOM_RTFINIT                     = 1000;
		public const Int32 WPCOM_RTFVersion                  = 1001;
		public const Int32 WPCOM_RTFLOAD                     = 1002;
		public const Int32 WPCOM_RTFAPPEND                   = 1003;
		public const Int32 WPCOM_RTFMAKEFIELDS               = 1004;
		public const Int32 WPCOM_RTFMERGE                    = 1005;
		public const Int32 WPCOM_RTFSAVE                     = 1006;
		public const Int32 WPCOM_RTFBACKUP                   = 1007;
		public const Int32 WPCOM_RTFRESTORE                  = 1008;
		public const Int32 WPCOM_RTF_PAGEWIDTH               = 1010;
		public const Int32 WPCOM_RTF_PAGEHEIGHT              = 1011;
		public const Int32 WPCOM_RTF_MARGINLEFT              = 1012;
		public const Int32 WPCOM_RTF_MARGINRIGHT             = 1013;
		public const Int32 WPCOM_RTF_MARGINTOP               = 1014;
		public const Int32 WPCOM_RTF_MARGINBOTTOM            = 1015;
		public const Int32 WPCOM_RTF_DECIMALTABCHAR          = 1016;
		public const Int32 WPCOM_RTF_ConvertRTFEmbededMeta   = 1017;
		public const Int32 WPCOM_RTF_HEADERTEXT              = 1018;
		public const Int32 WPCOM_RTF_FOOTERTEXT              = 1019;
		public const Int32 WPCOM_RTF_PAGECOLUMNS             = 1020;
		public const Int32 WPCOM_RTF_PAGEROTATION            = 1021;
		public const Int32 WPCOM_RTF_PAGEZOOM                = 1022;
		public const Int32 WPCOM_RTF_READEROPTIONS           = 1023;
		public const Int32 WPCOM_RTF_USE_PRINTER             = 1024;
		public const Int32 WPCOM_RTF_PAGESMALLCOLUMNS        = 1025;
		public const Int32 WPCOM_RTF_SUPPORTKEEPN            = 1026;
		public const Int32 WPCOM_RTF_DONTBREAKTABLES         = 1027;
		public const Int32 WPCOM_RTF_NOWIDOWORPHANPARS       = 1028;
		public const Int32 WPCOM_RTF_DisableAutosizeTables   = 1029;
		public const Int32 WPCOM_RTFLOADFROMBUFFER           = 1030;
		public const Int32 WPCOM_RTFAPPENDFROMBUFFER         = 1031;
		public const Int32 WPCOM_RTFAPPENDANSI               = 1032;
		public const Int32 WPCOM_RTFAPPENDANSICODE           = 1033;
		public const Int32 WPCOM_RTF_SETFONTNAME             = 1040;
		public const Int32 WPCOM_RTF_SETFONTSIZE             = 1041;
		public const Int32 WPCOM_RTF_NORMALIZEALINDENTS      = 1042;
		public const Int32 WPCOM_RTF_SET_DEFAULT_CHARSET     = 1043;
		public const Int32 WPCOM_RTF_REMOVE_KEEP             = 1044;
		public const Int32 WPCOM_RTF_REMOVE_KEEPN            = 1045;
		public const Int32 WPCOM_RTF_NEEDFOLDLINE            = 1050;
		public const Int32 WPCOM_RTFPRINT                    = 1100;
		public const Int32 WPCOM_RTFREFORMAT                 = 1200;
		public const Int32 WPCOM_ISADVANCED                  = 1300;
		public const Int32 WPCOM_GETMEMO                     = 1301;
		public const Int32 WPCOM_GETMEMO2                    = 1302;
		public const Int32 WPCOM_GETPDFCreator               = 1303;
		public const Int32 WPCOM_GETReport                   = 1304;
		public const Int32 WPCOM_PrintOne                    = 1305;
		public const Int32 WPCOM_PDFCreatorPrint             = 1313;
		public const Int32 WPCOM_PrintSecond                 = 1306;
		public const Int32 WPCOM_GetAttrHelper               = 1307;
		public const Int32 WPCOM_GetTextCursor               = 1308;
		public const Int32 WPCOM_GetTextAttr                 = 1309;
		public const Int32 WPCOM_GetCurrAttr                 = 1310;
		public const Int32 WPCOM_SAVE_PAGE_METAFILE          = 1311;
		public const Int32 WPCOM_SELECT_HTML_MODE            = 1312;
		public const Int32 WPCOM_SETBPROP                    = 1314;
		public const Int32 WPCOM_TOKENCONVERSION             = 1315;
		public const Int32 WPCOM_TOKENHIGHLIGHTING           = 1316;
		public const Int32 WPCOM_CREATEREPORT                = 1317;
		public const Int32 WPCOM_SELECT_PRINTER              = 1320;
		public const Int32 WPCOM_PRINT                       = 1321;
		public const Int32 WPCOM_PRINT2                      = 1322;
		public const Int32 WPCOM_BEGIN_PRINT                 = 1323;
		public const Int32 WPCOM_END_PRINT                   = 1324;
		public const Int32 WPCOM_SET_PRINTFILE               = 1325;
		public const Int32 WPCOM_RTFWPFBACK                  = 1201;
		public const Int32 WPCOM_RTFWPF_XPOS                 = 1202;
		public const Int32 WPCOM_RTFWPF_YPOS                 = 1203;
		public const Int32 WPMSG_RTFLOAD                     = 1001;
		public const Int32 WPMSG_RTFPRINTPAGECOUNT           = 1002;
		public const Int32 WPMSG_RTFPRINTPAGE                = 1003;
		public const Int32 WPMSG_CANNOTLOADWMF               = 1202;
		/// <summary>
		/// Clones owned by the designer clipboard; SetClipBoard destroys the previous entries
		/// before storing new ones, and GetClipBoard hands out this same array rather than a copy.
		/// </summary>
		public static __Array aClipboard;
		/// <summary>
		/// Most-recent-first list of report file names, capped at 12 by LoadQuickFiles and
		/// SaveQuickFileName; must be non-null before either runs, which rpRTGlobalsInit arranges.
		/// </summary>
		public static __Array aQuickFiles;
		/// <summary>
		/// Designer windows added by RegisterReport and removed by UnRegisterReport;
		/// SetUnitOfMeasure repaints each one after a unit change.
		/// </summary>
		public static __Array aReports;
		/// <summary>
		/// Group objects indexed 1-based by GroupMembers.
		/// </summary>
		public static __Array aRptGroups;
		internal static bool DesignerInitialized = false;
		/// <summary>
		/// Handle that LLBRegister assigns the license to and that LLUnregister deletes when
		/// nonzero.
		/// </summary>
		public static uint hLL;
		public unsafe static void* hrpExport;
		/// <summary>
		/// InExport, InPreview and InPrint compare its Mode; while it is null all three report
		/// true.
		/// </summary>
		public static ReportPro3.rpPrinter icPrinter;
		/// <summary>
		/// Exposed unchanged to report expressions through RpEOF and RpSectionEOF.
		/// </summary>
		public static bool lRptEOF;
		public static bool lRptSectionEOF;
		/// <summary>
		/// Default text colour built with RGB from three INI entries in InitDesignerEnvironment.
		/// </summary>
		public static uint nDefaultFontColor;
		/// <summary>
		/// Pixels per inch of the screen; the device/TWIPS conversions divide by these, so
		/// ReportProInit or InitDesignerEnvironment must have set them before any conversion runs.
		/// </summary>
		public static Int32 nDevicePixelsPerInchX;
		public static Int32 nDevicePixelsPerInchY;
		/// <summary>
		/// Device pixels per user unit (inch or centimetre), rounded, and recomputed by
		/// SetUnitOfMeasure whenever the unit changes.
		/// </summary>
		public static Int32 nDevicePixelsPerUnitX;
		public static Int32 nDevicePixelsPerUnitY;
		/// <summary>
		/// Reference count for ReportProInit/ReportProUnInit; only the transitions to 1 and to 0 do
		/// any work.
		/// </summary>
		public static Int32 nInitCount = 0;
		/// <summary>
		/// Page counters exposed to report expressions through PgCount and PgNo.
		/// </summary>
		public static Int32 nRptPageCount;
		public static Int32 nRptPageNo;
		/// <summary>
		/// Twips per user unit: 1440 for inches, Round(1440 / 2.54) = 567 for centimetres.
		/// </summary>
		public static __Float nTwipPixelsPerUnit;
		/// <summary>
		/// Current unit; InitDesignerEnvironment sets it to -1 just before calling SetUnitOfMeasure
		/// so the change test there always passes.
		/// </summary>
		public static Int32 nUnitOfMeasure;
		public static Classmate.cFont oDefaultFont;
		/// <summary>
		/// Filled from language strings in rpRTGlobalsInit; LoadLabelList uses them as the names of
		/// the first and last list entries.
		/// </summary>
		public static string STANDARD_REPORT = "";
		public static string USERDEFINED_REPORT = "";
		/// <summary>
		/// Delegates built in rpRTGlobalsInit and cleared in rpRTGlobalsUnInit; holding them in
		/// statics keeps each delegate reachable by the garbage collector while the field is set.
		/// </summary>
		public unsafe static ReportPro3.delLLoCallBackError ptrLLBCallBackError;
		public unsafe static ReportPro3.delLLBGetColumnValue ptrLLBCallBackGetValue;
		public unsafe static ReportPro3.delLLBCallBackGoBottom ptrLLBCallBackGoBottom;
		public unsafe static ReportPro3.delLLBCallBackGoTop ptrLLBCallBackGoTop;
		public unsafe static ReportPro3.delLLBCallBackSkipper ptrLLBCallBackSkipper;
		public unsafe static ReportPro3.delLLBCallBackXAxisLabel ptrLLBCallBackXAxisLabel;
		public unsafe static ReportPro3.delLLBCallBackYAxisFormat ptrLLBCallBackYAxisFmt;
		public unsafe static ReportPro3.delrpExportMFEnumerator ptrrpExportMFEnumerator;
		public unsafe static void* ptrLLbDLL;
		public unsafe static void* ptrLLoDLL;
		/// <summary>
		/// Fixed-size arrays of struct elements, allocated once when the class is initialized.
		/// </summary>
		public static ReportPro3.PropDef[] aPropDef = new ReportPro3.PropDef[PROP_ZMAX];
		public static ReportPro3.RTFSym[] aRTFSym = new ReportPro3.RTFSym[RTFKEYWORDS + 1];
		/// <summary>
		/// Native buffer shared by the X- and Y-axis label callbacks: each call frees the previous
		/// string and allocates a new one, so a returned label stays valid only until the next
		/// label callback.
		/// </summary>
		public unsafe static void* LL_LabelString;
		/// <summary>
		/// 32-byte native buffer allocated in rpRTGlobalsInit and refilled by every
		/// LLBGetColumnValue call, so its contents must be read before the next call.
		/// </summary>
		public unsafe static ReportPro3.QuadReal8* LL_QuadValue;
		/// <summary>
		/// Lazily created by GetRPFont on its first call and then reused.
		/// </summary>
		public static Classmate.cFont oFont;
		public static Classmate.cFont oFontBold;
		/// <summary>
		/// Menu command ids for the preview window's menu.
		/// </summary>
		public const Int32 IDM_RPPREVIEWMENU_MENU_CROSSTABREPORTWIZARD = 10007;
		public const Int32 IDM_RPPREVIEWMENU_MENU_FILECLOSE = 10009;
		public const Int32 IDM_RPPREVIEWMENU_MENU_FILEEXIT = 10014;
		public const Int32 IDM_RPPREVIEWMENU_MENU_HELPABOUT = 10031;
		public const Int32 IDM_RPPREVIEWMENU_MENU_HELPINDEX = 10029;
		public const Int32 IDM_RPPREVIEWMENU_MENU_HELPUSINGHELP = 10030;
		public const Int32 IDM_RPPREVIEWMENU_MENU_LABELREPORTWIZARD = 10006;
		public const Int32 IDM_RPPREVIEWMENU_MENU_NEW1 = 10013;
		public const Int32 IDM_RPPREVIEWMENU_MENU_NEWCROSSTABREPORT = 10004;
		public const Int32 IDM_RPPREVIEWMENU_MENU_NEWLABELREPORT = 10003;
		public const Int32 IDM_RPPREVIEWMENU_MENU_NEWREPORT = 10002;
		public const Int32 IDM_RPPREVIEWMENU_MENU_OPENREPORT = 10008;
		public const Int32 IDM_RPPREVIEWMENU_MENU_PAGEAUTOSIZE = 10023;
		public const Int32 IDM_RPPREVIEWMENU_MENU_PAGEDOUBLE = 10022;
		public const Int32 IDM_RPPREVIEWMENU_MENU_PAGEFIRST = 10016;
		public const Int32 IDM_RPPREVIEWMENU_MENU_PAGEGOTO = 10020;
		public const Int32 IDM_RPPREVIEWMENU_MENU_PAGELAST = 10019;
		public const Int32 IDM_RPPREVIEWMENU_MENU_PAGENEXT = 10018;
		public const Int32 IDM_RPPREVIEWMENU_MENU_PAGEPRIOR = 10017;
		public const Int32 IDM_RPPREVIEWMENU_MENU_PAGESINGLE = 10021;
		public const Int32 IDM_RPPREVIEWMENU_MENU_PRINT = 10010;
		public const Int32 IDM_RPPREVIEWMENU_MENU_PRINTEXPORT = 10011;
		public const Int32 IDM_RPPREVIEWMENU_MENU_STANDARDREPORTWIZARD = 10005;
		public const Int32 IDM_RPPREVIEWMENU_MENU_WINDOWCASCADE = 10025;
		public const Int32 IDM_RPPREVIEWMENU_MENU_WINDOWTILE = 10026;
		public const Int32 IDM_RPPREVIEWMENU_MENU_WINDOWTILEHORIZONTAL = 10027;
		public const Int32 PM_RECENT_FILES_POS = 8;
		/// <summary>
		/// Menu command ids for the report designer window's menu; several share values with the
		/// preview menu ids, so they only identify commands within their own menu.
		/// </summary>
		public const Int32 IDM_RPREPORTMENU_MENU_CENTEROBJECTS = 10030;
		public const Int32 IDM_RPREPORTMENU_MENU_CONFIGUREREPORT = 10013;
		public const Int32 IDM_RPREPORTMENU_MENU_CONFIGUREREPORTPRO = 10014;
		public const Int32 IDM_RPREPORTMENU_MENU_COPYSELECTEDOBJECTS = 10025;
		public const Int32 IDM_RPREPORTMENU_MENU_CROSSTABREPORTWIZARD = 10007;
		public const Int32 IDM_RPREPORTMENU_MENU_CUTSELECTEDOBJECTS = 10024;
		public const Int32 IDM_RPREPORTMENU_MENU_DELETESELECTEDOBJECTS = 10027;
		public const Int32 IDM_RPREPORTMENU_MENU_FIELDWIZARD = 10051;
		public const Int32 IDM_RPREPORTMENU_MENU_FILE_RECENT1 = 10020;
		public const Int32 IDM_RPREPORTMENU_MENU_FILECLOSE = 10011;
		public const Int32 IDM_RPREPORTMENU_MENU_FILEEXIT = 10021;
		public const Int32 IDM_RPREPORTMENU_MENU_HELPABOUT = 10061;
		public const Int32 IDM_RPREPORTMENU_MENU_HELPINDEX = 10059;
		public const Int32 IDM_RPREPORTMENU_MENU_HELPUSINGHELP = 10060;
		public const Int32 IDM_RPREPORTMENU_MENU_LABELREPORTWIZARD = 10006;
		public const Int32 IDM_RPREPORTMENU_MENU_NEWCROSSTABREPORT = 10004;
		public const Int32 IDM_RPREPORTMENU_MENU_NEWLABELREPORT = 10003;
		public const Int32 IDM_RPREPORTMENU_MENU_NEWREPORT = 10002;
		public const Int32 IDM_RPREPORTMENU_MENU_OBJECTINSPECTOR = 10052;
		public const Int32 IDM_RPREPORTMENU_MENU_OPENREPORT = 10008;
		public const Int32 IDM_RPREPORTMENU_MENU_PASTEOBJECTS = 10026;
		public const Int32 IDM_RPREPORTMENU_MENU_PRINT = 10016;
		public const Int32 IDM_RPREPORTMENU_MENU_PRINTERSETUP = 10015;
		public const Int32 IDM_RPREPORTMENU_MENU_PRINTEXPORT = 10018;
		public const Int32 IDM_RPREPORTMENU_MENU_PRINTPREVIEW = 10017;
		public const Int32 IDM_RPREPORTMENU_MENU_PROOFMODE = 10050;
		public const Int32 IDM_RPREPORTMENU_MENU_SAVE = 10009;
		public const Int32 IDM_RPREPORTMENU_MENU_SAVEAS = 10010;
		public const Int32 IDM_RPREPORTMENU_MENU_SECTIONCFG = 10033;
		public const Int32 IDM_RPREPORTMENU_MENU_SELECTALL = 10031;
		public const Int32 IDM_RPREPORTMENU_MENU_SELECTGROUPING = 10035;
		public const Int32 IDM_RPREPORTMENU_MENU_SELECTTOOLELLIPSE = 10042;
		public const Int32 IDM_RPREPORTMENU_MENU_SELECTTOOLEMBEDDEDSECTION = 10046;
		public const Int32 IDM_RPREPORTMENU_MENU_SELECTTOOLFIELD = 10043;
		public const Int32 IDM_RPREPORTMENU_MENU_SELECTTOOLGRAPH = 10047;
		public const Int32 IDM_RPREPORTMENU_MENU_SELECTTOOLLINE = 10040;
		public const Int32 IDM_RPREPORTMENU_MENU_SELECTTOOLPICTURE = 10045;
		public const Int32 IDM_RPREPORTMENU_MENU_SELECTTOOLPOINTER = 10039;
		public const Int32 IDM_RPREPORTMENU_MENU_SELECTTOOLRECTANGLE = 10041;
		public const Int32 IDM_RPREPORTMENU_MENU_SELECTTOOLTEXT = 10044;
		public const Int32 IDM_RPREPORTMENU_MENU_SEND2BACK = 10029;
		public const Int32 IDM_RPREPORTMENU_MENU_SEND2FRONT = 10028;
		public const Int32 IDM_RPREPORTMENU_MENU_SETFILTER = 10036;
		public const Int32 IDM_RPREPORTMENU_MENU_SETFONT = 10032;
		public const Int32 IDM_RPREPORTMENU_MENU_SETSORTORDER = 10034;
		public const Int32 IDM_RPREPORTMENU_MENU_SPECIFYVARIABLES = 10053;
		public const Int32 IDM_RPREPORTMENU_MENU_STANDARDREPORTWIZARD = 10005;
		public const Int32 IDM_RPREPORTMENU_MENU_TOGGLEGRID = 10048;
		public const Int32 IDM_RPREPORTMENU_MENU_TOGGLESNAP = 10049;
		public const Int32 IDM_RPREPORTMENU_MENU_UNDO = 10023;
		public const Int32 IDM_RPREPORTMENU_MENU_WINDOWCASCADE = 10055;
		public const Int32 IDM_RPREPORTMENU_MENU_WINDOWTILE = 10056;
		public const Int32 IDM_RPREPORTMENU_MENU_WINDOWTILEHORIZONTAL = 10057;
		public const Int32 DEFAULT_PAPERLEN = 15840;
		public const Int32 DEFAULT_PAPERWIDTH = 12240;
		/// <summary>
		/// Forwards to the ANSI ExtTextOutA, so lpString must point to single-byte characters and
		/// nCount counts bytes.
		/// </summary>
		public static unsafe Boolean ExtTextOut( void* hdc,int X,int Y,UInt32 fOptions,void* lprc,void* lpString, UInt32 nCount,Int32* lpDx) => VOWin32APILibrary.Functions.ExtTextOutA(hdc, X, Y, fOptions, lprc, lpString, nCount, lpDx);
		/// <summary>
		/// lpString is a raw pointer that is not marshaled; the caller owns the buffer and nCount
		/// gives its character count.
		/// </summary>
		[DllImport("gdi32.dll", EntryPoint="TextOut", SetLastError=true)]
		public static extern unsafe Boolean TextOut(void* hdc,Int32 X,Int32 Y,void* lpString,UInt32 nCount);
		/// <summary>
		/// Imports from LLB32. String and pointer arguments are passed as IntPtr or raw pointers,
		/// which are not marshaled, so callers allocate and free the native memory themselves, as
		/// LLBRegister does with StringAlloc and MemFree.
		/// </summary>
		[DllImport("LLB32", ExactSpelling=true, EntryPoint="bDateTime2Value", CharSet=CharSet.Auto, SetLastError=true)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		public static extern unsafe void bDateTime2Value(Double* r8DateTime, IntPtr pszDateTime);
		[DllImport("LLB32", ExactSpelling=true, EntryPoint="bMove", CharSet=CharSet.Auto, SetLastError=true)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		public static extern int bMove(UInt32 dwLLBusiness, Int32 liDirection, Int32 siRepeat);
		[DllImport("LLB32", ExactSpelling=true, EntryPoint="bStabilize", CharSet=CharSet.Auto, SetLastError=true)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		public static extern int bStabilize(UInt32 dwLLBusiness, Int32 siStabilizeAll);
		/// <summary>
		/// Imports from LLO32. oAccess returns a property value as a plain int; callers reinterpret
		/// it, for example as a GCHandle pointer for the cargo or as an object handle for
		/// LLO_ERROR_OBJECT.
		/// </summary>
		[DllImport("LLO32", ExactSpelling=true, EntryPoint="oAccess", CharSet=CharSet.Auto, SetLastError=true)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		public static extern int oAccess(UInt32 dwLLObject, UInt32 dwProperty, UInt32 dwExtraParam);
		[DllImport("LLO32", ExactSpelling=true, EntryPoint="oAssign", CharSet=CharSet.Auto, SetLastError=true)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		public static extern UInt32 oAssign(UInt32 dwLLObject,UInt32 dwProperty, UInt32 dwValue, UInt32 dwExtraParam);
		[DllImport("LLO32", ExactSpelling=true, EntryPoint="oCopy", CharSet=CharSet.Auto, SetLastError=true)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		public static extern UInt32 oCopy(UInt32 dwLLOwner, UInt32 dwLLObject, UInt32 dwAction, UInt32 dwParam1, UInt32 dwParam2, UInt32 dwParam3);
		[DllImport("LLO32", ExactSpelling=true, EntryPoint="oDel", CharSet=CharSet.Auto, SetLastError=true)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		public static extern UInt32 oDel(UInt32 dwLLObject);
		[DllImport("LLO32", ExactSpelling=true, EntryPoint="oNew", CharSet=CharSet.Auto, SetLastError=true)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		public static extern UInt32 oNew(UInt32 dwLLClass, UInt32 dwLLObject,Int32 siSizeOfCargo, UInt32 dwValue, UInt32 dwExtraParam);
		[DllImport("LLO32", ExactSpelling=true, EntryPoint="oWalk", CharSet=CharSet.Auto, SetLastError=true)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		public static extern int oWalk(UInt32 dwLLObject, UInt32 dwMethod, UInt32 dwUdfWalk, Int32 siLevel, Int32 dwClassFilter, UInt32 dwExtraParam);
		/// <summary>
		/// Imports from wPDFControl. ExactSpelling stops the runtime from looking for A or W
		/// suffixed entry points, and text arguments typed IntPtr are passed through as native
		/// pointers that the caller must prepare.
		/// </summary>
		[DllImport("wPDFControl", ExactSpelling=true, EntryPoint="WPDF_BeginDoc", CharSet=CharSet.Auto, SetLastError=true)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		public static extern Int32 WPDF_BeginDoc(Int32 liPDF, IntPtr pszFile, Int32 liStream);
		[DllImport("wPDFControl", ExactSpelling=true, EntryPoint="WPDF_Bookmark", CharSet=CharSet.Auto, SetLastError=true)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		public static extern void WPDF_Bookmark(Int32 liPDF, Int32 liX, Int32 liY, IntPtr pszText);
		[DllImport("wPDFControl", ExactSpelling=true, EntryPoint="WPDF_DC", CharSet=CharSet.Auto, SetLastError=true)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		public static extern unsafe void* WPDF_DC( Int32 liPDF);
		[DllImport("wPDFControl", ExactSpelling=true, EntryPoint="WPDF_DrawBitmapClone", CharSet=CharSet.Auto, SetLastError=true)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		public static extern void WPDF_DrawBitmapClone(Int32 liPDF, Int32 liX, Int32 liY, Int32 liWidht, Int32 liHeight, Int32 liBitmap);
		[DllImport("wPDFControl", ExactSpelling=true, EntryPoint="WPDF_DrawBitmapFile", CharSet=CharSet.Auto, SetLastError=true)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		public static extern Int32 WPDF_DrawBitmapFile(Int32 liPDF, Int32 liX, Int32 liY, Int32 liWidht, Int32 liHeight, IntPtr pszFile);
		[DllImport("wPDFControl", ExactSpelling=true, EntryPoint="WPDF_DrawBMP", CharSet=CharSet.Auto, SetLastError=true)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		public static extern unsafe Int32 WPDF_DrawBMP(Int32 liPDF, Int32 liX, Int32 liY, Int32 liWidht, Int32 liHeight,void* pBitmap);
		[DllImport("wPDFControl", ExactSpelling=true, EntryPoint="WPDF_DrawDIB", CharSet=CharSet.Auto, SetLastError=true)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		public static extern unsafe Int32 WPDF_DrawDIB(Int32 liPDF, Int32 liX, Int32 liY, Int32 liWidht, Int32 liHeight,void* pBitmapinfo,void* pBitmap);
		[DllImport("wPDFControl", ExactSpelling=true, EntryPoint="WPDF_DrawJPEG", CharSet=CharSet.Auto, SetLastError=true)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		public static extern unsafe Int32 WPDF_DrawJPEG(Int32 liPDF, Int32 liX, Int32 liY, Int32 liWidht, Int32 liHeight, Int32 liJPG_Width, Int32 liJPG_Height, void* pBuffer, Int32 liBufferlen);
		[DllImport("wPDFControl", ExactSpelling=true, EntryPoint="WPDF_DrawMetafile", CharSet=CharSet.Auto, SetLastError=true)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		public static extern unsafe void WPDF_DrawMetafile(Int32 liPDF, void* pMeta, Int32 liX, Int32 liY, Int32 liWidht, Int32 liHeight);
		[DllImport("wPDFControl", ExactSpelling=true, EntryPoint="WPDF_DrawMetafileEx", CharSet=CharSet.Auto, SetLastError=true)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		public static extern unsafe void WPDF_DrawMetafileEx(Int32 liPDF, void* pMeta, Int32 liX, Int32 liY, Int32 liWidht, Int32 liHeight, Int32 liResX, Int32 liResY);
		[DllImport("wPDFControl", ExactSpelling=true, EntryPoint="WPDF_DrawWatermark", CharSet=CharSet.Auto, SetLastError=true)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		public static extern void WPDF_DrawWatermark(Int32 liPDF, IntPtr pszName, Int32 liRotation);
		[DllImport("wPDFControl", ExactSpelling=true, EntryPoint="WPDF_EndDoc", CharSet=CharSet.Auto, SetLastError=true)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		public static extern void WPDF_EndDoc(Int32 liPDF);
		[DllImport("wPDFControl", ExactSpelling=true, EntryPoint="WPDF_EndPage", CharSet=CharSet.Auto, SetLastError=true)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		public static extern void WPDF_EndPage(Int32 liPDF);
		[DllImport("wPDFControl", ExactSpelling=true, EntryPoint="WPDF_EndWatermark", CharSet=CharSet.Auto, SetLastError=true)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		public static extern void WPDF_EndWatermark(Int32 liPDF);
		[DllImport("wPDFControl", ExactSpelling=true, EntryPoint="WPDF_ExecCommand", CharSet=CharSet.Auto, SetLastError=true)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		public static extern unsafe Int32 WPDF_ExecCommand(Int32 liPDF, Int32 liID, Int32 liValue, void* pBuffer, Int32 liBufferLen);
		[DllImport("wPDFControl", ExactSpelling=true, EntryPoint="WPDF_Finalize", CharSet=CharSet.Auto, SetLastError=true)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		public static extern void WPDF_Finalize(Int32 liPDF);
		[DllImport("wPDFControl", ExactSpelling=true, EntryPoint="WPDF_FinalizeAll", CharSet=CharSet.Auto, SetLastError=true)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		public static extern void WPDF_FinalizeAll();
		[DllImport("wPDFControl", ExactSpelling=true, EntryPoint="WPDF_GetPointer", CharSet=CharSet.Auto, SetLastError=true)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		public static extern unsafe void* WPDF_GetPointer(Int32 liPDF);
		[DllImport("wPDFControl", ExactSpelling=true, EntryPoint="WPDF_Hyperlink", CharSet=CharSet.Auto, SetLastError=true)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		public static extern void WPDF_Hyperlink(Int32 liPDF, Int32 liX, Int32 liY, Int32 liWidth, Int32 liHeight, IntPtr pszText);
		[DllImport("wPDFControl", ExactSpelling=true, EntryPoint="WPDF_Initialize", CharSet=CharSet.Auto, SetLastError=true)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		public static extern Int32 WPDF_Initialize();
		[DllImport("wPDFControl", ExactSpelling=true, EntryPoint="WPDF_InitializeEx", CharSet=CharSet.Auto, SetLastError=true)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		public static extern unsafe Int32 WPDF_InitializeEx(ReportPro3.WPDFInfoRecord* sWPDFInfoRecord);
		[DllImport("wPDFControl", ExactSpelling=true, EntryPoint="WPDF_Outline", CharSet=CharSet.Auto, SetLastError=true)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		public static extern void WPDF_Outline(Int32 liPDF, Int32 liLevel, Int32 liX, Int32 liY, IntPtr pszName, IntPtr pszCaption);
		[DllImport("wPDFControl", ExactSpelling=true, EntryPoint="WPDF_Rectangle", CharSet=CharSet.Auto, SetLastError=true)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		public static extern void WPDF_Rectangle(Int32 liPDF, Int32 liX, Int32 liY, Int32 liWidth, Int32 liHeight);
		[DllImport("wPDFControl", ExactSpelling=true, EntryPoint="WPDF_SetBrushAttr", CharSet=CharSet.Auto, SetLastError=true)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		public static extern void WPDF_SetBrushAttr(Int32 liPDF, Int32 liStyle, UInt32 dwColor);
		[DllImport("wPDFControl", ExactSpelling=true, EntryPoint="WPDF_SetIProp", CharSet=CharSet.Auto, SetLastError=true)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		public static extern Boolean WPDF_SetIProp(Int32 liPDF,Int32 liID,Int32 liValue);
		[DllImport("wPDFControl", ExactSpelling=true, EntryPoint="WPDF_SetLicenseKey", CharSet=CharSet.Auto, SetLastError=true)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		public static extern void WPDF_SetLicenseKey(UInt32 dwNumber, IntPtr pszName, IntPtr pszCode);
		[DllImport("wPDFControl", ExactSpelling=true, EntryPoint="WPDF_SetPenAttr", CharSet=CharSet.Auto, SetLastError=true)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		public static extern void WPDF_SetPenAttr(Int32 liPDF,Int32 liStyle,Int32 liWidth, UInt32 dwColor);
		[DllImport("wPDFControl", ExactSpelling=true, EntryPoint="WPDF_SetPointer", CharSet=CharSet.Auto, SetLastError=true)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		public static extern unsafe void WPDF_SetPointer(Int32 liPDF, void* pPointer);
		[DllImport("wPDFControl", ExactSpelling=true, EntryPoint="WPDF_SetResult", CharSet=CharSet.Auto, SetLastError=true)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		public static extern unsafe void WPDF_SetResult(Int32 liPDF, Int32 liBufferType, void* pBuffer, Int32 liBufferSize);
		[DllImport("wPDFControl", ExactSpelling=true, EntryPoint="WPDF_SetSProp", CharSet=CharSet.Auto, SetLastError=true)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		public static extern Boolean WPDF_SetSProp(Int32 liPDF,Int32 liID, IntPtr pszValue);
		[DllImport("wPDFControl", ExactSpelling=true, EntryPoint="WPDF_SetTextAttr", CharSet=CharSet.Auto, SetLastError=true)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		public static extern void WPDF_SetTextAttr(Int32 liPDF, IntPtr pszFont, Int32 liSize, Int32 liBold, Int32 liItalic, Int32 liUnderline);
		[DllImport("wPDFControl", ExactSpelling=true, EntryPoint="WPDF_SetTextAttrEx", CharSet=CharSet.Auto, SetLastError=true)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		public static extern void WPDF_SetTextAttrEx(Int32 liPDF, IntPtr pszFont, Int32 liSize, Int32 liCharSet, Int32 liBold, Int32 liItalic, Int32 liUnderline, UInt32 dwColor);
		[DllImport("wPDFControl", ExactSpelling=true, EntryPoint="WPDF_SetTextDefaultAttr", CharSet=CharSet.Auto, SetLastError=true)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		public static extern void WPDF_SetTextDefaultAttr(Int32 liPDF, IntPtr pszFont, Int32 liSize);
		[DllImport("wPDFControl", ExactSpelling=true, EntryPoint="WPDF_StartPage", CharSet=CharSet.Auto, SetLastError=true)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		public static extern void WPDF_StartPage(Int32 liPDF);
		[DllImport("wPDFControl", ExactSpelling=true, EntryPoint="WPDF_StartPageEx", CharSet=CharSet.Auto, SetLastError=true)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		public static extern void WPDF_StartPageEx(Int32 liPDF, Int32 liWidth, Int32 liHeight, Int32 liRotation);
		[DllImport("wPDFControl", ExactSpelling=true, EntryPoint="WPDF_StartWatermark", CharSet=CharSet.Auto, SetLastError=true)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		public static extern void WPDF_StartWatermark(Int32 liPDF, IntPtr pszName);
		[DllImport("wPDFControl", ExactSpelling=true, EntryPoint="WPDF_StartWatermarkEx", CharSet=CharSet.Auto, SetLastError=true)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		public static extern void WPDF_StartWatermarkEx(Int32 liPDF, IntPtr pszName, Int32 liWidth, Int32 liHeight);
		[DllImport("wPDFControl", ExactSpelling=true, EntryPoint="WPDF_TextOut", CharSet=CharSet.Auto, SetLastError=true)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		public static extern void WPDF_TextOut(Int32 liPDF, Int32 liX, Int32 liY, IntPtr pszText);
		[DllImport("wPDFControl", ExactSpelling=true, EntryPoint="WPDF_TextRect", CharSet=CharSet.Auto, SetLastError=true)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		public static extern void WPDF_TextRect(Int32 liPDF, Int32 liX, Int32 liY, Int32 liWidth, Int32 liHeight, IntPtr pszText, Int32 liAlignment);
		[DllImport("wPDFControl", ExactSpelling=true, EntryPoint="WPDF_SetCallback", CharSet=CharSet.Auto, SetLastError=true)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		public static extern unsafe void WPDF_SetCallback(Int32 liPDF, Int32 iType, void* pFunc);
		[DllImport("wPDFControl", ExactSpelling=true, EntryPoint="WPDF_MoveTo", CharSet=CharSet.Auto, SetLastError=true)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		public static extern void WPDF_MoveTo(Int32 liPDF, Int32 iX, Int32 iY);
		[DllImport("wPDFControl", ExactSpelling=true, EntryPoint="WPDF_LineTo", CharSet=CharSet.Auto, SetLastError=true)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		public static extern void WPDF_LineTo(Int32 liPDF, Int32 IX, Int32 iY);
		/// <summary>
		/// Walks the band array with a 1-based counter and casts each element to rpBand before
		/// calling its PrintInit with the printer; an element of another type throws an
		/// InvalidCastException, and an empty array does nothing.
		/// </summary>
		public static void BandsPrintInit(__Array aBands, Classmate.cPrinter oPrinter)
		{
			UInt32 n, nMax;
			Object oBand;
			ReportPro3.rpBand oRpBand;
			nMax = ALen(aBands);
			for(n=1; n<=nMax; n++)
			{
				oBand = __Usual.ToObject(aBands[(int)n-1]);
				oRpBand = (ReportPro3.rpBand)oBand;
				oRpBand.PrintInit(oPrinter);
			}
			return;
		}
		/// <summary>
		/// Maps a WPMSG_* number to its constant name, or to "Unknown (n)" for any other value, and
		/// formats it with the other arguments.
		/// </summary>
		public static void WPDf_CallBackMessage(Int32 PdfEnv, Int32 number, string buffer, Int32 bufsize)
		{
			string msg, deb;
			msg="";deb="";
			switch (number)
			{
				case WPMSG_BeforeBeginDoc:
					deb = "WPMSG_BeforeBeginDoc";
					break;
				case WPMSG_AfterEndDoc:
					deb = "WPMSG_AfterEndDoc";
					break;
				case WPMSG_EmbedFont:
					deb = "WPMSG_EmbedFont";
					break;
				case WPMSG_InputPDFFile:
					deb = "WPMSG_InputPDFFile";
					break;
				case WPMSG_AfterBeginDoc:
					deb = "WPMSG_AfterBeginDoc";
					break;
				case WPMSG_BeforeEndDoc:
					deb = "WPMSG_BeforeEndDoc";
					break;
				case WPMSG_AfterStartPage:
					deb = "WPMSG_AfterStartPage";
					break;
				case WPMSG_BeforeEndPage:
					deb = "WPMSG_BeforeEndPage";
					break;
				default:
					deb = "Unknown ("+NTrim((__Usual)number) +")";
					break;
			}
			msg = string.Format("{0},{1},{2},{3}", PdfEnv, deb, buffer, bufsize);
			return;
		}
		public static void WPDf_CallBackError(Int32 PdfEnv, Int32 number, string buffer, Int32 bufsize)
		{
			string msg = "";
			msg = string.Format("{0},{1},{2},{3}", PdfEnv, number, buffer, bufsize);
			return;
		}
		/// <summary>
		/// Same pattern as BandsPrintInit for groups: each element must be an rpGroup, and
		/// PrintInit takes no arguments.
		/// </summary>
		public static void GroupsPrintInit(__Array aGroups)
		{
			UInt32 n, nMax;
			Object oGroup;
			ReportPro3.rpGroup oRpGroup;
			nMax = ALen(aGroups);
			for (n = 1; n <= nMax; n++)
			{
				oGroup = __Usual.ToObject(aGroups[(int)n-1]);
				oRpGroup = (ReportPro3.rpGroup)oGroup;
				oRpGroup.PrintInit();
			}
			return;
		}
		/// <summary>
		/// Insets the object's absolute rectangle by half of each border's thickness so the fill
		/// stays inside the line, shifts top and bottom by nYOffset, and moves left and top in by
		/// one device pixel's logical size. Example: AbsLeft 1000 with LeftThickness 25 gives 1000
		/// + 12 + nLogPixelPerDevPixelX, since the halving is integer division.
		/// </summary>
		public static void CalcObjectPaintArea(ReportPro3.rpRectangle oObj, Classmate.DeviceContext oDC, Int32 nYOffset, ref Int32 nLeft, ref Int32 nTop, ref Int32 nRight, ref Int32 nBottom)
		{
			nLeft = oObj.AbsLeft + oObj.LeftThickness / 2 + oDC.nLogPixelPerDevPixelX;
			nTop = oObj.AbsTop + oObj.TopThickness / 2 + nYOffset + oDC.nLogPixelPerDevPixelY;
			nRight = oObj.AbsRight - oObj.RightThickness / 2;
			nBottom = oObj.AbsBottom - oObj.BottomThickness / 2 + nYOffset;
		}
		/// <summary>
		/// Returns the trimmed name if no group uses it, ignoring case; otherwise appends 1, 2, ...
		/// until free. Example: with "Group" and "GROUP1" taken, "Group " becomes "Group2".
		/// </summary>
		public static string CreateUniqueGroupName(string cName, __Array aGroup)
		{
			string cNewName;
			UInt32 n;
			n = 1;
			cName = AllTrim(cName);
			cNewName = cName;
			// The code block captures the variable cNewName, not its value, so each AScan pass
			// compares against the current candidate; every element of aGroup must be an rpGroup.
			while (AScan(aGroup, new __Usual(new CodeBlock2(new OneArgFunc<__Usual, __Usual>(x => Upper(((ReportPro3.rpGroup)__Usual.ToObject(x)).cName) == Upper(cNewName)), "{|x| Upper( ((rpGroup)x):cName)==Upper(cNewName)}"))) != 0)
			{
				// Str pads the counter to five characters, so AllTrim is needed to get "Group1"
				// rather than "Group    1".
				cNewName = cName + AllTrim(Str(n, 5, 0));
				n += 1;
			}
			return cNewName;
		}
		public static bool GWSetFont(Classmate.cWindow oWindow, ReportPro3.rpGraphFont oGraphFont)
		{
			return false;
		}
		public static void CopyGraphFont(ReportPro3.rpGraphFont oToFont, ReportPro3.rpGraphFont oFromFont)
		{
			return;
		}
		/// <summary>
		/// Fills two parallel arrays, names and configuration rows, appending exactly one row to
		/// aConfig for each name added to aNames so their indexes always line up.
		/// </summary>
		public static void LoadLabelList(__Array aNames, __Array aConfig, bool lAddNoLabel, bool lAddNoLabelTypes, bool lAddUserDefined)
		{
			UInt32 n;
			UInt32 nArea;
			UInt32 nSelect;
			if (lAddNoLabel)
			{
				AAdd(aNames, STANDARD_REPORT);
				// The standard-report entry gets a fresh row whose per-page count, size and gaps
				// are forced to zero.
				AAdd(aConfig, FieldHelpers.InitializedColInfo());
				n = ALen(aConfig);
				aConfig[(int)n - 1, COLS_PERPG - 1] = 0;
				aConfig[(int)n - 1, COLS_PERPG - 1] = 0;
				aConfig[(int)n - 1, COLS_WIDTH - 1] = 0;
				aConfig[(int)n - 1, COLS_HEIGHT - 1] = 0;
				aConfig[(int)n - 1, COLS_HGAP - 1] = 0;
				aConfig[(int)n - 1, COLS_VGAP - 1] = 0;
			}
			if (lAddNoLabelTypes == false)
			{
				// The current work area is saved before the label table is opened and restored
				// after, so the caller's selection is unchanged whether or not the open succeeds.
				nSelect = VoDbGetSelect();
				// OpenRDDTable returns 0 when Labels300.Sys cannot be opened; in that case no
				// label entries are added and only the optional first and last entries appear.
				if ((nArea = OpenRDDTable(true, "DBFCDX", WorkDir()+"Labels300.Sys", "", true, true, true)) != 0)
				{
					VoDbSetSelect((int)nArea);
					VoDbGoTop();
					// One entry per record: the trimmed name, then margins, label size, gaps,
					// labels per row, paper size and orientation copied into their COLS_* columns.
					while (!Eof())
					{
						AAdd(aNames, AllTrim((string)FieldHelpers.GetFieldValue(nArea, DesignerSymbols._name)));
						AAdd(aConfig, FieldHelpers.InitializedColInfo());
						n = ALen(aConfig);
						aConfig[(int)n - 1, COLS_TOPMARG - 1] = FieldHelpers.GetFieldValue(nArea, DesignerSymbols._topmargin); aConfig[(int)n - 1, COLS_LEFTMARG - 1] = FieldHelpers.GetFieldValue(nArea, DesignerSymbols._leftmargin);
						aConfig[(int)n - 1, COLS_BOTMARG - 1] = FieldHelpers.GetFieldValue(nArea, DesignerSymbols._botmargin); aConfig[(int)n - 1, COLS_RGTMARG - 1] = FieldHelpers.GetFieldValue(nArea, DesignerSymbols._rgtmargin);
						aConfig[(int)n - 1, COLS_WIDTH - 1] = FieldHelpers.GetFieldValue(nArea, DesignerSymbols._width); aConfig[(int)n - 1, COLS_HEIGHT - 1] = FieldHelpers.GetFieldValue(nArea, DesignerSymbols._height);
						aConfig[(int)n - 1, COLS_HGAP - 1] = FieldHelpers.GetFieldValue(nArea, DesignerSymbols._hgap); aConfig[(int)n - 1, COLS_VGAP - 1] = FieldHelpers.GetFieldValue(nArea, DesignerSymbols._vgap);
						aConfig[(int)n - 1, COLS_PERPG - 1] = FieldHelpers.GetFieldValue(nArea, DesignerSymbols._cols);
						aConfig[(int)n - 1, COLS_PAPERWIDTH - 1] = FieldHelpers.GetFieldValue(nArea, DesignerSymbols._paperwidth); aConfig[(int)n - 1, COLS_PAPERLENGTH - 1] = FieldHelpers.GetFieldValue(nArea, DesignerSymbols._paperleng);
						aConfig[(int)n - 1, COLS_PAPERSIZE - 1] = FieldHelpers.GetFieldValue(nArea, DesignerSymbols._papersize); aConfig[(int)n - 1, COLS_LANDSCAPE - 1] = FieldHelpers.GetFieldValue(nArea, DesignerSymbols._landscape);
						VoDbSkip(1);
					}
					VoDbCloseArea();
				}
				VoDbSetSelect((int)nSelect);
			}
			if (lAddUserDefined)
			{
				// The user-defined entry gets an initialized row with no values from the table.
				AAdd(aNames, USERDEFINED_REPORT);
				AAdd(aConfig, FieldHelpers.InitializedColInfo());
			}
			return;
		}
		/// <summary>
		/// Picks an image row for a data source item. SQL table and query are tested by class name
		/// first, then rpRDDTable before rpDataSource and rpSection, so a class matching several
		/// tests gets the first match; anything unmatched shares row 1 with SQL tables.
		/// </summary>
		public static Int32 DataSourceBMPRow(ReportPro3.rpBaseDataSourceItem oObject)
		{
			if (IsInstanceOf(oObject, (string)DesignerSymbols._rpsqltable))
				return 1;
			else if (IsInstanceOf(oObject, (string)DesignerSymbols._rpsqlquery))
				return 2;
			else if (oObject is ReportPro3.rpRDDTable)
				return 3;
			else if (oObject is ReportPro3.rpDataSource)
				return 4;
			else if (oObject is ReportPro3.rpSection)
				return 5;
			else
				return 1;
		}
		public static string DataSourceObjectTitle(ReportPro3.rpBaseDataSourceItem oObject)
		{
			string cTitle = "";
			// The assignment inside Empty stores AbstractName in cTitle, and "???" replaces it
			// only when that name is empty.
			if (Empty(cTitle = oObject.AbstractName))
			{
				cTitle = "???";
			}
			return cTitle;
		}
		public static __Array GetClipBoard()
		{
			return aClipboard;
		}
		/// <summary>
		/// Replaces the clipboard contents: every previous entry is destroyed, then each object
		/// whose CanPerformEditAction accepts nAction is cloned and stored, skipping a null clone.
		/// Returns true in every case. ReportProUnInit calls it with null and 0 so only the
		/// destroy-and-clear half does work.
		/// </summary>
		public static bool SetClipBoard(__Array aObjs, UInt32 nAction)
		{
			UInt32 n, nMax;
			ReportPro3.rpRectangle oObj;
			if (aClipboard == null)
			{
				aClipboard = new __Array(new __Usual[0]);
			}
			// Entries are destroyed before ASize drops them, since the array holds the only
			// designer references to these clones.
			nMax = ALen(aClipboard);
			for (n = 1; n <= nMax; n++)
			{
				oObj = (ReportPro3.rpRectangle)__Usual.ToObject(aClipboard[(int)n - 1]);
				oObj.Destroy();
			}
			ASize(aClipboard, 0);
			nMax = ALen(aObjs);
			for (n = 1; n <= nMax; n++)
			{
				oObj = (ReportPro3.rpRectangle)__Usual.ToObject(aObjs[(int)n - 1]);
				if (oObj.CanPerformEditAction((int)nAction))
				{
					// Clones are stored rather than the originals, so later edits or deletion of
					// the source objects do not change what is pasted.
					oObj = (ReportPro3.rpRectangle)oObj.Clone();
					if (oObj != null)
					{
						AAdd(aClipboard, new __Usual(oObj));
					}
				}
			}
			return true;
		}
		/// <summary>
		/// Converts screen pixels to twips with integer arithmetic; the multiplication comes first
		/// so truncation happens once. Example at 96 pixels per inch: 100 pixels become 100 * 1440
		/// / 96 = 1500 twips.
		/// </summary>
		public static Int32 DeviceX2TWIPS(Int32 nValue)
		{
			return nValue * 1440 / nDevicePixelsPerInchX;
		}
		/// <summary>
		/// Converts screen pixels to the current user unit using the rounded pixels-per-unit value
		/// from SetUnitOfMeasure.
		/// </summary>
		public static __Float DeviceX2User(Int32 nValue)
		{
			return (__Float)nValue / (__Float)nDevicePixelsPerUnitX;
		}
		public static Int32 DeviceY2TWIPS(Int32 nValue)
		{
			return nValue * 1440 / nDevicePixelsPerInchY;
		}
		public static __Float DeviceY2User(Int32 nValue)
		{
			return (__Float)nValue / (__Float)nDevicePixelsPerUnitY;
		}
		/// <summary>
		/// Example: 0.5 inch becomes Round(720.0, 0) = 720 twips.
		/// </summary>
		public static Int32 Inches2TWIPS(__Float nValue)
		{
			return (Int32)Round((__Usual)(nValue * (__Float)1440), 0);
		}
		/// <summary>
		/// Multiplies by 2.54 when the unit is centimetres, so 1 inch becomes 2.54; with inches the
		/// value is returned unchanged.
		/// </summary>
		public static __Float Inches2User(__Float nValue)
		{
			return nValue*UnitOfMeasureFactor();
		}
		/// <summary>
		/// Converts twips to device pixels and back, snapping the value down to a whole-pixel
		/// boundary. Example at 96 pixels per inch: 100 twips give 100 * 96 / 1440 = 6 pixels
		/// (truncated from 6.67), which give 6 * 1440 / 96 = 90 twips.
		/// </summary>
		public static Int32 MapObjPixelX2DevicePixel(Int32 nValue)
		{
			return DeviceX2TWIPS(TWIPS2DeviceX(nValue));
		}
		public static Int32 MapObjPixelY2DevicePixel(Int32 nValue)
		{
			return DeviceY2TWIPS(TWIPS2DeviceY(nValue));
		}
		/// <summary>
		/// There are 254 tenths of a millimetre in an inch, so 254 becomes 1440 twips; integer
		/// division truncates any remainder.
		/// </summary>
		public static Int32 TenthsMM2Twips(Int32 nValue)
		{
			return(nValue)*1440/254;
		}
		/// <summary>
		/// Tenths of a millimetre to user units: 100 per centimetre, or 254 per inch for any other
		/// unit. Example: 508 gives 5.08 cm or 2.0 inches.
		/// </summary>
		public static __Float TenthsMM2User(Int32 nValue)
		{
			if (nUnitOfMeasure == UM_CM)
				return (__Float)nValue / (__Float)100.0;
			else
				return (__Float)nValue / (__Float)254.0;
		}
		/// <summary>
		/// Inverse of DeviceX2TWIPS with the same order of operations: 1500 twips at 96 pixels per
		/// inch give 1500 * 96 / 1440 = 100 pixels.
		/// </summary>
		public static Int32 TWIPS2DeviceX(Int32 nValue)
		{
			return(nValue)*nDevicePixelsPerInchX/1440;
		}
		public static Int32 TWIPS2DeviceY(Int32 nValue)
		{
			return(nValue)*nDevicePixelsPerInchY/1440;
		}
		/// <summary>
		/// Divides by nTwipPixelsPerUnit, so 567 twips read as 1.0 in centimetres and about 0.39 in
		/// inches.
		/// </summary>
		public static __Float TWIPS2User(Int32 nValue)
		{
			return (__Float)nValue / nTwipPixelsPerUnit;
		}
		/// <summary>
		/// Returns the language string naming the current unit: one id for centimetres, another for
		/// every other setting.
		/// </summary>
		public static string UnitOfMeasureCaption()
		{
			if (nUnitOfMeasure == UM_CM)
				return rpLangString(4541);
			else
				return rpLangString(4682);
		}
		/// <summary>
		/// Multiplier from inches to the user unit; SetUnitOfMeasure divides by it to derive
		/// per-unit pixel and twip counts.
		/// </summary>
		public static __Float UnitOfMeasureFactor()
		{
			if (nUnitOfMeasure == UM_CM)
				return (__Float)2.54;
			else
				return (__Float)1.0;
		}
		/// <summary>
		/// Rounds to the nearest device pixel. Example: with 38 pixels per centimetre, 2.5 cm
		/// becomes Round(95.0, 0) = 95.
		/// </summary>
		public static Int32 User2DeviceX(__Float nValue)
		{
			return (Int32)Round((__Usual)(nValue * (__Float)nDevicePixelsPerUnitX), 0);
		}
		public static Int32 User2DeviceY(__Float nValue)
		{
			return (Int32)Round((__Usual)(nValue * (__Float)nDevicePixelsPerUnitY), 0);
		}
		/// <summary>
		/// Example: 1 cm becomes Round(567, 0) = 567 twips, 1 inch becomes 1440.
		/// </summary>
		public static Int32 User2TWIPS(__Float nValue)
		{
			return (Int32)Round((__Usual)(nValue * nTwipPixelsPerUnit), 0);
		}
		///////////////////////////////////////////////////////////////////////////
		// Draw Formatted Text
		///////////////////////////////////////////////////////////////////////////
		public static unsafe void DrawFormattedText(Classmate.DeviceContext oDC, ReportPro3.DrawFormattedTextStruct* sDrawText)
		{
			// Draws the text described by sDrawText line by line from nNextLine, starting at nTop.
			// Each pass picks the paragraph state for the next line, computes indents and
			// available width, lets _DFTGetNextLine measure the line, advances nY and then
			// positions and prints it according to the paragraph's justification. The struct is
			// updated in place, so the caller sees the final nY and nNextLine.
			sDrawText->nLineStart = sDrawText->nNextLine;
			sDrawText->nY = sDrawText->nTop;
			sDrawText->nBrkSmplCnt = 4;
			// Sets the DC's text alignment flags once for all lines drawn in this call.
			oDC.SetTextAlign(25u);
			// Tab positions of the starting paragraph are translated before the first line, and
			// again whenever the loop moves to a new paragraph.
			TextPrintHelpers._DFTXlateTabs(sDrawText, sDrawText->sParaProp);
			// Runs until nNextLine passes the last character, or until _DFTGetNextLine reports no
			// further line.
			while (!(sDrawText->nNextLine > sDrawText->nChars))
			{
				Int32 nIndentLeft, nIndentRight;
				ReportPro3.DFTParaProp* sParaByPass = sDrawText->sParaProp;
				// When the current paragraph's last character lies before the next line and a
				// following state exists, the loop switches to that paragraph and restarts the
				// pass without drawing, so a line is always laid out with the paragraph it belongs
				// to.
				if (sParaByPass->nLastChar < sDrawText->nNextLine && (IntPtr)sParaByPass->ptrNextState != IntPtr.Zero)
				{
					sDrawText->sParaProp = (ReportPro3.DFTParaProp*)sParaByPass->ptrNextState;
					TextPrintHelpers._DFTXlateTabs(sDrawText, sDrawText->sParaProp);
					continue;
				}
				// Positive indents are twips scaled by nPixelsX / 1440, and the first line of a
				// paragraph also adds xaFirst. Example: xaLeft 720, xaFirst 360, nPixelsX 96 gives
				// 72 pixels on the first line and 48 after. A value of zero or less is negated and
				// used unscaled.
				if (sParaByPass->xaLeft > 0)
				{
					if (sParaByPass->nFirstChar == sDrawText->nNextLine)
						nIndentLeft = sDrawText->nPixelsX * (sParaByPass->xaLeft + sParaByPass->xaFirst)/1440;
					else
						nIndentLeft = sDrawText->nPixelsX * (sParaByPass->xaLeft)/1440;
				}
				else
					nIndentLeft = -sParaByPass->xaLeft;
				// Right indent follows the same rule as the left one, but has no first-line
				// adjustment.
				if (sParaByPass->xaRight > 0)
					nIndentRight = sDrawText->nPixelsX * sParaByPass->xaRight/1440;
				else
					nIndentRight = -sParaByPass->xaRight;
				// Width available between the indents, inclusive of both edge pixels, hence the +
				// 1.
				sDrawText->nWidth = (sDrawText->nRight-sDrawText->nLeft-nIndentLeft-nIndentRight)+1;
				// _DFTGetNextLine fills nLineStart, nLineStop, nLineWidth, nBreaks and lLineBroke
				// for the next line; a false result ends drawing even if characters remain.
				if (TextPrintHelpers._DFTGetNextLine(oDC, sDrawText) == false)
					break;
				// nY moves down by the line height plus external leading before the line is
				// printed, so each line is drawn at its updated nY.
				sDrawText->nY = sDrawText->nY + sDrawText->nExtLeading + sDrawText->nLineHeight;
				// Lines where nLineStop is before nLineStart have no characters and are skipped
				// for printing, though nY has already advanced for them.
				if (sDrawText->nLineStop >= sDrawText->nLineStart)
				{
					// Justification is reset for every line so spacing from a justified line does
					// not carry into the next one.
					oDC.SetTextJustification(0, 0);
					Int32 nLineSizeX = sDrawText->nLineWidth;
					switch (sParaByPass->just)
					{
						case DFTLEFT:
							sDrawText->nX = sDrawText->nLeft + nIndentLeft;
							break;
						case DFTCENTER:
							if (sDrawText->nWidth >= nLineSizeX)
								sDrawText->nX = sDrawText->nLeft + (sDrawText->nWidth - nLineSizeX) / 2;
							else
								sDrawText->nX = sDrawText->nLeft;
							break;
						// Right alignment measures back from nRight past the right indent.
						case DFTRIGHT:
							sDrawText->nX = sDrawText->nRight-nLineSizeX-nIndentRight;
							break;
						// Any other justification value starts at the left indent and, unless
						// lLineBroke is set or the line has no breaks, spreads the spare width
						// over nBreaks gaps through SetTextJustification.
						default:
							sDrawText->nX = sDrawText->nLeft + nIndentLeft;
							if (sDrawText->lLineBroke == false && sDrawText->nBreaks > 0)
								oDC.SetTextJustification(sDrawText->nWidth - nLineSizeX, sDrawText->nBreaks);
							break;
					}
					TextPrintHelpers._DFTPrintText(oDC, sDrawText);
				}
				// After a line with lLineBroke set and text still remaining, a 4-byte GDI comment
				// carrying DFTLINEBREAK is written to the DC; it only records something when the
				// DC is capturing into an enhanced metafile.
				if (sDrawText->lLineBroke && sDrawText->nNextLine <= sDrawText->nChars)
				{
					ReportPro3.DFTLineBreakComment sLineBroke;
					sLineBroke.nID = DFTLINEBREAK;
					GdiComment(oDC.hDC, 4u, (byte*)&sLineBroke);
				}
			}
		}
		/// <summary>
		/// Applies the DBF runtime settings from the Environment section of RpWin.INI, using a
		/// fixed default for each entry that is missing.
		/// </summary>
		public static void InitDBFEnvironment()
		{
			Classmate.cIniFile oIniFile;
			string cValue = "";
			oIniFile = new Classmate.cIniFile(WorkDir() + "RpWin.INI");
			SetAnsi(oIniFile.GetLogic("Environment", "SetAnsi", true));
			SetCentury(oIniFile.GetLogic("Environment", "SetCentury", false));
			SetDeleted(oIniFile.GetLogic("Environment", "SetDeleted", true));
			// The entry is read upper-cased, so "clipper" in any case selects CLIPPER collation;
			// every other value, including a missing one, gives WINDOWS.
			cValue = oIniFile.GetStringUpper("Environment", "SetCollation", "WINDOWS");
			if (cValue == "CLIPPER")
				SetCollation("CLIPPER");
			else
				SetCollation("WINDOWS");
			// The epoch defaults to 1950 when the INI entry is missing.
			SetEpoch((UInt32)oIniFile.GetInt("Environment", "SetEpoch", 1950));
			return;
		}
		/// <summary>
		/// Loads designer defaults from RpWin.INI: default font and colour, engine yield rate,
		/// screen resolution and unit of measure.
		/// </summary>
		public static void InitDesignerEnvironment()
		{
			Classmate.cIniFile oIniFile;
			string cValue = "";
			Int32 nYieldRate = 100;
			// The default font object is created only once; later calls reuse it and overwrite its
			// properties from the INI.
			if (oDefaultFont == null)
				oDefaultFont = new Classmate.cFont();
			oIniFile = new Classmate.cIniFile(WorkDir() + "RpWin.INI");
			oDefaultFont.FaceName = oIniFile.GetString("Default Font", "FontName", rpLangString(4019));
			oDefaultFont.CharSet = (byte)oIniFile.GetInt("Default Font", "FontCharSet", 0);
			oDefaultFont.Bold = oIniFile.GetLogic("Default Font", "FontBold", false);
			oDefaultFont.Italic = oIniFile.GetLogic("Default Font", "FontItalic", false);
			oDefaultFont.Underline = oIniFile.GetLogic("Default Font", "FontUnderline", false);
			oDefaultFont.Strikethru = oIniFile.GetLogic("Default Font", "FontStrikeOut", false);
			// FontSize is read as text and converted to negative twips: "10" becomes -(10 * 20) =
			// -200.
			oDefaultFont.Height = (Int32)(-Round((__Usual)((__Float)Val(oIniFile.GetString("Default Font", "FontSize", "10")) * (__Float)TWIPS_PER_POINT), 0));
			// Each colour component is truncated to a byte before RGB, so an INI value of 300
			// contributes 44.
			nDefaultFontColor = RGB((uint)(byte)oIniFile.GetInt("Default Font", "FontColorRed", 0), (uint)(byte)oIniFile.GetInt("Default Font", "FontColorGreen", 0), (uint)(byte)oIniFile.GetInt("Default Font", "FontColorBlue", 0));
			nYieldRate = oIniFile.GetInt("Engine", "Yield", 100);
			// A zero or negative Yield entry falls back to 100, so SetYieldRate never receives a
			// non-positive rate.
			nYieldRate = nYieldRate > 0 ? nYieldRate : 100;
			SetYieldRate(nYieldRate);
			// Resolution is read before SetUnitOfMeasure, which divides these values to derive
			// per-unit pixel counts.
			nDevicePixelsPerInchX = CalcHPixelsPerInch();
			nDevicePixelsPerInchY = CalcVPixelsPerInch();
			cValue = oIniFile.GetStringUpper("Environment", "UnitofMeasure", "");
			// Forcing -1 makes SetUnitOfMeasure see a change even when the stored unit already
			// matches, so the per-unit factors are always computed here. Any INI value other than
			// "CM", including an empty one, selects inches.
			nUnitOfMeasure = -1;
			if (cValue == "CM")
				SetUnitOfMeasure(UM_CM);
			else
				SetUnitOfMeasure(UM_INCHES);
			return;
		}
		/// <summary>
		/// Rebuilds aQuickFiles from the QuickFiles section of RpWin.INI, keeping only non-empty
		/// values and at most 12 of them.
		/// </summary>
		public static void LoadQuickFiles()
		{
			__Array aList;
			UInt32 n, nMax;
			Classmate.cIniFile oIniFile;
			// The existing list is emptied in place, so the array must already exist.
			ASize(aQuickFiles, 0);
			oIniFile = new Classmate.cIniFile(WorkDir()+"RpWin.INI");
			aList = oIniFile.GetSection("QuickFiles");
			nMax = ALen(aList);
			for (n = 1; n <= nMax; n++)
			{
				// Column index 1 is the second column of each section row; empty values are
				// skipped.
				if (Empty(aList[(int)n - 1, 1]) == false)
					AAdd(aQuickFiles, aList[(int)n - 1, 1]);
			}

			// Limit the size of the array to what the menu can support.
			if (ALen(aQuickFiles) > 12)
				ASize(aQuickFiles, 12);
			return;
		}
		/// <summary>
		/// Creates the registry on first use; the same window can be added twice, and
		/// UnRegisterReport removes only the first match.
		/// </summary>
		public static void RegisterReport(Classmate.cWindow oDesigner)
		{
			if (aReports == null)
				aReports = new __Array(new __Usual[0]);
			AAdd(aReports, new __Usual(oDesigner));
			return;
		}
		/// <summary>
		/// Moves cFile to the front of the recent-file list, removing any earlier case-insensitive
		/// match, trims the list to 12 and rewrites the QuickFiles section as QF1 to QFn. Example:
		/// [A, B, C] with "b" saved becomes [b, A, C]. An empty cFile changes no order but still
		/// rewrites the section.
		/// </summary>
		public static void SaveQuickFileName(string cFile)
		{
			UInt32 n, nMax = 12;
			Classmate.cIniFile oIniFile;
			string cSection,cEntry;
			if (Empty(cFile) == false)
			{
				// AScan returns a 1-based position, which ADel takes directly; the following ASize
				// drops the slot ADel leaves at the end.
				if ((n = AScan(aQuickFiles, new __Usual(new CodeBlock2(new OneArgFunc<__Usual, __Usual>(x => Upper((string)x) == Upper(cFile)), " {|x| Upper(x)==Upper(cFile)}")))) != 0)
				{
					ADel(aQuickFiles, n);
					ASize(aQuickFiles, ALen(aQuickFiles) - 1);
				}
				// Growing by one and inserting at position 1 shifts every entry down so the new
				// name lands at index 0.
				ASize(aQuickFiles, ALen(aQuickFiles) + 1);
				AIns(aQuickFiles, 1);
				aQuickFiles[0] = cFile;
			}
			// nMax is reused as the number of entries to write: 12 when the list was trimmed,
			// otherwise its actual length.
			if (ALen(aQuickFiles) > nMax)
				ASize(aQuickFiles, nMax);
			else
				nMax = ALen(aQuickFiles);
			oIniFile = new Classmate.cIniFile(WorkDir()+"RpWin.INI");
			// The section is deleted before writing so entries from a longer earlier list do not
			// remain behind.
			oIniFile.DeleteSection("QuickFiles");
			for (n = 1; n <= nMax; n++)
			{
				cSection = "QuickFiles"; cEntry = "QF"+Int2Str((Int32)n);
				oIniFile.WriteString(cSection, cEntry, (string)aQuickFiles[(int)n - 1]);
			}
			return;
		}
		/// <summary>
		/// Stores the new unit in nUnitOfMeasure and in RpWin.INI, recomputes pixels and twips per
		/// unit and repaints all registered designers; passing the current unit does nothing at
		/// all.
		/// </summary>
		public static void SetUnitOfMeasure(Int32 nUnit)
		{
			Classmate.cIniFile oIniFile;
			__Float nUnitFactor;
			UInt32 n, nMax;
			Classmate.cWindow oDesigner;
			if (nUnitOfMeasure != nUnit)
			{
				nUnitOfMeasure = nUnit;
				oIniFile = new Classmate.cIniFile(WorkDir() + "RpWin.INI");
				oIniFile.WriteString("Environment", "UnitOfMeasure", nUnitOfMeasure == UM_CM ? "CM" : "INCHES");
				nUnitFactor = UnitOfMeasureFactor();
				// Example at 96 pixels per inch: inches give 96, centimetres give Round(96 / 2.54)
				// = 38.
				nDevicePixelsPerUnitX = (Int32)Round((__Usual)((__Float)nDevicePixelsPerInchX/nUnitFactor), 0);
				nDevicePixelsPerUnitY = (Int32)Round((__Usual)((__Float)nDevicePixelsPerInchY/nUnitFactor), 0);
				// Rounded to a whole number of twips: 1440 for inches, 567 for centimetres.
				nTwipPixelsPerUnit = (__Float)Round((__Usual)((__Float)1440/nUnitFactor), 0);
				// Every registered window is repainted so rulers and displayed measurements switch
				// to the new unit.
				nMax = ALen(aReports);
				for (n = 1; n <= nMax; n++)
				{
					oDesigner = (Classmate.cWindow)__Usual.ToObject(aReports[(int)n - 1]);
					((Classmate.cBaseWindow)oDesigner).Repaint();
				}
			}
			return;
		}
		public static void UnRegisterReport(Classmate.cWindow oDesigner)
		{
			UInt32 n;
			if ((n = AScan(aReports, new __Usual(oDesigner))) != 0)
			{
				ADel(aReports, n);
				ASize(aReports, ALen(aReports) - 1);
			}
			return;
		}
		public static void UpdateQuickFileMenu(Classmate.cMenu oMainMenu, Int32 nQuickFileMenuPos, Classmate.cMDIShell oShellWindow)
		{
		}
		/// <summary>
		/// Native go-bottom callback for a graph: the graph's cargo holds a GCHandle to the managed
		/// rpGraph, whose GoBottom does the work.
		/// </summary>
		public unsafe static Int16 LLBCallBackGoBottom(UInt32 hGraph)
		{
			ReportPro3.rpGraph oRpGraph;

			// oAccess returns the cargo as an int, which is turned back into the GCHandle and then
			// into its Target; a cargo of another type throws an InvalidCastException at the cast.
			IntPtr gchPtr = (IntPtr)oAccess(hGraph, LLO_ABSTRACT_CARGO, 0);
			oRpGraph = (ReportPro3.rpGraph)((GCHandle)gchPtr).Target;
			oRpGraph.GoBottom();
			return 0;
		}
		/// <summary>
		/// Native go-top callback; recovers the rpGraph the same way as LLBCallBackGoBottom and
		/// calls GoTop.
		/// </summary>
		public unsafe static Int16 LLBCallBackGoTop(UInt32 hGraph)
		{
			ReportPro3.rpGraph oRpGraph;
			IntPtr gchPtr = (IntPtr)oAccess(hGraph, LLO_ABSTRACT_CARGO, 0);
			oRpGraph = (ReportPro3.rpGraph)((GCHandle)gchPtr).Target;

			oRpGraph.GoTop();
			return 0;
		}
		/// <summary>
		/// Native skip callback; forwards nSkip to the graph's Skip and narrows its result to
		/// Int16.
		/// </summary>
		public unsafe static Int16 LLBCallBackSkipper(UInt32 hGraph, Int16 nSkip)
		{
			ReportPro3.rpGraph oRpGraph;
			IntPtr gchPtr = (IntPtr)oAccess(hGraph, LLO_ABSTRACT_CARGO, 0);
			oRpGraph = (ReportPro3.rpGraph)((GCHandle)gchPtr).Target;

			return (Int16)oRpGraph.Skip(nSkip);
		}
		/// <summary>
		/// Native X-axis label callback; returns the current label of the rpGraphAxisX held in the
		/// axis cargo as a pointer into LL_LabelString.
		/// </summary>
		public unsafe static __Psz LLBCallBackXAxisLabel(UInt32 hAxisX)
		{
			ReportPro3.rpGraphAxisX oRpGraphAxisX;
			IntPtr gchPtr = (IntPtr)oAccess(hAxisX, LLO_ABSTRACT_CARGO, 0);
			oRpGraphAxisX = (ReportPro3.rpGraphAxisX)((GCHandle)gchPtr).Target;

			// The previous label buffer is freed before a new one is allocated, so a pointer from
			// an earlier X or Y label callback is invalid after this call.
			if ((IntPtr)LL_LabelString != IntPtr.Zero)
				MemFree((IntPtr)LL_LabelString);
			LL_LabelString = (void*)StringAlloc(oRpGraphAxisX.Label);
			return new __Psz((IntPtr)LL_LabelString);
		}
		/// <summary>
		/// Native Y-axis value formatting callback; formats nValue with the axis picture and
		/// returns it through the shared LL_LabelString buffer.
		/// </summary>
		public unsafe static __Psz LLBCallBackYAxisFormat(UInt32 hYAxis, Double nValue)
		{
			ReportPro3.rpGraphAxisY oRpGraphY;
			string  cLabel = "";
			IntPtr gchPtr = (IntPtr)oAccess(hYAxis, LLO_ABSTRACT_CARGO, 0);
			oRpGraphY = (ReportPro3.rpGraphAxisY)((GCHandle)gchPtr).Target;

			// An empty picture falls back to "999999999", a nine-digit whole-number picture;
			// AllTrim then strips the padding Transform adds.
			if (oRpGraphY.cPicture == "")
				cLabel = Transform((__Float)nValue, "999999999");
			else
				cLabel = Transform((__Float)nValue, oRpGraphY.cPicture);
			if ((IntPtr)LL_LabelString != IntPtr.Zero)
				MemFree((IntPtr)LL_LabelString);
			LL_LabelString = (void*)StringAlloc(AllTrim(cLabel));
			return new __Psz((IntPtr)LL_LabelString);
		}
		/// <summary>
		/// Native column value callback; the managed rpGraphColumn writes its value into the shared
		/// LL_QuadValue buffer, and the same pointer is returned every time.
		/// </summary>
		public unsafe static void* LLBGetColumnValue(UInt32 dwColumn)
		{
			ReportPro3.rpGraphColumn oRpGraphColumn;
			IntPtr gchPtr = (IntPtr)oAccess(dwColumn, LLO_ABSTRACT_CARGO, 0);
			oRpGraphColumn = (ReportPro3.rpGraphColumn)((GCHandle)gchPtr).Target;

			oRpGraphColumn.SetQuadValue(LL_QuadValue);
			return (void*)LL_QuadValue;
		}
		/// <summary>
		/// Native error callback. Errors from a graph in design mode are ignored; otherwise the
		/// report state is set and an error dialog shows the library's message.
		/// </summary>
		public unsafe static void LLoCallBackError(UInt32 dwLLError)
		{
			UInt32 dwOwner;
			Object oGraphObj;
			ReportPro3.rpGraph oGraph;
			Error oErr;
			IntPtr gchPtr;
			// The error object names its owner, and the owner's cargo gives the managed object, so
			// the check below can tell graph errors from others.
			dwOwner = (UInt32)oAccess(dwLLError, LLO_ERROR_OBJECT, 0);
			gchPtr = (IntPtr)oAccess(dwOwner, LLO_ABSTRACT_CARGO, 0);
			oGraphObj = ((GCHandle)gchPtr).Target;
			if (oGraphObj is ReportPro3.rpGraph)
			{
				oGraph = (ReportPro3.rpGraph)oGraphObj;
				// While a graph is being designed its errors are dropped without setting state or
				// showing a dialog.
				if (oGraph.lInDesign)
					return;
				SetReportProState(4154u);
			}
			else
				SetReportProState(4153u);
			oErr = new Error();
			oErr.Description = Psz2String(new __Psz((IntPtr)oAccess(dwLLError, LLO_ERROR_MESSAGE, 0)));
			ShowErrorDlg(oErr, true);
			return;
		}
		/// <summary>
		/// Only the first call initializes: the data source layer, the runtime globals and the
		/// screen resolution. Nested calls just raise the count, so each ReportProInit needs a
		/// matching ReportProUnInit.
		/// </summary>
		public static void ReportProInit()
		{
			nInitCount = nInitCount + 1;
			if (nInitCount == 1)
			{
				rpDataSourceDLLInit();
				rpRTGlobalsInit();
				nDevicePixelsPerInchX = CalcHPixelsPerInch();
				nDevicePixelsPerInchY = CalcVPixelsPerInch();
			}
			return;
		}
		/// <summary>
		/// Only the call that brings the count back to 0 shuts down; extra calls that would go
		/// below zero leave it at 0.
		/// </summary>
		public static void ReportProUnInit()
		{
			nInitCount = nInitCount - 1;
			if (nInitCount == 0)
			{
				// The clipboard is emptied before rpRTGlobalsUnInit sets aClipboard to null, so
				// its cloned objects are destroyed rather than dropped.
				SetClipBoard(null, 0);
				LLUnregister();
				rpDataSourceDLLUnInit();
				rpRTGlobalsUnInit();
			}
			else if (nInitCount < 0)
				nInitCount = 0;
			return;
		}
		/// <summary>
		/// Passes the two native handles through as IntPtr to SetConnection and returns its result.
		/// </summary>
		public unsafe static Boolean ReportProSetConnection(UInt32 nType, string cName, void* hHandle1, void* hHandle2)
		{
			return SetConnection(nType, cName, (IntPtr)hHandle1, (IntPtr)hHandle2);
		}
		public static void ReportProSetLanguageDLL(string cDLL)
		{
			SetRPLangDLL(cDLL);
			return;
		}
		/// <summary>
		/// Overload that supplies LLO_VOID_PARAM as the extra parameter.
		/// </summary>
		public static Int32 oAccess(UInt32 dwLLObject, UInt32 dwProperty)
		{
			return oAccess(dwLLObject, dwProperty, LLO_VOID_PARAM);
		}
		/// <summary>
		/// Overload that supplies LLO_VOID_PARAM as the extra parameter.
		/// </summary>
		public static UInt32 oAssign(UInt32 dwLLObject, UInt32 dwProperty, UInt32 dwValue)
		{
			return oAssign(dwLLObject, dwProperty, dwValue, LLO_VOID_PARAM);
		}
		/// <summary>
		/// Loads LLB32.DLL once, registers the companion object library and assigns the runtime
		/// license to hLL. Returns true if the library was already loaded or registration
		/// completes, false after showing an error when the DLL cannot be loaded or LLoRegister
		/// fails.
		/// </summary>
		public unsafe static Boolean LLBRegister()
		{
			string cLicense;
			IntPtr pszLicense;
			// A non-null library pointer means registration already ran, so repeated calls return
			// at once.
			if ((IntPtr)ptrLLbDLL != IntPtr.Zero)
				return true;
			SetReportProState(4152u);
			ptrLLbDLL = cmLoadLibrary("LLB32.DLL");
			if ((IntPtr)ptrLLbDLL == IntPtr.Zero)
			{
				Error oErr;
				oErr = new Error();
				oErr.Description = rpLangString(4155u) + "LLB32.DLL";
				ShowErrorDlg(oErr, false);
				return false;
			}
			// If the object library cannot be registered, LLB32 is unloaded and its pointer
			// cleared so a later call starts over.
			if (LLoRegister() == false)
			{
				FreeLibrary(ptrLLbDLL);
				ptrLLbDLL = null;
				return false;
			}
			// The license text is copied into a native buffer for oAssign and that buffer is freed
			// as soon as oAssign returns.
			cLicense = "LLB-RUNTIME-LICENSE-KEY";
			pszLicense = StringAlloc(cLicense);
			oAssign(hLL, LLB_APPLICATION_RUNTIME_SERIALIZATION, (UInt32)new __Psz(pszLicense), 0);
			MemFree(pszLicense);
			return true;
		}
		/// <summary>
		/// Deletes the hLL object when it is nonzero and unloads LLB32; ptrLLbDLL is cleared in
		/// every case, so LLBRegister will load the DLL again on its next call.
		/// </summary>
		public unsafe static void LLUnregister()
		{
			if (hLL != 0)
				oDel(hLL);
			if ((IntPtr)ptrLLbDLL != IntPtr.Zero)
				FreeLibrary(ptrLLbDLL);
			ptrLLbDLL = null;
			return;
		}
		/// <summary>
		/// Packs the colour as red in the low byte, then green, then blue. Example: red 10, green
		/// 20, blue 30 gives (256 * 30 + 20) * 256 + 10 = 1971210.
		/// </summary>
		public static Int32 Color2Rgb(Classmate.cColor oColor)
		{
			Int32 liRgb;
			liRgb = ((256 * (Int32)oColor.Blue + (Int32)oColor.Green) * 256 + (Int32)oColor.Red);
			return liRgb;

		}
		/// <summary>
		/// Inverse of Color2Rgb by division: 1971210 / 65536 = 30 blue, the remainder 5130 / 256 =
		/// 20 green, leaving 10 red.
		/// </summary>
		public static Classmate.cColor Rgb2Color(Int32 liRgb)
		{
			Classmate.cColor oColor = new Classmate.cColor(0,0,0);
			oColor.Blue = (UInt32)(liRgb/(256*256));
			oColor.Green = (UInt32)((liRgb-(Int32)oColor.Blue*(256*256))/256);
			oColor.Red = (UInt32)(liRgb-(Int32)oColor.Green*256-(Int32)oColor.Blue*(256*256));
			return oColor;
		}
		/// <summary>
		/// Lets the application object process pending events, keeping the interface responsive
		/// during a long operation.
		/// </summary>
		public static void ApplicationExecWhileBusy()
		{
			Classmate.cApp oApp;
			oApp = GetAppObject();
			oApp.ExecWhileEvents();
			return;
		}
		/// <summary>
		/// Creates the file and, while FCreate2 fails, waits 0.25 s and tries again up to five more
		/// times, about 1.25 s in all. If every attempt fails it shows an error with the DOS error
		/// text and still returns F_ERROR, so callers must check the handle.
		/// </summary>
		public unsafe static void* CreateReportFile(string cFile)
		{
			void* hFile;
			hFile = (void*)FCreate2(cFile, 0u);
			UInt32 n = 0;
			// n++ < 5 is true for n from 0 to 4, giving five retries after the first attempt; &&
			// stops the count once a handle is obtained.
			while ((n++ < 5) && ((IntPtr)hFile == F_ERROR))
			{
				WaitFor(0.25);
				hFile = (void*)FCreate2(cFile, 0u);
			}
			if ((IntPtr)hFile == F_ERROR)
				ErrorMsg(new __Usual((object)null), rpLangString(4055u), rpLangString(4540u) + " " + cFile + "\r[" + DosErrString(DosError()) + "]");
			return hFile;
		}
		/// <summary>
		/// Builds the drawing object for a type code from 1 to 14 owned by oOwner; codes 9 to 14
		/// also receive the data source. Any other code returns null.
		/// </summary>
		public static object CreateRpDrawObject(Int32 nObjType, ReportPro3.rpBand oOwner, __Usual oOrigin, __Usual oSize, ReportPro3.rpDataSource oDS)
		{
			ReportPro3.rpRectangle oObj = null;
			switch (nObjType)
			{
				case 1:
					oObj = new ReportPro3.rpEllipse(new __Usual(oOwner), oOrigin, oSize);
					break;
				case 2:
					oObj = new ReportPro3.rpField(new __Usual(oOwner), oOrigin, oSize);
					break;
				case 3:
					oObj = new ReportPro3.rpLine(new __Usual(oOwner), oOrigin, oSize);
					break;
				case 4:
					oObj = new ReportPro3.rpPicture(new __Usual(oOwner), oOrigin, oSize);
					break;
				case 5:
					oObj = new ReportPro3.rpRectangle(new __Usual(oOwner), oOrigin, oSize);
					break;
				case 6:
					oObj = new ReportPro3.rpText(new __Usual(oOwner), oOrigin, oSize);
					break;
				case 7:
					oObj = new ReportPro3.rpEmbeddedSectionObj(new __Usual(oOwner), oOrigin, oSize);
					break;
				case 8:
					oObj = new ReportPro3.rpFixedField(new __Usual(oOwner), oOrigin, oSize);
					break;
				case 9:
					oObj = new ReportPro3.rpColField(new __Usual(oOwner), oOrigin, oSize, new __Usual(oDS));
					break;
				case 10:
					oObj = new ReportPro3.rpSumField(new __Usual(oOwner), oOrigin, oSize, new __Usual(oDS));
					break;
				case 11:
					oObj = new ReportPro3.rpRowField(new __Usual(oOwner), oOrigin, oSize, new __Usual(oDS));
					break;
				case 12:
					oObj = new ReportPro3.rpTotalField(new __Usual(oOwner), oOrigin, oSize, new __Usual(oDS));
					break;
				case 13:
					oObj = new ReportPro3.rpTagField(new __Usual(oOwner), oOrigin, oSize, new __Usual(oDS));
					break;
				case 14:
					oObj = new ReportPro3.rpGraph(new __Usual(oOwner), oOrigin, oSize, new __Usual(oDS));
					break;
			}
			return oObj;
		}
		/// <summary>
		/// Appends three description lines for a line style: thickness in whole points, style name
		/// and colour.
		/// </summary>
		public static void DOAddLineStyleAttributes(__Array aArray, Int32 nStyle, Int32 nThickness, UInt32 nColor)
		{
			// Twips are divided by 20 with integer division, so 30 twips count as 1 point and
			// anything under 20 twips as 0.
			nThickness = nThickness / TWIPS_PER_POINT;
			if (nThickness > 1)
				AAdd(aArray, rpLangString(4697u) + " = " + Int2Str(nThickness) + " " + rpLangString(4998u));
			else if (nThickness > 0)
				AAdd(aArray, rpLangString(4697u) + " = " + Int2Str(nThickness) + " " + rpLangString(4997u));
			else
				AAdd(aArray, rpLangString(4697u) + " = " + rpLangString(5000u));
			AAdd(aArray, rpLangString(4696u) + " = " + TranslateStyle(nStyle));
			AAdd(aArray, rpLangString(4695u) + " = " + DOColorAttributes(nColor));
			return;
		}
		/// <summary>
		/// Formats the colour as three labelled components, red, green then blue, each taken from
		/// nColor with RGBRed, RGBGreen and RGBBlue.
		/// </summary>
		public static string DOColorAttributes(UInt32 nColor)
		{
			return rpLangString(4611u) + "(" + Int2Str((Int32)RGBRed(nColor)) + "), " + rpLangString(4600u) + "(" + Int2Str((Int32)RGBGreen(nColor)) + "), " + rpLangString(4577u) + "(" + Int2Str((Int32)RGBBlue(nColor)) + ")";
		}
		/// <summary>
		/// Returns a seven-element array: a heading, then name, size, bold, italic, underline and
		/// colour lines.
		/// </summary>
		public static __Array DOFontAttributes(Classmate.cFont oFont, UInt32 nFontColor)
		{
			return new __Array(new __Usual[] { rpLangString(4597u),
				rpLangString(4655u) + " = " + oFont.FaceName,
				rpLangString(4654u) + " = " + Float2Str((__Float)Abs((__Usual)oFont.Height)/(__Float)TWIPS_PER_POINT, 10, 2),
				rpLangString(4507u) + " = " + (oFont.Bold ? rpLangString(4907u) : rpLangString(4643u)),
				rpLangString(4684u) + " = " + (oFont.Italic ? rpLangString(4907u) : rpLangString(4643u)),
				rpLangString(4908u) + " = " + (oFont.Underline ? rpLangString(4907u) : rpLangString(4643u)),
				rpLangString(4653u) + " = " + DOColorAttributes(nFontColor) });
		}
		/// <summary>
		/// Returns "(left, top) ... (right, bottom)  (width x height)", each value converted from
		/// twips to device pixels; the local names do not match the values they hold.
		/// </summary>
		public static string DOPositionAttributes(ReportPro3.rpRectangle oObj)
		{
			string cPosX, cPosY, cWidth, cHeight, cLeftPos, cTopPos;
			cPosX = Int2Str(TWIPS2DeviceX(oObj.AbsLeft));
			cPosY = Int2Str(TWIPS2DeviceY(oObj.AbsTop));
			cWidth = Int2Str(TWIPS2DeviceX(oObj.AbsRight));
			cHeight = Int2Str(TWIPS2DeviceY(oObj.AbsBottom));
			cLeftPos = Int2Str(TWIPS2DeviceX(oObj.AbsWidth));
			cTopPos = Int2Str(TWIPS2DeviceY(oObj.AbsHeight));
			return "(" + cPosX + ", " + cPosY + ") " + rpLangString(4902u) + " (" + cWidth + ", " + cHeight + ")  (" + cLeftPos + " x " + cTopPos + ")";
		}
		/// <summary>
		/// Copies the name into a native string, throws an out-of-memory error if that fails,
		/// deletes the file and frees the copy; returns DeleteFile's result.
		/// </summary>
		public unsafe static Boolean EraseFile(string cFile)
		{
			Boolean lRetVal;
			void* hString;
			if ((IntPtr)(hString = (void*)StringAlloc(cFile)) == IntPtr.Zero)
				ThrowOutOfMemoryError("GUI");
			lRetVal = DeleteFile(new __Psz((IntPtr)hString));
			MemFree((IntPtr)hString);
			return lRetVal;
		}
		/// <summary>
		/// Serializes a font as 13 fields each followed by a Chr(1) separator, in the order
		/// FontImport reads them back.
		/// </summary>
		public static string FontExport(Classmate.cFont oFont, UInt32 nFontColor)
		{
			string cFont = "";
			// The first field is the fixed text "00"; numbers that follow are padded by Str to
			// fixed widths and read back with Val, which ignores the padding.
			cFont = "00" + "\u0001";
			cFont += oFont.FaceName + "\u0001";
			cFont += Str(oFont.Height, 10, 0) + "\u0001";
			cFont += Str(oFont.Width, 10, 0) + "\u0001";
			cFont += (oFont.Bold ? "Y" : "N") + "\u0001";
			cFont += (oFont.Italic ? "Y" : "N") + "\u0001";
			cFont += (oFont.Underline ? "Y" : "N") + "\u0001";
			cFont += (oFont.Strikethru ? "Y" : "N") + "\u0001";
			cFont += Str(oFont.Escapement, 5, 0) + "\u0001";
			cFont += Str(oFont.Orientation, 5, 0) + "\u0001";
			// Charset is stored as a single character whose code is the byte value.
			cFont += Chr((UInt32)oFont.CharSet) + "\u0001";
			// Pitch and family are added into one byte and stored as one character, so FontImport
			// cannot separate them again.
			cFont += Chr((UInt32)(byte)(oFont.Pitch + oFont.Family)) + "\u0001";
			cFont += Str(nFontColor, 10, 0) + "\u0001";
			return cFont;
		}
		/// <summary>
		/// Reads fields in the order FontExport writes them, consuming each with TokenNext, and
		/// returns the colour from the last field.
		/// </summary>
		public static UInt32 FontImport(Classmate.cFont oFont, ref string cString)
		{
			string cToken;
			// The first field corresponds to the "00" written first by FontExport.
			Int32 nFontColor = (Int32)Val(TokenNext(ref cString));
			oFont.FaceName = TokenNext(ref cString);
			oFont.Height = (Int32)Val(TokenNext(ref cString));
			oFont.Width = (Int32)Val(TokenNext(ref cString));
			oFont.Bold = TokenNext(ref cString) == "Y";
			oFont.Italic = TokenNext(ref cString) == "Y";
			oFont.Underline = TokenNext(ref cString) == "Y";
			oFont.Strikethru = TokenNext(ref cString) == "Y";
			oFont.Escapement = (Int32)Val(TokenNext(ref cString));
			oFont.Orientation = (Int32)Val(TokenNext(ref cString));
			// Charset and pitch/family were written as single characters, so Asc recovers their
			// byte values. A value of 1 is the separator itself: it reads as an empty token, and
			// the separator written after it as a second one.
			cToken = TokenNext(ref cString);
			if (cToken == "")
			{
				TokenNext(ref cString);
				cToken = Chr(1);
			}
			oFont.CharSet = (byte)Asc(cToken);
			cToken = TokenNext(ref cString);
			if (cToken == "")
			{
				TokenNext(ref cString);
				cToken = Chr(1);
			}
			// Both Pitch and Family receive the combined byte written by FontExport.
			oFont.Pitch = oFont.Family = (byte)Asc(cToken);
			// The colour is the last field and becomes the return value rather than a font
			// property.
			return (UInt32)Val(TokenNext(ref cString));
		}
		/// <summary>
		/// Restores the relations, index order and record of cAlias from an array produced by
		/// SaveDbfEnv, then reselects the work area that was current on entry.
		/// </summary>
		public static void RestDbfEnv(string cAlias, __Array aEnv)
		{
			UInt32 nPos;
			Int32 nArea;
			string cExpr = "";
			__Array aRel = new __Array(new __Usual[0]);
			nArea = (Int32)Select();
			DbSelectArea(cAlias);
			// Existing relations are cleared first so the saved ones replace them rather than add
			// to them.
			DbClearRelation();
			aRel = (__Array)aEnv[DBF_ENV_REL - 1];
			for (nPos = 1; nPos <= ALen(aRel); nPos++)
			{
				cExpr = (string)aRel[(int)nPos - 1, 0];
				cAlias = (string)aRel[(int)nPos - 1, 1];
				// Each saved relation expression is compiled again into a code block with
				// Evaluate, so it is resolved as code in the current runtime.
				DbSetRelation(cAlias, Evaluate("{||" + cExpr + "}"), cExpr);
			}
			// The index order is restored before DbGoto, so the record is positioned under the
			// saved order.
			OrdSetFocus(aEnv[DBF_ENV_NTX - 1]);
			DbGoto(aEnv[DBF_ENV_REC - 1]);
			DbSelectArea(nArea);
			return;
		}
		/// <summary>
		/// Measures cText in oFont on hDC, limiting the width to nMaxWidth, and snaps both
		/// dimensions to device-pixel boundaries with MapObjPixelX2DevicePixel and
		/// MapObjPixelY2DevicePixel.
		/// </summary>
		public unsafe static Classmate.cDimension rpCalcTextSize(void* hDC, string cText, Classmate.cFont oFont, Int32 nMaxWidth)
		{
			Classmate.cDimension oDimension;
			// With no DC or empty text a fixed 220 x 240 size is used instead of measuring, and it
			// goes through the same snapping below.
			if ((IntPtr)hDC == IntPtr.Zero || cText == "")
				oDimension = new Classmate.cDimension(220, 240);
			else
			{
				void* hString;
				if ((IntPtr)(hString = (void*)StringAlloc(cText)) == IntPtr.Zero)
					ThrowOutOfMemoryError("GUI");
				// The caller's font is selected only around the measurement and the previous font
				// is selected back straight afterwards, leaving the DC as it was.
				void* hOldFont = SelectObject(hDC, oFont.Handle());
				VO._winSIZE sTextSize;
				GetTextExtentPoint32(hDC, new __Psz((IntPtr)hString), (Int32)SLen(cText), &sTextSize);
				SelectObject(hDC, hOldFont);
				MemFree((IntPtr)hString);
				// Width is capped at nMaxWidth while the height is kept as measured.
				oDimension = new Classmate.cDimension(Min((__Usual)sTextSize.cx, (__Usual)nMaxWidth), sTextSize.cy);
			}
			oDimension.Width = MapObjPixelX2DevicePixel(oDimension.Width);
			oDimension.Height = MapObjPixelY2DevicePixel(oDimension.Height);
			return oDimension;
		}
		/// <summary>
		/// Returns a three-element array for RestDbfEnv: record number, index order and a list of
		/// {expression, target alias} pairs for each relation of cAlias. The previously selected
		/// work area is reselected before returning.
		/// </summary>
		public static __Array SaveDbfEnv(string cAlias)
		{
			UInt32 nAbsRelPos;
			Int32 nArea;
			__Array aEnv, aRel = new __Array(new __Usual[0]);
			aEnv = ArrayNew(DBF_ENV_REL);
			nArea = (Int32)Select();
			DbSelectArea(cAlias);
			nAbsRelPos = 1;
			// Relations are numbered from 1, and DbRelation returns an empty value past the last
			// one, which ends the loop.
			while (!Empty(DbRelation(nAbsRelPos)))
			{
				AAdd(aRel, new __Array(new __Usual[] { DbRelation(nAbsRelPos), Alias(DbRSelect(nAbsRelPos)) }));
				nAbsRelPos++;
			}
			aEnv[DBF_ENV_REC - 1] = RecNo();
			aEnv[DBF_ENV_NTX - 1] = IndexOrd();
			aEnv[DBF_ENV_REL - 1] = aRel;
			DbSelectArea(nArea);
			return aEnv;
		}
		/// <summary>
		/// Maps alignment codes 0, 1, 2 and 4 to language strings; 3 and any other code return an
		/// internal-error text.
		/// </summary>
		public static string TranslateAlign(UInt32 nType)
		{
			if (nType == 0u)
				return rpLangString(4603u);
			else if (nType == 1u)
				return rpLangString(4581u);
			else if (nType == 2u)
				return rpLangString(4612u);
			else if (nType == 4u)
				return rpLangString(4599u);
			else
				return "Internal Error::Please report to AlnoVio";
		}
		/// <summary>
		/// Maps background styles -2 to 5 to language strings; any other value returns an
		/// internal-error text.
		/// </summary>
		public static string TranslateBackStyle(Int32 nStyle)
		{
			if (nStyle == -2)
				return rpLangString(4627u);
			else if (nStyle == -1)
				return rpLangString(4619u);
			else if (nStyle == 3)
				return rpLangString(4571u);
			else if (nStyle == 2)
				return rpLangString(4572u);
			else if (nStyle == 5)
				return rpLangString(4630u);
			else if (nStyle == 0)
				return rpLangString(4602u);
			else if (nStyle == 1)
				return rpLangString(4628u);
			else if (nStyle == 4)
				return rpLangString(4584u);
			else
				return "Internal Error::Please report to AlnoVio";
		}
		/// <summary>
		/// Maps line styles 0 to 4 to language strings; any other value returns an internal-error
		/// text.
		/// </summary>
		public static string TranslateStyle(Int32 nStyle)
		{
			if (nStyle == 0)
				return rpLangString(4620u);
			else if (nStyle == 1)
				return rpLangString(4588u);
			else if (nStyle == 2)
				return rpLangString(4589u);
			else if (nStyle == 3)
				return rpLangString(4586u);
			else if (nStyle == 4)
				return rpLangString(4587u);
			else
				return "Internal Error::Please report to AlnoVio";
		}
		/// <summary>
		/// Returns true only when the file exists, opens with rpFileIO and reports a valid format;
		/// the file is closed again after a successful open. On false an error box is shown if
		/// lShowErrorMsg is set.
		/// </summary>
		public static bool ValidReportFile(string cFileName, bool lShowErrorMsg)
		{
			bool lRetVal = false;
			ReportPro3.rpFileIO oIO;
			if (File(cFileName))
			{
				oIO = new ReportPro3.rpFileIO();
				if (oIO.FileOpen(cFileName, 0u))
				{
					lRetVal = oIO.IsValidFormat;
					oIO.FileClose();
				}
			}
			if (!lRetVal && lShowErrorMsg)
				ErrorMsg(new __Usual((object)null), rpLangString(4056u), rpLangString(4057u));
			return lRetVal;
		}
		/// <summary>
		/// Adds nMonths to dDate and, when the target month is shorter, moves to its last day.
		/// Example: day 30 of month 11 plus 14 months: 14 / 12 gives one whole year and 2 months
		/// left, month 13 wraps to month 1 of a further year, and day 30 stays.
		/// </summary>
		[XSharp.Internal.ClipperCallingConvention(new string[] { "dDate", "nMonths" })]
		public static __Usual AddMonth(params __Usual[] _p)
		{
            // Clipper calling convention: missing arguments arrive as NIL, and the finally block
            // copies the locals back into _p so callers that passed arguments by reference see
            // their final values.
            __Usual dDate = _p.Length >= 1 ? _p[0] : __Usual._NIL;
            __Usual nMonths = _p.Length >= 2 ? _p[1] : __Usual._NIL;

			Int32 nDay, nMonth, nYear, nTempYear;
			try
			{
				nDay = (Int32)Day((__Date)dDate);
				nMonth = (Int32)Month((__Date)dDate);
				nYear = (Int32)Year((__Date)dDate);
				// Splitting off whole years leaves nMonths between -11 and 11, so a single wrap by
				// 12 below is enough to bring the month into 1 to 12.
				nTempYear = (Int32)(nMonths / 12);
				nMonths = nMonths - nTempYear*12;
				nMonth = (Int32)(nMonth + nMonths);
				nYear = nYear + nTempYear;
				if (nMonth < 1)
				{
					nMonth = nMonth+12;
					nYear = nYear - 1;
				}
				else if (nMonth > 12)
				{
					nMonth = nMonth - 12;
					nYear = nYear + 1;
				}
				// MakeDate returns the null date for a day the month does not have, so the day is
				// lowered until the date exists: day 31 into a 30-day month gives 30, into
				// February 28 or 29.
				while ((__Date)(dDate = MakeDate(nYear, nMonth, nDay)) == __Date.NullDate())
					nDay--;
				return dDate;
			}
			finally
			{
                // dDate now holds the result, so a caller passing the date by reference gets the
                // new date back.
                if (_p.Length >= 1) _p[0] = dDate;
                if (_p.Length >= 2) _p[1] = nMonths;
			}
		}
		/// <summary>
		/// Joins non-empty address parts with carriage returns after name and both address lines,
		/// then appends city, state and zip on one line. The comma after the city appears only when
		/// state or zip is non-empty, and the state is followed by a space.
		/// </summary>
		[XSharp.Internal.ClipperCallingConvention(new string[] { "cName", "cAdd1", "cAdd2", "cCity", "cSt", "cZip" })]
		public static __Usual AddressBlk(params __Usual[] _p)
		{
            __Usual cName = _p.Length >= 1 ? _p[0] : __Usual._NIL;
            __Usual cAdd1 = _p.Length >= 2 ? _p[1] : __Usual._NIL;
            __Usual cAdd2 = _p.Length >= 3 ? _p[2] : __Usual._NIL;
            __Usual cCity = _p.Length >= 4 ? _p[3] : __Usual._NIL;
            __Usual cSt = _p.Length >= 5 ? _p[4] : __Usual._NIL;
            __Usual cZip = _p.Length >= 6 ? _p[5] : __Usual._NIL;

			string cReturn;
			cReturn = "";
			if (!Empty(cName))
				cReturn += AllTrim((string)cName) + "\r";
			if (!Empty(cAdd1))
				cReturn += AllTrim((string)cAdd1) + "\r";
			if (!Empty(cAdd2))
				cReturn += AllTrim((string)cAdd2) + "\r";
			// Example: city "X", state empty and zip "12" give "X, 12"; with both state and zip
			// empty only "X" is written.
			if (!Empty(cCity))
				cReturn += AllTrim((string)cCity) + (!Empty(cSt + cZip) ? ", " : "");
			if (!Empty(cSt))
				cReturn += AllTrim((string)cSt) + " ";
			if (!Empty(cZip))
				cReturn += AllTrim((string)cZip);
			return cReturn;
		}
		/// <summary>
		/// Thin wrappers like this one rename runtime functions under the names used here, passing
		/// their arguments straight through with the casts the runtime function needs.
		/// </summary>
		[XSharp.Internal.ClipperCallingConvention(new string[] { "uValue" })]
		public static __Usual AsHex(params __Usual[] _p)
		{
            __Usual uValue = _p.Length >= 1 ? _p[0] : __Usual._NIL;

			return AsHexString(uValue);
		}
		/// <summary>
		/// Case-insensitive variant: forwards to ATCLine; AtLineNum below uses the case-sensitive
		/// ATLine.
		/// </summary>
		[XSharp.Internal.ClipperCallingConvention(new string[] { "cSearch", "cTarget" })]
		public static __Usual AtLineNoCase(params __Usual[] _p)
		{
            __Usual cSearch = _p.Length >= 1 ? _p[0] : __Usual._NIL;
            __Usual cTarget = _p.Length >= 2 ? _p[1] : __Usual._NIL;

			return ATCLine((string)cSearch, (string)cTarget);
		}
		[XSharp.Internal.ClipperCallingConvention(new string[] { "cSearch", "cTarget" })]
		public static __Usual AtLineNum(params __Usual[] _p)
		{
            __Usual cSearch = _p.Length >= 1 ? _p[0] : __Usual._NIL;
            __Usual cTarget = _p.Length >= 2 ? _p[1] : __Usual._NIL;

			return ATLine((string)cSearch, (string)cTarget);
		}
		[XSharp.Internal.ClipperCallingConvention(new string[] { "cSearch", "cTarget" })]
		public static __Usual AtNoCase(params __Usual[] _p)
		{
            __Usual cSearch = _p.Length >= 1 ? _p[0] : __Usual._NIL;
            __Usual cTarget = _p.Length >= 2 ? _p[1] : __Usual._NIL;

			return AtC((string)cSearch, (string)cTarget);
		}
		/// <summary>
		/// Builds day 1 of the month and year taken from dDate.
		/// </summary>
		[XSharp.Internal.ClipperCallingConvention(new string[] { "dDate" })]
		public static __Usual BeginningOfMonth(params __Usual[] _p)
		{
            __Usual dDate = _p.Length >= 1 ? _p[0] : __Usual._NIL;

			Int32 nMonth, nYear;
			nMonth = (Int32)Month((__Date)dDate);
			nYear = (Int32)Year((__Date)dDate);
			return MakeDate(nYear, nMonth, 1);
		}
		[XSharp.Internal.ClipperCallingConvention(new string[] { "nVal" })]
		public static __Usual Ceiling(params __Usual[] _p)
		{
            __Usual nVal = _p.Length >= 1 ? _p[0] : __Usual._NIL;

			return Ceil(nVal);
		}
		[XSharp.Internal.ClipperCallingConvention(new string[] { "nVal" })]
		public static __Usual Cosine(params __Usual[] _p)
		{
            __Usual nVal = _p.Length >= 1 ? _p[0] : __Usual._NIL;

			return Cos(nVal);
		}
		[XSharp.Internal.ClipperCallingConvention(new string[] { "nVal" })]
		public static __Usual Cotangent(params __Usual[] _p)
		{
            __Usual nVal = _p.Length >= 1 ? _p[0] : __Usual._NIL;

			return Cot(nVal);
		}
		/// <summary>
		/// Only NIL is replaced by the default; empty strings, zero and false are returned as they
		/// are.
		/// </summary>
		[XSharp.Internal.ClipperCallingConvention(new string[] { "xValue", "xDefault" })]
		public static __Usual DefaultValue(params __Usual[] _p)
		{
            __Usual xValue = _p.Length >= 1 ? _p[0] : __Usual._NIL;
            __Usual xDefault = _p.Length >= 2 ? _p[1] : __Usual._NIL;

			if (IsNil(xValue))
				return xDefault;
			return xValue;
		}
		/// <summary>
		/// Strips trailing spaces, carriage returns, line feeds and tabs by counting back from the
		/// end. Example: "ab \r\n" becomes "ab"; a string made only of these characters becomes "".
		/// </summary>
		[XSharp.Internal.ClipperCallingConvention(new string[] { "cText" })]
		public static __Usual DeleteTrailingWhiteSpace(params __Usual[] _p)
		{
            __Usual cText = _p.Length >= 1 ? _p[0] : __Usual._NIL;

			UInt32 n;
			n = SLen((string)cText);
			// IsWhiteSpace receives one character at a time, so the test matches exactly those
			// four characters.
			while ((n > 0) && IsWhiteSpace(SubStr(cText, n, 1)))
				n--;
			return Left((string)cText, n);
		}
		[XSharp.Internal.ClipperCallingConvention(new string[] { "cFrom", "cTo" })]
		public static __Usual ElapsedTime(params __Usual[] _p)
		{
            __Usual cFrom = _p.Length >= 1 ? _p[0] : __Usual._NIL;
            __Usual cTo = _p.Length >= 2 ? _p[1] : __Usual._NIL;

			return ElapTime((string)cFrom, (string)cTo);
		}
		/// <summary>
		/// Starts at day 31 and lowers the day until MakeDate produces a valid date, giving the
		/// last day of dDate's month: 30 for a 30-day month, 28 or 29 for February.
		/// </summary>
		[XSharp.Internal.ClipperCallingConvention(new string[] { "dDate" })]
		public static __Usual EndOfMonth(params __Usual[] _p)
		{
            __Usual dDate = _p.Length >= 1 ? _p[0] : __Usual._NIL;

			Int32 nMonth, nYear, nDay;
			try
			{
				nMonth = (Int32)Month((__Date)dDate);
				nYear = (Int32)Year((__Date)dDate);
				nDay = 31;
				while ((__Date)(dDate = MakeDate(nYear, nMonth, nDay)) == __Date.NullDate())
					nDay--;
				return dDate;
			}
			finally
			{
                // The result is written back into the first argument, so a caller passing the date
                // by reference gets the month's last day.
                if (_p.Length >= 1) _p[0] = dDate;
			}
		}
		/// <summary>
		/// Returns the nMembers of group nGroup, counted from 1 in aRptGroups, or 0 when the number
		/// is out of range.
		/// </summary>
		[XSharp.Internal.ClipperCallingConvention(new string[] { "nGroup" })]
		public static __Usual GroupMembers(params __Usual[] _p)
		{
            __Usual nGroup = _p.Length >= 1 ? _p[0] : __Usual._NIL;
			if ((nGroup > 0) && (nGroup <= ALen(aRptGroups)))
			{
				ReportPro3.rpGroup oG = (ReportPro3.rpGroup)__Usual.ToObject(aRptGroups[(int)nGroup - 1]);
				return oG.nMembers;
			}
			return 0;
		}
		/// <summary>
		/// Converts MinutesBetween to hours rounded to two decimals, passing its -1 error result
		/// through unchanged. Example: 90 minutes gives 1.5.
		/// </summary>
		[XSharp.Internal.ClipperCallingConvention(new string[] { "dStartDate", "cStartTime", "dStopDate", "cStopTime", "lWeekEnds" })]
		public static __Usual HoursBetween(params __Usual[] _p)
		{
            __Usual dStartDate = _p.Length >= 1 ? _p[0] : __Usual._NIL;
            __Usual cStartTime = _p.Length >= 2 ? _p[1] : __Usual._NIL;
            __Usual dStopDate = _p.Length >= 3 ? _p[2] : __Usual._NIL;
            __Usual cStopTime = _p.Length >= 4 ? _p[3] : __Usual._NIL;
            __Usual lWeekEnds = _p.Length >= 5 ? _p[4] : __Usual._NIL;

			Int32 nMins;
			if ((nMins = (Int32)MinutesBetween(dStartDate, cStartTime, dStopDate, cStopTime, lWeekEnds)) < 0)
				return nMins;
			return Round(nMins/60.0, 2);
		}
		/// <summary>
		/// True when the printer's Mode is 1000, and also true when no printer is set.
		/// </summary>
		public static __Usual InExport()
		{
			if (icPrinter != null)
				return icPrinter.Mode == 1000;
			return true;
		}
		/// <summary>
		/// True when the printer's Mode is 2, and also true when no printer is set.
		/// </summary>
		public static __Usual InPreview()
		{
			if (icPrinter != null)
				return icPrinter.Mode == 2;
			return true;
		}
		/// <summary>
		/// True when the printer's Mode is 1, and also true when no printer is set.
		/// </summary>
		public static __Usual InPrint()
		{
			if (icPrinter != null)
				return icPrinter.Mode == 1;
			return true;
		}
		[XSharp.Internal.ClipperCallingConvention(new string[] { "nVal", "nMin", "nMax" })]
		public static __Usual IsBetween(params __Usual[] _p)
		{
            __Usual nVal = _p.Length >= 1 ? _p[0] : __Usual._NIL;
            __Usual nMin = _p.Length >= 2 ? _p[1] : __Usual._NIL;
            __Usual nMax = _p.Length >= 3 ? _p[2] : __Usual._NIL;

			return Between(nVal, nMin, nMax);
		}
		/// <summary>
		/// Compares against single characters only, so any longer string returns false.
		/// </summary>
		public static bool IsWhiteSpace(string cText)
		{
			return cText == " " || cText == "\r" || cText == "\n" || cText == "\t";
		}
		/// <summary>
		/// Builds a date with ConDate; AddMonth and EndOfMonth rely on the null date it returns for
		/// a day the month does not have.
		/// </summary>
		[XSharp.Internal.ClipperCallingConvention(new string[] { "nYear", "nMonth", "nDay" })]
		public static __Usual MakeDate(params __Usual[] _p)
		{
            __Usual nYear = _p.Length >= 1 ? _p[0] : __Usual._NIL;
            __Usual nMonth = _p.Length >= 2 ? _p[1] : __Usual._NIL;
            __Usual nDay = _p.Length >= 3 ? _p[2] : __Usual._NIL;

			return ConDate((UInt32)nYear, (UInt32)nMonth, (UInt32)nDay);
		}
		[XSharp.Internal.ClipperCallingConvention(new string[] { "nHours", "nMin", "nSec" })]
		public static __Usual MakeTime(params __Usual[] _p)
		{
            __Usual nHours = _p.Length >= 1 ? _p[0] : __Usual._NIL;
            __Usual nMin = _p.Length >= 2 ? _p[1] : __Usual._NIL;
            __Usual nSec = _p.Length >= 3 ? _p[2] : __Usual._NIL;

			return ConTime((UInt32)nHours, (UInt32)nMin, (UInt32)nSec);
		}
		/// <summary>
		/// Counts minutes from a start date and "HH:MM" time to a stop date and time, optionally
		/// leaving out weekend days. Returns -1 when any value is empty or the start is after the
		/// stop. Example with lWeekEnds false: Friday 17:00 to Monday 09:00 spans 3 days, 2 of them
		/// weekend days, giving 1 * 1440 + (540 - 1020) = 960.
		/// </summary>
		[XSharp.Internal.ClipperCallingConvention(new string[] { "dStartDate", "cStartTime", "dStopDate", "cStopTime", "lWeekEnds" })]
		public static __Usual MinutesBetween(params __Usual[] _p)
		{
            __Usual dStartDate = _p.Length >= 1 ? _p[0] : __Usual._NIL;
            __Usual cStartTime = _p.Length >= 2 ? _p[1] : __Usual._NIL;
            __Usual dStopDate = _p.Length >= 3 ? _p[2] : __Usual._NIL;
            __Usual cStopTime = _p.Length >= 4 ? _p[3] : __Usual._NIL;
            __Usual lWeekEnds = _p.Length >= 5 ? _p[4] : __Usual._NIL;

			Int32 nDayCount;
			Int32 nCounter;
			Int32 nMinutes;
			Int32 nWorkingDayMins;
			Int32 nDay;

			try
			{
				// Colons are removed so times become "HHMM"; the hours and minutes are then read
				// by position.
				cStartTime = StrTran(cStartTime, ":", "");
				cStopTime = StrTran(cStopTime, ":", "");
				// A missing lWeekEnds counts as true, meaning weekend days are included.
				lWeekEnds = lWeekEnds == __Usual._NIL ? (__Usual)true : lWeekEnds;
				if (Empty(dStartDate) || Empty(cStartTime) || Empty(dStopDate) || Empty(cStopTime))
					return -1;
				// DoW numbers Sunday as 1 and Saturday as 7, so values outside 2 to 6 are
				// weekends. A start on a weekend moves forward to the next weekday at 00:00 and a
				// stop moves back to the previous weekday at 23:59.
				if (!(bool)lWeekEnds)
				{
					while ((DoW((__Date)dStartDate) < 2) || (DoW((__Date)dStartDate) > 6))
					{
						dStartDate += 1;
						cStartTime = "0000";
					}
					while ((DoW((__Date)dStopDate) < 2) || (DoW((__Date)dStopDate) > 6))
					{
						dStopDate -= 1;
						cStopTime = "2359";
					}
				}
				// Whole days between the two dates, never below zero.
				nDayCount = (Int32)Max(0, (dStopDate - dStartDate));
				// LLB_MOUSE_ON_COLUMN is 60 here, so "0930" becomes 9 * 60 + 30 = 570 minutes
				// after midnight.
				nMinutes = (Int32)(Val(Left((string)cStartTime,2))*LLB_MOUSE_ON_COLUMN + Val(SubStr(cStartTime,3,2)));
				nWorkingDayMins = (Int32)(Val(Left((string)cStopTime,2))*LLB_MOUSE_ON_COLUMN + Val(SubStr(cStopTime,3,2)));
				// The order test runs after the weekend adjustment, so a range lying entirely
				// within one weekend can end up with start after stop and return -1.
				if ((dStartDate > dStopDate) || ((dStartDate == dStopDate) && (nMinutes > nWorkingDayMins)))
					return -1;
				nCounter = 0;
				// Checks the nDayCount days from the start date onward, counting weekend days to
				// subtract; dStartDate is advanced in place and written back through _p.
				if (!(bool)lWeekEnds)
				{
					for (nDay = 1; nDay <= nDayCount; nDay++)
					{
						if ((DoW((__Date)dStartDate) < 2) || (DoW((__Date)dStartDate) > 6))
							nCounter++;
						dStartDate += 1;
					}
				}
				// Remaining days times 1440 minutes, plus the difference of the two times of day,
				// which may be negative when the stop time is earlier than the start time.
				return ((nDayCount-nCounter)*(24*LLB_MOUSE_ON_COLUMN) + (nWorkingDayMins-nMinutes));
			}
			finally
			{
                if (_p.Length >= 1) _p[0] = dStartDate;
                if (_p.Length >= 2) _p[1] = cStartTime;
                if (_p.Length >= 3) _p[2] = dStopDate;
                if (_p.Length >= 4) _p[3] = cStopTime;
                if (_p.Length >= 5) _p[4] = lWeekEnds;
			}
		}
		/// <summary>
		/// Applies the runtime % operator to the two values as given.
		/// </summary>
		[XSharp.Internal.ClipperCallingConvention(new string[] { "nVal1", "nVal2" })]
		public static __Usual Modulus(params __Usual[] _p)
		{
            __Usual nVal1 = _p.Length >= 1 ? _p[0] : __Usual._NIL;
            __Usual nVal2 = _p.Length >= 2 ? _p[1] : __Usual._NIL;

			return nVal1 % nVal2;
		}
		[XSharp.Internal.ClipperCallingConvention(new string[] { "nVal" })]
		public static __Usual Num2CDOW(params __Usual[] _p)
		{
            __Usual nVal = _p.Length >= 1 ? _p[0] : __Usual._NIL;

			return NToCDoW((UInt32)nVal);
		}
		[XSharp.Internal.ClipperCallingConvention(new string[] { "nVal" })]
		public static __Usual Num2CMonth(params __Usual[] _p)
		{
            __Usual nVal = _p.Length >= 1 ? _p[0] : __Usual._NIL;

			return NToCMonth((UInt32)nVal);
		}
		/// <summary>
		/// Str pads numbers to a fixed width, so LTrim removes the leading spaces: 42 becomes "42".
		/// </summary>
		[XSharp.Internal.ClipperCallingConvention(new string[] { "nNumber" })]
		public static __Usual NumTrim(params __Usual[] _p)
		{
            __Usual nNumber = _p.Length >= 1 ? _p[0] : __Usual._NIL;

			return LTrim(Str(nNumber));
		}
		[XSharp.Internal.ClipperCallingConvention(new string[] { "cStr1", "cStr2" })]
		public static __Usual OccursIn(params __Usual[] _p)
		{
            __Usual cStr1 = _p.Length >= 1 ? _p[0] : __Usual._NIL;
            __Usual cStr2 = _p.Length >= 2 ? _p[1] : __Usual._NIL;

			return Occurs((string)cStr1, (string)cStr2);
		}
		/// <summary>
		/// Returns the page counters set elsewhere during a run; they are not computed here.
		/// </summary>
		public static __Usual PgCount()
		{
			return nRptPageCount;
		}
		public static __Usual PgNo()
		{
			return nRptPageNo;
		}
		[XSharp.Internal.ClipperCallingConvention(new string[] { "nVal1", "nVal2" })]
		public static __Usual Power(params __Usual[] _p)
		{
            __Usual nVal1 = _p.Length >= 1 ? _p[0] : __Usual._NIL;
            __Usual nVal2 = _p.Length >= 2 ? _p[1] : __Usual._NIL;

			return Pow(nVal1, nVal2);
		}
		[XSharp.Internal.ClipperCallingConvention(new string[] { "cString" })]
		public static __Usual Properize(params __Usual[] _p)
		{
            __Usual cString = _p.Length >= 1 ? _p[0] : __Usual._NIL;

			return Proper((string)cString);
		}
		/// <summary>
		/// Return the end-of-data flags as stored in lRptEOF and lRptSectionEOF.
		/// </summary>
		public static __Usual RpEOF()
		{
			return lRptEOF;
		}
		public static __Usual RpSectionEOF()
		{
			return lRptSectionEOF;
		}
		/// <summary>
		/// Converts the seconds count with Days after casting it to double.
		/// </summary>
		[XSharp.Internal.ClipperCallingConvention(new string[] { "nSecs" })]
		public static __Usual Sec2Days(params __Usual[] _p)
		{
            __Usual nSecs = _p.Length >= 1 ? _p[0] : __Usual._NIL;

			return Days((double)nSecs);
		}
		[XSharp.Internal.ClipperCallingConvention(new string[] { "nVal" })]
		public static __Usual Sine(params __Usual[] _p)
		{
            __Usual nVal = _p.Length >= 1 ? _p[0] : __Usual._NIL;

			return Sin(nVal);
		}
		/// <summary>
		/// Reads year, month and day at character positions 1-4, 6-7 and 9-10, matching a
		/// "yyyy-mm-dd ..." timestamp; an empty value gives the null date.
		/// </summary>
		[XSharp.Internal.ClipperCallingConvention(new string[] { "cTimeStamp" })]
		public static __Usual SQLTimeStamp2Date(params __Usual[] _p)
		{
            __Usual cTimeStamp = _p.Length >= 1 ? _p[0] : __Usual._NIL;

			if (Empty(cTimeStamp))
				return __Date.NullDate();
			else
				return ConDate((UInt32)Val(Left((string)cTimeStamp, 4)), (UInt32)Val(SubStr(cTimeStamp, 6, 2)), (UInt32)Val(SubStr(cTimeStamp, 9, 2)));
		}
		[XSharp.Internal.ClipperCallingConvention(new string[] { "nVal" })]
		public static __Usual Tangent(params __Usual[] _p)
		{
            __Usual nVal = _p.Length >= 1 ? _p[0] : __Usual._NIL;

			return Tan(nVal);
		}
		[XSharp.Internal.ClipperCallingConvention(new string[] { "xValue" })]
		public static __Usual ValueIsNil(params __Usual[] _p)
		{
            __Usual xValue = _p.Length >= 1 ? _p[0] : __Usual._NIL;

			return IsNil(xValue);
		}
		/// <summary>
		/// Formats nValue with the picture. NIL returns the text "NIL", and a picture that is not a
		/// string returns an empty string without calling Transform.
		/// </summary>
		[XSharp.Internal.ClipperCallingConvention(new string[] { "nValue", "cPicture" })]
		public static __Usual XForm(params __Usual[] _p)
		{
            __Usual nValue = _p.Length >= 1 ? _p[0] : __Usual._NIL;
            __Usual cPicture = _p.Length >= 2 ? _p[1] : __Usual._NIL;

			if (IsNil(nValue))
				return "NIL";
			if (!IsString(cPicture))
				return "";
			return Transform(nValue, (string)cPicture);
		}
		public static void LoadFieldsInListBox(__Array aFlds, Classmate.cListBox oLB, string cTable)
		{
			return;
		}
		/// <summary>
		/// Fills the combo box with a first entry that has an empty value, then one entry per table
		/// name using the name as both text and value.
		/// </summary>
		public static void LoadTablesInComboBox(__Array aTables, Classmate.cComboBox oCB, string cTable)
		{
			UInt32 n, nMax;
			oCB.Clear();
			oCB.AddItem(rpLangString(4042u), "");
			nMax = ALen(aTables);
			for (n = 1; n <= nMax; n++)
				oCB.AddItem((string)aTables[(int)n - 1], aTables[(int)n - 1]);

			// An empty cTable sets CurrentItemNo to 0; otherwise the item whose value matches
			// cTable is made current.
			if (cTable == "")
				oCB.CurrentItemNo = 0;
			else
				oCB.CurrentItem = cTable;
			return;
		}
		/// <summary>
		/// Runs once from ReportProInit: creates empty clipboard, recent-file and report arrays,
		/// clears the other globals, loads the two report-name strings, builds the native callback
		/// delegates and allocates the two shared native buffers.
		/// </summary>
		public unsafe static void rpRTGlobalsInit()
		{
			aClipboard = new __Array(new __Usual[0]);
			aQuickFiles = new __Array(new __Usual[0]);
			aReports = new __Array(new __Usual[0]);
			aRptGroups = null;
			icPrinter = null;
			oDefaultFont = null;
			USERDEFINED_REPORT = rpLangString(4008u);
			STANDARD_REPORT = rpLangString(4007u);
			// Each delegate is stored in a static so it stays reachable by the garbage collector
			// until rpRTGlobalsUnInit clears it.
			ptrLLBCallBackSkipper = new ReportPro3.delLLBCallBackSkipper(LLBCallBackSkipper);
			ptrLLBCallBackGoTop = new ReportPro3.delLLBCallBackGoTop(LLBCallBackGoTop);
			ptrLLBCallBackGoBottom = new ReportPro3.delLLBCallBackGoBottom(LLBCallBackGoBottom);
			ptrLLBCallBackError = new ReportPro3.delLLoCallBackError(LLoCallBackError);
			ptrLLBCallBackGetValue = new ReportPro3.delLLBGetColumnValue(LLBGetColumnValue);
			ptrLLBCallBackXAxisLabel = new ReportPro3.delLLBCallBackXAxisLabel(LLBCallBackXAxisLabel);
			ptrLLBCallBackYAxisFmt = new ReportPro3.delLLBCallBackYAxisFormat(LLBCallBackYAxisFormat);
			ptrrpExportMFEnumerator = new ReportPro3.delrpExportMFEnumerator(rpExportMFEnumerator);
			// The label buffer starts allocated so the first axis label callback has a valid
			// buffer to free before allocating its own.
			LL_LabelString = (void*)StringAlloc("Test");
			// Holds the value LLBGetColumnValue returns; it is reused for every column and every
			// call.
			LL_QuadValue = (ReportPro3.QuadReal8*)(void*)MemAlloc(32u);
			return;
		}
		/// <summary>
		/// Clears the globals and frees both native buffers; after this, the label and column value
		/// callbacks must not run, since they use the freed buffers.
		/// </summary>
		public unsafe static void rpRTGlobalsUnInit()
		{
			aClipboard = null;
			aQuickFiles = null;
			aReports = null;
			aRptGroups = null;
			icPrinter = null;
			oDefaultFont = null;
			ptrLLBCallBackSkipper = null;
			ptrLLBCallBackGoTop = null;
			ptrLLBCallBackGoBottom = null;
			ptrLLBCallBackError = null;
			ptrLLBCallBackGetValue = null;
			ptrLLBCallBackXAxisLabel = null;
			ptrLLBCallBackYAxisFmt = null;
			ptrrpExportMFEnumerator = null;
			MemFree((IntPtr)LL_LabelString);
			MemFree((IntPtr)LL_QuadValue);
			return;
		}
		/// <summary>
		/// Returns the handle of a 9-point Verdana font, or of the bold face when lBold is set;
		/// both fonts are created together on the first call and reused after.
		/// </summary>
		public static unsafe void* GetRPFont(bool lBold)
		{
			if (oFont == null)
			{
				oFont = new Classmate.cFont(__Usual._NIL, 9, "Verdana");
				oFontBold = new Classmate.cFont(__Usual._NIL, 9, "Verdana Bold");
				// The Bold property is taken from lBold of the first call only, since later calls
				// skip this block.
				oFontBold.Bold = lBold;
			}
			if (lBold)
				return oFontBold.Handle();
			else
				return oFont.Handle();
		}
		public static void InitHook()
		{
		}
		public static void CleanupHook()
		{
		}
		#endregion
	}
}
