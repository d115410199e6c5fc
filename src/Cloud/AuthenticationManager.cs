using System.Threading.Tasks;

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

        /// <summary>
        /// The user's identifier with the provider signed in with; null before a sign-in.
        /// </summary>
        public static string UserId { get; internal set; }

        /// <summary>
        /// Signs the user in with the provider's own account: true once the user has signed in.
        /// No provider's sign-in is reachable from this device, so none completes.
        /// </summary>
        public static Task<bool> Authenticate(AuthProvider provider)
        {
            return Task.FromResult(false);
        }
    }
}
