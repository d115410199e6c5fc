using System;
using Alvatec.InfiniteRunway.Core;
using Microsoft.Xna.Framework;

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

        /// <summary>
        /// The tug pushes at 1.5 m/s, through a controller that gives the push (m/s² of the
        /// aircraft's weight) for the difference in speed.
        /// </summary>
        public const float PushbackSpeed = 1.5f;

        public static PushbackState PushbackState
        {
			get { return pushbackState; }
			set { pushbackState = value; }
        }

        /// <summary>
        /// Only on the ground and at rest: the brakes let go and the tug starts pushing.
        /// </summary>
        public static void StartPushback()
        {
            var aircraft = InfiniteRunwayCore.Instance?.Aircraft;
            if (pushbackState != PushbackState.Stopped || aircraft == null || !aircraft.State.IsOnGround || aircraft.State.GroundSpeed > 0.5f)
                return;
            controller = new PIDController { Parameters = new PIDControllerDefinition { Kp = 1.5f, Ki = 0.5f, MaxI = 1, MaxOutput = 2, MinOutput = -2 } };
            controller.Reset();
            aircraft.IsBraking = false;
            aircraft.State.IsPushbackActive = true;
            pushbackState = PushbackState.Pushing;
            PushbackStarted?.Invoke(null, EventArgs.Empty);
        }

        /// <summary>
        /// Unlike StopPushback, this only asks for a stop. PushbackStopped is meant to follow once
        /// the stop completes.
        /// </summary>
        public static void RequestPushbackStop()
        {
            if (pushbackState == PushbackState.Pushing)
                pushbackState = PushbackState.Stopping;
        }

        public static void StopPushback()
        {
            if (pushbackState == PushbackState.Stopped)
                return;
            pushbackState = PushbackState.Stopped;
            var aircraft = InfiniteRunwayCore.Instance?.Aircraft;
            if (aircraft != null)
                aircraft.State.IsPushbackActive = false;
            PushbackStopped?.Invoke(null, EventArgs.Empty);
        }

        /// <summary>
        /// The tug holds the aircraft's speed backwards along its nose at the set speed, or brings
        /// it to rest once asked to stop, and then stops.
        /// </summary>
        public static void Update(float dt)
        {
            var aircraft = InfiniteRunwayCore.Instance?.Aircraft;
            if (pushbackState == PushbackState.Stopped || aircraft == null || dt <= 0)
                return;
            var state = aircraft.State;
            float speed = Vector3.Dot(state.WorldVelocityVector, aircraft.Physics.Transform.Forward);
            if (pushbackState == PushbackState.Stopping && Math.Abs(speed) < 0.05f)
            {
                StopPushback();
                return;
            }
            controller.TargetValue = pushbackState == PushbackState.Pushing ? -PushbackSpeed : 0;
            controller.CurrentValue = speed;
            controller.Update(dt);
            var force = Vector3.Forward * controller.Output * state.Weight;
            var origin = Vector3.Zero;
            aircraft.Physics.AddLocalForceAtLocalPosition(ref force, ref origin);
        }

        /// <summary>
        /// The tug is not drawn: the renderer stand-in has no model for it.
        /// </summary>
        public static void Render()
        {
        }
    }
}
