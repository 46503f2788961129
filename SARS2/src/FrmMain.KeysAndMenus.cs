/*
 * Routes the main form's keyboard shortcuts, toolbar buttons and menu commands to editing,
 * navigation, checking and sending actions. Most text-inserting commands write at the caret of one
 * of two editors, chosen by the selected tab: the selected line's box txtSSs[selectedIndex] on the
 * surface tab (tpSVG), or the single txtScript on the text tab (tpText). The handlers share the
 * form state scriptsets, selectedIndex, the common options coption and the ghost options
 * goption/defaultgoption, and guard against an empty scriptsets before indexing. Check, send and
 * preset save call rebuildScript first on the surface tab, so that txtScript holds the current
 * lines before it is read.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using YCommon;

namespace SARS2
{
	/// <summary>
	/// フォームクラス
	/// </summary>
	public partial class FrmMain : System.Windows.Forms.Form
	{
		/// <summary>
		/// キー入力に対する処理
		/// </summary>
		/// <param name="keyData"></param>
		/// <returns></returns>
		protected override bool ProcessDialogKey(Keys keyData)
		{
			// ProcessDialogKey runs before the focused control handles the key. Returning true
			// consumes the key; returning false or the base result lets normal handling continue.
			// Each case matches one exact modifier combination, so Ctrl+Shift+1 does not hit the
			// Ctrl+D1 case.
			switch(keyData)
			{
				// --------------------------------------------------- ウェイト
				case Keys.Control|Keys.D1:
					// Ctrl+1 to Ctrl+9 insert a wait tag carrying that digit. For example, Ctrl+4
					// calls insertWait(4), which inserts "\w4" at the caret.
					return insertWait(1);
				case Keys.Control|Keys.D2:
					return insertWait(2);
				case Keys.Control|Keys.D3:
					return insertWait(3);
				case Keys.Control|Keys.D4:
					return insertWait(4);
				case Keys.Control|Keys.D5:
					return insertWait(5);
				case Keys.Control|Keys.D6:
					return insertWait(6);
				case Keys.Control|Keys.D7:
					return insertWait(7);
				case Keys.Control|Keys.D8:
					return insertWait(8);
				case Keys.Control|Keys.D9:
					return insertWait(9);

				// Ctrl+Space inserts the ghost option's CtrlSpace text. On the surface tab with no
				// lines it returns false, so the key is not consumed. On any other tab it is
				// consumed without inserting anything.
				case Keys.Control|Keys.Space:
					if (tabMain.SelectedTab == tpSVG)
					{
						if (scriptsets.Count == 0)
							return false;
						txtSSs[selectedIndex].SelectedText = goption.CtrlSpace;
					}else if (tabMain.SelectedTab == tpText){
						txtScript.SelectedText = goption.CtrlSpace;
					}
					return true;

				// --------------------------------------------------- StartStop
				case Keys.Control|Keys.Return:
					// With no lines the key passes through unhandled, because both branches below
					// index into scriptsets.
					if (scriptsets.Count == 0)
						return false;
					// On the last line, Ctrl+Enter appends a line for the opposite scope: a
					// scope-0 line adds a scope-1 line, and any other scope (for example 1) adds a
					// scope-0 line. On any other line it only moves focus to the next line.
					if (selectedIndex == scriptsets.Count - 1)
					{
						// 最下行の場合
						int scope = scriptsets[selectedIndex].scopeno;
						if (scope == 0)
							scope = 1;
						else
							scope = 0;
						this.addLine(scope); // 逆側追加
					}else{
						menuEditNextLine_Click(null,null); // 次行行きをシミュレート
					}
					return true;

				// --------------------------------------------------- Enter
				case Keys.Shift|Keys.Return:
					// Shift+Enter always does the opposite of plain Enter. With EnterisNewLine
					// true, Enter inserts the "\n" tag and Shift+Enter inserts a real line break;
					// with it false, the roles swap.
					if (goption.EnterisNewLine)
						return insertEnter(false);
					else
						return insertEnter(true);

				case Keys.Return:
					if (goption.EnterisNewLine)
						return insertEnter(true);
					else
						return insertEnter(false);

				// --------------------------------------------------- functionKey
				case Keys.F1|Keys.Shift:
					// Shift+F1 to Shift+F5 save the current script into preset slots 0 to 4, and
					// plain F1 to F5 load those slots. Slot 5 is reached only through the
					// restore-buffer menu.
					return functionKey(0,true);
				case Keys.F2|Keys.Shift:
					return functionKey(1,true);
				case Keys.F3|Keys.Shift:
					return functionKey(2,true);
				case Keys.F4|Keys.Shift:
					return functionKey(3,true);
				case Keys.F5|Keys.Shift:
					return functionKey(4,true);

				case Keys.F1:
					return functionKey(0,false);
				case Keys.F2:
					return functionKey(1,false);
				case Keys.F3:
					return functionKey(2,false);
				case Keys.F4:
					return functionKey(3,false);
				case Keys.F5:
					return functionKey(4,false);

				// --------------------------------------------------- Ctrl + A
				case Keys.Control|Keys.A:
					// Select-all applies only when the focused control is a TextBox. For other
					// controls it returns false, so the key goes on to default handling.
					if (this.ActiveControl is TextBox)
					{
						TextBox tb = (TextBox)this.ActiveControl;
						tb.SelectionStart = 0;
						tb.SelectionLength = tb.Text.Length;
						return true;
					}else{
						return false;
					}

				// --------------------------------------------------- 移動
				case Keys.Alt|Keys.Up:
					// Alt+Up and Alt+Down move focus between lines, while Alt+Left and Alt+Right
					// step the selected line's surface number. All four reuse the menu handlers
					// with null arguments.
					menuEditPrevLine_Click(null,null);
					return true;
				case Keys.Alt|Keys.Down:
					menuEditNextLine_Click(null,null);
					return true;
				case Keys.Alt|Keys.Left:
					menuEditPrevSurface_Click(null,null);
					return true;
				case Keys.Alt|Keys.Right:
					menuEditNextSurface_Click(null,null);
					return true;

				// W,R で表情Ｕｐ　
				case Keys.Control|Keys.W:
					// Ctrl+W and Ctrl+Shift+W fake a left or right mouse press on the selected
					// line's W label, reusing its MouseDown handler. Ctrl+R and Ctrl+Shift+R do
					// the same on the N label. Off the surface tab the key is consumed and nothing
					// happens.
					if (tabMain.SelectedTab == tpSVG)
					{
						if (scriptsets.Count == 0)
							return false;
						MouseEventArgs wLeft = new MouseEventArgs(
							MouseButtons.Left,1,0,0,0);
						lblW_MouseDown(lblWs[selectedIndex], wLeft);
					}
					return true;
				case Keys.Control|Keys.Shift|Keys.W:
					if (tabMain.SelectedTab == tpSVG)
					{
						if (scriptsets.Count == 0)
							return false;
						MouseEventArgs wRight = new MouseEventArgs(
							MouseButtons.Right,1,0,0,0);
						lblW_MouseDown(lblWs[selectedIndex], wRight);
					}
					return true;
				case Keys.Control|Keys.R:
					if (tabMain.SelectedTab == tpSVG)
					{
						if (scriptsets.Count == 0)
							return false;
						MouseEventArgs rLeft = new MouseEventArgs(
							MouseButtons.Left, 1, 0, 0, 0);
						lblN_MouseDown(lblNs[selectedIndex],rLeft);
					}
					return true;
				case Keys.Control|Keys.Shift|Keys.R:
					if (tabMain.SelectedTab == tpSVG)
					{
						if (scriptsets.Count == 0)
							return false;
						MouseEventArgs rRight = new MouseEventArgs(
							MouseButtons.Right,1,0,0,0);
						lblN_MouseDown(lblNs[selectedIndex], rRight);
					}
					return true;

				// 全メニュー
				case Keys.Control|Keys.G:
					// Ctrl+G pops up the ghost context menu at the form's top-left corner.
					cmenuGhost.Show(this,new Point(0,0));
					return true;

				// [Alt][U] でわーくしんと逆アルユ
				case Keys.Alt|Keys.U:
					menuOtherAlyu_Click(null,null);
					return true;

				default:
					// Keys not listed fall back to the standard dialog-key handling.
					return base.ProcessDialogKey(keyData);
			}
		}

		/// <summary>
		/// キー入力に対する処理（改行挿入・[w1]-[w9]挿入）
		/// </summary>
		/// <param name="isNewLine"></param>
		/// <returns></returns>
		private bool insertEnter(bool isNewLine)
		{
			// 普通の改行なら
			if (isNewLine)
			{
				// サーフェス一行入力タブ
				if (tabMain.SelectedTab == tpSVG)
				{
					// Returns false on an empty line list so the Enter key is not consumed and no
					// box is indexed.
					if (scriptsets.Count == 0)
						return false;
					// "\\n" inserts the two characters backslash and n, a script newline tag, not
					// an actual line break. The forced branch below inserts a real CRLF instead.
					txtSSs[selectedIndex].SelectedText = "\\n";
				}
				// テキスト入力なら
				else if (tabMain.SelectedTab == tpText)
				{
					txtScript.SelectedText = "\\n";
				}
			}
			// 強制改行なら
			else
			{
				// サーフェス一行入力タブ
				if (tabMain.SelectedTab == tpSVG)
				{
					if (scriptsets.Count == 0)
						return false;
					txtSSs[selectedIndex].SelectedText = "\r\n";
				}
				// テキスト入力なら
				else if (tabMain.SelectedTab == tpText)
				{
					txtScript.SelectedText = "\r\n";
				}
			}
			// Returns true even when neither tab is selected, so Enter is swallowed without
			// inserting anything.
			return true;
		}

		/// <summary>
		/// キー入力に対する処理（改行挿入・[w1]-[w9]挿入）
		/// </summary>
		/// <param name="wait">\w[1]</param>
		/// <returns></returns>
		private bool insertWait(int wait)
		{
			// ウェイト入力
			// サーフェス入力タブ
			if (tabMain.SelectedTab == tpSVG)
			{
				if (scriptsets.Count == 0)
					return false;
				// Builds the tag from the digit; for example, wait 7 inserts "\w7". The text
				// replaces any selected text in the box.
				txtSSs[selectedIndex].SelectedText = "\\w" + wait.ToString();
			}
			// 直接入力タブ
			else if (tabMain.SelectedTab == tpText)
			{
				txtScript.SelectedText = "\\w" + wait.ToString();
			}
			return true;
		}

		/// <summary>
		/// キー入力に対する処理（プリセットキー）
		/// </summary>
		/// <param name="key">どの位置のプリセットキーか[0-5]</param>
		/// <param name="isShift">かなよ。シフトだよ。てーへんだよ。</param>
		/// <returns></returns>
		private bool functionKey(int key, bool isShift)
		{
			// 非シフトなら書き込み
			if (!isShift)
			{
				// A missing preset array, a slot it does not hold or an empty slot returns false,
				// so the F key falls back to default handling and the script is left unchanged.
				if (goption.PresetScript == null || goption.PresetScript.Length <= key)
					return false;
				// An existing but null slot also counts as empty and leaves the script untouched.
				if (goption.PresetScript[key] == null)
					return false;

				// Loading replaces the whole script text rather than inserting at the caret.
				// refreshSVGView then rebuilds the surface view from the new text.
				txtScript.Text = goption.PresetScript[key];
				refreshSVGView();
			}
			// シフトなら保存
			else
			{
				// Before saving, the preset array is resized to exactly six slots (0 to 5), keeping
				// the scripts it held. This keeps index 5, used by the restore buffer, valid even if
				// the loaded options held fewer entries.
				if (goption.PresetScript == null ||
					goption.PresetScript.Length != 6)
					Array.Resize(ref goption.PresetScript, 6);
				if (scriptsets != null &&
					tabMain.SelectedTab == tpSVG)
				{
					// On the surface tab the lines are first folded back into txtScript; without
					// this, the preset would store stale text.
					rebuildScript();
				}
				// Saving overwrites the slot unconditionally. The shifted F key is always
				// consumed.
				goption.PresetScript[key] = txtScript.Text;
				return true;
			}
			return true;
		}

		/// <summary>
		/// ツールバーボタン押下
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void tBarMain_ButtonClick(object sender,
			System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// 機能のサブルーチン化されていない物以外は
			// コンテキストメニューのハンドラ使用に委譲する
			if (e.Button == tBBConfig)
				this.menuFileConfig_Click(null,null);
			else if (e.Button == tBBGhostConfig)
				this.menuGhostConfig_Click(null,null);
			else if (e.Button == tBBClearH)
				this.clearScript(true);
			else if (e.Button == tBBClearU)
				this.clearScript(false);
			else if (e.Button == tBBDelLine)
				this.menuEditDelLine_Click(null,null);
			else if (e.Button == tBBAddH)
				this.menuEditAddH_Click(null,null);
			else if (e.Button == tBBAddU)
				this.menuEditAddU_Click(null,null);
			else if (e.Button == tBBNext)
				this.menuEditNextLine_Click(null,null);
			else if (e.Button == tBBPrev)
				this.menuEditPrevLine_Click(null,null);
			else if (e.Button == tBBBack)
				this.menuEditPrevSurface_Click(null,null);
			else if (e.Button == tBBForward)
				this.menuEditNextSurface_Click(null,null);
			else if (e.Button == tBBCheck)
				this.menuEditCheck_Click(null,null);
			else if (e.Button == tBBSend)
				this.menuEditSend_Click(null,null);
		}

		/// <summary>
		/// [ファイル][設定][共通設定]
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menuFileConfig_Click(object sender, System.EventArgs e)
		{
			// The dialog receives the current common options and default ghost options. Cancel
			// leaves every setting as it was.
			ConfigDlg dlg = new ConfigDlg();
			dlg.opt = coption;
			dlg.defgopt = defaultgoption;

			DialogResult result = dlg.ShowDialog(this);
			if (result == DialogResult.Cancel)
				return;

			// These change flags compare the old coption with the dialog's result. They must be
			// computed before coption is replaced a few lines below.
			bool GhostTXTChanged = false;
			bool TeikeiMenuChanged = false;
			bool TeikeiListChanged = false;
			bool GhostOptDirChanged = false;
			bool FontChanged = false;

			CommonOption newopt = dlg.opt;
			if (coption.GhostTXTPath != newopt.GhostTXTPath)
				GhostTXTChanged = true;
			if (coption.TeikeiMenuPath != newopt.TeikeiMenuPath)
				TeikeiMenuChanged = true;
			if (coption.TeikeiListPath != newopt.TeikeiListPath)
				TeikeiListChanged = true;
			if (coption.GhostOptDir != newopt.GhostOptDir)
				GhostOptDirChanged = true;
			// A font change counts only when the new name is non-empty, so clearing the font name
			// keeps the current font.
			if (coption.FontName != newopt.FontName &&
				newopt.FontName != null && newopt.FontName != "")
			{
				FontChanged = true;
			}
			this.coption = newopt;
			this.defaultgoption = dlg.defgopt;

			if (FontChanged)
				changeFont(this.coption.FontName);

			// When the dialog changed the default ghost options, they are saved. If the current
			// ghost uses defaults, goption is pointed at the new default object so the edits take
			// effect immediately.
			if (dlg.isChgDefGOpt)
			{
				this.saveDefaultGOption();
				if (this.isDefaultGOption)
					this.goption = this.defaultgoption;
			}

			// A changed option directory only triggers a warning; no files are moved here.
			if (GhostOptDirChanged)
			{
				MessageBox.Show(this,"オプション保存ディレクトリが変更されました。\r\n" +
					"一旦終了し、設定にあわせファイルを移動してから起動することをお勧めします。",
					"警告",MessageBoxButtons.OK,MessageBoxIcon.Information);
			}

			// The flags let the handler reload only what changed: the template menu, the ghost
			// text and the template list.
			OnCommonOptionChange(TeikeiMenuChanged,
				GhostTXTChanged, TeikeiListChanged);
		}

		/// <summary>
		/// [ファイル][設定][ゴースト設定]
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menuGhostConfig_Click(object sender, System.EventArgs e)
		{
			// A ghost with its own options edits them directly. On OK, the template menu is
			// reloaded from the common path and then from the ghost's own path.
			if(!isDefaultGOption)
			{
				GhostConfig dlg = new GhostConfig();
				dlg.opt = this.goption;

				DialogResult result = dlg.ShowDialog(this);

				if (result == DialogResult.OK)
				{
					this.goption = dlg.opt;
					loadTeikeiMenu(coption.TeikeiMenuPath, true);
					loadTeikeiMenu(goption.TeikeiMenuPath, false);
				}
			}else{
				// A ghost without its own options is offered a new option file copied from the
				// shared defaults.
				DialogResult result = MessageBox.Show(this,
					"このゴーストはゴースト別オプションを持っていません。\r\n" +
					"作成しますか？",
					"確認",MessageBoxButtons.YesNo,MessageBoxIcon.Information);

				if (result == DialogResult.Yes)
				{
					// The source is StartupPath/GhostOptDir/default.xml, and the target is the
					// same directory with the loaded file's base name. For example, svgfilename
					// "foo.svg" gives "foo.xml".
					string orig_path = YCommon.PathChanger.Relative2Absolute(
						Application.StartupPath + "/",
						coption.GhostOptDir);
					orig_path = YCommon.PathChanger.Relative2Absolute(
						orig_path + "/",
						"default.xml");
					string target_path = YCommon.PathChanger.Relative2Absolute(
						Application.StartupPath + "/",
						coption.GhostOptDir);
					target_path = YCommon.PathChanger.Relative2Absolute(
						target_path + "/",
						Path.GetFileNameWithoutExtension(svgfilename) + ".xml");

					try
					{
						// File.Copy without an overwrite flag throws if the target already exists.
						// That failure is reported below like any other copy error.
						File.Copy(orig_path, target_path);

					}
					catch (Exception ex)
					{
						debug.Message("ファイルエラー","ゴースト別オプション作成に失敗しました\r\n"+
							ex.Message,this);
						// On a copy failure the method returns early, skipping initAddButton.
						return;
					}

					loadGhostOption(
						Path.GetFileNameWithoutExtension(svgfilename) 
						+ ".xml");
					// After loading the new file, the flag is cleared so the recursive call takes
					// the editing branch and opens the dialog. initAddButton then runs twice on
					// this path: once in the recursive call and once here.
					this.isDefaultGOption = false;
					menuGhostConfig_Click(null,null);
				}else{
					// Declining keeps the ghost on the shared default options.
					this.goption = defaultgoption;
				}
			}

			// Rebuilds the add buttons, since the ghost options may have changed.
			initAddButton();
		}

		/// <summary>
		/// [ファイル][ゴーストメニュー][ゴースト再読み込み]
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menuGhostReload_Click(object sender, System.EventArgs e)
		{
			// Re-reads the ghost text from its configured path.
			this.loadGhostTXT();
		}

		/// <summary>
		/// [ファイル][貼鏡メニュー][任意項目]
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menuTeikei_Click(object sender, System.EventArgs e)
		{
			// Index is the item's position within its parent menu and is used directly into
			// teikeimenu. The list order must therefore match the menu order.
			int index = ((MenuItem)sender).Index;
			TeikeiMenu item = teikeimenu[index];
			// Items starting with "\CHG[" are face-change commands. The text after the
			// five-character prefix, with trailing ']', spaces and tabs trimmed, is the argument.
			// For example, "\CHG[10]" gives "10" and "\CHG[\h]" gives "\h".
			if (item.scripttxt.StartsWith("\\CHG[") &&
				item.scripttxt.Length > 5)
			{
				string surfaceno = item.scripttxt.Substring(5).TrimEnd(
					new char[]{']',' ','\t'});

				// サーフェス入力欄タブなら
				if (tabMain.SelectedTab == tpSVG)
				{
					if (scriptsets.Count == 0)
						return;
					// 選択行
					ScriptSet target = scriptsets[selectedIndex];

					// スコープ切り替え
					if (surfaceno.StartsWith("\\h"))
					{
						target.scopeno = 0;
						this.refreshChain(this.selectedIndex,target);
					}
					else if (surfaceno.StartsWith("\\u"))
					{
						target.scopeno = 1;
						this.refreshChain(this.selectedIndex,target);
					}
					// サーフェス切り替え
					else if (int.TryParse(surfaceno, out index))
					{
						target.surfaceno = index;
					}else{
						debug.Warning("change face script " +
							item.scripttxt + " on " + surfaceno + " is invalid.");
						index = -1;
					}
					// The view refresh and dirty flag happen even for an invalid argument.
					this.setScriptSetView(this.selectedIndex);
					this.dirtyFlag = true;
					return;
				}
				// 直接入力欄なら
				else if (tabMain.SelectedTab == tpText)
				{
					string script;
					if (surfaceno.StartsWith("\\h"))
					{
						script = "\\h";
					}else if (surfaceno.StartsWith("\\u")) 
					{
						script = "\\u";
					}else{
						script = "\\s[" + surfaceno + "]";
					}
					txtScript.SelectedText = script;
					return;
				}
			}
			// Ordinary items, and a change command when neither tab matched, are inserted
			// verbatim. The text tab uses txtScript; any other tab uses the selected line's box.
			TextBoxBase txt;
			if (tabMain.SelectedTab == tpText)
			{
				txt = txtScript;
			}else{
				if (scriptsets.Count == 0)
					return;
				txt = txtSSs[selectedIndex];
			}
			txt.SelectedText = item.scripttxt;
		}

		/// <summary>
		/// [編集][クリア]
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menuEditClearScript_Click(object sender, System.EventArgs e)
		{
			// Uses the parameterless clearScript; the toolbar buttons call the overload with a
			// bool instead.
			clearScript();
		}

		/// <summary>
		/// [編集][一行追加][H欄に追加]
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menuEditAddH_Click(object sender, System.EventArgs e)
		{
			// コンテキストメニューから呼び出されたら
			// 選択されたＴＥＸＴを対象にする
			MenuItem mi = (MenuItem)sender;
			// From the surface context menu, focus first moves to the box the menu was opened on,
			// whose Tag holds its line index. Toolbar calls pass null, which casts to a null
			// MenuItem and skips this step.
			if (mi != null && mi.Parent == cMenuSurface)
			{
				this.ActiveControl = txtSSs[(int)cMenuSurface.SourceControl.Tag];
			}

			// Scope 0 adds an H line; the U handler below passes scope 1.
			this.addLine(0);
		}

		/// <summary>
		/// [編集][一行追加][U欄に追加]
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menuEditAddU_Click(object sender, System.EventArgs e)
		{
			// コンテキストメニューから呼び出されたら
			// 選択されたＴＥＸＴを対象にする
			MenuItem mi = (MenuItem)sender;
			if (mi != null && mi.Parent == cMenuSurface)
			{
				this.ActiveControl = txtSSs[(int)cMenuSurface.SourceControl.Tag];
			}

			this.addLine(1);
		}

		/// <summary>
		/// [編集][一行追加][まとめて追加][各種そーらボタン]
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void addButton_Click(object sender,System.EventArgs e)
		{
			Button btn = (Button)sender;
			// Each add button's Tag holds the scope number handed to addLine.
			this.addLine((int)btn.Tag);
		}

		/// <summary>
		/// [編集][一行削除]
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menuEditDelLine_Click(object sender, System.EventArgs e)
		{
			// コンテキストメニューから呼び出されたら
			// 選択されたＴＥＸＴを対象にする
			MenuItem mi = (MenuItem)sender;
			if (mi != null && mi.Parent == cMenuSurface)
			{
				this.ActiveControl = txtSSs[(int)cMenuSurface.SourceControl.Tag];
			}

			// As with adding, a context-menu call first focuses the clicked line's box before
			// deleting.
			this.deleteLine();
		}

		/// <summary>
		/// [編集][一行移動][下行へ移動]
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menuEditNextLine_Click(object sender, System.EventArgs e)
		{
			// On the last line nothing happens. With no lines and selectedIndex 0, 1 >= 0 also
			// returns.
			if (selectedIndex + 1 >= this.scriptsets.Count)
				return;
			this.ActiveControl = txtSSs[selectedIndex+1];
		}

		/// <summary>
		/// [編集][一行移動][上行へ移動]
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menuEditPrevLine_Click(object sender, System.EventArgs e)
		{
			if (selectedIndex - 1 < 0)
				return;
			// On the first line nothing happens.
			this.ActiveControl = txtSSs[selectedIndex-1];
		}

		/// <summary>
		/// [編集][メニュー][前のサーフェス]
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menuEditPrevSurface_Click(object sender, System.EventArgs e)
		{
			// The ghost's svg object supplies the previous surface number. The selected line's
			// view is then redrawn and the document marked dirty.
			if (scriptsets.Count == 0)
				return;
			ScriptSet ss = scriptsets[selectedIndex];
			ss.surfaceno = svg.GetPrevSurfaceNo(ss.surfaceno);
			this.setScriptSetView(selectedIndex);
			this.dirtyFlag = true;
			// When the sub-script box is visible on the surface tab, rebuildScript keeps it in
			// step with the changed surface.
			if (this.txtSubScript.Visible &&
				tabMain.SelectedTab == tpSVG)
			{
				rebuildScript();
			}
		}

		/// <summary>
		/// [編集][メニュー][次のサーフェス]
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menuEditNextSurface_Click(object sender, System.EventArgs e)
		{
			if (scriptsets.Count == 0)
				return;
			ScriptSet ss = scriptsets[selectedIndex];
			ss.surfaceno = svg.GetNextSurfaceNo(ss.surfaceno);
			this.setScriptSetView(selectedIndex);
			this.dirtyFlag = true;
			if (this.txtSubScript.Visible &&
				tabMain.SelectedTab == tpSVG)
			{
				rebuildScript();
			}

		}

		/// <summary>
		/// [編集][メニュー][サーフェス一覧を開く]
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menuEditShowSurface_Click(object sender,System.EventArgs e)
		{
			// Opens the surface list for the selected line. The next handler passes -1 instead of
			// a line index.
			showSurfaceWindow(this.selectedIndex);
		}

		/// <summary>
		/// [編集][メニュー][サーフェス一覧を開く]
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menuEditChangeFirst_Click(object sender,System.EventArgs e)
		{
			showSurfaceWindow(-1);
		}

		/// <summary>
		/// [編集][メニュー][表示更新]
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menuEditForceRefresh_Click(object sender,System.EventArgs e)
		{
			// On the surface tab the view is redrawn from the text; on the text tab the text is
			// rebuilt from the lines.
			if (tabMain.SelectedTab == tpSVG)
				this.refreshSVGView();
			else if (tabMain.SelectedTab == tpText)
				this.rebuildScript();
		}

		/// <summary>
		/// [編集][チェック]
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menuEditCheck_Click(object sender, System.EventArgs e)
		{
			// rebuildScript runs first so Check reads current lines. The ghost's "sakura" and
			// "unyu" properties are passed as the two names.
			if (tabMain.SelectedTab == tpSVG)
				this.rebuildScript();
			this.Check(txtScript.Text,
				svg.GetProperty("sakura"),
				svg.GetProperty("unyu"));
		}

		/// <summary>
		/// [編集][送信]
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menuEditSend_Click(object sender, System.EventArgs e)
		{
			// When Send returns false (duplicate declined or a send in progress), the counter
			// below is not incremented.
			if (tabMain.SelectedTab == tpSVG)
				this.rebuildScript();
			if (!this.Send(txtScript.Text,
				svg.GetProperty("sakura"),
				svg.GetProperty("unyu")))
				return;

			// 送信回数を計算
			if (this.isDefaultGOption)
			{
				// The counter goes to whichever options object is active, and the label text says
				// which kind of count it is.
				this.defaultgoption.SendTime++;
				this.lblAGKaisu.Text = "その他のゴーストで送信した回数：" +
					this.defaultgoption.SendTime;
			}
			else
			{
				this.goption.SendTime++;
				this.lblAGKaisu.Text = "このゴーストで送信した回数：" +
					this.goption.SendTime;
			}
		}

		/// <summary>
		/// 送信ルーチン
		/// </summary>
		/// <param name="script">送信スクリプト</param>
		/// <param name="ifghost">宛先ゴースト</param>
		/// <returns>多重送信防止か警告で送らなかったときfalse</returns>
		public bool Send(string script, string ifghost,
			string unyuname)
		{
			// The clipboard copy happens first, so even a send blocked by the btnSend.Tag
			// in-progress guard or the duplicate prompt still copies the script.
			if (this.coption.SendCopyClipboard)
				this.setclipboard(script);

			// 多重送信防止
			if (btnSend.Tag != null)
				return false;

			// 警告
			if (this.lastSendScript != null && 
				this.lastSendScript != "" &&
				this.lastSendScript == script)
			{
				// A non-empty script identical to the last one prompts, with No as the default
				// button.
				DialogResult dr = MessageBox.Show("同じものを送信しようとしているようです。送信しますか？",
					"同じことを２度言わせるな警告",MessageBoxButtons.YesNo,MessageBoxIcon.Warning,
					MessageBoxDefaultButton.Button2);
				if (dr == DialogResult.No)
					return false;
			}

			// The script is recorded before the transport runs, so a failed send still counts for
			// the duplicate check.
			lastSendScript = script;

			Client sc;
			// "FINE" uses FINESend and can clear the send-to box. "Client" and every other value
			// fall through to the Client path.
			switch(coption.SendMethod)
			{
				// FINESend
				case "FINE":
					FINESend(script,ifghost,unyuname);
					if (this.coption.ClearSendToAtFINE)
						this.cboSendTo.SelectedIndex = -1;
					break;

				// クライアント
				case "Client":
				default:
					// An empty or null client title uses the Client constructor without a title.
					if (coption.ClientTitle == null ||
						coption.ClientTitle == "")
					{
						sc = new Client(debug);
					}else{
						sc = new Client(coption.ClientTitle, debug);
					}
					if (this.coption.WarningBeforeSend)
						sc.isFinalCheck = true;
					// A client failure shows an error but still returns true, and the notification
					// below is still sent.
					if (!sc.Send(script, ifghost))
					{
						debug.Message("Client Error",
							"クライアントでの送信に失敗しました", this);
					}
					break;
			}

			this.dsstp.Update();
			// After either transport, the dsstp object is updated and an "OnApplicationExist"
			// notification carrying "SARS2" and the target ghost is sent.
			this.dsstp.Notify11("SARS2",null,"OnApplicationExist",
				new string[]{"SARS2",ifghost},false);
			return true;
		}

		/// <summary>
		/// [その他][画面サイズにあわせる]
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menuOtherFit_Click(object sender, System.EventArgs e)
		{
			// cy is the tab control's chrome, the tab height minus the page height. The new height
			// adds the first-surface picture, an add button, the splitter, cy and two line boxes.
			// For example, 100+24+4+26+2*20 gives 194, and the width is fixed at 450.
			int cy = this.tabMain.Height - this.tpSVG.Height;
			int newClientHeight = picFirstSurface.Height +
				btnAddH.Height + 
				splMain.Height + cy + txtSSs[0].Height * 2;

			if (tBarMain.Visible)
				newClientHeight += tBarMain.Height;

			ClientSize = new Size(450,newClientHeight);
		}

		/// <summary>
		/// [その他][最小サイズにする]
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menuOtherMin_Click(object sender, System.EventArgs e)
		{
			// The height is computed as in the fit command, including the toolbar when visible.
			int cy = this.tabMain.Height - this.tpSVG.Height;
			int newClientHeight = picFirstSurface.Height +
				btnAddH.Height + 
				splMain.Height + cy + txtSSs[0].Height * 2;
			if (tBarMain.Visible)
				newClientHeight += tBarMain.Height;

			// もろに決め打ち。
			int newClientWidth = btnAddH.Width + btnAddU.Width +
				btnDelLine.Width + btnClear.Width + btnCheck.Width + 
				btnSend.Width + this.btnFirstHU.Width;
			// The width adds 64 pixels per visible add button. For example, three visible buttons
			// add 192 to the fixed button widths.
			for (int i = 0; i< addButtons.Length;i++)
			{
				if (addButtons[i].Visible)
					newClientWidth += 64;
			}

			ClientSize = new Size(newClientWidth,newClientHeight);
		}

		/// <summary>
		/// [編集][メニュー][ここをチェック]
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menuEditCheckThis_Click(object sender, System.EventArgs e)
		{
			// コンテキストメニューから呼び出されたら
			// 選択されたＴＥＸＴを対象にする
			MenuItem mi = (MenuItem)sender;
			if (mi != null && mi.Parent == cMenuSurface)
			{
				this.ActiveControl = txtSSs[(int)cMenuSurface.SourceControl.Tag];
			}

			// Only the selected line is checked.
			if (scriptsets.Count == 0)
				return;
			List<ScriptSet> s = new List<ScriptSet>();
			s.Add(scriptsets[selectedIndex]);
			this.subCheck(s);
		}

		/// <summary>
		/// [編集][メニュー][ここより上をチェック]
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menuEditCheckUp_Click(object sender, System.EventArgs e)
		{
			// コンテキストメニューから呼び出されたら
			// 選択されたＴＥＸＴを対象にする
			MenuItem mi = (MenuItem)sender;
			if (mi != null && mi.Parent == cMenuSurface)
			{
				this.ActiveControl = txtSSs[(int)cMenuSurface.SourceControl.Tag];
			}

			if (scriptsets.Count == 0)
				return;
			List<ScriptSet> s = new List<ScriptSet>();
			for (int i = 0;i <= selectedIndex; i++)
				s.Add(scriptsets[i]);
			this.subCheck(s);
		}

		/// <summary>
		/// [編集][メニュー][ここより下をチェック]
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menuEditCheckDown_Click(object sender, System.EventArgs e)
		{
			// コンテキストメニューから呼び出されたら
			// 選択されたＴＥＸＴを対象にする
			MenuItem mi = (MenuItem)sender;
			if (mi != null && mi.Parent == cMenuSurface)
			{
				this.ActiveControl = txtSSs[(int)cMenuSurface.SourceControl.Tag];
			}

			if (scriptsets.Count == 0)
				return;
			List<ScriptSet> s = new List<ScriptSet>();
			for (int i = selectedIndex;i < scriptsets.Count; i++)
				s.Add(scriptsets[i]);
			this.subCheck(s);
		}

		/// <summary>
		/// [クライアントを隠す]
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menuOtherHideClient_Click(object sender, System.EventArgs e)
		{
			// The client is asked to move just past the bottom-right corner of the working area.
			// The point returned by Hide is kept in clientp only when it lies inside the working
			// area, so a later Show has an on-screen position.
			Client cl = new Client(debug);
			// 画面外へ移動するのが関の山
			Point nowp = cl.Hide(Screen.GetWorkingArea(this).Right + 1,
				Screen.GetWorkingArea(this).Bottom + 1);
			if (Screen.GetWorkingArea(this).Contains(nowp))
				this.clientp = nowp;
		}

		/// <summary>
		/// [クライアントを表示]
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menuOtherShowClient_Click(object sender, System.EventArgs e)
		{
			Client cl = new Client(debug);
			Rectangle wr = Screen.GetWorkingArea(this);
			// A stored position outside the working area is replaced with the area's top-left
			// corner before the client is shown there.
			if (!wr.Contains(this.clientp))
			{
				this.clientp.X = wr.Left;
				this.clientp.Y = wr.Top;
			}
			cl.Show(this.clientp.X, this.clientp.Y);
		}

		/// <summary>
		/// [ファイル][終了]
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menuFileExit_Click(object sender, System.EventArgs e)
		{
			// Closing goes through the form's normal Close path.
			Close();
		}

		/// <summary>
		/// [ヘルプ][SARS2について]
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menuHelpAbout_Click(object sender, System.EventArgs e)
		{
			FrmAbout about = new FrmAbout();
			// The about text includes the running Application.ProductVersion.
			about.versiontxt = "SARS2 -RELOAD GUNLOCK-\r\n\r\n"+
				"～ さくらとやくざなせりこ達２・\r\n" +
				"\u3000 楽なエディタでラブラブオペレーション…\r\n" +
				"\u3000 あ、でも、がんばらないとろくなことにならないよ ～\r\n" +
				"\r\n"+
				"Sakura and raffish Serikoes RELOAD GUNLOCK\r\n\r\n" +
				"Version " + Application.ProductVersion + "\r\n" +
				"By zalnetix＠cydano\r\n\r\n"+
				"-- Special Thanks to --\r\n"+
				"All SSTP Bottlers\r\n"+
				"Taro Sample (for SVG)\r\n"+
				"Jiro Sample（for Yuka Picture)\r\n"+
				"Hanako Sample(for FINE)\r\n"+
				"Yoko Sample(for Alyu Picture)\r\n";
			about.ShowDialog();
		}

		/// <summary>
		/// プリセット[バッファ呼出]
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menuEditRestoreBuffer_Click(object sender, System.EventArgs e)
		{
			// Loads preset slot 5 into the script. If the slot is missing or null, functionKey
			// returns false and nothing changes.
			functionKey(5,false);
		}

		// ゴーストというよりキャストメニュー
		/// <summary>
		/// ゴースト動的項目・クリック
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void cmenuGhost_Click(object sender, System.EventArgs e)
		{
			MenuItem mi = (MenuItem)sender;
			// Choosing a dynamic ghost item just copies its caption into the ghost combo box.
			cboGhost.Text = mi.Text;
		}

		/// <summary>
		/// キャストメニュー
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menuFileShowGhostMenu_Click(object sender, System.EventArgs e)
		{
			// The menu is shown only when it and its item collection exist.
			if (cmenuGhost != null &&
				cmenuGhost.MenuItems != null)
				cmenuGhost.Show(this,new Point(0,0));
		}
	}

}
