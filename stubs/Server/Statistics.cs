// The statistics area of the game server stand-in: the mission scores that signed-in users send
// (UploadScore), and the rankings for a time scope (0 this month, 1 the last three months, 2 all
// time): flight time and landings of all users from the flights of their logbooks (the flight
// records area's LogbookEntry rows), the caller's own ranks and totals, and the scores of one
// mission's leaderboard.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class Statistics : Area
    {
        public class Score
        {
            public Guid LeaderboardID;
            public string Username;
            public double Value1, Value2, Value3;
            public DateTimeOffset Time;
        }

        public readonly List<Score> Scores = new List<Score>();

        public override void Register(Routes routes)
        {
            routes.Add("POST", "api/UploadScore", UploadScore);
            routes.Add("POST", "api/GetFlightRanking", GetFlightRanking);
            routes.Add("POST", "api/GetUserFlightRanking", GetUserFlightRanking);
            routes.Add("POST", "api/GetLeaderboardScores", GetLeaderboardScores);
        }

        string CallerName(Call call)
        {
            return Server.Area<Accounts>().CallerAccount(call).DisplayName;
        }

        static DateTimeOffset Since(JToken request)
        {
            DateTimeOffset now = DateTimeOffset.UtcNow;
            switch ((int?)request?["TimeScope"] ?? 2)
            {
                case 0: return new DateTimeOffset(now.Year, now.Month, 1, 0, 0, 0, TimeSpan.Zero);
                case 1: return now.AddMonths(-3);
                default: return DateTimeOffset.MinValue;
            }
        }

        static DateTimeOffset Time(JToken request)
        {
            return request["Time"] == null ? DateTimeOffset.UtcNow : request["Time"].ToObject<DateTimeOffset>();
        }

        object UploadScore(Call call)
        {
            JToken body = call.Body;
            Scores.Add(new Score { LeaderboardID = (Guid)body["LeaderboardID"], Username = CallerName(call), Value1 = (double)body["Value1"], Value2 = (double?)body["Value2"] ?? 0, Value3 = (double?)body["Value3"] ?? 0, Time = Time(body) });
            return new { };
        }

        /// <summary>
        /// Each user's totals of the logbook flights dated in the scope: (name, seconds, landings).
        /// </summary>
        List<Tuple<string, double, int>> Totals(JToken request)
        {
            DateTimeOffset since = Since(request);
            var accounts = Server.Area<Accounts>().All;
            return Server.Area<FlightRecords>().Logbook.Where(row => (DateTimeOffset)row["Date"] >= since).GroupBy(row => (string)row["UserID"])
                .Select(g => Tuple.Create(accounts.First(a => a.UserID == g.Key).DisplayName, g.Sum(row => (double)row["TotalTime"]), g.Sum(row => (int)row["LandingCount"]))).ToList();
        }

        /// <summary>
        /// The users by flight time (in Score3) and by landings (in Score1), at most MaxCount of each.
        /// </summary>
        object GetFlightRanking(Call call)
        {
            JToken body = call.Body;
            var totals = Totals(body);
            int max = (int?)body?["MaxCount"] > 0 ? (int)body["MaxCount"] : int.MaxValue;
            return new
            {
                FlightTimeEntries = totals.OrderByDescending(t => t.Item2).Take(max).Select(t => new { Username = t.Item1, Score3 = t.Item2 }),
                LandingEntries = totals.OrderByDescending(t => t.Item3).Take(max).Select(t => new { Username = t.Item1, Score1 = t.Item3 }),
            };
        }

        /// <summary>
        /// The caller's place (1 first, 0 for none) in both rankings, and totals (seconds, landings).
        /// </summary>
        object GetUserFlightRanking(Call call)
        {
            string name = CallerName(call);
            var totals = Totals(call.Body);
            var own = totals.FirstOrDefault(t => t.Item1 == name);
            return new
            {
                FlightTimeRank = totals.OrderByDescending(t => t.Item2).ToList().IndexOf(own) + 1,
                LandingCountRank = totals.OrderByDescending(t => t.Item3).ToList().IndexOf(own) + 1,
                TotalFlightTime = own == null ? 0 : (int)own.Item2,
                TotalLandingCount = own == null ? 0 : own.Item3,
            };
        }

        /// <summary>
        /// The best score of each user on the leaderboard, highest first.
        /// </summary>
        object GetLeaderboardScores(Call call)
        {
            JToken body = call.Body;
            Guid id = (Guid)body["LeaderboardID"];
            DateTimeOffset since = Since(body);
            return new
            {
                Items = Scores.Where(s => s.LeaderboardID == id && s.Time >= since).GroupBy(s => s.Username)
                    .Select(g => g.OrderByDescending(s => s.Value1).First()).OrderByDescending(s => s.Value1)
                    .Select(s => new { s.Username, Score1 = s.Value1, Score2 = s.Value2, Score3 = s.Value3 }),
            };
        }
    }
}
