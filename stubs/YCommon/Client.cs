// Replacement of YCommon.Client from the author's shared library (not in the repository):
// remote control of the bottle client's window. Stand-in convention (README, stubs/): the window
// titled T is the file "T.window" in the stand-in folder ($SSTP_STANDIN_DIR, else <temp>/sstp-standin),
// holding the loopback port where the bottle client listens; one text request per connection.
using System;
using System.Drawing;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;

namespace YCommon
{
	public class Client
	{
		public bool isFinalCheck;
		private string title;
		private Debug debug;

		public Client(Debug debug) : this("SSTP Bottle Client", debug)
		{
		}

		public Client(string title, Debug debug)
		{
			this.title = title;
			this.debug = debug;
		}

		/// <summary>The answer of the bottle client's window, null when there is none.</summary>
		private string Request(string text)
		{
			string dir = Environment.GetEnvironmentVariable("SSTP_STANDIN_DIR");
			if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Path.GetTempPath(), "sstp-standin");
			string file = Path.Combine(dir, title + ".window");
			int port;
			if (!File.Exists(file) || !int.TryParse(File.ReadAllText(file).Trim(), out port)) return null;
			try
			{
				using (TcpClient tc = new TcpClient("127.0.0.1", port))
				{
					NetworkStream ns = tc.GetStream();
					byte[] req = Encoding.UTF8.GetBytes(text);
					ns.Write(req, 0, req.Length);
					tc.Client.Shutdown(SocketShutdown.Send);
					return new StreamReader(ns, Encoding.UTF8).ReadToEnd().Trim();
				}
			}
			catch (SocketException e)
			{
				debug.Warning("Client " + title + ": " + e.Message);
				return null;
			}
		}

		public bool Check(string script, string ifghost)
		{
			return Request("CHECK\r\n" + ifghost + "\r\n" + script) == "OK";
		}

		public bool Send(string script, string ifghost)
		{
			if (isFinalCheck && MessageBox.Show("送信します。よろしいですか？\r\nIfGhost     :" + ifghost + "\r\n", "最終確認",
				MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
				return true;
			return Request("SEND\r\n" + ifghost + "\r\n" + script) == "OK";
		}

		/// <summary>Moves the window to x, y and returns where it was (x, y when there is no window).</summary>
		public Point Hide(int x, int y)
		{
			string ans = Request("MOVE\r\n" + x + "," + y);
			string[] p = ans == null ? null : ans.Split(',');
			int ox, oy;
			if (p == null || p.Length != 2 || !int.TryParse(p[0], out ox) || !int.TryParse(p[1], out oy))
				return new Point(x, y);
			return new Point(ox, oy);
		}

		public void Show(int x, int y)
		{
			Request("MOVE\r\n" + x + "," + y);
		}
	}
}
