/*
 * Wraps a Java ad-request object and its nested border-style enum so managed code can drive them
 * through JNI. Every member resolves the Java class once through class_ref, caches each method or
 * field ID in a static field on first use, then calls into Java with the instance Handle. For each
 * setter, a handler getter builds a cached delegate and an n_ method that Java can call back: it
 * finds the managed wrapper for the Java pointer and invokes the virtual setter, so managed
 * overrides run. The setters choose between a virtual and a nonvirtual Java call by comparing the
 * runtime type with ThresholdType. The nested BorderType exposes the enum's static constants and
 * its valueOf and values methods in the same cached-ID way.
 */
using System;
using Android.Runtime;

namespace Com.Google.Ads.Searchads {
	/// <summary>
	/// DoNotGenerateAcw=true means no callable wrapper is produced for this type itself; it binds
	/// the existing Java class named in the attribute, and RegisterAttribute on each member ties it
	/// to a Java name and signature.
	/// </summary>
	[global::Android.Runtime.RegisterAttribute ("com/google/ads/searchads/SearchAdRequest", DoNotGenerateAcw=true)]
	public class SearchAdRequest : global::Com.Google.Ads.AdRequest {
		/// <summary>
		/// Holds the JNI class reference; it starts as zero, and FindClass fills it through the ref
		/// argument on first use and returns the cached value afterward. The "new" modifier hides
		/// the base class's field of the same name, so this class keeps its own handle rather than
		/// sharing the parent's.
		/// </summary>
		internal static new IntPtr java_class_handle;
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/google/ads/searchads/SearchAdRequest", ref java_class_handle);
			}
		}

		/// <summary>
		/// The base object machinery and every setter below use this class, not the runtime
		/// subclass, as the target for nonvirtual Java calls.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Each setter compares GetType() with this value to decide whether a virtual call is
		/// enough or the call must bypass managed-subclass dispatch.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (SearchAdRequest); }
		}

		/// <summary>
		/// Used by the runtime to wrap a Java object that already exists; transfer says whether the
		/// new wrapper takes over the JNI reference it is given.
		/// </summary>
		protected SearchAdRequest (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Caches the JNI method ID of the no-argument Java constructor; zero means it has not been
		/// looked up yet.
		/// </summary>
		static IntPtr id_ctor;
		[global::Android.Runtime.RegisterAttribute (".ctor", "()V", "")]
		public unsafe SearchAdRequest () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Passing IntPtr.Zero to the base leaves no Java peer bound, but the runtime may
			// already have attached one (for example when Java created the object and is
			// activating the managed side), in which case a second Java object must not be
			// created.
			if (Handle != IntPtr.Zero)
				return;

			// A managed subclass is created through its own Java type found from GetType(), so the
			// Java object it gets is the subclass's callable wrapper and its overrides can be
			// reached from Java.
			if (GetType () != typeof (SearchAdRequest)) {
				// SetHandle must run before FinishCreateInstance, because the second step reads
				// Handle; TransferLocalRef hands the allocated local reference to this wrapper.
				SetHandle (JNIEnv.StartCreateInstance (GetType (), "()V"), JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "()V");
				return;
			}

			// Only the exact class reaches here; it uses the cached constructor ID on class_ref,
			// looking it up just once across all instances.
			if (id_ctor == IntPtr.Zero)
				id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
			// Same two-step pattern: allocate the Java object, bind it as this wrapper's handle,
			// then run the Java constructor on it.
			SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor), JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
		}

		/// <summary>
		/// Caches the callback delegate; keeping it in a static field means one delegate is reused
		/// for every registration and stays reachable while native code may call it.
		/// </summary>
		static Delegate cb_setAnchorTextColor_I;
#pragma warning disable 0169
		/// <summary>
		/// Its name is the third argument of the RegisterAttribute on SetAnchorTextColor; the
		/// runtime calls it by that name when a Java subclass registers its native methods, so it
		/// has no direct callers here.
		/// </summary>
		static Delegate GetSetAnchorTextColor_IHandler ()
		{
			if (cb_setAnchorTextColor_I == null)
				cb_setAnchorTextColor_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetAnchorTextColor_I);
			return cb_setAnchorTextColor_I;
		}

		/// <summary>
		/// Java calls this with the JNI environment, the Java object pointer and the int argument.
		/// GetObject with DoNotTransfer finds or creates the managed wrapper without taking over
		/// the caller's reference, and the virtual call then reaches a managed override if there is
		/// one.
		/// </summary>
		static void n_SetAnchorTextColor_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Google.Ads.Searchads.SearchAdRequest __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.Searchads.SearchAdRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetAnchorTextColor (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Looked up against class_ref, the declared Java class, so one cached ID serves this class
		/// and every subclass.
		/// </summary>
		static IntPtr id_setAnchorTextColor_I;
		[global::Android.Runtime.RegisterAttribute ("setAnchorTextColor", "(I)V", "GetSetAnchorTextColor_IHandler")]
		public unsafe virtual void SetAnchorTextColor (int p0)
		{
			if (id_setAnchorTextColor_I == IntPtr.Zero)
				id_setAnchorTextColor_I = JNIEnv.GetMethodID (class_ref, "setAnchorTextColor", "(I)V");
			// For a plain SearchAdRequest, GetType() equals ThresholdType and a virtual call lets
			// Java dispatch normally. For a managed subclass whose override calls
			// base.SetAnchorTextColor, the nonvirtual call on ThresholdClass runs the Java
			// implementation directly instead of dispatching back through Java into the override
			// and looping. That branch looks up its method ID on each call rather than caching it.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setAnchorTextColor_I, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setAnchorTextColor", "(I)V"), new JValue (p0));
		}

		/// <summary>
		/// Delegate cache for the Java-to-managed callback of SetBackgroundColor, kept in the same
		/// way as the other cb_ fields.
		/// </summary>
		static Delegate cb_setBackgroundColor_I;
#pragma warning disable 0169
		static Delegate GetSetBackgroundColor_IHandler ()
		{
			if (cb_setBackgroundColor_I == null)
				cb_setBackgroundColor_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetBackgroundColor_I);
			return cb_setBackgroundColor_I;
		}

		/// <summary>
		/// Entry point from Java: wraps the Java this pointer without taking ownership and forwards
		/// the int unchanged to the virtual managed setter.
		/// </summary>
		static void n_SetBackgroundColor_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Google.Ads.Searchads.SearchAdRequest __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.Searchads.SearchAdRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetBackgroundColor (p0);
		}
#pragma warning restore 0169

		static IntPtr id_setBackgroundColor_I;
		[global::Android.Runtime.RegisterAttribute ("setBackgroundColor", "(I)V", "GetSetBackgroundColor_IHandler")]
		public unsafe virtual void SetBackgroundColor (int p0)
		{
			// The method ID is resolved lazily once and then reused by every instance.
			if (id_setBackgroundColor_I == IntPtr.Zero)
				id_setBackgroundColor_I = JNIEnv.GetMethodID (class_ref, "setBackgroundColor", "(I)V");
			// Dispatch follows the same rule as SetAnchorTextColor: a virtual call for the exact
			// type, a nonvirtual call to the declared Java class for managed subclasses.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setBackgroundColor_I, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setBackgroundColor", "(I)V"), new JValue (p0));
		}

		/// <summary>
		/// Delegate type Action&lt;IntPtr, IntPtr, int, int&gt; matches the (II)V signature:
		/// environment, Java this, then the two ints.
		/// </summary>
		static Delegate cb_setBackgroundGradient_II;
#pragma warning disable 0169
		static Delegate GetSetBackgroundGradient_IIHandler ()
		{
			if (cb_setBackgroundGradient_II == null)
				cb_setBackgroundGradient_II = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, int>) n_SetBackgroundGradient_II);
			return cb_setBackgroundGradient_II;
		}

		/// <summary>
		/// Both ints are passed through in their original order; p0 maps to the first int of the
		/// Java signature and p1 to the second.
		/// </summary>
		static void n_SetBackgroundGradient_II (IntPtr jnienv, IntPtr native__this, int p0, int p1)
		{
			global::Com.Google.Ads.Searchads.SearchAdRequest __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.Searchads.SearchAdRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetBackgroundGradient (p0, p1);
		}
#pragma warning restore 0169

		static IntPtr id_setBackgroundGradient_II;
		[global::Android.Runtime.RegisterAttribute ("setBackgroundGradient", "(II)V", "GetSetBackgroundGradient_IIHandler")]
		public unsafe virtual void SetBackgroundGradient (int p0, int p1)
		{
			if (id_setBackgroundGradient_II == IntPtr.Zero)
				id_setBackgroundGradient_II = JNIEnv.GetMethodID (class_ref, "setBackgroundGradient", "(II)V");
			// Each argument is packed into its own JValue in declaration order, matching the (II)V
			// signature; swapping them would swap the values seen by Java.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setBackgroundGradient_II, new JValue (p0), new JValue (p1));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setBackgroundGradient", "(II)V"), new JValue (p0), new JValue (p1));
		}

		static Delegate cb_setBorderColor_I;
#pragma warning disable 0169
		static Delegate GetSetBorderColor_IHandler ()
		{
			if (cb_setBorderColor_I == null)
				cb_setBorderColor_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetBorderColor_I);
			return cb_setBorderColor_I;
		}

		/// <summary>
		/// Callback target for Java; resolves the managed peer and forwards the single int to
		/// SetBorderColor.
		/// </summary>
		static void n_SetBorderColor_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Google.Ads.Searchads.SearchAdRequest __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.Searchads.SearchAdRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetBorderColor (p0);
		}
#pragma warning restore 0169

		static IntPtr id_setBorderColor_I;
		[global::Android.Runtime.RegisterAttribute ("setBorderColor", "(I)V", "GetSetBorderColor_IHandler")]
		public unsafe virtual void SetBorderColor (int p0)
		{
			// Cached on first use so later calls skip the JNI lookup.
			if (id_setBorderColor_I == IntPtr.Zero)
				id_setBorderColor_I = JNIEnv.GetMethodID (class_ref, "setBorderColor", "(I)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setBorderColor_I, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setBorderColor", "(I)V"), new JValue (p0));
		}

		static Delegate cb_setBorderThickness_I;
#pragma warning disable 0169
		static Delegate GetSetBorderThickness_IHandler ()
		{
			if (cb_setBorderThickness_I == null)
				cb_setBorderThickness_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetBorderThickness_I);
			return cb_setBorderThickness_I;
		}

		/// <summary>
		/// Reached from Java through the delegate built by GetSetBorderThickness_IHandler; forwards
		/// the int as received.
		/// </summary>
		static void n_SetBorderThickness_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Google.Ads.Searchads.SearchAdRequest __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.Searchads.SearchAdRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetBorderThickness (p0);
		}
#pragma warning restore 0169

		static IntPtr id_setBorderThickness_I;
		[global::Android.Runtime.RegisterAttribute ("setBorderThickness", "(I)V", "GetSetBorderThickness_IHandler")]
		public unsafe virtual void SetBorderThickness (int p0)
		{
			// The same lazy-ID and two-way dispatch pattern as the other int setters.
			if (id_setBorderThickness_I == IntPtr.Zero)
				id_setBorderThickness_I = JNIEnv.GetMethodID (class_ref, "setBorderThickness", "(I)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setBorderThickness_I, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setBorderThickness", "(I)V"), new JValue (p0));
		}

		/// <summary>
		/// The delegate signature takes an IntPtr for the argument, because the enum value arrives
		/// from Java as an object reference rather than a primitive.
		/// </summary>
		static Delegate cb_setBorderType_Lcom_google_ads_searchads_SearchAdRequest_BorderType_;
#pragma warning disable 0169
		static Delegate GetSetBorderType_Lcom_google_ads_searchads_SearchAdRequest_BorderType_Handler ()
		{
			if (cb_setBorderType_Lcom_google_ads_searchads_SearchAdRequest_BorderType_ == null)
				cb_setBorderType_Lcom_google_ads_searchads_SearchAdRequest_BorderType_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetBorderType_Lcom_google_ads_searchads_SearchAdRequest_BorderType_);
			return cb_setBorderType_Lcom_google_ads_searchads_SearchAdRequest_BorderType_;
		}

		static void n_SetBorderType_Lcom_google_ads_searchads_SearchAdRequest_BorderType_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Google.Ads.Searchads.SearchAdRequest __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.Searchads.SearchAdRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The enum argument is turned into its managed BorderType wrapper with DoNotTransfer,
			// so the Java caller keeps ownership of its reference.
			global::Com.Google.Ads.Searchads.SearchAdRequest.BorderType p0 = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.Searchads.SearchAdRequest.BorderType> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetBorderType (p0);
		}
#pragma warning restore 0169

		static IntPtr id_setBorderType_Lcom_google_ads_searchads_SearchAdRequest_BorderType_;
		[global::Android.Runtime.RegisterAttribute ("setBorderType", "(Lcom/google/ads/searchads/SearchAdRequest$BorderType;)V", "GetSetBorderType_Lcom_google_ads_searchads_SearchAdRequest_BorderType_Handler")]
		public unsafe virtual void SetBorderType (global::Com.Google.Ads.Searchads.SearchAdRequest.BorderType p0)
		{
			if (id_setBorderType_Lcom_google_ads_searchads_SearchAdRequest_BorderType_ == IntPtr.Zero)
				id_setBorderType_Lcom_google_ads_searchads_SearchAdRequest_BorderType_ = JNIEnv.GetMethodID (class_ref, "setBorderType", "(Lcom/google/ads/searchads/SearchAdRequest$BorderType;)V");
			// new JValue(p0) passes the Java handle of the wrapper object, so the Java method
			// receives the enum instance p0 wraps.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setBorderType_Lcom_google_ads_searchads_SearchAdRequest_BorderType_, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setBorderType", "(Lcom/google/ads/searchads/SearchAdRequest$BorderType;)V"), new JValue (p0));
		}

		static Delegate cb_setCustomChannels_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetCustomChannels_Ljava_lang_String_Handler ()
		{
			if (cb_setCustomChannels_Ljava_lang_String_ == null)
				cb_setCustomChannels_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetCustomChannels_Ljava_lang_String_);
			return cb_setCustomChannels_Ljava_lang_String_;
		}

		/// <summary>
		/// String arguments come in as a Java string reference and must be converted before the
		/// managed setter can see them.
		/// </summary>
		static void n_SetCustomChannels_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Google.Ads.Searchads.SearchAdRequest __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.Searchads.SearchAdRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// GetString with DoNotTransfer copies the Java string into a managed string and leaves
			// the caller's reference alone.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetCustomChannels (p0);
		}
#pragma warning restore 0169

		static IntPtr id_setCustomChannels_Ljava_lang_String_;
		[global::Android.Runtime.RegisterAttribute ("setCustomChannels", "(Ljava/lang/String;)V", "GetSetCustomChannels_Ljava_lang_String_Handler")]
		public unsafe virtual void SetCustomChannels (string p0)
		{
			if (id_setCustomChannels_Ljava_lang_String_ == IntPtr.Zero)
				id_setCustomChannels_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setCustomChannels", "(Ljava/lang/String;)V");
			// NewString makes a Java string as a local reference; it is created before the
			// dispatch choice so both branches pass the same reference.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setCustomChannels_Ljava_lang_String_, new JValue (native_p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setCustomChannels", "(Ljava/lang/String;)V"), new JValue (native_p0));
			// Releases the local reference made by NewString once Java has returned, so repeated
			// calls do not accumulate local references in the current JNI frame.
			JNIEnv.DeleteLocalRef (native_p0);
		}

		static Delegate cb_setDescriptionTextColor_I;
#pragma warning disable 0169
		static Delegate GetSetDescriptionTextColor_IHandler ()
		{
			if (cb_setDescriptionTextColor_I == null)
				cb_setDescriptionTextColor_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetDescriptionTextColor_I);
			return cb_setDescriptionTextColor_I;
		}

		/// <summary>
		/// Java-side entry for SetDescriptionTextColor; the lookup of the managed wrapper uses the
		/// incoming pointer without owning it.
		/// </summary>
		static void n_SetDescriptionTextColor_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Google.Ads.Searchads.SearchAdRequest __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.Searchads.SearchAdRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetDescriptionTextColor (p0);
		}
#pragma warning restore 0169

		static IntPtr id_setDescriptionTextColor_I;
		[global::Android.Runtime.RegisterAttribute ("setDescriptionTextColor", "(I)V", "GetSetDescriptionTextColor_IHandler")]
		public unsafe virtual void SetDescriptionTextColor (int p0)
		{
			// ID cached on first call; the nonvirtual branch below still looks its own ID up each
			// time.
			if (id_setDescriptionTextColor_I == IntPtr.Zero)
				id_setDescriptionTextColor_I = JNIEnv.GetMethodID (class_ref, "setDescriptionTextColor", "(I)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setDescriptionTextColor_I, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setDescriptionTextColor", "(I)V"), new JValue (p0));
		}

		static Delegate cb_setFontFace_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetFontFace_Ljava_lang_String_Handler ()
		{
			if (cb_setFontFace_Ljava_lang_String_ == null)
				cb_setFontFace_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetFontFace_Ljava_lang_String_);
			return cb_setFontFace_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts the Java string argument to a managed string, then calls the virtual
		/// SetFontFace so managed overrides run.
		/// </summary>
		static void n_SetFontFace_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Google.Ads.Searchads.SearchAdRequest __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.Searchads.SearchAdRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetFontFace (p0);
		}
#pragma warning restore 0169

		static IntPtr id_setFontFace_Ljava_lang_String_;
		[global::Android.Runtime.RegisterAttribute ("setFontFace", "(Ljava/lang/String;)V", "GetSetFontFace_Ljava_lang_String_Handler")]
		public unsafe virtual void SetFontFace (string p0)
		{
			if (id_setFontFace_Ljava_lang_String_ == IntPtr.Zero)
				id_setFontFace_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setFontFace", "(Ljava/lang/String;)V");
			// The Java string lives only for this call; it is created here and freed after
			// dispatch.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setFontFace_Ljava_lang_String_, new JValue (native_p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setFontFace", "(Ljava/lang/String;)V"), new JValue (native_p0));
			// Freed after either branch, since both passed the same local reference.
			JNIEnv.DeleteLocalRef (native_p0);
		}

		static Delegate cb_setHeaderTextColor_I;
#pragma warning disable 0169
		static Delegate GetSetHeaderTextColor_IHandler ()
		{
			if (cb_setHeaderTextColor_I == null)
				cb_setHeaderTextColor_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetHeaderTextColor_I);
			return cb_setHeaderTextColor_I;
		}

		/// <summary>
		/// Forwards the Java call to the managed SetHeaderTextColor on the wrapper for
		/// native__this.
		/// </summary>
		static void n_SetHeaderTextColor_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Google.Ads.Searchads.SearchAdRequest __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.Searchads.SearchAdRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetHeaderTextColor (p0);
		}
#pragma warning restore 0169

		static IntPtr id_setHeaderTextColor_I;
		[global::Android.Runtime.RegisterAttribute ("setHeaderTextColor", "(I)V", "GetSetHeaderTextColor_IHandler")]
		public unsafe virtual void SetHeaderTextColor (int p0)
		{
			// Lazy method-ID lookup against the declared class, shared across all instances and
			// subclasses.
			if (id_setHeaderTextColor_I == IntPtr.Zero)
				id_setHeaderTextColor_I = JNIEnv.GetMethodID (class_ref, "setHeaderTextColor", "(I)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setHeaderTextColor_I, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setHeaderTextColor", "(I)V"), new JValue (p0));
		}

		static Delegate cb_setHeaderTextSize_I;
#pragma warning disable 0169
		static Delegate GetSetHeaderTextSize_IHandler ()
		{
			if (cb_setHeaderTextSize_I == null)
				cb_setHeaderTextSize_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetHeaderTextSize_I);
			return cb_setHeaderTextSize_I;
		}

		/// <summary>
		/// Java-to-managed bridge for SetHeaderTextSize; the int passes through unchanged.
		/// </summary>
		static void n_SetHeaderTextSize_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Google.Ads.Searchads.SearchAdRequest __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.Searchads.SearchAdRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetHeaderTextSize (p0);
		}
#pragma warning restore 0169

		static IntPtr id_setHeaderTextSize_I;
		[global::Android.Runtime.RegisterAttribute ("setHeaderTextSize", "(I)V", "GetSetHeaderTextSize_IHandler")]
		public unsafe virtual void SetHeaderTextSize (int p0)
		{
			// Same dispatch rule as the other setters; only the Java method name differs.
			if (id_setHeaderTextSize_I == IntPtr.Zero)
				id_setHeaderTextSize_I = JNIEnv.GetMethodID (class_ref, "setHeaderTextSize", "(I)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setHeaderTextSize_I, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setHeaderTextSize", "(I)V"), new JValue (p0));
		}

		static Delegate cb_setQuery_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetQuery_Ljava_lang_String_Handler ()
		{
			if (cb_setQuery_Ljava_lang_String_ == null)
				cb_setQuery_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetQuery_Ljava_lang_String_);
			return cb_setQuery_Ljava_lang_String_;
		}

		/// <summary>
		/// Bridge for setQuery: wraps the Java object, copies the string argument, and calls the
		/// managed virtual method.
		/// </summary>
		static void n_SetQuery_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Google.Ads.Searchads.SearchAdRequest __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.Searchads.SearchAdRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetQuery (p0);
		}
#pragma warning restore 0169

		static IntPtr id_setQuery_Ljava_lang_String_;
		[global::Android.Runtime.RegisterAttribute ("setQuery", "(Ljava/lang/String;)V", "GetSetQuery_Ljava_lang_String_Handler")]
		public unsafe virtual void SetQuery (string p0)
		{
			if (id_setQuery_Ljava_lang_String_ == IntPtr.Zero)
				id_setQuery_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setQuery", "(Ljava/lang/String;)V");
			// A local Java string reference is made for the argument and must be deleted after the
			// call, as done below.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setQuery_Ljava_lang_String_, new JValue (native_p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setQuery", "(Ljava/lang/String;)V"), new JValue (native_p0));
			// Deleting the local reference after dispatch keeps the JNI local-reference count
			// bounded when this is called often.
			JNIEnv.DeleteLocalRef (native_p0);
		}

		/// <summary>
		/// Binds the Java enum nested in the request class; instances are never built in managed
		/// code but obtained from the static properties, ValueOf or Values.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("com/google/ads/searchads/SearchAdRequest$BorderType", DoNotGenerateAcw=true)]
		public sealed class BorderType : global::Java.Lang.Enum {
			/// <summary>
			/// The nested type keeps its own class handle, hiding the field inherited from
			/// Java.Lang.Enum so it does not share the base class's cache.
			/// </summary>
			internal new static IntPtr java_class_handle;
			internal new static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/google/ads/searchads/SearchAdRequest$BorderType", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (BorderType); }
			}

			/// <summary>
			/// Internal, so only the runtime's GetObject calls below create wrappers, each around
			/// an existing Java enum constant.
			/// </summary>
			internal BorderType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			/// <summary>
			/// Caches the static method ID of valueOf; static IDs come from GetStaticMethodID
			/// rather than GetMethodID.
			/// </summary>
			static IntPtr id_valueOf_Ljava_lang_String_;
			[global::Android.Runtime.RegisterAttribute ("valueOf", "(Ljava/lang/String;)Lcom/google/ads/searchads/SearchAdRequest$BorderType;", "")]
			public static unsafe global::Com.Google.Ads.Searchads.SearchAdRequest.BorderType ValueOf (string p0)
			{
				if (id_valueOf_Ljava_lang_String_ == IntPtr.Zero)
					id_valueOf_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "valueOf", "(Ljava/lang/String;)Lcom/google/ads/searchads/SearchAdRequest$BorderType;");
				// The name is converted to a Java string, passed to the static valueOf, and the
				// returned local reference is taken over by the wrapper through TransferLocalRef.
				// The argument string is then freed; __ret is built first so the call has finished
				// before the delete.
				IntPtr native_p0 = JNIEnv.NewString (p0);
				global::Com.Google.Ads.Searchads.SearchAdRequest.BorderType __ret = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.Searchads.SearchAdRequest.BorderType> (JNIEnv.CallStaticObjectMethod  (class_ref, id_valueOf_Ljava_lang_String_, new JValue (native_p0)), JniHandleOwnership.TransferLocalRef);
				JNIEnv.DeleteLocalRef (native_p0);
				return __ret;
			}

			static IntPtr id_values;
			[global::Android.Runtime.RegisterAttribute ("values", "()[Lcom/google/ads/searchads/SearchAdRequest$BorderType;", "")]
			public static unsafe global::Com.Google.Ads.Searchads.SearchAdRequest.BorderType[] Values ()
			{
				// Static method ID cached on first use; the enum has no instance state to dispatch
				// on, so no threshold check is needed.
				if (id_values == IntPtr.Zero)
					id_values = JNIEnv.GetStaticMethodID (class_ref, "values", "()[Lcom/google/ads/searchads/SearchAdRequest$BorderType;");
				// GetArray takes ownership of the returned Java array reference and converts each
				// element into a BorderType wrapper, giving a managed array of the enum's
				// constants.
				return (global::Com.Google.Ads.Searchads.SearchAdRequest.BorderType[]) JNIEnv.GetArray (JNIEnv.CallStaticObjectMethod  (class_ref, id_values), JniHandleOwnership.TransferLocalRef, typeof (global::Com.Google.Ads.Searchads.SearchAdRequest.BorderType));
			}

			/// <summary>
			/// Caches the static field ID for DASHED; the getter and setter share it, so whichever
			/// runs first performs the lookup.
			/// </summary>
			static IntPtr DASHED_jfieldId;
			[global::Android.Runtime.RegisterAttribute ("DASHED")]
			public static unsafe global::Com.Google.Ads.Searchads.SearchAdRequest.BorderType Dashed {
				get {
					if (DASHED_jfieldId == IntPtr.Zero)
						DASHED_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "DASHED", "Lcom/google/ads/searchads/SearchAdRequest$BorderType;");
					// GetStaticObjectField returns a new local reference, which GetObject then
					// takes over with TransferLocalRef so it is released with the wrapper.
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, DASHED_jfieldId);
					return global::Java.Lang.Object.GetObject<global::Com.Google.Ads.Searchads.SearchAdRequest.BorderType> (__ret, JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (DASHED_jfieldId == IntPtr.Zero)
						DASHED_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "DASHED", "Lcom/google/ads/searchads/SearchAdRequest$BorderType;");

					// ToLocalJniHandle gives a local reference for the value's Java object; it is
					// written into the static field and then deleted, since the field keeps its
					// own reference.
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					JNIEnv.SetStaticField (class_ref, DASHED_jfieldId, native_value);
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			/// <summary>
			/// Field-ID cache for DOTTED, filled by whichever accessor runs first.
			/// </summary>
			static IntPtr DOTTED_jfieldId;
			[global::Android.Runtime.RegisterAttribute ("DOTTED")]
			public static unsafe global::Com.Google.Ads.Searchads.SearchAdRequest.BorderType Dotted {
				get {
					if (DOTTED_jfieldId == IntPtr.Zero)
						DOTTED_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "DOTTED", "Lcom/google/ads/searchads/SearchAdRequest$BorderType;");
					// The returned local reference is owned by the new wrapper, as in Dashed.
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, DOTTED_jfieldId);
					return global::Java.Lang.Object.GetObject<global::Com.Google.Ads.Searchads.SearchAdRequest.BorderType> (__ret, JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (DOTTED_jfieldId == IntPtr.Zero)
						DOTTED_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "DOTTED", "Lcom/google/ads/searchads/SearchAdRequest$BorderType;");

					// The temporary local reference is deleted after SetStaticField, as in the
					// Dashed setter.
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					JNIEnv.SetStaticField (class_ref, DOTTED_jfieldId, native_value);
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			/// <summary>
			/// Field-ID cache for NONE, shared by its getter and setter.
			/// </summary>
			static IntPtr NONE_jfieldId;
			[global::Android.Runtime.RegisterAttribute ("NONE")]
			public static unsafe global::Com.Google.Ads.Searchads.SearchAdRequest.BorderType None {
				get {
					if (NONE_jfieldId == IntPtr.Zero)
						NONE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "NONE", "Lcom/google/ads/searchads/SearchAdRequest$BorderType;");
					// Reads the static constant and wraps it, taking over the local reference.
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, NONE_jfieldId);
					return global::Java.Lang.Object.GetObject<global::Com.Google.Ads.Searchads.SearchAdRequest.BorderType> (__ret, JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (NONE_jfieldId == IntPtr.Zero)
						NONE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "NONE", "Lcom/google/ads/searchads/SearchAdRequest$BorderType;");

					// Writes the given wrapper's Java object into the static field, then releases
					// the temporary handle.
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					JNIEnv.SetStaticField (class_ref, NONE_jfieldId, native_value);
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			/// <summary>
			/// Field-ID cache for SOLID, filled on first access from either accessor.
			/// </summary>
			static IntPtr SOLID_jfieldId;
			[global::Android.Runtime.RegisterAttribute ("SOLID")]
			public static unsafe global::Com.Google.Ads.Searchads.SearchAdRequest.BorderType Solid {
				get {
					if (SOLID_jfieldId == IntPtr.Zero)
						SOLID_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "SOLID", "Lcom/google/ads/searchads/SearchAdRequest$BorderType;");
					// Each read fetches the field again from Java rather than caching the wrapper,
					// so it always reflects the field's current value.
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, SOLID_jfieldId);
					return global::Java.Lang.Object.GetObject<global::Com.Google.Ads.Searchads.SearchAdRequest.BorderType> (__ret, JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (SOLID_jfieldId == IntPtr.Zero)
						SOLID_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "SOLID", "Lcom/google/ads/searchads/SearchAdRequest$BorderType;");

					// Same write pattern as the other constants: take a local handle, store it,
					// delete it.
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					JNIEnv.SetStaticField (class_ref, SOLID_jfieldId, native_value);
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}
	}
}
