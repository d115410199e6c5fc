/*
 * Inspector for one logged flight. The constructor stores the FlightEntry, then Layout builds a
 * single-column grid from its FlightData: a close button, two headings, each with a grid of
 * label-over-value pairs, and a LiveMapControl with a text summary laid over it. The constructor
 * then centres the map on the flight's starting location and fills the summary through
 * RefreshFlightDetails. That summary shows flight time as hours and minutes, or as minutes and
 * seconds. Layout reads flight directly, so flight must be set first. Render paints an opaque
 * background and border under the children, and Dispose clears UIManager's modal dialog slot.
 */
using System;
using System.Linq;
using System.Text;
using Alvatec.Framework;
using Alvatec.InfiniteRunway.UI;
using Microsoft.Xna.Framework;

namespace Alvatec.InfiniteRunway
{
	public class FlightDetailsDialog : Canvas
	{
		/// <summary>
		/// Created by Layout and centred by the constructor afterwards, so Layout has to run before
		/// CenterLocation is set.
		/// </summary>
		private LiveMapControl liveMap;
		/// <summary>
		/// The source of every value shown; Layout and RefreshFlightDetails both read its
		/// FlightData directly.
		/// </summary>
		private FlightEntry flight;
		/// <summary>
		/// Overlaid on the map cell; its text is written only by RefreshFlightDetails, which needs
		/// Layout to have created it first.
		/// </summary>
		private TextBlock flightDetailsTextBlock;

		/// <summary>
		/// The width of an inspector dialog.
		/// </summary>
		private const int InspectorWidth = 600;

		/// <summary>
		/// Equal rows, in two equal columns.
		/// </summary>
		private static void Rows(Grid grid, int count)
		{
			// Each row gets weight 1, so 4 rows in the 110 px cell are about 27.5 px each, room
			// for the 22 px text blocks. Calling this twice on one grid adds a second set of rows
			// and columns.
			for (int i = 0; i < count; i++)
				grid.RowDefinitions.Add(new RowDefinition(0f, 1f) { HasStar = true });
			grid.ColumnDefinitions.Add(new ColumnDefinition(0f, 1f, true));
			grid.ColumnDefinitions.Add(new ColumnDefinition(0f, 1f, true));
		}

		/// <summary>
		/// Lays the dialog out with the values of the flight.
		/// </summary>
		private void Layout()
		{
			// The fixed rows of 50, 36, 110, 36, 160 and 0 px sum to 392 px. The sixth row takes
			// no space, and the star row added next gets the rest: a 768 px screen gives a 728 px
			// dialog and about 336 px for the map.
			Grid mainGrid = new Grid();
			// Row heights: close button, section headings and grids, and the map in the last row.
			foreach (float rowHeight in new float[] { 50, 36, 110, 36, 160, 0 })
				mainGrid.RowDefinitions.Add(new RowDefinition(rowHeight, 0f));
			mainGrid.RowDefinitions.Add(new RowDefinition(0f, 1f) { HasStar = true });
			mainGrid.ColumnDefinitions.Add(new ColumnDefinition(0f, 1f));
			// The dialog's own single column and row hold mainGrid, so mainGrid fills the whole
			// dialog.
			ColumnDefinitions.Add(new ColumnDefinition(0f, 1f));
			RowDefinitions.Add(new RowDefinition(0f, 1f));
			AddChild(0, 0, mainGrid);

			// The close button is 60 px wide at the right of row 0, with 8 px margins. Clicking it
			// disposes the dialog, which also clears the modal slot.
			Button btnClose = new Button("X", false) { Width = 60, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Margin(8, 8) };
			btnClose.ButtonClicked += new EventHandler(delegate
			{
				Dispose();
			});
			mainGrid.AddChild(0, 0, btnClose);

			TextBlock tbDetail = new TextBlock();
			tbDetail.TextAlignment = HorizontalAlignment.Left;
			// Headings are three points larger than the label and value text under them.
			tbDetail.FontSize = UIResources.FontSizeSmall + 3;
			tbDetail.Text = Strings.Get("BoardingPass_Summary_FlightDetailsSummary");
			tbDetail.VerticalTextAlignment = VerticalAlignment.Top;
			tbDetail.Foreground = UIResources.TextForegroundColor;
			mainGrid.AddChild(0, 1, tbDetail);

			Grid details = new Grid();
			// Four rows and two columns hold a 2 by 2 arrangement of pairs, each with its label in
			// one row and its value in the row below, in the same column.
			Rows(details, 4);
			mainGrid.AddChild(0, 2, details);
			#region Airline code
			// AddChild takes the column, then the row: the airline label is in column 0, row 0,
			// and its value is in column 0, row 1.
			TextBlock tbAirlineLabel = new TextBlock();
			tbAirlineLabel.FontSize = UIResources.FontSizeSmall;
			tbAirlineLabel.TextAlignment = HorizontalAlignment.Left;
			tbAirlineLabel.VerticalTextAlignment = VerticalAlignment.Top;
			tbAirlineLabel.Text = Strings.Get("BoardingPass_Detail_Airline_Code");
			// Labels use the inactive foreground colour and values use the text colour; apart from
			// that, label and value are styled the same.
			tbAirlineLabel.Foreground = UIResources.InactiveForegroundColor;
			tbAirlineLabel.Height = 22;
			tbAirlineLabel.Margin = new Margin(10, 0, 0, 0);
			details.AddChild(0, 0, tbAirlineLabel);

			TextBlock tbAirlineValue = new TextBlock();
			tbAirlineValue.FontSize = UIResources.FontSizeSmall;
			tbAirlineValue.TextAlignment = HorizontalAlignment.Left;
			tbAirlineValue.VerticalTextAlignment = VerticalAlignment.Top;
			// Shown exactly as stored, with no formatting or placeholder for a missing value.
			tbAirlineValue.Text = flight.FlightData.AirlineCode;
			tbAirlineValue.Foreground = UIResources.TextForegroundColor;
			tbAirlineValue.Height = 22;
			tbAirlineValue.Margin = new Margin(10, 0, 0, 0);
			details.AddChild(0, 1, tbAirlineValue);
			#endregion
			#region Flight number
			TextBlock tbFlightNumberLabel = new TextBlock();
			tbFlightNumberLabel.FontSize = UIResources.FontSizeSmall;
			tbFlightNumberLabel.TextAlignment = HorizontalAlignment.Left;
			tbFlightNumberLabel.VerticalTextAlignment = VerticalAlignment.Top;
			tbFlightNumberLabel.Text = Strings.Get("BoardingPass_Detail_Flight_Number");
			tbFlightNumberLabel.Foreground = UIResources.InactiveForegroundColor;
			tbFlightNumberLabel.Height = 22;
			tbFlightNumberLabel.Margin = new Margin(10, 0, 0, 0);
			// Column 1, rows 0 and 1: the flight number pair sits beside the airline pair.
			details.AddChild(1, 0, tbFlightNumberLabel);

			TextBlock tbFlightNumberValue = new TextBlock();
			tbFlightNumberValue.FontSize = UIResources.FontSizeSmall;
			tbFlightNumberValue.TextAlignment = HorizontalAlignment.Left;
			tbFlightNumberValue.VerticalTextAlignment = VerticalAlignment.Top;
			// Number and suffix are joined as text with no separator; "123" and "A" give "123A".
			tbFlightNumberValue.Text = flight.FlightData.FlightNumber + flight.FlightData.FlightSuffix;
			tbFlightNumberValue.Foreground = UIResources.TextForegroundColor;
			tbFlightNumberValue.Height = 22;
			tbFlightNumberValue.Margin = new Margin(10, 0, 0, 0);
			details.AddChild(1, 1, tbFlightNumberValue);
			#endregion
			#region Departing airport
			TextBlock tbDepAirportLabel = new TextBlock();
			tbDepAirportLabel.FontSize = UIResources.FontSizeSmall;
			tbDepAirportLabel.TextAlignment = HorizontalAlignment.Left;
			tbDepAirportLabel.VerticalTextAlignment = VerticalAlignment.Top;
			tbDepAirportLabel.Text = Strings.Get("BoardingPass_Detail_Departing_Airport");
			tbDepAirportLabel.Foreground = UIResources.InactiveForegroundColor;
			tbDepAirportLabel.Height = 22;
			tbDepAirportLabel.Margin = new Margin(10, 0, 0, 0);
			// The airports take rows 2 and 3, with departing in column 0 and destination in column
			// 1.
			details.AddChild(0, 2, tbDepAirportLabel);

			TextBlock tbDepAirportValue = new TextBlock();
			tbDepAirportValue.FontSize = UIResources.FontSizeSmall;
			tbDepAirportValue.TextAlignment = HorizontalAlignment.Left;
			tbDepAirportValue.VerticalTextAlignment = VerticalAlignment.Top;
			tbDepAirportValue.Text = flight.FlightData.DepartingAirport;
			tbDepAirportValue.Foreground = UIResources.TextForegroundColor;
			tbDepAirportValue.Height = 22;
			tbDepAirportValue.Margin = new Margin(10, 0, 0, 0);
			details.AddChild(0, 3, tbDepAirportValue);
			#endregion
			#region Destination airport
			TextBlock tbDestAirportLabel = new TextBlock();
			tbDestAirportLabel.FontSize = UIResources.FontSizeSmall;
			tbDestAirportLabel.TextAlignment = HorizontalAlignment.Left;
			tbDestAirportLabel.VerticalTextAlignment = VerticalAlignment.Top;
			tbDestAirportLabel.Text = Strings.Get("BoardingPass_Detail_Destination_Airport");
			tbDestAirportLabel.Foreground = UIResources.InactiveForegroundColor;
			tbDestAirportLabel.Height = 22;
			tbDestAirportLabel.Margin = new Margin(10, 0, 0, 0);
			details.AddChild(1, 2, tbDestAirportLabel);

			TextBlock tbDestAirportValue = new TextBlock();
			tbDestAirportValue.FontSize = UIResources.FontSizeSmall;
			tbDestAirportValue.TextAlignment = HorizontalAlignment.Left;
			tbDestAirportValue.VerticalTextAlignment = VerticalAlignment.Top;
			tbDestAirportValue.Text = flight.FlightData.DestinationAirport;
			tbDestAirportValue.Foreground = UIResources.TextForegroundColor;
			tbDestAirportValue.Height = 22;
			tbDestAirportValue.Margin = new Margin(10, 0, 0, 0);
			details.AddChild(1, 3, tbDestAirportValue);
			#endregion
			#region Actual
			TextBlock tbActual = new TextBlock();
			tbActual.TextAlignment = HorizontalAlignment.Left;
			tbActual.FontSize = UIResources.FontSizeSmall + 3;
			tbActual.Text = Strings.Get("BoardingPass_Summary_FlightActualSummary");
			tbActual.VerticalTextAlignment = VerticalAlignment.Top;
			tbActual.Foreground = UIResources.TextForegroundColor;
			// Row 3 of mainGrid: the 36 px heading above the times grid.
			mainGrid.AddChild(0, 3, tbActual);

			Grid actual = new Grid();
			// Six rows in the 160 px cell, about 26.7 px each, hold three pairs per column: engine
			// on, takeoff and engine off in column 0; block out, landing and block in in column 1.
			Rows(actual, 6);
			mainGrid.AddChild(0, 4, actual);

			#region Engine On
			TextBlock tbEngineOnLabel = new TextBlock();
			tbEngineOnLabel.FontSize = UIResources.FontSizeSmall;
			tbEngineOnLabel.TextAlignment = HorizontalAlignment.Left;
			tbEngineOnLabel.VerticalTextAlignment = VerticalAlignment.Top;
			tbEngineOnLabel.Text = Strings.Get("BoardingPass_Actual_Engine_On");
			tbEngineOnLabel.Foreground = UIResources.InactiveForegroundColor;
			tbEngineOnLabel.Height = 22;
			tbEngineOnLabel.Margin = new Margin(10, 0, 0, 0);
			actual.AddChild(0, 0, tbEngineOnLabel);

			TextBlock tbEngineOnValue = new TextBlock();
			tbEngineOnValue.FontSize = UIResources.FontSizeSmall;
			tbEngineOnValue.TextAlignment = HorizontalAlignment.Left;
			tbEngineOnValue.VerticalTextAlignment = VerticalAlignment.Top;
			// Each time is shown as the string the flight data holds; this dialog does no
			// conversion or formatting.
			tbEngineOnValue.Text = flight.FlightData.StartEngineTimeZulu;
			tbEngineOnValue.Foreground = UIResources.TextForegroundColor;
			tbEngineOnValue.Height = 22;
			tbEngineOnValue.Margin = new Margin(10, 0, 0, 0);
			actual.AddChild(0, 1, tbEngineOnValue);
			#endregion
			#region Block Out
			TextBlock tbBlockOutLabel = new TextBlock();
			tbBlockOutLabel.FontSize = UIResources.FontSizeSmall;
			tbBlockOutLabel.TextAlignment = HorizontalAlignment.Left;
			tbBlockOutLabel.VerticalTextAlignment = VerticalAlignment.Top;
			tbBlockOutLabel.Text = Strings.Get("BoardingPass_Actual_Block_Out");
			tbBlockOutLabel.Foreground = UIResources.InactiveForegroundColor;
			tbBlockOutLabel.Height = 22;
			tbBlockOutLabel.Margin = new Margin(10, 0, 0, 0);
			// Block out is in column 1, rows 0 and 1, beside engine on.
			actual.AddChild(1, 0, tbBlockOutLabel);

			TextBlock tbBlockOutValue = new TextBlock();
			tbBlockOutValue.FontSize = UIResources.FontSizeSmall;
			tbBlockOutValue.TextAlignment = HorizontalAlignment.Left;
			tbBlockOutValue.VerticalTextAlignment = VerticalAlignment.Top;
			tbBlockOutValue.Text = flight.FlightData.DepartureGateTimeZulu;
			tbBlockOutValue.Foreground = UIResources.TextForegroundColor;
			tbBlockOutValue.Height = 22;
			tbBlockOutValue.Margin = new Margin(10, 0, 0, 0);
			actual.AddChild(1, 1, tbBlockOutValue);
			#endregion
			#region Takeoff
			TextBlock tbTakeOffLabel = new TextBlock();
			tbTakeOffLabel.FontSize = UIResources.FontSizeSmall;
			tbTakeOffLabel.TextAlignment = HorizontalAlignment.Left;
			tbTakeOffLabel.VerticalTextAlignment = VerticalAlignment.Top;
			tbTakeOffLabel.Text = Strings.Get("BoardingPass_Actual_Takeoff");
			tbTakeOffLabel.Foreground = UIResources.InactiveForegroundColor;
			tbTakeOffLabel.Height = 22;
			tbTakeOffLabel.Margin = new Margin(10, 0, 0, 0);
			// Takeoff opens the second pair of rows, 2 and 3, in column 0.
			actual.AddChild(0, 2, tbTakeOffLabel);

			TextBlock tbTakeOffValue = new TextBlock();
			tbTakeOffValue.FontSize = UIResources.FontSizeSmall;
			tbTakeOffValue.TextAlignment = HorizontalAlignment.Left;
			tbTakeOffValue.VerticalTextAlignment = VerticalAlignment.Top;
			tbTakeOffValue.Text = flight.FlightData.TakeoffTimeZulu;
			tbTakeOffValue.Foreground = UIResources.TextForegroundColor;
			tbTakeOffValue.Height = 22;
			tbTakeOffValue.Margin = new Margin(10, 0, 0, 0);
			actual.AddChild(0, 3, tbTakeOffValue);
			#endregion
			#region Landing
			TextBlock tbLandingLabel = new TextBlock();
			tbLandingLabel.FontSize = UIResources.FontSizeSmall;
			tbLandingLabel.TextAlignment = HorizontalAlignment.Left;
			tbLandingLabel.VerticalTextAlignment = VerticalAlignment.Top;
			tbLandingLabel.Text = Strings.Get("BoardingPass_Actual_Landing");
			tbLandingLabel.Foreground = UIResources.InactiveForegroundColor;
			tbLandingLabel.Height = 22;
			tbLandingLabel.Margin = new Margin(10, 0, 0, 0);
			actual.AddChild(1, 2, tbLandingLabel);

			TextBlock tbLandingValue = new TextBlock();
			tbLandingValue.FontSize = UIResources.FontSizeSmall;
			tbLandingValue.TextAlignment = HorizontalAlignment.Left;
			tbLandingValue.VerticalTextAlignment = VerticalAlignment.Top;
			tbLandingValue.Text = flight.FlightData.LandingTimeZulu;
			tbLandingValue.Foreground = UIResources.TextForegroundColor;
			tbLandingValue.Height = 22;
			tbLandingValue.Margin = new Margin(10, 0, 0, 0);
			actual.AddChild(1, 3, tbLandingValue);
			#endregion
			#region Engine off
			TextBlock tbEngineOffLabel = new TextBlock();
			tbEngineOffLabel.FontSize = UIResources.FontSizeSmall;
			tbEngineOffLabel.TextAlignment = HorizontalAlignment.Left;
			tbEngineOffLabel.VerticalTextAlignment = VerticalAlignment.Top;
			tbEngineOffLabel.Text = Strings.Get("BoardingPass_Actual_Engine_Off");
			tbEngineOffLabel.Foreground = UIResources.InactiveForegroundColor;
			tbEngineOffLabel.Height = 22;
			tbEngineOffLabel.Margin = new Margin(10, 0, 0, 0);
			// Engine off fills column 0, rows 4 and 5, the last pair of the left column.
			actual.AddChild(0, 4, tbEngineOffLabel);

			TextBlock tbEngineOffValue = new TextBlock();
			tbEngineOffValue.FontSize = UIResources.FontSizeSmall;
			tbEngineOffValue.TextAlignment = HorizontalAlignment.Left;
			tbEngineOffValue.VerticalTextAlignment = VerticalAlignment.Top;
			tbEngineOffValue.Text = flight.FlightData.ShutDownEngineTimeZulu;
			tbEngineOffValue.Foreground = UIResources.TextForegroundColor;
			tbEngineOffValue.Height = 22;
			tbEngineOffValue.Margin = new Margin(10, 0, 0, 0);
			actual.AddChild(0, 5, tbEngineOffValue);
			#endregion
			#region Block In
			TextBlock tbBlockInLabel = new TextBlock();
			tbBlockInLabel.FontSize = UIResources.FontSizeSmall;
			tbBlockInLabel.TextAlignment = HorizontalAlignment.Left;
			tbBlockInLabel.VerticalTextAlignment = VerticalAlignment.Top;
			tbBlockInLabel.Text = Strings.Get("BoardingPass_Actual_Block_In");
			tbBlockInLabel.Foreground = UIResources.InactiveForegroundColor;
			tbBlockInLabel.Height = 22;
			tbBlockInLabel.Margin = new Margin(10, 0, 0, 0);
			actual.AddChild(1, 4, tbBlockInLabel);

			TextBlock tbBlockInValue = new TextBlock();
			tbBlockInValue.FontSize = UIResources.FontSizeSmall;
			tbBlockInValue.TextAlignment = HorizontalAlignment.Left;
			tbBlockInValue.VerticalTextAlignment = VerticalAlignment.Top;
			tbBlockInValue.Text = flight.FlightData.ArrivalGateTimeZulu;
			tbBlockInValue.Foreground = UIResources.TextForegroundColor;
			tbBlockInValue.Height = 22;
			tbBlockInValue.Margin = new Margin(10, 0, 0, 0);
			// Block in fills the last cell, column 1, row 5.
			actual.AddChild(1, 5, tbBlockInValue);
			#endregion
			#endregion

			// The map takes row 6, the star row, so it gets whatever height the fixed rows leave.
			liveMap = new LiveMapControl();
			mainGrid.AddChild(0, 6, liveMap);

			flightDetailsTextBlock = new TextBlock();
			flightDetailsTextBlock.TextAlignment = HorizontalAlignment.Left;
			flightDetailsTextBlock.FontSize = UIResources.FontSizeSmall;
			flightDetailsTextBlock.VerticalTextAlignment = VerticalAlignment.Top;
			flightDetailsTextBlock.Foreground = UIResources.TextForegroundColor;
			// A 10 px margin on every side keeps the summary text off the map's edges.
			flightDetailsTextBlock.Margin = new Margin(10, 10);
			// The summary text is overlaid on the map cell, at its top.
			mainGrid.AddChild(0, 6, flightDetailsTextBlock);

			// The inspector width, nearly the screen's height, in the middle of the screen.
			int height = UiDevice.Instance.ScreenHeight - 40;
			// On a 1024 by 768 screen the bounds are X 212, Y 20, 600 wide and 728 tall. On a
			// screen narrower than 600 px, X goes negative; a 480 px screen gives -60.
			Bounds = new Rectangle((UiDevice.Instance.ScreenWidth - InspectorWidth) / 2, 20, InspectorWidth, height);

		}

		/// <summary>
		/// The flight is kept first, so the layout finds its values, then the map and the text
		/// are set.
		/// </summary>
		public FlightDetailsDialog(FlightEntry flight)
		{
			this.flight = flight;
			Layout();

			// Set after Layout, which creates liveMap; the map places players relative to this
			// point.
			liveMap.CenterLocation = flight.FlightData.StartingLocation;

			// Runs last, since it writes into flightDetailsTextBlock, which Layout created.
			RefreshFlightDetails();
		}

		private void RefreshFlightDetails()
		{
			// Builds the summary as "label = value" lines, each label taken from the string table,
			// and replaces the text block's text in one go.
			StringBuilder sb = new StringBuilder();
			// The leading empty line starts the summary one line below the top of the map cell.
			sb.AppendLine();
			sb.Append(Strings.Get("BoardingPass_Aircraft_Label"));
			sb.Append(" = ");
			sb.AppendLine(flight.FlightData.AircraftModel);
			sb.Append(Strings.Get("BoardingPass_Gate_Label"));
			sb.Append(" = ");
			sb.AppendLine(flight.FlightData.DepartureGate);
			sb.Append(Strings.Get("BoardingPass_Group_Label"));
			sb.Append(" = ");
			sb.AppendLine(flight.FlightData.Group);
			sb.Append(Strings.Get("Globals_FlightTime_Label"));
			sb.Append(" = ");
			// From one hour up, seconds are dropped: 5430 s gives 5430/3600 floored to 1 and
			// 1830/60 floored to 30, shown as "1h 30m".
			if (flight.FlightData.FlightTimeSeconds >= 3600)
			{
				sb.AppendFormat("{0}h {1}m", (int)Math.Floor((float)flight.FlightData.FlightTimeSeconds / 3600), (int)Math.Floor((float)(flight.FlightData.FlightTimeSeconds % 3600) / 60));
			}
			else
			{
				// Under an hour, minutes and seconds are shown: 754 s gives "12m 34s", and 0 s
				// gives "0m 0s".
				sb.AppendFormat("{0}m {1}s", (int)Math.Floor((float)flight.FlightData.FlightTimeSeconds / 60), (int)(flight.FlightData.FlightTimeSeconds % 60));
			}
			// AppendFormat adds no line break, so this ends the flight time line.
			sb.AppendLine();
			sb.Append(Strings.Get("BoardingPass_Status_Label"));
			sb.Append(" = ");
			// The key is built from the Condition value's name, so every Condition value needs a
			// matching "BoardingPass_Status_Completed_" entry in the string table.
			sb.AppendLine(Strings.Get("BoardingPass_Status_Completed_"+flight.FlightData.Condition.ToString()));
			sb.Append(Strings.Get("BoardingPass_Callsign_Label"));
			sb.Append(" = ");
			sb.AppendLine(flight.FlightData.CallSign);
			sb.Append(Strings.Get("BoardingPass_Transponder_Code_Label"));
			sb.Append(" = ");
			sb.AppendLine(flight.FlightData.TransponderCodes);

			flightDetailsTextBlock.Text = sb.ToString();
		}


		public override void Dispose()
		{
			// Teardown and clearing the modal slot happen only while children remain.
			if (Children.Count > 0)
			{
				base.Dispose();
				// Clears whatever dialog the slot holds, not only this one.
				UIManager.Instance.ModalDialog = null;
			}
		}

		public override void Render(RenderingContext context)
		{
			// The background colour gets alpha 255, so it is fully opaque. It and the 1 px border
			// are drawn before the children, which appear on top.
			context.DrawRectangle(Bounds, new Color(UIResources.BackgroundColor2, 255));
			context.DrawBorder(context.SpriteBatch, Bounds, 1, UIResources.LineColor);
			base.Render(context);
		}
	}
}
