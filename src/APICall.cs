/*
 * Wraps the web API for one signed-in account: each public method serializes a request object,
 * sends it through MakeRequest and turns the reply text into model types, parsing JSON for most
 * endpoints and XML for world/updates. MakeRequest keeps one static HttpClient per base address
 * and rebuilds it whenever SessionManager.SessionKey or the configured server address changes. It
 * also records call counts and timings per method and endpoint in the shared static APIStatistics.
 * On a failure status the POST, PUT and DELETE paths yield null, which callers turn into null, an
 * empty array or a failure code, while GET surfaces an exception instead. Because the clients and
 * statistics are static, every ApiCall instance shares them.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Xml.Linq;
using Alvatec.InfiniteRunway.ATC;
using Alvatec.InfiniteRunway.Cloud;
using InfiniteFlight.DataTypes;
using ModernHttpClient;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using HttpClient = System.Net.Http.HttpClient;

namespace Alvatec.InfiniteRunway
{
    ///<summary>
    /// Manges interaction with API servers for a single account
    ///</summary>
    public class ApiCall
    {
        /// <summary>
        /// Keyed by method and endpoint joined with a dot, for example "POST.users/login";
        /// MakeRequest creates an entry on its first call and updates the count, last time and
        /// running average after each request that completes.
        /// </summary>
        public static ConcurrentDictionary<string, APICallStats> APIStatistics = new ConcurrentDictionary<string, APICallStats>();
        #region Server Strings

        /// <summary>
        /// V3 API
        /// </summary>
        private const string ApiServer = "https://api.example/v1/";
        private const string WeatherServer = "https://api.example/Weather/GetAirportWeather.aspx";
        private const string PurchaseServer = "https://purchase.example/";
        private const string LoginServer = "https://api.example/v1/";

        #endregion Server Strings

        /// <summary>
        /// One HttpClient per base address, created lazily on first use and reused while the
        /// session key its bearer header was set with stays the same.
        /// </summary>
        private static Dictionary<string, HttpClient> httpClients;

        #region Private Helper Functions

        private static void SendData<T>(WebRequest request, T req)
        {
        }

        #endregion Private Helper Functions

        #region Account Functions

        /// <summary>
        /// REmotely authenticates the user.
        /// </summary>
        /// <param name="email">User's email.</param>
        /// <param name="password">User's password.</param>
        /// <returns>The login result</returns>
        public async Task<LoginResult> Authenticate(string email, string password)
        {
            // The credentials travel only in the JSON body; the bearer header carries whatever
            // session key is current when the shared client is built.
            var reply = await MakePostRequest("users/login",
                            JsonConvert.SerializeObject(new LoginRequest() { username = email, password = password }));
            // A failed status gives no reply: the login failed.
            if (reply == null)
                return new LoginResult() { Code = (int)SignInResponseCode.Failed };
            var response = JsonConvert.DeserializeObject<LoginResponse>(reply);

            // Code 0 is success; any other code and the server's message are handed back unchanged
            // in the LoginResult.
            if (response.Code == 0)
            {
                // The profile comes from a second call to users/info, so its fields, not the
                // Username or Callsign of the login reply, fill the User.
                var userDetails = await GetUserDetails();

                // The first details entry is used throughout; with none the login failed.
                if (userDetails.Length == 0)
                    return new LoginResult() { Code = (int)SignInResponseCode.Failed };
                // CallSign falls back to Username when IFC is null, empty or all digits, since All
                // is true on an empty string: IFC "1234" yields the username, while IFC "AB12" is
                // kept. UserID and Password are left unset.
                var user = new User()
                {
                    Id = userDetails.FirstOrDefault().Id,
                    CallSign =
                        (userDetails.FirstOrDefault().IFC ?? "").All(char.IsDigit)
                            ? userDetails.FirstOrDefault().Username
                            : userDetails.FirstOrDefault().IFC,
                    DisplayName = userDetails.FirstOrDefault().Username,
                    LoginID = userDetails.FirstOrDefault().Username,
                    Status = userDetails.FirstOrDefault().AccountStatus
                };
                return new LoginResult() { Code = 0, User = user };
            }
            else
            {
                return new LoginResult() { Code = response.Code, Message = response.Message };
            }
        }

        ///<summary>
        /// Gets a session key for a user. Records usage in API Server Stastitics.
        ///</summary>
        ///<param name="sessionsRequest">Sessions request.</param>
        ///<returns>System result.</returns>
        public async Task<SessionInfo[]> GetSessionKey(SessionsRequest sessionsRequest)
        {
            SessionInfo[] result = { };

            // Null when the server answers with a failure status; otherwise the deserialized
            // array.
            var response = await MakePostRequest("sessions/current", JsonConvert.SerializeObject(sessionsRequest));
            return response == null ? null : JsonConvert.DeserializeObject<SessionInfo[]>(response); 
        }

        /// <summary>
        /// The ATC facilities open in the sessions' worlds.
        /// </summary>
        public async Task<ActiveATCFacility[]> GetActiveATCFacilities(ActiveATCFacilitiesRequest request)
        {
            var response = await MakePostRequest("atc/facilities", JsonConvert.SerializeObject(request));
            // Never null: a failure status or a JSON null both become an empty array.
            return (response == null ? null : JsonConvert.DeserializeObject<ActiveATCFacility[]>(response)) ?? new ActiveATCFacility[0];
        }

        #endregion Account Functions

        /// <summary>
        /// All four wrappers target ApiServer, whose string is both the key of the cached client
        /// and the input Settings.ServerAddress maps to the real base URL.
        /// </summary>
        public async Task<string> MakeGetRequest(string endPoint)
        {
            return await MakeRequest(ApiServer, endPoint, null, APICallMethods.GET);
        }

        /// <summary>
        /// POST is MakeRequest's default method, so none is passed.
        /// </summary>
        public async Task<string> MakePostRequest(string endPoint, string postData)
        {
            return await MakeRequest(ApiServer, endPoint, postData);
        }

        public async Task<string> MakePutRequest(string endPoint, string putData)
        {
            // putData must not be null: the PUT branch hands it to StringContent with no fallback,
            // and StringContent throws ArgumentNullException on null.
            return await MakeRequest(ApiServer, endPoint, putData, APICallMethods.PUT);
        }

        public async Task<string> MakeDeleteRequest(string endPoint)
        {
            return await MakeRequest(ApiServer, endPoint, null, APICallMethods.DELETE);
        }
    
        /// <summary>
        /// Gets the user ATC Server Settings.
        /// </summary>
        /// <param name="atcSettings">ATC settings.</param>
        /// <returns>The AT csettings.</returns>
        public async Task<ATCSettings> GetATCSettings(ATCSettings atcSettings)
        {
            ATCSettings atcResult = null;
            var response = await MakePostRequest($"cache/users/atcSettings", JsonConvert.SerializeObject(atcSettings));

            // A failure status or a blank body both leave the result null.
            if (!string.IsNullOrWhiteSpace(response))
            {
                atcResult = JsonConvert.DeserializeObject<ATCSettings>(response);
            }
            return atcResult;
        }

       

        /// <summary>
        /// Gets the cloud configuration.
        /// </summary>
        /// <returns>
        /// The cloud configuration.
        /// </returns>
        public async Task<SubscriptionData> GetCloudConfiguration(SubscriptionStatusRequest statusRequest)
        {
            SubscriptionData result = null;

            var response = await MakePostRequest("subscription/status", JsonConvert.SerializeObject(statusRequest));

            // Null unless the reply has non-blank content.
            if (!string.IsNullOrWhiteSpace(response))
            {
                result = JsonConvert.DeserializeObject<SubscriptionData>(response);
            }

            return result;
        }

        public async Task<UserDetails[]> GetUserDetails(bool force = false)
        {
            UserDetails[] result = { };

            var request = new UserDetailsRequest () { };

            var response = await MakePostRequest("users/info", JsonConvert.SerializeObject(request));

            // An empty array stands for a failure status or a blank reply; Authenticate checks its
            // Length before reading the first entry.
            if (!string.IsNullOrWhiteSpace (response)) {
                result = JsonConvert.DeserializeObject<UserDetails[]> (response);
            }

            return result;
        }

        /// <summary>
        /// Gets the global ranking for different types of rankings
        /// </summary>
        /// <param name="type">Type of Ranking.</param>
        /// <param name="scope">Current Month or All Time</param>
        /// <returns></returns>
        public async Task<RankingResult[]> GetGlobalRanking(RankingType type, TimeScope scope)
        {
            RankingResult[] info = { };

            Abacus.ReportEvent("API: GetGlobalRanking");           


            // The XML is parsed on a pool thread through Task.Run; info is replaced inside the
            // lambda and read only after the await completes.
            await Task.Run(() =>
            {
                string baseString = string.Empty;
                using (var stringReader = new StringReader(baseString))
                {
                    var x = XDocument.Load(stringReader);

                    // Rows are looked up under ranking, then the element named after the type enum
                    // member, then the one named after the scope member, so type Time reads under
                    // ranking/Time.
                    var xElements = x.Element("ranking").Element(type.ToString()).Element(scope.ToString()).Descendants("row");

                    var rows = xElements as IList<XElement> ?? xElements.ToList();
                    info = new RankingResult[rows.Count];

                    for (int i = 0; i < rows.Count; i++)
                    {
                        info[i].DisplayName = rows[i].Descendants("username").First().Value;
                        info[i].Callsign = rows[i].Descendants("callsign").First().Value;
                        if (type == RankingType.Time)
                        {
                            // Time rankings arrive as seconds and are stored as hours: a score of
                            // 5400 becomes 1.5. Other types keep the integer score.
                            var timeInSeconds = Convert.ToInt32(rows[i].Descendants("score").First().Value);
                            info[i].Value = timeInSeconds / 3600.0;
                        } else
                        {
                            info[i].Value = Convert.ToInt32(rows[i].Descendants("score").First().Value);
                        }
                    }
                    x = null;
                }
            });
            return info;

            }

        /// <summary>
        /// Gets the list of flights and their positions.
        /// </summary>
        /// <returns>Array of FlightEntry[]</returns>
        /// <param name="flightsRequest">Flights request.</param>
        public async Task<FlightEntry[]> GetAllFlights(FlightsRequest flightsRequest)
        {
            FlightEntry[] info = { };

            var response = await MakePostRequest($"world/flights", JsonConvert.SerializeObject(flightsRequest));
            info = JsonConvert.DeserializeObject<FlightEntry[]>(response);

            return info;

        }



        /// <summary>
        /// Takes the same request body as GetAllFlights but posts it to world/locations, which
        /// answers with position entries.
        /// </summary>
        public async Task<FlightPositionEntry[]> GetAllFlightLocations(FlightsRequest flightsRequest)
        {
            FlightPositionEntry[] info = { };
            var response = await MakePostRequest($"world/locations", JsonConvert.SerializeObject(flightsRequest));
            info = JsonConvert.DeserializeObject<FlightPositionEntry[]>(response);
            return info;

        }



        public async Task<FlightPlanInfo[]> GetAllFlightPlansByUserID(string userID)
        {
            FlightPlanInfo[] info = { };
            // Uses GET with the user id in the path, so a failure status surfaces as an exception
            // from MakeRequest rather than a null reply.
            var response = await MakeGetRequest($"flightplan/{userID}");
            info = JsonConvert.DeserializeObject<FlightPlanInfo[]>(response);
            return info;

        }

        public async Task<WorldStatus> GetWorldStatus(bool atcFacilitiesOnly = false, string[] airport = null)
        {
            WorldStatus status = new WorldStatus();
            // A blank reply returns a WorldStatus with nothing set by this method.
            var response = await MakeGetRequest("world/updates");
            if (!string.IsNullOrWhiteSpace (response)) {
                var x = XDocument.Parse(response);
                var serverInfo = x.Element("server-info");



                // A missing gameversion or timestamp element throws out of the method, unlike the
                // airport and ATC entries below, which are parsed one by one under try blocks.
                status.Version = serverInfo.Element("gameversion").Value;
                status.GameDate = DateTime.Parse(serverInfo.Element("timestamp").Value);

                var atcElements =
                    x.Element("server-info")
                        .Descendants("atc");

                var xElements = atcElements as IList<XElement> ?? atcElements.ToList();
                // The array is sized from every atc element under server-info; a slot stays null
                // if its entry fails before being stored.
                status.Atc = new AtcStation[xElements.Count];

                // When only ATC facilities are wanted, Airports is not touched here.
                if (!atcFacilitiesOnly)
                {
                    var airportElements = x.Element("server-info").Element("acstatus").Descendants("airport");
                    var enumerable = airportElements as IList<XElement> ?? airportElements.ToList();


                    status.Airports = new AirportAircraftCount[enumerable.Count];

                    // Any exception for one airport is swallowed, so a bad entry leaves a null
                    // slot while the rest still load.
                    for (var i = 0; i < enumerable.Count; i++)
                        try
                        {
                            status.Airports[i] = new AirportAircraftCount()
                            {
                                Airport = enumerable[i].Attribute("icao").Value.Replace("ERROR", "ERR"),
                                Departures = int.Parse(enumerable[i].Element("departures").Value),
                                Arrivals = int.Parse(enumerable[i].Element("arrivals").Value)
                            };
                        }
                        catch
                        {
                        }
                }

                for (int i = 0; i < xElements.Count; i++)
                {
                    try
                    {
                        // logintime must match yyyy-MM-dd HH:mm:ss exactly; the parsed value is
                        // then marked UTC without shifting its clock time.
                        status.Atc[i] = new AtcStation
                        {
                            Callsign = xElements[i].Attribute("callsign").Value.Replace("ERR", "ERROR"),
                            Controller = xElements[i].Element("controllername").Value,
                            Login = DateTime.SpecifyKind(DateTime.ParseExact(xElements[i].Element("logintime").Value,
                                                                             "yyyy-MM-dd HH:mm:ss",
                                                                             CultureInfo.CurrentUICulture),
                                                         DateTimeKind.Utc)
                        };
                        // The station is already stored, so a missing vatsimooi element only
                        // leaves IsVatsim false; a non-numeric value parses to 0, which is also
                        // false.
                        var VatsimStatus = 0;
                        Int32.TryParse(xElements[i].Element("vatsimooi").Value, out VatsimStatus);
                        status.Atc[i].IsVatsim = (VatsimStatus != 0);
                    }
                    catch
                    {
                    }
                }
            }



            return status;
        }

        public async Task<Alvatec.InfiniteRunway.Cloud.PurchaseRegistrationResponseCode> RegisterPurchases(params PurchaseInfo[] purchases)
        {
            var result = PurchaseRegistrationResponseCode.Failed;
            // The params array lets callers pass purchases one by one; they are sent together as a
            // single JSON array.
            var response = await MakePostRequest("subscription/register", JsonConvert.SerializeObject(purchases));
            if (response == null)
                return result;
            var dr = JsonConvert.DeserializeObject<PurchaseResponse>(response);

            // Server codes map as 0 to Registered, 1 to RestoredPurchases and 2 to APNsError; any
            // other code, like a failure status above, gives Failed.
            switch (dr.Code) {
                case 1:
                    result = PurchaseRegistrationResponseCode.RestoredPurchases;
                    break;

                case 2:
                    result = PurchaseRegistrationResponseCode.APNsError;
                    break;

                case 0:
                    result = PurchaseRegistrationResponseCode.Registered;
                    break;

                default:
                    result = PurchaseRegistrationResponseCode.Failed;
                    break;
            }

            return result;


        }

        public async Task<SystemState> GetSystemState()
        {
            SystemState result = null;

            // A blank reply gives null, while a failure status throws from the GET path of
            // MakeRequest.
            var response = await MakeGetRequest("world/");
            if (!string.IsNullOrWhiteSpace(response)) {
                result = JsonConvert.DeserializeObject<SystemState>(response);
            }
            return result;
        }

        public async Task<bool> RegisterCrash(string userID, string message, string[] lastLog, string additionalInfo = null)
        {
            // Device joins the model, system name and version with spaces. lastLog must not be
            // null, as string.Join throws on a null array; its lines are joined with the platform
            // newline.
            var crashReport = new CrashReport()
            {
                UserID = userID,
                AdditionalInfo = additionalInfo,
                Device = UIKit.UIDevice.CurrentDevice.Model + " " +
                             UIKit.UIDevice.CurrentDevice.SystemName + " " +
                             UIKit.UIDevice.CurrentDevice.SystemVersion,
                LastLog = string.Join(Environment.NewLine, lastLog),
                Message = message
            };

            var response = await MakePostRequest("users/crash", JsonConvert.SerializeObject(crashReport));

            // True for any success status, even with an empty body.
            return response != null;

        }

        /// <summary>
        /// Gets atc role for a user.
        /// </summary>
        /// <returns>The AT ctype.</returns>
        /// <param name="serverAddress">Server address.</param>
        /// <param name="port">Port.</param>
        /// <param name="token">Token.</param>
        /// <param name="userId">User identifier.</param>
        public Task<string> GetATCtype(string serverAddress, int port, string token, string userId)
        {
            // Not awaited: the Task from MakeGetRequest is returned directly and yields the raw
            // reply text.
            return MakeGetRequest($"atc/role/{userId}");
        }

        /// <summary>
        /// Gets notams between specified dates, filtering for start time and end time with all 0s as seen below.
        /// level=0 for departure level=1 for arrival level=2 for enroute
        /// </summary>
        public async Task<Notam[]> GetNotamsWithBoundaryTimes(NotamsRequest notamRequest, Double lowerBoundaryTimestamp = 1451620000000, Double upperBoundaryTimestamp = 1458305940000)
        {
            Notam[] result = {};
            var response = await MakePostRequest("notams/list", JsonConvert.SerializeObject(notamRequest));
            // The reply is a wrapper object, and only its Notams array is returned.
            var r = JsonConvert.DeserializeObject<NotamResponse>(response);
            result = r.Notams;
            return result;
        }

        public async Task<LiveStatusData> GetLiveStatus(LiveStatusData data)
        {
            LiveStatusData result = null;
            var response = await MakePostRequest ("IFIDManager/regLiveFlightData.aspx", JsonConvert.SerializeObject (data));
            return result;
        }

        public async Task<bool> GetFlightRating(Alvatec.InfiniteRunway.ATC.Utils.FlightRatingResults flightRatingResults)
        {
            var response = await MakePostRequest("users/:/flightRating.aspx", JsonConvert.SerializeObject(flightRatingResults));
            // True only when the reply holds non-blank text; a success status with an empty body
            // counts as false.
            return !string.IsNullOrWhiteSpace(response);
        }

        /// <summary>
        /// Checks whether a user has violated a rule.
        /// </summary>
        /// <returns><c>true</c>, if violation was reported, <c>false</c> otherwise.</returns>
        /// <param name="violation">Violation.</param>
        public async Task<bool> ReportViolation(RuleViolationInstance violation)
        {
            bool result = false;
            var response = await MakePostRequest("users/:/reportUserViolation.aspx", JsonConvert.SerializeObject(violation));
            return result;
        }

      

        #region Helper Functions

        public async Task<string> MakeRequest(string baseAddress, string endPoint, string postData = null, APICallMethods method = APICallMethods.POST)
        {
            string result = null;
            // The statistics key joins method and endpoint, so POST to users/login gives
            // "POST.users/login"; the base address is not part of it.
            var httpCallKey = string.Format ("{0}.{1}", method, endPoint);

            if (httpClients == null) {
                httpClients = new Dictionary<string, HttpClient> ();
            }

            // The count is raised before the request is sent, so CallCount already includes the
            // current call when the average is computed below.
            if (APIStatistics.ContainsKey(httpCallKey)) {
                APIStatistics[httpCallKey].CallCount = APIStatistics[httpCallKey].CallCount + 1;

            } else
            {
                APIStatistics[httpCallKey] = new APICallStats()
                {
                    CallCount = 1,
                    Method = method,
                    EndPoint = endPoint,
                    LastExecuteTime = new TimeSpan ()
                };
            }

            var stats = APIStatistics[httpCallKey];

            if (stats == null) {
                return null;
            }

            // The cache is keyed by the baseAddress argument, but the client's BaseAddress is
            // compared with the URL Settings.ServerAddress maps that argument to.
            if (!httpClients.ContainsKey (baseAddress) || httpClients [baseAddress].DefaultRequestHeaders.Authorization.Parameter != SessionManager.SessionKey
                || httpClients [baseAddress].BaseAddress.ToString () != Core.Utils.Settings.ServerAddress(baseAddress)) {
                // The client is built anew when the session key or the server address has changed
                // since, so the requests carry the key of the user signed in now to the server set.
                httpClients [baseAddress] = new HttpClient(new NativeMessageHandler()) {
                    BaseAddress = new Uri(Core.Utils.Settings.ServerAddress(baseAddress)),
                    DefaultRequestHeaders = {
                        Authorization = new AuthenticationHeaderValue("BEARER", SessionManager.SessionKey)
                    }
                };
            }
            var client = httpClients [baseAddress];

            // Timing covers only the HTTP exchange and reading the body, not the statistics or
            // client setup above.
            var t = Stopwatch.StartNew();

            // A method value matching no case skips every branch and returns null.
            switch (method) {
                case APICallMethods.DELETE:
                    {
                        var response = await client.DeleteAsync(endPoint);
                        // On a failure status the body is left unread and result stays null; the
                        // PUT and POST branches do the same.
                        if (response.IsSuccessStatusCode) {
                            result = await response.Content.ReadAsStringAsync ();
                        }
                    }
                    break;

            case APICallMethods.PUT:
                    {
                        var content = new StringContent (postData);
                        // StringContent defaults to text/plain with a UTF-8 charset; only the
                        // media type is replaced, so the charset stays.
                        content.Headers.ContentType.MediaType = "application/JSON";
                        var response = await client.PutAsync (endPoint, content);

                        if (response.IsSuccessStatusCode) {
                            result = await response.Content.ReadAsStringAsync ();
                        }
                    }
                    break;

                case APICallMethods.POST:
                    {
                        // A null body is sent as empty content.
                        var content = new StringContent(postData ?? "");
                        content.Headers.ContentType.MediaType = "application/JSON";
                        var response = await client.PostAsync (endPoint, content);
                        if (response.IsSuccessStatusCode) {
                            result = await response.Content.ReadAsStringAsync ();
                        }
                    }
                    break;
                case APICallMethods.GET:
                    {
                        // GetStreamAsync throws HttpRequestException on a failure status, so GET
                        // callers see an exception rather than a null result.
                        var response = await client.GetStreamAsync(endPoint);
                        var reader = new StreamReader (response);
                        result = await reader.ReadToEndAsync ();
                    }
                    break;
            }

            // If any request above throws, the count has already been raised but neither time is
            // updated.
            t.Stop ();
            stats.LastExecuteTime = t.Elapsed;
            // Running mean over CallCount calls: with an average of 100 ticks after one call and
            // this call at 300 ticks, CallCount is 2 and the new average is (100 × 1 + 300) / 2 =
            // 200.
            stats.AverageExecuteTime = new TimeSpan ((stats.AverageExecuteTime.Ticks * (stats.CallCount - 1) 
                + t.Elapsed.Ticks) / stats.CallCount);

            // Times are formatted as minutes:seconds.hundredths, giving lines like "POST -
            // users/login - 00:01.25ms - 3 - 00:00.90ms".
            var info = string.Format("{0} - {1} - {2}ms - {3} - {4}ms", method, endPoint, stats.LastExecuteTime.ToString("mm\\:ss\\.ff"), stats.CallCount, stats.AverageExecuteTime.ToString("mm\\:ss\\.ff"));


            System.Diagnostics.Debug.WriteLine(info);


            return result;
        }

        #endregion Helper Functions
    }
}
