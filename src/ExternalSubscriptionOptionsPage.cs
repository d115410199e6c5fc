namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// The ways to subscribe for a signed-in user whose account has no active subscription.
    /// </summary>
    public class ExternalSubscriptionOptionsPage : PageBase
    {
        bool usingPlatformPayment;

        public ExternalSubscriptionOptionsPage(bool usingPlatformPayment)
        {
            this.usingPlatformPayment = usingPlatformPayment;
        }
    }
}
