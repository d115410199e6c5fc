/*
 * Listens on two TCP ports, one for plain clients and one for clients that first complete a
 * WebSocket handshake, and reads from both through the same Read callback. Each accept callback
 * re-arms its listener before it handles the new client, so accepting goes on in a chain until
 * _stopped is set. Every connection gets its own WebSocketStateObject holding the stream, a
 * 256-byte buffer, a UTF-8 decoder and the text gathered so far. Read keeps calling itself on that
 * object until the stream ends. A message is the text gathered up to an EndWrap character after a
 * StartWrap has been seen, and it is handed to ProcessWebMessage without that end marker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net.Sockets;
using System.Net;
using System.Security.Cryptography;

namespace Alvatec.InfiniteRunway.Core
{
  public partial class InfiniteRunwayServer
  {
    TcpListener _socketlistener;
    TcpListener _webSocketListener;
    List<TcpClient> _clients;

    /// <summary>
    /// Starts with an empty delegate, so the event is never null and can be raised without a check.
    /// </summary>
    public event EventHandler<MessageReceivedEventArgs> MessageReceived = delegate { };
    
    public InfiniteRunwayServer()
    {
      _clients = new List<TcpClient>();
    }
    
    /// <summary>
    /// Both listeners bind to all interfaces on ports taken from Constants. Start must come before
    /// BeginAcceptTcpClient, and the listener itself is passed as the state so the callback can
    /// re-arm it.
    /// </summary>
    public void Create()
    {
      var port = Constants.ipPortValue;
      System.Net.IPAddress serverAddr = System.Net.IPAddress.Any;
      _socketlistener = new TcpListener(serverAddr, port);
      _socketlistener.Start();
      _socketlistener.BeginAcceptTcpClient(TcpClientAccepted, _socketlistener);

      var webSocketPort = Constants.webSocketPortValue;
      _webSocketListener = new TcpListener(serverAddr, webSocketPort);
      _webSocketListener.Start();
      _webSocketListener.BeginAcceptTcpClient(WebSocketClientAccepted, _webSocketListener);
    }

    private void WebSocketClientAccepted(IAsyncResult ar)
    {
      if (_stopped)
        return;
      TcpListener listener = (TcpListener)ar.AsyncState;
      var client = listener.EndAcceptTcpClient(ar);

      // Re-arming before the handshake lets other clients connect while this client's handshake
      // lines are read synchronously below.
      listener.BeginAcceptTcpClient(WebSocketClientAccepted, listener);

      WebSocketHandshake handshake = new WebSocketHandshake();
      // Get the request data.
      StringBuilder request = new StringBuilder();
      String line;
      // Request lines are read up to the first empty line, which ends the HTTP headers, and the
      // collected text feeds SendHandshake.
      while (!(line = handshake.ReadLineWebSocket(client)).Equals(""))
        request.AppendLine(line);

      // Query required headers.
      StringBuilder sendBackHeaders = handshake.SendHandshake(request.ToString());

      // Send back data up to Sec-WebSocket-Accept header.
      handshake.SendBackToClient(client, sendBackHeaders);

      // Now receive data appropriately.
      WebSocketStateObject state = new WebSocketStateObject();
      state.workStream = client.GetStream();
      state.tcpClient = client;

      // From here on, a WebSocket client is read exactly like a plain TCP client.
      state.workStream.BeginRead(state.buffer, 0, state.buffer.Length, Read, state);
    }

    private void TcpClientAccepted(IAsyncResult ar)
    {
      if (_stopped)
        return;
      TcpListener listener = (TcpListener)ar.AsyncState;
      var client = listener.EndAcceptTcpClient(ar);

      listener.BeginAcceptTcpClient(TcpClientAccepted, listener);
      // Plain clients skip the handshake and go straight to reading.
      Receive(client);
    }

    private void Read(IAsyncResult ar)
    {
      WebSocketStateObject state = (WebSocketStateObject)ar.AsyncState;

      int read = 0;
      // read stays 0 when the server is stopped, when the client is gone, or when EndRead fails
      // with an I/O or disposed-stream error. All three cases fall into the disconnect branch.
      if (!_stopped && state.tcpClient.Connected)
      {
        try
        {
          read = state.workStream.EndRead(ar);
        }
        catch (Exception e) when (e is System.IO.IOException || e is ObjectDisposedException)
        {
        }
      }
      // Zero bytes ends the chain: the client is dropped and BeginRead is not called again.
      if (read == 0)
      {
        Disconnect(state.tcpClient);
        state.tcpClient.Close();
        return;
      }

      // A character split between two reads is put together by the decoder.
      char[] chars = new char[read];
      string text = new string(chars, 0, state.decoder.GetChars(state.buffer, 0, read, chars, 0));
      state.sb.Append(text);

      // Text before the first StartWrap is still kept in sb. A message starts once a StartWrap
      // appears anywhere in the newly decoded chunk.
      if (!state.readingData)
      {
        if (text.IndexOf((char)state.StartWrap) >= 0)
          state.readingData = true;
      }

      if (state.readingData)
      {
        StringBuilder sb = state.sb;

        // A StartWrap followed by an EndWrap at the very end is dropped as a pair. With "ab" plus
        // that pair, sb becomes "ab", and the check below does not fire.
        if (sb.Length >= 2 && sb[sb.Length - 2] == state.StartWrap && sb[sb.Length - 1] == state.EndWrap)
        {
          sb.Remove(sb.Length - 1, 1);
          sb.Remove(sb.Length - 1, 1);
        }

        // Only an EndWrap at the very end of the gathered text completes a message. Everything
        // gathered before it, including a leading StartWrap, is passed on, and then the state
        // resets for the next message.
        if (sb.Length >= 1 && sb[sb.Length - 1] == state.EndWrap)
        {
          sb.Remove(sb.Length - 1, 1);

          ProcessWebMessage(state, sb.ToString());

          sb.Clear();
          state.readingData = false;
        }
      }

      // The server may stop, or the client go, in the meantime.
      try
      {
        state.workStream.BeginRead(state.buffer, 0, state.buffer.Length, Read, state);
      }
      catch (Exception e) when (e is System.IO.IOException || e is ObjectDisposedException)
      {
        // A failed re-arm drops the client, so the exception does not escape the callback.
        Disconnect(state.tcpClient);
      }
    }
    
    /// <summary>
    /// Sets up the same per-connection state as the WebSocket path and starts the read chain.
    /// </summary>
    private void Receive(TcpClient client)
    {
      WebSocketStateObject state = new WebSocketStateObject();
      state.workStream = client.GetStream();
      state.tcpClient = client;

      state.workStream.BeginRead(state.buffer, 0, state.buffer.Length, Read, state);
    }

    /// <summary>
    /// Null data becomes an empty write. The text is UTF-8 encoded with no framing added.
    /// </summary>
    public void Send(TcpClient client, string data)
    {
      var bytes = Encoding.UTF8.GetBytes(data ?? string.Empty);
      client.GetStream().BeginWrite(bytes, 0, bytes.Length, SendCallback, client);
    }

    private void SendCallback(IAsyncResult ar)
    {
      TcpClient client = (TcpClient)ar.AsyncState;
      client.GetStream().EndWrite(ar);
    }
  }

  /// <summary>
  /// Per-connection state shared by the Read callbacks of one client. Each Read starts at most one
  /// further read, so only one read is outstanding at a time.
  /// </summary>
  public class WebSocketStateObject
  {
    /// <summary>
    /// Each read takes at most 256 bytes, so one message may span many reads, and sb gathers them.
    /// </summary>
    public const int BufferSize = 256;
    public TcpClient tcpClient;
    public NetworkStream workStream;
    public byte[] buffer = new byte[BufferSize];
    public StringBuilder sb = new StringBuilder();
    public Decoder decoder = Encoding.UTF8.GetDecoder();
    public bool readingData;
    /// <summary>
    /// Marker values compared against the decoded chars in Read: StartWrap opens a message and
    /// EndWrap closes it.
    /// </summary>
    public byte StartWrap = 0x00;
    public byte EndWrap = 0xff;

    private Action<string> _onCompleted;
    public Action<string> Completed
    {
      set { _onCompleted = value; }
    }
  }
}
