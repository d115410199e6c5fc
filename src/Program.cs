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
            UIApplication.Main(args, null, "AppDelegate");
        }

        public override void ReceiveMemoryWarning(UIApplication application)
        {
            // Count the memory warnings in each session
            Debug.WriteLine("ReceiveMemoryWarning requested");
            memoryWarningCount++;

            if (memoryWarningCount >= 5)
            {                
                memoryWarningCount = 0;
            }
        }
    }
}
