/*
 * Exposes the Java class com/google/ads/AdSize to managed code through JNI: its predefined size
 * objects, a two-int constructor, and its query methods. Each static size property and each
 * instance member looks up a JNI field or method ID on first use, caches it in a static field,
 * then reads or calls through JNIEnv and wraps any returned reference in a managed AdSize.
 * Instance calls dispatch virtually when the runtime type is exactly AdSize and non-virtually
 * against the Java class otherwise. The n_ methods and their Get...Handler factories carry calls
 * the other way, from Java into the matching managed virtual member. The integer constants are
 * plain compile-time values and need no JNI lookup.
 */
using System;
using Android.Runtime;

namespace Com.Google.Ads {
	/// <summary>
	/// <para>An enumeration representing ad sizes.</para>
	/// </summary>
	/// <java-name>
	/// com/google/ads/AdSize
	/// </java-name>
	[global::Android.Runtime.Register ("com/google/ads/AdSize", DoNotGenerateAcw=true)]
	public class AdSize : global::Java.Lang.Object {
		/// <java-name>
		/// AUTO_HEIGHT
		/// </java-name>
		[global::Android.Runtime.Register ("AUTO_HEIGHT")]
		public const int AutoHeight = (int) -2;
		/// <java-name>
		/// FULL_WIDTH
		/// </java-name>
		[global::Android.Runtime.Register ("FULL_WIDTH")]
		public const int FullWidth = (int) -1;
		/// <java-name>
		/// LANDSCAPE_AD_HEIGHT
		/// </java-name>
		[global::Android.Runtime.Register ("LANDSCAPE_AD_HEIGHT")]
		public const int LandscapeAdHeight = (int) 32;
		/// <java-name>
		/// LARGE_AD_HEIGHT
		/// </java-name>
		[global::Android.Runtime.Register ("LARGE_AD_HEIGHT")]
		public const int LargeAdHeight = (int) 90;
		/// <java-name>
		/// PORTRAIT_AD_HEIGHT
		/// </java-name>
		[global::Android.Runtime.Register ("PORTRAIT_AD_HEIGHT")]
		public const int PortraitAdHeight = (int) 50;
		/// <summary>
		/// Cached JNI field ID for the Java static BANNER; IntPtr.Zero means it has not been looked
		/// up yet, and the getter and setter share it.
		/// </summary>
		static IntPtr BANNER_jfieldId;
		[global::Android.Runtime.RegisterAttribute ("BANNER")]
		public static AdSize Banner {
			get {
				// Lazy lookup: JNI field IDs stay valid while the class is loaded, so one lookup
				// serves every later get and set.
				if (BANNER_jfieldId == IntPtr.Zero)
					BANNER_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "BANNER", "Lcom/google/ads/AdSize;");
				IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, BANNER_jfieldId);
				// TransferLocalRef hands the local reference from GetStaticObjectField to the
				// wrapper, which is why the getter deletes nothing itself while the setter must.
				return global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdSize> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (BANNER_jfieldId == IntPtr.Zero)
					BANNER_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "BANNER", "Lcom/google/ads/AdSize;");
				// The setter makes a temporary local reference, stores it into the Java static
				// field, then frees only that temporary; the Java field keeps the object alive on
				// its own.
				IntPtr tmp_handle = JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetStaticField (class_ref, BANNER_jfieldId, tmp_handle);
				JNIEnv.DeleteLocalRef (tmp_handle);
			}
		}
		/// <summary>
		/// Same cached-ID get/set pattern as Banner, bound to the Java static IAB_BANNER.
		/// </summary>
		static IntPtr IAB_BANNER_jfieldId;
		[global::Android.Runtime.RegisterAttribute ("IAB_BANNER")]
		public static AdSize IabBanner {
			get {
				if (IAB_BANNER_jfieldId == IntPtr.Zero)
					IAB_BANNER_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "IAB_BANNER", "Lcom/google/ads/AdSize;");
				IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, IAB_BANNER_jfieldId);
				return global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdSize> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (IAB_BANNER_jfieldId == IntPtr.Zero)
					IAB_BANNER_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "IAB_BANNER", "Lcom/google/ads/AdSize;");
				IntPtr tmp_handle = JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetStaticField (class_ref, IAB_BANNER_jfieldId, tmp_handle);
				JNIEnv.DeleteLocalRef (tmp_handle);
			}
		}
		/// <summary>
		/// Same cached-ID get/set pattern as Banner, bound to the Java static IAB_LEADERBOARD.
		/// </summary>
		static IntPtr IAB_LEADERBOARD_jfieldId;
		[global::Android.Runtime.RegisterAttribute ("IAB_LEADERBOARD")]
		public static AdSize IabLeaderboard {
			get {
				if (IAB_LEADERBOARD_jfieldId == IntPtr.Zero)
					IAB_LEADERBOARD_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "IAB_LEADERBOARD", "Lcom/google/ads/AdSize;");
				IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, IAB_LEADERBOARD_jfieldId);
				return global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdSize> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (IAB_LEADERBOARD_jfieldId == IntPtr.Zero)
					IAB_LEADERBOARD_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "IAB_LEADERBOARD", "Lcom/google/ads/AdSize;");
				IntPtr tmp_handle = JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetStaticField (class_ref, IAB_LEADERBOARD_jfieldId, tmp_handle);
				JNIEnv.DeleteLocalRef (tmp_handle);
			}
		}
		/// <summary>
		/// Same cached-ID get/set pattern as Banner, bound to the Java static IAB_MRECT.
		/// </summary>
		static IntPtr IAB_MRECT_jfieldId;
		[global::Android.Runtime.RegisterAttribute ("IAB_MRECT")]
		public static AdSize IabMrect {
			get {
				if (IAB_MRECT_jfieldId == IntPtr.Zero)
					IAB_MRECT_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "IAB_MRECT", "Lcom/google/ads/AdSize;");
				IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, IAB_MRECT_jfieldId);
				return global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdSize> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (IAB_MRECT_jfieldId == IntPtr.Zero)
					IAB_MRECT_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "IAB_MRECT", "Lcom/google/ads/AdSize;");
				IntPtr tmp_handle = JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetStaticField (class_ref, IAB_MRECT_jfieldId, tmp_handle);
				JNIEnv.DeleteLocalRef (tmp_handle);
			}
		}
		/// <summary>
		/// Same cached-ID get/set pattern as Banner, bound to the Java static IAB_WIDE_SKYSCRAPER.
		/// </summary>
		static IntPtr IAB_WIDE_SKYSCRAPER_jfieldId;
		[global::Android.Runtime.RegisterAttribute ("IAB_WIDE_SKYSCRAPER")]
		public static AdSize IabWideSkyscraper {
			get {
				if (IAB_WIDE_SKYSCRAPER_jfieldId == IntPtr.Zero)
					IAB_WIDE_SKYSCRAPER_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "IAB_WIDE_SKYSCRAPER", "Lcom/google/ads/AdSize;");
				IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, IAB_WIDE_SKYSCRAPER_jfieldId);
				return global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdSize> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (IAB_WIDE_SKYSCRAPER_jfieldId == IntPtr.Zero)
					IAB_WIDE_SKYSCRAPER_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "IAB_WIDE_SKYSCRAPER", "Lcom/google/ads/AdSize;");
				IntPtr tmp_handle = JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetStaticField (class_ref, IAB_WIDE_SKYSCRAPER_jfieldId, tmp_handle);
				JNIEnv.DeleteLocalRef (tmp_handle);
			}
		}
		/// <summary>
		/// Same cached-ID get/set pattern as Banner, bound to the Java static SMART_BANNER.
		/// </summary>
		static IntPtr SMART_BANNER_jfieldId;
		[global::Android.Runtime.RegisterAttribute ("SMART_BANNER")]
		public static AdSize SmartBanner {
			get {
				if (SMART_BANNER_jfieldId == IntPtr.Zero)
					SMART_BANNER_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "SMART_BANNER", "Lcom/google/ads/AdSize;");
				IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, SMART_BANNER_jfieldId);
				return global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdSize> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (SMART_BANNER_jfieldId == IntPtr.Zero)
					SMART_BANNER_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "SMART_BANNER", "Lcom/google/ads/AdSize;");
				IntPtr tmp_handle = JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetStaticField (class_ref, SMART_BANNER_jfieldId, tmp_handle);
				JNIEnv.DeleteLocalRef (tmp_handle);
			}
		}

		/// <summary>
		/// Every JNI lookup in this class resolves against this class reference; passing
		/// java_class_handle by ref keeps the found reference there for later reads.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/google/ads/AdSize", ref java_class_handle);
			}
		}

		/// <summary>
		/// ThresholdClass and ThresholdType are the pair each instance member compares against
		/// GetType() to choose virtual or non-virtual dispatch.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (AdSize); }
		}

		/// <summary>
		/// Wraps an existing Java object; the transfer argument says whether this wrapper takes
		/// over the JNI reference or leaves it to the caller.
		/// </summary>
		protected AdSize (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Filled through class_ref; stays IntPtr.Zero until the first lookup.
		/// </summary>
		internal static IntPtr java_class_handle;
		/// <summary>
		/// Cached method ID of the Java (int, int) constructor, used only when the instance is
		/// exactly AdSize.
		/// </summary>
		internal static IntPtr id_ctor_II;
		// Metadata.xml XPath constructor reference: /api/package[@name='com.google.ads']/class[@name='AdSize']/constructor[@name='AdSize' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='int']]
		[global::Android.Runtime.Register (".ctor", "(II)V", "")]
		public AdSize (int p0, int p1)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Returns early when the base call already bound a Java peer, so a second Java object
			// is never created for the same managed instance.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// For a managed subclass the Java object is created from the subclass's own Java
				// type, found from GetType(), with the same two ints passed to the constructor.
				if (GetType () != typeof (AdSize)) {
					SetHandle (
							global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(II)V", new JValue (p0), new JValue (p1)),
							JniHandleOwnership.TransferLocalRef);
					global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(II)V", new JValue (p0), new JValue (p1));
					return;
				}

				// Exact AdSize: the constructor ID is looked up once and reused for every later
				// construction.
				if (id_ctor_II == IntPtr.Zero)
					id_ctor_II = JNIEnv.GetMethodID (class_ref, "<init>", "(II)V");
				// Allocation and the constructor call are split so that SetHandle binds this
				// managed object before FinishCreateInstance runs the Java constructor.
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_II, new JValue (p0), new JValue (p1)),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_II, new JValue (p0), new JValue (p1));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate built once by GetGetHeightHandler; the Register attribute on Height
		/// names that handler, which is how the runtime reaches n_GetHeight.
		/// </summary>
		static Delegate cb_getHeight;
#pragma warning disable 0169
		static Delegate GetGetHeightHandler ()
		{
			if (cb_getHeight == null)
				cb_getHeight = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetHeight);
			return cb_getHeight;
		}

		/// <summary>
		/// Entry point when Java calls getHeight on a managed subclass: DoNotTransfer because the
		/// reference belongs to the calling Java frame, then it forwards to the managed Height.
		/// </summary>
		static int n_GetHeight (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Ads.AdSize __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdSize> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Height;
		}
#pragma warning restore 0169

		static IntPtr id_getHeight;
		public virtual unsafe int Height {
			// Metadata.xml XPath method reference: /api/package[@name='com.google.ads']/class[@name='AdSize']/method[@name='getHeight' and count(parameter)=0]
			[global::Android.Runtime.Register ("getHeight", "()I", "GetGetHeightHandler")]
			get {
				// Lookup happens on first read; later reads reuse the cached ID.
				if (id_getHeight == IntPtr.Zero)
					id_getHeight = JNIEnv.GetMethodID (class_ref, "getHeight", "()I");

				// Exact AdSize calls the Java method virtually; a subclass calls the Java AdSize
				// implementation non-virtually, so an override that reads base.Height does not
				// loop back into itself through Java. That branch looks up its method ID on every
				// call rather than caching it.
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod  (Handle, id_getHeight);
				else
					return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getHeight", "()I"));
			}
		}

		/// <summary>
		/// Delegate cache for the Java-to-managed isAutoHeight callback, created once on first
		/// request.
		/// </summary>
		static Delegate cb_isAutoHeight;
#pragma warning disable 0169
		static Delegate GetIsAutoHeightHandler ()
		{
			if (cb_isAutoHeight == null)
				cb_isAutoHeight = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsAutoHeight);
			return cb_isAutoHeight;
		}

		/// <summary>
		/// Resolves the managed peer without taking ownership of the JNI reference, then returns
		/// its IsAutoHeight.
		/// </summary>
		static bool n_IsAutoHeight (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Ads.AdSize __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdSize> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsAutoHeight;
		}
#pragma warning restore 0169

		static IntPtr id_isAutoHeight;
		public virtual unsafe bool IsAutoHeight {
			// Metadata.xml XPath method reference: /api/package[@name='com.google.ads']/class[@name='AdSize']/method[@name='isAutoHeight' and count(parameter)=0]
			[global::Android.Runtime.Register ("isAutoHeight", "()Z", "GetIsAutoHeightHandler")]
			get {
				// Same lazy ID lookup and threshold dispatch as Height, but returning the Java
				// boolean result.
				if (id_isAutoHeight == IntPtr.Zero)
					id_isAutoHeight = JNIEnv.GetMethodID (class_ref, "isAutoHeight", "()Z");

				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod  (Handle, id_isAutoHeight);
				else
					return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isAutoHeight", "()Z"));
			}
		}

		/// <summary>
		/// Delegate cache for the Java-to-managed isCustomAdSize callback.
		/// </summary>
		static Delegate cb_isCustomAdSize;
#pragma warning disable 0169
		static Delegate GetIsCustomAdSizeHandler ()
		{
			if (cb_isCustomAdSize == null)
				cb_isCustomAdSize = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsCustomAdSize);
			return cb_isCustomAdSize;
		}

		/// <summary>
		/// Forwards a Java call of isCustomAdSize to the managed override on the peer object.
		/// </summary>
		static bool n_IsCustomAdSize (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Ads.AdSize __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdSize> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsCustomAdSize;
		}
#pragma warning restore 0169

		static IntPtr id_isCustomAdSize;
		public virtual unsafe bool IsCustomAdSize {
			// Metadata.xml XPath method reference: /api/package[@name='com.google.ads']/class[@name='AdSize']/method[@name='isCustomAdSize' and count(parameter)=0]
			[global::Android.Runtime.Register ("isCustomAdSize", "()Z", "GetIsCustomAdSizeHandler")]
			get {
				// Same lazy lookup and virtual or non-virtual dispatch as Height, with a ()Z
				// boolean signature.
				if (id_isCustomAdSize == IntPtr.Zero)
					id_isCustomAdSize = JNIEnv.GetMethodID (class_ref, "isCustomAdSize", "()Z");

				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod  (Handle, id_isCustomAdSize);
				else
					return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isCustomAdSize", "()Z"));
			}
		}

		/// <summary>
		/// Delegate cache for the Java-to-managed isFullWidth callback.
		/// </summary>
		static Delegate cb_isFullWidth;
#pragma warning disable 0169
		static Delegate GetIsFullWidthHandler ()
		{
			if (cb_isFullWidth == null)
				cb_isFullWidth = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsFullWidth);
			return cb_isFullWidth;
		}

		/// <summary>
		/// Forwards a Java call of isFullWidth to the managed IsFullWidth of the peer object.
		/// </summary>
		static bool n_IsFullWidth (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Ads.AdSize __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdSize> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsFullWidth;
		}
#pragma warning restore 0169

		static IntPtr id_isFullWidth;
		public virtual unsafe bool IsFullWidth {
			// Metadata.xml XPath method reference: /api/package[@name='com.google.ads']/class[@name='AdSize']/method[@name='isFullWidth' and count(parameter)=0]
			[global::Android.Runtime.Register ("isFullWidth", "()Z", "GetIsFullWidthHandler")]
			get {
				// Same lazy lookup and threshold dispatch as Height, returning the Java boolean.
				if (id_isFullWidth == IntPtr.Zero)
					id_isFullWidth = JNIEnv.GetMethodID (class_ref, "isFullWidth", "()Z");

				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod  (Handle, id_isFullWidth);
				else
					return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isFullWidth", "()Z"));
			}
		}

		/// <summary>
		/// Delegate cache for the Java-to-managed getWidth callback.
		/// </summary>
		static Delegate cb_getWidth;
#pragma warning disable 0169
		static Delegate GetGetWidthHandler ()
		{
			if (cb_getWidth == null)
				cb_getWidth = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetWidth);
			return cb_getWidth;
		}

		/// <summary>
		/// Forwards a Java call of getWidth to the managed Width of the peer object.
		/// </summary>
		static int n_GetWidth (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Ads.AdSize __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdSize> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Width;
		}
#pragma warning restore 0169

		static IntPtr id_getWidth;
		public virtual unsafe int Width {
			// Metadata.xml XPath method reference: /api/package[@name='com.google.ads']/class[@name='AdSize']/method[@name='getWidth' and count(parameter)=0]
			[global::Android.Runtime.Register ("getWidth", "()I", "GetGetWidthHandler")]
			get {
				if (id_getWidth == IntPtr.Zero)
					id_getWidth = JNIEnv.GetMethodID (class_ref, "getWidth", "()I");

				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod  (Handle, id_getWidth);
				else
					return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getWidth", "()I"));
			}
		}

		/// <summary>
		/// Static method: no threshold check is needed, so it always calls the Java static method
		/// through class_ref and the cached ID.
		/// </summary>
		static IntPtr id_createAdSize_Lcom_google_ads_AdSize_Landroid_content_Context_;
		// Metadata.xml XPath method reference: /api/package[@name='com.google.ads']/class[@name='AdSize']/method[@name='createAdSize' and count(parameter)=2 and parameter[1][@type='com.google.ads.AdSize'] and parameter[2][@type='android.content.Context']]
		[global::Android.Runtime.Register ("createAdSize", "(Lcom/google/ads/AdSize;Landroid/content/Context;)Lcom/google/ads/AdSize;", "")]
		public static unsafe global::Com.Google.Ads.AdSize CreateAdSize (global::Com.Google.Ads.AdSize p0, global::Android.Content.Context p1)
		{
			// Both arguments go to Java as JValue references; the returned local reference is
			// handed to the wrapper with TransferLocalRef.
			if (id_createAdSize_Lcom_google_ads_AdSize_Landroid_content_Context_ == IntPtr.Zero)
				id_createAdSize_Lcom_google_ads_AdSize_Landroid_content_Context_ = JNIEnv.GetStaticMethodID (class_ref, "createAdSize", "(Lcom/google/ads/AdSize;Landroid/content/Context;)Lcom/google/ads/AdSize;");
			global::Com.Google.Ads.AdSize __ret = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdSize> (JNIEnv.CallStaticObjectMethod  (class_ref, id_createAdSize_Lcom_google_ads_AdSize_Landroid_content_Context_, new JValue (p0), new JValue (p1)), JniHandleOwnership.TransferLocalRef);
			return __ret;
		}

		/// <summary>
		/// Delegate cache for the Java-to-managed findBestSize callback.
		/// </summary>
		static Delegate cb_findBestSize_arrayLcom_google_ads_AdSize_;
#pragma warning disable 0169
		static Delegate GetFindBestSize_arrayLcom_google_ads_AdSize_Handler ()
		{
			if (cb_findBestSize_arrayLcom_google_ads_AdSize_ == null)
				cb_findBestSize_arrayLcom_google_ads_AdSize_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_FindBestSize_arrayLcom_google_ads_AdSize_);
			return cb_findBestSize_arrayLcom_google_ads_AdSize_;
		}

		/// <summary>
		/// Converts the incoming Java array to a managed array, calls the managed FindBestSize,
		/// turns the result into a local handle for Java, then copies the managed array back so
		/// element changes made by the override reach the Java caller's array.
		/// </summary>
		static IntPtr n_FindBestSize_arrayLcom_google_ads_AdSize_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Google.Ads.AdSize __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdSize> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Google.Ads.AdSize[] p0 = (global::Com.Google.Ads.AdSize[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (global::Com.Google.Ads.AdSize));
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.FindBestSize (p0));
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
			return __ret;
		}
#pragma warning restore 0169

		static IntPtr id_findBestSize_arrayLcom_google_ads_AdSize_;
		// Metadata.xml XPath method reference: /api/package[@name='com.google.ads']/class[@name='AdSize']/method[@name='findBestSize' and count(parameter)=1 and parameter[1][@type='com.google.ads.AdSize[]']]
		[global::Android.Runtime.Register ("findBestSize", "([Lcom/google/ads/AdSize;)Lcom/google/ads/AdSize;", "GetFindBestSize_arrayLcom_google_ads_AdSize_Handler")]
		public virtual unsafe global::Com.Google.Ads.AdSize FindBestSize (params global::Com.Google.Ads.AdSize[] p0)
		{
			// The method ID is cached on first call; the signature takes an AdSize array and
			// returns one AdSize.
			if (id_findBestSize_arrayLcom_google_ads_AdSize_ == IntPtr.Zero)
				id_findBestSize_arrayLcom_google_ads_AdSize_ = JNIEnv.GetMethodID (class_ref, "findBestSize", "([Lcom/google/ads/AdSize;)Lcom/google/ads/AdSize;");
			// A new Java array is built from p0 on every call; it is the only argument passed to
			// Java.
			IntPtr native_p0 = JNIEnv.NewArray<global::Com.Google.Ads.AdSize> (p0);
			global::Com.Google.Ads.AdSize __ret;
			if (GetType () == ThresholdType)
				__ret = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdSize> (JNIEnv.CallObjectMethod  (Handle, id_findBestSize_arrayLcom_google_ads_AdSize_, new JValue (native_p0)), JniHandleOwnership.TransferLocalRef);
			else
				__ret = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdSize> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "findBestSize", "([Lcom/google/ads/AdSize;)Lcom/google/ads/AdSize;"), new JValue (native_p0)), JniHandleOwnership.TransferLocalRef);
			// The copy-back and the deletion of the temporary Java array run only when p0 is
			// non-null, so element changes made on the Java side become visible in the caller's
			// managed array.
			if (p0 != null) {
				JNIEnv.CopyArray (native_p0, p0);
				JNIEnv.DeleteLocalRef (native_p0);
			}
			return __ret;
		}

		/// <summary>
		/// Delegate cache for the Java-to-managed getHeightInPixels callback.
		/// </summary>
		static Delegate cb_getHeightInPixels_Landroid_content_Context_;
#pragma warning disable 0169
		static Delegate GetGetHeightInPixels_Landroid_content_Context_Handler ()
		{
			if (cb_getHeightInPixels_Landroid_content_Context_ == null)
				cb_getHeightInPixels_Landroid_content_Context_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, int>) n_GetHeightInPixels_Landroid_content_Context_);
			return cb_getHeightInPixels_Landroid_content_Context_;
		}

		/// <summary>
		/// Wraps the Java Context without owning it, calls the managed GetHeightInPixels, and
		/// returns the int to Java.
		/// </summary>
		static int n_GetHeightInPixels_Landroid_content_Context_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Google.Ads.AdSize __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdSize> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Content.Context p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_p0, JniHandleOwnership.DoNotTransfer);
			int __ret = __this.GetHeightInPixels (p0);
			return __ret;
		}
#pragma warning restore 0169

		static IntPtr id_getHeightInPixels_Landroid_content_Context_;
		// Metadata.xml XPath method reference: /api/package[@name='com.google.ads']/class[@name='AdSize']/method[@name='getHeightInPixels' and count(parameter)=1 and parameter[1][@type='android.content.Context']]
		[global::Android.Runtime.Register ("getHeightInPixels", "(Landroid/content/Context;)I", "GetGetHeightInPixels_Landroid_content_Context_Handler")]
		public virtual unsafe int GetHeightInPixels (global::Android.Content.Context p0)
		{
			// The Context is passed as a JValue reference; dispatch follows the same threshold
			// rule as Height.
			if (id_getHeightInPixels_Landroid_content_Context_ == IntPtr.Zero)
				id_getHeightInPixels_Landroid_content_Context_ = JNIEnv.GetMethodID (class_ref, "getHeightInPixels", "(Landroid/content/Context;)I");
			int __ret;
			if (GetType () == ThresholdType)
				__ret = JNIEnv.CallIntMethod  (Handle, id_getHeightInPixels_Landroid_content_Context_, new JValue (p0));
			else
				__ret = JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getHeightInPixels", "(Landroid/content/Context;)I"), new JValue (p0));
			return __ret;
		}

		/// <summary>
		/// Delegate cache for the Java-to-managed getWidthInPixels callback.
		/// </summary>
		static Delegate cb_getWidthInPixels_Landroid_content_Context_;
#pragma warning disable 0169
		static Delegate GetGetWidthInPixels_Landroid_content_Context_Handler ()
		{
			if (cb_getWidthInPixels_Landroid_content_Context_ == null)
				cb_getWidthInPixels_Landroid_content_Context_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, int>) n_GetWidthInPixels_Landroid_content_Context_);
			return cb_getWidthInPixels_Landroid_content_Context_;
		}

		/// <summary>
		/// Wraps the Java Context without owning it and forwards to the managed GetWidthInPixels.
		/// </summary>
		static int n_GetWidthInPixels_Landroid_content_Context_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Google.Ads.AdSize __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdSize> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Content.Context p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_p0, JniHandleOwnership.DoNotTransfer);
			int __ret = __this.GetWidthInPixels (p0);
			return __ret;
		}
#pragma warning restore 0169

		static IntPtr id_getWidthInPixels_Landroid_content_Context_;
		// Metadata.xml XPath method reference: /api/package[@name='com.google.ads']/class[@name='AdSize']/method[@name='getWidthInPixels' and count(parameter)=1 and parameter[1][@type='android.content.Context']]
		[global::Android.Runtime.Register ("getWidthInPixels", "(Landroid/content/Context;)I", "GetGetWidthInPixels_Landroid_content_Context_Handler")]
		public virtual unsafe int GetWidthInPixels (global::Android.Content.Context p0)
		{
			// Same cached lookup and threshold dispatch as GetHeightInPixels, for the width
			// method.
			if (id_getWidthInPixels_Landroid_content_Context_ == IntPtr.Zero)
				id_getWidthInPixels_Landroid_content_Context_ = JNIEnv.GetMethodID (class_ref, "getWidthInPixels", "(Landroid/content/Context;)I");
			int __ret;
			if (GetType () == ThresholdType)
				__ret = JNIEnv.CallIntMethod  (Handle, id_getWidthInPixels_Landroid_content_Context_, new JValue (p0));
			else
				__ret = JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getWidthInPixels", "(Landroid/content/Context;)I"), new JValue (p0));
			return __ret;
		}

		/// <summary>
		/// Delegate cache for the Java-to-managed isSizeAppropriate callback, whose delegate takes
		/// the two ints after the env and object handles.
		/// </summary>
		static Delegate cb_isSizeAppropriate_II;
#pragma warning disable 0169
		static Delegate GetIsSizeAppropriate_IIHandler ()
		{
			if (cb_isSizeAppropriate_II == null)
				cb_isSizeAppropriate_II = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, int, bool>) n_IsSizeAppropriate_II);
			return cb_isSizeAppropriate_II;
		}

		/// <summary>
		/// The two ints arrive by value from Java and are passed unchanged to the managed
		/// IsSizeAppropriate.
		/// </summary>
		static bool n_IsSizeAppropriate_II (IntPtr jnienv, IntPtr native__this, int p0, int p1)
		{
			global::Com.Google.Ads.AdSize __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdSize> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsSizeAppropriate (p0, p1);
		}
#pragma warning restore 0169

		static IntPtr id_isSizeAppropriate_II;
		// Metadata.xml XPath method reference: /api/package[@name='com.google.ads']/class[@name='AdSize']/method[@name='isSizeAppropriate' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='int']]
		[global::Android.Runtime.Register ("isSizeAppropriate", "(II)Z", "GetIsSizeAppropriate_IIHandler")]
		public virtual unsafe bool IsSizeAppropriate (int p0, int p1)
		{
			// The method ID is cached on first call; both ints go to Java as JValue arguments
			// under the usual threshold dispatch.
			if (id_isSizeAppropriate_II == IntPtr.Zero)
				id_isSizeAppropriate_II = JNIEnv.GetMethodID (class_ref, "isSizeAppropriate", "(II)Z");
			if (GetType () == ThresholdType)
				return JNIEnv.CallBooleanMethod  (Handle, id_isSizeAppropriate_II, new JValue (p0), new JValue (p1));
			else
				return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isSizeAppropriate", "(II)Z"), new JValue (p0), new JValue (p1));
		}

	}
}
