using Alvatec.Framework;
using Alvatec.InfiniteRunway.Core;

using Microsoft.Xna.Framework;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// Replay page with playback status and a tune slider that snaps back to its middle.
    /// </summary>
    public class ReplayPage : HUDPageBase
    {
        private Canvas replayPanel;
        private TextBlock replayStatusTextBlock;
        private MiddleSnapSlider replayTuneSlider;

        public ReplayPage()
        {
        }

        public override void Update(float p)
        {
        }
    }
}
