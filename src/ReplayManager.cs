using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using InfiniteFlight.DataTypes;
using InfiniteFlight;
using Alvatec.InfiniteRunway.Core;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// Defines a class that will manage recording and playing.  All data in the application is recorded
    /// using the recording manager, this class needs to just update it with information about the aircraft
    /// and it handles all of the recording and timing, selectively picking key frames as the data changes.
    /// </summary>
    public class ReplayManager
    {
        /// <summary>
        /// Starting with an empty delegate means the event always has at least one handler, so it
        /// can be raised without a null check.
        /// </summary>
        public event EventHandler<KeyFrameRecordEventArgs> RecordKeyFrame = delegate { };

        /// <summary>
        /// Updates the interval that should be used when recording data.  10 times per second
        /// </summary>
        private const float UpdateInterval = 0.10f;  

        /// <summary>
        /// Events simulated.
        /// </summary>
        private long currentTime;

        /// <summary>
        /// The delta time.
        /// </summary>
        private float deltaTime = 0;

        /// <summary>
        /// State of the record manager.
        /// </summary>
        private PlayState playState;

        /// <summary>
        /// Defines the previously simulated key frame.
        /// </summary>
        private FlightKeyFrame previousKeyFrame;

        /// <summary>
        /// Occurs when playback state changes.
        /// </summary>
        public event EventHandler PlaybackStateChanged = delegate { };

        /// <summary>
        /// Occurs when play state changes.
        /// </summary>
        public event EventHandler PlayStateChanged = delegate { };

        /// <summary>
        /// Occurs when current key frame changes.
        /// </summary>
        public event EventHandler CurrentKeyFrameChanged = delegate { };

        /// <summary>
        /// The time.
        /// </summary>
        private float time;

        /// <summary>
        /// Gets or sets the current time.
        /// </summary>
        /// <value>
        /// The current time.
        /// </value>
        public long CurrentTime
        {
            get { return currentTime; }
            set { currentTime = value; }
        }

        /// <summary>
        /// Gets the delta time.
        /// </summary>
        /// <value>
        /// The delta time.
        /// </value>
        public float DeltaTime
        {
            // Time carried over from the last update, used to space recordings at the fixed 0.1
            // second interval.
            get { return deltaTime; }
        }

        /// <summary>
        /// Defines whether to AutoPlay or not
        /// </summary>
        protected bool autoPlay = false;


        /// <summary>
        /// Position of the current key frame in the session being replayed.
        /// </summary>
        private int currentIndex; 

        /// <summary>
        /// The current session.
        /// </summary>
        private RecordedSession currentSession;

        /// <summary>
        /// The current key frame.
        /// </summary>
        private FlightKeyFrame currentKeyFrame;

        /// <summary>
        /// The next key frame.
        /// </summary>
        private FlightKeyFrame nextKeyFrame;

        /// <summary>
        /// The seek speed.
        /// </summary>
        private float seekSpeed;

        /// <summary>
        /// The play speed.
        /// </summary>
        private float playSpeed;

        /// <summary>
        /// Whether replay is disabled.
        /// </summary>
        private bool disabled;

        /// <summary>
        /// The key frame ratio.
        /// </summary>
        private float keyFrameRatio;

        /// <summary>
        /// Gets or sets the state of the play.
        /// </summary>
        /// <value>
        /// The state of the play.
        /// </value>
        public PlayState PlayState
        {
            get { return playState; }
            set
            {
                if (playState == value)
                    return;
                var aircraft = InfiniteRunwayCore.Instance.Aircraft;
                var axes = InfiniteRunwayCore.Instance.FlightCommands.Axes;
                if (value == PlayState.Replay)
                {
                    // The controls take the recorded values; how each was held before is kept.
                    axisOverrideState = axes.Select(a => a.Override).ToList();
                    time = 0;
                    SetKeyFrame(0);
                }
                else if (playState == PlayState.Replay)
                {
                    // Flying on from the frame shown: what was recorded after it is dropped.
                    currentSession.RemoveKeys(currentIndex + 1);
                    for (int i = 0; i < axes.Count && i < axisOverrideState.Count; i++)
                        axes[i].Override = axisOverrideState[i];
                    aircraft.RestoreState(currentKeyFrame.AircraftState);
                    currentTime = currentKeyFrame.Time;
                    deltaTime = 0;
                    isPaused = false;
                    seekSpeed = 0;
                }
                playState = value;
                PlayStateChanged(this, EventArgs.Empty);
            }
        }


        /// <summary>
        /// Gets or sets the current session.
        /// </summary>
        /// <value>
        /// The current session.
        /// </value>
        public RecordedSession CurrentSession
        {
            get { return currentSession; }
            set { currentSession = value; }
        }

        /// <summary>
        /// Gets or sets the current key frame.
        /// </summary>
        /// <value>
        /// The current key frame.
        /// </value>
        public FlightKeyFrame CurrentKeyFrame
        {
            get { return currentKeyFrame; }
            set { currentKeyFrame = value; }
        }

        /// <summary>
        /// Gets or sets the next key frame.
        /// </summary>
        /// <value>
        /// The next key frame.
        /// </value>
        public FlightKeyFrame NextKeyFrame
        {
            get { return nextKeyFrame; }
            set { nextKeyFrame = value; }
        }

        public int CurrentIndex
        {
            get { return currentIndex; }
            set { currentIndex = value; }
        }


        /// <summary>
        /// Gets a value indicating whether this instance is paused.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is paused; otherwise, <c>false</c>.
        /// </value>
        public bool IsPaused
        {
            get { return isPaused; }
            set { isPaused = value; }
        }

        /// <summary>
        /// Gets or sets the seek speed.
        /// </summary>
        /// <value>
        /// The seek speed.
        /// </value>
        public float SeekSpeed
        {
            get { return seekSpeed; }
            set { seekSpeed = value; }
        }


        /// <summary>
        /// Gets or sets the play speed.
        /// </summary>
        /// <value>
        /// The play speed.
        /// </value>
        public float PlaySpeed
        {
            get { return playSpeed; }
            set { playSpeed = value; }
        }

        /// <summary>
        /// Gets the final replay speed.
        /// </summary>
        /// <value>
        /// The final replay speed.
        /// </value>
        public float FinalReplaySpeed
        {
            // Seeking, the tune slider's speed; else the play speed, nothing while paused.
            get { return seekSpeed != 0 ? seekSpeed : isPaused ? 0 : playSpeed; }
        }

        /// <summary>
        /// Sets a value indicating whether replay is disabled.
        /// </summary>
        public bool Disabled
        {
            get { return disabled; }
            set { disabled = value; }
        }

        /// <summary>
        /// The axis override state.
        /// </summary>
        private List<bool> axisOverrideState = new List<bool>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ReplayManager"/> class.
        /// </summary>
        public ReplayManager()
        {
            playState = PlayState.Record;
            playSpeed = 1;
        }

        /// <summary>
        /// Pauses the recording mechanism by defining the state as paused, records will not be recorded during paused.
        /// </summary>
        internal void PauseRecording()
        {
            isPaused = true;
        }

        /// <summary>
        /// Destroys this instance.
        /// </summary>
        public void Destroy()
        {
            var aircraft = InfiniteRunwayCore.Instance == null ? null : InfiniteRunwayCore.Instance.Aircraft;
            if (aircraft != null)
                aircraft.AircraftPositionReset -= Aircraft_AircraftPositionReset;
            if (currentSession != null)
                currentSession.Destroy();
            currentSession = null;
        }

        /// <summary>
        /// Starts the session.
        /// </summary>
        public void StartSession()
        {
            var core = InfiniteRunwayCore.Instance;
            currentSession = new RecordedSession(this);
            currentSession.Name = core.Aircraft.DataModel.Name;
            currentSession.StartLocation = core.Aircraft.State.Location;
            core.Aircraft.AircraftPositionReset += Aircraft_AircraftPositionReset;
            playState = PlayState.Record;
            isPaused = false;
            ResetRecording();
        }

        private void Aircraft_AircraftPositionReset(object sender, EventArgs e)
        {
            ResetRecording();
        }


        /// <summary>
        /// Resets the recording.
        /// </summary>
        public void ResetRecording()
        {
            currentSession.RemoveKeys(0);
            currentTime = 0;
            deltaTime = 0;
            currentIndex = 0;
        }

        /// <summary>
        /// The progress percentage.
        /// </summary>
        private float progressPercentage = 0;

        /// <summary>
        /// Updates the specified dt.
        /// </summary>
        /// <param name="dt">The dt.</param>
        public void Update(float dt)
        {
            if (disabled || currentSession == null)
                return;
            if (playState == PlayState.Record)
            {
                // A frame each interval of flown time; none while the flight or recording is paused.
                if (isPaused || InfiniteRunwayCore.Instance.IsPaused)
                    return;
                deltaTime += dt;
                while (deltaTime >= UpdateInterval)
                {
                    deltaTime -= UpdateInterval;
                    currentTime += TimeSpan.FromSeconds(UpdateInterval).Ticks;
                    currentSession.AddKeyFrame(currentTime);
                }
                return;
            }
            if (playState != PlayState.Replay)
                return;

            var keyFrames = currentSession.KeyFrames;
            float total = (keyFrames.Count - 1) * UpdateInterval;
            time = MathHelper.Clamp(time + dt * FinalReplaySpeed, 0, total);
            if (time >= total && !isPaused && seekSpeed == 0)
                Pause();
            SetKeyFrame((int)(time / UpdateInterval));
        }

        /// <summary>
        /// Sets the key frame to the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        private void SetKeyFrame(int index)
        {
            var keyFrames = currentSession.KeyFrames;
            if (keyFrames.Count == 0)
                return;
            index = MathHelper.Clamp(index, 0, keyFrames.Count - 1);
            bool changed = currentKeyFrame != keyFrames[index];
            currentIndex = index;
            currentKeyFrame = keyFrames[index];
            nextKeyFrame = keyFrames[Math.Min(index + 1, keyFrames.Count - 1)];
            keyFrameRatio = MathHelper.Clamp(time / UpdateInterval - index, 0, 1);
            progressPercentage = keyFrames.Count > 1 ? time / ((keyFrames.Count - 1) * UpdateInterval) : 0;

            // The aircraft goes between this frame and the next by the ratio, its controls with it.
            SavedAircraftState current = currentKeyFrame.AircraftState, next = nextKeyFrame.AircraftState;
            Vector3 scale, currentPosition, nextPosition;
            Quaternion currentRotation, nextRotation;
            current.Transformation.Decompose(out scale, out currentRotation, out currentPosition);
            next.Transformation.Decompose(out scale, out nextRotation, out nextPosition);
            Matrix transform = Matrix.CreateFromQuaternion(Quaternion.Slerp(currentRotation, nextRotation, keyFrameRatio));
            transform.Translation = Vector3.Lerp(currentPosition, nextPosition, keyFrameRatio);
            var state = new SavedAircraftState
            {
                Transformation = transform,
                VelocityVector = Vector3.Lerp(current.VelocityVector, next.VelocityVector, keyFrameRatio),
                AngularVelocity = Vector3.Lerp(current.AngularVelocity, next.AngularVelocity, keyFrameRatio),
                Throttle = MathHelper.Lerp(current.Throttle, next.Throttle, keyFrameRatio),
                FlapsIndex = current.FlapsIndex, GearState = current.GearState, IsBraking = current.IsBraking, SpoilersState = current.SpoilersState,
                WeatherState = current.WeatherState,
            };
            var core = InfiniteRunwayCore.Instance;
            core.Aircraft.RestoreState(state);
            // The readouts follow the replayed aircraft.
            core.Aircraft.UpdateAircraftState(0);
            var axes = core.FlightCommands.Axes;
            for (int i = 0; i < axes.Count && i < currentKeyFrame.AxisValues.Length; i++)
                axes[i].OverrideValue = MathHelper.Lerp(currentKeyFrame.AxisValues[i], nextKeyFrame.AxisValues[i], keyFrameRatio);
            if (changed)
                CurrentKeyFrameChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Sets the progress.
        /// </summary>
        /// <param name="percentage">The percentage.</param>
        internal void SetProgress(float percentage, bool pausePlayback)
        {
            if (playState != PlayState.Replay)
                return;
            int index = (int)(MathHelper.Clamp(percentage, 0, 1) * Math.Max(0, currentSession.KeyFrames.Count - 1));
            time = index * UpdateInterval;
            SetKeyFrame(index);
            if (pausePlayback)
                Pause();
        }

        /// <summary>
        /// Sets the replay speed.
        /// </summary>
        /// <param name="speed">The speed.</param>
        internal void Play(float speed)
        {
            if (currentSession == null || currentSession.KeyFrames.Count == 0)
                return;
            PlaySpeed = speed;
            PlayState = PlayState.Replay;
            isPaused = false;
            PlaybackStateChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Begins playback again at full speed, must have called play on a session first.
        /// </summary>
        internal void ResumePlay()
        {
            playSpeed = 1;
            isPaused = false;
            PlaybackStateChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Stops the playback, returns the aircraft to its starting position.
        /// </summary>
        internal void Stop()
        {
            if (playState != PlayState.Replay)
                return;
            time = Math.Max(0, currentSession.KeyFrames.Count - 1) * UpdateInterval;
            SetKeyFrame(currentSession.KeyFrames.Count - 1);
            PlayState = PlayState.Record;
            PlaybackStateChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Sets the playback percentage, from 0 to 1 percentage.
        /// </summary>
        public float ProgressPercentage
        {
            get { return progressPercentage; }
            set { progressPercentage = value; }
        }

        /// <summary>
        /// Sets the key frame ratio.
        /// </summary>
        public float KeyFrameRatio
        {
            get { return keyFrameRatio; }
            set { keyFrameRatio = value; }
        }


        /// <summary>
        /// Raises the <see cref="E:RecordKeyFrame" /> event.
        /// </summary>
        /// <param name="keyFrame">The key frame.</param>
        internal void OnRecordKeyFrame(FlightKeyFrame keyFrame)
        {
            totalSize = currentSession.KeyFrames.Count;
            RecordKeyFrame(this, new KeyFrameRecordEventArgs { KeyFrame = keyFrame });
        }

        /// <summary>
        /// Pauses this instance.
        /// </summary>
        internal void Pause()
        {
            isPaused = true;
            PlaybackStateChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Decreases the replay speed.
        /// </summary>
        internal void DecreaseReplaySpeed()
        {
            playSpeed = Math.Max(0.25f, playSpeed / 2);
            PlaybackStateChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Increases the replay speed.
        /// </summary>
        internal void IncreaseReplaySpeed()
        {
            playSpeed = Math.Min(8f, playSpeed * 2);
            PlaybackStateChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// The is paused.
        /// </summary>
        private bool isPaused = false;

        /// <summary>
        /// The total size.
        /// </summary>
        private int totalSize = 0;

        /// <summary>
        /// Sets TotalSize
        /// </summary>
        public int TotalSize
        {
            get { return totalSize; }
            set { totalSize = value; }
        }
    }
}
