/*
 * Holds the main window's state: Win32 message codes, capacity limits, option objects, shell (SVG)
 * data, the teikei menus and tag tables, per-line control arrays, animation dictionaries, SSTP and
 * FMO objects, and the form's controls and menus. Most fields carry no initializer, so reference
 * types are null and flags false until assigned. The firstScope property is the one place with
 * logic: each assignment recolors and relabels btnFirstHU. The shell32 import brings in
 * ExtractAssociatedIcon for reading a file's icon.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using SVG;
using SSTPLib;
using System.Threading;
using YCommon;
namespace SARS2
{
	public partial class FrmMain : System.Windows.Forms.Form
	{
        #region 定数
        /// <summary>
        /// Standard Win32 message number for passing a data block between windows of different
        /// processes.
        /// </summary>
        private const int WM_COPYDATA = 0x4A;
        /// <summary>
        /// Standard Win32 message number sent to a window while it is being destroyed.
        /// </summary>
        private const int WM_DESTROY = 0x0002;

        /// <summary>
        /// Capacity limits; MAXTAGLISTS sizes taglist and taglistback below, so valid indexes there
        /// run from 0 to 99 and index 100 throws.
        /// </summary>
        private const int MAXTAGLISTS        = 100;
        private const int MAXSURFACETABLEGROUPS = 100;
        private const int MAXCONTROLS = 6000;

        /// <summary>
        /// Integer codes for the show modes: teikei list is 0, subscript is 1, and SHOWMODE_END
        /// takes the next value, 2.
        /// </summary>
        private const int SHOWMODE_TEIKEILIST = 0;
        private const int SHOWMODE_SUBSCRIPT = 1;
        private const int SHOWMODE_END = 2;
        /// <summary>
        /// The regex metacharacters . $ ^ { [ ( | ) * + ? plus one backslash, since "\\" in C#
        /// source is a single character.
        /// </summary>
        private const string spchars = ".$^{[(|)*+?\\";
        #endregion
        // ---------- 大域変数

        // Comment Manager とも共通の大域設定
        public CommonOption coption;
        // Comment Manager で小窓毎に設定できる大域変数
        // 起動している小窓の配列
        private GhostOption goption;
        /// <summary>
        /// Declared without allocation, so the array is null until assigned.
        /// </summary>
        private Ghost[] ghosts;
        #region SVG.DLL関連変数
        public SVGDef svg;
        // 読み込んでいるシェルの名前
        private string svgfilename;
        private string ghosttxtfilename;

        /// <summary>
        /// Menu items for teikei entries; null until built.
        /// </summary>
        private MenuItem[] menuTeikei;

        private List<TeikeiMenu> teikeimenu;
        /// <summary>
        /// Parallel arrays of equal length allocated with the form, so every slot starts as null in
        /// taglist and 0 in taglistback.
        /// </summary>
        private String[] taglist = new String[MAXTAGLISTS];
        private int[] taglistback = new int[MAXTAGLISTS];
        #endregion

        /// <summary>
        /// Starts false, so the default option set is not in use until code sets this flag.
        /// </summary>
        private Boolean isDefaultGOption = false;
        private GhostOption defaultgoption;

        private ListBox[] lstSurfaceTables;
        #region 起動時変数初期化系
        /// <summary>
        /// Starts false when the form is created.
        /// </summary>
        private Boolean dirtyFlag = false;
        #endregion

		private List<ScriptSet> scriptsets;

        private FrmSelecter frmSelecter;

        /// <summary>
        /// The line whose text box last had the focus (txtSS_Enter).
        /// </summary>
        int selectedIndex;
        /// <summary>
        /// First surface value starts at 0.
        /// </summary>
        int firstSurface = 0;
		/// <summary>
		/// Backing field for firstScope; this initializer writes the field directly, so the setter
		/// does not run and btnFirstHU is not recolored at construction.
		/// </summary>
		private int _firstScope = 0;
        /// <summary>
        /// Setter stores the value, then updates btnFirstHU: 0 gives pink (255,192,192), 1 gives
        /// blue (192,192,255), and any other value, such as 2 or -1, gives gray. The button text
        /// comes from ScriptParser.getScopeTag for the same value. Because it touches btnFirstHU,
        /// an assignment made before that button exists throws a NullReferenceException.
        /// </summary>
        private int firstScope
        {
            get
            {
                return _firstScope;
            }
            set
            {
                _firstScope = value;
                if (_firstScope == 0)
                {
                    this.btnFirstHU.BackColor = Color.FromArgb(255, 192, 192);
                }
                else if (_firstScope == 1)
                {
                    this.btnFirstHU.BackColor = Color.FromArgb(192, 192, 255);
                }
                else
                {
                    this.btnFirstHU.BackColor = Color.FromArgb(192, 192, 192);
                }
                this.btnFirstHU.Text = ScriptParser.getScopeTag(_firstScope);
            }
        }
		/// <summary>
		/// Per-kind control arrays (surface pictures, scope buttons, W/N labels and text boxes, P
		/// check boxes, script text boxes). They are null until allocated.
		/// </summary>
		private PictureBox[] picSurfaces;
        private Button[] btnScopes;
		private Label[] lblWs;
		private TextBox[] txtWs;
		private Label[] lblNs;
		private TextBox[] txtNs;
		private CheckBox[] chkPs;
		private TextBox[] txtSSs;

        private Random r;
        private Timer timer;
        private LinkMenu[] linkmenus;
        /// <summary>
        /// Three lookups share an int key; animbmp maps each key to a bitmap array and seqsets to a
        /// SequentialSet.
        /// </summary>
        private Dictionary<int, int> seqno;
        private Dictionary<int, Bitmap[]> animbmp;
        private Dictionary<int, SequentialSet> seqsets;
        #region サーフェス設定ダイアログ関連変数

        /// <summary>
        /// Point is a struct, so this starts as (0, 0) rather than null.
        /// </summary>
        private Point clientp;

        #endregion

        /// <summary>
        /// Starts false when the form is created.
        /// </summary>
        private Boolean isAprilFoolDone;

        /// <summary>
        /// Sender, manager form and two FMO objects; none is created here, so each is null until
        /// assigned.
        /// </summary>
        private DSSTPSender dsstp;
        private FrmManager frmM;
        private FMO finefmo;
        private FineFMO fineclientfmo;
        /// <summary>バルーンにsend済みの最後スクリプト</summary>
        private String lastSendScript = "";
        /// <summary>
        /// Explicitly null until a debug object is attached.
        /// </summary>
        private YCommon.Debug debug = null;
        #region フォーム生成変数
        /// <summary>
        /// The form's control and menu references; these remain null until they are created and
        /// assigned.
        /// </summary>
        private System.Windows.Forms.Button[] addButtons;

		private System.Windows.Forms.TextBox txtAG;
		private System.Windows.Forms.Label lblAGGhostName;
		private System.Windows.Forms.Label lblAGCraftman;
		private System.Windows.Forms.LinkLabel lblAGURL;
		private System.Windows.Forms.LinkLabel lblAGSVGFile;
		private System.Windows.Forms.ToolBar tBarMain;
		private System.Windows.Forms.ToolBarButton tBBConfig;
		private System.Windows.Forms.ImageList iListToolBar;
		private System.Windows.Forms.ToolBarButton tBBAddU;
		private System.Windows.Forms.ToolBarButton tBBSep1;
		private System.Windows.Forms.ToolBarButton tBBSep2;
		private System.Windows.Forms.ToolBarButton tBBDelLine;
		private System.Windows.Forms.ToolBarButton tBBSep3;
		private System.Windows.Forms.ToolBarButton tBBCheck;
        private System.Windows.Forms.ToolBarButton tBBSend;
        private System.Windows.Forms.MainMenu menuMain;
		private System.Windows.Forms.MenuItem menuConfig;
        private System.Windows.Forms.MenuItem menuExit;
		private System.Windows.Forms.Panel pnlTop;
		/// <summary>
		/// These controls are public, so other classes can read and change them directly.
		/// </summary>
		public System.Windows.Forms.ComboBox cboGhost;
		public System.Windows.Forms.TabControl tabMain;
		public System.Windows.Forms.TabPage tpSVG;
		public System.Windows.Forms.TabPage tpText;
		public System.Windows.Forms.TextBox txtScript;
		private System.Windows.Forms.Button btnCheck;
		private System.Windows.Forms.Button btnSend;
		private System.Windows.Forms.TabPage tpGhost;
        private System.Windows.Forms.ToolBarButton tBBClearH;
        private System.Windows.Forms.ToolBarButton tBBClearU;
		private System.Windows.Forms.MenuItem menuItem10;
		private System.Windows.Forms.MenuItem menuItem11;
		private System.Windows.Forms.MenuItem menuItem15;
        private System.Windows.Forms.MenuItem menuItem17;
        private ToolBarButton tBBNext;
        private ToolBarButton tBBSep4;
        private ToolBarButton tBBPrev;
        /// <summary>
        /// Container for the form's components, disposable as a group.
        /// </summary>
        private IContainer components;
		private System.Windows.Forms.ToolBarButton tBBBack;
        private ToolBarButton tBBForward;
        private Label lblByte;
        private ToolBarButton tBBGhostConfig;
        private MenuItem menuGhostReload;
        private MenuItem menuGhostConfig;
        private Button btnAGReset;
        private ListBox lstTeikei;
        private MenuItem menuTeikeis;
        private TabControl tabSurfaceTable;
        private Splitter splScript;
        private Panel pnlScript;
        private Splitter splMain;
		#endregion
        private MenuItem menuEdit;
        private MenuItem menuEditAddH;
        private MenuItem menuEditAddU;
        private MenuItem menuEditDelLine;
        private ToolBarButton tBBAddH;
        private PictureBox picFirstSurface;
        private MenuItem menuEditClearScript;
        private MenuItem menuEditNextLine;
        private MenuItem menuEditPrevLine;
        private MenuItem menuEditPrevSurface;
        private MenuItem menuEditNextSurface;
        private MenuItem menuEditShowSurface;
        private MenuItem menuItem2;
        private MenuItem menuEditForceRefresh;
        private MenuItem menuEditCheck;
        private MenuItem menuEditSend;
        private MenuItem menuEditChangeFirst;
        private MenuItem menuOther;
        private MenuItem menuHelp;
        private MenuItem menuOtherFit;
        private Button btnPrefixClear;
        private Label lblAGKaisu;
        private MenuItem menuOtherMin;
        private MenuItem menuOtherHideClient;
        private MenuItem menuOtherShowClient;
        private MenuItem menuEditCheckThis;
        private MenuItem menuEditCheckUp;
        private MenuItem menuEditCheckDown;
        private MenuItem menuRestoreBuffer;
        private ContextMenu cmenuGhost;
        private MenuItem menuOtherKondate;
        private MenuItem menuOtherTimer;
        private System.Windows.Forms.Timer tmrMain;
        private MenuItem menuOtherToolBar;
        private Button btnAddH;
        private Button btnAddU;
        private Button btnDelLine;
        private Button btnClear;
        private TextBox txtSubScript;
        private MenuItem menuItem3;
        private MenuItem menuItem5;
        private MenuItem menuItem6;
        private Button btnSwitchShowMode;
        private MenuItem menuOtherSwitchShowMode;
        private MenuItem menuFile;
        private MenuItem menuItem1;
        private MenuItem menuFileReloadAlarm;
        private MenuItem menuItem8;
        private MenuItem menuFileReloadLink;
        private MenuItem menuFileEditAlarm;
        private MenuItem menuFileEditLink;
        private System.Windows.Forms.ToolTip tTipMain;
        private ContextMenu cMenuSurface;
        private ContextMenu cMenuPrefix;
        private TextBox txtPrefix;
        private MenuItem menuOtherBTool;
        private System.Windows.Forms.Timer tmrAnime;
        private MenuItem menuGhost;
        private MenuItem menuEditSetFirst;
        private MenuItem menuItem7;
        private MenuItem menuItem9;
        private MenuItem menuFileEditTeikei;
        private MenuItem menuFileReloadTeikei;
        private MenuItem menuItem12;
        private MenuItem menuEditReplace;
        private MenuItem menuItem14;
        private MenuItem menuOtherManager;
        public System.Windows.Forms.ComboBox cboSendTo;
        private Button btnFineConfig;
        private MenuItem menuOtherAlyu;
        private MenuItem menuOtherSVC;
        private ContextMenu cMenuSend;
        private MenuItem menuDisableSend;
        private MenuItem menuEditSwap;
        /// <summary>
        /// Tray icon, paired with cMenuTray and its visible and exit items.
        /// </summary>
        private NotifyIcon nIcoMain;
        private ContextMenu cMenuTray;
        private MenuItem cmenuTrayVisible;
        private MenuItem cmenuTrayExit;
        private ContextMenu cMenuScope;
        /// <summary>
        /// Ten scope menu items, numbered 0 to 9.
        /// </summary>
        private MenuItem cMenuScope0;
        private MenuItem cMenuScope1;
        private MenuItem cMenuScope2;
        private MenuItem cMenuScope3;
        private MenuItem cMenuScope4;
        private MenuItem cMenuScope5;
        private MenuItem cMenuScope6;
        private MenuItem cMenuScope7;
        private MenuItem cMenuScope8;
        private MenuItem cMenuScope9;
        private Button btnFirstHU;
        private MenuItem menuItem13;
        private ContextMenu cMenuClear;

        /// <summary>
        /// Win32 call that returns an icon handle for the file at lpIconPath, or for the program
        /// associated with it; lpiIcon is passed by reference and can be updated. The path is
        /// marshaled as an ANSI string, so characters outside the ANSI code page may not convert.
        /// The caller owns the returned handle.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("shell32.dll")]
        static extern IntPtr ExtractAssociatedIcon(
            IntPtr hInst,
            [MarshalAs(UnmanagedType.LPStr)] string lpIconPath, ref int lpiIcon);
    }
}
