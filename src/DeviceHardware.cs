/*
 * Maps an iOS machine identifier, such as the value of the "hw.machine" sysctl, to a
 * HardwareVersion. Setting HardwareString parses it at once and stores the result in Version,
 * which is read-only outside the class. Both are static, so the last string set decides the value
 * for the whole app.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace Alvatec.InfiniteRunway
{
    public class DeviceHardware
    {
        public static string HardwareString {
            get { return hardwareString; }
            set {
                hardwareString = value;

                int hardwareNumber = 0;
                int firstPartLength = 0;

                // Get first part of string until comma
                firstPartLength = hardwareString.IndexOf(","); 
                // The value must not be null; without a comma the dash ends the first part, and
                // with neither, -1 stays and the digit loop below does not run.
                if (firstPartLength == -1)
                    firstPartLength = hardwareString.IndexOf("-");

                // Read the major number from the digits of the first part
                for (int i = 0; i < firstPartLength; i++)
                {
                    // All digits before the separator are joined into one number: "iPhone5,1" has
                    // the first part "iPhone5" and gives 5.
                    if (char.IsDigit(hardwareString[i]))
                        hardwareNumber = hardwareNumber * 10 + (hardwareString[i] - '0');
                }

                // detect ios7 iphone5c
                if (hardwareString == "iPhone5,3" || hardwareString == "iPhone5,4")
                {
                    Version = HardwareVersion.iPhone5;
                }
                else if (hardwareString == "iPhone6,1" || hardwareString == "iPhone6,2")
                {
                    // 5 series
                    Version = HardwareVersion.iPhone5;
                }
                else if (hardwareString == "iPhone8,1")
                {
                    Version = HardwareVersion.iPhone6s;
                }
                else if (hardwareString == "iPhone8,2"){
                    Version = HardwareVersion.iPhone6s;
                }
                // old device
                else if (hardwareNumber > 0){
                    // The type comes from the prefix, and the number is lowered by one to form the
                    // enum name: "iPhone5,1" gives "iPhone4", "iPod5,1" gives "iPod4G" and
                    // "iPad3,1" gives "iPad2".
                    string versionName = null;
                    // iPhone series:
                    if(hardwareString.StartsWith("iPhone")){
                        versionName = "iPhone" + (--hardwareNumber);
                    }
                    else if(hardwareString.StartsWith("iPod")){
                        versionName = "iPod" + (--hardwareNumber) + "G";
                    }
                    else if(hardwareString.StartsWith("iPad")){
                        versionName = "iPad" + (--hardwareNumber);
                    }

                    HardwareVersion parsedVersion;
                    // A name with no matching member, such as "iPhone3" from "iPhone4,1", ends as
                    // Unknown, and so does any other prefix.
                    if (versionName != null && Enum.TryParse(versionName, out parsedVersion))
                        Version = parsedVersion;
                    else
                        Version = HardwareVersion.Unknown;
                }
                // simulator
                else if (hardwareString == "i386" || hardwareString == "x86_64")
                {
                    // Only a string whose counted number is 0 reaches this check; "i386" and
                    // "x86_64" have neither a comma nor a dash, so no digits are counted.
                    Version = HardwareVersion.iPhoneSimulator;
                }
                else
                {
                    Version = HardwareVersion.Unknown;
                }
            } }

        /// <summary>
        /// Enum.TryParse above matches these names exactly and case-sensitively, so renaming a
        /// member changes which identifiers map to it.
        /// </summary>
        public enum HardwareVersion{
            iPhone,
            iPhone3G,
            iPhone3GS,
            iPhone4,
            iPhone4S,
            iPhone5,
            iPhone6,
            iPod1G,
            iPod2G,
            iPod3G,
            iPod4G,
            iPod5G,
            iPad,
            iPad2,
            iPadMini1,
            iPadMini2,
            iPadMini3,
            iPadMini4,
            iPad3,
            iPad4,
            iPad5,
            iPadPro1,
            iPhoneSimulator,
            iPhone4Simulator,
            iPadSimulator,
			Unknown,
            iPhone6Plus,
            iPhone6SPlus,
            iPhone6s,
            iPhone7,
            iPhone7Plus,
        }

        private static string hardwareString;
        private static HardwareVersion hardwareVersion;

        public static HardwareVersion Version {
            get { return hardwareVersion;}
            private set { hardwareVersion = value; } }

        public const string HardwareProperty = "hw.machine";
        /// <summary>
        /// Binds sysctlbyname from the system C library; output and oldLen are raw pointers the
        /// caller supplies, and the function returns 0 on success.
        /// </summary>
        [DllImport ("/usr/lib/libSystem.dylib", EntryPoint="sysctlbyname")]
        internal static extern int sysctlbyname ([MarshalAs (UnmanagedType.LPStr)] string property, nint output, nint oldLen, nint newp, uint newlen);
    }     
}
