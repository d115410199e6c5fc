// Stand-in for the iOS host's Foundation namespace (Xamarin.iOS): only the members the program calls.
using System;
using System.Collections.Generic;
using System.Linq;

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

    /// <summary>A piece of text, as the host passes it.</summary>
    public class NSString
    {
        readonly string value;

        public NSString()
            : this("")
        {
        }

        public NSString(string value)
        {
            this.value = value;
        }

        public override string ToString()
        {
            return value;
        }
    }

    /// <summary>Bytes, as the host passes them.</summary>
    public class NSData
    {
        readonly byte[] bytes;

        public NSData(byte[] bytes)
        {
            this.bytes = bytes;
        }

        public byte[] ToArray()
        {
            return (byte[])bytes.Clone();
        }
    }

    /// <summary>An unordered set of objects.</summary>
    public class NSSet
    {
        readonly object[] items;

        public NSSet(params object[] items)
        {
            this.items = items.Distinct().ToArray();
        }

        public T[] ToArray<T>()
        {
            return items.Cast<T>().ToArray();
        }
    }

    /// <summary>An error the host reports.</summary>
    public class NSError
    {
        public NSError(int code, string description)
        {
            Code = code;
            LocalizedDescription = description;
        }

        public int Code { get; }
        public string LocalizedDescription { get; }
        public string LocalizedFailureReason { get { return LocalizedDescription; } }
    }

    /// <summary>A locale, as far as a price shows it: the machine's culture.</summary>
    public class NSLocale
    {
        public string CurrencySymbol { get { return System.Globalization.NumberFormatInfo.CurrentInfo.CurrencySymbol; } }
    }

    /// <summary>The app's defaults store, kept for the run of the program.</summary>
    public class NSUserDefaults
    {
        readonly Dictionary<string, NSData> values = new Dictionary<string, NSData>();

        public static NSUserDefaults StandardUserDefaults { get; } = new NSUserDefaults();

        public void SetValueForKey(NSData value, NSString key)
        {
            values[key.ToString()] = value;
        }

        /// <summary>The data stored under the key, or null when none is.</summary>
        public NSData DataForKey(string key)
        {
            NSData value;
            return values.TryGetValue(key, out value) ? value : null;
        }
    }
}
