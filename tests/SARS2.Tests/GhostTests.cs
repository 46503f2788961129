/*
 * The tests drive FrmMain end to end through Ui.Editor and check what it shows, writes and starts:
 * ghost switching and list sorting, the phrase and tag menus, drops, show mode, file editing and
 * reloading, the link menu, window sizing, the tray and outside tools. Controls and private
 * handlers are reached by field or method name through Ui.Get and Ui.Call. Tests that rewrite the
 * ghost list work on a private copy made by GhostList, and files they create beside Ui.Dir are
 * deleted in finally blocks so later tests start without them. Outside programs are shell scripts
 * from Program, whose start is seen through WaitFor on a marker file.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using SARS2;
using Xunit;

/// <summary>
/// Choosing and reloading ghosts, the phrase menu, tag list, prefix,
/// surface table and drops, the show mode, the files edited from the menu, the link menu, the window
/// and the outside tools.
/// </summary>
public class GhostTests
{
	/// <summary>
	/// Ghost lists are written and read back with this same encoding, so whole lines compare equal
	/// after the editor rewrites the list.
	/// </summary>
	static readonly Encoding Sjis = Encoding.GetEncoding("Shift-JIS");
	/// <summary>
	/// Whole ghost-list lines kept as constants, so the sort test can compare the rewritten file
	/// line by line against them.
	/// </summary>
	const string Ghost3 = "GHOST,テスト三,うにゅ三,\"test3.txt\"";
	const string Ghost1 = "GHOST,テスト一,うにゅ一,\"test1.txt\"";

	/// <summary>
	/// The timer, link, option and trace files the tests check are resolved here, which is why
	/// tests that create them delete them again.
	/// </summary>
	static string At(string rel) { return Path.Combine(Ui.Dir, rel); }

	static T Get<T>(FrmMain f, string field) { return Ui.Get<T>(f, field); }

	/// <summary>
	/// First throws when no item has that text, so a missing menu entry fails the test at the
	/// lookup itself.
	/// </summary>
	static MenuItem Item(Menu m, string text) { return m.MenuItems.Cast<MenuItem>().First(i => i.Text == text); }

	/// <summary>
	/// Item texts in menu order; separators come out as "-".
	/// </summary>
	static string[] Texts(Menu m) { return m.MenuItems.Cast<MenuItem>().Select(i => i.Text).ToArray(); }

	/// <summary>A ghost's own options: the editor's defaults (setDefaultGOption) and what the test gives.</summary>
	static GhostOption Own(string surfaceTable = null, string teikei = null, string prefix = "\\t", int sendTime = 0)
	{
		// The first test gives sendTime 3 and prefix \_q here, so the counter and prefix it reads
		// on choosing テスト一 come from this object.
		return new GhostOption
		{
			DefaultSurfaceU = 10, WaitOnChangeHU = 18, WaitChangeUnit = 9, Prefix = prefix, Scope = 2, AddButton = 2,
			DoubleSurface = true, ChainSurface = true, ParseSurface = true,
			SurfaceTablePath = surfaceTable, TeikeiMenuPath = teikei, SendTime = sendTime,
		};
	}

	/// <summary>A writable copy of the test ghosts in a temp folder; its ghost list holds these lines.</summary>
	static string GhostList(params string[] lines)
	{
		// A fresh GUID in "N" form (32 hex digits) keeps each run's folder apart from any other.
		string dir = Path.Combine(Path.GetTempPath(), "ghost-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		// Only the top-level files of data/svg are copied; the whole folder is deleted by each
		// caller's finally block.
		foreach (string f in Directory.GetFiles(At("data/svg"))) File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
		string list = Path.Combine(dir, "ghost.txt");
		WriteLines(list, lines);
		return list;
	}

	static void WriteLines(string file, params string[] lines)
	{
		// Every line, the last included, ends in CRLF; Shift-JIS has no preamble, so the file
		// holds only the lines' bytes.
		File.WriteAllText(file, string.Concat(lines.Select(l => l + "\r\n")), Sjis);
	}

	/// <summary>An executable that writes its arguments to marker: an outside program that can be seen starting.</summary>
	static void Program(string path, string marker)
	{
		// The marker path is single-quoted inside the script; echo "$@" writes an empty line when
		// there are no arguments, which WaitFor trims to "".
		File.WriteAllText(path, "#!/bin/sh\necho \"$@\" > '" + marker + "'\n");
		// Waiting for chmod to exit makes sure the script is executable before any test asks the
		// editor to start it.
		Process.Start("chmod", "+x \"" + path + "\"").WaitForExit();
	}

	static string WaitFor(string marker)
	{
		// Checks up to 100 times with Ui.Pump(2) between checks; if the marker never shows up,
		// ReadAllText below throws FileNotFoundException and the test fails.
		for (int i = 0; i < 100 && !File.Exists(marker); i++) Ui.Pump(2);
		// The shell's redirect creates the marker before echo has written into it, so a short
		// pause lets the text land before it is read.
		Thread.Sleep(100);
		return File.ReadAllText(marker).Trim();
	}

	static void Drop(FrmMain f, TextBox t, object data)
	{
		// Effect starts as None, so finding All after DragEnter shows the handler accepted this
		// kind of data.
		DragEventArgs e = new DragEventArgs(new DataObject(data), 0, 0, 0, DragDropEffects.All, DragDropEffects.None);
		// Both handlers get the target text box as sender, which decides where the dropped text
		// goes.
		Ui.Call(f, "txtScript_DragEnter", t, e);
		Assert.Equal(DragDropEffects.All, e.Effect);
		Ui.Call(f, "txtScript_DragDrop", t, e);
	}

	static List<ScriptSet> Lines(FrmMain f) { return Get<List<ScriptSet>>(f, "scriptsets"); }

	static TextBox Line(FrmMain f, int i) { return Get<TextBox[]>(f, "txtSSs")[i]; }

	// ---------------------------------------------------------------- ghosts

	[Fact]
	public void ChoosingAGhostLoadsItsDefinitionOptionsAndPage()
	{
		Ui.Editor(new CommonOption(), f =>
		{
			// The selector's picture, whose bitmap width shows the chosen ghost's definition was
			// drawn.
			SVG.SVGPicture pic = Get<FrmSelecter>(f, "frmSelecter").svgpicMain;
			// the combo box: テスト一 (SVG1) with its own option file and surface table
			f.cboGhost.SelectedIndex = 1;
			Assert.Equal("SVG1", f.svg.GetProperty("version"));
			Assert.Equal(192, pic.SVGBitmap.Width);
			Assert.NotNull(Get<PictureBox>(f, "picFirstSurface").Image);
			Assert.Equal("\\_q", Get<TextBox>(f, "txtPrefix").Text);
			Assert.Equal("このゴーストで送信した回数：3", Get<Label>(f, "lblAGKaisu").Text);
			TabControl table = Get<TabControl>(f, "tabSurfaceTable");
			Assert.Equal(new[] { "さくら", "うにゅう" }, table.TabPages.Cast<TabPage>().Select(p => p.Text));
			Assert.Equal(new object[] { "10,普通", "11,*" }, ((ListBox)table.TabPages[1].Controls[0]).Items.Cast<object>());
			Assert.StartsWith("テスト一＆うにゅ一", Get<Label>(f, "lblAGGhostName").Text);
			LinkLabel svgFile = Get<LinkLabel>(f, "lblAGSVGFile");
			Assert.EndsWith("test1.txt", svgFile.Text);
			// its link: Mono cannot hand the file to another program; that is reported, not a fault
			Ui.Call(svgFile, "OnLinkClicked", new LinkLabelLinkClickedEventArgs(svgFile.Links[0]));
			Assert.True(svgFile.Links[0].Visited);
			f.tabMain.SelectedTab = Get<TabPage>(f, "tpGhost");
			Get<Button>(f, "btnAGReset").PerformClick();

			// the ゴースト menu: テスト三 (SVG3) has no option file: the defaults; テスト一's file is saved on leaving
			Item(Get<MenuItem>(f, "menuGhost"), "テスト三").PerformClick();
			Assert.Equal("テスト三", f.cboGhost.Text);
			Assert.Equal(8, f.svg.Count);
			Assert.Empty(table.TabPages);                         // none of テスト一's surface table left
			Assert.Equal("\\t", Get<TextBox>(f, "txtPrefix").Text);
			Assert.Equal("その他のゴーストで送信した回数：0", Get<Label>(f, "lblAGKaisu").Text);
			Assert.Equal("テスト三＆うにゅ三（テストゴースト）", Get<Label>(f, "lblAGGhostName").Text);
			Assert.Equal("つくったひと：SARS2チーム", Get<Label>(f, "lblAGCraftman").Text);
			Assert.Equal("配布場所：テストの配布場所", Get<LinkLabel>(f, "lblAGURL").Text);
			// The ghost was started with SendTime 3; after btnAGReset and leaving テスト一, the option
			// file saved on leaving holds 0.
			Assert.Equal(0, ((GhostOption)YCommon.ConfigManager.LoadConfig(At("test1.xml"), typeof(GhostOption))).SendTime);

			// Ctrl+G: the cast menu pops up with the ghosts (Mono's Show waits while it is up); choosing one loads it
			ContextMenu cast = Get<ContextMenu>(f, "cmenuGhost");
			string[] shown = null;
			// Show does not return while the menu is up, so the click and Hide are posted with
			// BeginInvoke to run from the message loop and let ProcessDialogKey come back.
			cast.Popup += delegate
			{
				shown = Texts(cast);
				f.BeginInvoke((MethodInvoker)delegate { Item(cast, "テスト一").PerformClick(); Ui.Call(cast, "Hide"); });
			};
			// Ctrl+G returns true once the menu has been shown, chosen from and hidden.
			Assert.True((bool)Ui.Call(f, "ProcessDialogKey", Keys.Control | Keys.G));
			Assert.Equal(new[] { "テスト三", "テスト一" }, shown);
			Assert.Equal("SVG1", f.svg.GetProperty("version"));
		}, "test1.xml", Own("data/main/surface.txt", prefix: "\\_q", sendTime: 3));
	}

	[Fact]
	public void SortGhostTXTMovesTheChosenGhostUpAndKeepsABackup()
	{
		string list = GhostList("ゴースト一覧", Ghost3, Ghost1);
		byte[] before = File.ReadAllBytes(list);
		try
		{
			// Choosing index 1 (テスト一) with SortGhostTXT on rewrites the list before the editor is
			// closed.
			Ui.Editor(new CommonOption { GhostTXTPath = list, SortGhostTXT = true }, f => f.cboGhost.SelectedIndex = 1);
			// The header line stays first and the chosen ghost moves above テスト三.
			Assert.Equal(new[] { "ゴースト一覧", Ghost1, Ghost3 }, File.ReadAllLines(list, Sjis));
			// ghost.bak holds the list's bytes from before the sort.
			Assert.Equal(before, File.ReadAllBytes(Path.Combine(Path.GetDirectoryName(list), "ghost.bak")));
		}
		finally { Directory.Delete(Path.GetDirectoryName(list), true); }
	}

	[Fact]
	public void GhostReloadReadsTheListAgain()
	{
		string list = GhostList(Ghost3);
		try
		{
			Ui.Editor(new CommonOption { GhostTXTPath = list }, f =>
			{
				Assert.Single(f.cboGhost.Items);
				// The list gets a second ghost only after start, so the one-item combo box proves
				// nothing was reloaded yet.
				WriteLines(list, Ghost3, Ghost1);
				Get<MenuItem>(f, "menuGhostReload").PerformClick();
				Assert.Equal(new[] { "テスト三", "テスト一" }, f.cboGhost.Items.Cast<Ghost>().Select(g => g.name));
				// The cast menu is rebuilt along with the combo box by the same reload.
				Assert.Equal(new[] { "テスト三", "テスト一" }, Texts(Get<ContextMenu>(f, "cmenuGhost")));
				Item(Get<MenuItem>(f, "menuGhost"), "テスト一").PerformClick();
				Assert.Equal("SVG1", f.svg.GetProperty("version"));
			});
		}
		finally { Directory.Delete(Path.GetDirectoryName(list), true); }
	}

	// ---------------------------------------------------------------- phrases, tags, prefix, table, drops

	[Fact]
	public void PhraseMenuInsertsItsTextAndChangesScopeOrSurface()
	{
		Ui.Editor(new CommonOption { DefaultGhost = "テスト三", TeikeiMenuPath = "data/main/teikei.txt" }, f =>
		{
			// the common file, then the ghost's: おわかれ cleared, あいさつ kept from the common one
			MenuItem menu = Get<MenuItem>(f, "menuTeikeis");
			// Sorted ordinally because only which phrases are offered is checked here, not their
			// order.
			Assert.Equal(new[] { "あいさつ", "うにゅう側へ", "ゴースト専用", "照れ顔" }, Texts(menu).OrderBy(s => s, StringComparer.Ordinal));
			Assert.Equal(Shortcut.CtrlQ, Item(menu, "あいさつ").Shortcut);

			// line view: \CHG[n] sets the line's surface, \CHG[\u] its scope; text goes in at the caret
			f.tabMain.SelectedTab = f.tpText;
			f.txtScript.Text = "\\h\\s[0]あ\\u\\s[10]い\\e";
			f.tabMain.SelectedTab = f.tpSVG;
			f.ActiveControl = Line(f, 0);
			Item(menu, "照れ顔").PerformClick();
			// 照れ顔 changes the selected line's surface number to 1 without touching its text.
			Assert.Equal(1, Lines(f)[0].surfaceno);
			Item(menu, "うにゅう側へ").PerformClick();
			Assert.Equal(1, Lines(f)[0].scopeno);
			f.tabMain.SelectedTab = f.tpText;                     // the script follows
			Assert.Equal("\\u\\s[10]あい\\e", f.txtScript.Text);
			f.tabMain.SelectedTab = f.tpSVG;
			Line(f, 0).SelectionStart = Line(f, 0).TextLength;
			Item(menu, "あいさつ").PerformClick();
			// The caret was put at the end of "あ", so the phrase text lands after it.
			Assert.Equal("あこんにちは", Line(f, 0).Text);

			// text view: \CHG gives the tags; the shortcuts reach the menu
			f.tabMain.SelectedTab = f.tpText;
			f.txtScript.Text = "";
			Item(menu, "照れ顔").PerformClick();
			Item(menu, "うにゅう側へ").PerformClick();
			// A key message for the form's handle; ProcessCmdKey then decides from the Keys value
			// passed beside it.
			Message m = Message.Create(f.Handle, 0x100, IntPtr.Zero, IntPtr.Zero);
			Assert.True((bool)Ui.Call(f, "ProcessCmdKey", m, Keys.Control | Keys.Q));
			Assert.True((bool)Ui.Call(f, "ProcessCmdKey", m, Keys.F8));
			Assert.Equal("\\s[1]\\uこんにちはテスト三です", f.txtScript.Text);
		}, "test3.xml", Own(teikei: "data/main/teikei_ghost.txt"));
	}

	[Fact]
	public void TagListSetsThePrefixOrInsertsTagsAroundTheCaret()
	{
		Ui.Editor(new CommonOption { DefaultGhost = "テスト三", TeikeiListPath = "data/main/taglist.txt" }, f =>
		{
			ListBox tags = Get<ListBox>(f, "lstTeikei");
			TextBox prefix = Get<TextBox>(f, "txtPrefix");
			Assert.Equal(new object[] { "\\t\\_q", "\\_q\\_q", "\\w9" }, tags.Items.Cast<object>());

			// \t... sets the prefix, which leads the script made from the lines
			tags.SelectedIndex = 0;
			// Choosing a \t tag sets the prefix field instead of inserting into a line.
			Assert.Equal("\\t\\_q", prefix.Text);
			tags.SelectedIndex = 2;
			// A tag that is not a prefix goes to the end of the selected line.
			Assert.EndsWith("\\w9", Line(f, Get<int>(f, "selectedIndex")).Text);
			f.tabMain.SelectedTab = f.tpText;
			Assert.StartsWith("\\t\\_q\\", f.txtScript.Text);

			// the prefix field's right-click menu offers the \t tags; 初 puts back the ghost's own
			ContextMenu menu = Get<ContextMenu>(f, "cMenuPrefix");
			// Only the tags that start with \t are offered for the prefix.
			Assert.Equal(new[] { "\\t\\_q" }, Texts(menu));
			prefix.Text = "";
			menu.MenuItems[0].PerformClick();
			Assert.Equal("\\t\\_q", prefix.Text);
			Get<Button>(f, "btnPrefixClear").PerformClick();
			// btnPrefixClear puts back the ghost's own prefix, \t from Own's default.
			Assert.Equal("\\t", prefix.Text);

			// back-characters: a selection ends up inside the tag; else the caret goes back into it
			f.txtScript.Text = "abc";
			f.txtScript.SelectAll();
			tags.SelectedIndex = 1;
			// "abc" was all selected, so the pair \_q\_q ends up around it.
			Assert.Equal("\\_qabc\\_q", f.txtScript.Text);
			f.txtScript.Text = "abc";
			f.txtScript.SelectionStart = 3;
			tags.SelectedIndex = 2;
			tags.SelectedIndex = 1;
			f.txtScript.SelectedText = "X";
			// Traced: caret at 3 gives "abc\w9" with the caret after it; \_q\_q goes in with the
			// caret between the two halves, where X is typed.
			Assert.Equal("abc\\w9\\_qX\\_q", f.txtScript.Text);
		});
	}

	[Fact]
	public void SurfaceTableAndDropsInsertAtTheCaret()
	{
		Ui.Editor(new CommonOption { DefaultGhost = "テスト三" }, f =>
		{
			// a drop on a line goes into that line
			Drop(f, Line(f, 0), "あ");
			Assert.Equal("あ", Line(f, 0).Text);

			f.tabMain.SelectedTab = f.tpText;
			f.txtScript.Text = "";
			TabControl table = Get<TabControl>(f, "tabSurfaceTable");
			((ListBox)table.TabPages[1].Controls[0]).SelectedIndex = 1;
			// The entry "11,*" on the second tab inserts \s[11] into the text view.
			Assert.Equal("\\s[11]", f.txtScript.Text);
			// (Mono's Focus() then selects the whole text; the user clicks at its end)
			f.txtScript.SelectionStart = f.txtScript.TextLength;
			Drop(f, f.txtScript, "http://127.0.0.1/a");
			Drop(f, f.txtScript, "ただの文");
			Drop(f, f.txtScript, new[] { "一" });
			// A URL is wrapped in \URL[...], plain text goes in as it is, and a string array gets
			// a newline after its item.
			Assert.Equal("\\s[11]\\URL[http://127.0.0.1/a]ただの文一\n", f.txtScript.Text);

			DragEventArgs e = new DragEventArgs(new DataObject(new System.Drawing.Bitmap(1, 1)), 0, 0, 0, DragDropEffects.All, DragDropEffects.All);
			Ui.Call(f, "txtScript_DragEnter", f.txtScript, e);
			// A bitmap is refused on DragEnter, so no drop would follow.
			Assert.Equal(DragDropEffects.None, e.Effect);
		}, "test3.xml", Own("data/main/surface.txt"));
	}

	// ---------------------------------------------------------------- show mode

	[Fact]
	public void ShowModeSwitchesBetweenTagListAndTheLiveScript()
	{
		Ui.Editor(new CommonOption { DefaultGhost = "テスト三", ShowMode = 1 }, f =>
		{
			ListBox tags = Get<ListBox>(f, "lstTeikei");
			TextBox live = Get<TextBox>(f, "txtSubScript");
			Assert.True(live.Visible);
			Assert.False(tags.Visible);
			// In show mode 1 the live box mirrors the text view and the tag list is hidden.
			Assert.Equal(f.txtScript.Text, live.Text);
			Line(f, 0).Text = "こんにちは";
			// Editing a line updates the live box right away.
			Assert.Contains("こんにちは", live.Text);

			Get<Button>(f, "btnSwitchShowMode").PerformClick();
			Assert.True(tags.Visible);
			Assert.False(live.Visible);
			Line(f, 0).Text = "さようなら";
			Get<MenuItem>(f, "menuOtherSwitchShowMode").PerformClick();
			Assert.True(live.Visible);
			// Text typed while the tag list was showing appears once the live box is back.
			Assert.Contains("さようなら", live.Text);
		});
	}

	// ---------------------------------------------------------------- edit and reload

	[Fact]
	public void EditCreatesAMissingAlarmOrLinkFileAndOpensIt()
	{
		string timer = At("timer.txt"), link = At("link.txt");
		File.Delete(timer);
		File.Delete(link);
		try
		{
			Ui.Editor(new CommonOption { TeikeiListPath = "data/main/taglist.txt", WarningLog = true }, f =>
			{
				Get<MenuItem>(f, "menuFileEditAlarm").PerformClick();
				Get<MenuItem>(f, "menuFileEditLink").PerformClick();
				Get<MenuItem>(f, "menuFileEditTeikei").PerformClick();	// opens the tag list (it exists): not created
			});
			// Both files are created empty before being opened.
			Assert.Equal(0, new FileInfo(timer).Length);
			Assert.Equal(0, new FileInfo(link).Length);
			// Mono opens no editor for a .txt (Process.Start throws "Access denied"): the editor logs it
			string log = File.ReadAllText(At("trace.log"));
			// The failure to open them is written to trace.log because WarningLog is on.
			Assert.Contains("menuFileEditAlarm try failure", log);
			Assert.Contains("menuFileEditLink try failure", log);
		}
		finally { File.Delete(timer); File.Delete(link); }
	}

	[Fact]
	public void ReloadReadsTheTagListAlarmsAndLinksAgain()
	{
		string list = GhostList(Ghost3), tagFile = Path.Combine(Path.GetDirectoryName(list), "taglist.txt");
		string timer = At("timer.txt"), link = At("link.txt");
		File.Copy(At("data/main/taglist.txt"), tagFile);
		File.Delete(link);
		File.Delete(timer);
		Ui.Seen.Clear();
		try
		{
			Ui.Editor(new CommonOption { TeikeiListPath = tagFile }, f =>
			{
				ListBox tags = Get<ListBox>(f, "lstTeikei");
				tags.SelectedIndex = 2;
				WriteLines(tagFile, "\\t\\_q", "\\e");
				Get<MenuItem>(f, "menuFileReloadTeikei").PerformClick();
				// The reload replaces the list items with the file's two lines.
				Assert.Equal(new object[] { "\\t\\_q", "\\e" }, tags.Items.Cast<object>());
				// The prefix menu is rebuilt too: only \t\_q starts with \t.
				Assert.Equal(new[] { "\\t\\_q" }, Texts(Get<ContextMenu>(f, "cMenuPrefix")));

				System.Windows.Forms.Timer tmrMain = Get<System.Windows.Forms.Timer>(f, "tmrMain");
				Assert.False(tmrMain.Enabled);                    // no timer.txt at the start
				WriteLines(timer, "毎日\t\t12:00\t昼休み");
				Get<MenuItem>(f, "menuFileReloadAlarm").PerformClick();
				// A readable timer.txt turns the alarm timer on.
				Assert.True(tmrMain.Enabled);
				WriteLines(timer, "毎週\t金\t18:00\t夕飯");
				Get<MenuItem>(f, "menuFileReloadAlarm").PerformClick();
				SARS2.Timer alarms = Get<SARS2.Timer>(f, "timer");
				// The second reload replaces the settings rather than adding to them: one alarm,
				// the Friday one.
				Assert.Equal(1, alarms.settingnum);
				Assert.Equal("夕飯", alarms.setting[0].message);
				File.Delete(timer);
				Get<MenuItem>(f, "menuFileReloadAlarm").PerformClick();
				// With timer.txt gone the reload reports its failure through the error message.
				Assert.Contains("エラー|アラームリロードに失敗しました", Ui.Seen);

				MenuItem help = Get<MenuItem>(f, "menuHelp");
				// Two help entries before link.txt exists; the new link becomes the third entry
				// after reload.
				Assert.Equal(2, help.MenuItems.Count);
				WriteLines(link, "テストページ\thttp://127.0.0.1/");
				Get<MenuItem>(f, "menuFileReloadLink").PerformClick();
				Assert.Equal("テストページ", help.MenuItems[2].Text);
			});
		}
		finally { Directory.Delete(Path.GetDirectoryName(list), true); File.Delete(timer); File.Delete(link); }
	}

	// ---------------------------------------------------------------- link menu

	[Fact]
	public void LinkMenuOffersAboutAndTheLinksWithIconsAndOpensThem()
	{
		string link = At("link.txt"), tool = At("linktool.sh"), marker = At("linktool.out");
		File.Copy(At("data/main/link.txt"), link, true);
		Program(tool, marker);
		File.Delete(marker);
		Ui.Seen.Clear();
		try
		{
			Ui.Editor(new CommonOption(), f =>
			{
				MenuItem help = Get<MenuItem>(f, "menuHelp");
				// the entry of a missing file is left out, and the ones after it are read
				Assert.Equal(new[] { "このプログラムについて...(&A)", "-", "テストページ", "-", "道具" }, Texts(help));
				// The non-separator entries (about, page, tool) each carry an icon.
				foreach (int i in new[] { 0, 2, 4 }) Assert.NotNull(((ImageMenuItem)help.MenuItems[i]).Image);
				help.MenuItems[0].PerformClick();
				Assert.Contains("FrmAbout", Ui.Seen);
				Item(help, "道具").PerformClick();
				// The tool entry starts the script with no arguments, so the marker holds an empty
				// line.
				Assert.Equal("", WaitFor(marker));
			});
		}
		finally { File.Delete(link); File.Delete(tool); File.Delete(marker); }
	}

	// ---------------------------------------------------------------- window

	[Fact]
	public void WindowSizesAndToolbar()
	{
		Ui.Editor(new CommonOption(), f =>
		{
			MenuItem other = Get<MenuItem>(f, "menuOther"), toolbar = Get<MenuItem>(f, "menuOtherToolBar");
			ToolBar bar = Get<ToolBar>(f, "tBarMain");
			Get<MenuItem>(f, "menuOtherFit").PerformClick();
			System.Drawing.Size fit = f.ClientSize;
			// Fit sets the client area to 450 wide for the default options.
			Assert.Equal(450, fit.Width);
			// min: as wide as the button row (no \\p[n] add buttons with AddButton 2)
			Get<MenuItem>(f, "menuOtherMin").PerformClick();
			Assert.Equal(fit.Height, f.ClientSize.Height);
			// The minimum width is exactly the sum of the button row's widths.
			Assert.Equal(new[] { "btnAddH", "btnAddU", "btnDelLine", "btnClear", "btnCheck", "btnSend", "btnFirstHU" }.Sum(b => Get<Button>(f, b).Width), f.ClientSize.Width);

			// The menu's Popup sets the toolbar item's text to show or hide depending on the bar's
			// state.
			Ui.Call(other, "OnPopup", EventArgs.Empty);
			Assert.Equal("ツールバーを表示(&T)", toolbar.Text);
			int h = f.ClientSize.Height;
			toolbar.PerformClick();
			Assert.True(bar.Visible);
			// Showing the toolbar grows the client area by the bar's height, so the lines keep
			// their room.
			Assert.Equal(h + bar.Height, f.ClientSize.Height);
			Ui.Call(other, "OnPopup", EventArgs.Empty);
			Assert.Equal("ツールバーを非表示(&T)", toolbar.Text);
			Get<MenuItem>(f, "menuOtherFit").PerformClick();
			// Fit counts the visible bar in the height.
			Assert.Equal(fit.Height + bar.Height, f.ClientSize.Height);
			toolbar.PerformClick();
			Assert.False(bar.Visible);
			// Hiding the bar gives the height back to what fit gave without it.
			Assert.Equal(fit.Height, f.ClientSize.Height);
		});
	}

	[DllImport("libX11.so.6")] static extern IntPtr XOpenDisplay(IntPtr name);
	[DllImport("libX11.so.6")] static extern IntPtr XInternAtom(IntPtr d, string name, bool onlyIfExists);
	[DllImport("libX11.so.6")] static extern int XChangeProperty(IntPtr d, IntPtr w, IntPtr prop, IntPtr type, int format, int mode, IntPtr[] data, int n);
	[DllImport("libX11.so.6")] static extern int XCloseDisplay(IntPtr d);

	/// <summary>
	/// Minimizes (or gives back) the window as a window manager does, by its _NET_WM_STATE: Xvfb has no
	/// window manager, so the program's own request to minimize changes nothing there.
	/// </summary>
	static void WindowManagerMinimizes(FrmMain f, bool minimized)
	{
		// Reaches the toolkit's internal Hwnd class to find the X window that backs the form.
		Type hwnd = typeof(Form).Assembly.GetType("System.Windows.Forms.Hwnd");
		object h = hwnd.GetMethod("ObjectFromHandle").Invoke(null, new object[] { f.Handle });
		IntPtr window = (IntPtr)hwnd.GetField("whole_window", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(h);
		IntPtr d = XOpenDisplay(IntPtr.Zero);
		// An empty state list clears the hidden flag, which is how giving the window back is done.
		IntPtr[] state = minimized ? new[] { XInternAtom(d, "_NET_WM_STATE_HIDDEN", false) } : new IntPtr[0];
		// Replaces the window's _NET_WM_STATE with the given atoms.
		XChangeProperty(d, window, XInternAtom(d, "_NET_WM_STATE", false), (IntPtr)4, 32, 0, state, state.Length);
		XCloseDisplay(d);
		Ui.Pump(20);
	}

	[Fact]
	public void MinimizingGoesToTheTrayWhenAskedAndTheTrayMenuWorks()
	{
		Ui.Editor(new CommonOption(), f =>
		{
			WindowManagerMinimizes(f, true);
			// Without InsertTrayAtMinimized the window stays visible when minimized and no tray
			// icon appears.
			Assert.Equal(FormWindowState.Minimized, f.WindowState);
			Assert.True(f.Visible);
			Assert.False(Get<NotifyIcon>(f, "nIcoMain").Visible);
		});
		Ui.Editor(new CommonOption { InsertTrayAtMinimized = true }, f =>
		{
			NotifyIcon icon = Get<NotifyIcon>(f, "nIcoMain");
			WindowManagerMinimizes(f, true);
			// With the option on, minimizing hides the window and shows the tray icon instead.
			Assert.False(f.Visible);
			Assert.True(icon.Visible);
			WindowManagerMinimizes(f, false);
			Get<MenuItem>(f, "cmenuTrayVisible").PerformClick();
			Ui.Pump();
			Assert.True(f.Visible);
			Assert.False(icon.Visible);
			// The tray menu's show item brings the window back in normal state and takes the icon
			// down.
			Assert.Equal(FormWindowState.Normal, f.WindowState);
			Get<MenuItem>(f, "cmenuTrayExit").PerformClick();
			Ui.Pump();
			// The tray's exit item closes the form.
			Assert.True(f.IsDisposed);
		});
		// 終了 straight from the tray: the icon taken down, the window saved as it was shown
		Ui.Editor(new CommonOption { InsertTrayAtMinimized = true, ShowToolBar = true }, f =>
		{
			WindowManagerMinimizes(f, true);
			Get<MenuItem>(f, "cmenuTrayExit").PerformClick();
			Ui.Pump();
			Assert.False(Get<NotifyIcon>(f, "nIcoMain").Visible);
		});
		// ShowToolBar stays true in the saved options even though the window was minimized when
		// exit was chosen.
		Assert.True(((CommonOption)YCommon.ConfigManager.LoadConfig(At("sars2option.xml"), typeof(CommonOption))).ShowToolBar);
	}

	// ---------------------------------------------------------------- outside tools

	[Fact]
	public void BottleToolAndGhostManagerAreOfferedWhenPresentAndStarted()
	{
		string list = GhostList(Ghost3), dir = Path.GetDirectoryName(list);
		// SVGControler.exe is looked for beside the ghost list, and the bottle tool in Ui.Dir.
		string btool = At("bottletool.exe"), bmark = At("bottletool.out"), svc = Path.Combine(dir, "SVGControler.exe"), smark = Path.Combine(dir, "svc.out");
		try
		{
			Ui.Editor(new CommonOption { GhostTXTPath = list }, f =>
			{
				// Both items are disabled when their programs are absent.
				Assert.False(Get<MenuItem>(f, "menuOtherBTool").Enabled);
				Assert.False(Get<MenuItem>(f, "menuOtherSVC").Enabled);
			});
			Program(btool, bmark);
			Program(svc, smark);
			Ui.Editor(new CommonOption { GhostTXTPath = list }, f =>
			{
				Assert.True(Get<MenuItem>(f, "menuOtherBTool").Enabled);
				Assert.True(Get<MenuItem>(f, "menuOtherSVC").Enabled);
				Get<MenuItem>(f, "menuOtherBTool").PerformClick();
				Get<MenuItem>(f, "menuOtherSVC").PerformClick();
				// The bottle tool is started with the form's window handle as its only argument;
				// the ghost manager gets no arguments.
				Assert.Equal(f.Handle.ToString(), WaitFor(bmark));
				Assert.Equal("", WaitFor(smark));
			});
		}
		finally { File.Delete(btool); File.Delete(bmark); Directory.Delete(dir, true); }
	}
}
