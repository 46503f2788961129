/*
 * A scrollable control that paints a sheet of equal W×H cells, numbered left to right then top to
 * bottom, and lets the user pick one with the mouse or the arrow keys. An SVGDef maps cells
 * (sprites) to surfaces, aliases and sequential animations; draw uses it to lay animation frames,
 * a red selection box and text labels over the sheet. A 50 ms timer advances one shared frame
 * counter and repaints only cells that may be animating, while mouse movement tracks the cell
 * under the cursor for ONCURSOR mode. The control can also cut single cells out as new bitmaps and
 * save the painted view to a file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace SVG
{
	public enum SPRITESTYLE { HIDE, SHOW }
	public enum FACESTYLE { HIDE, ONE, ALL }
	// FrmSelecter は STOP / ONCURSOR / ALLSPRITE、FrmMain は DISABLE / INVOLVE / ACTIVE で呼ぶ。値は同じ。
	public enum SEQANIMESTYLE { STOP = 0, DISABLE = 0, ONCURSOR = 1, INVOLVE = 1, ALLSPRITE = 2, ACTIVE = 2 }

	/// <summary>
	/// ゴーストのサーフィス画像（W x H のセルを並べた一枚絵）を表示し、セルを選ばせるコントロール。
	/// スプライト n は 列 n % (幅 / W)、行 n / (幅 / W) のセル。
	/// </summary>
	public class SVGPicture : UserControl
	{
		/// <summary>
		/// セル１つの大きさ
		/// </summary>
		public static int W = 48, H = 64;

		/// <summary>
		/// Sent with SelectPicture: the clicked cell and the first surface that uses it.
		/// </summary>
		public class SelectEventArgs : EventArgs
		{
			public int spriteno;
			public int surfaceno;
		}
		public delegate void SelectHandler(object sender, SelectEventArgs e);
		/// <summary>
		/// セルがクリックされたとき（そのスプライトを使うサーフィスがあるときだけ）
		/// </summary>
		public event SelectHandler SelectPicture;

		/// <summary>
		/// 選択中のサーフィス（選択中のスプライトを使う最初のサーフィス、無ければ -1）
		/// </summary>
		public int selectedFace = SVGDef.NOSURFACE;

		/// <summary>
		/// Kept apart from selectedFace, which the selectedIndex and SVGDef setters recompute from
		/// this value.
		/// </summary>
		private int selected = SVGDef.NOSPRITE;
		private bool drawAlias = false;
		private SEQANIMESTYLE seqAnimeStyle = SEQANIMESTYLE.STOP;
		private SPRITESTYLE spriteStyle = SPRITESTYLE.HIDE;
		private FACESTYLE faceStyle = FACESTYLE.HIDE;
		/// <summary>
		/// Dispose does not dispose this bitmap, so it stays with whoever assigned it.
		/// </summary>
		private Bitmap bitmap = null;
		private SVGDef def = null;

		/// <summary>
		/// Enabled only while SeqAnimeStyle is not STOP; see that setter.
		/// </summary>
		private System.Windows.Forms.Timer tmrSeq;
		// アニメーションのコマ送りカウンタと、マウスの下のスプライト
		private int seqCount = 0;
		private int cursorSprite = SVGDef.NOSPRITE;
		private Font numFont;

		public SVGPicture()
		{
			// Background and content are both painted in the WM_PAINT pass, with no separate
			// erase, which reduces flicker while the animation repaints.
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
			this.numFont = new Font(FontFamily.GenericSansSerif, 8f);
			this.tmrSeq = new System.Windows.Forms.Timer();
			// Each tick moves seqCount on by one, so one frame code lasts about 50 ms.
			this.tmrSeq.Interval = 50;
			this.tmrSeq.Tick += new EventHandler(this.tmrSeq_Tick);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.tmrSeq.Dispose();
				this.numFont.Dispose();
			}
			base.Dispose(disposing);
		}

		#region プロパティ
		public bool isDrawAlias
		{
			get { return this.drawAlias; }
			set { this.drawAlias = value; this.Invalidate(); }
		}

		/// <summary>
		/// 選択中のスプライト。設定すると selectedFace もそのスプライトの最初のサーフィスになる。
		/// </summary>
		public int selectedIndex
		{
			get { return this.selected; }
			set
			{
				this.selected = value;
				this.selectedFace = this.firstSurface(value);
				this.Invalidate();
			}
		}

		public SEQANIMESTYLE SeqAnimeStyle
		{
			get { return this.seqAnimeStyle; }
			set
			{
				this.seqAnimeStyle = value;
				this.seqCount = 0;
				// DISABLE equals STOP, so it also stops the timer; seqCount is reset so the next
				// animation starts from its first frame.
				this.tmrSeq.Enabled = (value != SEQANIMESTYLE.STOP);
				this.Invalidate();
			}
		}

		public SPRITESTYLE SpriteNumberStyle
		{
			get { return this.spriteStyle; }
			set { this.spriteStyle = value; this.Invalidate(); }
		}

		public FACESTYLE SurfaceNumberStyle
		{
			get { return this.faceStyle; }
			set { this.faceStyle = value; this.Invalidate(); }
		}

		public Bitmap SVGBitmap
		{
			get { return this.bitmap; }
			set
			{
				this.bitmap = value;
				// Scroll bars appear when the control is smaller than the sheet; a null sheet
				// removes them.
				this.AutoScrollMinSize = (value == null) ? Size.Empty : value.Size;
				this.Invalidate();
			}
		}

		public SVGDef SVGDef
		{
			get { return this.def; }
			set
			{
				this.def = value;
				// A new definition may map the same cell to other surfaces, so selectedFace is
				// looked up again.
				this.selectedFace = this.firstSurface(this.selected);
				this.Invalidate();
			}
		}
		#endregion

		#region 画像の取り出し
		/// <summary>
		/// そのサーフィスのセルを W x H の新しい Bitmap で返す。画像か定義が無いとき、定義に無いサーフィスは null。
		/// </summary>
		public Image GetSurface(int surfaceno)
		{
			if (this.bitmap == null || this.def == null) return null;
			int sprite = this.def.GetSpriteId(surfaceno);
			if (sprite == SVGDef.NOSPRITE) return null;
			// cellBitmap also returns null when the cell lies beyond the sheet; any bitmap
			// returned is new on each call and belongs to the caller.
			return this.cellBitmap(sprite);
		}

		/// <summary>
		/// スプライト番号ごとに [0] 静止時のセル、[n+1] n コマ目のセル（負のコードは null）。
		/// 画像か定義が無いときは null。
		/// </summary>
		public Dictionary<int, Bitmap[]> GetAnimationBitmaps()
		{
			if (this.bitmap == null || this.def == null) return null;
			Dictionary<int, Bitmap[]> result = new Dictionary<int, Bitmap[]>();
			foreach (KeyValuePair<int, SequentialSet> kv in this.GetSequentialSets())
			{
				int[] anim = kv.Value.animationset;
				// Slot 0 is the still cell, so frame i goes to slot i+1: animationset {3, -1, 5}
				// for key 2 gives [cell 2, cell 3, null, cell 5].
				Bitmap[] bmps = new Bitmap[anim.Length + 1];
				bmps[0] = this.cellBitmap(kv.Key);
				for (int i = 0; i < anim.Length; i++)
				{
					if (anim[i] >= 0) bmps[i + 1] = this.cellBitmap(anim[i]);
				}
				result[kv.Key] = bmps;
			}
			return result;
		}

		/// <summary>
		/// SVGDef のシーケンシャル定義（Hashtable、キーは定義ファイルに書かれたスプライト番号）を Dictionary にしたもの。
		/// </summary>
		public Dictionary<int, SequentialSet> GetSequentialSets()
		{
			Dictionary<int, SequentialSet> result = new Dictionary<int, SequentialSet>();
			// An empty dictionary, not null, when no definition is set.
			if (this.def == null) return result;
			foreach (DictionaryEntry de in this.def.GetSequentialSets())
			{
				result[(int)de.Key] = (SequentialSet)de.Value;
			}
			return result;
		}

		/// <summary>
		/// 表示している絵（番号や印も含む）を拡張子の形式（png, jpg, gif, bmp）で保存する。
		/// </summary>
		public void SavePicture(string file)
		{
			if (this.bitmap == null) return;
			// 24bpp has no alpha, so the clear with BackColor decides the color of transparent
			// parts of the sheet.
			using (Bitmap bmp = new Bitmap(this.bitmap.Width, this.bitmap.Height, PixelFormat.Format24bppRgb))
			{
				using (Graphics g = Graphics.FromImage(bmp))
				{
					g.Clear(this.BackColor);
					// draw is called without the scroll offset, so the whole sheet is saved from
					// (0,0) whatever part is scrolled into view.
					this.draw(g);
				}
				ImageFormat format;
				// Any extension not listed below, or none at all, saves as PNG.
				switch (Path.GetExtension(file).ToLower())
				{
					case ".jpg":
					case ".jpeg":
						format = ImageFormat.Jpeg;
						break;
					case ".gif":
						format = ImageFormat.Gif;
						break;
					case ".bmp":
						format = ImageFormat.Bmp;
						break;
					default:
						format = ImageFormat.Png;
						break;
				}
				bmp.Save(file, format);
			}
		}
		#endregion

		#region 描画
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (this.bitmap == null) return;
			// AutoScrollPosition is zero or negative, so this shift lets draw work in sheet
			// coordinates.
			e.Graphics.TranslateTransform(this.AutoScrollPosition.X, this.AutoScrollPosition.Y);
			this.draw(e.Graphics);
		}

		/// <summary>
		/// 一枚絵、動いているスプライトのコマ、選択の印、番号を (0,0) から描く
		/// </summary>
		private void draw(Graphics g)
		{
			g.DrawImage(this.bitmap, new Rectangle(0, 0, this.bitmap.Width, this.bitmap.Height),
				0, 0, this.bitmap.Width, this.bitmap.Height, GraphicsUnit.Pixel);

			// Surface and alias tables are rebuilt on every paint, so changes in the definition
			// show on the next repaint.
			int count = this.spriteCount();
			Dictionary<int, SequentialSet> seqsets = this.GetSequentialSets();
			Dictionary<int, List<int>> faces = new Dictionary<int, List<int>>();
			Dictionary<int, List<string>> aliases = new Dictionary<int, List<string>>();
			if (this.def != null)
			{
				foreach (FaceSet fs in this.def.GetFaceSets())
				{
					// Several surfaces may share one cell, so surfaces are grouped per cell.
					if (!faces.ContainsKey(fs.spriteno)) faces[fs.spriteno] = new List<int>();
					faces[fs.spriteno].Add(fs.surfaceno);
				}
				if (this.drawAlias)
				{
					// キーは "0.id"（sakura）か "1.id"（kero）、値はそのエイリアスが指すサーフィス
					foreach (DictionaryEntry de in this.def.GetAliasSets())
					{
						string[] k = de.Key.ToString().Split('.');
						// Key "1.25" gives label "u25"; any first part other than "0" gives a "u"
						// label.
						string label = (k[0] == "0" ? "h" : "u") + k[1];
						foreach (int surface in ((AliasSet)de.Value).aliasset)
						{
							int sprite = this.def.GetSpriteId(surface);
							if (sprite == SVGDef.NOSPRITE) continue;
							if (!aliases.ContainsKey(sprite)) aliases[sprite] = new List<string>();
							// A label is added once per cell even when the alias lists several
							// surfaces that use it.
							if (!aliases[sprite].Contains(label)) aliases[sprite].Add(label);
						}
					}
				}
			}

			RectangleF clip = g.ClipBounds;
			for (int n = 0; n < count; n++)
			{
				Rectangle r = this.cellRect(n);
				// Cells outside the area being repainted are skipped, which keeps the per-cell
				// repaints from the timer and the mouse small.
				if (!clip.IntersectsWith(r)) continue;

				// シーケンシャルアニメーション中なら今のコマを重ねる（負のコードは静止時のまま）
				if (this.isAnimating(n) && seqsets.ContainsKey(n))
				{
					int[] anim = seqsets[n].animationset;
					if (anim.Length > 0)
					{
						// All animating cells read the same counter: with 4 frame codes and
						// seqCount 10, code 10 % 4 = 2 is drawn. Codes outside the sheet are
						// skipped like negative ones.
						int code = anim[this.seqCount % anim.Length];
						if (code >= 0 && code < count)
						{
							Rectangle src = this.cellRect(code);
							g.DrawImage(this.bitmap, r, src.X, src.Y, W, H, GraphicsUnit.Pixel);
						}
					}
				}

				if (n == this.selected)
				{
					using (Pen pen = new Pen(Color.Red, 2))
					{
						// Inset by one pixel so the 2-pixel pen stays inside the cell.
						g.DrawRectangle(pen, r.X + 1, r.Y + 1, W - 2, H - 2);
					}
				}

				string text = "";
				if (faces.ContainsKey(n))
				{
					faces[n].Sort();
					// After the sort, ONE shows the lowest surface: surfaces 10, 0, 5 show "0"
					// under ONE and "0 5 10" under ALL.
					if (this.faceStyle == FACESTYLE.ONE)
						text = faces[n][0].ToString();
					else if (this.faceStyle == FACESTYLE.ALL)
						text = string.Join(" ", faces[n].ConvertAll(delegate(int i) { return i.ToString(); }).ToArray());
				}
				if (aliases.ContainsKey(n))
				{
					aliases[n].Sort();
					// Trim drops the leading space when there is no surface text: " h0 u10"
					// becomes "h0 u10".
					text = (text + " " + string.Join(" ", aliases[n].ToArray())).Trim();
				}
				if (text != "")
				{
					this.drawText(g, text, r, Brushes.Yellow, StringAlignment.Near);
				}
				if (this.spriteStyle == SPRITESTYLE.SHOW)
				{
					// Bottom-right, so the sprite number does not cover the surface and alias text
					// in the top-left.
					this.drawText(g, "[" + n + "]", r, Brushes.Cyan, StringAlignment.Far);
				}
			}
		}

		/// <summary>
		/// どの色のセルの上でも読めるよう黒い影を付けて書く。Near は左上、Far は右下。
		/// </summary>
		private void drawText(Graphics g, string text, Rectangle r, Brush brush, StringAlignment align)
		{
			using (StringFormat sf = new StringFormat())
			{
				sf.Alignment = align;
				sf.LineAlignment = align;
				// The black copy sits one pixel down and right of the colored one, forming the
				// shadow.
				g.DrawString(text, this.numFont, Brushes.Black, new RectangleF(r.X + 2, r.Y + 2, W - 2, H - 2), sf);
				g.DrawString(text, this.numFont, brush, new RectangleF(r.X + 1, r.Y + 1, W - 2, H - 2), sf);
			}
		}

		private bool isAnimating(int sprite)
		{
			if (this.seqAnimeStyle == SEQANIMESTYLE.ALLSPRITE) return true;
			if (this.seqAnimeStyle == SEQANIMESTYLE.ONCURSOR) return sprite == this.cursorSprite;
			// STOP (and DISABLE) animates nothing.
			return false;
		}

		private void tmrSeq_Tick(object sender, EventArgs e)
		{
			if (this.bitmap == null || this.def == null) return;
			// Only the remainder against each sequence's length is used; ONCURSOR resets the
			// counter whenever the cursor enters a new cell.
			this.seqCount++;
			if (this.seqAnimeStyle == SEQANIMESTYLE.ONCURSOR)
			{
				if (this.cursorSprite != SVGDef.NOSPRITE) this.invalidateCell(this.cursorSprite);
			}
			else
			{
				// The timer runs only for ONCURSOR or ALLSPRITE, so this branch serves ALLSPRITE
				// and repaints every cell that has a sequence.
				foreach (int n in this.GetSequentialSets().Keys)
				{
					this.invalidateCell(n);
				}
			}
		}
		#endregion

		#region マウスとキー
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			// Taking focus lets the arrow keys reach OnKeyDown after a click.
			this.Focus();
			if (e.Button != MouseButtons.Left) return;
			int n = this.spriteAt(e.X, e.Y);
			if (n == SVGDef.NOSPRITE) return;

			// The setter also updates selectedFace and repaints, so a cell that no surface uses is
			// still selected but raises no event.
			this.selectedIndex = n;
			if (this.selectedFace != SVGDef.NOSURFACE && this.SelectPicture != null)
			{
				SelectEventArgs args = new SelectEventArgs();
				args.spriteno = this.selectedIndex;
				args.surfaceno = this.selectedFace;
				this.SelectPicture(this, args);
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			int n = this.spriteAt(e.X, e.Y);
			// Returning while the cursor stays in one cell keeps seqCount from being reset on
			// every move.
			if (n == this.cursorSprite) return;
			// カーソルが別のセルに移ったら、前のセルを元に戻して新しいセルを最初のコマから動かす
			if (this.cursorSprite != SVGDef.NOSPRITE) this.invalidateCell(this.cursorSprite);
			this.cursorSprite = n;
			// Restarts the new cell's animation from its first frame.
			if (this.seqAnimeStyle == SEQANIMESTYLE.ONCURSOR) this.seqCount = 0;
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			// Repaints the cell the cursor leaves so it goes back to its still image.
			if (this.cursorSprite != SVGDef.NOSPRITE) this.invalidateCell(this.cursorSprite);
			this.cursorSprite = SVGDef.NOSPRITE;
		}

		protected override bool IsInputKey(Keys keyData)
		{
			// Without this, arrow keys would move focus to another control instead of reaching
			// OnKeyDown.
			switch (keyData)
			{
				case Keys.Left:
				case Keys.Right:
				case Keys.Up:
				case Keys.Down:
					return true;
			}
			return base.IsInputKey(keyData);
		}

		/// <summary>
		/// 矢印キーで選択を動かす（Return は FrmSelecter が selectedIndex と selectedFace を読む）
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			int count = this.spriteCount();
			if (count == 0) return;
			// count is above zero here, so bitmap is not null.
			int cols = this.bitmap.Width / W;
			int n = this.selected;
			switch (e.KeyCode)
			{
				case Keys.Left: n--; break;
				case Keys.Right: n++; break;
				case Keys.Up: n -= cols; break;
				case Keys.Down: n += cols; break;
				default: return;
			}
			// With no valid selection, any arrow key selects cell 0 instead of moving.
			if (this.selected < 0 || this.selected >= count) n = 0;
			// Moves off the sheet are ignored, such as Up in the top row or Left from cell 0;
			// indices are linear, so Right at the end of a row goes to the first cell of the next
			// row.
			if (n < 0 || n >= count) return;
			this.selectedIndex = n;
			e.Handled = true;

			// 選んだセルが見えるようにスクロールする
			Rectangle r = this.cellRect(n);
			// AutoScrollPosition reads negative but is set with positive values, so the sign is
			// flipped here.
			Point pos = new Point(-this.AutoScrollPosition.X, -this.AutoScrollPosition.Y);
			if (r.Left < pos.X) pos.X = r.Left;
			if (r.Right > pos.X + this.ClientSize.Width) pos.X = r.Right - this.ClientSize.Width;
			if (r.Top < pos.Y) pos.Y = r.Top;
			if (r.Bottom > pos.Y + this.ClientSize.Height) pos.Y = r.Bottom - this.ClientSize.Height;
			this.AutoScrollPosition = pos;
		}
		#endregion

		#region 下請け
		/// <summary>
		/// 一枚絵にあるセルの数
		/// </summary>
		private int spriteCount()
		{
			if (this.bitmap == null) return 0;
			// Partial cells at the right or bottom edge are not counted: a 100×130 sheet gives 2 ×
			// 2 = 4 cells.
			return (this.bitmap.Width / W) * (this.bitmap.Height / H);
		}

		/// <summary>
		/// 一枚絵の上でのスプライトのセル
		/// </summary>
		private Rectangle cellRect(int sprite)
		{
			int cols = this.bitmap.Width / W;
			// A 144-pixel-wide sheet has 3 columns, so sprite 4 is at (48, 64).
			return new Rectangle((sprite % cols) * W, (sprite / cols) * H, W, H);
		}

		/// <summary>
		/// コントロール上の点にあるスプライト。セルの外なら NOSPRITE。
		/// </summary>
		private int spriteAt(int x, int y)
		{
			if (this.bitmap == null) return SVGDef.NOSPRITE;
			x -= this.AutoScrollPosition.X;
			y -= this.AutoScrollPosition.Y;
			int cols = this.bitmap.Width / W;
			// Points right of the last full column are rejected here and rows below the sheet by
			// the count check; at x 100, y 70 with 3 columns the cell is 1 × 3 + 2 = 5.
			if (x < 0 || y < 0 || x >= cols * W) return SVGDef.NOSPRITE;
			int n = (y / H) * cols + x / W;
			if (n >= this.spriteCount()) return SVGDef.NOSPRITE;
			return n;
		}

		private void invalidateCell(int sprite)
		{
			if (this.bitmap == null || sprite < 0 || sprite >= this.spriteCount()) return;
			Rectangle r = this.cellRect(sprite);
			// Converts from sheet to control coordinates before invalidating.
			r.Offset(this.AutoScrollPosition);
			this.Invalidate(r);
		}

		/// <summary>
		/// スプライトのセルを切り出す。一枚絵の外なら null。
		/// </summary>
		private Bitmap cellBitmap(int sprite)
		{
			if (sprite < 0 || sprite >= this.spriteCount()) return null;
			Rectangle src = this.cellRect(sprite);
			// A new Bitmap(W, H) has an alpha channel, so transparent parts of the cell stay
			// transparent.
			Bitmap bmp = new Bitmap(W, H);
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.DrawImage(this.bitmap, new Rectangle(0, 0, W, H), src.X, src.Y, W, H, GraphicsUnit.Pixel);
			}
			return bmp;
		}

		/// <summary>
		/// そのスプライトを使う最初のサーフィス。無ければ NOSURFACE。
		/// </summary>
		private int firstSurface(int sprite)
		{
			if (this.def == null || sprite < 0) return SVGDef.NOSURFACE;
			int[] ids = this.def.GetSurfaceId(sprite);
			// An empty array means no surface uses the cell, so a click on it raises no
			// SelectPicture.
			if (ids.Length == 0) return SVGDef.NOSURFACE;
			return ids[0];
		}
		#endregion
	}
}
