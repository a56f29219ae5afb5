// Stand-in for the game's web server (not the real one, which is not in this repository): an HTTP
// server on 127.0.0.1 that keeps its accounts in memory and answers the requests GarageScript makes.
// It sells nothing: every registration code it gives is unpaid.
using System.Collections.Specialized;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;

namespace Stubs
{
    public sealed class GameServer : IDisposable
    {
        public sealed class Account
        {
            public string Name;
            public string Password;
            public string Email;
            public bool Activated;
            public string Rounds = "0";
            public string Wins = "0";
            public string CarId = "00";
            public string Cash = "0";
            public string ET = "0";
            public string MPH = "0";
            public string Streak = "0";
        }

        private const string Unpaid = "0000000000000000";
        private readonly HttpListener listener = new HttpListener();
        private readonly string secretKey;

        public Dictionary<string, Account> Accounts { get; } = new Dictionary<string, Account>();
        public List<NameValueCollection> WallPosts { get; } = new List<NameValueCollection>();

        /// <summary>Where the server listens, ending in a slash.</summary>
        public string Url { get; }

        /// <summary>Seeds the accounts from a file of lines: name, password, e-mail, activated,
        /// rounds, wins, car id, cash, ET, MPH, comma-separated; # starts a comment.</summary>
        public GameServer(string accountsFile, string secretKey)
        {
            this.secretKey = secretKey;
            foreach (string line in File.ReadAllLines(accountsFile).Where(l => l.Trim().Length > 0 && !l.StartsWith("#")))
            {
                string[] f = line.Split(',').Select(v => v.Trim()).ToArray();
                Accounts[f[0]] = new Account
                {
                    Name = f[0], Password = f[1], Email = f[2], Activated = bool.Parse(f[3]),
                    Rounds = f[4], Wins = f[5], CarId = f[6], Cash = f[7], ET = f[8], MPH = f[9]
                };
            }
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Url);
            listener.Start();
            Task.Run(Serve);
        }

        public void Dispose()
        {
            listener.Close();
        }

        private static string Md5Sum(string s)
        {
            return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(s))).ToLowerInvariant();
        }

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                string reply;
                lock (Accounts)
                    reply = Answer(context.Request);
                context.Response.StatusCode = reply == null ? 404 : 200;
                byte[] body = Encoding.UTF8.GetBytes(reply ?? "not found");
                context.Response.OutputStream.Write(body);
                context.Response.Close();
            }
        }

        private string Answer(HttpListenerRequest request)
        {
            NameValueCollection q = request.QueryString;
            Accounts.TryGetValue(q["name"] ?? string.Empty, out Account account);
            switch (request.Url.Segments.Last())
            {
                case "checkUsername.php":
                    return account != null ? "true" : "false";
                case "checkEmail.php":
                    return Accounts.Values.Any(a => string.Equals(a.Email, q["email"], StringComparison.OrdinalIgnoreCase)) ? "true" : "false";
                case "addUserData.php":
                    if (account != null)
                        return "false";
                    Accounts[q["name"]] = new Account { Name = q["name"], Password = q["password"], Email = q["email"], Activated = true };
                    return "true";
                case "getUserData.php":
                    if (account == null || Md5Sum(account.Name + account.Password) != q["hash"])
                        return "nameFalse";
                    return account.Activated ? Md5Sum(q["hash"] + "true") : "activateFalse";
                case "getscore.php":
                    return account == null ? string.Empty : string.Join(",", account.Rounds, account.Wins, account.CarId, account.Cash, account.ET, account.MPH, Unpaid);
                case "addscore.php":
                    if (account == null || Md5Sum(q["name"] + q["rounds"] + q["roundswon"] + q["Cash"] + q["MPH"] + secretKey) != q["hash"])
                        return "false";
                    account.Rounds = q["rounds"];
                    account.Wins = q["roundswon"];
                    account.Cash = q["Cash"];
                    account.CarId = q["VehicleID"];
                    account.ET = q["ET"];
                    account.MPH = q["MPH"];
                    return "true";
                case "winStreak.php":
                    if (account == null || Md5Sum(q["name"] + q["streak"] + secretKey) != q["hash"])
                        return "false";
                    account.Streak = q["streak"];
                    return "true";
                case "publishtowall.php":
                    using (StreamReader reader = new StreamReader(request.InputStream))
                        WallPosts.Add(System.Web.HttpUtility.ParseQueryString(reader.ReadToEnd()));
                    return "true";
                default:
                    return null;
            }
        }
    }
}
