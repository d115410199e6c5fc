using Alvatec.Framework;

namespace Alvatec.InfiniteRunway
{
    public class AutopilotPage : FlightControlsPageBase
    {
        private Button altButton;
        private Button hdgButton;
        private Button speedButton;
        private Button vsButton;
    }
}
