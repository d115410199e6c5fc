/*
 * A switched bus that behaves exactly as the switch it extends: power passes on only while it is
 * closed.
 */
namespace Alvatec.InfiniteRunway.Core
{
    public class ElectricalBus : ElectricalSwitchSubSystem
    {
        public ElectricalBus(IAircraftSystems aircraftSystems)
            : base(aircraftSystems)
        {
        }

        public override void Update(float dt)
        {
            base.Update(dt);
        }
    }
}
