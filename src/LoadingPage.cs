using Alvatec.Framework;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// Shown while a flight loads: it gets the play mode and the situation chosen in the setup menu.
    /// </summary>
    public class LoadingPage : PageBase
    {
        public LoadingPage(PlayMode playMode, Situation situation)
        {
            PlayMode = playMode;
            Situation = situation;
        }

        public LoadingPage(Situation situation)
            : this(PlayMode.Multiplayer, situation)
        {
        }

        public PlayMode PlayMode { get; private set; }
        public Situation Situation { get; private set; }
    }
}
