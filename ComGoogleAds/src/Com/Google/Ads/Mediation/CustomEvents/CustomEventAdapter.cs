/*
 * Wraps a Java ad-mediation adapter class so C# code can create it, call its banner and
 * interstitial methods over JNI, and subclass it so that Java calls reach C# overrides. Each Java
 * method has a pair of static caches: a method ID for outgoing calls and a delegate from a handler
 * factory, which routes incoming Java calls through a static n_ method into the virtual member.
 * Outgoing calls dispatch virtually when the runtime type is exactly this class and non-virtually
 * against ThresholdClass otherwise, so an override that calls base does not re-enter itself. The
 * explicit interface members narrow loosely typed arguments and forward to the typed public
 * methods.
 */
using System;
using Android.App;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Interop;
using Java.Lang;
using Java.Nio;
namespace Com.Google.Ads.Mediation.CustomEvents {
	/// <summary>
	/// Binds this type to the existing Java class. DoNotGenerateAcw stops the build from emitting a
	/// Java wrapper for this type itself, while managed subclasses still get their own wrapper
	/// class.
	/// </summary>
	[global::Android.Runtime.Register ("com/google/ads/mediation/customevent/CustomEventAdapter", DoNotGenerateAcw=true)]
	public class CustomEventAdapter : global::Java.Lang.Object, global::Com.Google.Ads.Mediation.IMediationBannerAdapter, global::Com.Google.Ads.Mediation.IMediationInterstitialAdapter {
		/// <summary>
		/// Cached class reference, zero until class_ref first runs. FindClass fills it through the
		/// ref parameter, so the lookup by name happens only once.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				// Every method-ID lookup and non-virtual call in this class goes through here, so
				// the class is resolved before any member can talk to Java.
				return JNIEnv.FindClass ("com/google/ads/mediation/customevent/CustomEventAdapter", ref java_class_handle);
			}
		}
		/// <summary>
		/// The Java class where managed overriding starts. Non-virtual calls use it as their
		/// target, so they run the Java implementation rather than a subclass's.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}
		/// <summary>
		/// Each member compares GetType() with this value to choose between a virtual call and a
		/// non-virtual call.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (CustomEventAdapter); }
		}
		/// <summary>
		/// Used when wrapping a Java object that already exists. The transfer argument says whether
		/// this wrapper takes over the JNI reference it is given or leaves it with the caller.
		/// </summary>
		protected CustomEventAdapter (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
		/// <summary>
		/// Constructor method ID, looked up once, the first time a plain CustomEventAdapter is
		/// built from C#.
		/// </summary>
		static IntPtr id_ctor;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.google.ads.mediation.customevent']/class[@name='CustomEventAdapter']/constructor[@name='CustomEventAdapter' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public CustomEventAdapter ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero handle means a Java peer is already attached, for example when Java
			// created the object and the runtime is building its managed side. Making a second
			// Java instance would leave this wrapper tied to the wrong object.
			if (Handle != IntPtr.Zero)
				return;

			// A managed subclass must be backed by an instance of its own Java wrapper class;
			// creating the base Java class here would send Java-side calls past the subclass's
			// overrides.
			if (GetType () != typeof (CustomEventAdapter)) {
				// StartCreateInstance only allocates the Java object; SetHandle registers the peer
				// and takes ownership of the local reference before any Java constructor code
				// runs.
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "()V"),
						JniHandleOwnership.TransferLocalRef);
				// Runs the Java constructor after the peer is registered, so callbacks made during
				// construction can find this managed object.
				global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "()V");
				return;
			}

			// Only reached for an exact CustomEventAdapter, which is why the cached ID is looked
			// up on class_ref rather than on a subclass's class.
			if (id_ctor == IntPtr.Zero)
				id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
			SetHandle (
					global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
		}
		/// <summary>
		/// Kept in a static field so the delegate is built once and stays reachable for as long as
		/// Java may call through it.
		/// </summary>
		static Delegate cb_getAdditionalParametersType;
		/// <summary>
		/// Filled on the first outgoing call and reused afterwards, since method IDs stay valid
		/// while the class is loaded.
		/// </summary>
		static IntPtr id_getAdditionalParametersType;
#pragma warning disable 0169
		/// <summary>
		/// Named as the third argument of the Register attribute below; the runtime calls it when
		/// it registers native methods for a managed subclass.
		/// </summary>
		static Delegate GetGetAdditionalParametersTypeHandler ()
		{
			if (cb_getAdditionalParametersType == null)
				cb_getAdditionalParametersType = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetAdditionalParametersType);
			return cb_getAdditionalParametersType;
		}

		/// <summary>
		/// Entry point for Java calls: it finds the managed peer and reads the virtual property, so
		/// a subclass override supplies the value Java receives.
		/// </summary>
		static IntPtr n_GetAdditionalParametersType (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer, because the this reference belongs to the Java caller and must not be
			// released by the wrapper.
			global::Com.Google.Ads.Mediation.CustomEvents.CustomEventAdapter __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.Mediation.CustomEvents.CustomEventAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Java receives a fresh local reference, while the managed object keeps its own
			// reference.
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.AdditionalParametersType);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads.mediation.customevent']/class[@name='CustomEventAdapter']/method[@name='getAdditionalParametersType' and count(parameter)=0]"
		public virtual unsafe global::Java.Lang.Class AdditionalParametersType {
			// The JNI descriptor here must match the Java method exactly; the same string is
			// passed to GetMethodID below.
			[Register ("getAdditionalParametersType", "()Ljava/lang/Class;", "GetGetAdditionalParametersTypeHandler")]
			get {
				// Lazily caches the ID for the virtual path; the non-virtual path below looks up
				// the ID on ThresholdClass at each call instead.
				if (id_getAdditionalParametersType == IntPtr.Zero)
					id_getAdditionalParametersType = JNIEnv.GetMethodID (class_ref, "getAdditionalParametersType", "()Ljava/lang/Class;");
				// Example: if MyAdapter overrides this property and calls base, GetType() is
				// MyAdapter, so the call goes non-virtually to the Java method; a virtual call
				// would reach MyAdapter's Java wrapper, re-enter n_GetAdditionalParametersType and
				// loop. TransferLocalRef lets the returned wrapper own and release the result
				// reference.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Class> (JNIEnv.CallObjectMethod  (Handle, id_getAdditionalParametersType), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Class> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getAdditionalParametersType", "()Ljava/lang/Class;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Same pair of delegate and method-ID caches as above, for the banner view getter.
		/// </summary>
		static Delegate cb_getBannerView;
		static IntPtr id_getBannerView;
#pragma warning disable 0169
		static Delegate GetGetBannerViewHandler ()
		{
			if (cb_getBannerView == null)
				cb_getBannerView = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetBannerView);
			return cb_getBannerView;
		}

		/// <summary>
		/// Java asks for the banner view through here, so an overriding subclass decides which
		/// Android view Java gets.
		/// </summary>
		static IntPtr n_GetBannerView (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Ads.Mediation.CustomEvents.CustomEventAdapter __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.Mediation.CustomEvents.CustomEventAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.BannerView);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads.mediation.customevent']/class[@name='CustomEventAdapter']/method[@name='getBannerView' and count(parameter)=0]"
		public virtual unsafe global::Android.Views.View BannerView {
			[Register ("getBannerView", "()Landroid/view/View;", "GetGetBannerViewHandler")]
			get {
				if (id_getBannerView == IntPtr.Zero)
					id_getBannerView = JNIEnv.GetMethodID (class_ref, "getBannerView", "()Landroid/view/View;");
				// Uses the same virtual versus non-virtual choice as AdditionalParametersType; the
				// returned reference is handed to the View wrapper.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Android.Views.View> (JNIEnv.CallObjectMethod  (Handle, id_getBannerView), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Android.Views.View> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getBannerView", "()Landroid/view/View;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Caches for the server parameters type getter, filled on first use in the same way.
		/// </summary>
		static Delegate cb_getServerParametersType;
		static IntPtr id_getServerParametersType;
#pragma warning disable 0169
		static Delegate GetGetServerParametersTypeHandler ()
		{
			if (cb_getServerParametersType == null)
				cb_getServerParametersType = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetServerParametersType);
			return cb_getServerParametersType;
		}

		/// <summary>
		/// Routes Java's getServerParametersType call into the virtual property, so a subclass
		/// override answers it.
		/// </summary>
		static IntPtr n_GetServerParametersType (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Ads.Mediation.CustomEvents.CustomEventAdapter __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.Mediation.CustomEvents.CustomEventAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.ServerParametersType);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads.mediation.customevent']/class[@name='CustomEventAdapter']/method[@name='getServerParametersType' and count(parameter)=0]"
		public virtual unsafe global::Java.Lang.Class ServerParametersType {
			[Register ("getServerParametersType", "()Ljava/lang/Class;", "GetGetServerParametersTypeHandler")]
			get {
				if (id_getServerParametersType == IntPtr.Zero)
					id_getServerParametersType = JNIEnv.GetMethodID (class_ref, "getServerParametersType", "()Ljava/lang/Class;");
				// Returns the Java Class object reached by either dispatch path, with its local
				// reference owned by the wrapper.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Class> (JNIEnv.CallObjectMethod  (Handle, id_getServerParametersType), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Class> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getServerParametersType", "()Ljava/lang/Class;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Caches for destroy, which takes no arguments and returns nothing, so its delegate is an
		/// Action of just the JNI environment and this pointer.
		/// </summary>
		static Delegate cb_destroy;
		static IntPtr id_destroy;
#pragma warning disable 0169
		static Delegate GetDestroyHandler ()
		{
			if (cb_destroy == null)
				cb_destroy = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Destroy);
			return cb_destroy;
		}

		/// <summary>
		/// Resolves the peer without taking over its reference and calls the virtual Destroy, so
		/// cleanup in an override runs when Java calls destroy.
		/// </summary>
		static void n_Destroy (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Ads.Mediation.CustomEvents.CustomEventAdapter __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.Mediation.CustomEvents.CustomEventAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Destroy ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads.mediation.customevent']/class[@name='CustomEventAdapter']/method[@name='destroy' and count(parameter)=0]"
		[Register ("destroy", "()V", "GetDestroyHandler")]
		public virtual unsafe void Destroy ()
		{
			if (id_destroy == IntPtr.Zero)
				id_destroy = JNIEnv.GetMethodID (class_ref, "destroy", "()V");
			// A subclass that calls base.Destroy lands here with a type that is not ThresholdType,
			// so the Java implementation runs once instead of looping back into the override.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_destroy);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "destroy", "()V"));
		}

		/// <summary>
		/// Field names repeat the full Java signature so that each overload would get its own
		/// distinct caches.
		/// </summary>
		static Delegate cb_requestBannerAd_Lcom_google_ads_mediation_MediationBannerListener_Landroid_app_Activity_Lcom_google_ads_mediation_customevent_CustomEventServerParameters_Lcom_google_ads_AdSize_Lcom_google_ads_mediation_MediationAdRequest_Lcom_google_ads_mediation_customevent_CustomEventExtras_;
		static IntPtr id_requestBannerAd_Lcom_google_ads_mediation_MediationBannerListener_Landroid_app_Activity_Lcom_google_ads_mediation_customevent_CustomEventServerParameters_Lcom_google_ads_AdSize_Lcom_google_ads_mediation_MediationAdRequest_Lcom_google_ads_mediation_customevent_CustomEventExtras_;
#pragma warning disable 0169
		/// <summary>
		/// The returned delegate takes eight pointers: the JNI environment, this, and the six Java
		/// arguments in signature order.
		/// </summary>
		static Delegate GetRequestBannerAd_Lcom_google_ads_mediation_MediationBannerListener_Landroid_app_Activity_Lcom_google_ads_mediation_customevent_CustomEventServerParameters_Lcom_google_ads_AdSize_Lcom_google_ads_mediation_MediationAdRequest_Lcom_google_ads_mediation_customevent_CustomEventExtras_Handler ()
		{
			if (cb_requestBannerAd_Lcom_google_ads_mediation_MediationBannerListener_Landroid_app_Activity_Lcom_google_ads_mediation_customevent_CustomEventServerParameters_Lcom_google_ads_AdSize_Lcom_google_ads_mediation_MediationAdRequest_Lcom_google_ads_mediation_customevent_CustomEventExtras_ == null)
				cb_requestBannerAd_Lcom_google_ads_mediation_MediationBannerListener_Landroid_app_Activity_Lcom_google_ads_mediation_customevent_CustomEventServerParameters_Lcom_google_ads_AdSize_Lcom_google_ads_mediation_MediationAdRequest_Lcom_google_ads_mediation_customevent_CustomEventExtras_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_RequestBannerAd_Lcom_google_ads_mediation_MediationBannerListener_Landroid_app_Activity_Lcom_google_ads_mediation_customevent_CustomEventServerParameters_Lcom_google_ads_AdSize_Lcom_google_ads_mediation_MediationAdRequest_Lcom_google_ads_mediation_customevent_CustomEventExtras_);
			return cb_requestBannerAd_Lcom_google_ads_mediation_MediationBannerListener_Landroid_app_Activity_Lcom_google_ads_mediation_customevent_CustomEventServerParameters_Lcom_google_ads_AdSize_Lcom_google_ads_mediation_MediationAdRequest_Lcom_google_ads_mediation_customevent_CustomEventExtras_;
		}

		/// <summary>
		/// Arguments arrive as raw references in the order of the Java descriptor; each is wrapped
		/// with DoNotTransfer because the Java caller still owns them.
		/// </summary>
		static void n_RequestBannerAd_Lcom_google_ads_mediation_MediationBannerListener_Landroid_app_Activity_Lcom_google_ads_mediation_customevent_CustomEventServerParameters_Lcom_google_ads_AdSize_Lcom_google_ads_mediation_MediationAdRequest_Lcom_google_ads_mediation_customevent_CustomEventExtras_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2, IntPtr native_p3, IntPtr native_p4, IntPtr native_p5)
		{
			global::Com.Google.Ads.Mediation.CustomEvents.CustomEventAdapter __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.Mediation.CustomEvents.CustomEventAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The listener is resolved as an interface type, so any Java object that implements it
			// can be wrapped here.
			global::Com.Google.Ads.Mediation.IMediationBannerListener p0 = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.Mediation.IMediationBannerListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Android.App.Activity p1 = global::Java.Lang.Object.GetObject<global::Android.App.Activity> (native_p1, JniHandleOwnership.DoNotTransfer);
			global::Com.Google.Ads.Mediation.CustomEvents.CustomEventServerParameters p2 = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.Mediation.CustomEvents.CustomEventServerParameters> (native_p2, JniHandleOwnership.DoNotTransfer);
			global::Com.Google.Ads.AdSize p3 = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdSize> (native_p3, JniHandleOwnership.DoNotTransfer);
			global::Com.Google.Ads.Mediation.MediationAdRequest p4 = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.Mediation.MediationAdRequest> (native_p4, JniHandleOwnership.DoNotTransfer);
			global::Com.Google.Ads.Mediation.CustomEvents.CustomEventExtras p5 = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.Mediation.CustomEvents.CustomEventExtras> (native_p5, JniHandleOwnership.DoNotTransfer);
			// Calls the virtual typed overload, so a subclass's banner request logic receives the
			// wrapped arguments.
			__this.RequestBannerAd (p0, p1, p2, p3, p4, p5);
		}
#pragma warning restore 0169

		/// <summary>
		/// The Register name and descriptor must match the Java method for the handler named in the
		/// third argument to be bound to it.
		/// </summary>
		[Register ("requestBannerAd", "(Lcom/google/ads/mediation/MediationBannerListener;Landroid/app/Activity;Lcom/google/ads/mediation/customevent/CustomEventServerParameters;Lcom/google/ads/AdSize;Lcom/google/ads/mediation/MediationAdRequest;Lcom/google/ads/mediation/customevent/CustomEventExtras;)V", "GetRequestBannerAd_Lcom_google_ads_mediation_MediationBannerListener_Landroid_app_Activity_Lcom_google_ads_mediation_customevent_CustomEventServerParameters_Lcom_google_ads_AdSize_Lcom_google_ads_mediation_MediationAdRequest_Lcom_google_ads_mediation_customevent_CustomEventExtras_Handler")]
		public virtual unsafe void RequestBannerAd (global::Com.Google.Ads.Mediation.IMediationBannerListener p0, global::Android.App.Activity p1, global::Com.Google.Ads.Mediation.CustomEvents.CustomEventServerParameters p2, global::Com.Google.Ads.AdSize p3, global::Com.Google.Ads.Mediation.MediationAdRequest p4, global::Com.Google.Ads.Mediation.CustomEvents.CustomEventExtras p5)
		{
			if (id_requestBannerAd_Lcom_google_ads_mediation_MediationBannerListener_Landroid_app_Activity_Lcom_google_ads_mediation_customevent_CustomEventServerParameters_Lcom_google_ads_AdSize_Lcom_google_ads_mediation_MediationAdRequest_Lcom_google_ads_mediation_customevent_CustomEventExtras_ == IntPtr.Zero)
				id_requestBannerAd_Lcom_google_ads_mediation_MediationBannerListener_Landroid_app_Activity_Lcom_google_ads_mediation_customevent_CustomEventServerParameters_Lcom_google_ads_AdSize_Lcom_google_ads_mediation_MediationAdRequest_Lcom_google_ads_mediation_customevent_CustomEventExtras_ = JNIEnv.GetMethodID (class_ref, "requestBannerAd", "(Lcom/google/ads/mediation/MediationBannerListener;Landroid/app/Activity;Lcom/google/ads/mediation/customevent/CustomEventServerParameters;Lcom/google/ads/AdSize;Lcom/google/ads/mediation/MediationAdRequest;Lcom/google/ads/mediation/customevent/CustomEventExtras;)V");
			// Each JValue carries one argument's handle; their order must follow the descriptor,
			// because JNI matches arguments by position and not by type.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_requestBannerAd_Lcom_google_ads_mediation_MediationBannerListener_Landroid_app_Activity_Lcom_google_ads_mediation_customevent_CustomEventServerParameters_Lcom_google_ads_AdSize_Lcom_google_ads_mediation_MediationAdRequest_Lcom_google_ads_mediation_customevent_CustomEventExtras_, new JValue (p0), new JValue (p1), new JValue (p2), new JValue (p3), new JValue (p4), new JValue (p5));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "requestBannerAd", "(Lcom/google/ads/mediation/MediationBannerListener;Landroid/app/Activity;Lcom/google/ads/mediation/customevent/CustomEventServerParameters;Lcom/google/ads/AdSize;Lcom/google/ads/mediation/MediationAdRequest;Lcom/google/ads/mediation/customevent/CustomEventExtras;)V"), new JValue (p0), new JValue (p1), new JValue (p2), new JValue (p3), new JValue (p4), new JValue (p5));
		}

		/// <summary>
		/// Interstitial request caches; this signature has five arguments and no ad size, unlike
		/// the banner request.
		/// </summary>
		static Delegate cb_requestInterstitialAd_Lcom_google_ads_mediation_MediationInterstitialListener_Landroid_app_Activity_Lcom_google_ads_mediation_customevent_CustomEventServerParameters_Lcom_google_ads_mediation_MediationAdRequest_Lcom_google_ads_mediation_customevent_CustomEventExtras_;
		static IntPtr id_requestInterstitialAd_Lcom_google_ads_mediation_MediationInterstitialListener_Landroid_app_Activity_Lcom_google_ads_mediation_customevent_CustomEventServerParameters_Lcom_google_ads_mediation_MediationAdRequest_Lcom_google_ads_mediation_customevent_CustomEventExtras_;
#pragma warning disable 0169
		static Delegate GetRequestInterstitialAd_Lcom_google_ads_mediation_MediationInterstitialListener_Landroid_app_Activity_Lcom_google_ads_mediation_customevent_CustomEventServerParameters_Lcom_google_ads_mediation_MediationAdRequest_Lcom_google_ads_mediation_customevent_CustomEventExtras_Handler ()
		{
			if (cb_requestInterstitialAd_Lcom_google_ads_mediation_MediationInterstitialListener_Landroid_app_Activity_Lcom_google_ads_mediation_customevent_CustomEventServerParameters_Lcom_google_ads_mediation_MediationAdRequest_Lcom_google_ads_mediation_customevent_CustomEventExtras_ == null)
				cb_requestInterstitialAd_Lcom_google_ads_mediation_MediationInterstitialListener_Landroid_app_Activity_Lcom_google_ads_mediation_customevent_CustomEventServerParameters_Lcom_google_ads_mediation_MediationAdRequest_Lcom_google_ads_mediation_customevent_CustomEventExtras_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_RequestInterstitialAd_Lcom_google_ads_mediation_MediationInterstitialListener_Landroid_app_Activity_Lcom_google_ads_mediation_customevent_CustomEventServerParameters_Lcom_google_ads_mediation_MediationAdRequest_Lcom_google_ads_mediation_customevent_CustomEventExtras_);
			return cb_requestInterstitialAd_Lcom_google_ads_mediation_MediationInterstitialListener_Landroid_app_Activity_Lcom_google_ads_mediation_customevent_CustomEventServerParameters_Lcom_google_ads_mediation_MediationAdRequest_Lcom_google_ads_mediation_customevent_CustomEventExtras_;
		}

		/// <summary>
		/// Wraps the five Java arguments without taking their references and passes them in the
		/// same positions to the typed method.
		/// </summary>
		static void n_RequestInterstitialAd_Lcom_google_ads_mediation_MediationInterstitialListener_Landroid_app_Activity_Lcom_google_ads_mediation_customevent_CustomEventServerParameters_Lcom_google_ads_mediation_MediationAdRequest_Lcom_google_ads_mediation_customevent_CustomEventExtras_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2, IntPtr native_p3, IntPtr native_p4)
		{
			global::Com.Google.Ads.Mediation.CustomEvents.CustomEventAdapter __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.Mediation.CustomEvents.CustomEventAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Google.Ads.Mediation.IMediationInterstitialListener p0 = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.Mediation.IMediationInterstitialListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Android.App.Activity p1 = global::Java.Lang.Object.GetObject<global::Android.App.Activity> (native_p1, JniHandleOwnership.DoNotTransfer);
			global::Com.Google.Ads.Mediation.CustomEvents.CustomEventServerParameters p2 = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.Mediation.CustomEvents.CustomEventServerParameters> (native_p2, JniHandleOwnership.DoNotTransfer);
			global::Com.Google.Ads.Mediation.MediationAdRequest p3 = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.Mediation.MediationAdRequest> (native_p3, JniHandleOwnership.DoNotTransfer);
			global::Com.Google.Ads.Mediation.CustomEvents.CustomEventExtras p4 = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.Mediation.CustomEvents.CustomEventExtras> (native_p4, JniHandleOwnership.DoNotTransfer);
			// Dispatches to the virtual method, so an override in a subclass handles Java's
			// interstitial request.
			__this.RequestInterstitialAd (p0, p1, p2, p3, p4);
		}
#pragma warning restore 0169

		/// <summary>
		/// The descriptor lists listener, activity, server parameters, request and extras; the
		/// JValue order below must match it.
		/// </summary>
		[Register ("requestInterstitialAd", "(Lcom/google/ads/mediation/MediationInterstitialListener;Landroid/app/Activity;Lcom/google/ads/mediation/customevent/CustomEventServerParameters;Lcom/google/ads/mediation/MediationAdRequest;Lcom/google/ads/mediation/customevent/CustomEventExtras;)V", "GetRequestInterstitialAd_Lcom_google_ads_mediation_MediationInterstitialListener_Landroid_app_Activity_Lcom_google_ads_mediation_customevent_CustomEventServerParameters_Lcom_google_ads_mediation_MediationAdRequest_Lcom_google_ads_mediation_customevent_CustomEventExtras_Handler")]
		public virtual unsafe void RequestInterstitialAd (global::Com.Google.Ads.Mediation.IMediationInterstitialListener p0, global::Android.App.Activity p1, global::Com.Google.Ads.Mediation.CustomEvents.CustomEventServerParameters p2, global::Com.Google.Ads.Mediation.MediationAdRequest p3, global::Com.Google.Ads.Mediation.CustomEvents.CustomEventExtras p4)
		{
			if (id_requestInterstitialAd_Lcom_google_ads_mediation_MediationInterstitialListener_Landroid_app_Activity_Lcom_google_ads_mediation_customevent_CustomEventServerParameters_Lcom_google_ads_mediation_MediationAdRequest_Lcom_google_ads_mediation_customevent_CustomEventExtras_ == IntPtr.Zero)
				id_requestInterstitialAd_Lcom_google_ads_mediation_MediationInterstitialListener_Landroid_app_Activity_Lcom_google_ads_mediation_customevent_CustomEventServerParameters_Lcom_google_ads_mediation_MediationAdRequest_Lcom_google_ads_mediation_customevent_CustomEventExtras_ = JNIEnv.GetMethodID (class_ref, "requestInterstitialAd", "(Lcom/google/ads/mediation/MediationInterstitialListener;Landroid/app/Activity;Lcom/google/ads/mediation/customevent/CustomEventServerParameters;Lcom/google/ads/mediation/MediationAdRequest;Lcom/google/ads/mediation/customevent/CustomEventExtras;)V");
			// Chooses between a virtual and a non-virtual call in the same way as the other
			// members, passing five JValue arguments.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_requestInterstitialAd_Lcom_google_ads_mediation_MediationInterstitialListener_Landroid_app_Activity_Lcom_google_ads_mediation_customevent_CustomEventServerParameters_Lcom_google_ads_mediation_MediationAdRequest_Lcom_google_ads_mediation_customevent_CustomEventExtras_, new JValue (p0), new JValue (p1), new JValue (p2), new JValue (p3), new JValue (p4));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "requestInterstitialAd", "(Lcom/google/ads/mediation/MediationInterstitialListener;Landroid/app/Activity;Lcom/google/ads/mediation/customevent/CustomEventServerParameters;Lcom/google/ads/mediation/MediationAdRequest;Lcom/google/ads/mediation/customevent/CustomEventExtras;)V"), new JValue (p0), new JValue (p1), new JValue (p2), new JValue (p3), new JValue (p4));
		}

		/// <summary>
		/// Caches for showInterstitial, a call with no arguments and no result.
		/// </summary>
		static Delegate cb_showInterstitial;
		static IntPtr id_showInterstitial;
#pragma warning disable 0169
		static Delegate GetShowInterstitialHandler ()
		{
			if (cb_showInterstitial == null)
				cb_showInterstitial = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_ShowInterstitial);
			return cb_showInterstitial;
		}

		/// <summary>
		/// Lets Java trigger display of the interstitial through a subclass override.
		/// </summary>
		static void n_ShowInterstitial (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Ads.Mediation.CustomEvents.CustomEventAdapter __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.Mediation.CustomEvents.CustomEventAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ShowInterstitial ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads.mediation.customevent']/class[@name='CustomEventAdapter']/method[@name='showInterstitial' and count(parameter)=0]"
		[Register ("showInterstitial", "()V", "GetShowInterstitialHandler")]
		public virtual unsafe void ShowInterstitial ()
		{
			// The method ID is fetched once and then reused for every later call from an exact
			// CustomEventAdapter.
			if (id_showInterstitial == IntPtr.Zero)
				id_showInterstitial = JNIEnv.GetMethodID (class_ref, "showInterstitial", "()V");
			// Subclasses reach the Java showInterstitial through the non-virtual path, so calling
			// base from an override does not recurse.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_showInterstitial);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "showInterstitial", "()V"));
		}

		// Explicit interface implementations. Some interface member might be hidden because of other members which were manually bound.

		void global::Com.Google.Ads.Mediation.IMediationBannerAdapter.RequestBannerAd (global::Com.Google.Ads.Mediation.IMediationBannerListener p0, global::Android.App.Activity p1, global::Java.Lang.Object p2, global::Com.Google.Ads.AdSize p3, global::Com.Google.Ads.Mediation.MediationAdRequest p4, global::Java.Lang.Object p5)
		{
			// The banner adapter interface types server parameters and extras as plain Java
			// objects; JavaCast gives them the concrete wrapper types the public overload expects
			// before forwarding.
			RequestBannerAd (p0, p1, p2.JavaCast<global::Com.Google.Ads.Mediation.CustomEvents.CustomEventServerParameters> (), p3, p4, p5.JavaCast<global::Com.Google.Ads.Mediation.CustomEvents.CustomEventExtras> ());
		}

		void global::Com.Google.Ads.Mediation.IMediationInterstitialAdapter.RequestInterstitialAd (global::Com.Google.Ads.Mediation.IMediationInterstitialListener p0, global::Android.App.Activity p1, global::Java.Lang.Object p2, global::Com.Google.Ads.Mediation.MediationAdRequest p3, global::Java.Lang.Object p4)
		{
			// Same narrowing for the interstitial interface: server parameters and extras are
			// cast, while listener, activity and request pass through unchanged.
			RequestInterstitialAd (p0, p1, p2.JavaCast<global::Com.Google.Ads.Mediation.CustomEvents.CustomEventServerParameters> (), p3, p4.JavaCast<global::Com.Google.Ads.Mediation.CustomEvents.CustomEventExtras> ());
		}

	}
}
