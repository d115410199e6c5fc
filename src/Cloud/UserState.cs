namespace Alvatec.InfiniteRunway.Cloud
{
    /// <summary>
    /// Whether the user of this device is signed in to the cloud account.
    /// </summary>
    public class UserState
    {
        public bool IsAuthenticated { get; internal set; }
    }
}
