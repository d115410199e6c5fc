/*
 * Drives the program's menus through taps on their buttons, the way a person moves from the home
 * page to the flight setup menu and its time, weather and location pages. Each test gets a fresh
 * temporary app data folder and a new default situation from the constructor, and Dispose puts the
 * earlier values back. The helpers find buttons by their text on the current page, tap them, and
 * advance the page manager one update so that page changes take effect. The tests check results on
 * the screen and in the shared situation that the settings keep as JSON.
 */
using System;
using System.IO;
using System.Linq;
using Alvatec.Framework;
using Alvatec.InfiniteRunway;
using Alvatec.InfiniteRunway.Cloud;
using Alvatec.InfiniteRunway.UI;
using Alvatec.InfiniteRunway.Core.Utils;
using Newtonsoft.Json;
using UIKit;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// From the home page to the flight setup menu and its pages, tapped as a person does, with the
    /// settings in a folder of the test's own.
    /// </summary>
    public class MenuTests : IDisposable
    {
        /// <summary>
        /// Captured when the object is built, before the constructor switches the root, so Dispose
        /// can restore it.
        /// </summary>
        readonly string appData = FileSystem.AppDataRoot;
        readonly string keptSituation = LocalSettings.Instance.SharedSituation;

        public MenuTests()
        {
            // Each test writes its settings under its own new temporary folder, which leaves the
            // real app data untouched.
            FileSystem.AppDataRoot = Directory.CreateTempSubdirectory("menu").FullName;
            new InfiniteFlightCloudService();
            // Every test starts from a default situation, so the later assertions on TimeId and
            // FlightConditionsId compare against known starting values.
            LocalSettings.Instance.SharedSituation = new Situation().Serialize();
            new UIManager(null);
            PageManager.ResetPage(new IntroPage());
            // A zero-length update makes the reset intro page the current page before any test
            // looks at it.
            PageManager.Update(0);
        }

        public void Dispose()
        {
            // Swapping in a blank page takes the menu pages off the page manager, so the next test
            // starts on its own intro page.
            PageManager.ResetPage(new PageBase());
            PageManager.Update(0);
            // Alert answers are static, so clearing them keeps one test's answer out of the next.
            UIAlertView.Answer = null;
            LocalSettings.Instance.SharedSituation = keptSituation;
            FileSystem.AppDataRoot = appData;
        }

        static Button ButtonOf(string text)
        {
            // First throws when no button on the current page has this exact text, which fails the
            // test at that tap.
            return TestUi.Find<Button>(PageManager.CurrentPage.mainGrid).First(b => b.Text == text);
        }

        static T Tap<T>(string button) where T : PageBase
        {
            TestUi.Tap(ButtonOf(button));
            // The tap only asks for a new page, and this update makes it current before the type
            // check.
            PageManager.Update(0);
            return Assert.IsType<T>(PageManager.CurrentPage);
        }

        /// <summary>
        /// The texts shown: those whose containers are all shown too.
        /// </summary>
        static System.Collections.Generic.IEnumerable<string> VisibleTexts(ContainerControl container)
        {
            // Hidden children are skipped together with everything inside them, so a text counts
            // only if every container above it is shown.
            foreach (UIControl child in container.Children.Where(c => c.IsVisible))
            {
                if (child is TextBlock)
                    yield return ((TextBlock)child).Text;
                if (child is ContainerControl)
                    foreach (string text in VisibleTexts((ContainerControl)child))
                        yield return text;
            }
        }

        static Situation Kept()
        {
            // Reads back what the menus stored, not the page's copy.
            return JsonConvert.DeserializeObject<Situation>(LocalSettings.Instance.SharedSituation);
        }

        [Fact]
        public void SoloAndMultiplayerLeadToTheirMenusAfterThePromotionAndBackReturnsHome()
        {
            // Every alert is answered with its first button, which lets the promotion shown before
            // the Solo menu through.
            UIAlertView.Answer = alert => 0;
            Tap<MenuPageBase>("Solo");
            Tap<IntroPage>("Back");
            Tap<MultiplayerMenuPage>("Multiplayer");
        }

        [Fact]
        public void LiveMenuSignedOutShowsTheSignInPanelAndOpensTheSignInPage()
        {
            UIAlertView.Answer = alert => 0;
            Tap<MultiplayerMenuPage>("Multiplayer");
            var texts = VisibleTexts(PageManager.CurrentPage.mainGrid).ToList();
            Assert.Contains(Strings.UnableConnectLIVE, texts);
            Assert.DoesNotContain(Strings.ConnectedToLive, texts);
            Tap<ConnectionPage>("Sign In");
        }

        [Fact]
        public void TimeAndWeatherChangeTheKeptSituationAndTheMenuShowsThem()
        {
            UIAlertView.Answer = alert => 0;
            Tap<MenuPageBase>("Solo");
            // The solo menu's first button names the aircraft in a fresh situation.
            Assert.Equal("Cessna - 172 Skyhawk", TestUi.Find<Button>(PageManager.CurrentPage.mainGrid)[0].Text);

            Tap<TimePage>(Strings.NLiveUTC);
            // Tapping the selected time again clears it: Noon sets TimeId 0, the second tap sets
            // it to -1, and Night then sets 3.
            TestUi.Tap(ButtonOf("Noon"));
            Assert.Equal(0, Kept().TimeId);
            TestUi.Tap(ButtonOf("Noon"));
            Assert.Equal(-1, Kept().TimeId);
            TestUi.Tap(ButtonOf("Night"));
            Assert.Equal(3, Kept().TimeId);
            Tap<MenuPageBase>("Back");
            // With a time picked, the third menu button shows the custom local time label.
            Assert.Equal(Strings.NCustomLocal, TestUi.Find<Button>(PageManager.CurrentPage.mainGrid)[2].Text);

            TestUi.Tap(ButtonOf("Clear"));
            // Each weather tap moves to the next condition: Clear leads to Windy, and after Windy,
            // Turbulent, Foggy and Stormy the cycle comes back to 0.
            Assert.Equal((int)FlightConditionsType.Windy, Kept().FlightConditionsId);
            foreach (string name in new[] { "Windy", "Turbulent", "Foggy", "Stormy" })
                TestUi.Tap(ButtonOf(name));
            Assert.Equal(0, Kept().FlightConditionsId);

            // Blanking the setting in memory and loading the settings again must still give the
            // night time, which shows the choice was saved and not only held in memory.
            Settings.AddSetting("SharedSituation", null);
            Settings.Load();
            Assert.Equal(3, Kept().TimeId);
        }

        [Fact]
        public void OkStartsTheFlightWithTheChosenSituation()
        {
            UIAlertView.Answer = alert => 0;
            Tap<MenuPageBase>("Solo");
            TestUi.Tap(ButtonOf("Clear"));
            LoadingPage loading = Tap<LoadingPage>("OK");
            Assert.Equal(PlayMode.SinglePlayer, loading.PlayMode);
            Assert.Equal((int)FlightConditionsType.Windy, loading.Situation.FlightConditionsId);
            // The next flight's condition is checked separately, in the kept situation after OK,
            // as stored by the menu.
            Assert.Equal(1, Kept().FlightConditionsId);
        }

        [Fact]
        public void ALocationPickedOnTheMenuIsWhereTheNextFlightStarts()
        {
            UIAlertView.Answer = alert => 0;
            LocalSettings.Instance.RecomendedLocationId = 0;
            Tap<MenuPageBase>("Solo");
            // Each tap shows the next start location: starting from KSFO 28R at id 0, six taps
            // pass 10L, 28L, 10R, KOAK 30 and KOAK 12 and stop on KHAF 30, so the recommended id
            // is 6.
            TestUi.Tap(ButtonOf("KSFO 28R"));
            foreach (string shown in new[] { "KSFO 10L", "KSFO 28L", "KSFO 10R", "KOAK 30", "KOAK 12" })
                TestUi.Tap(ButtonOf(shown));
            Assert.Equal("KHAF 30", TestUi.Find<Button>(PageManager.CurrentPage.mainGrid)[1].Text);
            Assert.Equal(6, LocalSettings.Instance.RecomendedLocationId);

            LoadingPage loading = Tap<LoadingPage>("OK");
            var core = FlightTests.Load(loading.Situation);
            // One frame is enough for the aircraft state to report its nearest airport and runway.
            core.Update(1 / 60f);
            Assert.Equal("KHAF", core.Aircraft.State.NearestAirport.Definition.ICAO);
            Assert.Equal("30", core.Aircraft.State.CurrentRunway.Name);
            core.EndFlight();
            // Resetting the recommended location keeps later tests on KSFO 28R.
            LocalSettings.Instance.RecomendedLocationId = 0;
        }
    }
}
