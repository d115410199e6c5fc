using System;
using System.Diagnostics;

namespace Alvatec.InfiniteRunway.Utils
{
    /// <summary>
    /// The parts of the program a debug line comes from.
    /// </summary>
    [Flags]
    public enum DebugFlags
    {
        Network = 1,
        Cloud = 2,
        Lifecycle = 4,
        Purchase = 8,
    }

    /// <summary>
    /// Debug lines go to the trace log, marked with the parts they come from.
    /// </summary>
    public static class DebugUtil
    {
        public static void WriteLine(DebugFlags flags, string format, params object[] args)
        {
            Trace.WriteLine(args.Length == 0 ? format : string.Format(format, args), flags.ToString());
        }
    }

    /// <summary>
    /// Events worth keeping, written to the trace log with their level and source.
    /// </summary>
    public class EventLog
    {
        public void LogEvent(TraceLevel level, string source, string message)
        {
            Trace.WriteLine(source + ": " + message, level.ToString());
        }
    }
}
