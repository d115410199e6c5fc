/*
 * Replay controls at the bottom of the screen: a status line, a position slider and a row of
 * buttons. The buttons cover play or pause, slower, faster, a tune slider, stop and fly on from
 * here. Every action goes straight to the core's replay manager, read afresh each time. Update
 * writes the status and play button text each frame and moves the position slider, except while a
 * finger is seeking. Dragging the slider seeks the replay through the manager.
 */
using System;
using Alvatec.Framework;
using Alvatec.InfiniteRunway.Core;
using Alvatec.InfiniteRunway.UI;

using Microsoft.Xna.Framework;

namespace Alvatec.InfiniteRunway
{
    public class ReplayPage : HUDPageBase
    {
        private Canvas replayPanel;
        private TextBlock replayStatusTextBlock;
        private MiddleSnapSlider replayTuneSlider;
        private readonly Slider progressSlider = new Slider { Margin = new Margin(8, 8) };
        private readonly Button playButton = new Button(Strings.BtnPause, false) { Margin = new Margin(8, 8) };
        private bool seeking;

        /// <summary>
        /// At the bottom: the status and the position along the flight, which a finger can move;
        /// under them play or pause, slower, faster, the tune slider that winds back and forth
        /// as far as it is drawn, stop and flying on from the point shown.
        /// </summary>
        public ReplayPage()
        {
            // The page shows only while a replay plays.
            VisibleMode = PlayState.Replay;
            ColumnDefinitions.Add(new ColumnDefinition(0f, 1f));
            RowDefinitions.Add(new RowDefinition(0f, 1f) { HasStar = true });
            RowDefinitions.Add(new RowDefinition(140f, 0f));

            replayPanel = new Canvas();
            replayPanel.ColumnDefinitions.Add(new ColumnDefinition(130f, 0f));
            replayPanel.ColumnDefinitions.Add(new ColumnDefinition(130f, 0f));
            replayPanel.ColumnDefinitions.Add(new ColumnDefinition(130f, 0f));
            replayPanel.ColumnDefinitions.Add(new ColumnDefinition(0f, 1f, true));
            replayPanel.ColumnDefinitions.Add(new ColumnDefinition(130f, 0f));
            replayPanel.ColumnDefinitions.Add(new ColumnDefinition(170f, 0f));
            replayPanel.RowDefinitions.Add(new RowDefinition(70f, 0f));
            replayPanel.RowDefinitions.Add(new RowDefinition(70f, 0f));
            AddChild(0, 1, replayPanel);

            replayStatusTextBlock = new TextBlock { Margin = new Margin(8, 8), VerticalTextAlignment = VerticalAlignment.Center };
            replayPanel.AddChild(0, 0, 2, 1, replayStatusTextBlock);
            // Position from 0 (start) to 1 (end) in 1000 steps.
            progressSlider.SetTicks(1000, 0, 1);
            progressSlider.SliderPositionChanged += (sender, e) =>
            {
                // Seeking stays on from the first drag until the finger lifts, so Update does not
                // fight the finger for the slider.
                seeking = true;
                Replay.SetProgress((float)progressSlider.Value, false);
            };
            progressSlider.FingerReleased += (sender, e) => seeking = false;
            replayPanel.AddChild(2, 0, 4, 1, progressSlider);

            playButton.ButtonClicked += (sender, e) =>
            {
                if (Replay.IsPaused)
                    Replay.ResumePlay();
                else
                    Replay.Pause();
            };
            replayPanel.AddChild(0, 1, playButton);
            var slowerButton = new Button(Strings.BtnSlower, false) { Margin = new Margin(8, 8) };
            slowerButton.ButtonClicked += (sender, e) => Replay.DecreaseReplaySpeed();
            replayPanel.AddChild(1, 1, slowerButton);
            var fasterButton = new Button(Strings.BtnFaster, false) { Margin = new Margin(8, 8) };
            fasterButton.ButtonClicked += (sender, e) => Replay.IncreaseReplaySpeed();
            replayPanel.AddChild(2, 1, fasterButton);
            replayTuneSlider = new MiddleSnapSlider { Margin = new Margin(8, 8) };
            // The tune slider snaps back to the middle. Its value times 8 is the seek speed; for
            // example, half way to one side gives 4 and the full opposite side −8.
            replayTuneSlider.ValueChanged += (sender, e) => Replay.SeekSpeed = (float)replayTuneSlider.Value * 8;
            replayPanel.AddChild(3, 1, replayTuneSlider);
            var stopButton = new Button(Strings.BtnStop, false) { Margin = new Margin(8, 8) };
            stopButton.ButtonClicked += (sender, e) => Replay.Stop();
            replayPanel.AddChild(4, 1, stopButton);
            var flyButton = new Button(Strings.BtnFlyFromHere, true) { Margin = new Margin(8, 8) };
            // Switching to the record state flies on from the frame shown.
            flyButton.ButtonClicked += (sender, e) => Replay.PlayState = PlayState.Record;
            replayPanel.AddChild(5, 1, flyButton);
        }

        private static ReplayManager Replay
        {
            // Read through the core each time, so it follows whatever manager the core holds.
            get { return InfiniteRunwayCore.Instance.ReplayManager; }
        }

        /// <summary>
        /// The status and the position follow the replay, unless a finger moves the position.
        /// </summary>
        public override void Update(float p)
        {
            base.Update(p);
            var replay = InfiniteRunwayCore.Instance == null ? null : Replay;
            // No core, no session or no current key frame leaves the controls as they were.
            if (replay == null || replay.CurrentSession == null || replay.CurrentKeyFrame == null)
                return;
            var keyFrames = replay.CurrentSession.KeyFrames;
            // Time played is the current key frame's ticks minus the first key frame's.
            var time = TimeSpan.FromTicks(replay.CurrentKeyFrame.Time - keyFrames[0].Time);
            replayStatusTextBlock.Text = string.Format(Strings.ReplayStatusFormat, replay.IsPaused ? Strings.ReplayPaused : Strings.ReplayPlaying,
                replay.FinalReplaySpeed, time, replay.CurrentSession.TotalTime);
            playButton.Text = replay.IsPaused ? Strings.BtnPlay : Strings.BtnPause;
            // The slider follows the replay only while no finger is seeking.
            if (!seeking)
                progressSlider.Value = replay.ProgressPercentage;
        }
    }
}
