using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization.Json;
using System.Xml.Serialization;

namespace Alvatec.IFAPI
{
	public class BroadcastEmitter
	{
		public BroadcastEmitter ()
		{
		}
		
		public void Dispose()
		{
		}
		
		#region - PUBLIC -
		/// <summary>
		/// Static, so this switch applies to every emitter instance at once, not to each object.
		/// </summary>
		public static bool Enabled { set { } }

		private UdpClient client;
		private IPEndPoint ip;
		private bool sending;

		#endregion

		internal void SendData<T>(T packet) { }

		private static bool enabled = false;
	}
}
