// Replacement of YCommon.ShortCutKey from the author's shared library (not in the repository):
// the phrase file's shortcut field ("CtrlA", "F5", "CtrlShiftB") to a Shortcut.
using System;
using System.Windows.Forms;

namespace YCommon
{
	public class ShortCutKey
	{
		public ShortCutKey()
		{
		}

		/// <summary>Empty or unknown gives Shortcut.None.</summary>
		public Shortcut GetShortCut(string key)
		{
			Shortcut s;
			if (string.IsNullOrEmpty(key) || !Enum.TryParse(key.Trim(), true, out s) || !Enum.IsDefined(typeof(Shortcut), s))
				return Shortcut.None;
			return s;
		}
	}
}
