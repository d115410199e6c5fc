using Microsoft.Xna.Framework;

namespace Alvatec.InfiniteRunway.Core
{
	/// <summary>
	/// A jet engine with an afterburner: the last part of the throttle's travel lights it, adding
	/// up to half the dry thrust for three times the fuel.
	/// </summary>
	public class GenericFighterJetEngine : GenericJetEngine
	{
		private const float AfterburnerThrottle = 0.9f;

		public GenericFighterJetEngine(IAircraftSystems aircraftSystems, EngineDefinition definition)
			: base(aircraftSystems, definition)
		{
		}

		public override void Update(float dt)
		{
			base.Update(dt);
			float burner = MathHelper.Clamp((ThrottleLeverPosition - AfterburnerThrottle) / (1 - AfterburnerThrottle), 0, 1);
			if (State != EngineState.Running || burner <= 0) return;
			float extra = Thrust * 0.5f * burner;
			if (!BurnFuel(FuelFlow * 2 * burner * dt / 3600)) return;
			Thrust += extra;
			ApplyThrust(extra);
		}
	}
}
