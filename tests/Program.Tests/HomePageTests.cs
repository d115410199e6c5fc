/*
 * Checks the home page, both through the program's own entry point and through the test helpers.
 * One test runs the program's Main on a thread of its own, polls PageManager until an IntroPage
 * replaces the page seen before, then exits the game and inspects the buttons. The other taps the
 * Facebook button with UIAlertView.Answer scripted and reads the captured console output for the
 * OpenUrl line. The assembly attribute turns off parallel test runs, because the tests share
 * static state such as PageManager, InputService and the core and network instances.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Alvatec.Framework;
using Alvatec.InfiniteRunway;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using UIKit;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Program.Tests
{
    public class HomePageTests
    {
        [Fact]
        public void StartShowsHomePageWithItsButtons()
        {
            PageBase before = PageManager.CurrentPage;
            // Main runs the game loop and does not return until the game exits, so it runs on a
            // separate thread while this one watches the pages.
            var main = new Thread(() => typeof(InfiniteRunwayGame).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] }));
            main.Start();
            IntroPage page = null;
            // Polls every 100 ms, up to 300 times, for about 30 seconds in all.
            for (int i = 0; i < 300 && page == null; i++)
            {
                Thread.Sleep(100);
                page = PageManager.CurrentPage == before ? null : PageManager.CurrentPage as IntroPage;
            }
            // The extra half second lets the page lay out its buttons, so the bounds checked below
            // are non-zero.
            Thread.Sleep(500);
            InfiniteRunwayGame.Instance.Exit();
            // Waits up to 20 seconds for the game loop to return after Exit.
            Assert.True(main.Join(20000));

            Assert.NotNull(page);
            List<Button> buttons = TestUi.Find<Button>(page.mainGrid);
            Assert.Equal(new[] { "About", "Solo", "Multiplayer", "ATC Job Board", "Facebook", "Twitter", "Settings" }, buttons.Select(b => b.Text));
            Assert.All(buttons, b => Assert.True(b.IsVisible && b.Bounds.Width > 0 && b.Bounds.Height > 0));
            // A blank page replaces the intro page, so later tests start on their own pages.
            PageManager.ResetPage(new PageBase());
            PageManager.Update(0);
        }
    
        [Fact]
        public void SocialButtonOpensThePageOnlyWhenTheAlertIsAnsweredOk()
        {
            IntroPage page = TestUi.Show(new IntroPage());
            Button facebook = TestUi.Find<Button>(page.mainGrid).Single(b => b.Text == "Facebook");
            var output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            try
            {
                UIAlertView asked = null;
                // The handler keeps the alert it was asked about and answers button 0, Cancel.
                UIAlertView.Answer = alert => { asked = alert; return 0; };
                TestUi.Tap(facebook);
                Assert.Equal(new[] { "Cancel", "Ok" }, asked.Buttons);
                Assert.DoesNotContain("OpenUrl", output.ToString());

                // Answering button 1, Ok, is what makes the tap print the OpenUrl line.
                UIAlertView.Answer = alert => 1;
                TestUi.Tap(facebook);
                Assert.Contains("OpenUrl: http://www.facebook.com/ExampleStudio", output.ToString());
            }
            finally
            {
                // Restored in finally, so a failed assert still leaves the console and the alert
                // answer as they were for later tests.
                Console.SetOut(console);
                UIAlertView.Answer = null;
            }
        }
    }
}
