using System;
using System.Collections.Generic;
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
using UIKit;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The cloud account through its pages, against the game server stand-in started in-process at
    /// a free port of this machine that the ServerAddress setting names; alerts are answered OK.
    /// </summary>
    public class CloudAccountTests : ServerTests
    {
        readonly List<string> alerts = new List<string>();

        public CloudAccountTests() : base("cloud")
        {
            UIAlertView.Answer = alert =>
            {
                lock (alerts)
                    alerts.Add(alert.Message);
                return alert.Buttons.Length - 1;
            };
            PageManager.ResetPage(new IntroPage());
            PageManager.Update(0);
        }

        static T WaitFor<T>(Func<T, bool> done = null) where T : PageBase
        {
            var watch = Stopwatch.StartNew();
            while (!(PageManager.CurrentPage is T && (done == null || done((T)PageManager.CurrentPage))) && watch.ElapsedMilliseconds < 20000)
            {
                Thread.Sleep(20);
                PageManager.Update(0);
            }
            return Assert.IsType<T>(PageManager.CurrentPage);
        }

        void WaitForAlert(string message)
        {
            var watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < 20000)
            {
                lock (alerts)
                    if (alerts.Contains(message))
                        return;
                Thread.Sleep(20);
            }
            Assert.Contains(message, alerts);
        }

        static void Tap(string text)
        {
            PageManager.Update(0);
            TestUi.Tap(TestUi.Find<UIControl>(PageManager.CurrentPage.mainGrid).First(c => c.IsVisible && (c is Button ? ((Button)c).Text : (c as TextBlock)?.Text) == text));
        }

        static IEnumerable<string> Texts()
        {
            return TestUi.Find<TextBlock>(PageManager.CurrentPage.mainGrid).Where(t => t.IsVisible).Select(t => t.Text);
        }

        /// <summary>
        /// Signs the provider account up from the sign-in page, naming it displayName.
        /// </summary>
        static DisplayNamePage SignUp(string account, string displayName)
        {
            Settings.AddSetting("SignInAccount", account);
            PageManager.ResetPage(new ConnectionPage());
            Tap(Strings.SignUpLink);
            Tap(Strings.SignUpWithFacebook);
            var page = WaitFor<DisplayNamePage>();
            PageManager.Update(0);
            TestUi.Tap(TestUi.Find<TextBlock>(page.mainGrid).Single(t => TextBlock.Focused == t || t.Text == null && t.Bounds.Height == 60));
            foreach (char c in displayName)
                TextBlock.Type(c);
            Tap(Strings.OK);
            return page;
        }

        [Fact]
        public void SignUpThenSignInReachesTheAccountPageWithTheNameAndTheNextStartIsSignedIn()
        {
            SignUp("anna", "Anna Pilot");
            WaitFor<UserAccountPage>(p => Texts().Contains("Anna Pilot") && Texts().Contains("Grade 5"));
            Assert.Contains(Strings.Standing + ": 0", Texts());
            Assert.Contains(Strings.SignedIn, Texts());
            Assert.True(InfiniteFlightCloudService.UserState.IsAuthenticated);

            new InfiniteFlightCloudService();
            Assert.True(InfiniteFlightCloudService.UserState.IsAuthenticated);
            InfiniteFlightCloudService.SignOut();

            PageManager.ResetPage(new ConnectionPage());
            Tap(Strings.SignInWithFacebook);
            WaitFor<UserAccountPage>(p => Texts().Contains("Anna Pilot"));
        }

        [Fact]
        public void ARefusedDisplayNameLeadsToTheDisplayNamePage()
        {
            var first = SignUp("bob", "x");

            WaitForAlert(Strings.UnableConnectIF);
            WaitFor<DisplayNamePage>(p => p != first);
            Assert.False(InfiniteFlightCloudService.UserState.IsAuthenticated);
        }

        [Fact]
        public void ACallSignSetIsTheOneTheServerKeepsAndTheAccountShows()
        {
            SignUp("carl", "Carl Flyer");
            WaitFor<UserAccountPage>();
            Tap(Strings.CallSign + ": " + Strings.ChooseCallSign);
            var page = WaitFor<CallSignSelectionPage>();
            PageManager.Update(0);
            TestUi.Tap(TestUi.Find<ListBox>(page.mainGrid).First().GetItemBounds(3).Center.ToVector2());
            TestUi.Tap(TestUi.Find<TextBlock>(page.mainGrid).First(t => t.IsVisible && t.Bounds.Height == 50));
            TextBlock.Type('1');
            TextBlock.Type('2');
            Tap(Strings.OK);

            WaitFor<UserAccountPage>(p => Texts().Contains(Strings.CallSign + ": SPEEDBIRD 12"));
            Assert.Equal("SPEEDBIRD 12", server.Area<Accounts>().All.Single().CallSign);
        }

        [Fact]
        public void SignOutDropsTheKeptTokenAndLiveStaysLockedWithoutASubscription()
        {
            SignUp("dora", "Dora Wings");
            WaitFor<UserAccountPage>();
            PageManager.ResetPage(new IntroPage());
            Tap("Multiplayer");
            var menu = WaitFor<MultiplayerMenuPage>();
            Assert.Contains(Strings.SubscriptionExpired, Texts());
            Assert.False(TestUi.Find<Button>(menu.mainGrid).First(b => b.Text == Strings.OK).IsEnabled);

            PageManager.ResetPage(new UserAccountPage());
            Tap("LOGOUT");
            PageManager.Update(0);
            Assert.Contains(Strings.NotSignedIn, Texts());
            Assert.Contains(Strings.SignInWithFacebook, TestUi.Find<Button>(PageManager.CurrentPage.mainGrid).Where(b => b.IsVisible).Select(b => b.Text));
            new InfiniteFlightCloudService();
            Assert.False(InfiniteFlightCloudService.UserState.IsAuthenticated);
        }

        [Fact]
        public void TheCloudDialogOfTheStatusBarSignsOut()
        {
            SignUp("fay", "Fay Glider");
            WaitFor<UserAccountPage>(p => Texts().Contains(Strings.SignedIn));
            Tap("Fay Glider");
            var dialog = Assert.IsType<CloudLoginDialog>(UIManager.Instance.ModalDialog);
            UIManager.Instance.Update(0);
            TestUi.Tap(TestUi.Find<Button>(dialog).Single(b => b.Text == Strings.CloudLoginDialog_LogoutButton));

            Assert.False(InfiniteFlightCloudService.UserState.IsAuthenticated);
            UIManager.Instance.Update(0);
            Assert.True(TestUi.Find<Button>(dialog).Single(b => b.Text == Strings.ATCCloudDevice_ConnectGoogle).IsVisible);
            dialog.Dispose();
        }

        [Fact]
        public void RefusedCredentialsAndNoServerGiveTheirAlerts()
        {
            Settings.AddSetting("SignInAccount", "");
            PageManager.ResetPage(new ConnectionPage());
            Tap(Strings.SignInWithGoogle);
            WaitForAlert(Strings.InvalidUserNameOrPassword);

            server.Dispose();
            Settings.AddSetting("SignInAccount", "erin");
            Tap(Strings.SignInWithGoogle);
            WaitForAlert(Strings.UnableConnectIF);
            Assert.False(InfiniteFlightCloudService.UserState.IsAuthenticated);
        }
    }
}
