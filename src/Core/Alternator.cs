namespace Alvatec.InfiniteRunway.Core
{
	/// <summary>
	/// A powered subsystem tied to an engine. Engine is private, so the link is set inside the
	/// class.
	/// </summary>
	public class Alternator : ElectricalPoweredSubSystem
	{
		IAircraftEngine engine;

		public Alternator(IAircraftSystems aircraftSystems, IAircraftEngine engine)
			: base(aircraftSystems)
		{
			Engine = engine;
		}

		private IAircraftEngine Engine
		{
			set
			{
				engine = value;
			}
		}

		/// <summary>
		/// Switched on, it gives (a load below zero) while its engine runs.
		/// </summary>
		public override void OnPowerOn()
        {
			Update(0);
        }

        public override void OnPowerOff()
        {
			ElectricalLoad = 0;
        }

		public override void Update(float dt)
		{
			ElectricalLoad = IsOn && engine.State == EngineState.Running ? -1400 : 0;
			base.Update(dt);
		}
	}
}
