namespace Alvatec.InfiniteRunway.ATC
{
    using System;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using InfiniteRunway;

    /// <summary>
    /// Sends UTF-8 text as single UDP datagrams to the configured IPv4 broadcast address on one
    /// port.
    /// </summary>
    public class BroadcastEmitter
    {
        private UdpClient client;
        private IPEndPoint ip;
        private ReaderWriterLockSlim senderLock;

        public BroadcastEmitter(int port)
        {
            // Throws at construction if the configured broadcast address cannot be parsed.
            this.ip = new IPEndPoint(IPAddress.Parse(ConnectionSettings.Instance.Broadcastv4Address), port);

            this.client = new UdpClient { EnableBroadcast = true };

            this.senderLock = new ReaderWriterLockSlim();
        }

        /// <summary>
        /// Sends on the thread pool; a failed send faults the task returned, for the caller to
        /// await or leave.
        /// </summary>
        public async Task SendDataAsync(string str)
        {
            await Task.Run(delegate
            {
                // The write lock serialises sends from both the async and sync paths against
                // Dispose closing the client; it is let go even when Send throws.
                this.senderLock.EnterWriteLock();
                try
                {
                    byte[] buffer = Encoding.UTF8.GetBytes(str);

                    this.client.Send(buffer, buffer.Length, this.ip);
                }
                finally
                {
                    this.senderLock.ExitWriteLock();
                }
            });
        }

        public void SendData(string str)
        {
            this.senderLock.EnterWriteLock();
            try
            {
                byte[] buffer = Encoding.UTF8.GetBytes(str);

                this.client.Send(buffer, buffer.Length, this.ip);
            }
            finally
            {
                this.senderLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// After this, client is null, so any later send throws.
        /// </summary>
        public void Dispose()
        {
            this.senderLock.EnterWriteLock();
            try
            {
                this.client.Close();
                this.client = null;
            }
            finally
            {
                this.senderLock.ExitWriteLock();
            }
        }
    }
}
