/*
 * Plain data shapes: a subscription names a stored type and a key range, and a change names a
 * type, a key, a DeltaAction and a string value.
 */
using System;

namespace Nine.Storage
{
    public class StorageSubscription
    {
        public string Type { get; set; }
        public string MinKey { get; set; }
        public string MaxKey { get; set; }
    }
    public class StorageChange
    {
        public string Type { get; set; }
        public string Key { get; set; }
        public DeltaAction Action { get; set; }
        public string Value { get; set; }
    }
}
