using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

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
        /// The provider last signed in with.
        /// </summary>
        public static AuthProvider Provider { get; private set; }

        /// <summary>
        /// Signs the user in to the cloud service with the provider's own account: true once the
        /// user has signed in, CloudServiceException when the service refuses. The Facebook and
        /// Google sign-in services are not rebuilt: the service's stand-in signs in the provider
        /// account that the "SignInAccount" setting names (this machine's user by default).
        /// </summary>
        public static async Task<bool> Authenticate(AuthProvider provider)
        {
            IsAuthenticating = true;
            try
            {
                var account = new JObject { ["account"] = Core.Utils.Settings.Get("SignInAccount", Environment.UserName) };
                var user = await InfiniteFlightCloudService.MobileService.LoginAsync(provider.ToString(), account);
                UserId = user.UserId;
                Provider = provider;
                ((InfiniteFlightCloudService)InfiniteFlightCloudService.Instance).AuthenticationInfo = new InfiniteFlightCloudService.AuthData { Token = user.MobileServiceAuthenticationToken, UserID = user.UserId, Provider = provider };
                return true;
            }
            catch (HttpRequestException e) when (e.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new CloudServiceException();
            }
            finally
            {
                IsAuthenticating = false;
            }
        }
    }
}
