/*
 * Opens Uri in the system's URL handler when Show is called.
 */
using System;
using Foundation;
using UIKit;

namespace Alvatec.InfiniteRunway
{
    public class WebBrowserTask
    {
        private Uri _uri;

        public Uri Uri {
            get { return this._uri; }
            set { this._uri = value;} }

        public WebBrowserTask()
        {
        }

        public void Show()
        {
            // Uri must be set first; its text is passed to OpenUrl unchanged.
            UIApplication.SharedApplication.OpenUrl(new NSUrl(_uri.ToString()));
        }
    }
}
