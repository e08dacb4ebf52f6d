// Stand-in for Xamarin.Essentials' secure storage on Android, which keeps each value encrypted
// with a key held by the device's key store, apart from the preferences. Here the key store is
// the file BELLERIA_PREFERENCES + ".keystore" (a random AES key made on first use) and the
// encrypted values are kept in BELLERIA_PREFERENCES + ".secure".
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class SecureStorage
    {
        static string ValuesPath => Preferences.FilePath + ".secure";

        static byte[] Key()
        {
            string path = Preferences.FilePath + ".keystore";
            if (!File.Exists(path))
            {
                using (var aes = Aes.Create())
                    File.WriteAllBytes(path, aes.Key);
            }
            return File.ReadAllBytes(path);
        }

        public static Task SetAsync(string key, string value)
        {
            lock (Preferences.sync)
            {
                using (var aes = Aes.Create())
                {
                    aes.Key = Key();
                    byte[] plain = Encoding.UTF8.GetBytes(value);
                    byte[] cipher = aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length);
                    Preferences.Write(ValuesPath, key, Convert.ToBase64String(aes.IV.Concat(cipher).ToArray()));
                }
            }
            return Task.CompletedTask;
        }

        public static Task<string> GetAsync(string key)
        {
            lock (Preferences.sync)
            {
                if (!Preferences.Load(ValuesPath).TryGetValue(key, out string value))
                    return Task.FromResult<string>(null);
                byte[] stored = Convert.FromBase64String(value);
                using (var aes = Aes.Create())
                {
                    aes.Key = Key();
                    aes.IV = stored.Take(16).ToArray();
                    byte[] plain = aes.CreateDecryptor().TransformFinalBlock(stored, 16, stored.Length - 16);
                    return Task.FromResult(Encoding.UTF8.GetString(plain));
                }
            }
        }
    }
}
