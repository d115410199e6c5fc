namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// The console of processing messages, which the status bar shows and hides.
    /// </summary>
    public static class DynamicConsole
    {
        public static bool IsVisible { get; set; }
    }

    /// <summary>
    /// The picture-in-picture view, which the status bar shows and hides.
    /// </summary>
    public static class PipManager
    {
        public static bool IsPipVisible { get; set; }
    }
}
