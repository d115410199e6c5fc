/*
 * Keeps the program in a shared live session over HTTP. Connect posts the entity to join, then a
 * thread-pool loop posts one exchange per update interval; each exchange carries whatever the Send
 * and Update methods batched under outgoingLock since the last round, and the loop parses the
 * answer. No event is raised on the loop's thread. Each is wrapped in an action on a concurrent
 * queue that Update drains on the caller's thread, so Update must be called regularly or nothing
 * fires, ConnectionEstablished included. Disconnect stops the loop silently, while failed
 * exchanges lasting longer than Timeout end it with PacketTimeout and Disconnected.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Alvatec.InfiniteRunway.Cloud;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Alvatec.InfiniteRunway.ATC
{
    /// <summary>
    /// Exchange raises this with a PacketTimeout packet right before Disconnected, once the server
    /// has stopped answering.
    /// </summary>
    public delegate void PacketReceivedEventHandler(object sender, DisconnectionPacketReceivedEventArgs e);

    public enum DisconnectTypes
    {
        PacketTimeout,
        CouldNotElectPilot,
    }

    public class DisconnectionPacket
    {
        public DisconnectTypes DisconnectType { get; set; }
    }

    public class DisconnectionPacketReceivedEventArgs : EventArgs
    {
        public DisconnectionPacket Packet { get; set; }
    }

    /// <summary>
    /// The live world of the chosen session as the game server carries it: the program joins it
    /// with its entity, then exchanges with it every update interval, sending its position report,
    /// state updates, messages and tuned frequencies and receiving what the others of the session
    /// sent. What is received is raised on the game's thread, in Update. A world that does not
    /// answer for Timeout ends in a PacketTimeout disconnection.
    /// </summary>
    public class NetworkedATCWorld
    {
        /// <summary>
        /// One client serves every instance and request; the URL and the Authorization header go on
        /// each HttpRequestMessage in Post, not on this shared client.
        /// </summary>
        static readonly System.Net.Http.HttpClient http = new System.Net.Http.HttpClient();
        readonly string address;
        /// <summary>
        /// Filled from the loop, from Connect and from the send methods, and drained only by
        /// Update, so every queued action runs on whichever thread calls Update.
        /// </summary>
        readonly ConcurrentQueue<Action> received = new ConcurrentQueue<Action>();
        /// <summary>
        /// Guards position, states, messages and entityUpdate, which callers write on their own
        /// thread and Exchange swaps out on the loop's thread.
        /// </summary>
        readonly object outgoingLock = new object();
        PositionReport position;
        List<AircraftStateInfo> states = new List<AircraftStateInfo>();
        List<MessageBase> messages = new List<MessageBase>();
        WorldEntity entityUpdate;
        /// <summary>
        /// Created in Connect before the loop starts and cancelled by Disconnect; it stays null
        /// until a join succeeds.
        /// </summary>
        CancellationTokenSource stop;

        public NetworkedATCWorld(string sessionID)
        {
            // The session ID becomes a path segment ending in a slash, so Post can append endpoint
            // names such as join, exchange, weather and leave to the result of
            // Settings.ServerAddress.
            address = Core.Utils.Settings.ServerAddress("https://live.example/live/" + sessionID + "/");
            Frequencies = new HashSet<Guid>();
        }

        /// <summary>
        /// Static, so a change affects every instance; a running loop reads it at its next failed
        /// exchange.
        /// </summary>
        public static TimeSpan Timeout = TimeSpan.FromSeconds(10);
        public WorldEntity Entity { get; private set; }
        public bool IsConnected { get; private set; }
        /// <summary>The frequencies the program listens on.</summary>
        public HashSet<Guid> Frequencies { get; set; }

        public event EventHandler ConnectionEstablished;
        public event EventHandler ConnectionFailed;
        public event EventHandler<DisconnectionEventArgs> Disconnected;
        public event PacketReceivedEventHandler PacketReceived;
        public event EventHandler<PositionReportListEventArgs> PositionReportListReceived;
        public event EventHandler<AircraftStateUpdateListEventArgs> AircraftStateUpdateListReceived;
        public event EventHandler<EntityInfoUpdateListEventArgs> EntityInfoUpdateListReceived;
        public event EventHandler<DisconnectedEntitiesListEventArgs> DisconnectedEntitiesListReceived;
        public event EventHandler<ActiveATCListEventArgs> ActiveATCListReceived;
        public event EventHandler<ATCMessageReceivedEventArgs> MessageReceived;
        public event EventHandler<ATCMessageReceivedEventArgs> MessageSent;
        public event EventHandler<PongReceivedEventArgs> PongReceived;
        public event EventHandler<WeatherUpdateReceivedEventArgs> WeatherUpdateReceived;

        Task<HttpResponseMessage> Post(string path, object body)
        {
            // A new request is built per call because an HttpRequestMessage can be sent only once;
            // SessionKey is read at this moment, so a changed key applies from the next post on.
            var request = new HttpRequestMessage(HttpMethod.Post, address + path) { Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json") };
            request.Headers.TryAddWithoutValidation("Authorization", "BEARER " + SessionManager.SessionKey);
            // The task faults on network errors, but a non-success status comes back as an
            // ordinary response, which callers test with EnsureSuccessStatusCode.
            return http.SendAsync(request);
        }

        /// <summary>
        /// Joins the world with entity; ConnectionEstablished or ConnectionFailed follows.
        /// </summary>
        public async void Connect(WorldEntity entity)
        {
            try
            {
                var response = await Post("join", entity);
                response.EnsureSuccessStatusCode();
                // Entity becomes the server's copy, whose ID every later exchange and the leave
                // post send.
                Entity = JsonConvert.DeserializeObject<WorldEntity>(await response.Content.ReadAsStringAsync());
                IsConnected = true;
                // IsConnected and stop must be set before the loop starts, since Exchange and
                // Disconnect both depend on them.
                stop = new CancellationTokenSource();
                received.Enqueue(() => Raise(ConnectionEstablished, EventArgs.Empty));
                // The loop is not awaited; it ends itself on cancellation or timeout.
                Task.Run(() => Exchange(stop.Token));
            }
            catch (Exception)
            {
                // A failed join (network error, bad status or bad JSON) is queued too, so it also
                // reaches handlers through Update.
                received.Enqueue(() => Raise(ConnectionFailed, EventArgs.Empty));
            }
        }

        public void Disconnect()
        {
            // A second call, or a call after a timeout has already cleared IsConnected, does
            // nothing.
            if (!IsConnected)
                return;
            IsConnected = false;
            // A cancelled loop returns without raising Disconnected, so a chosen disconnect is
            // silent.
            stop.Cancel();
            // Not awaited; reading t.Exception in the continuation observes any fault of the leave
            // post, so it is not reported as an unobserved task exception.
            Post("leave", new { EntityID = Entity.ID }).ContinueWith(t => t.Exception);
        }

        public void SendPositionReport(PositionReport report)
        {
            // Overwrites any report not yet sent, so between two exchanges only the last report
            // reaches the server.
            lock (outgoingLock)
                position = report;
        }

        public void SendStateUpdates(IEnumerable<AircraftStateInfo> updates)
        {
            // Appends in call order, so every update between two exchanges is sent; updates is
            // enumerated here, under the lock.
            lock (outgoingLock)
                states.AddRange(updates);
        }

        /// <summary>
        /// Sends the entity's changed information (call sign, role, frequency) to the others.
        /// </summary>
        public void UpdateEntity(WorldEntity entity)
        {
            lock (outgoingLock)
                entityUpdate = entity;
        }

        public void SendMessage(MessageBase message)
        {
            lock (outgoingLock)
                messages.Add(message);
            // Queued at once, so MessageSent fires on the next Update whether or not the exchange
            // that carries the message later succeeds.
            received.Enqueue(() => Raise(MessageSent, new ATCMessageReceivedEventArgs { Message = message }));
        }

        /// <summary>
        /// Keeps a report, rating or ghosting of a user with the server.
        /// </summary>
        public Task Send(string what, object body)
        {
            return Post(what, body);
        }

        /// <summary>
        /// Asks the session for the weather reports of the stations given; WeatherUpdateReceived
        /// brings those it has.
        /// </summary>
        public async Task RequestWeather(string[] stations)
        {
            try
            {
                // On any failure the catch drops the error and no event follows.
                var response = await Post("weather", new { Stations = stations });
                response.EnsureSuccessStatusCode();
                var reports = JsonConvert.DeserializeObject<WeatherReport[]>(await response.Content.ReadAsStringAsync());
                received.Enqueue(() => Raise(WeatherUpdateReceived, new WeatherUpdateReceivedEventArgs { Reports = reports }));
            }
            catch (Exception)
            {
            }
        }

        async Task Exchange(CancellationToken token)
        {
            // The timeout clock starts here, so a server that never answers gets Timeout from the
            // loop's start.
            DateTime lastAnswer = DateTime.UtcNow;
            while (!token.IsCancellationRequested)
            {
                object body;
                // Taking the snapshot and resetting the fields under one lock puts each queued
                // item in exactly one round's body. The old lists go into the body and fresh ones
                // take their place, so later sends never touch a list already handed over.
                lock (outgoingLock)
                {
                    body = new { EntityID = Entity.ID, Position = position, States = states, Messages = messages, Frequencies = Frequencies.ToArray(), Entity = entityUpdate };
                    position = null;
                    states = new List<AircraftStateInfo>();
                    messages = new List<MessageBase>();
                    entityUpdate = null;
                }
                // The ping is taken after the answer has been read and parsed, so it includes
                // both.
                DateTime sent = DateTime.UtcNow;
                try
                {
                    var response = await Post("exchange", body);
                    response.EnsureSuccessStatusCode();
                    Receive(JObject.Parse(await response.Content.ReadAsStringAsync()), (DateTime.UtcNow - sent).TotalMilliseconds);
                    lastAnswer = DateTime.UtcNow;
                }
                catch (Exception)
                {
                    // A failure ends the loop only once the last good answer is older than
                    // Timeout. With Timeout at 10 s, failures 4 s and 9 s after that answer are
                    // retried, and the first one past 10 s breaks. The batch of a failed round is
                    // not put back.
                    if (token.IsCancellationRequested || DateTime.UtcNow - lastAnswer > Timeout)
                        break;
                }
                try
                {
                    // Cancellation cuts the wait short; the exception it throws is dropped here so
                    // that the loop condition ends the loop.
                    await Task.Delay(HttpClient.AirplaneUpdateIntervalMilliseconds, token);
                }
                catch (TaskCanceledException)
                {
                }
            }
            // A cancelled loop means Disconnect ran, and that already cleared IsConnected.
            if (token.IsCancellationRequested)
                return;
            IsConnected = false;
            // Both events are raised on the next Update: PacketReceived first, then Disconnected
            // with reason "timeout".
            received.Enqueue(() =>
            {
                if (PacketReceived != null)
                    PacketReceived(this, new DisconnectionPacketReceivedEventArgs { Packet = new DisconnectionPacket { DisconnectType = DisconnectTypes.PacketTimeout } });
                Raise(Disconnected, new DisconnectionEventArgs { Reason = "timeout" });
            });
        }

        void Receive(JObject answer, double ping)
        {
            // Every key must be present: the indexer gives null for a missing key and ToObject
            // then throws, which Exchange treats as a failed round that does not renew lastAnswer.
            var entities = answer["Entities"].ToObject<WorldEntity[]>();
            var positions = answer["Positions"].ToObject<PositionReport[]>();
            var updates = answer["States"].ToObject<AircraftStateInfo[]>();
            var gone = answer["Gone"].ToObject<Guid[]>();
            var facilities = answer["ActiveATC"].ToObject<Frequency[]>();
            var incoming = answer["Messages"].ToObject<MessageBase[]>();
            received.Enqueue(() =>
            {
                // Fixed order: pong, entity info, positions, states, departures, the ATC list,
                // then one MessageReceived per message in the answer's order.
                Raise(PongReceived, new PongReceivedEventArgs { Milliseconds = ping });
                if (entities.Length > 0)
                    Raise(EntityInfoUpdateListReceived, new EntityInfoUpdateListEventArgs { Entities = entities });
                // Positions and the ATC list are raised even when empty, while entities, states
                // and departures are skipped when empty.
                Raise(PositionReportListReceived, new PositionReportListEventArgs { Reports = positions });
                if (updates.Length > 0)
                    Raise(AircraftStateUpdateListReceived, new AircraftStateUpdateListEventArgs { States = updates });
                if (gone.Length > 0)
                    Raise(DisconnectedEntitiesListReceived, new DisconnectedEntitiesListEventArgs { Entities = gone });
                Raise(ActiveATCListReceived, new ActiveATCListEventArgs { Facilities = facilities });
                foreach (MessageBase message in incoming)
                    Raise(MessageReceived, new ATCMessageReceivedEventArgs { Message = message });
            });
        }

        /// <summary>
        /// The queued lambdas read the event field only when they run, so subscriptions made before
        /// that Update call are included; the null check and the call both use the delegate passed
        /// in.
        /// </summary>
        void Raise<T>(EventHandler<T> handler, T e)
        {
            if (handler != null)
                handler(this, e);
        }

        void Raise(EventHandler handler, EventArgs e)
        {
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Raises what was received since the last call; on the game's thread.
        /// </summary>
        public void Update()
        {
            Action action;
            // Drains until the queue is empty, so actions the loop queues during this call also
            // run now; a handler that throws stops the drain and leaves the rest for the next
            // call.
            while (received.TryDequeue(out action))
                action();
        }
    }
}
