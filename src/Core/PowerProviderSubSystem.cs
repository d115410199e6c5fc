using System.Collections.Generic;

namespace Alvatec.InfiniteRunway.Core
{
    /// <summary>
    /// A source on the electrical network. It keeps its own list of powered components and
    /// aggregates their load.
    /// </summary>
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
			set { }
        }

        private float _amps;
        private float _voltage;

        public float Voltage
        {
            set
			{
			}
        }

        public float Amps
        {
            set
			{
			}
        }
        #endregion

        /// <summary>
        /// Unlike in the switch, this list is not created at its declaration.
        /// </summary>
        private List<IElectricalSubSystemComponent> _poweredSubsystems;

		public System.Collections.Generic.List<IElectricalSubSystemComponent> PoweredSubsystems
        {
			set { }
        }

        public override void Dispose()
        {
        }

        public void AddPoweredSubSystem(IElectricalSubSystemComponent subsystem)
        {
        }

        public override void Update(float dt)
        {
        }


        private float _electricalLoad;

        public float ElectricalLoad
        {
			set { }
        }

        private IElectricalSubSystemComponent _powerSource;
        public IElectricalSubSystemComponent PowerSource
        {
			set { }
        }
    }
}
