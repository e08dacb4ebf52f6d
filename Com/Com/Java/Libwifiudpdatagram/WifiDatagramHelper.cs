/*
 * Lets C# create and drive the Java class com/java/libwifiudpdatagram/WifiDatagramHelper, built
 * from a Context, an IP string and a port. Calls from C# go out through _members.InstanceMethods,
 * which finds each Java method by name plus JNI signature and invokes it on this object's handle.
 * Each Register attribute also names a static Get...Handler method; its cached delegate lets Java
 * call the matching n_ method. That method then runs the virtual C# member, so a managed subclass
 * override also takes effect when Java calls the method. The handler delegates are static fields
 * shared by all instances.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;

namespace Com.Java.Libwifiudpdatagram {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.java.libwifiudpdatagram']/class[@name='WifiDatagramHelper']"
	[global::Android.Runtime.Register ("com/java/libwifiudpdatagram/WifiDatagramHelper", DoNotGenerateAcw=true)]
	public class WifiDatagramHelper : global::Java.Lang.Object {

		/// <summary>
		/// Cached callback delegate; null until GetConnectedToMachineHandler first runs, then
		/// reused for every later request.
		/// </summary>
		static Delegate cb_connectedToMachine;
#pragma warning disable 0169
		static Delegate GetConnectedToMachineHandler ()
		{
			// The null check uses no lock, so two threads racing here may each create a delegate;
			// both forward to the same n_ConnectedToMachine.
			if (cb_connectedToMachine == null)
				cb_connectedToMachine = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_ConnectedToMachine);
			return cb_connectedToMachine;
		}

		/// <summary>
		/// Java calls this through the cached delegate with raw JNI pointers. GetObject returns the
		/// managed peer for native__this without taking ownership of that reference
		/// (DoNotTransfer), and the call then goes through the virtual ConnectedToMachine.
		/// </summary>
		static bool n_ConnectedToMachine (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Java.Libwifiudpdatagram.WifiDatagramHelper __this = global::Java.Lang.Object.GetObject<global::Com.Java.Libwifiudpdatagram.WifiDatagramHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.ConnectedToMachine ();
		}
#pragma warning restore 0169

		static Delegate cb_setAmplitude_I;
#pragma warning disable 0169
		static Delegate GetSetAmplitude_IHandler ()
		{
			if (cb_setAmplitude_I == null)
				cb_setAmplitude_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetAmplitude_I);
			return cb_setAmplitude_I;
		}

		/// <summary>
		/// Same lookup as n_ConnectedToMachine; the Java int arrives unchanged as amp.
		/// </summary>
		static void n_SetAmplitude_I (IntPtr jnienv, IntPtr native__this, int amp)
		{
			global::Com.Java.Libwifiudpdatagram.WifiDatagramHelper __this = global::Java.Lang.Object.GetObject<global::Com.Java.Libwifiudpdatagram.WifiDatagramHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetAmplitude (amp);
		}
#pragma warning restore 0169

		static Delegate cb_setFrequency_I;
#pragma warning disable 0169
		static Delegate GetSetFrequency_IHandler ()
		{
			if (cb_setFrequency_I == null)
				cb_setFrequency_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetFrequency_I);
			return cb_setFrequency_I;
		}

		/// <summary>
		/// The Java int is passed on unchanged as freq to the virtual SetFrequency.
		/// </summary>
		static void n_SetFrequency_I (IntPtr jnienv, IntPtr native__this, int freq)
		{
			global::Com.Java.Libwifiudpdatagram.WifiDatagramHelper __this = global::Java.Lang.Object.GetObject<global::Com.Java.Libwifiudpdatagram.WifiDatagramHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetFrequency (freq);
		}
#pragma warning restore 0169

		static Delegate cb_setPaused_Z;
#pragma warning disable 0169
		static Delegate GetSetPaused_ZHandler ()
		{
			if (cb_setPaused_Z == null)
				cb_setPaused_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetPaused_Z);
			return cb_setPaused_Z;
		}

		/// <summary>
		/// The Java boolean (JNI Z) arrives as a C# bool and goes to the virtual SetPaused.
		/// </summary>
		static void n_SetPaused_Z (IntPtr jnienv, IntPtr native__this, bool _paused)
		{
			global::Com.Java.Libwifiudpdatagram.WifiDatagramHelper __this = global::Java.Lang.Object.GetObject<global::Com.Java.Libwifiudpdatagram.WifiDatagramHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetPaused (_paused);
		}
#pragma warning restore 0169

		static Delegate cb_setRunning_Z;
#pragma warning disable 0169
		static Delegate GetSetRunning_ZHandler ()
		{
			if (cb_setRunning_Z == null)
				cb_setRunning_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetRunning_Z);
			return cb_setRunning_Z;
		}

		/// <summary>
		/// Forwards the Java boolean to the virtual SetRunning on the managed peer.
		/// </summary>
		static void n_SetRunning_Z (IntPtr jnienv, IntPtr native__this, bool on)
		{
			global::Com.Java.Libwifiudpdatagram.WifiDatagramHelper __this = global::Java.Lang.Object.GetObject<global::Com.Java.Libwifiudpdatagram.WifiDatagramHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetRunning (on);
		}
#pragma warning restore 0169

		static Delegate cb_setTime_I;
#pragma warning disable 0169
		static Delegate GetSetTime_IHandler ()
		{
			if (cb_setTime_I == null)
				cb_setTime_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetTime_I);
			return cb_setTime_I;
		}

		/// <summary>
		/// Forwards the Java int to the virtual SetTime on the managed peer.
		/// </summary>
		static void n_SetTime_I (IntPtr jnienv, IntPtr native__this, int time)
		{
			global::Com.Java.Libwifiudpdatagram.WifiDatagramHelper __this = global::Java.Lang.Object.GetObject<global::Com.Java.Libwifiudpdatagram.WifiDatagramHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetTime (time);
		}
#pragma warning restore 0169

		/// <summary>
		/// JNI handle of the Java class that _members resolved; ThresholdClass passes it to the
		/// Java.Lang.Object base.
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
		/// Wraps an existing Java object; protected, so only this class and its subclasses can use
		/// this way of wrapping one.
		/// </summary>
		protected WifiDatagramHelper (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Class name must match the Register attribute; every method lookup and the callback
		/// registration go through this one instance.
		/// </summary>
		internal static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/java/libwifiudpdatagram/WifiDatagramHelper", typeof (WifiDatagramHelper));
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.java.libwifiudpdatagram']/class[@name='WifiDatagramHelper']/constructor[@name='WifiDatagramHelper' and count(parameter)=3 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='int']]"
		[Register (".ctor", "(Landroid/content/Context;Ljava/lang/String;I)V", "")]
		public unsafe WifiDatagramHelper (global::Android.Content.Context context, string ip, int port) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A Java object is already bound to this peer, so the method returns instead of
			// building another.
			if (Handle != IntPtr.Zero)
				return;

			// The ip string becomes a JNI local reference. The finally block deletes it even when
			// construction throws, so no local reference is left behind.
			IntPtr native_ip = JNIEnv.NewString (ip);
			try {
				// Arguments are laid out on the stack in the Java parameter order Context, String,
				// int. A null context is passed to Java as a null reference (IntPtr.Zero).
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue (native_ip);
				__args [2] = new JniArgumentValue (port);
				// The signature string must match the Java constructor exactly. The new object's
				// local reference goes to this peer before FinishCreateInstance completes
				// construction with the same arguments.
				var __o = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;Ljava/lang/String;I)V", this.GetType (), __args);
				SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;Ljava/lang/String;I)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_ip);
				// Keeps the managed context alive until here, because only its raw Handle was
				// copied into the argument array.
				GC.KeepAlive (context);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.java.libwifiudpdatagram']/class[@name='WifiDatagramHelper']/method[@name='connectedToMachine' and count(parameter)=0]"
		[Register ("connectedToMachine", "()Z", "GetConnectedToMachineHandler")]
		public virtual unsafe bool ConnectedToMachine ()
		{
			try {
				// "()Z" means no arguments and a boolean result; a virtual invoke lets an
				// overriding Java subclass method run.
				bool __ret = _members.InstanceMethods.InvokeVirtualBooleanMethod ("connectedToMachine.()Z", this, null);
				return __ret;
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.java.libwifiudpdatagram']/class[@name='WifiDatagramHelper']/method[@name='setAmplitude' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setAmplitude", "(I)V", "GetSetAmplitude_IHandler")]
		public virtual unsafe void SetAmplitude (int amp)
		{
			try {
				// Single int argument for the "(I)V" signature: one int in, nothing returned.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (amp);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setAmplitude.(I)V", this, __args);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.java.libwifiudpdatagram']/class[@name='WifiDatagramHelper']/method[@name='setFrequency' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setFrequency", "(I)V", "GetSetFrequency_IHandler")]
		public virtual unsafe void SetFrequency (int freq)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (freq);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setFrequency.(I)V", this, __args);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.java.libwifiudpdatagram']/class[@name='WifiDatagramHelper']/method[@name='setPaused' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setPaused", "(Z)V", "GetSetPaused_ZHandler")]
		public virtual unsafe void SetPaused (bool _paused)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The bool is wrapped as a JNI boolean to match the "(Z)V" signature.
				__args [0] = new JniArgumentValue (_paused);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setPaused.(Z)V", this, __args);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.java.libwifiudpdatagram']/class[@name='WifiDatagramHelper']/method[@name='setRunning' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setRunning", "(Z)V", "GetSetRunning_ZHandler")]
		public virtual unsafe void SetRunning (bool on)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (on);
				// Same single-boolean call shape as SetPaused, aimed at the Java setRunning
				// method.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setRunning.(Z)V", this, __args);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.java.libwifiudpdatagram']/class[@name='WifiDatagramHelper']/method[@name='setTime' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setTime", "(I)V", "GetSetTime_IHandler")]
		public virtual unsafe void SetTime (int time)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (time);
				// The int is passed unchanged; no range is checked on the C# side.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setTime.(I)V", this, __args);
			} finally {
			}
		}
	}
}
