/*
 * Drives the editor window against live and simulated SSTP partners, then checks what each side
 * received. Host runs SSTPHost.exe under mono as a child process and splits its printed output
 * into requests by role. Peer is a loopback TCP listener inside the test that records each raw
 * Shift-JIS request and replies with a chosen answer. Block fills the shared memory blocks named
 * "Sakura" and "Fine", from which the editor learns about ghosts and FINE applications. Each test
 * writes its options through Options and Run, shows a fresh FrmMain via Ui.Run, and works its
 * controls. It then asserts on partner requests and on the "title|message" texts in Ui.Seen, and
 * any dialog answers are queued with Ui.Answer before the click that raises them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using SARS2;
using Xunit;

/// <summary>The editor with the ghost, the FINE application and the bottle client.</summary>
public class SstpTests
{
	/// <summary>
	/// Peer, Block and CopyData all encode and decode with this, whereas Host reads the child's
	/// output as UTF-8.
	/// </summary>
	static readonly Encoding Sjis = Encoding.GetEncoding("Shift-JIS");

	/// <summary>Ui sets the stand-in folder: before any block is written here.</summary>
	static SstpTests() { System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Ui).TypeHandle); }

	/// <summary>SSTPHost as the ghost テスト三/うにゅ三, the FINE application FineHost (targets テスト,
	/// 雑談) and the bottle client; its printed requests are read back by role.</summary>
	sealed class Host : IDisposable
	{
		/// <summary>
		/// p is the child process. output is appended to by the asynchronous reader and read by
		/// test code, so both sides lock it. ended lets Dispose shut down only once, because one
		/// test disposes the host early and the using block disposes it again.
		/// </summary>
		readonly Process p;
		readonly StringBuilder output = new StringBuilder();
		bool ended;

		public Host()
		{
			string exe = Path.Combine(Ui.Dir, "SSTPHost.exe");
			// The exe path is quoted because the folder may contain spaces; the two arguments are
			// the ghost's sakura and kero names.
			ProcessStartInfo si = new ProcessStartInfo("mono", "\"" + exe + "\" テスト三 うにゅ三");
			si.UseShellExecute = false;
			si.RedirectStandardInput = si.RedirectStandardOutput = true;
			si.StandardOutputEncoding = Encoding.UTF8;
			// SSTP_STANDIN_DIR is passed on explicitly so the child works in the same folder as
			// the test process.
			si.EnvironmentVariables["SSTP_STANDIN_DIR"] = Environment.GetEnvironmentVariable("SSTP_STANDIN_DIR");
			p = Process.Start(si);
			// A "\n" is appended to every line, so Text always has one line per output line.
			p.OutputDataReceived += (s, e) => { lock (output) output.Append(e.Data + "\n"); };
			p.BeginOutputReadLine();
			// The constructor returns once the host prints "press Enter", or after Wait's roughly
			// 5 seconds if it never does.
			Wait(() => Text.Contains("press Enter"));
		}

		/// <summary>
		/// Stripping "\r" lets the "\n" patterns in Requests match whatever line endings the host
		/// prints.
		/// </summary>
		string Text { get { lock (output) return output.ToString().Replace("\r", ""); } }

		/// <summary>The requests of that role ("ghost", "FINE", "SSTP Bottle Client") so far.</summary>
		public List<string> Requests(string role)
		{
			// Escaping keeps the brackets and the spaces in "SSTP Bottle Client" literal.
			string r = Regex.Escape("[" + role + "]");
			// Singleline lets the lazy .*? span several lines, so only the body between "[ghost]
			// request:" and the next "[ghost] answer:" is captured; a request with no printed
			// answer yet is not counted.
			return Regex.Matches(Text, r + " request:\n(.*?)\n" + r + " answer:", RegexOptions.Singleline)
				.Cast<Match>().Select(m => m.Groups[1].Value).ToList();
		}

		/// <summary>Waits until that role got n requests and gives them.</summary>
		public List<string> Requests(string role, int n)
		{
			// If n requests never arrive within Wait's limit, fewer are returned, and indexing
			// them throws in the test.
			Wait(() => Requests(role).Count >= n);
			return Requests(role);
		}

		public void Dispose()
		{
			if (ended) return;
			ended = true;
			// The empty line is the Enter the host asked for; a host that does not exit within 5
			// seconds is killed.
			p.StandardInput.WriteLine();
			if (!p.WaitForExit(5000)) p.Kill();
			p.Dispose();
		}
	}

	/// <summary>A program of the test's own on a loopback port: records each request, answers it.</summary>
	sealed class Peer : IDisposable
	{
		/// <summary>
		/// Port 0 lets the system pick a free port, which Port reports after Start.
		/// </summary>
		readonly TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		readonly List<string> got = new List<string>();
		public int Port { get { return ((IPEndPoint)l.LocalEndpoint).Port; } }

		public Peer(Func<string, string> answer)
		{
			// Starting the listener before the thread makes Port usable as soon as the constructor
			// returns.
			l.Start();
			Thread t = new Thread(() =>
			{
				while (true)
				{
					TcpClient c;
					// Dispose stops the listener, so AcceptTcpClient throws and the thread ends.
					try { c = l.AcceptTcpClient(); } catch (Exception) { return; }
					using (c)
					{
						MemoryStream ms = new MemoryStream();
						// CopyTo reads until the client stops sending, so the request is complete
						// before it is recorded and answered on the same connection.
						c.GetStream().CopyTo(ms);
						string req = Sjis.GetString(ms.ToArray());
						lock (got) got.Add(req);
						byte[] a = Sjis.GetBytes(answer(req));
						// A client that already closed its end cannot get the answer; that is
						// ignored.
						try { c.GetStream().Write(a, 0, a.Length); } catch (IOException) { }
					}
				}
			});
			// A background thread does not keep the test process alive.
			t.IsBackground = true;
			t.Start();
		}

		public List<string> Requests(string start)
		{
			// With an empty start, every recorded request matches.
			lock (got) return got.Where(r => r.StartsWith(start)).ToList();
		}

		public void Dispose() { l.Stop(); }
	}

	static void Wait(Func<bool> done)
	{
		// Polls up to 100 times, 50 ms apart, so it gives up after about 5 seconds without error;
		// callers assert afterwards.
		for (int i = 0; i < 100 && !done(); i++) Thread.Sleep(50);
	}

	/// <summary>Writes the whole shared block: an int32 length, then the Shift-JIS lines.</summary>
	static void Block(string name, params string[] lines)
	{
		// Each line gets "\r\n"; with no lines the text is empty.
		byte[] text = Sjis.GetBytes(string.Concat(lines.Select(s => s + "\r\n")));
		// The full zero-filled 65536 bytes are always copied, so any earlier content is wiped.
		// Block("Sakura") with no lines writes a length of 4 and clears the block, and text longer
		// than 65532 bytes makes CopyTo throw.
		byte[] block = new byte[65536];
		// The length counts its own 4 bytes: for two ASCII lines "a" and "bc", the text is 3 + 4 =
		// 7 bytes, so 11 is written.
		BitConverter.GetBytes(4 + text.Length).CopyTo(block, 0);
		text.CopyTo(block, 4);
		Marshal.Copy(block, 0, new SSTPLib.FMO(name).m_hNativeAddress, block.Length);
	}

	static CommonOption Options(string check, string send)
	{
		// テスト is one of FineHost's targets, so the FINE tests start with a valid send-to.
		return new CommonOption { DefaultGhost = "テスト三", CheckMethod = check, SendMethod = send, DefaultSendTo = "テスト" };
	}

	/// <summary>
	/// These read private fields of the form by name through Ui.Get, so the field names must match
	/// the form's.
	/// </summary>
	static T Get<T>(FrmMain f, string field) { return Ui.Get<T>(f, field); }
	static void Click(FrmMain f, string button) { Get<Button>(f, button).PerformClick(); }
	static TextBox Line(FrmMain f, int i) { return Get<TextBox[]>(f, "txtSSs")[i]; }
	static bool Saw(string text) { return Ui.Seen.Any(s => s.Contains(text)); }

	/// <summary>Types the script on the text tab and goes back to the line view.</summary>
	static void Script(FrmMain f, string text)
	{
		// Tests set the script on the text tab, then switch to tpSVG, so the editor takes the
		// script into its line view.
		f.tabMain.SelectedTab = f.tpText;
		f.txtScript.Text = text;
		f.tabMain.SelectedTab = f.tpSVG;
	}

	/// <summary>Starts the editor with these options (fresh default.xml), runs whileShown, closes it.</summary>
	static void Run(CommonOption o, Action<FrmMain> whileShown)
	{
		// Removing default.xml and test3.xml lets ghost options and send counts start from their
		// defaults in every test.
		File.Delete(Path.Combine(Ui.Dir, "default.xml"));
		File.Delete(Path.Combine(Ui.Dir, "test3.xml"));
		o.GhostTXTPath = "data/svg/ghost.txt";
		// The new FrmMain is created after this, so it starts with exactly these options.
		YCommon.ConfigManager.SaveConfig(Path.Combine(Ui.Dir, "sars2option.xml"), YCommon.ConfigFormat.XML, o);
		Ui.Run(() =>
		{
			// Clearing first means Ui.Seen holds only dialogs from this window's run.
			Ui.Seen.Clear();
			FrmMain f = new FrmMain();
			try
			{
				f.Show();
				// Pumping lets the shown window finish handling its queued messages before
				// whileShown touches it.
				Ui.Pump();
				whileShown(f);
			}
			finally
			{
				// The finally block closes the window even when an assertion throws, so the next
				// test does not meet it.
				f.Close();
				Ui.Pump();
			}
		});
	}

	/// <summary>
	/// The sequential field order matches the Win32 COPYDATASTRUCT: dwData, cbData, lpData.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	struct CopyDataStruct { public IntPtr dwData; public int cbData; public IntPtr lpData; }

	/// <summary>Hands the editor a WM_COPYDATA as the FINE application's Windows would.</summary>
	static void CopyData(FrmMain f, string text)
	{
		byte[] b = Sjis.GetBytes(text);
		// cbData is the exact byte count and no terminating zero is added.
		CopyDataStruct cds = new CopyDataStruct { cbData = b.Length, lpData = Marshal.AllocHGlobal(b.Length) };
		Marshal.Copy(b, 0, cds.lpData, b.Length);
		IntPtr p = Marshal.AllocHGlobal(Marshal.SizeOf(cds));
		Marshal.StructureToPtr(cds, p, false);
		// Message 0x4A is WM_COPYDATA with lParam pointing at the structure. Both buffers are
		// freed right after WndProc returns, so the editor has to read them during the call.
		try { Ui.Call(f, "WndProc", Message.Create(f.Handle, 0x4A, IntPtr.Zero, p)); }
		finally { Marshal.FreeHGlobal(cds.lpData); Marshal.FreeHGlobal(p); }
	}

	static string Notify(string evt, string reference, int hwnd)
	{
		// A null event or reference, or a zero hwnd, leaves that header out; the 400 cases rely on
		// this. The tests pass a Peer port as HWnd, and the editor's answers arrive at that Peer.
		return "NOTIFY SSTP/1.1\r\nSender: FineHost\r\n" + (evt == null ? "" : "Event: " + evt + "\r\n")
			+ (reference == null ? "" : "Reference0: " + reference + "\r\n")
			+ (hwnd == 0 ? "" : "HWnd: " + hwnd + "\r\n") + "Charset: Shift_JIS\r\n\r\n";
	}

	[Fact]
	public void StartAndExitReachTheGhostAndTheFineBlock()
	{
		string head = null;
		SSTPLib.FineFMO fine = new SSTPLib.FineFMO();
		using (Host h = new Host())
		{
			Run(Options("Client", "Client"), f =>
			{
				List<string> notes = h.Requests("ghost", 2);
				Assert.Contains("Event: OnApplicationBoot\nReference0: SARS2\nReference1: テスト三\n", notes[0]);
				Assert.Contains("Event: OnApplicationVersion\nReference0: SARS2\n", notes[1]);
				// "SARS@" plus the window handle is the key of the editor's entry in the FINE
				// block. Update(false) re-reads the block before each lookup.
				head = "SARS@" + f.Handle;
				fine.Update(false);
				Assert.Equal(new[] { f.Handle.ToString() }, fine.GetApplicationData(head).GetProperty("HWnd"));
				Assert.Equal(new[] { "SetScript,SetScriptPartial" }, fine.GetApplicationData(head).GetProperty("Capability"));
			});
			// The third ghost request comes from closing the editor. After that, only the editor's
			// own FINE entry disappears, while FineHost's stays.
			Assert.Contains("Event: OnApplicationClose\nReference0: SARS2\nReference1: テスト三\n", h.Requests("ghost", 3)[2]);
			fine.Update(false);
			Assert.Null(fine.GetApplicationData(head));
			Assert.Equal(new[] { "テスト", "雑談" }, fine.GetApplicationData("FineHost").GetProperty("Target"));
		}
	}

	[Fact]
	public void CheckByDsstpSendsToTheGhostAndRetriesOnConflict()
	{
		int conflicts = 2;
		// Only SEND requests decrement conflicts. With 2, the first two SENDs get 409 and the
		// third gets 200 OK, so three SENDs are expected.
		using (Peer ghost = new Peer(r => r.StartsWith("SEND") && conflicts-- > 0 ? "SSTP/1.4 409 Conflict\r\n\r\n" : "SSTP/1.4 200 OK\r\n\r\n"))
		{
			// The Sakura block tells the editor that the ghost is reachable at the Peer's port.
			Block("Sakura", "g.hwnd\x01" + ghost.Port, "g.name\x01テスト三", "g.keroname\x01うにゅ三");
			try
			{
				Run(Options("DSSTP", "Client"), f =>
				{
					Line(f, 0).Text = "こんにちは";
					Click(f, "btnCheck");
					List<string> sent = ghost.Requests("SEND SSTP/1.4");
					Assert.Equal(3, sent.Count);
					Assert.All(sent, s => Assert.Contains("IfGhost: テスト三\r\nScript: " + f.txtScript.Text + "\r\n", s));
					Assert.Empty(Ui.Seen);

					// Once every SEND conflicts, the count climbs from 3 to 13, so this check
					// tries 10 times before reporting the conflict limit.
					conflicts = 100;
					Click(f, "btnCheck");
					Assert.Equal(13, ghost.Requests("SEND").Count);
					Assert.True(Saw("DSSTP Error|DSSTP送信失敗:Conflict回数オーバー"));

					// With the block emptied, no ghost is found and the editor reports Unknown.
					Block("Sakura");
					Click(f, "btnCheck");
					Assert.True(Saw("DSSTP Error|DSSTP送信失敗:Unknown"));
				});
			}
			finally { Block("Sakura"); }
		}
	}

	[Fact]
	public void CheckByFineSendsTestToTheTarget()
	{
		using (Host h = new Host())
		{
			Run(Options("FINE", "Client"), f =>
			{
				// Targets show as "target:application".
				Assert.Equal("テスト:FineHost", f.cboSendTo.Text);
				f.cboSendTo.SelectedItem = "雑談:FineHost";
				Line(f, 0).Text = "こんにちは";
				Click(f, "btnCheck");
				Assert.Contains("Event: OnFINEMessageSend\nReference0: Test\nReference1: 雑談\nReference2: テスト三\n"
					+ "Reference3: うにゅ三\nReference4: " + f.txtScript.Text + "\n", h.Requests("FINE", 1)[0]);
				Assert.Empty(Ui.Seen);

				// With the host gone the check fails; the using block's Dispose later returns at
				// once because ended is set.
				h.Dispose();
				Click(f, "btnCheck");
				Assert.True(Saw("送信失敗|未定義のエラー"));
			});
		}
	}

	[Fact]
	public void SendByFineAsksLastClearsTheTargetAndTellsTheGhost()
	{
		CommonOption o = Options("FINE", "FINE");
		o.WarningBeforeSend = o.ClearSendToAtFINE = true;
		using (Host h = new Host())
		{
			Run(o, f =>
			{
				Line(f, 0).Text = "いち";
				// After the No, the target is already cleared, and the later Single assertion
				// shows that no FINE request was made.
				Ui.Answer(DialogResult.No);
				Click(f, "btnSend");
				Assert.True(Saw("最終確認|送信します。よろしいですか？\r\n送信先アプリ:FineHost\r\nターゲット  :テスト\r\nIfGhost     :テスト三"));
				Assert.Equal("", f.cboSendTo.Text);
				h.Requests("ghost", 3);

				// Index 0 brings back テスト:FineHost after the clearing.
				f.cboSendTo.SelectedIndex = 0;
				Line(f, 0).Text = "に";
				Ui.Answer(DialogResult.Yes);
				Click(f, "btnSend");
				Assert.Contains("OnApplicationExist\nReference0: SARS2\nReference1: テスト三\n", h.Requests("ghost", 4)[3]);
				List<string> fine = h.Requests("FINE");
				Assert.Single(fine);
				Assert.Contains("Reference0: Send\nReference1: テスト\nReference2: テスト三\nReference3: うにゅ三\nReference4: " + f.txtScript.Text + "\n", fine[0]);
				Assert.Equal("", f.cboSendTo.Text);

				Line(f, 0).Text = "さん";
				Click(f, "btnSend");
				// The successful send cleared the target again, so a third send has nowhere to go.
				Assert.True(Saw("FINEエラー|送信先が指定されていません"));
			});
		}
	}

	[Fact]
	public void FineButtonListsTheTargetsOfMessageSendApplications()
	{
		// Lines read "application:key:value". Only A lists MessageSend among its capabilities, so
		// only A's targets are expected.
		Block("Fine", "A:HWnd:1", "A:Capability:MessageSend,Notify", "A:Target:一", "A:Target:二",
			"B:HWnd:2", "B:Capability:SetScript", "B:Target:三");
		try
		{
			Run(Options("Client", "Client"), f =>
			{
				Click(f, "btnFineConfig");
				Assert.Equal(new object[] { "一:A", "二:A" }, f.cboSendTo.Items.Cast<object>());
			});
		}
		finally { Block("Fine"); }
	}

	[Fact]
	public void NotifyFromFineSetsTheScriptAndIsAnswered()
	{
		using (Peer fine = new Peer(r => ""))
		{
			Run(Options("Client", "Client"), f =>
			{
				CopyData(f, Notify("OnFINESetScript", "あいう", fine.Port));
				Assert.Equal("あいう", Line(f, 0).Text);
				// Select(1,1) selects the second character, which SetScriptPartial replaces.
				Line(f, 0).Select(1, 1);
				CopyData(f, Notify("OnFINESetScriptPartial", "え", fine.Port));
				Assert.Equal("あえう", Line(f, 0).Text);
				Line(f, 0).Select(1, 0);
				// The SARSMESSAGE form inserts at the caret but gets no NOTIFY answer, which is
				// why three answers are expected for four messages.
				CopyData(f, "SARSMESSAGE\r\nお");
				Assert.Equal("あおえう", Line(f, 0).Text);

				f.tabMain.SelectedTab = f.tpText;
				// With the text tab selected, the script goes into txtScript instead of the first
				// line.
				CopyData(f, Notify("OnFINESetScript", "\\h\\s[0]か\\e", fine.Port));
				Assert.Equal("\\h\\s[0]か\\e", f.txtScript.Text);
				Wait(() => fine.Requests("").Count == 3);
				Assert.Equal(Enumerable.Repeat("NOTIFY/1.0 200 OK\r\n", 3), fine.Requests(""));
			});
		}
	}

	[Fact]
	public void NotifyWithoutHWndEventOrReferenceAndUnknownEvents()
	{
		using (Peer fine = new Peer(r => ""))
		{
			Run(Options("Client", "Client"), f =>
			{
				Line(f, 0).Text = "もと";
				// Without HWnd there is nowhere to answer, so five messages yield four answers.
				// The missing event and the two missing references get 400, and the unknown event
				// gets 501.
				CopyData(f, Notify("OnFINESetScript", "ちがう", 0));
				CopyData(f, Notify(null, "ちがう", fine.Port));
				CopyData(f, Notify("OnFINESetScript", null, fine.Port));
				CopyData(f, Notify("OnFINESetScriptPartial", null, fine.Port));
				CopyData(f, Notify("OnModuleReceived", "ちがう", fine.Port));
				Wait(() => fine.Requests("").Count == 4);
				Assert.Equal(new[] { "NOTIFY/1.0 400 Bad Request\r\n", "NOTIFY/1.0 400 Bad Request\r\n",
					"NOTIFY/1.0 400 Bad Request\r\n", "NOTIFY/1.0 501 Not Impremented\r\n" }, fine.Requests(""));
				Assert.Equal("もと", Line(f, 0).Text);
			});
		}
	}

	[Fact]
	public void CheckByClientThisUpAndDownCopiesToTheClipboard()
	{
		CommonOption o = Options("Client", "Client");
		o.CheckCopyClipboard = o.ReplaceHUOnCheck = o.DeleteYenEOnCheck = true;
		using (Host h = new Host())
		{
			Run(o, f =>
			{
				Script(f, "\\t\\h\\s[0]あ\\u\\s[10]い\\h\\s[0]う\\e");
				ContextMenu menu = Get<ContextMenu>(f, "cMenuSurface");
				// What Mono's ContextMenu.Show records before the user picks an item: the right-clicked line.
				Ui.Set(menu, "src_control", Get<PictureBox[]>(f, "picSurfaces")[1]);
				foreach (string item in new[] { "この行のみを確認(&T)", "この行以上を確認(&Y)", "この行以下を確認(&O)" })
					menu.MenuItems.Cast<MenuItem>().First(m => m.Text == item).PerformClick();
				Assert.Equal(new[] { "CHECK\nテスト三\n\\t\\u\\s[10]い\\e", "CHECK\nテスト三\n\\t\\h\\s[0]あ\\u\\s[10]い\\e",
					"CHECK\nテスト三\n\\t\\u\\s[10]い\\h\\s[0]う\\e" }, h.Requests("SSTP Bottle Client", 3));
				Assert.Empty(Ui.Seen);
				Assert.Equal("\\t\\1\\s[10]い\\0\\s[0]う", Clipboard.GetText());
			});
		}
	}

	[Fact]
	public void SendByClientWarnsSealsAsksLastAndCounts()
	{
		CommonOption o = Options("Client", "Client");
		o.WarningBeforeSend = true;
		string shown = null;
		using (Host h = new Host())
		{
			Run(o, f =>
			{
				Label count = Get<Label>(f, "lblAGKaisu");
				Line(f, 0).Text = "あ";
				Ui.Answer(DialogResult.Yes);
				Click(f, "btnSend");
				Assert.Contains("OnApplicationExist\nReference0: SARS2\nReference1: テスト三\n", h.Requests("ghost", 3)[2]);
				string first = f.txtScript.Text;
				Assert.EndsWith("：1", count.Text);
				f.tabMain.SelectedTab = Get<TabPage>(f, "tpGhost");
				// The reset button sits on tpGhost, so that tab is selected first.
				Click(f, "btnAGReset");
				Assert.EndsWith("：0", count.Text);
				f.tabMain.SelectedTab = f.tpSVG;

				// Sending the same script again raises the duplicate warning, and No leaves it
				// unsent.
				Ui.Answer(DialogResult.No);
				Click(f, "btnSend");
				Assert.True(Saw("同じことを２度言わせるな警告|同じものを送信しようとしているようです。送信しますか？"));

				Line(f, 0).Text = "い";
				MenuItem seal = Get<MenuItem>(f, "menuDisableSend");
				// OnPopup is called by hand to refresh the seal item's text; the send while sealed
				// adds no SEND to the final list.
				seal.PerformClick();
				Ui.Call(Get<ContextMenu>(f, "cMenuSend"), "OnPopup", EventArgs.Empty);
				Assert.Equal("封印を解除(&E)", seal.Text);
				Click(f, "btnSend");
				seal.PerformClick();
				Ui.Call(Get<ContextMenu>(f, "cMenuSend"), "OnPopup", EventArgs.Empty);
				Assert.Equal("送信を封印(&D)", seal.Text);

				Ui.Answer(DialogResult.No);
				Click(f, "btnSend");
				Assert.True(Saw("最終確認|送信します。よろしいですか？\r\nIfGhost     :テスト三"));
				// Two answers are queued for the dialogs this send raises, so the script reaches
				// the client.
				Ui.Answer(DialogResult.Yes);
				Ui.Answer(DialogResult.Yes);
				Click(f, "btnSend");
				h.Requests("ghost", 5);
				// Exactly the first send and this last one reached the client; every declined or
				// sealed attempt sent nothing.
				Assert.Equal(new[] { "SEND\nテスト三\n" + first, "SEND\nテスト三\n" + f.txtScript.Text }, h.Requests("SSTP Bottle Client"));
				shown = count.Text;
			});
		}
		// テスト三 has no option file of its own: its count is kept in default.xml
		GhostOption d = (GhostOption)YCommon.ConfigManager.LoadConfig(Path.Combine(Ui.Dir, "default.xml"), typeof(GhostOption));
		Assert.Equal("その他のゴーストで送信した回数：" + d.SendTime, shown);
		Assert.NotEqual(0, d.SendTime);
	}

	[Fact]
	public void HideAndShowTheClientWindow()
	{
		using (Host h = new Host())
		{
			Rectangle wa = Rectangle.Empty;
			Run(Options("Client", "Client"), f =>
			{
				wa = Screen.GetWorkingArea(f);
				Get<MenuItem>(f, "menuOtherHideClient").PerformClick();
				Get<MenuItem>(f, "menuOtherShowClient").PerformClick();
				Get<MenuItem>(f, "menuOtherHideClient").PerformClick();
			});
			// Hiding moves the client one pixel past the bottom-right of the working area, and
			// showing moves it to 100,100. The fourth MOVE, which puts it back, comes after the
			// editor has closed.
			string away = "MOVE\n" + (wa.Right + 1) + "," + (wa.Bottom + 1);
			Assert.Equal(new[] { away, "MOVE\n100,100", away, "MOVE\n100,100" }, h.Requests("SSTP Bottle Client", 4));
		}
	}

	[Fact]
	public void CheckAndSendWithoutTheClientAreReported()
	{
		Run(Options("Client", "Client"), f =>
		{
			// No Host is running here, so both the check and the send fail with a Client Error
			// dialog.
			Click(f, "btnCheck");
			Click(f, "btnSend");
			Assert.True(Saw("Client Error|クライアントでの確認に失敗しました"));
			Assert.True(Saw("Client Error|クライアントでの送信に失敗しました"));
		});
	}
}
