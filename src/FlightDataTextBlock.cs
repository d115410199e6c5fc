/*
 * One slot of flight data: a jog at the top picks what to show, and the value sits under it.
 * Picking a type resets the easing and raises DataTypeChanged for the owner to save. On its first
 * Update the slot takes the type it was given. After that, each Update sets which readout is
 * visible and reads the value every quarter second. Smooth data, such as speeds and heights, is
 * eased between readings by Show. Headings, weather and temperatures are shown directly as read.
 */
using System;
using System.Text;

using Microsoft.Xna.Framework;

using Alvatec.Framework;
using Alvatec.InfiniteRunway.ATC;
using Alvatec.InfiniteRunway.Core;
using Alvatec.InfiniteRunway.UI;

namespace Alvatec.InfiniteRunway
{
	public class FlightDataTextBlock : Grid
	{
		bool initialized;

		private FlightDataType dataType;

		private StringBuilder cache;

		private float refreshTime;

		/// <summary>
		/// NaN marks "no reading yet"; Show then starts its easing from the first reading instead
		/// of from a jump.
		/// </summary>
		private double lastValue;

		private double lastDiff;

		/// <summary>
		/// Where the easing aims to be at the next reading: the latest reading plus the last
		/// change.
		/// </summary>
		private double targetProjectedValue;

		private double projectedValue;

		/// <summary>
		/// Units a second the shown value moves so that it reaches the target exactly one interval
		/// later.
		/// </summary>
		private double projectedIncrease;

		private double lastIncrease;

		private float value;

		private double percentageIncrease;

		private float maxVal;

		/// <summary>
		/// The current type is kept in dataType.
		/// </summary>
		public FlightDataType DataType
		{
			get { return this.dataType; }
			set { this.dataType = value; }
		}

		/// <summary>
		/// The data a slot can show: those the flight has.
		/// </summary>
		static readonly FlightDataType[] ShownTypes =
		{
			FlightDataType.Airspeed, FlightDataType.Altitude, FlightDataType.Heading, FlightDataType.VerticalSpeed,
			FlightDataType.AltitudeAGL, FlightDataType.GroundSpeed, FlightDataType.GForces, FlightDataType.HeadingTrue,
			FlightDataType.AirplaneLoad, FlightDataType.WeatherWinds, FlightDataType.WeatherTemperature,
			FlightDataType.WeatherVisibility, FlightDataType.N1, FlightDataType.Yoke,
		};

		/// <summary>
		/// Seconds between two readings of the value.
		/// </summary>
		const float RefreshInterval = 0.25f;

		public event EventHandler DataTypeChanged;

		private TextBlock titleTextBlock;

		private TextBlock valueTextBlock;

		private JogControl optionsJogControl;

		private JetEngine firstEngine;

		private WindIndicator windIndicatorControl;

		private YokeControl yokeControl;

		/// <summary>
		/// The name of the data on top, a jog that picks another; its value under it, or the wind's
		/// arrow beside it, or the yoke.
		/// </summary>
		public FlightDataTextBlock()
		{
			cache = new StringBuilder();
			lastValue = double.NaN;
			ColumnDefinitions.Add(new ColumnDefinition(0f, 1f));
			RowDefinitions.Add(new RowDefinition(0f, 0.4f));
			RowDefinitions.Add(new RowDefinition(0f, 0.6f));
			optionsJogControl = new JogControl { PopoutAlignment = Alignment.Center, UseColumns = true, MaxColumns = 2, FontScale = 0.8f, Margin = new Margin(2, 2) };
			foreach (var type in ShownTypes)
				optionsJogControl.AddItem(Strings.Get("FlightData" + type)).Tag = type;
			optionsJogControl.ItemChanged += optionsJogControl_ItemChanged;
			AddChild(0, 0, optionsJogControl);
			valueTextBlock = new TextBlock { TextAlignment = HorizontalAlignment.Center, VerticalTextAlignment = VerticalAlignment.Center, FontSize = 22 };
			AddChild(0, 1, valueTextBlock);
			windIndicatorControl = new WindIndicator { Width = 40, HorizontalAlignment = HorizontalAlignment.Right };
			AddChild(0, 1, windIndicatorControl);
			yokeControl = new YokeControl { Margin = new Margin(2, 2) };
			AddChild(0, 1, yokeControl);
		}

		public override void Dispose()
		{
			optionsJogControl.ItemChanged -= optionsJogControl_ItemChanged;
			base.Dispose();
		}

		private void optionsJogControl_ItemChanged(object sender, JogControlItemChangedEventArgs e)
		{
			var type = (FlightDataType)e.Item.Tag;
			// Picking the type already shown changes nothing and saves nothing.
			if (type == dataType)
				return;
			dataType = type;
			// A new type restarts easing from scratch and forces a reading on the next Update.
			lastValue = double.NaN;
			refreshTime = 0;
			if (DataTypeChanged != null)
				DataTypeChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Every RefreshInterval the value is read again; in between, the value shown runs toward
		/// where the last change takes it by the next reading.
		/// </summary>
		public override void Update(float p)
		{
			if (!initialized)
				Initialize();
			// The wind arrow and the yoke lie in the same cell as the value text; only the one
			// that fits the type shows.
			windIndicatorControl.IsVisible = dataType == FlightDataType.WeatherWinds;
			yokeControl.IsVisible = dataType == FlightDataType.Yoke;
			valueTextBlock.IsVisible = dataType != FlightDataType.Yoke;
			base.Update(p);
			var core = InfiniteRunwayCore.Instance;
			if (core == null || core.Aircraft == null)
				return;
			var state = core.Aircraft.State;
			var atmosphere = core.Atmosphere;
			// The format is looked up by a key built from the type's name, for example
			// "FlightDataAltitudeFormat".
			string format = Strings.Get("FlightData" + dataType + "Format");
			refreshTime -= p;
			// The timer counts down; on reaching zero it reloads to the interval and this frame
			// takes a new reading.
			bool refresh = refreshTime <= 0;
			if (refresh)
				refreshTime = RefreshInterval;
			switch (dataType)
			{
				case FlightDataType.Airspeed: Show(state.IndicatedAirspeedKts, format, refresh, p); break;
				// Metres to feet.
				case FlightDataType.Altitude: Show(state.AltitudeMSL * FeetPerMeter, format, refresh, p); break;
				// Metres a second to feet a minute: 5 m/s gives 5 × 3.28084 × 60 ≈ 984.
				case FlightDataType.VerticalSpeed: Show(state.VerticalSpeed * FeetPerMeter * 60, format, refresh, p); break;
				case FlightDataType.AltitudeAGL: Show(state.AltitudeAGL * FeetPerMeter, format, refresh, p); break;
				case FlightDataType.GroundSpeed: Show(state.GroundSpeedKts, format, refresh, p); break;
				case FlightDataType.GForces: Show(state.GForce, format, refresh, p); break;
				case FlightDataType.AirplaneLoad: Show(state.WeightPercentage, format, refresh, p); break;
				// Rounded before wrapping, so 359.6 shows as 0 rather than 360.
				case FlightDataType.Heading: SetText(format, Math.Round(state.HeadingMagnetic) % 360, 0); break;
				case FlightDataType.HeadingTrue: SetText(format, Math.Round(state.HeadingTrue) % 360, 0); break;
				case FlightDataType.WeatherWinds:
					// The arrow turns by the wind's direction relative to the aircraft's true
					// heading.
					windIndicatorControl.Direction = atmosphere.WindDirection - state.HeadingTrue;
					// Direction and speed in knots fill the format's two arguments.
					SetText(format, atmosphere.WindDirection, atmosphere.WindSpeed * KnotsPerMeterPerSecond);
					break;
				// Kelvin to Celsius.
				case FlightDataType.WeatherTemperature: SetText(format, atmosphere.CurrentTemperature - 273.15f, 0); break;
				// Metres to kilometres.
				case FlightDataType.WeatherVisibility: SetText(format, atmosphere.Visibility / 1000, 0); break;
				case FlightDataType.N1:
					// N1 is read from the first engine only when it is a jet engine; any other
					// aircraft shows Not Available.
					firstEngine = core.Aircraft.Systems.Engines.Length > 0 ? core.Aircraft.Systems.Engines[0] as JetEngine : null;
					if (firstEngine == null)
						valueTextBlock.Text = Strings.NotAvailable;
					else
						Show(firstEngine.N1, format, refresh, p);
					break;
			}
		}

		/// <summary>
		/// Feet in a metre and knots in a metre a second.
		/// </summary>
		const float FeetPerMeter = 3.28084f, KnotsPerMeterPerSecond = 1.943844f;

		/// <summary>
		/// Shows a value that changes smoothly, eased between readings.
		/// </summary>
		private void Show(float reading, string format, bool refresh, float p)
		{
			if (refresh)
			{
				value = reading;
				// For example, a first reading of 100 sets the shown value to 100 with no change.
				// A next reading of 110 gives a change of 10 and a target of 120. The shown value
				// then climbs at (120 − 100) / 0.25 = 80 a second, reaching 120 at the following
				// reading. The value leads the data by one trend step.
				lastDiff = double.IsNaN(lastValue) ? 0 : value - lastValue;
				if (double.IsNaN(lastValue))
					projectedValue = value;
				lastValue = value;
				targetProjectedValue = value + lastDiff;
				projectedIncrease = (targetProjectedValue - projectedValue) / RefreshInterval;
			}
			// Easing runs on every frame, including the one that took the reading.
			UpdateProjectedValue(p);
			Value = (float)projectedValue;
			SetText(format, Value, 0);
		}

		private void SetText(string format, double first, double second)
		{
			// Both arguments are always passed; a format that uses only the first ignores the
			// second.
			cache.Clear().AppendFormat(format, first, second);
			valueTextBlock.Text = cache.ToString();
		}

		private void UpdateProjectedValue(float p)
		{
			projectedValue += projectedIncrease * p;
		}

		public override void Render(RenderingContext context)
		{
			context.DrawRectangle(Bounds, UIResources.BackgroundColor2);
			base.Render(context);
		}

		/// <summary>
		/// The jog shows the data type the slot was given; one the flight has no data for gives
		/// way to the first.
		/// </summary>
		private void Initialize()
		{
			initialized = true;
			// A type missing from ShownTypes falls back to the first one, airspeed, and the jog is
			// set to match.
			int index = Array.IndexOf(ShownTypes, dataType);
			if (index < 0)
			{
				index = 0;
				dataType = ShownTypes[0];
			}
			optionsJogControl.Selected = index;
		}

		public float Value { get; set; }
	}
}
