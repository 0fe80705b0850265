// Stand-in for the Android host: Android.Graphics, with bitmaps on SkiaSharp.
using System;
using System.IO;
using SkiaSharp;

namespace Android.Graphics
{
    public struct Color
    {
        readonly int argb;

        Color(int argb)
        {
            this.argb = argb;
        }

        public int ToArgb() { return argb; }

        /// <summary>
        /// Parses #RRGGBB or #AARRGGBB.
        /// </summary>
        public static Color ParseColor(string colorString)
        {
            // Unlike Android, colour names are not accepted and lengths other than 7 or 9 don't
            // throw; only a 7-character string gets full alpha.
            var value = Convert.ToUInt32(colorString.Substring(1), 16);
            return new Color((int)(colorString.Length == 7 ? value | 0xFF000000 : value));
        }
    }

    public class Bitmap
    {
        readonly SKBitmap bitmap;

        internal Bitmap(SKBitmap bitmap)
        {
            this.bitmap = bitmap;
        }

        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            return bitmap.Encode(stream, format.Format, quality);
        }

        public class CompressFormat
        {
            public static readonly CompressFormat Jpeg = new CompressFormat(SKEncodedImageFormat.Jpeg);

            CompressFormat(SKEncodedImageFormat format)
            {
                Format = format;
            }

            internal SKEncodedImageFormat Format { get; }
        }
    }

    public static class BitmapFactory
    {
        public static Bitmap DecodeFile(string pathName)
        {
            var bitmap = SKBitmap.Decode(pathName);
            return bitmap == null ? null : new Bitmap(bitmap);
        }
    }
}
