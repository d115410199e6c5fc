/*
 * Checks the sign-in page and the job board with no signed-in user. Each test gets a fresh
 * temporary app data folder in the constructor, and Dispose deletes it and restores the previous
 * root.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Alvatec.Framework;
using Alvatec.InfiniteRunway;
using Alvatec.InfiniteRunway.UI;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The account pages and the job board as a signed-out user sees them, with no cloud service
    /// to reach, in an app data folder of the test's own.
    /// </summary>
    public class AccountTests : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body, so this holds the root as it was
        /// before the constructor swaps in the temporary one.
        /// </summary>
        readonly string appData = FileSystem.AppDataRoot;

        public AccountTests()
        {
            FileSystem.AppDataRoot = Directory.CreateTempSubdirectory().FullName;
            // Built only for what its constructor does; the instance is not kept.
            new InfiniteFlightCloudService();
        }

        public void Dispose()
        {
            // The current page is reset and updated before the folder is deleted, so no page of
            // this test stays current.
            PageManager.ResetPage(new PageBase());
            PageManager.Update(0);
            Directory.Delete(FileSystem.AppDataRoot, true);
            FileSystem.AppDataRoot = appData;
        }

        [Fact]
        public void SignInPageShowsTheWaysToSignInAndBackReturns()
        {
            new UIManager(null);
            var menu = new IntroPage();
            PageManager.ResetPage(menu);
            PageManager.Update(0);
            PageManager.SetNextPage(new ConnectionPage());
            PageManager.Update(0);
            PageManager.Update(0);

            Assert.False(InfiniteFlightCloudService.UserState.IsAuthenticated);
            // Only visible buttons are compared, so hidden ones on the page don't change the
            // expected list.
            var buttons = TestUi.Find<Button>(PageManager.CurrentPage.mainGrid).Where(b => b.IsVisible).ToList();
            Assert.Equal(new[] { "Sign in with Facebook", "Sign in with Google", "Sign in with e-mail", "Back" }, buttons.Select(b => b.Text));
            Assert.All(buttons, b => Assert.True(b.Bounds.Width > 0 && b.Bounds.Height > 0));

            TestUi.Tap(buttons.Last());
            PageManager.Update(0);
            Assert.Same(menu, PageManager.CurrentPage);
        }

        [Fact]
        public void JobBoardWithNoServiceEndsItsRefreshWithNoAirports()
        {
            var refreshed = new ManualResetEventSlim();
            var board = new ATCJobBoardControl(true);
            // The selection event is taken as the sign that the refresh has ended.
            board.SelectedItemChanged += (sender, e) => refreshed.Set();

            // Wait returns false after 20 seconds without the event, which fails the test.
            Assert.True(refreshed.Wait(20000));
            Assert.Empty(TestUi.Find<DataGrid>(board).Single().ListBox.Items);
        }
    }
}
