/*
 * Records a flight as a list of key frames drawn from a reusable pool. AddKeyFrame fills the next
 * pool frame with the core aircraft's state, the axis values and the commands gathered since the
 * last frame. It then appends the frame, updates TotalTime and Duration, and tells the replay
 * manager. The first currentPoolIndex pool entries are the recorded frames in order. Past
 * MaxKeyFrames, the oldest frame is rotated to the pool's end and reused. RemoveKeys cuts the
 * recording back, and Destroy empties it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alvatec.InfiniteRunway.Core;

namespace Alvatec.InfiniteRunway
{
    public class RecordedSession
    {
        private List<FlightKeyFrame> keyFramePool;
        protected List<SimulatorCommand> executedCommands;
        private ReplayManager replayManager;

        /// <summary>
        /// 36000, sixty times the 600 frames made up front.
        /// </summary>
        private int MaxKeyFrames;

        private int currentPoolIndex;

        private string name;
        private List<FlightKeyFrame> keyFrames;

        public Guid AircraftID { get; set; }

        public TimeSpan Duration { get; set; }

        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        public Coordinate StartLocation { get; set; }

        public List<FlightKeyFrame> KeyFrames
        {
            get { return this.keyFrames; }
            set { this.keyFrames = value; }
        }

        public TimeSpan TotalTime { get; set; }

        public RecordedSession(ReplayManager replayManager)
        {
            this.replayManager = replayManager;
            this.MaxKeyFrames = 36000;
            this.executedCommands = new List<SimulatorCommand>();
            this.keyFrames = new List<FlightKeyFrame>();
            this.CreateKeyFramePool();
        }

        /// <summary>
        /// A minute of frames is made up front; the pool grows a frame at a time after that.
        /// </summary>
        private void CreateKeyFramePool()
        {
            this.keyFramePool = new List<FlightKeyFrame>();
            this.currentPoolIndex = 0;
            for (int i = 0; i < 600; i++)
                this.AddKeyFrameToPool();
        }

        private void AddKeyFrameToPool()
        {
            this.keyFramePool.Add(new FlightKeyFrame { Properties = new Dictionary<int, object>() });
        }

        internal void AddKeyFrame(long time)
        {
            var core = InfiniteRunwayCore.Instance;
            // Without an aircraft no frame is taken, and the gathered commands wait for the next
            // frame.
            if (core == null || core.Aircraft == null)
                return;

            // Past the most frames kept, the oldest frame is taken for the new one.
            if (this.keyFrames.Count >= this.MaxKeyFrames)
            {
                this.keyFramePool.Add(this.keyFramePool[0]);
                this.keyFramePool.RemoveAt(0);
                this.keyFrames.RemoveAt(0);
                // The frame list shrank by one, so the next free pool slot moves back one. The
                // loop then renumbers the remaining frames from 0.
                this.currentPoolIndex--;
                for (int i = 0; i < this.keyFrames.Count; i++)
                    this.keyFrames[i].Index = i;
            }
            // Grows the pool by one frame when every existing frame is in use.
            if (this.currentPoolIndex >= this.keyFramePool.Count)
                this.AddKeyFrameToPool();

            FlightKeyFrame keyFrame = this.keyFramePool[this.currentPoolIndex++];
            keyFrame.Time = time;
            keyFrame.Index = this.keyFrames.Count;
            keyFrame.AircraftState = core.Aircraft.SaveState();
            keyFrame.AxisValues = core.FlightCommands.Axes.Select(a => a.Value).ToArray();
            // The array is a copy, so clearing the list leaves the frame's commands intact.
            keyFrame.Commands = this.executedCommands.ToArray();
            this.executedCommands.Clear();
            this.keyFrames.Add(keyFrame);
            // Measured from the oldest kept frame; with the first frame at 0 and this one at
            // 50,000,000 ticks, the result is 5 s.
            this.TotalTime = TimeSpan.FromTicks(time - this.keyFrames[0].Time);
            this.Duration = this.TotalTime;
            this.replayManager.OnRecordKeyFrame(keyFrame);
        }

        internal void Destroy()
        {
            this.keyFrames.Clear();
            this.keyFramePool.Clear();
            this.currentPoolIndex = 0;
        }

        internal void RemoveKeys(int fromIndex)
        {
            // A fromIndex at or beyond the frame count changes nothing.
            if (fromIndex >= this.keyFrames.Count)
                return;
            this.keyFrames.RemoveRange(fromIndex, this.keyFrames.Count - fromIndex);
            // Removed frames stay in the pool after the kept ones and are reused next; with 10
            // frames and fromIndex 4, the next frame reuses pool entry 4.
            this.currentPoolIndex = this.keyFrames.Count;
            this.TotalTime = this.keyFrames.Count == 0 ? TimeSpan.Zero : TimeSpan.FromTicks(this.keyFrames[this.keyFrames.Count - 1].Time - this.keyFrames[0].Time);
            this.Duration = this.TotalTime;
        }
    }
}
