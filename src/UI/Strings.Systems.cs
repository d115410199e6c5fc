/*
 * Holds the autopilot and aircraft systems texts of Strings: the mode abbreviations and ON/OFF
 * states, the light and pushback captions, and the electrical, fuel and engine controls with their
 * formats.
 */
namespace Alvatec.InfiniteRunway.UI
{
    public static partial class Strings
    {
        public static string BtnAutopilot = "Autopilot";
        public static string BtnSystems = "Systems";
        public static string AutopilotAltitude = "ALT";
        public static string AutopilotHeading = "HDG";
        public static string AutopilotVerticalSpeed = "VS";
        public static string AutopilotSpeed = "SPD";
        public static string AutopilotSpeedPitch = "SPD (pitch)";
        public static string AutopilotOn = "ON";
        public static string AutopilotOff = "OFF";
        public static string AutopilotLabel = "AP";
        public static string AutopilotApproach = "APPR";
        public static string LightNavigation = "Nav lights";
        public static string LightBeacon = "Beacon";
        public static string LightStrobe = "Strobes";
        public static string LightLanding = "Landing lights";
        public static string LightTaxi = "Taxi light";
        public static string Pushback = "Pushback";
        public static string PushbackStop = "Stop pushback";
        public static string MasterSwitch = "Master";
        public static string AvionicsBus = "Avionics";
        /// <summary>
        /// Rounds to a whole percent: 87.4 gives "Battery 87 %".
        /// </summary>
        public static string BatteryFormat = "Battery {0:0} %";
        /// <summary>
        /// EngineStart and EngineStop take one argument each: with "1" they give "Start 1" and
        /// "Stop 1".
        /// </summary>
        public static string EngineStart = "Start {0}";
        public static string EngineStop = "Stop {0}";
        /// <summary>
        /// Takes two arguments: 2 and "running" give "Engine 2: running".
        /// </summary>
        public static string EngineStateFormat = "Engine {0}: {1}";
        public static string Magnetos = "Magnetos";
        public static string FuelPump = "Fuel pump";
        /// <summary>
        /// Takes a name and then a mass rounded to whole kilograms: "Left" and 412.7 give "Left 413
        /// kg".
        /// </summary>
        public static string FuelTankFormat = "{0} {1:0} kg";
        public static string SeatbeltSign = "Seat belts";
        public static string TrafficFormat = "Traffic {0}";
        public static string ReverseThrust = "Reverse";
    }
}
