using System;
using System.Collections.Generic;
using Alvatec.InfiniteRunway.Core;

namespace Alvatec.InfiniteRunway
{
    public class RecordedSession
    {
        private List<FlightKeyFrame> keyFramePool;
        protected List<SimulatorCommand> executedCommands;
        private ReplayManager replayManager;

        private int MaxKeyFrames;

        /// <summary>
        /// Position within keyFramePool of the next frame to reuse when recording, so frames are
        /// recycled instead of allocated.
        /// </summary>
        private int currentPoolIndex;

        private string name;
        private List<FlightKeyFrame> keyFrames;

        public Guid AircraftID
        {
            set
            {
            }
        }

        public TimeSpan Duration
        {
            set
            {
            }
        }

        public string Name
        {
            set
            {
            }
        }

        public Coordinate StartLocation
        {
            set
            {
            }
        }

        public List<FlightKeyFrame> KeyFrames
        {
            set
            {
            }
        }

        public TimeSpan TotalTime
        {
            set
            {
            }
        }

        /// <summary>
        /// A session records key frames for replay through the given ReplayManager.
        /// </summary>
        public RecordedSession(ReplayManager replayManager)
        {
        }

        private void CreateKeyFramePool()
        {
        }

        private void AddKeyFrameToPool()
        {
        }

        /// <summary>
        /// Time is a long tick value taken in by the key frame stored at this point.
        /// </summary>
        internal void AddKeyFrame(long time)
        {
        }

        internal void Destroy()
        {
        }

        /// <summary>
        /// Drops recorded frames from fromIndex onward.
        /// </summary>
        internal void RemoveKeys(int fromIndex)
        {
        }
    }
}
