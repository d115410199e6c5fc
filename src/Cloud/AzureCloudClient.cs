using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Alvatec.InfiniteRunway.Cloud
{
    /// <summary>
    /// The user's way to the cloud service's live data; it keeps the user's authentication token
    /// (empty for no user), and its requests go through the mobile service's client. A request that
    /// finds no service answers as if there were nothing.
    /// </summary>
    public class AzureCloudClient
    {
        public AzureCloudClient(string authenticationToken)
        {
            AuthenticationToken = authenticationToken;
        }

        public string AuthenticationToken { get; private set; }

        /// <summary>
        /// The flights in the air now, with their destinations and aircraft.
        /// </summary>
        public async Task<FlightPositionEntry[]> GetFlightPositions()
        {
            JToken positions = await Invoke("GetFlightPositions");
            return positions == null ? new FlightPositionEntry[0] : positions.ToObject<FlightPositionEntry[]>();
        }

        /// <summary>
        /// The ATC session the user has open, or null when there is none.
        /// </summary>
        public async Task<AtcSession> GetAtcSession()
        {
            JToken session = await Invoke("GetAtcSession");
            return session == null ? null : session.ToObject<AtcSession>();
        }

        static async Task<JToken> Invoke(string api)
        {
            try
            {
                return await InfiniteFlightCloudService.MobileService.InvokeApiAsync(api, HttpMethod.Get, null);
            }
            catch (HttpRequestException)
            {
                return null;
            }
        }
    }

    /// <summary>
    /// An ATC session: the position of its airport and the type of station controlled there.
    /// </summary>
    public class AtcSession
    {
        public string Id { get; set; }
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
        public int? StationType { get; set; }
    }
}
