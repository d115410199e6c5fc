using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization.Json;
using System.Xml.Serialization;
using Alvatec.InfiniteRunway;
using Alvatec.InfiniteRunway.ATC;

namespace Alvatec.IFAPI
{
	/// <summary>
	/// Sends a data contract, as JSON in one UDP datagram, to the local network's broadcast address
	/// on the announcement port (Constants.broadcastPortValue).
	/// </summary>
	public class BroadcastEmitter
	{
		public BroadcastEmitter ()
		{
			this.client = new UdpClient { EnableBroadcast = true };
			this.ip = new IPEndPoint(IPAddress.Parse(ConnectionSettings.Instance.Broadcastv4Address), Constants.broadcastPortValue);
		}
		
		public void Dispose()
		{
			this.client.Close();
		}
		
		#region - PUBLIC -
		/// <summary>
		/// Static, so this switch applies to every emitter instance at once, not to each object.
		/// </summary>
		public static bool Enabled { get { return enabled; } set { enabled = value; } }

		private UdpClient client;
		private IPEndPoint ip;
		private bool sending;

		#endregion

		/// <summary>
		/// Nothing is sent while the emitters are disabled, or while the last packet is still
		/// being sent.
		/// </summary>
		internal void SendData<T>(T packet)
		{
			if (!enabled || this.sending)
			{
				return;
			}
			this.sending = true;
			try
			{
				MemoryStream stream = new MemoryStream();
				new DataContractJsonSerializer(typeof(T)).WriteObject(stream, packet);
				this.client.Send(stream.ToArray(), (int)stream.Length, this.ip);
			}
			finally
			{
				this.sending = false;
			}
		}

		private static bool enabled = false;
	}
}
