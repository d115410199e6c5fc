using Alvatec.Framework;

namespace Alvatec.InfiniteRunway.Core
{
    /// <summary>
    /// Adds two avionics buses and two G1000 display units, PFD and MFD, on top of the generic
    /// systems.
    /// </summary>
    public class G1000AircraftSystems : GenericAircraftSystems
    {
        private ElectricalBus _avionicsBus1;
        private ElectricalBus _avionicsBus2;
        private G1000GDU _pfd;
        private G1000GDU _mfd;

        public G1000AircraftSystems(AircraftConfiguration configuration, IUserAircraft aircraft)
            : base(configuration, aircraft)
        {
        }

        public ElectricalBus AvionicsBus1
        {
            set
			{
			}
        }

        public ElectricalBus AvionicsBus2
        {
            set
			{
			}
        }

        public G1000GDU PFD
        {
            set
			{
			}
        }

        public G1000GDU MFD
        {
            set
			{
			}
        }

        public override void Update(float dt)
        {
        }

        /// <summary>
        /// Extends the generic auto start to also bring up the avionics buses and displays.
        /// </summary>
        public override void AutoStart()
        {
        }
    }
}
