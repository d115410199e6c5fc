namespace Alvatec.InfiniteRunway.Cloud
{
    /// <summary>
    /// Signs the user in with an account provider.
    /// </summary>
    public static class AuthenticationManager
    {
        /// <summary>
        /// True while a sign-in with a provider is under way.
        /// </summary>
        public static bool IsAuthenticating { get; internal set; }
    }
}
