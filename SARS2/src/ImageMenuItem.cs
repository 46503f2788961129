/*
 * Owner-drawn WinForms menu item that reserves a 32x32 slot left of its text for an image or a
 * check glyph, and right-aligns any shortcut text. Setting OwnerDraw in the constructor makes the
 * framework call OnMeasureItem to size the item and OnDrawItem to paint it. Both lay out from the
 * same margin constants, so the measured width fits what is drawn. Drawing fills the background by
 * state, then paints the checkmark or the image, then the text. Disabled items get an etched look:
 * a light copy offset by one pixel lies under the dark one.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Drawing;
using System.Drawing.Imaging;

namespace SARS2
{
	/// <summary> adds image to menu </summary>
    public class ImageMenuItem : MenuItem
    {
        private const int imageHeight = 32;
        private const int imageWidth = 32;
        private const int topMargin = 1;
        private const int leftMargin = 2;
        private const int intervalImageAndText = 4;
        private const int rightMargin = 10;
        /// <summary>
        /// Text starts after the left margin, the image slot and the gap: 2 + 32 + 4 = 38.
        /// </summary>
        private const int textLeft = leftMargin + imageWidth + intervalImageAndText;  // 38
        /// <summary>
        /// All horizontal space besides the text, added to the measured text width: 38 + 10 = 48.
        /// </summary>
        private const int widthExceptText = textLeft + rightMargin;  // 48

        private Image _image;
        public Image Image
        {
            get
            {
                return _image;
            }
            set
            {
                _image = value;
            }
        }

        public ImageMenuItem(string text)
            : base(text)
        {
            // Without owner draw the framework paints the item itself and the measure and draw
            // overrides below are not called.
            this.OwnerDraw = true;
        }

        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            base.OnMeasureItem(e);

            string text = this.Text;
            // The shortcut text is measured together with the label, so the item is wide enough to
            // hold the label on the left and the shortcut drawn at the right edge.
            if (this.ShowShortcut && this.Shortcut != Shortcut.None)
            {
                text += new KeysConverter().ConvertToString((Keys)this.Shortcut);
            }

            StringFormat sf = new StringFormat();
            // The same hotkey setting is used when drawing, so the measured width matches the
            // drawn text.
            sf.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
            e.ItemWidth = (int)e.Graphics.MeasureString(text, SystemInformation.MenuFont, int.MaxValue, sf).Width + widthExceptText;
            sf.Dispose();

            // The height is the larger of the font height and the 32-pixel image, plus one pixel
            // above and below; with a 15-pixel font this gives 32 + 2 = 34.
            e.ItemHeight = Math.Max(SystemInformation.MenuFont.Height, imageHeight) 
                + topMargin * 2; //instead of lineheight (SystemInformation.MenuFont.Height)
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            base.OnDrawItem(e);

			// draw background -- changes based on checked, hover, disabled states
            Color colorText;
            // Disabled is tested first, so a disabled item that is also selected keeps the plain
            // menu background and grey text.
            if ((e.State & DrawItemState.Disabled) != 0)
            {
                e.Graphics.FillRectangle(SystemBrushes.Menu, e.Bounds);
                colorText = SystemColors.ControlDark;
            }
            else if ((e.State & DrawItemState.Selected) == 0)
            {
                e.Graphics.FillRectangle(SystemBrushes.Menu, e.Bounds);
                colorText = SystemColors.MenuText;
            }
            else
            {
                e.Graphics.FillRectangle(SystemBrushes.Highlight, e.Bounds);
                colorText = SystemColors.HighlightText;
            }

			// draw image
            Point pointImage = new Point();
            pointImage.X = e.Bounds.Left + leftMargin;
            // This centres the image vertically; with the default height of 34 the image top is
            // one pixel below the item top.
            pointImage.Y = e.Bounds.Top + (e.Bounds.Height - imageHeight) / 2;
            // A checked item shows only the check or bullet glyph, and its image is not drawn.
            if ((e.State & DrawItemState.Checked) != 0)
            {
                DrawMenuCheckmark(e, RadioCheck, colorText, pointImage.X, pointImage.Y);
            }
            else if (_image != null)
            {
                DrawMenuImage(e, _image, pointImage.X, pointImage.Y);
            }

			// draw text -- and shortcut text
            StringFormat sf = new StringFormat();
            sf.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
            PointF pointText = new PointF();
            pointText.X = e.Bounds.Left + textLeft;
            // The text is centred on the font height, independently of the image slot.
            pointText.Y = e.Bounds.Top + (e.Bounds.Height - SystemInformation.MenuFont.Height) / 2;

            Brush textBrush = new SolidBrush(colorText);
            DrawMenuText(e, Text, textBrush, pointText, sf);
            if (this.ShowShortcut && this.Shortcut != Shortcut.None)
            {
                string shortcuttext = new KeysConverter().ConvertToString((Keys)this.Shortcut);
                int widthShortcut = (int)e.Graphics.MeasureString(shortcuttext, SystemInformation.MenuFont, int.MaxValue, sf).Width;
                PointF pointShortcut = new PointF();
                // The shortcut is right-aligned, leaving the 10-pixel right margin that was
                // reserved in widthExceptText.
                pointShortcut.X = e.Bounds.Right - widthShortcut - rightMargin;
                pointShortcut.Y = pointText.Y;
                DrawMenuText(e, shortcuttext, textBrush, pointShortcut, sf);
            }
            textBrush.Dispose();

            sf.Dispose();
        }

        private static void DrawMenuText(DrawItemEventArgs e, string text, Brush textBrush,
            PointF point, StringFormat sf)
        {
            // For disabled text, a light copy is drawn one pixel down and right first, and the
            // grey text is drawn over it.
            if ((e.State & DrawItemState.Disabled) != 0)
            {
                e.Graphics.DrawString(text, SystemInformation.MenuFont, SystemBrushes.ControlLightLight, point.X + 1, point.Y + 1, sf);
            }
            e.Graphics.DrawString(text, SystemInformation.MenuFont, textBrush, point, sf);
        }

        private static void DrawMenuImage(DrawItemEventArgs e, Image img, int x, int y)
        {
            if ((e.State & DrawItemState.Disabled) == 0)
            {
                e.Graphics.DrawImage(img, x, y, imageWidth, imageHeight);
            }
            else
            {
                // The disabled image carries an extra pixel for its highlight, so it is drawn at
                // 33x33. The temporary image is disposed after drawing.
                using (Image disabled = CreateDisabledImage(img))
                    e.Graphics.DrawImage(disabled, x, y, imageWidth + 1, imageHeight + 1);
            }
        }

        private static Image CreateDisabledImage(Image img)
        {
            if (img == null)
            {
                return null;
            }
            // One extra row and column hold the highlight pixel written at (x+1, y+1) for pixels
            // on the last row or column.
            Bitmap bmp = new Bitmap(img.Width + 1, img.Height + 1);
            Bitmap bmpSrc = new Bitmap(img);
            for (int y = 0; y < bmpSrc.Height; y++)
            {
                for (int x = 0; x < bmpSrc.Width; x++)
                {
                    Color c = bmpSrc.GetPixel(x, y);
                    // Only fully opaque pixels that are not pure white are marked. Every other
                    // pixel is left untouched in the new bitmap.
                    if (c.A == 255)
                    {
                        if (bmpSrc.GetPixel(x, y).GetBrightness() < 1.0f)
                        {
                            // Rows and columns are visited in increasing order, so a later dark
                            // pixel overwrites an earlier highlight. The light pixels therefore
                            // survive only along the lower-right edges of the shape.
                            bmp.SetPixel(x, y, SystemColors.ControlDark);
                            bmp.SetPixel(x + 1, y + 1, SystemColors.ControlLightLight);
                        }
                    }
                }
            }
            bmpSrc.Dispose();

            return bmp;
        }

        private static void DrawMenuCheckmark(DrawItemEventArgs e, bool radio, Color foreColor, int x, int y)
        {
            // The glyph is drawn into its own bitmap so that its black and white can be recoloured
            // when it is copied to the menu.
            Bitmap bmp = new Bitmap(imageWidth, imageHeight);
            using (Graphics g = Graphics.FromImage(bmp))
                ControlPaint.DrawMenuGlyph(g, 0, 0, imageWidth, imageHeight, radio ? MenuGlyph.Bullet : MenuGlyph.Checkmark);
            // A disabled glyph gets the same offset light copy as disabled text, drawn first.
            if ((e.State & DrawItemState.Disabled) != 0)
            {
                using (ImageAttributes light = CreateImageAttributes(SystemColors.ControlLightLight))
                    e.Graphics.DrawImage(bmp, new Rectangle(x + 1, y + 1, bmp.Width, bmp.Height), 0, 0, bmp.Width, bmp.Height, GraphicsUnit.Pixel, light);
            }
            // Black becomes the text colour for the current state and white becomes transparent.
            using (ImageAttributes attr = CreateImageAttributes(foreColor))
                e.Graphics.DrawImage(bmp, new Rectangle(x, y, bmp.Width, bmp.Height), 0, 0, bmp.Width, bmp.Height, GraphicsUnit.Pixel, attr);
            bmp.Dispose();
        }

        private static ImageAttributes CreateImageAttributes(Color foreColor)
        {
            // This two-entry table recolours the glyph bitmap: black is replaced by the given
            // colour and white by transparent.
            ColorMap[] colorMap = new ColorMap[] { new ColorMap(), new ColorMap() };
            colorMap[0].OldColor = Color.Black;
            colorMap[0].NewColor = foreColor;
            colorMap[1].OldColor = Color.White;
            colorMap[1].NewColor = Color.Transparent;

            ImageAttributes attr = new ImageAttributes();
            attr.SetRemapTable(colorMap);

            return attr;
        }
    }
}
