// Stand-in for Mono.Android's Android.Graphics.Bitmap and BitmapFactory: images decoded, scaled
// and encoded with SkiaSharp.
using System;
using System.IO;
using System.Linq;
using Android.Content.Res;
using Android.Runtime;
using SkiaSharp;

namespace Android.Graphics
{
    public sealed class Bitmap : Java.Lang.Object
    {
        SKBitmap _pixels;

        internal Bitmap(SKBitmap pixels)
        {
            _pixels = pixels;
            Width = pixels.Width;
            Height = pixels.Height;
        }

        public int Width { get; }

        public int Height { get; }

        public bool IsRecycled => _pixels == null;

        /// <summary>Frees the pixels; the bitmap can no longer be drawn or encoded.</summary>
        public void Recycle()
        {
            _pixels?.Dispose();
            _pixels = null;
        }

        /// <summary>Writes the image to the stream in the format; quality (0-100) is for JPEG.</summary>
        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            // A recycled bitmap throws .NET's InvalidOperationException here, while Android throws
            // IllegalStateException with this message.
            if (_pixels == null)
                throw new InvalidOperationException("Can't compress a recycled bitmap");
            using (var image = SKImage.FromBitmap(_pixels))
            using (var data = image.Encode(format.Format, quality))
            {
                if (data == null)
                    return false;
                data.SaveTo(stream);
                return true;
            }
        }

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
        {
            if (src._pixels == null)
                throw new InvalidOperationException("Can't scale a recycled bitmap");
            var sampling = filter ? new SKSamplingOptions(SKFilterMode.Linear, SKMipmapMode.Linear) : new SKSamplingOptions(SKFilterMode.Nearest);
            return new Bitmap(src._pixels.Resize(new SKImageInfo(dstWidth, dstHeight), sampling));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Recycle();
            base.Dispose(disposing);
        }

        public sealed class CompressFormat : Java.Lang.Object
        {
            public static readonly CompressFormat Jpeg = new CompressFormat(SKEncodedImageFormat.Jpeg);
            public static readonly CompressFormat Png = new CompressFormat(SKEncodedImageFormat.Png);

            CompressFormat(SKEncodedImageFormat format)
            {
                Format = format;
            }

            internal SKEncodedImageFormat Format { get; }
        }
    }

    public static class BitmapFactory
    {
        public class Options : Java.Lang.Object
        {
            /// <summary>Only read the size into OutWidth and OutHeight; decode nothing.</summary>
            public bool InJustDecodeBounds { get; set; }

            /// <summary>Decode at 1/n of the size (n rounded down to a power of two).</summary>
            public int InSampleSize { get; set; }

            public int OutWidth { get; set; }

            public int OutHeight { get; set; }
        }

        public static Bitmap DecodeFile(string pathName) => DecodeFile(pathName, null);

        /// <summary>Null when the file is missing or is not an image.</summary>
        public static Bitmap DecodeFile(string pathName, Options opts)
        {
            if (!File.Exists(pathName))
                return null;
            using (var codec = SKCodec.Create(pathName))
            {
                if (codec == null)
                {
                    if (opts != null)
                        opts.OutWidth = opts.OutHeight = -1;
                    return null;
                }
                var sample = 1;
                while (opts != null && sample * 2 <= opts.InSampleSize)
                    sample *= 2;
                var width = (codec.Info.Width + sample - 1) / sample;
                var height = (codec.Info.Height + sample - 1) / sample;
                if (opts != null)
                {
                    opts.OutWidth = width;
                    opts.OutHeight = height;
                    if (opts.InJustDecodeBounds)
                        return null;
                }
                var pixels = SKBitmap.Decode(codec);
                if (pixels == null)
                    return null;
                if (sample == 1)
                    return new Bitmap(pixels);
                using (pixels)
                    return new Bitmap(pixels.Resize(new SKImageInfo(width, height), new SKSamplingOptions(SKFilterMode.Linear)));
            }
        }

        /// <summary>A drawable resource's image (Resources/drawable*/name.png or .jpg); null when there is none.</summary>
        public static Bitmap DecodeResource(Resources res, int id)
        {
            var name = ResourceIdManager.NameOf("drawable", id);
            if (name == null || !Directory.Exists(Resources.Directory))
                return null;
            // The first drawable* folder holding the name wins, in the order
            // Directory.GetDirectories gives, not by screen density as on Android, and nothing is
            // scaled for density. Only name.png and name.jpg are looked for, so XML, WebP and
            // nine-patch (.9.png) drawables give null.
            var file = Directory.GetDirectories(Resources.Directory, "drawable*")
                .SelectMany(d => new[] { ".png", ".jpg" }.Select(ext => System.IO.Path.Combine(d, name + ext)))
                .FirstOrDefault(File.Exists);
            return file == null ? null : DecodeFile(file);
        }
    }
}
