using Alvatec.Framework;

namespace Alvatec.InfiniteRunway.Core
{
    /// <summary>
    /// Engine model with its own per-frame update.
    /// </summary>
    public class CFM56_5B3 : JetEngine
    {
        /// <summary>
        /// A high bypass fan, spooling from idle to take-off thrust in about five seconds.
        /// </summary>
        public CFM56_5B3(IAircraftSystems aircraftSystems, EngineDefinition definition)
            : base(aircraftSystems, definition)
        {
            velocityToMaxThrustInterpolator = new TableInterpolator(new float[] { 0, 100, 250 }, new float[] { 1f, 0.72f, 0.58f });
            powerInterpolator = new TableInterpolator(new float[] { 20, 60, 80, 90, 100 }, new float[] { 0.04f, 0.2f, 0.5f, 0.72f, 1f });
        }

        public override void Update(float dt)
        {
            // The fan's own tables, set above, shape its thrust; it spools and burns fuel as any jet.
            base.Update(dt);
        }
    }
}
