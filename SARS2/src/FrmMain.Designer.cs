using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SARS2
{
	public partial class FrmMain : System.Windows.Forms.Form
	{
		#region FrmMain のデザイナサポート機能

		/// <summary>
		/// デザイナ サポートに必要なメソッドです 
		/// このメソッドの内容をコード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMain));
			this.tBarMain = new System.Windows.Forms.ToolBar();
			this.tBBConfig = new System.Windows.Forms.ToolBarButton();
			this.tBBGhostConfig = new System.Windows.Forms.ToolBarButton();
			this.tBBSep1 = new System.Windows.Forms.ToolBarButton();
			this.tBBAddH = new System.Windows.Forms.ToolBarButton();
			this.tBBAddU = new System.Windows.Forms.ToolBarButton();
			this.tBBSep2 = new System.Windows.Forms.ToolBarButton();
			this.tBBDelLine = new System.Windows.Forms.ToolBarButton();
			this.tBBClearH = new System.Windows.Forms.ToolBarButton();
			this.tBBClearU = new System.Windows.Forms.ToolBarButton();
			this.tBBSep4 = new System.Windows.Forms.ToolBarButton();
			this.tBBNext = new System.Windows.Forms.ToolBarButton();
			this.tBBPrev = new System.Windows.Forms.ToolBarButton();
			this.tBBBack = new System.Windows.Forms.ToolBarButton();
			this.tBBForward = new System.Windows.Forms.ToolBarButton();
			this.tBBSep3 = new System.Windows.Forms.ToolBarButton();
			this.tBBCheck = new System.Windows.Forms.ToolBarButton();
			this.tBBSend = new System.Windows.Forms.ToolBarButton();
			this.iListToolBar = new System.Windows.Forms.ImageList(this.components);
			this.menuMain = new System.Windows.Forms.MainMenu(this.components);
			this.menuFile = new System.Windows.Forms.MenuItem();
			this.menuConfig = new System.Windows.Forms.MenuItem();
			this.menuGhostConfig = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuGhostReload = new System.Windows.Forms.MenuItem();
			this.menuItem12 = new System.Windows.Forms.MenuItem();
			this.menuFileEditTeikei = new System.Windows.Forms.MenuItem();
			this.menuFileReloadTeikei = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.menuFileEditAlarm = new System.Windows.Forms.MenuItem();
			this.menuFileReloadAlarm = new System.Windows.Forms.MenuItem();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.menuFileEditLink = new System.Windows.Forms.MenuItem();
			this.menuFileReloadLink = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.menuExit = new System.Windows.Forms.MenuItem();
			this.menuEdit = new System.Windows.Forms.MenuItem();
			this.menuEditAddH = new System.Windows.Forms.MenuItem();
			this.menuEditAddU = new System.Windows.Forms.MenuItem();
			this.menuEditSwap = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.menuEditDelLine = new System.Windows.Forms.MenuItem();
			this.menuEditClearScript = new System.Windows.Forms.MenuItem();
			this.menuRestoreBuffer = new System.Windows.Forms.MenuItem();
			this.menuItem14 = new System.Windows.Forms.MenuItem();
			this.menuEditReplace = new System.Windows.Forms.MenuItem();
			this.menuItem11 = new System.Windows.Forms.MenuItem();
			this.menuEditNextLine = new System.Windows.Forms.MenuItem();
			this.menuEditPrevLine = new System.Windows.Forms.MenuItem();
			this.menuItem15 = new System.Windows.Forms.MenuItem();
			this.menuEditPrevSurface = new System.Windows.Forms.MenuItem();
			this.menuEditNextSurface = new System.Windows.Forms.MenuItem();
			this.menuEditShowSurface = new System.Windows.Forms.MenuItem();
			this.menuEditChangeFirst = new System.Windows.Forms.MenuItem();
			this.menuEditSetFirst = new System.Windows.Forms.MenuItem();
			this.menuItem17 = new System.Windows.Forms.MenuItem();
			this.menuEditCheck = new System.Windows.Forms.MenuItem();
			this.menuEditCheckThis = new System.Windows.Forms.MenuItem();
			this.menuEditCheckUp = new System.Windows.Forms.MenuItem();
			this.menuEditCheckDown = new System.Windows.Forms.MenuItem();
			this.menuEditSend = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuEditForceRefresh = new System.Windows.Forms.MenuItem();
			this.menuTeikeis = new System.Windows.Forms.MenuItem();
			this.menuGhost = new System.Windows.Forms.MenuItem();
			this.menuOther = new System.Windows.Forms.MenuItem();
			this.menuOtherMin = new System.Windows.Forms.MenuItem();
			this.menuOtherFit = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuOtherToolBar = new System.Windows.Forms.MenuItem();
			this.menuOtherSwitchShowMode = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuOtherHideClient = new System.Windows.Forms.MenuItem();
			this.menuOtherShowClient = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.menuOtherManager = new System.Windows.Forms.MenuItem();
			this.menuOtherTimer = new System.Windows.Forms.MenuItem();
			this.menuOtherBTool = new System.Windows.Forms.MenuItem();
			this.menuOtherSVC = new System.Windows.Forms.MenuItem();
			this.menuItem13 = new System.Windows.Forms.MenuItem();
			this.menuOtherAlyu = new System.Windows.Forms.MenuItem();
			this.menuOtherKondate = new System.Windows.Forms.MenuItem();
			this.menuHelp = new System.Windows.Forms.MenuItem();
			this.pnlTop = new System.Windows.Forms.Panel();
			this.btnFirstHU = new System.Windows.Forms.Button();
			this.cMenuScope = new System.Windows.Forms.ContextMenu();
			this.cMenuScope0 = new System.Windows.Forms.MenuItem();
			this.cMenuScope1 = new System.Windows.Forms.MenuItem();
			this.cMenuScope2 = new System.Windows.Forms.MenuItem();
			this.cMenuScope3 = new System.Windows.Forms.MenuItem();
			this.cMenuScope4 = new System.Windows.Forms.MenuItem();
			this.cMenuScope5 = new System.Windows.Forms.MenuItem();
			this.cMenuScope6 = new System.Windows.Forms.MenuItem();
			this.cMenuScope7 = new System.Windows.Forms.MenuItem();
			this.cMenuScope8 = new System.Windows.Forms.MenuItem();
			this.cMenuScope9 = new System.Windows.Forms.MenuItem();
			this.btnSwitchShowMode = new System.Windows.Forms.Button();
			this.txtSubScript = new System.Windows.Forms.TextBox();
			this.btnPrefixClear = new System.Windows.Forms.Button();
			this.txtPrefix = new System.Windows.Forms.TextBox();
			this.cMenuPrefix = new System.Windows.Forms.ContextMenu();
			this.btnCheck = new System.Windows.Forms.Button();
			this.picFirstSurface = new System.Windows.Forms.PictureBox();
			this.lstTeikei = new System.Windows.Forms.ListBox();
			this.cboGhost = new System.Windows.Forms.ComboBox();
			this.cmenuGhost = new System.Windows.Forms.ContextMenu();
			this.btnSend = new System.Windows.Forms.Button();
			this.cMenuSend = new System.Windows.Forms.ContextMenu();
			this.menuDisableSend = new System.Windows.Forms.MenuItem();
			this.btnAddH = new System.Windows.Forms.Button();
			this.btnAddU = new System.Windows.Forms.Button();
			this.btnDelLine = new System.Windows.Forms.Button();
			this.btnClear = new System.Windows.Forms.Button();
			this.cMenuClear = new System.Windows.Forms.ContextMenu();
			this.cboSendTo = new System.Windows.Forms.ComboBox();
			this.btnFineConfig = new System.Windows.Forms.Button();
			this.splMain = new System.Windows.Forms.Splitter();
			this.tabMain = new System.Windows.Forms.TabControl();
			this.tpSVG = new System.Windows.Forms.TabPage();
			this.tpText = new System.Windows.Forms.TabPage();
			this.pnlScript = new System.Windows.Forms.Panel();
			this.tabSurfaceTable = new System.Windows.Forms.TabControl();
			this.lblByte = new System.Windows.Forms.Label();
			this.splScript = new System.Windows.Forms.Splitter();
			this.txtScript = new System.Windows.Forms.TextBox();
			this.tpGhost = new System.Windows.Forms.TabPage();
			this.lblAGKaisu = new System.Windows.Forms.Label();
			this.btnAGReset = new System.Windows.Forms.Button();
			this.lblAGURL = new System.Windows.Forms.LinkLabel();
			this.txtAG = new System.Windows.Forms.TextBox();
			this.lblAGGhostName = new System.Windows.Forms.Label();
			this.lblAGCraftman = new System.Windows.Forms.Label();
			this.lblAGSVGFile = new System.Windows.Forms.LinkLabel();
			this.tmrMain = new System.Windows.Forms.Timer(this.components);
			this.cMenuSurface = new System.Windows.Forms.ContextMenu();
			this.tTipMain = new System.Windows.Forms.ToolTip(this.components);
			this.tmrAnime = new System.Windows.Forms.Timer(this.components);
			this.nIcoMain = new System.Windows.Forms.NotifyIcon(this.components);
			this.cMenuTray = new System.Windows.Forms.ContextMenu();
			this.cmenuTrayVisible = new System.Windows.Forms.MenuItem();
			this.cmenuTrayExit = new System.Windows.Forms.MenuItem();
			this.pnlTop.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picFirstSurface)).BeginInit();
			this.tabMain.SuspendLayout();
			this.tpText.SuspendLayout();
			this.pnlScript.SuspendLayout();
			this.tpGhost.SuspendLayout();
			this.SuspendLayout();
			// 
			// tBarMain
			// 
			this.tBarMain.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.tBarMain.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.tBBConfig,
            this.tBBGhostConfig,
            this.tBBSep1,
            this.tBBAddH,
            this.tBBAddU,
            this.tBBSep2,
            this.tBBDelLine,
            this.tBBClearH,
            this.tBBClearU,
            this.tBBSep4,
            this.tBBNext,
            this.tBBPrev,
            this.tBBBack,
            this.tBBForward,
            this.tBBSep3,
            this.tBBCheck,
            this.tBBSend});
			this.tBarMain.ButtonSize = new System.Drawing.Size(16, 16);
			this.tBarMain.DropDownArrows = true;
			this.tBarMain.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.tBarMain.ImageList = this.iListToolBar;
			this.tBarMain.Location = new System.Drawing.Point(0, 0);
			this.tBarMain.Name = "tBarMain";
			this.tBarMain.ShowToolTips = true;
			this.tBarMain.Size = new System.Drawing.Size(464, 28);
			this.tBarMain.TabIndex = 1;
			this.tBarMain.Visible = false;
			this.tBarMain.Wrappable = false;
			this.tBarMain.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.tBarMain_ButtonClick);
			// 
			// tBBConfig
			// 
			this.tBBConfig.ImageIndex = 0;
			this.tBBConfig.Name = "tBBConfig";
			this.tBBConfig.ToolTipText = "設定";
			// 
			// tBBGhostConfig
			// 
			this.tBBGhostConfig.ImageIndex = 12;
			this.tBBGhostConfig.Name = "tBBGhostConfig";
			this.tBBGhostConfig.ToolTipText = "ゴースト設定";
			// 
			// tBBSep1
			// 
			this.tBBSep1.Name = "tBBSep1";
			this.tBBSep1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tBBAddH
			// 
			this.tBBAddH.ImageIndex = 1;
			this.tBBAddH.Name = "tBBAddH";
			this.tBBAddH.ToolTipText = "\\h追加";
			// 
			// tBBAddU
			// 
			this.tBBAddU.ImageIndex = 2;
			this.tBBAddU.Name = "tBBAddU";
			this.tBBAddU.ToolTipText = "\\u追加";
			// 
			// tBBSep2
			// 
			this.tBBSep2.Name = "tBBSep2";
			this.tBBSep2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tBBDelLine
			// 
			this.tBBDelLine.ImageIndex = 3;
			this.tBBDelLine.Name = "tBBDelLine";
			this.tBBDelLine.ToolTipText = "この行削除";
			// 
			// tBBClearH
			// 
			this.tBBClearH.ImageIndex = 4;
			this.tBBClearH.Name = "tBBClearH";
			this.tBBClearH.ToolTipText = "スクリプト初期化(H)";
			// 
			// tBBClearU
			// 
			this.tBBClearU.ImageIndex = 5;
			this.tBBClearU.Name = "tBBClearU";
			this.tBBClearU.ToolTipText = "スクリプト初期化(U)";
			// 
			// tBBSep4
			// 
			this.tBBSep4.Name = "tBBSep4";
			this.tBBSep4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tBBNext
			// 
			this.tBBNext.ImageIndex = 6;
			this.tBBNext.Name = "tBBNext";
			this.tBBNext.ToolTipText = "次の項目";
			// 
			// tBBPrev
			// 
			this.tBBPrev.ImageIndex = 7;
			this.tBBPrev.Name = "tBBPrev";
			this.tBBPrev.ToolTipText = "前の項目";
			// 
			// tBBBack
			// 
			this.tBBBack.ImageIndex = 8;
			this.tBBBack.Name = "tBBBack";
			this.tBBBack.ToolTipText = "前のサーフィス";
			// 
			// tBBForward
			// 
			this.tBBForward.ImageIndex = 9;
			this.tBBForward.Name = "tBBForward";
			this.tBBForward.ToolTipText = "次のサーフィス";
			// 
			// tBBSep3
			// 
			this.tBBSep3.Name = "tBBSep3";
			this.tBBSep3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tBBCheck
			// 
			this.tBBCheck.ImageIndex = 10;
			this.tBBCheck.Name = "tBBCheck";
			this.tBBCheck.ToolTipText = "確認";
			// 
			// tBBSend
			// 
			this.tBBSend.ImageIndex = 11;
			this.tBBSend.Name = "tBBSend";
			this.tBBSend.ToolTipText = "送信";
			// 
			// iListToolBar
			// 
			this.iListToolBar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("iListToolBar.ImageStream")));
			this.iListToolBar.TransparentColor = System.Drawing.Color.Lime;
			this.iListToolBar.Images.SetKeyName(0, "");
			this.iListToolBar.Images.SetKeyName(1, "");
			this.iListToolBar.Images.SetKeyName(2, "");
			this.iListToolBar.Images.SetKeyName(3, "");
			this.iListToolBar.Images.SetKeyName(4, "");
			this.iListToolBar.Images.SetKeyName(5, "");
			this.iListToolBar.Images.SetKeyName(6, "");
			this.iListToolBar.Images.SetKeyName(7, "");
			this.iListToolBar.Images.SetKeyName(8, "");
			this.iListToolBar.Images.SetKeyName(9, "");
			this.iListToolBar.Images.SetKeyName(10, "");
			this.iListToolBar.Images.SetKeyName(11, "");
			this.iListToolBar.Images.SetKeyName(12, "");
			// 
			// menuMain
			// 
			this.menuMain.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuFile,
            this.menuEdit,
            this.menuTeikeis,
            this.menuGhost,
            this.menuOther,
            this.menuHelp});
			// 
			// menuFile
			// 
			this.menuFile.Index = 0;
			this.menuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuConfig,
            this.menuGhostConfig,
            this.menuItem1,
            this.menuGhostReload,
            this.menuItem12,
            this.menuFileEditTeikei,
            this.menuFileReloadTeikei,
            this.menuItem7,
            this.menuFileEditAlarm,
            this.menuFileReloadAlarm,
            this.menuItem9,
            this.menuFileEditLink,
            this.menuFileReloadLink,
            this.menuItem8,
            this.menuExit});
			this.menuFile.Text = "ファイル(&F)";
			// 
			// menuConfig
			// 
			this.menuConfig.Index = 0;
			this.menuConfig.Text = "共通の設定...(&O)";
			this.menuConfig.Click += new System.EventHandler(this.menuFileConfig_Click);
			// 
			// menuGhostConfig
			// 
			this.menuGhostConfig.Index = 1;
			this.menuGhostConfig.Text = "ゴースト別設定...(&G)";
			this.menuGhostConfig.Click += new System.EventHandler(this.menuGhostConfig_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 2;
			this.menuItem1.Text = "-";
			// 
			// menuGhostReload
			// 
			this.menuGhostReload.Index = 3;
			this.menuGhostReload.Text = "ゴーストリロード(&R)";
			this.menuGhostReload.Click += new System.EventHandler(this.menuGhostReload_Click);
			// 
			// menuItem12
			// 
			this.menuItem12.Index = 4;
			this.menuItem12.Text = "-";
			// 
			// menuFileEditTeikei
			// 
			this.menuFileEditTeikei.Index = 5;
			this.menuFileEditTeikei.Text = "定型リスト編集(&T)";
			this.menuFileEditTeikei.Click += new System.EventHandler(this.menuFileEditTeikei_Click);
			// 
			// menuFileReloadTeikei
			// 
			this.menuFileReloadTeikei.Index = 6;
			this.menuFileReloadTeikei.Text = "定型リストリロード(&E)";
			this.menuFileReloadTeikei.Click += new System.EventHandler(this.menuFileReloadTeikei_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.Index = 7;
			this.menuItem7.Text = "-";
			// 
			// menuFileEditAlarm
			// 
			this.menuFileEditAlarm.Index = 8;
			this.menuFileEditAlarm.Text = "アラーム編集(&N)";
			this.menuFileEditAlarm.Click += new System.EventHandler(this.menuFileEditAlarm_Click);
			// 
			// menuFileReloadAlarm
			// 
			this.menuFileReloadAlarm.Index = 9;
			this.menuFileReloadAlarm.Text = "アラームリロード(&A)";
			this.menuFileReloadAlarm.Click += new System.EventHandler(this.menuFileReloadAlarm_Click);
			// 
			// menuItem9
			// 
			this.menuItem9.Index = 10;
			this.menuItem9.Text = "-";
			// 
			// menuFileEditLink
			// 
			this.menuFileEditLink.Index = 11;
			this.menuFileEditLink.Text = "どこかへ編集(&L)";
			this.menuFileEditLink.Click += new System.EventHandler(this.menuFileEditLink_Click);
			// 
			// menuFileReloadLink
			// 
			this.menuFileReloadLink.Index = 12;
			this.menuFileReloadLink.Text = "どこかへリロード(&H)";
			this.menuFileReloadLink.Click += new System.EventHandler(this.menuFileReloadLink_Click);
			// 
			// menuItem8
			// 
			this.menuItem8.Index = 13;
			this.menuItem8.Text = "-";
			// 
			// menuExit
			// 
			this.menuExit.Index = 14;
			this.menuExit.Text = "終了(&X)";
			this.menuExit.Click += new System.EventHandler(this.menuFileExit_Click);
			// 
			// menuEdit
			// 
			this.menuEdit.Index = 1;
			this.menuEdit.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuEditAddH,
            this.menuEditAddU,
            this.menuEditSwap,
            this.menuItem10,
            this.menuEditDelLine,
            this.menuEditClearScript,
            this.menuRestoreBuffer,
            this.menuItem14,
            this.menuEditReplace,
            this.menuItem11,
            this.menuEditNextLine,
            this.menuEditPrevLine,
            this.menuItem15,
            this.menuEditPrevSurface,
            this.menuEditNextSurface,
            this.menuEditShowSurface,
            this.menuEditChangeFirst,
            this.menuEditSetFirst,
            this.menuItem17,
            this.menuEditCheck,
            this.menuEditCheckThis,
            this.menuEditCheckUp,
            this.menuEditCheckDown,
            this.menuEditSend,
            this.menuItem2,
            this.menuEditForceRefresh});
			this.menuEdit.Text = "編集(&E)";
			// 
			// menuEditAddH
			// 
			this.menuEditAddH.Index = 0;
			this.menuEditAddH.Shortcut = System.Windows.Forms.Shortcut.CtrlH;
			this.menuEditAddH.Text = "\\hを追加(&H)";
			this.menuEditAddH.Click += new System.EventHandler(this.menuEditAddH_Click);
			// 
			// menuEditAddU
			// 
			this.menuEditAddU.Index = 1;
			this.menuEditAddU.Shortcut = System.Windows.Forms.Shortcut.CtrlU;
			this.menuEditAddU.Text = "\\uを追加(&U)";
			this.menuEditAddU.Click += new System.EventHandler(this.menuEditAddU_Click);
			// 
			// menuEditSwap
			// 
			this.menuEditSwap.Index = 2;
			this.menuEditSwap.Text = "下の行と内容を入れ替え(&W)";
			this.menuEditSwap.Click += new System.EventHandler(this.menuEditSwap_Click);
			// 
			// menuItem10
			// 
			this.menuItem10.Index = 3;
			this.menuItem10.Text = "-";
			// 
			// menuEditDelLine
			// 
			this.menuEditDelLine.Index = 4;
			this.menuEditDelLine.Shortcut = System.Windows.Forms.Shortcut.CtrlD;
			this.menuEditDelLine.Text = "この行を削除(&D)";
			this.menuEditDelLine.Click += new System.EventHandler(this.menuEditDelLine_Click);
			// 
			// menuEditClearScript
			// 
			this.menuEditClearScript.Index = 5;
			this.menuEditClearScript.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
			this.menuEditClearScript.Text = "スクリプト初期化(&R)";
			this.menuEditClearScript.Click += new System.EventHandler(this.menuEditClearScript_Click);
			// 
			// menuRestoreBuffer
			// 
			this.menuRestoreBuffer.Index = 6;
			this.menuRestoreBuffer.Shortcut = System.Windows.Forms.Shortcut.F6;
			this.menuRestoreBuffer.Text = "スクリプトバッファから復帰(&6)";
			this.menuRestoreBuffer.Click += new System.EventHandler(this.menuEditRestoreBuffer_Click);
			// 
			// menuItem14
			// 
			this.menuItem14.Index = 7;
			this.menuItem14.Text = "-";
			// 
			// menuEditReplace
			// 
			this.menuEditReplace.Index = 8;
			this.menuEditReplace.Text = "置換...(&R)";
			this.menuEditReplace.Click += new System.EventHandler(this.menuEditReplace_Click);
			// 
			// menuItem11
			// 
			this.menuItem11.Index = 9;
			this.menuItem11.Text = "-";
			// 
			// menuEditNextLine
			// 
			this.menuEditNextLine.Index = 10;
			this.menuEditNextLine.Text = "次の項目[Alt+↓](&N)";
			this.menuEditNextLine.Click += new System.EventHandler(this.menuEditNextLine_Click);
			// 
			// menuEditPrevLine
			// 
			this.menuEditPrevLine.Index = 11;
			this.menuEditPrevLine.Text = "前の項目[Alt+↑](&P)";
			this.menuEditPrevLine.Click += new System.EventHandler(this.menuEditPrevLine_Click);
			// 
			// menuItem15
			// 
			this.menuItem15.Index = 12;
			this.menuItem15.Text = "-";
			// 
			// menuEditPrevSurface
			// 
			this.menuEditPrevSurface.Index = 13;
			this.menuEditPrevSurface.Shortcut = System.Windows.Forms.Shortcut.CtrlB;
			this.menuEditPrevSurface.Text = "前のサーフィス[Alt+←](&B)";
			this.menuEditPrevSurface.Click += new System.EventHandler(this.menuEditPrevSurface_Click);
			// 
			// menuEditNextSurface
			// 
			this.menuEditNextSurface.Index = 14;
			this.menuEditNextSurface.Shortcut = System.Windows.Forms.Shortcut.CtrlF;
			this.menuEditNextSurface.Text = "次のサーフィス[Alt+→](&F)";
			this.menuEditNextSurface.Click += new System.EventHandler(this.menuEditNextSurface_Click);
			// 
			// menuEditShowSurface
			// 
			this.menuEditShowSurface.Index = 15;
			this.menuEditShowSurface.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
			this.menuEditShowSurface.Text = "サーフィス選択を表示(&S)";
			this.menuEditShowSurface.Click += new System.EventHandler(this.menuEditShowSurface_Click);
			// 
			// menuEditChangeFirst
			// 
			this.menuEditChangeFirst.Index = 16;
			this.menuEditChangeFirst.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftS;
			this.menuEditChangeFirst.Text = "最初のサーフィスを選択(&A)";
			this.menuEditChangeFirst.Click += new System.EventHandler(this.menuEditChangeFirst_Click);
			// 
			// menuEditSetFirst
			// 
			this.menuEditSetFirst.Index = 17;
			this.menuEditSetFirst.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftD;
			this.menuEditSetFirst.Text = "最初のを今のに合わせる(&Q)";
			this.menuEditSetFirst.Click += new System.EventHandler(this.menuEditSetFirst_Click);
			// 
			// menuItem17
			// 
			this.menuItem17.Index = 18;
			this.menuItem17.Text = "-";
			// 
			// menuEditCheck
			// 
			this.menuEditCheck.Index = 19;
			this.menuEditCheck.Shortcut = System.Windows.Forms.Shortcut.CtrlL;
			this.menuEditCheck.Text = "確認(&C)";
			this.menuEditCheck.Click += new System.EventHandler(this.menuEditCheck_Click);
			// 
			// menuEditCheckThis
			// 
			this.menuEditCheckThis.Index = 20;
			this.menuEditCheckThis.Shortcut = System.Windows.Forms.Shortcut.F7;
			this.menuEditCheckThis.Text = "この行のみを確認(&T)";
			this.menuEditCheckThis.Click += new System.EventHandler(this.menuEditCheckThis_Click);
			// 
			// menuEditCheckUp
			// 
			this.menuEditCheckUp.Index = 21;
			this.menuEditCheckUp.Shortcut = System.Windows.Forms.Shortcut.F10;
			this.menuEditCheckUp.Text = "この行以上を確認(&Y)";
			this.menuEditCheckUp.Click += new System.EventHandler(this.menuEditCheckUp_Click);
			// 
			// menuEditCheckDown
			// 
			this.menuEditCheckDown.Index = 22;
			this.menuEditCheckDown.Shortcut = System.Windows.Forms.Shortcut.F11;
			this.menuEditCheckDown.Text = "この行以下を確認(&O)";
			this.menuEditCheckDown.Click += new System.EventHandler(this.menuEditCheckDown_Click);
			// 
			// menuEditSend
			// 
			this.menuEditSend.Index = 23;
			this.menuEditSend.Shortcut = System.Windows.Forms.Shortcut.F9;
			this.menuEditSend.Text = "送信(&G)";
			this.menuEditSend.Click += new System.EventHandler(this.menuEditSend_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 24;
			this.menuItem2.Text = "-";
			// 
			// menuEditForceRefresh
			// 
			this.menuEditForceRefresh.Index = 25;
			this.menuEditForceRefresh.Text = "表示を強制リフレッシュ(&V)";
			this.menuEditForceRefresh.Click += new System.EventHandler(this.menuEditForceRefresh_Click);
			// 
			// menuTeikeis
			// 
			this.menuTeikeis.Index = 2;
			this.menuTeikeis.Text = "定型句(&T)";
			// 
			// menuGhost
			// 
			this.menuGhost.Index = 3;
			this.menuGhost.Text = "ゴースト(&G)";
			// 
			// menuOther
			// 
			this.menuOther.Index = 4;
			this.menuOther.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuOtherMin,
            this.menuOtherFit,
            this.menuItem3,
            this.menuOtherToolBar,
            this.menuOtherSwitchShowMode,
            this.menuItem5,
            this.menuOtherHideClient,
            this.menuOtherShowClient,
            this.menuItem6,
            this.menuOtherManager,
            this.menuOtherTimer,
            this.menuOtherBTool,
            this.menuOtherSVC,
            this.menuItem13,
            this.menuOtherAlyu,
            this.menuOtherKondate});
			this.menuOther.Text = "その他(&O)";
			this.menuOther.Popup += new System.EventHandler(this.menuOther_Popup);
			// 
			// menuOtherMin
			// 
			this.menuOtherMin.Index = 0;
			this.menuOtherMin.Text = "サイズ最小化(&M)";
			this.menuOtherMin.Click += new System.EventHandler(this.menuOtherMin_Click);
			// 
			// menuOtherFit
			// 
			this.menuOtherFit.Index = 1;
			this.menuOtherFit.Text = "サイズ最適化(&F)";
			this.menuOtherFit.Click += new System.EventHandler(this.menuOtherFit_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 2;
			this.menuItem3.Text = "-";
			// 
			// menuOtherToolBar
			// 
			this.menuOtherToolBar.Index = 3;
			this.menuOtherToolBar.Text = "ツールバーを表示(&T)";
			this.menuOtherToolBar.Click += new System.EventHandler(this.menuOtherToolBar_Click);
			// 
			// menuOtherSwitchShowMode
			// 
			this.menuOtherSwitchShowMode.Index = 4;
			this.menuOtherSwitchShowMode.Shortcut = System.Windows.Forms.Shortcut.F12;
			this.menuOtherSwitchShowMode.Text = "表示切替(&Y)";
			this.menuOtherSwitchShowMode.Click += new System.EventHandler(this.menuOtherSwitchShowMode_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 5;
			this.menuItem5.Text = "-";
			// 
			// menuOtherHideClient
			// 
			this.menuOtherHideClient.Index = 6;
			this.menuOtherHideClient.Text = "クライアントを隠す(&H)";
			this.menuOtherHideClient.Click += new System.EventHandler(this.menuOtherHideClient_Click);
			// 
			// menuOtherShowClient
			// 
			this.menuOtherShowClient.Index = 7;
			this.menuOtherShowClient.Text = "クライアントを表示(&S)";
			this.menuOtherShowClient.Click += new System.EventHandler(this.menuOtherShowClient_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 8;
			this.menuItem6.Text = "-";
			// 
			// menuOtherManager
			// 
			this.menuOtherManager.Index = 9;
			this.menuOtherManager.Text = "瓶マネージャ(&R)";
			this.menuOtherManager.Click += new System.EventHandler(this.menuOtherManager_Click);
			// 
			// menuOtherTimer
			// 
			this.menuOtherTimer.Index = 10;
			this.menuOtherTimer.Text = "謎タイマー(&N)";
			this.menuOtherTimer.Click += new System.EventHandler(this.menuOtherTimer_Click);
			// 
			// menuOtherBTool
			// 
			this.menuOtherBTool.Enabled = false;
			this.menuOtherBTool.Index = 11;
			this.menuOtherBTool.Text = "ボトルツール(&B)";
			this.menuOtherBTool.Click += new System.EventHandler(this.menuOtherBTool_Click);
			// 
			// menuOtherSVC
			// 
			this.menuOtherSVC.Enabled = false;
			this.menuOtherSVC.Index = 12;
			this.menuOtherSVC.Text = "ゴースト管理ツール(&C)";
			this.menuOtherSVC.Click += new System.EventHandler(this.menuOtherSVC_Click);
			// 
			// menuItem13
			// 
			this.menuItem13.Index = 13;
			this.menuItem13.Text = "-";
			// 
			// menuOtherAlyu
			// 
			this.menuOtherAlyu.Index = 14;
			this.menuOtherAlyu.Text = "あるゅう先生[Alt+U]";
			this.menuOtherAlyu.Click += new System.EventHandler(this.menuOtherAlyu_Click);
			// 
			// menuOtherKondate
			// 
			this.menuOtherKondate.Index = 15;
			this.menuOtherKondate.Text = "献立決定支援(&O)";
			this.menuOtherKondate.Click += new System.EventHandler(this.menuOtherKondate_Click);
			// 
			// menuHelp
			// 
			this.menuHelp.Index = 5;
			this.menuHelp.Text = "どこかへ(&H)";
			// 
			// pnlTop
			// 
			this.pnlTop.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.btnFirstHU,
            this.btnSwitchShowMode,
            this.txtSubScript,
            this.btnPrefixClear,
            this.txtPrefix,
            this.btnCheck,
            this.picFirstSurface,
            this.lstTeikei,
            this.cboGhost,
            this.btnSend,
            this.btnAddH,
            this.btnAddU,
            this.btnDelLine,
            this.btnClear,
            this.cboSendTo,
            this.btnFineConfig});
			this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlTop.Location = new System.Drawing.Point(0, 28);
			this.pnlTop.Name = "pnlTop";
			this.pnlTop.Size = new System.Drawing.Size(464, 88);
			this.pnlTop.TabIndex = 2;
			// 
			// btnFirstHU
			// 
			this.btnFirstHU.ContextMenu = this.cMenuScope;
			this.btnFirstHU.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnFirstHU.Location = new System.Drawing.Point(0, 64);
			this.btnFirstHU.Name = "btnFirstHU";
			this.btnFirstHU.Size = new System.Drawing.Size(48, 24);
			this.btnFirstHU.TabIndex = 11;
			this.tTipMain.SetToolTip(this.btnFirstHU, "最初に喋らない方のスコープを決定します。");
			this.btnFirstHU.Click += new System.EventHandler(this.btnFirstHU_Click);
			// 
			// cMenuScope
			// 
			this.cMenuScope.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.cMenuScope0,
            this.cMenuScope1,
            this.cMenuScope2,
            this.cMenuScope3,
            this.cMenuScope4,
            this.cMenuScope5,
            this.cMenuScope6,
            this.cMenuScope7,
            this.cMenuScope8,
            this.cMenuScope9});
			// 
			// cMenuScope0
			// 
			this.cMenuScope0.Index = 0;
			this.cMenuScope0.Text = "\\h(&0)";
			this.cMenuScope0.Click += new System.EventHandler(this.cmenuScope_Click);
			// 
			// cMenuScope1
			// 
			this.cMenuScope1.Index = 1;
			this.cMenuScope1.Text = "\\u(&1)";
			this.cMenuScope1.Click += new System.EventHandler(this.cmenuScope_Click);
			// 
			// cMenuScope2
			// 
			this.cMenuScope2.Index = 2;
			this.cMenuScope2.Text = "\\p[2](&2)";
			this.cMenuScope2.Click += new System.EventHandler(this.cmenuScope_Click);
			// 
			// cMenuScope3
			// 
			this.cMenuScope3.Index = 3;
			this.cMenuScope3.Text = "\\p[3](&3)";
			this.cMenuScope3.Click += new System.EventHandler(this.cmenuScope_Click);
			// 
			// cMenuScope4
			// 
			this.cMenuScope4.Index = 4;
			this.cMenuScope4.Text = "\\p[4](&4)";
			this.cMenuScope4.Click += new System.EventHandler(this.cmenuScope_Click);
			// 
			// cMenuScope5
			// 
			this.cMenuScope5.Index = 5;
			this.cMenuScope5.Text = "\\p[5](&5)";
			this.cMenuScope5.Click += new System.EventHandler(this.cmenuScope_Click);
			// 
			// cMenuScope6
			// 
			this.cMenuScope6.Index = 6;
			this.cMenuScope6.Text = "\\p[6](&6)";
			this.cMenuScope6.Click += new System.EventHandler(this.cmenuScope_Click);
			// 
			// cMenuScope7
			// 
			this.cMenuScope7.Index = 7;
			this.cMenuScope7.Text = "\\p[7](&7)";
			this.cMenuScope7.Click += new System.EventHandler(this.cmenuScope_Click);
			// 
			// cMenuScope8
			// 
			this.cMenuScope8.Index = 8;
			this.cMenuScope8.Text = "\\p[8](&8)";
			this.cMenuScope8.Click += new System.EventHandler(this.cmenuScope_Click);
			// 
			// cMenuScope9
			// 
			this.cMenuScope9.Index = 9;
			this.cMenuScope9.Text = "\\p[9](&9)";
			this.cMenuScope9.Click += new System.EventHandler(this.cmenuScope_Click);
			// 
			// btnSwitchShowMode
			// 
			this.btnSwitchShowMode.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.btnSwitchShowMode.Location = new System.Drawing.Point(240, 22);
			this.btnSwitchShowMode.Name = "btnSwitchShowMode";
			this.btnSwitchShowMode.Size = new System.Drawing.Size(16, 19);
			this.btnSwitchShowMode.TabIndex = 10;
			this.btnSwitchShowMode.Text = "》";
			this.tTipMain.SetToolTip(this.btnSwitchShowMode, "右側の表示を切り替えます。");
			this.btnSwitchShowMode.Click += new System.EventHandler(this.btnSwitchShowMode_Click);
			// 
			// txtSubScript
			// 
			this.txtSubScript.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtSubScript.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.txtSubScript.Location = new System.Drawing.Point(344, 0);
			this.txtSubScript.Multiline = true;
			this.txtSubScript.Name = "txtSubScript";
			this.txtSubScript.ReadOnly = true;
			this.txtSubScript.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtSubScript.Size = new System.Drawing.Size(94, 64);
			this.txtSubScript.TabIndex = 9;
			this.tTipMain.SetToolTip(this.txtSubScript, "現在のスクリプトです。直接変更はスクリプト表示から行ってください。");
			this.txtSubScript.Visible = false;
			// 
			// btnPrefixClear
			// 
			this.btnPrefixClear.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.btnPrefixClear.Location = new System.Drawing.Point(224, 22);
			this.btnPrefixClear.Name = "btnPrefixClear";
			this.btnPrefixClear.Size = new System.Drawing.Size(16, 19);
			this.btnPrefixClear.TabIndex = 8;
			this.btnPrefixClear.Text = "初";
			this.tTipMain.SetToolTip(this.btnPrefixClear, "プレフィックスを初期化します。");
			this.btnPrefixClear.Click += new System.EventHandler(this.btnPrefixClear_Click);
			// 
			// txtPrefix
			// 
			this.txtPrefix.ContextMenu = this.cMenuPrefix;
			this.txtPrefix.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.txtPrefix.Location = new System.Drawing.Point(48, 22);
			this.txtPrefix.Name = "txtPrefix";
			this.txtPrefix.Size = new System.Drawing.Size(176, 19);
			this.txtPrefix.TabIndex = 7;
			this.tTipMain.SetToolTip(this.txtPrefix, "プレフィックスを設定します。右クリックで定型リストからメニューを表示します。");
			this.txtPrefix.TextChanged += new System.EventHandler(this.txtPrefix_TextChanged);
			// 
			// btnCheck
			// 
			this.btnCheck.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.btnCheck.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.btnCheck.Location = new System.Drawing.Point(304, 64);
			this.btnCheck.Name = "btnCheck";
			this.btnCheck.Size = new System.Drawing.Size(64, 24);
			this.btnCheck.TabIndex = 6;
			this.btnCheck.Text = "確認";
			this.tTipMain.SetToolTip(this.btnCheck, "スクリプトを確認します。");
			this.btnCheck.UseVisualStyleBackColor = false;
			this.btnCheck.Click += new System.EventHandler(this.btnCheck_Click);
			// 
			// picFirstSurface
			// 
			this.picFirstSurface.BackColor = System.Drawing.Color.Black;
			this.picFirstSurface.Location = new System.Drawing.Point(0, 0);
			this.picFirstSurface.Name = "picFirstSurface";
			this.picFirstSurface.Size = new System.Drawing.Size(48, 64);
			this.picFirstSurface.TabIndex = 1;
			this.picFirstSurface.TabStop = false;
			this.tTipMain.SetToolTip(this.picFirstSurface, "最初に喋らない方の初期サーフィスを指定します。");
			this.picFirstSurface.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picFirstSurface_MouseDown);
			// 
			// lstTeikei
			// 
			this.lstTeikei.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lstTeikei.ItemHeight = 12;
			this.lstTeikei.Location = new System.Drawing.Point(256, 0);
			this.lstTeikei.Name = "lstTeikei";
			this.lstTeikei.ScrollAlwaysVisible = true;
			this.lstTeikei.Size = new System.Drawing.Size(110, 64);
			this.lstTeikei.TabIndex = 5;
			this.tTipMain.SetToolTip(this.lstTeikei, "クリックしたタグを挿入します。\\tで始まるとプレフィックスを変更します。");
			this.lstTeikei.SelectedIndexChanged += new System.EventHandler(this.lstTeikei_SelectedIndexChanged);
			// 
			// cboGhost
			// 
			this.cboGhost.ContextMenu = this.cmenuGhost;
			this.cboGhost.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboGhost.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.cboGhost.Location = new System.Drawing.Point(48, 0);
			this.cboGhost.MaxDropDownItems = 16;
			this.cboGhost.Name = "cboGhost";
			this.cboGhost.Size = new System.Drawing.Size(208, 20);
			this.cboGhost.TabIndex = 0;
			this.cboGhost.TabStop = false;
			this.tTipMain.SetToolTip(this.cboGhost, "ゴーストを選択します。右クリックでメニューを表示します。");
			this.cboGhost.SelectedIndexChanged += new System.EventHandler(this.cboGhost_SelectedIndexChanged);
			// 
			// btnSend
			// 
			this.btnSend.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.btnSend.ContextMenu = this.cMenuSend;
			this.btnSend.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.btnSend.Location = new System.Drawing.Point(368, 64);
			this.btnSend.Name = "btnSend";
			this.btnSend.Size = new System.Drawing.Size(64, 24);
			this.btnSend.TabIndex = 6;
			this.btnSend.Text = "送信";
			this.tTipMain.SetToolTip(this.btnSend, "スクリプトを送信します。");
			this.btnSend.UseVisualStyleBackColor = false;
			this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
			// 
			// cMenuSend
			// 
			this.cMenuSend.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuDisableSend});
			this.cMenuSend.Popup += new System.EventHandler(this.cMenuSend_Popup);
			// 
			// menuDisableSend
			// 
			this.menuDisableSend.Index = 0;
			this.menuDisableSend.Text = "送信を封印(&D)";
			this.menuDisableSend.Click += new System.EventHandler(this.cmenuDisableSend_Click);
			// 
			// btnAddH
			// 
			this.btnAddH.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(192)), ((System.Byte)(192)));
			this.btnAddH.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnAddH.Location = new System.Drawing.Point(48, 64);
			this.btnAddH.Name = "btnAddH";
			this.btnAddH.Size = new System.Drawing.Size(64, 24);
			this.btnAddH.TabIndex = 6;
			this.btnAddH.Text = "\\h追加";
			this.tTipMain.SetToolTip(this.btnAddH, "現在の行の次に\\hの行を追加します。");
			this.btnAddH.UseVisualStyleBackColor = false;
			this.btnAddH.Click += new System.EventHandler(this.btnAddH_Click);
			// 
			// btnAddU
			// 
			this.btnAddU.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
			this.btnAddU.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnAddU.Location = new System.Drawing.Point(112, 64);
			this.btnAddU.Name = "btnAddU";
			this.btnAddU.Size = new System.Drawing.Size(64, 24);
			this.btnAddU.TabIndex = 6;
			this.btnAddU.Text = "\\u追加";
			this.tTipMain.SetToolTip(this.btnAddU, "現在の行の次に\\uの行を追加します。");
			this.btnAddU.UseVisualStyleBackColor = false;
			this.btnAddU.Click += new System.EventHandler(this.btnAddU_Click);
			// 
			// btnDelLine
			// 
			this.btnDelLine.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(192)), ((System.Byte)(255)));
			this.btnDelLine.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnDelLine.Location = new System.Drawing.Point(176, 64);
			this.btnDelLine.Name = "btnDelLine";
			this.btnDelLine.Size = new System.Drawing.Size(64, 24);
			this.btnDelLine.TabIndex = 6;
			this.btnDelLine.Text = "行削除";
			this.tTipMain.SetToolTip(this.btnDelLine, "現在の行を削除します。");
			this.btnDelLine.UseVisualStyleBackColor = false;
			this.btnDelLine.Click += new System.EventHandler(this.btnDelLine_Click);
			// 
			// btnClear
			// 
			this.btnClear.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(192)), ((System.Byte)(255)));
			this.btnClear.ContextMenu = this.cMenuClear;
			this.btnClear.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnClear.Location = new System.Drawing.Point(240, 64);
			this.btnClear.Name = "btnClear";
			this.btnClear.Size = new System.Drawing.Size(64, 24);
			this.btnClear.TabIndex = 6;
			this.btnClear.Text = "初期化";
			this.tTipMain.SetToolTip(this.btnClear, "スクリプトを初期化します。２回押すと\\hと\\uを入れ替えます。");
			this.btnClear.UseVisualStyleBackColor = false;
			this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
			// 
			// cMenuClear
			// 
			this.cMenuClear.Popup += new System.EventHandler(this.cMenuClear_Popup);
			// 
			// cboSendTo
			// 
			this.cboSendTo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboSendTo.DropDownWidth = 340;
			this.cboSendTo.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.cboSendTo.ItemHeight = 12;
			this.cboSendTo.Location = new System.Drawing.Point(48, 44);
			this.cboSendTo.MaxDropDownItems = 16;
			this.cboSendTo.Name = "cboSendTo";
			this.cboSendTo.Size = new System.Drawing.Size(184, 20);
			this.cboSendTo.TabIndex = 0;
			this.cboSendTo.TabStop = false;
			this.tTipMain.SetToolTip(this.cboSendTo, "送信先を指定します。");
			// 
			// btnFineConfig
			// 
			this.btnFineConfig.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.btnFineConfig.Location = new System.Drawing.Point(232, 44);
			this.btnFineConfig.Name = "btnFineConfig";
			this.btnFineConfig.Size = new System.Drawing.Size(24, 19);
			this.btnFineConfig.TabIndex = 8;
			this.btnFineConfig.Text = "更";
			this.tTipMain.SetToolTip(this.btnFineConfig, "送信先リストを更新します。");
			this.btnFineConfig.Click += new System.EventHandler(this.btnFineConfig_Click);
			// 
			// splMain
			// 
			this.splMain.BackColor = System.Drawing.SystemColors.Control;
			this.splMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.splMain.Dock = System.Windows.Forms.DockStyle.Top;
			this.splMain.Enabled = false;
			this.splMain.Location = new System.Drawing.Point(0, 116);
			this.splMain.Name = "splMain";
			this.splMain.Size = new System.Drawing.Size(464, 3);
			this.splMain.TabIndex = 999;
			this.splMain.TabStop = false;
			// 
			// tabMain
			// 
			this.tabMain.Controls.Add(this.tpSVG);
			this.tabMain.Controls.Add(this.tpText);
			this.tabMain.Controls.Add(this.tpGhost);
			this.tabMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabMain.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.tabMain.HotTrack = true;
			this.tabMain.Location = new System.Drawing.Point(0, 119);
			this.tabMain.Name = "tabMain";
			this.tabMain.SelectedIndex = 0;
			this.tabMain.Size = new System.Drawing.Size(464, 84);
			this.tabMain.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
			this.tabMain.TabIndex = 3;
			this.tTipMain.SetToolTip(this.tabMain, "表示を切り替えます。");
			this.tabMain.SelectedIndexChanged += new System.EventHandler(this.tabMain_SelectedIndexChanged);
			// 
			// tpSVG
			// 
			this.tpSVG.AutoScroll = true;
			this.tpSVG.BackColor = System.Drawing.SystemColors.Control;
			this.tpSVG.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.tpSVG.ForeColor = System.Drawing.SystemColors.ControlText;
			this.tpSVG.Location = new System.Drawing.Point(4, 21);
			this.tpSVG.Name = "tpSVG";
			this.tpSVG.Size = new System.Drawing.Size(456, 59);
			this.tpSVG.TabIndex = 0;
			this.tpSVG.Text = "SVG表示";
			this.tTipMain.SetToolTip(this.tpSVG, "SVGによる表示です。");
			// 
			// tpText
			// 
			this.tpText.Controls.Add(this.pnlScript);
			this.tpText.Controls.Add(this.splScript);
			this.tpText.Controls.Add(this.txtScript);
			this.tpText.Location = new System.Drawing.Point(4, 21);
			this.tpText.Name = "tpText";
			this.tpText.Size = new System.Drawing.Size(456, 78);
			this.tpText.TabIndex = 1;
			this.tpText.Text = "スクリプト表示";
			this.tTipMain.SetToolTip(this.tpText, "スクリプトによる表示です。");
			// 
			// pnlScript
			// 
			this.pnlScript.Controls.Add(this.tabSurfaceTable);
			this.pnlScript.Controls.Add(this.lblByte);
			this.pnlScript.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlScript.Location = new System.Drawing.Point(275, 0);
			this.pnlScript.Name = "pnlScript";
			this.pnlScript.Size = new System.Drawing.Size(181, 78);
			this.pnlScript.TabIndex = 2;
			// 
			// tabSurfaceTable
			// 
			this.tabSurfaceTable.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tabSurfaceTable.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.tabSurfaceTable.HotTrack = true;
			this.tabSurfaceTable.ItemSize = new System.Drawing.Size(0, 20);
			this.tabSurfaceTable.Location = new System.Drawing.Point(0, 0);
			this.tabSurfaceTable.Name = "tabSurfaceTable";
			this.tabSurfaceTable.SelectedIndex = 0;
			this.tabSurfaceTable.Size = new System.Drawing.Size(181, 53);
			this.tabSurfaceTable.TabIndex = 5;
			// 
			// lblByte
			// 
			this.lblByte.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lblByte.BackColor = System.Drawing.Color.Black;
			this.lblByte.ForeColor = System.Drawing.Color.Lime;
			this.lblByte.Location = new System.Drawing.Point(0, 53);
			this.lblByte.Name = "lblByte";
			this.lblByte.Size = new System.Drawing.Size(181, 24);
			this.lblByte.TabIndex = 4;
			this.lblByte.Text = "謎バイト";
			this.lblByte.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.tTipMain.SetToolTip(this.lblByte, "現在のバイト数です。");
			// 
			// splScript
			// 
			this.splScript.Location = new System.Drawing.Point(272, 0);
			this.splScript.Name = "splScript";
			this.splScript.Size = new System.Drawing.Size(3, 78);
			this.splScript.TabIndex = 1;
			this.splScript.TabStop = false;
			// 
			// txtScript
			// 
			this.txtScript.AllowDrop = true;
			this.txtScript.Dock = System.Windows.Forms.DockStyle.Left;
			this.txtScript.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.txtScript.Location = new System.Drawing.Point(0, 0);
			this.txtScript.Multiline = true;
			this.txtScript.Name = "txtScript";
			this.txtScript.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.txtScript.Size = new System.Drawing.Size(272, 78);
			this.txtScript.TabIndex = 0;
			this.tTipMain.SetToolTip(this.txtScript, "現在のスクリプトです。");
			this.txtScript.DragDrop += new System.Windows.Forms.DragEventHandler(this.txtScript_DragDrop);
			this.txtScript.DragEnter += new System.Windows.Forms.DragEventHandler(this.txtScript_DragEnter);
			this.txtScript.TextChanged += new System.EventHandler(this.txtScript_TextChanged);
			// 
			// tpGhost
			// 
			this.tpGhost.Controls.Add(this.lblAGKaisu);
			this.tpGhost.Controls.Add(this.btnAGReset);
			this.tpGhost.Controls.Add(this.lblAGURL);
			this.tpGhost.Controls.Add(this.txtAG);
			this.tpGhost.Controls.Add(this.lblAGGhostName);
			this.tpGhost.Controls.Add(this.lblAGCraftman);
			this.tpGhost.Controls.Add(this.lblAGSVGFile);
			this.tpGhost.Location = new System.Drawing.Point(4, 21);
			this.tpGhost.Name = "tpGhost";
			this.tpGhost.Size = new System.Drawing.Size(456, 78);
			this.tpGhost.TabIndex = 2;
			this.tpGhost.Text = "このゴースト";
			// 
			// lblAGKaisu
			// 
			this.lblAGKaisu.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lblAGKaisu.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblAGKaisu.Location = new System.Drawing.Point(0, 24);
			this.lblAGKaisu.Name = "lblAGKaisu";
			this.lblAGKaisu.Size = new System.Drawing.Size(384, 24);
			this.lblAGKaisu.TabIndex = 6;
			this.lblAGKaisu.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnAGReset
			// 
			this.btnAGReset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnAGReset.Location = new System.Drawing.Point(384, 24);
			this.btnAGReset.Name = "btnAGReset";
			this.btnAGReset.Size = new System.Drawing.Size(72, 24);
			this.btnAGReset.TabIndex = 1;
			this.btnAGReset.Text = "回数リセット";
			this.tTipMain.SetToolTip(this.btnAGReset, "送信回数をリセットします。");
			this.btnAGReset.Click += new System.EventHandler(this.btnAGReset_Click);
			// 
			// lblAGURL
			// 
			this.lblAGURL.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lblAGURL.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblAGURL.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.lblAGURL.Location = new System.Drawing.Point(0, 104);
			this.lblAGURL.Name = "lblAGURL";
			this.lblAGURL.Size = new System.Drawing.Size(456, 24);
			this.lblAGURL.TabIndex = 4;
			this.lblAGURL.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblAGURL.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblAGURL_LinkClicked);
			// 
			// txtAG
			// 
			this.txtAG.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtAG.Location = new System.Drawing.Point(0, 128);
			this.txtAG.Multiline = true;
			this.txtAG.Name = "txtAG";
			this.txtAG.ReadOnly = true;
			this.txtAG.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtAG.Size = new System.Drawing.Size(456, 26);
			this.txtAG.TabIndex = 5;
			// 
			// lblAGGhostName
			// 
			this.lblAGGhostName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lblAGGhostName.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.lblAGGhostName.ForeColor = System.Drawing.Color.Purple;
			this.lblAGGhostName.Location = new System.Drawing.Point(0, 0);
			this.lblAGGhostName.Name = "lblAGGhostName";
			this.lblAGGhostName.Size = new System.Drawing.Size(800, 24);
			this.lblAGGhostName.TabIndex = 0;
			this.lblAGGhostName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.tTipMain.SetToolTip(this.lblAGGhostName, "\\h側名称&\\u側名称（ゴースト名称）");
			// 
			// lblAGCraftman
			// 
			this.lblAGCraftman.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lblAGCraftman.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblAGCraftman.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.lblAGCraftman.ForeColor = System.Drawing.Color.Maroon;
			this.lblAGCraftman.Location = new System.Drawing.Point(0, 48);
			this.lblAGCraftman.Name = "lblAGCraftman";
			this.lblAGCraftman.Size = new System.Drawing.Size(456, 24);
			this.lblAGCraftman.TabIndex = 3;
			this.lblAGCraftman.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblAGSVGFile
			// 
			this.lblAGSVGFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lblAGSVGFile.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblAGSVGFile.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.lblAGSVGFile.Location = new System.Drawing.Point(0, 72);
			this.lblAGSVGFile.Name = "lblAGSVGFile";
			this.lblAGSVGFile.Size = new System.Drawing.Size(456, 32);
			this.lblAGSVGFile.TabIndex = 2;
			this.lblAGSVGFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblAGSVGFile.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblAGSVGFile_LinkClicked);
			// 
			// tmrMain
			// 
			this.tmrMain.Interval = 10000;
			this.tmrMain.Tick += new System.EventHandler(this.tmrMain_Tick);
			// 
			// tmrAnime
			// 
			this.tmrAnime.Enabled = true;
			this.tmrAnime.Interval = 50;
			this.tmrAnime.Tick += new System.EventHandler(this.tmrAnime_Tick);
			// 
			// nIcoMain
			// 
			this.nIcoMain.ContextMenu = this.cMenuTray;
			this.nIcoMain.Icon = ((System.Drawing.Icon)(resources.GetObject("nIcoMain.Icon")));
			this.nIcoMain.Text = "SARS2";
			this.nIcoMain.DoubleClick += new System.EventHandler(this.cmenuTrayVisible_Click);
			// 
			// cMenuTray
			// 
			this.cMenuTray.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.cmenuTrayVisible,
            this.cmenuTrayExit});
			// 
			// cmenuTrayVisible
			// 
			this.cmenuTrayVisible.Index = 0;
			this.cmenuTrayVisible.Text = "表示(&V)";
			this.cmenuTrayVisible.Click += new System.EventHandler(this.cmenuTrayVisible_Click);
			// 
			// cmenuTrayExit
			// 
			this.cmenuTrayExit.Index = 1;
			this.cmenuTrayExit.Text = "終了(&X)";
			this.cmenuTrayExit.Click += new System.EventHandler(this.menuFileExit_Click);
			// 
			// FrmMain
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(464, 203);
			this.Controls.Add(this.tabMain);
			this.Controls.Add(this.splMain);
			this.Controls.Add(this.pnlTop);
			this.Controls.Add(this.tBarMain);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.menuMain;
			this.Name = "FrmMain";
			this.Text = "SARS2 -RELOAD GUNLOCK-";
			this.SizeChanged += new System.EventHandler(this.FrmMain_SizeChanged);
			this.Closed += new System.EventHandler(this.FrmMain_Closed);
			this.Load += new System.EventHandler(this.FrmMain_Load);
			this.pnlTop.ResumeLayout(false);
			this.pnlTop.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.picFirstSurface)).EndInit();
			this.tabMain.ResumeLayout(false);
			this.tpText.ResumeLayout(false);
			this.tpText.PerformLayout();
			this.pnlScript.ResumeLayout(false);
			this.tpGhost.ResumeLayout(false);
			this.tpGhost.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
