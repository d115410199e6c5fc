namespace Alvatec.InfiniteRunway.Utils
{
    public class NetworkStatus
    {
        public NetworkStatus()
        {
        }
    }
}
