using System;

namespace Alvatec.InfiniteRunway.Cloud
{
    public enum APICallMethods
    {
        GET,
        POST,
        PUT,
        DELETE,
    }

    /// <summary>
    /// The count and timings of one kind of API request, keyed "METHOD.endpoint".
    /// </summary>
    public class APICallStats
    {
        public int CallCount { get; set; }
        public APICallMethods Method { get; set; }
        public string EndPoint { get; set; }
        public TimeSpan LastExecuteTime { get; set; }
        public TimeSpan AverageExecuteTime { get; set; }
    }

    /// <summary>
    /// The signed-in user's session with the API servers.
    /// </summary>
    public static class SessionManager
    {
        /// <summary>
        /// The token the API requests carry; null when no one is signed in.
        /// </summary>
        public static string SessionKey { get; set; }
    }
}
