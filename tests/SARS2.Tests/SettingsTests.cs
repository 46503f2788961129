/*
 * Covers the common settings dialog and the per-ghost option files. Each test writes settings text
 * in Shift-JIS under the test folder, opens the dialogs from the main menu with queued answers,
 * and checks both the editor's live state and the XML it saved after closing. A layout check also
 * walks the dialogs for number boxes whose text runs under their spin buttons.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using SARS2;
using Xunit;

public class SettingsTests
{
	static readonly Encoding sjis = Encoding.GetEncoding("Shift-JIS");

	static void Write(string file, string text)
	{
		// The settings subfolder does not exist beforehand; the first test removes it again when
		// it ends.
		Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(Ui.Dir, file)));
		File.WriteAllText(Path.Combine(Ui.Dir, file), text, sjis);
	}

	static void Menu(FrmMain f, string name)
	{
		Ui.Get<MenuItem>(f, name).PerformClick();
	}

	[Fact]
	public void CommonSettingsOkReloadsWhatChangedAndCancelChangesNothing()
	{
		Write("settings/ghost2.txt", "GHOST,テスト三,うにゅ三,\"../data/svg/test3.txt\"\r\n");
		// "Foo" is not a Shortcut name, so that entry gets Shortcut.None while "CtrlShiftB" parses
		// to its value.
		Write("settings/teikei.txt", "x\tCtrlShiftB\tあいさつ\tこんにちは\r\nx\tFoo\tおわり\t\\e\r\n");
		Write("settings/tags.txt", "\\t\r\n\\_q,2\r\n");
		Ui.Editor(new CommonOption { DefaultGhost = "テスト三" }, f =>
		{
			Ui.Answers.Enqueue(d =>
			{
				Ui.Get<TextBox>(d, "txtGhostTXT").Text = "settings/ghost2.txt";
				Ui.Get<TextBox>(d, "txtFont").Text = "DejaVu Serif";
				// A cancelled dialog must leave everything unchanged: two ghosts still listed and
				// the old ghost file path kept.
				d.DialogResult = DialogResult.Cancel;
			});
			Menu(f, "menuConfig");
			Assert.Equal(2, f.cboGhost.Items.Count);
			Assert.Equal("data/svg/ghost.txt", f.coption.GhostTXTPath);

			Ui.Answers.Enqueue(d =>
			{
				Ui.Get<TextBox>(d, "txtGhostTXT").Text = "settings/ghost2.txt";
				Ui.Get<TextBox>(d, "txtTeikeiMenu").Text = "settings/teikei.txt";
				Ui.Get<TextBox>(d, "txtTeikeiList").Text = "settings/tags.txt";
				Ui.Get<TextBox>(d, "txtFont").Text = "DejaVu Serif";
				d.DialogResult = DialogResult.OK;
			});
			Menu(f, "menuConfig");
			// After OK the ghost list comes from ghost2.txt, which has one GHOST line.
			Assert.Equal(1, f.cboGhost.Items.Count);
			MenuItem teikeis = Ui.Get<MenuItem>(f, "menuTeikeis");
			Assert.Equal(new[] { "あいさつ", "おわり" }, new[] { teikeis.MenuItems[0].Text, teikeis.MenuItems[1].Text });
			Assert.Equal(Shortcut.CtrlShiftB, teikeis.MenuItems[0].Shortcut);
			Assert.Equal(Shortcut.None, teikeis.MenuItems[1].Shortcut);
			Assert.Equal(2, Ui.Get<ListBox>(f, "lstTeikei").Items.Count);
			Assert.Equal("DejaVu Serif", f.tabMain.Font.Name);
		});
		// The option file is read after the editor has closed, when it has written its settings.
		CommonOption saved = (CommonOption)YCommon.ConfigManager.LoadConfig(Path.Combine(Ui.Dir, "sars2option.xml"), typeof(CommonOption));
		Assert.Equal("settings/teikei.txt", saved.TeikeiMenuPath);
		Directory.Delete(Path.Combine(Ui.Dir, "settings"), true);
	}

	/// <summary>The names of the NumericUpDowns in c whose text box reaches under their buttons.</summary>
	static string Hidden(Control c)
	{
		string names = "";
		foreach (Control n in c.Controls)
			if (n is NumericUpDown)
			{
				// A NumericUpDown has two children, the edit box and the spin buttons; which is a
				// TextBox decides which is which, so their order is not assumed.
				Control text = n.Controls[0] is TextBox ? n.Controls[0] : n.Controls[1];
				Control buttons = n.Controls[0] is TextBox ? n.Controls[1] : n.Controls[0];
				if (text.Right > buttons.Left) names += n.Name + " ";
			}
			else names += Hidden(n);
		return names;
	}

	[Fact]
	public void DefaultGhostSettingsEditedFromCommonSettingsAreSaved()
	{
		string hidden = null;
		decimal unit = 0;
		// a wait unit below its box's range, written by hand, and a setting the box loads after it
		GhostOption old = ScriptParserTests.Defaults();
		// 0 is below the wait-unit box's range, and the box is expected to show 1 and save 1.
		old.WaitChangeUnit = 0;
		old.NotNormalizeSurfaces = "5";
		old.PresetScript = new[] { "\\h\\s[0]一\\e" };      // fewer than six presets
		Ui.Editor(new CommonOption(), f =>
		{
			// the default per-ghost settings, in GhostConfig opened from ConfigDlg
			Ui.Answers.Enqueue(d => d.BeginInvoke((MethodInvoker)delegate
			{
				hidden = Hidden(d);
				Ui.Get<Button>(d, "btnChgDefGOpt").PerformClick();
				d.DialogResult = DialogResult.OK;
			}));
			Ui.Answers.Enqueue(g =>
			{
				hidden += Hidden(g);
				unit = Ui.Get<NumericUpDown>(g, "numGOWaitUnit").Value;
				Ui.Get<TextBox>(g, "txtGOPrefix").Text = "\\_z";
				g.DialogResult = DialogResult.OK;
			});
			Menu(f, "menuConfig");
			Ui.Pump();
			Assert.Equal("\\_z", Ui.Get<GhostOption>(f, "goption").Prefix);
			// F3 returns false because only one preset is kept, so the third slot is empty.
			Assert.False((bool)Ui.Call(f, "ProcessDialogKey", Keys.F3));
			Ui.Get<MenuItem>(f, "menuRestoreBuffer").PerformClick();
		}, "default.xml", old);
		GhostOption d0 = (GhostOption)YCommon.ConfigManager.LoadConfig(Path.Combine(Ui.Dir, "default.xml"), typeof(GhostOption));
		Assert.Equal("\\_z", d0.Prefix);
		Assert.Equal(new object[] { 1m, 1, "5" }, new object[] { unit, d0.WaitChangeUnit, d0.NotNormalizeSurfaces });
		Assert.Equal("", hidden);                               // every number box of both shows its number
	}

	[Fact]
	public void GhostWithoutItsOwnSettingsGetsACopyOfTheDefaults()
	{
		Ui.Editor(new CommonOption { DefaultGhost = "テスト三" }, f =>
		{
			// Yes goes to the question asked before the ghost config dialog. That dialog then
			// shows the default prefix, and test3.xml exists afterwards.
			Ui.Answer(DialogResult.Yes);
			Ui.Answers.Enqueue(g =>
			{
				Assert.Equal("\\t", Ui.Get<TextBox>(g, "txtGOPrefix").Text);
				Ui.Get<TextBox>(g, "txtGOPrefix").Text = "\\_y";
				g.DialogResult = DialogResult.OK;
			});
			Menu(f, "menuGhostConfig");
			Assert.Equal("\\_y", Ui.Get<GhostOption>(f, "goption").Prefix);
			Assert.True(File.Exists(Path.Combine(Ui.Dir, "test3.xml")));
		});
		GhostOption own = (GhostOption)YCommon.ConfigManager.LoadConfig(Path.Combine(Ui.Dir, "test3.xml"), typeof(GhostOption));
		GhostOption def = (GhostOption)YCommon.ConfigManager.LoadConfig(Path.Combine(Ui.Dir, "default.xml"), typeof(GhostOption));
		Assert.Equal("\\_y", own.Prefix);
		// Editing the ghost's copy leaves default.xml's prefix unchanged.
		Assert.Equal("\\t", def.Prefix);
	}
}
