// Stand-in for Mono.Android's Java.IO.IOException and FileNotFoundException.
namespace Java.IO
{
    /// <summary>
    /// Derives from Throwable directly, while Mono.Android's IOException extends
    /// Java.Lang.Exception.
    /// </summary>
    public class IOException : Java.Lang.Throwable
    {
        public IOException(string message) : base(message) { }
    }

    public class FileNotFoundException : IOException
    {
        public FileNotFoundException(string message) : base(message) { }
    }
}
