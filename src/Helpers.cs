namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// Small facts about the program itself.
    /// </summary>
    public static class Helpers
    {
        /// <summary>
        /// The program's version, as its assembly carries it.
        /// </summary>
        public static string GetVersion()
        {
            return typeof(Helpers).Assembly.GetName().Version.ToString();
        }
    }
}
