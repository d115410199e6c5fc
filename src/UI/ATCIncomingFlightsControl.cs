/*
 * The panel beside the job board for its selected airport: a heading and a grid of the aircraft
 * types flying in with how many of each, and under them a list box that logs messages. Setting
 * SelectedItem rebuilds the grid from the item's pipe-separated AirplaneList, and Render hides the
 * heading and the grid while the grid has no rows.
 */
using System;
using System.Collections.Generic;
using Alvatec.InfiniteRunway;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Timers;
using Alvatec.Framework;
using Alvatec.InfiniteRunway.Cloud;
using Microsoft.WindowsAzure.MobileServices;

namespace Alvatec.InfiniteRunway.UI
{
    public class ATCIncomingFlightsControl : Grid
    {
        DataGrid incomingFlightsDataGrid;
        TextBlock incomingAirplanesTextBlock;
        ATCJobBoardControl.FlightScheduleItem selectedItem;
        /// <summary>
        /// Each logged line takes 20 pixels.
        /// </summary>
        readonly ListBox messagesListBox = new ListBox { ItemHeight = 20 };

        /// <summary>
        /// Rebuilds only when a different item is set; setting the same item again keeps the rows.
        /// </summary>
        public ATCJobBoardControl.FlightScheduleItem SelectedItem
        {
            set
            {
                if (selectedItem != value)
                {
                    selectedItem = value;
                    UpdateItems();
                }
            }
            get
            {
                return selectedItem;
            }
        }

        public ATCIncomingFlightsControl()
        {
            Background = UIResources.BackgroundColor2;
            Margin = new Margin(5, 5);

            LayoutStack stack = new LayoutStack();
            incomingAirplanesTextBlock = new TextBlock();
            incomingAirplanesTextBlock.Text = Strings.Get("IncomingAirplanes");
            incomingAirplanesTextBlock.Margin = new Margin(0, 0, 0, 5);
            incomingAirplanesTextBlock.FontSize = UIResources.FontSizeSmall;
            incomingAirplanesTextBlock.Foreground = UIResources.AccentColor2;
            stack.AddChild(incomingAirplanesTextBlock);

            incomingFlightsDataGrid = new DataGrid();
            incomingFlightsDataGrid.AlternateBackground = UIResources.AlternatingColor;
            incomingFlightsDataGrid.Columns.Add(new DataGridColumnDefinition { Header = "Airplane", Binding = "Airplane" });
            incomingFlightsDataGrid.Columns.Add(new DataGridColumnDefinition { Binding = "Quantity", Width = 40 });
            incomingFlightsDataGrid.RowHeight = 20;
            incomingFlightsDataGrid.Columns[0].HasStar = true;
            incomingFlightsDataGrid.HeaderForeground = UIResources.AccentColor2;
            incomingFlightsDataGrid.Columns[0].HorizontalAlignment = HorizontalAlignment.Center;
            incomingFlightsDataGrid.BackgroundColor = UIResources.BackgroundColor2;
            stack.AddChild(incomingFlightsDataGrid);
            stack.AddChild(messagesListBox);

            AddChild(stack);
        }

        /// <summary>
        /// Logs a line of the session (the connection, the messages sent and those on no frequency).
        /// </summary>
        public void AddMessage(string message)
        {
            messagesListBox.Items.Add(message);
        }

        /// <summary>
        /// Logged as call sign, colon and text.
        /// </summary>
        public void AddMessage(ATC.MessageBase message)
        {
            AddMessage(message.CallSign + ": " + message.Text);
        }

        public void UpdateItems()
        {
            // Rows and grid selection are emptied first, so a null item or a null list leaves the
            // grid empty.
            incomingFlightsDataGrid.ListBox.Items.Clear();
            incomingFlightsDataGrid.SelectedItem = null;

            if (selectedItem != null)
            {
                Dictionary<string, int> aircraftCount = new Dictionary<string, int>();

                string airplaneList = selectedItem.AirplaneList;

                if (airplaneList != null)
                {
                    // An empty list still yields one entry: an empty name with quantity 1.
                    string[] airplanes = airplaneList.Split('|');

                    foreach (string airplane in airplanes)
                    {
                        // Counts go down from -1 and Math.Abs turns them back: A320|B738|A320
                        // gives A320 at -2 and B738 at -1, shown as 2 and 1.
                        int count = 0;

                        if (aircraftCount.TryGetValue(airplane, out count))
                        {
                            aircraftCount[airplane] = count - 1;
                        }
                        else
                        {
                            aircraftCount[airplane] = -1;
                        }
                    }

                    foreach (KeyValuePair<string, int> item in aircraftCount)
                    {
                        // Anonymous objects whose property names match the column bindings
                        // Airplane and Quantity.
                        incomingFlightsDataGrid.ListBox.Items.Add(new
                        {
                            Airplane = item.Key,
                            Quantity = Math.Abs(item.Value)
                        });
                    }
                }
            }
        }

        public override void Render(RenderingContext context)
        {
            incomingFlightsDataGrid.IsVisible = (incomingFlightsDataGrid.ListBox.Items.Count > 0);
            incomingAirplanesTextBlock.IsVisible = (incomingFlightsDataGrid.ListBox.Items.Count > 0);

            base.Render(context);
        }
    }
}
