/*
 * Extends the generic aircraft systems with two avionics buses on the master switch, one feeding
 * the primary display and one the multi-function display. Power reaches a display only when the
 * battery has charge, the master switch is on and that display's bus is switched on. The base
 * class steps the whole tree from the battery, so Update adds nothing.
 */
using Alvatec.Framework;

namespace Alvatec.InfiniteRunway.Core
{
    public class G1000AircraftSystems : GenericAircraftSystems
    {
        private ElectricalBus _avionicsBus1;
        private ElectricalBus _avionicsBus2;
        private G1000GDU _pfd;
        private G1000GDU _mfd;

        public G1000AircraftSystems(AircraftConfiguration configuration, IUserAircraft aircraft)
            : base(configuration, aircraft)
        {
            // Each avionics bus hangs on the master switch and feeds one display.
            _avionicsBus1 = new ElectricalBus(this);
            _avionicsBus2 = new ElectricalBus(this);
            _pfd = new G1000GDU(this);
            _mfd = new G1000GDU(this);
            _masterSwitch.AddPoweredSubSystem(_avionicsBus1);
            _masterSwitch.AddPoweredSubSystem(_avionicsBus2);
            _avionicsBus1.AddPoweredSubSystem(_pfd);
            _avionicsBus2.AddPoweredSubSystem(_mfd);
        }

        public ElectricalBus AvionicsBus1
        {
            get { return _avionicsBus1; }
            set
			{
				_avionicsBus1 = value;
			}
        }

        public ElectricalBus AvionicsBus2
        {
            get { return _avionicsBus2; }
            set
			{
				_avionicsBus2 = value;
			}
        }

        public G1000GDU PFD
        {
            get { return _pfd; }
            set
			{
				_pfd = value;
			}
        }

        public G1000GDU MFD
        {
            get { return _mfd; }
            set
			{
				_mfd = value;
			}
        }

        public override void Update(float dt)
        {
            base.Update(dt);
        }

        public override void AutoStart()
        {
            base.AutoStart();
            // Both bus switches come on here; the base start covers only the master switch, the
            // lights and the engines.
            _avionicsBus1.IsSwitchOn = _avionicsBus2.IsSwitchOn = true;
        }
    }
}
