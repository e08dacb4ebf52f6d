/*
 * Exposes the Java class com/java/libwifiudpdatagram/BuildConfig to C#. Its string and int
 * constants are copied in as compile-time values, while Debug asks the Java side for the value on
 * every read. The shared _members instance resolves the Java class once. It then backs the class
 * handle, the Debug field read and the parameterless constructor.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;

namespace Com.Java.Libwifiudpdatagram {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.java.libwifiudpdatagram']/class[@name='BuildConfig']"
	[global::Android.Runtime.Register ("com/java/libwifiudpdatagram/BuildConfig", DoNotGenerateAcw=true)]
	public sealed class BuildConfig : global::Java.Lang.Object {

		/// <summary>
		/// Raw JNI handle of the Java class, taken from the peer type that _members resolved for
		/// the registered class name; ThresholdClass hands it to the Java.Lang.Object base.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java object that already exists; transfer tells the base class whether it takes
		/// over the given reference or leaves it with the caller.
		/// </summary>
		internal BuildConfig (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Shared by every instance; the class name must match the Register attribute above, or
		/// field reads and constructor lookups fail.
		/// </summary>
		internal static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/java/libwifiudpdatagram/BuildConfig", typeof (BuildConfig));
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.java.libwifiudpdatagram']/class[@name='BuildConfig']/field[@name='APPLICATION_ID']"
		[Register ("APPLICATION_ID")]
		public const string ApplicationId = (string) "com.java.libwifiudpdatagram";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.java.libwifiudpdatagram']/class[@name='BuildConfig']/field[@name='BUILD_TYPE']"
		[Register ("BUILD_TYPE")]
		public const string BuildType = (string) "debug";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.java.libwifiudpdatagram']/class[@name='BuildConfig']/field[@name='DEBUG']"
		[Register ("DEBUG")]
		public static bool Debug {
			get {
				// "DEBUG.Z" joins the field name to its JNI type signature, where Z means boolean;
				// unlike the const members, this value is fetched through JNI on each get.
				bool __ret = _members.StaticFields.GetBooleanValue ("DEBUG.Z");
				return __ret;
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.java.libwifiudpdatagram']/class[@name='BuildConfig']/field[@name='FLAVOR']"
		[Register ("FLAVOR")]
		public const string Flavor = (string) "";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.java.libwifiudpdatagram']/class[@name='BuildConfig']/field[@name='VERSION_CODE']"
		[Register ("VERSION_CODE")]
		public const int VersionCode = (int) 1;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.java.libwifiudpdatagram']/class[@name='BuildConfig']/field[@name='VERSION_NAME']"
		[Register ("VERSION_NAME")]
		public const string VersionName = (string) "1.0";

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.java.libwifiudpdatagram']/class[@name='BuildConfig']/constructor[@name='BuildConfig' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe BuildConfig () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A Java handle is already attached to this peer, so the method returns and no second
			// Java object is created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Start, SetHandle and Finish must run in this order: the new Java object's local
				// reference is handed to this peer before construction completes.
				var __o = _members.InstanceMethods.StartCreateInstance ("()V", this.GetType (), null);
				SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}
	}
}
