// Stand-in for the iOS host's Foundation namespace (Xamarin.iOS): only the members the program calls.
using System;

namespace Foundation
{
    /// <summary>Names a class for the host, as the iOS runtime does; UIApplication.Main finds the delegate by it.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    /// <summary>An address, kept as the text it was made from.</summary>
    public class NSUrl
    {
        public NSUrl(string urlString)
        {
            AbsoluteString = urlString;
        }

        public string AbsoluteString { get; }

        public override string ToString()
        {
            return AbsoluteString;
        }
    }
}
