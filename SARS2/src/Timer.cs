/*
 * Reads a tab-separated Shift-JIS schedule file into a fixed array of daily, weekly or monthly
 * timer entries, then reports which entry falls due within the next five minutes of a given time.
 * LoadSetting fills the array through ParseLine, and CheckTime scans it, using weekday2int so
 * weekdays compare with the codes ParseLine stores.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Text;
using System.IO;
using YCommon;

namespace SARS2
{
	public class Timer
	{
		public struct CODE
		{
			public string str;
			public int num;
		}
		private const int DAILY = 1000;
		private const int WEEKLY = 1001;
		private const int MONTHLY = 1002;

		/// <summary>
		/// Weekday codes, stored in TimerSetting.day for weekly entries and produced by weekday2int
		/// for comparison.
		/// </summary>
		private const int SUN = 100;
		private const int MON = 101;
		private const int TUE = 102;
		private const int WED = 103;
		private const int THU = 104;
		private const int FRI = 105;
		private const int SAT = 106;

		public struct TimerSetting
		{
			public int mode;
			public int day;
			public TimeSpan time;
			public string message;
			public bool isReseted;
		}

		public int settingnum = 0;
		/// <summary>
		/// Entries beyond 100 are ignored; settingnum counts the filled slots.
		/// </summary>
		public TimerSetting[] setting = new TimerSetting[100];

		public Timer()
		{
		}

		/// <summary>
		/// Returns false on any exception, but entries added before the failure stay, and
		/// settingnum is not reset, so a second call appends.
		/// </summary>
		public bool LoadSetting(String filename)
		{
			FileInfo fileInfo = null;
			StreamReader sr = null;

			try
			{
				fileInfo = new FileInfo(filename);

				sr = new StreamReader(fileInfo.Open(FileMode.Open, FileAccess.Read, FileShare.ReadWrite), Encoding.GetEncoding("Shift-JIS"));

				string buf;

				while ((buf = sr.ReadLine()) != null)
				{
					TimerSetting ts = ParseLine(buf);
					// Lines ParseLine rejects (mode -1) are skipped silently.
					if (ts.mode != -1)
					{
						setting[settingnum] = ts;
						settingnum++;
					}
					if (settingnum == setting.Length)
						break;
				}
				sr.Close();
			}
			catch (Exception ex)
			{
				YCommon.Debug.DumpException(ex);
				if (sr != null)
					sr.Close();
				return false;
			}

			return true;
		}

		public int CheckTime(DateTime tm)
		{
			// If several entries match, the highest index wins because later matches overwrite
			// retnum.
			int retnum = -1;

			for (int i = 0; i < settingnum; i++)
			{
				bool ret = false;
				// A time earlier than now wraps forward by 24 hours, so 23:58 checked at 00:01
				// gives 23:57 away and does not match, while 00:03 checked at 23:59 gives 4
				// minutes and matches, its weekday or day being tomorrow's.
				TimeSpan ts = setting[i].time - tm.TimeOfDay;
				DateTime day = tm;
				if (ts.TotalMinutes < 0)
				{
					ts = (new TimeSpan(24, 0, 0)) + ts;
					day = tm.AddDays(1);
				}
				// Zero to five minutes ahead counts as due, so an entry at 09:00 matches from
				// 08:55 through 09:00.
				if (ts.TotalMinutes <= 5)
				{
					switch (setting[i].mode)
					{
						case DAILY:
							ret = true;
							break;
						case WEEKLY:
							if (weekday2int(day.DayOfWeek) == setting[i].day)
								ret = true;
							break;
						case MONTHLY:
							if (day.Day == setting[i].day)
								ret = true;
							break;
						default:
							break;
					}
				}
				if (ret == true)
				{
					retnum = i;
				}
				else
				{
					// Entries that are not due have isReseted cleared; due entries keep theirs.
					setting[i].isReseted = false;
				}
			}

			return retnum;
		}

		private int weekday2int(DayOfWeek dow)
		{
			switch (dow)
			{
				case DayOfWeek.Sunday:
					return SUN;
				case DayOfWeek.Monday:
					return MON;
				case DayOfWeek.Tuesday:
					return TUE;
				case DayOfWeek.Wednesday:
					return WED;
				case DayOfWeek.Thursday:
					return THU;
				case DayOfWeek.Friday:
					return FRI;
				case DayOfWeek.Saturday:
					return SAT;
				default:
					break;
			}
			return -1;
		}

		/// <summary>
		/// A line needs exactly four tab-separated fields: mode, day, time and message; any failure
		/// returns an entry whose mode is -1.
		/// </summary>
		TimerSetting ParseLine(string buf)
		{
			TimerSetting settingerr = new TimerSetting();
			settingerr.mode = -1;

			string[] arr = buf.Split('\t');
			if (arr.Length != 4)
				return settingerr;

			TimerSetting sett = new TimerSetting();

			switch (arr[0].Trim())
			{
				case "毎日":
					sett.mode = DAILY;
					sett.day = -1;
					break;
				case "毎週":
					sett.mode = WEEKLY;
					// Only the first character of the day field is read.
					if (arr[1].Trim().Length == 0)
						return settingerr;
					switch (arr[1].Trim()[0])
					{
						case '日':
							sett.day = SUN;
							break;
						case '月':
							sett.day = MON;
							break;
						case '火':
							sett.day = TUE;
							break;
						case '水':
							sett.day = WED;
							break;
						case '木':
							sett.day = THU;
							break;
						case '金':
							sett.day = FRI;
							break;
						case '土':
							sett.day = SAT;
							break;
						default:
							return settingerr;
					}
					break;
				case "毎月":
					sett.mode = MONTHLY;
					String buf2 = arr[1].Trim();
					// A trailing day mark is stripped, so "15日" gives day 15.
					buf2 = buf2.TrimEnd('日');
					int num = 0;
					if (int.TryParse(buf2, out num))
					{
						sett.day = num;
					}
					else
					{
						return settingerr;
					}
					break;
				default:
					return settingerr;
			}
			try
			{
				// Only the time of day is kept, so "9:30" gives 09:30; parse errors other than
				// FormatException propagate to LoadSetting.
				sett.time = DateTime.Parse(arr[2]).TimeOfDay;
			}
			catch (FormatException)
			{
				return settingerr;
			}
			sett.message = arr[3];
			sett.isReseted = false;
			return sett;
		}
	}
}
