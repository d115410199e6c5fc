using System;
using System.Text;

using Microsoft.Xna.Framework;

using Alvatec.Framework;
using Alvatec.InfiniteRunway.ATC;
using Alvatec.InfiniteRunway.Core;

namespace Alvatec.InfiniteRunway
{
	/// <summary>
	/// One readout slot showing a chosen flight data value, with a jog control for picking the data
	/// type.
	/// </summary>
	public class FlightDataTextBlock : Grid
	{
		bool initialized;

		private FlightDataType dataType;

		private StringBuilder cache;

		private float refreshTime;

		/// <summary>
		/// lastValue, lastDiff and the projected fields let the shown value move toward a projected
		/// target between refreshes.
		/// </summary>
		private double lastValue;

		private double lastDiff;

		private double targetProjectedValue;

		private double projectedValue;

		private double projectedIncrease;

		private double lastIncrease;

		private float value;

		private double percentageIncrease;

		private float maxVal;

		/// <summary>
		/// Write-only; the current type is kept in dataType.
		/// </summary>
		public FlightDataType DataType
		{
			set { this.dataType = value; }
		}

		public event EventHandler DataTypeChanged;

		private TextBlock titleTextBlock;

		private TextBlock valueTextBlock;

		private JogControl optionsJogControl;

		private JetEngine firstEngine;

		private WindIndicator windIndicatorControl;

		private YokeControl yokeControl;

		public FlightDataTextBlock()
		{
		}

		public override void Dispose()
		{
		}

		private void optionsJogControl_SelectedItemChanged(object sender, JogControlItemChangedEventArgs e)
		{
		}

		public override void Update(float p)
		{
		}

		/// <summary>
		/// Moves projectedValue toward targetProjectedValue using the frame time p.
		/// </summary>
		private void UpdateProjectedValue(float p)
		{
		}

		public override void Render(RenderingContext context)
		{
		}

		private void Initialize()
		{
		}

		public float Value { get; set; }
	}
}
