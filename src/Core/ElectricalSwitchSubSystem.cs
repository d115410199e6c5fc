/*
 * Models a switch between a source and its loads. The source sets IsOn when it has power,
 * IsSwitchOn is the user's switch, and only both together read as on. Each Update passes that
 * state to every load, steps the load, and sums the loads that end up on into ElectricalLoad and
 * into Amps at 28 V. Switches can nest, since a switch is itself a load.
 */
using System.Collections.Generic;

namespace Alvatec.InfiniteRunway.Core
{
    public class ElectricalSwitchSubSystem : AircraftSubSystemsBase, IElectricalSubSystemComponent, IElectricalSwitch
    {
        public ElectricalSwitchSubSystem(IAircraftSystems aircraftSystems)
            : base(aircraftSystems)
        {
        }

        #region Properties
        private bool _isSwitchOn;

        public bool IsSwitchOn
        {
			get { return _isSwitchOn; } set { _isSwitchOn = value; }
        }

        private bool _isOn;

        /// <summary>
        /// Set by the source when its power reaches the switch; read as on only while the switch
        /// is also closed.
        /// </summary>
        public bool IsOn
        {
			get { return _isOn && _isSwitchOn; }
			set { _isOn = value; }
        }

		List<IElectricalSubSystemComponent> _poweredSubsystems = new List<IElectricalSubSystemComponent>();

        public List<IElectricalSubSystemComponent> PoweredSubsystems
        {
			get { return _poweredSubsystems; } set { _poweredSubsystems = value; }
        }
        #endregion

		public override void Dispose()
        {
            // Only the list is emptied; the loads are not disposed here and keep their PowerSource
            // reference.
            _poweredSubsystems.Clear();
        }

		public void AddPoweredSubSystem(IElectricalSubSystemComponent subsystem)
        {
            _poweredSubsystems.Add(subsystem);
            // The back-reference is set on every add, so a load added to two sources keeps the
            // last one.
            subsystem.PowerSource = this;
        }

		private float _electricalLoad;

        /// <summary>
        /// Passes the power on to what the switch feeds and adds up their load.
        /// </summary>
        public override void Update(float dt)
        {
            _electricalLoad = 0;
            foreach (var subsystem in _poweredSubsystems)
            {
                subsystem.IsOn = IsOn;
                ((IAircraftSubSystem)subsystem).Update(dt);
                // IsOn is read back after the load is stepped, so an open nested switch adds
                // nothing even though its source is live.
                if (subsystem.IsOn) _electricalLoad += subsystem.ElectricalLoad;
            }
            amps = Voltage > 0 ? _electricalLoad / Voltage : 0;
        }

		public float ElectricalLoad
        {
            get { return _electricalLoad; }
            set
			{
				_electricalLoad = value;
			}
        }


        private float amps = 0;

        private IElectricalSubSystemComponent _powerSource;
        public IElectricalSubSystemComponent PowerSource
        {
			get { return _powerSource; } set { _powerSource = value; }
        }

        public float Voltage
        {
            get { return IsOn ? 28 : 0; }
        }

		public float Amps
        {
			get { return amps; } set { amps = value; }
        }


	}
}
