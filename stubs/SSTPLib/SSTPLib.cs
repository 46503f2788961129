// Replacement of SSTPLib (the SSTP library; not in the repository): the enums, SSTPMessage and the
// stand-in folder. DSSTPSender.cs stands in for Direct SSTP over WM_COPYDATA, FMO.cs for the shared
// memory blocks (see README.md, stubs/).
using System;
using System.IO;
using System.Text;

// SSTPHost, the other side of the stand-in, meets the library in the same folder
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("SSTPHost")]

namespace SSTPLib
{
	public enum SSTPMethod { SEND, NOTIFY }
	public enum SSTPCharset { SHIFTJIS }

	/// <summary>SSTP status codes by value; 905 when there is no answer or it cannot be read.</summary>
	public enum SSTPResult
	{
		Sent = 200,
		NoContent = 204,
		Break = 210,
		BadRequest = 400,
		RequestTimeout = 408,
		Conflict = 409,
		Refuse = 420,
		NotImplemented = 501,
		ServiceUnavailable = 503,
		NotLocalIP = 510,
		InBlackList = 511,
		Invisible = 512,
		Unknown = 905
	}

	internal static class StandIn
	{
		public static readonly Encoding ShiftJIS = Encoding.GetEncoding("Shift-JIS");

		/// <summary>$SSTP_STANDIN_DIR, else &lt;temp&gt;/sstp-standin; made when missing.</summary>
		public static string Folder()
		{
			string dir = Environment.GetEnvironmentVariable("SSTP_STANDIN_DIR");
			if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Path.GetTempPath(), "sstp-standin");
			Directory.CreateDirectory(dir);
			return dir;
		}
	}

	public class SSTPMessage
	{
		public SSTPMethod Method;
		public int HWnd;
		public int NotifyOption;
		public string Sender;
		public string Event;
		public SSTPCharset CharSet;
		public string[] References;

		/// <summary>The request as Shift-JIS bytes: request line, headers, empty line.</summary>
		public byte[] GetRequest()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(Method == SSTPMethod.SEND ? "SEND SSTP/1.4\r\n" : "NOTIFY SSTP/1.1\r\n");
			sb.Append("Sender: " + Sender + "\r\n");
			sb.Append("Event: " + Event + "\r\n");
			if (References != null)
			{
				for (int i = 0; i < References.Length; i++)
					sb.Append("Reference" + i + ": " + References[i] + "\r\n");
			}
			sb.Append("HWnd: " + HWnd + "\r\n");
			if (NotifyOption != 0) sb.Append("Option: " + NotifyOption + "\r\n");
			sb.Append("Charset: Shift_JIS\r\n\r\n");
			return StandIn.ShiftJIS.GetBytes(sb.ToString());
		}
	}
}
