// Stand-in for the ad SDK's mediation interfaces (package com.google.ads.mediation), which the
// binding in ComGoogleAds references but does not declare. The SDK itself is not rebuilt and
// there is no Java VM: only the members the binding calls or implements explicitly are declared,
// and the Invoker classes let Java.Lang.Object.GetObject wrap a "Java" implementation.
//
// Compiled into ComGoogleAds (its csproj includes this folder and defines COM_GOOGLE_ADS_SDK),
// not into Android.Stub: IMediationBannerAdapter names Com.Google.Ads.AdSize, which the binding
// declares, and in the real SDK binding these types live in the same assembly as AdSize.
// Android.csproj globs this file too; without the symbol it compiles to nothing there.
#if COM_GOOGLE_ADS_SDK
using System;
using Android.Runtime;

namespace Com.Google.Ads.Mediation
{
    /// <summary>com.google.ads.mediation.NetworkExtras: marker for per-network ad request extras.</summary>
    [Register("com/google/ads/mediation/NetworkExtras", "", "Com.Google.Ads.Mediation.INetworkExtrasInvoker")]
    public partial interface INetworkExtras : IJavaObject
    {
    }

    [Register("com/google/ads/mediation/NetworkExtras", DoNotGenerateAcw = true)]
    internal partial class INetworkExtrasInvoker : Java.Lang.Object, INetworkExtras
    {
        public INetworkExtrasInvoker(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }
    }

    /// <summary>com.google.ads.mediation.MediationBannerListener: told by an adapter about its banner.</summary>
    [Register("com/google/ads/mediation/MediationBannerListener", "", "Com.Google.Ads.Mediation.IMediationBannerListenerInvoker")]
    public partial interface IMediationBannerListener : IJavaObject
    {
    }

    [Register("com/google/ads/mediation/MediationBannerListener", DoNotGenerateAcw = true)]
    internal partial class IMediationBannerListenerInvoker : Java.Lang.Object, IMediationBannerListener
    {
        public IMediationBannerListenerInvoker(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }
    }

    /// <summary>com.google.ads.mediation.MediationInterstitialListener: told by an adapter about its interstitial.</summary>
    [Register("com/google/ads/mediation/MediationInterstitialListener", "", "Com.Google.Ads.Mediation.IMediationInterstitialListenerInvoker")]
    public partial interface IMediationInterstitialListener : IJavaObject
    {
    }

    [Register("com/google/ads/mediation/MediationInterstitialListener", DoNotGenerateAcw = true)]
    internal partial class IMediationInterstitialListenerInvoker : Java.Lang.Object, IMediationInterstitialListener
    {
        public IMediationInterstitialListenerInvoker(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }
    }

    /// <summary>
    /// com.google.ads.mediation.MediationBannerAdapter (generic in Java; its type parameters,
    /// the extras and the server parameters, are erased to Java.Lang.Object).
    /// </summary>
    [Register("com/google/ads/mediation/MediationBannerAdapter", "", "Com.Google.Ads.Mediation.IMediationBannerAdapterInvoker")]
    public partial interface IMediationBannerAdapter : IJavaObject
    {
        [Register("requestBannerAd", "(Lcom/google/ads/mediation/MediationBannerListener;Landroid/app/Activity;Lcom/google/ads/mediation/MediationServerParameters;Lcom/google/ads/AdSize;Lcom/google/ads/mediation/MediationAdRequest;Lcom/google/ads/mediation/NetworkExtras;)V", "")]
        void RequestBannerAd(IMediationBannerListener p0, global::Android.App.Activity p1, Java.Lang.Object p2,
                             global::Com.Google.Ads.AdSize p3, MediationAdRequest p4, Java.Lang.Object p5);
    }

    /// <summary>com.google.ads.mediation.MediationInterstitialAdapter (type parameters erased as above).</summary>
    [Register("com/google/ads/mediation/MediationInterstitialAdapter", "", "Com.Google.Ads.Mediation.IMediationInterstitialAdapterInvoker")]
    public partial interface IMediationInterstitialAdapter : IJavaObject
    {
        [Register("requestInterstitialAd", "(Lcom/google/ads/mediation/MediationInterstitialListener;Landroid/app/Activity;Lcom/google/ads/mediation/MediationServerParameters;Lcom/google/ads/mediation/MediationAdRequest;Lcom/google/ads/mediation/NetworkExtras;)V", "")]
        void RequestInterstitialAd(IMediationInterstitialListener p0, global::Android.App.Activity p1, Java.Lang.Object p2,
                                   MediationAdRequest p3, Java.Lang.Object p4);
    }

    /// <summary>com.google.ads.mediation.MediationAdRequest: the request an adapter is asked to fill.</summary>
    [Register("com/google/ads/mediation/MediationAdRequest", DoNotGenerateAcw = true)]
    public partial class MediationAdRequest : Java.Lang.Object
    {
        protected MediationAdRequest(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}
#endif
