/*
 * Wraps a Java AdRequest class and its two nested Java enums so that C# code can call them through
 * JNI. Most members look up their JNI class, field or method ID on first use and cache it in a
 * static field. Instance members make a virtual JNI call when the runtime type is exactly
 * AdRequest, and a nonvirtual call against ThresholdClass for managed subclasses. The n_ methods
 * carry calls the other way, from Java into managed members that may be overridden, through
 * delegates that the Get...Handler methods build once. Strings and collections passed as arguments
 * become local references that are deleted after each call.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Com.Google.Ads
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.google.ads']/class[@name='AdRequest']"
	[global::Android.Runtime.Register ("com/google/ads/AdRequest", DoNotGenerateAcw=true)]
	public class AdRequest : global::Java.Lang.Object {
		/// <summary>
		/// Because this is const, its value is copied into each calling assembly when that assembly
		/// is built, so a change here reaches callers only after they are rebuilt. No JNI lookup is
		/// made for it.
		/// </summary>
		[Register ("LOGTAG")]
		public const string Logtag = "Ads";

		/// <summary>
		/// Also const and so built into callers. It is a fixed managed string and is never read
		/// from the Java class at run time.
		/// </summary>
		[Register ("VERSION")]
		public const string Version = "6.4.1";


		/// <summary>
		/// Unlike the const members above, this value lives in a Java static field. Every get and
		/// set crosses JNI and sees whatever Java code last stored there.
		/// </summary>
		[Register ("TEST_EMULATOR")]
		public static  string TestEmulator {
			// Metadata.xml XPath field reference: path="/api/package[@name='com.google.ads']/class[@name='AdRequest']/field[@name='TEST_EMULATOR']"
			get {
				// A zero ID means the field has not been looked up yet. The getter and setter
				// share TEST_EMULATOR_jfieldId, so whichever runs first pays for the lookup and
				// the other reuses it.
				if (TEST_EMULATOR_jfieldId == IntPtr.Zero)
					TEST_EMULATOR_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "TEST_EMULATOR", "Ljava/lang/String;");
				// The JNI call returns a new local reference to the Java string, or zero when the
				// field holds null.
				IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, TEST_EMULATOR_jfieldId);
				// TransferLocalRef lets GetString copy the characters into a managed string and
				// then delete the local reference, so no reference stays behind in the current JNI
				// frame.
				return JNIEnv.GetString (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (TEST_EMULATOR_jfieldId == IntPtr.Zero)
					TEST_EMULATOR_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "TEST_EMULATOR", "Ljava/lang/String;");
				// The managed string is copied into a new Java string held by a local reference,
				// which must exist before the static field can point at it.
				IntPtr native_value = JNIEnv.NewString (value);
				JNIEnv.SetStaticField (class_ref, TEST_EMULATOR_jfieldId, native_value);
				// The field now holds its own reference to the Java string, so the local one is
				// released. Without this, every assignment would add an entry to the local
				// reference table until the native frame returns.
				JNIEnv.DeleteLocalRef (native_value);
			}
		}
		/// <summary>
		/// Field ID shared by the TestEmulator getter and setter. It is static, so the lookup cost
		/// is paid once per process rather than on each access.
		/// </summary>
		static IntPtr TEST_EMULATOR_jfieldId;

		/// <summary>
		/// Slot that FindClass fills with the class reference on first use and reads on later
		/// calls. It is internal so that other code in this assembly reaches the same cached
		/// handle.
		/// </summary>
		internal static IntPtr java_class_handle;
		/// <summary>
		/// Every JNI lookup in AdRequest goes through class_ref. The Java class is therefore
		/// resolved lazily, on the first member access, rather than when the managed type loads.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/google/ads/AdRequest", ref java_class_handle);
			}
		}

		/// <summary>
		/// ThresholdClass is the Java class that the nonvirtual calls below are made against.
		/// Returning this class means a managed subclass still reaches the Java implementation
		/// defined here.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Compared against GetType() in every instance member. An exact match means no managed
		/// subclass is involved, and a plain virtual JNI call is enough.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (AdRequest); }
		}

		/// <summary>
		/// Used when a managed wrapper is needed for a Java object that already exists, such as a
		/// return value or a callback argument. The transfer value says whether this wrapper takes
		/// over the given reference or leaves it to its caller.
		/// </summary>
		protected AdRequest (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Cached JNI ID of the no-argument Java constructor. It is filled the first time an exact
		/// AdRequest is constructed directly.
		/// </summary>
		static IntPtr id_ctor;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.google.ads']/class[@name='AdRequest']/constructor[@name='AdRequest' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public AdRequest ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means this wrapper is already bound to a Java object, so the
			// constructor stops instead of creating a second one.
			if (Handle != IntPtr.Zero)
				return;

			// A managed subclass needs a Java object of the Java type registered for that
			// subclass, so that Java calls on it can reach the managed overrides. That object is
			// created from the runtime type and signature instead of through the cached AdRequest
			// constructor ID.
			if (GetType () != typeof (AdRequest)) {
				// StartCreateInstance allocates the Java object, and SetHandle takes ownership of
				// the returned local reference. Binding it here, between the two steps, registers
				// the peer before FinishCreateInstance runs the constructor.
				SetHandle (JNIEnv.StartCreateInstance (GetType (), "()V"), JniHandleOwnership.TransferLocalRef);
				// Runs the no-argument constructor on the object already bound to Handle. The
				// return stops the exact-type path below from creating another instance.
				JNIEnv.FinishCreateInstance (Handle, "()V");
				return;
			}

			// Exact AdRequest instances use the cached constructor ID. It is looked up once and
			// reused by later constructions.
			if (id_ctor == IntPtr.Zero)
				id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
			// Same two-step creation as the subclass path, but against class_ref and the cached ID
			// rather than the runtime type.
			SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor), JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
		}
		/// <summary>
		/// Holds the delegate for getBirthday calls that come from Java once it has been built.
		/// Keeping it in a static field keeps it reachable for as long as native code may call it.
		/// </summary>
		static Delegate cb_getBirthday;
#pragma warning disable 169
		/// <summary>
		/// The Register attribute on Birthday names this method as its third argument, so it is
		/// found by that name rather than called from this file.
		/// </summary>
		static Delegate GetGetBirthdayHandler ()
		{
			// The delegate is created on the first request and reused afterwards, so repeated
			// requests return the same object.
			if (cb_getBirthday == null)
				cb_getBirthday = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetBirthday);
			return cb_getBirthday;
		}

		/// <summary>
		/// Entry point used when Java calls getBirthday. It turns the raw JNI arguments back into
		/// managed objects and reads the virtual Birthday property, so a subclass override supplies
		/// the answer.
		/// </summary>
		static IntPtr n_GetBirthday (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer is used because the reference to the Java object belongs to the JNI
			// caller and must not be deleted here. GetObject finds or creates the managed peer for
			// that object.
			global::Com.Google.Ads.AdRequest __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// ToLocalJniHandle makes a new local reference to the Date's Java object, which JNI
			// hands to the Java caller as the return value.
			return JNIEnv.ToLocalJniHandle (__this.Birthday);
		}
#pragma warning restore 169

		/// <summary>
		/// Cached ID for the virtual call path. The nonvirtual branch below looks its ID up again
		/// on every call instead.
		/// </summary>
		static IntPtr id_getBirthday;
		public virtual unsafe global::Java.Util.Date Birthday {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads']/class[@name='AdRequest']/method[@name='getBirthday' and count(parameter)=0]"
			[Register ("getBirthday", "()Ljava/util/Date;", "GetGetBirthdayHandler")]
			get {
				// The first access resolves the method ID against this class. The signature string
				// says that getBirthday takes no arguments and returns a java.util.Date.
				if (id_getBirthday == IntPtr.Zero)
					id_getBirthday = JNIEnv.GetMethodID (class_ref, "getBirthday", "()Ljava/util/Date;");
				// Exact AdRequest makes a normal virtual call; a subclass makes a nonvirtual call
				// pinned to ThresholdClass. A virtual call would dispatch to the subclass's Java
				// type, which routes back into the managed override, and an override that calls
				// base would then loop without end.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Java.Util.Date> (JNIEnv.CallObjectMethod (Handle, id_getBirthday), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Java.Util.Date> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getBirthday", "()Ljava/util/Date;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Delegate cache for getKeywords calls from Java, filled by GetGetKeywordsHandler.
		/// </summary>
		static Delegate cb_getKeywords;
#pragma warning disable 169
		static Delegate GetGetKeywordsHandler ()
		{
			if (cb_getKeywords == null)
				cb_getKeywords = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetKeywords);
			return cb_getKeywords;
		}

		/// <summary>
		/// Java-side entry for getKeywords. The managed collection returned by Keywords, which may
		/// be overridden, is turned into a Java Set before it is returned.
		/// </summary>
		static IntPtr n_GetKeywords (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Ads.AdRequest __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// JavaSet<string>.ToLocalJniHandle converts the managed collection into a
			// java.util.Set local reference that Java receives as the return value.
			return JavaSet<string>.ToLocalJniHandle (__this.Keywords);
		}
#pragma warning restore 169

		static IntPtr id_getKeywords;
		/// <summary>
		/// Exposed as ICollection&lt;string&gt;, although the Java method returns a java.util.Set.
		/// The getter hands the returned Set to JavaSet&lt;string&gt; to present it.
		/// </summary>
		public virtual unsafe global::System.Collections.Generic.ICollection<string> Keywords {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads']/class[@name='AdRequest']/method[@name='getKeywords' and count(parameter)=0]"
			[Register ("getKeywords", "()Ljava/util/Set;", "GetGetKeywordsHandler")]
			get {
				if (id_getKeywords == IntPtr.Zero)
					id_getKeywords = JNIEnv.GetMethodID (class_ref, "getKeywords", "()Ljava/util/Set;");
				// Both branches hand the returned local reference over with TransferLocalRef, so
				// the collection wrapper owns it from here. The branch follows the same
				// ThresholdType rule as Birthday.
				if (GetType () == ThresholdType)
					return JavaSet<string>.FromJniHandle (JNIEnv.CallObjectMethod (Handle, id_getKeywords), JniHandleOwnership.TransferLocalRef);
				else
					return JavaSet<string>.FromJniHandle (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getKeywords", "()Ljava/util/Set;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Delegate cache for getLocation calls that come from Java.
		/// </summary>
		static Delegate cb_getLocation;
#pragma warning disable 169
		static Delegate GetGetLocationHandler ()
		{
			if (cb_getLocation == null)
				cb_getLocation = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetLocation);
			return cb_getLocation;
		}

		/// <summary>
		/// Handles Java calls to getLocation by reading the managed Location property, so a
		/// subclass override supplies what Java receives.
		/// </summary>
		static IntPtr n_GetLocation (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Ads.AdRequest __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Location);
		}
#pragma warning restore 169

		static IntPtr id_getLocation;
		/// <summary>
		/// Returns the Android Location held by the Java object. GetObject maps a zero handle to
		/// null, so a null Java result comes back as null.
		/// </summary>
		public virtual unsafe global::Android.Locations.Location Location {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads']/class[@name='AdRequest']/method[@name='getLocation' and count(parameter)=0]"
			[Register ("getLocation", "()Landroid/location/Location;", "GetGetLocationHandler")]
			get {
				if (id_getLocation == IntPtr.Zero)
					id_getLocation = JNIEnv.GetMethodID (class_ref, "getLocation", "()Landroid/location/Location;");
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Android.Locations.Location> (JNIEnv.CallObjectMethod (Handle, id_getLocation), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Android.Locations.Location> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getLocation", "()Landroid/location/Location;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Delegate cache for the getPlusOneOptOut callback, whose delegate type returns bool
		/// instead of a handle.
		/// </summary>
		static Delegate cb_getPlusOneOptOut;
#pragma warning disable 169
		static Delegate GetGetPlusOneOptOutHandler ()
		{
			if (cb_getPlusOneOptOut == null)
				cb_getPlusOneOptOut = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_GetPlusOneOptOut);
			return cb_getPlusOneOptOut;
		}

		/// <summary>
		/// A Java boolean maps directly to bool, so this callback returns the value without any
		/// reference conversion, unlike the object-returning callbacks above.
		/// </summary>
		static bool n_GetPlusOneOptOut (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Ads.AdRequest __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.PlusOneOptOut;
		}
#pragma warning restore 169

		static IntPtr id_getPlusOneOptOut;
		/// <summary>
		/// Marked obsolete, so code that uses it gets a warning at build time. The getter still
		/// forwards to the Java method.
		/// </summary>
		[Obsolete ("deprecated")]
		public virtual unsafe bool PlusOneOptOut {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads']/class[@name='AdRequest']/method[@name='getPlusOneOptOut' and count(parameter)=0]"
			[Register ("getPlusOneOptOut", "()Z", "GetGetPlusOneOptOutHandler")]
			get {
				if (id_getPlusOneOptOut == IntPtr.Zero)
					id_getPlusOneOptOut = JNIEnv.GetMethodID (class_ref, "getPlusOneOptOut", "()Z");
				// Uses the Boolean variants of the JNI call. These return the primitive value
				// directly and leave no local reference to release.
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod (Handle, id_getPlusOneOptOut);
				else
					return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getPlusOneOptOut", "()Z"));
			}
		}

		/// <summary>
		/// Delegate cache for addExtra callbacks. The Func takes four IntPtr inputs (the JNI
		/// environment, the object and the two arguments) and returns one IntPtr.
		/// </summary>
		static Delegate cb_addExtra_Ljava_lang_String_Ljava_lang_Object_;
#pragma warning disable 169
		static Delegate GetAddExtra_Ljava_lang_String_Ljava_lang_Object_Handler ()
		{
			if (cb_addExtra_Ljava_lang_String_Ljava_lang_Object_ == null)
				cb_addExtra_Ljava_lang_String_Ljava_lang_Object_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_AddExtra_Ljava_lang_String_Ljava_lang_Object_);
			return cb_addExtra_Ljava_lang_String_Ljava_lang_Object_;
		}

		/// <summary>
		/// Converts both Java arguments to managed values before calling AddExtra, so an overriding
		/// subclass receives a string and a Java.Lang.Object rather than raw handles.
		/// </summary>
		static IntPtr n_AddExtra_Ljava_lang_String_Ljava_lang_Object_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Google.Ads.AdRequest __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Copies the Java string into a managed string without deleting the caller's
			// reference.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			// The value argument stays typed as the base Java object, because the Java signature
			// accepts any object.
			global::Java.Lang.Object p1 = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_p1, JniHandleOwnership.DoNotTransfer);
			global::Com.Google.Ads.AdRequest __ret = __this.AddExtra (p0, p1);
			// Whatever AdRequest the managed AddExtra returns is sent back to Java as a new local
			// reference, which matches the Java method's AdRequest return type.
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 169

		/// <summary>
		/// Cached ID for the two-argument addExtra. The signature string picks the exact Java
		/// method, and the lookup fails if no method matches it.
		/// </summary>
		static IntPtr id_addExtra_Ljava_lang_String_Ljava_lang_Object_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads']/class[@name='AdRequest']/method[@name='addExtra' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.Object']]"
		[Register ("addExtra", "(Ljava/lang/String;Ljava/lang/Object;)Lcom/google/ads/AdRequest;", "GetAddExtra_Ljava_lang_String_Ljava_lang_Object_Handler")]
		public virtual unsafe global::Com.Google.Ads.AdRequest AddExtra (string p0, global::Java.Lang.Object p1)
		{
			// Lazy lookup, shared by every later AddExtra call on an exact AdRequest.
			if (id_addExtra_Ljava_lang_String_Ljava_lang_Object_ == IntPtr.Zero)
				id_addExtra_Ljava_lang_String_Ljava_lang_Object_ = JNIEnv.GetMethodID (class_ref, "addExtra", "(Ljava/lang/String;Ljava/lang/Object;)Lcom/google/ads/AdRequest;");
			// Only the string needs a new Java object. p1 is already a Java object, so JValue
			// passes its existing handle.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			global::Com.Google.Ads.AdRequest __ret;
			// Returns the AdRequest that Java hands back, which allows chained calls such as
			// req.AddExtra("k", v).AddKeyword("x"). GetObject supplies the managed wrapper for the
			// returned reference.
			if (GetType () == ThresholdType)
				__ret = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (JNIEnv.CallObjectMethod (Handle, id_addExtra_Ljava_lang_String_Ljava_lang_Object_, new JValue (native_p0), new JValue (p1)), JniHandleOwnership.TransferLocalRef);
			else
				__ret = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "addExtra", "(Ljava/lang/String;Ljava/lang/Object;)Lcom/google/ads/AdRequest;"), new JValue (native_p0), new JValue (p1)), JniHandleOwnership.TransferLocalRef);
			// Deleted only after the call returns, because Java reads the string during the call.
			// Deleting it earlier would pass an invalid reference.
			JNIEnv.DeleteLocalRef (native_p0);
			return __ret;
		}

		/// <summary>
		/// Delegate cache for addKeyword callbacks.
		/// </summary>
		static Delegate cb_addKeyword_Ljava_lang_String_;
#pragma warning disable 169
		static Delegate GetAddKeyword_Ljava_lang_String_Handler ()
		{
			if (cb_addKeyword_Ljava_lang_String_ == null)
				cb_addKeyword_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_AddKeyword_Ljava_lang_String_);
			return cb_addKeyword_Ljava_lang_String_;
		}

		/// <summary>
		/// Java-side entry for addKeyword. It unwraps the keyword string and calls the virtual
		/// AddKeyword, so a managed override runs.
		/// </summary>
		static IntPtr n_AddKeyword_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Google.Ads.AdRequest __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Google.Ads.AdRequest __ret = __this.AddKeyword (p0);
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 169

		/// <summary>
		/// Method ID for addKeyword(String). It is kept apart from the addKeywords(Set) ID because
		/// JNI resolves each name and signature separately.
		/// </summary>
		static IntPtr id_addKeyword_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads']/class[@name='AdRequest']/method[@name='addKeyword' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("addKeyword", "(Ljava/lang/String;)Lcom/google/ads/AdRequest;", "GetAddKeyword_Ljava_lang_String_Handler")]
		public virtual unsafe global::Com.Google.Ads.AdRequest AddKeyword (string p0)
		{
			if (id_addKeyword_Ljava_lang_String_ == IntPtr.Zero)
				id_addKeyword_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "addKeyword", "(Ljava/lang/String;)Lcom/google/ads/AdRequest;");
			// Local reference to the keyword string, released after the call below.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			global::Com.Google.Ads.AdRequest __ret;
			if (GetType () == ThresholdType)
				__ret = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (JNIEnv.CallObjectMethod (Handle, id_addKeyword_Ljava_lang_String_, new JValue (native_p0)), JniHandleOwnership.TransferLocalRef);
			else
				__ret = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "addKeyword", "(Ljava/lang/String;)Lcom/google/ads/AdRequest;"), new JValue (native_p0)), JniHandleOwnership.TransferLocalRef);
			// Releasing the string reference here stops each call from adding to the JNI local
			// reference table.
			JNIEnv.DeleteLocalRef (native_p0);
			return __ret;
		}

		/// <summary>
		/// Delegate cache for addKeywords callbacks, whose argument arrives as a handle to a Java
		/// Set.
		/// </summary>
		static Delegate cb_addKeywords_Ljava_util_Set_;
#pragma warning disable 169
		static Delegate GetAddKeywords_Ljava_util_Set_Handler ()
		{
			if (cb_addKeywords_Ljava_util_Set_ == null)
				cb_addKeywords_Ljava_util_Set_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_AddKeywords_Ljava_util_Set_);
			return cb_addKeywords_Ljava_util_Set_;
		}

		/// <summary>
		/// Lets Java calls to addKeywords reach managed code with the Set already exposed as
		/// ICollection&lt;string&gt;.
		/// </summary>
		static IntPtr n_AddKeywords_Ljava_util_Set_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Google.Ads.AdRequest __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// DoNotTransfer leaves the Set reference owned by the Java caller. The managed
			// collection only wraps it.
			global::System.Collections.Generic.ICollection<string> p0 = JavaSet<string>.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Google.Ads.AdRequest __ret = __this.AddKeywords (p0);
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 169

		/// <summary>
		/// Cached ID for addKeywords with a java.util.Set parameter.
		/// </summary>
		static IntPtr id_addKeywords_Ljava_util_Set_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads']/class[@name='AdRequest']/method[@name='addKeywords' and count(parameter)=1 and parameter[1][@type='java.util.Set']]"
		[Register ("addKeywords", "(Ljava/util/Set;)Lcom/google/ads/AdRequest;", "GetAddKeywords_Ljava_util_Set_Handler")]
		public virtual unsafe global::Com.Google.Ads.AdRequest AddKeywords (global::System.Collections.Generic.ICollection<string> p0)
		{
			if (id_addKeywords_Ljava_util_Set_ == IntPtr.Zero)
				id_addKeywords_Ljava_util_Set_ = JNIEnv.GetMethodID (class_ref, "addKeywords", "(Ljava/util/Set;)Lcom/google/ads/AdRequest;");
			// Java cannot take a managed ICollection, so the collection is turned into a
			// java.util.Set local reference first. This method owns that reference and deletes it
			// after the call.
			IntPtr native_p0 = JavaSet<string>.ToLocalJniHandle (p0);
			global::Com.Google.Ads.AdRequest __ret;
			if (GetType () == ThresholdType)
				__ret = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (JNIEnv.CallObjectMethod (Handle, id_addKeywords_Ljava_util_Set_, new JValue (native_p0)), JniHandleOwnership.TransferLocalRef);
			else
				__ret = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "addKeywords", "(Ljava/util/Set;)Lcom/google/ads/AdRequest;"), new JValue (native_p0)), JniHandleOwnership.TransferLocalRef);
			// Frees the Set reference that was created for this call.
			JNIEnv.DeleteLocalRef (native_p0);
			return __ret;
		}

		/// <summary>
		/// Delegate cache for addMediationExtra callbacks. It has the same shape as addExtra: two
		/// object arguments and an object result.
		/// </summary>
		static Delegate cb_addMediationExtra_Ljava_lang_String_Ljava_lang_Object_;
#pragma warning disable 169
		static Delegate GetAddMediationExtra_Ljava_lang_String_Ljava_lang_Object_Handler ()
		{
			if (cb_addMediationExtra_Ljava_lang_String_Ljava_lang_Object_ == null)
				cb_addMediationExtra_Ljava_lang_String_Ljava_lang_Object_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_AddMediationExtra_Ljava_lang_String_Ljava_lang_Object_);
			return cb_addMediationExtra_Ljava_lang_String_Ljava_lang_Object_;
		}

		/// <summary>
		/// Java-side entry for addMediationExtra. It unwraps the key string and the value object,
		/// then dispatches to the virtual method.
		/// </summary>
		static IntPtr n_AddMediationExtra_Ljava_lang_String_Ljava_lang_Object_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Google.Ads.AdRequest __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.Object p1 = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_p1, JniHandleOwnership.DoNotTransfer);
			global::Com.Google.Ads.AdRequest __ret = __this.AddMediationExtra (p0, p1);
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 169

		/// <summary>
		/// Cached ID for addMediationExtra. It is separate from the addExtra ID even though both
		/// methods take a String and an Object.
		/// </summary>
		static IntPtr id_addMediationExtra_Ljava_lang_String_Ljava_lang_Object_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads']/class[@name='AdRequest']/method[@name='addMediationExtra' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.Object']]"
		[Register ("addMediationExtra", "(Ljava/lang/String;Ljava/lang/Object;)Lcom/google/ads/AdRequest;", "GetAddMediationExtra_Ljava_lang_String_Ljava_lang_Object_Handler")]
		public virtual unsafe global::Com.Google.Ads.AdRequest AddMediationExtra (string p0, global::Java.Lang.Object p1)
		{
			if (id_addMediationExtra_Ljava_lang_String_Ljava_lang_Object_ == IntPtr.Zero)
				id_addMediationExtra_Ljava_lang_String_Ljava_lang_Object_ = JNIEnv.GetMethodID (class_ref, "addMediationExtra", "(Ljava/lang/String;Ljava/lang/Object;)Lcom/google/ads/AdRequest;");
			// Same argument handling as AddExtra: the key gets a new local string reference, and
			// the value is passed by its existing handle.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			global::Com.Google.Ads.AdRequest __ret;
			if (GetType () == ThresholdType)
				__ret = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (JNIEnv.CallObjectMethod (Handle, id_addMediationExtra_Ljava_lang_String_Ljava_lang_Object_, new JValue (native_p0), new JValue (p1)), JniHandleOwnership.TransferLocalRef);
			else
				__ret = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "addMediationExtra", "(Ljava/lang/String;Ljava/lang/Object;)Lcom/google/ads/AdRequest;"), new JValue (native_p0), new JValue (p1)), JniHandleOwnership.TransferLocalRef);
			JNIEnv.DeleteLocalRef (native_p0);
			return __ret;
		}

		/// <summary>
		/// Delegate cache for addTestDevice callbacks.
		/// </summary>
		static Delegate cb_addTestDevice_Ljava_lang_String_;
#pragma warning disable 169
		static Delegate GetAddTestDevice_Ljava_lang_String_Handler ()
		{
			if (cb_addTestDevice_Ljava_lang_String_ == null)
				cb_addTestDevice_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_AddTestDevice_Ljava_lang_String_);
			return cb_addTestDevice_Ljava_lang_String_;
		}

		/// <summary>
		/// Receives Java calls to addTestDevice and forwards the device string to the managed
		/// method.
		/// </summary>
		static IntPtr n_AddTestDevice_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Google.Ads.AdRequest __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Google.Ads.AdRequest __ret = __this.AddTestDevice (p0);
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 169

		/// <summary>
		/// Cached ID for addTestDevice(String).
		/// </summary>
		static IntPtr id_addTestDevice_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads']/class[@name='AdRequest']/method[@name='addTestDevice' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("addTestDevice", "(Ljava/lang/String;)Lcom/google/ads/AdRequest;", "GetAddTestDevice_Ljava_lang_String_Handler")]
		public virtual unsafe global::Com.Google.Ads.AdRequest AddTestDevice (string p0)
		{
			if (id_addTestDevice_Ljava_lang_String_ == IntPtr.Zero)
				id_addTestDevice_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "addTestDevice", "(Ljava/lang/String;)Lcom/google/ads/AdRequest;");
			// The device string becomes a local reference that lives only across the call.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			global::Com.Google.Ads.AdRequest __ret;
			if (GetType () == ThresholdType)
				__ret = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (JNIEnv.CallObjectMethod (Handle, id_addTestDevice_Ljava_lang_String_, new JValue (native_p0)), JniHandleOwnership.TransferLocalRef);
			else
				__ret = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "addTestDevice", "(Ljava/lang/String;)Lcom/google/ads/AdRequest;"), new JValue (native_p0)), JniHandleOwnership.TransferLocalRef);
			JNIEnv.DeleteLocalRef (native_p0);
			return __ret;
		}

		/// <summary>
		/// Delegate cache for clearBirthday callbacks, which take no argument besides the object
		/// itself.
		/// </summary>
		static Delegate cb_clearBirthday;
#pragma warning disable 169
		static Delegate GetClearBirthdayHandler ()
		{
			if (cb_clearBirthday == null)
				cb_clearBirthday = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_ClearBirthday);
			return cb_clearBirthday;
		}

		/// <summary>
		/// Java-side entry for clearBirthday. The result of the managed call goes straight back to
		/// Java as a new local reference.
		/// </summary>
		static IntPtr n_ClearBirthday (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Ads.AdRequest __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.ClearBirthday ());
		}
#pragma warning restore 169

		/// <summary>
		/// Cached ID for clearBirthday, which takes no arguments and returns the AdRequest.
		/// </summary>
		static IntPtr id_clearBirthday;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads']/class[@name='AdRequest']/method[@name='clearBirthday' and count(parameter)=0]"
		[Register ("clearBirthday", "()Lcom/google/ads/AdRequest;", "GetClearBirthdayHandler")]
		public virtual unsafe global::Com.Google.Ads.AdRequest ClearBirthday ()
		{
			// There are no arguments to convert, so nothing is created or deleted around the call,
			// and each branch returns its result directly.
			if (id_clearBirthday == IntPtr.Zero)
				id_clearBirthday = JNIEnv.GetMethodID (class_ref, "clearBirthday", "()Lcom/google/ads/AdRequest;");
			if (GetType () == ThresholdType)
				return global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (JNIEnv.CallObjectMethod (Handle, id_clearBirthday), JniHandleOwnership.TransferLocalRef);
			else
				return global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "clearBirthday", "()Lcom/google/ads/AdRequest;")), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Delegate cache for getGender callbacks.
		/// </summary>
		static Delegate cb_getGender;
#pragma warning disable 169
		static Delegate GetGetGenderHandler ()
		{
			if (cb_getGender == null)
				cb_getGender = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetGender);
			return cb_getGender;
		}

		/// <summary>
		/// Java-side entry for getGender. It returns the Java object behind the managed Gender
		/// wrapper.
		/// </summary>
		static IntPtr n_GetGender (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Ads.AdRequest __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// ToLocalJniHandle gives Java a new reference to the enum constant held by the
			// returned Gender wrapper.
			return JNIEnv.ToLocalJniHandle (__this.GetGender ());
		}
#pragma warning restore 169

		/// <summary>
		/// Cached ID for getGender. Its return type writes the nested Java enum with a $ separator,
		/// which is how JNI names nested classes.
		/// </summary>
		static IntPtr id_getGender;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads']/class[@name='AdRequest']/method[@name='getGender' and count(parameter)=0]"
		[Register ("getGender", "()Lcom/google/ads/AdRequest$Gender;", "GetGetGenderHandler")]
		public virtual unsafe global::Com.Google.Ads.AdRequest.Gender GetGender ()
		{
			if (id_getGender == IntPtr.Zero)
				id_getGender = JNIEnv.GetMethodID (class_ref, "getGender", "()Lcom/google/ads/AdRequest$Gender;");
			// GetObject wraps the returned constant in the nested Gender type. Gender's
			// constructor takes an existing Java reference, so its wrappers are made only this
			// way.
			if (GetType () == ThresholdType)
				return global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest.Gender> (JNIEnv.CallObjectMethod (Handle, id_getGender), JniHandleOwnership.TransferLocalRef);
			else
				return global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest.Gender> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getGender", "()Lcom/google/ads/AdRequest$Gender;")), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Delegate cache for getNetworkExtras callbacks, which take a Java Class argument.
		/// </summary>
		static Delegate cb_getNetworkExtras_Ljava_lang_Class_;
#pragma warning disable 169
		static Delegate GetGetNetworkExtras_Ljava_lang_Class_Handler ()
		{
			if (cb_getNetworkExtras_Ljava_lang_Class_ == null)
				cb_getNetworkExtras_Ljava_lang_Class_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_GetNetworkExtras_Ljava_lang_Class_);
			return cb_getNetworkExtras_Ljava_lang_Class_;
		}

		/// <summary>
		/// Java-side entry for getNetworkExtras. It wraps the Class argument and forwards it to the
		/// managed method.
		/// </summary>
		static IntPtr n_GetNetworkExtras_Ljava_lang_Class_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Google.Ads.AdRequest __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.Class p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Class> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.Object __ret = __this.GetNetworkExtras (p0);
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 169

		/// <summary>
		/// Cached ID for getNetworkExtras(Class), whose result is typed only as a Java object.
		/// </summary>
		static IntPtr id_getNetworkExtras_Ljava_lang_Class_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads']/class[@name='AdRequest']/method[@name='getNetworkExtras' and count(parameter)=1 and parameter[1][@type='java.lang.Class']]"
		[Register ("getNetworkExtras", "(Ljava/lang/Class;)Ljava/lang/Object;", "GetGetNetworkExtras_Ljava_lang_Class_Handler")]
		public virtual unsafe global::Java.Lang.Object GetNetworkExtras (global::Java.Lang.Class p0)
		{
			if (id_getNetworkExtras_Ljava_lang_Class_ == IntPtr.Zero)
				id_getNetworkExtras_Ljava_lang_Class_ = JNIEnv.GetMethodID (class_ref, "getNetworkExtras", "(Ljava/lang/Class;)Ljava/lang/Object;");
			global::Java.Lang.Object __ret;
			// p0 is already a Java object, so no argument reference is created or freed. The
			// result comes back typed only as Java.Lang.Object.
			if (GetType () == ThresholdType)
				__ret = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (JNIEnv.CallObjectMethod (Handle, id_getNetworkExtras_Ljava_lang_Class_, new JValue (p0)), JniHandleOwnership.TransferLocalRef);
			else
				__ret = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getNetworkExtras", "(Ljava/lang/Class;)Ljava/lang/Object;"), new JValue (p0)), JniHandleOwnership.TransferLocalRef);
			return __ret;
		}

		/// <summary>
		/// Delegate cache for getRequestMap callbacks, which take an Android Context.
		/// </summary>
		static Delegate cb_getRequestMap_Landroid_content_Context_;
#pragma warning disable 169
		static Delegate GetGetRequestMap_Landroid_content_Context_Handler ()
		{
			if (cb_getRequestMap_Landroid_content_Context_ == null)
				cb_getRequestMap_Landroid_content_Context_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_GetRequestMap_Landroid_content_Context_);
			return cb_getRequestMap_Landroid_content_Context_;
		}

		/// <summary>
		/// Java-side entry for getRequestMap. It wraps the Context, calls the managed method and
		/// returns the resulting dictionary as a Java Map.
		/// </summary>
		static IntPtr n_GetRequestMap_Landroid_content_Context_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Google.Ads.AdRequest __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Content.Context p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_p0, JniHandleOwnership.DoNotTransfer);
			// JavaDictionary<string, Java.Lang.Object>.ToLocalJniHandle turns the managed
			// dictionary into a java.util.Map local reference that is returned to Java.
			return JavaDictionary<string, global::Java.Lang.Object>.ToLocalJniHandle (__this.GetRequestMap (p0));
		}
#pragma warning restore 169

		/// <summary>
		/// Cached ID for getRequestMap(Context), which returns a java.util.Map.
		/// </summary>
		static IntPtr id_getRequestMap_Landroid_content_Context_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads']/class[@name='AdRequest']/method[@name='getRequestMap' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register ("getRequestMap", "(Landroid/content/Context;)Ljava/util/Map;", "GetGetRequestMap_Landroid_content_Context_Handler")]
		public virtual unsafe global::System.Collections.Generic.IDictionary<string, global::Java.Lang.Object> GetRequestMap (global::Android.Content.Context p0)
		{
			if (id_getRequestMap_Landroid_content_Context_ == IntPtr.Zero)
				id_getRequestMap_Landroid_content_Context_ = JNIEnv.GetMethodID (class_ref, "getRequestMap", "(Landroid/content/Context;)Ljava/util/Map;");
			global::System.Collections.Generic.IDictionary<string, global::Java.Lang.Object> __ret;
			// The returned Map reference is handed to JavaDictionary with TransferLocalRef, so the
			// dictionary wrapper owns it. Keys are typed as strings and values as Java objects.
			if (GetType () == ThresholdType)
				__ret = JavaDictionary<string, global::Java.Lang.Object>.FromJniHandle (JNIEnv.CallObjectMethod (Handle, id_getRequestMap_Landroid_content_Context_, new JValue (p0)), JniHandleOwnership.TransferLocalRef);
			else
				__ret = JavaDictionary<string, global::Java.Lang.Object>.FromJniHandle (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getRequestMap", "(Landroid/content/Context;)Ljava/util/Map;"), new JValue (p0)), JniHandleOwnership.TransferLocalRef);
			return __ret;
		}

		/// <summary>
		/// Delegate cache for isTestDevice callbacks. The Func ends in bool because the Java method
		/// returns a boolean.
		/// </summary>
		static Delegate cb_isTestDevice_Landroid_content_Context_;
#pragma warning disable 169
		static Delegate GetIsTestDevice_Landroid_content_Context_Handler ()
		{
			if (cb_isTestDevice_Landroid_content_Context_ == null)
				cb_isTestDevice_Landroid_content_Context_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_IsTestDevice_Landroid_content_Context_);
			return cb_isTestDevice_Landroid_content_Context_;
		}

		/// <summary>
		/// Java-side entry for isTestDevice. It wraps the Context and returns the managed bool
		/// directly, with no reference to release.
		/// </summary>
		static bool n_IsTestDevice_Landroid_content_Context_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Google.Ads.AdRequest __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Content.Context p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_p0, JniHandleOwnership.DoNotTransfer);
			bool __ret = __this.IsTestDevice (p0);
			return __ret;
		}
#pragma warning restore 169

		/// <summary>
		/// Cached ID for isTestDevice(Context).
		/// </summary>
		static IntPtr id_isTestDevice_Landroid_content_Context_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads']/class[@name='AdRequest']/method[@name='isTestDevice' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register ("isTestDevice", "(Landroid/content/Context;)Z", "GetIsTestDevice_Landroid_content_Context_Handler")]
		public virtual unsafe bool IsTestDevice (global::Android.Content.Context p0)
		{
			if (id_isTestDevice_Landroid_content_Context_ == IntPtr.Zero)
				id_isTestDevice_Landroid_content_Context_ = JNIEnv.GetMethodID (class_ref, "isTestDevice", "(Landroid/content/Context;)Z");
			bool __ret;
			// Boolean JNI calls return the value itself, so __ret needs no wrapping and nothing is
			// deleted before returning.
			if (GetType () == ThresholdType)
				__ret = JNIEnv.CallBooleanMethod (Handle, id_isTestDevice_Landroid_content_Context_, new JValue (p0));
			else
				__ret = JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isTestDevice", "(Landroid/content/Context;)Z"), new JValue (p0));
			return __ret;
		}

		/// <summary>
		/// Delegate cache for removeNetworkExtras callbacks.
		/// </summary>
		static Delegate cb_removeNetworkExtras_Ljava_lang_Class_;
#pragma warning disable 169
		static Delegate GetRemoveNetworkExtras_Ljava_lang_Class_Handler ()
		{
			if (cb_removeNetworkExtras_Ljava_lang_Class_ == null)
				cb_removeNetworkExtras_Ljava_lang_Class_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_RemoveNetworkExtras_Ljava_lang_Class_);
			return cb_removeNetworkExtras_Ljava_lang_Class_;
		}

		/// <summary>
		/// Java-side entry for removeNetworkExtras. It wraps the Class argument and dispatches to
		/// the virtual method.
		/// </summary>
		static IntPtr n_RemoveNetworkExtras_Ljava_lang_Class_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Google.Ads.AdRequest __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.Class p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Class> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Google.Ads.AdRequest __ret = __this.RemoveNetworkExtras (p0);
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 169

		/// <summary>
		/// Cached ID for removeNetworkExtras(Class).
		/// </summary>
		static IntPtr id_removeNetworkExtras_Ljava_lang_Class_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads']/class[@name='AdRequest']/method[@name='removeNetworkExtras' and count(parameter)=1 and parameter[1][@type='java.lang.Class']]"
		[Register ("removeNetworkExtras", "(Ljava/lang/Class;)Lcom/google/ads/AdRequest;", "GetRemoveNetworkExtras_Ljava_lang_Class_Handler")]
		public virtual unsafe global::Com.Google.Ads.AdRequest RemoveNetworkExtras (global::Java.Lang.Class p0)
		{
			if (id_removeNetworkExtras_Ljava_lang_Class_ == IntPtr.Zero)
				id_removeNetworkExtras_Ljava_lang_Class_ = JNIEnv.GetMethodID (class_ref, "removeNetworkExtras", "(Ljava/lang/Class;)Lcom/google/ads/AdRequest;");
			global::Com.Google.Ads.AdRequest __ret;
			// The Class argument is passed by its handle, and only the returned AdRequest
			// reference is taken over.
			if (GetType () == ThresholdType)
				__ret = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (JNIEnv.CallObjectMethod (Handle, id_removeNetworkExtras_Ljava_lang_Class_, new JValue (p0)), JniHandleOwnership.TransferLocalRef);
			else
				__ret = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "removeNetworkExtras", "(Ljava/lang/Class;)Lcom/google/ads/AdRequest;"), new JValue (p0)), JniHandleOwnership.TransferLocalRef);
			return __ret;
		}

		/// <summary>
		/// Delegate cache for the String overload of setBirthday. Each of the three setBirthday
		/// overloads has its own cache, handler and ID, keyed by its parameter type.
		/// </summary>
		static Delegate cb_setBirthday_Ljava_lang_String_;
#pragma warning disable 169
		static Delegate GetSetBirthday_Ljava_lang_String_Handler ()
		{
			if (cb_setBirthday_Ljava_lang_String_ == null)
				cb_setBirthday_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetBirthday_Ljava_lang_String_);
			return cb_setBirthday_Ljava_lang_String_;
		}

		/// <summary>
		/// Java-side entry for setBirthday(String). It converts the string and calls the string
		/// overload of SetBirthday.
		/// </summary>
		static IntPtr n_SetBirthday_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Google.Ads.AdRequest __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Google.Ads.AdRequest __ret = __this.SetBirthday (p0);
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 169

		/// <summary>
		/// Cached ID for setBirthday(String). The other two overloads share the Java name but not
		/// this ID, because JNI IDs are resolved per signature.
		/// </summary>
		static IntPtr id_setBirthday_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads']/class[@name='AdRequest']/method[@name='setBirthday' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("setBirthday", "(Ljava/lang/String;)Lcom/google/ads/AdRequest;", "GetSetBirthday_Ljava_lang_String_Handler")]
		public virtual unsafe global::Com.Google.Ads.AdRequest SetBirthday (string p0)
		{
			if (id_setBirthday_Ljava_lang_String_ == IntPtr.Zero)
				id_setBirthday_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setBirthday", "(Ljava/lang/String;)Lcom/google/ads/AdRequest;");
			// Of the three SetBirthday overloads, only this String one creates and deletes an
			// argument reference. The Calendar and Date overloads pass existing Java objects.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			global::Com.Google.Ads.AdRequest __ret;
			if (GetType () == ThresholdType)
				__ret = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (JNIEnv.CallObjectMethod (Handle, id_setBirthday_Ljava_lang_String_, new JValue (native_p0)), JniHandleOwnership.TransferLocalRef);
			else
				__ret = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setBirthday", "(Ljava/lang/String;)Lcom/google/ads/AdRequest;"), new JValue (native_p0)), JniHandleOwnership.TransferLocalRef);
			JNIEnv.DeleteLocalRef (native_p0);
			return __ret;
		}

		/// <summary>
		/// Delegate cache for the Calendar overload of setBirthday.
		/// </summary>
		static Delegate cb_setBirthday_Ljava_util_Calendar_;
#pragma warning disable 169
		static Delegate GetSetBirthday_Ljava_util_Calendar_Handler ()
		{
			if (cb_setBirthday_Ljava_util_Calendar_ == null)
				cb_setBirthday_Ljava_util_Calendar_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetBirthday_Ljava_util_Calendar_);
			return cb_setBirthday_Ljava_util_Calendar_;
		}

		/// <summary>
		/// Java-side entry for setBirthday(Calendar). The wrapped Calendar's static type makes C#
		/// overload resolution pick the Calendar version of SetBirthday.
		/// </summary>
		static IntPtr n_SetBirthday_Ljava_util_Calendar_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Google.Ads.AdRequest __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Java.Util.Calendar p0 = global::Java.Lang.Object.GetObject<global::Java.Util.Calendar> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Google.Ads.AdRequest __ret = __this.SetBirthday (p0);
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 169

		/// <summary>
		/// Cached ID for setBirthday(Calendar).
		/// </summary>
		static IntPtr id_setBirthday_Ljava_util_Calendar_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads']/class[@name='AdRequest']/method[@name='setBirthday' and count(parameter)=1 and parameter[1][@type='java.util.Calendar']]"
		[Register ("setBirthday", "(Ljava/util/Calendar;)Lcom/google/ads/AdRequest;", "GetSetBirthday_Ljava_util_Calendar_Handler")]
		public virtual unsafe global::Com.Google.Ads.AdRequest SetBirthday (global::Java.Util.Calendar p0)
		{
			if (id_setBirthday_Ljava_util_Calendar_ == IntPtr.Zero)
				id_setBirthday_Ljava_util_Calendar_ = JNIEnv.GetMethodID (class_ref, "setBirthday", "(Ljava/util/Calendar;)Lcom/google/ads/AdRequest;");
			global::Com.Google.Ads.AdRequest __ret;
			// No argument conversion is needed, so the call's result is the only reference
			// handled.
			if (GetType () == ThresholdType)
				__ret = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (JNIEnv.CallObjectMethod (Handle, id_setBirthday_Ljava_util_Calendar_, new JValue (p0)), JniHandleOwnership.TransferLocalRef);
			else
				__ret = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setBirthday", "(Ljava/util/Calendar;)Lcom/google/ads/AdRequest;"), new JValue (p0)), JniHandleOwnership.TransferLocalRef);
			return __ret;
		}

		/// <summary>
		/// Delegate cache for the Date overload of setBirthday.
		/// </summary>
		static Delegate cb_setBirthday_Ljava_util_Date_;
#pragma warning disable 169
		static Delegate GetSetBirthday_Ljava_util_Date_Handler ()
		{
			if (cb_setBirthday_Ljava_util_Date_ == null)
				cb_setBirthday_Ljava_util_Date_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetBirthday_Ljava_util_Date_);
			return cb_setBirthday_Ljava_util_Date_;
		}

		/// <summary>
		/// Java-side entry for setBirthday(Date). The Date wrapper's static type selects the
		/// matching managed overload.
		/// </summary>
		static IntPtr n_SetBirthday_Ljava_util_Date_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Google.Ads.AdRequest __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Java.Util.Date p0 = global::Java.Lang.Object.GetObject<global::Java.Util.Date> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Google.Ads.AdRequest __ret = __this.SetBirthday (p0);
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 169

		/// <summary>
		/// Cached ID for setBirthday(Date).
		/// </summary>
		static IntPtr id_setBirthday_Ljava_util_Date_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads']/class[@name='AdRequest']/method[@name='setBirthday' and count(parameter)=1 and parameter[1][@type='java.util.Date']]"
		[Register ("setBirthday", "(Ljava/util/Date;)Lcom/google/ads/AdRequest;", "GetSetBirthday_Ljava_util_Date_Handler")]
		public virtual unsafe global::Com.Google.Ads.AdRequest SetBirthday (global::Java.Util.Date p0)
		{
			if (id_setBirthday_Ljava_util_Date_ == IntPtr.Zero)
				id_setBirthday_Ljava_util_Date_ = JNIEnv.GetMethodID (class_ref, "setBirthday", "(Ljava/util/Date;)Lcom/google/ads/AdRequest;");
			global::Com.Google.Ads.AdRequest __ret;
			// Same dispatch rule as the other setters: a virtual call when the runtime type is
			// AdRequest, otherwise a nonvirtual call against ThresholdClass.
			if (GetType () == ThresholdType)
				__ret = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (JNIEnv.CallObjectMethod (Handle, id_setBirthday_Ljava_util_Date_, new JValue (p0)), JniHandleOwnership.TransferLocalRef);
			else
				__ret = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setBirthday", "(Ljava/util/Date;)Lcom/google/ads/AdRequest;"), new JValue (p0)), JniHandleOwnership.TransferLocalRef);
			return __ret;
		}

		/// <summary>
		/// Delegate cache for setExtras callbacks, whose argument is a Java Map.
		/// </summary>
		static Delegate cb_setExtras_Ljava_util_Map_;
#pragma warning disable 169
		static Delegate GetSetExtras_Ljava_util_Map_Handler ()
		{
			if (cb_setExtras_Ljava_util_Map_ == null)
				cb_setExtras_Ljava_util_Map_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetExtras_Ljava_util_Map_);
			return cb_setExtras_Ljava_util_Map_;
		}

		/// <summary>
		/// Java-side entry for setExtras. It exposes the incoming Map as an IDictionary before
		/// calling the managed method.
		/// </summary>
		static IntPtr n_SetExtras_Ljava_util_Map_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Google.Ads.AdRequest __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// DoNotTransfer leaves the Map reference with the Java caller. The dictionary only
			// wraps it.
			global::System.Collections.Generic.IDictionary<string, global::Java.Lang.Object> p0 = JavaDictionary<string, global::Java.Lang.Object>.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Google.Ads.AdRequest __ret = __this.SetExtras (p0);
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 169

		/// <summary>
		/// Cached ID for setExtras(Map).
		/// </summary>
		static IntPtr id_setExtras_Ljava_util_Map_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads']/class[@name='AdRequest']/method[@name='setExtras' and count(parameter)=1 and parameter[1][@type='java.util.Map']]"
		[Register ("setExtras", "(Ljava/util/Map;)Lcom/google/ads/AdRequest;", "GetSetExtras_Ljava_util_Map_Handler")]
		public virtual unsafe global::Com.Google.Ads.AdRequest SetExtras (global::System.Collections.Generic.IDictionary<string, global::Java.Lang.Object> p0)
		{
			if (id_setExtras_Ljava_util_Map_ == IntPtr.Zero)
				id_setExtras_Ljava_util_Map_ = JNIEnv.GetMethodID (class_ref, "setExtras", "(Ljava/util/Map;)Lcom/google/ads/AdRequest;");
			// The dictionary becomes a java.util.Map local reference. This method owns it until
			// the delete after the call.
			IntPtr native_p0 = JavaDictionary<string, global::Java.Lang.Object>.ToLocalJniHandle (p0);
			global::Com.Google.Ads.AdRequest __ret;
			if (GetType () == ThresholdType)
				__ret = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (JNIEnv.CallObjectMethod (Handle, id_setExtras_Ljava_util_Map_, new JValue (native_p0)), JniHandleOwnership.TransferLocalRef);
			else
				__ret = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setExtras", "(Ljava/util/Map;)Lcom/google/ads/AdRequest;"), new JValue (native_p0)), JniHandleOwnership.TransferLocalRef);
			JNIEnv.DeleteLocalRef (native_p0);
			return __ret;
		}

		/// <summary>
		/// Delegate cache for setGender callbacks.
		/// </summary>
		static Delegate cb_setGender_Lcom_google_ads_AdRequest_Gender_;
#pragma warning disable 169
		static Delegate GetSetGender_Lcom_google_ads_AdRequest_Gender_Handler ()
		{
			if (cb_setGender_Lcom_google_ads_AdRequest_Gender_ == null)
				cb_setGender_Lcom_google_ads_AdRequest_Gender_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetGender_Lcom_google_ads_AdRequest_Gender_);
			return cb_setGender_Lcom_google_ads_AdRequest_Gender_;
		}

		/// <summary>
		/// Java-side entry for setGender. It wraps the enum constant in the nested Gender type
		/// before calling SetGender.
		/// </summary>
		static IntPtr n_SetGender_Lcom_google_ads_AdRequest_Gender_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Google.Ads.AdRequest __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Google.Ads.AdRequest.Gender p0 = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest.Gender> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Google.Ads.AdRequest __ret = __this.SetGender (p0);
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 169

		/// <summary>
		/// Cached ID for setGender, whose parameter is the nested enum written with $ in the
		/// signature.
		/// </summary>
		static IntPtr id_setGender_Lcom_google_ads_AdRequest_Gender_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads']/class[@name='AdRequest']/method[@name='setGender' and count(parameter)=1 and parameter[1][@type='com.google.ads.AdRequest.Gender']]"
		[Register ("setGender", "(Lcom/google/ads/AdRequest$Gender;)Lcom/google/ads/AdRequest;", "GetSetGender_Lcom_google_ads_AdRequest_Gender_Handler")]
		public virtual unsafe global::Com.Google.Ads.AdRequest SetGender (global::Com.Google.Ads.AdRequest.Gender p0)
		{
			if (id_setGender_Lcom_google_ads_AdRequest_Gender_ == IntPtr.Zero)
				id_setGender_Lcom_google_ads_AdRequest_Gender_ = JNIEnv.GetMethodID (class_ref, "setGender", "(Lcom/google/ads/AdRequest$Gender;)Lcom/google/ads/AdRequest;");
			global::Com.Google.Ads.AdRequest __ret;
			// The Gender constant, for example one obtained from Gender.Male, is passed by its
			// existing handle.
			if (GetType () == ThresholdType)
				__ret = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (JNIEnv.CallObjectMethod (Handle, id_setGender_Lcom_google_ads_AdRequest_Gender_, new JValue (p0)), JniHandleOwnership.TransferLocalRef);
			else
				__ret = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setGender", "(Lcom/google/ads/AdRequest$Gender;)Lcom/google/ads/AdRequest;"), new JValue (p0)), JniHandleOwnership.TransferLocalRef);
			return __ret;
		}

		/// <summary>
		/// Delegate cache for setKeywords callbacks.
		/// </summary>
		static Delegate cb_setKeywords_Ljava_util_Set_;
#pragma warning disable 169
		static Delegate GetSetKeywords_Ljava_util_Set_Handler ()
		{
			if (cb_setKeywords_Ljava_util_Set_ == null)
				cb_setKeywords_Ljava_util_Set_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetKeywords_Ljava_util_Set_);
			return cb_setKeywords_Ljava_util_Set_;
		}

		/// <summary>
		/// Java-side entry for setKeywords. It exposes the Java Set as ICollection&lt;string&gt;
		/// and forwards it.
		/// </summary>
		static IntPtr n_SetKeywords_Ljava_util_Set_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Google.Ads.AdRequest __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::System.Collections.Generic.ICollection<string> p0 = JavaSet<string>.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Google.Ads.AdRequest __ret = __this.SetKeywords (p0);
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 169

		/// <summary>
		/// Cached ID for setKeywords(Set). It is separate from the addKeywords ID, though both
		/// methods take a Set.
		/// </summary>
		static IntPtr id_setKeywords_Ljava_util_Set_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads']/class[@name='AdRequest']/method[@name='setKeywords' and count(parameter)=1 and parameter[1][@type='java.util.Set']]"
		[Register ("setKeywords", "(Ljava/util/Set;)Lcom/google/ads/AdRequest;", "GetSetKeywords_Ljava_util_Set_Handler")]
		public virtual unsafe global::Com.Google.Ads.AdRequest SetKeywords (global::System.Collections.Generic.ICollection<string> p0)
		{
			if (id_setKeywords_Ljava_util_Set_ == IntPtr.Zero)
				id_setKeywords_Ljava_util_Set_ = JNIEnv.GetMethodID (class_ref, "setKeywords", "(Ljava/util/Set;)Lcom/google/ads/AdRequest;");
			// Converts the keyword collection to a Java Set local reference, which is deleted
			// after the call.
			IntPtr native_p0 = JavaSet<string>.ToLocalJniHandle (p0);
			global::Com.Google.Ads.AdRequest __ret;
			if (GetType () == ThresholdType)
				__ret = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (JNIEnv.CallObjectMethod (Handle, id_setKeywords_Ljava_util_Set_, new JValue (native_p0)), JniHandleOwnership.TransferLocalRef);
			else
				__ret = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setKeywords", "(Ljava/util/Set;)Lcom/google/ads/AdRequest;"), new JValue (native_p0)), JniHandleOwnership.TransferLocalRef);
			JNIEnv.DeleteLocalRef (native_p0);
			return __ret;
		}

		/// <summary>
		/// Delegate cache for setLocation callbacks.
		/// </summary>
		static Delegate cb_setLocation_Landroid_location_Location_;
#pragma warning disable 169
		static Delegate GetSetLocation_Landroid_location_Location_Handler ()
		{
			if (cb_setLocation_Landroid_location_Location_ == null)
				cb_setLocation_Landroid_location_Location_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetLocation_Landroid_location_Location_);
			return cb_setLocation_Landroid_location_Location_;
		}

		/// <summary>
		/// Java-side entry for setLocation. It wraps the Android Location and calls the managed
		/// method.
		/// </summary>
		static IntPtr n_SetLocation_Landroid_location_Location_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Google.Ads.AdRequest __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Locations.Location p0 = global::Java.Lang.Object.GetObject<global::Android.Locations.Location> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Google.Ads.AdRequest __ret = __this.SetLocation (p0);
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 169

		/// <summary>
		/// Cached ID for setLocation(Location).
		/// </summary>
		static IntPtr id_setLocation_Landroid_location_Location_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads']/class[@name='AdRequest']/method[@name='setLocation' and count(parameter)=1 and parameter[1][@type='android.location.Location']]"
		[Register ("setLocation", "(Landroid/location/Location;)Lcom/google/ads/AdRequest;", "GetSetLocation_Landroid_location_Location_Handler")]
		public virtual unsafe global::Com.Google.Ads.AdRequest SetLocation (global::Android.Locations.Location p0)
		{
			if (id_setLocation_Landroid_location_Location_ == IntPtr.Zero)
				id_setLocation_Landroid_location_Location_ = JNIEnv.GetMethodID (class_ref, "setLocation", "(Landroid/location/Location;)Lcom/google/ads/AdRequest;");
			global::Com.Google.Ads.AdRequest __ret;
			// Only the returned AdRequest reference is taken over. The Location's reference stays
			// with its own wrapper.
			if (GetType () == ThresholdType)
				__ret = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (JNIEnv.CallObjectMethod (Handle, id_setLocation_Landroid_location_Location_, new JValue (p0)), JniHandleOwnership.TransferLocalRef);
			else
				__ret = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setLocation", "(Landroid/location/Location;)Lcom/google/ads/AdRequest;"), new JValue (p0)), JniHandleOwnership.TransferLocalRef);
			return __ret;
		}

		/// <summary>
		/// Delegate cache for setMediationExtras callbacks.
		/// </summary>
		static Delegate cb_setMediationExtras_Ljava_util_Map_;
#pragma warning disable 169
		static Delegate GetSetMediationExtras_Ljava_util_Map_Handler ()
		{
			if (cb_setMediationExtras_Ljava_util_Map_ == null)
				cb_setMediationExtras_Ljava_util_Map_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetMediationExtras_Ljava_util_Map_);
			return cb_setMediationExtras_Ljava_util_Map_;
		}

		/// <summary>
		/// Java-side entry for setMediationExtras. It wraps the incoming Map as an IDictionary and
		/// forwards it.
		/// </summary>
		static IntPtr n_SetMediationExtras_Ljava_util_Map_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Google.Ads.AdRequest __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::System.Collections.Generic.IDictionary<string, global::Java.Lang.Object> p0 = JavaDictionary<string, global::Java.Lang.Object>.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Google.Ads.AdRequest __ret = __this.SetMediationExtras (p0);
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 169

		/// <summary>
		/// Cached ID for setMediationExtras(Map). It is separate from the setExtras ID, though both
		/// methods take a Map.
		/// </summary>
		static IntPtr id_setMediationExtras_Ljava_util_Map_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads']/class[@name='AdRequest']/method[@name='setMediationExtras' and count(parameter)=1 and parameter[1][@type='java.util.Map']]"
		[Register ("setMediationExtras", "(Ljava/util/Map;)Lcom/google/ads/AdRequest;", "GetSetMediationExtras_Ljava_util_Map_Handler")]
		public virtual unsafe global::Com.Google.Ads.AdRequest SetMediationExtras (global::System.Collections.Generic.IDictionary<string, global::Java.Lang.Object> p0)
		{
			if (id_setMediationExtras_Ljava_util_Map_ == IntPtr.Zero)
				id_setMediationExtras_Ljava_util_Map_ = JNIEnv.GetMethodID (class_ref, "setMediationExtras", "(Ljava/util/Map;)Lcom/google/ads/AdRequest;");
			// Builds a java.util.Map local reference from the dictionary, and the delete after the
			// call releases it.
			IntPtr native_p0 = JavaDictionary<string, global::Java.Lang.Object>.ToLocalJniHandle (p0);
			global::Com.Google.Ads.AdRequest __ret;
			if (GetType () == ThresholdType)
				__ret = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (JNIEnv.CallObjectMethod (Handle, id_setMediationExtras_Ljava_util_Map_, new JValue (native_p0)), JniHandleOwnership.TransferLocalRef);
			else
				__ret = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setMediationExtras", "(Ljava/util/Map;)Lcom/google/ads/AdRequest;"), new JValue (native_p0)), JniHandleOwnership.TransferLocalRef);
			JNIEnv.DeleteLocalRef (native_p0);
			return __ret;
		}

		/// <summary>
		/// Delegate cache for setNetworkExtras callbacks, whose argument has the NetworkExtras
		/// interface type.
		/// </summary>
		static Delegate cb_setNetworkExtras_Lcom_google_ads_mediation_NetworkExtras_;
#pragma warning disable 169
		static Delegate GetSetNetworkExtras_Lcom_google_ads_mediation_NetworkExtras_Handler ()
		{
			if (cb_setNetworkExtras_Lcom_google_ads_mediation_NetworkExtras_ == null)
				cb_setNetworkExtras_Lcom_google_ads_mediation_NetworkExtras_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetNetworkExtras_Lcom_google_ads_mediation_NetworkExtras_);
			return cb_setNetworkExtras_Lcom_google_ads_mediation_NetworkExtras_;
		}

		static IntPtr n_SetNetworkExtras_Lcom_google_ads_mediation_NetworkExtras_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Google.Ads.AdRequest __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// GetObject produces the INetworkExtras wrapper for the incoming reference and leaves
			// the reference itself with the caller.
			global::Com.Google.Ads.Mediation.INetworkExtras p0 = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.Mediation.INetworkExtras> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Google.Ads.AdRequest __ret = __this.SetNetworkExtras (p0);
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 169

		/// <summary>
		/// Cached ID for setNetworkExtras, whose parameter names a Java interface in the mediation
		/// package.
		/// </summary>
		static IntPtr id_setNetworkExtras_Lcom_google_ads_mediation_NetworkExtras_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads']/class[@name='AdRequest']/method[@name='setNetworkExtras' and count(parameter)=1 and parameter[1][@type='com.google.ads.mediation.NetworkExtras']]"
		[Register ("setNetworkExtras", "(Lcom/google/ads/mediation/NetworkExtras;)Lcom/google/ads/AdRequest;", "GetSetNetworkExtras_Lcom_google_ads_mediation_NetworkExtras_Handler")]
		public virtual unsafe global::Com.Google.Ads.AdRequest SetNetworkExtras (global::Com.Google.Ads.Mediation.INetworkExtras p0)
		{
			if (id_setNetworkExtras_Lcom_google_ads_mediation_NetworkExtras_ == IntPtr.Zero)
				id_setNetworkExtras_Lcom_google_ads_mediation_NetworkExtras_ = JNIEnv.GetMethodID (class_ref, "setNetworkExtras", "(Lcom/google/ads/mediation/NetworkExtras;)Lcom/google/ads/AdRequest;");
			global::Com.Google.Ads.AdRequest __ret;
			// The interface value is passed by its handle in a JValue. Nothing is created here, so
			// nothing needs deleting.
			if (GetType () == ThresholdType)
				__ret = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (JNIEnv.CallObjectMethod (Handle, id_setNetworkExtras_Lcom_google_ads_mediation_NetworkExtras_, new JValue (p0)), JniHandleOwnership.TransferLocalRef);
			else
				__ret = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setNetworkExtras", "(Lcom/google/ads/mediation/NetworkExtras;)Lcom/google/ads/AdRequest;"), new JValue (p0)), JniHandleOwnership.TransferLocalRef);
			return __ret;
		}

		/// <summary>
		/// Delegate cache for setPlusOneOptOut callbacks. The bool in the Func is the Java boolean
		/// argument.
		/// </summary>
		static Delegate cb_setPlusOneOptOut_Z;
#pragma warning disable 169
		static Delegate GetSetPlusOneOptOut_ZHandler ()
		{
			if (cb_setPlusOneOptOut_Z == null)
				cb_setPlusOneOptOut_Z = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool, IntPtr>) n_SetPlusOneOptOut_Z);
			return cb_setPlusOneOptOut_Z;
		}

		/// <summary>
		/// Java-side entry for setPlusOneOptOut. The boolean arrives as a bool and needs no
		/// conversion.
		/// </summary>
		static IntPtr n_SetPlusOneOptOut_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Google.Ads.AdRequest __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Google.Ads.AdRequest __ret = __this.SetPlusOneOptOut (p0);
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 169

		/// <summary>
		/// Cached ID for setPlusOneOptOut(boolean), where Z is the JNI code for boolean.
		/// </summary>
		static IntPtr id_setPlusOneOptOut_Z;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads']/class[@name='AdRequest']/method[@name='setPlusOneOptOut' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setPlusOneOptOut", "(Z)Lcom/google/ads/AdRequest;", "GetSetPlusOneOptOut_ZHandler")]
		public virtual unsafe global::Com.Google.Ads.AdRequest SetPlusOneOptOut (bool p0)
		{
			if (id_setPlusOneOptOut_Z == IntPtr.Zero)
				id_setPlusOneOptOut_Z = JNIEnv.GetMethodID (class_ref, "setPlusOneOptOut", "(Z)Lcom/google/ads/AdRequest;");
			// A bool JValue carries the primitive value itself, so each branch can return straight
			// away.
			if (GetType () == ThresholdType)
				return global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (JNIEnv.CallObjectMethod (Handle, id_setPlusOneOptOut_Z, new JValue (p0)), JniHandleOwnership.TransferLocalRef);
			else
				return global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setPlusOneOptOut", "(Z)Lcom/google/ads/AdRequest;"), new JValue (p0)), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Delegate cache for setTestDevices callbacks.
		/// </summary>
		static Delegate cb_setTestDevices_Ljava_util_Set_;
#pragma warning disable 169
		static Delegate GetSetTestDevices_Ljava_util_Set_Handler ()
		{
			if (cb_setTestDevices_Ljava_util_Set_ == null)
				cb_setTestDevices_Ljava_util_Set_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetTestDevices_Ljava_util_Set_);
			return cb_setTestDevices_Ljava_util_Set_;
		}

		/// <summary>
		/// Java-side entry for setTestDevices. The Set argument is exposed as
		/// ICollection&lt;string&gt;.
		/// </summary>
		static IntPtr n_SetTestDevices_Ljava_util_Set_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Google.Ads.AdRequest __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::System.Collections.Generic.ICollection<string> p0 = JavaSet<string>.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Google.Ads.AdRequest __ret = __this.SetTestDevices (p0);
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 169

		/// <summary>
		/// Cached ID for setTestDevices(Set).
		/// </summary>
		static IntPtr id_setTestDevices_Ljava_util_Set_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads']/class[@name='AdRequest']/method[@name='setTestDevices' and count(parameter)=1 and parameter[1][@type='java.util.Set']]"
		[Register ("setTestDevices", "(Ljava/util/Set;)Lcom/google/ads/AdRequest;", "GetSetTestDevices_Ljava_util_Set_Handler")]
		public virtual unsafe global::Com.Google.Ads.AdRequest SetTestDevices (global::System.Collections.Generic.ICollection<string> p0)
		{
			if (id_setTestDevices_Ljava_util_Set_ == IntPtr.Zero)
				id_setTestDevices_Ljava_util_Set_ = JNIEnv.GetMethodID (class_ref, "setTestDevices", "(Ljava/util/Set;)Lcom/google/ads/AdRequest;");
			// Turns the collection of device IDs into a Java Set local reference, which is removed
			// after the call.
			IntPtr native_p0 = JavaSet<string>.ToLocalJniHandle (p0);
			global::Com.Google.Ads.AdRequest __ret;
			if (GetType () == ThresholdType)
				__ret = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (JNIEnv.CallObjectMethod (Handle, id_setTestDevices_Ljava_util_Set_, new JValue (native_p0)), JniHandleOwnership.TransferLocalRef);
			else
				__ret = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setTestDevices", "(Ljava/util/Set;)Lcom/google/ads/AdRequest;"), new JValue (native_p0)), JniHandleOwnership.TransferLocalRef);
			JNIEnv.DeleteLocalRef (native_p0);
			return __ret;
		}

		/// <summary>
		/// Delegate cache for setTesting callbacks.
		/// </summary>
		static Delegate cb_setTesting_Z;
#pragma warning disable 169
		static Delegate GetSetTesting_ZHandler ()
		{
			if (cb_setTesting_Z == null)
				cb_setTesting_Z = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool, IntPtr>) n_SetTesting_Z);
			return cb_setTesting_Z;
		}

		/// <summary>
		/// Java-side entry for setTesting. It forwards the bool to the managed method.
		/// </summary>
		static IntPtr n_SetTesting_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Google.Ads.AdRequest __this = global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Google.Ads.AdRequest __ret = __this.SetTesting (p0);
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 169

		/// <summary>
		/// Cached ID for setTesting(boolean).
		/// </summary>
		static IntPtr id_setTesting_Z;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads']/class[@name='AdRequest']/method[@name='setTesting' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setTesting", "(Z)Lcom/google/ads/AdRequest;", "GetSetTesting_ZHandler")]
		public virtual unsafe global::Com.Google.Ads.AdRequest SetTesting (bool p0)
		{
			if (id_setTesting_Z == IntPtr.Zero)
				id_setTesting_Z = JNIEnv.GetMethodID (class_ref, "setTesting", "(Z)Lcom/google/ads/AdRequest;");
			// Same dispatch choice as the other instance members. The result is whatever AdRequest
			// the Java method returns.
			if (GetType () == ThresholdType)
				return global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (JNIEnv.CallObjectMethod (Handle, id_setTesting_Z, new JValue (p0)), JniHandleOwnership.TransferLocalRef);
			else
				return global::Java.Lang.Object.GetObject<global::Com.Google.Ads.AdRequest> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setTesting", "(Z)Lcom/google/ads/AdRequest;"), new JValue (p0)), JniHandleOwnership.TransferLocalRef);
		}
		// Metadata.xml XPath class reference: path="/api/package[@name='com.google.ads']/class[@name='AdRequest.ErrorCode']"
		[global::Android.Runtime.Register ("com/google/ads/AdRequest$ErrorCode", DoNotGenerateAcw=true)]
		public sealed class ErrorCode : global::Java.Lang.Enum {
			/// <summary>
			/// Each ErrorCode constant is a static property that reads the matching Java static
			/// field. Because the constructor takes an existing reference, ErrorCode wrappers come
			/// only from Java.
			/// </summary>
			[Register ("INTERNAL_ERROR")]
			public static  Com.Google.Ads.AdRequest.ErrorCode InternalError {
				// Metadata.xml XPath field reference: path="/api/package[@name='com.google.ads']/class[@name='AdRequest.ErrorCode']/field[@name='INTERNAL_ERROR']"
				get {
					// Resolved against ErrorCode's own class_ref, not the outer AdRequest's,
					// because the field lives in the nested Java class.
					if (INTERNAL_ERROR_jfieldId == IntPtr.Zero)
						INTERNAL_ERROR_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "INTERNAL_ERROR", "Lcom/google/ads/AdRequest$ErrorCode;");
					// Each get reads the static field again. GetObject takes over the local
					// reference and returns the managed wrapper for that constant.
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, INTERNAL_ERROR_jfieldId);
					return global::Java.Lang.Object.GetObject<Com.Google.Ads.AdRequest.ErrorCode> (__ret, JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (INTERNAL_ERROR_jfieldId == IntPtr.Zero)
						INTERNAL_ERROR_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "INTERNAL_ERROR", "Lcom/google/ads/AdRequest$ErrorCode;");
					// A new local reference to the value's Java object is made for SetStaticField
					// and deleted right after, because the field keeps its own reference.
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					JNIEnv.SetStaticField (class_ref, INTERNAL_ERROR_jfieldId, native_value);
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
			/// <summary>
			/// Field ID shared by the InternalError getter and setter.
			/// </summary>
			static IntPtr INTERNAL_ERROR_jfieldId;

			[Register ("INVALID_REQUEST")]
			public static  Com.Google.Ads.AdRequest.ErrorCode InvalidRequest {
				// Metadata.xml XPath field reference: path="/api/package[@name='com.google.ads']/class[@name='AdRequest.ErrorCode']/field[@name='INVALID_REQUEST']"
				get {
					if (INVALID_REQUEST_jfieldId == IntPtr.Zero)
						INVALID_REQUEST_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "INVALID_REQUEST", "Lcom/google/ads/AdRequest$ErrorCode;");
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, INVALID_REQUEST_jfieldId);
					return global::Java.Lang.Object.GetObject<Com.Google.Ads.AdRequest.ErrorCode> (__ret, JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (INVALID_REQUEST_jfieldId == IntPtr.Zero)
						INVALID_REQUEST_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "INVALID_REQUEST", "Lcom/google/ads/AdRequest$ErrorCode;");
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					JNIEnv.SetStaticField (class_ref, INVALID_REQUEST_jfieldId, native_value);
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
			/// <summary>
			/// Field ID shared by the InvalidRequest getter and setter.
			/// </summary>
			static IntPtr INVALID_REQUEST_jfieldId;

			[Register ("NETWORK_ERROR")]
			public static  Com.Google.Ads.AdRequest.ErrorCode NetworkError {
				// Metadata.xml XPath field reference: path="/api/package[@name='com.google.ads']/class[@name='AdRequest.ErrorCode']/field[@name='NETWORK_ERROR']"
				get {
					if (NETWORK_ERROR_jfieldId == IntPtr.Zero)
						NETWORK_ERROR_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "NETWORK_ERROR", "Lcom/google/ads/AdRequest$ErrorCode;");
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, NETWORK_ERROR_jfieldId);
					return global::Java.Lang.Object.GetObject<Com.Google.Ads.AdRequest.ErrorCode> (__ret, JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (NETWORK_ERROR_jfieldId == IntPtr.Zero)
						NETWORK_ERROR_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "NETWORK_ERROR", "Lcom/google/ads/AdRequest$ErrorCode;");
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					JNIEnv.SetStaticField (class_ref, NETWORK_ERROR_jfieldId, native_value);
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
			/// <summary>
			/// Field ID shared by the NetworkError getter and setter.
			/// </summary>
			static IntPtr NETWORK_ERROR_jfieldId;

			[Register ("NO_FILL")]
			public static  Com.Google.Ads.AdRequest.ErrorCode NoFill {
				// Metadata.xml XPath field reference: path="/api/package[@name='com.google.ads']/class[@name='AdRequest.ErrorCode']/field[@name='NO_FILL']"
				get {
					if (NO_FILL_jfieldId == IntPtr.Zero)
						NO_FILL_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "NO_FILL", "Lcom/google/ads/AdRequest$ErrorCode;");
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, NO_FILL_jfieldId);
					return global::Java.Lang.Object.GetObject<Com.Google.Ads.AdRequest.ErrorCode> (__ret, JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (NO_FILL_jfieldId == IntPtr.Zero)
						NO_FILL_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "NO_FILL", "Lcom/google/ads/AdRequest$ErrorCode;");
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					JNIEnv.SetStaticField (class_ref, NO_FILL_jfieldId, native_value);
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
			/// <summary>
			/// Field ID shared by the NoFill getter and setter.
			/// </summary>
			static IntPtr NO_FILL_jfieldId;

			/// <summary>
			/// The new modifier hides a same-named inherited member. This gives ErrorCode its own
			/// cached handle, so its lookups resolve against the nested Java class.
			/// </summary>
			internal static new IntPtr java_class_handle;
			/// <summary>
			/// Looked up by the nested name with $, which is the JNI form for a nested class.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/google/ads/AdRequest$ErrorCode", ref java_class_handle);
				}
			}

			/// <summary>
			/// Points ThresholdClass at ErrorCode's Java class. The class is sealed, so there is no
			/// subclass to dispatch around.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			/// <summary>
			/// Because ErrorCode is sealed, GetType() on any instance equals this type.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return typeof (ErrorCode); }
			}

			/// <summary>
			/// Internal, so code outside this assembly cannot construct instances. Wrappers come
			/// from Java references handed out by the properties, ValueOf and Values.
			/// </summary>
			internal ErrorCode (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Cached ID for valueOf. It is looked up with GetStaticMethodID because the Java
			/// method is static.
			/// </summary>
			static IntPtr id_valueOf_Ljava_lang_String_;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads']/class[@name='AdRequest.ErrorCode']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("valueOf", "(Ljava/lang/String;)Lcom/google/ads/AdRequest$ErrorCode;", "")]
			public static unsafe Com.Google.Ads.AdRequest.ErrorCode ValueOf (string p0)
			{
				if (id_valueOf_Ljava_lang_String_ == IntPtr.Zero)
					id_valueOf_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "valueOf", "(Ljava/lang/String;)Lcom/google/ads/AdRequest$ErrorCode;");
				// The name to look up goes to Java as a new local string reference, which is
				// deleted once the call returns.
				IntPtr native_p0 = JNIEnv.NewString (p0);
				// CallStaticObjectMethod runs on the class rather than an instance, so there is no
				// ThresholdType branch. For example, ValueOf("NO_FILL") wraps the same Java
				// constant that the NoFill property reads.
				global::Com.Google.Ads.AdRequest.ErrorCode __ret = global::Java.Lang.Object.GetObject<Com.Google.Ads.AdRequest.ErrorCode> (JNIEnv.CallStaticObjectMethod  (class_ref, id_valueOf_Ljava_lang_String_, new JValue (native_p0)), JniHandleOwnership.TransferLocalRef);
				JNIEnv.DeleteLocalRef (native_p0);
				return __ret;
			}

			/// <summary>
			/// Cached static-method ID for values.
			/// </summary>
			static IntPtr id_values;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads']/class[@name='AdRequest.ErrorCode']/method[@name='values' and count(parameter)=0]"
			[Register ("values", "()[Lcom/google/ads/AdRequest$ErrorCode;", "")]
			public static unsafe Com.Google.Ads.AdRequest.ErrorCode[] Values ()
			{
				if (id_values == IntPtr.Zero)
					id_values = JNIEnv.GetStaticMethodID (class_ref, "values", "()[Lcom/google/ads/AdRequest$ErrorCode;");
				// GetArray converts the returned Java array into a managed ErrorCode array.
				// TransferLocalRef lets it release the array reference afterwards.
				return (Com.Google.Ads.AdRequest.ErrorCode[]) JNIEnv.GetArray (JNIEnv.CallStaticObjectMethod  (class_ref, id_values), JniHandleOwnership.TransferLocalRef, typeof (Com.Google.Ads.AdRequest.ErrorCode));
			}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.google.ads']/class[@name='AdRequest.Gender']"
		[global::Android.Runtime.Register ("com/google/ads/AdRequest$Gender", DoNotGenerateAcw=true)]
		public sealed class Gender : global::Java.Lang.Enum {
			/// <summary>
			/// Gender follows ErrorCode's layout: constants read from Java static fields, an
			/// internal constructor, and static ValueOf and Values. These wrappers are what
			/// GetGender returns and SetGender accepts.
			/// </summary>
			[Register ("FEMALE")]
			public static  Com.Google.Ads.AdRequest.Gender Female {
				// Metadata.xml XPath field reference: path="/api/package[@name='com.google.ads']/class[@name='AdRequest.Gender']/field[@name='FEMALE']"
				get {
					// Resolved against Gender's own class_ref, which is the nested Java enum
					// class.
					if (FEMALE_jfieldId == IntPtr.Zero)
						FEMALE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "FEMALE", "Lcom/google/ads/AdRequest$Gender;");
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, FEMALE_jfieldId);
					return global::Java.Lang.Object.GetObject<Com.Google.Ads.AdRequest.Gender> (__ret, JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (FEMALE_jfieldId == IntPtr.Zero)
						FEMALE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "FEMALE", "Lcom/google/ads/AdRequest$Gender;");
					// As in ErrorCode, a local reference is made for the write and freed straight
					// after.
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					JNIEnv.SetStaticField (class_ref, FEMALE_jfieldId, native_value);
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
			/// <summary>
			/// Field ID shared by the Female getter and setter.
			/// </summary>
			static IntPtr FEMALE_jfieldId;

			[Register ("MALE")]
			public static  Com.Google.Ads.AdRequest.Gender Male {
				// Metadata.xml XPath field reference: path="/api/package[@name='com.google.ads']/class[@name='AdRequest.Gender']/field[@name='MALE']"
				get {
					if (MALE_jfieldId == IntPtr.Zero)
						MALE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "MALE", "Lcom/google/ads/AdRequest$Gender;");
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, MALE_jfieldId);
					return global::Java.Lang.Object.GetObject<Com.Google.Ads.AdRequest.Gender> (__ret, JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (MALE_jfieldId == IntPtr.Zero)
						MALE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "MALE", "Lcom/google/ads/AdRequest$Gender;");
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					JNIEnv.SetStaticField (class_ref, MALE_jfieldId, native_value);
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
			/// <summary>
			/// Field ID shared by the Male getter and setter.
			/// </summary>
			static IntPtr MALE_jfieldId;

			[Register ("UNKNOWN")]
			public static  Com.Google.Ads.AdRequest.Gender Unknown {
				// Metadata.xml XPath field reference: path="/api/package[@name='com.google.ads']/class[@name='AdRequest.Gender']/field[@name='UNKNOWN']"
				get {
					if (UNKNOWN_jfieldId == IntPtr.Zero)
						UNKNOWN_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "UNKNOWN", "Lcom/google/ads/AdRequest$Gender;");
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, UNKNOWN_jfieldId);
					return global::Java.Lang.Object.GetObject<Com.Google.Ads.AdRequest.Gender> (__ret, JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (UNKNOWN_jfieldId == IntPtr.Zero)
						UNKNOWN_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "UNKNOWN", "Lcom/google/ads/AdRequest$Gender;");
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					JNIEnv.SetStaticField (class_ref, UNKNOWN_jfieldId, native_value);
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
			/// <summary>
			/// Field ID shared by the Unknown getter and setter.
			/// </summary>
			static IntPtr UNKNOWN_jfieldId;

			/// <summary>
			/// Hides the inherited member so that Gender caches its own class handle, separate from
			/// those of AdRequest and ErrorCode.
			/// </summary>
			internal static new IntPtr java_class_handle;
			/// <summary>
			/// Finds the nested Gender class on first use and reuses the stored handle afterwards.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/google/ads/AdRequest$Gender", ref java_class_handle);
				}
			}

			/// <summary>
			/// Gender is sealed, so the ThresholdClass and ThresholdType pair has no subclass to
			/// tell apart.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (Gender); }
			}

			/// <summary>
			/// Internal, so Gender wrappers are made only from Java references, such as those from
			/// GetGender, the static properties, ValueOf and Values.
			/// </summary>
			internal Gender (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Separate from ErrorCode's valueOf ID, because each method lives in its own class and
			/// resolves against its own class_ref.
			/// </summary>
			static IntPtr id_valueOf_Ljava_lang_String_;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads']/class[@name='AdRequest.Gender']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("valueOf", "(Ljava/lang/String;)Lcom/google/ads/AdRequest$Gender;", "")]
			public static unsafe Com.Google.Ads.AdRequest.Gender ValueOf (string p0)
			{
				if (id_valueOf_Ljava_lang_String_ == IntPtr.Zero)
					id_valueOf_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "valueOf", "(Ljava/lang/String;)Lcom/google/ads/AdRequest$Gender;");
				// The lookup name becomes a local Java string, which is freed after the static
				// call.
				IntPtr native_p0 = JNIEnv.NewString (p0);
				// For example, ValueOf("MALE") returns a wrapper for the constant that the Male
				// property reads. GetObject takes over the returned reference.
				global::Com.Google.Ads.AdRequest.Gender __ret = global::Java.Lang.Object.GetObject<Com.Google.Ads.AdRequest.Gender> (JNIEnv.CallStaticObjectMethod  (class_ref, id_valueOf_Ljava_lang_String_, new JValue (native_p0)), JniHandleOwnership.TransferLocalRef);
				JNIEnv.DeleteLocalRef (native_p0);
				return __ret;
			}

			/// <summary>
			/// Cached static-method ID for Gender.values.
			/// </summary>
			static IntPtr id_values;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.ads']/class[@name='AdRequest.Gender']/method[@name='values' and count(parameter)=0]"
			[Register ("values", "()[Lcom/google/ads/AdRequest$Gender;", "")]
			public static unsafe Com.Google.Ads.AdRequest.Gender[] Values ()
			{
				if (id_values == IntPtr.Zero)
					id_values = JNIEnv.GetStaticMethodID (class_ref, "values", "()[Lcom/google/ads/AdRequest$Gender;");
				// Builds a managed Gender array from the Java array returned by values(), which
				// lists Java enum constants in declaration order.
				return (Com.Google.Ads.AdRequest.Gender[]) JNIEnv.GetArray (JNIEnv.CallStaticObjectMethod  (class_ref, id_values), JniHandleOwnership.TransferLocalRef, typeof (Com.Google.Ads.AdRequest.Gender));
			}
		}

	}
}
