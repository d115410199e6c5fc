// Stand-in for the iOS host's UIKit namespace (Xamarin.iOS): only the members the program calls.
// UIApplication.Main starts the registered delegate; alerts are real dialogs shown with SDL's own
// message box; OpenUrl writes the address it was asked to open.
using System;
using System.Linq;
using System.Reflection;
using Foundation;

namespace UIKit
{
    public class UIWindow
    {
    }

    public class UIApplicationDelegate
    {
        public virtual UIWindow Window { get; set; }

        public virtual void FinishedLaunching(UIApplication app)
        {
        }

        public virtual void ReceiveMemoryWarning(UIApplication application)
        {
        }
    }

    public class UIApplication
    {
        public static UIApplication SharedApplication { get; } = new UIApplication();

        /// <summary>
        /// Creates the class registered under delegateClassName in the calling program, gives it a
        /// window and tells it that launching has finished.
        /// </summary>
        public static void Main(string[] args, string principalClassName, string delegateClassName)
        {
            Type type = Assembly.GetCallingAssembly().GetTypes().First(t =>
                t.GetCustomAttribute<RegisterAttribute>()?.Name == delegateClassName);
            var appDelegate = (UIApplicationDelegate)Activator.CreateInstance(type, true);
            appDelegate.Window = new UIWindow();
            appDelegate.FinishedLaunching(SharedApplication);
        }

        /// <summary>The game loop runs on the thread that asks, so the action runs at once.</summary>
        public void InvokeOnMainThread(Action action)
        {
            action();
        }

        /// <summary>There is no browser to hand the address to: it is written out instead.</summary>
        public bool OpenUrl(NSUrl url)
        {
            Console.WriteLine("OpenUrl: " + url);
            return true;
        }
    }

    public class UIButtonEventArgs : EventArgs
    {
        public UIButtonEventArgs(nint buttonIndex)
        {
            ButtonIndex = buttonIndex;
        }

        public nint ButtonIndex { get; }
    }

    /// <summary>
    /// An alert with a cancel button (index 0) and further buttons, shown as a blocking SDL message
    /// box. A test may set Answer to pick the button in place of a person.
    /// </summary>
    public class UIAlertView
    {
        public static Func<UIAlertView, int> Answer;

        public UIAlertView(string title, string message, object del, string cancelButtonTitle, params string[] otherButtons)
        {
            Title = title;
            Message = message;
            Buttons = new[] { cancelButtonTitle }.Concat(otherButtons ?? new string[0]).ToArray();
        }

        public UIAlertView(string title, string message, string cancelTitle) : this(title, message, null, cancelTitle)
        {
        }

        public event EventHandler<UIButtonEventArgs> Clicked;

        public string Title { get; }
        public string Message { get; }
        public string[] Buttons { get; }

        public void Show()
        {
            int index = Answer != null ? Answer(this) : SdlMessageBox.Show(Title ?? string.Empty, Message ?? string.Empty, Buttons);
            if (index >= 0)
                Clicked?.Invoke(this, new UIButtonEventArgs(index));
        }
    }

    /// <summary>
    /// The device the program runs on: this computer and its operating system.
    /// </summary>
    public class UIDevice
    {
        public static UIDevice CurrentDevice { get; } = new UIDevice();

        public string Model { get { return Environment.MachineName; } }
        public string SystemName { get { return Environment.OSVersion.Platform.ToString(); } }
        public string SystemVersion { get { return Environment.OSVersion.Version.ToString(); } }
    }
}
