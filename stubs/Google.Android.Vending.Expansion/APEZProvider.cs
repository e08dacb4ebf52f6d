// Stand-in for Google's APK expansion-file library (its binding is not served): APEZProvider
// serves the entries of the app's expansion zips, main.<mainVersion>.<package>.obb and
// patch.<patchVersion>.<package>.obb (patch entries first), for the authority the subclass
// gives. The versions come from the subclass's mainVersion and patchVersion meta-data, and
// the folder from the setting BELLERIA_OBB_DIR (default: beside the app).
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Content.Res;

namespace Google.Android.Vending.Expansion.Downloader
{
    public static class Helpers
    {
        public static string GetExpansionAPKFileName(Context context, bool mainFile, int versionCode)
        {
            return (mainFile ? "main." : "patch.") + versionCode + "." + context.PackageName + ".obb";
        }

        /// <summary>
        /// Gives the setting BELLERIA_OBB_DIR, or else the app's own folder, where the library
        /// gives the package's obb folder on shared storage.
        /// </summary>
        public static string GetSaveFilePath(Context context)
        {
            return Environment.GetEnvironmentVariable("BELLERIA_OBB_DIR") ?? AppContext.BaseDirectory;
        }
    }
}

namespace Google.Android.Vending.Expansion.ZipFile
{
    using Google.Android.Vending.Expansion.Downloader;

    public abstract class APEZProvider : ContentProvider
    {
        string[] zipFiles;

        public abstract string Authority { get; }

        public override bool OnCreate()
        {
            int Version(string name) => int.Parse(GetType().GetCustomAttributes<MetaDataAttribute>().FirstOrDefault(m => m.Name == name)?.Value ?? "0");
            string folder = Helpers.GetSaveFilePath(Context);
            zipFiles = new[]
            {
                Path.Combine(folder, Helpers.GetExpansionAPKFileName(Context, false, Version("patchVersion"))),
                Path.Combine(folder, Helpers.GetExpansionAPKFileName(Context, true, Version("mainVersion")))
            };
            return true;
        }

        public override AssetFileDescriptor OpenAssetFile(global::Android.Net.Uri uri, string mode)
        {
            if (uri.Authority != Authority)
                throw new FileNotFoundException("Not this provider's authority: " + uri);
            string entryName = uri.Path.TrimStart('/');
            foreach (string zipFile in zipFiles.Where(File.Exists))
            {
                using (ZipArchive zip = System.IO.Compression.ZipFile.OpenRead(zipFile))
                {
                    ZipArchiveEntry entry = zip.GetEntry(entryName);
                    if (entry != null)
                        return new AssetFileDescriptor(() => Open(zipFile, entryName));
                }
            }
            throw new FileNotFoundException("No expansion file entry " + entryName);
        }

        /// <summary>
        /// Reopens the zip and copies the whole entry into memory each time a stream is asked for,
        /// where the library's descriptor points into the zip file itself.
        /// </summary>
        static Stream Open(string zipFile, string entryName)
        {
            using (ZipArchive zip = System.IO.Compression.ZipFile.OpenRead(zipFile))
            using (Stream entry = zip.GetEntry(entryName).Open())
            {
                var copy = new MemoryStream();
                entry.CopyTo(copy);
                copy.Position = 0;
                return copy;
            }
        }
    }
}
