/*
 * Holds one recorded moment of a flight: the aircraft's saved state, control axis values, a
 * property map, the time, the commands executed since the previous frame, and the frame's place in
 * its recording. RecordedSession reuses these objects, overwriting the time, index, state, axes
 * and commands when a frame is recycled.
 */
using System;
using System.Collections.Generic;
using Alvatec.InfiniteRunway.Core;

namespace Alvatec.InfiniteRunway
{
    public class FlightKeyFrame
    {
        private SavedAircraftState aircraftState;
        private float[] axisValues;
        private Dictionary<int, object> properties;
        /// <summary>
        /// Measured in TimeSpan ticks; RecordedSession derives durations from differences of these
        /// values.
        /// </summary>
        private long time;
        private SimulatorCommand[] commands;
        /// <summary>
        /// The frame's position in the session's frame list, renumbered when the oldest frame is
        /// dropped.
        /// </summary>
        private int index;

        public SavedAircraftState AircraftState
        {
            get { return this.aircraftState; }
            set { this.aircraftState = value; }
        }

        public float[] AxisValues
        {
            get { return this.axisValues; }
            set { this.axisValues = value; }
        }

        public Dictionary<int, object> Properties
        {
            get { return this.properties; }
            set { this.properties = value; }
        }

        public long Time
        {
            get { return this.time; }
            set { this.time = value; }
        }

        public FlightKeyFrame()
        {
        }

        public SimulatorCommand[] Commands
        {
            get { return this.commands; }
            set { this.commands = value; }
        }

        public int Index
        {
            get { return this.index; }
            set { this.index = value; }
        }
    }
}
