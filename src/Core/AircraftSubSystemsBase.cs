/*
 * Base for aircraft parts that keep a reference to the aircraft systems they belong to.
 * Initialize, Update and Dispose do nothing here and exist to be overridden; the owners of a
 * subsystem call Update with the elapsed time.
 */
using Alvatec.Framework;

namespace Alvatec.InfiniteRunway.Core
{
    public class AircraftSubSystemsBase : NotifyPropertyChangedObject, IAircraftSubSystem
    {
        public AircraftSubSystemsBase(IAircraftSystems aircraftSystems)
		{
			_aircraftSystems = aircraftSystems;
		}

		public virtual void Initialize()
        {
        }

        private IAircraftSystems _aircraftSystems;

        public IAircraftSystems AircraftSystems
        {
            get { return _aircraftSystems; }
            set
			{
				_aircraftSystems = value;
			}
        }

        public virtual void Update(float dt)
        {
        }

        public virtual void Dispose()
        {
        }
    }
}
