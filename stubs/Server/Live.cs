// The live area of the game server stand-in: the multiplayer sessions it runs and their worlds. A
// program joins a session (signed in, with a Live membership), then polls its world: each exchange
// brings its position report, state updates, messages and tuned frequencies, and takes back what
// the others of its session sent since (positions, state updates, entity information, entities
// gone, the active ATC list, the messages on its frequencies). A program silent for longer than the
// timeout is gone. Reports, ratings and ghostings of users are kept.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class Live : Area
    {
        public class Member
        {
            public JObject Entity;
            public JToken Position;
            public DateTime LastSeen;
            public HashSet<string> Frequencies = new HashSet<string>();
            /// <summary>What the others sent since this member's last exchange.</summary>
            public List<JToken> States = new List<JToken>(), Entities = new List<JToken>(), Gone = new List<JToken>(), Messages = new List<JToken>();
        }

        public class Session
        {
            public string Id = Guid.NewGuid().ToString(), Server = Guid.NewGuid().ToString();
            public string Name, ServerRegion, Description;
            public int MaxUsers;
            public readonly Dictionary<string, Member> Members = new Dictionary<string, Member>();
        }

        /// <summary>How long a program may stay silent before it is taken out of its world.</summary>
        public TimeSpan Timeout = TimeSpan.FromSeconds(15);
        public readonly List<Session> Sessions = new List<Session>
        {
            new Session { Name = "Casual Server", ServerRegion = "Global", Description = "Everyone, no rules", MaxUsers = 100 },
            new Session { Name = "Training Server", ServerRegion = "Global", Description = "ATC and pilots in training", MaxUsers = 50 },
        };
        /// <summary>The reports, ratings and ghostings received, as they came with the reporter's account.</summary>
        public readonly List<JObject> Reports = new List<JObject>(), Ratings = new List<JObject>(), Ghostings = new List<JObject>();

        public override void Register(Routes routes)
        {
            routes.Add("POST", "v1/sessions/current", call => Sessions.Select(s => new { s.Id, s.Server, s.Name, s.ServerRegion, s.Description, s.MaxUsers, UserCount = s.Members.Count }));
            routes.Add("POST", "live/{session}/join", Join);
            routes.Add("POST", "live/{session}/exchange", Exchange);
            routes.Add("POST", "live/{session}/leave", call => { Leave(Find(call), (string)call.Body["EntityID"]); return null; });
            routes.Add("POST", "live/{session}/report", call => Keep(Reports, call));
            routes.Add("POST", "live/{session}/rate", call => Keep(Ratings, call));
            routes.Add("POST", "live/{session}/ghost", call => Keep(Ghostings, call));
            routes.Add("GET", "api/GetFlightPositions", call => Sessions.SelectMany(s => s.Members.Values).Where(m => m.Position != null)
                .Select(m => new { Latitude = m.Position["Latitude"], Longitude = m.Position["Longitude"], Destination = m.Entity["Destination"], Aircraft = m.Entity["AircraftName"] }));
            routes.Add("GET", "api/GetAtcSession", AtcSession);
            routes.Add("POST", "v1/world/flights", call => Sessions.Where(s => s.Id == (string)call.Body?["SessionID"]).SelectMany(s => s.Members).Where(m => m.Value.Position != null)
                .Select(m => new { FlightID = m.Key, DisplayName = m.Value.Entity["DisplayName"], CallSign = m.Value.Entity["CallSign"], AircraftName = m.Value.Entity["AircraftName"],
                                   Latitude = m.Value.Position["Latitude"], Longitude = m.Value.Position["Longitude"], Altitude = m.Value.Position["Altitude"],
                                   Speed = m.Value.Position["Speed"], Track = m.Value.Position["Track"], DestinationAirport = m.Value.Entity["Destination"] }));
        }

        /// <summary>
        /// The controller position the caller holds in a world: its airport's place and the
        /// facility's type (tower, ground...); none (null) for a caller who controls nothing.
        /// </summary>
        object AtcSession(Call call)
        {
            Account account = call.Token == null ? null : Server.Area<Accounts>().Caller(call);
            Member controller = account == null ? null : Sessions.SelectMany(s => s.Members.Values)
                .FirstOrDefault(m => (string)m.Entity["UserID"] == account.UserID && m.Entity["Role"] != null && m.Entity["Role"].Type != JTokenType.Null);
            if (controller == null)
                return null;
            return new { Id = controller.Entity["ID"], Latitude = controller.Entity["Latitude"], Longitude = controller.Entity["Longitude"], StationType = controller.Entity["Facility"] };
        }

        Session Find(Call call)
        {
            Session session = Sessions.FirstOrDefault(s => s.Id == call.Parts["session"]);
            if (session == null)
                throw new HttpError(404, "No such session");
            return session;
        }

        /// <summary>The caller's account; only a member of Live may join or report.</summary>
        Account Subscriber(Call call)
        {
            Account account = Server.Area<Accounts>().Caller(call);
            DateTime until;
            if (account == null || !Server.Area<Purchases>().SubscribedUntil.TryGetValue(account.Id, out until) || until < DateTime.UtcNow)
                throw new HttpError(403, "No Live membership");
            return account;
        }

        object Keep(List<JObject> list, Call call)
        {
            var kept = (JObject)call.Body;
            kept["By"] = Subscriber(call).Id;
            kept["Session"] = Find(call).Id;
            list.Add(kept);
            return null;
        }

        /// <summary>
        /// Joins the caller's entity to the session's world: it gets its ID, the others learn of it and
        /// it learns of them.
        /// </summary>
        object Join(Call call)
        {
            Account account = Subscriber(call);
            Session session = Find(call);
            Expire(session);
            if (session.Members.Count >= session.MaxUsers)
                throw new HttpError(409, "The session is full");
            var entity = (JObject)call.Body;
            string id = Guid.NewGuid().ToString();
            entity["ID"] = id;
            entity["UserID"] = account.UserID;
            entity["DisplayName"] = account.DisplayName;
            var member = new Member { Entity = entity, LastSeen = DateTime.UtcNow };
            foreach (Member other in session.Members.Values)
            {
                other.Entities.Add(entity);
                member.Entities.Add(other.Entity);
            }
            session.Members[id] = member;
            return entity;
        }

        void Leave(Session session, string id)
        {
            if (id == null || !session.Members.Remove(id))
                return;
            foreach (Member other in session.Members.Values)
                other.Gone.Add(id);
        }

        void Expire(Session session)
        {
            foreach (var gone in session.Members.Where(m => DateTime.UtcNow - m.Value.LastSeen > Timeout).ToList())
                Leave(session, gone.Key);
        }

        object Exchange(Call call)
        {
            Session session = Find(call);
            Expire(session);
            JToken body = call.Body;
            string id = (string)body["EntityID"];
            Member member;
            if (id == null || !session.Members.TryGetValue(id, out member))
                throw new HttpError(410, "Not in this world");
            member.LastSeen = DateTime.UtcNow;
            if (body["Position"] != null && body["Position"].Type != JTokenType.Null)
            {
                member.Position = body["Position"];
                member.Position["id"] = id;
            }
            if (body["Frequencies"] is JArray tuned)
                member.Frequencies = new HashSet<string>(tuned.Select(f => (string)f));
            if (body["Entity"] is JObject changed)
            {
                foreach (var property in changed.Properties().Where(p => p.Name != "ID" && p.Name != "UserID"))
                    member.Entity[property.Name] = property.Value;
                foreach (Member other in session.Members.Values.Where(m => m != member))
                    other.Entities.Add(member.Entity);
            }
            foreach (Member other in session.Members.Values.Where(m => m != member))
            {
                foreach (JToken state in (body["States"] as JArray) ?? new JArray())
                {
                    state["EntityID"] = id;
                    other.States.Add(state);
                }
                foreach (JToken message in (body["Messages"] as JArray) ?? new JArray())
                {
                    string frequency = (string)message["FrequencyID"];
                    if (frequency != null && (other.Frequencies.Contains(frequency) || (string)other.Entity["FrequencyID"] == frequency))
                        other.Messages.Add(message);
                }
            }
            var answer = new JObject
            {
                ["Positions"] = new JArray(session.Members.Values.Where(m => m != member && m.Position != null).Select(m => m.Position)),
                ["States"] = new JArray(member.States),
                ["Entities"] = new JArray(member.Entities),
                ["Gone"] = new JArray(member.Gone),
                ["Messages"] = new JArray(member.Messages),
                ["ActiveATC"] = new JArray(session.Members.Values.Where(m => m.Entity["Role"] != null && m.Entity["Role"].Type != JTokenType.Null)
                    .Select(m => new JObject { ["ID"] = m.Entity["FrequencyID"], ["Name"] = m.Entity["CallSign"], ["Type"] = m.Entity["Role"], ["Airport"] = m.Entity["Airport"] })),
            };
            member.States.Clear();
            member.Entities.Clear();
            member.Gone.Clear();
            member.Messages.Clear();
            return answer;
        }
    }
}
