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

    public event EventHandler<MessageReceivedEventArgs> MessageReceived = delegate { };
    
    public InfiniteRunwayServer()
    {
      _clients = new List<TcpClient>();
    }
    
    public void Create()
    {
      var port = Constants.ipPortValue;
      System.Net.IPAddress serverAddr = System.Net.IPAddress.Any;
      _socketlistener = new TcpListener(serverAddr, port);

      var webSocketPort = Constants.webSocketPortValue;
      _webSocketListener = new TcpListener(serverAddr, webSocketPort);
      _webSocketListener.Start();
      _webSocketListener.BeginAcceptTcpClient(WebSocketClientAccepted, _webSocketListener);
    }

    private void WebSocketClientAccepted(IAsyncResult o)
    {
      TcpListener listener = (TcpListener)o.AsyncState;
      var client = listener.EndAcceptTcpClient(o);

      listener.BeginAcceptTcpClient(WebSocketClientAccepted, listener);

      WebSocketHandshake handshake = new WebSocketHandshake();
      // Get the request data.
      StringBuilder request = new StringBuilder();
      String line;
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

      state.workStream.BeginRead(state.buffer, 0, state.buffer.Length, Read, state);
    }

    private void TcpClientAccepted(IAsyncResult o)
    {
      TcpListener listener = (TcpListener)o.AsyncState;
      var client = listener.EndAcceptTcpClient(o);

      listener.BeginAcceptTcpClient(TcpClientAccepted, listener);
      Receive(client);
    }

    private void Read(IAsyncResult ar)
    {
      WebSocketStateObject state = (WebSocketStateObject)ar.AsyncState;

      int read = state.workStream.EndRead(ar);
      if (read == 0)
      {
        state.tcpClient.Close();
        return;
      }

      state.sb.Append(Encoding.UTF8.GetString(state.buffer, 0, read));

      if (state.readingData)
      {
        StringBuilder sb = state.sb;

        if (sb.Length >= 2 && sb[sb.Length - 2] == state.StartWrap && sb[sb.Length - 1] == state.EndWrap)
        {
          sb.Remove(sb.Length - 1, 1);
          sb.Remove(sb.Length - 1, 1);
        }

        if (sb.Length >= 1 && sb[sb.Length - 1] == state.EndWrap)
        {
          sb.Remove(sb.Length - 1, 1);

          ProcessWebMessage(state, sb.ToString());

          sb.Clear();
          state.readingData = false;
        }
      }
      else
      {
        if (read > 1)
        {
          string str = Encoding.UTF8.GetString(state.buffer, 0, read);
          if (str[read - 1] == state.StartWrap)
            state.readingData = true;
        }
      }

      state.workStream.BeginRead(state.buffer, 0, state.buffer.Length, Read, state);
    }
    
    private void Receive(TcpClient client)
    {
      Read(null);
    }

    public void Send(TcpClient client, string data)
    {
      var bytes = Encoding.UTF8.GetBytes(data ?? string.Empty);
      client.GetStream().BeginWrite(bytes, 0, bytes.Length, SendCallback, client);
    }

    private void SendCallback(IAsyncResult ar)
    {
      TcpClient t = (TcpClient)ar.AsyncState;
      t.GetStream().EndWrite(ar);
    }
  }

  public class WebSocketStateObject
  {
    public const int BufferSize = 256;
    public TcpClient tcpClient;
    public NetworkStream workStream;
    public byte[] buffer = new byte[BufferSize];
    public StringBuilder sb = new StringBuilder();
    public bool readingData;
    public byte StartWrap;
    public byte EndWrap;

    private Action<string> _onCompleted;
    public Action<string> Completed
    {
      set { _onCompleted = value; }
    }
  }
}
