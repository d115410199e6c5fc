/*
 * The Live setup menu: a MenuPageBase given the caller's file and play mode, with no behaviour of
 * its own.
 */
using InfiniteFlight.DataTypes;
using Alvatec.InfiniteRunway.Cloud;
using Alvatec.InfiniteRunway.Utils;

namespace Alvatec.InfiniteRunway
{
    public class MultiplayerMenuPage : MenuPageBase
    {
        public MultiplayerMenuPage(string file, PlayMode playMode)
            : base(file, playMode)
        {
        }

        public override void OnNavigatedTo()
        {
            base.OnNavigatedTo();
        }
    }
}
