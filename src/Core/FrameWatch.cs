/*
 * Keeps timing figures for one named block of code. It holds raw Stopwatch ticks for the current
 * run along with running sums and deltas, and millisecond minimum, maximum, sum and average. It
 * also keeps the frame and stack indexes passed to Start. Started and Stopped expose two flags,
 * and CurMS converts the current ticks to milliseconds each time it is read.
 */
using System.Diagnostics;

namespace Alvatec.InfiniteRunway.Core
{
    /// <summary>
    /// FrameWatch class provides values and statistics for a named block
    /// </summary>

    public class FrameWatch
    {
        string name;
        string output;
        long curTicks;
        long sumTicks;
        long prevTicks;
        long curDeltaTicks;
        long sumDeltaTicks;

        long frameIndex;
        long stackIndex;
        long sampleIndex;
        
        double minMS;
        double maxMS;
        double sumMS;
        double avgMS;
        double maxDeltaMS;

        bool started;
        bool stopped;

        
        public bool Started
        {
            get
            {
                return started;
            }
        }

        
        public bool Stopped
        {
            get
            {
                return stopped;
            }
        }

        /// <summary>
        /// Contructs a FrameWatch by name
        /// </summary>
        
        public FrameWatch( string name)
        {
        }

        public string Name
        {
            get
            {
                return name;
            }
        }

        public double SumMS
        {
            get
            {
                return sumMS;
            }
        }

        public double AvgMS
        {
            get
            {
                return avgMS;
            }
        }

        public long StackIndex
        {
            get
            {
                return stackIndex;
            }
        }

        public long FrameIndex
        {
            get
            {
                return frameIndex;
            }
        }

        public double CurMS
        {
            get
            {
                // Ticks divided by Stopwatch.Frequency give seconds, and times 1000 give
                // milliseconds. With a frequency of 10,000,000 ticks per second, 25,000 ticks read
                // as 2.5 ms. The cast to double keeps the fraction that integer division would
                // drop.
                return curTicks / (double)Stopwatch.Frequency * 1000;
            }
        }

        /// <summary>
        ///  Reset the profile to start over
        /// </summary>

        public void Reset()
        {
        }

        /// <summary>
        ///  Mark the start time of the profile
        /// </summary>

        public void Start(long frameIndex, long stackIndex)
        {
        }

        /// <summary>
        ///  Mark the stop time of the profile
        /// </summary>

        public void Stop()
        {
        }

        public void Dump(string nameFormat, double total = 0)
        {
        }
    }
}
