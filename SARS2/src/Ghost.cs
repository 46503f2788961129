/*
 * Ghost pairs a name and path and displays as its name; TeikeiMenu entries sort by menu name.
 */
using System;
using System.Windows.Forms;

namespace SARS2
{
	public class Ghost
	{
		public string name;
		public string path;
		public override string ToString()
		{
			return name;
		}
	}
	
	public class TeikeiMenu: IComparable
	{
		public string menuname;
		public string scripttxt;
		public Shortcut shortcutkey;
		/// <summary>
		/// Comparing against any other type throws ArgumentException.
		/// </summary>
		public int CompareTo(Object obj)
		{
			if (obj is TeikeiMenu) {
				TeikeiMenu c=(TeikeiMenu)obj;
				return menuname.CompareTo(c.menuname);
			}
			throw new ArgumentException("object is not a TeikeiMenu");
		}
	}
}
