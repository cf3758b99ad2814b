// Stand-in for Mono.Android's Java.IO streams (InputStream, OutputStream, FileInputStream,
// FileOutputStream), handed on to System.IO.FileStream.
using System;
using System.IO;

namespace Java.IO
{
    public abstract class InputStream : Java.Lang.Object
    {
        /// <summary>Up to <paramref name="len"/> bytes; -1 at the end of the stream.</summary>
        public abstract int Read(byte[] b, int off, int len);

        public virtual void Close() { }
    }

    public abstract class OutputStream : Java.Lang.Object
    {
        public abstract void Write(byte[] b, int off, int len);

        public virtual void Flush() { }

        public virtual void Close() { }
    }

    public class FileInputStream : InputStream
    {
        readonly FileStream _stream;

        public FileInputStream(string name)
        {
            try
            {
                _stream = new FileStream(name, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);
            }
            catch (System.IO.FileNotFoundException e) { throw new FileNotFoundException(e.Message); }
            catch (DirectoryNotFoundException e) { throw new FileNotFoundException(e.Message); }
            catch (UnauthorizedAccessException e) { throw new FileNotFoundException(e.Message); }
        }

        public override int Read(byte[] b, int off, int len)
        {
            if (len == 0)
                return 0;
            // After Close this throws ObjectDisposedException, where Java's FileInputStream throws
            // IOException.
            var read = _stream.Read(b, off, len);
            return read == 0 ? -1 : read;
        }

        public override void Close() => _stream.Dispose();
    }

    public class FileOutputStream : OutputStream
    {
        readonly FileStream _stream;

        public FileOutputStream(string name)
        {
            try
            {
                _stream = new FileStream(name, FileMode.Create, FileAccess.Write, FileShare.Read | FileShare.Delete);
            }
            catch (DirectoryNotFoundException e) { throw new FileNotFoundException(e.Message); }
            catch (UnauthorizedAccessException e) { throw new FileNotFoundException(e.Message); }
        }

        public override void Write(byte[] b, int off, int len) => _stream.Write(b, off, len);

        public override void Flush() => _stream.Flush();

        public override void Close() => _stream.Dispose();
    }
}
