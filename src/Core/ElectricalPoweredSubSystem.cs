using Alvatec.InfiniteRunway.Core;

namespace Alvatec.InfiniteRunway.Core
{
    /// <summary>
    /// A load on the electrical network. OnPowerOn and OnPowerOff run when IsOn changes.
    /// </summary>
    public class ElectricalPoweredSubSystem : AircraftSubSystemsBase, IElectricalSubSystemComponent
    {
        public ElectricalPoweredSubSystem(IAircraftSystems aircraftSystems)
            : base(aircraftSystems)
        {
        }

        #region Electrical
        #region properties

        /// <summary>
        /// Power state as seen by the load. Subclasses react through OnPowerOn and OnPowerOff, not
        /// through this field.
        /// </summary>
        bool _isOn;

        public bool IsOn
        {
			set { }
        }

        public override void Initialize()
        {
        }

        public virtual void OnPowerOn()
        {
        }


        public virtual void OnPowerOff()
        {
        }

        float _electricalLoad;

        public float ElectricalLoad
        {
			set { }
        }

        /// <summary>
        /// The component supplying power. Voltage and Amps describe what this load receives from
        /// it.
        /// </summary>
        IElectricalSubSystemComponent _powerSource;
        public IElectricalSubSystemComponent PowerSource
        {
			set { }
        }

        float _voltage;

        public float Voltage
        {
            set
			{
			}
        }

        float _amps;

        public float Amps
        {
            set
			{
			}
        }
        #endregion
        #endregion

        public override void Update(float dt)
        {
        }
    }
}
