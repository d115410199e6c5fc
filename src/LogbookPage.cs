/*
 * Lays out the logbook page in four rows: a title, a grid of past flights, a line of totals and a
 * Back button. Every value is read once in the constructor, so entries logged while the page is
 * open appear only on a new page. Tapping a row opens a details dialog built from that row's
 * entry.
 */
using System;
using System.Linq;
using Alvatec.Framework;
using Alvatec.InfiniteRunway.UI;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// The flights of the logbook, newest first, with the totals; tapping a flight shows its
    /// details and map.
    /// </summary>
    public class LogbookPage : PageBase
    {
        readonly DataGrid flightsDataGrid = new DataGrid { Margin = new Margin(10, 10), RowHeight = 32 };

        public LogbookPage()
        {
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition(0f, 1f));
            mainGrid.RowDefinitions.Add(new RowDefinition(80f, 0f));
            mainGrid.RowDefinitions.Add(new RowDefinition(0f, 1f) { HasStar = true });
            mainGrid.RowDefinitions.Add(new RowDefinition(50f, 0f));
            mainGrid.RowDefinitions.Add(new RowDefinition(90f, 0f));
            mainGrid.AddChild(0, 0, new TextBlock { Text = Strings.Logbook, FontSize = 32, TextAlignment = HorizontalAlignment.Center, VerticalTextAlignment = VerticalAlignment.Center });

            foreach (string binding in new[] { "Date", "Airplane", "From", "To", "DayTime", "NightTime", "TotalTime" })
                flightsDataGrid.AddColumn(new DataGridColumnDefinition { Binding = binding, Header = Strings.Get("Logbook" + binding), HasStar = true });
            // Reversed so that the last element of LogbookManager.Entries comes first; ToList
            // fixes the rows at this moment.
            flightsDataGrid.ItemsSource = LogbookManager.Entries.AsEnumerable().Reverse().Select(entry => new LogbookEntryDataModel(entry)).ToList();
            flightsDataGrid.CellTapped += (sender, e) =>
            {
                var model = e.Item as LogbookEntryDataModel;
                // Taps on any item that is not a LogbookEntryDataModel are ignored.
                if (model != null)
                    UIManager.Instance.ModalDialog = new FlightDetailsDialog(new FlightEntry { FlightData = new FlightData(model.Entry) });
            };
            mainGrid.AddChild(0, 1, flightsDataGrid);

            mainGrid.AddChild(0, 2, new TextBlock
            {
                Text = string.Format(Strings.LogbookTotalsFormat, LogbookService.LandingCount, LogbookEntryDataModel.Hours(LogbookService.TotalTime), LogbookEntryDataModel.Hours(LogbookService.LongestFlight)),
                TextAlignment = HorizontalAlignment.Center,
                VerticalTextAlignment = VerticalAlignment.Center,
            });
            var backButton = new Button(Strings.Back, false) { Margin = new Margin(400, 20) };
            backButton.ButtonClicked += (sender, e) => PageManager.GoBack();
            mainGrid.AddChild(0, 3, backButton);
        }
    }
}
