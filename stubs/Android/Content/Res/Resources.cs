// Stand-in for Mono.Android's Android.Content.Res.Resources: the app's resources, read from the
// app project's Resources folder beside its assembly (values/*.xml for strings and colours) and
// named by the app's generated Resource class (see Android.Runtime.ResourceIdManager).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Graphics;
using Android.Runtime;
using Android.Util;

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources Instance = new Resources();

        Dictionary<string, string> _values;

        Resources() { }

        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();

        public string GetString(int id) => Value("string", id);

        /// <summary>
        /// Only #RRGGBB and #AARRGGBB values parse here, through Color.ParseColor. Android's
        /// resource compiler also takes #RGB and #ARGB colours, which throw ArgumentException in
        /// this stub.
        /// </summary>
        public Color GetColor(int id) => Color.ParseColor(Value("color", id));

        /// <summary>The app project's Resources folder.</summary>
        internal static string Directory
        {
            get
            {
                var type = ResourceIdManager.ResourceClass;
                var beside = type == null ? null : System.IO.Path.Combine(System.IO.Path.GetDirectoryName(type.Assembly.Location), "Resources");
                return beside != null && System.IO.Directory.Exists(beside) ? beside : System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
            }
        }

        /// <summary>Text as a layout or attribute gives it: "@string/name" is looked up, anything else is itself.</summary>
        internal string ResolveText(string text)
        {
            const string prefix = "@string/";
            return text != null && text.StartsWith(prefix) ? Value("string", text.Substring(prefix.Length)) : text;
        }

        string Value(string kind, int id) =>
            Value(kind, ResourceIdManager.NameOf(kind, id) ?? throw new NotFoundException($"No {kind} resource 0x{id:x8}."));

        string Value(string kind, string name)
        {
            string value;
            if (!Values().TryGetValue(kind + "/" + name, out value))
                throw new NotFoundException($"No {kind} resource named {name} in {Directory}/values.");
            return value;
        }

        Dictionary<string, string> Values()
        {
            lock (this)
            {
                if (_values != null)
                    return _values;
                var values = new Dictionary<string, string>();
                // Only the plain values folder is read. Folders such as values-fr or values-night,
                // which Android picks by the device's configuration, are ignored.
                var folder = System.IO.Path.Combine(Directory, "values");
                if (System.IO.Directory.Exists(folder))
                {
                    foreach (var file in System.IO.Directory.GetFiles(folder, "*.xml").OrderBy(f => f, StringComparer.Ordinal))
                    {
                        foreach (var element in XDocument.Load(file).Root.Elements())
                        {
                            var name = (string)element.Attribute("name");
                            if (name != null)
                                values[element.Name.LocalName + "/" + name] = element.Value;
                        }
                    }
                }
                return _values = values;
            }
        }

        public class NotFoundException : Java.Lang.Throwable
        {
            public NotFoundException(string message) : base(message) { }
        }
    }
}
