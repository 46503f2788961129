/*
 * Drives the editor's dialogs end to end. Each test starts FrmMain for the test ghost, acts
 * through menu items, buttons and key handling found by name, and checks the lines, the script
 * text or the dialog's own controls. A modal dialog is answered by an action enqueued before the
 * click that opens it, and a dialog opened from inside such an answer is caught by a polling
 * WinForms timer instead. Timed behaviour is measured by pumping messages against a Stopwatch, so
 * the checks are ranges. The Timer tests write timer.txt in Shift-JIS and delete it in a finally
 * block.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using SARS2;
using Xunit;

/// <summary>
/// The dialogs: FrmReplace, FrmAlyu and 献立, custom clear scripts in
/// FrmTextBox, FrmTimer with Timer.cs, and FrmManager, run in the editor with the test ghost.
/// </summary>
public class DialogTests
{
	/// <summary>
	/// Both the countdown test and Alarms write this file and delete it in finally, so no alarm
	/// carries over into another test.
	/// </summary>
	static readonly string TimerTxt = Path.Combine(Ui.Dir, "timer.txt");

	/// <summary>Starts the editor with ghost テスト三, runs body, closes it and the forms it left open.</summary>
	static void Editor(Action<FrmMain> body)
	{
		Ui.Editor(new CommonOption { DefaultGhost = "テスト三" }, body);
	}

	static void Menu(object o, string item) { Ui.Get<MenuItem>(o, item).PerformClick(); }
	static void Click(object o, string button) { Ui.Get<Button>(o, button).PerformClick(); }
	static TextBox Line(FrmMain f, int i) { return Ui.Get<TextBox[]>(f, "txtSSs")[i]; }
	/// <summary>
	/// SingleOrDefault gives null when no form of T is open and throws if two are, so callers rely
	/// on at most one being open.
	/// </summary>
	static T Open<T>() where T : Form { return Application.OpenForms.OfType<T>().SingleOrDefault(); }

	/// <summary>
	/// Answers the next T opened from a dialog (the answerer, busy answering that dialog, does not
	/// tick in the inner dialog's loop).
	/// </summary>
	static void Inner<T>(Action<T> answer) where T : Form
	{
		// The timer polls every 50 ms, because this answerer is still running inside the outer
		// dialog's answer when the inner dialog opens.
		System.Windows.Forms.Timer tm = new System.Windows.Forms.Timer { Interval = 50 };
		tm.Tick += delegate
		{
			T d = Open<T>();
			// A form that exists but is not yet visible has not reached its modal loop, so
			// answering it then could come too early.
			if (d == null || !d.Visible) return;
			// The timer is disposed before the answer runs, so a tick during the answer's own work
			// cannot answer the dialog a second time.
			tm.Dispose();
			answer(d);
		};
		tm.Start();
	}

	/// <summary>Pumps until done or the seconds are up; gives the seconds it took.</summary>
	static double PumpUntil(Func<bool> done, double seconds)
	{
		Stopwatch w = Stopwatch.StartNew();
		while (!done() && w.Elapsed.TotalSeconds < seconds) Ui.Pump(1);
		// On timeout the elapsed time is still returned without failing; callers assert on the
		// returned seconds or on the state afterwards.
		return w.Elapsed.TotalSeconds;
	}

	/// <summary>Types the script on the text tab and goes back to the line view.</summary>
	static void Script(FrmMain f, string text)
	{
		f.tabMain.SelectedTab = f.tpText;
		f.txtScript.Text = text;
		// The lines checked after this call come from leaving the text tab, so the switch back to
		// tpSVG is needed.
		f.tabMain.SelectedTab = f.tpSVG;
	}

	/// <summary>Answers the next FrmReplace: before, after, case, regexp, then the button.</summary>
	static void Replace(string before, string after, bool notIgnoreCase, bool regexp, string button, List<string> shown = null)
	{
		// This is only queued here, and the menu click afterwards opens the dialog. Because shown
		// is read before any field is set, it records what the dialog kept from its previous use.
		Ui.Answers.Enqueue(d =>
		{
			FrmReplace r = (FrmReplace)d;
			if (shown != null) shown.AddRange(new[] { r.txtBefore.Text, r.chkRegexp.Checked.ToString(), r.btnReplaceThis.Enabled.ToString() });
			r.txtBefore.Text = before;
			r.txtAfter.Text = after;
			r.chkNotIgnoreCase.Checked = notIgnoreCase;
			r.chkRegexp.Checked = regexp;
			Click(r, button);
		});
	}

	// ---------------------------------------------------------------- replace

	[Fact]
	public void ReplaceThisLineThenRestoreTheBuffer()
	{
		Editor(f =>
		{
			Script(f, "\\h\\s[0]aAa\\u\\s[10]aAa\\e");
			string before = f.txtScript.Text;
			f.ActiveControl = Line(f, 1);
			Replace("a", "x", false, false, "btnReplaceThis");
			Menu(f, "menuEditReplace");
			// plain text ignores the case option: only the lower-case a of the selected line
			Assert.Equal(new[] { "aAa", "xAx" }, new[] { Line(f, 0).Text, Line(f, 1).Text });
			// The buffer holds the script from before the replace, so both the text and the lines
			// go back to it.
			Menu(f, "menuRestoreBuffer");
			Assert.Equal(before, f.txtScript.Text);
			Assert.Equal(new[] { "aAa", "aAa" }, new[] { Line(f, 0).Text, Line(f, 1).Text });
		});
	}

	[Fact]
	public void ReplaceAllLinesByRegexpCaseAndTextTabBadPatternKeepsText()
	{
		Editor(f =>
		{
			Script(f, "\\h\\s[0]aAa\\u\\s[10]bAb\\e");
			// Case is not respected here, so "a|b" also matches A: "aAa" and "bAb" both become
			// "xxx".
			Replace("a|b", "x", false, true, "btnReplaceAll");
			Menu(f, "menuEditReplace");
			Assert.Equal(new[] { "xxx", "xxx" }, new[] { Line(f, 0).Text, Line(f, 1).Text });

			f.tabMain.SelectedTab = f.tpText;
			f.txtScript.Text = "\\h\\s[0]aAa\\e";
			List<string> shown = new List<string>();
			// This replace is case-sensitive and runs on the text tab, so only the capital A
			// changes: "aAa" becomes "aya".
			Replace("A", "y", true, true, "btnReplaceAll", shown);
			Menu(f, "menuEditReplace");
			Assert.Equal("\\h\\s[0]aya\\e", f.txtScript.Text);
			// the dialog shows the last settings; この項目を置換 is for the line view only
			Assert.Equal(new[] { "a|b", "True", "False" }, shown.ToArray());

			// "(" is not a valid pattern, so the script must stay as it was and an error message
			// must appear among the messages seen.
			Replace("(", "y", false, true, "btnReplaceAll");
			Menu(f, "menuEditReplace");
			Assert.Equal("\\h\\s[0]aya\\e", f.txtScript.Text);
			Assert.Contains(Ui.Seen, s => s.StartsWith("エラー|正規表現が不正です"));
		});
	}

	// ---------------------------------------------------------------- あるゅう先生, 献立

	[Fact]
	public void AltUShowsAlyuShapedByItsPictureForAboutThreeSeconds()
	{
		Editor(f =>
		{
			// ProcessDialogKey returning true means the editor handled Alt+U itself.
			Assert.True((bool)Ui.Call(f, "ProcessDialogKey", Keys.Alt | Keys.U));
			FrmAlyu a = Open<FrmAlyu>();
			Assert.True(a.Visible);
			Assert.Matches("^(減点|滅点|加点)[0-9]+(。|億。|年。)$", a.lblText.Text);
			using (System.Drawing.Graphics g = a.CreateGraphics())
			{
				// The corner lies outside the shaped region while the label's centre lies inside
				// it, which shows that the window is cut to its picture rather than left
				// rectangular.
				Assert.False(a.Region.IsVisible(0, 0, g));
				Assert.True(a.Region.IsVisible(a.lblText.Left + a.lblText.Width / 2, a.lblText.Top + a.lblText.Height / 2, g));
			}
			// The limit is 6 seconds, well past the expected 3, so a late close shows up as a
			// value out of range rather than as a timeout.
			double took = PumpUntil(() => a.IsDisposed, 6);
			Assert.InRange(took, 2.9, 4.5);
		});
	}

	[Fact]
	public void KondateGoesIntoTheLineOrIsShownOnTheGhostTab()
	{
		Editor(f =>
		{
			TextBox t = Line(f, 0);
			f.ActiveControl = t;
			t.Text = "前後";
			// The caret sits between 前 and 後, so the dish is expected to be inserted there inside
			// 『』.
			t.SelectionStart = 1;
			Menu(f, "menuOtherKondate");
			Assert.Matches("^前『.+の.+』後$", t.Text);
			// Substring(1, Length - 2) drops the first and last characters, so the whole inserted
			// 『…』 must be left selected.
			Assert.Equal(t.Text.Substring(1, t.Text.Length - 2), t.SelectedText);

			f.tabMain.SelectedTab = Ui.Get<TabPage>(f, "tpGhost");
			// On the ghost tab nothing is inserted; the dish is expected to be shown as a message
			// instead.
			Menu(f, "menuOtherKondate");
			Assert.Matches("^今日の献立\\|.+の.+$", Ui.Seen.Last());
		});
	}

	// ---------------------------------------------------------------- custom clear scripts

	[Fact]
	public void CustomClearScriptsEditedInTextBoxAreOfferedByClearsRightClick()
	{
		// The comment after // and the empty middle entry let the test check what the menu drops
		// and what the option file keeps.
		string[] scripts = { "\\h\\s[5]テスト // コメント", "", "\\u\\s[11]\\h\\s[0]\\e" };
		Editor(f =>
		{
			string cleared = f.txtScript.Text;
			Ui.Answer(DialogResult.Yes);
			Ui.Answers.Enqueue(d =>
			{
				// Inner is set up before btnCustomClearScript is clicked, because that click opens
				// FrmTextBox modally from inside this answer.
				Inner<FrmTextBox>(t => { t.txtMain.Lines = scripts; Click(t, "btnOK"); });
				Click(d, "btnCustomClearScript");
				Click(d, "btnOK");
			});
			Menu(f, "menuGhostConfig");
			ContextMenu m = Ui.Get<ContextMenu>(f, "cMenuClear");
			Ui.Call(m, "OnPopup", EventArgs.Empty);
			// The popup lists only the non-empty scripts, and each item's text still carries its
			// comment.
			Assert.Equal(new[] { scripts[0], scripts[2] }, m.MenuItems.Cast<MenuItem>().Select(i => i.Text).ToArray());
			m.MenuItems[0].PerformClick();
			// Choosing an item loads its script without the " // コメント" part.
			Assert.Equal("\\h\\s[5]テスト", f.txtScript.Text);
			Assert.Equal("テスト", Line(f, 0).Text);
			Menu(f, "menuRestoreBuffer");
			Assert.Equal(cleared, f.txtScript.Text);
		});
		GhostOption g = (GhostOption)YCommon.ConfigManager.LoadConfig(Path.Combine(Ui.Dir, "test3.xml"), typeof(GhostOption));
		// The saved option file keeps all three entries, the empty one included, even though the
		// menu leaves it out.
		Assert.Equal(scripts, g.CustomClearScript);
	}

	// ---------------------------------------------------------------- alarms and 謎タイマー

	[Fact]
	public void TimerTxtLineFiveMinutesAheadOpensTheCountdownOnce()
	{
		TimeSpan at = DateTime.Now.AddMinutes(5).TimeOfDay;
		// The time is cut to whole minutes, so the alarm falls between 4 and 5 minutes ahead,
		// inside the five-minute window. For example, at 10:00:40 the alarm is 10:05, 4 min 20 s
		// ahead.
		at = new TimeSpan(at.Hours, at.Minutes, 0);
		File.WriteAllText(TimerTxt, "毎日\t-\t" + at.ToString(@"hh\:mm") + "\t会議\r\n", Encoding.GetEncoding("Shift-JIS"));
		try
		{
			Editor(f =>
			{
				System.Windows.Forms.Timer main = Ui.Get<System.Windows.Forms.Timer>(f, "tmrMain");
				Assert.True(main.Enabled);
				// The short interval makes the main timer check the alarms almost at once instead
				// of at its usual pace.
				main.Interval = 50;
				PumpUntil(() => Open<FrmTimer>() != null, 2);
				// The extra half second gives a second window time to open; Single would then
				// throw, so this checks the alarm fires only once.
				PumpUntil(() => false, 0.5);
				FrmTimer t = Application.OpenForms.OfType<FrmTimer>().Single();
				Assert.Equal("会議まであとちょっと", t.Text);
				// The alarm is 240 to 300 seconds ahead, and the lower bound leaves room for the
				// time spent pumping.
				Assert.InRange((int)(t.numMinutes.Value * 60 + t.numSeconds.Value), 230, 300);
				// GO again from one second: the end names the alarm's time
				t.numMinutes.Value = 0;
				t.numSeconds.Value = 1;
				Click(t, "btnGO");
				PumpUntil(() => t.Text != "会議まであとちょっと", 3);
				Assert.Equal("会議まであとちょっと（" + at.ToString(@"hh\:mm") + " です）", t.Text);
			});
		}
		finally { File.Delete(TimerTxt); }
	}

	[Fact]
	public void MenuTimerCountsDownFromMinutesAndSecondsToZero()
	{
		Editor(f =>
		{
			Menu(f, "menuOtherTimer");
			FrmTimer t = Open<FrmTimer>();
			Assert.Equal("謎タイマー", t.Text);
			t.numMinutes.Value = 0;
			t.numSeconds.Value = 2;
			Click(t, "btnGO");
			Assert.Equal(2, t.numSeconds.Value);
			double took = PumpUntil(() => t.Text == "時間です", 4);
			Assert.InRange(took, 1.9, 3.5);
			Assert.Equal(new decimal[] { 0, 0 }, new[] { t.numMinutes.Value, t.numSeconds.Value });
		});
	}

	// ---------------------------------------------------------------- Timer.cs: the rules of timer.txt

	static SARS2.Timer Alarms(params string[] lines)
	{
		// The lines are joined by CRLF with no trailing newline. The file is deleted once
		// LoadSetting has read it, so the returned Timer holds the parsed settings.
		File.WriteAllText(TimerTxt, string.Join("\r\n", lines), Encoding.GetEncoding("Shift-JIS"));
		try
		{
			SARS2.Timer t = new SARS2.Timer();
			Assert.True(t.LoadSetting(TimerTxt));
			return t;
		}
		finally { File.Delete(TimerTxt); }
	}

	[Fact]
	public void TimerReadsDailyWeeklyMonthlyLinesAndSkipsBadOnes()
	{
		// Rejected lines have an empty or non-weekday day, an unknown kind, an impossible time,
		// only three fields, or a day that is not a number.
		SARS2.Timer t = Alarms(
			"毎日\t-\t12:00\t昼",
			"毎週\t\t10:00\t曜日なし",
			"毎週\t祝\t10:00\t曜日違い",
			"毎週\t水曜\t8:30\t会議",
			"毎時\t-\t10:00\t種類違い",
			"毎日\t-\t25:99\t時刻違い",
			"毎日\t10:00\t三つだけ",
			"毎月\tX日\t10:00\t日違い",
			"毎月\t15日\t23:58\t締め",
			"毎月\t3\t00:00\t月初");
		// Only the first settingnum entries of setting are filled.
		Assert.Equal(new[] { "昼", "会議", "締め", "月初" }, t.setting.Take(t.settingnum).Select(s => s.message).ToArray());
		Assert.Equal(new[] { 15, 3 }, new[] { t.setting[2].day, t.setting[3].day });
		Assert.Equal(new TimeSpan(8, 30, 0), t.setting[1].time);
	}

	[Fact]
	public void TimerMatchesFromNowUpToFiveMinutesAheadOnItsDayAcrossMidnight()
	{
		SARS2.Timer t = Alarms("毎日\t-\t00:02\t深夜", "毎週\t水\t8:30\t会議", "毎月\t15日\t12:00\t締め");
		// 2025-01-15 is a Wednesday
		Func<string, int> at = s => t.CheckTime(DateTime.Parse(s));
		// The window runs from the alarm time back five minutes, across midnight: 23:57 is exactly
		// five minutes before 00:02, while 23:56:59 is one second too early and 00:02:01 one
		// second too late.
		Assert.Equal(new[] { 0, 0, -1, -1 }, new[] { at("2025-01-14 23:57"), at("2025-01-15 00:02"), at("2025-01-15 00:02:01"), at("2025-01-14 23:56:59") });
		// The weekly alarm matches only on Wednesday, and 08:24 is six minutes ahead, outside the
		// window.
		Assert.Equal(new[] { 1, -1, -1 }, new[] { at("2025-01-15 08:25"), at("2025-01-16 08:25"), at("2025-01-15 08:24") });
		Assert.Equal(new[] { 2, -1 }, new[] { at("2025-01-15 11:58"), at("2025-02-14 11:58") });
		// the once of an alarm lasts while it is in its window
		t.setting[2].isReseted = true;
		at("2025-01-15 11:59");
		Assert.True(t.setting[2].isReseted);
		at("2025-01-15 12:01");
		Assert.False(t.setting[2].isReseted);
	}

	// ---------------------------------------------------------------- 瓶マネージャ

	[Fact]
	public void ManagerKeepsPutsBackRemovesAndOpensAgain()
	{
		Editor(f =>
		{
			string first = f.txtScript.Text;
			Menu(f, "menuOtherManager");
			FrmManager m = Ui.Get<FrmManager>(f, "frmM");
			ListBox list = Ui.Get<ListBox>(m, "lstBottles");
			Click(m, "btnSave");
			Line(f, 0).Text = "瓶";
			Click(m, "btnSave");
			Assert.Equal(2, list.Items.Count);
			Assert.Contains("\\s[0]瓶", (string)list.Items[1]);

			list.SelectedIndex = 0;
			Click(m, "btnRestore");
			Assert.Equal(first, f.txtScript.Text);
			Assert.Equal("", Line(f, 0).Text);
			Click(m, "btnDelete");
			Assert.Contains("\\s[0]瓶", (string)list.Items.Cast<string>().Single());

			// Close only hides the manager, so opening it again shows the same instance with its
			// list intact.
			m.Close();
			Assert.False(m.Visible);
			Menu(f, "menuOtherManager");
			Assert.True(m.Visible);
			Assert.Same(m, Ui.Get<FrmManager>(f, "frmM"));
			Assert.Equal(1, list.Items.Count);
		});
	}
}
