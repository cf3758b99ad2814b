// Stand-in for the chat service back end (not in the project). It answers, in memory, exactly the
// calls the TalkToSomeone client makes through HttpTransport, Account and HttpBlobStorage:
// path = "/api/" + lowercased request type name [+ "/" + id]; GET data in the query string; other
// bodies are the JSON text (Newtonsoft, default settings) of the data, sent as text/plain;
// "Authorization: <Schema> <Token>" on every call except POST user, POST connectuser, POST echo
// (and the blob calls, which the client may send without it).
//
// Start: dotnet run --project stubs/Server -- --port 5080 [--poll-seconds 20]   (or --urls URL)
using System.Globalization;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Server;

ServerHost.Build(args).Run();

namespace Server
{
    public static class ServerHost
    {
        /// <summary>
        /// The server for the given command line, not yet started.
        /// </summary>
        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            var port = builder.Configuration["port"];
            if (!string.IsNullOrEmpty(port))
                builder.WebHost.UseUrls("http://127.0.0.1:" + int.Parse(port, CultureInfo.InvariantCulture));
            else if (string.IsNullOrEmpty(builder.Configuration["urls"]))
                builder.WebHost.UseUrls("http://127.0.0.1:5000");
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);

            var pollSeconds = double.Parse(builder.Configuration["poll-seconds"] ?? "20", CultureInfo.InvariantCulture);
            var api = new Api(new State(TimeSpan.FromSeconds(pollSeconds)));

            var app = builder.Build();
            app.Map("/api/{type}/{**id}", (RequestDelegate)api.Handle);
            return app;
        }
    }

    public sealed class Api
    {
        /// <summary>
        /// Records each user keeps through the client's OnlineStorage, with the member that is
        /// their key once the owner prefix is stripped (Profile: none, so the key is "").
        /// </summary>
        static readonly Dictionary<string, string> StoredTypes = new Dictionary<string, string>
        {
            ["profile"] = null,
            ["contact"] = "ContactId",
            ["connect"] = "Provider",
        };

        const int MessageStatusSent = 2;

        readonly State _state;

        public Api(State state)
        {
            _state = state;
        }

        public async Task Handle(HttpContext ctx)
        {
            var type = ((string)ctx.Request.RouteValues["type"]).ToLowerInvariant();
            var id = (string)ctx.Request.RouteValues["id"] ?? "";
            var method = ctx.Request.Method.ToUpperInvariant();
            try
            {
                await Handle(ctx, method, type, id);
            }
            catch (JsonException)
            {
                ctx.Response.StatusCode = StatusCodes.Status400BadRequest;
            }
            catch (OperationCanceledException) when (ctx.RequestAborted.IsCancellationRequested)
            {
                // The client went away during a long poll.
            }
        }

        async Task Handle(HttpContext ctx, string method, string type, string id)
        {
            // Calls without authorization.
            switch (method, type)
            {
                case ("POST", "echo"):
                    ctx.Response.StatusCode = StatusCodes.Status200OK;
                    return;

                case ("POST", "user"):
                    {
                        // Guest account; the body is the JSON text null.
                        var (userId, password) = _state.CreateGuest();
                        await Json(ctx, new JObject
                        {
                            ["Id"] = userId,
                            ["Password"] = password,
                            ["Time"] = DateTime.UtcNow,
                        });
                        return;
                    }

                case ("POST", "connectuser"):
                    {
                        // Sent anonymously by Account.Connect(request, endpoint) and signed by
                        // Account.Connect(transport, connect); a signed request links to the caller.
                        var request = await ReadObject(ctx.Request);
                        string provider = (string)request?["Provider"], code = (string)request?["Code"], url = (string)request?["Url"];
                        if (string.IsNullOrEmpty(provider) || (string.IsNullOrEmpty(code) && string.IsNullOrEmpty(url)))
                        {
                            await Json(ctx, null);
                            return;
                        }
                        var caller = _state.Authenticate(ctx.Request.Headers.Authorization);
                        var (userId, token) = _state.ConnectUser(provider, string.IsNullOrEmpty(code) ? url : code, caller);
                        await Json(ctx, new JObject
                        {
                            ["TokenType"] = State.TokenType,
                            ["Token"] = token,
                            ["UserId"] = userId,
                            ["CreatedAt"] = DateTime.UtcNow,
                        });
                        return;
                    }
            }

            if (type == "blob")
            {
                await Blob(ctx, method, id);
                return;
            }

            var user = _state.Authenticate(ctx.Request.Headers.Authorization);
            if (user == null)
            {
                ctx.Response.StatusCode = StatusCodes.Status401Unauthorized;
                return;
            }

            if (StoredTypes.TryGetValue(type, out var keyMember))
            {
                await Stored(ctx, method, user, type, keyMember, id);
                return;
            }

            switch (method, type)
            {
                case ("POST", "login"):
                    {
                        var login = await ReadObject(ctx.Request) ?? new JObject();
                        login["UserId"] = user;
                        await Json(ctx, login);
                        return;
                    }

                case ("DELETE", "login"):
                    await Json(ctx, null);
                    return;

                case ("PUT", "pushchannel"):
                    {
                        var channel = await ReadObject(ctx.Request) ?? new JObject();
                        _state.SetPushChannel(user, channel);
                        await Json(ctx, channel);
                        return;
                    }

                case ("GET", "pushchannel"):
                case ("GET", "feedback"):
                    // Read back what the caller left (for checks; the client never asks).
                    await Json(ctx, type == "feedback" ? new JArray(_state.Feedback(user)) : _state.PushChannel(user));
                    return;

                case ("GET", "notificationfrom"):
                    {
                        var from = DateTime.MinValue;
                        var text = (string)ctx.Request.Query["From"];
                        if (!string.IsNullOrEmpty(text) && !DateTime.TryParse(text, CultureInfo.InvariantCulture,
                                DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out from))
                        {
                            ctx.Response.StatusCode = StatusCodes.Status400BadRequest;
                            return;
                        }
                        await Json(ctx, await _state.Poll(user, from, ctx.RequestAborted));
                        return;
                    }

                case ("GET", "findbykey"):
                    {
                        var query = ctx.Request.Query;
                        var recordType = ((string)query["Type"] ?? "").ToLowerInvariant();
                        int? count = int.TryParse(query["Count"], NumberStyles.Integer, CultureInfo.InvariantCulture, out var n) ? n : null;
                        await Json(ctx, StoredTypes.ContainsKey(recordType)
                            ? _state.FindByKey(user, recordType, query["Min"], query["Max"], query["Key"], count)
                            : new JArray());
                        return;
                    }

                case ("PUT", "match"):
                    {
                        var match = await ReadObject(ctx.Request) ?? new JObject();
                        match["UserId"] = user;
                        var pair = _state.EnterMatch(user, match);
                        if (pair != null)
                        {
                            var message = new JObject { ["Id"] = Guid.NewGuid().ToString("N"), ["Users"] = new JArray(pair) };
                            foreach (var to in pair)
                                _state.Push(to, "MatchMessage", message);
                        }
                        await Json(ctx, match);
                        return;
                    }

                case ("DELETE", "match"):
                    _state.LeaveMatch(user);
                    await Json(ctx, null);
                    return;

                case ("PUT", "message"):
                    {
                        var message = await ReadObject(ctx.Request);
                        if (message == null)
                        {
                            ctx.Response.StatusCode = StatusCodes.Status400BadRequest;
                            return;
                        }
                        if (string.IsNullOrEmpty((string)message["From"]))
                            message["From"] = user;
                        message["Time"] = _state.NextTime();
                        message["Status"] = MessageStatusSent;
                        _state.Push((string)message["To"], "Message", message);
                        await Json(ctx, message);
                        return;
                    }

                case ("PUT", "typing"):
                case ("PUT", "speaking"):
                    {
                        var signal = await ReadObject(ctx.Request);
                        if (signal == null)
                        {
                            ctx.Response.StatusCode = StatusCodes.Status400BadRequest;
                            return;
                        }
                        if (string.IsNullOrEmpty((string)signal["From"]))
                            signal["From"] = user;
                        _state.Push((string)signal["To"], type == "typing" ? "Typing" : "Speaking", signal);
                        await Json(ctx, signal);
                        return;
                    }

                case ("POST", "translate"):
                    {
                        // Translation is a service that is not rebuilt: the text comes back tagged
                        // with the wanted locale.
                        var request = await ReadObject(ctx.Request) ?? new JObject();
                        await Json(ctx, new JObject
                        {
                            ["TranslatedText"] = "[" + (string)request["Locale"] + "] " + (string)request["Text"],
                            ["Succeeded"] = true,
                        });
                        return;
                    }

                case ("PUT", "feedback"):
                case ("PUT", "reportabuse"):
                    {
                        var item = await ReadObject(ctx.Request) ?? new JObject();
                        item["UserId"] = user;
                        if (type == "feedback")
                            _state.AddFeedback(item);
                        else
                            _state.AddAbuseReport(item);
                        await Json(ctx, item);
                        return;
                    }
            }

            ctx.Response.StatusCode = StatusCodes.Status404NotFound;
        }

        /// <summary>
        /// The caller's own Profile, Contact and Connect records. The id in the URL is the
        /// record's key without the owner prefix ("" for Profile).
        /// </summary>
        async Task Stored(HttpContext ctx, string method, string user, string type, string keyMember, string id)
        {
            switch (method)
            {
                case "GET":
                    {
                        var record = _state.GetRecord(user, type, id);
                        if (record == null)
                            ctx.Response.StatusCode = StatusCodes.Status404NotFound;
                        else
                            await Json(ctx, record);
                        return;
                    }

                case "PUT":
                case "POST":
                    {
                        var record = await ReadObject(ctx.Request);
                        var key = keyMember == null ? "" : (string)record?[keyMember];
                        if (record == null || key == null)
                        {
                            ctx.Response.StatusCode = StatusCodes.Status400BadRequest;
                            return;
                        }
                        record["UserId"] = user;
                        _state.PutRecord(user, type, key, record);

                        if (type == "contact")
                        {
                            // Tell the other side; it sets its LikesMe from IsFavorite and its
                            // DeletedMe from DeletedMe. The sender keeps this contact, so it has
                            // not deleted the receiver.
                            var copy = (JObject)record.DeepClone();
                            copy["DeletedMe"] = false;
                            _state.Push(key, "Contact", copy);
                        }
                        await Json(ctx, record);
                        return;
                    }

                case "DELETE":
                    {
                        if (!_state.DeleteRecord(user, type, id))
                        {
                            ctx.Response.StatusCode = StatusCodes.Status404NotFound;
                            return;
                        }
                        if (type == "contact")
                        {
                            _state.Push(id, "Contact", new JObject
                            {
                                ["UserId"] = user,
                                ["ContactId"] = id,
                                ["Time"] = DateTime.UtcNow,
                                ["IsFavorite"] = false,
                                ["DeletedMe"] = true,
                            });
                        }
                        await Json(ctx, null);
                        return;
                    }
            }
            ctx.Response.StatusCode = StatusCodes.Status404NotFound;
        }

        /// <summary>HttpBlobStorage: PUT raw bytes (answers the key as a JSON string), GET, HEAD.</summary>
        async Task Blob(HttpContext ctx, string method, string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                ctx.Response.StatusCode = StatusCodes.Status404NotFound;
                return;
            }
            switch (method)
            {
                case "PUT":
                case "POST":
                    {
                        using var buffer = new MemoryStream();
                        await ctx.Request.Body.CopyToAsync(buffer, ctx.RequestAborted);
                        _state.PutBlob(key, buffer.ToArray());
                        await Json(ctx, key);
                        return;
                    }

                case "GET":
                case "HEAD":
                    {
                        var bytes = _state.GetBlob(key);
                        if (bytes == null)
                        {
                            ctx.Response.StatusCode = StatusCodes.Status404NotFound;
                            return;
                        }
                        ctx.Response.ContentType = "application/octet-stream";
                        ctx.Response.ContentLength = bytes.Length;
                        if (method == "GET")
                            await ctx.Response.Body.WriteAsync(bytes, ctx.RequestAborted);
                        return;
                    }
            }
            ctx.Response.StatusCode = StatusCodes.Status404NotFound;
        }

        /// <summary>
        /// The body as a JSON object, whatever its content type; null for an empty body or the
        /// text null. Date strings are kept as sent.
        /// </summary>
        static async Task<JObject> ReadObject(HttpRequest request)
        {
            using var reader = new StreamReader(request.Body, Encoding.UTF8);
            var text = await reader.ReadToEndAsync(request.HttpContext.RequestAborted);
            if (string.IsNullOrWhiteSpace(text))
                return null;
            using var json = new JsonTextReader(new StringReader(text)) { DateParseHandling = DateParseHandling.None };
            var token = JToken.ReadFrom(json);
            return token.Type switch
            {
                JTokenType.Null => null,
                JTokenType.Object => (JObject)token,
                _ => throw new JsonSerializationException("Expected a JSON object."),
            };
        }

        static Task Json(HttpContext ctx, JToken value)
        {
            ctx.Response.StatusCode = StatusCodes.Status200OK;
            ctx.Response.ContentType = "application/json; charset=utf-8";
            return ctx.Response.WriteAsync(value?.ToString(Formatting.None) ?? "null", ctx.RequestAborted);
        }
    }
}
