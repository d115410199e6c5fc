/*
 * Shows alerts with UIAlertView, always posted to the main thread so that every overload can be
 * called from any thread. The callback and Task overloads report the tapped button; the title-only
 * overload shows an Ok alert and reports nothing.
 */
using System;
using System.Threading.Tasks;

using UIKit;

namespace Alvatec.InfiniteRunway
{
    public class MessageBox
    {
		
		public MessageBox()
		{
        
		}

        public static void Show(string message)
        {
            // Goes through the Task overload with no title; the returned Task is discarded.
            MessageBox.Show(message, null, MessageBoxButton.OK);
        }

		public static void Show(string message, string title)
		{
			UIApplication.SharedApplication.InvokeOnMainThread(() =>
			{
				UIAlertView alert = new UIAlertView(title, message, null, "Ok");
				alert.Show();
			});
		}
		
		/// <summary>
		/// Completes with true when the answer is OK or Yes.
		/// </summary>
		public static Task<bool> Show(string message, string title, MessageBoxButton buttons)
		{
			var answer = new TaskCompletionSource<bool>();
			// The callback runs on the main thread when a button is tapped, and the task stays
			// pending until then.
			MessageBox.Show(message, title, buttons, r => answer.SetResult(r == MessageBoxResult.OK || r == MessageBoxResult.Yes));
			return answer.Task;
		}

        public static void Show(string message, string title, MessageBoxButton buttons, Action<MessageBoxResult> completed)
        {
            UIApplication.SharedApplication.InvokeOnMainThread(() =>
            {
                UIAlertView alert;

                if (buttons == MessageBoxButton.OK)
                {
                    alert = new UIAlertView(title, message, null, "Ok");
                    alert.Clicked += (sender, e) =>
                    {
                        if (completed != null)
                        {
                            completed(MessageBoxResult.OK);
                        }
                    };
                }
                else if (buttons == MessageBoxButton.OKCancel)
                {
                    // Cancel is button 0 and Ok is button 1, so index 0 means Cancel.
                    alert = new UIAlertView(title, message, null, "Cancel", "Ok");
                    alert.Clicked += (sender, e) =>
                    {
                        if (completed != null)
                        {
                            completed(e.ButtonIndex == 0 ? MessageBoxResult.Cancel : MessageBoxResult.OK);
                        }
                    };
                }
                else
                {
                    // Any other button choice gets No at index 0 and Yes at index 1.
                    alert = new UIAlertView(title, message, null, "No", "Yes");
                    alert.Clicked += (sender, e) =>
                    {
                        if (completed != null)
                        {
                            completed(e.ButtonIndex == 0 ? MessageBoxResult.No : MessageBoxResult.Yes);
                        }
                    };
                }

                alert.Show();
            });
        }
	}
}
