// Stand-in for Mono.Android's Android.Views.LayoutInflater: builds views from the app's layout
// file Resources/layout/<name>.xml, <name> being the Resource.Layout constant's name. An element
// is a view class (Android.Widget's, or an app view by its class name); android:id="@+id/x" sets
// the view's id to Resource.Id.x; android:text, android:hint, android:visibility and
// android:enabled are applied.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Runtime;
using Android.Widget;

namespace Android.Views
{
    /// <summary>
    /// Unlike Android's inflater, which reads compiled layouts from the app package and applies
    /// every attribute and layout parameter, this stub reads the XML file from disk on each Inflate
    /// and applies only id, text, hint, visibility and enabled.
    /// </summary>
    public class LayoutInflater : Java.Lang.Object
    {
        static readonly XNamespace s_android = "http://schemas.android.com/apk/res/android";
        static readonly ConcurrentDictionary<string, Type> s_viewTypes = new ConcurrentDictionary<string, Type>();

        readonly Context _context;

        LayoutInflater(Context context)
        {
            _context = context;
        }

        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        /// <summary>The layout's root view; with a root given, the view is added to it and the root is returned.</summary>
        public View Inflate(int resource, ViewGroup root)
        {
            var name = ResourceIdManager.NameOf("layout", resource)
                ?? throw new InflateException($"No layout resource 0x{resource:x8}.");
            var file = Path.Combine(Content.Res.Resources.Directory, "layout", name + ".xml");
            if (!File.Exists(file))
                throw new InflateException("Layout file missing: " + file);
            var view = Create(XDocument.Load(file).Root, file);
            if (root == null)
                return view;
            root.AddView(view);
            return root;
        }

        View Create(XElement element, string file)
        {
            var type = ViewType(element.Name.LocalName)
                ?? throw new InflateException($"{file}: no view class {element.Name.LocalName}.");
            var view = (View)Activator.CreateInstance(type, _context);

            var id = (string)element.Attribute(s_android + "id");
            if (id != null)
            {
                var idName = id.Substring(id.IndexOf('/') + 1);
                view.Id = ResourceIdManager.IdOf("id", idName)
                    ?? throw new InflateException($"{file}: Resource.Id has no {idName}.");
            }

            var visibility = (string)element.Attribute(s_android + "visibility");
            if (visibility != null)
                view.Visibility = (ViewStates)Enum.Parse(typeof(ViewStates), visibility, true);

            var enabled = (string)element.Attribute(s_android + "enabled");
            if (enabled != null)
                view.Enabled = bool.Parse(enabled);

            if (view is TextView text)
            {
                var value = (string)element.Attribute(s_android + "text");
                if (value != null)
                    text.Text = _context.Resources.ResolveText(value);
                var hint = (string)element.Attribute(s_android + "hint");
                if (hint != null)
                    text.Hint = _context.Resources.ResolveText(hint);
            }

            var children = element.Elements().ToList();
            if (children.Count > 0)
            {
                var group = view as ViewGroup ?? throw new InflateException($"{file}: {element.Name.LocalName} cannot hold views.");
                foreach (var child in children)
                    group.AddView(Create(child, file));
            }
            return view;
        }

        /// <summary>A view class by its simple name ("LinearLayout") or Java name ("android.widget.LinearLayout").</summary>
        static Type ViewType(string tag)
        {
            // A tag is matched by its last dotted part alone, so its package is ignored: the first
            // view class of that name with a Context constructor wins, and each answer, a miss
            // included, is cached by name.
            var name = tag.Substring(tag.LastIndexOf('.') + 1);
            return s_viewTypes.GetOrAdd(name, n =>
                new[] { typeof(View).Assembly }
                    .Concat(AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic && a != typeof(View).Assembly))
                    .SelectMany(Types)
                    .FirstOrDefault(t => t.Name == n && typeof(View).IsAssignableFrom(t) && !t.IsAbstract
                        && t.GetConstructor(new[] { typeof(Context) }) != null));
        }

        static Type[] Types(Assembly assembly)
        {
            try { return assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
        }
    }

    public class InflateException : Java.Lang.Throwable
    {
        public InflateException(string message) : base(message) { }
    }
}
