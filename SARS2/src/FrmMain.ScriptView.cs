/*
 * Loads per-ghost settings, phrase menus and tag lists from Shift-JIS text files, and keeps the
 * script in step between the plain text box and the row-based SVG view. refreshSVGView parses
 * txtScript with ScriptParser.reverseParse into scriptsets, firstSurface, firstScope and prefix.
 * rebuildSVGView then lays those rows out on fixed control arrays indexed by row number.
 * rebuildScript goes the other way through makeScript. addLine, deleteLine and refreshChain edit
 * scriptsets and rebuild the view, and most edits set or clear dirtyFlag, which the rest of the
 * form shares along with goption and selectedIndex. updateghosttxt separately reorders a ghost
 * list file, writing a backup first.
 */
#region using

using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

using YCommon;
using SVG;

#endregion

namespace SARS2
{
	/// <summary>
	/// FrmMain の概要の説明です。
	/// </summary>
	public partial class FrmMain : Form
	{
		/// <summary>
		/// Resolves the file name against GhostOptDir, which is itself resolved against the startup
		/// folder. It returns false without touching goption when the name is null or empty or the
		/// file is missing. When loading throws, it falls back to defaultgoption, so
		/// setDefaultGOption must have run before this.
		/// </summary>
		private bool loadGhostOption(string filename)
		{
			if (filename == null || filename.Length == 0)
				return false;

			string path = PathChanger.Relative2Absolute(Application.StartupPath + "/", coption.GhostOptDir);
			path = PathChanger.Relative2Absolute(path + "/", filename);
			if (!File.Exists(path))
				return false;

			try
			{
				goption = (GhostOption)ConfigManager.LoadConfig(path, typeof(GhostOption));
				// prefix is kept beside goption because ScriptParser takes it separately when
				// building and parsing scripts.
				prefix = goption.Prefix;
			}
			catch (Exception e)
			{
				debug.Error("ゴースト別設定ファイルの読み込みに失敗しました");
				Debug.DumpException(e);
				goption = defaultgoption;
				prefix = goption.Prefix;
				return false;
			}
			// Values below 1 are treated as unset and replaced with 2, so a loaded 0 or -1 becomes
			// 2; AddButton gets the same rule.
			if (goption.Scope < 1)
				goption.Scope = 2;
			if( goption.AddButton < 1)
				goption.AddButton = 2;
			return true;
		}

		/// <summary>
		/// Builds the fallback settings. The wait figures are in the units getWaitTag splits into
		/// \w tags, and the surface numbers are the ones getInitScript and refreshChain fall back
		/// on.
		/// </summary>
		private void setDefaultGOption()
		{
			defaultgoption = new GhostOption();
			defaultgoption.DefaultSurfaceH = 0;
			defaultgoption.DefaultSurfaceU = 10;
			defaultgoption.WaitOnChangeHU = 18;
			defaultgoption.NewLineOnChangeSurface = 1;
			defaultgoption.NewLineOnSecondTalk = 2;
			defaultgoption.WaitAtEx = 9;
			defaultgoption.WaitAtMaru = 9;
			defaultgoption.WaitAtTen = 5;
			defaultgoption.WaitChangeUnit = 9;
			defaultgoption.NewLineChangeUnit = 1;
			defaultgoption.WaitOnChangeSurface = 9;
			defaultgoption.Prefix = "\\t";
			defaultgoption.CtrlSpace = "…\\w5";
			defaultgoption.NewLineReplace = "\\w9\\n";
			defaultgoption.SendTime = 0;
			defaultgoption.Scope = 2;
			defaultgoption.DoubleSurface = true;
			defaultgoption.ChainSurface = true;
			defaultgoption.ParseSurface = true;
		}

		/// <summary>
		/// A fresh SVGDef replaces the old one on every call and shares the form's debug logger;
		/// the result is whatever ReadFromFile reports.
		/// </summary>
		bool loadSVG(string filename)
		{
			svg = new SVGDef();
			svg.debug = debug;
			return svg.ReadFromFile(filename);
		}

		/// <summary>
		/// Reads tab-separated lines whose second, third and fourth fields are shortcut, menu name
		/// and script text; the first field is not used. With isClear false, entries merge into the
		/// existing list, so several files can be layered. An empty path returns before the menu is
		/// rebuilt, so the menu keeps its previous items. Any exception is logged as a warning and
		/// skips the menu rebuild.
		/// </summary>
		void loadTeikeiMenu(string path, bool isClear)
		{
			if (teikeimenu == null || isClear)
				teikeimenu = new List<TeikeiMenu>();

			if (path == "")
				return;

			path = PathChanger.Relative2Absolute(Application.StartupPath + "/", path);
			FileInfo fi = null;
			StreamReader sr = null;
			try
			{
				fi = new FileInfo(path);
				sr = new StreamReader(
					fi.Open(FileMode.Open, FileAccess.Read, FileShare.ReadWrite),
					Encoding.GetEncoding("Shift-JIS"));
				string l;
				ShortCutKey sckey = new ShortCutKey();
				int line = 0;
				while ((l = sr.ReadLine()) != null)
				{
					string[] sp = l.Split('\t');
					if (sp.Length >= 4)
					{
						if (sp[3].ToLower() == "clear")	//clear指定がされたら、クリアされるのは過去に読み込んだ項目だけ。元からクリアされる訳ではない
						{
							for (int j = 0; j < teikeimenu.Count; j++)
							{
								if (teikeimenu[j].menuname == sp[2])
								{
									teikeimenu.RemoveAt(j);
								}
							}
						}
						else
						{
							// The first entry with a given menu name wins; later lines with the
							// same name are dropped rather than replacing it.
							bool isFounded = false;
							for (int j = 0; j < teikeimenu.Count; j++)
							{
								if (teikeimenu[j].menuname == sp[2])
								{
									isFounded = true;
									break;
								}
							}
							if (!isFounded)
							{
								TeikeiMenu t = new TeikeiMenu();
								t.shortcutkey = sckey.GetShortCut(sp[1]);
								t.menuname = sp[2];
								t.scripttxt = sp[3];
								teikeimenu.Add(t);
							}
						}
					}
					else
					{
						// Lines with fewer than four fields are reported with a 1-based line
						// number; line counts every line read, including skipped ones.
						debug.Warning("teikei line " + (line + 1) + " ignored.");
					}
					line++;
				}
				// Sorting uses TeikeiMenu's own ordering, so menu positions follow that order and
				// not file order.
				teikeimenu.Sort();
				menuTeikei = new MenuItem[teikeimenu.Count];
				for (int i = 0; i < menuTeikei.Length; i++)
				{
					menuTeikei[i] = new MenuItem();
					menuTeikei[i].Index = i;
					menuTeikei[i].ShowShortcut = true;
					menuTeikei[i].Text = teikeimenu[i].menuname;
					menuTeikei[i].Shortcut = teikeimenu[i].shortcutkey;
					menuTeikei[i].Click += new EventHandler(menuTeikei_Click);
				}
				// The submenu is taken out and re-added at index 2 so that the refilled menu
				// appears in that fixed slot of the main menu.
				menuMain.MenuItems.Remove(menuTeikeis);
				menuTeikeis.Enabled = true;
				menuTeikeis.MenuItems.Clear();
				menuTeikeis.MenuItems.AddRange(menuTeikei);
				menuMain.MenuItems.Add(2, menuTeikeis);
			}
			catch (Exception e)
			{
				debug.Warning("定型句ファイル " + path + " の読み込みに失敗しました：" + e.Message);
			}
			finally
			{
				if (sr != null)
					sr.Close();
			}
		}

		/// <summary>
		/// Reads comma-separated lines into taglist and lstTeikei, stopping after MAXTAGLISTS
		/// lines; extra lines are ignored. Both arrays are reallocated on each call, so unused
		/// slots stay null or 0. Entries starting with \t also become items in the prefix context
		/// menu.
		/// </summary>
		void loadTeikeiList()
		{
			FileInfo fi;
			StreamReader sr = null;
			taglist = new string[MAXTAGLISTS];
			taglistback = new int[MAXTAGLISTS];
			lstTeikei.Items.Clear();
			cMenuPrefix.MenuItems.Clear();
			string path = PathChanger.Relative2Absolute(Application.StartupPath + "/", coption.TeikeiListPath);
			try
			{
				fi = new FileInfo(path);
				sr = new StreamReader(
					fi.Open(FileMode.Open, FileAccess.Read, FileShare.ReadWrite),
					Encoding.GetEncoding("Shift-JIS"));
				string l;
				string[] sp;
				int i = 0;
				lstTeikei.Items.Clear();
				while ((l = sr.ReadLine()) != null && i < MAXTAGLISTS)
				{
					// A line without a comma gives a single field, which is used as the tag with a
					// back count of 0.
					sp = l.Split(',');
					taglist[i] = sp[0];
					taglistback[i] = 0;
					lstTeikei.Items.Add(taglist[i]);
					if (sp[0].StartsWith("\\t"))
					{
						MenuItem m = new MenuItem(sp[0]);
						m.Click += new EventHandler(cmenuPrefixItem_Click);
						cMenuPrefix.MenuItems.Add(m);
					}
					// int.TryParse writes 0 on failure, so a bad second field such as "x" leaves
					// the back count at 0 and only logs a warning.
					if (sp.Length >= 2 && !int.TryParse(sp[1], out taglistback[i]))
					{
						debug.Warning("illegal taglist-backchar " + sp[1] + " at line "+(i+1)+" ignore.");
					}
					i++;
				}
			}
			catch (Exception e)
			{
				debug.Warning("タグリストの読み込みに失敗しました：" + e.Message);
			}
			finally
			{
				if (sr != null)
					sr.Close();
			}
		}

		/// <summary>
		/// On the SVG tab the text is rebuilt first so the comparison sees the rows' current edits.
		/// If the text equals one of the two empty templates, it switches to the other template
		/// without saving. Any other text is saved through functionKey(5, true) and then reset to
		/// the template for the !FirstIsU case.
		/// </summary>
		void clearScript()
		{
			if (tabMain.SelectedTab == tpSVG)
				rebuildScript();

			string firstScript = getInitScript(!goption.FirstIsU);
			string otherScript = getInitScript(goption.FirstIsU);
			if (txtScript.Text == firstScript)
			{
				clearScript(goption.FirstIsU, false);
			}
			else if (txtScript.Text == otherScript)
			{
				clearScript(!goption.FirstIsU, false);
			}
			else
			{
				clearScript(!goption.FirstIsU, true);
			}
		}

		void clearScript(bool isH)
		{
			clearScript(isH, true);
		}

		/// <summary>
		/// When isSave is true, functionKey(5, true) runs before the text is replaced.
		/// refreshSVGView then re-parses the new template so the rows match it, and focus goes to
		/// the first row.
		/// </summary>
		void clearScript(bool isH, bool isSave)
		{
			if (isSave)
			{
				functionKey(5, true);
			}
			txtScript.Text = getInitScript(isH);
			refreshSVGView();
			this.ActiveControl = txtSSs[0];
		}

		string getInitScript(bool isH)
		{
			string s;
			if (goption.DoubleSurface)
			{
				if (isH)
					s = goption.Prefix + "\\u"+getSurfaceTag(goption.DefaultSurfaceU)+"\\h" +getSurfaceTag( goption.DefaultSurfaceH)+getWaitTag(goption.WaitOnChangeHU)+"\\u\\e";
				else
					s = goption.Prefix + "\\h" + getSurfaceTag(goption.DefaultSurfaceH) + "\\u"+getSurfaceTag(goption.DefaultSurfaceU)+getWaitTag(goption.WaitOnChangeHU)+"\\h\\e";
			}
			else
			{
				if (isH)
					s = goption.Prefix + "\\h" + getSurfaceTag(goption.DefaultSurfaceH) + getWaitTag(goption.WaitOnChangeHU) + "\\u\\e";
				else
					s = goption.Prefix + "\\u" + getSurfaceTag(goption.DefaultSurfaceU) + getWaitTag(goption.WaitOnChangeHU) + "\\h\\e";
			}
			return s;
		}

		string getSurfaceTag(int face)
		{
			return "\\s[" + face + "]";
		}

		/// <summary>
		/// Splits a wait into \w tags of WaitChangeUnit, where a unit below 5 is replaced by 9, and
		/// puts any remainder in one last tag. For example, wait 23 with unit 9 gives \w9\w9\w5. A
		/// zero or negative wait yields an empty string.
		/// </summary>
		string getWaitTag(int wait)
		{
			if (wait == 0)
				return "";
			StringBuilder sb = new StringBuilder();
			int w = goption.WaitChangeUnit;
			if (w < 5)
				w = 9;
			while (wait >= w)
			{
				sb.Append("\\w");
				sb.Append(w);
				wait -= w;
			}
			if (wait > 0)
			{
				sb.Append("\\w");
				sb.Append(wait);
			}
			return sb.ToString();
		}

		/// <summary>
		/// On a parse failure, scriptsets and the first-surface state are left as they were, the
		/// user is sent to the text tab, and the row view is not rebuilt. dirtyFlag is cleared on
		/// both paths.
		/// </summary>
		public void refreshSVGView()
		{
			ScriptParser sp = new ScriptParser();
			sp.gopt = goption;
			if (sp.reverseParse(txtScript.Text))
			{
				scriptsets = sp.ss;
				firstSurface = sp.firstSurface;
				firstScope = sp.firstScope;
				prefix = sp.prefix;
			}
			else
			{
				dirtyFlag = false;
				MessageBox.Show(
					this,
					"テキストの分解に失敗しました。\r\nスクリプトが不正な可能性があります。",
					"エラー",
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
				tabMain.SelectedTab = tpText;
				return;
			}
			rebuildSVGView();
			dirtyFlag = false;
		}

		/// <summary>
		/// Shows and fills rows 0 to Count-1, creating their controls on first use, and hides every
		/// row from Count up to MAXCONTROLS-1 so reused controls from a longer script disappear.
		/// </summary>
		private void rebuildSVGView()
		{
			picFirstSurface.Image = frmSelecter.svgpicMain.GetSurface(firstSurface);
			for (int i = 0; i < scriptsets.Count; i++)
			{
				addScriptSetView(i);
				setScriptSetView(i);
			}
			for (int i = scriptsets.Count; i < MAXCONTROLS; i++)
			{
				hideScriptSetView(i);
			}
			// Mono leaves the focus in a hidden row, where .NET moves it on: put it in the last line
			if (tpSVG.ContainsFocus && !ActiveControl.Visible)
				ActiveControl = scriptsets.Count > 0 ? txtSSs[scriptsets.Count - 1] : (Control)tabMain;
		}

		void setScriptSetView(int i)
		{
			ScriptSet t = scriptsets[i];
			picSurfaces[i].Image = frmSelecter.svgpicMain.GetSurface(t.surfaceno);
			switch (t.scopeno)
			{
				case 0:
					btnScopes[i].BackColor = Color.FromArgb(255, 192, 192);
					btnScopes[i].Text = "\\h " + i.ToString("000");
					break;
				case 1:
					btnScopes[i].BackColor = Color.FromArgb(192, 192, 255);
					btnScopes[i].Text = "\\u " + i.ToString("000");
					break;
				default:
					btnScopes[i].BackColor = Color.FromArgb(192, 192, 192);
					btnScopes[i].Text = "\\p[" + t.scopeno + "] " + i.ToString("000");
					break;
			}
			btnScopes[i].Tag = i;
			txtWs[i].Tag = i;
			txtNs[i].Tag = i;
			txtSSs[i].Tag = i;
			chkPs[i].Tag = i;
			lblWs[i].Tag = i;
			lblNs[i].Tag = i;
			picSurfaces[i].Tag = i;

			txtWs[i].Text = t.wait.ToString();
			txtNs[i].Text = t.newline.ToString();
			txtSSs[i].Text = t.script;
			chkPs[i].Checked = t.isplain;
			if (!chkPs[i].Checked)
			{
				chkPs[i].BackColor = Color.FromArgb(192, 192, 192);
			}
			else
			{
				chkPs[i].BackColor = Color.FromArgb(255, 192, 255);
			}

			// Only the row at selectedIndex gets the pale blue text background; every other row is
			// reset to white, because controls are reused across rebuilds.
			if (i == selectedIndex)
				txtSSs[i].BackColor = Color.FromArgb(224, 224, 255);
			else
				txtSSs[i].BackColor = Color.FromArgb(255, 255, 255);
		}

		/// <summary>
		/// Each control is checked for null because rows are created lazily. Controls are hidden
		/// rather than removed so addScriptSetView can show them again.
		/// </summary>
		void hideScriptSetView(int index)
		{
			if (picSurfaces[index] != null)
			{
				picSurfaces[index].Visible = false;
			}
			if (btnScopes[index] != null)
			{
				btnScopes[index].Visible = false;
			}
			if (lblWs[index] != null)
			{
				lblWs[index].Visible = false;
			}
			if (lblNs[index] != null)
			{
				lblNs[index].Visible = false;
			}
			if (txtWs[index] != null)
			{
				txtWs[index].Visible = false;
			}
			if (txtNs[index] != null)
			{
				txtNs[index].Visible = false;
			}
			if (chkPs[index] != null)
			{
				chkPs[index].Visible = false;
			}
			if (txtSSs[index] != null)
			{
				txtSSs[index].Visible = false;
			}
		}

		/// <summary>
		/// top adds AutoScrollPosition.Y, which is zero or negative when the page is scrolled, so a
		/// new row lands in the right place relative to the current scroll. For example, row 3 with
		/// the page scrolled 50 px gives 3*H-50. Controls are created only once per index; reused
		/// controls keep their earlier position.
		/// </summary>
		void addScriptSetView(int index)
		{
			int top = SVGPicture.H * index + tpSVG.AutoScrollPosition.Y;

			if (picSurfaces[index] == null)
			{
				picSurfaces[index] = new PictureBox();
				picSurfaces[index].BackColor = Color.Black;
				picSurfaces[index].Size = new Size(SVGPicture.W, SVGPicture.H);
				picSurfaces[index].TabStop = false;
				picSurfaces[index].Top = top;
				picSurfaces[index].TabIndex = 0;
				picSurfaces[index].MouseDown += new MouseEventHandler(picSurface_MouseDown);
				picSurfaces[index].ContextMenu = cMenuSurface; 
				tTipMain.SetToolTip(
					picSurfaces[index],
					"この行のサーフィスを指定します。右クリックでメニューを表示します。");
				tpSVG.Controls.Add(picSurfaces[index]);
			}

			if (btnScopes[index] == null)
			{
				btnScopes[index] = new Button();
				btnScopes[index].FlatStyle = FlatStyle.Flat;
				btnScopes[index].Size = new Size(80, 24);
				btnScopes[index].Location = new Point(SVGPicture.W, top);
				btnScopes[index].TabIndex = 1;
				btnScopes[index].Click += new EventHandler(btnScope_Click);
				tTipMain.SetToolTip(
					btnScopes[index],
					"この行のスコープを指定します。右クリックで\\h\\u以外のスコープを設定します。");
				btnScopes[index].ContextMenu = cMenuScope;
				tpSVG.Controls.Add(btnScopes[index]);
			}

			if (lblWs[index] == null)
			{
				lblWs[index] = new Label();
				lblWs[index].Size = new Size(24, 20);
				lblWs[index].Text = "\\w";
				lblWs[index].TextAlign = ContentAlignment.MiddleCenter;
				lblWs[index].Location = new Point(SVGPicture.W, top + 24);
				lblWs[index].TabIndex = 2;
				lblWs[index].MouseDown += new MouseEventHandler(lblW_MouseDown);
				tTipMain.SetToolTip(
					lblWs[index],
					"左クリックでウェイト増加、右クリックでウェイト減少します。");
				tpSVG.Controls.Add(lblWs[index]);
			}

			if (lblNs[index] == null)
			{
				lblNs[index] = new Label();
				lblNs[index].Size = new Size(24, 20);
				lblNs[index].Text = "\\n";
				lblNs[index].TextAlign = ContentAlignment.MiddleCenter;
				lblNs[index].Location = new Point(SVGPicture.W, top + 44);
				lblNs[index].TabIndex = 2;
				lblNs[index].MouseDown += new MouseEventHandler(lblN_MouseDown);
				tTipMain.SetToolTip(
					lblNs[index],
					"左クリックで改行増加、右クリックで改行減少します。");
				tpSVG.Controls.Add(lblNs[index]);
			}
			
			if (txtWs[index] == null)
			{
				txtWs[index] = new TextBox();
				txtWs[index].AutoSize = false;
				txtWs[index].Size = new Size(32, 20);
				txtWs[index].Location = new Point(72, 24 + top);
				txtWs[index].TabIndex = 3;
				txtWs[index].TextChanged += new EventHandler(txtW_TextChanged);
				txtWs[index].AutoCompleteMode = AutoCompleteMode.None;
				txtWs[index].AutoCompleteSource = AutoCompleteSource.None;
				txtWs[index].ImeMode = ImeMode.NoControl;
				tTipMain.SetToolTip(
					txtWs[index],
					"この行の前のウェイトを指定します。");
				tpSVG.Controls.Add(txtWs[index]);
			}

			if (txtNs[index] == null)
			{
				txtNs[index] = new TextBox();
				txtNs[index].AutoSize = false;
				txtNs[index].TabIndex = 3;
				txtNs[index].Location = new Point(72, 44 + top);
				txtNs[index].Size = new Size(32, 20);
				txtNs[index].TextChanged += new EventHandler(txtN_TextChanged);
				txtNs[index].AutoCompleteMode = AutoCompleteMode.None;
				txtNs[index].AutoCompleteSource = AutoCompleteSource.None;
				txtNs[index].ImeMode = ImeMode.NoControl;
				tTipMain.SetToolTip(
					txtNs[index],
					"この行の前の改行を指定します。");
				tpSVG.Controls.Add(txtNs[index]);
			}

			if (chkPs[index] == null)
			{
				chkPs[index] = new CheckBox();
				chkPs[index].Appearance = Appearance.Button;
				chkPs[index].BackColor = Color.FromArgb(255, 255, 255);
				chkPs[index].Size = new Size(24, 20);
				chkPs[index].Text = "P";
				chkPs[index].TextAlign = ContentAlignment.MiddleCenter;
				chkPs[index].Location = new Point(104, 24 + top);
				chkPs[index].CheckedChanged += new EventHandler(chkP_CheckedChanged);
				chkPs[index].TabIndex = 4;
				tTipMain.SetToolTip(chkPs[index],
					"押すとこの行を一切加工しないプレーンモードになります。");
				tpSVG.Controls.Add(chkPs[index]);
			}

			if (txtSSs[index] == null)
			{
				txtSSs[index] = new TextBox();
				txtSSs[index].Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
				txtSSs[index].Multiline = true;
				txtSSs[index].ScrollBars = ScrollBars.Vertical;
				// The width leaves the 128 px on the left taken by the picture, button and small
				// boxes, and the right anchor keeps it stretched when the page resizes.
				txtSSs[index].Size = new Size(tpSVG.ClientSize.Width - 128, SVGPicture.H);
				txtSSs[index].Enter += new EventHandler(txtSS_Enter);
				txtSSs[index].TextChanged += new EventHandler(txtSS_TextChanged);
				txtSSs[index].DragEnter += new DragEventHandler(txtScript_DragEnter);
				txtSSs[index].DragDrop += new DragEventHandler(txtScript_DragDrop);
				txtSSs[index].MouseWheel += new MouseEventHandler(txtSS_MouseWheel);
				txtSSs[index].AllowDrop = true;
				txtSSs[index].Location = new Point(128, top);
				txtSSs[index].TabIndex = 5;
				
				// When a font name is configured, the form's current Font.Name is used; otherwise
				// a fixed Japanese font is used. Charset 128 is the GDI Shift-JIS charset.
				if (coption.FontName != null && coption.FontName != "")
					txtSSs[index].Font = new Font(Font.Name, 9.0f, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(128)));
				else
					txtSSs[index].Font = new Font("ＭＳ ゴシック", 9.0f, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(128)));

				txtSSs[index].AutoCompleteMode = AutoCompleteMode.None;
				txtSSs[index].AutoCompleteSource = AutoCompleteSource.None;
				txtSSs[index].ImeMode = ImeMode.NoControl;
				tTipMain.SetToolTip(
					txtSSs[index],
					"この行の喋りの内容を設定します。");
				tpSVG.Controls.Add(txtSSs[index]);
			}

			// Visibility is set for new and reused controls alike, undoing an earlier
			// hideScriptSetView.
			picSurfaces[index].Visible = true;
			btnScopes[index].Visible = true;
			lblWs[index].Visible = true;
			lblNs[index].Visible = true;
			txtWs[index].Visible = true;
			txtNs[index].Visible = true;
			chkPs[index].Visible = true;
			txtSSs[index].Visible = true;
		}

		/// <summary>
		/// Removes the selected row and keeps selectedIndex in range. For example, with 3 rows and
		/// row 2 selected, row 2 is removed and selection moves to 1; an emptied list resets it to
		/// 0.
		/// </summary>
		void deleteLine()
		{
			if (selectedIndex < 0 || selectedIndex >= scriptsets.Count)
				return;

			scriptsets.RemoveAt(selectedIndex);
			if (selectedIndex < 0)
				selectedIndex = 0;
			else if (scriptsets.Count != 0 && selectedIndex >= scriptsets.Count)
				selectedIndex = scriptsets.Count - 1;
			else if (scriptsets.Count == 0)
				selectedIndex = 0;
			rebuildSVGView();
			dirtyFlag = true;
		}

		/// <summary>
		/// Fills in surface, wait and newline for a row about to sit at index, looking only at rows
		/// before it. -9999 marks "no surface found yet". The surface comes from the nearest
		/// earlier row of the same scope when ChainSurface is on, otherwise from firstSurface if
		/// its scope matches, otherwise from getDefaultSurface.
		/// </summary>
		void refreshChain(int index, ScriptSet s)
		{
			bool hasScope = false;
			s.surfaceno = -9999;

			//この命令文と同じスコープの分をさがす
			for (int j = index - 1; j >= 0; j--)
			{
				if (s.scopeno == scriptsets[j].scopeno)
				{
					if (goption.ChainSurface)
						s.surfaceno = scriptsets[j].surfaceno;
					
					hasScope = true;
					break;
				}
			}
			if (s.surfaceno == -9999)
			{
				if (firstScope == s.scopeno && firstSurface != -9999 && goption.ChainSurface)
					s.surfaceno = firstSurface;
				else
					s.surfaceno = getDefaultSurface(s.scopeno);
			}

			//対話交換のウェイト設定
			s.wait = 0;
			s.newline = 0;
			if (index == 0)	//先頭なら除く
			{
				return;
			}
			// With defaults and rows [h, u], adding an h row at index 2 gives wait 18. It also
			// gives newline 2 because h spoke earlier, and row 0's surface. A same-scope row
			// instead gets wait 9 and newline 1.
			if (scriptsets[index - 1].scopeno != s.scopeno)		//スコープが違うなら変更ウェイトと変更改行
			{
				s.wait = goption.WaitOnChangeHU;
				if (hasScope)
					s.newline = goption.NewLineOnSecondTalk;
			}
			else	//スコープが同じならサーフィス変更と改行
			{
				s.wait = goption.WaitOnChangeSurface;
				s.newline = goption.NewLineOnChangeSurface;
			}
		}

		/// <summary>
		/// Inserts the new row just after the selected one. On an empty list, selectedIndex becomes
		/// -1 so the row goes to position 0. A non-empty list with no valid selection adds nothing.
		/// refreshChain runs before insertion so it sees only the rows ahead of the new position.
		/// </summary>
		void addLine(int scope)
		{
			if (scriptsets.Count == 0)
				selectedIndex = -1;
			else if (selectedIndex < 0 || selectedIndex >= scriptsets.Count)
				return;

			ScriptSet s = new ScriptSet();
			s.scopeno = scope;
			refreshChain(selectedIndex + 1, s);
			if (selectedIndex + 1 == scriptsets.Count)
				scriptsets.Add(s);
			else
				scriptsets.Insert(selectedIndex + 1, s);

			//表示の更新
			rebuildSVGView();

			//フォーカスを移動
			this.ActiveControl = txtSSs[selectedIndex + 1];
			dirtyFlag = true;
		}

		/// <summary>
		/// Builds the text from the current rows, first surface and prefix, then overwrites
		/// txtScript with the result, which is the reverse of refreshSVGView.
		/// </summary>
		public void rebuildScript()
		{
			ScriptParser sp = new ScriptParser();
			sp.firstSurface = firstSurface;
			sp.firstScope = firstScope;
			sp.ss = scriptsets;
			sp.gopt = goption;
			sp.prefix = prefix;
			txtScript.Text = sp.makeScript();
			dirtyFlag = false;
		}

		/// <summary>
		/// Index -1 edits the first surface and is ignored unless DoubleSurface is on. Window
		/// geometry and number styles are pushed from goption into the selector and copied back
		/// after the dialog closes, even on cancel, so they persist between uses.
		/// </summary>
		void showSurfaceWindow(int index)
		{
			if (index == -1 && !goption.DoubleSurface)
				return;

			DialogResult r;

			int wndindex = 0;
			if (index == -1)
				wndindex = svg.GetSpriteId(firstSurface);
			else
				wndindex = svg.GetSpriteId(scriptsets[index].surfaceno);
				
			frmSelecter.selectedindex = wndindex;
			frmSelecter.location = goption.FaceWindowPosition;
			frmSelecter.size = goption.FaceWindowSize;
			frmSelecter.isFit = goption.FitSelector;
			frmSelecter.svgpicMain.SpriteNumberStyle = goption.SpriteNumberStyle;
			frmSelecter.svgpicMain.SurfaceNumberStyle = goption.SurfaceNumberStyle;
			frmSelecter.svgpicMain.SeqAnimeStyle = goption.SequentialAnimeStyle;
			frmSelecter.parent = this;
			r = frmSelecter.ShowDialog(this);
			goption.FaceWindowSize = frmSelecter.ClientSize;
			goption.FaceWindowPosition = frmSelecter.Location;
			goption.SpriteNumberStyle = frmSelecter.svgpicMain.SpriteNumberStyle;
			goption.SurfaceNumberStyle = frmSelecter.svgpicMain.SurfaceNumberStyle;
			goption.SequentialAnimeStyle = frmSelecter.svgpicMain.SeqAnimeStyle;
			initAnime();

			if (r != DialogResult.OK)
				return;

			//自由選択窓で選択された場合
			if (index == -1)
			{
				firstSurface = frmSelecter.surfaceno;
				picFirstSurface.Image = frmSelecter.svgpicMain.GetSurface(firstSurface);
			}
			else
			{
				// On the SVG tab, a caret at position 0 changes the row's own surface and restores
				// the selection that setScriptSetView would disturb. Elsewhere in the row, a tag
				// such as \s[5] is inserted at the caret. On the text tab, the tag goes into
				// txtScript.
				if (tabMain.SelectedTab == tpSVG)
				{
					if(txtSSs[index].SelectionStart == 0)
					{
						int s = txtSSs[index].SelectionStart;
						int l = txtSSs[index].SelectionLength;
						ScriptSet t = scriptsets[index];
						t.surfaceno = frmSelecter.surfaceno;
						setScriptSetView(index);
						txtSSs[index].SelectionStart = s;
						txtSSs[index].SelectionLength = l;
					}
					else
					{
						txtSSs[index].SelectedText = getSurfaceTag(frmSelecter.surfaceno);
					}
				}
				else
				{
					txtScript.SelectedText = getSurfaceTag(frmSelecter.surfaceno);
				}
			}
			dirtyFlag = true;

			if (txtSubScript.Visible && tabMain.SelectedTab == tpSVG)
			{
				//サブスクリプト再生成
				rebuildScript();
			}
		}

		/// <summary>
		/// Moves every line after the first that contains ghostname to just after the last line so
		/// far without "GHOST". For example, ["[HEADER]", "GHOST a", "GHOST b"] with "b" becomes
		/// ["[HEADER]", "GHOST b", "GHOST a"]. A read failure shows a message and writes nothing.
		/// </summary>
		void updateghosttxt(string ghostname)
		{
			FileInfo fi;
			StreamReader sr = null;
			List<string> lines = new List<string>();
			string line;
			try
			{
				fi = new FileInfo(ghosttxtfilename);
				sr = new StreamReader(
					fi.Open(FileMode.Open, FileAccess.Read, FileShare.Read),
					Encoding.GetEncoding("Shift-JIS"));

				while ((line = sr.ReadLine()) != null)
				{
					lines.Add(line);
				}
				sr.Close();
			}
			catch (Exception e)
			{
				if (sr != null)
					sr.Close();
				debug.Message("ゴースト設定ファイル読み込み失敗", "パス" + ghosttxtfilename + " が不正です。：" + e.Message, this);
				return;
			}

			int maxh = 0;
			for (int i = 0; i < lines.Count; i++)
			{
				string c = lines[i];
				if (c.IndexOf("GHOST") == -1)
				{
					maxh = i;
				}
				if (c.IndexOf(ghostname) != -1 && i != 0)
				{
					lines.RemoveAt(i);
					lines.Insert(maxh + 1, c);
				}
			}
			StreamWriter sw = null;
			try
			{
				// A copy named ghost.bak is made in the same folder before FileMode.Create
				// truncates and rewrites the file. The return still runs the finally block, which
				// closes the writer.
				string bakfile = fi.DirectoryName + "\\ghost.bak";
				fi.CopyTo(bakfile, true);

				FileInfo fi2 = new FileInfo(ghosttxtfilename);

				sw = new StreamWriter(
					fi2.Open(FileMode.Create, FileAccess.Write, FileShare.ReadWrite),
					Encoding.GetEncoding("Shift-JIS"));
				for (int i = 0; i < lines.Count; i++)
				{
					sw.WriteLine(lines[i]);
				}
				return;
			}
			catch (Exception e)
			{
				debug.Message(
					"ゴースト設定ファイル書き換え失敗",
					"ゴースト設定ファイルの更新に失敗しました。\r\n" + e.Message,
					this);
			}
			finally
			{
				if (sw != null)
					sw.Close();
			}
		}

		/// <summary>
		/// Builds a script from the given rows with -9999 as first surface and scope, so no leading
		/// surface is emitted. It passes the script to Check together with the svg "sakura" and
		/// "unyu" properties.
		/// </summary>
		void subCheck(List<ScriptSet> ss)
		{
			ScriptParser sp = new ScriptParser();
			sp.firstSurface = -9999;
			sp.firstScope = -9999;
			sp.ss = ss;
			sp.gopt = goption;
			sp.prefix = prefix;
			string checkScript = sp.makeScript();
			Check(checkScript, svg.GetProperty("sakura"), svg.GetProperty("unyu"));
		}
	}
}
