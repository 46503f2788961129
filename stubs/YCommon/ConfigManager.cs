// Replacement of YCommon.ConfigManager from the author's shared library (not in the repository):
// settings kept as XML through XmlSerializer.
using System;
using System.IO;
using System.Xml.Serialization;

namespace YCommon
{
	public enum ConfigFormat { XML }

	public class ConfigManager
	{
		/// <summary>Throws FileNotFoundException when file is missing.</summary>
		public static object LoadConfig(string file, Type t)
		{
			using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read))
			{
				return new XmlSerializer(t).Deserialize(fs);
			}
		}

		public static void SaveConfig(string file, ConfigFormat f, object o)
		{
			using (FileStream fs = new FileStream(file, FileMode.Create, FileAccess.Write))
			{
				new XmlSerializer(o.GetType()).Serialize(fs, o);
			}
		}
	}
}
