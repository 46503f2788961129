using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using SARS2;
using Xunit;

/// <summary>
/// Editing the script through FrmMain as the user reaches it: the line view (but for the
/// surface keys), the text view, clear and presets, with ghost テスト三.
/// </summary>
public class EditTests
{
	/// <summary>
	/// Starts the editor on ghost テスト三 with g as its option file (test3.xml), runs body on the UI
	/// thread and closes the editor. It starts with the \h-first clear script: first surface \u 10,
	/// lines "\h 0" and "\u 10 wait 18", line 0 selected.
	/// </summary>
	static void Edit(GhostOption g, Action<FrmMain> body)
	{
		Ui.Editor(new CommonOption { DefaultGhost = "テスト三" }, body, "test3.xml", g);
	}

	static string Lines(FrmMain f) { return ScriptParserTests.Describe(Ui.Get<List<ScriptSet>>(f, "scriptsets")); }
	static int Selected(FrmMain f) { return Ui.Get<int>(f, "selectedIndex"); }
	static T Row<T>(FrmMain f, string array, int i) { return Ui.Get<T[]>(f, array)[i]; }
	static bool Key(FrmMain f, Keys k) { return (bool)Ui.Call(f, "ProcessDialogKey", k); }
	static void Press(FrmMain f, string button) { Ui.Get<Button>(f, button).PerformClick(); }
	static void Menu(FrmMain f, string item) { Ui.Get<MenuItem>(f, item).PerformClick(); }
	static void MouseDown(Control c, MouseButtons b) { Ui.Call(c, "OnMouseDown", new MouseEventArgs(b, 1, 0, 0, 0)); }

	static void Tool(FrmMain f, string button)
	{
		Ui.Call(Ui.Get<ToolBar>(f, "tBarMain"), "OnButtonClick", new ToolBarButtonClickEventArgs(Ui.Get<ToolBarButton>(f, button)));
	}

	/// <summary>Right-clicks on: m pops up over it, and its item-th entry is clicked.</summary>
	static void Pick(FrmMain f, string menu, Control on, int item)
	{
		ContextMenu m = Ui.Get<ContextMenu>(f, menu);
		foreach (FieldInfo fi in typeof(ContextMenu).GetFields(BindingFlags.NonPublic | BindingFlags.Instance))
			if (fi.FieldType == typeof(Control)) fi.SetValue(m, on);
		Ui.Call(m, "OnPopup", EventArgs.Empty);
		m.MenuItems[item].PerformClick();
	}

	/// <summary>Types text into line i (clicking into it first).</summary>
	static void TypeLine(FrmMain f, int i, string text)
	{
		TextBox t = Row<TextBox>(f, "txtSSs", i);
		f.ActiveControl = t;
		Assert.Equal(i, Selected(f));
		t.Text = text;
	}

	/// <summary>Switches to the text tab, types script there and switches back to the lines.</summary>
	static void TypeScript(FrmMain f, string script)
	{
		f.tabMain.SelectedTab = f.tpText;
		f.txtScript.Text = script;
		f.tabMain.SelectedTab = f.tpSVG;
	}

	/// <summary>The script the text tab shows (switching there and back).</summary>
	static string Script(FrmMain f)
	{
		f.tabMain.SelectedTab = f.tpText;
		string s = f.txtScript.Text;
		f.tabMain.SelectedTab = f.tpSVG;
		return s;
	}

	static GhostOption ThreeScopes()
	{
		GhostOption g = ScriptParserTests.Defaults();
		g.Scope = 3;
		g.AddButton = 3;
		g.DefaultSurfaceP2 = 30;
		return g;
	}

	[Fact]
	public void AddLinesByButtonsMenuToolbarAndCtrlEnter()
	{
		Edit(ThreeScopes(), f =>
		{
			Assert.Equal("0 s0 w0 n0  | 1 s10 w18 n0 ", Lines(f));
			Assert.True(Key(f, Keys.Alt | Keys.Down));
			Press(f, "btnAddU");                                  // same speaker: surface wait and newline
			Menu(f, "menuEditAddH");                              // other speaker, spoken before: newlines of a second talk
			Tool(f, "tBBAddU");
			Ui.Get<Button[]>(f, "addButtons")[0].PerformClick();  // \p[2]: its default surface
			Assert.True(Key(f, Keys.Control | Keys.Enter));       // on the last line: the other side
			Assert.Equal(6, Selected(f));
			Assert.True(Key(f, Keys.Alt | Keys.Up));
			Assert.True(Key(f, Keys.Control | Keys.Enter));       // not the last: only moves down
			Assert.Equal(6, Selected(f));
			// the line's right-click menu adds after that line; \u takes the first surface
			Pick(f, "cMenuSurface", Row<PictureBox>(f, "picSurfaces", 0), 1);
			Assert.Equal(1, Selected(f));
			Assert.Equal("0 s0 w0 n0  | 1 s10 w18 n0  | 1 s10 w18 n0  | 1 s10 w9 n1  | 0 s0 w18 n2  | "
				+ "1 s10 w18 n2  | 2 s30 w18 n0  | 0 s0 w18 n2 ", Lines(f));
			Assert.Equal("\\t\\u\\s[10]\\h\\s[0]\\w9\\w9\\u\\w9\\w9\\w9\\n\\w9\\w9\\h\\n\\n\\w9\\w9\\u\\n\\n"
				+ "\\w9\\w9\\p[2]\\s[30]\\w9\\w9\\h\\n\\n\\e", Script(f));
		});
	}

	[Fact]
	public void SwapWithTheNextAndDeleteLines()
	{
		Edit(ScriptParserTests.Defaults(), f =>
		{
			TypeScript(f, "\\h\\s[0]あ\\u\\s[10]あ\\hう\\e");
			f.ActiveControl = Row<TextBox>(f, "txtSSs", 0);
			Menu(f, "menuEditSwap");
			Assert.Equal("1 s10 w0 n0 あ | 0 s0 w0 n0 あ | 0 s0 w0 n0 う", Lines(f));
			Assert.Equal("\\u\\s[10]あ\\h\\s[0]あう\\e", Script(f));
			f.ActiveControl = Row<TextBox>(f, "txtSSs", 2);
			Menu(f, "menuEditSwap");                              // the last line has no next
			Assert.Equal("1 s10 w0 n0 あ | 0 s0 w0 n0 あ | 0 s0 w0 n0 う", Lines(f));

			f.ActiveControl = Row<TextBox>(f, "txtSSs", 1);
			Press(f, "btnDelLine");
			Assert.Equal("1 s10 w0 n0 あ | 0 s0 w0 n0 う", Lines(f));
			Assert.Equal("\\u\\s[10]あ\\h\\s[0]う\\e", Script(f));
			f.ActiveControl = Row<TextBox>(f, "txtSSs", 1);
			Tool(f, "tBBDelLine");                                // the caret's last line: the one above is selected
			Assert.Equal(0, Selected(f));
			((TextBox)f.ActiveControl).Text = "え";               // and typed into
			Assert.Equal("1 s10 w0 n0 え", Lines(f));
			Menu(f, "menuEditDelLine");
			Assert.Equal("", Lines(f));
			Assert.False(Key(f, Keys.Control | Keys.Enter));
		});
	}

	[Fact]
	public void ChangeScopeByClickAndRightClickMenu()
	{
		Edit(ThreeScopes(), f =>
		{
			Button scope1 = Row<Button>(f, "btnScopes", 1);
			scope1.PerformClick();                                // \u -> \p[2]: its default surface
			Assert.Equal("0 s0 w0 n0  | 2 s30 w18 n0 ", Lines(f));
			Assert.Equal("\\p[2] 001", scope1.Text);
			scope1.PerformClick();                                // wraps to \h: same speaker as above
			Assert.Equal("0 s0 w0 n0  | 0 s0 w9 n1 ", Lines(f));
			Pick(f, "cMenuScope", Row<Button>(f, "btnScopes", 0), 1);   // \u: the first surface
			Pick(f, "cMenuScope", scope1, 2);
			Assert.Equal("1 s10 w0 n0  | 2 s30 w18 n0 ", Lines(f));
			Assert.Equal(1, Selected(f));
			Assert.Equal("\\t\\u\\s[10]\\w9\\w9\\p[2]\\s[30]\\e", Script(f));
		});
	}

	[Fact]
	public void WaitAndNewlineByLabelsKeysAndTyping()
	{
		Edit(ScriptParserTests.Defaults(), f =>
		{
			f.ActiveControl = Row<TextBox>(f, "txtSSs", 1);
			MouseDown(Row<Label>(f, "lblWs", 1), MouseButtons.Left);
			MouseDown(Row<Label>(f, "lblNs", 1), MouseButtons.Left);
			Assert.Equal("0 s0 w0 n0  | 1 s10 w27 n1 ", Lines(f));
			MouseDown(Row<Label>(f, "lblWs", 1), MouseButtons.Right);
			MouseDown(Row<Label>(f, "lblWs", 0), MouseButtons.Right); // never below 0
			MouseDown(Row<Label>(f, "lblNs", 0), MouseButtons.Right);
			Assert.Equal("0 s0 w0 n0  | 1 s10 w18 n1 ", Lines(f));
			Assert.True(Key(f, Keys.Control | Keys.W));
			Assert.True(Key(f, Keys.Control | Keys.R));
			Assert.True(Key(f, Keys.Control | Keys.R));
			Assert.Equal("0 s0 w0 n0  | 1 s10 w27 n3 ", Lines(f));
			Assert.True(Key(f, Keys.Control | Keys.Shift | Keys.W));
			Assert.True(Key(f, Keys.Control | Keys.Shift | Keys.W));
			Assert.True(Key(f, Keys.Control | Keys.Shift | Keys.R));
			Assert.Equal("0 s0 w0 n0  | 1 s10 w9 n2 ", Lines(f));
			Row<TextBox>(f, "txtWs", 1).Text = "12";
			Row<TextBox>(f, "txtNs", 1).Text = (1.5).ToString();
			Assert.Equal("\\t\\u\\s[10]\\h\\s[0]\\w9\\w3\\u\\n\\n[half]\\e", Script(f));
		});
	}

	[Fact]
	public void PlainLinesGetNoWaits()
	{
		Edit(ScriptParserTests.Defaults(), f =>
		{
			TypeLine(f, 0, "あ、い");
			Assert.Equal("\\t\\u\\s[10]\\h\\s[0]あ、\\w5い\\w9\\w9\\u\\e", Script(f));
			CheckBox p = Row<CheckBox>(f, "chkPs", 0);
			Ui.Call(p, "OnClick", EventArgs.Empty);
			Assert.Equal("\\t\\u\\s[10]\\h\\s[0]あ、い\\w9\\w9\\u\\e", Script(f));
			// read back, the hand-paced line is found plain
			TypeScript(f, "\\t\\u\\s[10]\\h\\s[0]う、え\\w9\\w9\\u\\e");
			Assert.True(p.Checked);
			Ui.Call(p, "OnClick", EventArgs.Empty);
			Assert.Equal("\\t\\u\\s[10]\\h\\s[0]う、\\w5え\\w9\\w9\\u\\e", Script(f));
		});
	}

	[Fact]
	public void MoveBetweenLinesAndTypingKeys()
	{
		Edit(ScriptParserTests.Defaults(), f =>
		{
			TextBox[] lines = Ui.Get<TextBox[]>(f, "txtSSs");
			Assert.True(Key(f, Keys.Alt | Keys.Down));
			Assert.Same(lines[1], f.ActiveControl);
			Assert.True(Key(f, Keys.Alt | Keys.Down));          // stays on the last line
			Assert.Equal(1, Selected(f));
			Assert.True(Key(f, Keys.Alt | Keys.Up));
			Assert.True(Key(f, Keys.Alt | Keys.Up));
			Assert.Same(lines[0], f.ActiveControl);

			lines[0].Text = "あい";
			Assert.True(Key(f, Keys.Control | Keys.A));
			Assert.Equal(0, lines[0].SelectionStart);
			Assert.Equal(2, lines[0].SelectionLength);
			lines[0].Select(1, 0);
			Assert.True(Key(f, Keys.Control | Keys.D3));
			Assert.True(Key(f, Keys.Enter));                     // a line break in the box
			Assert.True(Key(f, Keys.Shift | Keys.Enter));        // the \n tag
			Assert.True(Key(f, Keys.Control | Keys.Space));
			Assert.Equal("あ\\w3\r\n\\n…\\w5い", lines[0].Text);
			Assert.Equal("あ\\w3\r\n\\n…\\w5い", Ui.Get<List<ScriptSet>>(f, "scriptsets")[0].script);

			f.tabMain.SelectedTab = f.tpText;
			f.txtScript.SelectionStart = 0;
			f.txtScript.SelectionLength = 0;
			Assert.True(Key(f, Keys.Control | Keys.D9));
			Assert.StartsWith("\\w9\\t\\u", f.txtScript.Text);
		});
	}

	[Fact]
	public void MouseWheelScrollsTheLines()
	{
		Edit(ScriptParserTests.Defaults(), f =>
		{
			for (int i = 0; i < 20; i++) Press(f, "btnAddH");
			Ui.Pump();
			TextBox line = Row<TextBox>(f, "txtSSs", 0);
			f.tpSVG.AutoScrollPosition = new System.Drawing.Point(0, 0);
			Ui.Call(line, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 0, 0, -120));
			Assert.Equal(-32, f.tpSVG.AutoScrollPosition.Y);
			Ui.Call(line, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 0, 0, 120));
			Assert.Equal(0, f.tpSVG.AutoScrollPosition.Y);
		});
	}

	[Fact]
	public void TextViewTurnsLinesIntoTextAndBack()
	{
		Edit(ScriptParserTests.Defaults(), f =>
		{
			TypeLine(f, 0, "あいう");
			Assert.Equal("\\t\\u\\s[10]\\h\\s[0]あいう\\w9\\w9\\u\\e", Script(f));
			Assert.Equal("33 バイト", Ui.Get<Label>(f, "lblByte").Text);   // あいう: 2 bytes each

			TypeScript(f, "\\_q\\h\\s[1]えお\\u\\s[11]か\\e");
			Assert.Equal("0 s1 w0 n0 えお | 1 s11 w0 n0 か", Lines(f));
			Assert.Equal("えお", Row<TextBox>(f, "txtSSs", 0).Text);
			Assert.Equal("\\_q", Ui.Get<TextBox>(f, "txtPrefix").Text);

			TypeScript(f, "ただの文");
			Assert.Contains(Ui.Seen, s => s.StartsWith("エラー|テキストの分解に失敗しました"));
			Assert.Same(f.tpText, f.tabMain.SelectedTab);
			Assert.Equal("0 s1 w0 n0 えお | 1 s11 w0 n0 か", Lines(f));
		});
	}

	[Fact]
	public void ClearAndClearAgainSwapsWhoSpeaksFirst()
	{
		GhostOption g = ScriptParserTests.Defaults();
		g.CustomClearScript = new[] { "\\h\\s[5]はい\\e // 挨拶", "", "\\u\\s[11]え\\e" };
		const string hFirst = "\\t\\u\\s[10]\\h\\s[0]\\w9\\w9\\u\\e", uFirst = "\\t\\h\\s[0]\\u\\s[10]\\w9\\w9\\h\\e";
		Edit(g, f =>
		{
			TypeLine(f, 0, "あ");
			Press(f, "btnClear");
			Assert.Equal(hFirst, f.txtScript.Text);
			Assert.Equal("0 s0 w0 n0  | 1 s10 w18 n0 ", Lines(f));
			Press(f, "btnClear");
			Assert.Equal(uFirst, f.txtScript.Text);
			Assert.Equal("1 s10 w0 n0  | 0 s0 w18 n0 ", Lines(f));
			Menu(f, "menuEditClearScript");
			Assert.Equal(hFirst, f.txtScript.Text);
			Tool(f, "tBBClearU");
			Assert.Equal(uFirst, f.txtScript.Text);
			Tool(f, "tBBClearH");
			Assert.Equal(hFirst, f.txtScript.Text);

			// right-click: the ghost's own clear scripts, without the empty one and the comment
			Pick(f, "cMenuClear", Ui.Get<Button>(f, "btnClear"), 1);
			Assert.Equal(2, Ui.Get<ContextMenu>(f, "cMenuClear").MenuItems.Count);
			Assert.Equal("\\u\\s[11]え\\e", f.txtScript.Text);
			Pick(f, "cMenuClear", Ui.Get<Button>(f, "btnClear"), 0);
			Assert.Equal("\\h\\s[5]はい\\e", f.txtScript.Text);
			Assert.Equal("0 s5 w0 n0 はい", Lines(f));
		});
	}

	[Fact]
	public void PresetsKeepAndPutBackAndTheBufferUndoesAClear()
	{
		Edit(ScriptParserTests.Defaults(), f =>
		{
			TypeLine(f, 0, "一");
			Assert.True(Key(f, Keys.Shift | Keys.F1));
			TypeLine(f, 0, "二");
			Assert.True(Key(f, Keys.Shift | Keys.F5));
			TypeLine(f, 0, "三");
			Press(f, "btnAddH");
			Assert.True(Key(f, Keys.Alt | Keys.Down));          // the caret in line 3 of 3
			Assert.True(Key(f, Keys.F1));
			Assert.Equal("一", Row<TextBox>(f, "txtSSs", 0).Text);
			((TextBox)f.ActiveControl).Text = "四";               // typed into the last of 2
			Assert.Equal("0 s0 w0 n0 一 | 1 s10 w18 n0 四", Lines(f));
			Assert.True(Key(f, Keys.F5));
			Assert.Equal("0 s0 w0 n0 二 | 1 s10 w18 n0 ", Lines(f));
			Assert.False(Key(f, Keys.F2));                      // nothing kept there
			Assert.Equal("0 s0 w0 n0 二 | 1 s10 w18 n0 ", Lines(f));

			Press(f, "btnClear");
			Assert.Equal("0 s0 w0 n0  | 1 s10 w18 n0 ", Lines(f));
			Menu(f, "menuRestoreBuffer");
			Assert.Equal("0 s0 w0 n0 二 | 1 s10 w18 n0 ", Lines(f));
		});

		// an option file that keeps fewer than six presets: they stay when the buffer is added
		GhostOption few = ScriptParserTests.Defaults();
		few.PresetScript = new[] { "\\h\\s[0]一\\e" };
		Edit(few, f =>
		{
			Assert.True(Key(f, Keys.F1));
			Assert.Equal("0 s0 w0 n0 一", Lines(f));
		});
	}
}
