using System;
using System.Collections.Generic;
using System.Linq;
using Alvatec.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using InfiniteFlight.DataTypes;
using Alvatec.Scripting;
using InfiniteFlight.DataTypes.Lessons;
using InfiniteFlight.Enums;
using InfiniteFlight.Extensions;
using InfiniteFlight;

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
            set { }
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
            set { }
        }


        /// <summary>
        /// Gets or sets the current session.
        /// </summary>
        /// <value>
        /// The current session.
        /// </value>
        public RecordedSession CurrentSession
        {
            set { }
        }

        /// <summary>
        /// Gets or sets the current key frame.
        /// </summary>
        /// <value>
        /// The current key frame.
        /// </value>
        public FlightKeyFrame CurrentKeyFrame
        {
            set { }
        }

        /// <summary>
        /// Gets or sets the next key frame.
        /// </summary>
        /// <value>
        /// The next key frame.
        /// </value>
        public FlightKeyFrame NextKeyFrame
        {
            set { }
        }

        public int CurrentIndex
        {
            set { }
        }


        /// <summary>
        /// Gets a value indicating whether this instance is paused.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is paused; otherwise, <c>false</c>.
        /// </value>
        public bool IsPaused
        {
            set { }
        }

        /// <summary>
        /// Gets or sets the seek speed.
        /// </summary>
        /// <value>
        /// The seek speed.
        /// </value>
        public float SeekSpeed
        {
            set { }
        }


        /// <summary>
        /// Gets or sets the play speed.
        /// </summary>
        /// <value>
        /// The play speed.
        /// </value>
        public float PlaySpeed
        {
            set { }
        }

        /// <summary>
        /// Gets the final replay speed.
        /// </summary>
        /// <value>
        /// The final replay speed.
        /// </value>
        public float FinalReplaySpeed { get; }

        /// <summary>
        /// Sets a value indicating whether replay is disabled.
        /// </summary>
        public bool Disabled
        {
            set { }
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
        }

        /// <summary>
        /// Pauses the recording mechanism by defining the state as paused, records will not be recorded during paused.
        /// </summary>
        internal void PauseRecording()
        {
        }

        /// <summary>
        /// Destroys this instance.
        /// </summary>
        public void Destroy()
        {
        }

        /// <summary>
        /// Starts the session.
        /// </summary>
        public void StartSession()
        {
            
        }

        private void Aircraft_AircraftPositionReset(object sender, EventArgs e)
        {
            
        }


        /// <summary>
        /// Resets the recording.
        /// </summary>
        public void ResetRecording()
        {
            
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
            
        }

        /// <summary>
        /// Sets the key frame to the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        private void SetKeyFrame(int index)
        {
            
        }

        /// <summary>
        /// Sets the progress.
        /// </summary>
        /// <param name="percentage">The percentage.</param>
        internal void SetProgress(float percentage, bool pausePlayback)
        {
            
        }

        /// <summary>
        /// Sets the replay speed.
        /// </summary>
        /// <param name="p">The p.</param>
        internal void Play(float p)
        {
     
        }

        /// <summary>
        /// Begins playback again at full speed, must have called play on a session first.
        /// </summary>
        internal void ResumePlay()
        {
          
        }

        /// <summary>
        /// Stops the playback, returns the aircraft to its starting position.
        /// </summary>
        internal void Stop()
        {
            
        }

        /// <summary>
        /// Sets the playback percentage, from 0 to 1 percentage.
        /// </summary>
        public float ProgressPercentage
        {
            set { }
        }

        /// <summary>
        /// Sets the key frame ratio.
        /// </summary>
        public float KeyFrameRatio
        {
            set { }
        }


        /// <summary>
        /// Raises the <see cref="E:RecordKeyFrame" /> event.
        /// </summary>
        /// <param name="keyFrame">The key frame.</param>
        internal void OnRecordKeyFrame(FlightKeyFrame keyFrame)
        {
           
        }

        /// <summary>
        /// Pauses this instance.
        /// </summary>
        internal void Pause()
        {
            
        }

        /// <summary>
        /// Decreases the replay speed.
        /// </summary>
        internal void DecreaseReplaySpeed()
        {
 
        }

        /// <summary>
        /// Increases the replay speed.
        /// </summary>
        internal void IncreaseReplaySpeed()
        {
            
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
            set { }
        }
    }
}
