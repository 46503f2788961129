// SKELETON
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SVG
{
	public enum SPRITESTYLE { HIDE, SHOW }
	public enum FACESTYLE { HIDE, ONE, ALL }
	public enum SEQANIMESTYLE { STOP = 0, DISABLE = 0, ONCURSOR = 1, INVOLVE = 1, ALLSPRITE = 2, ACTIVE = 2 }

	public class SVGPicture : UserControl
	{
		public static int W = 48, H = 64;
		public class SelectEventArgs : EventArgs
		{
			public int spriteno;
			public int surfaceno;
		}
		public delegate void SelectHandler(object sender, SelectEventArgs e);
		public event SelectHandler SelectPicture;
		public bool isDrawAlias;
		public int selectedIndex;
		public int selectedFace;
		public SEQANIMESTYLE SeqAnimeStyle { get; set; }
		public SPRITESTYLE SpriteNumberStyle { get; set; }
		public FACESTYLE SurfaceNumberStyle { get; set; }
		public Bitmap SVGBitmap { get; set; }
		public SVGDef SVGDef { get; set; }
		public Image GetSurface(int surfaceno) { throw new NotImplementedException(); }
		public Dictionary<int, Bitmap[]> GetAnimationBitmaps() { throw new NotImplementedException(); }
		public Dictionary<int, SequentialSet> GetSequentialSets() { throw new NotImplementedException(); }
		public void SavePicture(string file) { throw new NotImplementedException(); }
	}
}
