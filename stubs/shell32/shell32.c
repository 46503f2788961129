/* Stand-in for shell32.dll's ExtractAssociatedIcon (no shell32 under Mono): a blank 32x32 GDI+
   bitmap that Icon.FromHandle takes. Built by SARS2's project into the exe's folder. */
typedef void *GpBitmap;
extern int GdipCreateBitmapFromScan0(int width, int height, int stride, int format, unsigned char *scan0, GpBitmap *bitmap);

void *ExtractAssociatedIcon(void *hInst, const char *lpIconPath, unsigned short *lpiIcon)
{
	GpBitmap bmp = 0;
	GdipCreateBitmapFromScan0(32, 32, 0, 0x26200A, 0, &bmp);
	return bmp;
}
