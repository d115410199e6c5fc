/*
 * Lays out a page of hold buttons and target knobs that drive the aircraft's autopilot object. The
 * constructor builds the back button and a two-column grid, with the altitude, heading, vertical
 * speed and speed buttons in column 0 of four rows. NavigatedTo fetches the autopilot from the
 * aircraft and seeds its targets when it is off. It then fills column 1 with knobs on the same
 * rows. Each click handler reads the autopilot field at click time, so it acts on whatever
 * NavigatedTo last stored. Update repaints the buttons from the autopilot's status flags every
 * frame.
 */
using System;
using Alvatec.Framework;
using Alvatec.InfiniteRunway.Core;
using Alvatec.InfiniteRunway.UI;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// The flight controls with the autopilot's: its panel, the autopilot button that engages and
    /// disengages it, and for altitude, heading, speed and vertical speed a button that holds it
    /// and a knob that sets its target.
    /// </summary>
    public class AutopilotPage : FlightControlsPageBase
    {
        private Button altButton;
        private Button hdgButton;
        private Button speedButton;
        private Button vsButton;

        /// <summary>
        /// Null from construction until NavigatedTo runs; Update returns early while it is null.
        /// </summary>
        private Autopilot autopilot;
        private readonly Grid autopilotGrid = new Grid();

        public AutopilotPage()
            : base("AutopilotPage")
        {
            // The autopilot button comes from the base page; the toggle flips Enabled on whichever
            // autopilot is stored when it is clicked.
            autopilotButton.ButtonClicked += (sender, e) => autopilot.Enabled = !autopilot.Enabled;
            var backButton = new Button(Strings.Back, false) { Margin = new Margin(8, 8), Width = 150, HorizontalAlignment = HorizontalAlignment.Right };
            backButton.ButtonClicked += (sender, e) => ShowPage(new FlightControlsPage("FlightControlsPage"));
            AddChild(2, 1, backButton);
            autopilotGrid.ColumnDefinitions.Add(new ColumnDefinition(0f, 1f, true));
            autopilotGrid.ColumnDefinitions.Add(new ColumnDefinition(0f, 1f, true));
            // One row per setting, in the order that buttons and knobs share: altitude, heading,
            // vertical speed, speed.
            for (int row = 0; row < 4; row++)
                autopilotGrid.RowDefinitions.Add(new RowDefinition(70f, 0f));
            altButton = new Button(Strings.AutopilotAltitude, false) { Margin = new Margin(8, 8) };
            altButton.ButtonClicked += (sender, e) => autopilot.EnableAltitude = !autopilot.EnableAltitude;
            hdgButton = new Button(Strings.AutopilotHeading, false) { Margin = new Margin(8, 8) };
            hdgButton.ButtonClicked += (sender, e) => autopilot.EnableHeading = !autopilot.EnableHeading;
            vsButton = new Button(Strings.AutopilotVerticalSpeed, false) { Margin = new Margin(8, 8) };
            vsButton.ButtonClicked += (sender, e) => autopilot.EnableClimbRate = !autopilot.EnableClimbRate;
            speedButton = new Button(Strings.AutopilotSpeed, false) { Margin = new Margin(8, 8) };
            speedButton.ButtonClicked += (sender, e) => autopilot.EnableSpeed = !autopilot.EnableSpeed;
            // Each button's row here must match the row passed to AddKnob in NavigatedTo for the
            // same setting, or a knob would sit beside another setting's button.
            autopilotGrid.AddChild(0, 0, altButton);
            autopilotGrid.AddChild(0, 1, hdgButton);
            autopilotGrid.AddChild(0, 2, vsButton);
            autopilotGrid.AddChild(0, 3, speedButton);
            AddChild(2, 2, 1, 4, autopilotGrid);
        }

        /// <summary>
        /// The knobs and the panel take the flight's autopilot.
        /// </summary>
        public override void NavigatedTo()
        {
            base.NavigatedTo();
            // Must come before the knobs are built, because each knob is handed this reference.
            autopilot = aircraft.Systems.Autopilot;
            // Off, the autopilot's targets start where the aircraft flies.
            if (!autopilot.Enabled)
            {
                autopilot.TargetHeading = (float)Math.Round(aircraft.State.HeadingMagnetic);
                // AltitudeMSL is scaled by 3.28084 to feet and rounded to the nearest hundred:
                // 1000 gives 3280.84, 32.8084 rounds to 33, so 3300. Math.Round sends halves to
                // the even number, so 32.5 hundreds gives 3200.
                autopilot.TargetAltitude = (float)Math.Round(aircraft.State.AltitudeMSL * 3.28084f / 100) * 100;
                // Rounded to the nearest ten knots: 147 gives 14.7, rounded to 15, so 150.
                autopilot.TargetSpeed = (float)Math.Round(aircraft.State.IndicatedAirspeedKts / 10) * 10;
            }
            // Each knob is given a step and limits: altitude 500 between 0 and 45000, heading 10
            // between 0 and 359, vertical speed 500 between -3000 and 3000, speed 10 between 40
            // and 400.
            AddKnob(0, AutopilotKnob.AutopilotItem.Altitude, Strings.AutopilotAltitude, 500, 0, 45000);
            AddKnob(1, AutopilotKnob.AutopilotItem.Heading, Strings.AutopilotHeading, 10, 0, 359);
            AddKnob(2, AutopilotKnob.AutopilotItem.VerticalSpeed, Strings.AutopilotVerticalSpeed, 500, -3000, 3000);
            AddKnob(3, AutopilotKnob.AutopilotItem.Speed, Strings.AutopilotSpeed, 10, 40, 400);
            AddChild(1, 2, 1, 2, new AutopilotPanel(200, 120) { Margin = new Margin(8, 8), HorizontalAlignment = HorizontalAlignment.Left });
        }

        /// <summary>
        /// Puts a knob in column 1 of the given row, bound to the stored autopilot and to one of
        /// its settings.
        /// </summary>
        void AddKnob(int row, AutopilotKnob.AutopilotItem item, string text, float step, float min, float max)
        {
            autopilotGrid.AddChild(1, row, new AutopilotKnob { AutopilotControl = item, UnitlessText = text, Autopilot = autopilot, SwitchTimeStep = step, MinValue = min, MaxValue = max, Margin = new Margin(8, 8) });
        }

        /// <summary>
        /// A held setting's button is lit; the autopilot button says whether it flies.
        /// </summary>
        public override void Update(float p)
        {
            base.Update(p);
            if (autopilot == null)
                return;
            // Read once, so all four buttons are coloured from the same value of Status.
            var status = autopilot.Status;
            altButton.BackgroundColor = status.HasFlag(AutopilotStatus.Altitude) ? UIResources.AccentColor : UIResources.BackgroundColor2;
            hdgButton.BackgroundColor = status.HasFlag(AutopilotStatus.Heading) ? UIResources.AccentColor : UIResources.BackgroundColor2;
            vsButton.BackgroundColor = status.HasFlag(AutopilotStatus.VerticalSpeed) ? UIResources.AccentColor : UIResources.BackgroundColor2;
            speedButton.BackgroundColor = status.HasFlag(AutopilotStatus.Speed) ? UIResources.AccentColor : UIResources.BackgroundColor2;
            // The label is rebuilt every frame, so it also follows changes to Enabled that are
            // made away from this button.
            autopilotButton.Text = Strings.BtnAutopilot + " " + (autopilot.Enabled ? Strings.AutopilotOn : Strings.AutopilotOff);
        }
    }
}
