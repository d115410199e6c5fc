using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using Alvatec.Framework;
using Alvatec.InfiniteRunway;
using Alvatec.InfiniteRunway.Cloud;
using Alvatec.InfiniteRunway.Core.Utils;
using Alvatec.InfiniteRunway.UI;
using GameServer;
using Microsoft.WindowsAzure.MobileServices;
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
    public class PurchaseTests : IDisposable
    {
        readonly string appData = FileSystem.AppDataRoot;
        readonly string serverAddress = Settings.Get("ServerAddress", "http://127.0.0.1:5080/");
        readonly string signInAccount = Settings.Get("SignInAccount", Environment.UserName);
        readonly string keptSituation = LocalSettings.Instance.SharedSituation;
        readonly MobileServiceClient mobileService = InfiniteFlightCloudService.MobileService;
        readonly List<string> alerts = new List<string>();
        readonly Server server;
        readonly AircraftDataModel spitfire = DynamicList.Aircraft[1];

        public PurchaseTests()
        {
            FileSystem.AppDataRoot = Directory.CreateTempSubdirectory("purchase").FullName;
            var probe = new TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            Settings.AddSetting("ServerAddress", "http://127.0.0.1:" + ((System.Net.IPEndPoint)probe.LocalEndpoint).Port + "/");
            probe.Stop();
            server = new Server(Settings.Get("ServerAddress", ""), Path.Combine(FileSystem.AppDataRoot, "packages"));
            InfiniteFlightCloudService.MobileService = new MobileServiceClient(Settings.ServerAddress("https://mobile-service.example/"), "key");
            new InfiniteFlightCloudService();
            LocalSettings.Instance.SharedSituation = new Situation().Serialize();
            UIAlertView.Answer = alert =>
            {
                lock (alerts)
                    alerts.Add(alert.Message);
                return alert.Buttons.Length - 1;
            };
            new UIManager(null);
        }

        public void Dispose()
        {
            server.Dispose();
            InfiniteFlightCloudService.SignOut();
            InfiniteFlightCloudService.Settings = new CloudSettings();
            SKPaymentQueue.DefaultQueue.Reset();
            PageManager.ResetPage(new PageBase());
            PageManager.Update(0);
            UIAlertView.Answer = null;
            InfiniteFlightCloudService.MobileService = mobileService;
            LocalSettings.Instance.SharedSituation = keptSituation;
            Settings.AddSetting("ServerAddress", serverAddress);
            Settings.AddSetting("SignInAccount", signInAccount);
            Directory.Delete(FileSystem.AppDataRoot, true);
            FileSystem.AppDataRoot = appData;
        }

        static void WaitUntil(Func<bool> done)
        {
            var watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < 20000)
            {
                Thread.Sleep(20);
                PageManager.Update(0);
            }
            Assert.True(done());
        }

        /// <summary>
        /// Signs up and in with a provider account of this name.
        /// </summary>
        Account SignUp(string name)
        {
            Settings.AddSetting("SignInAccount", name);
            Assert.True(AuthenticationManager.Authenticate(AuthProvider.Facebook).Result);
            InfiniteFlightCloudService.Register(name + " Pilot").Wait();
            Assert.Equal(0, InfiniteFlightCloudService.SignIn("Facebook").Result.ResponseCode);
            return server.Area<Accounts>().All.Single(a => a.DisplayName == name + " Pilot");
        }

        static T Show<T>(T page) where T : PageBase
        {
            PageManager.ResetPage(page);
            PageManager.Update(0);
            return page;
        }

        static void Tap(string text)
        {
            PageManager.Update(0);
            TestUi.Tap(TestUi.Find<UIControl>(PageManager.CurrentPage.mainGrid).First(c => c.IsVisible && c.Bounds.Width > 0 && (c is Button ? ((Button)c).Text : (c as TextBlock)?.Text) == text));
        }

        AircraftPage BuySpitfire()
        {
            var page = Show(new AircraftPage());
            ListBox aircraft = TestUi.Find<ListBox>(page.mainGrid)[0];
            TestUi.Tap(aircraft.GetItemBounds(1).Center.ToVector2());
            Assert.Equal(Strings.Buy, page.okButton.Text);
            TestUi.Tap(page.okButton);
            return page;
        }

        [Fact]
        public void AnAircraftPaidIsOwnedOnceTheServerValidatesIt()
        {
            Account account = SignUp("ann");
            SKPaymentQueue.DefaultQueue.PayNext(spitfire.ID.ToString());
            AircraftPage page = BuySpitfire();
            WaitUntil(() => page.okButton.Text == Strings.OK);
            Assert.True(spitfire.IsPurchased);
            Assert.Contains(spitfire.ID, server.Area<Purchases>().Owned[account.Id]);
        }

        [Fact]
        public void TheLiveSubscriptionUnpaidStaysLockedAndPaidIsRecordedAndOpensLive()
        {
            Account account = SignUp("bea");
            var page = Show(new ConnectionPage(ConnectionPage.PurchaseOptions));
            Tap(Strings.YearlyPlan);
            Assert.Contains("error.transactFail", alerts);
            Assert.NotEqual(SubscriptionStatus.Subscribed, InfiniteFlightCloudService.Settings.Purchasestatus.GetValueOrDefault(0));

            SKPaymentQueue.DefaultQueue.PayNext("EliteMember.Year");
            Tap(Strings.YearlyPlan);
            WaitUntil(() => PageManager.CurrentPage is UserAccountPage);
            Assert.True(server.Area<Purchases>().SubscribedUntil[account.Id] > DateTime.UtcNow.AddMonths(11));
            Assert.Equal(SubscriptionStatus.Subscribed, (int)server.Area<Purchases>().Settings[account.Id]["Purchasestatus"]);

            Show(new IntroPage());
            Tap("Multiplayer");
            WaitUntil(() => PageManager.CurrentPage is MultiplayerMenuPage);
            var menu = PageManager.CurrentPage;
            menu.Udpate(0);
            Assert.True(TestUi.Find<Button>(menu.mainGrid).First(b => b.Text == Strings.OK).IsEnabled);
        }

        [Fact]
        public void RestoreCreditsAPurchasePaidWhileSignedOut()
        {
            SKPaymentQueue.DefaultQueue.PayNext(spitfire.ID.ToString());
            BuySpitfire();
            WaitUntil(() => TestUi.Find<TextBlock>(PageManager.CurrentPage.mainGrid).Any(t => t.IsVisible && t.Text != null && t.Text.StartsWith(Strings.PurchaseFailed)));
            Assert.False(spitfire.IsPurchased);

            Account account = SignUp("cid");
            Show(new SettingsPage());
            Tap(Strings.RestorePurchases);
            Assert.Contains(Strings.PurchasesRestored + 1, alerts);
            WaitUntil(() => spitfire.IsPurchased);
            Assert.Contains(spitfire.ID, server.Area<Purchases>().Owned[account.Id]);
        }
    }
}
