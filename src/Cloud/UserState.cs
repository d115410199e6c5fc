namespace Alvatec.InfiniteRunway.Cloud
{
    /// <summary>
    /// Whether the user of this device is signed in to the cloud account.
    /// </summary>
    public class UserState
    {
        public bool IsAuthenticated { get; internal set; }

        /// <summary>
        /// The name of the signed-in user.
        /// </summary>
        public string DisplayName { get { return InfiniteFlightCloudService.UserInfo != null ? InfiniteFlightCloudService.UserInfo.DisplayName : null; } }
    }
}
