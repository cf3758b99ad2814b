// Stand-in for Mono.Android's Android.Locations.Location (android.location.Location), which the
// ad SDK binding returns from AdRequest.Location. Only the wrapping constructor GetObject uses.
// Partial, in case another part of the stand-in adds members.
using System;
using Android.Runtime;

namespace Android.Locations
{
    [Register("android/location/Location", DoNotGenerateAcw = true)]
    public partial class Location : Java.Lang.Object
    {
        protected Location(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}
