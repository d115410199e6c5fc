using System;
using System.Collections.Generic;
using Alvatec.InfiniteRunway.Core;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// One recorded instant of a flight: saved aircraft state, control axis values, properties and
    /// the commands executed at that time.
    /// </summary>
    public class FlightKeyFrame
    {
        private SavedAircraftState aircraftState;
        private float[] axisValues;
        private Dictionary<int, object> properties;
        private long time;
        private SimulatorCommand[] commands;
        /// <summary>
        /// Position of this frame within the session's key frame list.
        /// </summary>
        private int index;

        public SavedAircraftState AircraftState
        {
            set
            {
            }
        }

        public float[] AxisValues
        {
            set
            {
            }
        }

        public Dictionary<int, object> Properties
        {
            set
            {
            }
        }

        public long Time
        {
            set
            {
            }
        }

        public FlightKeyFrame()
        {
        }

        public SimulatorCommand[] Commands
        {
            set
            {
            }
        }

        public int Index
        {
            set
            {
            }
        }
    }
}
