/*
 * Sends one plain-text message as a form POST to the mail service's messages endpoint,
 * authenticated with Basic credentials built from the API key. The method is async void, so
 * callers cannot await it or learn the outcome. Any failure, including a non-success status, only
 * goes to debug output.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace BelleRia.Classes
{
    /// <summary>
    /// Sends mail through the mail-sending service's HTTP API.
    /// </summary>
    public static class MailgunHelper
    {
        /// <summary>
        /// Each environment variable, when set, replaces its default. The values are read once,
        /// when the class is first used.
        /// </summary>
        static readonly string MailApiUrl = Environment.GetEnvironmentVariable("BELLERIA_MAIL_API_URL") ?? "https://api.mailgun.net/v3/YOUR_DOMAIN";
        static readonly string MailApiKey = Environment.GetEnvironmentVariable("BELLERIA_MAIL_API_KEY") ?? "YOUR_MAILGUN_API_KEY";
        const string SENDER = "noreply@example.com";

        public static async void SendEmail(string to, string subject, string body)
        {
            try
            {
                using (var client = new HttpClient())
                {
                    // The header is Base64 of "api:" followed by the key, which means user name
                    // "api" with the key as password.
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic",
                        Convert.ToBase64String(Encoding.ASCII.GetBytes("api:" + MailApiKey)));
                    var form = new FormUrlEncodedContent(new Dictionary<string, string>
                    {
                        { "from", SENDER },
                        { "to", to },
                        { "subject", subject },
                        { "text", body }
                    });
                    // The form field "text" carries the body as plain text. Each call creates and
                    // disposes its own HttpClient.
                    HttpResponseMessage result = await client.PostAsync(MailApiUrl + "/messages", form);
                    result.EnsureSuccessStatusCode();
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Debug.WriteLine(e.ToString());
            }
        }
    }
}
