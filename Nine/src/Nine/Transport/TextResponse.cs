/*
 * Holds a reply body as raw text together with its status.
 */
namespace Nine.Transport
{
    internal class TextResponse
    {
        public string Data { get; set; }
        public PackageStatus Status { get; set; }
    }
}
