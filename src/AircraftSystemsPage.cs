/*
 * A grid of switches and readouts for the user aircraft's electrical system, lights, engines, fuel
 * tanks, cabin, traffic and pushback, with a rudder slider for ground steering. Most controls are
 * made by helpers that register a refresher reading the systems back. Render runs every refresher
 * each frame before drawing, so a change made by keys shows at once. Clicks write through setter
 * lambdas. The four light checkboxes share one click handler that tells them apart by sender, and
 * Render refreshes them directly. The pushback button's text follows the static pushback events,
 * subscribed here and removed in Dispose.
 */
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;
using Alvatec.Framework;
using Alvatec.InfiniteRunway.Core;
using Alvatec.InfiniteRunway.UI;

namespace Alvatec.InfiniteRunway
{
	class AircraftSystemsPage : HUDPageBase
	{
		private Button pushbackButton;
		private Slider rudderSlider;

		bool pushbackAvailable;
		bool noSmokingSignAvailable;

		private readonly UserAircraft aircraft;
		private readonly GenericAircraftSystems systems;

		/// <summary>
		/// Each control's reading of the systems, taken again every frame.
		/// </summary>
		private readonly List<Action> refreshers = new List<Action>();

		/// <summary>
		/// The electrical switches and the lights at the left, the engines and tanks in the
		/// middle, the cabin, traffic, pushback and the way back at the right, the rudder at the
		/// bottom for steering on the ground.
		/// </summary>
		public AircraftSystemsPage()
		{
			// The core and its aircraft must exist when the page is built; the systems object is
			// taken once and kept.
			aircraft = InfiniteRunwayCore.Instance.Aircraft;
			systems = aircraft.Systems;
			for (int column = 0; column < 3; column++)
				ColumnDefinitions.Add(new ColumnDefinition(0f, 1f, true));
			// Eight fixed 60-pixel rows, a star row, then a 70-pixel bottom row (row 9) for the
			// rudder.
			for (int row = 0; row < 8; row++)
				RowDefinitions.Add(new RowDefinition(60f, 0f));
			RowDefinitions.Add(new RowDefinition(0f, 1f) { HasStar = true });
			RowDefinitions.Add(new RowDefinition(70f, 0f));

			AddToggle(0, 0, Strings.MasterSwitch, () => systems.IsMasterSwitchOn, on => systems.IsMasterSwitchOn = on);
			var g1000 = systems as G1000AircraftSystems;
			if (g1000 != null)
				AddToggle(0, 1, Strings.AvionicsBus, () => g1000.AvionicsBus1.IsSwitchOn, on => g1000.AvionicsBus1.IsSwitchOn = g1000.AvionicsBus2.IsSwitchOn = on);
			AddText(0, 2, () => string.Format(Strings.BatteryFormat, systems.Battery.PercentageRemaining));
			navLightCheckbox = AddLight(3, Strings.LightNavigation);
			beaconLightCheckbox = AddLight(4, Strings.LightBeacon);
			strobesLightCheckbox = AddLight(5, Strings.LightStrobe);
			landingLightCheckbox = AddLight(6, Strings.LightLanding);

			// One row counter is shared by the engines and the tanks in the middle column. Engines
			// stop once it reaches 6, tanks at 8. For example, one piston engine takes rows 0 to 3
			// (state, start button, magnetos, fuel pump), leaving rows 4 to 7 for up to four
			// tanks.
			int line = 0;
			for (int index = 0; index < systems.Engines.Length && line < 6; index++)
			{
				var engine = systems.Engines[index];
				// Copied per engine, so each lambda shows its own engine number.
				int number = index + 1;
				AddText(1, line, () => string.Format(Strings.EngineStateFormat, number, engine.State));
				var startButton = new Button(string.Format(Strings.EngineStart, number), false) { Margin = new Margin(6, 6) };
				// One button both starts and stops: Start only from Off, Stop from any other
				// state.
				startButton.ButtonClicked += (sender, e) => { if (engine.State == EngineState.Off) engine.Start(); else engine.Stop(); };
				refreshers.Add(() => startButton.Text = string.Format(engine.State == EngineState.Off ? Strings.EngineStart : Strings.EngineStop, number));
				AddChild(1, line + 1, startButton);
				line += 2;
				var piston = engine as PistonEngine;
				if (piston == null)
					continue;
				// Shown on only when both magnetos are on; a click sets both.
				AddToggle(1, line++, Strings.Magnetos, () => piston._leftMag && piston._rightMag, on => piston._leftMag = piston._rightMag = on);
				AddToggle(1, line++, Strings.FuelPump, () => piston.FuelPumpOn, on => piston.FuelPumpOn = on);
			}
			for (int index = 0; index < systems.FuelTanks.Length && line < 8; index++)
			{
				var tank = systems.FuelTanks[index];
				// Clicking rebuilds the selection from FuelTanks. The clicked tank takes the new
				// state and the others keep theirs, in FuelTanks' order. For example, with {Left}
				// selected, turning Right on gives {Left, Right}.
				var tankCheckbox = AddToggle(1, line++, tank.Name, () => Array.IndexOf(systems.SelectedFuelTanks, tank) >= 0,
					on => systems.SelectedFuelTanks = Array.FindAll(systems.FuelTanks, t => t == tank ? on : Array.IndexOf(systems.SelectedFuelTanks, t) >= 0));
				// Registered after AddToggle's own refresher, so the tank's name and fuel left
				// replace the plain label each frame.
				refreshers.Add(() => tankCheckbox.Text = string.Format(Strings.FuelTankFormat, tank.Name, tank.Remaining));
			}

			var jet = systems as GenericJetAircraftSystems;
			// Only jet systems have a cabin sign readout.
			noSmokingSignAvailable = jet != null;
			if (noSmokingSignAvailable)
				AddText(2, 0, () => Strings.SeatbeltSign + " " + (jet.CabinWarnings.SeatbeltSign ? Strings.AutopilotOn : Strings.AutopilotOff));
			// "TA" while a traffic advisory is up, otherwise the number of traffic targets.
			AddText(2, 1, () => string.Format(Strings.TrafficFormat, systems.TCAS.TrafficAdvisory ? "TA" : systems.TCAS.TrafficCount.ToString()));
			// The starting text matches the pushback state at the moment; the events keep it
			// current from then on.
			pushbackButton = new Button(PushbackSystem.PushbackState == PushbackState.Stopped ? Strings.Pushback : Strings.PushbackStop, false) { Margin = new Margin(6, 6) };
			pushbackButton.ButtonClicked += (sender, e) => { if (PushbackSystem.PushbackState == PushbackState.Stopped) PushbackSystem.StartPushback(); else PushbackSystem.RequestPushbackStop(); };
			AddChild(2, 3, pushbackButton);
			PushbackSystem.PushbackStarted += PushbackSystem_PushbackStarted;
			PushbackSystem.PushbackStopped += PushbackSystem_PushbackStopped;
			var backButton = new Button(Strings.Back, false) { Margin = new Margin(6, 6) };
			// Back replaces this page with a new flight controls page through ShowPage, which also
			// disposes this one.
			backButton.ButtonClicked += (sender, e) => ShowPage(new FlightControlsPage("FlightControlsPage"));
			AddChild(2, 5, backButton);

			rudderSlider = new Slider { Margin = new Margin(8, 8) };
			// 100 ticks from -1 (full left) to 1 (full right).
			rudderSlider.SetTicks(100, -1, 1);
			// Both track colours match, so neither side of the centre looks filled.
			rudderSlider.MinimumTrackColor = rudderSlider.MaximumTrackColor;
			// Dragging overrides the yaw axis with the slider's value.
			rudderSlider.SliderPositionChanged += (sender, e) => InfiniteRunwayCore.Instance.FlightCommands.YawAxis.OverrideValue = (float)rudderSlider.Value;
			// On release the slider centres and the override ends, so the keys or a joystick steer
			// again.
			rudderSlider.FingerReleased += (sender, e) =>
			{
				rudderSlider.Value = 0;
				InfiniteRunwayCore.Instance.FlightCommands.YawAxis.Override = false;
			};
			AddChild(1, 9, rudderSlider);
		}

		private CheckBox AddToggle(int column, int row, string text, Func<bool> get, Action<bool> set)
		{
			var checkbox = new CheckBox { Text = text, Margin = new Margin(6, 6) };
			// A click writes the new state; the refresher then reads it back from the systems on
			// the next frame.
			checkbox.ButtonClicked += (sender, e) => set(checkbox.Checked);
			refreshers.Add(() => checkbox.Checked = get());
			AddChild(column, row, checkbox);
			return checkbox;
		}

		private void AddText(int column, int row, Func<string> text)
		{
			var textBlock = new TextBlock { Margin = new Margin(6, 6), VerticalTextAlignment = VerticalAlignment.Center };
			// The text function runs every frame, so a readout is always current.
			refreshers.Add(() => textBlock.Text = text());
			AddChild(column, row, textBlock);
		}

		private CheckBox AddLight(int row, string text)
		{
			var checkbox = new CheckBox { Text = text, Margin = new Margin(6, 6) };
			// No refresher is registered here; Render updates the light checkboxes itself.
			checkbox.ButtonClicked += checkbox_ButtonClicked;
			AddChild(0, row, checkbox);
			return checkbox;
		}

		/// <summary>
		/// A light's checkbox throws its switch.
		/// </summary>
		private void checkbox_ButtonClicked(object sender, EventArgs e)
		{
			// Any sender that is not the navigation, strobe or landing checkbox is taken as the
			// beacon.
			var type = sender == navLightCheckbox ? LightType.Navigation : sender == strobesLightCheckbox ? LightType.Strobe
				: sender == landingLightCheckbox ? LightType.Landing : LightType.Beacon;
			// The light type's numeric value indexes the switch array.
			systems.LightSwitches[(int)type].IsSwitchOn = ((CheckBox)sender).Checked;
		}

		private void PushbackSystem_PushbackStopped(object sender, EventArgs e)
		{
			pushbackButton.Text = Strings.Pushback;
		}

		private void PushbackSystem_PushbackStarted(object sender, EventArgs e)
		{
			pushbackButton.Text = Strings.PushbackStop;
		}

		/// <summary>
		/// The controls show the systems as they are, whatever the keys changed; pushback only on
		/// the ground.
		/// </summary>
		public override void Render(RenderingContext context)
		{
			foreach (var refresh in refreshers)
				refresh();
			// Lights switched by keys show here, since their checkboxes have no refreshers.
			navLightCheckbox.Checked = systems.LightSwitches[(int)LightType.Navigation].IsSwitchOn;
			beaconLightCheckbox.Checked = systems.LightSwitches[(int)LightType.Beacon].IsSwitchOn;
			strobesLightCheckbox.Checked = systems.LightSwitches[(int)LightType.Strobe].IsSwitchOn;
			landingLightCheckbox.Checked = systems.LightSwitches[(int)LightType.Landing].IsSwitchOn;
			// Pushback is offered only on the ground; in the air the button is hidden.
			pushbackAvailable = aircraft.State.IsOnGround;
			pushbackButton.IsVisible = pushbackAvailable;
			base.Render(context);
		}

		private CheckBox navLightCheckbox;
		private CheckBox strobesLightCheckbox;
		private CheckBox landingLightCheckbox;
		private CheckBox beaconLightCheckbox;

		public override void Dispose()
		{
			// The pushback events are static, so without this the system would keep the page alive
			// and update a disposed button.
			PushbackSystem.PushbackStarted -= PushbackSystem_PushbackStarted;
			PushbackSystem.PushbackStopped -= PushbackSystem_PushbackStopped;
			base.Dispose();
		}
	}
}
