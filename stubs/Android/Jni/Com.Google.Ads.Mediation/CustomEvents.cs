// Stand-in for the ad SDK's custom-event parameter types (package
// com.google.ads.mediation.customevent), which the binding's CustomEventAdapter references but
// ComGoogleAds does not declare. No Java VM: only the wrapping constructor that
// Java.Lang.Object.GetObject and JavaCast use.
//
// Compiled into ComGoogleAds (see MediationInterfaces.cs for why); empty in Android.Stub.
#if COM_GOOGLE_ADS_SDK
using System;
using Android.Runtime;

namespace Com.Google.Ads.Mediation.CustomEvents
{
    /// <summary>com.google.ads.mediation.customevent.CustomEventServerParameters.</summary>
    [Register("com/google/ads/mediation/customevent/CustomEventServerParameters", DoNotGenerateAcw = true)]
    public sealed partial class CustomEventServerParameters : Java.Lang.Object
    {
        internal CustomEventServerParameters(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    /// <summary>com.google.ads.mediation.customevent.CustomEventExtras (a NetworkExtras).</summary>
    [Register("com/google/ads/mediation/customevent/CustomEventExtras", DoNotGenerateAcw = true)]
    public sealed partial class CustomEventExtras : Java.Lang.Object, global::Com.Google.Ads.Mediation.INetworkExtras
    {
        internal CustomEventExtras(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}
#endif
