// The notices area of the game server stand-in: the service's NOTAMs (v1/notams/list answers the ones
// it was given by POST v1/notams) and the forum's topic lists, one a category (GET c/<category>.json,
// in the forum's JSON; POST c/<category>.json adds a topic: title, excerpt, pinned, username).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class Notams : Area
    {
        public readonly List<JToken> All = new List<JToken>();
        public readonly Dictionary<string, List<JToken>> Topics = new Dictionary<string, List<JToken>>();

        public override void Register(Routes routes)
        {
            routes.Add("POST", "v1/notams/list", List);
            routes.Add("POST", "v1/notams", Add);
            routes.Add("GET", "c/{category}", Forum);
            routes.Add("POST", "c/{category}", AddTopic);
        }

        object List(Call call)
        {
            return new { Notams = All };
        }

        object Add(Call call)
        {
            JToken notam = call.Body;
            notam["Id"] = All.Count + 1;
            All.Add(notam);
            return notam;
        }

        List<JToken> Category(Call call)
        {
            List<JToken> topics;
            if (!Topics.TryGetValue(call.Parts["category"], out topics))
                Topics[call.Parts["category"]] = topics = new List<JToken>();
            return topics;
        }

        object Forum(Call call)
        {
            var topics = Category(call);
            var users = topics.Select(t => (string)t["username"]).Distinct().ToList();
            return new
            {
                users = users.Select(u => new { id = users.IndexOf(u) + 1, username = u, avatar_template = "" }),
                topic_list = new
                {
                    topics = topics.Select(t => new
                    {
                        title = (string)t["title"],
                        slug = (string)t["slug"],
                        created_at = (string)t["created_at"],
                        pinned = (bool?)t["pinned"] ?? false,
                        excerpt = (string)t["excerpt"],
                        posters = new[] { new { description = "Original Poster", user_id = users.IndexOf((string)t["username"]) + 1 } },
                    }),
                },
            };
        }

        object AddTopic(Call call)
        {
            JToken topic = call.Body;
            string title = (string)topic["title"];
            topic["slug"] = string.Join("-", title.ToLowerInvariant().Split(' ', StringSplitOptions.RemoveEmptyEntries)) + "/" + (Topics.Values.Sum(t => t.Count) + 1);
            topic["created_at"] = DateTime.UtcNow.ToString("o");
            Category(call).Add(topic);
            return topic;
        }
    }
}
