/*
 * Drives purchases, the subscription, restore and package downloads by tapping the program's
 * pages. The server runs in-process and a payment queue succeeds only after PayNext names the
 * product. Most tests call SignUp first, then Buy or a page tap, then WaitUntil a button text or
 * alert shows the outcome. They then check both the client flags and the server's Purchases area.
 * Host writes zip packages into the server's package folder. Dispose undoes every global change a
 * test can make (settings, queue, download flags, missions, documents folders) before the base
 * class shuts down.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Alvatec.Framework;
using Alvatec.InfiniteRunway;
using Alvatec.InfiniteRunway.Cloud;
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
    /// Purchases, the Live subscription, restore and package downloads through the program's pages,
    /// against the game server stand-in started in-process at a free port and the store stand-in,
    /// which is paid only where a test says so. Alerts are answered and kept.
    /// </summary>
    public class PurchaseTests : ServerTests
    {
        /// <summary>
        /// The shared situation is read before the constructor replaces it, so Dispose can put it
        /// back.
        /// </summary>
        readonly string keptSituation = LocalSettings.Instance.SharedSituation;
        /// <summary>
        /// The aircraft is chosen by list position, not by name.
        /// </summary>
        readonly AircraftDataModel spitfire = DynamicList.Aircraft[1];
        /// <summary>
        /// Single throws unless exactly one aircraft has this short name.
        /// </summary>
        readonly AircraftDataModel a380 = DynamicList.Aircraft.Single(a => a.ShortName == "A380");
        /// <summary>
        /// The path is computed once at construction. Dispose therefore deletes the temporary
        /// folder even after a test repoints server.PackageFolder.
        /// </summary>
        readonly string packages;

        /// <summary>
        /// A new temporary directory is created for each test instance and passed to the base class
        /// with the name "purchase".
        /// </summary>
        public PurchaseTests() : base("purchase", Directory.CreateTempSubdirectory("packages").FullName)
        {
            packages = Path.Combine(server.PackageFolder, "2016.06");
            // Flights started during a test begin from a default situation.
            LocalSettings.Instance.SharedSituation = new Situation().Serialize();
        }

        public override void Dispose()
        {
            // The cloud settings are reset, which drops the sign-in and any recorded subscription
            // status.
            InfiniteFlightCloudService.Settings = new CloudSettings();
            // The payment queue is reset, which clears any PayNext a test left unused.
            SKPaymentQueue.DefaultQueue.Reset();
            a380.Downloaded = false;
            // This removes the mission that the missions-package test adds.
            DI.Aircraft.missions.RemoveWhere(m => m.Description == "Sunset approach");
            // The Content and Missions folders under the documents root are what the download
            // tests install into. They are deleted only if present.
            foreach (string folder in new[] { "Content", "Missions" })
                if (Directory.Exists(Path.Combine(FileSystem.DocumentsRoot, folder)))
                    Directory.Delete(Path.Combine(FileSystem.DocumentsRoot, folder), true);
            LocalSettings.Instance.SharedSituation = keptSituation;
            // This deletes the parent of packages, the temporary folder given to the base
            // constructor, including everything Host wrote.
            Directory.Delete(Path.GetDirectoryName(packages), true);
            base.Dispose();
        }

        /// <summary>
        /// Signs up and in with a provider account of this name.
        /// </summary>
        Account SignUp(string name)
        {
            // The name goes into the SignInAccount setting, which the provider sign-in reads.
            // Authenticate must succeed before Register and SignIn run.
            Settings.AddSetting("SignInAccount", name);
            Assert.True(AuthenticationManager.Authenticate(AuthProvider.Facebook).Result);
            InfiniteFlightCloudService.Register(name + " Pilot").Wait();
            // A response code of 0 is what this test counts as a successful sign-in.
            Assert.Equal(0, InfiniteFlightCloudService.SignIn("Facebook").Result.ResponseCode);
            // The server account is found by its display name, so each test must use a different
            // name or Single throws.
            return server.Area<Accounts>().All.Single(a => a.DisplayName == name + " Pilot");
        }

        AircraftPage Buy(AircraftDataModel model)
        {
            // The item's centre is tapped to select the model. The OK button must then read Buy,
            // which means the model is not yet owned, before it is tapped to start payment.
            var page = TestUi.Navigate(new AircraftPage());
            ListBox aircraft = TestUi.Find<ListBox>(page.mainGrid)[0];
            TestUi.Tap(aircraft.GetItemBounds(aircraft.Items.IndexOf(model)).Center.ToVector2());
            Assert.Equal(Strings.Buy, page.okButton.Text);
            TestUi.Tap(page.okButton);
            return page;
        }

        [Fact]
        public void AnAircraftPaidIsOwnedOnceTheServerValidatesIt()
        {
            Account account = SignUp("ann");
            // Only this product's next payment succeeds. When the button turns to OK, the purchase
            // has also been validated on the server.
            SKPaymentQueue.DefaultQueue.PayNext(spitfire.ID.ToString());
            AircraftPage page = Buy(spitfire);
            TestUi.WaitUntil(() => page.okButton.Text == Strings.OK);
            Assert.True(spitfire.IsPurchased);
            Assert.Contains(spitfire.ID, server.Area<Purchases>().Owned[account.Id]);

            // The next start of the program still counts it as owned.
            new InfiniteFlightCloudService();
            Assert.True(spitfire.IsPurchased);
        }

        [Fact]
        public void TheLiveSubscriptionUnpaidStaysLockedAndPaidIsRecordedAndOpensLive()
        {
            Account account = SignUp("bea");
            TestUi.Navigate(new ConnectionPage(ConnectionPage.PurchaseOptions));
            // With no payment queued, the transaction fails and shows an alert. The status stays
            // unsubscribed (a missing value counts as 0).
            TestUi.Tap(Strings.YearlyPlan);
            Assert.Contains(Strings.error_transactFail, alerts);
            Assert.NotEqual(SubscriptionStatus.Subscribed, InfiniteFlightCloudService.Settings.Purchasestatus.GetValueOrDefault(0));

            // The product identifier of the yearly plan.
            SKPaymentQueue.DefaultQueue.PayNext("EliteMember.Year");
            TestUi.Tap(Strings.YearlyPlan);
            TestUi.WaitUntil(() => PageManager.CurrentPage is UserAccountPage);
            // A yearly plan must reach more than 11 months ahead on the server, and the status is
            // stored in the account's server-side settings.
            Assert.True(server.Area<Purchases>().SubscribedUntil[account.Id] > DateTime.UtcNow.AddMonths(11));
            Assert.Equal(SubscriptionStatus.Subscribed, (int)server.Area<Purchases>().Settings[account.Id]["Purchasestatus"]);

            TestUi.Navigate(new IntroPage());
            TestUi.Tap("Multiplayer");
            TestUi.WaitUntil(() => PageManager.CurrentPage is MultiplayerMenuPage);
            var menu = PageManager.CurrentPage;
            // One Update lets the menu evaluate the subscription before the OK button's enabled
            // state is read.
            menu.Update(0);
            Assert.True(TestUi.Find<Button>(menu.mainGrid).First(b => b.Text == Strings.OK).IsEnabled);
        }

        [Fact]
        public void RestoreCreditsAPurchasePaidWhileSignedOut()
        {
            // The payment succeeds but there is no sign-in, so validation fails and the model
            // stays unowned.
            SKPaymentQueue.DefaultQueue.PayNext(spitfire.ID.ToString());
            Buy(spitfire);
            TestUi.WaitUntil(() => TestUi.Texts().Any(t => t.StartsWith(Strings.PurchaseFailed)));
            Assert.False(spitfire.IsPurchased);

            Account account = SignUp("cid");
            TestUi.Navigate(new SettingsPage());
            TestUi.Tap(Strings.RestorePurchases);
            // The expected alert is the restored-purchases text followed by the count, 1.
            Assert.Contains(Strings.PurchasesRestored + 1, alerts);
            TestUi.WaitUntil(() => spitfire.IsPurchased);
            Assert.Contains(spitfire.ID, server.Area<Purchases>().Owned[account.Id]);
        }
    
        /// <summary>
        /// A package on the host: a zip of these files under these names.
        /// </summary>
        void Host(string name, params (string Name, string Text)[] files)
        {
            // The directory is created first so that nested names such as Resources/Missions.zip
            // work. Create mode fails if the zip already exists, so each name can be hosted once
            // per test.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(packages, name)));
            using (var zip = ZipFile.Open(Path.Combine(packages, name), ZipArchiveMode.Create))
                foreach (var file in files)
                    using (var writer = new StreamWriter(zip.CreateEntry(file.Name).Open()))
                        writer.Write(file.Text);
        }

        [Fact]
        public void AnOwnedAircraftsPackageMissingOnTheHostFailsAndOnceThereIsInstalledAndRead()
        {
            SignUp("dan");
            SKPaymentQueue.DefaultQueue.PayNext(a380.ID.ToString());
            AircraftPage page = Buy(a380);
            // After the purchase the button offers Download. Tapping it fails because the host has
            // no package yet, and the button turns to Error.
            TestUi.WaitUntil(() => page.okButton.Text == Strings.Download);
            TestUi.Tap(page.okButton);
            TestUi.WaitUntil(() => alerts.Any(a => a.StartsWith("The download failed")));
            Assert.Equal(Strings.Get("Error"), page.okButton.Text);
            Assert.False(a380.Downloaded);

            // The shipped definition is copied with only its full name changed, so the loaded
            // aircraft shows whether its data came from the package.
            string definition = File.ReadAllText(Path.Combine(FileSystem.ContentRoot, "Aircraft", "A380.json")).Replace("\"Airbus A380-800\"", "\"Airbus A380-800 (package)\"");
            Host("A380.zip", ("Aircraft/A380.json", definition));
            // Tapping the Error button retries the download, which now finds the hosted zip.
            TestUi.Tap(page.okButton);
            TestUi.WaitUntil(() => page.okButton.Text == Strings.OK);
            Assert.True(a380.Downloaded);
            try
            {
                // Reloading reads the installed package from the documents Content folder in place
                // of the shipped definition.
                new AircraftManager().Load();
                Assert.Equal("Airbus A380-800 (package)", DynamicList.Aircraft.Single(a => a.ShortName == "A380").Configuration.FullName);
            }
            finally
            {
                // The installed content is removed and the aircraft reloaded even if the assertion
                // fails, so later tests see the shipped definitions.
                Directory.Delete(Path.Combine(FileSystem.DocumentsRoot, "Content"), true);
                new AircraftManager().Load();
            }
        }

        /// <summary>
        /// The regions page with the shipped downloadable region chosen; a paid one is listed from
        /// that region's shipped definition with its price to pay.
        /// </summary>
        static RegionsPage ShowRegion(bool free)
        {
            var page = TestUi.Navigate(new RegionsPage());
            ListBox regions = TestUi.Find<ListBox>(page.mainGrid)[0];
            // This selects the first downloadable region in the list.
            int index = regions.Items.FindIndex(region => ((Scenery)region).Downloadable);
            if (!free)
                using (var stream = File.OpenRead(Path.Combine(FileSystem.ContentRoot, "Scenery/1.0/Sceneries.pbf")))
                {
                    // The shipped definitions are read with protobuf at the same index as the
                    // list. FreeIAP is cleared so the region must be paid, and it replaces the
                    // listed item.
                    SceneryDefinition definition = ProtoBuf.Serializer.Deserialize<List<SceneryDefinition>>(stream)[index];
                    definition.FreeIAP = false;
                    regions.Items[index] = new Scenery { Definition = definition };
                }
            regions.SelectedIndex = index;
            return page;
        }

        [Fact]
        public void ARegionUnpaidStaysLockedAndPaidIsOwnedAndDownloads()
        {
            Account account = SignUp("eve");
            RegionsPage page = ShowRegion(false);
            var region = (Scenery)TestUi.Find<ListBox>(page.mainGrid)[0].SelectedItem;
            TestUi.Tap(page.okButton);
            // Without a queued payment, the failure text shows in the page's own grid. Tapping OK
            // then dismisses it.
            TestUi.WaitUntil(() => TestUi.Find<TextBlock>(page.mainGrid).Any(t => t.IsVisible && t.Text != null && t.Text.StartsWith(Strings.PurchaseFailed)));
            Assert.False(region.IsPurchased);
            TestUi.Tap(Strings.OK);

            // The region's own identifier is the product paid for next.
            SKPaymentQueue.DefaultQueue.PayNext(region.ID.ToString());
            TestUi.Tap(page.okButton);
            TestUi.WaitUntil(() => region.IsPurchased);
            Assert.Contains(region.ID, server.Area<Purchases>().Owned[account.Id]);
            // The purchase starts the download, which fails while the host lacks the package.
            TestUi.WaitUntil(() => page.okButton.Text == Strings.Get("Error"));
        }

        [Fact]
        public void AFreeRegionsPackageIsInstalledWhereTheSceneryIsReadAndAFlightOverItReadsItsElevations()
        {
            // The server is pointed at the packages folder beside the test binaries, so the
            // region's real package is downloaded.
            server.PackageFolder = Path.Combine(AppContext.BaseDirectory, "packages");
            RegionsPage page = ShowRegion(true);
            var region = (Scenery)TestUi.Find<ListBox>(page.mainGrid)[0].SelectedItem;
            Assert.Equal(Strings.Download, page.okButton.Text);
            TestUi.Tap(page.okButton);
            TestUi.WaitUntil(() => page.okButton.Text == Strings.OK);
            Assert.True(region.Downloaded);

            // The flight starts above the region at 600 m, and one frame loads the scenery under
            // it.
            var core = FlightTests.Load(new Situation { StartLatitude = 38.5, StartLongitude = -120.5, StartAltitude = 600, StartSpeed = 50 });
            core.Update(1 / 60f);
            Assert.Equal(region.Name, core.CurrentScenery.Name);
            // The ground elevation read from the installed package must be 1300 within 1.
            Assert.Equal(1300, core.Aircraft.GroundElevation, 1f);
            core.EndFlight();
        }

        [Fact]
        public void TheMissionsPackageDownloadsFromTheAboutPageAndItsMissionsAreRead()
        {
            // Hosts one mission whose Description identifies it; Dispose removes it from the
            // loaded missions.
            Host("Resources/Missions.zip", ("Sunset.json", "{ \"Description\": \"Sunset approach\" }"));
            TestUi.Navigate(new AboutPage());
            // Tapping Missions downloads and installs the package and then opens the missions
            // page, so its mission must already be loaded.
            TestUi.Tap("Missions");
            TestUi.WaitUntil(() => PageManager.CurrentPage is MissionsPage);
            Assert.Contains(DI.Aircraft.missions, m => m.Description == "Sunset approach");
        }
    }
}
