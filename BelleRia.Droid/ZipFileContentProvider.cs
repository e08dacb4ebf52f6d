/*
 * Registers an exported content provider derived from APEZProvider in the expansion zip-file
 * library, under a fixed authority string. The class adds only the Authority override, and the two
 * metadata entries attach 361 as the main and patch values.
 */
using Android.Content.Res;
using Android.Database;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.App;
using Android.Preferences;
using Android.Content;
using Google.Android.Vending.Expansion.Downloader;
using Google.Android.Vending.Expansion.ZipFile;
using Java.Lang;
using Java.IO;

namespace BelleRia.Droid
{
	[ContentProvider(new[] { ProviderAuthority }, Exported = true)]
	[MetaData("mainVersion", Value = "361")]
	[MetaData("patchVersion", Value = "361")]
	public class ZipFileContentProvider : APEZProvider
	{
		public const string ProviderAuthority = "belleRia.droid.zipfilecontentprovider";

		// Returns the same constant used in the ContentProvider attribute, so the registered
		// authority and the reported one always match.
		public override string Authority
		{
			get { return ProviderAuthority; }
		}


	}
}
