/*
 * Carries one reputation value, a float with a private getter.
 */
using System.Runtime.Serialization.Json;

using ModernHttpClient;
using Newtonsoft.Json;
using Microsoft.WindowsAzure.MobileServices;

namespace Alvatec.InfiniteRunway
{
    public class ReputationResult
    {
        public float Reputation { private get; set; }
    }
}
