/*
 * An exception that carries the failed package status; when no message is given, the status name
 * becomes the message.
 */
using System;

namespace Nine.Transport
{
    public class PackageException : Exception
    {
        public PackageStatus Status { get; private set; }

        public PackageException(PackageStatus status, string message = null)
            : base(message ?? status.ToString())
        {
            Status = status;
        }
    }
}
