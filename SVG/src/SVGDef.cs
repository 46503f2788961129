/*
 * Loads a surface definition text file and keeps a table that maps face (surface) numbers to
 * sprite numbers, plus named properties, sequential sets and alias sets. ReadFromFile reads the
 * whole file as Shift-JIS and hands it to readsvgdef, which treats text starting with "SVG3" as
 * the keyed SVG3 format and anything else as the positional SVG1 format. Both parsers add mappings
 * only through addFaceSet, which handles duplicates, overwrites and removals. After parsing, the
 * face list is sorted by surface number. The lookup and stepping methods then walk that sorted
 * list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Collections;

namespace SVG
{
	/// <summary>
	/// Holds all parsed state. prevIndexNo is carried between SVG3 surface lines so that a "+"
	/// sprite continues from the last sprite assigned.
	/// </summary>
	public class SVGDef
	{
		public const int NOSPRITE = -1;
		public const int NOSURFACE = -1;
		private Hashtable properties;
		private ArrayList svgdefine;
		private Hashtable seqdefine;
		private Hashtable alidefine;
		private int prevIndexNo;
		public YCommon.Debug debug;

		public SVGDef()
		{
			this.properties = new Hashtable();
			this.svgdefine = new ArrayList();
			this.seqdefine = new Hashtable();
			this.alidefine = new Hashtable();
			this.prevIndexNo = 0;
			this.debug = new YCommon.Debug();
		}

		/// <summary>
		/// Returns, in ascending order, every surface mapped to the given sprite, or an empty array
		/// if none are.
		/// </summary>
		public int[] GetSurfaceId(int spriteno)
		{
			ArrayList list = new ArrayList();

			foreach (FaceSet fs in this.svgdefine)
			{
				if (fs.spriteno == spriteno) list.Add(fs.surfaceno);
			}
			list.Sort();

			return (int[])list.ToArray(typeof(int));
		}

		/// <summary>
		/// Returns the sprite of the first entry with this surface. Since addFaceSet keeps one
		/// entry per surface, that is the only match.
		/// </summary>
		public int GetSpriteId(int surfaceno)
		{
			foreach (FaceSet fs in svgdefine)
			{
				if (fs.surfaceno == surfaceno) return fs.spriteno;
			}
			return NOSPRITE;
		}

		public int Count
		{
			get{return svgdefine.Count;}
		}

		/// <summary>
		/// Returns the first face for NOSURFACE, and NOSURFACE after the last face or for an unknown
		/// face. This allows wrap-around stepping from NOSURFACE.
		/// </summary>
		public int GetNextSurfaceNo(int surfaceno)
		{
			if (this.svgdefine==null || this.svgdefine.Count==0) return NOSURFACE;

			if (surfaceno == NOSURFACE) return ((FaceSet)this.svgdefine[0]).surfaceno;

			for (int i = 0; i < this.svgdefine.Count; i++)
			{
				if (((FaceSet)this.svgdefine[i]).surfaceno == surfaceno)
				{
					if (i == this.svgdefine.Count - 1) return NOSURFACE;
					return ((FaceSet)this.svgdefine[i + 1]).surfaceno;
				}
			}
			return NOSURFACE;
		}

		/// <summary>
		/// Mirrors GetNextSurfaceNo over the same sorted list, so stepping back from the first face
		/// gives NOSURFACE.
		/// </summary>
		public int GetPrevSurfaceNo(int surfaceno)
		{
			if (this.svgdefine == null || this.svgdefine.Count == 0) return NOSURFACE;

			// Backward counterpart: NOSURFACE starts from the last face, and the first face returns
			// NOSURFACE.
			if (surfaceno == NOSURFACE) return ((FaceSet)this.svgdefine[this.svgdefine.Count-1]).surfaceno;

			for (int i = 0; i < this.svgdefine.Count; i++)
			{
				if (((FaceSet)this.svgdefine[i]).surfaceno == surfaceno)
				{
					if (i == 0) return NOSURFACE;
					return ((FaceSet)this.svgdefine[i - 1]).surfaceno;
				}
			}
			return NOSURFACE;
		}

		/// <summary>
		/// The array is new, but its elements are the same FaceSet objects held in the list.
		/// </summary>
		public FaceSet[] GetFaceSets()
		{
			return (FaceSet[])(this.svgdefine.ToArray(typeof(FaceSet)));
		}

		/// <summary>
		/// Returns the live table, keyed by int sequence number; callers that change it change this
		/// object's data.
		/// </summary>
		public Hashtable GetSequentialSets()
		{
			return this.seqdefine;
		}

		/// <summary>
		/// Returns the live table, keyed by strings such as "0.5" built in SVG3aliasParse.
		/// </summary>
		public Hashtable GetAliasSets()
		{
			return this.alidefine;
		}

		/// <summary>
		/// Returns false only when the file cannot be opened or read. FileShare.ReadWrite lets the
		/// read succeed while another process has the file open for writing.
		/// </summary>
		public bool ReadFromFile(string filename)
		{
			string allText = null;
			StreamReader sr = null;
			try
			{
				FileInfo fi = new FileInfo(filename);
				sr = new StreamReader(fi.Open(FileMode.Open, FileAccess.Read, FileShare.ReadWrite), Encoding.GetEncoding("Shift-JIS"));
				allText = sr.ReadToEnd();
				sr.Close();
			}
			catch (Exception e) 
			{
				debug.Error("ファイル " + filename + "のオープンに失敗しました:" + e.Message);
				if (sr != null) sr.Close();
				return false;
			}
			return this.readsvgdef(allText);
		}

		private bool readsvgdef(string buf)
		{
			// Turning CRLF line breaks into commas makes each line a comma-separated token, so
			// both formats split on ',' alone.
			buf = buf.Replace("\r\n", ",");
			buf = buf.Replace("\"", "");

			bool isSucceeded;

			if (buf.StartsWith("SVG3"))
			{
				SetProperty("version", "SVG3");
				isSucceeded = this.readSVG3(buf);
			}
			else
			{
				SetProperty("version", "SVG1");
				isSucceeded = this.readSVG1(buf);
			}

			// The sort uses FaceSet.CompareTo, which orders by surface number; GetNextSurfaceNo
			// and GetPrevSurfaceNo rely on this order.
			svgdefine.Sort();

			return isSucceeded;
		}

		private bool readSVG3(string str)
		{
			// Tokens starting with "/" are skipped and "/EOF" ends the scan, so anything after it
			// is never parsed.
			string[] tokens = str.Split(',');

			for (int i = 0; i < tokens.Length; i++)
			{
				if (tokens[i] == "/EOF") break;
				if (tokens[i].Length == 0 || tokens[i].StartsWith("/")) continue;
				this.SVG3dataStringParse(tokens[i]);
			}
			return true;
		}

		/// <summary>
		/// The number of '='-separated parts picks the case. One part is a bare surface line. Two
		/// parts are "surface=" or a property, whose key is lowercased. Three parts are
		/// "sequential" or "alias" with a base and a body.
		/// </summary>
		private void SVG3dataStringParse(string str)
		{
			string[] tokens = str.Split('=');
			if (tokens.Length == 1)
			{
				this.SVG3surfaceParse(tokens[0]);
				return;
			}

			if (tokens.Length == 2)
			{
				tokens[0] = tokens[0].ToLower();
				if (tokens[0] == "surface")
				{
					this.SVG3surfaceParse(tokens[1]);
					return;
				}
				else
				{
					debug.Trace("add property " + tokens[0] + " = " + tokens[1]);
					this.SetProperty(tokens[0], tokens[1]);
					return;
				}
			}
			if (tokens.Length == 3)
			{
				tokens[0] = tokens[0].ToLower();
				if (tokens[0] == "sequential")
				{
					this.SVG3sequentialParse(tokens[1], tokens[2]);
					return;
				}
				else if (tokens[0] == "alias")
				{
					this.SVG3aliasParse(tokens[1], tokens[2]);
					return;
				}
				else
				{
					debug.Warning(str + "はsequentialでもaliasでもありません。無視します。");
					return;
				}
			}
			debug.Warning(str + "は=で結ばれたブロックになっていません。無視します。");
		}

		/// <summary>
		/// Example: base "[3]" and body "[1&gt;2&gt;*&gt;]" give key 3 and animationset {1, 2,
		/// -666, -999}. An empty or unparsable step keeps -999, and "*" stores -666. A later
		/// definition with the same key replaces the earlier one.
		/// </summary>
		private void SVG3sequentialParse(string basetxt, string animtxt)
		{
			SequentialSet seqset = new SequentialSet();
			int key;

			try
			{
				key = int.Parse(basetxt.Trim(new char[] { '[', ']', ' ', '\t' }));
			}
			catch (Exception e)
			{
				debug.Warning("不正なsequential記述です:" + basetxt + " " + e.Message);
				return;
			}


			// Trim only strips brackets, spaces and tabs from the ends, not around the inner '>'
			// separators.
			animtxt = animtxt.Trim(new char[] { '[', ']', ' ', '\t' });
			string[] tokens = animtxt.Split('>');

			seqset.animationset = new int[tokens.Length];
			for (int i = 0; i < tokens.Length; i++)
			{
				int num = -999;
				if (tokens[i] != "")
				{
					if (tokens[i] == "*")
					{
						num = -666;
					}
					else
					{
						try
						{
							num = int.Parse(tokens[i]);
						}
						catch (Exception e)
						{
							debug.Warning("不正なsequential記述です:" + tokens[i] + " " + e.Message);
						}
					}
				}
				seqset.animationset[i] = num;
			}

			this.seqdefine[key] = seqset;
		}

		/// <summary>
		/// The base must be scope.id. "sakura" maps to scope 0 and "kero" to 1, and any other scope
		/// is warned about and treated as 0. For example, "[kero.5]" with body "[10|11]" is stored
		/// under "1.5" as {10, 11}. An unparsable alias entry is stored as 0.
		/// </summary>
		private void SVG3aliasParse(string basetxt, string aliastxt)
		{
			AliasSet aliasset = new AliasSet();
			basetxt = basetxt.Trim(new char[] { '[', ']', ' ', '\t' });
			string[] bases = basetxt.Split('.');
			if (bases.Length != 2)
			{
				debug.Warning("不正なalias記述です:" + aliastxt);
				return;
			}

			int scope;
			int id;

			if (bases[0].ToLower() == "sakura")
				scope = 0;
			else if (bases[0].ToLower() == "kero")
				scope = 1;
			else
			{
				debug.Warning("不正なalias記述です:" + bases[0]);
				scope = 0;
			}
			try
			{
				id = int.Parse(bases[1]);
			}
			catch (Exception e)
			{
				debug.Warning("不正なalias記述です:" + bases[1] + " " + e.Message);
				return;
			}

			aliastxt = aliastxt.Trim(new char[] { '[', ']', ' ', '\t' });
			string[] aliases = aliastxt.Split('|');
			aliasset.aliasset = new int[aliases.Length];
			for (int i = 0; i < aliases.Length; i++)
			{
				int num = 0;

				try
				{
					num = int.Parse(aliases[i]);
				}
				catch (Exception e)
				{
					debug.Warning("不正なalias記述です:" + aliases[i] + " " + e.Message);
				}

				aliasset.aliasset[i] = num;
			}

			this.alidefine[scope.ToString() + "." + id.ToString()] = aliasset;
		}

		/// <summary>
		/// The left side of ':' is one face or an inclusive range "from-to", and each face gets a
		/// sprite from the right side. "*" makes the sprite equal to the face. "+" makes it one
		/// more than the previous sprite. Example: prevIndexNo 4 and "10-12:+" map faces 10, 11, 12
		/// to sprites 5, 6, 7.
		/// </summary>
		private void SVG3surfaceParse(string str)
		{
			int faceFrom = 0;
			int faceTo = 0;
			int spriteId = 0;

			string buf = str.Trim();
			if (buf == "" || buf.StartsWith("SVG3:")) return;

			string[] ss = buf.Split(':');
			if (ss.Length != 2)
			{
				debug.Warning(str + " は正しく:で区切られたブロックではありません。無視します。");
				return;
			}

			if (ss[0].IndexOf('-') != -1)
			{
				string[] nums = ss[0].Split('-');
				if (nums.Length != 2)
				{
					debug.Warning(str + " は正しく-で区切られたブロックではありません。無視します。");
					return;
				}
				try
				{
					faceFrom = int.Parse(nums[0]);
					faceTo = int.Parse(nums[1]);
				}
				catch
				{
					debug.Warning(str + " 中に含まれるのは数字ではありません。無視します。");
					return;
				}
			}
			else
			{
				try
				{
					faceFrom = faceTo = int.Parse(ss[0]);
				}
				catch
				{
					if (ss[0] != "SVG3")
					{
						debug.Warning(str + " 中に含まれるのは数字ではありません。無視します。");
						return;
					}
				}
			}

			if (faceFrom > faceTo)
			{
				debug.Warning("範囲記述でfromの方がtoより大きいです。無視します:from=" + faceFrom + " to=" + faceTo);
				return;
			}

			// A bad sprite number returns at the first face, so none of the range is added.
			for (int faceNo = faceFrom; faceNo <= faceTo; faceNo++)
			{
				if (ss[1].StartsWith("*"))
				{
					spriteId = faceNo;
				}
				else if (ss[1].StartsWith("+"))
				{
					spriteId = this.prevIndexNo + 1;
				}
				else
				{
					try
					{
						spriteId = int.Parse(ss[1]);
					}
					catch
					{
						debug.Warning(str + " 中に含まれるのは数字ではありません。無視します。");
						return;
					}
				}

				this.addFaceSet(faceNo, spriteId);
				// Updated on every face, so the next "+" face, even on a later line, continues
				// from here.
				this.prevIndexNo = spriteId;
			} //for(faceno..)
		}

		/// <summary>
		/// The header is read by position: tokens 1, 2 and 4 become properties, and token 3 selects
		/// basic mode. Pairs of the form "face:sprite" start at token 5.
		/// </summary>
		private bool readSVG1(string str)
		{
			string[] tokens;

			try
			{
				//ヘッダー
				tokens = str.Split(',');
				SetProperty("sakura", tokens[1]);
				SetProperty("unyu", tokens[2]);
				SetProperty("surfacefile", tokens[4].Trim('\"'));
			}
			catch (Exception e)
			{
				debug.Error(str + "は不正な文字列です" + e.Message);
				return false;
			}

			//basicモードだったら最初の12枚を割り当てて前提を作る
			if (tokens[3].ToLower().IndexOf("basic") != -1)
			{
				// Basic mode seeds faces 0 to 11 with matching sprites before the explicit pairs,
				// which can then overwrite them.
				for (int i = 0; i < 12; i++)
				{
					this.addFaceSet(i, i);
				}
			}

			// 6つ目から読み込み
			for (int i = 5; i < tokens.Length; i++)
			{
				if (tokens[i].Length == 0) continue;
				// Reading stops at a second "ghost" token, so only the first block's pairs are
				// used.
				if (tokens[i].ToLower() == "ghost")
				{
					debug.Warning("Double Ghost.break.");
					break;
				}
				if (tokens[i].IndexOf(':') != -1)
				{
					string[] ss = tokens[i].Split(':');
					try
					{
						int faceno = int.Parse(ss[0]);
						int index = int.Parse(ss[1]);
						this.addFaceSet(faceno, index);

					}
					catch
					{
						debug.Warning("token " + tokens[i] + " is illegal.");
					}
				}
				else
				{
					debug.Warning("token " + tokens[i] + " is ignored.");
				}
			}

			return true;
		}

		/* faceno;face index to draw.
         * index;index of 'surface' image.
         */
		private void addFaceSet(int faceno, int index)
		{
			debug.Trace(" num:" + (svgdefine.Count + 1) + " face:" + faceno + " index:" + index);

			bool isNew = true;
			if (index == -1) return;
			if (index == -2)
			{
				//サーフィスを無効化する
				for (int i = 0; i < this.svgdefine.Count; i++)
				{
					FaceSet f=(FaceSet)this.svgdefine[i];
					if (f.surfaceno == faceno)
					{
						this.svgdefine.Remove(f);
					}
				}
				return;
			}

			//重複をチェック
			bool warned = false;
			foreach (FaceSet f in svgdefine)
			{
				if (f.surfaceno == faceno && f.spriteno == index)
				{
					debug.Warning("既に存在するスプライトとサーフィスの組み合わせが指定されました。無視します。(" + index + "," + faceno + ")");
					isNew = false;
					break;
				}
				if (f.surfaceno == faceno)
				{
					debug.Warning("サーフィス番号 " + faceno + " は既に存在するため、" + index + " で上書きされます。");
					f.spriteno = index;
					isNew = false;
					break;
				}
				if (f.spriteno == index && warned==false)
				{
					debug.Warning("スプライト " + index + " に２つ以上のサーフィスが割り当てられました。");
					warned=true;
				}
			}


			if (isNew)
			{
				FaceSet f = new FaceSet();
				f.surfaceno = faceno;
				f.spriteno = index;
				svgdefine.Add(f);
			}
		}

		/// <summary>
		/// Returns an empty string for a missing key, so use IsProperty to tell a missing key from
		/// an empty value.
		/// </summary>
		public string GetProperty(string key)
		{
			if (this.properties == null) return string.Empty;
			if (this.properties.ContainsKey(key)) return this.properties[key].ToString();
			return string.Empty;
		}

		public bool IsProperty(string key)
		{
			if (properties == null) return false;
			return this.properties.ContainsKey(key);
		}

		public bool SetProperty(string key, string val)
		{
			if (this.properties == null) return false;
			this.properties[key] = val;
			return true;
		}

		/// <summary>
		/// Lists one key=value per CRLF-terminated line, in the Hashtable's own order, which is not
		/// sorted.
		/// </summary>
		public string GetAllProperties()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			 
			foreach(string key in this.properties.Keys)
			{
				sb.Append(key);
				sb.Append("=");
				sb.Append(this.properties[key].ToString());
				sb.Append("\r\n");
			}
			return sb.ToString();
		}

		public Hashtable GetPropertyTable()
		{
			// Clone is shallow. Callers can add or remove keys without affecting this object, but
			// the values are shared.
			return (Hashtable)this.properties.Clone();
		}
	} // class SVGDef

	/// <summary>
	/// Orders by surface number only, so two sets with equal surfaces compare as equal whatever
	/// their sprites.
	/// </summary>
	public class FaceSet :IComparable
	{
		public int surfaceno;
		public int spriteno;

		public int CompareTo(object obj)
		{
			if (obj is FaceSet)
			{
				FaceSet f = (FaceSet)obj;
				return this.surfaceno - f.surfaceno;
			}
			else
			{
				throw new ArgumentException("object is not a FaceSet");
			}
		}
	}

	public class SequentialSet
	{
		public int[] animationset;
	}

	public class AliasSet
	{
		public int[] aliasset;
	}
} //namespace
