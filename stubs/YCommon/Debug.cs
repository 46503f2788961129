// Replacement of YCommon.Debug from the author's shared library (not in the repository):
// written from the editor's calls only.
using System;
using System.IO;
using System.Windows.Forms;

namespace YCommon
{
	public class Debug
	{
		public bool isFileLog;
		public bool isSystemLog;
		public bool isTraceShow;
		public bool isWarningShow;
		public bool isErrorShow;

		public Debug()
		{
		}

		private static string LogPath
		{
			get { return Path.Combine(Application.StartupPath, "trace.log"); }
		}

		private void Write(bool show, string level, string text)
		{
			if (!show) return;
			string line = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + " [" + level + "] " + text;
			if (isFileLog) File.AppendAllText(LogPath, line + Environment.NewLine);
			if (isSystemLog) Console.WriteLine(line);
		}

		public void Trace(string text)
		{
			Write(isTraceShow, "Trace", text);
		}

		public void Warning(string text)
		{
			Write(isWarningShow, "Warning", text);
		}

		public void Error(string text)
		{
			Write(isErrorShow, "Error", text);
		}

		public void Message(string caption, string text, IWin32Window owner)
		{
			Write(true, "Message", caption + ": " + text);
			MessageBox.Show(owner, text, caption);
		}

		public static void DumpException(Exception e)
		{
			File.AppendAllText(LogPath, DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + Environment.NewLine +
				"Type : " + e.GetType() + Environment.NewLine +
				"Message : " + e.Message + Environment.NewLine +
				"Source : " + e.Source + Environment.NewLine +
				e.StackTrace + Environment.NewLine + "-----" + Environment.NewLine);
		}
	}
}
