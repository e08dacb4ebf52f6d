/*
 * Talks to the sign-in service and the realtime database over their REST APIs through one shared
 * HttpClient. A successful sign-in or sign-up stores the user id and email in auth. The profile
 * methods build users/UID paths from auth, so one of those calls must succeed first. Registration
 * reads both device records, checks them with HasRoomFor, then adds the email to each device and
 * writes the profile, while invitations only raise Slots. Most public methods turn failures into
 * result strings, null or debug output. UserProfileExists, FetchUserInfoToPreferences and
 * IsOriginalDigicardOwner let exceptions through.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;

namespace BelleRia.Classes
{
    /// <summary>
    /// Accounts over the sign-in service's REST API and the realtime database's REST API.
    /// The database holds users/UID (UserInfo), and the sold devices: digicards/NUMBER and
    /// pppNumbers/NUMBER, each with the emails of the accounts that registered it (Users) and
    /// how many accounts may (Slots, one until the owner invites family).
    /// </summary>
    public class FirebaseHelper
    {
        /// <summary>
        /// Each environment variable, when set, replaces its default. The values are read once,
        /// when the class is first used.
        /// </summary>
        static readonly string AuthUrl = Environment.GetEnvironmentVariable("BELLERIA_AUTH_URL") ?? "https://identitytoolkit.googleapis.com/v1";
        static readonly string ApiKey = Environment.GetEnvironmentVariable("BELLERIA_AUTH_API_KEY") ?? "YOUR_FIREBASE_API_KEY";
        static readonly string DatabaseUrl = Environment.GetEnvironmentVariable("BELLERIA_DATABASE_URL") ?? "https://YOUR_PROJECT.firebaseio.com";

        /// <summary>Accounts that may share one device: the owner and the family invited.</summary>
        const int MAX_USERS_PER_DEVICE = 3;

        /// <summary>
        /// When the 10-second timeout passes, the request ends in TaskCanceledException.
        /// Authenticate maps that to REQUEST_TIMED_OUT, and other methods catch it as a general
        /// failure.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        static readonly HttpMethod Patch = new HttpMethod("PATCH");

        /// <summary>
        /// auth is null until SignIn or CreateNewLogin succeeds and again after SignOut. Until
        /// then, the methods that read auth.User throw.
        /// </summary>
        public FirebaseAuthLink auth;

        public class FirebaseUser
        {
            public string LocalId { get; set; }
            public string Email { get; set; }
        }

        public class FirebaseAuthLink
        {
            public FirebaseUser User { get; set; }
        }

        /// <summary>
        /// The defaults of one slot and an empty list remain when the stored JSON lacks those
        /// fields.
        /// </summary>
        class Device
        {
            public List<string> Users { get; set; } = new List<string>();
            public int Slots { get; set; } = 1;
        }

        /// <summary>
        /// Callers cannot await this async void method. The reply body is not read, so an error the
        /// service reports, such as an unknown email, goes unnoticed, and only exceptions reach
        /// debug output.
        /// </summary>
        public async void ResetPassword(string email)
        {
            try
            {
                await CallAuth("accounts:sendOobCode", new { requestType = "PASSWORD_RESET", email });
            }
            catch (Exception e)
            {
                System.Diagnostics.Debug.WriteLine(e.ToString());
            }
        }

        /// <summary>
        /// The map turns service error codes into the app's result strings. For example,
        /// INVALID_PASSWORD becomes INCORRECT_PASSWORD.
        /// </summary>
        public Task<string> SignIn(string email, string password)
        {
            return Authenticate("accounts:signInWithPassword", email, password, new Dictionary<string, string>
            {
                { "EMAIL_NOT_FOUND", "EMAIL_NOT_FOUND" },
                { "INVALID_PASSWORD", "INCORRECT_PASSWORD" }
            });
        }

        public Task<string> CreateNewLogin(string email, string password)
        {
            return Authenticate("accounts:signUp", email, password, new Dictionary<string, string>
            {
                { "EMAIL_EXISTS", "EMAIL_IN_USE" },
                { "WEAK_PASSWORD", "WEAK_PASSWORD" }
            });
        }

        public void SignOut()
        {
            // Only the local link is cleared; the service is not called.
            auth = null;
        }

        async Task<string> Authenticate(string call, string email, string password, Dictionary<string, string> errors)
        {
            try
            {
                JObject response = await CallAuth(call, new { email, password, returnSecureToken = true });
                // An error reply carries error.message. A success reply has no error object and
                // supplies localId and email.
                var error = (string)response["error"]?["message"];
                if (error == null)
                {
                    auth = new FirebaseAuthLink
                    {
                        User = new FirebaseUser { LocalId = (string)response["localId"], Email = (string)response["email"] }
                    };
                    return "SUCCESS";
                }
                // The service may add a reason after the code, as in "WEAK_PASSWORD : ...".
                string code = error.Split(' ')[0];
                // For example, "EMAIL_EXISTS" becomes "EMAIL_IN_USE". A code missing from the map
                // gives "SOMETHING_WENT_WRONG".
                return errors.ContainsKey(code) ? errors[code] : "SOMETHING_WENT_WRONG";
            }
            catch (TaskCanceledException)
            {
                return "REQUEST_TIMED_OUT";
            }
            catch (Exception e)
            {
                System.Diagnostics.Debug.WriteLine(e.ToString());
                return "SOMETHING_WENT_WRONG";
            }
        }

        /// <summary>
        /// The status code is not checked, so an error reply is parsed and returned like a success,
        /// and callers must inspect its "error" field. A body that is not JSON throws in
        /// JObject.Parse.
        /// </summary>
        async Task<JObject> CallAuth(string call, object body)
        {
            var content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            HttpResponseMessage result = await client.PostAsync(AuthUrl + "/" + call + "?key=" + ApiKey, content);
            return JObject.Parse(await result.Content.ReadAsStringAsync());
        }

        /// <summary>
        /// The ".json" suffix addresses a node over the REST API. A non-success status throws
        /// HttpRequestException. A missing node returns the body null, which deserializes to null.
        /// </summary>
        async Task<T> Get<T>(string path)
        {
            HttpResponseMessage result = await client.GetAsync(DatabaseUrl + "/" + path + ".json");
            result.EnsureSuccessStatusCode();
            return JsonConvert.DeserializeObject<T>(await result.Content.ReadAsStringAsync());
        }

        async Task Send(HttpMethod method, string path, object value)
        {
            // Null properties are left out of the body. With PATCH this keeps a stored field, such
            // as Country left null by the profile page, instead of deleting it.
            var settings = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };
            var request = new HttpRequestMessage(method, DatabaseUrl + "/" + path + ".json")
            {
                Content = new StringContent(JsonConvert.SerializeObject(value, settings), Encoding.UTF8, "application/json")
            };
            HttpResponseMessage result = await client.SendAsync(request);
            result.EnsureSuccessStatusCode();
        }

        public async Task<bool> UserProfileExists()
        {
            return await Get<UserInfo>("users/" + auth.User.LocalId) != null;
        }

        /// <summary>
        /// Copies the signed-in user's record into the preferences that the pages read.
        /// </summary>
        public async Task FetchUserInfoToPreferences()
        {
            // The record must exist. If info is null, the first Preferences line that reads it
            // throws.
            UserInfo info = await Get<UserInfo>("users/" + auth.User.LocalId);

            Preferences.Set("UID", auth.User.LocalId);
            Preferences.Set("UserName", info.UserName ?? "");
            // A null Country is stored as index 0.
            Preferences.Set("Country", info.Country ?? 0);
            Preferences.Set("PPPNumber", info.PppNumber ?? "");
            Preferences.Set("DigicardNumber", info.DigicardNumber ?? "");
            Preferences.Set("DateOfBirth", info.DateOfBirth);
            Preferences.Set("Sex", info.Sex);
            Preferences.Set("Height", info.Height);
            Preferences.Set("Weight", info.Weight);
            // OriginalOwner is true only when this account's email is the first entry in the
            // digicard's Users.
            Preferences.Set("OriginalOwner", await IsOriginalDigicardOwner(auth.User.Email, info.DigicardNumber));
        }

        /// <summary>
        /// Registers the user on the device that the digicard and PPP numbers name, then keeps
        /// the profile. Unknown numbers are invalid; numbers whose device has no free slot for
        /// this account are in use.
        /// </summary>
        public async Task<string> CreateNewUser(UserInfo info)
        {
            try
            {
                // Nothing is written until both devices pass. The digicard is checked first, so
                // its error wins when both fail.
                Device digicard = await Get<Device>("digicards/" + info.DigicardNumber);
                if (digicard == null)
                    return "INVALID_DIGICARD";
                if (!HasRoomFor(digicard, info.EmailAddress))
                    return "DIGICARD_IN_USE";

                Device ppp = await Get<Device>("pppNumbers/" + info.PppNumber);
                if (ppp == null)
                    return "INVALID_PPP_NUMBER";
                if (!HasRoomFor(ppp, info.EmailAddress))
                    return "PPP_NUMBER_IN_USE";

                await AddUser("digicards/" + info.DigicardNumber, digicard, info.EmailAddress);
                await AddUser("pppNumbers/" + info.PppNumber, ppp, info.EmailAddress);
                // PUT replaces the whole users/UID record, after both device lists have been
                // patched.
                await Send(HttpMethod.Put, "users/" + info.UID, info);

                Preferences.Set("UID", info.UID);
                return "SUCCESS";
            }
            catch (Exception e)
            {
                System.Diagnostics.Debug.WriteLine(e.ToString());
                return "SOMETHING_WENT_WRONG";
            }
        }

        static bool HasRoomFor(Device device, string email)
        {
            // An email already listed always has room. With Users ["a"] and Slots 1, "a" gives
            // true and "b" gives 1 < 1, false. After one invitation raises Slots to 2, "b" gives
            // true.
            return device.Users.Contains(email) || device.Users.Count < device.Slots;
        }

        async Task AddUser(string path, Device device, string email)
        {
            if (!device.Users.Contains(email))
                device.Users.Add(email);
            // Only Users is patched, so Slots stays as stored. The whole list is sent, and new
            // emails go to its end, so the first entry remains the original owner.
            await Send(Patch, path, new { device.Users });
        }

        /// <summary>
        /// The first account to register a digicard is its original owner.
        /// </summary>
        public async Task<bool> IsOriginalDigicardOwner(string email, string digicardNumber)
        {
            // With a null or empty number, the method returns false without any request.
            if (string.IsNullOrEmpty(digicardNumber))
                return false;
            Device digicard = await Get<Device>("digicards/" + digicardNumber);
            return digicard != null && digicard.Users.FirstOrDefault() == email;
        }

        public Task<string> GetRegisteredDigicardNumber(string email)
        {
            return GetRegisteredNumber("digicards", email);
        }

        public Task<string> GetRegisteredPppNumber(string email)
        {
            return GetRegisteredNumber("pppNumbers", email);
        }

        async Task<string> GetRegisteredNumber(string devices, string email)
        {
            try
            {
                var all = await Get<Dictionary<string, Device>>(devices);
                // The whole devices node is downloaded. When no device lists the email,
                // FirstOrDefault yields a default pair whose Key is null.
                return all?.FirstOrDefault(d => d.Value.Users.Contains(email)).Key;
            }
            catch (Exception e)
            {
                System.Diagnostics.Debug.WriteLine(e.ToString());
                return null;
            }
        }

        public async Task UpdateUserInfo(UserInfo info)
        {
            try
            {
                // Null reference fields are skipped by Send, but value fields such as Sex, Height,
                // Weight and DateOfBirth are always sent and overwrite the stored ones.
                await Send(Patch, "users/" + info.UID, info);
            }
            catch (Exception e)
            {
                System.Diagnostics.Debug.WriteLine(e.ToString());
            }
        }

        /// <summary>
        /// Gives the owner's device one more user slot, for a family member to sign up with the
        /// same numbers; past MAX_USERS_PER_DEVICE the numbers are in use.
        /// </summary>
        public async Task<string> AttemptRegisterPppAndDigicard(string email, string pppNumber, string digicardNumber)
        {
            try
            {
                Device digicard = await Get<Device>("digicards/" + digicardNumber);
                // A missing device is reported as in use. For example, Slots 2 becomes 3, and
                // Slots 3 is refused.
                if (digicard == null || digicard.Slots >= MAX_USERS_PER_DEVICE)
                    return "DIGICARD_IN_USE";
                Device ppp = await Get<Device>("pppNumbers/" + pppNumber);
                if (ppp == null || ppp.Slots >= MAX_USERS_PER_DEVICE)
                    return "PPP_NUMBER_IN_USE";

                // Each new Slots value is computed from the value read above. The digicard is
                // patched before the PPP number.
                await Send(Patch, "digicards/" + digicardNumber, new { Slots = digicard.Slots + 1 });
                await Send(Patch, "pppNumbers/" + pppNumber, new { Slots = ppp.Slots + 1 });
                return "SUCCESS";
            }
            catch (Exception e)
            {
                System.Diagnostics.Debug.WriteLine(e.ToString());
                return "SOMETHING_WENT_WRONG";
            }
        }
    }
}
