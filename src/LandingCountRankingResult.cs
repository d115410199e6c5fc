/*
 * Carries one landing count ranking entry: a display name and its landing count.
 */
using System.Runtime.Serialization.Json;

using ModernHttpClient;
using Newtonsoft.Json;
using Microsoft.WindowsAzure.MobileServices;

namespace Alvatec.InfiniteRunway
{
    public class LandingCountRankingResult
    {
        public string DisplayName { private get; set; }
        public int LandingCount { private get; set; }
    }
}
