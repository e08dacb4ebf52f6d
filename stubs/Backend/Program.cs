// Stand-in for the app's outside services, on 127.0.0.1 (port: first argument or the setting
// BELLERIA_BACKEND_PORT, default 8890), kept in memory:
//   /v1/accounts:signUp, :signInWithPassword, :sendOobCode  the sign-in service (accounts by
//                                                           email and password, reset mail)
//   /db/PATH.json  GET, PUT, PATCH, DELETE                   the realtime JSON database
//   /api/v1/app_customers  POST                             the customer-registration API
//   /mail/messages  POST (form)                             the mail-sending API
// It is storage and sign-in only, and starts empty: no account, profile or sold device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

static class Program
{
    class Account { public string LocalId; public string Password; }

    static readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
    static JObject database = new JObject();
    static readonly object sync = new object();

    static void Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        string port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("BELLERIA_BACKEND_PORT") ?? "8890";
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Log("backend: listening on 127.0.0.1:" + port);
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            try
            {
                lock (sync) Handle(context);
            }
            catch (Exception e)
            {
                Reply(context, 500, new JObject { ["error"] = new JObject { ["message"] = e.Message } });
            }
        }
    }

    static void Log(string line)
    {
        Console.WriteLine(line);
        Console.Out.Flush();
    }

    static void Handle(HttpListenerContext context)
    {
        HttpListenerRequest request = context.Request;
        string path = request.Url.AbsolutePath;
        string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();

        // The ?key= parameter is never read, so any API key works here. The sign-in service
        // rejects a request whose key is not valid.
        if (path.StartsWith("/v1/accounts:"))
            SignIn(context, path.Substring("/v1/accounts:".Length), JObject.Parse(body));
        else if (path.StartsWith("/db/") && path.EndsWith(".json"))
            Database(context, request.HttpMethod, path.Substring(4, path.Length - 9), body);
        else if (path == "/api/v1/app_customers" && request.HttpMethod == "POST")
        {
            Log("customer: " + JObject.Parse(body).ToString(Formatting.None));
            Reply(context, 201, new JObject { ["status"] = "created" });
        }
        else if (path == "/mail/messages" && request.HttpMethod == "POST")
        {
            // The Basic authorization header is not checked here. The mail-sending service refuses
            // a request without valid credentials with 401.
            var form = body.Split('&').Select(p => p.Split('=')).ToDictionary(p => WebUtility.UrlDecode(p[0]), p => WebUtility.UrlDecode(p.Length > 1 ? p[1] : ""));
            Log("mail: to " + form.GetValueOrDefault("to") + " from " + form.GetValueOrDefault("from") + " | " + form.GetValueOrDefault("subject") + " | " + form.GetValueOrDefault("text")?.Replace("\n", " "));
            Reply(context, 200, new JObject { ["message"] = "Queued" });
        }
        else
            Reply(context, 404, new JObject { ["error"] = new JObject { ["message"] = "NOT_FOUND" } });
    }

    static void SignIn(HttpListenerContext context, string call, JObject body)
    {
        string email = ((string)body["email"] ?? "").ToLowerInvariant();
        string password = (string)body["password"];
        accounts.TryGetValue(email, out Account account);
        switch (call)
        {
            case "signUp":
                if (account != null) { Error(context, "EMAIL_EXISTS"); return; }
                if (string.IsNullOrEmpty(password) || password.Length < 6) { Error(context, "WEAK_PASSWORD : Password should be at least 6 characters"); return; }
                account = accounts[email] = new Account { LocalId = Guid.NewGuid().ToString("N").Substring(0, 28), Password = password };
                Log("sign-in: new account " + email);
                break;
            case "signInWithPassword":
                if (account == null) { Error(context, "EMAIL_NOT_FOUND"); return; }
                if (account.Password != password) { Error(context, "INVALID_PASSWORD"); return; }
                Log("sign-in: " + email);
                break;
            case "sendOobCode":
                if (account == null) { Error(context, "EMAIL_NOT_FOUND"); return; }
                Log("mail: to " + email + " | password reset");
                Reply(context, 200, new JObject { ["email"] = email });
                return;
            default:
                Error(context, "UNKNOWN_CALL");
                return;
        }
        // Here the idToken is a random string, and the reply has no refreshToken or expiresIn. The
        // sign-in service's sign-in and sign-up replies carry both.
        Reply(context, 200, new JObject { ["localId"] = account.LocalId, ["email"] = email, ["idToken"] = Guid.NewGuid().ToString("N") });
    }

    static void Error(HttpListenerContext context, string message)
    {
        Reply(context, 400, new JObject { ["error"] = new JObject { ["code"] = 400, ["message"] = message } });
    }

    static void Database(HttpListenerContext context, string method, string path, string body)
    {
        string[] keys = path.Split('/', StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString).ToArray();
        JToken value = body.Length > 0 ? JToken.Parse(body) : null;
        switch (method)
        {
            case "GET":
                Reply(context, 200, Find(keys));
                return;
            case "PUT":
                Store(keys, value);
                break;
            case "PATCH":
                foreach (JProperty child in ((JObject)value).Properties())
                    Store(keys.Append(child.Name).ToArray(), child.Value);
                break;
            case "DELETE":
                Store(keys, null);
                break;
            default:
                Error(context, "METHOD_NOT_ALLOWED");
                return;
        }
        Log("database: " + method + " /" + path);
        Reply(context, 200, value ?? JValue.CreateNull());
    }

    static JToken Find(string[] keys)
    {
        JToken node = database;
        foreach (string key in keys)
            node = (node as JObject)?[key];
        return node ?? JValue.CreateNull();
    }

    static void Store(string[] keys, JToken value)
    {
        if (keys.Length == 0) { database = value as JObject ?? new JObject(); return; }
        JObject parent = database;
        foreach (string key in keys.Take(keys.Length - 1))
        {
            if (!(parent[key] is JObject next))
                parent[key] = next = new JObject();
            parent = next;
        }
        if (value == null || value.Type == JTokenType.Null) parent.Remove(keys.Last());
        else parent[keys.Last()] = value.DeepClone();
    }

    static void Reply(HttpListenerContext context, int status, JToken json)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(json.ToString(Formatting.None));
        context.Response.StatusCode = status;
        context.Response.ContentType = "application/json";
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }
}
