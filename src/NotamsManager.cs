using System;
using System.Diagnostics;
using Alvatec.InfiniteRunway.Utils;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// The service's notices (NOTAMs) for the user: Update asks for them, and NotamsUpdateReceived
    /// tells that the answer came, Notams being null when there was none.
    /// </summary>
    public class NotamsManager
    {
        public static NotamsManager Instance { get; } = new NotamsManager();

        public Notam[] Notams { get; private set; }

        public event EventHandler NotamsUpdateReceived;

        public async void Update()
        {
            try
            {
                var user = InfiniteFlightCloudService.UserInfo;
                Notams = await new ApiCall().GetNotamsWithBoundaryTimes(new NotamsRequest { UserID = user == null ? Guid.Empty : Guid.TryParse(user.Id, out Guid id) ? id : Guid.Empty, Version = typeof(NotamsManager).Assembly.GetName().Version });
            }
            catch (Exception ex)
            {
                Notams = null;
                DebugUtil.WriteLine(DebugFlags.Network, "NotamsManager:Update - " + ex.Message);
            }
            NotamsUpdateReceived?.Invoke(this, EventArgs.Empty);
        }
    }
}
