/*
 * Converts objects to text or bytes and back. JsonFormatter builds one Newtonsoft.Json serializer
 * from optional settings plus extra converters, and uses it for both strings and UTF-8 streams.
 * UriFormatter is separate: it flattens an object's readable public properties into an escaped
 * query string, formatting values with the invariant culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;

namespace Nine.Formatting
{
    public interface IFormatter
    {
        void WriteTo(object value, Stream stream);
        object ReadFrom(Type type, Stream stream);
    }

    public interface ITextFormatter
    {
        string ToText(object value);
        T FromText<T>(string text);
    }

    /// <summary>
    /// JSON through Newtonsoft.Json, as UTF-8 when written to a stream.
    /// </summary>
    public class JsonFormatter : IFormatter, ITextFormatter
    {
        readonly JsonSerializer _serializer;

        public JsonFormatter(JsonSerializerSettings settings = null, params JsonConverter[] converters)
        {
            // Null settings give Newtonsoft's defaults. The converters passed here are appended
            // after any converters that come with the settings.
            _serializer = JsonSerializer.Create(settings);
            foreach (var converter in converters)
                _serializer.Converters.Add(converter);
        }

        public string ToText(object value)
        {
            var writer = new StringWriter(CultureInfo.InvariantCulture);
            _serializer.Serialize(writer, value);
            return writer.ToString();
        }

        public T FromText<T>(string text)
        {
            // Null or empty text returns default(T) without calling the serializer: null for
            // reference types, 0 for int.
            return string.IsNullOrEmpty(text) ? default(T) : _serializer.Deserialize<T>(new JsonTextReader(new StringReader(text)));
        }

        public void WriteTo(object value, Stream stream)
        {
            // UTF8Encoding(false) writes no byte-order mark, and leaveOpen keeps the caller's
            // stream usable. The writer is never disposed, so the Flush below is what moves the
            // buffered text into the stream.
            var writer = new StreamWriter(stream, new UTF8Encoding(false), 1024, leaveOpen: true);
            _serializer.Serialize(writer, value);
            writer.Flush();
        }

        public object ReadFrom(Type type, Stream stream)
        {
            // Byte-order-mark detection is on, so a stream that starts with a UTF-16 or UTF-32
            // mark is read in that encoding. Disposing the reader leaves the stream open.
            using (var reader = new StreamReader(stream, Encoding.UTF8, true, 1024, leaveOpen: true))
                return _serializer.Deserialize(reader, type);
        }
    }

    /// <summary>
    /// Writes an object's public properties as a URL query: escaped name=value pairs, dates in
    /// round-trip form, nulls left out.
    /// </summary>
    public static class UriFormatter
    {
        public static string ToText(object value)
        {
            if (value == null)
                return "";
            // GetRuntimeProperties also returns non-public properties, so only those with a public
            // getter and no index parameters are kept, and null values are skipped. For example,
            // new { A = 1, B = (string)null, C = "x y" } gives "A=1&C=x%20y".
            var pairs = from p in value.GetType().GetRuntimeProperties()
                        where p.CanRead && p.GetMethod.IsPublic && p.GetIndexParameters().Length == 0
                        let v = p.GetValue(value)
                        where v != null
                        select Uri.EscapeDataString(p.Name) + "=" + Uri.EscapeDataString(Format(v));
            return string.Join("&", pairs);
        }

        static string Format(object value)
        {
            if (value is DateTime)
                return ((DateTime)value).ToString("o", CultureInfo.InvariantCulture);
            // Values other than DateTime go through Convert.ToString with the invariant culture,
            // so 1.5 becomes "1.5" whatever the current culture is.
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
