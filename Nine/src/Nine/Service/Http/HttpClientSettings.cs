/*
 * Holds the process-wide fallback message handler; assigning null stores a new HttpClientHandler,
 * so the getter never returns null.
 */
using System.Net.Http;

namespace Nine.Service.Http
{
    public class HttpClientSettings
    {
        private static HttpMessageHandler defaultHandler = new HttpClientHandler();
        public static HttpMessageHandler DefaultMessageHandler
        {
            get { return defaultHandler; }
            set { defaultHandler = value ?? new HttpClientHandler(); }
        }
    }
}
