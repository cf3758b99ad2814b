// Stand-in for Mono.Android's Java.Interop namespace. The bindings only import it
// (`using Java.Interop;`) and call nothing in it; this empty class makes the namespace exist.
namespace Java.Interop
{
    public static partial class JavaObjectExtensions
    {
    }
}
