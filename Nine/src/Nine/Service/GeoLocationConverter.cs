/*
 * Converts GeoLocation values for Json.NET and for plain text. Writing always emits one string
 * produced by MathTypeConverter from longitude, latitude and altitude, in that order. Reading
 * accepts either that string form or a JSON object with named numeric fields. Both read paths
 * return null rather than throwing when the input cannot be used.
 */
using Nine.Application;
using Nine.Formatting;
using Newtonsoft.Json;
using Nine.Service;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Nine.Service
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class GeoLocationConverter : JsonConverter, ITextConverter<GeoLocation>
    {


        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var geoLocation = (GeoLocation)(value);
            // The value is cast directly, so this converter must only be registered for
            // GeoLocation, as CanConvert enforces.
            writer.WriteValue(ToText(geoLocation));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.StartObject)
            {
                try
                {
                    var geoLocation = new GeoLocation();
                    // Reads the whole object as numbers and copies it into a case-insensitive
                    // dictionary, so "latitude" and "Latitude" both match; a non-numeric field
                    // makes deserialization throw, which the catch below turns into null.
                    var jobject = new Dictionary<string, double>(serializer.Deserialize<IDictionary<string, double>>(reader), StringComparer.OrdinalIgnoreCase);
                    // TryGetValue writes 0 into the out field when the key is absent, so missing
                    // coordinates come back as 0 rather than failing.
                    jobject.TryGetValue("Altitude", out geoLocation.Altitude);
                    jobject.TryGetValue("Latitude", out geoLocation.Latitude);
                    // If "Longitude" is absent, the key spelled "Longtitude" is accepted instead,
                    // so input written with that spelling still reads.
                    if (!jobject.TryGetValue("Longitude", out geoLocation.Longitude))
                        jobject.TryGetValue("Longtitude", out geoLocation.Longitude);
                    return geoLocation;
                }
                catch (Exception)
                {
                    return null;
                }
            }
            else if (reader.TokenType == JsonToken.String)
                return FromText(reader.Value == null ? null : reader.Value.ToString());
            // Any other token, such as a JSON null or a number, yields null.
            return null;
        }


        public override bool CanConvert(Type objectType)
        {
            return typeof(GeoLocation) == objectType;
        }

        public string ToText(GeoLocation value)
        {
            // The element order must match the indexes FromText reads back (0 longitude, 1
            // latitude, 2 altitude), or a value would not round-trip.
            return MathTypeConverter.ToText(new double[] { value.Longitude, value.Latitude, value.Altitude });
        }

        public GeoLocation FromText(string text)
        {
            try
            {
                // Asks for exactly three parts parsed with double.Parse; a null result or a
                // FormatException both become a null location.
                var d = MathTypeConverter.FromText(text, 3, double.Parse);
                if (d == null)
                    return null;
                return new GeoLocation { Longitude = d[0], Latitude = d[1], Altitude = d[2] };
            }
            catch (FormatException)
            {
                return null;
            }
        }
    }

}
