/*
 * Envelopes and query messages for storage operations, plus several stored record types. Request
 * and Response carry typed objects, while JsonRequest and JsonResponse hold the same shapes with
 * the type and data as strings. PackageException carries a PackageStatus for failures. FindAll and
 * FindByKey describe queries by type name, and the remaining keyed classes are records whose
 * GetKey decides where they are stored.
 */
using Nine.Storage;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Nine.Service
{
    #region Messages

    [ProtoContract]
    public class UserByLocation : IKeyed, ITimestamped
    {
        [ProtoMember(1)]
        public string UserId { get; set; }
        [ProtoMember(2)]
        public Application.GeoLocation Location { get; set; }
        [ProtoMember(3)]
        public DateTime Time { get; set; }

        public string GetKey()
        {
            // The geohash comes first and the user id second, grouping users under their location
            // cell; Location must be non-null or this throws.
            return StorageKey.Get(
                Location.GetGeoHashString(),
                UserId);
        }
    }
    public class Request : IRequest
    {
        public Type Type { get; set; }
        public object Data { get; set; }
        public string Id { get; set; }
        public PackageMethod Method { get; set; }

        public override string ToString()
        {
            // Prints the method, type name and id separated by spaces; Type must be set, since its
            // Name is read unconditionally.
            return string.Format("{0} {1} {2}", Method, Type.Name, Id);
        }
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class JsonRequest
    {
        public string Type { get; set; }
        public string Data { get; set; }
        public string Id { get; set; }
        public PackageMethod Method { get; set; }
    }

    public class Response : IResponse
    {
        public object Data { get; set; }
        public PackageStatus Status { get; set; }

        public T GetData<T>()
        {
            // A plain cast: a T that does not match the stored object throws InvalidCastException,
            // and a null Data with a value-type T throws NullReferenceException.
            return (T)Data;
        }

        public override string ToString()
        {
            // With no data, only the status and a trailing space are printed.
            return string.Format("{0} {1}", Status, Data == null ? null : Data.GetType().Name);
        }
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class JsonResponse
    {
        public string Data { get; set; }
        public PackageStatus Status { get; set; }
    }

    public class PackageException : Exception
    {
        public PackageStatus Status { get; private set; }
        /// <summary>
        /// When no message is given, the status name becomes the exception message.
        /// </summary>
        public PackageException(PackageStatus status, string message = null)
            : base(message ?? status.ToString())
        {
            Status = status;
        }
    }

    [ProtoContract]
    public class FindAll
    {
        [ProtoMember(1)]
        public string Type { get; set; }
    }

    [ProtoContract]
    public class FindByKey
    {
        [ProtoMember(1)]
        public string Type { get; set; }
        [ProtoMember(2)]
        public string Min { get; set; }
        [ProtoMember(3)]
        public string Max { get; set; }
        [ProtoMember(4)]
        public string Key { get; set; }
        /// <summary>
        /// Nullable so that a query without a count limit can be told apart from one that asks for
        /// zero.
        /// </summary>
        [ProtoMember(5)]
        public int? Count { get; set; }

        public FindByKey() { }
        /// <summary>
        /// Stores only the short type name. When StorageKey.IsIncrement reports the pair as an
        /// increment, the query is sent as a single Key with Min and Max left null; otherwise Min
        /// and Max carry the range and Key stays null.
        /// </summary>
        public FindByKey(Type type, string min, string max)
        {
            this.Type = type.Name;
            if (StorageKey.IsIncrement(min, max))
            {
                this.Key = min;
                return;
            }
            this.Min = min;
            this.Max = max;
        }
    }
    [ProtoContract]
    public class UserLocation : IKeyed, IOwned, ITimestamped
    {
        [ProtoMember(1)]
        public string UserId { get; set; }
        [ProtoMember(2)]
        public Application.GeoLocation Location { get; set; }
        [ProtoMember(3)]
        public DateTime Time { get; set; }

        public string GetKey()
        {
            // User id then time, so one user's location entries get distinct keys per timestamp.
            return StorageKey.Get(UserId, Time);
        }
    }
    [ProtoContract]
    public class ClientException : IKeyed
    {
        [ProtoMember(1)]
        public string Id { get; set; }
        [ProtoMember(2)]
        public string UserId { get; set; }
        [ProtoMember(4)]
        public string Exception { get; set; }
        [ProtoMember(5)]
        public string Version { get; set; }
        [ProtoMember(6)]
        public Application.PlatformName OperatingSystem { get; set; }
        [ProtoMember(7)]
        public int Count { get; set; }
        [ProtoMember(9)]
        public DateTime ErrorTime { get; set; }

        /// <summary>
        /// Two reports count as equal when their Exception text matches, whatever their id, user,
        /// version or time; both objects and their Exception text must be non-null here.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public class EqualityComparer : IEqualityComparer<ClientException>
        {

            public bool Equals(ClientException x, ClientException y)
            {
                return x.Exception == y.Exception;
            }

            public int GetHashCode(ClientException obj)
            {
                return obj.Exception.GetHashCode();
            }
        }

        /// <summary>
        /// Each new report gets the current UTC time and a fresh GUID written as 32 hex digits
        /// without hyphens.
        /// </summary>
        public ClientException()
        {
            this.ErrorTime = DateTime.UtcNow;
            this.Id = Guid.NewGuid().ToString("N");
        }

        public string GetKey()
        {
            // Time comes first and the GUID second, so reports made at the same instant still get
            // distinct keys.
            return StorageKey.Get(ErrorTime, Id);
        }
    }
    [ProtoContract]
    public class ClientVersion : IKeyed, ITimestamped, IPublicAccess
    {
        [ProtoMember(1)]
        public Application.PlatformName Platform { get; set; }
        [ProtoMember(2)]
        public string Version { get; set; }
        [ProtoMember(3)]
        public string DownloadUrl { get; set; }
        [ProtoMember(4)]
        public DateTime Time { get; set; }

        public string GetKey()
        {
            // One key per platform and version string.
            return StorageKey.Get(Platform, Version);
        }
    }

    [ProtoContract]
    public sealed class User : IKeyed, IOwned, ITimestamped
    {
        [ProtoMember(1)]
        public string Id { get; set; }
        [ProtoMember(2)]
        public string Email { get; set; }
        [ProtoMember(3)]
        public string Phone { get; set; }
        [ProtoMember(4)]
        public string Password { get; set; }
        [ProtoMember(5)]
        public bool IsTest { get; set; }
        [ProtoMember(6)]
        public DateTime Time { get; set; }
        [ProtoMember(8)]
        public string[] Roles { get; set; }
        [ProtoMember(9)]
        public string Name { get; set; }

        public string GetKey()
        {
            return Id;
        }

        /// <summary>
        /// The owner id is the same value as the record id and key, so setting UserId through
        /// IOwned changes Id and therefore the key.
        /// </summary>
        string IOwned.UserId
        {
            get
            {
                return Id;
            }
            set
            {
                Id = value;
            }
        }
    }
    #endregion
}
