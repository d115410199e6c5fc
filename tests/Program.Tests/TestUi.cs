using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using Alvatec.Framework;
using Alvatec.InfiniteRunway;
using Alvatec.InfiniteRunway.Cloud;
using Alvatec.InfiniteRunway.Core.Utils;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;

namespace Program.Tests
{
    /// <summary>
    /// Drives pages without a window: lays them out and taps them through the touch manager.
    /// </summary>
    static class TestUi
    {
        /// <summary>
        /// Starts the game server stand-in in-process at a free port of this machine, names it in the
        /// ServerAddress setting and points the mobile service client at it.
        /// </summary>
        internal static GameServer.Server StartServer(string packageFolder = null)
        {
            var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            Alvatec.InfiniteRunway.Core.Utils.Settings.AddSetting("ServerAddress", "http://127.0.0.1:" + ((System.Net.IPEndPoint)probe.LocalEndpoint).Port + "/");
            probe.Stop();
            var server = new GameServer.Server(Alvatec.InfiniteRunway.Core.Utils.Settings.Get("ServerAddress", ""), packageFolder);
            InfiniteFlightCloudService.MobileService = new Microsoft.WindowsAzure.MobileServices.MobileServiceClient(Alvatec.InfiniteRunway.Core.Utils.Settings.ServerAddress("https://mobile-service.example/"), "key");
            return server;
        }

        /// <summary>
        /// The tests keep what the program saves in folders of their own, not the user's.
        /// </summary>
        [ModuleInitializer]
        internal static void UseTestFolders()
        {
            System.Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateTempSubdirectory("data").FullName);
            // The weights' file name is taken once, from the folder of the moment: this one, not
            // that of a test which deletes its folder.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(WeightAndBalanceSettings).TypeHandle);
        }

        public static T Show<T>(T page) where T : PageBase
        {
            new UIManager(null).Root = page.mainGrid;
            page.Bounds = new Rectangle(0, 0, 1024, 768);
            page.OnNavigatedTo();
            page.Update(0);
            return page;
        }

        public static List<T> Find<T>(ContainerControl container) where T : class
        {
            var found = new List<T>();
            container.FindControls(container.Children, found);
            return found;
        }

        public static void Tap(Vector2 point, Vector2? releasePoint = null)
        {
            TouchPanelManager.ProcessTouchCollection(new[] { new TouchLocation(7, TouchLocationState.Pressed, point) });
            TouchPanelManager.ProcessTouchCollection(new[] { new TouchLocation(7, TouchLocationState.Released, releasePoint ?? point) });
        }

        public static void Tap(UIControl control)
        {
            Tap(control.Bounds.Center.ToVector2());
        }

        /// <summary>
        /// Runs the pages (and the given live programs) until done holds, 20 s at the most.
        /// </summary>
        internal static void WaitUntil(System.Func<bool> done, params ATCManager[] programs)
        {
            var watch = System.Diagnostics.Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < 20000)
            {
                System.Threading.Thread.Sleep(20);
                PageManager.Update(0);
                foreach (var program in programs)
                    program.Update(0.02f);
            }
            Xunit.Assert.True(done());
        }

        /// <summary>
        /// Makes the page the program's current page, as a navigation does.
        /// </summary>
        internal static T Navigate<T>(T page) where T : PageBase
        {
            PageManager.ResetPage(page);
            PageManager.Update(0);
            return page;
        }

        /// <summary>
        /// The texts of the current page's visible text blocks.
        /// </summary>
        internal static IEnumerable<string> Texts()
        {
            return System.Linq.Enumerable.Select(Find<TextBlock>(PageManager.CurrentPage.mainGrid).FindAll(t => t.IsVisible && t.Text != null), t => t.Text);
        }

        /// <summary>
        /// Taps the visible button or text of the current page that shows text.
        /// </summary>
        internal static void Tap(string text)
        {
            PageManager.Update(0);
            Tap(System.Linq.Enumerable.First(Find<UIControl>(PageManager.CurrentPage.mainGrid), c => c.IsVisible && c.Bounds.Width > 0 && (c is Button ? ((Button)c).Text : (c as TextBlock)?.Text) == text));
        }
    }

    /// <summary>
    /// Tests against the game server stand-in started in-process at a free port, with the program's
    /// data in a folder of the test's own; the sign-in, the settings and the page they change are
    /// put back after each. Alerts are answered with their last button and their messages kept.
    /// </summary>
    public abstract class ServerTests : IDisposable
    {
        readonly string appData = FileSystem.AppDataRoot;
        readonly string serverAddress = Settings.Get("ServerAddress", "http://127.0.0.1:5080/");
        readonly string signInAccount = Settings.Get("SignInAccount", Environment.UserName);
        readonly Microsoft.WindowsAzure.MobileServices.MobileServiceClient mobileService = InfiniteFlightCloudService.MobileService;
        protected readonly GameServer.Server server;
        protected readonly List<string> alerts = new List<string>();

        protected ServerTests(string folder, string packageFolder = null)
        {
            // The input service keeps the folder it was made in: it is made first, in its own.
            InputTests.Input();
            FileSystem.AppDataRoot = Directory.CreateTempSubdirectory(folder).FullName;
            server = TestUi.StartServer(packageFolder);
            new InfiniteFlightCloudService();
            new UIManager(null);
            UIKit.UIAlertView.Answer = alert =>
            {
                lock (alerts)
                    alerts.Add(alert.Message);
                return alert.Buttons.Length - 1;
            };
        }

        public virtual void Dispose()
        {
            server.Dispose();
            InfiniteFlightCloudService.SignOut();
            PageManager.ResetPage(new PageBase());
            PageManager.Update(0);
            UIKit.UIAlertView.Answer = null;
            InfiniteFlightCloudService.MobileService = mobileService;
            Settings.AddSetting("ServerAddress", serverAddress);
            Settings.AddSetting("SignInAccount", signInAccount);
            Directory.Delete(FileSystem.AppDataRoot, true);
            FileSystem.AppDataRoot = appData;
        }
    }
}
