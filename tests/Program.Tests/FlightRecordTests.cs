using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using Alvatec.Framework;
using Alvatec.InfiniteRunway;
using Alvatec.InfiniteRunway.Cloud;
using Alvatec.InfiniteRunway.Core.Utils;
using GameServer;
using Microsoft.WindowsAzure.MobileServices;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// What a signed-in pilot's flight leaves at the game server stand-in, started in-process at a
    /// free port: its rating and its logbook entry.
    /// </summary>
    public class FlightRecordTests : IDisposable
    {
        readonly string appData = FileSystem.AppDataRoot;
        readonly string serverAddress = Settings.Get("ServerAddress", "http://127.0.0.1:5080/");
        readonly string signInAccount = Settings.Get("SignInAccount", Environment.UserName);
        readonly MobileServiceClient mobileService = InfiniteFlightCloudService.MobileService;
        readonly Server server;

        public FlightRecordTests()
        {
            // The input service keeps the folder it was made in: it is made first, in its own.
            InputTests.Input();
            FileSystem.AppDataRoot = Directory.CreateTempSubdirectory("records").FullName;
            server = TestUi.StartServer();
            new InfiniteFlightCloudService();
        }

        public void Dispose()
        {
            server.Dispose();
            InfiniteFlightCloudService.SignOut();
            InfiniteFlightCloudService.MobileService = mobileService;
            Settings.AddSetting("ServerAddress", serverAddress);
            Settings.AddSetting("SignInAccount", signInAccount);
            Directory.Delete(FileSystem.AppDataRoot, true);
            FileSystem.AppDataRoot = appData;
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

        [Fact]
        public void SignedInFlightSendsItsRatingAndItsLogbookEntryOnce()
        {
            Settings.AddSetting("SignInAccount", "logbook");
            Assert.True(AuthenticationManager.Authenticate(AuthProvider.Facebook).Result);
            InfiniteFlightCloudService.Register("Logbook Pilot").Wait();
            Assert.Equal(0, InfiniteFlightCloudService.SignIn("Facebook").Result.ResponseCode);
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
    }
}
