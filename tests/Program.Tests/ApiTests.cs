/*
 * Talks to the API server over TCP on loopback, sending XML commands framed by a 0x00 byte at the
 * start and U+00FF at the end, and reading replies in the same framing. The constructor loads a
 * headless flight, records each flight axis's controller, and starts its own server only when none
 * is running. Dispose closes the connections, stops only a server it started, runs one input
 * update, puts the axes' controllers back and ends the flight. The tests cover value get and set,
 * status and flight plan, a WebSocket joystick, the UDP broadcast, weather and ATC tuning, and
 * split messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Alvatec.Framework;
using Alvatec.InfiniteRunway;
using Alvatec.InfiniteRunway.ATC;
using Alvatec.InfiniteRunway.Cloud;
using Alvatec.InfiniteRunway.Core;
using Alvatec.Inputs;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The API for outside programs, through the program's server (the one the game started, or
    /// one of the test's own) and its connections on this machine's ports; a flight runs headless.
    /// </summary>
    public class ApiTests : IDisposable
    {
        readonly InfiniteRunwayServer server;
        readonly List<TcpClient> clients = new List<TcpClient>();
        /// <summary>
        /// Initialized before the constructor body runs, so the flight exists when the axes are
        /// recorded.
        /// </summary>
        readonly InfiniteRunwayCore core = FlightTests.Load(new Situation());
        readonly Dictionary<FlightCommandAxis, Alvatec.Input.IControllerAxis> bindings;

        public ApiTests()
        {
            // Maps each axis to the controller it has now; a network joystick can replace it
            // during a test.
            bindings = core.FlightCommands.Axes.ToDictionary(a => a, a => a.SimulatorCommand.AxisController);
            // When the game already runs a server, this field stays null and Dispose's
            // null-conditional call leaves that server running.
            if (InfiniteRunwayServer.Instance == null)
            {
                server = new InfiniteRunwayServer();
                server.Start();
            }
        }

        /// <summary>
        /// The connections' joysticks, set as the controller at their start, give the flight
        /// axes back.
        /// </summary>
        public void Dispose()
        {
            // Connections close before the server stops, and the input update comes after both,
            // before the saved controllers are put back.
            clients.ForEach(c => c.Close());
            server?.Dispose();
            InputService.Instance.Update(0);
            foreach (var binding in bindings)
                binding.Key.SimulatorCommand.Axis = binding.Value;
            core.EndFlight();
        }

        NetworkStream Connect(int port)
        {
            // NoDelay turns off Nagle's batching, so each small write, such as the split pieces
            // below, is sent at once.
            var client = new TcpClient("127.0.0.1", port) { NoDelay = true };
            clients.Add(client);
            return client.GetStream();
        }

        static void Send(NetworkStream stream, string text)
        {
            // Sends the text as given; callers add the framing bytes themselves.
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// The next reply: the text between its 0x00 and U+00FF markers.
        /// </summary>
        static string Reply(NetworkStream stream)
        {
            // After 10 seconds with no byte the read throws, so a missing reply fails the test
            // instead of hanging it.
            stream.ReadTimeout = 10000;
            var bytes = new List<byte>();
            // U+00FF encodes in UTF-8 as the two bytes C3 BF, so reading stops once those are the
            // last two.
            while (bytes.Count < 2 || bytes[^2] != 0xC3 || bytes[^1] != 0xBF)
                bytes.Add((byte)stream.ReadByte());
            string text = Encoding.UTF8.GetString(bytes.ToArray());
            Assert.Equal('\0', text[0]);
            // The decoded text ends with the single char U+00FF; for bytes 00 41 C3 BF the text is
            // three chars and Substring(1, 1) gives "A".
            return text.Substring(1, text.Length - 2);
        }

        static string Ask(NetworkStream stream, string commands)
        {
            Send(stream, "\0<Commands>" + commands + "</Commands>\u00ff");
            return Reply(stream);
        }

        /// <summary>
        /// Besides reading the value, the tests send this and wait for its reply to know the
        /// earlier messages on the connection were handled.
        /// </summary>
        const string GetSensitivity = "<C Name=\"GetValue\"><P Name=\"Aircraft.FlightCommands.RollAxis.Sensitivity\"/></C>";

        [Fact]
        public void StatusNamesTheAircraftValuesAreGotAndSetByTheirPathAndTheFlightPlanIsListed()
        {
            var stream = Connect(Constants.ipPortValue);
            string status = Ask(stream, "<C Name=\"SendStatus\"/>");
            Assert.StartsWith("<Commands><Command><Name>Status</Name>", status);
            // The status payload is XML escaped inside the outer reply's XML, hence the entities.
            Assert.Contains("&lt;AirframeName&gt;" + core.Aircraft.Configuration.FullName + "&lt;/AirframeName&gt;", status);

            float sensitivity = core.FlightCommands.RollAxis.Sensitivity;
            // SetValue is sent without reading a reply; the GetValue reply that follows must show
            // the new value.
            Send(stream, "\0<Commands><C Name=\"SetValue\"><P Name=\"Aircraft.FlightCommands.RollAxis.Sensitivity\">0.75</P></C></Commands>\u00ff");
            Assert.Equal("<SetValueInfo><Path>Aircraft.FlightCommands.RollAxis.Sensitivity</Path><Value>0.75</Value></SetValueInfo>", Ask(stream, GetSensitivity));
            // Puts the value back, since the flight's axes outlive this assertion.
            core.FlightCommands.RollAxis.Sensitivity = sensitivity;

            core.FlightPlan.AddWaypoints(new[] { new FlightPlanWaypoint { Name = "Woodside", Latitude = 37.39, Longitude = -122.28, Altitude = 900 } });
            Assert.Contains("<Name>FlightPlan</Name><Value>&lt;APIWaypoints&gt;&lt;APIWaypoint&gt;&lt;Latitude&gt;37.39&lt;/Latitude&gt;&lt;Longitude&gt;-122.28&lt;/Longitude&gt;&lt;Name&gt;Woodside&lt;/Name&gt;&lt;Altitude&gt;900&lt;/Altitude&gt;&lt;IsAirport&gt;false&lt;/IsAirport&gt;",
                Ask(stream, "<C Name=\"SendFlightPlan\"/>"));
            core.FlightPlan.Clear();
        }

        [Fact]
        public void NetworkJoystickOverWebSocketMovesTheRollAxis()
        {
            core.FlightCommands.RollAxis.Override = false;
            var stream = Connect(Constants.webSocketPortValue);
            // The Accept header must be the Base64 SHA-1 of this key joined with the protocol's
            // fixed GUID, so a correct handshake yields the exact value checked below.
            Send(stream, "GET / HTTP/1.1\r\nUpgrade: websocket\r\nConnection: Upgrade\r\nSec-WebSocket-Key: dGhlIHNhbXBsZSBub25jZQ==\r\n\r\n");
            var response = new StringBuilder();
            // Reads one byte at a time until the blank line that ends the HTTP headers.
            while (!response.ToString().EndsWith("\r\n\r\n"))
                response.Append((char)stream.ReadByte());
            Assert.Contains("Sec-WebSocket-Accept: s3pPLMBiTxaQ9kYGzzhZRbK+xOo=\r\n", response.ToString());

            // After the upgrade the test writes the same framed text, not WebSocket frames; X of
            // 16384 is expected to set the roll to 0.5.
            Send(stream, "\0<Commands><C Name=\"SetNetworkJoystickAxisState\"><P Name=\"X\">16384</P></C></Commands>\u00ff");
            Ask(stream, GetSensitivity);
            // One 60th-of-a-second frame applies the network joystick's input to the axis.
            core.Update(1 / 60f);
            Assert.Equal("Networked Roll", InputService.Instance.CommandsManager.AxisCommands["Roll"]);
            Assert.Equal(0.5f, core.FlightCommands.RollAxis.Value, 2);
        }

        [Fact]
        public async Task BroadcastCarriesTheServersAddressAndPort()
        {
            using var listener = new UdpClient();
            // ReuseAddress lets the listener bind the broadcast port even when another socket on
            // this machine already uses it.
            listener.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            listener.Client.Bind(new IPEndPoint(IPAddress.Any, Constants.broadcastPortValue));
            // The token cancels the receive after 5 seconds, which throws and fails the test.
            var received = await listener.ReceiveAsync(new CancellationTokenSource(5000).Token);
            Assert.Equal("{\"Address\":\"" + InfiniteRunwayServer.LocalAddress() + "\",\"Port\":" + Constants.ipPortValue + "}",
                Encoding.UTF8.GetString(received.Buffer));
        }

        [Fact]
        public void TheWeatherCommandGivesTheReportOfTheSessionsStationNearestThePlaceAskedAndTuningGivesTheFrequencyTuned()
        {
            using var live = new LiveTests();
            // From this report the reply must give WindDegrees 90 and WindSpeed 5 from 09005,
            // Visibility 10000 from 9999, Temperature 15 and Dewpoint 10 from 15/10, and Altimeter
            // 1013 from Q1013.
            SessionWeatherTests.JoinSessionWith("apw", new WeatherSettings { GlobalOverride = "KHAF 141200Z 09005G15KT 9999 FEW012 BKN030 15/10 Q1013" });
            // The session's manager is also made the static instance, which the API reads weather
            // and facilities from.
            ATCManager program = ATCManager.Instance = LiveTests.Join("APW1");
            program.DownloadWeatherUpdates(new[] { "KHAF" });
            // Waits until the downloaded report for KHAF is available near the asked point.
            TestUi.WaitUntil(() => program.GetWeatherReport(37.5f, -122.5f, 0) != null, program);
            var stream = Connect(Constants.ipPortValue);
            string reply = Ask(stream, "<C Name=\"SendWeatherInformation\"><P Name=\"Latitude\">37.5</P><P Name=\"Longitude\">-122.5</P><P Name=\"Altitude\">900</P><P Name=\"CallbackID\">7</P></C>");
            Assert.Contains("<Name>WeatherReports</Name><Value>&lt;CallbackID&gt;7&lt;/CallbackID&gt;&lt;WeatherReport&gt;&lt;Altitude&gt;900&lt;/Altitude&gt;&lt;WindDegrees&gt;90&lt;/WindDegrees&gt;&lt;Visibility&gt;10000&lt;/Visibility&gt;&lt;WindSpeed&gt;5&lt;/WindSpeed&gt;&lt;Temperature&gt;15&lt;/Temperature&gt;&lt;Dewpoint&gt;10&lt;/Dewpoint&gt;&lt;ReportType&gt;METAR&lt;/ReportType&gt;&lt;Altimeter&gt;1013&lt;/Altimeter&gt;&lt;RadarStation&gt;KHAF&lt;/RadarStation&gt;", reply);

            var tower = new ATCManager();
            // A second manager joins as KHAF's tower on a new frequency, giving the first one a
            // facility to tune to.
            tower.Connect(new WorldEntity { CallSign = "KHAF Tower", Role = ATCEntityType.TWR, FrequencyID = Guid.NewGuid(), Airport = "KHAF" });
            // Waits until the first manager sees exactly that one tower.
            TestUi.WaitUntil(() => program.ActiveFacilities.Length == 1, program, tower);
            Assert.Contains("&lt;StationName&gt;KHAF Tower&lt;/StationName&gt;", Ask(stream, "<C Name=\"TuneToATCFrequency\"/>"));
            // The tower leaves and the user signs out so later tests find no session.
            tower.Destroy();
            InfiniteFlightCloudService.SignOut();
        }

        [Fact]
        public void SplitMessageIsJoinedAndUnknownCommandsRunAsPython()
        {
            var stream = Connect(Constants.ipPortValue);
            Send(stream, "\0");
            Thread.Sleep(200);
            // The command name is cut mid-word and sent with pauses, so the server must join the
            // pieces before parsing.
            Send(stream, "<Commands><C Name=\"GetVa");
            Thread.Sleep(200);
            Send(stream, "lue\"><P Name=\"Aircraft.FlightCommands.RollAxis.Sensitivity\"/></C>");
            Thread.Sleep(200);
            byte[] end = Encoding.UTF8.GetBytes("</Commands>\u00ff");
            // Sends every byte but the last, splitting the two-byte UTF-8 end marker between
            // writes.
            stream.Write(end, 0, end.Length - 1);
            Thread.Sleep(200);
            stream.Write(end, end.Length - 1, 1);
            Assert.Contains("<Path>Aircraft.FlightCommands.RollAxis.Sensitivity</Path>", Reply(stream));

            float sensitivity = core.FlightCommands.RollAxis.Sensitivity;
            // Nope is not a command name, and the second message's command name is a Python
            // statement; the value it assigns must then come back from GetValue.
            Send(stream, "\0<Commands><C Name=\"Nope\"/>" + GetSensitivity + "</Commands>\u00ff");
            Send(stream, "\0<Commands><C Name=\"core.FlightCommands.RollAxis.Sensitivity = 0.25\"/></Commands>\u00ff");
            Assert.Contains("<Value>0.25</Value>", Ask(stream, GetSensitivity));
            // The sensitivity is restored for the tests that follow.
            core.FlightCommands.RollAxis.Sensitivity = sensitivity;
        }
    }
}
