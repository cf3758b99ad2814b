/*
 * Holds the back-end URL, an optional HTTP message handler and the storage choice for the client.
 * Default uses the built-in URL with UseMemoryStorage off, while any new instance starts with
 * memory storage on.
 */
using System;
using System.Net.Http;

namespace TalkToSomeone
{
    public class ClientOptions
    {
        /// <summary>
        /// Gets the default client options
        /// </summary>
        public static readonly ClientOptions Default = new ClientOptions(DefaultUrl)
        {
            UseMemoryStorage = false,
        };

        /// <summary>
        /// Creates a new instance of the client options
        /// </summary>
        public ClientOptions(string url, HttpMessageHandler messageHandler = null)
        {
            Url = url;
            // The Lazy only wraps the handler already passed in, so Value returns that same
            // handler, or null when none was given.
            _handler = new Lazy<HttpMessageHandler>(() => messageHandler);
        }

        // Default message URL; the TALKTOSOMEONE_URL environment variable points it elsewhere
        static string DefaultUrl => Environment.GetEnvironmentVariable("TALKTOSOMEONE_URL") ?? "https://messaging.example/api/";

        /// <summary>
        /// Gets the URL of the back-end service
        /// </summary>
        public string Url
        {
            get;
        }

        /// <summary>
        /// Gets the message handler
        /// </summary>
        public HttpMessageHandler MessageHandler
        {
            // Null for Default and for any instance built without a handler.
            get { return _handler.Value; }
        }

        /// <summary>
        /// Gets or sets whether to use memory-based implementation for offline storage 
        /// </summary>
        public bool UseMemoryStorage { set; get; } = true;

        /// <summary>
        /// Returns the Url
        /// </summary>
        public override string ToString()
        {
            return Url;
        }

        // Lazily load the message handler
        readonly Lazy<HttpMessageHandler> _handler;
    }
}
