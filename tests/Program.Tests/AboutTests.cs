/*
 * Drives the about page and the menu's help button with TestUi taps and PageManager updates. Each
 * test first replaces shared static state: the game instance, the alert answer hook, the server
 * address setting or the current page. A finally block puts that state back so later tests start
 * the same way. UIAlertView.Answer plays the user by returning the index of the button pressed.
 */
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Alvatec.Framework;
using Alvatec.InfiniteRunway;
using Alvatec.InfiniteRunway.Core.Utils;
using Microsoft.Xna.Framework;
using UIKit;
using Xunit;

namespace Program.Tests
{
    public class AboutTests
    {
        [Fact]
        public void QuitAsksFirstAndOnlyYesExits()
        {
            AboutPage page = TestUi.Show(new AboutPage());
            Button quit = TestUi.Find<Button>(page.mainGrid).Single(b => b.Text == "Quit");
            // A game that was never run: Exit only marks it to end, so no window is needed.
            var game = (InfiniteRunwayGame)RuntimeHelpers.GetUninitializedObject(typeof(InfiniteRunwayGame));
            // The running instance is read before it is replaced so the finally block can restore
            // it for the tests that follow.
            PropertyInfo instance = typeof(InfiniteRunwayGame).GetProperty("Instance");
            FieldInfo shouldExit = typeof(Game).GetField("_shouldExit", BindingFlags.NonPublic | BindingFlags.Instance);
            object running = instance.GetValue(null);
            instance.SetValue(null, game);
            try
            {
                UIAlertView asked = null;
                // Answer 0 picks the first button, No, so the exit flag must stay false; the alert
                // is kept to check its buttons.
                UIAlertView.Answer = alert => { asked = alert; return 0; };
                TestUi.Tap(quit);
                Assert.Equal(new[] { "No", "Yes" }, asked.Buttons);
                Assert.False((bool)shouldExit.GetValue(game));

                // Index 1 is Yes, the only answer expected to set the game's exit flag.
                UIAlertView.Answer = alert => 1;
                TestUi.Tap(quit);
                Assert.True((bool)shouldExit.GetValue(game));
            }
            finally
            {
                UIAlertView.Answer = null;
                instance.SetValue(null, running);
            }
        }

        [Fact]
        public void MissionsDownloadShowsTheFailureWhenNoServerAnswers()
        {
            // The setting as it was, or null if unset, so finally can put it back.
            object address = Settings.Get<string>("ServerAddress", null);
            // A loopback address where no server is expected to answer, so the download can only
            // fail.
            Settings.AddSetting("ServerAddress", "http://127.0.0.1:9/");
            try
            {
                AboutPage about = TestUi.Show(new AboutPage());
                TestUi.Tap(TestUi.Find<Button>(about.mainGrid).Single(b => b.Text == "Missions"));
                // The tap only asks for the next page; this update makes the download page
                // current.
                PageManager.Update(0);
                var page = Assert.IsType<DownloadPage>(PageManager.CurrentPage);
                TextBlock status = TestUi.Find<TextBlock>(page.mainGrid).Single();
                var clock = Stopwatch.StartNew();
                // Updates run until the failure text appears or 20 seconds pass; on timeout the
                // assertion below fails.
                while (!status.Text.StartsWith("The download failed") && clock.Elapsed.TotalSeconds < 20)
                    PageManager.Update(0);
                // One more update after the failure checks that the page stays, not moving on.
                PageManager.Update(0);
                Assert.StartsWith("The download failed", status.Text);
                Assert.Same(page, PageManager.CurrentPage);
            }
            finally
            {
                Settings.AddSetting("ServerAddress", address);
                // A blank page replaces the test's page so the next test does not start on the
                // download page.
                PageManager.ResetPage(new PageBase());
                PageManager.Update(0);
            }
        }

        [Fact]
        public void MenuHelpIsFoundAndShownAtItsButton()
        {
            HelpItem item = HelpManager.HelpItems.Find(i => i.ItemName == "DataWindowMenu");
            MenuPageBase menu = TestUi.Show(new MenuPageBase("Solo", PlayMode.SinglePlayer));
            Button button = TestUi.Find<Button>(menu.mainGrid).Single(b => b.Text == "?");
            TestUi.Tap(button);
            var box = Assert.IsType<HelpMessageBox>(UIManager.Instance.ModalDialog);
            box.Update(0);
            // At its button, moved left so that its whole width stays on the screen.
            Assert.Equal(new Point(System.Math.Min(button.Bounds.X, UiDevice.Instance.ScreenWidth - 500), button.Bounds.Y), box.Bounds.Location);
            Assert.Contains(TestUi.Find<TextBlock>(box), t => t.Text.Contains(item.Title) && t.Text.Contains(item.Text));
            box.Close();
        }
    }
}
