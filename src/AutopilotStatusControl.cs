/*
 * Shows the autopilot's state in a five-row grid: a status line, then the target altitude,
 * vertical speed, heading and speed. The constructor builds the rows and subscribes to the
 * autopilot's four target-changed events, whose handlers only zero a counter for their target.
 * Render writes every row's text and colour, then advances all four counters. AddString uses a
 * counter under 60 to fade that row from the change colour back to white. Dispose removes the
 * subscriptions the constructor made.
 */
using System;
using System.Linq;
using Alvatec.Framework;
using Alvatec.InfiniteRunway.Core;
using Alvatec.InfiniteRunway.Utils;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Foundation;

namespace Alvatec.InfiniteRunway
{
    public class AutopilotStatusControl : Grid
    {
        private TextBlock statusTextBlock;
        private TextBlock speedTextBlock;
        private TextBlock altitudeTextBlock;
        private TextBlock vsTextBlock;
        private TextBlock headingTextBlock;
        private Autopilot autopilot;

        private int totalHeight;
        private int maxWidth;
        private int tmpMaxWidth;
        private int margin;

        private const string AutopilotOffString = "AUTOPILOT: OFF";
        private const string AutopilotString = "AUTOPILOT: ON";
        private const string AutopilotAltString = "{0}ft";
        private const string AutopilotHdgString = "{0}°";
        private const string AutopilotVSString = "{0}ft/mn";
        private const string AutopilotSpeedString = "{0}kts";

        private Color onColor;
        private Color offColor;
        private Color changeColor;
        private Color borderColor;

        /// <summary>
        /// Visible renders since each target last changed. Starting at 1000 keeps the rows from
        /// flashing when the control first appears.
        /// </summary>
        private int lastAltitudeChange;
        private int lastClimbRateChange;
        private int lastHeadingChange;
        private int lastSpeedChange;

        public AutopilotStatusControl() 
        {
            borderColor = new Color(0f, 0f, 0f, 0.5f);

            lastAltitudeChange = 1000;
            lastClimbRateChange = 1000;
            lastHeadingChange = 1000;
            lastSpeedChange = 1000;

            // The status row is 30 px and the four target rows are 25 px each, so the rows take
            // 130 px.
            var rowHeights = new int[]
            {
                30,
                25,
                25,
                25,
                25,
            };

            ColumnDefinitions.Add(new ColumnDefinition(0f, 1f));
            foreach (var rowHeight in rowHeights)
                RowDefinitions.Add(new RowDefinition(rowHeight, 0f));

            margin = 5;

            // 130 + 2 * 5 = 140 px, the background height while the autopilot is on.
            totalHeight = rowHeights.Sum() + 2 * margin;
            maxWidth = 150;
            tmpMaxWidth = maxWidth;

            onColor = new Color(1f, 1f, 1f, 1f);
            offColor = new Color(0.6f, 0.6f, 0.6f, 1);
            changeColor = new Color(51, 181, 229, 255);

            statusTextBlock = new TextBlock {
                Foreground = onColor,
                FontSize = 20,
            };

            speedTextBlock = new TextBlock {
                Foreground = offColor,
                FontSize = 20,
            };

            altitudeTextBlock = new TextBlock {
                Foreground = offColor,
                FontSize = 20,
            };

            vsTextBlock = new TextBlock {
                Foreground = offColor,
                FontSize = 20,
            };

            headingTextBlock = new TextBlock {
                Foreground = offColor,
                FontSize = 20
            };

            // On screen the rows run status, altitude, vertical speed, heading, speed, and Render
            // writes them in that order.
            AddChild(0, 0, statusTextBlock);
            AddChild(0, 1, altitudeTextBlock);
            AddChild(0, 2, vsTextBlock);
            AddChild(0, 3, headingTextBlock);
            AddChild(0, 4, speedTextBlock);

            // Requires the flight's aircraft to exist when the control is built.
            autopilot = InfiniteRunwayCore.Instance.Aircraft.Systems.Autopilot;

            // These handlers keep a reference to this control in the autopilot until Dispose
            // removes them.
            autopilot.TargetAltitudeChanged += Autopilot_TargetAltitudeChanged;
            autopilot.TargetClimbRateChanged += Autopilot_TargetClimbRateChanged;
            autopilot.TargetHeadingChanged += Autopilot_TargetHeadingChanged;
            autopilot.TargetSpeedChanged += Autopilot_TargetSpeedChanged;
        }

        /// <summary>
        /// Zeroing the counter restarts this row's 60-render colour fade in AddString.
        /// </summary>
        void Autopilot_TargetSpeedChanged(object sender, EventArgs e)
        {
            lastSpeedChange = 0;
        }

        void Autopilot_TargetHeadingChanged(object sender, EventArgs e)
        {
            lastHeadingChange = 0;
        }
        void Autopilot_TargetClimbRateChanged(object sender, EventArgs e)
        {
            lastClimbRateChange = 0;
        }
        void Autopilot_TargetAltitudeChanged(object sender, EventArgs e)
        {
            lastAltitudeChange = 0;
        }

        public override void Dispose()
        {
            base.Dispose();

            autopilot.TargetAltitudeChanged -= Autopilot_TargetAltitudeChanged;
            autopilot.TargetClimbRateChanged -= Autopilot_TargetClimbRateChanged;
            autopilot.TargetHeadingChanged -= Autopilot_TargetHeadingChanged;
            autopilot.TargetSpeedChanged -= Autopilot_TargetSpeedChanged;
        }

        public override void Render(RenderingContext context)
        {
            // A hidden control returns before the counters advance, so a fade in progress pauses
            // while hidden.
            if (!IsVisible) return;
            // When the autopilot is off only the first row has text; the other rows are cleared.
            if (autopilot.Status == AutopilotStatus.Off)
            {
                statusTextBlock.Text = AutopilotOffString;
                speedTextBlock.Text = "";
                altitudeTextBlock.Text = "";
                vsTextBlock.Text = "";
                headingTextBlock.Text = "";
            }
            else
            {
                statusTextBlock.Text = AutopilotString;
                // The altitude is truncated to whole feet and grouped by the current culture, e.g.
                // 12345.6 shows as 12,345ft. The row is bright only while Status carries the
                // Altitude flag.
                AddString(altitudeTextBlock, string.Format(AutopilotAltString, ((int)autopilot.TargetAltitude).ToString("N0")), autopilot.Status.HasFlag(AutopilotStatus.Altitude), lastAltitudeChange);
                // The climb rate is multiplied by 60 for the per-minute label and then truncated,
                // e.g. 25 shows as 1,500ft/mn.
                AddString(vsTextBlock, string.Format(AutopilotVSString, ((int)(autopilot.TargetClimbRate * 60)).ToString("N0")), autopilot.Status.HasFlag(AutopilotStatus.VerticalSpeed), lastClimbRateChange);
                // The "000" format pads to three digits, e.g. a heading of 5 shows as 005°.
                AddString(headingTextBlock, string.Format(AutopilotHdgString, autopilot.TargetHeading.ToString ("000")), autopilot.Status.HasFlag(AutopilotStatus.Heading), lastHeadingChange);
                AddString(speedTextBlock, string.Format(AutopilotSpeedString, autopilot.TargetSpeed.ToString("0")), autopilot.Status.HasFlag(AutopilotStatus.Speed), lastSpeedChange);
            }
            // The counters advance after every visible render whatever the status, so a change
            // made while the autopilot is off may already have faded when the rows reappear.
            lastAltitudeChange++;
            lastClimbRateChange++;
            lastHeadingChange++;
            lastSpeedChange++;

            // While off, only the 30 px status row plus both margins is backed, 40 px; otherwise
            // the full 140 px is backed.
            context.DrawRectangle(new Rectangle(Bounds.X, Bounds.Y, Bounds.Width, autopilot.Status == AutopilotStatus.Off ? 30 + 2 * margin : totalHeight), borderColor);
            base.Render(context);
        }

        /// <summary>
        /// Passes 1000 as the time since the last change, so rows written this way never flash.
        /// </summary>
        private void AddString(TextBlock tb, string str, bool state)
        {
            if (str == string.Empty) return;
            AddString(tb, str, state, 1000);
        }

        /// <summary>
        /// Writes a target into its row: bright while its mode is engaged, flashing after a change.
        /// </summary>
        private void AddString(TextBlock tb, string str, bool state, int timeSinceLastChange)
        {
            if (str == string.Empty) return;
            tb.Text = str;
            tb.Foreground = state ? onColor : offColor;
            // For t under 60, factor = t / 60 and the colour moves from changeColor at t = 0
            // towards onColor as t nears 60; t = 30 gives the halfway colour. The flash overrides
            // the engaged or disengaged colour. From t = 60 on, the row shows onColor or offColor
            // according to its mode.
            if(timeSinceLastChange < 60)
            {
                float factor = (float)timeSinceLastChange / 60;
                Color textColor = new Color(onColor.ToVector3() + ((changeColor.ToVector3() - onColor.ToVector3()) * (1 - factor)));
                tb.Foreground = textColor;
            }
        }
    }

}
