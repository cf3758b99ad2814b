/*
 * Produces tinted copies of images and returns their URIs. Tint checks an in-memory cache first.
 * TintCore then looks for an already stored tinted blob, and otherwise loads the source through
 * GetStream (app bundle first, then blob storage), tints it, saves it as PNG and stores it. Any
 * failure yields null, which is not cached, so a later call retries.
 */
using Nine;
using Nine.Imaging;
using Nine.Imaging.Filtering;
using Nine.Storage;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace TalkToSomeone
{
    public class ImageEffectSource
    {
        private readonly IBlobStorage blob;
        private readonly IAppBundle bundle;
        /// <summary>
        /// Maps the source key plus "-tint=" and the color's string form to the URI of the stored
        /// tinted image.
        /// </summary>
        private readonly Dictionary<string, string> tinted = new Dictionary<string, string>();
        public ImageEffectSource(IBlobStorage blob, IAppBundle bundle = null)
        {
            if (blob == null)
                throw new ArgumentNullException("blob");
            this.blob = blob;
            this.bundle = bundle;
        }

        public string Tint(string key, Color color)
        {
            var newKey = $"{key}-tint={color}";
            if (!tinted.ContainsKey(newKey))
            {
                // .Result blocks until the work finishes, and the awaits inside use
                // ConfigureAwait(false) so they don't need the caller's context.
                var uri = TintCore(key, color).Result;
                if (uri == null)
                    return null;
                tinted[newKey] = uri;
            }

            return tinted[newKey];
        }

        private async Task<string> TintCore(string key, Color color)
        {
            var newKey = $"{key}-tint={color}";
            // Errors from the existence check are swallowed, so generation is tried anyway.
            try
            {
                // if key already exists
                if (await blob.Exists(newKey).ConfigureAwait(false))
                    return await blob.GetUri(newKey).ConfigureAwait(false);
            }
            catch
            { }

            try
            {
                // no file found, create one.
                using (var stream = await GetStream(key).ConfigureAwait(false))
                {
                    if (stream == null)
                        return null;

                    var tintedImage = ImageFiltering.Tint(new Image(stream), color, false);
                    var target = new MemoryStream();
                    tintedImage.SaveAsPng(target);
                    // Rewinds the stream so Put reads the PNG from its start.
                    target.Seek(0, SeekOrigin.Begin);
                    // The key Put returns replaces the derived one for GetUri, and an empty key
                    // counts as failure.
                    newKey = await blob.Put(newKey, target).ConfigureAwait(false);
                    if (string.IsNullOrEmpty(newKey))
                        return null;

                    return await blob.GetUri(newKey).ConfigureAwait(false);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        private async Task<Stream> GetStream(string key)
        {
            if (bundle != null)
            {
                var stream = await bundle.Get(key).ConfigureAwait(false);
                if (stream != null)
                    return stream;
            }

            return await blob.Get(key).ConfigureAwait(false);
        }
    }
}
