/*
 * An avionics display that is only an electrical load, with empty power-on and power-off hooks.
 */
namespace Alvatec.InfiniteRunway.Core
{
    public class G1000GDU : ElectricalPoweredSubSystem
    {
        public G1000GDU(IAircraftSystems aircraftSystems)
            : base(aircraftSystems)
        {
        }

		public override void OnPowerOn()
        {
        }

        public override void OnPowerOff()
        {
        }
    }
}
