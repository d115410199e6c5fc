/*
 * Shows one map item, set as its DataContext, as a row with its identifier, its name and two
 * actions. Add to FPL runs the add-waypoints command with the item's ICAO and raises
 * FlightPlanItemAdded. Direct To adds the item the same way, activates the leg to it and raises
 * DirectToButtonClicked. OpenContextMenu offers the same two actions in a modal menu, which is
 * dismissed after a choice.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Alvatec.Framework;
using Alvatec.InfiniteRunway.ATC;
using Alvatec.InfiniteRunway.Core;

namespace Alvatec.InfiniteRunway.UI
{
	public class MapItemSelectorItemControl : Grid
    {
        private TextBlock icaoTextBlock;
        private TextBlock nameTextBlock;
        private Button addToFplButton;
        private Button directToButton;

        private ContextMenu contextMenu;
        private WeatherReport currentWeatherReport;
        private bool weatherRequestPending;

        public event System.EventHandler FlightPlanItemAdded;

        public event System.EventHandler DirectToButtonClicked;

        /// <summary>
        /// The row of one map item (its DataContext): its identifier and name, the buttons, and a
        /// context menu with the same two choices.
        /// </summary>
        public MapItemSelectorItemControl()
        {
            // A star column for the texts and two 130-pixel columns for the buttons; two equal
            // rows put the identifier over the name.
            ColumnDefinitions.AddRange(new[] { new ColumnDefinition(0f, 1f, true), new ColumnDefinition(130f, 0f), new ColumnDefinition(130f, 0f) });
            RowDefinitions.AddRange(new[] { new RowDefinition(0f, 0.5f), new RowDefinition(0f, 0.5f) });
            icaoTextBlock = new TextBlock { Font = UIResources.BoldFont, VerticalTextAlignment = VerticalAlignment.Center, Margin = new Margin(6, 0) };
            nameTextBlock = new TextBlock { VerticalTextAlignment = VerticalAlignment.Center, Margin = new Margin(6, 0) };
            addToFplButton = new Button(Strings.AddToFPL, false) { Margin = new Margin(4, 4) };
            directToButton = new Button(Strings.DirectTo, true) { Margin = new Margin(4, 4) };
            AddChild(0, 0, icaoTextBlock);
            AddChild(0, 1, nameTextBlock);
            // Each button spans both rows of its column.
            AddChild(1, 0, 1, 2, addToFplButton);
            AddChild(2, 0, 1, 2, directToButton);
            addToFplButton.ButtonClicked += addToFplButton_ButtonClicked;
            directToButton.ButtonClicked += directToButton_ButtonClicked;

            contextMenu = new ContextMenu();
            contextMenu.Items.Add(Strings.AddToFPL);
            contextMenu.Items.Add(Strings.DirectTo);
            contextMenu.MenuItemClicked += contextMenu_MenuItemClicked;
        }

        /// <summary>
        /// Opens the context menu at a place of the screen, over everything.
        /// </summary>
        public void OpenContextMenu(Vector2 position)
        {
            // Cleared so that a choice from an earlier opening isn't taken as the new one.
            contextMenu.SelectedIndex = -1;
            contextMenu.Open(position);
            // Made the modal dialog so it takes input above the rest of the UI;
            // contextMenu_MenuItemClicked clears it again.
            UIManager.Instance.ModalDialog = contextMenu;
        }

        private void directToButton_ButtonClicked(object sender, System.EventArgs e)
        {
            SetDirectTo();
        }

        private void contextMenu_MenuItemClicked(object sender, System.EventArgs e)
        {
            // A negative index means no item was chosen, and the menu stays open.
            if (contextMenu.SelectedIndex < 0)
                return;
            // Index 0 is Add to FPL and any other index is Direct To, following the order in which
            // the items were added.
            if (contextMenu.SelectedIndex == 0)
                addToFplButton_ButtonClicked(sender, e);
            else
                SetDirectTo();
            UIManager.Instance.ModalDialog = null;
        }

        /// <summary>
        /// The item joins the end of the flight plan and its leg becomes the active one.
        /// </summary>
        private void SetDirectTo()
        {
            var item = (MapItem)DataContext;
            var commands = InputService.Instance.CommandsManager;
            commands.AddWaypointsCommand.Execute(new[] { new CommandParameter { Name = "Waypoint", Value = item.ICAO } });
            var plan = InfiniteRunwayCore.Instance.FlightPlan;
            // Reads the plan after the add command, so Count - 1 is the new waypoint's leg. With 3
            // waypoints before the add and 4 after it, leg 3 is activated. The index is passed as
            // a string.
            commands.ActivateFlightPlanLegCommand.Execute(new[] { new CommandParameter { Name = "Leg", Value = (plan.Waypoints.Count - 1).ToString() } });
            // Raised after both commands have run.
            if (DirectToButtonClicked != null) DirectToButtonClicked(this, System.EventArgs.Empty);
        }

        private void addToFplButton_ButtonClicked(object sender, System.EventArgs e)
        {
            var item = (MapItem)DataContext;
            // Both actions send the ICAO code as the Waypoint parameter.
            InputService.Instance.CommandsManager.AddWaypointsCommand.Execute(new[] { new CommandParameter { Name = "Waypoint", Value = item.ICAO } });
            if (FlightPlanItemAdded != null) FlightPlanItemAdded(this, System.EventArgs.Empty);
        }

        public override void Render(RenderingContext context)
        {
            context.DrawRectangle(Bounds, UIResources.BackgroundColor2);
            base.Render(context);
        }

        protected override void UpdateDataContext()
        {
            var item = DataContext as MapItem;
            // A DataContext that is not a MapItem clears both texts.
            icaoTextBlock.Text = item == null ? null : item.ICAO;
            nameTextBlock.Text = item == null ? null : item.Name;
            base.UpdateDataContext();
        }

    }
}
