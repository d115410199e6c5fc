/*
 * Runs the cloud account flow page by page against a game server started in-process by the
 * ServerTests base, covering sign-up, sign-in, sign-out, call signs and the failure alerts. Pages
 * move on asynchronously, so each step waits through TestUi.WaitUntil for the expected current
 * page or alert text instead of asserting straight away. The SignInAccount setting is written
 * before each sign-in or sign-up tap, and it chooses which account those taps end up with. Alerts
 * are collected in the shared alerts list, which is read under a lock.
 */
using System;
using System.IO;
using System.Linq;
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
        /// <summary>
        /// Every test starts on a fresh IntroPage, updated once so that its layout is in place.
        /// </summary>
        public CloudAccountTests() : base("cloud")
        {
            PageManager.ResetPage(new IntroPage());
            PageManager.Update(0);
        }

        /// <summary>
        /// Polls until the current page is a T and the optional predicate holds for it, then
        /// returns that page; the type check comes first, so the cast inside done cannot fail.
        /// </summary>
        static T WaitFor<T>(Func<T, bool> done = null) where T : PageBase
        {
            TestUi.WaitUntil(() => PageManager.CurrentPage is T && (done == null || done((T)PageManager.CurrentPage)));
            return (T)PageManager.CurrentPage;
        }

        void WaitForAlert(string message)
        {
            // Reads the shared alerts list under a lock on itself, because alerts can be added
            // while this wait is polling.
            TestUi.WaitUntil(() =>
            {
                lock (alerts)
                    return alerts.Contains(message);
            });
        }

        /// <summary>
        /// Signs the provider account up from the sign-in page, naming it displayName.
        /// </summary>
        static DisplayNamePage SignUp(string account, string displayName)
        {
            Settings.AddSetting("SignInAccount", account);
            PageManager.ResetPage(new ConnectionPage());
            TestUi.Tap(Strings.SignUpLink);
            TestUi.Tap(Strings.SignUpWithFacebook);
            var page = WaitFor<DisplayNamePage>();
            // One update lays the page out, so that its text blocks have bounds before they are
            // searched.
            PageManager.Update(0);
            // Chooses the name box: the focused text block, or else an empty one 60 high; Single
            // throws if no block matches or more than one does.
            TestUi.Tap(TestUi.Find<TextBlock>(page.mainGrid).Single(t => TextBlock.Focused == t || t.Text == null && t.Bounds.Height == 60));
            // Each character goes to the focused text block through TextBlock.Type, as if it were
            // typed.
            foreach (char c in displayName)
                TextBlock.Type(c);
            TestUi.Tap(Strings.OK);
            return page;
        }

        [Fact]
        public void SignUpReachesTheAccountPageTheNextStartIsSignedInAndTheAccountPagesOwnSignInShowsTheStanding()
        {
            SignUp("anna", "Anna Pilot");
            WaitFor<UserAccountPage>(p => TestUi.Texts().Contains("Anna Pilot") && TestUi.Texts().Contains("Grade 5"));
            // A new account shows a standing of 0 and grade 5.
            Assert.Contains(Strings.Standing + ": 0", TestUi.Texts());
            Assert.Contains(Strings.SignedIn, TestUi.Texts());
            Assert.True(InfiniteFlightCloudService.UserState.IsAuthenticated);

            // Building a new service reloads the kept sign-in, so the account is still
            // authenticated as it would be on the next start.
            new InfiniteFlightCloudService();
            Assert.True(InfiniteFlightCloudService.UserState.IsAuthenticated);

            // After logout, signing in again from the account page must bring back the same name
            // and standing.
            TestUi.Tap("LOGOUT");
            TestUi.Tap(Strings.SignInWithFacebook);
            WaitFor<UserAccountPage>(p => TestUi.Texts().Contains("Anna Pilot") && TestUi.Texts().Contains(Strings.Standing + ": 0"));
        }

        [Fact]
        public void WhatTheServerRefusesOrCannotAnswerEndsAsAFailure()
        {
            // The stand-in serves no e-mail login nor purchase registration.
            Assert.Equal((int)SignInResponseCode.Failed, new ApiCall().Authenticate("eve@example.com", "secret").Result.Code);
            Assert.Equal(PurchaseRegistrationResponseCode.Failed, new ApiCall().RegisterPurchases().Result);
            // With the server disposed, the sign-up request cannot connect, and the page raises
            // UnableConnectIF.
            server.Dispose();
            PageManager.ResetPage(new ConnectionPage());
            TestUi.Tap(Strings.SignUpLink);
            TestUi.Tap(Strings.SignUpWithFacebook);
            WaitForAlert(Strings.UnableConnectIF);
        }

        [Fact]
        public void ARefusedDisplayNameLeadsToTheDisplayNamePage()
        {
            // The server refuses the one-character name "x", so an alert is shown, a different
            // DisplayNamePage instance follows and the user stays signed out.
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
            // Tapping the call sign row opens the selection page.
            TestUi.Tap(Strings.CallSign + ": " + Strings.ChooseCallSign);
            var page = WaitFor<CallSignSelectionPage>();
            PageManager.Update(0);
            // Taps the centre of the list item at index 3, which the last assertion expects to
            // give the prefix of the call sign.
            TestUi.Tap(TestUi.Find<ListBox>(page.mainGrid).First().GetItemBounds(3).Center.ToVector2());
            // The visible text block 50 high takes the number that follows the prefix.
            TestUi.Tap(TestUi.Find<TextBlock>(page.mainGrid).First(t => t.IsVisible && t.Bounds.Height == 50));
            TextBlock.Type('1');
            TextBlock.Type('2');
            TestUi.Tap(Strings.OK);

            WaitFor<UserAccountPage>(p => TestUi.Texts().Contains(Strings.CallSign + ": SPEEDBIRD 12"));
            // The call sign must also be kept by the server, in the only account of its Accounts
            // area.
            Assert.Equal("SPEEDBIRD 12", server.Area<Accounts>().All.Single().CallSign);
        }

        [Fact]
        public void SignOutDropsTheKeptTokenAndLiveStaysLockedWithoutASubscription()
        {
            SignUp("dora", "Dora Wings");
            WaitFor<UserAccountPage>();
            PageManager.ResetPage(new IntroPage());
            TestUi.Tap("Multiplayer");
            var menu = WaitFor<MultiplayerMenuPage>();
            // Without a subscription, the multiplayer menu says so and keeps its OK button
            // disabled.
            Assert.Contains(Strings.SubscriptionExpired, TestUi.Texts());
            Assert.False(TestUi.Find<Button>(menu.mainGrid).First(b => b.Text == Strings.OK).IsEnabled);

            PageManager.ResetPage(new UserAccountPage());
            TestUi.Tap("LOGOUT");
            // One update after logout refreshes the page texts and buttons before they are read.
            PageManager.Update(0);
            Assert.Contains(Strings.NotSignedIn, TestUi.Texts());
            Assert.Contains(Strings.SignInWithFacebook, TestUi.Find<Button>(PageManager.CurrentPage.mainGrid).Where(b => b.IsVisible).Select(b => b.Text));
            // A new service finds no kept token, so the sign-out lasts past a restart.
            new InfiniteFlightCloudService();
            Assert.False(InfiniteFlightCloudService.UserState.IsAuthenticated);
        }

        [Fact]
        public void TheCloudDialogOfTheStatusBarSignsOut()
        {
            SignUp("fay", "Fay Glider");
            WaitFor<UserAccountPage>(p => TestUi.Texts().Contains(Strings.SignedIn));
            // Tapping the display name opens the CloudLoginDialog as the modal dialog of the
            // UIManager.
            TestUi.Tap("Fay Glider");
            var dialog = Assert.IsType<CloudLoginDialog>(UIManager.Instance.ModalDialog);
            // An update lays out the dialog, so its logout button has bounds to tap.
            UIManager.Instance.Update(0);
            TestUi.Tap(TestUi.Find<Button>(dialog).Single(b => b.Text == Strings.CloudLoginDialog_LogoutButton));

            Assert.False(InfiniteFlightCloudService.UserState.IsAuthenticated);
            UIManager.Instance.Update(0);
            // Once signed out, the dialog shows its connect button again.
            Assert.True(TestUi.Find<Button>(dialog).Single(b => b.Text == Strings.ATCCloudDevice_ConnectGoogle).IsVisible);
            dialog.Dispose();
        }

        [Fact]
        public void RefusedCredentialsAndNoServerGiveTheirAlerts()
        {
            Settings.AddSetting("SignInAccount", "");
            PageManager.ResetPage(new ConnectionPage());
            // While the server is up, this sign-in is refused and raises the invalid-credentials
            // alert.
            TestUi.Tap(Strings.SignInWithGoogle);
            WaitForAlert(Strings.InvalidUserNameOrPassword);

            // The second attempt runs with the server gone, so it ends in the connection alert and
            // the user is still signed out.
            server.Dispose();
            Settings.AddSetting("SignInAccount", "erin");
            TestUi.Tap(Strings.SignInWithGoogle);
            WaitForAlert(Strings.UnableConnectIF);
            Assert.False(InfiniteFlightCloudService.UserState.IsAuthenticated);
        }
    }
}
