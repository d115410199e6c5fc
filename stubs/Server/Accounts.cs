// The cloud account area of the game server stand-in: the sign-in providers' stand-in (/login/), the
// accounts (the mobile service's User table), sign-in and registration checks, and the REST API's
// user details and grade levels. The Facebook and Google sign-in services are not rebuilt: /login/<provider>
// signs in whichever provider account the caller names.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class Account
    {
        public string Id;
        /// <summary>The provider's user, e.g. "Facebook:anna".</summary>
        public string UserID;
        public string LoginID;
        public string DisplayName;
        public string CallSign;
    }

    public class Accounts : Area
    {
        public readonly List<Account> All = new List<Account>();
        /// <summary>
        /// The grades, lowest first, with the flight time (hours) and landings each asks for.
        /// </summary>
        public readonly List<object> GradeLevels = new List<object>
        {
            new { Id = 1, Name = "Flight Student", MinFlightTime = 0, MinLandingCount = 0 },
            new { Id = 2, Name = "Grade 2", MinFlightTime = 10, MinLandingCount = 25 },
            new { Id = 3, Name = "Grade 3", MinFlightTime = 50, MinLandingCount = 100 },
            new { Id = 4, Name = "Grade 4", MinFlightTime = 200, MinLandingCount = 400 },
            new { Id = 5, Name = "Grade 5", MinFlightTime = 500, MinLandingCount = 1000 },
        };
        /// <summary>The provider users that tokens were given to.</summary>
        readonly Dictionary<string, string> users = new Dictionary<string, string>();

        public override void Register(Routes routes)
        {
            routes.Add("POST", "login/{provider}", Login);
            routes.Add("POST", "api/SignIn", SignIn);
            routes.Add("GET", "api/CanRegister", CanRegister);
            routes.Add("GET", "tables/User", Find);
            routes.Add("POST", "tables/User", Insert);
            routes.Add("PATCH", "tables/User/{id}", Update);
            routes.Add("POST", "v1/users/info", Info);
            routes.Add("POST", "v1/cache/users/atcSettings", (call) => new { ATCRatings = new object[0], GradeLevels });
        }

        /// <summary>
        /// The account of the caller's token; HTTP 401 when the token is not one the server gave.
        /// </summary>
        public Account Caller(Call call)
        {
            return All.FirstOrDefault(a => a.UserID == CallerUser(call));
        }

        /// <summary>
        /// The account of the caller's token; HTTP 404 when the token's user has made no account.
        /// </summary>
        public Account CallerAccount(Call call)
        {
            Account account = Caller(call);
            if (account == null)
                throw new HttpError(404, "No account");
            return account;
        }

        string CallerUser(Call call)
        {
            string user;
            if (call.Token == null || !users.TryGetValue(call.Token, out user))
                throw new HttpError(401, "Not signed in");
            return user;
        }

        string NewToken(string user)
        {
            string token = Guid.NewGuid().ToString("N");
            users[token] = user;
            return token;
        }

        /// <summary>
        /// A display name is 3 to 24 letters, digits, spaces, dots, dashes or underscores, and no other
        /// account's (in any case).
        /// </summary>
        bool IsValidName(string name, Account account)
        {
            return name != null && Regex.IsMatch(name, @"^[\p{L}\p{N} ._-]{3,24}$")
                && !All.Any(a => a != account && string.Equals(a.DisplayName, name, StringComparison.OrdinalIgnoreCase));
        }

        object Login(Call call)
        {
            string name = (string)call.Body?["account"];
            if (string.IsNullOrWhiteSpace(name))
                throw new HttpError(401, "No account");
            string user = call.Parts["provider"] + ":" + name;
            return new { user = new { userId = user }, authenticationToken = NewToken(user) };
        }

        /// <summary>
        /// A SignInResponseCode: Success, InvalidDisplayName (1) or InvalidUserCredentials (4) for a
        /// provider user with no account.
        /// </summary>
        object SignIn(Call call)
        {
            Account account = Caller(call);
            int code = account == null || !account.UserID.StartsWith(call.Query["provider"] + ":") ? 4
                : IsValidName(account.DisplayName, account) ? 0 : 1;
            return new { ResponseCode = code };
        }

        /// <summary>
        /// A CanRegisterResponse: CanRegister, AlreadyRegistered (3), or InvalidName (4) when the
        /// provider's name for the user could not be a display name.
        /// </summary>
        object CanRegister(Call call)
        {
            string user = call.Query["provider"] + ":" + call.Query["userId"];
            if (All.Any(a => a.UserID == user || a.UserID == call.Query["userId"]))
                return new { ResultCode = 3 };
            string name = call.Query["userId"].Substring(call.Query["userId"].IndexOf(':') + 1);
            return new { ResultCode = IsValidName(name, null) ? 0 : 4 };
        }

        static object Row(Account a)
        {
            return new { a.Id, a.UserID, a.LoginID, a.DisplayName, a.CallSign };
        }

        /// <summary>
        /// The rows that an OData filter "UserID eq 'x'" picks.
        /// </summary>
        object Find(Call call)
        {
            string filter;
            call.Query.TryGetValue("$filter", out filter);
            var match = Regex.Match(filter ?? "", @"^(\w+) eq '(.*)'$");
            return All.Where(a => !match.Success || match.Groups[1].Value == "UserID" && a.UserID == match.Groups[2].Value.Replace("''", "'")).Select(Row).ToArray();
        }

        /// <summary>
        /// Makes the account of the caller's provider user.
        /// </summary>
        object Insert(Call call)
        {
            string user = CallerUser(call);
            if (All.Any(a => a.UserID == user))
                throw new HttpError(409, "Already registered");
            var account = new Account { Id = Guid.NewGuid().ToString("N"), UserID = user, LoginID = user };
            Set(account, call.Body);
            All.Add(account);
            return Row(account);
        }

        object Update(Call call)
        {
            Account account = Caller(call);
            if (account == null || account.Id != call.Parts["id"])
                throw new HttpError(403, "Not the caller's account");
            Set(account, call.Body);
            return Row(account);
        }

        static void Set(Account account, JToken row)
        {
            if (row?["DisplayName"] != null)
                account.DisplayName = (string)row["DisplayName"];
            if (row?["CallSign"] != null)
                account.CallSign = (string)row["CallSign"];
        }

        /// <summary>
        /// The details of the caller's account, as a list of one: the flight time (whole hours) and
        /// landings of its logbook rows, and as standing the mean share (percent) of standing that
        /// the penalties of its flight ratings left, 0 before any rating.
        /// </summary>
        object Info(Call call)
        {
            Account a = CallerAccount(call);
            var records = Server.Area<FlightRecords>();
            var rows = records.Logbook.Where(row => (string)row["UserID"] == a.UserID).ToList();
            int hours = (int)(rows.Sum(row => (double)row["TotalTime"]) / 3600), landings = rows.Sum(row => (int)row["LandingCount"]);
            List<JObject> ratings;
            float standing = records.Ratings.TryGetValue(a.Id, out ratings) ? ratings.Average(r => 100 * (1 - (float)r["PenaltyRatio"])) : 0;
            return new[] { new { a.Id, UserID = a.Id, IFC = a.CallSign ?? "", Username = a.DisplayName, Name = a.DisplayName, AccountStatus = 0, Standing = standing, LandingCount = landings, FlightTime = hours,
                PilotStats = new { TotalFlightTime = hours, TotalLandings = landings } } };
        }
    }
}
