// Stand-in for Mono.Android's Android.Runtime.InputStreamInvoker and OutputStreamInvoker: a
// Java.IO stream seen as a System.IO.Stream.
using System;
using System.IO;

namespace Android.Runtime
{
    public class InputStreamInvoker : Stream
    {
        public InputStreamInvoker(Java.IO.InputStream stream)
        {
            BaseInputStream = stream ?? throw new ArgumentNullException(nameof(stream));
        }

        public Java.IO.InputStream BaseInputStream { get; }

        public override bool CanRead => true;
        public override bool CanSeek => false;
        public override bool CanWrite => false;
        public override long Length => throw new NotSupportedException();
        public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

        public override int Read(byte[] buffer, int offset, int count)
        {
            var read = BaseInputStream.Read(buffer, offset, count);
            return read < 0 ? 0 : read;
        }

        public override void Flush() { }
        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();
        public override void Write(byte[] buffer, int offset, int count) => throw new NotSupportedException();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                BaseInputStream.Close();
            base.Dispose(disposing);
        }
    }

    public class OutputStreamInvoker : Stream
    {
        public OutputStreamInvoker(Java.IO.OutputStream stream)
        {
            BaseOutputStream = stream ?? throw new ArgumentNullException(nameof(stream));
        }

        public Java.IO.OutputStream BaseOutputStream { get; }

        public override bool CanRead => false;
        public override bool CanSeek => false;
        public override bool CanWrite => true;
        public override long Length => throw new NotSupportedException();
        public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

        public override void Write(byte[] buffer, int offset, int count) => BaseOutputStream.Write(buffer, offset, count);

        public override void Flush() => BaseOutputStream.Flush();
        public override int Read(byte[] buffer, int offset, int count) => throw new NotSupportedException();
        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                BaseOutputStream.Close();
            base.Dispose(disposing);
        }
    }
}
