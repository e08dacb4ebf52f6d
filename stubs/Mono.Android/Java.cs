// Stand-in for the Java side of Mono.Android: Java.Lang.Object peers and the JNI calls that a
// generated binding makes. No JVM runs here: each call is dispatched by its Java class name and
// member string (such as "setAmplitude.(I)V" or "DEBUG.Z") to a registered replacement of that
// Java class, so a wrong name or signature fails as it would on a phone.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public IntPtr Handle { get; private set; }

        public Object() { }

        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
            // Keeps the handle without adding this peer to Peers, so GetObject cannot find it,
            // where Mono.Android's constructor registers the peer through SetHandle.
            Handle = handle;
        }

        protected virtual IntPtr ThresholdClass => IntPtr.Zero;
        protected virtual Type ThresholdType => GetType();
        public virtual JniPeerMembers JniPeerMembers => null;

        protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
        {
            Handle = value;
            if (value != IntPtr.Zero)
                JniRuntime.Peers[value] = this;
        }

        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class
        {
            // A handle with no registered peer, or one of another type, gives null, where
            // Mono.Android creates a new peer for the Java object; the transfer mode is ignored.
            return JniRuntime.Peers.TryGetValue(handle, out var peer) ? peer as T : null;
        }

        public void Dispose()
        {
            if (Handle != IntPtr.Zero)
            {
                JniRuntime.Peers.TryRemove(Handle, out _);
                JniRuntime.Release(Handle);
                Handle = IntPtr.Zero;
            }
        }
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path) { Path = path; }
        public string Path { get; }
    }
}

namespace Java.Interop
{
    /// <summary>Marks a class as the replacement of a Java class, by its JNI name.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class JavaClassAttribute : Attribute
    {
        public JavaClassAttribute(string jniName) { JniName = jniName; }
        public string JniName { get; }
    }

    /// <summary>Marks a constructor, method or static field of a replacement by its JNI member string.</summary>
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property)]
    public sealed class JavaMemberAttribute : Attribute
    {
        public JavaMemberAttribute(string signature) { Signature = signature; }
        public string Signature { get; }
    }

    public struct JniObjectReference
    {
        public JniObjectReference(IntPtr handle) { Handle = handle; }
        public IntPtr Handle { get; }
    }

    [StructLayout(LayoutKind.Explicit)]
    public struct JniArgumentValue
    {
        [FieldOffset(0)] bool z;
        [FieldOffset(0)] int i;
        [FieldOffset(0)] IntPtr l;

        public JniArgumentValue(bool value) : this() { z = value; }
        public JniArgumentValue(int value) : this() { i = value; }
        public JniArgumentValue(IntPtr value) : this() { l = value; }

        internal object As(Type type)
        {
            if (type == typeof(bool)) return z;
            if (type == typeof(int)) return i;
            // Only bool and int are read as values; any other parameter type is taken as a handle
            // and resolved to the object behind it, where JNI also passes long, float and the
            // other primitives by value.
            return JniRuntime.Resolve(l);
        }
    }

    public class JniType
    {
        internal JniType(string name, Type replacement) { Name = name; Replacement = replacement; PeerReference = new JniObjectReference(JniRuntime.NewHandle(replacement)); }
        public string Name { get; }
        internal Type Replacement { get; }
        public JniObjectReference PeerReference { get; }
    }

    public class JniPeerMembers
    {
        readonly Lazy<JniType> type;

        public JniPeerMembers(string jniPeerTypeName, Type managedPeerType)
        {
            JniPeerTypeName = jniPeerTypeName;
            ManagedPeerType = managedPeerType;
            type = new Lazy<JniType>(() => new JniType(jniPeerTypeName, JniRuntime.FindClass(jniPeerTypeName)));
            InstanceMethods = new JniInstanceMethods(this);
            StaticFields = new JniStaticFields(this);
        }

        public string JniPeerTypeName { get; }
        public Type ManagedPeerType { get; }
        public JniType JniPeerType => type.Value;
        public JniInstanceMethods InstanceMethods { get; }
        public JniStaticFields StaticFields { get; }
    }

    public sealed unsafe class JniInstanceMethods
    {
        readonly JniPeerMembers members;
        internal JniInstanceMethods(JniPeerMembers members) { this.members = members; }

        public JniObjectReference StartCreateInstance(string constructorSignature, Type declaringType, JniArgumentValue* parameters)
        {
            ConstructorInfo ctor = JniRuntime.Find(members.JniPeerType.Replacement.GetConstructors(), constructorSignature, members.JniPeerTypeName);
            object instance = ctor.Invoke(JniRuntime.Arguments(ctor.GetParameters(), parameters));
            return new JniObjectReference(JniRuntime.NewHandle(instance));
        }

        public void FinishCreateInstance(string constructorSignature, Java.Lang.Object self, JniArgumentValue* parameters) { }

        public bool InvokeVirtualBooleanMethod(string encodedMember, Java.Lang.Object self, JniArgumentValue* parameters)
        {
            return (bool)Invoke(encodedMember, self, parameters);
        }

        public void InvokeVirtualVoidMethod(string encodedMember, Java.Lang.Object self, JniArgumentValue* parameters)
        {
            Invoke(encodedMember, self, parameters);
        }

        object Invoke(string encodedMember, Java.Lang.Object self, JniArgumentValue* parameters)
        {
            object target = JniRuntime.Resolve(self.Handle) ?? throw new InvalidOperationException("No Java object behind this peer.");
            MethodInfo method = JniRuntime.Find(target.GetType().GetMethods(), encodedMember, members.JniPeerTypeName);
            // An exception from the replacement comes out wrapped in TargetInvocationException,
            // where a Java method's exception would surface as a Java.Lang.Throwable subclass.
            return method.Invoke(target, JniRuntime.Arguments(method.GetParameters(), parameters));
        }
    }

    public sealed class JniStaticFields
    {
        readonly JniPeerMembers members;
        internal JniStaticFields(JniPeerMembers members) { this.members = members; }

        public bool GetBooleanValue(string encodedMember)
        {
            PropertyInfo field = JniRuntime.Find(members.JniPeerType.Replacement.GetProperties(BindingFlags.Public | BindingFlags.Static), encodedMember, members.JniPeerTypeName);
            return (bool)field.GetValue(null);
        }
    }

    /// <summary>Lets the Android part of the stand-in give its objects a JNI handle.</summary>
    public static class JniRuntimeAccess
    {
        public static IntPtr NewHandle(object target) => JniRuntime.NewHandle(target);
    }

    static class JniRuntime
    {
        internal static readonly ConcurrentDictionary<IntPtr, Java.Lang.Object> Peers = new ConcurrentDictionary<IntPtr, Java.Lang.Object>();

        internal static IntPtr NewHandle(object target) => GCHandle.ToIntPtr(GCHandle.Alloc(target));

        internal static object Resolve(IntPtr handle)
        {
            if (handle == IntPtr.Zero) return null;
            object target = GCHandle.FromIntPtr(handle).Target;
            // A peer's handle is passed for a Java object argument, such as a Context.
            return target;
        }

        internal static void Release(IntPtr handle)
        {
            if (handle != IntPtr.Zero) GCHandle.FromIntPtr(handle).Free();
        }

        /// <summary>
        /// A missing class throws InvalidOperationException naming the Java error in its message,
        /// not a Java.Lang.NoClassDefFoundError.
        /// </summary>
        internal static Type FindClass(string jniName)
        {
            return Android.Runtime.AppTypes.Find(t => t.GetCustomAttribute<JavaClassAttribute>()?.JniName == jniName)
                ?? throw new InvalidOperationException("java.lang.NoClassDefFoundError: " + jniName);
        }

        /// <summary>
        /// A missing member throws InvalidOperationException with NoSuchMethodError in its message,
        /// for static fields too, not the Java.Lang.NoSuchMethodError or NoSuchFieldError that the
        /// runtime throws.
        /// </summary>
        internal static T Find<T>(IEnumerable<T> members, string signature, string className) where T : MemberInfo
        {
            return members.FirstOrDefault(m => m.GetCustomAttribute<JavaMemberAttribute>()?.Signature == signature)
                ?? throw new InvalidOperationException("java.lang.NoSuchMethodError: " + className + "." + signature);
        }

        internal static unsafe object[] Arguments(ParameterInfo[] parameters, JniArgumentValue* values)
        {
            return parameters.Select((p, i) => values[i].As(p.ParameterType)).ToArray();
        }
    }
}

namespace Android.Runtime
{
    public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, DoNotRegister = 16, TransferGlobalRef = 2 }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name) { Name = name; }
        public RegisterAttribute(string name, string signature, string connector) : this(name) { Signature = signature; Connector = connector; }
        public string Name { get; }
        public string Signature { get; set; }
        public string Connector { get; set; }
        public bool DoNotGenerateAcw { get; set; }
    }

    public class XAPeerMembers : JniPeerMembers
    {
        public XAPeerMembers(string jniPeerTypeName, Type managedPeerType) : base(jniPeerTypeName, managedPeerType) { }
    }

    public static class JNIEnv
    {
        public static IntPtr NewString(string text) => text == null ? IntPtr.Zero : JniRuntime.NewHandle(text);
        public static void DeleteLocalRef(IntPtr handle) => JniRuntime.Release(handle);
    }

    public static class JNINativeWrapper
    {
        /// <summary>
        /// Returns the delegate as given, where Mono.Android wraps it so that an exception from it
        /// goes to the unhandled-exception handler before crossing into Java.
        /// </summary>
        public static Delegate CreateDelegate(Delegate dlg) => dlg;
    }

    public static class TypeManager
    {
        static readonly List<(string[] packages, Converter<string, Type>[] lookups)> registered = new List<(string[], Converter<string, Type>[])>();

        public static void RegisterPackages(string[] packages, Converter<string, Type>[] lookups)
        {
            registered.Add((packages, lookups));
        }

        /// <summary>Mappings are "javaType:assemblyQualifiedManagedType" pairs.</summary>
        public static string LookupTypeMapping(string[] mappings, string javaType)
        {
            string prefix = javaType + ":";
            return mappings.FirstOrDefault(m => m.StartsWith(prefix, StringComparison.Ordinal))?.Substring(prefix.Length);
        }
    }

    /// <summary>
    /// Finds a type among the loaded assemblies, then among those beside the app, as the
    /// package's class path and manifest declarations would.
    /// </summary>
    public static class AppTypes
    {
        public static Type Find(Func<Type, bool> match)
        {
            Type found = Search(match);
            if (found == null)
            {
                foreach (string file in System.IO.Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
                {
                    try { Assembly.LoadFrom(file); } catch (BadImageFormatException) { }
                }
                found = Search(match);
            }
            return found;
        }

        static Type Search(Func<Type, bool> match)
        {
            return AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic)
                .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
                .FirstOrDefault(match);
        }
    }

    public static class ResourceIdManager
    {
        /// <summary>
        /// Empty in this stub; Mono.Android copies the app's resource IDs into the Resource classes
        /// of referenced libraries.
        /// </summary>
        public static void UpdateIdValues() { }
    }
}
