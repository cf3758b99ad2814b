// Stand-in for Mono.Android's Android.OS.Bundle: string values by key (intent extras, cloud
// message data).
using System.Collections.Generic;

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, string> _strings = new Dictionary<string, string>();

        /// <summary>Null when the key is absent.</summary>
        public string GetString(string key)
        {
            string value;
            return _strings.TryGetValue(key, out value) ? value : null;
        }

        public void PutString(string key, string value) => _strings[key] = value;
    }
}
