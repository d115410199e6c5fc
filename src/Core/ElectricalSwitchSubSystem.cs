using System.Collections.Generic;

namespace Alvatec.InfiniteRunway.Core
{
    /// <summary>
    /// A switch that passes power from PowerSource to the components registered in
    /// PoweredSubsystems.
    /// </summary>
    public class ElectricalSwitchSubSystem : AircraftSubSystemsBase, IElectricalSubSystemComponent, IElectricalSwitch
    {
        public ElectricalSwitchSubSystem(IAircraftSystems aircraftSystems)
            : base(aircraftSystems)
        {
        }

        #region Properties
        /// <summary>
        /// IsSwitchOn is the switch position. IsOn is whether the switch is actually carrying
        /// power, so it can be on while IsOn is false.
        /// </summary>
        private bool _isSwitchOn;

        public bool IsSwitchOn
        {
			set { }
        }

        private bool _isOn;

        public bool IsOn
        {
			set { }
        }

		/// <summary>
		/// Created at construction, so AddPoweredSubSystem never sees a null list.
		/// </summary>
		List<IElectricalSubSystemComponent> _poweredSubsystems = new List<IElectricalSubSystemComponent>();

        public List<IElectricalSubSystemComponent> PoweredSubsystems
        {
			set { }
        }
        #endregion

		public override void Dispose()
        {
        }

		public void AddPoweredSubSystem(IElectricalSubSystemComponent subsystem)
        {
        }

		private float _electricalLoad;

        public override void Update(float dt)
        {
        }

		public float ElectricalLoad
        {
            set
			{
			}
        }


        /// <summary>
        /// Starts at zero until the first Update computes a draw.
        /// </summary>
        private float amps = 0;

        private IElectricalSubSystemComponent _powerSource;
        public IElectricalSubSystemComponent PowerSource
        {
			set { }
        }

        public float Voltage
        {
            get;
        }

		public float Amps
        {
			set { }
        }


	}
}
