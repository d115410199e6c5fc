using System.Collections.Generic;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// The lists the flight setup chooses from. A situation's AircraftId is an index in Aircraft.
    /// </summary>
    public static class DynamicList
    {
        public static List<AircraftDataModel> Aircraft
        {
            get
            {
                if (AircraftManager.Instance == null) new AircraftManager().Load();
                return AircraftManager.Instance.Aircrafts;
            }
        }
    }
}
