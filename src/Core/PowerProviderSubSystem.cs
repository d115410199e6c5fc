/*
 * Models a power source. It gives each attached load its own on state, steps the load, and sums
 * the loads that stay on into ElectricalLoad and into Amps at 28 V. IsOn is set from outside (the
 * battery sets it from its charge), and the list of loads is created on the first add.
 */
using System.Collections.Generic;

namespace Alvatec.InfiniteRunway.Core
{
    public class PowerProviderSubSystem : AircraftSubSystemsBase, IElectricalSubSystemComponent
    {
        public PowerProviderSubSystem(IAircraftSystems aircraftSystems)
            : base(aircraftSystems)
        {
        }

        #region Option
        private bool _isOn;

        public bool IsOn
        {
			get { return _isOn; }
			set { _isOn = value; }
        }

        private float _amps;
        private float _voltage;

        public float Voltage
        {
            get { return _voltage; }
            set
			{
				_voltage = value;
			}
        }

        public float Amps
        {
            get { return _amps; }
            set
			{
				_amps = value;
			}
        }
        #endregion

        private List<IElectricalSubSystemComponent> _poweredSubsystems;

		public System.Collections.Generic.List<IElectricalSubSystemComponent> PoweredSubsystems
        {
			get { return _poweredSubsystems; } set { _poweredSubsystems = value; }
        }

        public override void Dispose()
        {
            // Drops the list without disposing the loads, so Update then steps nothing.
            _poweredSubsystems = null;
        }

        public void AddPoweredSubSystem(IElectricalSubSystemComponent subsystem)
        {
            if (_poweredSubsystems == null) _poweredSubsystems = new List<IElectricalSubSystemComponent>();
            _poweredSubsystems.Add(subsystem);
            subsystem.PowerSource = this;
        }

        /// <summary>
        /// Feeds what it powers and adds up the current they draw.
        /// </summary>
        public override void Update(float dt)
        {
            _voltage = _isOn ? 28 : 0;
            _electricalLoad = 0;
            // With no loads attached, this loops over an empty list and leaves the load at zero.
            foreach (var subsystem in _poweredSubsystems ?? new List<IElectricalSubSystemComponent>())
            {
                subsystem.IsOn = _isOn;
                ((IAircraftSubSystem)subsystem).Update(dt);
                // Example: two loads of 140 each make a load of 280 and 10 A. A negative load such
                // as a running alternator's -1400 gives -50 A, which the battery reads on its next
                // step to charge.
                if (subsystem.IsOn) _electricalLoad += subsystem.ElectricalLoad;
            }
            _amps = _isOn ? _electricalLoad / _voltage : 0;
        }


        private float _electricalLoad;

        public float ElectricalLoad
        {
			get { return _electricalLoad; } set { _electricalLoad = value; }
        }

        private IElectricalSubSystemComponent _powerSource;
        public IElectricalSubSystemComponent PowerSource
        {
			get { return _powerSource; } set { _powerSource = value; }
        }
    }
}
