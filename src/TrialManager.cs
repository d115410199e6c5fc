/*
 * A static class whose ShowMarketplace call returns without any effect.
 */
using System.Timers;

namespace Alvatec.InfiniteRunway
{
    public static class TrialManager
    {
        public static void ShowMarketplace()
        {
        }
    }
}
