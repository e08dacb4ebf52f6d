/*
 * Registers no Java package mappings with TypeManager, since both arrays are empty. Lookup maps a
 * Java type name to a System.Type, or returns null when no mapping exists.
 */
using Android.Runtime;

namespace Java.Interop {
	internal class __TypeRegistrations {

		public static void RegisterPackages ()
		{
			global::Android.Runtime.TypeManager.RegisterPackages (new string[]{
			}, new global::System.Converter<string, global::System.Type>[]{
			});
		}

		static global::System.Type Lookup (string[] mappings, string javaType)
		{
			var type = global::Android.Runtime.TypeManager.LookupTypeMapping (mappings, javaType);
			return type == null ? null : global::System.Type.GetType (type);
		}
	}
}
