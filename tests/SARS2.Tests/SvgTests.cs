using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using SVG;
using Xunit;

/// <summary>
/// SVGDef and SVGPicture, and the editor's previous/next surface, first surface and scope, selector
/// and line animation, with the test ghost of data/svg: テスト三 (test3.txt, SVG3) and テスト一
/// (test1.txt, SVG1), both drawn from test3.png (4 x 3 cells of 48x64, each cell one colour).
/// </summary>
public class SvgTests
{
	static readonly string Data = Path.Combine(Ui.Dir, "data", "svg");
	static readonly Bitmap Sheet = new Bitmap(Path.Combine(Data, "test3.png"));

	/// <summary>Starts the editor with ghost テスト三 (default ghost options), runs body on the UI thread, closes it.</summary>
	static void WithEditor(Action<SARS2.FrmMain> body)
	{
		Ui.Editor(new SARS2.CommonOption { DefaultGhost = "テスト三" }, body);
	}

	static SVGDef Read(string file)
	{
		SVGDef d = new SVGDef();
		Assert.True(d.ReadFromFile(Path.Combine(Data, file)));
		return d;
	}

	/// <summary>The cell of test3.png an image shows (by its centre colour); -1 for no image.</summary>
	static int Sprite(Image img)
	{
		if (img == null) return -1;
		int c = ((Bitmap)img).GetPixel(SVGPicture.W / 2, SVGPicture.H / 2).ToArgb();
		for (int n = 0; n < 12; n++)
			if (Sheet.GetPixel((n % 4) * 48 + 24, (n / 4) * 64 + 32).ToArgb() == c) return n;
		return -2;
	}

	static List<SARS2.ScriptSet> Lines(SARS2.FrmMain f) { return Ui.Get<List<SARS2.ScriptSet>>(f, "scriptsets"); }
	static T[] Arr<T>(SARS2.FrmMain f, string field) { return Ui.Get<T[]>(f, field); }
	static SARS2.GhostOption GOption(SARS2.FrmMain f) { return Ui.Get<SARS2.GhostOption>(f, "goption"); }

	static void Menu(object o, string item) { Ui.Get<MenuItem>(o, item).PerformClick(); }

	static void LeftDown(Control c, int x, int y)
	{
		Ui.Call(c, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
	}

	/// <summary>Clicks the button with that text inside a dialog.</summary>
	static void Press(Control c, string text)
	{
		foreach (Control k in c.Controls)
		{
			if (k is Button && k.Text == text) ((Button)k).PerformClick();
			else Press(k, text);
		}
	}

	/// <summary>Answer for the selector: a click on the cell of sprite n.</summary>
	static Action<Form> ClickCell(int n)
	{
		return sel => LeftDown(((SARS2.FrmSelecter)sel).svgpicMain, (n % 4) * 48 + 5, (n / 4) * 64 + 5);
	}

	// ---------------------------------------------------------------- SVGDef

	[Fact]
	public void Svg1BasicTakesTwelveCellsThenExplicitLines()
	{
		SVGDef d = Read("test1.txt");
		Assert.Equal(new[] { 0, 1, 2, 3, 4, 11, 6, 7, 8, 9, 10, 11, 3 },
			Array.ConvertAll(d.GetFaceSets(), fs => fs.spriteno));
		Assert.Equal(new[] { 5, 11 }, d.GetSurfaceId(11));
		Assert.Equal(SVGDef.NOSPRITE, d.GetSpriteId(13));
		Assert.Equal("SVG1|テスト一|うにゅ一|test3.png", string.Join("|", d.GetProperty("version"),
			d.GetProperty("sakura"), d.GetProperty("unyu"), d.GetProperty("surfacefile")));
	}

	[Fact]
	public void Svg3RangesStarPlusAndRemovals()
	{
		SVGDef d = Read("test3.txt");
		// 0-3:* same cell; 10-11:+ goes on from the last cell (3); 20:6 / 21:6 bare lines share one
		// cell; 31:-1 is not stored; 3:-2 removes face 3.
		Assert.Equal(new[] { 0, 1, 2, 10, 11, 20, 21, 30 }, Array.ConvertAll(d.GetFaceSets(), fs => fs.surfaceno));
		Assert.Equal(new[] { 0, 1, 2, 4, 5, 6, 6, 7 }, Array.ConvertAll(d.GetFaceSets(), fs => fs.spriteno));
		Assert.Equal(new[] { 20, 21 }, d.GetSurfaceId(6));
		Assert.Empty(d.GetSurfaceId(3));
		Assert.Equal("SVG3|テスト三|テストゴースト|SARS2チーム|test3.png", string.Join("|", d.GetProperty("version"),
			d.GetProperty("sakura"), d.GetProperty("ghostname"), d.GetProperty("craftman"), d.GetProperty("surfacefile")));
	}

	[Fact]
	public void Svg3SequentialAndAliasLines()
	{
		SVGDef d = Read("test3.txt");
		Hashtable seq = d.GetSequentialSets();
		Assert.Equal(new[] { 8, 9, -666 }, ((SequentialSet)seq[7]).animationset);
		Assert.Equal(new[] { 8, -999, 10, -2 }, ((SequentialSet)seq[4]).animationset);
		Assert.Equal(new[] { 0, 1 }, ((AliasSet)d.GetAliasSets()["0.100"]).aliasset);
		Assert.Equal(new[] { 10, 11 }, ((AliasSet)d.GetAliasSets()["1.50"]).aliasset);
	}

	[Fact]
	public void NextAndPreviousSurfaceStopAtBothEnds()
	{
		SVGDef d = Read("test3.txt");
		Assert.Equal(new[] { 0, 10, SVGDef.NOSURFACE }, new[] { d.GetNextSurfaceNo(-1), d.GetNextSurfaceNo(2), d.GetNextSurfaceNo(30) });
		Assert.Equal(new[] { 30, 2, SVGDef.NOSURFACE }, new[] { d.GetPrevSurfaceNo(-1), d.GetPrevSurfaceNo(10), d.GetPrevSurfaceNo(0) });
		Assert.Equal(SVGDef.NOSURFACE, d.GetNextSurfaceNo(5));
	}

	// ---------------------------------------------------------------- the selector

	[Fact]
	public void ClickOnLinePictureOpensSelectorAndClickedCellSetsSurface()
	{
		WithEditor(f =>
		{
			Ui.Seen.Clear();
			Ui.Answers.Enqueue(ClickCell(7));
			LeftDown(Arr<PictureBox>(f, "picSurfaces")[0], 5, 5);
			Assert.Equal(new[] { "FrmSelecter" }, Ui.Seen.ToArray());
			Assert.Equal(30, Lines(f)[0].surfaceno);
			Assert.Equal(7, Sprite(Arr<PictureBox>(f, "picSurfaces")[0].Image));
		});
	}

	[Fact]
	public void ReturnPicksSurfaceIntoTextAtCaret()
	{
		WithEditor(f =>
		{
			TextBox t = Arr<TextBox>(f, "txtSSs")[0];
			f.ActiveControl = t;
			t.Text = "あいう";
			t.SelectionStart = 1;
			// the selector starts on the line's cell (surface 0 = cell 0); Right moves to cell 1
			Ui.Answers.Enqueue(sel =>
			{
				Ui.Call(((SARS2.FrmSelecter)sel).svgpicMain, "OnKeyDown", new KeyEventArgs(Keys.Right));
				Ui.Call(sel, "ProcessDialogKey", Keys.Return);
			});
			Menu(f, "menuEditShowSurface");
			Assert.Equal("あ\\s[1]いう", t.Text);
			Assert.Equal(0, Lines(f)[0].surfaceno);
		});
	}

	[Fact]
	public void ViewMenuSetsStylesFitsSavesAndEscCancels()
	{
		// an empty folder: Mono's file dialog makes thumbnails of the pictures it lists, and
		// pressing Save while it does can deadlock
		string dir = Path.Combine(Ui.Dir, "saved");
		if (Directory.Exists(dir)) Directory.Delete(dir, true);
		Directory.CreateDirectory(dir);
		string png = Path.Combine(dir, "save.png");
		WithEditor(f =>
		{
			Ui.Answers.Enqueue(sel =>
			{
				Menu(sel, "menuViewSurfaceAll");
				Menu(sel, "menuViewSpriteShow");
				Menu(sel, "menuViewSeqOnCursor");
				sel.ClientSize = new Size(100, 100);
				Menu(sel, "menuFit");
				// shown on the screen as drawn: cell 5 at its place, not black
				SVGPicture pic = ((SARS2.FrmSelecter)sel).svgpicMain;
				pic.Refresh();
				using (Bitmap shot = new Bitmap(SVGPicture.W, SVGPicture.H))
				{
					using (Graphics screen = Graphics.FromImage(shot))
						screen.CopyFromScreen(pic.PointToScreen(new Point(48, 64)), Point.Empty, shot.Size);
					Assert.Equal(5, Sprite(shot));
				}
				Ui.Call(sel, "ProcessDialogKey", Keys.Escape);
			});
			Menu(f, "menuEditShowSurface");
			Assert.Equal(0, Lines(f)[0].surfaceno);
			// the styles are kept even when the selector is cancelled; the fit sizes the picture to the image
			SARS2.GhostOption g = GOption(f);
			Assert.Equal(new object[] { FACESTYLE.ALL, SPRITESTYLE.SHOW, SEQANIMESTYLE.INVOLVE },
				new object[] { g.SurfaceNumberStyle, g.SpriteNumberStyle, g.SequentialAnimeStyle });
			SARS2.FrmSelecter s = Ui.Get<SARS2.FrmSelecter>(f, "frmSelecter");
			Assert.Equal(Sheet.Size, s.svgpicMain.Size);

			// ファイル→保存 (Mono's file dialog gives OK only through its own Save button)
			Ui.Get<SaveFileDialog>(s, "sFDMain").FileName = png;
			Ui.Answers.Enqueue(d => Press(d, "Save"));
			Menu(s, "menuFileSave");
		});
		using (Bitmap saved = new Bitmap(png))
		{
			Assert.Equal(Sheet.Size, saved.Size);
			// inside cell 0 (within its selection frame) the numbers are drawn over the face
			bool numbers = false;
			for (int x = 4; x < 44; x++)
				for (int y = 4; y < 60; y++)
					numbers |= saved.GetPixel(x, y).ToArgb() != Sheet.GetPixel(x, y).ToArgb();
			Assert.True(numbers);
		}
		Directory.Delete(dir, true);
	}

	// ---------------------------------------------------------------- first surface and scope

	[Fact]
	public void FirstScopeButtonMenuPictureAndSetFirst()
	{
		WithEditor(f =>
		{
			PictureBox first = Ui.Get<PictureBox>(f, "picFirstSurface");
			// the cleared script starts with \u\s[10]: scope 1, surface 10 (cell 4)
			Assert.Equal(4, Sprite(first.Image));
			Ui.Get<Button>(f, "btnFirstHU").PerformClick();
			Assert.Equal(new[] { 0, 0, 0 }, new[] { Ui.Get<int>(f, "_firstScope"), Ui.Get<int>(f, "firstSurface"), Sprite(first.Image) });

			// the scope menu as opened on btnFirstHU (Mono keeps SourceControl in src_control)
			Ui.Set(Ui.Get<ContextMenu>(f, "cMenuScope"), "src_control", Ui.Get<Button>(f, "btnFirstHU"));
			Menu(f, "cMenuScope1");
			Assert.Equal(new[] { 1, 10, 4 }, new[] { Ui.Get<int>(f, "_firstScope"), Ui.Get<int>(f, "firstSurface"), Sprite(first.Image) });

			Ui.Answers.Enqueue(ClickCell(5));
			LeftDown(first, 5, 5);
			Assert.Equal(new[] { 11, 5 }, new[] { Ui.Get<int>(f, "firstSurface"), Sprite(first.Image) });

			f.ActiveControl = Arr<TextBox>(f, "txtSSs")[0];
			Menu(f, "menuEditSetFirst");
			Assert.Equal(new[] { 0, 0 }, new[] { Ui.Get<int>(f, "firstSurface"), Sprite(first.Image) });

			// a script that sets no first scope: the button counts from 0 again
			f.tabMain.SelectedTab = f.tpText;
			f.txtScript.Text = "\\h\\s[0]あ\\e";
			f.tabMain.SelectedTab = f.tpSVG;
			Ui.Get<Button>(f, "btnFirstHU").PerformClick();
			Assert.Equal("\\h", Ui.Get<Button>(f, "btnFirstHU").Text);
		});
	}

	// ---------------------------------------------------------------- line animation

	[Fact]
	public void LineAnimationFollowsTheStyle()
	{
		WithEditor(f =>
		{
			// two lines on surface 30 (cell 7, sequential 8>9>*), one on 20 (cell 6, a sequence of one pattern: 11)
			Ui.Get<TextBox>(f, "txtScript").Text = "\\t\\u\\s[10]\\h\\s[30]あ\\u\\s[30]い\\h\\s[20]う\\e";
			f.refreshSVGView();
			f.ActiveControl = Arr<TextBox>(f, "txtSSs")[0];
			PictureBox[] pics = Arr<PictureBox>(f, "picSurfaces");
			Func<SEQANIMESTYLE, int[]> run = style =>
			{
				SARS2.GhostOption g = GOption(f);
				g.SequentialAnimeStyle = style;
				Ui.Set(f, "goption", g);
				Ui.Pump(20);
				return new[] { Sprite(pics[0].Image), Sprite(pics[1].Image) };
			};
			Assert.Equal(new[] { 7, 7 }, run(SEQANIMESTYLE.DISABLE));
			int[] involve = run(SEQANIMESTYLE.INVOLVE);
			Assert.Contains(involve[0], new[] { 8, 9 });
			Assert.Equal(7, involve[1]);
			int[] active = run(SEQANIMESTYLE.ACTIVE);
			Assert.Contains(active[0], new[] { 8, 9 });
			Assert.Contains(active[1], new[] { 8, 9 });
			for (int i = 0; i < 300 && Sprite(pics[2].Image) != 11; i++) Ui.Pump(1);
			Assert.Equal(11, Sprite(pics[2].Image));
		});
	}

	// ---------------------------------------------------------------- previous / next surface

	[Fact]
	public void AltLeftRightStepThroughTheDefinedSurfaces()
	{
		WithEditor(f =>
		{
			f.ActiveControl = Arr<TextBox>(f, "txtSSs")[0];
			PictureBox pic = Arr<PictureBox>(f, "picSurfaces")[0];
			Func<Keys, int[]> key = k =>
			{
				Ui.Call(f, "ProcessDialogKey", k);
				return new[] { Lines(f)[0].surfaceno, Sprite(pic.Image) };
			};
			Assert.Equal(new[] { 1, 1 }, key(Keys.Alt | Keys.Right));
			Assert.Equal(new[] { 0, 0 }, key(Keys.Alt | Keys.Left));
			Assert.Equal(new[] { -1, -1 }, key(Keys.Alt | Keys.Left));
			Assert.Equal(new[] { 30, 7 }, key(Keys.Alt | Keys.Left));
		});
	}
}
