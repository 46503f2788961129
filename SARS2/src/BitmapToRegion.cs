/*
 * Builds a Region from a bitmap by reading its pixels as 32-bit ARGB values row by row. Each
 * unbroken run of kept pixels in a row becomes a one-pixel-high rectangle in a GraphicsPath, and
 * that path is then turned into the Region. The mode decides whether pixels equal to the key
 * colour are dropped or are the only ones kept.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;


namespace SARS2 {
	/// <summary>
	/// Convert でキー色を透過にするか、キー色だけを残すか
	/// </summary>
	public enum TransparencyMode {
		ColorKeyTransparent,
		ColorKeyOpaque
	}

	/// <summary>
	/// 透過ビットマップに adapt した Region を作成
	/// </summary>
	public class BitmapToRegion {

		/*--- コンストラクタ ---*/
		private BitmapToRegion() {
		}	// BitmapToRegion


		/*--- 透過ビットマップに adapt した Region を作成 --*/
		public static unsafe Region Convert(Bitmap bitmap, Color transparencyKey, TransparencyMode mode) {

			//引数の確認
			if (bitmap == null) throw new ArgumentNullException("Bitmap", "Bitmap cannot be null!");
			// When opaque is false, a pixel is kept when it differs from the key. When opaque is
			// true, only key-coloured pixels are kept.
			bool opaque = mode == TransparencyMode.ColorKeyOpaque;

			//ビットマップの範囲を取得
			GraphicsUnit units = GraphicsUnit.Pixel;
			RectangleF boundsF = bitmap.GetBounds(ref units);
			Rectangle bounds = new Rectangle((int)boundsF.Left, (int)boundsF.Top, (int)boundsF.Width, (int)boundsF.Height);


			// キーとなる色の変数を32bitの値で分ける
			uint transparencyKey32 = 
				(uint)(((uint)(transparencyKey.A) << 24) + 
					   (transparencyKey.R << 16) + 
					   (transparencyKey.G << 8) + 
					   (transparencyKey.B));

			// ビットマップ全体を取得
			BitmapData bitmapData = bitmap.LockBits(bounds, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			uint* pixelPtr = (uint*)bitmapData.Scan0.ToPointer();

			int width = bounds.Width;
			int height = bounds.Height;
			GraphicsPath graphicsPath = new GraphicsPath();

			for (int y = 0; y < height; y++) {
				byte* rowPtr = (byte*)pixelPtr;
				int x = 0;
				while (x < width) {

					//  指定色かどうか判定し、残す色があったら、領域に追加
					if (!(opaque ^ ((*pixelPtr == transparencyKey32)))) {
						//透過で無い指定されている時、現在のピクセルの値とtransparencyKey32を比べているので、この条件式になっている

						int px = x;
						while (x < width && !(opaque ^ (*pixelPtr == transparencyKey32))) {
							x++; pixelPtr++;
						}
						// For example, if pixels 0 and 1 are kept and pixel 2 is not, this adds a
						// rectangle at x 0 with width 2.
						graphicsPath.AddRectangle(new Rectangle(px, y, x - px, 1));
						//アルゴリズムの肝
					}
					// After a run ends, x rests on a pixel that failed the test, or already at
					// width, so stepping past it without checking loses nothing.
					x++; pixelPtr++;
				}
				// Rows may be padded beyond width times four bytes, so the next row starts at the
				// saved row start plus Stride.
				pixelPtr = (uint*)(rowPtr + bitmapData.Stride);
			}

			//Region クラスに graphicsPath をセットする
			Region resultRegion = new Region(graphicsPath);
			graphicsPath.Dispose();

			//ビットマップのロック解除
			bitmap.UnlockBits(bitmapData);

			//戻り値を渡す
			return resultRegion;
		}	// Convert
	}	// BitmapToRegion
}
