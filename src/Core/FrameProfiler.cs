/*
 * Holds profiling state for named blocks of code. It keeps a dictionary of FrameWatch timings
 * keyed by name, which Frames exposes, along with a stack of watches, CPU samples, dump lists and
 * the frame counter that FrameIndex exposes. A dictionary key is unique, so frames holds at most
 * one FrameWatch for each name passed to Start and Stop.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Alvatec.InfiniteRunway.Core
{
    public class FrameProfiler
    {
        Dictionary<string, int> channels;
        Dictionary<string, FrameWatch> frames;
        List<string> dumps;
        Dictionary<string, double> dumpsAverage;
        Stack<FrameWatch> stack;
        List<int> cpuSamples;
        long frameIndex;

        public long FrameIndex
        {
            get
            {
                return frameIndex;
            }
        }

        long stackIndex;

        bool dumped;
        bool flagReset;

        public void Clear()
        {
        }

        public void Start(string name)
        {
        }

        public void Stop(string name)
        {
        }

        public void SampleCPU()
        {
        }

        public void Reset()
        {
        }

        /// <summary>
        /// Returns the dictionary itself, not a copy, so callers see and can change the profiler's
        /// own entries.
        /// </summary>
        public Dictionary<string, FrameWatch> Frames
        {
            get
            {
                return frames;
            }
        }

        void PrivateReset()
        {
        }

        public void DumpOne(string name, int maxNameLength = 0)
        {
        }

        List<FrameWatch> dumpList;

        public void DumpAll(string rootName = null, int percentageMinimum = 0, int maxNameLength = 0, int maxEntryCount = 0)
        {
        }

        List<string> Dumps
        {
            get
            {
                return dumps;
            }
        }

        public void Output(string channel, int delay, bool screen)
        {
        }
    }
}
