/*
 * Gives Strings the flight display's texts: the control labels and the spoiler and camera names.
 * Each readout has a name field paired with a ...Format field, whose placeholders String.Format
 * fills with the value. Most of the formats round to whole numbers.
 */
namespace Alvatec.InfiniteRunway.UI
{
    public static partial class Strings
    {
        public static string Gear = "Gear";
        public static string Brakes = "Brakes";
        public static string Flaps = "Flaps";
        public static string Rudder = "Rudder";
        public static string BtnNextCamera = "Camera";
        /// <summary>
        /// {0:0} rounds to a whole number: 72.4 gives "Throttle 72 %".
        /// </summary>
        public static string ThrottleFormat = "Throttle {0:0} %";
        /// <summary>
        /// The format has three sections, positive;negative;zero. So 2.04 gives "Trim +2.0°" and
        /// -1.26 gives "Trim -1.3°". A value of -0.04 rounds to zero, so it takes the third section
        /// and gives "Trim 0.0°" with no sign.
        /// </summary>
        public static string TrimDegreesFormat = "Trim {0:+0.0;-0.0;0.0}\u00B0";
        public static string SpoilersRetracted = "Spoilers in";
        public static string SpoilersArmed = "Spoilers armed";
        public static string SpoilersExtended = "Spoilers out";
        public static string Fuel = "Fuel";
        public static string CameraFollowCamera = "Outside";
        public static string CameraOnboardCameras = "Cockpit";
        public static string CameraVirtualCockpitCamera = "Virtual cockpit";
        public static string NotAvailable = "--";

        // The readouts: each one's name, and the format of its value.
        public static string FlightDataAirspeed = "Airspeed";
        public static string FlightDataAirspeedFormat = "{0:0} kts";
        public static string FlightDataAltitude = "Altitude";
        /// <summary>
        /// The ;-0;0 sections keep a small negative value from showing as -0: -0.4 gives "0 ft",
        /// and -12.6 gives "-13 ft".
        /// </summary>
        public static string FlightDataAltitudeFormat = "{0:0;-0;0} ft";
        public static string FlightDataHeading = "Heading";
        /// <summary>
        /// 000 pads to three digits, so 7 gives "007°". The format does not wrap, so 359.6 gives
        /// "360°".
        /// </summary>
        public static string FlightDataHeadingFormat = "{0:000}\u00B0";
        public static string FlightDataVerticalSpeed = "Vertical speed";
        public static string FlightDataVerticalSpeedFormat = "{0:0;-0;0} ft/min";
        public static string FlightDataAltitudeAGL = "Height";
        public static string FlightDataAltitudeAGLFormat = "{0:0;-0;0} ft AGL";
        public static string FlightDataGroundSpeed = "Ground speed";
        public static string FlightDataGroundSpeedFormat = "{0:0} kts";
        public static string FlightDataGForces = "G";
        public static string FlightDataGForcesFormat = "{0:0.0;-0.0;0.0} G";
        public static string FlightDataHeadingTrue = "True heading";
        public static string FlightDataHeadingTrueFormat = "{0:000}\u00B0 T";
        public static string FlightDataAirplaneLoad = "Load";
        public static string FlightDataAirplaneLoadFormat = "{0:0} % MTOW";
        public static string FlightDataWeatherWinds = "Wind";
        /// <summary>
        /// Takes two arguments, the direction and then the speed: 90 and 12.3 give "090° 12 kts".
        /// </summary>
        public static string FlightDataWeatherWindsFormat = "{0:000}\u00B0 {1:0} kts";
        public static string FlightDataWeatherTemperature = "Temperature";
        public static string FlightDataWeatherTemperatureFormat = "{0:0;-0;0} \u00B0C";
        public static string FlightDataWeatherVisibility = "Visibility";
        public static string FlightDataWeatherVisibilityFormat = "{0:0.0} km";
        public static string FlightDataN1 = "N1";
        public static string FlightDataN1Format = "{0:0.0} %";
        public static string FlightDataYoke = "Yoke";
    }
}
