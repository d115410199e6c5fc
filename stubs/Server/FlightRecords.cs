// The flight records area of the game server stand-in: the ratings of the flights the signed-in
// users send after each flight (REST API), and their cloud logbooks (the mobile service's
// LogbookEntry table).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class FlightRecords : Area
    {
        /// <summary>The ratings each account has sent, by account id, oldest first.</summary>
        public readonly Dictionary<string, List<JObject>> Ratings = new Dictionary<string, List<JObject>>();
        /// <summary>The logbook rows of every account; UserID says whose.</summary>
        public readonly List<JObject> Logbook = new List<JObject>();

        public override void Register(Routes routes)
        {
            routes.Add("POST", "v1/users/{id}/flightRating.aspx", Rate);
            routes.Add("GET", "tables/LogbookEntry", Entries);
            routes.Add("POST", "tables/LogbookEntry", Insert);
        }

        /// <summary>
        /// Keeps the rating of the caller's flight and answers it back. The caller is the token's
        /// account, whatever the path names.
        /// </summary>
        object Rate(Call call)
        {
            Account account = Server.Area<Accounts>().CallerAccount(call);
            var rating = (JObject)call.Body ?? throw new HttpError(400, "No rating");
            rating["Date"] = DateTime.UtcNow;
            List<JObject> ratings;
            if (!Ratings.TryGetValue(account.Id, out ratings))
                Ratings[account.Id] = ratings = new List<JObject>();
            ratings.Add(rating);
            return rating;
        }

        /// <summary>
        /// The caller's logbook.
        /// </summary>
        object Entries(Call call)
        {
            Account account = Server.Area<Accounts>().CallerAccount(call);
            return Logbook.Where(row => (string)row["UserID"] == account.UserID).ToArray();
        }

        /// <summary>
        /// Adds a flight to the caller's logbook.
        /// </summary>
        object Insert(Call call)
        {
            Account account = Server.Area<Accounts>().CallerAccount(call);
            var row = (JObject)call.Body ?? throw new HttpError(400, "No entry");
            row["Id"] = Guid.NewGuid().ToString("N");
            row["UserID"] = account.UserID;
            Logbook.Add(row);
            return row;
        }
    }
}
