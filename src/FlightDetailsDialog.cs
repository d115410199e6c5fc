using System;
using System.Linq;
using System.Text;
using Alvatec.Framework;
using Microsoft.Xna.Framework;

namespace Alvatec.InfiniteRunway
{
	/// <summary>
	/// Inspector-width dialog showing one logbook flight: scheduled and actual times, a live map
	/// and a text summary.
	/// </summary>
	public class FlightDetailsDialog : Canvas
	{
		private LiveMapControl liveMap;
		private FlightEntry flightList;
		private TextBlock flightDetailsTextBlock;

		public FlightDetailsDialog()
		{
			Grid mainGrid = new Grid();
			mainGrid.AlignToParentSize = false;
			// Row heights in pixels-like weights: close button, section headings and grids in
			// 44-high rows, and the map in the 400-weight last row.
			mainGrid.VerticalWeights = new float[] { 80, 44, 44, 44, 44, 44, 400 };
			mainGrid.HorizontalColumns = 1;
			// The grid is square, with the inspector width used for both sides.
			mainGrid.Size = new Vector2(DisplaySettings.Instance.DialogueWidths[(int)DialogueType.Inspector], DisplaySettings.Instance.DialogueWidths[(int)DialogueType.Inspector]);
			mainGrid.Color = Colors.TransparentWhite;
			AddChild(mainGrid);

			SmallButton btnClose = new SmallButton();
			btnClose.BackgroundImage = Manager.Get("window_close.png");
			btnClose.BackgroundHighlightImage = Manager.Get("window_close_highlight.png");
			btnClose.ButtonClicked += new EventHandler(delegate
			{
				Dispose();
			});
			// The close button sits in the first (80-weight) row.
			mainGrid.AddChild(btnClose, 0, 0);

			TextBlock tbDetail = new TextBlock();
			tbDetail.Alignment = TextAlignment.Left;
			tbDetail.Font = FontCache.Get(TextFontType.BoardingPassDetailDialogDetailPrimaryFont);
			tbDetail.Text = LocalizedStrings.Instance.Get("BoardingPass_Summary_FlightDetailsSummary");
			tbDetail.VerticalAlignment = VerticalAlignment.Top;
			tbDetail.Color = Colors.BoardingPassDetailDialogDetailFont;
			mainGrid.AddChild(tbDetail, 0, 1);

			Grid details = new Grid();
			details.AlignToParentSize = false;
			// Two columns by four rows. Each field takes two rows: the label at y 8 and the value
			// at y 30.
			details.VerticalWeights = new float[] { 1, 1, 1, 1 };
			details.HorizontalWeights = new float[] { 1, 1 };
			mainGrid.AddChild(details, 0, 2);
			#region Airline code
			TextBlock tbAirlineLabel = new TextBlock();
			tbAirlineLabel.Font = FontCache.Get(TextFontType.BoardingPassDetailDialogDetailFont2);
			tbAirlineLabel.Alignment = TextAlignment.Left;
			tbAirlineLabel.VerticalAlignment = VerticalAlignment.Top;
			tbAirlineLabel.Text = LocalizedStrings.Instance.Get("BoardingPass_Detail_Airline_Code");
			tbAirlineLabel.Color = Colors.BoardingPassDetailDialogFont2;
			tbAirlineLabel.Size = new Vector2(0, 22);
			tbAirlineLabel.FixedPosition = new Vector2(10, 8);
			// A label and its value share a column, in rows 0 and 1. The next field moves to
			// column 1, then down to rows 2 and 3.
			details.AddChild(tbAirlineLabel, 0, 0);

			TextBlock tbAirlineValue = new TextBlock();
			tbAirlineValue.Font = FontCache.Get(TextFontType.BoardingPassDetailDialogDetailFont2);
			tbAirlineValue.Alignment = TextAlignment.Left;
			tbAirlineValue.VerticalAlignment = VerticalAlignment.Top;
			tbAirlineValue.Text = flightList.FlightData.AirlineCode;
			tbAirlineValue.Color = Colors.BoardingPassDetailDialogFont;
			tbAirlineValue.Size = new Vector2(0, 22);
			tbAirlineValue.FixedPosition = new Vector2(10, 30);
			details.AddChild(tbAirlineValue, 0, 1);
			#endregion
			#region Flight number
			TextBlock tbFlightNumberLabel = new TextBlock();
			tbFlightNumberLabel.Font = FontCache.Get(TextFontType.BoardingPassDetailDialogDetailFont2);
			tbFlightNumberLabel.Alignment = TextAlignment.Left;
			tbFlightNumberLabel.VerticalAlignment = VerticalAlignment.Top;
			tbFlightNumberLabel.Text = LocalizedStrings.Instance.Get("BoardingPass_Detail_Flight_Number");
			tbFlightNumberLabel.Color = Colors.BoardingPassDetailDialogFont2;
			tbFlightNumberLabel.Size = new Vector2(0, 22);
			tbFlightNumberLabel.FixedPosition = new Vector2(10, 8);
			details.AddChild(tbFlightNumberLabel, 1, 0);

			TextBlock tbFlightNumberValue = new TextBlock();
			tbFlightNumberValue.Font = FontCache.Get(TextFontType.BoardingPassDetailDialogDetailFont2);
			tbFlightNumberValue.Alignment = TextAlignment.Left;
			tbFlightNumberValue.VerticalAlignment = VerticalAlignment.Top;
			// Number and suffix are joined with no separator, so 123 and "A" give "123A".
			tbFlightNumberValue.Text = flightList.FlightData.FlightNumber + flightList.FlightData.FlightSuffix;
			tbFlightNumberValue.Color = Colors.BoardingPassDetailDialogFont;
			tbFlightNumberValue.Size = new Vector2(0, 22);
			tbFlightNumberValue.FixedPosition = new Vector2(10, 30);
			details.AddChild(tbFlightNumberValue, 1, 1);
			#endregion
			#region Departing airport
			TextBlock tbDepAirportLabel = new TextBlock();
			tbDepAirportLabel.Font = FontCache.Get(TextFontType.BoardingPassDetailDialogDetailFont2);
			tbDepAirportLabel.Alignment = TextAlignment.Left;
			tbDepAirportLabel.VerticalAlignment = VerticalAlignment.Top;
			tbDepAirportLabel.Text = LocalizedStrings.Instance.Get("BoardingPass_Detail_Departing_Airport");
			tbDepAirportLabel.Color = Colors.BoardingPassDetailDialogFont2;
			tbDepAirportLabel.Size = new Vector2(0, 22);
			tbDepAirportLabel.FixedPosition = new Vector2(10, 8);
			details.AddChild(tbDepAirportLabel, 0, 2);

			TextBlock tbDepAirportValue = new TextBlock();
			tbDepAirportValue.Font = FontCache.Get(TextFontType.BoardingPassDetailDialogDetailFont2);
			tbDepAirportValue.Alignment = TextAlignment.Left;
			tbDepAirportValue.VerticalAlignment = VerticalAlignment.Top;
			tbDepAirportValue.Text = flightList.FlightData.DepartingAirport;
			tbDepAirportValue.Color = Colors.BoardingPassDetailDialogFont;
			tbDepAirportValue.Size = new Vector2(0, 22);
			tbDepAirportValue.FixedPosition = new Vector2(10, 30);
			details.AddChild(tbDepAirportValue, 0, 3);
			#endregion
			#region Destination airport
			TextBlock tbDestAirportLabel = new TextBlock();
			tbDestAirportLabel.Font = FontCache.Get(TextFontType.BoardingPassDetailDialogDetailFont2);
			tbDestAirportLabel.Alignment = TextAlignment.Left;
			tbDestAirportLabel.VerticalAlignment = VerticalAlignment.Top;
			tbDestAirportLabel.Text = LocalizedStrings.Instance.Get("BoardingPass_Detail_Destination_Airport");
			tbDestAirportLabel.Color = Colors.BoardingPassDetailDialogFont2;
			tbDestAirportLabel.Size = new Vector2(0, 22);
			tbDestAirportLabel.FixedPosition = new Vector2(10, 8);
			details.AddChild(tbDestAirportLabel, 1, 2);

			TextBlock tbDestAirportValue = new TextBlock();
			tbDestAirportValue.Font = FontCache.Get(TextFontType.BoardingPassDetailDialogDetailFont2);
			tbDestAirportValue.Alignment = TextAlignment.Left;
			tbDestAirportValue.VerticalAlignment = VerticalAlignment.Top;
			tbDestAirportValue.Text = flightList.FlightData.DestinationAirport;
			tbDestAirportValue.Color = Colors.BoardingPassDetailDialogFont;
			tbDestAirportValue.Size = new Vector2(0, 22);
			tbDestAirportValue.FixedPosition = new Vector2(10, 30);
			details.AddChild(tbDestAirportValue, 1, 3);
			#endregion
			#region Actual
			TextBlock tbActual = new TextBlock();
			tbActual.Alignment = TextAlignment.Left;
			tbActual.Font = FontCache.Get(TextFontType.BoardingPassDetailDialogDetailPrimaryFont);
			tbActual.Text = LocalizedStrings.Instance.Get("BoardingPass_Summary_FlightActualSummary");
			tbActual.VerticalAlignment = VerticalAlignment.Top;
			tbActual.Color = Colors.BoardingPassDetailDialogDetailFont;
			mainGrid.AddChild(tbActual, 0, 3);

			Grid actual = new Grid();
			actual.AlignToParentSize = false;
			// Declares four rows, but the Engine Off and Block In pairs use rows 4 and 5.
			actual.VerticalWeights = new float[] { 1, 1, 1, 1 };
			actual.HorizontalWeights = new float[] { 1, 1 };
			mainGrid.AddChild(actual, 0, 4);

			#region Engine On
			TextBlock tbEngineOnLabel = new TextBlock();
			tbEngineOnLabel.Font = FontCache.Get(TextFontType.BoardingPassDetailDialogDetailFont2);
			tbEngineOnLabel.Alignment = TextAlignment.Left;
			tbEngineOnLabel.VerticalAlignment = VerticalAlignment.Top;
			tbEngineOnLabel.Text = LocalizedStrings.Instance.Get("BoardingPass_Actual_Engine_On");
			tbEngineOnLabel.Color = Colors.BoardingPassDetailDialogFont2;
			tbEngineOnLabel.Size = new Vector2(0, 22);
			tbEngineOnLabel.FixedPosition = new Vector2(10, 8);
			actual.AddChild(tbEngineOnLabel, 0, 0);

			TextBlock tbEngineOnValue = new TextBlock();
			tbEngineOnValue.Font = FontCache.Get(TextFontType.BoardingPassDetailDialogDetailFont2);
			tbEngineOnValue.Alignment = TextAlignment.Left;
			tbEngineOnValue.VerticalAlignment = VerticalAlignment.Top;
			// Times are shown exactly as stored in FlightData, with no formatting.
			tbEngineOnValue.Text = flightList.FlightData.StartEngineTimeZulu;
			tbEngineOnValue.Color = Colors.BoardingPassDetailDialogFont;
			tbEngineOnValue.Size = new Vector2(0, 22);
			tbEngineOnValue.FixedPosition = new Vector2(10, 30);
			actual.AddChild(tbEngineOnValue, 0, 1);
			#endregion
			#region Block Out
			TextBlock tbBlockOutLabel = new TextBlock();
			tbBlockOutLabel.Font = FontCache.Get(TextFontType.BoardingPassDetailDialogDetailFont2);
			tbBlockOutLabel.Alignment = TextAlignment.Left;
			tbBlockOutLabel.VerticalAlignment = VerticalAlignment.Top;
			tbBlockOutLabel.Text = LocalizedStrings.Instance.Get("BoardingPass_Actual_Block_Out");
			tbBlockOutLabel.Color = Colors.BoardingPassDetailDialogFont2;
			tbBlockOutLabel.Size = new Vector2(0, 22);
			tbBlockOutLabel.FixedPosition = new Vector2(10, 8);
			actual.AddChild(tbBlockOutLabel, 1, 0);

			TextBlock tbBlockOutValue = new TextBlock();
			tbBlockOutValue.Font = FontCache.Get(TextFontType.BoardingPassDetailDialogDetailFont2);
			tbBlockOutValue.Alignment = TextAlignment.Left;
			tbBlockOutValue.VerticalAlignment = VerticalAlignment.Top;
			tbBlockOutValue.Text = flightList.FlightData.DepartureGateTimeZulu;
			tbBlockOutValue.Color = Colors.BoardingPassDetailDialogFont;
			tbBlockOutValue.Size = new Vector2(0, 22);
			tbBlockOutValue.FixedPosition = new Vector2(10, 30);
			actual.AddChild(tbBlockOutValue, 1, 1);
			#endregion
			#region Takeoff
			TextBlock tbTakeOffLabel = new TextBlock();
			tbTakeOffLabel.Font = FontCache.Get(TextFontType.BoardingPassDetailDialogDetailFont2);
			tbTakeOffLabel.Alignment = TextAlignment.Left;
			tbTakeOffLabel.VerticalAlignment = VerticalAlignment.Top;
			tbTakeOffLabel.Text = LocalizedStrings.Instance.Get("BoardingPass_Actual_Takeoff");
			tbTakeOffLabel.Color = Colors.BoardingPassDetailDialogFont2;
			tbTakeOffLabel.Size = new Vector2(0, 22);
			tbTakeOffLabel.FixedPosition = new Vector2(10, 8);
			actual.AddChild(tbTakeOffLabel, 0, 2);

			TextBlock tbTakeOffValue = new TextBlock();
			tbTakeOffValue.Font = FontCache.Get(TextFontType.BoardingPassDetailDialogDetailFont2);
			tbTakeOffValue.Alignment = TextAlignment.Left;
			tbTakeOffValue.VerticalAlignment = VerticalAlignment.Top;
			tbTakeOffValue.Text = flightList.FlightData.TakeoffTimeZulu;
			tbTakeOffValue.Color = Colors.BoardingPassDetailDialogFont;
			tbTakeOffValue.Size = new Vector2(0, 22);
			tbTakeOffValue.FixedPosition = new Vector2(10, 30);
			actual.AddChild(tbTakeOffValue, 0, 3);
			#endregion
			#region Landing
			TextBlock tbLandingLabel = new TextBlock();
			tbLandingLabel.Font = FontCache.Get(TextFontType.BoardingPassDetailDialogDetailFont2);
			tbLandingLabel.Alignment = TextAlignment.Left;
			tbLandingLabel.VerticalAlignment = VerticalAlignment.Top;
			tbLandingLabel.Text = LocalizedStrings.Instance.Get("BoardingPass_Actual_Landing");
			tbLandingLabel.Color = Colors.BoardingPassDetailDialogFont2;
			tbLandingLabel.Size = new Vector2(0, 22);
			tbLandingLabel.FixedPosition = new Vector2(10, 8);
			actual.AddChild(tbLandingLabel, 1, 2);

			TextBlock tbLandingValue = new TextBlock();
			tbLandingValue.Font = FontCache.Get(TextFontType.BoardingPassDetailDialogDetailFont2);
			tbLandingValue.Alignment = TextAlignment.Left;
			tbLandingValue.VerticalAlignment = VerticalAlignment.Top;
			tbLandingValue.Text = flightList.FlightData.LandingTimeZulu;
			tbLandingValue.Color = Colors.BoardingPassDetailDialogFont;
			tbLandingValue.Size = new Vector2(0, 22);
			tbLandingValue.FixedPosition = new Vector2(10, 30);
			actual.AddChild(tbLandingValue, 1, 3);
			#endregion
			#region Engine off
			TextBlock tbEngineOffLabel = new TextBlock();
			tbEngineOffLabel.Font = FontCache.Get(TextFontType.BoardingPassDetailDialogDetailFont2);
			tbEngineOffLabel.Alignment = TextAlignment.Left;
			tbEngineOffLabel.VerticalAlignment = VerticalAlignment.Top;
			tbEngineOffLabel.Text = LocalizedStrings.Instance.Get("BoardingPass_Actual_Engine_Off");
			tbEngineOffLabel.Color = Colors.BoardingPassDetailDialogFont2;
			tbEngineOffLabel.Size = new Vector2(0, 22);
			tbEngineOffLabel.FixedPosition = new Vector2(10, 8);
			actual.AddChild(tbEngineOffLabel, 0, 4);

			TextBlock tbEngineOffValue = new TextBlock();
			tbEngineOffValue.Font = FontCache.Get(TextFontType.BoardingPassDetailDialogDetailFont2);
			tbEngineOffValue.Alignment = TextAlignment.Left;
			tbEngineOffValue.VerticalAlignment = VerticalAlignment.Top;
			tbEngineOffValue.Text = flightList.FlightData.ShutDownEngineTimeZulu;
			tbEngineOffValue.Color = Colors.BoardingPassDetailDialogFont;
			tbEngineOffValue.Size = new Vector2(0, 22);
			tbEngineOffValue.FixedPosition = new Vector2(10, 30);
			actual.AddChild(tbEngineOffValue, 0, 5);
			#endregion
			#region Block In
			TextBlock tbBlockInLabel = new TextBlock();
			tbBlockInLabel.Font = FontCache.Get(TextFontType.BoardingPassDetailDialogDetailFont2);
			tbBlockInLabel.Alignment = TextAlignment.Left;
			tbBlockInLabel.VerticalAlignment = VerticalAlignment.Top;
			tbBlockInLabel.Text = LocalizedStrings.Instance.Get("BoardingPass_Actual_Block_In");
			tbBlockInLabel.Color = Colors.BoardingPassDetailDialogFont2;
			tbBlockInLabel.Size = new Vector2(0, 22);
			tbBlockInLabel.FixedPosition = new Vector2(10, 8);
			actual.AddChild(tbBlockInLabel, 1, 4);

			TextBlock tbBlockInValue = new TextBlock();
			tbBlockInValue.Font = FontCache.Get(TextFontType.BoardingPassDetailDialogDetailFont2);
			tbBlockInValue.Alignment = TextAlignment.Left;
			tbBlockInValue.VerticalAlignment = VerticalAlignment.Top;
			tbBlockInValue.Text = flightList.FlightData.ArrivalGateTimeZulu;
			tbBlockInValue.Color = Colors.BoardingPassDetailDialogFont;
			tbBlockInValue.Size = new Vector2(0, 22);
			tbBlockInValue.FixedPosition = new Vector2(10, 30);
			actual.AddChild(tbBlockInValue, 1, 5);
			#endregion
			#endregion

			// The map fills the bottom row. Its centre is set only by the FlightEntry constructor.
			liveMap = new LiveMapControl();
			mainGrid.AddChild(liveMap, 0, 6);

			flightDetailsTextBlock = new TextBlock();
			flightDetailsTextBlock.Alignment = TextAlignment.Left;
			flightDetailsTextBlock.Font = FontCache.GetCodeFont(TextFontType.BoardingPassDetailDialogDetailFont2);
			flightDetailsTextBlock.VerticalAlignment = VerticalAlignment.Bottom;
			flightDetailsTextBlock.Color = Colors.BoardingPassDetailDialogFont;
			flightDetailsTextBlock.Size = new Vector2(DisplaySettings.Instance.DialogueWidths[(int)DialogueType.Inspector] - 20, 100);
			flightDetailsTextBlock.Position = new Vector2(10, 30);
			// The summary text is overlaid on the map cell, bottom-aligned, so it sits over the
			// lower part of the map.
			AddChild(flightDetailsTextBlock, mainGrid, 6, 0, true);

		}

		/// <summary>
		/// Chains to the layout constructor first, so the controls exist before the data is
		/// assigned and the text is built.
		/// </summary>
		public FlightDetailsDialog(FlightEntry flightList)
			: this ()
		{
			this.flightList = flightList;

			liveMap.CenterLocation = flightList.FlightData.StartingLocation;

			RefreshFlightDetails();
		}

		/// <summary>
		/// Builds the "label = value" summary block. The leading blank line separates it from the
		/// map edge.
		/// </summary>
		private void RefreshFlightDetails()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine();
			sb.Append(LocalizedStrings.Instance.Get("BoardingPass_Aircraft_Label"));
			sb.Append(" = ");
			sb.AppendLine(flightList.FlightData.AircraftModel);
			sb.Append(LocalizedStrings.Instance.Get("BoardingPass_Gate_Label"));
			sb.Append(" = ");
			sb.AppendLine(flightList.FlightData.DepartureGate);
			sb.Append(LocalizedStrings.Instance.Get("BoardingPass_Group_Label"));
			sb.Append(" = ");
			sb.AppendLine(flightList.FlightData.Group);
			sb.Append(LocalizedStrings.Instance.Get("Globals_FlightTime_Label"));
			sb.Append(" = ");
			// An hour or more shows hours and minutes: 3725 s gives "1h 2m". Less shows minutes
			// and seconds: 125 s gives "2m 5s".
			if (flightList.FlightData.FlightTimeSeconds >= 3600)
			{
				sb.AppendFormat("{0}h {1}m", (int)Math.Floor((float)flightList.FlightData.FlightTimeSeconds / 3600), (int)Math.Floor((float)(flightList.FlightData.FlightTimeSeconds % 3600) / 60));
			}
			else
			{
				sb.AppendFormat("{0}m {1}s", (int)Math.Floor((float)flightList.FlightData.FlightTimeSeconds / 60), (int)(flightList.FlightData.FlightTimeSeconds % 60));
			}
			sb.AppendLine();
			sb.Append(LocalizedStrings.Instance.Get("BoardingPass_Status_Label"));
			sb.Append(" = ");
			// The status text is looked up with the condition enum name appended to the key. Each
			// enum value therefore needs its own localized string.
			sb.AppendLine(LocalizedStrings.Instance.Get("BoardingPass_Status_Completed_"+flightList.FlightData.Condition.ToString()));
			sb.Append(LocalizedStrings.Instance.Get("BoardingPass_Callsign_Label"));
			sb.Append(" = ");
			sb.AppendLine(flightList.FlightData.CallSign);
			sb.Append(LocalizedStrings.Instance.Get("BoardingPass_Transponder_Code_Label"));
			sb.Append(" = ");
			sb.AppendLine(flightList.FlightData.TransponderCodes);

			flightDetailsTextBlock.Text = sb.ToString();
		}


		/// <summary>
		/// Same guard as the other dialogs. Clearing UpperLayer removes the overlay that hosts this
		/// dialog.
		/// </summary>
		public override void Dispose()
		{
			if (Children.Count > 0)
			{
				base.Dispose();
				UpperLayer.Instance.Clear();
			}
		}

		public override void Render(RenderingContext context)
		{
			context.DrawRectangleWithMargin(Color, new Rectangle((int)X, (int)Y, (int)X2, (int)Y2), 1, 1, Colors.BoardingPassDetailDialogFrame);
			base.Render(context);
		}
	}
}
