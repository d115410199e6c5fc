using System;
using System.IO;
using Alvatec.InfiniteRunway;
using Alvatec.InfiniteRunway.Cloud;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The cloud account's sign-in as the program keeps it on the device, in a folder of the test's own.
    /// </summary>
    public class CloudTests : IDisposable
    {
        readonly string appData = FileSystem.AppDataRoot;

        public CloudTests()
        {
            FileSystem.AppDataRoot = Directory.CreateTempSubdirectory().FullName;
        }

        public void Dispose()
        {
            Directory.Delete(FileSystem.AppDataRoot, true);
            FileSystem.AppDataRoot = appData;
        }

        static void SaveSignIn()
        {
            var service = new InfiniteFlightCloudService();
            service.AuthenticationInfo = new InfiniteFlightCloudService.AuthData { Token = "token", UserID = "user", Provider = AuthProvider.Google };
            service.SaveAuthentication();
        }

        [Fact]
        public void WithNoSavedSignInTheUserIsSignedOutAndNotSubscribed()
        {
            new InfiniteFlightCloudService();

            Assert.False(InfiniteFlightCloudService.UserState.IsAuthenticated);
            Assert.False(AuthenticationManager.IsAuthenticating);
            Assert.NotEqual(SubscriptionStatus.Subscribed, InfiniteFlightCloudService.Settings.Purchasestatus.GetValueOrDefault(0));
        }

        [Fact]
        public void ASavedSignInIsReadBackAtStart()
        {
            SaveSignIn();

            new InfiniteFlightCloudService();

            Assert.True(InfiniteFlightCloudService.UserState.IsAuthenticated);
        }

        [Fact]
        public void LoggingOutForgetsTheSavedSignIn()
        {
            SaveSignIn();

            new InfiniteFlightCloudService().LogOut();
            Assert.False(InfiniteFlightCloudService.UserState.IsAuthenticated);

            new InfiniteFlightCloudService();
            Assert.False(InfiniteFlightCloudService.UserState.IsAuthenticated);
        }
    }
}
