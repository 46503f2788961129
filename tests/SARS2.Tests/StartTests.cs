/*
 * Covers the editor's start and shutdown: a first start without sars2option.xml, the static Main
 * entry reached through reflection, and the handler Main attaches for UI-thread exceptions. The
 * assembly attribute below turns off parallel runs, because every test shares the same files,
 * folder and UI thread. RunMain cannot call whileShown after Main returns, since Main runs its own
 * message loop until the window is gone; instead, a WinForms timer created beforehand polls inside
 * that loop.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SARS2;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests
{
	static string OptionFile { get { return Path.Combine(Ui.Dir, "sars2option.xml"); } }

	/// <summary>
	/// Runs FrmMain.Main as the program starts it; once the main window shows, whileShown runs
	/// on it and the window is closed (unless close is false: whileShown ends it then).
	/// </summary>
	static void RunMain(Action<FrmMain> whileShown, bool close = true)
	{
		Exception err = null;
		Ui.Run(() =>
		{
			// Created on the UI thread before Main runs, so its Tick fires inside Main's message
			// loop every 100 ms until a visible FrmMain exists.
			System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
			t.Interval = 100;
			t.Tick += delegate
			{
				FrmMain f = null;
				foreach (Form o in Application.OpenForms) if (o is FrmMain && o.Visible) f = (FrmMain)o;
				if (f == null) return;
				t.Stop();
				// An exception in the tick is stored and rethrown after Ui.Run, instead of
				// reaching the application's exception handler.
				try { whileShown(f); }
				catch (Exception e) { err = e; }
				// BeginInvoke defers the close until the tick handler has returned.
				if (close) f.BeginInvoke((MethodInvoker)f.Close);
			};
			t.Start();
			// Main is private and static, and Invoke returns only when its message loop ends.
			typeof(FrmMain).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
			t.Dispose();
		});
		if (err != null) throw new Exception("while the main window showed", err);
	}

	/// <summary>
	/// Writes sars2option.xml (the test ghost list unless o names another), with no default.xml,
	/// ghost option files or trace.log left from before.
	/// </summary>
	public static void WriteOption(CommonOption o)
	{
		foreach (string f in new[] { "default.xml", "test3.xml", "test1.xml", "trace.log" })
			File.Delete(Path.Combine(Ui.Dir, f));
		// GhostTXTPath is filled in only when the caller left it null.
		if (o.GhostTXTPath == null) o.GhostTXTPath = "data/svg/ghost.txt";
		YCommon.ConfigManager.SaveConfig(OptionFile, YCommon.ConfigFormat.XML, o);
	}

	[Fact]
	public void FirstStartAsksAndGoesOn()
	{
		File.Delete(OptionFile);
		Ui.Seen.Clear();
		Ui.Run(() =>
		{
			FrmMain f = new FrmMain();
			f.Show();
			Ui.Pump();
			Assert.True(f.Visible);
			f.Close();
		});
		// The first-start dialog is answered by default, so the editor goes on and saves default
		// options.
		Assert.Contains(Ui.Seen, s => s.Contains("sars2option.xmlが見つかりません"));
		CommonOption saved = (CommonOption)YCommon.ConfigManager.LoadConfig(OptionFile, typeof(CommonOption));
		Assert.Equal("Sakura", saved.FMOName);                  // went on with the defaults
		Assert.Equal("SSTP Bottle Client", saved.ClientTitle);
	}

	[Fact]
	public void FirstStartCancelEndsQuietlyAndWritesNothing()
	{
		File.Delete(OptionFile);
		File.Delete(Path.Combine(Ui.Dir, "trace.log"));
		Ui.Run(() =>
		{
			// Cancel makes the editor dispose itself and write neither options nor trace.log.
			Ui.Answer(DialogResult.Cancel);
			FrmMain f = new FrmMain();
			f.Show();
			Ui.Pump();
			Assert.True(f.IsDisposed);
		});
		Assert.False(File.Exists(OptionFile));
		Assert.False(File.Exists(Path.Combine(Ui.Dir, "trace.log")));
	}

	/// <summary>
	/// Main runs once here: under Mono, its closing Application.Exit ends every later
	/// Application.Run of the process at once.
	/// </summary>
	[Fact]
	public void MainLoadsTheGhostAndExitSavesTheOptions()
	{
		WriteOption(new CommonOption { DefaultGhost = "テスト三", ScriptWidth = 123 });
		string ghostFile = Path.Combine(Ui.Dir, "test3.xml");
		// The ghost file carries a send count of 5 and a prefix, so the load and the later reset
		// can both be seen.
		YCommon.ConfigManager.SaveConfig(ghostFile, YCommon.ConfigFormat.XML, new GhostOption { Prefix = "\\_q", SendTime = 5, Scope = 2, AddButton = 2 });
		RunMain(f =>
		{
			Assert.Equal("テスト三", f.cboGhost.Text);
			// Eight, matching the eight face sets read from test3.txt.
			Assert.Equal(8, f.svg.Count);
			Assert.Equal("\\_q", Ui.Get<TextBox>(f, "txtPrefix").Text);
			Assert.EndsWith("5", Ui.Get<Label>(f, "lblAGKaisu").Text);
			f.tabMain.SelectedTab = Ui.Get<TabPage>(f, "tpGhost");
			Ui.Get<Button>(f, "btnAGReset").PerformClick();
			f.cboGhost.Text = "テスト一";
			// The exit menu ends Main, which saves the new default ghost and keeps ScriptWidth
			// 123. It also writes the reset count of 0 into test3.xml while keeping the prefix.
			Ui.Get<MenuItem>(f, "menuExit").PerformClick();
		}, false);
		CommonOption saved = (CommonOption)YCommon.ConfigManager.LoadConfig(OptionFile, typeof(CommonOption));
		Assert.Equal("テスト一", saved.DefaultGhost);
		Assert.Equal(123, saved.ScriptWidth);
		GhostOption g = (GhostOption)YCommon.ConfigManager.LoadConfig(ghostFile, typeof(GhostOption));
		Assert.Equal(0, g.SendTime);
		Assert.Equal("\\_q", g.Prefix);
	}

	[Fact]
	public void FaultOnTheUiThreadLandsInTraceLog()
	{
		Ui.Seen.Clear();
		Ui.Editor(new CommonOption(), f =>
		{
			// attached as Main attaches it
			ThreadExceptionEventHandler h = (ThreadExceptionEventHandler)Delegate.CreateDelegate(typeof(ThreadExceptionEventHandler),
				typeof(FrmMain).GetMethod("Application_ThreadException", BindingFlags.NonPublic | BindingFlags.Static));
			Application.ThreadException += h;
			try
			{
				PaintEventHandler fault = null;
				// The handler detaches itself before throwing, so only one paint fails. Pump(20)
				// gives the paint time to happen.
				fault = delegate { f.Paint -= fault; throw new InvalidOperationException("テスト例外"); };
				f.Paint += fault;
				f.Invalidate();
				Ui.Pump(20);
			}
			finally { Application.ThreadException -= h; }
		});
		Assert.Contains("テスト例外", File.ReadAllText(Path.Combine(Ui.Dir, "trace.log")));
		// The exception text lands both in trace.log and in a "バグ警報" dialog.
		Assert.Contains(Ui.Seen, s => s.StartsWith("バグ警報|") && s.Contains("テスト例外"));
	}
}
