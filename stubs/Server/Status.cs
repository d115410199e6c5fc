// The status area of the game server stand-in: the state of the service (GET v1/world/: up or down for
// maintenance, why, and the oldest program version served; POST v1/world sets it), the global
// configuration's keys (GET api/GetGlobalConfiguration; POST api/SetConfiguration {Key, Value} sets
// one, a null Value removes it), and the crash reports the program sends (POST v1/users/crash; GET
// lists them).
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class Status : Area
    {
        public JObject State = new JObject { ["IsAvailable"] = true, ["Message"] = null, ["MinVersion"] = null };
        public readonly Dictionary<string, string> Configuration = new Dictionary<string, string>();
        public readonly List<JToken> CrashReports = new List<JToken>();

        public override void Register(Routes routes)
        {
            routes.Add("GET", "v1/world", call => State);
            routes.Add("POST", "v1/world", SetState);
            routes.Add("GET", "api/GetGlobalConfiguration", GetConfiguration);
            routes.Add("POST", "api/SetConfiguration", SetConfiguration);
            routes.Add("POST", "v1/users/crash", Crash);
            routes.Add("GET", "v1/users/crash", call => CrashReports);
        }

        object SetState(Call call)
        {
            State.Merge(call.Body, new JsonMergeSettings { MergeNullValueHandling = MergeNullValueHandling.Merge });
            return State;
        }

        object GetConfiguration(Call call)
        {
            return new { Configuration = Configuration.Select(c => new { c.Key, c.Value }) };
        }

        object SetConfiguration(Call call)
        {
            string key = (string)call.Body["Key"], value = (string)call.Body["Value"];
            if (value == null)
                Configuration.Remove(key);
            else
                Configuration[key] = value;
            return GetConfiguration(call);
        }

        object Crash(Call call)
        {
            CrashReports.Add(call.Body);
            return "OK";
        }
    }
}
