// Stand-in for Mono.Android's Android.Runtime.ResourceIdManager: finds the app's generated
// Resource class (nested Layout, Id, Drawable, String ... classes of int constants), lets it copy
// its numbers into the libraries' Resource classes once (UpdateIdValues), and maps numbers to
// resource names and back for the inflater and Resources.
using System;
using System.Linq;
using System.Reflection;

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        static readonly object s_lock = new object();
        static bool s_updated;
        static Type s_resourceClass;
        static bool s_searched;

        /// <summary>Runs the app Resource class's UpdateIdValues, once.</summary>
        public static void UpdateIdValues()
        {
            lock (s_lock)
            {
                if (s_updated)
                    return;
                s_updated = true;
            }
            ResourceClass?.GetMethod("UpdateIdValues", BindingFlags.Public | BindingFlags.Static, null, Type.EmptyTypes, null)?.Invoke(null, null);
        }

        /// <summary>
        /// The app's Resource class: a class named Resource with nested Layout and Id classes, in a
        /// loaded assembly (Android.App.Host.AppAssembly first, when set).
        /// </summary>
        public static Type ResourceClass
        {
            get
            {
                lock (s_lock)
                {
                    if (s_searched && s_resourceClass != null)
                        return s_resourceClass;
                    s_searched = true;
                    return s_resourceClass = AppDomain.CurrentDomain.GetAssemblies()
                        .Where(a => !a.IsDynamic)
                        .SelectMany(Types)
                        .FirstOrDefault(t => t.Name == "Resource" && t.GetNestedType("Layout") != null && t.GetNestedType("Id") != null);
                }
            }
            set
            {
                lock (s_lock)
                {
                    s_resourceClass = value;
                    s_searched = true;
                }
            }
        }

        /// <summary>The name of resource <paramref name="id"/> of a kind ("layout", "id", "string" ...), or null.</summary>
        internal static string NameOf(string kind, int id) =>
            Kind(kind)?.GetFields(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(f => f.IsLiteral && f.FieldType == typeof(int) && (int)f.GetRawConstantValue() == id)?.Name;

        /// <summary>The number of the resource of that kind and name, or null.</summary>
        internal static int? IdOf(string kind, string name)
        {
            var field = Kind(kind)?.GetField(name, BindingFlags.Public | BindingFlags.Static);
            return field != null && field.IsLiteral ? (int)field.GetRawConstantValue() : (int?)null;
        }

        static Type Kind(string kind)
        {
            var type = ResourceClass;
            if (type == null)
                return null;
            var nested = char.ToUpperInvariant(kind[0]) + kind.Substring(1);
            return type.GetNestedType(nested);
        }

        static Type[] Types(Assembly assembly)
        {
            try { return assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
        }
    }
}
