// Stand-in for ModernHttpClient's NativeMessageHandler (HTTP through the platform's own stack),
// handed on to .NET's HttpClientHandler.
using System.Net.Http;

namespace ModernHttpClient
{
    public class NativeMessageHandler : HttpClientHandler
    {
    }
}
