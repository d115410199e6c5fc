/*
 * Drives the settings screens through the page manager, simulated taps, drags, key states and
 * accelerometer readings, then checks what the settings and the input service hold afterwards. The
 * constructor points the app data root at a fresh temporary folder and shows the intro page, so
 * every test starts from the home page with no saved files. Dispose replaces the current page and
 * puts back the data root, the dark UI flag and the effects volume that the fields captured. Open
 * taps a labelled button, advances the page manager once, and only then checks the type of the new
 * page.
 */
using System;
using System.IO;
using System.Linq;
using Alvatec.Framework;
using Alvatec.Input;
using Alvatec.Inputs;
using Alvatec.InfiniteRunway;
using Alvatec.InfiniteRunway.Core;
using Alvatec.InfiniteRunway.Core.Utils;
using CoreMotion;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using UIKit;
using Xunit;

namespace Program.Tests
{
    public class SettingsTests : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body, so this holds the root the process
        /// had before the constructor replaces it.
        /// </summary>
        readonly string appData = FileSystem.AppDataRoot;
        /// <summary>
        /// Saved the same way, because the first test moves this volume through its slider.
        /// </summary>
        readonly float uiEffectsVolume = Settings.UIEffectsVolume;

        public SettingsTests()
        {
            FileSystem.AppDataRoot = Directory.CreateTempSubdirectory("settings").FullName;
            // Built only for what its constructor does; the instance is not kept.
            new UIManager(null);
            PageManager.ResetPage(new IntroPage());
            // One zero-length update makes the intro page current before any test taps.
            PageManager.Update(0);
        }

        public void Dispose()
        {
            // Swaps in a plain page and updates once, so the page a test left behind is gone
            // before the settings are reset.
            PageManager.ResetPage(new PageBase());
            PageManager.Update(0);
            Settings.DarkUI = false;
            Settings.UIEffectsVolume = uiEffectsVolume;
            FileSystem.AppDataRoot = appData;
        }

        /// <summary>
        /// Single throws unless exactly one button on the current page has that exact text. After
        /// the tap, one update runs and the current page must be of type T, which is then returned.
        /// </summary>
        static T Open<T>(string button) where T : PageBase
        {
            TestUi.Tap(TestUi.Find<Button>(PageManager.CurrentPage.mainGrid).Single(b => b.Text == button));
            PageManager.Update(0);
            return Assert.IsType<T>(PageManager.CurrentPage);
        }

        /// <summary>
        /// Uses the same touch id for press, move and release, each in its own collection, so the
        /// three form one gesture that ends at the target point.
        /// </summary>
        static void Drag(Vector2 from, Vector2 to)
        {
            TouchPanelManager.ProcessTouchCollection(new[] { new TouchLocation(8, TouchLocationState.Pressed, from) });
            TouchPanelManager.ProcessTouchCollection(new[] { new TouchLocation(8, TouchLocationState.Moved, to) });
            TouchPanelManager.ProcessTouchCollection(new[] { new TouchLocation(8, TouchLocationState.Released, to) });
        }

        [Fact]
        public void VolumeAndOptionSetFromTheHomePageAreKeptAcrossARestart()
        {
            SettingsPage page = Open<SettingsPage>("Settings");
            Slider atcSounds = TestUi.Find<Slider>(page.mainGrid)[1];
            // Taps a quarter of the way along the slider track. The thumb centre can travel from X
            // + ThumbRadius to X + Width − ThumbRadius, so with X = 0, Width = 200 and radius 20
            // the point is 20 + 160/4 = 60, which should read back as 0.25.
            TestUi.Tap(new Vector2(atcSounds.Bounds.X + atcSounds.ThumbRadius + (atcSounds.Bounds.Width - 2 * atcSounds.ThumbRadius) / 4, atcSounds.Bounds.Center.Y));
            // The first checkbox on the page is expected to switch dark UI on.
            TestUi.Tap(TestUi.Find<CheckBox>(page.mainGrid).First());
            Open<IntroPage>("Back");

            // Both values are overwritten before Load, so the asserts pass only if Load reads back
            // what leaving the page saved.
            Settings.UIEffectsVolume = 1f;
            Settings.DarkUI = false;
            Settings.Load();
            Assert.Equal(0.25f, Settings.UIEffectsVolume, 2);
            Assert.True(Settings.DarkUI);
            Assert.Equal(1f, Settings.AirplaneSoundsVolume);
        }

        [Fact]
        public void RestoreOnAStoreNeverPaidRestoresNothing()
        {
            // The program's cloud service starts the store's purchase manager.
            new InfiniteFlightCloudService();
            Open<SettingsPage>("Settings");
            UIKit.UIAlertView shown = null;
            // Answer receives each alert that is shown; returning 0 lets the tap finish without
            // waiting for a user.
            UIKit.UIAlertView.Answer = alert => { shown = alert; return 0; };
            try
            {
                TestUi.Tap(TestUi.Find<Button>(PageManager.CurrentPage.mainGrid).Single(b => b.Text == "Restore Purchases"));
            }
            finally
            {
                // Cleared in finally so the hook is not left set when the tap throws.
                UIKit.UIAlertView.Answer = null;
            }
            // If no alert appeared, shown is still null and reading Message throws.
            Assert.Equal("Purchases restored: 0", shown.Message);
        }

        [Fact]
        public void KeyBoundThroughItsRowIsKept()
        {
            Open<SettingsPage>("Settings");
            GameControlsSetupPage page = Open<GameControlsSetupPage>("Controls");
            InputService input = InputService.Instance;
            // While the controls page is open, commands are suspended, so key presses bind keys
            // instead of flying the aircraft.
            Assert.True(input.DisableCommands);
            SimulatorCommand rollLeft = input.CommandsManager.RollLeftCommand, rollRight = input.CommandsManager.RollRightCommand;
            // Each command's row has that command as its DataContext, and the row's second text
            // block is read as its primary binding.
            Func<SimulatorCommand, TextBlock> primaryOf = c => TestUi.Find<TextBlock>(TestUi.Find<GameControlsKeySetup>(page.mainGrid).Single(r => r.DataContext == c))[1];
            TextBlock primary = primaryOf(rollLeft);
            // The right-roll binding is kept so the test can show later that it was not
            // overwritten.
            string right = input.CommandsManager.Commands[rollRight];

            // A row tapped before another no longer waits for the key.
            TestUi.Tap(primaryOf(rollRight));
            // Tapping the left row after the right one must move the waiting state to the left row
            // only.
            TestUi.Tap(primary);
            // The modifier arrives first and then the modifier with F3, as a held chord reaches
            // the keyboard, and the binding is read as the combination.
            input.Keyboard.Update(new KeyboardState(Keys.LeftControl));
            input.Keyboard.Update(new KeyboardState(Keys.LeftControl, Keys.F3));
            Assert.Equal("LeftControl + F3", primary.Text);
            Assert.Equal(right, primaryOf(rollRight).Text);
            // Releases every key before leaving, so no key stays held.
            input.Keyboard.Update(new KeyboardState());
            Open<SettingsPage>("Back");
            Assert.False(input.DisableCommands);

            // Restoring defaults first means the assert below passes only if the binding was saved
            // and LoadSettings read it back.
            input.RestoreDefaults();
            input.LoadSettings();
            try
            {
                Assert.Equal("LeftControl + F3", input.CommandsManager.Commands[rollLeft]);
            }
            finally
            {
                // Puts the command back in finally, whatever the assert does.
                input.CommandsManager.ResetCommand(rollLeft);
            }
        }

        [Fact]
        public void AxisRowBindsTheStickAxisThatMoves()
        {
            Open<SettingsPage>("Settings");
            GameControlsSetupPage page = Open<GameControlsSetupPage>("Controls");
            InputService input = InputService.Instance;
            FlightCommandAxis pitch = input.FlightCommands.PitchAxis;
            GameControlsAxisSetup row = TestUi.Find<GameControlsAxisSetup>(page.mainGrid).Single(r => r.DataContext == pitch.SimulatorCommand);
            Drag(new Vector2(300, 600), new Vector2(300, -20000));
            page.Update(0);

            // Motion input is switched on and the accelerometer is reported as present so that the
            // row can listen to it; both are turned off again in finally.
            Settings.ButtonEnableMotions = true;
            Accelerometer.Current.IsSupported = true;
            try
            {
                // Fed before the tap, so the row starts from this reading.
                UIAccelerometer.SharedAccelerometer.Feed(0, -1, 0);
                TestUi.Tap(TestUi.Find<TextBlock>(row)[1]);
                // From the earlier reading X changes by 0.7 and Y by 0.3, and the row is expected
                // to bind Accelerometer Roll.
                UIAccelerometer.SharedAccelerometer.Feed(0.7, -0.7, 0);
                page.Update(0);
                Assert.Equal("Accelerometer Roll", TestUi.Find<TextBlock>(row)[1].Text);
            }
            finally
            {
                Settings.ButtonEnableMotions = false;
                Accelerometer.Current.IsSupported = false;
                input.CommandsManager.ResetAxis(pitch);
            }
        }
    }
}
