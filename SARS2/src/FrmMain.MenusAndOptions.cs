/*
 * Menu, context-menu and tray handlers of the main form, plus the loaders and savers for options,
 * the ghost list and surface tables. Common options come from sars2option.xml, and ghost.txt
 * supplies the ghost list and its menus. loadGhost turns a chosen name into its SVG definition,
 * surface bitmap, per-ghost or default option file, and surface table. The handlers share coption,
 * goption, defaultgoption, scriptsets and selectedIndex with the rest of the form, and set
 * dirtyFlag when the script changes. loadGhost depends on loadGhostTXT having filled ghosts and
 * ghosttxtfilename, because it searches that array and builds paths from that file's directory.
 */
#region include
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Resources;
using System.Diagnostics;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using SSTPLib;
using SVG;
#endregion

namespace SARS2
{
	public partial class FrmMain : System.Windows.Forms.Form
	{
		#region メインメニュー:その他
		/// <summary>
		/// Builds a joke menu name from the four word lists and either shows it or inserts it into
		/// the active script text box. The empty strings in the modifier and suffix lists let some
		/// picks add nothing, so those parts are often left off.
		/// </summary>
		private void menuOtherKondate_Click(object sender, System.EventArgs e)
		{
			// 選択肢リスト
			string[] modifiers ={
							 "田舎風","懐石風","新鮮な","腐りかけた","シェフの気まぐれ",
							 "ちょっとおしゃれな","演歌風","シャア専用","名古屋風",
							 "","","","",""
						 };
			string[] ingredients ={
							 "固カロ","液カロ","ハバネロ","きつねうどん","パイナップル",
							 "酢豚","牛肉","豚肉","鶏肉","原始肉","マンモス肉",
							 "ドメスト","極つゆ","ネタ弁当","にんにく","たまねぎ",
							 "なす","きゅうり","どどめ","うにゅう","ビタミンＣ",
							 "チョコ","ケーキ","あんぱん","ゆうか","もずく",
							 "川つぐな","所長さん","赤味噌","スコーピオン",
							 "うにゃう","アレ","納豆","オクラ","キムチ","マンボウ"
						 };
			string[] cookings ={
							 "煮込み","ぶっかけ","炒め物","ポアレ","ソテー","闇鍋",
							 "まぜご飯","刺身","丼","うま煮","あんかけ","フライ",
							 "天ぷら","赤ワイン煮込み","白ワイン煮込み","パテ",
							 "パスタ","コック・ド・ヴァン","ムニエル","ごまよごし",
							 "唐揚","つゆだく","電子レンジチン","和え物","ラーメン"
						 };
			string[] suffixes ={
							 " ブルゴーニュ風"," マンハッタン風"," 汁親父エディション",
							 " グルノーブル風"," クラッカー添え","由加風",
							 "","","","","","",""
						 };
			
			// 献立の組み立て
			int n = r.Next(2)+1;
			// Each ingredient is appended as modifier + ingredient + "と". The trailing "と" is cut
			// off after the loop.
			string kondate = "";
			// Index of the previously chosen ingredient, used to skip an immediate repeat.
			// Starting at -1 guarantees that the first pick is always taken.
			int before = -1;
			for(int i=1;i<=n;i++)
			{
				int z=r.Next(ingredients.Length);
				// A repeat is skipped, not redrawn. With n = 2 and z = 3 on both passes, only one
				// ingredient is used, for example "新鮮なハバネロ" instead of two joined by "と".
				if(z != before)
				{
					kondate = kondate + modifiers[r.Next(modifiers.Length)]+ingredients[z]+"と";
					before = z;
				}
			}
			// The first pass always adds text, so kondate ends with "と" here and removing the last
			// character is always possible.
			kondate = kondate.Remove(kondate.Length-1,1);
			kondate = kondate + "の" + cookings[r.Next(cookings.Length)];
			kondate += suffixes[r.Next(suffixes.Length)];

			TextBoxBase tb = null;
			// With no script sets, or on the ghost tab, the name is only shown in a dialog and
			// nothing is inserted.
			if(scriptsets.Count == 0 || tabMain.SelectedTab == tpGhost)
			{
				// メッセージボックスに表示
				MessageBox.Show(this,kondate,
								"今日の献立",MessageBoxButtons.OK,MessageBoxIcon.Question);
				return;
			}
			else if(tabMain.SelectedTab == tpSVG)
				tb = txtSSs[selectedIndex];
			else if(tabMain.SelectedTab == tpText)
				tb = txtScript;

			// カーソル位置に挿入
			kondate = "『"+kondate+"』";
			// The new text replaces the current selection at the caret. Restoring SelectionStart
			// and setting SelectionLength then leaves the inserted 『…』 text selected.
			int sel = tb.SelectionStart;
			tb.SelectedText = kondate;
			tb.SelectionStart = sel;
			tb.SelectionLength = kondate.Length;

		}
		private void menuOtherTimer_Click(object sender, System.EventArgs e)
		{
			// タイマーダイアログのために新規フォーム作成
			FrmTimer dlg = new FrmTimer();
			// Each click opens a new non-modal timer window, which gets a back-reference to this
			// form.
			dlg.mainfrm = this;
			dlg.Show();
		}

		#endregion
		
		#region メインメニュー:表示

		/// <summary>
		/// Sets the toolbar item's caption to the opposite of the toolbar's current visibility, so
		/// the menu always offers the action that a click will perform.
		/// </summary>
		private void menuOther_Popup(object sender, System.EventArgs e)
		{
			if(!tBarMain.Visible)
			{
				menuOtherToolBar.Text = "ツールバーを表示(&T)";
			}
			else
			{
				menuOtherToolBar.Text = "ツールバーを非表示(&T)";
			}
		}
		
		/// <summary>
		/// The client height shrinks or grows by the toolbar's height, so the rest of the client
		/// area keeps its size when the toolbar is hidden or shown.
		/// </summary>
		private void menuOtherToolBar_Click(object sender, System.EventArgs e)
		{
			if(tBarMain.Visible)
			{
				tBarMain.Visible = false;
				ClientSize = new System.Drawing.Size(ClientSize.Width,ClientSize.Height - tBarMain.Height);
			}
			else
			{
				tBarMain.Visible = true;
				ClientSize = new System.Drawing.Size(ClientSize.Width,ClientSize.Height + tBarMain.Height);
			}
		}

		private void menuOtherSubScript_Click(object sender, System.EventArgs e)
		{
			txtSubScript.Visible = ! (txtSubScript.Visible);
		}

		private void menuOtherSwitchShowMode_Click(object sender, System.EventArgs e)
		{
			// ShowMode steps through the show modes in order. On reaching SHOWMODE_END it wraps to
			// SHOWMODE_TEIKEILIST, and switchShowMode then applies the new mode.
			coption.ShowMode++;
			if(coption.ShowMode == SHOWMODE_END)
				coption.ShowMode = SHOWMODE_TEIKEILIST;
			this.switchShowMode();
		}

		#endregion

		#region メインメニュー:アラ裏リスト

		private void menuFileReloadAlarm_Click(object sender, System.EventArgs e)
		{
			// A new Timer object replaces the old one and loads timer.txt from the program folder.
			// tmrMain is enabled only when that load succeeds, so a failed reload also stops the
			// timer.
			timer = new Timer();
			bool r = timer.LoadSetting(Application.StartupPath+@"\timer.txt");
			if(!r)
			{
				debug.Message("エラー","アラームリロードに失敗しました",this);
			}
			tmrMain.Enabled = r;
		}
		
		private void menuFileReloadLink_Click(object sender, System.EventArgs e)
		{
			loadLinkMenu();
		}

		private void menuFileEditAlarm_Click(object sender, System.EventArgs e)
		{
			string fn = Application.StartupPath+@"\timer.txt";
			// An empty timer.txt is created first when it is missing, so Process.Start always has
			// a file to open with its associated program.
			if( ! File.Exists(fn) )
				File.Create(fn).Close();

			try
			{
				System.Diagnostics.Process.Start(fn);
			}
			catch(Exception xcp)
			{
				debug.Warning("menuFileEditAlarm try failure:"+xcp.Message);
			}
		}
		
		private void menuFileEditLink_Click(object sender, System.EventArgs e)
		{
			string fn = Application.StartupPath+@"\link.txt";
			// As with timer.txt, a missing link.txt is created empty before it is opened. Launch
			// failures are only logged as warnings.
			if( ! File.Exists(fn) )
				File.Create(fn).Close();

			try
			{
				System.Diagnostics.Process.Start(fn);
			}
			catch(Exception xcp)
			{
				debug.Warning("menuFileEditLink try failure:"+xcp.Message);
			}
		}
		
		private void cmenuPrefixItem_Click(object sender, EventArgs e)
		{
			MenuItem mi = (MenuItem) sender;
			// The clicked menu item's caption becomes the new prefix and the script is marked
			// dirty. The visible sub-script view is rebuilt so it shows the new prefix at once.
			prefix = mi.Text;
			dirtyFlag = true;
			//選択肢リストタブが見えてたら再構築してやる
			if( this.txtSubScript.Visible == true)
			{
				this.rebuildScript();
			}
		}

		#endregion
		
		#region メインメニュー:ツール

		private void menuOtherBTool_Click(object sender, System.EventArgs e)
		{
			string toolname = Application.StartupPath + @"\bottletool.exe";
			try
			{
				// The window handle is passed to the tool as a decimal string argument, for
				// example "1311232".
				System.Diagnostics.Process.Start(toolname,this.Handle.ToString());
			}
			catch(Exception xcp)
			{
				debug.Message("エラー",toolname + "の起動に失敗しました\r\n" + xcp.Message,this);
			}
		}
		
		private void menuOtherSVC_Click(object sender, System.EventArgs e)
		{
			// SVGControler.exe is looked for in the folder of the loaded ghost.txt, not in the
			// program folder.
			string toolname = Path.GetDirectoryName(ghosttxtfilename) + @"\SVGControler.exe";
			try
			{
				System.Diagnostics.Process.Start(toolname);
			}
			catch(Exception xcp)
			{
				debug.Message("エラー",toolname + "の起動に失敗しました\r\n" + xcp.Message,this);
			}
		}

		#endregion
		
		#region メインメニュー:設定

		/// <summary>
		/// Makes the current script set's surface the first surface. This works only on the SVG
		/// tab, with at least one script set, and when the ghost option DoubleSurface is on;
		/// otherwise it returns without any change.
		/// </summary>
		private void menuEditSetFirst_Click(object sender, System.EventArgs e)
		{
			if(tabMain.SelectedTab != tpSVG)
				return;
			if(scriptsets.Count == 0)
				return;
			if(goption.DoubleSurface == false)
				return;

			ScriptSet ss = scriptsets[selectedIndex];
			this.firstSurface = ss.surfaceno;

			// The preview shows the chosen surface image taken from the selector's SVG picture.
			this.picFirstSurface.Image = frmSelecter.svgpicMain.GetSurface(firstSurface);
			dirtyFlag = true;
			if( this.txtSubScript.Visible == true && tabMain.SelectedTab == tpSVG )
			{
				this.rebuildScript();
			}
		}

		private void menuFileEditTeikei_Click(object sender, System.EventArgs e)
		{
			string fn = YCommon.PathChanger.Relative2Absolute(Application.StartupPath+@"/",coption.TeikeiListPath);
			// Unlike the alarm and link lists, a missing template list file is not created, so
			// nothing opens in that case.
			if( File.Exists(fn) )
			{
				try
				{
					System.Diagnostics.Process.Start(fn);
				}
				catch(Exception xcp)
				{
					debug.Warning("menuFileEditAlarm try failure:"+xcp.Message);
				}
			}
		}

		private void menuFileReloadTeikei_Click(object sender, System.EventArgs e)
		{
			loadTeikeiList();
		}

		#endregion

		#region メインメニュー:編集

		private void menuEditReplace_Click(object sender, System.EventArgs e)
		{
			// この区画はコンストラクタゴースト選択時を含む
			FrmReplace frmR = new FrmReplace();
			// "Replace this" needs a current SVG choice, so it is disabled on other tabs or when
			// there are no script sets.
			if(tabMain.SelectedTab != tpSVG || this.scriptsets.Count==0)
				frmR.btnReplaceThis.Enabled = false;
			frmR.txtBefore.Text = coption.ReplaceBeforeText;
			frmR.txtAfter.Text = coption.ReplaceAfterText;
			frmR.chkNotIgnoreCase.Checked = coption.ReplaceNotIgnoreCase;
			frmR.chkRegexp.Checked = coption.ReplaceRegExp;

			System.Windows.Forms.DialogResult result = frmR.ShowDialog(this);
			if(result == DialogResult.Cancel)
				return;

			// Cancel returns before this point, so a cancelled dialog leaves both the text boxes
			// and the stored replace settings unchanged.
			functionKey(5,true);

			// The dialog values are saved into coption before any replacing, because
			// ReplaceTextBox reads its pattern and flags from coption.
			coption.ReplaceBeforeText = frmR.txtBefore.Text;
			coption.ReplaceAfterText = frmR.txtAfter.Text;
			coption.ReplaceNotIgnoreCase = frmR.chkNotIgnoreCase.Checked;
			coption.ReplaceRegExp = frmR.chkRegexp.Checked;

			if(tabMain.SelectedTab == tpSVG)
			{
				// Replace-all goes through the text box of every script set. Otherwise only the
				// selected set's box changes. On other tabs the main script box is used.
				if(frmR.isReplaceAll)
				{
					// 現在の全surface選択肢に対して置換
					for(int i=0;i<scriptsets.Count;i++)
					{
						TextBox tb = this.txtSSs[i];
						ReplaceTextBox(tb);
					}
					
				} else
				{
					// 現在の選択肢に対して置換
					TextBox tb = this.txtSSs[selectedIndex];
					ReplaceTextBox(tb);
				}
			} else
				ReplaceTextBox(txtScript);
		}

		/// <summary>
		/// Replaces text in one box, using the settings stored in coption.
		/// </summary>
		private void ReplaceTextBox(TextBox txt)
		{
			string before = coption.ReplaceBeforeText;
			string after = coption.ReplaceAfterText;
			// The plain branch uses String.Replace, which always compares case-sensitively, so the
			// case option applies only in regex mode.
			if(coption.ReplaceRegExp == false)
			{
				txt.Text = txt.Text.Replace(before,after);
			}
			else
			{
				// Multiline makes ^ and $ match at each line of the box. IgnoreCase is added
				// unless the "not ignore case" option is set.
				RegexOptions ro = RegexOptions.Multiline;
				if(coption.ReplaceNotIgnoreCase == false)
					ro |= RegexOptions.IgnoreCase;
				try
				{
					Regex reg = new Regex(before,ro);
					txt.Text = reg.Replace(txt.Text,after);
				}
				catch(ArgumentException e)
				{
					// An invalid pattern throws ArgumentException when the Regex is built. The box
					// text stays unchanged and only a message is shown.
					debug.Message("エラー","正規表現が不正です："+e.Message,this);
				}
			}
		}
		/* ただエスケープするだけで泣けてくるな */
		private string ReplaceNormalize(string text)
		{
			// Puts a backslash before every occurrence of each character in spchars. For example,
			// if spchars held '.', "a.b" would become "a\.b".
			StringBuilder sb = new StringBuilder(text);
			for(int i=0; i<spchars.Length; i++ )
			{
				sb.Replace(spchars[i].ToString(), @"\"+spchars[i]);
			}
			return sb.ToString();
		}
		#endregion

		#region メインメニュー:マネージャ
		private void menuOtherManager_Click(object sender, System.EventArgs e)
		{
			// Only one manager window is kept. It is created on first use, and later clicks only
			// make it visible again if it was hidden.
			if(frmM == null)
			{
				frmM = new FrmManager();
				frmM.parent = this;
				frmM.Show();
			}
			else if(!frmM.Visible)
				frmM.Visible = true;
		}

		#endregion
		
		#region メインメニュー:アラ裏
		private void menuOtherAlyu_Click(object sender, System.EventArgs e)
		{
			FrmAlyu f=new FrmAlyu();
			string tenni="。";
			string gentenni="減点";
			int ten;
			// ten starts at r.Next(9)+1. The label words "滅点"/"加点" and the unit "億。"/"年。" replace
			// the defaults when their r.Next tests return 0, and the later test wins when both
			// hit.
			ten=(r.Next(9)+1);
			if(r.Next(50)==0){
				gentenni="滅点";
			}
			if(r.Next(50)==0){
				gentenni="加点";
			}
			if(r.Next(30)==0){
				tenni="億。";
			}
			if(r.Next(30)==0){
				tenni="年。";
			}
			// Each of the four independent tests can multiply ten by r.Next(10)+1. For example, 7
			// with hits giving 3 and 5 becomes 105.
			if(r.Next(20)==0){
				ten *=(r.Next(10)+1);
			}
			if(r.Next(20)==0){
				ten *=(r.Next(10)+1);
			}
			if(r.Next(20)==0){
				ten *=(r.Next(10)+1);
			}
			if(r.Next(20)==0){
				ten *=(r.Next(10)+1);
			}

			
			f.lblText.Text=gentenni+ten.ToString()+tenni;
			
			int x;
			int y;
			System.Drawing.Rectangle wa = Screen.GetWorkingArea(this);
			
			// x falls somewhere across the working area so that the form's width still fits, and y
			// puts the form's bottom edge on the working area's bottom edge.
			x=wa.Left+(r.Next(wa.Width-f.Width));
			y=wa.Bottom-f.Height;
		
			
			// The form is hidden while its Location is set and then shown again at the new
			// position.
			f.Visible=false;
			f.Location=new System.Drawing.Point(x,y);
			f.Visible=true;
		}
		#endregion
		
		#region Sendボタンケンメニュー

		private void cmenuDisableSend_Click(object sender, System.EventArgs e)
		{
			// The button's Tag holds the send lock: null means sending is allowed, and "Disabled"
			// means it is locked. The grey and pale-yellow backgrounds show the same state.
			if(btnSend.Tag == null)
			{
				btnSend.Tag = "Disabled";
				btnSend.BackColor = Color.FromArgb(0xE0,0xE0,0xE0);
			}
			else
			{
				btnSend.Tag = null;
				btnSend.BackColor = Color.FromArgb(0xFF,0xFF,0xC0);
			}
		}
		private void cMenuSend_Popup(object sender, System.EventArgs e)
		{
			// The caption follows the same Tag state that cmenuDisableSend_Click toggles.
			if(this.btnSend.Tag == null)
				this.menuDisableSend.Text = "送信を封印(&D)";
			else
				this.menuDisableSend.Text = "封印を解除(&E)";
		}

		#endregion
		
		#region surface前後入れ替え
		private void menuEditSwap_Click(object sender, EventArgs e)
		{
			// Swaps the selected script set with the next one. Nothing happens on the last set,
			// when there are no sets, or off the SVG tab.
			if(selectedIndex >= scriptsets.Count-1)
				return;
			if(tabMain.SelectedTab != tpSVG)
				return;

			// rebuildScript runs before the two sets are swapped. Both list positions are then
			// redrawn from their new sets, and the script is marked dirty.
			rebuildScript();
			ScriptSet stmp = scriptsets[selectedIndex];

			scriptsets[selectedIndex] = scriptsets[selectedIndex+1];
			scriptsets[selectedIndex+1] = stmp;
			setScriptSetView(selectedIndex);
			setScriptSetView(selectedIndex+1);
			dirtyFlag = true;
		}
		#endregion
		
		#region タスクトレイメニュー
		private void cmenuTrayVisible_Click(object sender, System.EventArgs e)
		{
			// Restores the window from the tray: the form is shown in its normal state and the
			// tray icon is hidden.
			this.Visible = true;
			nIcoMain.Visible = false;
			this.WindowState = FormWindowState.Normal;
		}
		#endregion

		#region コモンオプションの読み書き
		private bool loadCommonOption()
		{
			string fn = Application.StartupPath + @"\sars2option.xml";
			try
			{
				// A missing option file is treated as a first start: OK lets startup continue with
				// the defaults below. Any other load error aborts startup.
				coption = (CommonOption) YCommon.ConfigManager.LoadConfig(fn,typeof(CommonOption));
			}
			catch(System.IO.FileNotFoundException)
			{
				DialogResult res = MessageBox.Show(this,"sars2option.xmlが見つかりません。\r\n初めての起動なら OK を、起動中止するなら Cancel を押してください。","オプションファイル読み込み",MessageBoxButtons.OKCancel,MessageBoxIcon.Question,MessageBoxDefaultButton.Button2);
				if(res != DialogResult.OK)
					return false;
			}
			catch(Exception xcp)
			{
				debug.Message("エラー","設定ファイルの読み込みに失敗しました:"+xcp.Message,this);
				YCommon.Debug.DumpException(xcp);
				return false;
			}

			// ----何も入ってなかったら強制セット
			if(coption.FMOName == null || coption.FMOName.Length == 0)
				coption.FMOName = "Sakura";

			if(coption.ClientTitle == null || coption.ClientTitle == "")
				coption.ClientTitle = "SSTP Bottle Client";
			// ----------
			
			return true;
		}

		private bool saveCommonOption()
		{
			string fn = Application.StartupPath + @"\sars2option.xml";
			try
			{
				// Writes coption to sars2option.xml as XML. A failure is logged and dumped, and
				// false is returned.
				YCommon.ConfigManager.SaveConfig(fn,YCommon.ConfigFormat.XML,coption);
			}
			catch(Exception xcp)
			{
				debug.Error("設定ファイルの書き込みに失敗しました");
				YCommon.Debug.DumpException(xcp);
				return false;
			}
			return true;
		}
		#endregion 

		#region ゴースト構造の読み込み
		/// <summary>
		/// Reads ghost.txt as Shift-JIS, one ghost per line, and rebuilds the ghost combo box and
		/// both ghost menus. It returns false when no ghost was read, leaving the old lists in
		/// place.
		/// </summary>
		private bool loadGhostTXT()
		{
			FileInfo fi = null;
			StreamReader sr = null;
			List<Ghost> lstGhost = new List<Ghost>();
			ghosttxtfilename = YCommon.PathChanger.Relative2Absolute(Application.StartupPath+@"/",coption.GhostTXTPath);

			try
			{
				fi = new FileInfo(ghosttxtfilename);
				sr= new StreamReader(fi.Open(FileMode.Open, FileAccess.Read, FileShare.ReadWrite),Encoding.GetEncoding("Shift-JIS"));
				string buf;
				int i = 1;
				while((buf = sr.ReadLine())!= null)
				{
					// Commas and spaces both split the line. For `ghost,NAME,x,"dir\a.svg"` the
					// name is NAME and the path is dir\a.svg. Token 2 is ignored, and a name
					// containing a space would shift the tokens.
					string[] tokens = buf.Split(',',' ');
					if(tokens[0].ToLower() != "ghost")
					{
						debug.Warning(ghosttxtfilename + " line " + i.ToString() + " is not contains ghost token.");
					}
					else
					{
						Ghost g = new Ghost();
						g.name = tokens[1];
						g.path = tokens[3].Trim('"',' ','\t');
						lstGhost.Add(g);
					}
					i++;
				}
				
			}
			catch(Exception xcp)
			{
				// An error on any line, such as a line with fewer than four tokens, ends reading
				// there. The ghosts read before that line are still used.
				debug.Error("fail to read ghost.txt : "+xcp.Message);
			}
			finally
			{
				if(sr != null)
					sr.Close();
			}
			if(lstGhost.Count == 0)
				return false;
			ghosts = new Ghost[lstGhost.Count];
			lstGhost.CopyTo(ghosts,0);
			this.cboGhost.Items.Clear();
			this.cboGhost.Items.AddRange(ghosts);

			MenuItem [] mis_ghost;
			mis_ghost = new MenuItem[ghosts.Length];
			for(int i=0;i<ghosts.Length;i++)
			{
				mis_ghost[i] = new MenuItem(ghosts[i].name,new System.EventHandler(this.cmenuGhost_Click));
				// GhostMenuBreak starts a new menu column every that many items. With 10, items
				// 10, 20 and so on begin a column, and 0 turns breaks off.
				if(i != 0 && coption.GhostMenuBreak != 0 && i % coption.GhostMenuBreak == 0)
					mis_ghost[i].BarBreak = true;
			}
			this.cmenuGhost.MenuItems.Clear();
			foreach(MenuItem mi in mis_ghost) this.cmenuGhost.MenuItems.Add(mi.CloneMenu());
			
			menuMain.MenuItems.Remove(this.menuGhost);
			this.menuGhost.MenuItems.Clear();
			this.menuGhost.MenuItems.AddRange(mis_ghost);
			menuMain.MenuItems.Add(3,this.menuGhost);
			
			// Removing menuGhost and re-adding it at index 3 fixes its position in the main menu.
			// A MenuItem belongs to one menu only, so cmenuGhost gets clones of menuGhost's items.
			return true;
		}

		#endregion

		#region ゴーストの読み込み
		/// <summary>
		/// Finds the first ghost with this name and loads its SVG definition, surface bitmap,
		/// labels, option file, template menus and surface table. It then sets up the selector
		/// window, the animation and the add button.
		/// </summary>
		private bool loadGhost(string ghostname)
		{
			string svgpath = null;
			foreach(Ghost g in this.ghosts)
			{
				if(g.name == ghostname)
				{
					svgpath = g.path;
					break;
				}
			}
			if(svgpath == null)
				return false;

			// The SVG path in ghost.txt is taken relative to the folder of ghost.txt itself.
			this.svgfilename = Path.GetDirectoryName(ghosttxtfilename) + "\\" + svgpath;

			if(loadSVG(this.svgfilename) == false)
				return false;
			
			// The surfacefile property is taken relative to the SVG file's folder.
			string surfacefile = Path.GetDirectoryName(this.svgfilename) + "\\" + svg.GetProperty("surfacefile");
			FileInfo fi = null;
			Stream surfacest = null;
			try
			{
				fi = new FileInfo(surfacefile);
				surfacest = fi.Open(FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
				
				// The decoded image is redrawn into a new 24-bit bitmap. This lets the original be
				// disposed and its stream closed while the selector keeps an independent copy.
				Bitmap original = (Bitmap)System.Drawing.Image.FromStream(surfacest);
				//ここを作成して
				Bitmap bmp = new Bitmap(original.Width , original.Height , System.Drawing.Imaging.PixelFormat.Format24bppRgb);
				//ここにありったけ流し込む
				Graphics g = Graphics.FromImage(bmp);
				
				g.DrawImage(original,0,0,original.Width,original.Height);
				original.Dispose();
				
				this.frmSelecter.svgpicMain.SVGBitmap = bmp;
				g.Dispose();

				surfacest.Close();
			}
			catch(Exception x)
			{
				// A failed surface load is only logged. Loading goes on with the labels and
				// options.
				debug.Error("SVGサーフィスファイルの読み込みに失敗しました："+x.Message);
				if(surfacest != null)
					surfacest.Close();
			}
			
			// ラベル群等
			lblAGGhostName.Text = svg.GetProperty("sakura") + "＆" + svg.GetProperty("unyu") + "（" + svg.GetProperty("ghostname") +"）";
			lblAGSVGFile.Text = "SVG定義ファイル名：" + svgfilename;
			this.lblAGSVGFile.Links.Clear();
			// The link starts at character 11, right after the 11-character prefix "SVG定義ファイル名：",
			// so only the file name is clickable. The URL label below likewise skips the
			// 5-character "配布場所：".
			lblAGSVGFile.Links.Add(11,lblAGSVGFile.Text.Length - 11);
			lblAGCraftman.Text = "つくったひと：" + svg.GetProperty("craftman");
			lblAGURL.Text = "配布場所：" + svg.GetProperty("hpname");
			this.lblAGURL.Links.Clear();
			this.lblAGURL.Links.Add(5,this.lblAGURL.Text.Length - 5);
			// The per-ghost option file name is the SVG file's base name with .xml, for example
			// "foo.svg" becomes "foo.xml".
			string gfilename = Path.GetFileNameWithoutExtension(this.svgfilename) + ".xml";
			txtAG.Text = "―――――――――SVGプロパティ―――――――――\r\n"+svg.GetAllProperties();
			// ゴースト設定ファイルの処理
			if(loadGhostOption(gfilename) == false)
			{
				// Without a per-ghost file the shared default options become goption.
				// isDefaultGOption records this so that saving and the send-count label use
				// defaultgoption.
				isDefaultGOption = true;
				debug.Warning("ゴースト別設定ファイルが無いのでデフォルト設定を読み込みます");
				if(loadDefaultGOption() == false)
				{
					debug.Warning("デフォルトゴースト別設定ファイル読み込みに失敗しました");
					return false;
				}
				goption = defaultgoption;
			}
			else
				isDefaultGOption = false;
			
			if(isDefaultGOption)
				lblAGKaisu.Text = "その他のゴーストで送信した回数：" + defaultgoption.SendTime;
			else
				lblAGKaisu.Text = "このゴーストで送信した回数：" + goption.SendTime;
			
			if(coption.SortGhostTXT)
				updateghosttxt(svg.GetProperty("sakura"));

			// systeemnu2.txtのロード
			if(this.goption.TeikeiMenuPath != null && this.goption.TeikeiMenuPath != "")
			{
				// When the ghost has its own template menu path, the common template menu is
				// loaded first, with true, and the ghost's own menu after it, with false.
				loadTeikeiMenu(coption.TeikeiMenuPath,true);
				loadTeikeiMenu(goption.TeikeiMenuPath,false);
			}
			
			this.loadSurfaceTable();
			
			frmSelecter.svgpicMain.SVGDef = svg;
			frmSelecter.selectedindex = 0;
			frmSelecter.location = goption.FaceWindowPosition;
			frmSelecter.size = goption.FaceWindowSize;
			frmSelecter.isFit = goption.FitSelector;
			frmSelecter.svgpicMain.SpriteNumberStyle = goption.SpriteNumberStyle;
			frmSelecter.svgpicMain.SurfaceNumberStyle = goption.SurfaceNumberStyle;
			frmSelecter.svgpicMain.SeqAnimeStyle = goption.SequentialAnimeStyle;
			frmSelecter.parent = this;

			initAnime();
			initAddButton();

			return true;
		}
		#endregion

		#region Surface表IDリスト読み込み
		/// <summary>
		/// Rebuilds the surface table tabs from the ghost's table file. An empty path just leaves
		/// the tabs cleared. A file read error returns false.
		/// </summary>
		private bool loadSurfaceTable()
		{
			tabSurfaceTable.TabPages.Clear();

			if(goption.SurfaceTablePath == null || goption.SurfaceTablePath == "")
				return true;

			string filename = YCommon.PathChanger.Relative2Absolute(Application.StartupPath+@"/",goption.SurfaceTablePath);
			FileInfo fi = null;
			StreamReader sr = null;
			string line;
			string charset = "Shift_JIS";
			try
			{
				fi = new FileInfo(filename);
				sr = new StreamReader(fi.Open(FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
				// A first read finds the encoding. If the first line is "charset,NAME", the file
				// is reopened with NAME; otherwise Shift_JIS is used. An empty file makes line
				// null, so Trim throws and false is returned.
				line = sr.ReadLine();
				sr.Close();

				line = line.Trim();
				string[] tok = line.Split(',');
				if(tok.Length >= 2 && tok[0].ToLower() == "charset")
					charset = tok[1];
			}
			catch(Exception e)
			{
				debug.Error("surfacetableの１行目の読み込みに失敗しました：" + e.Message);
				if(sr != null)
					sr.Close();
				return false;
			}
			try
			{
				fi = new FileInfo(filename);
				sr = new StreamReader(fi.Open(FileMode.Open, FileAccess.Read, FileShare.ReadWrite),Encoding.GetEncoding(charset));
				string group="default",scope="";
				int counter = 0;
				while((line = sr.ReadLine()) != null)
				{
					counter++;
					// Lines are trimmed of leading whitespace, and "//" lines are skipped. Lines
					// that do not have exactly two comma fields are warned about. "group,X" and
					// "scope,Y" set the state for the lines that follow.
					line = line.TrimStart(null);
					if(line.StartsWith("//"))
						continue;
					
					string[] tokens = line.Split(',');
					if(tokens.Length != 2)
					{
						debug.Warning("surfacetableの" + counter + "行は無効です。");
						continue;
					}
					if(tokens[0].ToLower() == "group")
					{
						group = tokens[1];
						continue;
					}
					if(tokens[0].ToLower() == "scope")
					{
						scope = tokens[1];
						continue;
					}
					// 配列にifを入れないように関数にする
					addTableItem(group,scope,tokens[0],tokens[1]);
				}
				sr.Close();
			}
			catch(Exception e)
			{
				debug.Error("surfacetableの読み込みに失敗しました：" + e.Message);
				if(sr != null)
					sr.Close();
				return false;
			}
			return true;
		}

		/// <summary>
		/// Adds one "surface,comment" entry to its group's tab, creating the tab and its list box
		/// on first use. Tab index and list index stay equal because tabs are cleared before each
		/// load and added only here.
		/// </summary>
		private void addTableItem(string group,string scope,string surface,string comment)
		{
			if(lstSurfaceTables == null)
				lstSurfaceTables = new ListBox[MAXSURFACETABLEGROUPS];
			
			if(group == "__disabled")
				return;
			// The charset line from the file's first line also reaches this method as a two-field
			// line, so charset, version and default keys are dropped here.
			if(surface == "charset" || surface == "version" || surface == "default")
				return;
			if(comment == "")
				return;
			if(comment == "__parts")
				comment = "*";
			
			int index = -1;

			for(int i=0;i<tabSurfaceTable.TabPages.Count;i++)
			{
				if(tabSurfaceTable.TabPages[i].Text == group)
				{
					index = i;
					break;
				}
			}
			if(index == -1)
			{
				TabPage tp = new TabPage(group);
				this.tabSurfaceTable.TabPages.Add(tp);
				index = tabSurfaceTable.TabPages.Count-1;
				lstSurfaceTables[index] = new ListBox();
				lstSurfaceTables[index].Dock = DockStyle.Fill;
				lstSurfaceTables[index].Text = "";
				lstSurfaceTables[index].ScrollAlwaysVisible = true;
				tp.Controls.Add(lstSurfaceTables[index]);

				lstSurfaceTables[index].SelectedIndexChanged += new System.EventHandler(this.lstSurfaceTables_SelectedIndexChanged);

			}
			// The scope sets the background of the whole group list: "0" pink, "1" blue, anything
			// else the window color. The last item added decides the color.
			if(scope == "0")
				this.lstSurfaceTables[index].BackColor = Color.FromArgb(0xFF,0xC0,0xC0);
			else if(scope == "1")
				this.lstSurfaceTables[index].BackColor = Color.FromArgb(0xC0,0xC0,0xFF);
			else
				this.lstSurfaceTables[index].BackColor = System.Drawing.SystemColors.Window;

			lstSurfaceTables[index].Items.Add(surface + "," + comment);
		}
		
		#endregion


		#region ゴースト別設定ファイルの読み書き
		/// <summary>
		/// Loads default.xml from the ghost option folder. A missing file is created from
		/// setDefaultGOption and counts as success; any other error returns false.
		/// </summary>
		private bool loadDefaultGOption()
		{
			// デフォルトゴースト設定ファイルの読み込み
			string gfn = YCommon.PathChanger.Relative2Absolute(Application.StartupPath+@"/",this.coption.GhostOptDir);
			gfn = YCommon.PathChanger.Relative2Absolute(gfn + @"/","default.xml");
			try
			{
				defaultgoption = (GhostOption) YCommon.ConfigManager.LoadConfig(gfn,typeof(GhostOption));

			}
			catch(System.IO.FileNotFoundException)
			{
				debug.Warning("デフォルトゴースト別設定ファイルがありません。作成します。");
				setDefaultGOption();
				saveDefaultGOption();
				return true;
			}
			catch(Exception e)
			{
				debug.Error("デフォルトゴースト別設定ファイルの読み込みに失敗しました。");
				YCommon.Debug.DumpException(e);
				return false;
			}
			// デフォルトオプションは下記バージョンに適合しているので
			// 古バージョンで作られたiniや未記述iniへの対応ですよ
			if(this.defaultgoption.Scope < 1)
			{
				this.defaultgoption.Scope = 2;
				saveDefaultGOption();
			}
			if(this.defaultgoption.AddButton < 1)
			{
				this.defaultgoption.AddButton = 2;
				saveDefaultGOption();
			}
			// ------------------------------
			return true;
		}

		private bool saveDefaultGOption()
		{
			string gfn = YCommon.PathChanger.Relative2Absolute(Application.StartupPath+@"/",coption.GhostOptDir);
			gfn = YCommon.PathChanger.Relative2Absolute(gfn + @"/","default.xml");
			try
			{
				YCommon.ConfigManager.SaveConfig(gfn,YCommon.ConfigFormat.XML,defaultgoption);
			}
			catch(Exception e)
			{
				debug.Error("デフォルトゴースト別設定ファイルの書き込みに失敗しました");
				YCommon.Debug.DumpException(e);
				return false;
			}
			return true;
		}

		private bool saveGhostOption(string filename)
		{
			// In default mode the file name is ignored. goption takes the send count kept in
			// defaultgoption, becomes the new defaultgoption, and is written to default.xml.
			if(isDefaultGOption)
			{
				// the send count of this mode is kept in defaultgoption (menuEditSend_Click)
				goption.SendTime = defaultgoption.SendTime;
				defaultgoption = goption;
				saveDefaultGOption();
				return true;
			}

			// ゴースト別設定ファイル保存
			string gfn = YCommon.PathChanger.Relative2Absolute(Application.StartupPath+@"/",coption.GhostOptDir);
			// Per-ghost files sit in the ghost option folder, which is resolved against the
			// program folder like default.xml.
			gfn = YCommon.PathChanger.Relative2Absolute(gfn + @"/",filename);

			if(Path.GetFileNameWithoutExtension(gfn) == "")
			{
				debug.Message("!!","!!",this);
			}
			try
			{
				YCommon.ConfigManager.SaveConfig(gfn,YCommon.ConfigFormat.XML,goption);
			}
			catch(Exception e)
			{
				debug.Error("ゴースト別設定ファイルの書き込みに失敗しました");
				YCommon.Debug.DumpException(e);
				return false;
			}
			return true;
		}
		#endregion
	}
}
