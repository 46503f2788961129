// Stand-in for the programs the editor talks to (none of them is in the repository or runs under
// Mono): (a) a running ghost: registered in the FMO "Sakura", takes Direct SSTP; (b) a FINE
// application: registered in the FMO "Fine" as FineHost, takes OnFINEMessageSend; (c) the bottle
// client's window "SSTP Bottle Client": the file "SSTP Bottle Client.window" holding its port, takes
// the text requests of YCommon.Client. Each listens on a free loopback port (its "window handle").
// Usage: SSTPHost.exe [sakuraname] [keroname]. It prints every request and its answer, and runs until
// Enter is pressed or standard input ends (Ctrl+C too, where Mono delivers it: on a terminal); then it
// removes its own FMO lines and .window file. Killed otherwise, it leaves them behind.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using SSTPLib;

namespace SSTPHost
{
	class Program
	{
		const string FineApp = "FineHost";
		static readonly string[] Targets = { "テスト", "雑談" };
		static string sakura = "さくら";
		static string kero = "うにゅう";
		static string ghostId = "sstphost" + System.Diagnostics.Process.GetCurrentProcess().Id;
		static string windowFile;
		static int posX = 100, posY = 100;
		static bool removed;

		static void Main(string[] args)
		{
			Console.OutputEncoding = new UTF8Encoding(false);
			if (args.Length > 0) sakura = args[0];
			if (args.Length > 1) kero = args[1];
			string dir = StandIn.Folder();

			TcpListener ghost = Listen();
			TcpListener fine = Listen();
			TcpListener client = Listen();
			int ghostPort = ((IPEndPoint)ghost.LocalEndpoint).Port;
			int finePort = ((IPEndPoint)fine.LocalEndpoint).Port;
			int clientPort = ((IPEndPoint)client.LocalEndpoint).Port;

			Rewrite("Sakura", ghostId + ".", new string[] {
				ghostId + ".hwnd\x01" + ghostPort, ghostId + ".name\x01" + sakura, ghostId + ".keroname\x01" + kero });
			List<string> fineLines = new List<string>();
			fineLines.Add(FineApp + ":HWnd:" + finePort);
			fineLines.Add(FineApp + ":Capability:MessageSend");
			foreach (string t in Targets) fineLines.Add(FineApp + ":Target:" + t);
			Rewrite("Fine", FineApp + ":", fineLines.ToArray());
			windowFile = Path.Combine(dir, "SSTP Bottle Client.window");
			File.WriteAllText(windowFile, clientPort.ToString());

			Console.CancelKeyPress += delegate { Remove(); };
			Serve(ghost, "ghost", StandIn.ShiftJIS, req => AnswerSSTP(req, true));
			Serve(fine, "FINE", StandIn.ShiftJIS, req => AnswerSSTP(req, false));
			Serve(client, "SSTP Bottle Client", Encoding.UTF8, AnswerClient);
			Console.WriteLine("SSTPHost: ghost " + sakura + "/" + kero + " port " + ghostPort + ", FINE application "
				+ FineApp + " port " + finePort + ", SSTP Bottle Client port " + clientPort + ", folder " + dir);
			Console.WriteLine("SSTPHost: press Enter to end");
			Console.ReadLine();
			Remove();
		}

		static TcpListener Listen()
		{
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			return l;
		}

		/// <summary>Answers one connection at a time on a background thread: reads the request until
		/// the other side closes its sending side, prints it, prints and writes the answer.</summary>
		static void Serve(TcpListener l, string role, Encoding enc, Func<string, string> answer)
		{
			Thread t = new Thread(delegate ()
			{
				while (true)
				{
					try
					{
						using (TcpClient c = l.AcceptTcpClient())
						{
							NetworkStream ns = c.GetStream();
							MemoryStream ms = new MemoryStream();
							ns.CopyTo(ms);
							string req = enc.GetString(ms.ToArray());
							string ans = answer(req);
							Console.WriteLine("[" + role + "] request:\n" + req + "\n[" + role + "] answer:\n" + ans);
							byte[] b = enc.GetBytes(ans);
							ns.Write(b, 0, b.Length);
						}
					}
					catch (Exception e) when (!(e is ThreadAbortException))
					{
						Console.WriteLine("[" + role + "] " + e.Message);
					}
				}
			});
			t.IsBackground = true;
			t.Start();
		}

		/// <summary>The ghost: 200 OK, 204 No Content when IfGhost names another ghost. The FINE
		/// application: 200 OK for OnFINEMessageSend. Both: 400 Bad Request when unreadable.</summary>
		static string AnswerSSTP(string req, bool isGhost)
		{
			const string bad = "SSTP/1.4 400 Bad Request\r\n\r\n";
			string[] lines = req.Split(new string[] { "\r\n" }, StringSplitOptions.None);
			string[] first = lines[0].Split(' ');
			if (first.Length != 2 || !first[1].StartsWith("SSTP/")) return bad;
			Dictionary<string, string> h = new Dictionary<string, string>();
			for (int i = 1; i < lines.Length && lines[i] != ""; i++)
			{
				int c = lines[i].IndexOf(':');
				if (c < 0) return bad;
				h[lines[i].Substring(0, c)] = lines[i].Substring(c + 1).Trim();
			}
			if (isGhost && h.ContainsKey("IfGhost") && h["IfGhost"].Split(',')[0] != sakura)
				return first[1] + " 204 No Content\r\n\r\n";
			if (!isGhost && (!h.ContainsKey("Event") || h["Event"] != "OnFINEMessageSend")) return bad;
			return first[1] + " 200 OK\r\n\r\n";
		}

		/// <summary>CHECK or SEND (ifghost, script): OK. MOVE x,y: the previous position. Else NG.</summary>
		static string AnswerClient(string req)
		{
			string[] lines = req.Split(new string[] { "\r\n" }, 3, StringSplitOptions.None);
			if ((lines[0] == "CHECK" || lines[0] == "SEND") && lines.Length == 3) return "OK";
			string[] p = lines.Length == 2 && lines[0] == "MOVE" ? lines[1].Split(',') : null;
			int x, y;
			if (p == null || p.Length != 2 || !int.TryParse(p[0], out x) || !int.TryParse(p[1], out y)) return "NG";
			string old = posX + "," + posY;
			posX = x;
			posY = y;
			return old;
		}

		/// <summary>Rewrites the FMO block: drops the lines starting with prefix, keeps the others and
		/// appends add. Layout: int32 length (with these 4 bytes), Shift-JIS lines, zeros.</summary>
		static void Rewrite(string name, string prefix, string[] add)
		{
			FMO fmo = new FMO(name);
			if (!fmo.LockFMO(true, true))
			{
				Console.WriteLine("SSTPHost: cannot lock the FMO " + name);
				return;
			}
			try
			{
				IntPtr p = fmo.m_hNativeAddress;
				int length = Math.Min(Marshal.ReadInt32(p), FMO.Size);
				int n = 0;
				while (n < length - 4 && Marshal.ReadByte(p, 4 + n) != 0) n++;
				byte[] old = new byte[n];
				Marshal.Copy(p + 4, old, 0, n);
				StringBuilder sb = new StringBuilder();
				foreach (string line in StandIn.ShiftJIS.GetString(old).Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries))
					if (!line.StartsWith(prefix)) sb.Append(line + "\r\n");
				foreach (string line in add) sb.Append(line + "\r\n");
				byte[] text = StandIn.ShiftJIS.GetBytes(sb.ToString());
				byte[] block = new byte[FMO.Size];
				BitConverter.GetBytes(4 + text.Length).CopyTo(block, 0);
				text.CopyTo(block, 4);
				Marshal.Copy(block, 0, p, block.Length);
			}
			finally
			{
				fmo.UnLockFMO();
			}
		}

		/// <summary>Removes this program's FMO lines and .window file (once).</summary>
		static void Remove()
		{
			lock (Targets)
			{
				if (removed) return;
				removed = true;
				Rewrite("Sakura", ghostId + ".", new string[0]);
				Rewrite("Fine", FineApp + ":", new string[0]);
				File.Delete(windowFile);
				Console.WriteLine("SSTPHost: entries removed, ending");
			}
		}
	}
}
