/*
 * Starts the iOS app. Main hooks up crash reporting and hands control to UIKit under the
 * "AppDelegate" name this class registers, and FinishedLaunching then creates and runs the game.
 */
using System;
using UIKit;
using Foundation;
using System.Diagnostics;
using Microsoft.Xna.Framework;

namespace Alvatec.InfiniteRunway
{
    [Register("AppDelegate")]
    class Program : UIApplicationDelegate
    {
		InfiniteRunwayGame game;
        int memoryWarningCount = 0;
        UIWindow window;

        public override UIWindow Window { 
		
			get { return window; }
			set {
			//save the window instance
			window = value;
			}
		}
		
		public override void FinishedLaunching (UIApplication app)
		{
			// entry point of game
			game = new InfiniteRunwayGame();
			game.Run ();
		}

        static void Main(string[] args)
        {
            // Registered before UIApplication.Main, so errors from startup onward are reported.
            AppDomain.CurrentDomain.UnhandledException += (sender, e) => ReportCrash((Exception)e.ExceptionObject);
            UIApplication.Main(args, null, "AppDelegate");
        }

        /// <summary>
        /// An error nothing handled ends the program: the service gets a crash report first, with
        /// the error's stack as the last log.
        /// </summary>
        internal static void ReportCrash(Exception error)
        {
            var user = InfiniteFlightCloudService.UserInfo;
            // The user id is sent as null when UserInfo is null; ContinueWith turns a failed call
            // into a result so Wait does not rethrow it, and the wait ends after at most 5
            // seconds.
            new ApiCall().RegisterCrash(user == null ? null : user.UserID, error.Message, error.StackTrace == null ? new string[0] : error.StackTrace.Split('\n'), error.ToString())
                .ContinueWith(t => t.Exception).Wait(TimeSpan.FromSeconds(5));
        }

        public override void ReceiveMemoryWarning(UIApplication application)
        {
            // Count the memory warnings in each session
            Debug.WriteLine("ReceiveMemoryWarning requested");
            memoryWarningCount++;

            // The count wraps around: the fifth warning sets it back to 0.
            if (memoryWarningCount >= 5)
            {                
                memoryWarningCount = 0;
            }
        }
    }
}
