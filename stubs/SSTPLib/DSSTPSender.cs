// Replacement of SSTPLib's DSSTPSender (Direct SSTP: WM_COPYDATA to the window of a running ghost or
// of another program). Stand-in: a window handle is the loopback port (127.0.0.1) where that program
// listens; one message is one connection: write the bytes, close the sending side, read the answer
// until the other side closes or the timeout passes. The running ghosts are read from the FMO named
// fmoName: lines id.key + "\x01" + value + CRLF, keys hwnd, name, keroname.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace SSTPLib
{
	public class DSSTPSender : IDisposable
	{
		/// <summary>This sender's own window. Answers come back over the connection itself, so the
		/// sender has none: always IntPtr.Zero (written as "HWnd: 0" where a message asks for it).</summary>
		public IntPtr HWnd = IntPtr.Zero;
		/// <summary>The text of the last answer, null when there was none.</summary>
		public string Result;
		private const int Timeout = 3000;
		private string fmoName;
		private FMO fmo;
		private List<Ghost> ghosts = new List<Ghost>();

		private class Ghost
		{
			public string Id, HWnd, Name, KeroName;
		}

		/// <summary>fmoName null or empty (first start): no ghosts.</summary>
		public DSSTPSender(string fmoName)
		{
			this.fmoName = fmoName;
			Update();
		}

		/// <summary>Reads the running ghosts from the FMO again.</summary>
		public void Update()
		{
			ghosts.Clear();
			if (string.IsNullOrEmpty(fmoName)) return;
			if (fmo == null) fmo = new FMO(fmoName);
			foreach (string line in fmo.ReadLines())
			{
				int sep = line.IndexOf('\x01');
				int dot = sep < 0 ? -1 : line.LastIndexOf('.', sep);
				if (dot < 0) continue;
				string id = line.Substring(0, dot);
				string key = line.Substring(dot + 1, sep - dot - 1);
				string value = line.Substring(sep + 1);
				Ghost g = ghosts.Find(x => x.Id == id);
				if (g == null)
				{
					g = new Ghost();
					g.Id = id;
					ghosts.Add(g);
				}
				if (key == "hwnd") g.HWnd = value;
				else if (key == "name") g.Name = value;
				else if (key == "keroname") g.KeroName = value;
			}
			ghosts.RemoveAll(x => x.HWnd == null);
		}

		public void Dispose()
		{
			ghosts.Clear();
			fmo = null;
		}

		/// <summary>NOTIFY SSTP/1.1 to every running ghost (IfGhost written only when not null).
		/// wait: read each answer (into Result); else close without reading it.</summary>
		public void Notify11(string sender, string ifghost, string evt, string[] refs, bool wait)
		{
			StringBuilder sb = new StringBuilder("NOTIFY SSTP/1.1\r\n");
			sb.Append("Sender: " + sender + "\r\n");
			if (ifghost != null) sb.Append("IfGhost: " + ifghost + "\r\n");
			sb.Append("Event: " + evt + "\r\n");
			if (refs != null)
			{
				for (int i = 0; i < refs.Length; i++)
					sb.Append("Reference" + i + ": " + refs[i] + "\r\n");
			}
			sb.Append("Charset: Shift_JIS\r\n\r\n");
			byte[] req = StandIn.ShiftJIS.GetBytes(sb.ToString());
			foreach (Ghost g in ghosts)
			{
				if (wait) SendAndGetResult(Port(g.HWnd), req);
				else Exchange((int)Port(g.HWnd), req, Timeout, false);
			}
		}

		/// <summary>SEND SSTP/1.4 to the running ghost named ifghost, else to the first one
		/// (IfGhost written only when not null).
		/// entry: more header lines ("Key: value") written as they are, null for none.
		/// wait: read the answer and give its status; else Sent once the bytes are written.
		/// No ghost running: nothing is sent, Result is null and the result is Unknown (905).</summary>
		public SSTPResult Send14(string sender, string ifghost, string script, string[] entry, bool wait)
		{
			Result = null;
			if (ghosts.Count == 0) return SSTPResult.Unknown;
			Ghost g = ghosts.Find(x => x.Name == ifghost) ?? ghosts[0];
			StringBuilder sb = new StringBuilder("SEND SSTP/1.4\r\n");
			sb.Append("Sender: " + sender + "\r\n");
			if (ifghost != null) sb.Append("IfGhost: " + ifghost + "\r\n");
			sb.Append("Script: " + script + "\r\n");
			if (entry != null)
			{
				foreach (string e in entry) sb.Append(e + "\r\n");
			}
			sb.Append("Charset: Shift_JIS\r\n\r\n");
			byte[] req = StandIn.ShiftJIS.GetBytes(sb.ToString());
			if (!wait) return Exchange((int)Port(g.HWnd), req, Timeout, false) != null ? SSTPResult.Sent : SSTPResult.Unknown;
			return SendAndGetResult(Port(g.HWnd), req);
		}

		/// <summary>Sends the request to that window and gives the status code of the answer
		/// (its text in Result); Unknown (905) when there is no answer or it cannot be read.</summary>
		public SSTPResult SendAndGetResult(IntPtr hwnd, byte[] request)
		{
			byte[] ans = Exchange((int)hwnd.ToInt64(), request, Timeout, true);
			Result = ans == null ? null : StandIn.ShiftJIS.GetString(ans);
			if (Result == null) return SSTPResult.Unknown;
			// "SSTP/1.4 200 OK": the second word of the first line.
			string[] words = Result.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None)[0].Split(' ');
			int code;
			if (words.Length < 2 || !int.TryParse(words[1], out code)) return SSTPResult.Unknown;
			return (SSTPResult)code;
		}

		/// <summary>Sends data to that window and reads its answer, which is dropped; a window that
		/// is gone or does not answer is no error (from is not used).</summary>
		public static void SendWMCopyData(IntPtr to, IntPtr from, byte[] data, int timeoutMs)
		{
			Exchange((int)to.ToInt64(), data, timeoutMs, true);
		}

		private static IntPtr Port(string hwnd)
		{
			int port;
			int.TryParse(hwnd, out port);
			return new IntPtr(port);
		}

		/// <summary>One connection to 127.0.0.1:port. Gives the answer's bytes (empty when not read),
		/// null when the connection or the writing fails.</summary>
		private static byte[] Exchange(int port, byte[] data, int timeoutMs, bool read)
		{
			try
			{
				using (TcpClient tc = new TcpClient())
				{
					tc.SendTimeout = timeoutMs;
					tc.ReceiveTimeout = timeoutMs;
					tc.Connect("127.0.0.1", port);
					NetworkStream ns = tc.GetStream();
					ns.Write(data, 0, data.Length);
					tc.Client.Shutdown(SocketShutdown.Send);
					MemoryStream ms = new MemoryStream();
					if (!read) return ms.ToArray();
					byte[] buf = new byte[4096];
					try
					{
						int n;
						while ((n = ns.Read(buf, 0, buf.Length)) > 0) ms.Write(buf, 0, n);
					}
					catch (IOException)
					{
						// the timeout passed: keep what came
					}
					return ms.ToArray();
				}
			}
			catch (Exception)
			{
				return null;
			}
		}
	}
}
