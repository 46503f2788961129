// Replacement of SSTPLib's FMO, FineFMO and FineFMOData (named shared memory, "file mapping
// objects", on Windows). Stand-in: the FMO named N is the file N in the stand-in folder, 65536 bytes,
// memory-mapped; the lock is the file "N.lock" beside it. Layout as on Windows: an int32 length
// (counting these 4 bytes), then Shift-JIS text ending at the first 0 byte.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Runtime.InteropServices;
using System.Threading;

namespace SSTPLib
{
	public class FMO
	{
		internal const int Size = 65536;
		public IntPtr m_hNativeAddress;
		private MemoryMappedFile map;
		private MemoryMappedViewAccessor view;
		private string lockPath;
		private FileStream lockFile;

		public FMO(string name)
		{
			string path = Path.Combine(StandIn.Folder(), name);
			lockPath = path + ".lock";
			map = MemoryMappedFile.CreateFromFile(path, FileMode.OpenOrCreate, null, Size);
			view = map.CreateViewAccessor(0, Size);
			unsafe
			{
				byte* p = null;
				view.SafeMemoryMappedViewHandle.AcquirePointer(ref p);
				m_hNativeAddress = new IntPtr(p + view.PointerOffset);
			}
		}

		/// <summary>Takes the lock file, trying for about a second; false when it stays taken.
		/// The two flags of the original are not used.</summary>
		public bool LockFMO(bool a, bool b)
		{
			for (int i = 0; i < 100; i++)
			{
				try
				{
					lockFile = new FileStream(lockPath, FileMode.CreateNew, FileAccess.Write, FileShare.None);
					return true;
				}
				catch (IOException)
				{
					Thread.Sleep(10);
				}
			}
			return false;
		}

		/// <summary>Lets the lock go, when this FMO holds it.</summary>
		public void UnLockFMO()
		{
			if (lockFile == null) return;
			lockFile.Close();
			lockFile = null;
			File.Delete(lockPath);
		}

		/// <summary>The text of the block, read under the lock; "" when the lock cannot be taken.</summary>
		internal string ReadText()
		{
			if (!LockFMO(true, true)) return "";
			try
			{
				int length = Math.Min(Marshal.ReadInt32(m_hNativeAddress), Size);
				int n = 0;
				while (n < length - 4 && Marshal.ReadByte(m_hNativeAddress, 4 + n) != 0) n++;
				byte[] ary = new byte[n];
				Marshal.Copy(m_hNativeAddress + 4, ary, 0, n);
				return StandIn.ShiftJIS.GetString(ary);
			}
			finally
			{
				UnLockFMO();
			}
		}

		/// <summary>The CRLF-ended lines of the block, without empty ones.</summary>
		internal string[] ReadLines()
		{
			return ReadText().Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
		}
	}

	/// <summary>The applications registered in the FMO "Fine": lines app:Key:Value.</summary>
	public class FineFMO
	{
		private FMO fmo;
		private List<string> names = new List<string>();
		private Dictionary<string, FineFMOData> apps = new Dictionary<string, FineFMOData>();

		public FineFMO()
		{
		}

		/// <summary>Reads the block again; the flag of the original is not used.</summary>
		public void Update(bool b)
		{
			if (fmo == null) fmo = new FMO("Fine");
			names.Clear();
			apps.Clear();
			foreach (string line in fmo.ReadLines())
			{
				string[] f = line.Split(new char[] { ':' }, 3);
				if (f.Length < 3) continue;
				FineFMOData d;
				if (!apps.TryGetValue(f[0], out d))
				{
					d = new FineFMOData();
					apps[f[0]] = d;
					names.Add(f[0]);
				}
				d.Add(f[1], f[2]);
			}
		}

		public string[] GetApplicationNames()
		{
			return names.ToArray();
		}

		/// <summary>The data of that application, null when it is not registered.</summary>
		public FineFMOData GetApplicationData(string name)
		{
			FineFMOData d;
			return name != null && apps.TryGetValue(name, out d) ? d : null;
		}
	}

	public class FineFMOData
	{
		private List<KeyValuePair<string, string>> props = new List<KeyValuePair<string, string>>();

		internal void Add(string key, string value)
		{
			props.Add(new KeyValuePair<string, string>(key, value));
		}

		/// <summary>Every value of that key in order, null when there is none.</summary>
		public string[] GetProperty(string key)
		{
			List<string> values = new List<string>();
			foreach (KeyValuePair<string, string> p in props)
				if (p.Key == key) values.Add(p.Value);
			return values.Count == 0 ? null : values.ToArray();
		}
	}
}
