/*
 * Gives callers a review task whose Show returns without doing anything.
 */
namespace Alvatec.InfiniteRunway
{
    public class MarketplaceReviewTask
    {
        public MarketplaceReviewTask()
        {

        }

        public void Show() { }
    }
}
