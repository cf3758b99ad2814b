/*
 * Lets managed code read and change a Java ad-network options object through JNI. Each property or
 * method looks up its Java method once, keeps the method ID in a static field, and calls it on the
 * wrapped Java handle. The setters, AddExtra and ClearExtras return the Java result as a managed
 * wrapper of this type, so calls can be chained. Every member also has a static n_ callback and a
 * Get...Handler factory, which the runtime finds through the name in the Register attribute, so
 * Java can call managed overrides. Each call branches on ThresholdType so that it does not loop
 * back into those overrides.
 */
using System;
using Android.Runtime;

namespace Com.Google.Ads.Mediation.Admob
{

	// Metadata.xml XPath class reference: path="/api/package[@name='com.google.ads.mediation.admob']/class[@name='AdMobAdapterExtras']"
	[global::Android.Runtime.Register ("com/google/ads/mediation/admob/AdMobAdapterExtras", DoNotGenerateAcw=true)]
	public partial class AdMobAdapterExtras : global::Java.Lang.Object, global::Com.Google.Ads.Mediation.INetworkExtras
	{
		/// <summary>
		/// Cached JNI reference to the Java class, shared by every instance; it stays zero until
		/// class_ref first resolves it.
		/// </summary>
		internal new static IntPtr java_class_handle;
		/// <summary>
		/// FindClass does the lookup only while java_class_handle is still zero and stores the
		/// result through the ref argument, so later reads reuse the cached handle.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/google/ads/mediation/admob/AdMobAdapterExtras", ref java_class_handle);
			}
		}

		/// <summary>
		/// The Java class whose own method bodies the non-virtual branches call when this object is
		/// a managed subclass.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Every member compares this with GetType(). Equal means a plain instance that can
		/// dispatch virtually; different means a managed subclass.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (AdMobAdapterExtras); }
		}

		/// <summary>
		/// Wraps an existing Java object instead of creating one; transfer says whether this
		/// wrapper takes over the given reference.
		/// </summary>
		protected AdMobAdapterExtras (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Constructor method ID, looked up on the first use of the no-argument constructor and
		/// reused after that.
		/// </summary>
		static IntPtr id_ctor;
		[Register (".ctor", "()V", "")]
		public unsafe AdMobAdapterExtras ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle that is already set means the Java object already exists for this peer, so
			// creating another would leave a second, unbound Java object.
			if (Handle != IntPtr.Zero)
				return;

			// A managed subclass is created from its own Java type, looked up from GetType()
			// rather than from class_ref; otherwise the Java object would be a plain base instance
			// and could not route calls to the subclass's overrides.
			if (GetType () != typeof (AdMobAdapterExtras)) {
				SetHandle (JNIEnv.StartCreateInstance (GetType (), "()V", new JValue [0]), JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "()V", new JValue [0]);
			} else {
				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				// Start allocates the Java object, and SetHandle binds it to this wrapper, taking
				// over the local reference. Finish then runs the Java constructor, so the managed
				// peer is already in place if that constructor calls back into managed code.
				SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor, new JValue [0]), JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor, new JValue [0]);
			}
		}

		/// <summary>
		/// Method ID of the Java copy constructor, cached on first use like id_ctor.
		/// </summary>
		static IntPtr id_ctor_Lcom_google_ads_mediation_admob_AdMobAdapterExtras_;
		[Register (".ctor", "(Lcom/google/ads/mediation/admob/AdMobAdapterExtras;)V", "")]
		public unsafe AdMobAdapterExtras (global::Com.Google.Ads.Mediation.Admob.AdMobAdapterExtras p0)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			// Follows the same two paths as the no-argument constructor, with p0's Java handle
			// passed as the single constructor argument.
			if (GetType () != typeof (AdMobAdapterExtras)) {
				SetHandle (JNIEnv.StartCreateInstance (GetType (), "(Lcom/google/ads/mediation/admob/AdMobAdapterExtras;)V", new JValue (p0)), JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "(Lcom/google/ads/mediation/admob/AdMobAdapterExtras;)V", new JValue (p0));
			} else {
				if (id_ctor_Lcom_google_ads_mediation_admob_AdMobAdapterExtras_ == IntPtr.Zero)
					id_ctor_Lcom_google_ads_mediation_admob_AdMobAdapterExtras_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/google/ads/mediation/admob/AdMobAdapterExtras;)V");
				SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_google_ads_mediation_admob_AdMobAdapterExtras_, new JValue (p0)), JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_google_ads_mediation_admob_AdMobAdapterExtras_, new JValue (p0));
			}
		}

		/// <summary>
		/// Holds the callback delegate in a static field so that it is not collected while Java may
		/// still call it.
		/// </summary>
		static Delegate cb_getExtras;
		#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute on Extras. The runtime calls it by that name when it
		/// registers a subclass's native methods, and nothing in C# calls it directly.
		/// </summary>
		static Delegate GetGetExtrasHandler ()
		{
			if (cb_getExtras == null)
				cb_getExtras = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, IntPtr>(n_GetExtras));
			return cb_getExtras;
		}

		/// <summary>
		/// Runs when Java calls getExtras on a managed subclass.
		/// </summary>
		static IntPtr n_GetExtras (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer, because the Java caller still owns the reference to its own object.
			global::Com.Google.Ads.Mediation.Admob.AdMobAdapterExtras __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.Mediation.Admob.AdMobAdapterExtras> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Reads the Extras property, which a subclass may override, and hands Java a new local
			// reference to a map holding the result.
			return JavaDictionary<string, global::Java.Lang.Object>.ToLocalJniHandle (__this.Extras);
		}

		#pragma warning restore 0169

		static IntPtr id_getExtras;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads.mediation.admob']/class[@name='AdMobAdapterExtras']/method[@name='getExtras' and count(parameter)=0]"
		public virtual unsafe global::System.Collections.Generic.IDictionary<string, global::Java.Lang.Object> Extras {
			[Register ("getExtras", "()Ljava/util/Map;", "GetGetExtrasHandler")]
			get {
				// Looked up against class_ref only once. The subclass branch below looks its ID up
				// against ThresholdClass on every call.
				if (id_getExtras == IntPtr.Zero)
					id_getExtras = JNIEnv.GetMethodID (class_ref, "getExtras", "()Ljava/util/Map;");
				try {
					// Example: a managed class MyExtras derives from this type and overrides
					// Extras. GetType() is MyExtras, not ThresholdType, so the else branch calls
					// Java's getExtras non-virtually. A virtual call would reach the subclass's
					// Java type, forward to n_GetExtras and enter the override again, looping if
					// that override calls base. TransferLocalRef lets the dictionary wrapper take
					// over the returned local reference.
					if (GetType () == ThresholdType)
						return JavaDictionary<string, global::Java.Lang.Object>.FromJniHandle (JNIEnv.CallObjectMethod (Handle, id_getExtras), JniHandleOwnership.TransferLocalRef);
					else
						return JavaDictionary<string, global::Java.Lang.Object>.FromJniHandle (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getExtras", "()Ljava/util/Map;")), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Callback delegate and factory for getPlusOneOptOut, following the same pattern as the
		/// Extras handler.
		/// </summary>
		static Delegate cb_getPlusOneOptOut;
		#pragma warning disable 0169
		static Delegate GetGetPlusOneOptOutHandler ()
		{
			if (cb_getPlusOneOptOut == null)
				cb_getPlusOneOptOut = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, bool>(n_GetPlusOneOptOut));
			return cb_getPlusOneOptOut;
		}

		/// <summary>
		/// Returns the managed property value, so a subclass override also answers Java callers.
		/// </summary>
		static bool n_GetPlusOneOptOut (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Ads.Mediation.Admob.AdMobAdapterExtras __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.Mediation.Admob.AdMobAdapterExtras> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.PlusOneOptOut;
		}

		#pragma warning restore 0169

		/// <summary>
		/// Cached ID of the getter. The Obsolete attribute below makes every managed use of
		/// PlusOneOptOut raise a build warning.
		/// </summary>
		static IntPtr id_getPlusOneOptOut;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads.mediation.admob']/class[@name='AdMobAdapterExtras']/method[@name='getPlusOneOptOut' and count(parameter)=0]"
		[global::System.ObsoleteAttribute (@"deprecated")]
		public virtual unsafe bool PlusOneOptOut {
			[Register ("getPlusOneOptOut", "()Z", "GetGetPlusOneOptOutHandler")]
			get {
				if (id_getPlusOneOptOut == IntPtr.Zero)
					id_getPlusOneOptOut = JNIEnv.GetMethodID (class_ref, "getPlusOneOptOut", "()Z");
				try {
					// The result is a primitive boolean, so unlike Extras there is no reference to
					// take over or free.
					if (GetType () == ThresholdType)
						return JNIEnv.CallBooleanMethod  (Handle, id_getPlusOneOptOut);
					else
						return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getPlusOneOptOut", "()Z"));
				} finally {
				}
			}
		}

		/// <summary>
		/// Delegate for Java calls to getUseExactAdSize, created once and kept alive for the same
		/// reason as cb_getExtras.
		/// </summary>
		static Delegate cb_getUseExactAdSize;
		#pragma warning disable 0169
		static Delegate GetGetUseExactAdSizeHandler ()
		{
			if (cb_getUseExactAdSize == null)
				cb_getUseExactAdSize = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, bool>(n_GetUseExactAdSize));
			return cb_getUseExactAdSize;
		}

		/// <summary>
		/// Lets Java read a UseExactAdSize value that a managed subclass may override.
		/// </summary>
		static bool n_GetUseExactAdSize (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Ads.Mediation.Admob.AdMobAdapterExtras __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.Mediation.Admob.AdMobAdapterExtras> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.UseExactAdSize;
		}

		#pragma warning restore 0169

		/// <summary>
		/// Cached ID of getUseExactAdSize, resolved on the first read of the property.
		/// </summary>
		static IntPtr id_getUseExactAdSize;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads.mediation.admob']/class[@name='AdMobAdapterExtras']/method[@name='getUseExactAdSize' and count(parameter)=0]"
		public virtual unsafe bool UseExactAdSize {
			[Register ("getUseExactAdSize", "()Z", "GetGetUseExactAdSizeHandler")]
			get {
				if (id_getUseExactAdSize == IntPtr.Zero)
					id_getUseExactAdSize = JNIEnv.GetMethodID (class_ref, "getUseExactAdSize", "()Z");
				try {
					// Same dispatch rule as Extras: a virtual call for plain instances, and a
					// direct call to the Java body for subclasses.
					if (GetType () == ThresholdType)
						return JNIEnv.CallBooleanMethod  (Handle, id_getUseExactAdSize);
					else
						return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getUseExactAdSize", "()Z"));
				} finally {
				}
			}
		}

		/// <summary>
		/// Delegate for Java calls to addExtra, built once by the factory below.
		/// </summary>
		static Delegate cb_addExtra_Ljava_lang_String_Ljava_lang_Object_;
		#pragma warning disable 0169
		static Delegate GetAddExtra_Ljava_lang_String_Ljava_lang_Object_Handler ()
		{
			if (cb_addExtra_Ljava_lang_String_Ljava_lang_Object_ == null)
				cb_addExtra_Ljava_lang_String_Ljava_lang_Object_ = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>(n_AddExtra_Ljava_lang_String_Ljava_lang_Object_));
			return cb_addExtra_Ljava_lang_String_Ljava_lang_Object_;
		}

		/// <summary>
		/// Runs when Java calls addExtra on a managed subclass.
		/// </summary>
		static IntPtr n_AddExtra_Ljava_lang_String_Ljava_lang_Object_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Google.Ads.Mediation.Admob.AdMobAdapterExtras __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.Mediation.Admob.AdMobAdapterExtras> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The Java string and the argument object are both read without taking ownership,
			// because Java keeps those references.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.Object p1 = global::Java.Lang.Object.GetObject<Java.Lang.Object> (native_p1, JniHandleOwnership.DoNotTransfer);
			// The managed result, possibly from an override, becomes a new local reference that
			// Java receives as the return value.
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.AddExtra (p0, p1));
			return __ret;
		}

		#pragma warning restore 0169

		/// <summary>
		/// Cached ID of addExtra, filled in on the first call.
		/// </summary>
		static IntPtr id_addExtra_Ljava_lang_String_Ljava_lang_Object_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads.mediation.admob']/class[@name='AdMobAdapterExtras']/method[@name='addExtra' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.Object']]"
		[Register ("addExtra", "(Ljava/lang/String;Ljava/lang/Object;)Lcom/google/ads/mediation/admob/AdMobAdapterExtras;", "GetAddExtra_Ljava_lang_String_Ljava_lang_Object_Handler")]
		public virtual unsafe global::Com.Google.Ads.Mediation.Admob.AdMobAdapterExtras AddExtra (string p0, global::Java.Lang.Object p1)
		{
			if (id_addExtra_Ljava_lang_String_Ljava_lang_Object_ == IntPtr.Zero)
				id_addExtra_Ljava_lang_String_Ljava_lang_Object_ = JNIEnv.GetMethodID (class_ref, "addExtra", "(Ljava/lang/String;Ljava/lang/Object;)Lcom/google/ads/mediation/admob/AdMobAdapterExtras;");
			// NewString creates a Java string held by a local reference. The finally block deletes
			// it whether the call returns or throws, because local references stay alive until
			// they are freed or the native frame ends, and the table that holds them is limited.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				// p1 is passed as its existing Java handle, so only the key needs converting.
				// GetObject wraps the returned Java object and takes over its local reference.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Com.Google.Ads.Mediation.Admob.AdMobAdapterExtras> (JNIEnv.CallObjectMethod (Handle, id_addExtra_Ljava_lang_String_Ljava_lang_Object_, new JValue (native_p0), new JValue (p1)), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Com.Google.Ads.Mediation.Admob.AdMobAdapterExtras> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "addExtra", "(Ljava/lang/String;Ljava/lang/Object;)Lcom/google/ads/mediation/admob/AdMobAdapterExtras;"), new JValue (native_p0), new JValue (p1)), JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Delegate for Java calls to clearExtras, cached like the other callbacks.
		/// </summary>
		static Delegate cb_clearExtras;
		#pragma warning disable 0169
		static Delegate GetClearExtrasHandler ()
		{
			if (cb_clearExtras == null)
				cb_clearExtras = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, IntPtr>(n_ClearExtras));
			return cb_clearExtras;
		}

		/// <summary>
		/// Calls the managed ClearExtras, which a subclass may override, and returns its result to
		/// Java as a new local reference.
		/// </summary>
		static IntPtr n_ClearExtras (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Ads.Mediation.Admob.AdMobAdapterExtras __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.Mediation.Admob.AdMobAdapterExtras> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.ClearExtras ());
		}

		#pragma warning restore 0169

		/// <summary>
		/// Cached ID of clearExtras, resolved on the first call.
		/// </summary>
		static IntPtr id_clearExtras;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads.mediation.admob']/class[@name='AdMobAdapterExtras']/method[@name='clearExtras' and count(parameter)=0]"
		[Register ("clearExtras", "()Lcom/google/ads/mediation/admob/AdMobAdapterExtras;", "GetClearExtrasHandler")]
		public virtual unsafe global::Com.Google.Ads.Mediation.Admob.AdMobAdapterExtras ClearExtras ()
		{
			if (id_clearExtras == IntPtr.Zero)
				id_clearExtras = JNIEnv.GetMethodID (class_ref, "clearExtras", "()Lcom/google/ads/mediation/admob/AdMobAdapterExtras;");
			try {
				// Takes no arguments, so the finally block has nothing to free; the result is
				// wrapped the same way as AddExtra's.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Com.Google.Ads.Mediation.Admob.AdMobAdapterExtras> (JNIEnv.CallObjectMethod (Handle, id_clearExtras), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Com.Google.Ads.Mediation.Admob.AdMobAdapterExtras> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "clearExtras", "()Lcom/google/ads/mediation/admob/AdMobAdapterExtras;")), JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		/// <summary>
		/// Delegate for Java calls to setExtras, created once by the factory below.
		/// </summary>
		static Delegate cb_setExtras_Ljava_util_Map_;
		#pragma warning disable 0169
		static Delegate GetSetExtras_Ljava_util_Map_Handler ()
		{
			if (cb_setExtras_Ljava_util_Map_ == null)
				cb_setExtras_Ljava_util_Map_ = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, IntPtr, IntPtr>(n_SetExtras_Ljava_util_Map_));
			return cb_setExtras_Ljava_util_Map_;
		}

		static IntPtr n_SetExtras_Ljava_util_Map_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Google.Ads.Mediation.Admob.AdMobAdapterExtras __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.Mediation.Admob.AdMobAdapterExtras> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The incoming Java map is wrapped without taking its reference, so the caller's
			// reference stays valid after the managed SetExtras returns.
			global::System.Collections.Generic.IDictionary<string, global::Java.Lang.Object> p0 = JavaDictionary<string, global::Java.Lang.Object>.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.SetExtras (p0));
			return __ret;
		}

		#pragma warning restore 0169

		/// <summary>
		/// Cached ID of setExtras, looked up on the first call.
		/// </summary>
		static IntPtr id_setExtras_Ljava_util_Map_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads.mediation.admob']/class[@name='AdMobAdapterExtras']/method[@name='setExtras' and count(parameter)=1 and parameter[1][@type='java.util.Map']]"
		[Register ("setExtras", "(Ljava/util/Map;)Lcom/google/ads/mediation/admob/AdMobAdapterExtras;", "GetSetExtras_Ljava_util_Map_Handler")]
		public virtual unsafe global::Com.Google.Ads.Mediation.Admob.AdMobAdapterExtras SetExtras (global::System.Collections.Generic.IDictionary<string, global::Java.Lang.Object> p0)
		{
			if (id_setExtras_Ljava_util_Map_ == IntPtr.Zero)
				id_setExtras_Ljava_util_Map_ = JNIEnv.GetMethodID (class_ref, "setExtras", "(Ljava/util/Map;)Lcom/google/ads/mediation/admob/AdMobAdapterExtras;");
			// ToLocalJniHandle turns the dictionary into a local reference to a Java map. Like
			// AddExtra's string, it must be deleted in the finally block.
			IntPtr native_p0 = JavaDictionary<string, global::Java.Lang.Object>.ToLocalJniHandle (p0);
			try {
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Com.Google.Ads.Mediation.Admob.AdMobAdapterExtras> (JNIEnv.CallObjectMethod (Handle, id_setExtras_Ljava_util_Map_, new JValue (native_p0)), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Com.Google.Ads.Mediation.Admob.AdMobAdapterExtras> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setExtras", "(Ljava/util/Map;)Lcom/google/ads/mediation/admob/AdMobAdapterExtras;"), new JValue (native_p0)), JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Delegate for Java calls to setPlusOneOptOut, kept in a static field once created.
		/// </summary>
		static Delegate cb_setPlusOneOptOut_Z;
		#pragma warning disable 0169
		static Delegate GetSetPlusOneOptOut_ZHandler ()
		{
			if (cb_setPlusOneOptOut_Z == null)
				cb_setPlusOneOptOut_Z = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, bool, IntPtr>(n_SetPlusOneOptOut_Z));
			return cb_setPlusOneOptOut_Z;
		}

		/// <summary>
		/// The Java boolean arrives as a plain bool, so only the instance needs resolving before
		/// the possibly overridden SetPlusOneOptOut runs.
		/// </summary>
		static IntPtr n_SetPlusOneOptOut_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Google.Ads.Mediation.Admob.AdMobAdapterExtras __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.Mediation.Admob.AdMobAdapterExtras> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.SetPlusOneOptOut (p0));
		}

		#pragma warning restore 0169

		/// <summary>
		/// Cached ID of setPlusOneOptOut, filled in on the first call.
		/// </summary>
		static IntPtr id_setPlusOneOptOut_Z;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads.mediation.admob']/class[@name='AdMobAdapterExtras']/method[@name='setPlusOneOptOut' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setPlusOneOptOut", "(Z)Lcom/google/ads/mediation/admob/AdMobAdapterExtras;", "GetSetPlusOneOptOut_ZHandler")]
		public virtual unsafe global::Com.Google.Ads.Mediation.Admob.AdMobAdapterExtras SetPlusOneOptOut (bool p0)
		{
			if (id_setPlusOneOptOut_Z == IntPtr.Zero)
				id_setPlusOneOptOut_Z = JNIEnv.GetMethodID (class_ref, "setPlusOneOptOut", "(Z)Lcom/google/ads/mediation/admob/AdMobAdapterExtras;");
			try {
				// The bool goes over by value inside a JValue, so no local reference is created
				// and the finally block frees nothing.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Com.Google.Ads.Mediation.Admob.AdMobAdapterExtras> (JNIEnv.CallObjectMethod (Handle, id_setPlusOneOptOut_Z, new JValue (p0)), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Com.Google.Ads.Mediation.Admob.AdMobAdapterExtras> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setPlusOneOptOut", "(Z)Lcom/google/ads/mediation/admob/AdMobAdapterExtras;"), new JValue (p0)), JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		/// <summary>
		/// Delegate for Java calls to setUseExactAdSize, built once and kept alive here.
		/// </summary>
		static Delegate cb_setUseExactAdSize_Z;
		#pragma warning disable 0169
		static Delegate GetSetUseExactAdSize_ZHandler ()
		{
			if (cb_setUseExactAdSize_Z == null)
				cb_setUseExactAdSize_Z = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, bool, IntPtr>(n_SetUseExactAdSize_Z));
			return cb_setUseExactAdSize_Z;
		}

		/// <summary>
		/// Forwards Java's argument to the managed SetUseExactAdSize and returns the wrapper it
		/// produces as a new local reference.
		/// </summary>
		static IntPtr n_SetUseExactAdSize_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Google.Ads.Mediation.Admob.AdMobAdapterExtras __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.Mediation.Admob.AdMobAdapterExtras> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.SetUseExactAdSize (p0));
		}

		#pragma warning restore 0169

		/// <summary>
		/// Cached ID of setUseExactAdSize, resolved on the first call.
		/// </summary>
		static IntPtr id_setUseExactAdSize_Z;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads.mediation.admob']/class[@name='AdMobAdapterExtras']/method[@name='setUseExactAdSize' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setUseExactAdSize", "(Z)Lcom/google/ads/mediation/admob/AdMobAdapterExtras;", "GetSetUseExactAdSize_ZHandler")]
		public virtual unsafe global::Com.Google.Ads.Mediation.Admob.AdMobAdapterExtras SetUseExactAdSize (bool p0)
		{
			if (id_setUseExactAdSize_Z == IntPtr.Zero)
				id_setUseExactAdSize_Z = JNIEnv.GetMethodID (class_ref, "setUseExactAdSize", "(Z)Lcom/google/ads/mediation/admob/AdMobAdapterExtras;");
			try {
				// As in the other setters, a subclass instance takes the non-virtual branch, so
				// Java's own setter body runs instead of looping back into a managed override.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Com.Google.Ads.Mediation.Admob.AdMobAdapterExtras> (JNIEnv.CallObjectMethod (Handle, id_setUseExactAdSize_Z, new JValue (p0)), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Com.Google.Ads.Mediation.Admob.AdMobAdapterExtras> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setUseExactAdSize", "(Z)Lcom/google/ads/mediation/admob/AdMobAdapterExtras;"), new JValue (p0)), JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

	}
}
