/*
 * Models an electrical load. The parent sets IsOn each step, which calls OnPowerOn or OnPowerOff
 * only when the value changes, and then calls Update, which draws ElectricalLoad divided by 28 V
 * while the load is on. The parent sets PowerSource when the load is attached.
 */
using Alvatec.InfiniteRunway.Core;

namespace Alvatec.InfiniteRunway.Core
{
    public class ElectricalPoweredSubSystem : AircraftSubSystemsBase, IElectricalSubSystemComponent
    {
        public ElectricalPoweredSubSystem(IAircraftSystems aircraftSystems)
            : base(aircraftSystems)
        {
        }

        #region Electrical
        #region properties

        bool _isOn;

        public bool IsOn
        {
			get { return _isOn; }
			set
			{
				// Parents set IsOn every step, so this check limits the power-on and power-off
				// hooks to real changes.
				if (_isOn == value) return;
				_isOn = value;
				if (value) OnPowerOn();
				else OnPowerOff();
			}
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
			get { return _electricalLoad; } set { _electricalLoad = value; }
        }

        IElectricalSubSystemComponent _powerSource;
        public IElectricalSubSystemComponent PowerSource
        {
			get { return _powerSource; } set { _powerSource = value; }
        }

        float _voltage;

        public float Voltage
        {
            get { return _voltage; }
            set
			{
				_voltage = value;
			}
        }

        float _amps;

        public float Amps
        {
            get { return _amps; }
            set
			{
				_amps = value;
			}
        }
        #endregion
        #endregion

        /// <summary>
        /// A load draws its current from its source's voltage while it is on.
        /// </summary>
        public override void Update(float dt)
        {
            _voltage = _isOn ? 28 : 0;
            // Example: a load of 280 draws 10 A, and a negative load such as a running
            // alternator's -1400 gives -50 A.
            _amps = _isOn ? _electricalLoad / _voltage : 0;
        }
    }
}
