namespace Alvatec.InfiniteRunway.Core
{
    /// <summary>
    /// Engine model with its own per-frame update.
    /// </summary>
    public class CFM56_5B3 : JetEngine
    {
        public override void Update(float dt)
        {
        }
    }
}
