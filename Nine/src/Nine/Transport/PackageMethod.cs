/*
 * Five request verbs for a package, named after the matching HTTP methods.
 */
namespace Nine.Transport
{
    public enum PackageMethod
    {
        Get,
        Post,
        Put,
        Patch,
        Delete,
    }
}
