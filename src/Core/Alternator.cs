namespace Alvatec.InfiniteRunway.Core
{
	/// <summary>
	/// A powered subsystem tied to an engine. Engine is private, so the link is set inside the
	/// class.
	/// </summary>
	public class Alternator : ElectricalPoweredSubSystem
	{
		IAircraftEngine engine;

		public Alternator(IAircraftSystems aircraftSystems)
			: base(aircraftSystems)
		{
		}

		private IAircraftEngine Engine
		{
			set
			{
			}
		}

		public override void OnPowerOn()
        {
        }

        public override void OnPowerOff()
        {
        }
	}
}
