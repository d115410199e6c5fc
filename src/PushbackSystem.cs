using System;
using Alvatec.InfiniteRunway.Core;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// Static and process-wide, so only one pushback can exist at a time, shared across all
    /// aircraft.
    /// </summary>
    public static class PushbackSystem
    {
        static PIDController controller;
        static PushbackState pushbackState;

        public static event EventHandler PushbackStarted;
        public static event EventHandler PushbackStopped;

        public static PushbackState PushbackState
        {
			set { }
        }

        public static void StartPushback()
        {
        }

        /// <summary>
        /// Unlike StopPushback, this only asks for a stop. PushbackStopped is meant to follow once
        /// the stop completes.
        /// </summary>
        public static void RequestPushbackStop()
        {
        }

        public static void StopPushback()
        {
        }

        /// <summary>
        /// The method is spelled Udpate, and callers must use this exact name.
        /// </summary>
        public static void Udpate(float dt)
        {
        }

        public static void Render()
        {
        }
    }
}
