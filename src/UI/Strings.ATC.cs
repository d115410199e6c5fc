/*
 * Holds the controller's replies and an idle warning as public static texts of Strings, each found
 * by Get under its field name.
 */
namespace Alvatec.InfiniteRunway.UI
{
    public static partial class Strings
    {
        public static string TakePosition = "Take position";
        public static string ATCClearedForTakeoff = "Cleared for takeoff";
        public static string ATCClearedToLand = "Cleared to land";
        public static string ATCGoAround = "Go around";
        public static string ATCTimeoutWarning = "No message for a long time: are you still there?";
    }
}
