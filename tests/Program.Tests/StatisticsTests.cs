/*
 * Runs the program's cloud features end to end against a server in the same process. The tests
 * seed the server's data areas directly, then drive pages, uploads and downloads through the
 * client code. Console output is sent to a synchronized writer, so request lines and OpenUrl lines
 * can be asserted on, and WaitUntil can attach the whole log to a failed check. WaitUntil polls a
 * condition while pumping the page manager, because results arrive asynchronously and pages pick
 * them up on update. SignIn makes sure the server has the account, then installs its token on the
 * mobile service client, so later uploads carry that identity.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using Alvatec.Framework;
using Alvatec.InfiniteRunway;
using Alvatec.InfiniteRunway.Cloud;
using Alvatec.InfiniteRunway.Core.Utils;
using Alvatec.InfiniteRunway.Persistent_Data.Cloud;
using Alvatec.InfiniteRunway.UI;
using Alvatec.InfiniteRunway.Utils;
using GameServer;
using Microsoft.WindowsAzure.MobileServices;
using Newtonsoft.Json.Linq;
using UIKit;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Leaderboards, notices, the daily splash, the service's state and crash reports, against the
    /// game server stand-in started in-process at a free port that the ServerAddress setting names.
    /// </summary>
    public class StatisticsTests : ServerTests
    {
        /// <summary>
        /// Keeps the original console writer for Dispose; output gathers everything written while a
        /// test runs.
        /// </summary>
        readonly TextWriter console = Console.Out;
        readonly StringWriter output = new StringWriter();

        public StatisticsTests() : base("statistics", Directory.CreateTempSubdirectory("packages").FullName)
        {
            // Synchronized because writes may come from threads other than the test's own.
            Console.SetOut(TextWriter.Synchronized(output));
            // Every alert is answered at once with 0, so no dialog blocks a test.
            UIAlertView.Answer = alert => 0;
        }

        public override void Dispose()
        {
            Console.SetOut(console);
            // This flag lives on the shared service instance, so it is cleared to keep it from
            // carrying into the next test.
            InfiniteFlightCloudService.Instance.IsServerDownForMaintenance = false;
            // Deletes the package folder and everything the tests wrote into it, before the base
            // class tears down.
            Directory.Delete(server.PackageFolder, true);
            base.Dispose();
        }

        /// <summary>
        /// Polls every 20 ms for at most 20 seconds, advancing the page manager by 0.1 s each pass
        /// so pending results reach the pages. The condition is checked once more after the loop,
        /// and on failure the captured console log becomes the assert message.
        /// </summary>
        void WaitUntil(Func<bool> done)
        {
            var watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < 20000)
            {
                Thread.Sleep(20);
                PageManager.Update(0.1f);
            }
            Assert.True(done(), output.ToString());
        }

        /// <summary>
        /// Signs in the account of that display name, which the server is given the first time.
        /// </summary>
        void SignIn(string displayName)
        {
            string user = "Facebook:" + displayName;
            // The account is added only the first time a name is seen, so signing in again reuses
            // the same account.
            if (!server.Area<Accounts>().All.Any(a => a.UserID == user))
                server.Area<Accounts>().All.Add(new Account { Id = Guid.NewGuid().ToString("N"), UserID = user, DisplayName = displayName });
            using (var client = new HttpClient())
            {
                // Posts the display name to the login route at the configured server address and
                // blocks on the reply; the returned authenticationToken is what the mobile client
                // presents on later calls.
                var login = JToken.Parse(client.PostAsync(Settings.ServerAddress("https://x.example/login/Facebook"), new StringContent("{\"account\":\"" + displayName + "\"}")).Result.Content.ReadAsStringAsync().Result);
                InfiniteFlightCloudService.MobileService.CurrentUser = new MobileServiceUser(user) { MobileServiceAuthenticationToken = (string)login["authenticationToken"] };
            }
            // The cached user info is set to match the signed-in user.
            InfiniteFlightCloudService.UserInfo = new User { UserID = user, DisplayName = displayName };
        }

        [Fact]
        public void TheLeaderboardListsTheServersEntriesInRankOrderWithTheUsersOwnRank()
        {
            // Each pilot's flights reach the cloud logbook as the program sends them; Anna signs in last.
            foreach (var flight in new[] { ("Bob", 7200, 1, 0), ("Carl", 600, 9, 0), ("Anna", 3600, 2, 0), ("Anna", 1800, 3, -1) })
            {
                // Each tuple is name, flight seconds, landings and a year offset; Anna's second
                // flight is dated one year back.
                SignIn(flight.Item1);
                new SaveLogBookEntry(new LogBookEntry { Date = DateTime.UtcNow.AddYears(flight.Item4), TimeSeconds = flight.Item2, Landings = flight.Item3 }).UploadAsync().Wait();
            }

            var page = TestUi.Show(new GlobalStatisticsPage());
            PageManager.ResetPage(page);
            var lists = TestUi.Find<ListBox>(page.mainGrid);
            // Waits until the landings list holds all three pilots and the line with the user's
            // own rank has appeared.
            WaitUntil(() => lists[1].Items.Count == 3 && TestUi.Find<TextBlock>(page.mainGrid).Any(t => t.Text != null && t.Text.StartsWith(Strings.YourRank)));
            // Flight time totals are Bob 7200 s, Anna 3600 + 1800 = 5400 s and Carl 600 s.
            // Landings are Carl 9, Anna 2 + 3 = 5 and Bob 1.
            Assert.Equal(new[] { "Bob", "Anna", "Carl" }, lists[0].Items.Cast<FlightTimeEntry>().Select(e => e.Username));
            Assert.Equal(new[] { "Carl", "Anna", "Bob" }, lists[1].Items.Cast<LandingCountEntry>().Select(e => e.Username));
            // Anna's all-time totals are 5400 s, shown as 1:30, and 5 landings, second on both
            // boards.
            Assert.Contains(Strings.YourRank + ": " + Strings.FlightTime + " #2 (1:30), " + Strings.Landings + " #2 (5)", TestUi.Find<TextBlock>(page.mainGrid).Select(t => t.Text));

            TestUi.Tap(TestUi.Find<Button>(page.mainGrid).First(b => b.Text == Strings.TimeScopeNow));
            // The current scope leaves out Anna's flight dated a year back, so she keeps only 3600
            // s, which is one hour.
            WaitUntil(() => lists[0].Items.Cast<FlightTimeEntry>().Any(e => e.Username == "Anna" && e.TotalHours == 1));

            // A signed-in pilot's mission score reaches the mission's leaderboard when it completes.
            LiveTests.SignUp("dora", false);
            LogbookManager.Entries.Clear();
            bool sent = false;
            // The flag flips once the score upload reports success.
            CloudService.Instance.ScoreSubmittedSuccessfully += (sender, e) => sent = true;
            int score = (int)MissionTests.Land(0.2f, 0);
            WaitUntil(() => sent);
            // The flight's logbook sync, 3 s after its rating, is let end while the server is up.
            WaitUntil(() => output.ToString().Contains("GET /tables/LogbookEntry"));
            var mission = DI.Aircraft.missions.First(m => m.Name == "Smooth landing (easy)");
            // Bob's score goes straight into the server's store, so the mission board has two
            // entries.
            server.Area<Statistics>().Scores.Add(new Statistics.Score { LeaderboardID = mission.LeaderboardID, Username = "Bob", Value1 = 80, Time = DateTimeOffset.UtcNow });
            page = TestUi.Show(new GlobalStatisticsPage());
            PageManager.ResetPage(page);
            TestUi.Tap(TestUi.Find<Button>(page.mainGrid).First(b => b.Text == Strings.Missions));
            PageManager.Update(0);
            lists = TestUi.Find<ListBox>(page.mainGrid);
            // Taps the centre of the mission's row in the missions list to open that mission's
            // board.
            TestUi.Tap(lists[2].GetItemBounds(lists[2].Items.IndexOf(mission)).Center.ToVector2());
            WaitUntil(() => lists[3].Items.Count == 2);
            // The board is expected to list dora, shown with a Pilot suffix and her landing score,
            // ahead of Bob's 80.
            Assert.Equal(new[] { "dora Pilot " + score, "Bob 80" }, lists[3].Items.Cast<MissionRankingEntry>().Select(e => e.Username + " " + e.Score));
        }

        [Fact]
        public void NoticesComePinnedFirstWithExcludedTitlesOutAndATapOpensTheirAddress()
        {
            // Two notices go into the server's own list, and only the second one is pinned.
            server.Area<Notams>().All.Add(JToken.FromObject(new { Title = "Runway closed", URL = "http://notices.example/1", Pinned = false }));
            server.Area<Notams>().All.Add(JToken.FromObject(new { Title = "Fly-in Saturday", URL = "http://notices.example/2", Pinned = true }));
            // Forum topics come from this list; the topic about the category itself is expected to
            // be left out.
            server.Area<Notams>().Topics["announcements.json"] = new List<JToken>
            {
                JToken.FromObject(new { title = "About the Announcements category", slug = "about", pinned = true, username = "staff", created_at = "2026-11-01T10:00:00Z" }),
                JToken.FromObject(new { title = "New aircraft", slug = "new-aircraft", pinned = false, username = "staff", created_at = "2026-12-01T10:00:00Z" }),
            };

            var page = TestUi.Show(new IntroPage());
            PageManager.ResetPage(page);
            WaitUntil(() => TestUi.Find<NotamItemControl>(page.mainGrid).Count == 3);
            var titles = TestUi.Find<NotamItemControl>(page.mainGrid).Select(n => TestUi.Find<TextBlock>(n).First().Text).ToList();
            // The pinned notice comes first, marked with an asterisk, then the unpinned notice,
            // then the forum topic.
            Assert.Equal(new[] { "* Fly-in Saturday", "Runway closed", "New aircraft" }, titles);

            PageManager.Update(0);
            // The third item is the forum topic, and tapping it should open an address built from
            // its slug under the forum's topic path.
            TestUi.Tap(TestUi.Find<TextBlock>(TestUi.Find<NotamItemControl>(page.mainGrid)[2]).First());
            // Opened addresses are written to the console after "OpenUrl: ", which is how the test
            // sees them.
            Assert.Contains("OpenUrl: " + Settings.ServerAddress("https://forum.example/t/new-aircraft"), output.ToString());
        }

        [Fact]
        public void ANewSplashImageIsFetchedOnceAndNoneIsShownWithoutOne()
        {
            File.WriteAllBytes(Path.Combine(server.PackageFolder, "promo-1.png"), new byte[] { 1, 2, 3 });
            // The status configuration tells the client where the current image is.
            server.Area<Status>().Configuration["PromotionImagePath"] = Settings.ServerAddress("https://cdn.example/data/promo-1.png");

            DailySplashscreenDownloader.DownloadFile();
            WaitUntil(() => DailySplashscreenDownloader.Available);
            // A second call with the image already present; half a second later the log must still
            // show exactly one GET for it.
            DailySplashscreenDownloader.DownloadFile();
            Thread.Sleep(500);
            // Counts log lines that begin with the request, so a second download would make the
            // count two.
            Assert.Equal(1, output.ToString().Split('\n').Count(l => l.StartsWith("GET /data/promo-1.png")));
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(DailySplashscreenDownloader.Path));

            // With no image configured, the next download call must leave the splash unavailable.
            server.Area<Status>().Configuration.Clear();
            DailySplashscreenDownloader.DownloadFile();
            WaitUntil(() => !DailySplashscreenDownloader.Available);
        }

        [Fact]
        public void MaintenanceAndAnOlderVersionKeepLiveLockedWithTheirMessage()
        {
            server.Area<Status>().State["IsAvailable"] = false;
            server.Area<Status>().State["Message"] = "Back at 10:00 UTC";
            // Waited on, so the menu reads the new state on its next update.
            InfiniteFlightCloudService.CheckSystemState().Wait();
            var menu = TestUi.Show(new MultiplayerMenuPage("Live", PlayMode.Multiplayer));
            menu.Update(0);
            Assert.Contains("Back at 10:00 UTC", TestUi.Find<TextBlock>(menu.mainGrid).Where(t => t.IsVisible).Select(t => t.Text));
            // The OK button stays disabled while live play is locked.
            Assert.False(TestUi.Find<Button>(menu.mainGrid).First(b => b.Text == Strings.OK).IsEnabled);

            server.Area<Status>().State["IsAvailable"] = true;
            // A minimum version of 99.0 is expected to be above the running version, so the menu
            // shows the version-required text instead.
            server.Area<Status>().State["MinVersion"] = "99.0";
            InfiniteFlightCloudService.CheckSystemState().Wait();
            menu.Update(0);
            Assert.Contains(Strings.NewVersionRequired, TestUi.Find<TextBlock>(menu.mainGrid).Where(t => t.IsVisible).Select(t => t.Text));
        }

        [Fact]
        public void ACrashReportReachesTheServer()
        {
            // The report is read right after this call with no wait, so it must reach the server
            // before ReportCrash returns.
            Alvatec.InfiniteRunway.Program.ReportCrash(new InvalidOperationException("The engine fell off"));
            var report = server.Area<Status>().CrashReports.Single();
            Assert.Equal("The engine fell off", (string)report["Message"]);
            // The exception's type name travels in AdditionalInfo, apart from the message.
            Assert.Contains("InvalidOperationException", (string)report["AdditionalInfo"]);
        }
    }
}
