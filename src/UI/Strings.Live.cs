namespace Alvatec.InfiniteRunway.UI
{
    public static partial class Strings
    {
        public static string LostConnection = "Connection to Live lost";
        public static string Servers = "Servers";
        public static string Users = "Users";
        public static string Region = "Region";
        public static string UseServer = "Use server";
    }
}
