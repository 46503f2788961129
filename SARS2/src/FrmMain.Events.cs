/*
 * Runs the main window: Main installs a handler for unhandled UI-thread exceptions and runs the
 * form. Load reads the common options, builds the extra buttons, the context menu and the per-row
 * control arrays, and restores the saved window geometry. Closed writes those settings back and
 * notifies DSSTPSender. Edits in the script box, the script set rows, the prefix and the scope
 * controls set dirtyFlag, and they call rebuildScript when txtSubScript is visible. WndProc takes
 * WM_COPYDATA payloads as Shift-JIS text, and OnNOTIFYReceived parses NOTIFY headers into a
 * dictionary and replies to the sending window with a status line.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using SVG;
using YCommon;
using SSTPLib;

namespace SARS2
{
	/// <summary>
	/// FrmMain の概要の説明です。
	/// </summary>
	public partial class FrmMain : System.Windows.Forms.Form
	{
		/// <summary>
		/// Windows Forms needs a single-threaded apartment for the drag and drop and clipboard work
		/// the text boxes do.
		/// </summary>
		[STAThread]
		private static void Main()
		{
			// Hooked before Application.Run so that an exception escaping any UI-thread event
			// handler reaches Application_ThreadException instead of the default dialog.
			Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(Application_ThreadException); //とりあえずのバグ警報機能

			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			// Blocks until the main form closes, so FrmMain_Closed has already run when control
			// returns here.
			Application.Run(new FrmMain());	//正常終了！
			Application.Exit();
		}
		/// <summary>
		/// Any unhandled UI exception ends the program: it is dumped through YCommon.Debug, its
		/// type, message and source are shown, and then Application.Exit is called.
		/// </summary>
		private static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
		{
			YCommon.Debug.DumpException(e.Exception);
			MessageBox.Show("例外が発生しました。ごめんなさい。\r\n実行ファイルと同じディレクトリのtrace.logを開発者に送りつけると *開発者が* 助かるかもしれません。\r\nエラーの内容は以下です。（trace.logにも記載されています）\r\n-----\r\nType : " + e.Exception.GetType().ToString() + "\r\nMessage : " + e.Exception.Message + "\r\nSource : " + e.Exception.Source, "バグ警報", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			Application.Exit();
		}
		/// <summary>
		/// Holds no state of its own; the prefix lives only in txtPrefix, so the setter raises
		/// txtPrefix_TextChanged like typing would.
		/// </summary>
		private string prefix
		{
			get
			{
				return txtPrefix.Text;
			}
			set
			{
				txtPrefix.Text = value;
			}
		}

		#region Windows フォーム デザイナで生成されたコード 
		public FrmMain()
		{
			InitializeComponent();
		}
		#endregion
		/// <summary>
		/// Order matters here: coption must load before anything reads it, including the
		/// DSSTPSender constructor and OnCommonOptionChange, and the control arrays must exist
		/// before clearScript runs and before txtSSs[0] can take focus.
		/// </summary>
		private void FrmMain_Load(object sender, System.EventArgs e)
		{
			//Debugクラス
			debug = new Debug();
			//CommonOptionの初期化とロード
			coption = new CommonOption();
			if(!loadCommonOption())
			{
				// Application.Exit only queues the shutdown. The return is needed because
				// otherwise the rest of the load would run against options that failed to load.
				// Mono sets the menu again on the disposed form after Load: take it away first.
				this.Menu = null;
				Application.Exit();
				return;
			}
			//こんなことだろうと思った
			addButtons = new Button[8];
			// Each button covers \p[2] to \p[9] and is tagged with that number, so index i gets
			// Tag i+2 and sits at x = 176 + i*64; the last one (i = 7) starts at 624. They start
			// hidden and share addButton_Click, which tells them apart by Tag.
			for(int i=0;i<addButtons.Length;i++)
			{
				addButtons[i] = new Button();
				addButtons[i].BackColor = Color.FromArgb(192,192,192);
				addButtons[i].Location = new Point(176+i*64,64);
				addButtons[i].Name = "btnAddP"+(i+2).ToString();
				addButtons[i].Size = new Size(64,24);
				addButtons[i].TabIndex = 6;
				addButtons[i].Text = "\\p["+(i+2).ToString()+"]追加";
				addButtons[i].Visible = false;
				addButtons[i].Tag = (i+2);
				tTipMain.SetToolTip(addButtons[i],"現在の行の次に行を追加します。");
				addButtons[i].Click += new EventHandler(addButton_Click);
			}
			pnlTop.Controls.AddRange(addButtons);	//add

			// lstTeikei and txtSubScript both start right of btnSwitchShowMode and fill the rest
			// of the client width.
			lstTeikei.Left = btnSwitchShowMode.Right;
			lstTeikei.Width = this.ClientSize.Width - lstTeikei.Left;
			
			txtSubScript.Left = btnSwitchShowMode.Right;
			txtSubScript.Width = this.ClientSize.Width - txtSubScript.Left;
			
			// Copies are added because a MenuItem can have only one parent menu; CloneMenu carries
			// the Click handlers, so the context entries act like the Edit menu ones.
			cMenuSurface.MenuItems.Add(menuEditAddH.CloneMenu());
			cMenuSurface.MenuItems.Add(menuEditAddU.CloneMenu());
			cMenuSurface.MenuItems.Add(menuEditDelLine.CloneMenu());
			cMenuSurface.MenuItems.Add(new MenuItem("-"));
			cMenuSurface.MenuItems.Add(menuEditCheckThis.CloneMenu());
			cMenuSurface.MenuItems.Add(menuEditCheckUp.CloneMenu());
			cMenuSurface.MenuItems.Add(menuEditCheckDown.CloneMenu());
			r = new Random();
			svgfilename = null;
			isDefaultGOption = true;

			frmSelecter = new FrmSelecter();
			// The per-row arrays all have length MAXCONTROLS and are addressed by the same row
			// index, the one the row handlers below read back from each control's Tag.
			picSurfaces = new PictureBox[MAXCONTROLS];
			btnScopes = new Button[MAXCONTROLS];
			lblWs = new Label[MAXCONTROLS];
			lblNs = new Label[MAXCONTROLS];
			txtWs = new TextBox[MAXCONTROLS];
			txtNs = new TextBox[MAXCONTROLS];
			chkPs = new CheckBox[MAXCONTROLS];
			txtSSs = new TextBox[MAXCONTROLS];
			clearScript();
			svg = new SVGDef();
			dsstp = new DSSTPSender(coption.FMOName);
			// Runs every reload at startup: the template menu, the ghost list and the template
			// list.
			OnCommonOptionChange(true,true,true);
			//GUIへ反映
			if(coption.FontName!=null && coption.FontName!="")
			{
				this.changeFont(coption.FontName);
			}
			loadDefaultGOption();
			if(coption.ShowToolBar)
			{
				menuOtherToolBar_Click(null,null);
			}
			if(coption.DefaultGhost!=null && coption.DefaultGhost!="")
			{
				cboGhost.Text = coption.DefaultGhost;
				ActiveControl = txtSSs[0];
			}
			
			//Debug設定
			debug.isFileLog = true;
			debug.isSystemLog = true;
			debug.isTraceShow = coption.TraceLog;
			debug.isWarningShow = coption.WarningLog;
			debug.isErrorShow = coption.ErrorLog;
			svg.debug = debug;
			switchShowMode();
			loadLinkMenu();

			// The saved position is applied, and if the window rectangle then misses the screen's
			// working area entirely, the earlier position is put back so the window cannot open
			// off-screen.
			Point oldpos = this.Location;
			this.Location = coption.MainWindowPosition;
			this.ClientSize = coption.MainWindowSize;
			this.WindowState = FormWindowState.Normal;
			Rectangle myrect = new Rectangle(this.Location,this.Size);
			Rectangle screenrect = System.Windows.Forms.Screen.GetWorkingArea(this);
			if(!screenrect.IntersectsWith(myrect))
			{
				this.Location = oldpos;
			}
			// A client area narrower or shorter than 64 pixels is treated as a broken saved size
			// and refitted.
			if(ClientRectangle.Width < 64 || ClientRectangle.Height < 64)
			{
				menuOtherFit_Click(null, null);	//窓サイズが中途半端なら初期化
			}
			// A stored width of 0 means none was saved, so half the client width is used; an
			// 800-pixel client gives a splitter at 400.
			if(coption.ScriptWidth == 0)
			{
				coption.ScriptWidth = this.ClientSize.Width/2;
			}
			splScript.SplitPosition = coption.ScriptWidth;
			//タイマー
			timer = new Timer();
			// The alarm timer only ticks when timer.txt in the startup directory loads
			// successfully.
			if(timer.LoadSetting(Application.StartupPath+"\\timer.txt"))
			{
				tmrMain.Enabled = true;
			}

			//bottletoolが残っているなら、bottletoolが起動できるようにしておく。
			if(System.IO.File.Exists(Application.StartupPath+"\\bottletool.exe"))
			{
				menuOtherBTool.Enabled = true;
			}
			// Checked after the option-driven loads above; SVGControler.exe is looked for in the
			// same directory as that file.
			if(ghosttxtfilename != null)
			{
				string svctoolp = Path.GetDirectoryName(ghosttxtfilename)+"\\SVGControler.exe";
				if(System.IO.File.Exists(svctoolp))
				{
					menuOtherSVC.Enabled = true;
				}
			}

			//起動完了を通知
			dsstp.Notify11("SARS2",null,"OnApplicationBoot",new string[]{"SARS2",coption.DefaultGhost},false);
			dsstp.Notify11("SARS2",null,"OnApplicationVersion",new string[]{"SARS2","サンプル工房",Application.ProductVersion,"(C)サンプル作者","http://bottle.example/"},false);
			// Registered last, after the boot notifications; FrmMain_Closed undoes it with
			// UnRegisterFINEFMO.
			RegisterFINEFMO();
		}
		/// <summary>
		/// Pushes coption into the UI. Each flag gates one of the heavier reloads, so a caller can
		/// skip sources that did not change. When SendMethod or CheckMethod equals "FINE",
		/// btnFineConfig_Click is run and cboSendTo is enabled. The saved DefaultSendTo is then
		/// selected as the first item starting with that text; FindString gives -1 when none
		/// matches, which leaves nothing selected.
		/// </summary>
		private void OnCommonOptionChange(bool isLoadTeikeiMenu, bool isLoadGhostTXT, bool isLoadTeikeiList)
		{
			//定型文リスト設定
			if(isLoadTeikeiMenu)
			{
				this.loadTeikeiMenu(coption.TeikeiMenuPath,true);
			}
			//ゴーストリスト設定
			if(isLoadGhostTXT)
			{
				loadGhostTXT();
			}
			// An empty TeikeiListPath skips loading the template list.
			if(isLoadTeikeiList && coption.TeikeiListPath!="")
			{
				loadTeikeiList();
			}
			//ヒント設定
			tTipMain.Active = !(coption.NotShowToolHint);

			//送出方法による設定。
			if(coption.SendMethod!="FINE" && coption.CheckMethod!="FINE")
			{
				cboSendTo.Enabled = false;
			}
			else
			{
				cboSendTo.Enabled = true;	//FINEで送るのであればセレクタを有効にする。
			}
			//よーせーさんにつないどく
			if(coption.SendMethod=="FINE" || coption.CheckMethod=="FINE")
			{
				btnFineConfig_Click(null,null);
				//notifyreceiver設定
				if(coption.DefaultSendTo!=null && coption.DefaultSendTo!="")
				{
					cboSendTo.SelectedIndex = cboSendTo.FindString(coption.DefaultSendTo);
				}
			}
		}
		private void FrmMain_Closed(object sender, System.EventArgs e)
		{
			//隠したIconを元に戻す
			// Mono still reads the window as minimized here: showing it would send it back to the tray,
			// and a tray icon left shown is taken down by its finalizer, which hangs the exit.
			this.SizeChanged -= new System.EventHandler(this.FrmMain_SizeChanged);
			nIcoMain.Visible = false;
			this.Visible = true;
			// Normal state is forced before Location and ClientSize are stored below, so the saved
			// bounds come from a restored window rather than a minimized one.
			WindowState = FormWindowState.Normal;
			//最後の設定
			coption.DefaultGhost = cboGhost.Text;
			//連携で作った
			menuOtherShowClient_Click(null,null);
			// Only the text before the first colon is kept, so "abc:123" is saved as "abc", which
			// the prefix match in OnCommonOptionChange finds again at the next start.
			string[] split = cboSendTo.Text.Split(':');
			if(split.Length > 0)
			{
				coption.DefaultSendTo = split[0];
			}
			coption.MainWindowPosition = this.Location;
			coption.MainWindowSize = this.ClientSize;
			coption.ScriptWidth = splScript.SplitPosition;
			coption.ShowToolBar = this.tBarMain.Visible;
			saveCommonOption();
			if(svgfilename != null)
			{
				saveGhostOption(Path.GetFileNameWithoutExtension(svgfilename)+".xml");	//ここまできてgoption.xmlを作らない手だてはない
			}
			// The close notification has to go out before Dispose releases the sender.
			dsstp.Update();
			dsstp.Notify11("SARS2",null,"OnApplicationClose",new string[]{"SARS2",coption.DefaultGhost},false);
			dsstp.Dispose();	//DSSTPSenderをDisposeする

			//よーせーさんに別れを告げる
			UnRegisterFINEFMO();
		}


		#region ゴーストリスト
		/// <summary>
		/// The outgoing ghost's options are saved under the current svgfilename before loadGhost
		/// replaces them; then both the text script and the script sets are emptied.
		/// </summary>
		private void cboGhost_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			//ゴーストオプションを保存
			if(svgfilename != null)
			{
				saveGhostOption(Path.GetFileNameWithoutExtension(svgfilename)+".xml");	//ここまできてgoption.xmlを作らない手だてはない
			}
			//新規にゴーストオプションを読込
			loadGhost(cboGhost.Text);
			txtScript.Text = "";
			clearScript();
		}
		#endregion
		#region リンクラベル（アクティブゴーストページ）
		/// <summary>
		/// The ghost's "url" property is opened with Process.Start; a failure is only logged as a
		/// warning.
		/// </summary>
		private void lblAGURL_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			if(svg == null)
			{
				return;
			}
			lblAGURL.Links[0].Visited = true;
			try
			{
				System.Diagnostics.Process.Start(svg.GetProperty("url"));
			}
			catch(Exception ex)
			{
				debug.Warning("URL Start failure : "+ex.Message);
			}
		}

		private void lblAGSVGFile_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// The first 11 characters of the label are skipped and the rest is taken as the path;
			// nothing happens unless that file exists.
			string path = lblAGSVGFile.Text.Substring(11);
			if(System.IO.File.Exists(path))
			{
				lblAGSVGFile.Links[0].Visited = true;
				try
				{
					System.Diagnostics.Process.Start(path);
				}
				catch(Exception ex)
				{
					debug.Warning("SVG File Start failure : "+ex.Message);
				}
			}
		}
		#endregion

		#region 表情一覧テーブル
		private void lstSurfaceTables_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ListBox lst = sender as ListBox;
			string line = lst.SelectedItem.ToString();
			//サーフェス番号のみをセレクトする
			// Split always returns at least one element, so the first comma field, the surface
			// number, becomes \s[n].
			string[] spl = line.Split(',');
			if(spl.Length > 0)
			{
				txtScript.SelectedText = "\\s["+spl[0]+"]";
				txtScript.Focus();
			}

		}
		#endregion

		#region 定型プロンプト
		/// <summary>
		/// taglist and taglistback line up with lstTeikei's items: the first gives the text to
		/// insert, the second how many characters the caret moves back after inserting it.
		/// </summary>
		private void lstTeikei_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			//テキストの先頭へbackst文字戻って2文字を挿入
			string st = taglist[lstTeikei.SelectedIndex];
			int back = taglistback[lstTeikei.SelectedIndex];
			
			//\\tは特殊処理する
			if(st.StartsWith("\\t"))
			{
				prefix = st;
				dirtyFlag = true;
				if(this.txtSubScript.Visible)
				{
					rebuildScript();
				}
				return;
			}

			//挿入先テキストボックスを決定
			TextBoxBase txt;
			// The target is txtScript on the text tab, otherwise the selected script set row; with
			// no rows there is nowhere to insert.
			if(this.tabMain.SelectedTab == this.tpText)
			{
				txt = this.txtScript;
			}
			else
			{
				if(scriptsets.Count == 0){return;}
				txt = txtSSs[this.selectedIndex];
			}
			//選択されていなかった場合は、選択されていた文字をカーソル位置に置き換え（つまり挿入）
			if(txt.SelectionLength == 0 || back == 0)
			{
				// SelectedText leaves the caret after the inserted text, so inserting "\s[]" with
				// back 1 puts the caret between the brackets. The >= check keeps SelectionStart
				// from going negative.
				txt.SelectedText = st;
				if(txt.SelectionStart >= back)
				{
					txt.SelectionStart = txt.SelectionStart-back;
					txt.Focus();
				}
			}
			//選択されているばあい、文字列を置き換えてその文字列を書き換える。（ほんとはbackはありえない物だから調べない方が良いと思うんだよね実際は）
			else
			{
				// With a selection, the template replaces it, the caret steps back and the old
				// selection is put back there. For example, "abc" selected, template "\_q[]" and
				// back 1 give "\_q[abc]".
				string selected = txt.SelectedText;
				txt.SelectedText = st;
				//バック指定文字分戻ってその文字を選択
				if(txt.SelectionStart >= back)
				{
					txt.SelectionStart = txt.SelectionStart-back;
					txt.SelectionLength = 0;
					txt.SelectedText = selected;
					txt.Focus();
				}
			}

		}
		#endregion

		#region タブ切り替え
		/// <summary>
		/// Does nothing until an edit sets dirtyFlag. The SVG tab refreshes its view, the text tab
		/// rebuilds the script, and the ghost tab only clears the flag.
		/// </summary>
		private void tabMain_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(!this.dirtyFlag){return;}	//ショートカット
			if(this.tabMain.SelectedTab == tpSVG)
			{
				refreshSVGView();
				return;
			}
			if(this.tabMain.SelectedTab == tpText)
			{
				rebuildScript();
				return;
			}
			if(this.tabMain.SelectedTab == tpGhost)
			{
				dirtyFlag = false;
				return;
			}
		}
		#endregion
		#region ScriptSet
		#region セレクト
		/// <summary>
		/// The previous row is reset to white only while selectedIndex still lies within
		/// scriptsets; the new index then comes from the entered box's Tag.
		/// </summary>
		private void txtSS_Enter(object sender, System.EventArgs e)	//txtSSsに入った瞬間に色を反転させる
		{
			if(selectedIndex >= 0 && selectedIndex < scriptsets.Count)	//1つ前が-1でない限りこれはありえる
			{
				txtSSs[selectedIndex].BackColor = Color.FromArgb(255,255,255);
			}
			TextBox t = sender as TextBox;
			this.selectedIndex = (int)t.Tag;
			t.BackColor = Color.FromArgb(224,224,255);
		}
		#endregion
		#region 変更関連
		#region テキスト
		/// <summary>
		/// Counts Shift-JIS bytes: ASCII takes one byte and most Japanese characters take two, so
		/// "あa" shows 3.
		/// </summary>
		private void txtScript_TextChanged(object sender, System.EventArgs e)
		{
			System.Text.Encoding ec = System.Text.Encoding.GetEncoding("Shift-JIS");
			int len = ec.GetByteCount(this.txtScript.Text);
			this.lblByte.Text = len + " バイト";
			//更新をメインタブに通知
			dirtyFlag = true;
			//更新をテキストタブに通知
			if(this.txtSubScript.Visible)
			{
				this.txtSubScript.Text = txtScript.Text;		//コントロールをデータにするのはおかしい（という結論）
			}
		}
		#endregion

		#region スクリプトセット
		/// <summary>
		/// The box's Tag picks its ScriptSet, so scriptsets stays in step with every keystroke.
		/// </summary>
		private void txtSS_TextChanged(object sender, System.EventArgs e)
		{
			TextBox t = sender as TextBox;
			dirtyFlag = true;
			this.scriptsets[(int)t.Tag].script = t.Text;
			if(this.txtSubScript.Visible)
			{
				rebuildScript();
			}
		}
		/// <summary>
		/// TryParse sets 0 on failure, so empty or non-numeric text stores a wait of 0.
		/// </summary>
		private void txtW_TextChanged(object sender, System.EventArgs e)
		{
			int ix = 0;
			TextBox t = sender as TextBox;
            ix = (int)t.Tag;
			int wai = 0;
			int.TryParse(t.Text,out wai);
			this.scriptsets[ix].wait = wai;
			dirtyFlag = true;
			if(this.txtSubScript.Visible)
			{
				rebuildScript();
			}
		}
		/// <summary>
		/// The same rule holds for the newline value: text that does not parse, under the current
		/// culture, stores 0.
		/// </summary>
		private void txtN_TextChanged(object sender, System.EventArgs e)
		{
			int ix = 0;
			TextBox t = sender as TextBox;
            ix = (int)t.Tag;
			double nln = 0;
			double.TryParse(t.Text,out nln);
			this.scriptsets[ix].newline = nln;
			dirtyFlag = true;
			if(this.txtSubScript.Visible)
			{
				rebuildScript();
			}
		}
		/// <summary>
		/// Any exception from the Tag cast or the list access is ignored, and the colour below is
		/// set either way: grey when unchecked, pink when checked.
		/// </summary>
		private void chkP_CheckedChanged(object sender, System.EventArgs e)
		{
			CheckBox c = sender as CheckBox;
			try
			{
				int ix = (int)c.Tag;
				this.scriptsets[ix].isplain = c.Checked;
				dirtyFlag = true;
			}
			catch(Exception){}
			//学習リバティ性対策。
			if(!c.Checked)
			{
				c.BackColor = Color.FromArgb(192,192,192);
			}
			else
			{
				c.BackColor = Color.FromArgb(255,192,255);
			}
			if(this.txtSubScript.Visible)
			{
				rebuildScript();
			}
		}
		/// <summary>
		/// Cycles the row's scope through 0 to goption.Scope-1; with Scope 3 the clicks give 0, 1,
		/// 2, 0. The row is then passed to refreshChain and setScriptSetView.
		/// </summary>
		private void btnScope_Click(object sender, System.EventArgs e)
		{
			//対象ButtonのTagと、メモリ上データをトレースし、ユーザーの指示したスコープ変更を反映する。
			Button btn = sender as Button;
			int bix = (int)btn.Tag;
			ScriptSet s = this.scriptsets[bix];
			s.scopeno++;
			if(s.scopeno >= goption.Scope)
			{
				s.scopeno = 0;
			}
			refreshChain(bix,s);
			setScriptSetView(bix);
			dirtyFlag = true;
			if(this.txtSubScript.Visible)
			{
				rebuildScript();
			}
		}
		/// <summary>
		/// The clicked item is matched by identity to a scope from 0 to 9, and an unmatched item
		/// keeps 0. Only items under cMenuScope act. When the menu was opened on btnFirstHU, the
		/// first scope and its picture change; otherwise the source control's Tag picks the row.
		/// </summary>
		private void cmenuScope_Click(object sender, System.EventArgs e)
		{
			//スコープ番号
			MenuItem mit = sender as MenuItem;
			int scp = 0;
			if(mit == cMenuScope0){scp = 0;}
			if(mit == cMenuScope1){scp = 1;}
			if(mit == cMenuScope2){scp = 2;}
			if(mit == cMenuScope3){scp = 3;}
			if(mit == cMenuScope4){scp = 4;}
			if(mit == cMenuScope5){scp = 5;}
			if(mit == cMenuScope6){scp = 6;}
			if(mit == cMenuScope7){scp = 7;}
			if(mit == cMenuScope8){scp = 8;}
			if(mit == cMenuScope9){scp = 9;}

			if(mit !=null && mit.Parent == cMenuScope)
			{
				//強制スコープ設定
				if(cMenuScope.SourceControl == btnFirstHU) //は忘れないようにね
				{
					this.firstScope = scp;
					dirtyFlag = true;
					firstSurface = getDefaultSurface(firstScope);
					picFirstSurface.Image = frmSelecter.svgpicMain.GetSurface(firstSurface);
					if(this.txtSubScript.Visible)
					{
						rebuildScript();
					}
				}
				else
				{
					// Setting ActiveControl moves focus into the row's box and fires txtSS_Enter,
					// which sets selectedIndex from the Tag; the lines below rely on that index.
					this.ActiveControl = txtSSs[(int)cMenuScope.SourceControl.Tag];
					//Clickイベントの動作の手抜き。この動作がちょっと思い
					ScriptSet s = this.scriptsets[this.selectedIndex];
					s.scopeno = scp;
					refreshChain(this.selectedIndex,s);
					setScriptSetView(this.selectedIndex);
					dirtyFlag = true;
					if(this.txtSubScript.Visible)
					{
						rebuildScript();
					}
				}
			}
		}


		#endregion
		#region ポップアップ系ボタン
		private void picFirstSurface_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// A left click opens the surface window for index -1, except while firstScope holds
			// -9999.
			if(e.Button == MouseButtons.Left && firstScope != -9999)
			{
				//ポップアップ。必要ないと思う
				showSurfaceWindow(-1);

			}
		}

		private void picSurface_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			PictureBox p = sender as PictureBox;
			int ix = (int)p.Tag;
			if(e.Button == MouseButtons.Left)
			{
				//ポップアップ。
				this.ActiveControl = this.txtSSs[ix];
				// The row's selection is collapsed to position 0 while showSurfaceWindow runs,
				// then the saved start and length are put back.
				int selst = this.txtSSs[ix].SelectionStart;
				int sell = this.txtSSs[ix].SelectionLength;
				this.txtSSs[ix].SelectionStart = 0;
				this.txtSSs[ix].SelectionLength = 0;
				showSurfaceWindow(ix);
				this.txtSSs[ix].SelectionStart = selst;
				this.txtSSs[ix].SelectionLength = sell;

			}
		}
		#endregion
		#region クリック系ボタン
		private void lblW_MouseDown(object sender, MouseEventArgs e)
		{
			Label lab = sender as Label;
			int ix = (int)lab.Tag;
			//現在の数値の取得
			int wai = 0;
			int.TryParse(txtWs[ix].Text,out wai);

			// A left click adds goption.WaitChangeUnit and any other button subtracts it with a
			// floor of 0; with a unit of 50, a right click on 20 gives 0. Writing the text fires
			// txtW_TextChanged, which stores the value.
			if(e.Button == MouseButtons.Left)
			{
				wai += goption.WaitChangeUnit;
			}
			else
			{
				wai -= goption.WaitChangeUnit;
				if(wai < 0){wai = 0;}
			}
			this.txtWs[ix].Text = wai.ToString();
		}

		private void lblN_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			Label lab = sender as Label;
			int ix = (int)lab.Tag;
			//現在の数値の取得
			double nln = 0;
			double.TryParse(txtNs[ix].Text,out nln);

			// Works like the wait label but with doubles and NewLineChangeUnit, and the value is
			// stored through txtN_TextChanged.
			if(e.Button == MouseButtons.Left)
			{
				nln += goption.NewLineChangeUnit;
			}
			else
			{
				nln -= goption.NewLineChangeUnit;
				if(nln < 0){nln = 0;}
			}
			this.txtNs[ix].Text = nln.ToString();
		}
		#endregion
		#endregion
		#endregion

		#region 下部ボタン
		private void btnCheck_Click(object sender, System.EventArgs e)
		{
			this.menuEditCheck_Click(null,null);
		}
		private void btnSend_Click(object sender, System.EventArgs e)
		{
			this.menuEditSend_Click(null,null);
		}
		private void btnPrefixClear_Click(object sender, System.EventArgs e)
		{
			// Puts back the current ghost's default prefix.
			this.prefix = this.goption.Prefix;
		}
		private void btnAGReset_Click(object sender, System.EventArgs e)
		{
			//デフォルトゴーストか
			if(isDefaultGOption)
			{
				defaultgoption.SendTime = 0;
				lblAGKaisu.Text = "その他のゴーストで送信した回数："+(this.defaultgoption.SendTime);
			}
			else
			{
				this.goption.SendTime = 0;
				lblAGKaisu.Text = "このゴーストで送信した回数："+(this.goption.SendTime);
			}
		}
		#endregion

		#region DragAndDrop
		private void txtScript_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			IDataObject ido = e.Data;
			TextBox t = sender as TextBox;
			//文字列なら
			string st = ido.GetData("System.String",true) as string;
			if(st != null)
			{
				// Text starting with http: or https: in any case is wrapped as \URL[...], and
				// other text is inserted unchanged.
				if(st.ToLower().IndexOf("http:") == 0 || st.ToLower().IndexOf("https:") == 0)	//よっていくURLなら（Like挿入）
				{
					t.SelectedText = "\\URL["+st+"]";
				}
				else	//Like処理
				{
					t.SelectedText = st;
				}
				return;
			}
			//文字列配列なら
			string[] spl = (string[])ido.GetData("System.String[]",true);
			if(spl != null)
			{
				// A string array is inserted one element per line, each followed by \n.
				for(int ix=0;ix<spl.Length;ix++)
				{
					t.SelectedText = spl[ix]+"\n";
				}
			}
		}
		private void txtScript_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Only string and string-array data are accepted; anything else shows the no-drop
			// cursor.
			if(e.Data.GetDataPresent(typeof(string)) || e.Data.GetDataPresent(typeof(string[])))
			{
				//何か意味があるんだろうかこれ
				e.Effect = DragDropEffects.All;
				return;
			}
			e.Effect = DragDropEffects.None;
		}
		#endregion
		#region ホイール移動
		private void txtSS_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Scrolls the SVG tab instead of the box. AutoScrollPosition reads back negative but
			// is set with positive offsets, hence the sign flips. One notch (Delta 120) moves 32
			// pixels, upward for a positive Delta.
			tpSVG.AutoScrollPosition = new Point(-tpSVG.AutoScrollPosition.X,-tpSVG.AutoScrollPosition.Y-e.Delta*32/120);
		}
		#endregion
		private void btnAddH_Click(object sender, EventArgs e)
		{
			menuEditAddH_Click(null,null);
		}
		private void btnAddU_Click(object sender, EventArgs e)
		{
			menuEditAddU_Click(null,null);		
		}
		private void btnDelLine_Click(object sender, EventArgs e)
		{
			menuEditDelLine_Click(null,null);		
		}
		private void btnClear_Click(object sender, EventArgs e)
		{
			menuEditClearScript_Click(null,null);
		}
		private void txtPrefix_TextChanged(object sender, EventArgs e)
		{
			// Rebuilds only when the sub-script box is visible and the SVG tab is showing.
			prefix = txtPrefix.Text;
			dirtyFlag = true;
			if(this.txtSubScript.Visible)
			{
				if(this.tabMain.SelectedTab == this.tpSVG)
				{
					rebuildScript();
				}
			}
		}
		private void btnSwitchShowMode_Click(object sender, EventArgs e)
		{
			menuOtherSwitchShowMode_Click(null,null);
		}
		private void tmrMain_Tick(object sender, EventArgs e)
		{
			int alarm = -1;
			if(timer != null)
			{
				// CheckTime returns an index into timer.setting, or -1 when nothing is due.
				alarm = timer.CheckTime(DateTime.Now);
			}
			if(alarm != -1)
			{
				string title = timer.setting[alarm].message + "まであとちょっと";
				// isReseted makes each alarm open its FrmTimer only once.
				if(timer.setting[alarm].isReseted==false)
				{
					timer.setting[alarm].isReseted=true;
					FrmTimer frm = new FrmTimer();
					frm.Text = title;
					frm.alarmtime = timer.setting[alarm].time;
					frm.isAlarm = true;
					// Wraps past midnight: an alarm at 00:10 checked at 23:55 gives -23:45, and
					// adding 24 hours makes it 15 minutes. Only the minute and second parts are
					// copied to the form.
					TimeSpan range = frm.alarmtime - DateTime.Now.TimeOfDay;
					if(range.TotalMinutes < 0)
					{
						range += new TimeSpan(24,0,0);
					}
					frm.mainfrm = this;
					frm.Show();
					frm.numMinutes.Value = range.Minutes;
					frm.numSeconds.Value = range.Seconds;
					frm.btnGO_Click(null,null);
				}
			}
		}
		private void aprilFool()
		{
			// Starts ap.exe from the startup directory with the argument "SARS", but only when the
			// file exists and today's day and month match the values checked below.
			string path = Application.StartupPath+"\\ap.exe";
			if(!System.IO.File.Exists(path))
			{
				return;
			}
			DateTime dt = DateTime.Now;
			if(dt.Day == 1)
			{
				if(System.DateTime.Now.Month == 4)
				{
					try
					{
						System.Diagnostics.Process.Start(path,"SARS");
					}
					catch(Exception ex)
					{
						debug.Warning("aplil start failure : "+ex.Message);
					}
				}
			}
		}
		private void LinkMenu_Click(object sender, EventArgs e)
		{
			MenuItem mit = sender as MenuItem;
			int ix = -1;
			// The menu item's text is matched against menuname, and the first match wins; with no
			// match nothing is opened.
			for(int i=0;i<linkmenus.Length;i++)
			{
				if(mit.Text == linkmenus[i].menuname)
				{
					ix = i;
					break;
				}
			}
			if(ix != -1)
			{
				try
				{
					System.Diagnostics.Process.Start(linkmenus[ix].link);
				}
				catch(Exception ex)
				{
					debug.Warning("Link click failure : "+ex.Message);

				}
			}
		}
		protected override void WndProc(ref Message m)
		{
			//Debug設定後にこれを設定しないと情報が……
			//よーせーさんから送られるNOTIFY出力を受理する
			if(m.Msg == WM_COPYDATA)
			{
				// Any WM_COPYDATA message gets Result 1, even one with an empty or unrecognised
				// payload. The data is copied out as cbData bytes and decoded as Shift-JIS.
				COPYDATASTRUCT cd = (COPYDATASTRUCT)Marshal.PtrToStructure(m.LParam,typeof(COPYDATASTRUCT));

				//中身を読出し、処理へ渡す
				if(cd.cbData > 0)
				{
					//文字列を得る
					byte[] buf = new byte[cd.cbData];
					Marshal.Copy(cd.lpData,buf,0,cd.cbData);
				
					//byte配列→文字列へ変換
					System.Text.Encoding ec = System.Text.Encoding.GetEncoding("Shift-JIS");
					string txt = ec.GetString(buf);
					if(txt.StartsWith("NOTIFY"))
					{
						//マルチキャストは（無理にするつもりなし）
						OnNOTIFYReceived(txt);
					}
					else if(txt.StartsWith("SARSMESSAGE"))
					{
						//選択テキストの状態が判定できなくなるため、レスポンスはNOTIFYで統一したい
						//NOTIFYのレスポンスを返す必要のあるSARSMESSAGEを考慮しある程度送信が終了するまで来たら、となるとちょっと待ってもらう必要がありそうなので、
						//SARSメッセージ化はロドス内で行うこととする。
						txt = txt.Substring(txt.IndexOf('\n')+1);
						if(this.tabMain.SelectedTab == this.tpSVG)
						{
							try
							{
								txtSSs[this.selectedIndex].SelectedText = txt;
							}
							catch(Exception ex)
							{
								debug.Warning("WndProc try failure:"+ex.Message);
							}
						}
						else
						{
							txtScript.SelectedText = txt;
						}

					}
				}

				//送られてきたデータを処理したよー
				m.Result = (IntPtr)1;
			}
			base.WndProc (ref m);
		}
		private void OnNOTIFYReceived(string text)
		{
			text = text.Replace("\r\n","\n");
			// Each line is split at every colon, and only lines with exactly one colon are kept,
			// so "Event: OnX" maps Event to OnX while a value containing a colon is dropped. A
			// later duplicate key overwrites an earlier one, and keys are not trimmed.
			string[] lines = text.Split('\n');
			Dictionary<string,string> ht = new Dictionary<string,string>();
			for(int i=0;i<lines.Length;i++)
			{
				string[] line = lines[i].Split(':');
				if(line.Length == 2)
				{
					string key = line[0];
					string val = line[1].Trim();
					ht[key] = val;
				}
			}
			string mode;
			int hwnd;
			if(!ht.ContainsKey("HWnd"))
			{
				debug.Warning("Message "+text+" not contains keyword:HWnd");
				return;
			}
			// A value that does not parse leaves 0, which is rejected below, since there would be
			// no window to reply to.
			int.TryParse(ht["HWnd"],out hwnd);
			if(hwnd==0)
			{
				debug.Warning("Message "+text+" HWnd incorrect");
				return;
			}

			// Without an Event header only a 400 reply is sent.
			if(!ht.ContainsKey("Event"))
			{
				//返信
				byte[] refusemsg = System.Text.Encoding.GetEncoding("Shift-JIS").GetBytes("NOTIFY/1.0 400 Bad Request\r\n");
				DSSTPSender.SendWMCopyData((IntPtr)hwnd,this.Handle,refusemsg,1000);
				return;
			}
			mode = ht["Event"];

			//ここから送信パート
			string response = "NOTIFY/1.0 200 OK\r\n";
			//備考：　OnModuleReceived（よーせーさん更新確認）というような、どーでもいいものを幹部して破棄しているのは、真面目に
			//     対応させると、SARSがフリーズするためである。
			switch (mode)
			{
				case "OnFINESetScript":	//よーせーさんからのスクリプトリプレイス要求
					if(!OnFineSetScript(hwnd,ht))
					{
						//失敗。
						response = "NOTIFY/1.0 400 Bad Request\r\n";
					}
					break;
				case "OnFINESetScriptPartial":	//（選択中テキスト）置き換え要求
					if(!OnFineSetScriptPartial(hwnd,ht))
					{
						response = "NOTIFY/1.0 400 Bad Request\r\n";
					}
					break;
				default:
					response = "NOTIFY/1.0 501 Not Impremented\r\n";
					break;
			}
			//返信送出
			byte[] sendbuf = System.Text.Encoding.GetEncoding("Shift-JIS").GetBytes(response);
			// The reply goes to the window named in HWnd, with this form's handle as the sender
			// and 1000 passed as the last argument.
			DSSTPSender.SendWMCopyData((IntPtr)hwnd,this.Handle,sendbuf,1000);
		}
		/// <summary>
		/// Reference0 replaces the whole text of the selected script set row on the SVG tab, or
		/// txtScript otherwise. It returns false when Reference0 is missing or the row access
		/// throws.
		/// </summary>
		private bool OnFineSetScript(int hwnd, Dictionary<string,string> ht)
		{
			string script;
			if(ht.ContainsKey("Reference0"))
			{
				script = ht["Reference0"];
			}
			else
			{
				return false;
			}
			//スクリプトをセットする
			if(this.tabMain.SelectedTab == this.tpSVG)
			{
				try
				{
					this.txtSSs[this.selectedIndex].Text = script;
				}
				catch(Exception ex)
				{
					debug.Warning("OnFineSetScript try failure:"+ex.Message);
					return false;
				}
			}
			else
			{
				this.txtScript.Text = script;
			}
			return true;
		}
		/// <summary>
		/// Same routing as OnFineSetScript, but SelectedText replaces only the current selection,
		/// or inserts at the caret when nothing is selected.
		/// </summary>
		private bool OnFineSetScriptPartial(int hwnd, Dictionary<string,string> ht)
		{
			string script;
			if(ht.ContainsKey("Reference0"))
			{
				script = ht["Reference0"];
			}
			else
			{
				return false;
			}
			//スクリプトをセットする
			if(this.tabMain.SelectedTab == this.tpSVG)
			{
				try
				{
					this.txtSSs[this.selectedIndex].SelectedText = script;
				}
				catch(Exception ex)
				{
					debug.Warning("OnFireSetScriptPartial try failure:"+ex.Message);
					return false;
				}
			}
			else
			{
				this.txtScript.SelectedText = script;
			}
			return true;
		}
		private void FrmMain_SizeChanged(object sender, System.EventArgs e)
		{
			//最小化時にアイコンを隠す行為。
			if(this.WindowState == FormWindowState.Minimized)
			{
				if(coption.InsertTrayAtMinimized)
				{
					this.Visible = false;
					nIcoMain.Visible = true;
				}
			}
		}


		private void btnFirstHU_Click(object sender, System.EventArgs e)
		{
			// Advances the first scope by one and resets it to 0 when it reaches goption.Scope or
			// is negative; -9999 becomes -9998 and is reset to 0.
			firstScope++;
			if(firstScope >= goption.Scope || firstScope < 0)
			{
				firstScope = 0;
			}
			firstSurface = getDefaultSurface(firstScope);
			picFirstSurface.Image = frmSelecter.svgpicMain.GetSurface(firstSurface);
			dirtyFlag = true;
			if(this.txtSubScript.Visible)
			{
				rebuildScript();
			}
		}
	}
}
