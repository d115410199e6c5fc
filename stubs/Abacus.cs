// Stand-in for the analytics service the program reports its events to: each event is written to
// the trace log instead of being sent.
using System.Diagnostics;

namespace Alvatec.InfiniteRunway
{
    public static class Abacus
    {
        public static void ReportEvent(string name)
        {
            ReportEvent(name, false);
        }

        public static void ReportEvent(string name, bool timed)
        {
            Trace.WriteLine("Analytics event: " + name);
        }
    }
}
