// Replacement of SSTPLib (the SSTP library; not in the repository). SKELETON.
using System;

namespace SSTPLib
{
	public enum SSTPMethod { SEND, NOTIFY }
	public enum SSTPCharset { SHIFTJIS }
	public enum SSTPResult { Sent = 200, Conflict = 409, Unknown = 905 }

	public class DSSTPSender : IDisposable
	{
		public IntPtr HWnd;
		public string Result;
		public DSSTPSender(string fmoName) { throw new NotImplementedException(); }
		public void Update() { throw new NotImplementedException(); }
		public void Dispose() { throw new NotImplementedException(); }
		public void Notify11(string sender, string ifghost, string evt, string[] refs, bool wait) { throw new NotImplementedException(); }
		public SSTPResult Send14(string sender, string ifghost, string script, string[] entry, bool wait) { throw new NotImplementedException(); }
		public SSTPResult SendAndGetResult(IntPtr hwnd, byte[] request) { throw new NotImplementedException(); }
		public static void SendWMCopyData(IntPtr to, IntPtr from, byte[] data, int timeoutMs) { throw new NotImplementedException(); }
	}

	public class FMO
	{
		public IntPtr m_hNativeAddress;
		public FMO(string name) { throw new NotImplementedException(); }
		public bool LockFMO(bool a, bool b) { throw new NotImplementedException(); }
		public void UnLockFMO() { throw new NotImplementedException(); }
	}

	public class FineFMO
	{
		public FineFMO() { throw new NotImplementedException(); }
		public void Update(bool b) { throw new NotImplementedException(); }
		public string[] GetApplicationNames() { throw new NotImplementedException(); }
		public FineFMOData GetApplicationData(string name) { throw new NotImplementedException(); }
	}

	public class FineFMOData
	{
		public string[] GetProperty(string key) { throw new NotImplementedException(); }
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
		public byte[] GetRequest() { throw new NotImplementedException(); }
	}
}
