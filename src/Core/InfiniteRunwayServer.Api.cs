using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Alvatec.IFAPI;

namespace Alvatec.InfiniteRunway.Core
{
  /// <summary>
  /// The API for outside programs: commands come over TCP (Constants.ipPortValue) or WebSocket
  /// (Constants.webSocketPortValue), each between a 0x00 and a U+00FF marker, and go to the
  /// client's TCPConnection; the server's address and port are announced by UDP broadcast.
  /// </summary>
  public partial class InfiniteRunwayServer : IDisposable
  {
    /// <summary>
    /// How often the server's address and port are announced, in milliseconds.
    /// </summary>
    public const int AnnounceInterval = 1000;

    readonly Dictionary<TcpClient, TCPConnection> _connections = new Dictionary<TcpClient, TCPConnection>();
    BroadcastEmitter _emitter;
    Timer _announceTimer;
    volatile bool _stopped;

    /// <summary>
    /// The server the game started, or null.
    /// </summary>
    public static InfiniteRunwayServer Instance { get; set; }

    /// <summary>
    /// Listens on both ports and starts the announcements.
    /// </summary>
    public void Start()
    {
      Create();
      BroadcastEmitter.Enabled = true;
      _emitter = new BroadcastEmitter();
      _announceTimer = new Timer(_ => Announce(), null, 0, AnnounceInterval);
    }

    /// <summary>
    /// Sends this machine's address on the local network and the API's TCP port.
    /// </summary>
    public void Announce()
    {
      try
      {
        _emitter.SendData(new APIServerInfo { Address = LocalAddress(), Port = Constants.ipPortValue });
      }
      catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
      {
        Logger.Log("API announcement not sent: " + e.Message);
      }
    }

    /// <summary>
    /// The first IPv4 address of a working network interface other than the loopback, else the
    /// loopback's.
    /// </summary>
    public static string LocalAddress()
    {
      var addresses = NetworkInterface.GetAllNetworkInterfaces()
        .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
        .SelectMany(n => n.GetIPProperties().UnicastAddresses)
        .Select(a => a.Address)
        .Where(a => a.AddressFamily == AddressFamily.InterNetwork);
      return (addresses.FirstOrDefault() ?? IPAddress.Loopback).ToString();
    }

    /// <summary>
    /// Each message read, from its start marker to its end marker, goes to the client's
    /// connection, made at its first message.
    /// </summary>
    private void ProcessWebMessage(WebSocketStateObject state, string text)
    {
      foreach (string part in text.Split((char)state.EndWrap).Where(p => p.IndexOf((char)state.StartWrap) >= 0))
        ProcessWebMessage(state.tcpClient, state.workStream, part.Substring(part.IndexOf((char)state.StartWrap)) + (char)state.EndWrap);
    }

    private void ProcessWebMessage(TcpClient client, NetworkStream stream, string message)
    {
      MessageReceived(this, new MessageReceivedEventArgs(client, message));
      try
      {
        TCPConnection connection;
        lock (_connections)
        {
          if (!_connections.TryGetValue(client, out connection))
          {
            connection = new TCPConnection(stream);
            _connections[client] = connection;
            _clients.Add(client);
            ConnectionStateManager.Instance.OnActiveClientsChanged(true);
          }
        }
        connection.ProcessCommand(message);
      }
      catch (Exception e)
      {
        Logger.Log("API command failed: " + e.GetBaseException().Message);
      }
    }

    private void Disconnect(TcpClient client)
    {
      TCPConnection connection;
      lock (_connections)
      {
        if (!_connections.TryGetValue(client, out connection))
          return;
        _connections.Remove(client);
        _clients.Remove(client);
      }
      connection.Dispose();
    }

    /// <summary>
    /// Stops listening and announcing, and closes the clients.
    /// </summary>
    public void Dispose()
    {
      _stopped = true;
      _announceTimer?.Dispose();
      _emitter?.Dispose();
      _socketlistener?.Stop();
      _webSocketListener?.Stop();
      lock (_connections)
      {
        foreach (var client in _connections.Keys.ToList())
        {
          Disconnect(client);
          client.Close();
        }
      }
    }
  }

  public class MessageReceivedEventArgs : EventArgs
  {
    public MessageReceivedEventArgs(TcpClient client, string message)
    {
      Client = client;
      Message = message;
    }

    public TcpClient Client { get; private set; }
    public string Message { get; private set; }
  }

  /// <summary>
  /// The server's side of the WebSocket opening handshake (RFC 6455).
  /// </summary>
  public class WebSocketHandshake
  {
    /// <summary>
    /// One line of the client's request, read a byte at a time so that nothing after the request
    /// is taken from the stream; "" for the empty line that ends the request.
    /// </summary>
    public string ReadLineWebSocket(TcpClient client)
    {
      var line = new List<byte>();
      NetworkStream stream = client.GetStream();
      int b;
      while ((b = stream.ReadByte()) >= 0 && b != '\n')
      {
        if (b != '\r')
          line.Add((byte)b);
      }
      return Encoding.UTF8.GetString(line.ToArray());
    }

    /// <summary>
    /// The response's status line and headers, up to Sec-WebSocket-Accept, which is worked out
    /// from the request's Sec-WebSocket-Key.
    /// </summary>
    public StringBuilder SendHandshake(string request)
    {
      string key = request.Split('\n')
        .Select(l => l.Trim())
        .Where(l => l.StartsWith("Sec-WebSocket-Key:", StringComparison.OrdinalIgnoreCase))
        .Select(l => l.Substring("Sec-WebSocket-Key:".Length).Trim())
        .FirstOrDefault() ?? "";
      string accept = Convert.ToBase64String(SHA1.HashData(Encoding.ASCII.GetBytes(key + "258EAFA5-E914-47DA-95CA-C5AB0DC85B11")));
      return new StringBuilder()
        .Append("HTTP/1.1 101 Switching Protocols\r\n")
        .Append("Upgrade: websocket\r\n")
        .Append("Connection: Upgrade\r\n")
        .Append("Sec-WebSocket-Accept: ").Append(accept).Append("\r\n");
    }

    /// <summary>
    /// Sends the headers and the empty line that ends them.
    /// </summary>
    public void SendBackToClient(TcpClient client, StringBuilder headers)
    {
      byte[] bytes = Encoding.UTF8.GetBytes(headers.Append("\r\n").ToString());
      client.GetStream().Write(bytes, 0, bytes.Length);
    }
  }

  /// <summary>
  /// How many outside programs are connected to the API.
  /// </summary>
  public class ConnectionStateManager
  {
    int activeClients;

    public static ConnectionStateManager Instance { get; } = new ConnectionStateManager();

    public int ActiveClients
    {
      get { return activeClients; }
    }

    public void OnActiveClientsChanged(bool connected)
    {
      Interlocked.Add(ref activeClients, connected ? 1 : -1);
    }
  }
}
