namespace Alvatec.InfiniteRunway.UI
{
    public static partial class Strings
    {
        public static string LANDING_WELCOME_MESSAGE = "Welcome to the smooth landing challenge.";
        public static string LANDING_BRIEFING_MESSAGE = "Land on the runway ahead as softly as you can, on its centreline, and stop in as little runway as you can.";
        public static string LANDING_IMPOSSIBLE_INSTRUCTIONS = "Land on the runway: off it, the landing does not count.";
        public static string LANDING_SCORE = "Landed. Score: {0}";
        public static string LANDING_FAILED = "The landing failed.";
    }
}
