using System;
using System.Runtime.Serialization;
using Nine.Storage;

namespace Nine.Service
{
    /// <summary>
    /// Asks the server for the caller's records of a type: those whose key starts with Key, or
    /// else those in [Min, Max), at most Count.
    /// </summary>
    [DataContract]
    public class FindByKey
    {
        [DataMember(Order = 1)]
        public string Type { get; set; }
        [DataMember(Order = 2)]
        public string Min { get; set; }
        [DataMember(Order = 3)]
        public string Max { get; set; }
        [DataMember(Order = 4)]
        public string Key { get; set; }
        [DataMember(Order = 5)]
        public int? Count { get; set; }

        public FindByKey(Type type, string min, string max)
        {
            Type = type.Name;
            if (StorageKey.IsIncrement(min, max))
                Key = min;
            else
            {
                Min = min;
                Max = max;
            }
        }
    }
}
