using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Alvatec.Framework;
using Alvatec.InfiniteRunway;
using Alvatec.InfiniteRunway.Cloud;
using Alvatec.InfiniteRunway.Core.Utils;
using Alvatec.InfiniteRunway.UI;
using GameServer;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// What a signed-in pilot's flight leaves at the game server stand-in, started in-process at a
    /// free port: its rating and its logbook entry, and the figures of the account and the
    /// leaderboards made from them.
    /// </summary>
    public class FlightRecordTests : ServerTests
    {
        public FlightRecordTests() : base("records")
        {
        }

        static bool Saved(string place)
        {
            try
            {
                return File.ReadAllText(Path.Combine(FileSystem.AppDataRoot, "Logbook.json")).Contains(place);
            }
            catch (IOException)
            {
                return false;
            }
        }

        /// <summary>
        /// Signs the Facebook account up under that display name, and in.
        /// </summary>
        static void SignUp(string account, string displayName)
        {
            Settings.AddSetting("SignInAccount", account);
            Assert.True(AuthenticationManager.Authenticate(AuthProvider.Facebook).Result);
            InfiniteFlightCloudService.Register(displayName).Wait();
            Assert.Equal(0, InfiniteFlightCloudService.SignIn("Facebook").Result.ResponseCode);
        }

        [Fact]
        public void SignedInFlightSendsItsRatingAndItsLogbookEntryOnce()
        {
            SignUp("logbook", "Logbook Pilot");
            Account account = server.Area<Accounts>().All.Single();
            // A flight that only the cloud has, as from another device.
            var records = server.Area<FlightRecords>();
            records.Logbook.Add(new JObject { ["Date"] = new DateTime(2020, 5, 1, 10, 0, 0, DateTimeKind.Utc), ["OriginAirport"] = "47.46N 8.55E", ["DestinationAirport"] = "46.24N 6.11E", ["TotalTime"] = 3000.0, ["LandingCount"] = 1, ["UserID"] = account.UserID });

            // A place no other test flies from, so that this flight is told apart by its identity.
            var core = FlightTests.Load(new Situation { StartLatitude = 40.64, StartLongitude = -73.78 });
            FlightTests.Fly(core, 2);
            core.EndFlight();
            LogBookEntry flight = LogbookManager.Entries.Last();
            Assert.Equal(("172 Skyhawk", 2.0, 0), (flight.AircraftModel, flight.TimeSeconds, flight.Landings));
            Assert.Contains("\"DepartingAirport\":\"40.64N 73.78W\"", File.ReadAllText(Path.Combine(FileSystem.AppDataRoot, "Logbook.json")));

            // The sync comes last: the cloud's flight reaches this device, and its logbook file.
            var watch = Stopwatch.StartNew();
            while (!Saved("47.46N 8.55E") && watch.ElapsedMilliseconds < 20000)
                Thread.Sleep(50);
            Assert.Contains(LogbookManager.Entries, e => e.DepartingAirport == "47.46N 8.55E" && e.TimeSeconds == 3000);
            Assert.Single(LogbookManager.Entries, e => e.Date == flight.Date && e.DepartingAirport == flight.DepartingAirport);
            Assert.Single(records.Logbook, row => (DateTime)row["Date"] == flight.Date && (string)row["OriginAirport"] == flight.DepartingAirport);
            Assert.Equal(ATCFlightAnalyzer.Results.Value, (double)Assert.Single(records.Ratings[account.Id])["Value"]);
        }

        [Fact]
        public void AFlightEndedWithALandingCountsOnTheAccountPageAndTheLeaderboard()
        {
            SignUp("figures", "Figures Pilot");
            // This device's logbook holds one earlier flight, of an hour and a half, that the sync sends too.
            LogbookManager.Entries.Clear();
            LogbookManager.AddEntry(new LogBookEntry { Date = new DateTime(2020, 6, 1, 9, 0, 0, DateTimeKind.Utc), AircraftModel = "172 Skyhawk", DepartingAirport = "51.47N 0.45W", DestinationAirport = "53.35N 2.27W", TimeSeconds = 5400, Landings = 2 });

            new UIManager(null);
            var page = TestUi.Navigate(new LoadingPage(PlayMode.SinglePlayer, new Situation { StartAltitude = 20, StartSpeed = 35 }));
            while (!page.Core.Initialized) PageManager.Update(1 / 60f);
            foreach (var axis in page.Core.FlightCommands.Axes) axis.OverrideValue = 0;
            for (int i = 0; i < 1200 && page.Core.FlightAnalyzer.Landings.Count == 0; i++) PageManager.Update(1 / 60f);
            TestUi.Tap(Strings.BtnEndFlight);
            double seconds = LogbookManager.Entries.Last().TimeSeconds;
            Assert.Equal(1, LogbookManager.Entries.Last().Landings);
            TestUi.WaitUntil(() => server.Area<FlightRecords>().Logbook.Count == 2);

            TestUi.WaitUntil(() => TestUi.Texts().Any(t => t.StartsWith(Strings.Standing)));
            TestUi.Tap(TestUi.Texts().First(t => t.StartsWith(Strings.Standing)));
            TestUi.WaitUntil(() => PageManager.CurrentPage is UserAccountPage && TestUi.Texts().Contains("1 " + Strings.Hours) && InfiniteFlightCloudService.Stats?.TotalLandings == 3);
            Assert.Contains(Strings.Standing + ": 100", TestUi.Texts());

            TestUi.Tap(Strings.Standing + ": 100");
            PageManager.Update(0);
            var lists = TestUi.Find<ListBox>(PageManager.CurrentPage.mainGrid);
            TestUi.WaitUntil(() => lists[0].Items.Count == 1 && lists[1].Items.Count == 1 && TestUi.Texts().Contains(Strings.YourRank + ": " + Strings.FlightTime + " #1 (1:30), " + Strings.Landings + " #1 (3)"));
            var row = lists[0].Items.Cast<FlightTimeEntry>().Single();
            Assert.Equal(("Figures Pilot", 5400 + seconds), (row.Username, Math.Round(row.TotalHours * 3600)));
            Assert.Equal(3, lists[1].Items.Cast<LandingCountEntry>().Single().LandingCount);
        }
    }
}
