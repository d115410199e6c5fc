/*
 * Tests the multiplayer features against the game server that the ServerTests base starts in this
 * process, reading its Live area for sessions, members and reports. SignUp authenticates and
 * registers a user and, if asked, buys the subscription through the program's purchase page;
 * ChooseSession picks a server session through the Live menu; Join connects another ATCManager as
 * whoever is signed in at that moment. Waits go through TestUi.WaitUntil, which is passed the
 * managers involved. The constructor saves the shared situation and sets a default one, and
 * Dispose tears down the managers, pages, server and static cloud, session and payment state, so
 * each test starts signed out with no session.
 */
using System;
using System.IO;
using System.Linq;
using Alvatec.Framework;
using Alvatec.InfiniteRunway;
using Alvatec.InfiniteRunway.ATC;
using Alvatec.InfiniteRunway.Cloud;
using Alvatec.InfiniteRunway.Core;
using Alvatec.InfiniteRunway.Core.Utils;
using Alvatec.InfiniteRunway.UI;
using Alvatec.InfiniteRunway.Utils;
using GameServer;
using StoreKit;
using UIKit;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Live: the sessions, the flight in a session's world with the other programs of it, radio
    /// messages, reports, and the sign-in and subscription in front of it, against the game server
    /// stand-in started in-process; each person is signed up and pays the store by the test's own
    /// call. The other program of a session is a second ATCManager of this process.
    /// </summary>
    public class LiveTests : ServerTests
    {
        const float Frame = 1 / 60f;
        /// <summary>
        /// Read when the test object is created and put back in Dispose.
        /// </summary>
        readonly string keptSituation = LocalSettings.Instance.SharedSituation;
        readonly Live live;

        public LiveTests() : base("live")
        {
            live = server.Area<Live>();
            // Every test's flights use a default situation.
            LocalSettings.Instance.SharedSituation = new Situation().Serialize();
        }

        public override void Dispose()
        {
            // The current manager is destroyed before the instance is cleared, so no connection
            // outlives the test.
            if (ATCManager.Instance != null)
                ATCManager.Instance.Destroy();
            ATCManager.Instance = null;
            PageManager.ResetPage(new PageBase());
            PageManager.Update(0);
            base.Dispose();
            // These are statics, so they are reset for the next test to start signed out, with no
            // session and an empty payment queue.
            InfiniteFlightCloudService.Settings = new CloudSettings();
            InfiniteFlightCloudService.CurrentSession = null;
            Session.MultiplayerSessionID = Guid.Empty;
            SKPaymentQueue.DefaultQueue.Reset();
            LocalSettings.Instance.SharedSituation = keptSituation;
        }

        /// <summary>
        /// Signs up and in as name; subscribed, the Live membership is paid in the store by this
        /// test and bought on the program's purchase page.
        /// </summary>
        internal static void SignUp(string name, bool subscribed = true)
        {
            // The account name is stored as a setting before authenticating; Register then gives
            // the user the display name name + " Pilot", which the member lists show later.
            Settings.AddSetting("SignInAccount", name);
            Assert.True(AuthenticationManager.Authenticate(AuthProvider.Facebook).Result);
            InfiniteFlightCloudService.Register(name + " Pilot").Wait();
            // A response code of 0 is the successful sign-in.
            Assert.Equal(0, InfiniteFlightCloudService.SignIn("Facebook").Result.ResponseCode);
            if (!subscribed)
                return;
            // The store payment is queued before the purchase page is opened, so tapping the
            // yearly plan completes the purchase, after which the account page appears.
            SKPaymentQueue.DefaultQueue.PayNext("EliteMember.Year");
            TestUi.Navigate(new ConnectionPage(ConnectionPage.PurchaseOptions));
            TestUi.Tap(Strings.YearlyPlan);
            TestUi.WaitUntil(() => PageManager.CurrentPage is UserAccountPage);
        }

        /// <summary>
        /// The Live menu's Servers page lists the server's sessions; Use server makes the picked
        /// one the session of the flights.
        /// </summary>
        internal static void ChooseSession(int index)
        {
            TestUi.Navigate(new IntroPage());
            TestUi.Tap("Multiplayer");
            TestUi.WaitUntil(() => PageManager.CurrentPage is MultiplayerMenuPage);
            TestUi.Tap(Strings.Servers);
            TestUi.WaitUntil(() => PageManager.CurrentPage is LiveStatusPage);
            var servers = TestUi.Find<DataGrid>(PageManager.CurrentPage.mainGrid)[0];
            // The list loads from the server, so the wait needs a non-empty array before an index
            // is chosen.
            TestUi.WaitUntil(() => servers.ItemsSource is SessionInfo[] sessions && sessions.Length > 0);
            servers.SelectedIndex = index;
            TestUi.Tap(Strings.UseServer);
        }

        /// <summary>
        /// Another program joining the session chosen, as the person signed in now; it makes no
        /// reports of the flight of this process.
        /// </summary>
        internal static ATCManager Join(string callSign)
        {
            // With its own reports turned off, this manager sends a position only when the test
            // calls SendPositionReport.
            var program = new ATCManager { DisablePositionReports = true };
            program.Connect(new WorldEntity { CallSign = callSign });
            TestUi.WaitUntil(() => program.World.IsConnected, program);
            return program;
        }

        [Fact]
        public void TheServersPageListsTheSessionsUseServerChoosesOneAndSignOutSignsOut()
        {
            SignUp("cid");
            ChooseSession(1);
            var sessions = (SessionInfo[])TestUi.Find<DataGrid>(PageManager.CurrentPage.mainGrid)[0].ItemsSource;
            // The page lists the server's sessions in the server's order, compared by name,
            // maximum users and region.
            Assert.Equal(live.Sessions.Select(s => s.Name + " " + s.MaxUsers + " " + s.ServerRegion), sessions.Select(s => s.Name + " " + s.MaxUsers + " " + s.ServerRegion));
            // Use server sets both the session id and the current session to the one chosen.
            Assert.Equal(new Guid(live.Sessions[1].Id), Session.MultiplayerSessionID);
            Assert.Same(sessions[1], InfiniteFlightCloudService.CurrentSession);

            // The page's sign out signs the user out.
            TestUi.Tap(Strings.CloudLoginDialog_LogoutButton);
            Assert.False(InfiniteFlightCloudService.UserState.IsAuthenticated);
        }

        [Fact]
        public void TwoProgramsInASessionSeeEachOtherMoveAndGoAndALostConnectionEndsTheFlight()
        {
            SignUp("eve");
            ChooseSession(0);
            // The other program joins as the first user; the second user then signs in and flies
            // from this process.
            ATCManager other = Join("EVE1");
            SignUp("dan");
            ChooseSession(0);
            // OK on the Live menu starts the flight and leads to the loading page.
            PageManager.ResetPage(new MultiplayerMenuPage("Live", PlayMode.Multiplayer));
            PageManager.Update(0);
            TestUi.Tap(Strings.OK);
            TestUi.WaitUntil(() => PageManager.CurrentPage is LoadingPage);
            var flight = (LoadingPage)PageManager.CurrentPage;
            while (!flight.Core.Initialized) flight.Update(Frame);
            flight.Update(Frame);
            ATCManager mine = ATCManager.Instance;
            // Both the flight's connection and the server's two members are waited for before the
            // positions are checked.
            TestUi.WaitUntil(() => mine.World.IsConnected && live.Sessions[0].Members.Count == 2, mine, other);

            // The other sees this flight where its aircraft stands.
            var start = flight.Core.ToCoordinate(flight.Core.Aircraft.State.Position);
            TestUi.WaitUntil(() => other.Airplanes.Count == 1, mine, other);
            Assert.Equal(new[] { "eve Pilot", "dan Pilot" }, live.Sessions[0].Members.Values.Select(m => (string)m.Entity["DisplayName"]));
            // The other program must see this flight at the aircraft's starting latitude, to four
            // decimal places.
            Assert.Equal(start.Latitude, other.Airplanes[0].Location.Latitude, 4);
            // This flight sees the other, and follows it as it moves.
            other.World.SendPositionReport(new PositionReport { Latitude = start.Latitude + 0.01, Longitude = start.Longitude, Altitude = 300, Track = 90 });
            TestUi.WaitUntil(() => mine.Airplanes.Count == 1, mine, other);
            other.World.SendPositionReport(new PositionReport { Latitude = start.Latitude + 0.02, Longitude = start.Longitude, Altitude = 300, Track = 90 });
            TestUi.WaitUntil(() => mine.Airplanes[0].Location.Latitude > start.Latitude + 0.015, mine, other);
            // 0.02 degrees north is roughly 2.2 km, which this flight places at a local Z below
            // −2000.
            Assert.True(mine.Airplanes[0].CurrentReport.Location.Z < -2000);
            // The other sees the flight's landing lights come on.
            InputService.Instance.CommandsManager.LandingLightsCommand.Executing(null);
            float lights = 0;
            // The flight is updated on each step of the wait, so its state is sent, until the
            // other's Lights state has the bit with value 4 set.
            TestUi.WaitUntil(() => { flight.Update(Frame); return other.Airplanes[0].States.TryGetValue(AircraftStateType.Lights, out lights) && ((int)lights & 4) != 0; }, other);

            // Gone from the world, the other stays for the removal time, then goes.
            other.Destroy();
            TestUi.WaitUntil(() => live.Sessions[0].Members.Count == 1, mine);
            // Five seconds after the other left it is still listed; after six more, 11 in all, it
            // is gone.
            mine.Update(5);
            Assert.Single(mine.Airplanes);
            mine.Update(6);
            Assert.Empty(mine.Airplanes);

            // The server gone, the flight ends in the Live menu.
            NetworkedATCWorld.Timeout = TimeSpan.FromSeconds(1);
            try
            {
                server.Dispose();
                TestUi.WaitUntil(() => { flight.Update(Frame); return PageManager.CurrentPage is MultiplayerMenuPage; });
                // Once the flight has ended on the menu, the loading page no longer holds a core.
                Assert.Null(flight.Core);
            }
            finally
            {
                NetworkedATCWorld.Timeout = TimeSpan.FromSeconds(10);
            }
        }

        [Fact]
        public void AMessageMadeInTheATCWindowReachesTheProgramsOnItsFrequencyOnlyAndBecomesAShortcut()
        {
            SignUp("fay");
            ChooseSession(0);
            Guid ground = Guid.NewGuid();
            // All three managers run as the same signed-in user.
            ATCManager pilot = Join("FAY1"), listener = Join("FAY2"), elsewhere = Join("FAY3");
            // The listener differs from the third program only in also tuning Guid.Empty, and it
            // is the only one expected to receive the message.
            listener.Tune(ground, Guid.Empty);
            elsewhere.Tune(ground);
            TestUi.WaitUntil(() => live.Sessions[0].Members.Values.Count(m => m.Frequencies.Contains(ground.ToString())) == 2, pilot, listener, elsewhere);

            // To all stations, on unicom, ready for departure (no runway without a flight), send;
            // then once more, from its shortcut.
            ATCManager.Instance = pilot;
            var window = new ATCPage();
            window.NavigatedTo();
            var entries = TestUi.Find<MessageEntriesListBox>(window).Single();
            // Each selection picks the entry that ends with the given text, building the message
            // step by step up to Send.
            foreach (string entry in new[] { Strings.ATCAllStations, Strings.ATCUnicom + " 122.800", Strings.ATCReadyForDeparture, Strings.ATCSend })
                entries.SelectedIndex = entries.Items.FindIndex(i => ((string)i).EndsWith(entry));
            // One update records the sent message as a shortcut named after it.
            pilot.Update(0);
            Assert.Equal(Strings.ATCReadyForDeparture, pilot.MessageShortcutManager.Shortcuts.Single().Name);
            foreach (string entry in new[] { Strings.ATCAllStations, Strings.ATCUnicom + " 122.800" })
                entries.SelectedIndex = entries.Items.FindIndex(i => ((string)i).EndsWith(entry));
            // After the station and frequency, entry 0 picks the shortcut, as its send count of 2
            // below bears out.
            entries.SelectedIndex = 0;
            entries.SelectedIndex = entries.Items.FindIndex(i => ((string)i).EndsWith(Strings.ATCSend));

            TestUi.WaitUntil(() => listener.MessageManager.Log.Count == 2, pilot, listener, elsewhere);
            Assert.Equal("FAY1", listener.MessageManager.Log[0].CallSign);
            Assert.Equal(Strings.ATCReadyForDeparture, listener.MessageManager.Log[1].Text);
            // The server keeps no copy of the messages in its member entries.
            Assert.Empty(live.Sessions[0].Members.Values.SelectMany(m => m.Messages));
            // The program tuned to ground alone gets nothing.
            Assert.Empty(elsewhere.MessageManager.Log);
            Assert.Equal(2, pilot.MessageShortcutManager.Shortcuts.Single().SendCount);
            window.Dispose();
            foreach (ATCManager program in new[] { listener, elsewhere })
                program.Destroy();
        }

        [Fact]
        public void TheJobBoardCountsTheIncomingFlightsPerAirport()
        {
            SignUp("ivy");
            ChooseSession(0);
            // The first two airports in the database serve as destinations.
            Place[] airports = AviationDatabase.Instance.Airports.Take(2).ToArray();
            // Three flights, two to the second airport and one to the first, all reporting the
            // same position.
            var flights = new[] { airports[1], airports[0], airports[1] }.Select((airport, i) =>
            {
                var program = new ATCManager();
                program.Connect(new WorldEntity { CallSign = "IVY" + i, Destination = airport.ICAO, AircraftName = "A380" });
                TestUi.WaitUntil(() => program.World.IsConnected);
                program.World.SendPositionReport(new PositionReport { Latitude = 37.5, Longitude = -122.3 });
                return program;
            }).ToList();
            TestUi.WaitUntil(() => live.Sessions[0].Members.Values.Count(m => m.Position != null) == 3);

            // The home page's job board, after its promotion.
            TestUi.Navigate(new IntroPage());
            TestUi.Tap(Strings.BtnMPJobBoard);
            TestUi.WaitUntil(() => TestUi.Find<ATCJobBoardControl>(PageManager.CurrentPage.mainGrid).Count == 1);
            var rows = TestUi.Find<DataGrid>(PageManager.CurrentPage.mainGrid).Single().ListBox.Items;
            TestUi.WaitUntil(() => rows.Count == 2);
            // The board lists the second airport first with both aircraft, then the first airport
            // with one; the region comes from the reported position.
            Assert.Equal(new[] { "San Francisco " + airports[1].Name + " 2 A380|A380", "San Francisco " + airports[0].Name + " 1 A380" },
                rows.Cast<ATCJobBoardControl.FlightScheduleItem>().Select(r => r.Region + " " + r.DestinationAirport + " " + r.AirplaneCount + " " + r.AirplaneList));
            // Behind a network's sign-in page, which answers the service's requests with a page of
            // its own, a refresh finds nothing; the next, with the service back, finds the flights.
            var home = TestUi.Find<ATCJobBoardControl>(PageManager.CurrentPage.mainGrid)[0];
            var service = InfiniteFlightCloudService.MobileService;
            // The server now answers GetFlightPositions from a file of HTML written here, and the
            // service client is pointed at that path, so a refresh gets a page instead of data.
            server.PackageFolder = FileSystem.AppDataRoot;
            File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(FileSystem.AppDataRoot, "api")).FullName, "GetFlightPositions"), "<html>Sign in</html>");
            InfiniteFlightCloudService.MobileService = new Microsoft.WindowsAzure.MobileServices.MobileServiceClient(Settings.Get("ServerAddress", "") + "data/", "key");
            // Refreshes until the board shows no rows at all.
            TestUi.WaitUntil(() => { home.RefreshDashboard(true); return rows.Count == 0; });
            InfiniteFlightCloudService.MobileService = service;
            // With the service back, refreshes until both rows are there again.
            TestUi.WaitUntil(() => { if (rows.Count == 2) return true; home.RefreshDashboard(true); return false; });

            // The first airport tapped, its tower taken: the board shows the tower open there.
            var list = TestUi.Find<DataGrid>(PageManager.CurrentPage.mainGrid).Single().ListBox;
            // Taps the first row, 20 pixels in and halfway down its height.
            TestUi.Tap(new Microsoft.Xna.Framework.Vector2(list.Bounds.X + 20, list.Bounds.Y + list.ItemHeight / 2));
            TestUi.WaitUntil(() => PageManager.CurrentPage is ATCFacilitySelectionPage);
            // The facility page opens with the tapped row's airport selected.
            Assert.Equal(airports[1].ICAO, ((AirportDefinition)TestUi.Find<ListBox>(PageManager.CurrentPage.mainGrid)[0].SelectedItem).ICAO);
            TestUi.Tap("Tower");
            TestUi.Tap(Strings.TakePosition);
            TestUi.WaitUntil(() => TestUi.Find<ATCJobBoardControl>(PageManager.CurrentPage.mainGrid).Count == 1);
            // Four members: the three flights and the controller.
            TestUi.WaitUntil(() => live.Sessions[0].Members.Count == 4);
            var board = TestUi.Find<ATCJobBoardControl>(PageManager.CurrentPage.mainGrid)[0];
            rows = TestUi.Find<DataGrid>(board).Single().ListBox.Items;
            TestUi.WaitUntil(() =>
            {
                // Refreshes until the first row shows its tower as open.
                if (rows.Count == 2 && ((ATCJobBoardControl.FlightScheduleItem)rows[0]).Tower)
                    return true;
                board.RefreshDashboard(true);
                return false;
            });
            // Only the tower of the first row's airport is open; the second airport has nothing
            // open.
            Assert.Equal(new[] { "True False False", "False False False" }, rows.Cast<ATCJobBoardControl.FlightScheduleItem>().Select(r => r.Tower + " " + r.Ground + " " + r.Approach));

            // The controller's message on the tower's frequency reaches a pilot tuned to it.
            TestUi.WaitUntil(() => flights[0].ActiveFacilities.Length == 1, flights[0]);
            flights[0].Tune(flights[0].ActiveFacilities[0].ID);
            TestUi.WaitUntil(() => live.Sessions[0].Members.Values.Any(m => m.Frequencies.Contains(flights[0].ActiveFacilities[0].ID.ToString())), flights[0]);
            // ... sent from the controller's screen, to the strip picked there.
            var controls = TestUi.Find<ATCEntityControlBase>(PageManager.CurrentPage.mainGrid);
            var strips = TestUi.Find<ListBox>(controls[0])[0];
            // The strip for the first flight must arrive before it can be selected.
            TestUi.WaitUntil(() => strips.Items.Cast<FlightProgressStrip>().Any(s => s.Name == "IVY0"));
            strips.SelectedItem = strips.Items.Cast<FlightProgressStrip>().First(s => s.Name == "IVY0");
            // The controller's view follows it, placed from its report about the airport.
            PageManager.Update(0);
            Microsoft.Xna.Framework.Vector3 followed = ATCManager.Instance.Airplanes.First(a => a.Name == "IVY0").AirplaneEntity.LocalPosition;
            Assert.True(followed != Microsoft.Xna.Framework.Vector3.Zero && NetworkedSession.Instance.Camera.Target == followed);
            TestUi.Tap(Strings.ATCClearedToLand);
            TestUi.WaitUntil(() => flights[0].MessageManager.Log.Count == 1, flights[0]);
            // The message arrives from the airport's tower, addressed to the first flight.
            Assert.Equal(airports[1].ICAO + " Tower: Cleared to land", flights[0].MessageManager.Log[0].CallSign + ": " + flights[0].MessageManager.Log[0].Text);
            Assert.Equal("IVY0", flights[0].MessageManager.Log[0].To);
            // The pilot's answer shows in the log of the controller's frequency.
            flights[0].SendMessage(new MessageBase { FrequencyID = flights[0].ActiveFacilities[0].ID, Text = "Wilco" });
            // The pilot's reply shows in the controller's second list, prefixed by its call sign.
            TestUi.WaitUntil(() => TestUi.Find<ListBox>(controls[0])[1].Items.Contains("IVY0: Wilco"), flights[0]);
            flights.ForEach(f => f.Destroy());
        }

        [Fact]
        public void TheLiveMapShowsThePlayersOnlineOfTheSession()
        {
            SignUp("joe");
            ChooseSession(0);
            ATCManager pilot = Join("JOE1");
            pilot.World.SendPositionReport(new PositionReport { Latitude = 37.6, Longitude = -122.4 });
            TestUi.WaitUntil(() => live.Sessions[0].Members.Values.Single().Position != null);

            var map = new LiveMapControl();
            // The map refreshes its static status on update until the one player appears.
            TestUi.WaitUntil(() => { map.Update(0.1f); return LiveMapControl.LiveStatus.PlayersOnline.Count == 1; });
            PlayerOnline player = LiveMapControl.LiveStatus.PlayersOnline[0];
            // The entry holds the call sign, the display name, and the reported latitude of 37.6.
            Assert.Equal("JOE1 joe Pilot 37.6", player.ID + " " + player.Message + " " + player.PositionCenter.Value.Latitude.ToString("0.0"));
            // He stays past the map's first second, and fades out once he has left.
            var shown = (System.Collections.Generic.List<MapAirplaneAnimation>)typeof(LiveMapControl).GetField("animations", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
            // Twenty updates of 0.1 make two seconds of map time, with the player still shown.
            for (int i = 0; i < 20; i++)
                map.Update(0.1f);
            Assert.Single(shown);
            pilot.Destroy();
            TestUi.WaitUntil(() => { map.Update(0.1f); return shown.Count == 0; });
            // The status list is static, so it is cleared for later tests.
            LiveMapControl.LiveStatus.PlayersOnline.Clear();
        }

        [Fact]
        public void AReportOfAUserReachesTheServer()
        {
            SignUp("gil");
            ChooseSession(0);
            ATCManager reporter = Join("GIL1"), reported = Join("GIL2");
            // The server keeps the report with the reported user's id and the ghosting time of 30.
            reporter.ReportUser(reported.Entity.ID, "gil", 30);
            TestUi.WaitUntil(() => live.Reports.Count == 1);
            Assert.Equal(reported.Entity.ID, (Guid)live.Reports[0]["UserID"]);
            Assert.Equal(30, (double)live.Reports[0]["GhostingTime"]);
            reporter.Destroy();
            reported.Destroy();
        }

        [Fact]
        public void NoOneSignedOutOrUnsubscribedJoins()
        {
            SignUp("hal", subscribed: false);
            ChooseSession(0);
            var menu = new MultiplayerMenuPage("Live", PlayMode.Multiplayer);
            TestUi.Navigate(menu);
            menu.Update(0);
            // A signed-in user without the subscription cannot press OK on the Live menu.
            Assert.False(TestUi.Find<Button>(menu.mainGrid).First(b => b.Text == Strings.OK).IsEnabled);
            var program = new ATCManager();
            program.Connect(new WorldEntity());
            InfiniteFlightCloudService.SignOut();
            var signedOut = new ATCManager();
            // One manager connects signed in but unsubscribed, the other after signing out; both
            // must fail and neither may join the session.
            signedOut.Connect(new WorldEntity());
            int failed = 0;
            program.World.ConnectionFailed += (sender, e) => failed++;
            signedOut.World.ConnectionFailed += (sender, e) => failed++;
            TestUi.WaitUntil(() => failed == 2, program, signedOut);
            Assert.Empty(live.Sessions[0].Members);
        }

        [Fact]
        public void ABroadcastTooLongForADatagramFailsAndTheNextIsStillSent()
        {
            // Port 0 lets the system choose a free port on loopback.
            var receiver = new System.Net.Sockets.UdpClient(new System.Net.IPEndPoint(System.Net.IPAddress.Loopback, 0));
            string address = ConnectionSettings.Instance.Broadcastv4Address;
            // The emitter reads the broadcast address when it is created, so loopback is set only
            // for its construction and the old address is restored right after.
            Settings.AddSetting("Broadcastv4Address", "127.0.0.1");
            var emitter = new BroadcastEmitter(((System.Net.IPEndPoint)receiver.Client.LocalEndPoint).Port);
            Settings.AddSetting("Broadcastv4Address", address);
            // 70000 bytes is more than a UDP datagram can carry, so the send throws.
            Assert.Throws<System.Net.Sockets.SocketException>(() => emitter.SendData(new string('x', 70000)));
            // The next send must complete within 5 seconds, so a failed send leaves the emitter
            // usable.
            Assert.True(System.Threading.Tasks.Task.Run(() => emitter.SendData("next")).Wait(5000));
            System.Net.IPEndPoint from = null;
            // The only datagram received is the second one, "next".
            Assert.Equal("next", System.Text.Encoding.UTF8.GetString(receiver.Receive(ref from)));
            emitter.Dispose();
            receiver.Dispose();
        }
    }
}
