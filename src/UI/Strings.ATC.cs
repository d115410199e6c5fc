namespace Alvatec.InfiniteRunway.UI
{
    public static partial class Strings
    {
        public static string TakePosition = "Take position";
    }
}
