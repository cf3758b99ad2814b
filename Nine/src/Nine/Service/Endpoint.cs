/*
 * Pairs a service URL, which defaults to the loopback address when null, with an HTTP message
 * handler resolved through a Lazy on first read of MessageHandler.
 */
using System;
using System.Net.Http;

namespace Nine.Service
{
    public class Endpoint
    {
        Lazy<HttpMessageHandler> handler;

        public string Url { get; private set; }

        public HttpMessageHandler MessageHandler
        {
            get
            {
                return this.handler.Value;
            }
        }

        public Endpoint(string url = null, HttpMessageHandler messageHandler = null)
        {
            this.Url = url ?? "http://127.0.0.1/";
            // Wraps the given handler as is, so MessageHandler returns null when none was passed.
            this.handler = new Lazy<HttpMessageHandler>(() => messageHandler);
        }

        public Endpoint(string url, Func<HttpMessageHandler> messageHandler)
        {
            this.Url = url ?? "http://127.0.0.1/";
            this.handler = new Lazy<HttpMessageHandler>(messageHandler);
        }

        public override string ToString()
        {
            return Url;
        }
    }
}
