/*
 * Outcome codes for a package; Ok is value zero, so it is the default.
 */
namespace Nine.Transport
{
    public enum PackageStatus
    {
        Ok,
        Failed,
        Unauthorized,
        PreconditionFailed,
        NotFound,
        Unavailable,
    }
}
